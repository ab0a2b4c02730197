// Stand-in for Syncfusion's licensing: no licence can be had here, so every key is refused, and
// the app is told so, as the real library warns in an unlicensed app.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
            Console.WriteLine("Syncfusion: the licence key is not valid.");
        }
    }
}
