/*
 * Serves the privacy page, which has only one action: GoBackCommand pops the current page through
 * the injected Prism navigation service. The class is internal and exposes no bindable data.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services;
using micertificadocovid.Resx;
using Prism.Navigation;
using Xamarin.Forms;

namespace micertificadocovid.ViewModels
{
    class PrivacyViewModel : BindableBase
    {
        #region Services
        INavigationService _navigationservice;
        #endregion

        #region -- Constructor --
        public PrivacyViewModel(INavigationService navigationService)
        {
            _navigationservice = navigationService; 
            GoBackCommand = new DelegateCommand(GoBackCommandExecute);

        }
        #endregion

        #region commands

        #region CloseCommand
        public DelegateCommand GoBackCommand { get; }
        /// <summary>
        /// Being async void, any failure from GoBackAsync is not returned to the command that
        /// invoked it.
        /// </summary>
        private async void GoBackCommandExecute()
        {
            await _navigationservice.GoBackAsync();
        }

        #endregion
        #endregion
    }

}
