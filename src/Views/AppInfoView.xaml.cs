/*
 * Code-behind for a Xamarin.Forms page with no logic of its own; its content comes from compiled
 * XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace micertificadocovid.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppInfoView : ContentPage
    {
        public AppInfoView()
        {
            // Builds the XAML-declared controls; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
