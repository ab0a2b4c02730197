/*
 * Drives a two-step sign-in on a carousel. The identity step needs a trimmed ID and phone of nine
 * characters each; CiudadanoService.AcreditarNIFTelefono then returns a case number and the
 * carousel moves to position 1, where a four-character PIN goes with that case number to
 * CheckPINII. CheckPINII checks the PIN with the service, saves the session and opens MainView
 * with the returned certificates. Initialize can push the help page on first run and resumes a
 * stored session through CheckPINII without a PIN. Service errors and exceptions appear as alerts
 * while IsBusy shows the loading view.
 */
using micertificadocovid.Helpers;
using micertificadocovid.Models;
using micertificadocovid.Resx;
using micertificadocovid.Services;
using static micertificadocovid.UserControls.LoadingView;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using static micertificadocovid.UserControls.LoadingView.Status;

namespace micertificadocovid.ViewModels
{
    public class LoginViewModel : BindableBase, IInitialize
    {

        INavigationService _navigationService;
        IPageDialogService _dialogService;

        bool firsttime;
        Status _isBusy;
        /// <summary>
        /// Holds two entries; the commands only ever move the carousel between positions 0 and 1.
        /// </summary>
        private List<string> _paginas;
        /// <summary>
        /// Empty until the identity step succeeds; CancelCommand leaves it as is, so the next
        /// successful identity check overwrites it.
        /// </summary>
        private string _numExpediente = string.Empty;
        private string _nif;
        private string _telefono;
        private string _pin;
        private bool _nifError;
        private bool _telefonoError;
        private bool _pinError;

        public LoginViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;

            _paginas = new List<string>();
            _paginas.Add("P1");
            _paginas.Add("P2");
            RaisePropertyChanged("Paginas");

            OpenAppInfoCommand = new DelegateCommand(OpenAppInfoCommandExecute);
            OpenHelpCommand = new DelegateCommand(OpenHelpCommandExecute);
            CheckIdentityCommand = new DelegateCommand<object>(CheckIdentityCommandExecute);
            CancelCommand = new DelegateCommand<object>(CancelCommandExecute);
            CheckPINCommand = new DelegateCommand(CheckPINCommandExecute);

            IsBusy = Status.NoVisible;
        }

