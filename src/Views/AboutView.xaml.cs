/*
 * Xamarin.Forms page whose controls come from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace micertificadocovid.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutView : ContentPage
	{
		public AboutView()
		{
			InitializeComponent();
		}
	}
}
