/*
 * A Xamarin.Forms view that shows a bound model's text in DetailLabel and has two flags,
 * IsRequired and IsTrue, that raise change notifications. Setting Detail, by binding or by the
 * property, runs OnDetailPropertyChanged, which casts the new value to StudyContent and copies its
 * Value into the label; a null value leaves the label as it was.
 */
using QUAVIVIA.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QUAVIVIABigParagraphCellView : ContentView
    {
        /// <summary>
        /// Bindings call SetValue directly and skip the Detail setter, so the label is updated in
        /// this callback rather than in the setter.
        /// </summary>
        public static BindableProperty DetailProperty =
            BindableProperty.Create(
                nameof(Detail), typeof(IBaseModel),
                typeof(QUAVIVIABigParagraphCellView), propertyChanged: OnDetailPropertyChanged);

        private bool isRequired;
        public bool IsRequired
        {
            get
            {
                return isRequired;
            }
            set
            {
                // An equal value returns here, so no PropertyChanged event is raised.
                if (isRequired == value)
                {
                    return;
                }
                isRequired = value;
                OnPropertyChanged(nameof(IsRequired));
            }
        }

        private bool isTrue;
        public bool IsTrue
        {
            get { return isTrue; }
            set
            {
                if (isTrue == value)
                {
                    return;
                }
                isTrue = value;
                OnPropertyChanged(nameof(IsTrue));
            }
        }

        public QUAVIVIABigParagraphCellView()
        {
            // InitializeComponent creates the XAML-named DetailLabel that OnDetailPropertyChanged
            // writes to.
            InitializeComponent();
        }

        public IBaseModel Detail
        {
            get => (IBaseModel)GetValue(DetailProperty);
            set
            {
                if (Equals(Detail, value))
                {
                    return;
                }
                SetValue(DetailProperty, value);
                OnPropertyChanged(nameof(Detail));
            }
        }

        private static void OnDetailPropertyChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is QUAVIVIABigParagraphCellView detailView
                && newValue != null)
            {
                // A non-null Detail must be a StudyContent, because any other IBaseModel makes
                // this cast throw.
                detailView.DetailLabel.Text =
                    ((StudyContent)newValue).Value;
            }
        }
    }
}
