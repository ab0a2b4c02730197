/*
 * Code-behind for a Xamarin.Forms page whose content is defined in its XAML.
 */
using Xamarin.Forms;

namespace micertificadocovid.Views
{
    public partial class LoginHelpView : ContentPage
    {
        public LoginHelpView()
        {
            // Builds the page from its XAML, so this call must come first.
            InitializeComponent();
        }
    }
}
