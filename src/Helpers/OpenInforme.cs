/*
 * Opens the file at the given path with the system viewer. On iOS it goes through the platform
 * IOpenFile service, and elsewhere through the Xamarin.Essentials Launcher.
 */
using micertificadocovid.Interfaces;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace micertificadocovid.Helpers
{
    public class OpenInforme
    {
        
        public static async Task OpenBySystem(string _result)
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Synchronous call, so on iOS the returned task completes immediately.
                DependencyService.Get<IOpenFile>().OpenFile(_result);
            }
            else
            {
                await Launcher.OpenAsync(new OpenFileRequest { File = new ReadOnlyFile(_result) });
            }
        }

    }
}
