/*
 * Registers data-layer types in a Unity container. RegisterTypes runs the repository step, which
 * registers nothing, then the service step, which maps IRealtimeDatabaseService to
 * RealtimeDatabaseService. With no lifetime manager given, Unity creates a new instance on each
 * resolve.
 */
using Unity;
using Xamarin.Forms;
using QUAVIVIA.Core;
using QUAVIVIA.Core.Support.Enums;
using QUAVIVIA.Core.ViewModels;
using QUAVIVIA.Core.Services;
using Plugin.Connectivity;
using QUAVIVIA.Core.Interfaces;
using System.Security.Principal;

namespace QUAVIVIA.Core.Utilities
{
    public static class DataPlatformInitializer
    {
        public static void RegisterTypes(IUnityContainer container)
        {
            RegisterInternalRepositories(container);
            RegisterPublicServices(container);
        }

        static void RegisterInternalRepositories(IUnityContainer container)
        {
        }

        static void RegisterPublicServices(IUnityContainer container)
        {
            container.RegisterType<IRealtimeDatabaseService, RealtimeDatabaseService>();
        }
    }
}
