/*
 * Code-behind whose constructor builds the XAML-declared elements by calling InitializeComponent,
 * and does nothing else.
 */
using QUAVIVIA.Core.Controls;

namespace QUAVIVIA.Core.Views
{
    public partial class RootPage : ASContentPage
    {
        public RootPage()
        {
            InitializeComponent();
        }
    }
}
