// Stands in for Android: the Activity base with its Window, Bundle, and the resource id refresh
// that Resource.designer.cs calls.
namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Views
{
    public enum SoftInput
    {
        AdjustUnspecified = 0,
        AdjustResize = 16,
        AdjustPan = 32,
    }

    public class Window
    {
        public SoftInput SoftInputMode { get; private set; }

        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
    }
}

namespace Android.App
{
    public class Activity
    {
        public Android.Views.Window Window { get; } = new Android.Views.Window();

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        internal void PerformCreate(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
