/*
 * Start-up view model. It writes default language and Bible preferences when they are missing or
 * negative, then, once shown, checks the database and moves to the Welcome page. Database errors
 * go to analytics and to an alert. As the Root section, it loads no page content.
 */
using QUAVIVIA.Core.Helpers;
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Support.Enums;
using Prism.Navigation;
using Xamarin.Essentials;

namespace QUAVIVIA.Core.ViewModels
{
    public class RootViewModel : BaseViewModel, INavigationAware
    {
        public RootViewModel(IAggregatedServices aggregatedServices) : base(aggregatedServices, AppSectionEnum.Root)
        {
            // With -1 as the default, a missing preference and a stored negative one are treated
            // alike. Both get the default written back, so later view models read a valid id.
            var biblePref = Preferences.Get(AppConstants.SelectedBibleVersionKey, -1);
            if (biblePref < 0) // incase something goes wrong with the set pref of null or < 0
            {
                Preferences.Set(AppConstants.SelectedBibleVersionKey, AppConstants.DefaultBibleVersionId);
            }

            var langPref = Preferences.Get(AppConstants.SelectedLanguageKey, -1);
            if (langPref < 0) // incase something goes wrong with the set pref of null or < 0
            {
                Preferences.Set(AppConstants.SelectedLanguageKey, AppConstants.DefaultLanguageId);
            }
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Navigation to Welcome is absolute, replacing Root as the base of the stack. The
            // error callback logs the error, shows the base exception's message and returns true.
            await DatabaseService.CheckDatabase(async () =>
            {
                var result = await NavigationService.NavigateAsync($"/MasterDetail/Navigation/{nameof(AppSectionEnum.Welcome)}");

                if (!result.Success)
                {
                    TrackEvent("Main app navigation failed...", result.Exception.GetBaseException());
                }
            },
            async (ex) =>
            {
                TrackEvent("CheckDatabaseError", ex);
                await PageDialogService.DisplayAlertAsync("Database Error", ex.GetBaseException().Message, "OK");
                return true;
            }, false);
        }
    }
}
