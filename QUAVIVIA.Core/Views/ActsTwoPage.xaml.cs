/*
 * A XAML-compiled page built on ASContentPage, whose constructor only loads its markup layout.
 */
using QUAVIVIA.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActsTwoPage : ASContentPage
    {
        public ActsTwoPage()
        {
            // Creates the controls declared in the page's XAML; they can't be used before this
            // call.
            InitializeComponent();
        }
    }
}
