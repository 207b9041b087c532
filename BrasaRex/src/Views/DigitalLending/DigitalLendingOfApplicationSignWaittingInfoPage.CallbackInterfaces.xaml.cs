using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending
{
	public partial class DigitalLendingOfApplicationSignWaittingInfoPage : ContentPage,
		IDigitalLendingOfPreviewFormPageCallback,
        IDigitalLendingOfScanBarcodePageCallback
	{
		
	}
}
