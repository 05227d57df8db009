/*
 * Shows a bound model's Value as title text and makes the grid visible once a non-null model is
 * assigned. Detail is a bindable property whose change callback writes to the Title and grid
 * elements.
 */
using System;
using QUAVIVIA.Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QUAVIVIATitleCellView : ContentView
    {
        public static BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(IBaseModel), typeof(QUAVIVIATitleCellView), null, BindingMode.OneWay, null, OnDetailPropertyChanged);

        public QUAVIVIATitleCellView()
        {
            InitializeComponent();
        }

        public IBaseModel Detail
        {
            get
            {
                return (IBaseModel)GetValue(DetailProperty);
            }
            set
            {
                // Assigning an equal model returns early, so no property-changed notification is
                // raised.
                if (object.Equals(Detail, value)) return;
                SetValue(DetailProperty, value);
                OnPropertyChanged();
            }
        }

        private static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            QUAVIVIATitleCellView view = bindable as QUAVIVIATitleCellView;
            // A null new value changes nothing, so the previous title and visibility stay as they
            // were.
            if(null != view && null != newValue)
            {
                view.Title.Text = ((IBaseModel)newValue).Value;
                view.grid.IsVisible = true;
            }
        }
    }
}
