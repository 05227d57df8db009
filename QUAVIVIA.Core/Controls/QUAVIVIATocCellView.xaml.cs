/*
 * Shows one table-of-contents row made of a numbered line id, a title and a detail line. Three
 * bindable properties hold the data, and each one's change callback copies the new value into a
 * label defined in the XAML. Title and detail show their IBaseModel's Value, and the line id shows
 * its number followed by a period. Bindings set values through SetValue directly, so the
 * callbacks, not the CLR setters, are what keep the labels current.
 */
using QUAVIVIA.Core.Models;
using Xamarin.Forms;

namespace QUAVIVIA.Core.Controls
{
    public partial class QUAVIVIATocCellView : ContentView
    {
        /// <summary>
        /// A null title leaves TitleLabel showing its previous text, because the callback ignores
        /// null.
        /// </summary>
        public static BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(IBaseModel), typeof(QUAVIVIATocCellView), null, propertyChanged: OnTitlePropertyChanged);

        public static BindableProperty DetailProperty =
            BindableProperty.Create(nameof(Detail), typeof(IBaseModel), typeof(QUAVIVIATocCellView), null, propertyChanged: OnDetailPropertyChanged);

        /// <summary>
        /// The default of -1 raises no change callback, so IdLabel keeps its XAML text until a
        /// different id is set.
        /// </summary>
        public static BindableProperty LineIdProperty =
            BindableProperty.Create(nameof(LineId), typeof(int), typeof(QUAVIVIATocCellView), -1, propertyChanged: OnLineIdPropertyChanged);

        public QUAVIVIATocCellView()
        {
            // Creates TitleLabel, SubTitle and IdLabel, which the change callbacks write into.
            InitializeComponent();
        }

        public IBaseModel Title
        {
            set
            {
                // object.Equals uses the model's own equality, so a distinct model that compares
                // equal is not stored.
                if (Equals(Title, value))
                    return;

                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
            get { return (IBaseModel)GetValue(TitleProperty); }

        }

        public IBaseModel Detail
        {
            set
            {
                if (Equals(Detail, value))
                    return;

                SetValue(DetailProperty, value);
                OnPropertyChanged(nameof(Detail));
            }
            get { return (IBaseModel)GetValue(DetailProperty); }

        }

        public int LineId
        {
            set
            {
                if (LineId == value)
                    return;

                SetValue(LineIdProperty, value);
                OnPropertyChanged(nameof(LineId));
            }
            get { return (int)GetValue(LineIdProperty); }

        }

        static void OnTitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tocView = bindable as QUAVIVIATocCellView;

            if (tocView != null && newValue != null)
            {
                tocView.TitleLabel.Text = ((IBaseModel)newValue).Value;
            }
        }

        static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tocView = bindable as QUAVIVIATocCellView;

            if (tocView != null && newValue != null)
            {
                tocView.SubTitle.Text = ((IBaseModel)newValue).Value;
            }
        }

        static void OnLineIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tocView = bindable as QUAVIVIATocCellView;

            if (tocView != null && newValue != null)
            {
                // For example, a line id of 3 is shown as "3.".
                tocView.IdLabel.Text = $"{(int)newValue}.";
            }
        }
    }
}
