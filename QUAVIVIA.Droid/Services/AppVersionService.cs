using QUAVIVIA.Core.Interfaces;
using Xamarin.Essentials;

namespace QUAVIVIA.Droid.Services
{
    /// <summary>
    /// The app package's version name, android:versionName of the manifest.
    /// </summary>
    public class AppVersionService : IAppVersionService
    {
        public string VersionNumber => AppInfo.VersionString;
    }
}
