/*
 * Builds a Xamarin.Forms page whose content comes from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    public partial class ApplyDebitCardEditAddressPage : ContentPage
    {
		public ApplyDebitCardEditAddressPage ()
		{
			// Named XAML controls stay unset until this call builds the markup.
			InitializeComponent ();
		}
	}
}
