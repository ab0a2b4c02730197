// Stand-in for Prism's page utilities: the route from MainPage to a page.
using System.Linq;
using Xamarin.Forms;

namespace Prism.Common
{
    public static class PageUtilities
    {
        /// <summary>
        /// MainPage, then each modal page, each followed by the pages of its NavigationPage; a
        /// modal's segment ends in "?useModalNavigation=true". The route stops at the page.
        /// </summary>
        public static string GetNavigationUriPath(Page page)
        {
            var mainPage = Application.Current.MainPage;
            var path = "";
            foreach (var root in new[] { mainPage }.Concat(mainPage.Navigation.ModalStack))
            {
                path += "/" + root.GetType().Name + (root == mainPage ? "" : "?useModalNavigation=true");
                if (root == page)
                    return path;
                foreach (var child in (root as NavigationPage)?.Pages ?? Enumerable.Empty<Page>())
                {
                    path += "/" + child.GetType().Name;
                    if (child == page)
                        return path;
                }
            }
            return path;
        }
    }
}
