/*
 * Bundles five services behind one IAggregatedServices object, which view models such as
 * SettingsViewModel take as their only constructor argument. The constructor stores each argument
 * as given in a get-only property, so the set is fixed once built. It does no null checks.
 */
using Prism.Navigation;
using Prism.Services;
using QUAVIVIA.Core.Interfaces;

namespace QUAVIVIA.Core.Services
{
    public class AggregatedServices : IAggregatedServices
    {
        public INavigationService NavigationService { get; }
        public IPageDialogService PageDialogService { get; }
        public IDatabaseService DatabaseService { get; }
        public IDeviceStorageService DeviceStorageService { get; }
        public IAppVersionService AppVersionService { get; }

        public AggregatedServices(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDatabaseService databaseService,
            IDeviceStorageService deviceStorageService,
            IAppVersionService appVersionService
            )
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DatabaseService = databaseService;
            DeviceStorageService = deviceStorageService;
            AppVersionService = appVersionService;
        }
    }
}
