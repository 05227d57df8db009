/*
 * Shared view model for the study section pages. It reads the chosen language and Bible version
 * from preferences and loads that section's study text, scripture and answers from the database.
 * It also exposes the navigation, link, email and scripture-popup commands that the pages bind to.
 * For any section except Root, the constructor calls LoadData, which fills the three dictionaries
 * through LoadPageData, sets Title and then runs the section's own hook. Derived classes supply
 * OnNextPageCommand and, for some sections, PopulateViewModelData or SetupMenuItems.
 */
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Models;
using QUAVIVIA.Core.Helpers;
using QUAVIVIA.Core.Support.Enums;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Drawing;
using Prism.Navigation;

namespace QUAVIVIA.Core.ViewModels
{
    public class BaseViewModel : ExtendedBindableObject, INavigationAware
    {
        /// <summary>
        /// Each service is fetched from the aggregate on every access, so the aggregate given to
        /// the constructor must stay usable for the view model's whole life.
        /// </summary>
        protected INavigationService NavigationService => _aggregatedServices.NavigationService;
        protected Prism.Services.IPageDialogService PageDialogService => _aggregatedServices.PageDialogService;
        protected IDatabaseService DatabaseService => _aggregatedServices.DatabaseService;
        protected IDeviceStorageService DeviceStorageService => _aggregatedServices.DeviceStorageService;
        protected IAppVersionService AppVersionService => _aggregatedServices.AppVersionService;
        private readonly IAggregatedServices _aggregatedServices;

        /// <summary>
        /// The setter is protected so a derived section can replace the command the base
        /// constructor created; assigning an equal value raises no notification.
        /// </summary>
        private System.Windows.Input.ICommand _previousPageCommand;
        public System.Windows.Input.ICommand PreviousPageCommand
        {
            get => _previousPageCommand;
            protected set
            {
                if (Equals(_previousPageCommand, value))
                {
                    return;
                }
                _previousPageCommand = value;
                OnPropertyChanged(nameof(PreviousPageCommand));
            }
        }

        private System.Windows.Input.ICommand _settingsPageCommand;
        public System.Windows.Input.ICommand SettingsPageCommand
        {
            get => _settingsPageCommand;
            protected set
            {
                if (Equals(_settingsPageCommand, value))
                {
                    return;
                }
                _settingsPageCommand = value;
                OnPropertyChanged(nameof(SettingsPageCommand));
            }
        }

        private System.Windows.Input.ICommand _nextPageCommand;
        public System.Windows.Input.ICommand NextPageCommand
        {
            get => _nextPageCommand;
            protected set
            {
                if (Equals(_nextPageCommand, value))
                {
                    return;
                }
                _nextPageCommand = value;
                OnPropertyChanged(nameof(NextPageCommand));
            }
        }

        private System.Windows.Input.ICommand _openScriptureModalCommand;
        public System.Windows.Input.ICommand OpenScriptureModalCommand
        {
            get => _openScriptureModalCommand;
            protected set
            {
                if (Equals(_openScriptureModalCommand, value))
                {
                    return;
                }
                _openScriptureModalCommand = value;
                OnPropertyChanged(nameof(OpenScriptureModalCommand));
            }
        }

        private System.Windows.Input.ICommand _closeScriptureModalCommand;
        public System.Windows.Input.ICommand CloseScriptureModalCommand
        {
            get => _closeScriptureModalCommand;
            protected set
            {
                if (Equals(_closeScriptureModalCommand, value))
                {
                    return;
                }
                _closeScriptureModalCommand = value;
                OnPropertyChanged(nameof(CloseScriptureModalCommand));
            }
        }

        public System.Windows.Input.ICommand NavigationCommand { get; }
        public System.Windows.Input.ICommand OpenUrlCommand { get; }
        public System.Windows.Input.ICommand OpenEmailCommand { get; }

        /// <summary>
        /// These are read once in the constructor, so a later change to the language or Bible
        /// preference only affects view models created afterwards.
        /// </summary>
        private int _languageOptionId { get; }
        private int _bibleOptionId { get; }
        private AppSectionEnum _appSectionEnum { get; }

