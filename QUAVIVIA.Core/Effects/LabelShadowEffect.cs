using Xamarin.Forms;
namespace QUAVIVIA.Core.Effects
{
    public class LabelShadowEffect : RoutingEffect
    {
        /// <summary>
        /// The effect id is "DorsaTor.LabelShadowEffect" and must match the name the platform
        /// effect is registered under.
        /// </summary>
        public const string GroupName = "DorsaTor";
        public const string Name = "LabelShadowEffect";

        public double Radius { get; set; }

        public double DistanceX { get; set; }

        public double DistanceY { get; set; }

        public Color Color { get; set; }

        public LabelShadowEffect() : base($"{GroupName}.{Name}")
        {
        }
    }
}
