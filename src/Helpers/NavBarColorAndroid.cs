/*
 * Applies the theme's status colour. It reads one of two resource keys depending on whether the
 * app theme is dark, and passes that colour to the platform IEnvironment service. The light theme
 * asks for a dark tint.
 */
using micertificadocovid.Interfaces;
using Xamarin.Forms;

namespace micertificadocovid.Helpers
{
    class NavBarColorAndroid
    {

        public static void SetNavBarColorAndroid(string styleDark, string styleLight)
        {
            Color readColor;

            IEnvironment systemColor = DependencyService.Get<IEnvironment>();

            if (Application.Current.RequestedTheme == OSAppTheme.Dark)
            {
                // modo oscuro
                Application.Current.Resources.TryGetValue(styleDark, out var colorDark);
                // A missing resource key, or no registered service, leaves the status bar
                // unchanged without error.
                if (colorDark != null)
                {
                    readColor = (Color)colorDark;
                    if (systemColor != null)
                    {
                        // The Xamarin.Forms Color converts implicitly to the System.Drawing.Color
                        // the interface expects.
                        systemColor.SetStatusColor(
                            readColor, false);
                    }
                }
            }
            else
            {
                //modo claro por defecto
                Application.Current.Resources.TryGetValue(styleLight, out var colorLight);
                if (colorLight != null)
                {
                    readColor = (Color)colorLight;
                    if (systemColor != null)
                    {
                        systemColor.SetStatusColor(
                            readColor, true);
                    }
                }
            }

        }
    }
}
