using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDOpenAccountFormPage : ContentPage
    {
    }
}
