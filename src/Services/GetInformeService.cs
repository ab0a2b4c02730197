/*
 * Fetches reports from the web service's getInforme endpoint in two forms. GetInforme asks for a
 * PDF and, on a success status, passes the raw bytes to WriteFile, which stores them in the app's
 * local data folder and returns the path. GetQRCertificadoVerde asks the same endpoint for a QR
 * code and parses the JSON reply into CertVerdeQRModel. Both methods build the shared Post
 * request, which reads numExpediente, tokenUser, idApp and tokenDispositivo from SettingsApp. They
 * serialize it into a request header and send a GET.
 */
using micertificadocovid.Helpers;
using micertificadocovid.Views;
using micertificadocovid.Models;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using micertificadocovid.Resx;

namespace micertificadocovid.Services
{
    public class GetInformeService
    {
        /// <summary>
        /// Returns the path of the written file, or string.Empty when the status is not a success,
        /// so callers must test for an empty result instead of catching an exception. Network and
        /// file errors still throw, rewrapped as a plain Exception that carries only the message.
        /// </summary>
        public async Task<string> GetInforme(string _tipoinforme, string _identificador, bool forMinisterio)
        {
            // This request differs from the QR request only in tipoDocumento: pdf here, Qr there.
            Post request = new Post
            {
                usuario = "",
                tipoInforme = _tipoinforme,
                numExpediente = SettingsApp.numExpediente,
                identificador = _identificador,
                tipoUsuario = "C",
                tipoDocumento = "pdf",
                localizacion = forMinisterio,
            };

            var urlRequest = SettingsApp.UrlSevicesCertVerdesWebSetting + "getInforme";

            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));


            try
            {
                var postRequest = JsonConvert.SerializeObject(request);
                httpClient.DefaultRequestHeaders.Add("request", postRequest);
                var response = await httpClient.GetAsync(urlRequest);

                if (response.IsSuccessStatusCode)
                {
                    var content = await response.Content.ReadAsByteArrayAsync();
                    var targetFilename = WriteFile(content, _tipoinforme);
                    return targetFilename;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Every call writes to the same fixed name, CALLAREL.PDF. FileMode.Create truncates an
        /// existing file, so each report replaces the previous one. An empty array leaves a
        /// zero-length file.
        /// </summary>
        public string WriteFile(byte[] contentAsByteArray, string _filename)
        {
            try
            {
                string targetFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CALLAREL.PDF");
                using (var fileStream = new FileStream(targetFile, FileMode.Create))
                {
                    // Bytes are written one at a time. The using block flushes and closes the
                    // stream before the path is returned.
                    for (int i = 0; i < contentAsByteArray.Length; i++)
                    {
                        fileStream.WriteByte(contentAsByteArray[i]);
                    }
                    fileStream.Seek(0, SeekOrigin.Begin);
                }
                return targetFile;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Checks only the status and error. informacion is not tested here, so a reply that
        /// carries a message is returned to the caller unchanged.
        /// </summary>
        public async Task<CertVerdeQRModel> GetQRCertificadoVerde(string _tipoinforme, string _identificador, bool forMinisterio)
        {
            Post request = new Post
            {
                usuario = "",
                tipoInforme = _tipoinforme,
                numExpediente = SettingsApp.numExpediente,
                identificador = _identificador,
                tipoUsuario = "C",
                tipoDocumento = "Qr",
                localizacion = forMinisterio,
            };

            CertVerdeQRModel responseData = new CertVerdeQRModel();

            var urlRequest = SettingsApp.UrlSevicesCertVerdesWebSetting + "getInforme";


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
                    responseData = JsonConvert.DeserializeObject<CertVerdeQRModel>(content);
                }
                else
                {
                    // Same format as the other calls: a 500 reply becomes the errorsw text
                    // followed by (InternalServerError).
                    throw new Exception(AppResources.errorsw + "(" + response.StatusCode.ToString() + ")");
                }

                if (responseData.error != null)
                {
                    throw new Exception(responseData.error.descripcion);
                }
                return responseData;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #region doPOST

        /// <summary>
        /// Shared by both report calls. The SettingsApp-backed properties are read when each
        /// instance is constructed, not when it is serialized.
        /// </summary>
        public class Post
        {
            public string usuario { get; set; }
            public string tipoInforme { get; set; }
            public string tipoUsuario { get; set; }
            public string numExpediente { get; set; }
            public string identificador { get; set; }
            public string tipoDocumento { get; set; }
            public bool localizacion { get; set; }
            public string idApp { get; set; } = SettingsApp.idApp;
            public string tokenUser { get; set; } = SettingsApp.tokenUser;
            public string tokenDispositivo { get; set; } = SettingsApp.tokenDispositivo;
        }

        #endregion
    }
}
