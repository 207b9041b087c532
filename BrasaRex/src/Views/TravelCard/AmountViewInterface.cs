/*
 * Receives the next-button tap with each amount both as entered text and as decimal, and exposes
 * the hosting page.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public interface AmountViewInterface
    {
        Task OnNextButtonClicked(string amountTxt, string ccyAmountTxt, decimal amount, decimal ccyAmount);
        Page GetPage();
    }
}
