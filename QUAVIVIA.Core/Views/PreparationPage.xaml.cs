/*
 * XAML code-behind for a page whose constructor only loads its markup through InitializeComponent.
 */
using QUAVIVIA.Core.Controls;

namespace QUAVIVIA.Core.Views
{
    public partial class PreparationPage : ASContentPage
    {
        public PreparationPage()
        {
            InitializeComponent();
        }
    }
}
