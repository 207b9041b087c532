using BrasaRex.Models;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfConfirmProfilePage : ContentPage
    {
    }
}
