using Syncfusion.XForms.Themes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace micertificadocovid.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightTheme : ResourceDictionary
    {
        /// <summary>
        /// Loads the Syncfusion light theme together with the colour overrides declared in XAML.
        /// </summary>
        public LightTheme()
        {
            InitializeComponent();
        }
    }
}
