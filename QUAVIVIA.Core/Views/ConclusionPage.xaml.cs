/*
 * Code-behind for a page whose XAML markup is compiled at build time.
 */
#nullable disable
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConclusionPage : Controls.ASContentPage
    {
        public ConclusionPage()
        {
            // Builds the elements declared in the XAML markup.
            InitializeComponent();
        }
    }
}
