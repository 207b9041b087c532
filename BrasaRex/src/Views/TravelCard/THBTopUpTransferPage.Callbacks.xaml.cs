/*
 * Moves the THB top-up page from amount entry to preview and confirmation, and passes from-account
 * picks back to the page. A nested selection callback adjusts the chosen account and forwards it
 * to the page on the main thread. OnNextEvent branches on the page state. In EnterAmount it asks
 * _callback to validate the amount, then formats it, switches to Preview and slides the preview
 * panel in. In Preview it passes the note to _callback to start the purchase.
 */
using System;
using System.Linq;
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    public partial class THBTopUpTransferPage : ContentPage
    {
        // ──────────────────────────────────────────────────────────────
        // Page state
        // ──────────────────────────────────────────────────────────────
        public enum TransferPageState
        {
            SelectFromAccount = 0,
            SelectToAccount = 1,
            EnterAmount = 2,
            Preview = 3
        }

        // ──────────────────────────────────────────────────────────────
        // Inner class: from-account callback
        // ──────────────────────────────────────────────────────────────
        private class FromAccountSelectionViewCallback : IAccountSelectionViewCallback
        {
            private THBTopUpTransferPage transferPage;

            public FromAccountSelectionViewCallback(THBTopUpTransferPage transferPage)
            {
                this.transferPage = transferPage;
            }

            /// <summary>
            /// Every account offered by the selection view may be chosen; nothing is filtered here.
            /// </summary>
            public bool IsAccountSelectable(object account)
            {
                return true;
            }

            public void OnAccountSelected(object account)
            {
                if (account is AccountEntity fromAccount)
                {
                    // When Ref_CR038 holds a value, it replaces AccNo and is then cleared, so any
                    // later code that reads AccNo sees that number. This changes the passed object
                    // itself, so selecting the same object again finds the field already empty.
                    if (!ExtentionStaticClass.IsNullOrEmpty(fromAccount.Ref_CR038))
                    {
                        fromAccount.AccNo = fromAccount.Ref_CR038;
                        fromAccount.Ref_CR038 = null;
                    }
                }

                // Selections that are not an AccountEntity are forwarded unchanged. The handler is
                // queued on the main thread, so this method returns before the page has handled
                // the selection.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await transferPage.OnFromAccountSelected(account);
                });
            }

            public Page GetPage()
            {
                return transferPage;
            }
        }

        // ──────────────────────────────────────────────────────────────
        // OnNextEvent
        // ──────────────────────────────────────────────────────────────
        private async void OnNextEvent(object sender, EventArgs args)
        {
            // Only EnterAmount and Preview respond to Next; in the account-selection states the
            // tap does nothing.
            if (_currentState == TransferPageState.EnterAmount)
            {
                // A false result leaves the page in amount entry with nothing reformatted; the
                // callback may show its own alert.
                var success = await _callback?.OnAmountSubmitted(this, Amount);
                if (success)
                {
                    // The raw text is saved before formatting, so SavedAmount keeps the typed
                    // digits, such as "1234.5", while Amount becomes display text.
                    SavedAmount = Amount;

                    try
                    {
                        // Formats with MaximumFractionDigits decimals and group separators. With 2
                        // decimals, "1234.5" becomes "1,234.50" in a culture that groups with
                        // commas. If Convert.ToDecimal rejects the text, the exception is
                        // swallowed and Amount stays as typed.
                        Amount = string.Format($"{{0:N{MaximumFractionDigits}}}", Convert.ToDecimal(Amount));
                        OnPropertyChanged("Amount");
                    }
                    catch (Exception) { }

                    // The state is set before the layout work, so another Next tap takes the
                    // Preview branch even while the panels are still animating.
                    _currentState = TransferPageState.Preview;
                    UpdateBackNavigationBar();
                    if (isNewConfirm)
                    {
                        // Preview Layout
                        PreviewPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
                        PreviewPanel.IsVisible = true;
                        YellowPointer.IsVisible = false;

                        if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                        {
                            PreviewPanel.TranslateTo(0, 0, 250);
                            NumPad.TranslateTo(-100, 0, 250);
                            AmountSelectionView.TranslateTo(-100, 0, 250);
                            AmountSelectionLabel.TranslateTo(-100, 0, 250);
                        }
                        else
                        {
                            PreviewPanel.TranslationX = 0;
                            PreviewPanel.TranslationY = 0;
                            NumPad.TranslationX = -100;
                            NumPad.TranslationY = 0;
                            AmountSelectionView.TranslationX = -100;
                            AmountSelectionView.TranslationY = 0;
                            AmountSelectionLabel.TranslationX = -100;
                            AmountSelectionLabel.TranslationY = 0;
                        }

                        ConfirmPanel.IsVisible = true;
                        LinePreview.IsVisible = false;

                        // Hidden NoteLayout
                        NoteIconLabel.IsVisible = false;
                        NoteIconImageWrapper.IsVisible = false;
                        NoteDetailLabel.IsVisible = false;


                        // The rows are rebuilt from scratch each time, so entering Preview again
                        // does not duplicate them.
                        ConfirmLayout.Children.Clear();
                        if (!string.IsNullOrEmpty(tranEntity.Ref1))
                        {
                            ConfirmLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), TransferResources.scantopay_ref1, tranEntity.Ref1, null, 15));
                        }

                        if (!string.IsNullOrEmpty(tranEntity.Ref2))
                        {
                            // A Ref2 of "0" is hidden for e-donations only; any other non-empty
                            // Ref2 is shown.
                            if ( !(tranEntity.EDonation == true && tranEntity.Ref2 == "0") )
                            {
                                ConfirmLayout.Children.Add(new SYRORELConfirmView(null, TransferResources.scantopay_ref2, tranEntity.Ref2, null, 5));
                            }
                            
                        }
                        // The fee row is always added, with a plus sign and two decimals: a
                        // TransferFee of 15 shows as "+15.00 THB".
                        ConfirmLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.scantopay_Fee, $"+{string.Format("{0:N2}",tranEntity.TransferFee)} THB", null, 10));

                        UpdateFromAccountDisplay();
                        UpdateToAccountDisplay();
                        UpdateBackNavigationBar();
                        UpdateNextButton();

                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    else
                    {
                        // Preview Layout
                        PreviewPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
                        PreviewPanel.IsVisible = true;
                        YellowPointer.IsVisible = false;

                        if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                        {
                            PreviewPanel.TranslateTo(0, 0, 250);
                            // Centres the amount panel vertically in the preview area and raises
                            // it 10 more. With heights of 200 and 60, the target Y is 100 - 30 -
                            // 10 = 60. The heights are read at the moment of the tap.
                            AmountPanel.TranslateTo(0, ((AbsoluteLayout)AmountPreviewPanel).Height / 2 - ((AbsoluteLayout)AmountPanel).Height / 2 - 10, 250);
                            NumPad.TranslateTo(-100, 0, 250);
                            AmountSelectionView.TranslateTo(-100, 0, 250);
                            AmountSelectionLabel.TranslateTo(-100, 0, 250);
                        }
                        else
                        {
                            PreviewPanel.TranslationX = 0;
                            PreviewPanel.TranslationY = 0;
                            AmountPanel.TranslationX = 0;
                            AmountPanel.TranslationY = ((AbsoluteLayout)AmountPreviewPanel).Height / 2 - ((AbsoluteLayout)AmountPanel).Height / 2 - 10;
                            NumPad.TranslationX = -100;
                            NumPad.TranslationY = 0;
                            AmountSelectionView.TranslationX = -100;
                            AmountSelectionView.TranslationY = 0;
                            AmountSelectionLabel.TranslationX = -100;
                            AmountSelectionLabel.TranslationY = 0;
                        }
                    }
                }
            }
            else if (_currentState == TransferPageState.Preview)
            {
                // The note typed on the page is passed along with the confirmation.
                _callback?.OnPreviewConfirmed(this, Note);
            }
        }
    }
}
