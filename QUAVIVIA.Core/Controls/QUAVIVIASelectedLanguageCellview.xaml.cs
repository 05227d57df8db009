/*
 * Shows a study content title and a chosen language option in two labels and reports taps to its
 * owner. The bindable Title and Detail properties drive the labels through static change
 * callbacks, which write the item's Value into TitleLabel or LanguageLabel. A tap gesture on the
 * Tapper element is re-raised as this view's Tapped event.
 */
using System;
using QUAVIVIA.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QUAVIVIASelectedLanguageCellview : ContentView
    {
        /// <summary>
        /// The callback casts the new value to StudyContent, so binding any other IBaseModel type
        /// throws InvalidCastException.
        /// </summary>
        public static BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title),
                typeof(IBaseModel), typeof(QUAVIVIASelectedLanguageCellview),
                default(object), BindingMode.OneWay,
                propertyChanged: OnTitlePropertyChanged);

        /// <summary>
        /// The callback casts the new value to LanguageOption, so other IBaseModel types fail the
        /// same way.
        /// </summary>
        public static BindableProperty DetailProperty =
            BindableProperty.Create(nameof(Detail),
                typeof(IBaseModel), typeof(QUAVIVIASelectedLanguageCellview),
                default(object), BindingMode.OneWay,
                propertyChanged: OnDetailPropertyChanged);

        public QUAVIVIASelectedLanguageCellview()
        {
            InitializeComponent();

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // Subscribers get this view as sender, not the gesture recognizer.
                Tapped?.Invoke(this, new EventArgs());
            };

            Tapper.GestureRecognizers.Add(tapGestureRecognizer);
        }

        public event EventHandler<EventArgs> Tapped;

        public IBaseModel Title
        {
            get => (IBaseModel)GetValue(TitleProperty);
            set
            {
                // Returning on equal values skips SetValue and avoids raising PropertyChanged
                // twice for the same value.
                if (Equals(Title, value))
                    return;
                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }

        public IBaseModel Detail
        {
            get => (IBaseModel)GetValue(DetailProperty);
            set
            {
                if (Equals(Detail, value))
                    return;
                SetValue(DetailProperty, value);
                OnPropertyChanged(nameof(Detail));
            }
        }

        static void OnTitlePropertyChanged(BindableObject bindable,
                                     object oldValue, object newValue)
        {
            var cell = bindable as QUAVIVIASelectedLanguageCellview;
            var item = (StudyContent)newValue;

            // When the new value is null, the label keeps its previous text instead of being
            // cleared.
            if (cell != null && item != null)
            {
                cell.TitleLabel.Text = item.Value;
            }
        }

        static void OnDetailPropertyChanged(BindableObject bindable,
                                     object oldValue, object newValue)
        {
            var cell = bindable as QUAVIVIASelectedLanguageCellview;
            var item = (LanguageOption)newValue;
            // As with Title, a null Detail leaves LanguageLabel showing the last language.
            if (cell != null && item != null)
            {
                cell.LanguageLabel.Text = item.Value;
            }

        }
    }
}
