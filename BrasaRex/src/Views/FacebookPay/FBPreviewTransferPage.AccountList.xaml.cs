/*
 * Makes the account list build each row as a new AccountSelectionRowViewCell, so no two rows share
 * a cell instance.
 */
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.FacebookPay
{
    public partial class FBPreviewTransferPage : ContentPage
    {
        void InitAccountList()
        {
            accountListView.ItemTemplate = new DataTemplate(() =>
            {
                return new AccountSelectionRowViewCell();
            });
        }
    }
}
