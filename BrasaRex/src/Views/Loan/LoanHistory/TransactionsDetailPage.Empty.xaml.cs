using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.Loan.LoanHistory
{
	public partial class TransactionsDetailPage : ContentPage
    {
    }
}
