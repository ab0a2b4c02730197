// The app's platform head on the stand-in device in stubs/Device: what a phone's head does
// (start the platform, register its services, load App), and no more.
using System;
using System.Linq;
using micertificadocovid.Interfaces;
using PhoneDevice;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace micertificadocovid.Head
{
    public static class Program
    {
        public static void Main(string[] args) => Start(args);

        /// <summary>
        /// Starts the device as Android ("iOS" for iOS, "dark" for the dark theme), loads App and
        /// writes the pages shown: MainPage, then each modal page, top last.
        /// </summary>
        public static App Start(params string[] args)
        {
            Phone.Start(args.Contains("iOS") ? Xamarin.Forms.Device.iOS : Xamarin.Forms.Device.Android,
                args.Contains("dark") ? OSAppTheme.Dark : OSAppTheme.Light);
            DependencyService.Register<IEnvironment, StatusBar>();
            DependencyService.Register<IOpenFile, FileOpener>();

            App app = null;
            Phone.Run(() => Phone.Load(app = new App()));

            foreach (var page in app.MainPage.Navigation.ModalStack.Prepend(app.MainPage))
                Console.WriteLine("Shown: " + ((page as NavigationPage)?.CurrentPage ?? page).GetType().Name);
            return app;
        }
    }

    public class StatusBar : IEnvironment
    {
        public void SetStatusColor(System.Drawing.Color color, bool darkStatusBarTint) => Phone.SetStatusBar(color, darkStatusBarTint);
    }

    public class FileOpener : IOpenFile
    {
        public void OpenFile(string filePath) => Launcher.OpenAsync(new OpenFileRequest { File = new ReadOnlyFile(filePath) });
    }
}
