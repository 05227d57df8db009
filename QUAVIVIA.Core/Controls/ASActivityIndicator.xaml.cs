/*
 * Shows an activity indicator with a caption label, driven by two bindable properties: Text sets
 * the caption and Highlight colours both the indicator and the label. Each property's change
 * callback copies the new value onto the named child elements that InitializeComponent creates, so
 * the displayed parts follow whatever is bound or set on the control.
 */
namespace QUAVIVIA.Core.Controls
{
    using Prism.Ioc;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using QUAVIVIA.Core.Effects;

    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ASActivityIndicator : ContentView
    {
        #region Property

        /// <summary>
        /// Defaults to an empty string, and the change callback runs only when the stored value
        /// really changes.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(ASActivityIndicator), string.Empty, BindingMode.TwoWay, propertyChanged: OnTextPropertyChanged);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // An equal value returns here, so neither the store nor the change callback is
                // touched.
                if (Text == value)
                    return;

                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public static readonly BindableProperty HighlightProperty = BindableProperty.Create("Highlight", typeof(Color), typeof(ASActivityIndicator), defaultValue: Color.Default, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnHighlightPropertyChanged);
        public Color Highlight
        {
            get => (Color)GetValue(HighlightProperty);
            set
            {
                if (Highlight == value)
                    return;

                SetValue(HighlightProperty, value);
                OnPropertyChanged(nameof(Highlight));
            }
        }

        #endregion

        public ASActivityIndicator()
        {
            InitializeComponent();
        }
        #region Method
        /// <summary>
        /// Besides copying the caption, this reapplies the current Highlight to both children, so a
        /// colour that was skipped while the children were null shows on the next text change.
        /// </summary>
        private static void OnTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ASActivityIndicator view = bindable as ASActivityIndicator;
            if (view != null)
            {
                view.label.Text = (string)newValue;
                view.indicator.Color = view.Highlight;
                view.label.TextColor = view.Highlight;
            }
        }

        private static void OnHighlightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ASActivityIndicator view = bindable as ASActivityIndicator;
            // The named children are null until InitializeComponent has run; in that case the
            // colour stays only in the property store until Text next changes.
            if ((view != null) && (view.indicator != null) && (view.label != null))
            {
                view.indicator.Color = (Color)newValue;
                view.label.TextColor = (Color)newValue;
            }
        }

        #endregion
    }
}
