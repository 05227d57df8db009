using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Views
{
    public partial class SettingsPage
    {
        public SettingsPage()
        {
            // Builds the controls declared in the page's XAML, so LanguagePicker and BiblePicker
            // exist before either tap handler runs.
            InitializeComponent();
        }

        private void LanguageTapped(object sender, EventArgs e)
        {
            // Focusing the picker opens its selector, and the request is queued onto the UI
            // thread.
            Device.BeginInvokeOnMainThread(() => LanguagePicker.Focus());
        }

        private void BibleTapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => BiblePicker.Focus());
        }
    }
}
