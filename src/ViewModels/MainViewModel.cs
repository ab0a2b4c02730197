/*
 * Backs the main certificate screen. Initialize fills CertVerdeItems from the list passed in
 * navigation parameters and, on the first Android launch ever, asks for storage-write permission.
 * The two item commands send an item's tipoInforme, identificador and the IsCheckedMinisterio flag
 * to GetInformeService. One opens the returned PDF through the system, and the other shows a
 * base64 QR image until CloseQRCommand hides it. Changing IsCheckedMinisterio reloads the list
 * through CiudadanoService.CheckPIN. Every remote call shows the busy indicator through IsBusy and
 * hides it in a finally block. CloseCommand clears the saved session and resets navigation to the
 * login page.
 */
using micertificadocovid.Helpers;
using micertificadocovid.Models;
using micertificadocovid.Resx;
using micertificadocovid.Services;
using static micertificadocovid.UserControls.LoadingView;
using Prism;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.IO;

namespace micertificadocovid.ViewModels
{
    public class MainViewModel : BindableBase, IInitialize
    {
        #region Services
        private INavigationService _navigationService;
        private IPageDialogService _dialogservice;
        private IDependencyService _dependencyService;
        #endregion

        /// <summary>
        /// Holds the list exactly as received at Initialize. Reloads replace only _certVerdeitems,
        /// so this field keeps the first list.
        /// </summary>
        private List<Certificados> _certificados;
        private Status _isBusy;
        private ObservableCollection<Certificados> _certVerdeitems;
        private bool _noData;
        private string _mensajeNoData;
        private bool _showQR;
        private ImageSource _certVerdeQR;
        private bool _isCheckedMinisterio;
        /// <summary>
        /// Counts GetCertificados calls. Each call remembers its own number, so after an await it
        /// can tell whether a newer reload has started.
        /// </summary>
        private int _reloads;

        public MainViewModel(INavigationService navigationService, IPageDialogService dialogService, IDependencyService dependencyService)
        {
            _navigationService = navigationService;
            _dialogservice = dialogService;
            _dependencyService = dependencyService;
            OpenAppInfoCommand = new DelegateCommand(OpenAppInfoCommandExecute);
            CloseCommand = new DelegateCommand(CloseCommandExecute);
            // Both item commands are enabled only for an item that is non-null and has disponible
            // set to true.
            GetInformePDFCommand = new DelegateCommand<Certificados>(GetInformePDFCommandExecute, GetInformePDFCommandCanExecute);
            GetInformeQRCommand = new DelegateCommand<Certificados>(GetInformeQRCommandExecute, GetInformeQRCommandCanExecute);
            CloseQRCommand = new DelegateCommand(CloseQRCommandExecute);

            // The busy indicator starts hidden, and every command returns it to NoVisible when it
            // ends.
            IsBusy = Status.NoVisible;
        }

