/*
 * Registers the Android services with the app's container: first it hands the underlying Unity
 * container to DataPlatformInitializer, then it adds the device storage and app version
 * implementations.
 */
using Prism;
using Prism.Ioc;
using Prism.Unity;
using QUAVIVIA.Core.Interfaces;
using QUAVIVIA.Core.Utilities;
using QUAVIVIA.Droid.Services;

namespace QUAVIVIA.Droid
{
    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            DataPlatformInitializer.RegisterTypes(containerRegistry.GetContainer());
            containerRegistry.Register<IDeviceStorageService, DeviceStorageService>();
            containerRegistry.Register<IAppVersionService, AppVersionService>();
        }
    }
}
