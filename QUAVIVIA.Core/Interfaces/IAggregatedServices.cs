/*
 * Bundles navigation, dialog, database, device storage and version services behind one interface,
 * so a single dependency supplies all five.
 */
namespace QUAVIVIA.Core.Interfaces {
	using Prism.Navigation;
	using Prism.Services;

	public interface IAggregatedServices {
		INavigationService NavigationService { get; }
		IPageDialogService PageDialogService { get; }
		IDatabaseService DatabaseService { get; }
		IDeviceStorageService DeviceStorageService { get; }
		IAppVersionService AppVersionService { get; }
	}
}
