/*
 * Code-behind for a compiled XAML page whose constructor only builds the markup-declared UI.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QUAVIVIA.Core.Controls;
using QUAVIVIA.Core.ViewModels;

namespace QUAVIVIA.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroductionPage : ASContentPage
    {
        public IntroductionPage()
        {
            // Builds the controls declared in the XAML, so it must run before code touches them.
            InitializeComponent();
        }
    }
}
