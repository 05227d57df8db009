/*
 * A BoxView that only stores a bindable CornerRadius (default 0.0) for other code to read; nothing
 * in this class uses the value to change how the box is drawn.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [Preserve(AllMembers = true)]
    public class ASCircleView : BoxView
    {

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set
            {
                if (CornerRadius == value)
                    return;

                SetValue(CornerRadiusProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(ASCircleView), 0.0);

    }
}
