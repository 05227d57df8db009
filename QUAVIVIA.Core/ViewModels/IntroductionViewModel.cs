/*
 * View model for the Introduction section; the base class loads its page content, and Next moves
 * on to Gospels.
 */
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Support.Enums;
using Xamarin.Forms.Internals;

namespace QUAVIVIA.Core.ViewModels
{
    [Preserve(AllMembers = true)]
    public class IntroductionViewModel : BaseViewModel
    {
        public IntroductionViewModel(IAggregatedServices aggregatedServices) : base(aggregatedServices, AppSectionEnum.Introduction)
        {
        }

        /// <summary>
        /// The leading slash makes the route absolute, so Prism rebuilds the stack with Gospels.
        /// </summary>
        protected override async void OnNextPageCommand()
        {
            await NavigationService.NavigateAsync($"/MasterDetail/Navigation/{nameof(AppSectionEnum.Gospels)}");
        }
    }
}