        /// <summary>
        /// The parameters must hold a List&lt;Certificados&gt; under "certificados". Any other
        /// value becomes null through `as`, and the ObservableCollection constructor then throws an
        /// ArgumentNullException. Because the method is async void, callers cannot await it.
        /// </summary>
        public async void Initialize(INavigationParameters parameters)
        {
            _certificados = parameters["certificados"] as List<Certificados>;
            // The field is written directly, so the change notification is raised by hand on the
            // next line.
            _certVerdeitems = new ObservableCollection<Certificados>(_certificados);
            RaisePropertyChanged("CertVerdeItems");
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                NavBarColorAndroid.SetNavBarColorAndroid("black", "blue0L");
                // Comprobar estado del permiso de lectura y escritura
                // si es el primer inicio, se request si no no permitirá borrar los informes antiguos

                if (VersionTracking.IsFirstLaunchEver)
                {
                    // The check runs only on the very first launch. On later launches nothing
                    // prompts here, and the PDF command instead refuses to run with the
                    // ExtStorageII message.
                    if (!(await CheckAndPermissionAsync()))
                    {
                        await RequestPermissionAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only for PermissionStatus.Granted; every other status, such as Denied or
        /// Unknown, gives false.
        /// </summary>
        public async Task<bool> CheckAndPermissionAsync()
        {
            if (await Permissions.CheckStatusAsync<Permissions.StorageWrite>() != PermissionStatus.Granted)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// The explanation alert is awaited, so the system prompt appears only after the user
        /// dismisses it. The result of the request is not read here.
        /// </summary>
        public async Task RequestPermissionAsync()
        {
            await _dialogservice.DisplayAlertAsync(AppResources.information, AppResources.ExtStorageI, AppResources.aceptar);
            await Permissions.RequestAsync<Permissions.StorageWrite>();
        }

        #region -- Propiedades --

        public Status IsBusy
        {
            get { return _isBusy; }
            set
            {
                SetProperty(ref _isBusy, value);
            }
        }

        public ObservableCollection<Certificados> CertVerdeItems
        {
            get { return _certVerdeitems; }
            set
            {
                SetProperty(ref _certVerdeitems, value);
            }

        }

        public bool NoData
        {
            get { return _noData; }
            set
            {
                SetProperty(ref _noData, value);
            }

        }
        public string MensajeNoData
        {
            get { return _mensajeNoData; }
            set
            {
                SetProperty(ref _mensajeNoData, value);
            }

        }
        public bool ShowQR
        {
            get { return _showQR; }
            set
            {
                SetProperty(ref _showQR, value);
            }
        }
        public ImageSource CertVerdeQR
        {
            get { return _certVerdeQR; }
            set
            {
                SetProperty(ref _certVerdeQR, value);
            }
        }
        public bool IsCheckedMinisterio
        {
            get { return _isCheckedMinisterio; }
            set
            {
                SetProperty(ref _isCheckedMinisterio, value);
                // The reload runs on every assignment, whether or not the value changed, because
                // the result of SetProperty is not checked.
                GetCertificados();
            }
        }
        #endregion

        #region commands

        #region CloseCommand
        public DelegateCommand CloseCommand { get; }
        private async void CloseCommandExecute()
        {
            // Quitar Auto Login y navegar a LoginView
            CiudadanoService cs = new CiudadanoService();
            cs.SaveSesion(false, "", "");

            // The leading "/" makes this an absolute Prism URI, which replaces the whole
            // navigation stack, so back navigation cannot return here.
            await _navigationService.NavigateAsync("/NavigationBar/LoginView");
        }
        #endregion

        #region GetInformePDFCommand
        public DelegateCommand<Certificados> GetInformePDFCommand { get; private set; }
        private bool GetInformePDFCommandCanExecute(Certificados _certVerdeDataModel)
        {
            bool isEnabled = _certVerdeDataModel != null;
            isEnabled = isEnabled && _certVerdeDataModel.disponible;

            return isEnabled;
        }

        /// <summary>
        /// The checks run in order: Android storage permission first, then an empty identifier, and
        /// only then does the busy indicator appear and the request start.
        /// </summary>
        private async void GetInformePDFCommandExecute(Certificados _certVerdeDataModel)
        {
            try
            {
                if (DeviceInfo.Platform == DevicePlatform.Android &&
                    !(await CheckAndPermissionAsync()))
                {
                    await _dialogservice.DisplayAlertAsync(AppResources.information, AppResources.ExtStorageII, AppResources.aceptar);
                    return;
                }
                // Only the exact empty string is rejected here; a null identifier passes this
                // check.
                if (_certVerdeDataModel.identificador == "")
                {
                    await _dialogservice.DisplayAlertAsync(AppResources.information, "Identificador vacío", AppResources.aceptar);
                    return;
                }

                IsBusy = Status.Visible;
                RaisePropertyChanged("IsBusy");

                GetInformeService service = new GetInformeService();
                // _isCheckedMinisterio is sent along with the request, so the same item can be
                // fetched from either source depending on the toggle.
                string informePDF = await service.GetInforme(_certVerdeDataModel.tipoInforme, _certVerdeDataModel.identificador, _isCheckedMinisterio);

                // Error
                if (informePDF == "")
                {
                    // Returning still runs the finally block, so the indicator is hidden on this
                    // path as on every other one.
                    return;
                }
                await OpenInforme.OpenBySystem(informePDF);
            }
            catch (Exception ex)
            {
                // Any exception, including one from the permission check or from the opener, is
                // shown as an error alert with its message.
                await _dialogservice.DisplayAlertAsync(AppResources.error, ex.Message, AppResources.aceptar);
            }
            finally
            {
                IsBusy = Status.NoVisible;
                RaisePropertyChanged("IsBusy");
            }
        }
        #endregion
        #region GetInformeQRCommand
        public DelegateCommand<Certificados> GetInformeQRCommand { get; private set; }
        private bool GetInformeQRCommandCanExecute(Certificados _certVerdeDataModel)
        {
            bool isEnabled = _certVerdeDataModel != null;
            isEnabled = isEnabled && _certVerdeDataModel.disponible;

            return isEnabled;
        }

        /// <summary>
        /// Unlike the PDF command, this one does no storage permission check before requesting.
        /// </summary>
        private async void GetInformeQRCommandExecute(Certificados _certVerdeDataModel)
        {
            try
            {
                if (_certVerdeDataModel.identificador == "")
                {
                    await _dialogservice.DisplayAlertAsync(AppResources.information, "Identificador vacío", AppResources.aceptar);
                    return;
                }

                IsBusy = Status.Visible;
                RaisePropertyChanged("IsBusy");

                GetInformeService service = new GetInformeService();
                CertVerdeQRModel _CertVerdeQRModel = await service.GetQRCertificadoVerde(_certVerdeDataModel.tipoInforme, _certVerdeDataModel.identificador, _isCheckedMinisterio);

                // Error
                if (_CertVerdeQRModel.informacion != null)
                {
                    // A non-null informacion object means the service reported a problem. Its
                    // mensaje is shown, and the QR overlay stays hidden.
                    await _dialogservice.DisplayAlertAsync(AppResources.error, _CertVerdeQRModel.informacion.mensaje, AppResources.aceptar);
                    return;
                }

                // crear el QR
                _showQR = true;
                RaisePropertyChanged("ShowQR");
                // FromStream takes a factory, so the base64 decoding runs when the image is
                // loaded, not on this line, and each load gets a new stream.
                _certVerdeQR = ImageSource.FromStream(() => { return new MemoryStream(Convert.FromBase64String(_CertVerdeQRModel.datos.qr)); });
                RaisePropertyChanged("CertVerdeQR");
            }
            catch (Exception ex)
            {
                await _dialogservice.DisplayAlertAsync(AppResources.error, ex.Message, AppResources.aceptar);
            }
            finally { IsBusy = Status.NoVisible; RaisePropertyChanged("IsBusy"); }
        }
        #endregion
        #region CloseQRCommand
        public DelegateCommand CloseQRCommand { get; private set; }
        private void CloseQRCommandExecute()
        {
            // Only the overlay is hidden here; CertVerdeQR keeps the last image until the next QR
            // request replaces it.
            _showQR = false;
            RaisePropertyChanged("ShowQR");
        }
        #endregion
        #region AppInfoCommand
        public DelegateCommand OpenAppInfoCommand { get; }
        private async void OpenAppInfoCommandExecute()
        {
            // The Prism overload used here takes no parameters, modal navigation set to true and
            // animation set to false.
            await _navigationService.NavigateAsync("NavigationBar/AppInfoView", null, true, false);
        }
        #endregion
        #endregion

        /// <summary>
        /// Reloads with the stored numExpediente, or empty if none was saved, from the source
        /// chosen by IsCheckedMinisterio. Only the latest reload sets the list and hides the
        /// indicator; an earlier one that answers after it is dropped.
        /// </summary>
        private async void GetCertificados()
        {
            // For example, toggling twice starts call 1 and then call 2, leaving _reloads at 2. If
            // call 1 answers last, 1 != 2, so it returns without touching the list, and its
            // finally block leaves the indicator to call 2.
            int reload = ++_reloads;
            try
            {
                IsBusy = Status.Visible;
                RaisePropertyChanged("IsBusy");

                CiudadanoService cs = new CiudadanoService();
                CertVerdeModel certVerdeModel = await cs.CheckPIN(false, "", Preferences.Get("numExpediente", ""), _isCheckedMinisterio);
                // A stale answer is dropped before the error check, so a superseded call never
                // shows the service's error alert.
                if (reload != _reloads)
                    return;

                // Error
                if (certVerdeModel.error != null)
                {
                    await _dialogservice.DisplayAlertAsync(AppResources.error, certVerdeModel.error.descripcion, AppResources.aceptar);
                    return;
                }

                // The new list comes from datos.certificados and replaces the bound collection as
                // a whole.
                _certVerdeitems = new ObservableCollection<Certificados>(certVerdeModel.datos.certificados);
                RaisePropertyChanged("CertVerdeItems");
            }
            catch (Exception ex)
            {
                // This catch does not compare reload numbers, so an exception from a superseded
                // call is still shown.
                await _dialogservice.DisplayAlertAsync(AppResources.error, ex.Message, AppResources.aceptar);
            }
            finally
            {
                if (reload == _reloads)
                {
                    // Only the latest call hides the indicator; otherwise an older call could hide
                    // it while a newer one is still loading.
                    IsBusy = Status.NoVisible;
                    RaisePropertyChanged("IsBusy");
                }
            }
        }
    }
}
