// Stands in for Xamarin.Essentials Browser, Email and AppInfo. The browser and the mail composer
// are the phone's: both go through Xamarin.Forms' Device.OpenUri, which the device stand-in shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External,
    }

    public enum BrowserTitleMode
    {
        Default,
        Show,
        Hide,
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }

        public BrowserTitleMode TitleMode { get; set; }

        public System.Drawing.Color? PreferredToolbarColor { get; set; }

        public System.Drawing.Color? PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        /// <summary>
        /// The options are ignored, so no launch mode, title mode or toolbar colour takes effect as
        /// it would in Xamarin.Essentials.
        /// </summary>
        public static Task<bool> OpenAsync(string uri, BrowserLaunchOptions options)
        {
            Xamarin.Forms.Device.OpenUri(new Uri(uri));
            return Task.FromResult(true);
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }

        public List<string> To { get; set; }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }

    public static class Email
    {
        /// <summary>
        /// Never throws FeatureNotSupportedException, which Xamarin.Essentials raises when the
        /// device has no mail client.
        /// </summary>
        public static Task ComposeAsync(EmailMessage message)
        {
            Xamarin.Forms.Device.OpenUri(new Uri($"mailto:{string.Join(",", message.To)}?subject={Uri.EscapeDataString(message.Subject ?? string.Empty)}"));
            return Task.CompletedTask;
        }
    }

    public static class AppInfo
    {
        public static string VersionString
        {
            get
            {
                XNamespace android = "http://schemas.android.com/apk/res/android";
                var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
                return (string)manifest.Root.Attribute(android + "versionName");
            }
        }
    }
}
