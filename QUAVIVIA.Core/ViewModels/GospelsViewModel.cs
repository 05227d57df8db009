/*
 * View model for the Gospels section; the base class loads its page content, and Next moves on to
 * Acts.
 */
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Support.Enums;
using Xamarin.Forms.Internals;

namespace QUAVIVIA.Core.ViewModels
{
    [Preserve(AllMembers = true)]
    public class GospelsViewModel : BaseViewModel
    {
        public GospelsViewModel(IAggregatedServices aggregatedServices) : base(aggregatedServices, AppSectionEnum.Gospels)
        {
        }

        /// <summary>
        /// The leading slash makes the route absolute, so Prism rebuilds the stack with Acts.
        /// </summary>
        protected override async void OnNextPageCommand()
        {
            await NavigationService.NavigateAsync($"/MasterDetail/Navigation/{nameof(AppSectionEnum.Acts)}");
        }
    }
}
