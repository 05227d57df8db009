/*
 * Code-behind for a XAML page derived from ASContentPage; its constructor only loads the compiled
 * markup.
 */
using QUAVIVIA.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GospelsPage : ASContentPage
    {
        public GospelsPage()
        {            
            // Named XAML elements stay null until this runs.
            InitializeComponent();            
        }
    }
}
