/*
 * Code-behind for a XAML page whose markup is compiled at build time; the constructor just loads
 * it.
 */
using micertificadocovid.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace micertificadocovid.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvisoLegalView : ContentPage
    {
        public AvisoLegalView()
        {
            // Builds the controls declared in the XAML, so named elements stay null until this
            // call returns.
            InitializeComponent();
        }
    }
}
