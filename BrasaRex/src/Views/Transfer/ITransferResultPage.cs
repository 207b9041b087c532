/*
 * Lets a transfer result page hand its content to an implementation, passing the page, the receipt
 * view with its content and labels, the main frame, image, content and labels, and the main, save,
 * favourite and share action areas.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    public interface ITransferResultPage
    {
        void OnLoadFormAction(
            TransferResultPage page,
            AbsoluteLayout ReceiptView, StackLayout ReceiptMainContent, Label ReceiptHeaderLabel, Label ReceiptTransactionDateLabel,
            Custom.CustomFrame MainFrame, Image MainImageTransaction, StackLayout MainContent, Label MainHeaderLabel, Label MainTransactionDateLabel,
            AbsoluteLayout MainAction, AbsoluteLayout SaveAction, AbsoluteLayout FavoriteAction, AbsoluteLayout ShareAction
        );
        /// <summary>
        /// Same parameter list as OnLoadFormAction, but returns a Task so the page can await it
        /// when appearing; the controls are passed in rather than read from the page.
        /// </summary>
        Task OnAppearing(
            TransferResultPage page,
            AbsoluteLayout ReceiptView, StackLayout ReceiptMainContent, Label ReceiptHeaderLabel, Label ReceiptTransactionDateLabel,
            Custom.CustomFrame MainFrame, Image MainImageTransaction, StackLayout MainContent, Label MainHeaderLabel, Label MainTransactionDateLabel,
            AbsoluteLayout MainAction, AbsoluteLayout SaveAction, AbsoluteLayout FavoriteAction, AbsoluteLayout ShareAction
        );
    }
}
