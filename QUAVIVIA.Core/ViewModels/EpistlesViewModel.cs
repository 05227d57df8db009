/*
 * View model for the Epistles section; the base class loads its page content, and Next moves on to
 * Conclusion.
 */
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Support.Enums;
using Xamarin.Forms.Internals;

namespace QUAVIVIA.Core.ViewModels
{
    [Preserve(AllMembers = true)]
    public class EpistlesViewModel : BaseViewModel
    {
        public EpistlesViewModel(IAggregatedServices aggregatedServices) : base(aggregatedServices, AppSectionEnum.Epistles)
        {
        }

        /// <summary>
        /// The leading slash makes the route absolute, so Prism rebuilds the stack with Conclusion.
        /// </summary>
        protected override async void OnNextPageCommand()
        {
            await NavigationService.NavigateAsync($"/MasterDetail/Navigation/{nameof(AppSectionEnum.Conclusion)}");
        }
    }
}
