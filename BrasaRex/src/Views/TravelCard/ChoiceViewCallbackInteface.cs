/*
 * Like AmountViewInterface, but the next-button callback also carries isSellAll before the text
 * and decimal amounts.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public interface ChoiceViewCallbackInteface
    {
        Task OnNextButtonClicked(bool isSellAll, string amountTxt, string ccyAmountTxt, decimal amount, decimal ccyAmount);
        Page GetPage();
    }
}
