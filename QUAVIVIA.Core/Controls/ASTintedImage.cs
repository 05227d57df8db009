/*
 * An Image with a bindable TintColor that defaults to black; this class only stores the value and
 * applies no tint, so any recoloring must come from code that reads TintColor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [Preserve(AllMembers = true)]
    public class ASTintedImage : Image
    {
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(propertyName: nameof(TintColor), returnType: typeof(Color), declaringType: typeof(ASTintedImage), defaultValue: Color.Black, defaultBindingMode: BindingMode.OneWay);
        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set
            {
                if (TintColor == value)
                    return;

                SetValue(TintColorProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
