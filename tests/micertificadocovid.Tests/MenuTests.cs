/*
 * Drives the menu page (AppInfoView), opened over the login page or over the certificate list.
 * Each entry opens its screen, and that screen's back button returns to the menu. Cerrar closes
 * the menu and empties the modal stack. The support form flags an empty subject, then an empty
 * message, before mailing. The about screen shows the version, and the help shown at a first start
 * is checked too. Open taps an entry by the CommandParameter of its first gesture recognizer, and
 * OpenMenuOverLogin gives most tests their starting state.
 */
using System.Collections.Generic;
using System.Linq;
using micertificadocovid.ViewModels;
using micertificadocovid.Views;
using PhoneDevice;
using Xamarin.Forms;
using Xunit;

namespace micertificadocovid.Tests
{
    public class MenuTests : AppTest
    {
        /// <summary>
        /// Texts of the back and menu buttons, matched exactly by ButtonOf.
        /// </summary>
        const string Back = "\uF0A8";
        const string Menu = "\uF0C9";

        /// <summary>
        /// A tap on the menu's entry for that page, as its cell passes it.
        /// </summary>
        void Open(string view)
        {
            // These are the cells of every section, in order; a cell that is not a ViewCell makes
            // Cast throw.
            var entries = Top.Descendants().OfType<TableView>().Single().Root.SelectMany(section => section).Cast<ViewCell>().Select(cell => cell.View);
            // Exactly one entry must carry that parameter, or Single throws.
            var entry = entries.Single(e => ((TapGestureRecognizer)e.GestureRecognizers[0]).CommandParameter as string == view);
            // SendTapped runs the recognizer's command with its CommandParameter, as a tap would.
            Phone.Run(() => ((TapGestureRecognizer)entry.GestureRecognizers[0]).SendTapped(entry));
        }

        /// <summary>
        /// From a first start: closes the help, then opens the menu from LoginView.
        /// </summary>
        void OpenMenuOverLogin()
        {
            Start();
            Press(ButtonOf(Top, "Cerrar"));
            Press(ButtonOf(Top, Menu));
        }

        [Fact]
        public void TheMenuOpensEachScreenAndEachGoesBack_ThenCloses()
        {
            OpenMenuOverLogin();
            Assert.IsType<AppInfoView>(Top);

            var webPages = new List<string>();
            foreach (var (view, type) in new[] { ("SoporteView", typeof(SoporteView)), ("AboutView", typeof(AboutView)), ("AvisoLegalView", typeof(AvisoLegalView)), ("PrivacyView", typeof(PrivacyView)) })
            {
                Open(view);
                Assert.IsType(type, Top);
                // The cast throws for any WebView whose source is not a URL. The check below
                // proves that the four screens together hold just these two pages, with the legal
                // notice first.
                webPages.AddRange(Top.Descendants().OfType<WebView>().Select(web => ((UrlWebViewSource)web.Source).Url));
                // Back leaves the menu open under the screen.
                Press(ButtonOf(Top, Back));
                Assert.IsType<AppInfoView>(Top);
            }
            Assert.Equal(new[] { "https://www.health-portal.example/legal-notice.html", "https://www.health-portal.example/privacy-policy.html" }, webPages);

            Press(ButtonOf(Top, "Cerrar"));
            Assert.IsType<LoginView>(Top);
            // Cerrar removed the menu itself, not only a screen over it.
            Assert.Empty(App.MainPage.Navigation.ModalStack);
        }

        [Fact]
        public void TheMenuOpensOverTheListAndCloses()
        {
            SignIn();

            Press(ButtonOf(Top, Menu));
            Assert.IsType<AppInfoView>(Top);

            Press(ButtonOf(Top, "Cerrar"));
            Assert.IsType<MainView>(Top);
        }

        [Fact]
        public void HelpShowsItsTextsOpensItsLinkAndCloses()
        {
            Start();
            Assert.IsType<LoginHelpView>(Top);
            Assert.Contains("Los certificados COVID-19 no son documentos oficiales ni tienen caducidad.", Top.Descendants().OfType<Label>().Select(l => l.Text));

            Press(ButtonOf(Top, "Visitar"));
            Assert.Equal("Launcher: http://www.healthservice.example/", Output.Last());

            Press(ButtonOf(Top, "Cerrar"));
            Assert.IsType<LoginView>(Top);

            Press(ButtonOf(Top, "\uF059"));
            Assert.IsType<LoginHelpView>(Top);
        }

        [Fact]
        public void SupportFlagsAnEmptySubjectThenMessage_ThenMailsTheSupportAddress()
        {
            OpenMenuOverLogin();
            Open("SoporteView");
            var support = Model<SoporteViewModel>();
            var send = ButtonOf(Top, "Enviar");

            Press(send);
            Assert.True(support.SubjectError);

            Top.Descendants().OfType<Entry>().Single().Text = "No veo mi certificado";
            Press(send);
            Assert.False(support.SubjectError);
            Assert.True(support.MessageError);
            Assert.DoesNotContain(Output, l => l.StartsWith("Email:"));

            Top.Descendants().OfType<Editor>().Single().Text = "Solo aparece uno de los dos.";
            Press(send);
            Assert.Equal("Email: to soporte@certificados.example; subject No veo mi certificado; body Solo aparece uno de los dos.", Output.Last());
            // Once the mail is handed over, the support screen is gone and the menu is on top.
            Assert.IsType<AppInfoView>(Top);
        }

        [Fact]
        public void AboutShowsTheVersionAndOpensThePortal()
        {
            OpenMenuOverLogin();
            Open("AboutView");

            // The entry assembly's version is also where the AppInfo stub takes VersionString
            // from.
            Assert.Contains("Vers. " + System.Reflection.Assembly.GetEntryAssembly().GetName().Version, Top.Descendants().OfType<Label>().Select(l => l.Text));

            Press(ButtonOf(Top, "Abrir Portal miCALLAREL"));
            Assert.Equal("Launcher: http://www.portal.example/", Output.Last());
        }
    }
}
