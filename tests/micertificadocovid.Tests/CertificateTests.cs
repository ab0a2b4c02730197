/*
 * Checks the certificate list that SignIn leads to. The ministry check box swaps the listed
 * certificates. The PDF button writes a PDF to the data folder and hands its path to the launcher,
 * with an alert on Android and none on iOS. An unavailable certificate's buttons do nothing, the
 * QR overlay hides the list until it is closed, and logging out clears the session and makes the
 * service refuse the old token.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using micertificadocovid.ViewModels;
using micertificadocovid.Views;
using PhoneDevice;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace micertificadocovid.Tests
{
    public class CertificateTests : AppTest
    {
        /// <summary>
        /// ButtonsOf indexes this list's TemplatedItems, so 0 is the first listed certificate;
        /// after SignIn those are REG-VAC-0101 and REG-PDI-0102.
        /// </summary>
        ListView List => Top.FindByName<ListView>("ListData");

        /// <summary>
        /// The QR and PDF buttons of the certificate at that place in the list, as its cell makes them.
        /// </summary>
        Button[] ButtonsOf(int certificate) => ((ViewCell)List.TemplatedItems[certificate]).View.Descendants().OfType<Button>().ToArray();

        [Fact]
        public void TheMinistrySwitchReloadsFromTheOtherSource()
        {
            SignIn();
            var checkBox = Top.FindByName<CheckBox>("checkBox");

            // Setting the box, with no tap, is enough to reload; the model is read again from Top
            // after each change.
            Phone.Run(() => checkBox.IsChecked = true);
            Assert.Equal(new[] { "MIN-REC-0103" }, Model<MainViewModel>().CertVerdeItems.Select(c => c.identificador));

            Phone.Run(() => checkBox.IsChecked = false);
            Assert.Equal(new[] { "REG-VAC-0101", "REG-PDI-0102" }, Model<MainViewModel>().CertVerdeItems.Select(c => c.identificador));
        }

        [Fact]
        public void OnAndroidThePermissionIsAskedFirst_ThePdfIsWrittenAndOpened()
        {
            SignIn();
            // With no "iOS" argument the app runs as Android, where this informational alert is
            // already written by the end of sign-in.
            Assert.Contains(Output, l => l.StartsWith("Alert: Información | Se ha instalado una aplicación que no es oficial"));

            Press(ButtonsOf(0)[1]);

            var pdf = Path.Combine(DataFolder, "CALLAREL.PDF");
            // Latin1 maps every byte to one character, so the binary parts of the PDF cannot break
            // the decoding and the ASCII markers can be searched.
            var text = Encoding.Latin1.GetString(File.ReadAllBytes(pdf));
            Assert.StartsWith("%PDF-", text);
            Assert.Contains("Expediente: EXP-000101", text);
            Assert.Contains("Certificado: REG-VAC-0101", text);
            // The launcher line must be the last one, so nothing is written after the file is
            // handed over.
            Assert.Equal("Launcher: " + pdf, Output.Last());
        }

        [Fact]
        public void OnIosThePdfOpensThroughOpenFile_WithNoPermissionAsked()
        {
            SignIn("iOS");

            Press(ButtonsOf(0)[1]);

            Assert.Equal("Launcher: " + Path.Combine(DataFolder, "CALLAREL.PDF"), Output.Last());
            // No line at all begins with "Alert:", not even the informational one seen on Android.
            Assert.DoesNotContain(Output, l => l.StartsWith("Alert:"));
        }

        [Fact]
        public void AnUnavailableCertificatesButtonsCannotRun()
        {
            SignIn();
            var before = Output.Length;

            // Index 1 is the unavailable certificate. Press only runs a command while its button
            // is enabled, so an unchanged output length shows that neither button acted.
            var buttons = ButtonsOf(1);
            Assert.All(buttons, b => Assert.False(b.IsEnabled));
            foreach (var button in buttons)
                Press(button);

            Assert.Equal(before, Output.Length);
            Assert.False(Model<MainViewModel>().ShowQR);
        }

        [Fact]
        public async Task TheQrOverlayShowsTheCodeAndCloses()
        {
            SignIn();

            Press(ButtonsOf(0)[0]);

            Assert.True(Model<MainViewModel>().ShowQR);
            Assert.False(((View)List.Parent).IsVisible);
            var image = Top.Descendants().OfType<Image>().Single(i => i.Source is StreamImageSource);
            var stream = await ((StreamImageSource)image.Source).Stream(default);
            var png = new byte[8];
            stream.ReadExactly(png);
            // The first eight bytes must be the PNG file signature.
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, png);

            Press(ButtonOf(Top, "\uF057"));
            Assert.False(Model<MainViewModel>().ShowQR);
            Assert.True(((View)List.Parent).IsVisible);
        }

        [Fact]
        public async Task LogOutEndsTheSessionAndShowsLogin()
        {
            SignIn();
            var token = Preferences.Get("tokenUser", "");

            Press(ButtonOf(Top, "\uF2F5"));

            Assert.IsType<LoginView>(Top);
            Assert.Equal("", Preferences.Get("tokenUser", ""));
            Assert.Equal("", Preferences.Get("numExpediente", ""));
            // The header reads {"token":"<old
            // token>","nExpediente":"EXP-000101","localizacion":false}; the doubled braces are
            // literal ones. An "error" reply shows the token is no longer accepted.
            var request = new HttpRequestMessage(HttpMethod.Get, Preferences.Get("UrlSevicesCertVerdesWebSetting", "") + "validarPin");
            request.Headers.Add("request", $"{{\"token\":\"{token}\",\"nExpediente\":\"EXP-000101\",\"localizacion\":false}}");
            var response = await new HttpClient().SendAsync(request);
            Assert.Contains("\"error\"", await response.Content.ReadAsStringAsync());
        }
    }
}
