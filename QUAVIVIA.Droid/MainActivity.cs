using Android.OS;
using Android.Views;
using QUAVIVIA.Core;
using QUAVIVIA.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace QUAVIVIA.Droid
{
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            // Every ASContentPage constructor runs this on Android: pages with text entries resize
            // above the soft keyboard.
            ASContentPage.AndroidAction = () => Window.SetSoftInputMode(SoftInput.AdjustResize);
            LoadApplication(new App(new AndroidInitializer()));
        }
    }
}
