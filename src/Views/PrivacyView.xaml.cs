/*
 * Code-behind for a ContentPage whose content is all declared in XAML and built by
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace micertificadocovid.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyView : ContentPage
    {
        public PrivacyView()
        {
            InitializeComponent();
        }
    }
}
