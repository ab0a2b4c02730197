/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML.
 */
using Xamarin.Forms;

namespace micertificadocovid.Views
{
    public partial class MainView : ContentPage
    {
        public MainView()
        {
            // Builds the XAML-declared controls; named elements are null before this.
            InitializeComponent();
        }
    }
}
