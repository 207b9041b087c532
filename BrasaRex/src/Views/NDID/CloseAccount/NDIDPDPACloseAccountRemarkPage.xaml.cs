/*
 * A XAML-compiled page whose constructor loads its markup, then hides the navigation bar.
 */
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.CloseAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NDIDPDPACloseAccountRemarkPage : ContentPage
	{
		public NDIDPDPACloseAccountRemarkPage ()
		{
			InitializeComponent ();
            // This setting only has an effect when the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
	}
}
