/*
 * View model for the Preparation section; the base class loads its page content, and Next moves on
 * to Introduction.
 */
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Models;
using QUAVIVIA.Core.Support.Enums;
using System;
using Xamarin.Forms.Internals;
using Prism.Navigation;

namespace QUAVIVIA.Core.ViewModels
{
    [Preserve(AllMembers = true)]
    public class PreparationViewModel : BaseViewModel, INavigationAware
    {
        public PreparationViewModel(IAggregatedServices aggregatedServices) : base(aggregatedServices, AppSectionEnum.Preparation)
        {
        }

        /// <summary>
        /// The leading slash makes the route absolute, so Prism rebuilds the stack with
        /// Introduction, and nameof supplies the page name.
        /// </summary>
        protected override async void OnNextPageCommand()
        {
            await NavigationService.NavigateAsync($"/MasterDetail/Navigation/{nameof(AppSectionEnum.Introduction)}");
        }
    }
}
