using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Alert;
using BrasaRex.ViewModels.OpenAccOnline;
using BrasaRex.Resources;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    public partial class ApplyDebitCardEditAddressPage : ContentPage
    {
    }
}
