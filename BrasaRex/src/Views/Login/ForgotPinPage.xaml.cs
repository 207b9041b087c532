/*
 * Code-behind for a Xamarin.Forms page that builds its compiled XAML and hides the navigation bar.
 */
using BrasaRex.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ForgotPinPage : ContentPage
	{
		public ForgotPinPage()
		{
			InitializeComponent();
			// This attached setting only takes effect while the page is hosted in a
			// NavigationPage.
			NavigationPage.SetHasNavigationBar(this, false);
		}
	}
}
