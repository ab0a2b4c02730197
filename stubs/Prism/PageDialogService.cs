// Stand-in for Prism's dialog and dependency services: alerts are shown through the page of the
// view model that asks.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
    }

    class PageDialogService : IPageDialogService
    {
        readonly Page _page;

        public PageDialogService(Page page)
        {
            _page = page;
        }

        public Task DisplayAlertAsync(string title, string message, string cancelButton) => _page.DisplayAlert(title, message, cancelButton);
    }

    public interface IDependencyService
    {
    }

    class DependencyService : IDependencyService
    {
    }
}
