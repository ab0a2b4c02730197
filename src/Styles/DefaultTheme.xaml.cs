using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace micertificadocovid.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultTheme : ResourceDictionary
    {
        /// <summary>
        /// The colours and styles that both themes share; each theme names it as its Source.
        /// </summary>
        public DefaultTheme()
        {
            InitializeComponent();
        }
    }
}
