/*
 * Lets a Make A Pay result page hand its content to an implementation, passing the page with its
 * four receipt controls, five main card controls and four action areas.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.MakeAPay
{
    public interface IMakeAPayTransferResultPage
    {
        /// <summary>
        /// The controls come in as parameters, so the implementation can fill them without reaching
        /// into the page's own fields.
        /// </summary>
        void OnLoadFormAction(
            MakeAPayTransferResultPage page,
            AbsoluteLayout ReceiptView, StackLayout ReceiptMainContent, Label ReceiptHeaderLabel, Label ReceiptTransactionDateLabel,
            Custom.CustomFrame MainFrame, Image MainImageTransaction, StackLayout MainContent, Label MainHeaderLabel, Label MainTransactionDateLabel,
            AbsoluteLayout MainAction, AbsoluteLayout SaveAction, AbsoluteLayout FavoriteAction, AbsoluteLayout ShareAction
        );
        /// <summary>
        /// Takes the same thirteen controls as OnLoadFormAction but returns a Task, so the page can
        /// await the work done when it appears.
        /// </summary>
        Task OnAppearing(
            MakeAPayTransferResultPage page,
            AbsoluteLayout ReceiptView, StackLayout ReceiptMainContent, Label ReceiptHeaderLabel, Label ReceiptTransactionDateLabel,
            Custom.CustomFrame MainFrame, Image MainImageTransaction, StackLayout MainContent, Label MainHeaderLabel, Label MainTransactionDateLabel,
            AbsoluteLayout MainAction, AbsoluteLayout SaveAction, AbsoluteLayout FavoriteAction, AbsoluteLayout ShareAction
        );
    }
}
