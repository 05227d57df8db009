/*
 * Code-behind for a Xamarin.Forms page that derives from ASContentPage; its constructor only loads
 * the page's XAML markup.
 */
using QUAVIVIA.Core.ViewModels;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Unity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using QUAVIVIA.Core.Controls;
using static Xamarin.Forms.Xaml.Internals.XamlLoader;

namespace QUAVIVIA.Core.Views
{
    public partial class SupplementalPage : ASContentPage
    {
		public SupplementalPage ()
		{
			// Builds the controls declared in the matching XAML file; without this call the page
			// shows none of them.
			InitializeComponent ();
		}
	}
}
