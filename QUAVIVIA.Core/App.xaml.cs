/*
 * Boots the Prism application. RegisterTypes fills the container with the page-dialog, database
 * and aggregated services and with the named navigation pages. OnInitialized then loads the XAML,
 * installs a name-based view-to-view-model resolver, starts App Center analytics and crash
 * reporting, and navigates to the Root page. The resolver is set before that first navigation so
 * that the pages created from then on find their view models. A DatabaseChecked flag on the
 * application raises property-change notifications for bindings.
 */
using System;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Services;
using QUAVIVIA.Core.Views;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using QUAVIVIA.Core.ViewModels;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using QUAVIVIA.Core.Controls;
using Prism.Navigation;
using Prism.Mvvm;
using Prism.Services;
using System.Reflection;
using System.Globalization;

namespace QUAVIVIA.Core
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Holds the per-platform App Center app secrets, which OnInitialized combines into a
        /// single start string.
        /// </summary>
        private class SecretKeys
        {
            public const string Android = "YOUR_ANDROID_APPCENTER_SECRET";
            public const string IOS = "YOUR_IOS_APPCENTER_SECRET";
        }

        private bool _databaseChecked;

        public bool DatabaseChecked
        {
            get
            {
                return _databaseChecked;
            }
            set
            {
                // Raises a notification only on an actual change, so setting the same value twice
                // raises no event.
                if (_databaseChecked != value)
                {
                    _databaseChecked = value;
                    OnPropertyChanged("DatabaseChecked");
                }
            }
        }

        public App(IPlatformInitializer initializer = null)
            : base(initializer)
        {
        }

        protected override void OnResume()
        {
        }

        protected override async void OnInitialized()
        {
            // If XAML loading throws, the method returns before the resolver, App Center and
            // navigation are set up, so no page is shown.
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
                return;
            }

            // Set before the first navigation so that every page resolved afterwards uses
            // FindViewModel.
            ViewModelLocationProvider.SetDefaultViewTypeToViewModelTypeResolver(FindViewModel);

            // The string holds one secret per platform, and App Center uses the entry for the
            // running OS.
            AppCenter.Start($"android={SecretKeys.Android};ios={SecretKeys.IOS}", typeof(Analytics), typeof(Crashes));
            // The returned id is discarded; the await only delays navigation until the call
            // completes.
            await AppCenter.GetInstallIdAsync();
            // The leading slash makes this an absolute navigation, so Root replaces the whole page
            // stack.
            await NavigationService.NavigateAsync("/Root");
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<IPageDialogService, PageDialogService>();

            containerRegistry.Register<IDatabaseService, DatabaseService>();
            containerRegistry.Register<IRealtimeDatabaseService, RealtimeDatabaseService>();
            RegisterNavigation(containerRegistry);
            RegisterDependencies(containerRegistry);
            containerRegistry.Register<IAggregatedServices, AggregatedServices>();
        }

        private void RegisterNavigation(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<RootPage>("Root");
            // Only this key names its view model explicitly; the other keys leave view-model
            // lookup to convention.
            containerRegistry.RegisterForNavigation<ASNavigationPage, ASNavigationViewModel>("Navigation");
            containerRegistry.RegisterForNavigation<ASMasterDetailPage>("MasterDetail");
            containerRegistry.RegisterForNavigation<WelcomePage>("Welcome");
            containerRegistry.RegisterForNavigation<IntroductionPage>("Introduction");
            containerRegistry.RegisterForNavigation<PreparationPage>("Preparation");
            containerRegistry.RegisterForNavigation<GospelsPage>("Gospels");
            containerRegistry.RegisterForNavigation<ActsOnePage>("Acts");
            containerRegistry.RegisterForNavigation<ActsTwoPage>("ActsTwo");
            containerRegistry.RegisterForNavigation<EpistlesPage>("Epistles");
            containerRegistry.RegisterForNavigation<ConclusionPage>("Conclusion");
            containerRegistry.RegisterForNavigation<SupplementalPage>("Supplemental");
            containerRegistry.RegisterForNavigation<AboutPage>("About");
            containerRegistry.RegisterForNavigation<SettingsPage>("Settings");
        }

        private void RegisterDependencies(IContainerRegistry containerRegistry)
        {

        }

        private Type FindViewModel(Type viewType)
        {
            // Maps a view type to its view model by name. Example: QUAVIVIA.Core.Views.GospelsPage
            // becomes QUAVIVIA.Core.ViewModels.GospelsViewModel. Every "Page", "Edit" and "Create"
            // anywhere in the full name is removed, not only a suffix.
            var viewModelTypeName = viewType.FullName.Replace("Page", string.Empty).Replace("Views", "ViewModels").Replace("Edit", string.Empty).Replace("Create", string.Empty);
            var viewModelTypeAssemblyName = viewType.GetTypeInfo().Assembly.FullName;

            // For GospelsPage the string is QUAVIVIA.Core.ViewModels.GospelsViewModel followed by
            // the view's assembly name; Type.GetType returns null when no such type exists.
            return Type.GetType(string.Format(CultureInfo.InvariantCulture, "{0}ViewModel, {1}", viewModelTypeName, viewModelTypeAssemblyName));
        }
    }
}
