/*
 * Moves the transfer page forward once a destination account or biller has been picked. A gate
 * check through PrinoMex.Current.isCircuitBreaker runs first, choosing its code and context from
 * the type of _callback and of the picked item. If the check passes, the callback confirms the
 * selection. The page then either jumps straight to Preview, when the amount is fixed and the
 * callback accepts it, or opens amount entry. Each path lays out panels, the number pad and the
 * back bar, either with 250 ms animations or by setting the final positions directly.
 */
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    public partial class TransferPage : ContentPage
    {
        public async Task PrepareTransferPage(object account)
        {
            // ToAccount is stored before any check runs, so it keeps the picked item even when the
            // gate check blocks the transfer.
            ToAccount = account;
            // Stays true when no callback type below matches, so unmatched flows go ahead without
            // a gate check.
            bool next = true;
            
            if(_callback is NewTransferPageCallback callback)
            {
                if(account is AccountEntity acc)
                {
                    // If both flags are set, the PromptPay check runs second and its result
                    // replaces this one.
                    if (callback.IsOtherAccount)
                    {
                        next = PrinoMex.Current.isCircuitBreaker(acc.BankCode, this, true, "MENU");
                    }
                    if (callback.IsPromptPay)
                    {
                        next = PrinoMex.Current.isCircuitBreaker("3", this, true, "MENU");
                    }
                }

                // Returns early only for the other-account and PromptPay cases of this callback.
                // Any other NewTransferPageCallback carries on to the checks below.
                if (!next && callback.IsOtherAccount||!next && callback.IsPromptPay)
                    return;
            }

            // Each later matching check replaces next, so the last matching block decides whether
            // the page advances.
            if (_callback is OtherAccountTransferPageCallback)
            {
                if(account is AccountEntity acc1)
                {
                    next = PrinoMex.Current.isCircuitBreaker(acc1.BankCode, this, true, "ORFT");
                }
            }
            if (_callback is TransferPromptPay)
            {
                next = PrinoMex.Current.isCircuitBreaker("3", this, true, "MENU");
            }
            if(_callback is OwnAccountTransferPageCallback)
            {
                next = PrinoMex.Current.isCircuitBreaker("1", this, true, "MENU");
            }
            if (_callback is BillPaymentTransferPageCallback)
            {
                // A favourite biller and a biller entity supply their gate code from different
                // fields. An item of neither type leaves next unchanged.
                if (account is CustFavBillerEntity acc2)
                {
                    next = PrinoMex.Current.isCircuitBreaker(acc2.BRABEDEXBillerId.ToString(), this, true, "BILLPAY");
                }
                if (account is BillerEntity acc3)
                {
                    next = PrinoMex.Current.isCircuitBreaker(ExtentionStaticClass.GetValueOrDefault(acc3.BillerID, acc3.BillerCode), this, true, "BILLPAY");
                }
            }

            if (next)
            {

                // The callback can still refuse the selection, in which case the page stays where
                // it is.
                if (await _callback?.OnToAccountSelected(this, account))
                {
                    // With a fixed amount, the amount-entry step is skipped and the amount is
                    // submitted right away.
                    if (FixedAmount)
                    {
                        if (await _callback?.OnAmountSubmitted(this, Amount))
                        {
                            // Keeps the unformatted amount before the display string is rebuilt
                            // with group separators.
                            SavedAmount = Amount;
                            try
                            {
                                // With MaximumFractionDigits 2 and Amount "1500", the format
                                // string becomes "{0:N2}" and gives "1,500.00" under a culture
                                // that uses those separators. If conversion fails, the exception
                                // is swallowed and Amount keeps its raw text.
                                Amount = string.Format("{0:N" + MaximumFractionDigits + "}", Convert.ToDecimal(Amount));
                                OnPropertyChanged(nameof(Amount));
                            }
                            catch (Exception) { }
                            // Switches to Preview before the display, the back navigation bar and
                            // the next button are refreshed.
                            _currentState = TransferPageState.Preview;
                            UpdateToAccountDisplay();
                            UpdateBackNavigationBar();
                            UpdateNextButton();
                            // The decimal-point key is shown only when fractions are allowed. A
                            // value of 0 limits entry to whole amounts.
                            NumPad.HasDotButton = MaximumFractionDigits > 0;
                            Pointer.IsVisible = false;
                            AmountEntryPanel.TranslationY = 0;
                            NumPad.TranslationX = 0;
                            AmountSelectionView.TranslationX = 0;
                            AmountSelectionLabel.TranslationX = 0;
                            PreviewPanel.TranslationX = 0;
                            PreviewPanel.IsVisible = true;
                            if (FromAccountSelectionView != null)
                                FromAccountSelectionView.IsVisible = false;

                            // The animated and instant branches end in the same layout. The
                            // animated branch only reaches it over 250 ms.
                            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                            {
                                BackgroundView.TranslateTo(0, -55, 250);
                                AccountSelectionPanel.TranslateTo(0, -55, 250);
                                PageTitleLabel.FadeTo(0, 250);
                                AmountPanel.TranslationY = 0;
                                // Centres AmountPanel within AmountPreviewPanel, less 10. For
                                // example, heights of 200 and 100 give (200 - 100) / 2 - 10 = 40.
                                AmountPanel.TranslateTo(0, (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10, 250);
                                if (ToAccountSelectionView != null)
                                {
                                    // Fades opacity from 1 to 0 in 16 ms steps over 250 ms. The
                                    // view is hidden only in the finished callback, so it stays
                                    // visible while it fades.
                                    ToAccountSelectionView.Animate("fade", (d) => ToAccountSelectionView.Opacity = d, 1, 0, 16, 250, null, (value, cancel) =>
                                    {
                                        ToAccountSelectionView.IsVisible = false;
                                    });
                                }
                            }
                            else
                            {
                                // Sets the end positions directly so the layout matches what the
                                // animated branch would reach.
                                BackgroundView.TranslationX = 0;
                                BackgroundView.TranslationY = -55;
                                AccountSelectionPanel.TranslationX = 0;
                                AccountSelectionPanel.TranslationY = -55;
                                PageTitleLabel.Opacity = 0;
                                AmountPanel.TranslationX = 0;
                                AmountPanel.TranslationY = (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10;
                                if (ToAccountSelectionView != null)
                                {
                                    ToAccountSelectionView.Opacity = 0;
                                    ToAccountSelectionView.IsVisible = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a fixed amount, the page moves to amount entry rather than
                        // Preview.
                        _currentState = TransferPageState.EnterAmount;
                        UpdateToAccountDisplay();
                        UpdateBackNavigationBar();
                        UpdateNextButton();
                        NumPad.HasDotButton = MaximumFractionDigits > 0;
                        Pointer.IsVisible = false;
                        // The panels start 50 units up so the animated branch can slide them down
                        // to 0.
                        AmountPanel.TranslationY = -50;
                        AmountEntryPanel.TranslationY = -50;
                        NumPad.TranslationX = 0;
                        AmountSelectionView.TranslationX = 0;
                        AmountSelectionLabel.TranslationX = 0;
                        // The preview panel stays hidden until an amount has been submitted.
                        PreviewPanel.IsVisible = false;
                        if (FromAccountSelectionView != null)
                            FromAccountSelectionView.IsVisible = false;

                        if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                        {
                            AmountPanel.TranslateTo(0, 0, 250);
                            AmountEntryPanel.TranslateTo(0, 0, 250);
                            BackgroundView.TranslateTo(0, -55, 250);
                            AccountSelectionPanel.TranslateTo(0, -55, 250);
                            PageTitleLabel.FadeTo(0, 250);
                            if (ToAccountSelectionView != null)
                            {
                                ToAccountSelectionView.Animate("fade", (d) => ToAccountSelectionView.Opacity = d, 1, 0, 16, 250, null, (value, cancel) =>
                                {
                                    ToAccountSelectionView.IsVisible = false;
                                });
                            }
                        }
                        else
                        {
                            AmountPanel.TranslationX = 0;
                            AmountPanel.TranslationY = 0;
                            AmountEntryPanel.TranslationX = 0;
                            AmountEntryPanel.TranslationY = 0;
                            BackgroundView.TranslationX = 0;
                            BackgroundView.TranslationY = -55;
                            AccountSelectionPanel.TranslationX = 0;
                            AccountSelectionPanel.TranslationY = -55;
                            PageTitleLabel.Opacity = 0;
                            if (ToAccountSelectionView != null)
                            {
                                ToAccountSelectionView.Opacity = 0;
                                ToAccountSelectionView.IsVisible = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // When the gate check blocks the transfer, FixedToAccount is cleared and the page
                // does not advance.
                FixedToAccount = false;
            }
        }
    }
}
