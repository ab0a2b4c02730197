/*
 * Starts the Prism app: it applies a light or dark resource theme and reapplies it when the system
 * theme changes. It then records the launch with VersionTracking and navigates to LoginView inside
 * NavigationBar. Page types registered in RegisterTypes are resolved by the names used in those
 * navigation paths.
 */
using micertificadocovid.Views;
using micertificadocovid.Styles;
using Prism;
using Prism.Ioc;
using System;
using Xamarin.Forms;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Prism.Unity;

namespace micertificadocovid
{
    public partial class App : PrismApplication
    {
        public App() : this(null) { }
        public App(IPlatformInitializer initializer) : base(initializer) { }

        protected async override void OnInitialized()
        {
            InitializeComponent();

            // An empty name makes setActiveTheme read the current system theme itself.
            setActiveTheme("");

            Application.Current.RequestedThemeChanged += (s, a) =>
            {
                setActiveTheme(a.RequestedTheme.ToString());
            };

            Helpers.AppProperties.SetAppProperties();
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
            // Track must run before IsFirstLaunchEver is read below.
            VersionTracking.Track();

            var parameters = new Prism.Navigation.NavigationParameters();
            parameters.Add("fromview", "frommain");

            // Only the first launch sends parameters ("fromview" and "firsttime"); later launches
            // use an absolute path, which in Prism resets the navigation stack.
            if (VersionTracking.IsFirstLaunchEver)
            {
                parameters.Add("firsttime", true);
                await NavigationService.NavigateAsync("NavigationBar/LoginView", parameters);
            }
            else
            {
                await NavigationService.NavigateAsync("/NavigationBar/LoginView");
            }
        }

        private void setActiveTheme(string tema)
        {
            try
            {
                if (tema == "")
                {
                    tema = Application.Current.RequestedTheme.ToString();
                }

                var mergedDictionaries = Application.Current.Resources.MergedDictionaries;
                if (mergedDictionaries != null)
                {
                    // Clearing first keeps exactly one theme dictionary merged, so switching
                    // themes never stacks Light and Dark resources.
                    mergedDictionaries.Clear();
                }
                // RequestedTheme.ToString() gives "Light", "Dark" or "Unspecified"; lowercasing
                // matches the first two, and "Unspecified" falls to the light default.
                switch (tema.ToLower())
                {
                    case "light":
                        mergedDictionaries.Add(new LightTheme());
                        break;
                    case "dark":
                        mergedDictionaries.Add(new DarkTheme());
                        break;
                    default:
                        mergedDictionaries.Add(new LightTheme());
                        break;
                }
            }
            catch (Exception err)
            {
                System.Console.WriteLine(err.Message);
            }
        }

        protected override void OnStart()
        {
        }

        /// <summary>
        /// Each page is registered under its type name, so "NavigationBar/LoginView" resolves only
        /// because both are listed here.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<NavigationBar>();
            containerRegistry.RegisterForNavigation<LoginHelpView>();
            containerRegistry.RegisterForNavigation<MainView>();
            containerRegistry.RegisterForNavigation<LoginView>();
            containerRegistry.RegisterForNavigation<AppInfoView>();
            containerRegistry.RegisterForNavigation<AboutView>();
            containerRegistry.RegisterForNavigation<AvisoLegalView>();
            containerRegistry.RegisterForNavigation<PrivacyView>();
            containerRegistry.RegisterForNavigation<SoporteView>();
        }
    }
}
