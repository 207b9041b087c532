using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignaturePersonalInfoPage : ContentPage
    {
    }
}
