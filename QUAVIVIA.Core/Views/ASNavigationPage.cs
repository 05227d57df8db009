/*
 * A NavigationPage subclass that adds no behaviour of its own.
 */
namespace QUAVIVIA.Core.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    /// <summary>
    /// Keeps every member from being stripped by the linker.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ASNavigationPage: NavigationPage
    {
        public ASNavigationPage()
        {

        }
    }
}
