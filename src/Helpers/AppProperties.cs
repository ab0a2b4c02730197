/*
 * Fills the Preferences store at startup with the values that SettingsApp later reads back. These
 * are the service URL, a device token made once, Spanish as the UI and resource culture, a
 * one-letter device-type code and the app id. Until this runs, SettingsApp getters return their
 * fallback defaults instead.
 */
using micertificadocovid.Resx;
using System;
using System.Globalization;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace micertificadocovid.Helpers
{
    public static class AppProperties
    {

        public static void SetAppProperties()
        {

            // The setting of the same name, where the environment holds it, points the app at another
            // service.
            var UrlSevicesCertVerdes = Environment.GetEnvironmentVariable("UrlSevicesCertVerdesWebSetting") ?? "https://certificados.example/aplicaciones/scs/estadoinmunizacioncovid/";


            // Overwritten on every call, so the latest environment value or default always wins.
            Preferences.Set("UrlSevicesCertVerdesWebSetting", UrlSevicesCertVerdes);

            //Genera ID del dispositivo
            if (Preferences.Get("tokenDispositivo", "").Equals(""))
            {
                // Only reached while no token is stored, so the token survives later launches.
                Guid myuuid = Guid.NewGuid();

                Preferences.Set("tokenDispositivo", myuuid.ToString());
            }

            // Idioma por defecto
            var LanguageAppKey = "es-ES";

            Thread.CurrentThread.CurrentUICulture = new CultureInfo(LanguageAppKey);
            // Setting both keeps thread-based lookups and resx lookups on the same culture.
            AppResources.Culture = new CultureInfo(LanguageAppKey);
            Preferences.Set("LanguageAppKeySetting", LanguageAppKey);

            // Stays "I" for any other platform, or for an Android or iOS idiom other than phone or
            // tablet.
            var ParamUrlTipoDisp = "I";

            if (Device.RuntimePlatform == "iOS")
            {
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    ParamUrlTipoDisp = "I";
                }
                else if (Device.Idiom == TargetIdiom.Tablet)
                {
                    ParamUrlTipoDisp = "p";
                }
            }
            else if (Device.RuntimePlatform == "Android")
            {
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    ParamUrlTipoDisp = "A";
                }
                else if (Device.Idiom == TargetIdiom.Tablet)
                {
                    ParamUrlTipoDisp = "D";
                }
            }

            Preferences.Set("TipoDispKeySetting", ParamUrlTipoDisp);

            Preferences.Set("IdAplicacionKeySetting", "micertificadocovid");

        }
    }
}