        /// <summary>
        /// Keyed by each record's Key. LoadPageData assigns a new Dictionary each time, and
        /// Dictionary compares by reference, so every load raises the change notification.
        /// </summary>
        private Dictionary<string, StudyContent> _studyContent;
        public Dictionary<string, StudyContent> StudyContent
        {
            get => _studyContent;
            private set
            {
                if (Equals(StudyContent, value))
                {                    
                    return;
                }
                _studyContent = value;
                OnPropertyChanged(nameof(StudyContent));
            }
        }

        /// <summary>
        /// Filtered by Bible version rather than language. OnOpenScriptureModalCommand looks
        /// passages up here by key.
        /// </summary>
        private Dictionary<string, ScriptureContent> _scriptureContent;
        public Dictionary<string, ScriptureContent> ScriptureContent
        {
            get => _scriptureContent;
            private set
            {
                if (Equals(ScriptureContent, value))
                {
                    return;
                }
                _scriptureContent = value;
                OnPropertyChanged(nameof(ScriptureContent));
            }
        }

        private Dictionary<string, Answer> _answers;
        public Dictionary<string, Answer> Answers
        {
            get => _answers;
            private set
            {
                if (Equals(Answers, value))
                {                    
                    return;
                }
                _answers = value;
                OnPropertyChanged(nameof(Answers));
            }
        }

        /// <summary>
        /// The section value decides which rows LoadPageData selects and which hook LoadData runs.
        /// LoadData's database reads and callback run synchronously up to their first await, so the
        /// dictionaries and Title are set before this constructor returns. PopulateViewModelData or
        /// SetupMenuItems also start before a derived constructor body runs, so overrides must not
        /// rely on fields that body sets.
        /// </summary>
        public BaseViewModel(IAggregatedServices aggregatedServices, AppSectionEnum appSectionEnum)
        {
            _aggregatedServices = aggregatedServices;
            _languageOptionId = Preferences.Get(AppConstants.SelectedLanguageKey, AppConstants.DefaultLanguageId);
            _bibleOptionId = Preferences.Get(AppConstants.SelectedBibleVersionKey, AppConstants.DefaultBibleVersionId);
            _appSectionEnum = appSectionEnum;

            NextPageCommand = new DelegateCommand(OnNextPageCommand);
            PreviousPageCommand = new DelegateCommand(OnPreviousPageCommand);
            SettingsPageCommand = new DelegateCommand(OnSettingsPageCommand);
            OpenScriptureModalCommand = new DelegateCommand<string>((key) => OnOpenScriptureModalCommand(key));
            CloseScriptureModalCommand = new DelegateCommand(OnCloseScriptureModalCommand);
            OpenUrlCommand = new DelegateCommand<string>(async (url) => { await OnOpenUrl(url); });
            OpenEmailCommand = new DelegateCommand<string>(async (email) => { await OnOpenEmail(email); });
            // This casts an app-level resource, so a missing key or a non-ImageSource value throws
            // during construction.
            MenuIcon = (ImageSource)Application.Current.Resources["Menu_Thin_Light"];
            NavigationCommand = new DelegateCommand<string>(async (route) => { await OnNavigated(route); });

            // Root view models load no page content. LoadData repeats this check because derived
            // classes can call it directly.
            if (_appSectionEnum != AppSectionEnum.Root)
            {
                LoadData();
            }
        }

        /// <summary>
        /// Backs NavigationCommand, where the bound string is the Prism route. A failed navigation
        /// is not rethrown; it is logged with its innermost exception from GetBaseException.
        /// </summary>
        private async Task OnNavigated(string route)
        {           
            var result = await NavigationService.NavigateAsync(route);
            if (!result.Success)
            {

                TrackEvent("Failed to Navigate", result.Exception.GetBaseException());
            }
        }
        /// <summary>
        /// Uses a relative route, so Settings is pushed on the current stack and Back returns to
        /// the calling page, unlike the absolute routes the sections use for Next.
        /// </summary>
        protected async void OnSettingsPageCommand()
        {
            await NavigationService.NavigateAsync("Settings");
        }

        /// <summary>
        /// Empty INavigationAware hooks, so a derived view model overrides only the one it needs;
        /// RootViewModel uses OnNavigatedTo.
        /// </summary>
        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            
        }

