/*
 * Backs a page whose only action is a back command that pops the current page through the injected
 * Prism navigation service.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace micertificadocovid.ViewModels
{
    class AvisoLegalViewModel : BindableBase
    {
        INavigationService _navigationservice;

        public DelegateCommand GoBackCommand { get;}
        private async void GoBackCommandExecute()
        {
            await _navigationservice.GoBackAsync();
        }

        public AvisoLegalViewModel(INavigationService navigationService)
        {
            _navigationservice = navigationService;
            GoBackCommand = new DelegateCommand(GoBackCommandExecute);
        }
    }
}
