/*
 * Drives the source-account step of a travel-card application transfer page: it builds the account
 * picker, reacts to a picked account, and draws the current pick. The constructor stores customer
 * info that every later successful selection updates with fees and the source account. On
 * selection, an inquiry runs on the main thread. On success, a transaction model and the updated
 * customer info go to a confirm page; otherwise an error dialog is shown.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.Views.Transfer;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Shared.Fonts;
using System.Collections.Generic;
using BrasaRex.ViewsModel;
using BrasaRex.Shared;
using BrasaRex.Views.Custom;
using BrasaRex.Views;
using Rg.Plugins.Popup.Services;

namespace BrasaRex.Views.TravelCard
{
    public class CardApplyTransferPageCallback
    {
        /// <summary>
        /// Its fee fields and CasaAccount are overwritten on each successful inquiry before being
        /// passed to the confirm page.
        /// </summary>
        private ValidateCustomerInfoEntity _customerInfo;
        public CardApplyTransferPageCallback(ValidateCustomerInfoEntity validateCustomerInfoEntity)
        {
            _customerInfo = validateCustomerInfoEntity;
        }
        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // The picker is built from the callback and the same fixed flags on every call.
            return new FromAccountSelectionView(
                callback,
                false,
                false,
                false,
                false,
                false,
                true,
                true,
                false,
                false,
                false);
        }

        public Task<bool> OnFromAccountSelected(CardApplyTransferPage page, object selectedAccount)
        {
            // If the selection is not an AccountEntity, this is null; reading AccNo below then
            // throws inside the try, and the catch shows it as an error dialog.
            var sourceAccount = selectedAccount as AccountEntity;

            // The work is only queued on the main thread, so this method returns before the
            // inquiry or navigation happens.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    var settings = PrinoMex.Current;

                    var requestEntity = new ApplyCardInquiryRequestEntity()
                    {
                        CustomerName = _customerInfo.CustomerName,
                        DocId = _customerInfo.DocId,
                        DocType = _customerInfo.DocType,
                        BirthDate = _customerInfo.DateOfBirth,
                        CasaAccount = sourceAccount.AccNo,
                        OldCardNumber = _customerInfo.OldCardNumber
                    };
                    // The request combines customer identity fields with the chosen account
                    // number.
                    var response = await settings.Connection.PreTransfer(requestEntity);

                    // A null response also takes the error branch and is passed to ShowErrorDialog
                    // as is.
                    if (response != null && !response.IsError())
                    {
                        // Amount carries the total fee and TransferFee the penalty fee; both
                        // language name fields get the same account name from the response.
                        var model = new TransactionEntity()
                        {
                            RefNo = response.SyrorelReferenceCode,
                            Amount = response.TotalFee,
                            TransferFee = response.PenaltyFee,
                            FrAccNo = sourceAccount.AccNo,
                            FrAccNameEN = response.FrAccName,
                            FrAccNameTH = response.FrAccName,
                            ToAccNameEN = TravelCardResources.card_apply_summary_card_fee,
                            ToAccNameTH = TravelCardResources.card_apply_summary_card_fee,
                            TranDateTime = DateTime.Now,
                            RecurringType = RecurringType.None,
                            Memo = "",
                            ConfirmFlow = 1
                        };

                        // These fees are copied so the confirm page, which receives _customerInfo,
                        // can show them.
                        _customerInfo.CardFee = response.CardFee;
                        _customerInfo.DeliveryFee = response.DeliveryFee;
                        _customerInfo.AnnualFee = response.AnnualFee;
                        _customerInfo.PenaltyFee = response.PenaltyFee;
                        _customerInfo.CasaAccount = sourceAccount.AccNo;
                        await NavigationUtils.PushPageWithoutTabBar(page, new CardApplyTransferConfirmPage(model, sourceAccount, _customerInfo));
                    }
                    else
                    {
                        await Services.ErrorUtils.ShowErrorDialog(page, response);
                    }
                }
                catch (Exception ex)
                {
                    await Services.ErrorUtils.ShowErrorDialog(page, ex);
                }
                finally
                {
                    // Runs on success, error and exception alike, so the waiting sign never stays
                    // up.
                    FullWaitingSign.RemoveWaitingSign(page);
                }
            });

            // Always false, and returned at once, whatever the queued work later does.
            return Task.FromResult(false);
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount)
        {
            // With no selection the view shows the placeholder icon and text and clears the
            // account number.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is TransactionEntity)
            {
                var model = (selectedAccount as TransactionEntity);
                imageView.Source = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity() { AccNo = model.FrCardNo, AccType = AccountType.CreditCard }, true);
                // When the transaction has no English account name, the display name of the
                // credit-card account type is used instead.
                label.Text = model.FrAccNameEN.GetValueOrDefault(AccountUtils.GetDisplayAccountType(new AccountEntity() { AccType = AccountType.CreditCard }));
                // Only TransactionEntity selections are drawn; any other type leaves the views
                // unchanged.
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(model.FrCardNo);
            }
        }
    }
}
