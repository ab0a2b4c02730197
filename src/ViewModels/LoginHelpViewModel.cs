/*
 * Backs the login help page, which LoginView pushes modally on first run and from its help button:
 * on Android it recolours the navigation bar on initialisation, opens links given as command
 * parameters through the system launcher, and on close pops the modal page.
 */
using micertificadocovid.Helpers;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace micertificadocovid.ViewModels
{
    public class LoginHelpViewModel : BindableBase, IInitialize
    {
        INavigationService _navigationService;

        public void Initialize(INavigationParameters parameters)
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                NavBarColorAndroid.SetNavBarColorAndroid("black", "blue0L");
            }
        }

        public LoginHelpViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            CloseCommand = new DelegateCommand(CloseCommandExecute);
            OpenWebCommand = new DelegateCommand<string>(OpenWebCommandExec);
        }

        public DelegateCommand CloseCommand { get;}
        private async void CloseCommandExecute()
        {
            // Only when this page sits directly on the modal stack LoginView creates are the login
            // screen's bar colours restored before popping, matching the pair its Initialize
            // applies.
            if (_navigationService.GetNavigationUriPath() == "/NavigationBar/LoginView/NavigationBar?useModalNavigation=true/LoginHelpView" && DeviceInfo.Platform == DevicePlatform.Android)
            {
                NavBarColorAndroid.SetNavBarColorAndroid("blue10D", "blue10L");
            }
            await _navigationService.GoBackAsync(null, true, true);
        }

        public DelegateCommand<string> OpenWebCommand { get; private set; }
        private async void OpenWebCommandExec(string link)
        {
            await Launcher.OpenAsync(new Uri(link));

        }
    }
}
