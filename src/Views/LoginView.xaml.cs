using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace micertificadocovid.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : ContentPage
    {
        public LoginView()
        {
            // Templates reach the view model through this page's x:Name, "LoginPage".
            InitializeComponent();
        }
    }
}
