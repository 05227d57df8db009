/*
 * View model for the navigation container; it adds nothing to BaseViewModel beyond tagging itself
 * with the Nav section.
 */
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Support.Enums;
using Prism.Navigation;
using Prism.Services;

namespace QUAVIVIA.Core.ViewModels
{
    public class ASNavigationViewModel : BaseViewModel
    {
        public ASNavigationViewModel(IAggregatedServices aggregatedServices) : base(aggregatedServices, AppSectionEnum.Nav)
        {
        }
    }
}
