/*
 * View model for the Supplemental section. It only passes the aggregated services and
 * AppSectionEnum.Supplemental to the base.
 */
using Xamarin.Forms.Internals;
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Support.Enums;

namespace QUAVIVIA.Core.ViewModels
{
    [Preserve(AllMembers = true)]
    public class SupplementalViewModel : BaseViewModel
    {
        public SupplementalViewModel(IAggregatedServices aggregatedServices)
            : base(aggregatedServices, AppSectionEnum.Supplemental)
        {
        }
    }
}
