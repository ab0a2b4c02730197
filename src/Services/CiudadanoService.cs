/*
 * Talks to the remote web service for identity checks, PIN checks and logout. Every call
 * serializes a request object to JSON, places it in an HTTP header named request, and sends a GET
 * to SettingsApp.UrlSevicesCertVerdesWebSetting plus an endpoint name. AcreditarNIFTelefono and
 * CheckPIN then deserialize the body and turn a failed status, a null result or a filled error
 * into an exception. SaveSesion stores or clears the numExpediente and tokenUser preferences, and
 * it starts Logout before clearing them. The nested request classes fill their app, language and
 * device fields from SettingsApp when each one is constructed.
 */
using micertificadocovid.Helpers;
using micertificadocovid.Models;
using micertificadocovid.Resx;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace micertificadocovid.Services
{
    public class CiudadanoService
    {
        /// <summary>
        /// Uppercases the DNI before sending it. A null _dni throws NullReferenceException here,
        /// outside the try, so that exception is not rewrapped. The parsed reply is returned only
        /// when the status is a success, the body parses to a non-null object, and error is null.
        /// </summary>
        public async Task<AcreditarModel> AcreditarNIFTelefono(string _dni, string _telefono)
        {
            PostRequest request = new PostRequest
            {
                DNI = _dni.ToUpper(),
                telefono = _telefono
            };

            AcreditarModel responseData = new AcreditarModel();
            var urlRequest = SettingsApp.UrlSevicesCertVerdesWebSetting + "validarIdentidad";

            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            try
            {
                var postRequest = JsonConvert.SerializeObject(request);
                // The whole request object travels as a header value, because GetAsync sends no
                // body.
                httpClient.DefaultRequestHeaders.Add("request", postRequest);
                var response = await httpClient.GetAsync(urlRequest);

                if (response.IsSuccessStatusCode)
                {
                    string content = await response.Content.ReadAsStringAsync();
                    responseData = JsonConvert.DeserializeObject<AcreditarModel>(content);
                }
                else
                {
                    // StatusCode.ToString() gives the enum name, so a 404 reply produces the
                    // errorsw text followed by (NotFound).
                    throw new Exception(AppResources.errorsw + "(" + response.StatusCode.ToString() + ")");
                }

                // DeserializeObject returns null for an empty body or a literal null body, and
                // that case is reported with the generic errorsw text.
                if (responseData == null)
                {
                    throw new Exception(AppResources.errorsw);
                }
                if (responseData.error != null)
                {
                    throw new Exception(responseData.error.descripcion);
                }
                return responseData;
            }
            catch (Exception ex)
            {
                // Every failure, including the ones thrown above, reaches the caller as a plain
                // Exception that carries only the message. The original exception type and stack
                // trace are dropped.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// When isFromLogin is true the token is sent empty. Otherwise the stored user token goes
        /// with the request. A reply with "informacion" set is treated as a failure and its mensaje
        /// is thrown, even if the call succeeded.
        /// </summary>
        public async Task<CertVerdeModel> CheckPIN(bool isFromLogin, string _pin, string _nExpediente, bool forMinisterio)
        {
            PostRequestPIN request = new PostRequestPIN
            {
                pin = _pin,
                nExpediente = _nExpediente,
                token = "",
                localizacion = forMinisterio,
            };

            if (!isFromLogin) { request.token = SettingsApp.tokenUser; }

            CertVerdeModel responseData = new CertVerdeModel();
            var urlRequest = SettingsApp.UrlSevicesCertVerdesWebSetting + "validarPin";

            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            try
            {
                var postRequest = JsonConvert.SerializeObject(request);
                httpClient.DefaultRequestHeaders.Add("request", postRequest);
                var response = await httpClient.GetAsync(urlRequest);

                if (response.IsSuccessStatusCode)
                {
                    string content = await response.Content.ReadAsStringAsync();
                    responseData = JsonConvert.DeserializeObject<CertVerdeModel>(content);
                }
                else
                {
                    throw new Exception(AppResources.errorsw + "(" + response.StatusCode.ToString() + ")");
                }

                if (responseData == null)
                {
                    throw new Exception(AppResources.errorsw);
                }
                // error is tested before informacion, so when both are present the caller sees
                // error.descripcion.
                if (responseData.error != null)
                {
                    throw new Exception(responseData.error.descripcion);
                }
                if (responseData.informacion != null)
                {
                    throw new Exception(responseData.informacion.mensaje);
                }
                return responseData;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #region guardar la sesion y logout
        /// <summary>
        /// When login is true, both keys are stored as given, and each defaults to an empty string.
        /// Otherwise Logout is started first and the keys are blanked right after.
        /// </summary>
        public void SaveSesion(bool login, string _numExpediente = "", string token = "")
        {
            if (login)
            {
                Preferences.Set("numExpediente", _numExpediente);
                Preferences.Set("tokenUser", token);
            }
            else
            {
                // Logout is async void and is not awaited. It builds its request object before its
                // first await, so the request reads its SettingsApp values before the two
                // Preferences.Set calls below run.
                Logout();
                Preferences.Set("numExpediente", "");
                Preferences.Set("tokenUser", "");
            }
        }
        /// <summary>
        /// Fire-and-forget: callers cannot await it or see a failure, the response status is never
        /// read, and any exception is only written to the console.
        /// </summary>
        public async void Logout()
        {
            // The initializer is empty, so every field takes its value from the PostRequestLogout
            // property defaults.
            PostRequestLogout request = new PostRequestLogout { };
            var urlRequest = SettingsApp.UrlSevicesCertVerdesWebSetting + "logOut";

            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            try
            {
                var postRequest = JsonConvert.SerializeObject(request);
                httpClient.DefaultRequestHeaders.Add("request", postRequest);
                await httpClient.GetAsync(urlRequest);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        #endregion

        #region POST
        /// <summary>
        /// Property initializers read SettingsApp at construction, so each instance holds the
        /// settings current at that moment.
        /// </summary>
        public class PostRequest
        {
            public string DNI { get; set; }
            public string telefono { get; set; }
            public string idApp { get; set; } = SettingsApp.idApp;
            public string idioma { get; set; } = SettingsApp.LanguageAppKeySetting;
            public string tokenDispositivo { get; set; } = SettingsApp.tokenDispositivo;
        }
        public class PostRequestPIN
        {
            public string pin { get; set; }
            public string token { get; set; }
            public string nExpediente { get; set; }
            public bool localizacion { get; set; }
            public string idApp { get; set; } = SettingsApp.idApp;
            public string idioma { get; set; } = SettingsApp.LanguageAppKeySetting;
        }
        public class PostRequestLogout
        {
            public string tokenUser { get; set; } = SettingsApp.tokenUser;
            public string numeroExpediente { get; set; } = SettingsApp.numExpediente;
            public string idApp { get; set; } = SettingsApp.idApp;
            public string idioma { get; set; } = SettingsApp.LanguageAppKeySetting;
            public string tokenDispositivo { get; set; } = SettingsApp.tokenDispositivo;
        }
        #endregion
    }
}
