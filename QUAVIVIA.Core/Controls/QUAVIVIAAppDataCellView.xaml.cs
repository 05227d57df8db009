/*
 * Displays app, device and, when requested, database details from an AppDataCellViewModel bound to
 * Detail. A change of Detail runs a static callback that copies the model's strings into labels
 * named in the XAML. The database rows are made visible and filled only when the model's
 * ShowDatabaseInfo flag is true.
 */
using QUAVIVIA.Core.Models;
using Xamarin.Forms;

namespace QUAVIVIA.Core.Controls
{
    public partial class QUAVIVIAAppDataCellView : ContentView
    {
        /// <summary>
        /// One-way bindable property whose change callback fills the labels.
        /// </summary>
        public static BindableProperty DetailProperty = BindableProperty.Create(propertyName: "Detail",
                                                                                returnType: typeof(AppDataCellViewModel),
                                                                                declaringType: typeof(QUAVIVIAAppDataCellView),
                                                                                defaultBindingMode: BindingMode.OneWay,
                                                                                validateValue: null,
                                                                                propertyChanged: OnDetailPropertyChanged);

        public AppDataCellViewModel Detail
        {
            get => (AppDataCellViewModel)GetValue(DetailProperty);
            set
            {
                // An equal value returns early, so neither SetValue nor the extra PropertyChanged
                // notification runs.
                if (Equals(Detail, value)) return;

                SetValue(DetailProperty, value);
                OnPropertyChanged(nameof(Detail));
            }
        }

        private static void OnDetailPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null or non-model value fails this check, leaving the labels as they were.
            if (bindable is QUAVIVIAAppDataCellView view && newValue is AppDataCellViewModel detail)
            {
                view.AppVersionTitleLabel.Text = detail.AppVersionTitle;
                view.AppVersionLabel.Text = detail.AppVersion;
                view.DeviceInfoTitleLabel.Text = detail.DeviceTitle;
                view.DeviceInfoLabel.Text = detail.DeviceInfo;

                // When the flag is false, this branch is skipped and the database containers are
                // left as they are.
                if (detail.ShowDatabaseInfo)
                {
                    view.DBVersionContainer.IsVisible = true;
                    view.DatabaseVersionTitleLabel.Text = detail.DatabaseVersionTitle;
                    view.DatabaseVersionLabel.Text = detail.DatabaseVersion;
                    
                    view.DBDateContainer.IsVisible = true;
                    view.DatabaseDateTitleLabel.Text = detail.DatabaseDateTitle;
                    view.DatabaseDateLabel.Text = detail.DatabaseDate;
                }
            }
        }

        public QUAVIVIAAppDataCellView()
        {
            // Creates the named labels and containers from XAML that the change callback writes
            // to.
            InitializeComponent();
        }
    }
}
