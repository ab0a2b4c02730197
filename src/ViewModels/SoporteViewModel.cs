/*
 * Collects a subject and a message for a support email and checks that each has non-whitespace
 * text. It then opens the device's mail composer through Xamarin.Essentials with a single fixed
 * recipient. The error flags are bound so the view can mark an empty field. Validation stops at
 * the first empty field, so the two flags are not always updated together. After the composer call
 * completes without throwing, the page navigates back. Any failure keeps the page open and shows
 * the exception message.
 */
using System;
using System.Collections.Generic;
using Prism.Commands;
using Prism.Common;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using micertificadocovid.Resx;
using Xamarin.Essentials;

namespace micertificadocovid.ViewModels
{
    public class SoporteViewModel : BindableBase
    {
        #region Services
        INavigationService _navigationService;
        IPageDialogService _dialogService;
        #endregion

        #region Properties
        private string _subject;
        private bool _subjectError;
        private string _message;
        private bool _messageError;
        #endregion

        public SoporteViewModel(INavigationService navigationService, IPageDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            SendCommand = new DelegateCommand(SendCommandExecute);
            CloseCommand = new DelegateCommand(CloseCommandExecute);
        }

        #region bindings
        #region Subject
        public string Subject
        {
            get { return _subject; }
            set { SetProperty(ref _subject, value); }
        }
        public bool SubjectError
        {
            get { return _subjectError; }
            set { SetProperty(ref _subjectError, value); }
        }
        #endregion
        #region Message
        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }
        public bool MessageError
        {
            get { return _messageError; }
            set { SetProperty(ref _messageError, value); }
        }
        #endregion
        #endregion

        #region commands

        #region SendCommand
        public DelegateCommand SendCommand { get; }
        /// <summary>
        /// For example, if both fields are blank, only SubjectError becomes true, and MessageError
        /// keeps its old value. Once the subject is filled in, the next send clears SubjectError
        /// and then sets MessageError.
        /// </summary>
        private async void SendCommandExecute()
        {
            // Trim makes text made only of spaces count as empty, the same as null.
            if (_subject == null || _subject.Trim().Length == 0)
            {
                // The field is written directly, so the notification is raised by hand on the next
                // line.
                _subjectError = true;
                RaisePropertyChanged("SubjectError");
                return;
            }
            _subjectError = false;
            RaisePropertyChanged("SubjectError");

            if (_message == null || _message.Trim().Length == 0)
            {
                _messageError = true;
                RaisePropertyChanged("MessageError");
                return;
            }
            _messageError = false;
            RaisePropertyChanged("MessageError");

            try
            {
                // Always a single fixed support address; the user's input sets only the subject
                // and body.
                var recipient = new List<string> { "soporte@certificados.example" };
                var message = new EmailMessage
                {
                    Subject = _subject,
                    Body = _message,
                    To = recipient,
                };
                await Email.ComposeAsync(message);
                // Navigation back happens only after ComposeAsync completes. If it throws, the
                // page stays open with the typed text kept.
                await _navigationService.GoBackAsync();

            }
            catch (FeatureNotSupportedException fbsEx)
            {
                await _dialogService.DisplayAlertAsync(AppResources.error, fbsEx.Message, AppResources.aceptar);
            }
            catch (Exception ex)
            {
                await _dialogService.DisplayAlertAsync(AppResources.error, ex.Message, AppResources.aceptar);
            }
        }

        #endregion

        #region CloseCommand
        public DelegateCommand CloseCommand { get; }
        /// <summary>
        /// Leaving the page drops the typed subject and message without sending anything.
        /// </summary>
        private async void CloseCommandExecute()
        {
            await _navigationService.GoBackAsync();
        }

        #endregion
        #endregion


    }
}
