/*
 * A Xamarin.Forms view that shows two StudyContent values, a header and a detail, as text in two
 * labels, and holds an ICommand. Header and Detail are bindable properties whose change callbacks
 * copy the content's Value into HeaderLabel or DetailLabel and set that label's color to black.
 * Command is only stored and announced here.
 */
using System.Windows.Input;
using QUAVIVIA.Core.Models;
using Xamarin.Forms;

namespace QUAVIVIA.Core.Controls
{
    public partial class QUAVIVIABooleanSectionHeaderCellView : ContentView
    {
        /// <summary>
        /// Xamarin.Forms calls OnHeaderPropertyChanged whenever the stored value changes, whether
        /// it is set through the Header setter or by a binding.
        /// </summary>
        public static BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(StudyContent), typeof(QUAVIVIABooleanSectionHeaderCellView), null, BindingMode.TwoWay, propertyChanged: OnHeaderPropertyChanged);

        public static BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(StudyContent), typeof(QUAVIVIABooleanSectionHeaderCellView), null, BindingMode.TwoWay, propertyChanged: OnDetailPropertyChanged);

        /// <summary>
        /// Nothing shown here invokes Command; the view only stores it.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(QUAVIVIABooleanSectionHeaderCellView), null, BindingMode.TwoWay);

        public StudyContent Header
        {
            get => (StudyContent)GetValue(HeaderProperty);
            set
            {
                // Equals skips SetValue and the extra PropertyChanged when the new value is the
                // same reference or equal by StudyContent's Equals.
                if (Equals(Header, value))
                {
                    return;
                }

                SetValue(HeaderProperty, value);
                OnPropertyChanged(nameof(Header));
            }
        }

        public StudyContent Detail
        {
            get => (StudyContent)GetValue(DetailProperty);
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

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set
            {
                if (Equals(Command, value))
                {
                    return;
                }

                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }

        public QUAVIVIABooleanSectionHeaderCellView()
        {
            // Builds HeaderLabel and DetailLabel from the XAML; both change callbacks write to
            // these labels.
            InitializeComponent();
        }

        private static void OnHeaderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var cell = bindable as QUAVIVIABooleanSectionHeaderCellView;
            var content = (StudyContent)newValue;
           
            // A null new value does nothing, so clearing Header leaves the previous text and color
            // on the label.
            if(cell != null && newValue != null )
            {
                cell.HeaderLabel.Text = content.Value;
                cell.HeaderLabel.TextColor = Color.Black;
            }
        }

        private static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var cell = bindable as QUAVIVIABooleanSectionHeaderCellView;
            var content = (StudyContent)newValue;
            
            // As with Header, a null Detail keeps the old detail text shown.
            if (cell != null && newValue != null)
            {
                cell.DetailLabel.Text = content.Value;
                cell.DetailLabel.TextColor = Color.Black;
            }
        }
    }
}
