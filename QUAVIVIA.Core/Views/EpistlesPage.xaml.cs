/*
 * Page code-behind that only loads its XAML-declared layout, adding no behavior.
 */
using QUAVIVIA.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QUAVIVIA.Core.Views
{
    public partial class EpistlesPage : ASContentPage
    {
        public EpistlesPage()
        {
            // Builds the XAML-declared controls; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
