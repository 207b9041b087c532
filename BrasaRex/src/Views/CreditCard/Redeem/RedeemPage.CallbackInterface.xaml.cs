/*
 * Callback contract for a RedeemPage. It builds the gift product selection view and refreshes its
 * image and labels. It handles a chosen product and validates and submits a unit amount. It then
 * confirms the redemption with a receiver name, address and mobile number. Accounts and products
 * are passed as object, so implementers cast them to their own types.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using System.Resources;
using BrasaRex.DTO;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.Extensions;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.CreditCard.GetCash;

namespace BrasaRex.Views.CreditCard.Redeem
{
    public interface IRedeemPageCallback
    {
        View CreateGiftProductSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null, object product = null);
        void UpdateGiftProductDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object fromAccount, object giftProduct);
        Task<bool> OnGiftProductSelected(RedeemPage page, object selectedProduct);
        /// <summary>
        /// Synchronous text check, kept apart from OnUnitAmountSubmitted, which takes the same unit
        /// amount string.
        /// </summary>
        bool IsValidUnitAmount(string unitAmount);
        Task<bool> OnUnitAmountSubmitted(RedeemPage page, Label fromAccountSmallLabel, GetCashSelection selectionPoint, 
                                         GetCashSelection selectionPointCash, OverviewDetailRow totalUnit, OverviewDetailRow pointsRequired, 
                                         OverviewDetailRow cashRequired, OverviewDetailRow remainingPoints, string unitAmount);
        /// <summary>
        /// productType is a plain int here, not an enum, and the receiver details arrive as plain
        /// strings.
        /// </summary>
        void OnRedeemByConfirmed(RedeemPage page, object account, object giftProduct, string unitAmount, int productType, string nameReceive, string address, string mobileNo);
    }
}
