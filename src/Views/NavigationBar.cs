using Xamarin.Forms;

namespace micertificadocovid.Views
{
    /// <summary>
    /// The NavigationPage that every route starts with; each page hides its bar and draws its own.
    /// </summary>
    public class NavigationBar : NavigationPage
    {
    }
}
