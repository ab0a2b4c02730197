// Stand-in for the phone that the app runs on: no phone platform runs here. It does a platform's
// part for Xamarin.Forms (Forms.Init, LoadApplication, the main thread, alerts, the theme and the
// status bar) and draws nothing.
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneDevice
{
    public static class Phone
    {
        static readonly MainThread mainThread = new MainThread();
        static PlatformServices services;

        static Phone()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(mainThread, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"Alert: {alert.Title} | {alert.Message} | {alert.Cancel}");
                alert.SetResult(false);
            });
        }

        /// <summary>
        /// Like a platform's Forms.Init: the platform ("Android" or "iOS") and the device's theme.
        /// </summary>
        public static void Start(string platform, OSAppTheme theme)
        {
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify));
            Xamarin.Forms.Device.PlatformServices = services = new PlatformServices(platform, theme, mainThread);
            Xamarin.Forms.Device.Info = new PhoneInfo();
            Xamarin.Forms.Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Xamarin.Essentials.DeviceInfo.Platform = platform == Xamarin.Forms.Device.iOS ? Xamarin.Essentials.DevicePlatform.iOS : Xamarin.Essentials.DevicePlatform.Android;
        }

        /// <summary>
        /// Like a platform's LoadApplication: from now on every page shown is platform-enabled, as
        /// a renderer would make it.
        /// </summary>
        public static void Load(Application app)
        {
            Show(app);
            foreach (var modal in app.MainPage?.Navigation.ModalStack ?? new Page[0])
                Show(modal);
            app.DescendantAdded += (sender, e) => Show(e.Element);
            app.ModalPushed += (sender, e) => Show(e.Modal);
        }

        /// <summary>
        /// Runs the action on the main thread, then all that it posts there, until the app has
        /// nothing more to do.
        /// </summary>
        public static void Run(Action action) => mainThread.Run(action);

        /// <summary>
        /// The device switches between light and dark while the app runs.
        /// </summary>
        public static void SetTheme(OSAppTheme theme)
        {
            services.RequestedTheme = theme;
            Application.Current.TriggerThemeChanged(new AppThemeChangedEventArgs(theme));
        }

        public static void SetStatusBar(System.Drawing.Color color, bool darkTint)
        {
            Console.WriteLine($"Status bar: #{color.ToArgb():X8}, {(darkTint ? "dark" : "light")} tint");
        }

        static void Show(Element element)
        {
            foreach (var page in new[] { element }.Concat(element.Descendants()).OfType<Page>())
                page.IsPlatformEnabled = true;
        }

        class PhoneInfo : Xamarin.Forms.Internals.DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
