/*
 * Handles the step of a debit-card application where the customer picks the account that pays the
 * fees. One customer-info object, passed in at construction, is shared across the flow. Its total
 * fee goes to the account picker. After the inquiry call, it also receives the fee breakdown and
 * the chosen account number before the confirm page is pushed with that same object. Selecting an
 * account starts the inquiry on the main thread and returns at once.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.Transfer.Internet;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    public class ApplyDebitCardTransferPageCallback
    {
        /// <summary>
        /// Changed by OnFromAccountSelected and then handed to the confirm page, so values written
        /// here carry forward to later steps.
        /// </summary>
        private JHWValidateCustomerInfoEntity _customerInfo;

        public ApplyDebitCardTransferPageCallback(JHWValidateCustomerInfoEntity validateCustomerInfoEntity)
        {
            _customerInfo = validateCustomerInfoEntity;
        }

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // The flags are passed by position, and the last argument is the customer's total fee
            // for the picker. The selectedAccount parameter is not used.
            return new FromAccountSelectionView(callback, false, false,
                false, false,
                false, false, true,
                false, true, false, _customerInfo.TotalFee);
        }

        public Task<bool> OnFromAccountSelected(ApplyDebitCardTransferPage page, object selectedAccount)
        {
            // If the value is not an AccountEntity, this yields null, and the first use of
            // sourceAccount below throws inside the try.
            var sourceAccount = selectedAccount as AccountEntity;
            // The work is queued on the UI thread, so the method returns before the inquiry or
            // navigation happens.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Removed in the finally block on every path, including errors and early
                    // returns.
                    FullWaitingSign.ShowWaitingSign(page);
                    PrinoMex current = PrinoMex.Current;
                    JHWApplyCardInquiryRequestEntity entity = new JHWApplyCardInquiryRequestEntity
                    {
                        CustomerName = _customerInfo.CustomerName,
                        DocId = _customerInfo.DocId,
                        DocType = _customerInfo.DocType,
                        BirthDate = _customerInfo.DateOfBirth,
                        CasaAccount = sourceAccount.AccNo,
                        OldCardNumber = _customerInfo.OldCardNumber,
                        
                    };
                    
                    var response = await current.Connection.PreTransferJHW(entity);
                    // A null response and an error response both go to the dialog branch.
                    if (response != null && !response.IsError())
                    {
                        // Amount is the total fee and TransferFee is the penalty fee. The
                        // destination number is blank and its name is the annual-fee resource
                        // text. Both the English and Thai source names come from the single
                        // FrAccName.
                        var transactionEntity = new TransactionEntity
                        {
                            RefNo = response.SyrorelReferenceCode,
                            Amount = response.TotalFee,
                            TransferFee = response.PenaltyFee,
                            FrAccNo = sourceAccount.AccNo,
                            FrAccNameEN = response.FrAccName,
                            FrAccNameTH = response.FrAccName,
                            ToAccNo = "",
                            ToAccNameEN = JHWResources.card_apply_summary_annual_fee, 
                            ToAccNameTH = JHWResources.card_apply_summary_annual_fee, 
                            TranDateTime = DateTime.Now, 
                            RecurringType = RecurringType.None,
                            Memo = "",
                            ConfirmFlow = 1
                        };
                        // The confirm page receives this same object, so the fees and account must
                        // be set before the push.
                        _customerInfo.CardFee = response.CardFee;
                        _customerInfo.DeliveryFee = response.DeliveryFee;
                        _customerInfo.AnnualFee = response.AnnualFee;
                        _customerInfo.PenaltyFee = response.PenaltyFee;
                        _customerInfo.CasaAccount = sourceAccount.AccNo;
                        await NavigationUtils.PushPageWithoutTabBar(page, new ApplyDebitCardTransferConfirmPage(transactionEntity, sourceAccount, _customerInfo));
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);
                        return;
                    }
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                }
            });
            // Always false, whatever the inquiry's outcome.
            return Task.FromResult(false);
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel,
            object selectedAccount)
        {
            // With nothing selected, the placeholder image and text are shown and the small label
            // is cleared.
            if (selectedAccount == null)
            {
                imageView.Source =
                    ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else
            {
                // Only TransactionEntity selections change the display; any other non-null value
                // leaves all controls as they were.
                if (selectedAccount is TransactionEntity)
                {
                    var d = selectedAccount as TransactionEntity;
                    // A temporary AccountEntity holding the card number typed as a credit card
                    // supplies the image.
                    imageView.Source =
                        AccountUtils.GetCircleAccountCreditCardImage(
                            new AccountEntity
                            {
                                AccNo = d.FrCardNo, AccType = AccountType.CreditCard
                            }, true);
                    // The credit-card type label is passed as the default for FrAccNameEN.
                    label.Text = ExtentionStaticClass.GetValueOrDefault(d.FrAccNameEN,
                            AccountUtils.GetDisplayAccountType(new AccountEntity
                            {
                                AccType = AccountType.CreditCard
                            }));

                    smallLabel.Text = AccountUtils.GetTypeMaskAccount(d.FrCardNo);
                }
            }
        }
    }
}
