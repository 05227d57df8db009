/*
 * View model for the About screen with no members of its own; it only hands the About section to
 * BaseViewModel.
 */
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Models;
using QUAVIVIA.Core.Support.Enums;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms.Internals;

namespace QUAVIVIA.Core.ViewModels
{
    [Preserve(AllMembers = true)]
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel(
            IAggregatedServices aggregatedServices) : base(aggregatedServices, AppSectionEnum.About)
        {
        }
    }
}
