using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignature.SAThankYou
{
    public partial class ESignatureOfConfirmAmountReview : ContentPage
    {
    }
}
