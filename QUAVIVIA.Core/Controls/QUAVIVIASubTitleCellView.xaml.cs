/*
 * Shows the Value of a bound IBaseModel in the view's Title element. Each change to Detail, by
 * binding or setter, runs the static change callback, which copies the model's Value into Title's
 * text.
 */
using QUAVIVIA.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QUAVIVIASubTitleCellView : ContentView
    {
        public QUAVIVIASubTitleCellView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The change callback is passed as the propertyChanged argument, so it runs on every value
        /// change.
        /// </summary>
        public static BindableProperty DetailProperty =
            BindableProperty.Create(
                nameof(Detail),
                typeof(IBaseModel),
                typeof(QUAVIVIASubTitleCellView),
                default(IBaseModel),
                BindingMode.OneWay,
                null,
            (bindable, oldValue, newValue) => OnDetailPropertyChanged(bindable, oldValue, newValue), null, null, null);
        public IBaseModel Detail
        {
            get => (IBaseModel)GetValue(DetailProperty);
            set
            {
                // Bindings call SetValue directly, so this equality check only applies to code
                // that uses the setter.
                if (Equals(Detail, value)) return;
                SetValue(DetailProperty, value);
                OnPropertyChanged(nameof(Detail));
            }
        }

        static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null model leaves Title showing its previous text.
            if (bindable is QUAVIVIASubTitleCellView view && newValue != null)
            {
                view.Title.Text = ((IBaseModel)newValue).Value;
            }
        }
    }
}
