using System;
using QUAVIVIA.Core.Support.Enums;
using Xamarin.Forms.Internals;
using QUAVIVIA.Core.Interfaces;
using Prism.Navigation;

namespace QUAVIVIA.Core.ViewModels
{
    [Preserve(AllMembers = true)]
    public class WelcomeViewModel : BaseViewModel, INavigationAware
    {
        public WelcomeViewModel(IAggregatedServices aggregatedServices)
            : base(aggregatedServices, AppSectionEnum.Welcome)
        {
        }

        #region Overrides

        /// <summary>
        /// An absolute URI, starting with "/", resets the navigation stack, so the welcome page
        /// cannot be returned to with back.
        /// </summary>
        protected override async void OnNextPageCommand()
        {
            //Make the menu show by making the MasterDetail the top level and
            //navigate into it
            await NavigationService.NavigateAsync("/MasterDetail/Navigation/Preparation");
        }

        #endregion
    }
}
