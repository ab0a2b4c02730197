/*
 * Read-only accessors for Preferences keys, mostly written by AppProperties.SetAppProperties. Each
 * getter reads the store on every access, so changes appear at once. The defaults apply before
 * that method runs, or for tokenUser and numExpediente, which it never writes.
 */
using Xamarin.Essentials;

namespace micertificadocovid.Helpers
{
        public static class SettingsApp
        {

            public static string UrlSevicesCertVerdesWebSetting
            {
                get =>
                    Preferences.Get("UrlSevicesCertVerdesWebSetting", "");
            }

            public static string LanguageAppKeySetting
            {
                get =>
                    Preferences.Get("LanguageAppKeySetting", "");
            }

            public static string TipoDispKeySetting
            {
                // The "I" fallback matches the code SetAppProperties assigns when platform and
                // idiom match none of its cases.
                get =>
                    Preferences.Get("TipoDispKeySetting", "I");
            }

            public static string tokenDispositivo
            {
                get =>
                    Preferences.Get("tokenDispositivo", "");
            }

            public static string tokenUser
            {
                get =>
                    Preferences.Get("tokenUser", "");
            }

            public static string idApp
            {
                // Same value SetAppProperties stores, so the result does not depend on startup
                // order.
                get =>
                    Preferences.Get("IdAplicacionKeySetting", "micertificadocovid");
            }

            public static string numExpediente
            {
                get =>
                    Preferences.Get("numExpediente", "");
            }
         

        }
    
}
