/*
 * Drives the SWIFT transfer screen: it builds the source-account picker, fills the source and
 * destination display controls, fetches the fee when an account is chosen, and runs the
 * confirmation call sequence. OnFromAccountSelected writes the chosen account and the withdraw fee
 * into the page's TransferData. OnPreviewConfirmed then turns that TransferData into a
 * pre-transfer request. It checks favorites and either completes the transfer at once or hands off
 * to an OTP or PIN page. UpdateFromAccountDisplay stores the account that the OTP callback later
 * receives, so it is expected to run before confirmation. Failures are posted as events and shown
 * either as a dialog or as a retry error page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using BrasaRex.Views.Transfer;
using BrasaRex.ViewModels.TransferInterbank;
using BrasaRex.ViewModels.TransferQRPayment;
using Xamarin.Essentials;
using BrasaRex.Resources;
using BrasaRex.ViewModels.Transfer;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.TravelCard;
using BrasaRex.Views.TransferInterbank;
using BrasaRex.ViewModels.TransferTopup;
using Xamarin.Forms;

namespace BrasaRex.Views.TransferSwift
{
    /// <summary>
    /// Callback implementation for Swift Transfer Page
    /// </summary>
    public class SwiftTransferPageCallback
    {
        /// <summary>
        /// Optional picker that UpdateFromAccountDisplay keeps in step with the chosen source
        /// account; it is only touched when non-null.
        /// </summary>
        private NewTransferSelectionView _mySelectionView = null;
        /// <summary>
        /// Last account passed to UpdateFromAccountDisplay, or null if that value was not an
        /// AccountEntity; OnPreviewConfirmed gives this to the OTP callback.
        /// </summary>
        private AccountEntity _fromAccount = null;
        /// <summary>
        /// Captured once when the callback is constructed; PreTransferSwift and TransferSwift use
        /// this instance, while other calls read PrinoMex.Current.Connection each time.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        /// <summary>
        /// Re-entry guard for OnPreviewConfirmed: a second call made while the first is still
        /// awaiting returns at once, and finally clears the flag.
        /// </summary>
        bool isProcessing = false;
        public SwiftTransferPageCallback()
        {
        }

        /// <summary>
        /// Creates the FromAccountSelectionView for swift transfer
        /// Uses the same FromAccountSelectionView as regular account transfer
        /// </summary>
        public View CreateFromAccountSelectionView(BrasaRex.Views.Transfer.IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // Create the same FromAccountSelectionView
            var fromAccountSelectionView = new FromAccountSelectionView(
                callback,
                false,
                false,
                false,
                false,
                        false,
                        false,
                        true,
                        false,
                        false);

            // Built with nine positional flags in which only the seventh is true, matching the
            // regular account transfer picker.
            return fromAccountSelectionView;
        }

        /// <summary>
        /// Validate amount input
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            // Accepts any string that decimal.TryParse parses under the current culture, including
            // zero and negative values such as "-5"; null, empty or non-numeric text gives false.
            if (decimal.TryParse(amount, out decimal result))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handle from account selection completion
        /// </summary>
        public async Task<bool> OnFromAccountSelected(SwiftTransferPage page, object selectedAccount)
        {
            try
            {
                // The waiting sign shown here is removed in finally on every exit path, including
                // early returns and exceptions.
                FullWaitingSign.ShowWaitingSign(page);
                PrinoMex.Current.PostEvent("SwiftTransfer", "ClickSwiftTransferSelectAccount", "Y");
                // The as-cast yields null for a non-AccountEntity argument; the next dereference
                // then throws, the catch returns false, and no error dialog is shown.
                var accDataEntity = selectedAccount as AccountEntity;
                page.FromAccount = accDataEntity;
                page.TransferData.SenderAccNo = accDataEntity.AccNo;
                
                // Fee request built from the amounts and rate already held in TransferData; the
                // rate is sent as a string.
                var transaction = new TransactionSwiftEntity()
                {
                    TransactionType = TransactionType.TransferSwift,
                    FrAccNo = accDataEntity.AccNo,
                    Amount = page.TransferData.TotalAmountWithoutFee,
                    AmountByCurrency = page.TransferData.TotalAmountWithoutFeeCCY,
                    ExchangeRate = page.TransferData.Rate.ToString(),
                    ToCurrencyCode = page.TransferData.CCY,
                };

                var data = await PrinoMex.Current.Connection.InterTransferFeeSwift(transaction);// NewCall method calculation fee swift transfer
                if (data != null && !data.IsError())
                {
                    // A missing WithdrawFee is stored as 0, so a later total that uses
                    // SpecialAccTransferFee treats it as no fee.
                    page.TransferData.SpecialAccTransferFee = data.WithdrawFee.HasValue ? data.WithdrawFee.Value : 0;
                }
                else
                {
                    // A null response and an error response share this path; MappingError turns
                    // null into the generic message.
                    PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", MappingError(data));
                    await ErrorUtils.ShowErrorDialog(page, data);
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(page);
            }
        }
        /// <summary>
        /// Pipeline: PreTransferSwift, then CheckExistingFavoriteSwift, then either TransferSwift
        /// directly or an OTP/PIN page, with every failure logged as a SwiftTransferError event.
        /// The fromAccount, toAccount, amount, recurring and note parameters are not the main
        /// source; most request values come from page.TransferData.
        /// </summary>
        public async Task OnPreviewConfirmed(SwiftTransferPage page, AccountEntity fromAccount, AccountEntity toAccount, string amount, RecurringType recurring, string note)
        {
            if (isProcessing == true)
                return;
            try
            {
                isProcessing = true;
                FullWaitingSign.ShowWaitingSign(page);
                PrinoMex.Current.PostEvent("SwiftTransfer", "ClickSwiftTransferConfirmationConfirm", "Y");

                var data = page.TransferData;
                // The memo is copied from the page onto the shared TransferData before the request
                // is built, so it is sent as Memo.
                data.TransferMemo = page.Note;

                // Request fields are filled from TransferData. The beneficiary name gets the
                // prefix plus a space when a prefix is present, e.g. "Mr" and "John" give "Mr
                // John". A bank name of "Others" is replaced by the user-specified name. The
                // branch name, when present, is prepended to the bank address.
                var transaction = new TransactionSwiftEntity()
                {
                    TransactionType = TransactionType.TransferSwift,
                    CurrencyCode = "THB",
                    StampDuty = 0,
                    ReceiptSendDetail = data.SenderEmail,
                    SendReceiptStatus = 1,
                    SendReceiptBy = 2,
                    ToSMSLang = PrinoMex.Current.Language,
                    FrAccNo = fromAccount.AccNo,
                    FrAccNickNameEN = fromAccount.AccNickName,
                    FrAccNameEN = data.SenderName,
                    FrAccNameTH = data.SenderName,
                    ToEmail = data.SenderEmail,
                    SwiftAddress = data.SenderAddress,
                    TransferObjective = data.SenderPurposeID,
                    TransferObjectiveOther = data.SenderPurposeOther,
                    ForeignChargeType = data.BankChargeType.ID,
                    Ref1 = fromAccount.AccNo,
                    Ref2 = data.SenderAddress,
                    ToAccNo = data.BeneficiaryAccNo,
                    ToAccNickNameEN = !data.Prefix.IsNullOrEmptyOrWhiteSpace() ? data.Prefix + " " + data.BeneficiaryName : data.BeneficiaryName,
                    ToAccNameEN = !data.Prefix.IsNullOrEmptyOrWhiteSpace() ? data.Prefix + " " + data.BeneficiaryName : data.BeneficiaryName,
                    ToBankBranchCode = data.ToBankCode,
                    ToCountry = data.BankCountryCode,
                    ToBankName = (data.ToBankName == "Others") ? data.SpecifyOtherToBankName : data.ToBankName,
                    ToBankAddress = data.ToBankBranchName.IsNullOrEmptyOrWhiteSpace() ? data.ToBankAddress : data.ToBankBranchName + " " + data.ToBankAddress,
                    ToIBANCode = data.IBAN,
                    VostroBankID = data.VostroBankID,
                    BeneficiaryAddress = data.BeneficiaryAddress,
                    BeneficiaryCity = data.BeneficiaryCity,
                    BeneficiaryCountry = data.CountryCode,
                    ToCurrencyCode = data.CCY,
                    AmountByCurrency = page.TransferData.TotalAmountWithoutFeeCCY,
                    Amount = page.TransferData.TotalAmountWithoutFee,
                    ExchangeRate = data.Rate.ToString(),
                    Memo = data.TransferMemo,
                };
                // The result is null or carries an error code when the server rejects the request;
                // both fall to the outer else.
                var preTransfer = await connection.PreTransferSwift(transaction);

                if (preTransfer != null && !preTransfer.IsError())
                {
                    var responseCheckFav = await PrinoMex.Current.Connection.CheckExistingFavoriteSwift();
                    // Besides a success, the error codes M0196 and M0202 also count as a valid
                    // favorite check; any other error shows a dialog.
                    if (responseCheckFav != null && (!responseCheckFav.IsError() || responseCheckFav.ErrorCode == "M0196" || responseCheckFav.ErrorCode == "M0202"))
                    {
                        // Only M0196 marks the beneficiary as already a favorite; a plain success
                        // and M0202 both give false.
                        bool isFavorite = responseCheckFav.ErrorCode == "M0196";
                        // If the returned rate string does not parse, respRate stays 0 and the
                        // result page shows a zero rate.
                        decimal.TryParse(preTransfer.ExchangeRate, out decimal respRate);
                        // Result model combining server-confirmed values from preTransfer with
                        // display-only values from TransferData. Nullable fee and amount fields
                        // default to 0. When the bank is "Others", the literal "Others" is kept
                        // here, while the custom name stays in SpecifyOtherToBankName.
                        var responseData = new TransferSwiftInfoEntity()
                        {
                            SenderAccNo = preTransfer.FrAccNo,
                            SenderName = preTransfer.FrAccNameEN,
                            SenderEmail = preTransfer.ReceiptSendDetail,
                            SenderAddress = preTransfer.SwiftAddress,
                            SenderPurpose = data.SenderPurpose,
                            SenderPurposeID = preTransfer.TransferObjective != null ? (int)preTransfer.TransferObjective : 0,
                            SenderPurposeOther = preTransfer.TransferObjectiveOther,
                            PurposeOrderID = data.PurposeOrderID,
                            Prefix = data.Prefix,
                            BeneficiaryAccNo = preTransfer.ToAccNo,
                            BeneficiaryName = data.BeneficiaryName,
                            BeneficiaryAddress = preTransfer.BeneficiaryAddress,
                            BeneficiaryCity = preTransfer.BeneficiaryCity,
                            BeneficiaryCountry = data.BeneficiaryCountry,
                            CountryCode = preTransfer.BeneficiaryCountry,
                            ToBankName = (data.ToBankName == "Others") ? data.ToBankName : preTransfer.ToBankName,
                            ToBankCode = preTransfer.ToBankBranchCode,
                            IBAN = preTransfer.ToIBANCode,
                            ToBankBranchName = data.ToBankBranchName,
                            ToBankAddress = data.ToBankAddress,
                            BankCountryCode = preTransfer.ToCountry,
                            ToBankCountry = data.ToBankCountry,
                            SpecifyOtherToBankName = data.SpecifyOtherToBankName,
                            CCY = preTransfer.ToCurrencyCode,
                            ForeignBankCharges = preTransfer.ForeignFee ?? 0,
                            Commission = preTransfer.TransactionFee ?? 0,
                            CommissionInLieuOfExchange = preTransfer.CommissionFee ?? 0,
                            BahtnetFee = preTransfer.BahtnetFee,
                            SpecialAccTransferFee = preTransfer.WithdrawFee ?? 0,
                            TotalAmountWithoutFeeCCY = preTransfer.AmountByCurrency ?? 0,
                            TotalAmountWithoutFee = preTransfer.Amount ?? 0,
                            TotalAmount = preTransfer.NetAmount ?? 0,
                            TotalTransactionFee = preTransfer.TransferFee ?? 0,
                            Rate = respRate,
                            BankChargeType = data.BankChargeType,
                            TransferRefNo = preTransfer.RefNo,
                            TransactionDateTime = preTransfer.TranDateTime,
                            TransferMemo = preTransfer.Memo,
                        };

                        // ConfirmFlow -1 skips user confirmation and commits immediately. A value
                        // of 1 uses the PIN flow, and any other value uses the normal OTP flow.
                        if (preTransfer.ConfirmFlow == -1)
                        {
                            // Commit call made without arguments after the successful
                            // pre-transfer; its result replaces the request object in the
                            // transaction variable.
                            transaction = await connection.TransferSwift();
                            if (transaction != null && !transaction.IsError())
                            {
                                await page.PushPageWithoutTabBar(new TransferResultPage(new ViewModels.TransferSwift.TransferResultPageViewModel(responseData, isFavorite)));
                            }
                            else
                            {
                                PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", MappingError(transaction));
                                string resutMessage = MappingError(transaction);
                                // Error page with retry wording and mode ToOverview; the same
                                // construction is used for pre-transfer failures and exceptions.
                                var cardApplyErrorPageViewModel = new CardApplyErrorPageViewModel((resutMessage), null,
                                        TransferSwiftResources.swift_unsuccessful,
                                        TravelCardResources.card_apply_retry,
                                        TravelCardResources.card_apply_alert_failed_image,
                                        DTO.TravelCard.NextPageMode.ToOverview,
                                        null,
                                        1);
                                // The push is only scheduled on the main thread and not awaited,
                                // so finally may clear the waiting sign and isProcessing before
                                // the error page appears.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await page.Navigation.PushAsync(new CardApplyErrorPage(cardApplyErrorPageViewModel));
                                });

                            }
                        }
                        else
                        {
                            // Passes the account stored by UpdateFromAccountDisplay, not the
                            // fromAccount parameter, so the callback receives null if no account
                            // display update has occurred.
                            var comfirmOTPCallback = new TransferSwiftPINCallback(responseData, _fromAccount, isFavorite);

                            string title = string.Empty;
                            string header = StringResources.OTPPage_header_page;
                            SyrorelOTPBox.OTPFlow oTPFlow = SyrorelOTPBox.OTPFlow.Normal;

                            if (preTransfer.ConfirmFlow == 1)
                            {
                                oTPFlow = SyrorelOTPBox.OTPFlow.PIN;
                                header = StringResources.OTPBox_Pin;
                            }

                            // The title is empty; the header and flow follow the ConfirmFlow value
                            // chosen above.
                            var page1 = new ConfirmOTPNewPage(
                            StringResources.button_back,
                            header,
                            title,
                            comfirmOTPCallback,
                            oTPFlow, null, null, false, false, false);
                            await page.PushPageWithTabBar(page1);
                        }
                    }
                    else
                    {
                        PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", MappingError(responseCheckFav));
                        await ErrorUtils.ShowErrorDialog(page, responseCheckFav);
                    }
                }
                else
                {
                    PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", MappingError(preTransfer));
                    // For error code X03 the event is still posted, but no error page is pushed;
                    // finally still resets the guard and waiting sign.
                    if (preTransfer?.ErrorCode == "X03")
                        return;
                    string resutMessage = MappingError(preTransfer);
                    var cardApplyErrorPageViewModel = new CardApplyErrorPageViewModel((resutMessage), null,
                            TransferSwiftResources.swift_unsuccessful,
                            TravelCardResources.card_apply_retry,
                            TravelCardResources.card_apply_alert_failed_image,
                            DTO.TravelCard.NextPageMode.ToOverview,
                            null, 
                            1);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.Navigation.PushAsync(new CardApplyErrorPage(cardApplyErrorPageViewModel));
                    });
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and a generic error page is shown; the waiting sign is
                // still removed in finally.
                PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", ex.Message);
                // Passing null always yields the generic unexpected-error text with the X12
                // suffix, while the exception message goes only to the event.
                string resutMessage = MappingError(null);
                var cardApplyErrorPageViewModel = new CardApplyErrorPageViewModel((resutMessage), null,
                        TransferSwiftResources.swift_unsuccessful,
                        TravelCardResources.card_apply_retry,
                        TravelCardResources.card_apply_alert_failed_image,
                        DTO.TravelCard.NextPageMode.ToOverview,
                        null,
                        1);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PushAsync(new CardApplyErrorPage(cardApplyErrorPageViewModel));
                });
            }
            finally
            {
                isProcessing = false;
                FullWaitingSign.RemoveWaitingSign(page);
            }
        }

        /// <summary>
        /// Update from account display components
        /// </summary>
        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImage)
        {
            // Handle from account display update
            if (selectedAccount == null)
            {
                // With no account the placeholder image and text are shown, the small label is
                // cleared, and the available-balance label is left as it was.
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                var accountData = selectedAccount as AccountEntity;
                imageView.Source = AccountUtils.GetCircleAccountImage(accountData);
                label.Text = AccountUtils.GetDisplayAccountNickName(accountData);
                // Only the account number is shown here, through the masking helper.
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(accountData.AccNo);

                // An account carrying an error, or one without a ledger balance, shows the
                // not-available text instead of an amount.
                if (accountData.IsError() || !accountData.LedgerBal.HasValue)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    // Fills the pattern's placeholders. For example, LedgerBal 1234.5 with an
                    // empty CurrencyCode gives "1,234.50" (N2, separators per current culture) for
                    // {amount} and the THB resource text for {currency}.
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", string.Format("{0:N2}", accountData.LedgerBal))
                        .Replace("{currency}", string.IsNullOrEmpty(accountData.CurrencyCode) ? TransferResources.transfer_thb : accountData.CurrencyCode);
                }
            }

            // Set even when selectedAccount is null or of another type, which clears the stored
            // account.
            _fromAccount = selectedAccount as AccountEntity;

            if (_mySelectionView != null && selectedAccount != null)
            {
                // Keeps the picker's selection in step with the displayed account; skipped when
                // the account is null.
                _mySelectionView.SetFromAccount(selectedAccount as AccountEntity);
            }
        }

        /// <summary>
        /// Update to account display components
        /// </summary>
        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, TransferSwiftInfoEntity transferData, Image defaultImage, Image defaultImageUri)
        {
            // A null transferData leaves all three controls unchanged.
            if (transferData != null)
            {
                // A fixed SWIFT bank icon is used regardless of the beneficiary bank; the account
                // number is shown unmasked.
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.TransferSwift.circle_swift_bank.png");
                label.Text = transferData.ToBankName;
                smallLabel.Text = transferData.BeneficiaryAccNo;
            }
        }

        private string MappingError(BaseEntity error)
        {
            // Accepts null. The server message is used when present; otherwise the generic text
            // with " (X12)" appended is returned.
            if (!string.IsNullOrEmpty(error?.ErrorMessage))
            {
                return error.ErrorMessage;
            }
            return StringResources.error_message_unexpected + " (X12)";
        }

    }
}
