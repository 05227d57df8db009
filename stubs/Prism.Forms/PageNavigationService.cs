// Stands in for Prism (Prism.Navigation): navigation by page names registered in the container.
// "/A/B" replaces the whole app; a MasterDetailPage segment takes the next segment as its Detail and
// a NavigationPage segment takes the ones after it as its stack. A relative name from the master
// detail page replaces its Detail and closes the menu; from a page inside a NavigationPage it is
// pushed onto it. Failures end in a result with Success false, not in a throw.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using Unity;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationParameters : IDictionary<string, object>
    {
    }

    public class NavigationParameters : Dictionary<string, object>, INavigationParameters
    {
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware
    {
    }

    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }

        public Exception Exception { get; set; }
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name);

        Task<INavigationResult> GoBackAsync();
    }

    public class PageNavigationService : INavigationService
    {
        readonly IUnityContainer _container;
        readonly Application _application;
        readonly Page _page;

        public PageNavigationService(IUnityContainer container, Application application, Page page)
        {
            _container = container;
            _application = application;
            _page = page;
        }

        public async Task<INavigationResult> NavigateAsync(string name)
        {
            try
            {
                var segments = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                var created = new List<Page>();
                var left = TopPage(_application.MainPage);
                if (_page == null || name.StartsWith("/"))
                {
                    _application.MainPage = await Build(segments, 0, created);
                }
                else if (_page is MasterDetailPage masterDetail)
                {
                    masterDetail.Detail = await Build(segments, 0, created);
                    masterDetail.IsPresented = false;
                }
                else if (_page.Parent is NavigationPage navigationPage)
                {
                    foreach (var segment in segments)
                    {
                        var page = CreatePage(segment, created);
                        await navigationPage.PushAsync(page);
                    }
                }
                else
                {
                    throw new InvalidOperationException($"'{name}' can't be reached from {_page.GetType().Name}.");
                }
                Notify(new[] { left }, aware => aware.OnNavigatedFrom(new NavigationParameters()));
                Notify(created, aware => aware.OnNavigatedTo(new NavigationParameters()));
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Success = false, Exception = ex };
            }
        }

        public async Task<INavigationResult> GoBackAsync()
        {
            try
            {
                if (!(_page?.Parent is NavigationPage navigationPage) || navigationPage.StackDepth < 2 || navigationPage.CurrentPage != _page)
                {
                    throw new InvalidOperationException("There is no page to go back to.");
                }
                await navigationPage.PopAsync();
                Notify(new[] { _page }, aware => aware.OnNavigatedFrom(new NavigationParameters()));
                Notify(new[] { navigationPage.CurrentPage }, aware => aware.OnNavigatedTo(new NavigationParameters()));
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Success = false, Exception = ex };
            }
        }

        async Task<Page> Build(string[] segments, int index, List<Page> created)
        {
            if (index >= segments.Length)
            {
                throw new ArgumentException("No page was named.");
            }
            var page = CreatePage(segments[index], created);
            if (page is MasterDetailPage masterDetail && index + 1 < segments.Length)
            {
                masterDetail.Detail = await Build(segments, index + 1, created);
            }
            else if (page is NavigationPage navigationPage)
            {
                foreach (var segment in segments.Skip(index + 1))
                {
                    await navigationPage.PushAsync(CreatePage(segment, created));
                }
            }
            else if (index + 1 < segments.Length)
            {
                throw new InvalidOperationException($"{segments[index]} can't hold {segments[index + 1]}.");
            }
            return page;
        }

        Page CreatePage(string name, List<Page> created)
        {
            if (!_container.IsRegistered<object>(name))
            {
                throw new KeyNotFoundException($"No page is registered for navigation as '{name}'.");
            }
            var page = (Page)_container.Resolve<object>(name);
            if (!page.IsSet(ViewModelLocator.AutowireViewModelProperty))
            {
                ViewModelLocator.SetAutowireViewModel(page, true);
            }
            created.Add(page);
            return page;
        }

        static Page TopPage(Page page)
        {
            switch (page)
            {
                case MasterDetailPage masterDetail:
                    return TopPage(masterDetail.Detail);
                case NavigationPage navigationPage:
                    return navigationPage.CurrentPage;
                default:
                    return page;
            }
        }

        /// <summary>
        /// Calls only the page's BindingContext, unlike Prism, which calls INavigatedAware on both
        /// the page and its view model. The parameters passed are always a new, empty set.
        /// </summary>
        static void Notify(IEnumerable<Page> pages, Action<INavigatedAware> call)
        {
            foreach (var page in pages)
            {
                if (page?.BindingContext is INavigatedAware aware)
                {
                    call(aware);
                }
            }
        }
    }
}
