/*
 * View model for the Conclusion section; the base class loads its page content, and Next moves on
 * to Supplemental.
 */
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Support.Enums;
using Xamarin.Forms.Internals;

namespace QUAVIVIA.Core.ViewModels
{
    [Preserve(AllMembers = true)]
    public class ConclusionViewModel : BaseViewModel
    {
        public ConclusionViewModel(IAggregatedServices aggregatedServices) : base(aggregatedServices, AppSectionEnum.Conclusion)
        {
        }

        /// <summary>
        /// The leading slash makes the route absolute, so Prism rebuilds the stack with
        /// Supplemental.
        /// </summary>
        protected override async void OnNextPageCommand()
        {
            await NavigationService.NavigateAsync($"/MasterDetail/Navigation/{nameof(AppSectionEnum.Supplemental)}");
        }
    }
}
