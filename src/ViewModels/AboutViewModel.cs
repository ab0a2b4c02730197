/*
 * Backs an about screen: it shows the app version as a display string, opens links passed as
 * command parameters through the Xamarin.Essentials Launcher, and pops the current page on close.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Essentials;

namespace micertificadocovid.ViewModels
{
    public class AboutViewModel : BindableBase
    {
        INavigationService _navigationService;
        string _version;
        public AboutViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            OpenWebCommand = new DelegateCommand<string>(OpenWebCommandExec);
            CloseCommand = new DelegateCommand(CloseCommandExecute);
            // The field is written directly, so the Version notification is raised by hand on the
            // next line; a version string V shows as "Vers. V".
            _version = "Vers. " + AppInfo.VersionString;
            RaisePropertyChanged("Version");
        }

        public string Version
        {
            get { return _version; }
            set { SetProperty(ref _version, value); }
        }

        public DelegateCommand<string> OpenWebCommand { get; private set; }
        private async void OpenWebCommandExec(string link)
        {
            // The command parameter goes straight into the Uri constructor, so it must be an
            // absolute URI string.
            await Launcher.OpenAsync(new System.Uri(link));

        }

        public DelegateCommand CloseCommand { get;}
        private async void CloseCommandExecute()
        {
            await _navigationService.GoBackAsync();
        }
    }
}
