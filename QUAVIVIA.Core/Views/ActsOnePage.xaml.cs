/*
 * Code-behind for a compiled XAML page whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QUAVIVIA.Core.Controls;

namespace QUAVIVIA.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ActsOnePage : ASContentPage
	{
		public ActsOnePage()
		{
			// Builds the XAML-declared elements, so named controls exist only after this call.
			InitializeComponent();
		}
	}
}
