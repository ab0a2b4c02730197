/*
 * Backs an app-info page: on Android it recolours the navigation bar on initialisation, navigates
 * to any page name passed as a command parameter, and on close pops itself as an animated modal.
 */
using micertificadocovid.Helpers;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace micertificadocovid.ViewModels
{
    public class AppInfoViewModel : BindableBase, IInitialize
    {
        INavigationService _navigationService;

        public AppInfoViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            OpenViewsCommand = new DelegateCommand<string>(OpenViewsCommandExec);
            CloseCommand = new DelegateCommand(CloseCommandExecute);
        }

        public void Initialize(INavigationParameters parameters)
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                NavBarColorAndroid.SetNavBarColorAndroid("black", "blue0L");
            }
        }

        public DelegateCommand<string> OpenViewsCommand { get; }
        private async void OpenViewsCommandExec(string option)
        {
            await _navigationService.NavigateAsync(option);
        }

        public DelegateCommand CloseCommand { get; }
        private async void CloseCommandExecute()
        {
            // The path check matches only the stack LoginView builds when it opens this page
            // modally; in that case the colours go back to the pair LoginViewModel.Initialize
            // applies, so the login screen looks the same after the pop.
            if(_navigationService.GetNavigationUriPath() == "/NavigationBar/LoginView/NavigationBar?useModalNavigation=true/AppInfoView" && DeviceInfo.Platform == DevicePlatform.Android)
            {
                NavBarColorAndroid.SetNavBarColorAndroid("blue10D", "blue10L");
            }
            await _navigationService.GoBackAsync(null, true, true);
        }
    }
}
