using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using micertificadocovid.Head;
using PhoneDevice;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace micertificadocovid.Tests
{
    /// <summary>
    /// Each test gets a new phone (an empty data folder) and runs the app from its head, against
    /// the service stand-in, with what the device writes captured.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        static readonly string ServiceUrl = StartService();
        readonly TextWriter _console = Console.Out;
        readonly StringWriter _output = new StringWriter();

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            Environment.SetEnvironmentVariable("UrlSevicesCertVerdesWebSetting", ServiceUrl);
            Console.SetOut(_output);
        }

        public void Dispose() => Console.SetOut(_console);

        protected App App { get; private set; }

        protected string[] Output => _output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);

        protected static string DataFolder => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>
        /// The page on top: that of the top modal, else MainPage's, inside its NavigationPage.
        /// </summary>
        protected Page Top
        {
            get
            {
                var top = App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
                return (top as NavigationPage)?.CurrentPage ?? top;
            }
        }

        protected void Start(params string[] args) => App = Program.Start(args);

        protected T Model<T>() => Assert.IsType<T>(Top.BindingContext);

        /// <summary>
        /// A tap on the button, which runs its command only while it is enabled.
        /// </summary>
        protected static void Press(Button button) => Phone.Run(() => ((IButtonController)button).SendClicked());

        protected static Button ButtonOf(Element element, string text) => element.Descendants().OfType<Button>().Single(b => b.Text == text);

        /// <summary>
        /// LoginView's carousel page ("P1" identity, "P2" PIN), as the carousel makes it.
        /// </summary>
        protected View LoginPage(string key)
        {
            var carousel = Top.FindByName<CarouselView>("carouselView");
            var page = (View)((DataTemplateSelector)carousel.ItemTemplate).SelectTemplate(key, carousel).CreateContent();
            page.Parent = carousel;
            return page;
        }

        protected void EnterIdentity(string nif, string telefono)
        {
            var page = LoginPage("P1");
            page.Descendants().OfType<Entry>().First().Text = nif;
            page.Descendants().OfType<Entry>().Last().Text = telefono;
            Press(ButtonOf(page, "Enviar"));
        }

        protected void EnterPin(string pin)
        {
            var page = LoginPage("P2");
            page.Descendants().OfType<Entry>().Single().Text = pin;
            Press(ButtonOf(page, "Confirmar"));
        }

        /// <summary>
        /// From a first start: closes the help, then signs in with ID, phone and PIN.
        /// </summary>
        protected void SignIn(params string[] args)
        {
            Start(args);
            Press(ButtonOf(Top, "Cerrar"));
            EnterIdentity("12345678Z", "600111222");
            EnterPin("1234");
        }

        static string StartService()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            new CertificateServer(Path.Combine(AppContext.BaseDirectory, "personas.json")).Start(port);
            return $"http://127.0.0.1:{port}{CertificateServer.BasePath}";
        }
    }
}
