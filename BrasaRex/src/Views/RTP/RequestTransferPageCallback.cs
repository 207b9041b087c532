/*
 * Runs the request-to-pay flow on the shared transfer page, which calls these hooks as the user
 * picks accounts, enters an amount and confirms. The expiry date is the state shared between
 * steps: a back message, a new target or a valid amount clears it, so each amount submit first
 * opens an expiry picker modal. The picker sends the date back through MessagingCenter and presses
 * Next again, and that second pass lets the page advance. On confirm, a request is built from the
 * sender's proxy, the target number and the expiry, then sent to the server off the UI thread, and
 * the page shows either an error dialog or the confirm page. The display methods fill each account
 * row's image and labels according to the selected object's type.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.RTP;
using BrasaRex.Views.Transfer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Common;
using ZXing.Mobile;

namespace BrasaRex.Views.RTP
{
    /// <summary>
    /// Pairs a selection kind with an RTP request; nothing in this class reads or writes it.
    /// </summary>
    public class SelecetedEntity
    {
        public string selectType { get; set; }
        public RTPRequest rtpRequest { get; set; }
    }
    public class RequestTransferPageCallback : TransferPageCallback
    {
        /// <summary>
        /// Set by OnFromAccountSelected and handed to the target picker; null until a sender is
        /// chosen.
        /// </summary>
        AccountEntity fromAccount;
        /// <summary>
        /// Null means no expiry has been picked yet, which makes OnAmountSubmitted open the picker.
        /// OnPreviewConfirmed reads .Value, so the date must be set by then.
        /// </summary>
        DateTime? expireDate;
        public RequestTransferPageCallback()
        {
            // A back step from the first request state forgets the expiry, so the picker shows
            // again on the next submit.
            MessagingCenter.Subscribe<object>(this, "rtp-request-back-state-1", (__page) =>
            {
                expireDate = null;
            });
        }
        ~RequestTransferPageCallback()
        {
            MessagingCenter.Unsubscribe<object, DateTime>(this, "rtp-request-back-state-1");
        }
        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // Returns no view, so this callback supplies no custom sender picker.
            return null;
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            AccountEntity account = new AccountEntity();
            // Builds the PromptPay target picker with the sender chosen so far, which may still be
            // null.
            return new PromptPaySelectionView(callback, fromAccount, true);
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            // The as cast yields null for any type other than AccountEntity.
            this.fromAccount = selectedAccount as AccountEntity;
            return Task.FromResult(true);
        }

        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            // A new target resets the expiry so a date is picked again for the new request.
            expireDate = null;
            page.HideSchedule();
            return Task.FromResult(true);
        }

        public bool IsValidAmount(string amount)
        {
            // Empty or null text is rejected before parsing.
            if (string.IsNullOrEmpty(amount))
                return false;
            try
            {
                // Convert.ToDecimal follows the current culture. For example, "12.50" gives 12.50
                // and passes, "0" fails the > 0 test, and "abc" throws and returns false.
                decimal amountDec = Convert.ToDecimal(amount);
                expireDate = null;
                return amountDec > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            // The handler stores the picked date and presses Next, which calls back into this
            // method. On that pass expireDate is set, so the subscription is dropped and true is
            // returned.
            MessagingCenter.Subscribe<object, DateTime>(this, "rtp-request-select-expire", (__page, dt) =>
            {
                expireDate = dt;
                page.NextButton_Clicked(this, new EventArgs());
            });
            page.HideSchedule();
            if (expireDate != null)
            {
                MessagingCenter.Unsubscribe<object, DateTime>(this, "rtp-request-select-expire");
                return Task.FromResult(true);
            }
            else
            {
                // The modal push is queued on the main thread. Returning false keeps the page from
                // advancing until the date arrives.
                Device.BeginInvokeOnMainThread(async () => {
                    await page.Navigation.PushModalAsync(new ExpireDateSelected());
                });
                return Task.FromResult(false);
            }
        }

        public void OnPreviewConfirmed(TransferPage page, 
            object fromAccount, object toAccount, string amount, RecurringType recurringType,
            DateTime startDate, DateTime endDate, string note)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(page);
                // Both as casts give null for other types, and the property reads below then throw
                // into the catch block.
                RTPRegisterInfoEntity _fromAccount = fromAccount as RTPRegisterInfoEntity;
                AccountEntity _toAccount = toAccount as AccountEntity;
                RTPTransactionEntity request = new RTPTransactionEntity();
                request.SendingProxyId = _fromAccount.ProxyID;
                request.SendingProxyType = _fromAccount.ProxyType;
                request.ReceivingProxyId = _toAccount.AccNo;
                // The target type comes from the length of AccNo: 15 gives EWALLETID, 10 gives
                // MSISDN, 13 gives NATID, and any other length gives NONE. For example, a
                // 10-character number is sent as MSISDN.
                if (_toAccount.AccNo.GetValueOrDefault("").Length == 15)
                {
                    request.ReceivingProxyType = ProxyType.EWALLETID;
                }
                else if(_toAccount.AccNo.GetValueOrDefault("").Length == 10)
                {
                    request.ReceivingProxyType = ProxyType.MSISDN;
                }
                else if (_toAccount.AccNo.GetValueOrDefault("").Length == 13)
                {
                    request.ReceivingProxyType = ProxyType.NATID;
                }
                else
                {
                    request.ReceivingProxyType = ProxyType.NONE;
                }
                // decimal.Parse throws on text it cannot read, which lands in the catch block.
                request.RequestAmount = decimal.Parse(amount);
                request.AdditionNote = note;
                request.ExpiryDate = expireDate.Value;
                request.Txntype = RTPTxnType.REQUESTER;
                request.RTPType = RTPType.CreditTransfer;
                // The task is not awaited, so this method returns before the response arrives. The
                // catch block covers only the steps that build the request.
                Task.Run(async () => {
                    var response = await PrinoMex.Current.Connection.PreSendRTP(request);
                    
                    FullWaitingSign.RemoveWaitingSign(page);
                    if (response.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () => {
                            await ErrorUtils.ShowErrorDialog(page, response);
                        });
                    }
                    else
                    {
                        // On success the back-state subscription is dropped before moving to the
                        // confirm page.
                        MessagingCenter.Unsubscribe<object, DateTime>(this, "rtp-request-back-state-1");
                        Device.BeginInvokeOnMainThread(async () => {
                            await NavigationUtils.PushPageWithoutTabBar(page, new RequestConfirmPage(response, fromAccount as RTPRegisterInfoEntity, toAccount as AccountEntity));
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(page, ex);
            }
        }

        public void UpdateFromAccountDisplay(Image imageView,
            Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            // Branches on runtime type: AccountEntity shows the nickname and masked number, and
            // RTPRegisterInfoEntity shows PromptPay details from ProxyID. Any other type leaves
            // the views as they were.
            if (selectedAccount != null)
            {
                if (selectedAccount is AccountEntity)
                {
                    AccountEntity account = selectedAccount as AccountEntity;
                    imageView.Source = AccountUtils.GetCircleAccountImage(account);
                    label.Text = AccountUtils.GetDisplayAccountNickName(account);
                    smallLabel.Text = AccountUtils.GetTypeMaskAccount(account.AccNo);
                    availableLabel.Text = "";
                }
                else if (selectedAccount is RTPRegisterInfoEntity)
                {
                    RTPRegisterInfoEntity account = selectedAccount as RTPRegisterInfoEntity;
                    // Wraps ProxyID in a temporary AccountEntity so the same PromptPay image
                    // lookup can be reused.
                    imageView.Source = AccountUtils.GetImagePromptPay(new AccountEntity() { AccNo = account.ProxyID }, false, true);
                    label.Text = AccountUtils.GetTypeNamePromptPay(account.ProxyID, true);
                    smallLabel.Text = account.ProxyID;
                    availableLabel.Text = "";
                }
            }
            else
            {
                // With no selection the placeholder is shown; availableLabel is left unchanged.
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = TransferResources.transfer_placeholder_from_account;
                smallLabel.Text = "";
            }
        }

        public void UpdateToAccountDisplay(Image imageView,
            Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transferto.png");
                label.Text = TransferResources.confirm_label_to;
                smallLabel.Text = "";
            }
            else
            {
                if (selectedAccount is AccountEntity)
                {
                    AccountEntity account = selectedAccount as AccountEntity;
                    // Both calls differ only in their last flag. False is used when a contact file
                    // name exists and CheckCitiezenID rejects AccNo; true is used otherwise.
                    if (!account.FileNameContact.IsNullOrEmpty() && !AccountUtils.CheckCitiezenID(account.AccNo))
                    {
                        imageView.Source = AccountUtils.GetImagePromptPay(account, false, false);
                    }
                    else
                    {
                        imageView.Source = AccountUtils.GetImagePromptPay(account, false, true);
                    }
                    label.Text = AccountUtils.GetTypeNamePromptPay(account.AccNo, true);
                    smallLabel.Text = account.AccNo;
                }
                else if (selectedAccount is FavoriteTransferEntity)
                {
                    // Favorites use the overload that takes the favorite itself. Types other than
                    // these two leave the views unchanged.
                    FavoriteTransferEntity account = selectedAccount as FavoriteTransferEntity;
                    imageView.Source = AccountUtils.GetImagePromptPay(account);
                    label.Text = AccountUtils.GetTypeNamePromptPay(account.AccNo, true);
                    smallLabel.Text = account.AccNo;
                }
            }
        }
    }
}
