/*
 * Code-behind for a XAML page whose markup is compiled at build time.
 */
using QUAVIVIA.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : Controls.ASContentPage
    {
        public AboutPage()
        {
            // Builds the controls declared in the XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
