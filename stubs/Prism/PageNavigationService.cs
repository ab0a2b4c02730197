// Stand-in for Prism's navigation service, bound to the page whose view model holds it (none
// for the app's own). Pages come from the container by their registered name, each with its
// view model by Prism's naming rule (Views.XView -> ViewModels.XViewModel), when one exists.
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Services;
using Unity;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        Task GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        string GetNavigationUriPath();
    }

    class PageNavigationService : INavigationService
    {
        readonly IUnityContainer _container;
        readonly Page _page;

        public PageNavigationService(IUnityContainer container, Page page)
        {
            _container = container;
            _page = page;
        }

        /// <summary>
        /// A leading '/' replaces the whole app; otherwise the first segment goes on top of this
        /// page (or becomes MainPage for the app's own service), and each later segment on top of
        /// the one before: a NavigationPage takes the next as its root.
        /// </summary>
        public async Task NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            var app = Application.Current;
            var pages = name.Trim('/').Split('/').Select(CreatePage).ToList();
            var viewModels = pages.Select(page => page.BindingContext).ToList();

            if (name.StartsWith("/") || _page == null)
            {
                while (app.MainPage?.Navigation.ModalStack.Count > 0)
                    await app.MainPage.Navigation.PopModalAsync(false);
                app.MainPage = pages[0];
            }
            else if (useModalNavigation == true)
                await _page.Navigation.PushModalAsync(pages[0], animated);
            else
                await _page.Navigation.PushAsync(pages[0], animated);

            for (int i = 1; i < pages.Count; i++)
                await pages[i - 1].Navigation.PushAsync(pages[i], animated);

            foreach (var viewModel in viewModels)
                (viewModel as IInitialize)?.Initialize(parameters ?? new NavigationParameters());
        }

        /// <summary>
        /// Pops this page from its NavigationPage, or the modal it stands in where it is that
        /// modal's root or useModalNavigation is true.
        /// </summary>
        public async Task GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            if (useModalNavigation != true && _page.Parent is NavigationPage navigationPage && navigationPage.RootPage != _page)
                await navigationPage.PopAsync(animated);
            else
                await _page.Navigation.PopModalAsync(animated);
        }

        public string GetNavigationUriPath() => PageUtilities.GetNavigationUriPath(_page);

        Page CreatePage(string segment)
        {
            var page = (Page)_container.Resolve<object>(segment);
            var viewName = page.GetType().FullName.Replace(".Views.", ".ViewModels.");
            var viewModelType = Type.GetType($"{viewName}{(viewName.EndsWith("View") ? "Model" : "ViewModel")}, {page.GetType().Assembly.FullName}");
            if (viewModelType != null)
            {
                page.BindingContext = _container.Resolve(viewModelType,
                    new DependencyOverride<INavigationService>(new PageNavigationService(_container, page)),
                    new DependencyOverride<IPageDialogService>(new PageDialogService(page)));
            }
            return page;
        }
    }
}
