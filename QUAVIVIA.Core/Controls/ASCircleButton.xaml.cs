/*
 * Wraps a circular element from its XAML in a view whose look is set through bindable properties.
 * CornerRadius and BackgroundOpacity have change callbacks that copy each new value straight onto
 * the Circle element. CircleColor and Visibility have no callback and affect the view only through
 * bindings that use this control as their source. The constructor sets that up by making the
 * control the Container's binding context, after InitializeComponent has created Container and
 * Circle.
 */
using Xamarin.Forms;

namespace QUAVIVIA.Core.Controls
{
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Internals;
    using Prism.Ioc;

    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ASCircleButton : ContentView
    {
        #region Property

        /// <summary>
        /// Neither this nor VisibilityProperty has a change callback, so they reach the view only
        /// through bindings whose source is this control.
        /// </summary>
        public static BindableProperty CircleColorProperty = BindableProperty.Create("CircleColor", typeof(Color), typeof(ASCircleButton), Color.White, BindingMode.TwoWay);
        public static BindableProperty VisibilityProperty = BindableProperty.Create("Visibility", typeof(bool), typeof(ASCircleButton), true, BindingMode.TwoWay);

        /// <summary>
        /// The callback fires only on a real change, so the default 0.0 is never pushed to Circle;
        /// Circle keeps its XAML radius until a different value is set.
        /// </summary>
        public static BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(double), typeof(ASCircleButton), 0.0, BindingMode.TwoWay, propertyChanged: (bindable, oldVal, newVal) =>
        {
            if (bindable is ASCircleButton button)
                button.UpdateCornerRadius((double)newVal);
        });

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set
            {
                if (CornerRadius == value)
                    return;

                SetValue(CornerRadiusProperty, value);
                this.OnPropertyChanged(nameof(CornerRadius));
            }
        }

        /// <summary>
        /// As with CornerRadius, the default 0.0 never goes through the callback, so Circle keeps
        /// its own opacity at first; setting 0.5 and then 0.0 does make Circle fully transparent.
        /// </summary>
        public static BindableProperty BackgroundOpacityProperty = BindableProperty.Create("BackgroundOpacity", typeof(double), typeof(ASCircleButton), 0.0, BindingMode.TwoWay, propertyChanged: (bindable, oldVal, newVal) =>
        {
            if (bindable is ASCircleButton button)
                button.UpdateBackgroundOpacity((double)newVal);
        });

        public double BackgroundOpacity
        {
            get => (double)GetValue(BackgroundOpacityProperty);
            set
            {
                if (BackgroundOpacity == value)
                    return;

                SetValue(BackgroundOpacityProperty, value);
                this.OnPropertyChanged(nameof(BackgroundOpacity));
            }
        }

        public Color CircleColor
        {
            get => (Color)GetValue(CircleColorProperty);
            set
            {
                if (CircleColor == value)
                    return;

                SetValue(CircleColorProperty, value);
                this.OnPropertyChanged(nameof(CircleColor));
            }
        }

        public bool Visibility
        {
            get => (bool)GetValue(VisibilityProperty);
            set
            {
                if (Visibility == value)
                    return;

                SetValue(VisibilityProperty, value);
                this.OnPropertyChanged(nameof(Visibility));
            }
        }

        #endregion

        public ASCircleButton()
        {
            InitializeComponent();
            // Makes this control the source for bindings on Container and its children, which is
            // the only route by which CircleColor and Visibility can reach the view.
            Container.BindingContext = this;
        }

        #region Method

        private void UpdateCornerRadius(double radius)
        {
            Circle.CornerRadius = radius;
        }

        private void UpdateBackgroundOpacity(double opacity)
        {
            Circle.Opacity = opacity;
        }

        #endregion
    }
}
