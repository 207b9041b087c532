using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDIDExistingCasa
{
    public partial class NDIDExistingAddressFormPopupPage : ContentPage
    {
    }
}