        public async void Initialize(INavigationParameters parameters)
        {

            // The value must be a bool or the cast throws; when true the help page is pushed
            // modally and awaited before the saved-session check below.
            if (parameters.ContainsKey("firsttime"))
            {
                firsttime = (Boolean)parameters["firsttime"];
                if (firsttime)
                {
                    await _navigationService.NavigateAsync("NavigationBar/LoginHelpView", null, true, true);
                }
            }

            // A stored case number and token together count as a saved session; the PIN check then
            // runs with an empty PIN and isFromLogin false, which opens the certificates without
            // user input.
            if (Preferences.Get("numExpediente", "") != "" && Preferences.Get("tokenUser", "") != "")
            {
                CheckPINII(false, "", Preferences.Get("numExpediente", ""));
            }

           // This is the same pair AppInfoViewModel and LoginHelpViewModel restore when they close
           // back to this page.
           if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                NavBarColorAndroid.SetNavBarColorAndroid("blue10D", "blue10L");
            }
        }

        public Status IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public List<string> Paginas
        {
            get { return _paginas; }
            set { SetProperty(ref _paginas, value); }
        }

        public string NIF
        {
            get { return _nif; }
            set { SetProperty(ref _nif, value); }
        }

        public string Telefono
        {
            get { return _telefono; }
            set { SetProperty(ref _telefono, value); }
        }

        public string PIN
        {
            get { return _pin; }
            set { SetProperty(ref _pin, value); }
        }

        public bool NIFError
        {
            get { return _nifError; }
            set { SetProperty(ref _nifError, value); }
        }

        public bool TelefonoError
        {
            get { return _telefonoError; }
            set { SetProperty(ref _telefonoError, value); }
        }

        public bool PINError
        {
            get { return _pinError; }
            set { SetProperty(ref _pinError, value); }
        }

        #region Buttons
        public DelegateCommand OpenHelpCommand { get;}
        private async void OpenHelpCommandExecute()
        {
            // Help and app info open modally without animation, unlike the animated first-run help
            // push in Initialize.
            await _navigationService.NavigateAsync("NavigationBar/LoginHelpView", null, true, false);
        }

        public DelegateCommand<object> CheckIdentityCommand { get;}
        /// <summary>
        /// The command parameter must be the CarouselView itself; otherwise the cast yields null
        /// and setting Position throws inside the try, which then shows up as an alert.
        /// </summary>
        private async void CheckIdentityCommandExecute(object carouselViewSend)
        {

            // The backing fields are written directly, so each error flag is raised by hand; it is
            // raised in both branches, and the phone flag on the ID's early return too, so a flag
            // cleared after an earlier failure also reaches the view.
            _nifError = false;
            _telefonoError = false;
            // Validity depends on the trimmed length: "ABCDEFGHI " trims to nine characters and
            // passes, while an eight-character entry sets NIFError and returns before the phone is
            // checked.
            if (_nif == null || _nif.Trim().Length != 9)
            {
                _nifError = true;
                RaisePropertyChanged("NIFError");
                RaisePropertyChanged("TelefonoError");
                return;
            }
            else
            {
                RaisePropertyChanged("NIFError");
            }

            if (_telefono == null || _telefono.Trim().Length != 9)
            {
                _telefonoError = true;
                RaisePropertyChanged("TelefonoError");
                return;
            }
            else
            {
                RaisePropertyChanged("TelefonoError");
            }
            try
            {
                // SetProperty raises only when the value changes; the extra raise notifies the
                // loading view even if it already held this status.
                IsBusy = Status.Visible;
                RaisePropertyChanged("IsBusy");
                CiudadanoService ws = new CiudadanoService();
                AcreditarModel acreditado = await ws.AcreditarNIFTelefono(_nif, _telefono);

                // A service-reported error stops here; the return still runs the finally block, so
                // the loading view is hidden and the carousel stays on the first step.
                if (acreditado.error != null)
                {
                    await _dialogService.DisplayAlertAsync(AppResources.error, acreditado.error.descripcion, AppResources.aceptar);
                    return;
                }
                else
                {
                    _numExpediente = acreditado.informacion.numExpediente;

                    var carousel = carouselViewSend as CarouselView;
                    carousel.Position = 1;
                }
            }
            catch (Exception exe)
            {
                await _dialogService.DisplayAlertAsync(AppResources.error, exe.Message, AppResources.aceptar);
            }
            finally
            {
                IsBusy = Status.NoVisible;
                RaisePropertyChanged("IsBusy");
            }
        }


        public DelegateCommand<object> CancelCommand { get; }
        private void CancelCommandExecute(object carouselViewSend)
        {

            // As in the identity step, the parameter must be the CarouselView; going back clears
            // the PIN and notifies PIN by hand because the field is written directly.
            var carousel = carouselViewSend as CarouselView;
            carousel.Position = 0;

            _pin = "";
            RaisePropertyChanged("PIN");
        }

        public DelegateCommand CheckPINCommand { get;}
        private void CheckPINCommandExecute()
        {
            _pinError = false;
            // A PIN passes when its trimmed length is four, so " 1234" trims to "1234" and passes;
            // any other length sets PINError and skips the service call.
            if (_pin == null || _pin.Trim().Length != 4)
            {
                _pinError = true;
                RaisePropertyChanged("PINError");
                return;
            }
            else
            {
                RaisePropertyChanged("PINError");
            }

            CheckPINII(true, _pin, _numExpediente);           
        }

        /// <summary>
        /// The parameters shadow the fields of the same names, so here _pin and _numExpediente are
        /// the passed values: the entered PIN on login, or an empty PIN and the stored case number
        /// when resuming from Initialize.
        /// </summary>
        private async void CheckPINII(bool isFromLogin, string _pin, string _numExpediente)
        {
            try
            {
                IsBusy = Status.Visible;
                RaisePropertyChanged("IsBusy");
                CiudadanoService ws = new CiudadanoService();

                CertVerdeModel identificado = await ws.CheckPIN(isFromLogin, _pin, _numExpediente, false);

                if (identificado.error != null)
                {
                    await _dialogService.DisplayAlertAsync(AppResources.error, identificado.error.descripcion, AppResources.aceptar);
                    return;
                }
                else
                {
                    // The session is saved only after a successful check, using the token from the
                    // response; Initialize resumes only when the numExpediente and tokenUser
                    // preferences are both non-empty.
                    ws.SaveSesion(true, _numExpediente, identificado.datos.token);

                    var navigationParams = new NavigationParameters();
                    navigationParams.Add("certificados", identificado.datos.certificados);
                    // The leading slash makes this an absolute navigation, which resets the stack
                    // so MainView becomes the root; the certificates arrive under the
                    // "certificados" parameter.
                    await _navigationService.NavigateAsync("/NavigationBar/MainView", navigationParams, useModalNavigation: false, animated: false);
                }
            }
            catch (Exception exe)
            {
                await _dialogService.DisplayAlertAsync(AppResources.error, exe.Message, AppResources.aceptar);
            }
            finally
            {
                // This runs after an alert, a successful navigation or a caught exception alike,
                // so the loading view is hidden in every outcome of the try.
                IsBusy = Status.NoVisible;
                RaisePropertyChanged("IsBusy");
            }
        }

        public DelegateCommand OpenAppInfoCommand { get;}
        private async void OpenAppInfoCommandExecute()
        {
            await _navigationService.NavigateAsync("NavigationBar/AppInfoView", null, true, false);
        }
        #endregion
    }
}