        /// <summary>
        /// Sends an App Center event carrying the exception message, app version and OS version; ex
        /// must be non-null because its Message is read directly.
        /// </summary>
        protected void TrackEvent(string eventName, Exception ex)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventName, new Dictionary<string, string>
            {
                { "Exception", ex.Message },
                { "AppVersion", AppVersionService.VersionNumber },
                { "OSVersion", DeviceInfo.Version.ToString() }
            });
        }

        private async Task OnOpenUrl(string url)
        {
            if (!url.StartsWith("http"))
            {
                url = $"http://{url}";
            }
            // The toolbar colour comes from the app resource "QUAVIVIAPurple". It is converted to
            // the System.Drawing colour that Xamarin.Essentials expects.
            var color = (Xamarin.Forms.Color)Application.Current.Resources["QUAVIVIAPurple"];
            // SystemPreferred opens the platform's in-app browser where one exists, styled with
            // the app's purple toolbar and white controls.
            var options = new BrowserLaunchOptions
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Show,
                PreferredToolbarColor = (System.Drawing.Color)color,
                PreferredControlColor = (System.Drawing.Color)Xamarin.Forms.Color.White
            };
            await Browser.OpenAsync(url, options);
        }

        /// <summary>
        /// Needs StudyContent entries Title, ErrorTitle, NoEmail and OK for the current page. A
        /// missing Title throws KeyNotFoundException, which the general handler turns into an
        /// alert, and that handler itself needs ErrorTitle and OK.
        /// </summary>
        private async Task OnOpenEmail(string email)
        {
            try
            {
                var title = StudyContent["Title"].Value;

                // The subject is the page title, a space, then the platform and app version joined
                // by a hyphen.
                var message = new EmailMessage
                {
                    Subject = $"{title} {DeviceInfo.Platform}-{AppVersionService.VersionNumber}",
                    To = new List<string> { email }
                };
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
                // Raised when the device cannot compose email; the localized NoEmail text is shown
                // instead of the exception message.
                await PageDialogService.DisplayAlertAsync(StudyContent["ErrorTitle"].Value, StudyContent["NoEmail"].Value, StudyContent["OK"].Value);
            }
            catch (Exception ex)
            {
                await PageDialogService.DisplayAlertAsync(StudyContent["ErrorTitle"].Value, ex.Message, StudyContent["OK"].Value);
            }
        }

        /// <summary>
        /// Each concrete section overrides this with its next page. Without an override, tapping
        /// Next throws.
        /// </summary>
        protected virtual void OnNextPageCommand() => throw new NotImplementedException("Must be implemented from inheriting class.");

        /// <summary>
        /// Only the Menu section reaches this through LoadData, so a Menu view model without an
        /// override throws from the load callback.
        /// </summary>
        protected virtual Task SetupMenuItems() => throw new NotImplementedException("Must be implemented from inheriting class.");

        /// <summary>
        /// Only the Settings, Acts and Acts2 sections call this, from LoadData.
        /// </summary>
        protected virtual Task PopulateViewModelData() => throw new NotImplementedException("Must be implemented from inheriting class.");

        /// <summary>
        /// Callers cannot await this async void method, and exceptions from the callback surface on
        /// the synchronization context, not to the caller.
        /// </summary>
        protected async void LoadData()
        {
            if (_appSectionEnum == AppSectionEnum.Root)
            {
                return;
            }

            await LoadPageData(async () =>
            {
                // With no rows for this language and page, Title stays unchanged and no section
                // hook runs.
                if (StudyContent.Any())
                {
                    if (StudyContent.ContainsKey("Title"))
                    {
                        Title = StudyContent["Title"].Value;
                    }
                    // Other sections, such as Gospels or Conclusion, only get their Title set.
                    switch (_appSectionEnum)
                    {
                        case AppSectionEnum.Settings:
                        case AppSectionEnum.Acts:
                        case AppSectionEnum.Acts2:
                            await PopulateViewModelData();
                            break;
                        case AppSectionEnum.Menu:
                            await SetupMenuItems();
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Queries three tables for rows whose AppPage equals this section's enum value: study text
        /// by language id, and scripture and answers by Bible version id. ToDictionary throws on a
        /// repeated Key, so keys must be unique within each page. An override must still call
        /// complete, or LoadData's hook never runs.
        /// </summary>
        protected virtual Task LoadPageData(Func<Task> complete)
        {
            // For example, with language id 2 and the Acts section, only study rows with ParentId
            // 2 and AppPage equal to (int)AppSectionEnum.Acts are kept.
            Func<StudyContent, bool> studyPredicate = x => x.ParentId == _languageOptionId && x.AppPage == (int)_appSectionEnum;
            List<StudyContent> studyRecords = DatabaseService.GetRecordsWithCondition(studyPredicate);
            StudyContent = studyRecords.ToDictionary(f => f.Key, f => f);

            Func<ScriptureContent, bool> scripturePredicate = x => x.ParentId == _bibleOptionId && x.AppPage == (int)_appSectionEnum;
            List<ScriptureContent> scriptureRecords = DatabaseService.GetRecordsWithCondition(scripturePredicate);
            ScriptureContent = scriptureRecords.ToDictionary(f => f.Key, f => f);

            Func<Answer, bool> answerPredicate = x => x.ParentId == _bibleOptionId && x.AppPage == (int)_appSectionEnum;
            List<Answer> answerRecords = DatabaseService.GetRecordsWithCondition(answerPredicate);
            Answers = answerRecords.ToDictionary(f => f.Key, f => f);
            // The callback's task is returned, so the caller awaits the setup and sees its errors.
            return complete();
        }

        protected async void OnPreviousPageCommand()
        {
            await NavigationService.GoBackAsync();
        }

        private ImageSource _menuIcon;
        /// <summary>
        /// Set by LoadData from the Title entry. The comparison is ordinal, so a change in letter
        /// case alone still notifies.
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }
                _title = value;
                OnPropertyChanged(nameof(Title));
                RaisePropertyChanged(() => Title);
            }
        }

        public ImageSource MenuIcon
        {
            get => _menuIcon;
            set
            {
                if (Equals(_menuIcon, value))
                {                    
                    return;
                }
                _menuIcon = value;
                OnPropertyChanged(nameof(MenuIcon));
                RaisePropertyChanged(() => MenuIcon);
            }
        }

        private string _title;

        private bool _showScriptureModal;
        /// <summary>
        /// The page binds to this to show or hide the scripture popup; the open and close commands
        /// set it along with the bar colours.
        /// </summary>
        public bool ShowScriptureModal
        {
            get => _showScriptureModal;
            set
            {
                if (_showScriptureModal == value)
                {                    
                    return;
                }
                _showScriptureModal = value;
                OnPropertyChanged(nameof(ShowScriptureModal));
                RaisePropertyChanged(() => ShowScriptureModal);
            }
        }

        /// <summary>
        /// An unknown key does nothing. The bar colours switch to their loading variants by
        /// overwriting app-level resources. The passage is assigned before ShowScriptureModal so
        /// the popup shows the new content when it appears.
        /// </summary>
        void OnOpenScriptureModalCommand(string key)
        {
            if (!ScriptureContent.ContainsKey(key)) return;

            Application.Current.Resources["BarBackgroundColor"] = Application.Current.Resources["NavBarBackgroundColor_Loading"];
            Application.Current.Resources["BarTextColor"] = Application.Current.Resources["NavBarTextColor_Loading"];
            ModalScriptureContent = ScriptureContent[key];
            ShowScriptureModal = true;
        }

        /// <summary>
        /// Reverses the open command: hides the popup first, then restores the normal bar colours.
        /// ModalScriptureContent keeps the last passage until the next open.
        /// </summary>
        void OnCloseScriptureModalCommand()
        {
            ShowScriptureModal = false;
            Application.Current.Resources["BarBackgroundColor"] = Application.Current.Resources["NavBarBackgroundColor"];
            Application.Current.Resources["BarTextColor"] = Application.Current.Resources["NavBarTextColor"];
        }

        private ScriptureContent _modalScriptureContent;
        public ScriptureContent ModalScriptureContent
        {
            get => _modalScriptureContent;
            set
            {
                if (Equals(_modalScriptureContent, value))
                {                    
                    return;
                }
                _modalScriptureContent = value;
                OnPropertyChanged(nameof(ModalScriptureContent));
                RaisePropertyChanged(() => ModalScriptureContent);
            }
        }
    }
}
