using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinLoanCalculate2Page : ContentPage
    {
    }
}
