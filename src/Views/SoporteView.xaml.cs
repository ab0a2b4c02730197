/*
 * Xamarin.Forms code-behind whose constructor only builds the controls declared in its XAML.
 */
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace micertificadocovid.Views {
    public partial class SoporteView {
        public SoporteView() {
            InitializeComponent();
        }
    }
}
