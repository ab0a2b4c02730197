/*
 * Platform contract, resolved through DependencyService, for setting the status bar colour and its
 * tint.
 */
using Xamarin.Forms;

namespace micertificadocovid.Interfaces
{
    public interface IEnvironment
    {

        void SetStatusColor(System.Drawing.Color color, bool darkStatusBarTint);

    }
}
