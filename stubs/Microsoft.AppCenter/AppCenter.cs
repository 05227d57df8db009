// Stands in for Microsoft.AppCenter, a cloud service: nothing is sent; each event is written to
// standard error so failures show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly Guid _installId = Guid.NewGuid();

        public static void Start(string appSecret, params Type[] services)
        {
        }

        public static Task<Guid?> GetInstallIdAsync() => Task.FromResult<Guid?>(_installId);
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var details = properties == null ? string.Empty : " " + string.Join(", ", properties.Select(pair => $"{pair.Key}={pair.Value}"));
            Console.Error.WriteLine($"[analytics] {name}{details}");
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}
