/*
 * Lets the generic transfer page act as the preview step for an NCB request held in an NCBRequest.
 * When the preview is confirmed, the note is stored on the request, the bureau name is chosen by
 * the current language, and PreRequestBureau is called on a background task. Back on the main
 * thread, the page either shows an error or pushes ApplyNcbConfirmPage with the request and the
 * response. The selection hooks accept any choice, and the two display methods fill the
 * from-account and bureau rows of the page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Apply.NCB
{
    public class ApplyNcbPreviewTransferPageCallback : TransferPageCallback
    {
        /// <summary>
        /// OnPreviewConfirmed writes the note into this request's Memo, so the same object passed
        /// on to ApplyNcbConfirmPage carries it.
        /// </summary>
        private NCBRequest _request;

        public ApplyNcbPreviewTransferPageCallback(NCBRequest request)
        {
            _request = request;
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
            // The sign is shown before the background work starts and removed on the main thread
            // in both the success and the failure path.
            FullWaitingSign.ShowWaitingSign(page);
            
            _request.Memo = note;
            String ncbName;
            // Only "th" selects the Thai name; any other language value falls through to the
            // English name, the same rule UpdateToAccountDisplay uses.
            if (PrinoMex.Current.Language == "th")
            {
                ncbName = _request.NCB.NCBThai;
            }
            else
            {
                ncbName = _request.NCB.NCBEnglish;
            }
            // The bureau call runs off the UI thread so the waiting sign stays responsive; any
            // exception thrown inside this task removes the waiting sign and shows an error.
            Task.Run(async () => {
              try
              {
                // The fee is converted to decimal and the ID to string inside the try, so a failed
                // conversion ends in the catch below like a failed call.
                var response = await PrinoMex.Current.Connection.PreRequestBureau(
                    _request.Account.AccNo, Convert.ToDecimal(_request.NCB.NCBFee), Convert.ToString(_request.NCB.NCBID),
                    ncbName, _request.Name, _request.AddressType, _request.Address, _request.MobileNo, _request.Memo);

                // A response flagged by IsError opens an error dialog; otherwise the confirm page
                // is pushed without the tab bar.
                Device.BeginInvokeOnMainThread(async () => {
                    FullWaitingSign.RemoveWaitingSign(page);
                    if (response.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(page, response);
                    }
                    else
                    {
                        await NavigationUtils.PushPageWithoutTabBar(page, new ApplyNcbConfirmPage(_request, response));
                    }
                });
              }
              catch (Exception ex)
              {
                Device.BeginInvokeOnMainThread(async () => {
                    FullWaitingSign.RemoveWaitingSign(page);
                    await ErrorUtils.ShowErrorDialog(page, ex);
                });
              }
            });
        }

        /// <summary>
        /// The preview is opened with both sides already chosen; these views serve only if the
        /// page asks to change them, with the same choices as the NCB request flow.
        /// </summary>
        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new FromAccountSelectionView(callback);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new ApplyNcbBillerSelectionView(callback);
        }

        /// <summary>
        /// A completed true lets the page accept the selection with no further checks.
        /// </summary>
        public Task<bool> OnFromAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// The fee is fixed by the request, so there is no amount to check or submit.
        /// </summary>
        public bool IsValidAmount(string amount)
        {
            return true;
        }

        /// <summary>
        /// Calling this throws NotSupportedException; this flow submits through OnPreviewConfirmed
        /// instead.
        /// </summary>
        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            throw new NotSupportedException();
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            // With no selection, the placeholder image and text are shown and availableLabel is
            // left unchanged; a non-null selection that is not an AccountEntity leaves every label
            // as it was.
            if (selectedAccount == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
                label.Text = ApplyResources.apply_ncb_placeholder_from_account;
                smallLabel.Text = "";
            }
            else if (selectedAccount is AccountEntity)
            {
                AccountEntity account = selectedAccount as AccountEntity;
                imageView.Source = AccountUtils.GetCircleAccountImage(account);
                label.Text = AccountUtils.GetDisplayAccountNickName(account);
                smallLabel.Text = AccountUtils.GetTypeMaskAccount(account.AccNo);

                // In an en-US culture, a LedgerBal of 1234.5 with an empty CurrencyCode turns
                // {amount} into "1,234.50" and {currency} into transfer_thb.
                if (account.IsError() || !account.LedgerBal.HasValue)
                {
                    availableLabel.Text = TransferResources.transfer_label_not_available;
                }
                else
                {
                    availableLabel.Text = TransferResources.transfer_label_available_pattern
                        .Replace("{amount}", string.Format("{0:N2}", account.LedgerBal))
                        .Replace("{currency}", string.IsNullOrEmpty(account.CurrencyCode) ? TransferResources.transfer_thb : account.CurrencyCode);
                }
            }
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            // The bureau names are read from the selection as an NCBEntity, while the image is the
            // same resource whatever is selected.
            NCBEntity ncb = selectedAccount as NCBEntity;
            imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_ncb.png");
            if (PrinoMex.Current.Language == "th")
            {
                label.Text = ncb.NCBThai;
            }
            else
            {
                label.Text = ncb.NCBEnglish;
            }
            // A bureau has no secondary line here, so the small label is cleared.
            smallLabel.Text = "";
        }
    }
}
