/*
 * Drives the transfer page's Next button as a state machine over `_currentState`, with the page's
 * `_callback` deciding whether an amount is accepted and what happens on confirmation. In the
 * EnterAmount state an accepted amount is reformatted and the state moves to Preview. The preview
 * panels are then revealed either by sliding animations or by setting their final positions
 * directly. In the Preview state the callback receives the accounts, amount, schedule and note. In
 * the NewWealthEnterAmount state the amount and schedule dates are checked, the schedule is
 * published through MessagingCenter and the modal is closed before the callback is told.
 */
using System;

using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.RangeSlider.Forms;

using BrasaRex;
using BrasaRex.DTO;
using BrasaRex.Interfaces;
using BrasaRex.Popups.Alert;
using BrasaRex.Popups.Calendars;
using BrasaRex.Popups.Transfers;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Images;
using BrasaRex.Localization;
using BrasaRex.Schedules.TransferSchedules;

using BrasaRex.Views.Custom;
using BrasaRex.Views.TransactionLimit;

namespace BrasaRex.Views.Transfer
{
    public partial class TransferPage : ContentPage
    {
        private async void OnNextButtonClicked(object sender, EventArgs e)
        {
            switch (_currentState)
            {
                // Entering the amount: cross-border QR keeps the raw text, then the callback may
                // veto the amount before anything on screen changes.
                case TransferPageState.EnterAmount:
                    if (IsQRXCrossBorder)
                    {
                        // The unformatted local amount is kept in SavedLocalAmount before it is
                        // rewritten with group separators.
                        SavedLocalAmount = LocalAmount;
                        // Formats to a fixed number of decimals. With 2 digits and "1234.5" this
                        // gives "1,234.50" in a culture that groups with commas.
                        LocalAmount = string.Format("{0:N" + MaximumQRXFractionDigits.ToString() + "}", Convert.ToDecimal(LocalAmount));
                        OnPropertyChanged("LocalAmount");
                        tranEntity.LocalAmount = Convert.ToDecimal(LocalAmount);
                        // For cross-border the value travels through tranEntity.LocalAmount, and
                        // the callback is handed "0" as Amount.
                        Amount = "0";
                    }
                    if (await _callback.OnAmountSubmitted(this, Amount))
                    {
                        // The raw amount is saved before formatting replaces the bound text.
                        SavedAmount = Amount;
                        try
                        {
                            // If the text cannot be parsed, the empty catch leaves Amount as typed
                            // and the flow still moves on to Preview.
                            this.Amount = string.Format("{0:N" + MaximumFractionDigits.ToString() + "}", Convert.ToDecimal(Amount));
                            OnPropertyChanged("Amount");
                        }
                        catch (Exception)
                        {

                        }


                        // The state is set first so UpdateBackNavigationBar reflects the preview
                        // step.
                        _currentState = TransferPageState.Preview;

                        UpdateBackNavigationBar();
                        if (isNewConfirm)
                        {                      
                            // Starts the panel one screen width to the right so TranslateTo can
                            // slide it in to 0.
                            PreviewPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
                            PreviewPanel.IsVisible = true;
                            if (IsQRXCrossBorder)
                            {
                                STCrossBorder.TranslationX = DeviceInfo.Current.ScreenWidth;
                                STCrossBorder.IsVisible = true;
                                
                            }
                            //show panels. plus animations
                            var anim = DependencyService.Get<Services.IAnimationService>();
                            // TranslateTo is not awaited, so the code below runs while the 250 ms
                            // slides play. The else branch sets the same end positions without
                            // motion.
                            if (anim.IsAnimationEnabled())
                            {
                                PreviewPanel.TranslateTo(0, 0, 250);
                                NumPad.TranslateTo(-100, 0, 250);
                                AmountSelectionView.TranslateTo(-100, 0, 250);
                                AmountSelectionLabel.TranslateTo(-100, 0, 250);
                                SubMenuBillAlert.TranslateTo(0, 0, 250);
                                if (IsQRXCrossBorder)
                                {
                                    STCrossBorder.TranslateTo(0, 0, 250);
                                    AmountPanel.TranslateTo(-400, 0, 250);                              
                                }
                            }
                            else
                            {
                                // These end values match the animated targets, so both paths leave
                                // the same layout.
                                PreviewPanel.TranslationX = 0;
                                PreviewPanel.TranslationY = 0;
                                NumPad.TranslationX = -100;
                                NumPad.TranslationY = 0;
                                AmountSelectionView.TranslationX = -100;
                                AmountSelectionView.TranslationY = 0;
                                AmountSelectionLabel.TranslationX = -100;
                                AmountSelectionLabel.TranslationY = 0;
                                NewAmountEntryPanel.TranslationX = 0;
                                NewAmountEntryPanel.TranslationY = 0;
                                SubMenuBillAlert.TranslationX = 0;
                                SubMenuBillAlert.TranslationY = 0;
                                if (IsQRXCrossBorder)
                                {
                                    STCrossBorder.TranslationX = 0;
                                    STCrossBorder.TranslationY = 0;
                                    AmountPanel.TranslationX = -400;
                                    AmountPanel.TranslationY = 0;
                                }
                            }
                            // The confirm panel replaces the schedule and note rows, which are all
                            // hidden here.
                            ConfirmPanel.IsVisible = true;
                            LinePreview.IsVisible = false;
                            ScheduleIconLabel.IsVisible = false;
                            ScheduleIconImageWrapper.IsVisible = false;
                            ScheduleDetailLabel.IsVisible = false;
                            ScheduleValueLabel.IsVisible = false;
                            NoteIconLabel.IsVisible = false;
                            NoteIconImageWrapper.IsVisible = false;
                            NoteDetailLabel.IsVisible = false;
                            // Clearing first stops repeated passes through Preview from stacking
                            // duplicate rows.
                            ConfirmLayout.Children.Clear();
                            if (!string.IsNullOrEmpty(tranEntity.Ref1))
                            {
                                ConfirmLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), TransferResources.scantopay_ref1, tranEntity.Ref1, null, 15, 0));

                            }
                            if (!string.IsNullOrEmpty(tranEntity.Ref2))
                            {
                                // An e-donation whose Ref2 is "0" gets no Ref2 row.
                                if (tranEntity.EDonation is true && tranEntity.Ref2 == "0")
                                {

                                }
                                else
                                {
                                    ConfirmLayout.Children.Add(new SYRORELConfirmView(null, TransferResources.scantopay_ref2, tranEntity.Ref2, null, 5, 0));
                                }
                            }
                            // The fee row always shows two decimals in THB, e.g. a fee of 10 reads
                            // "+10.00 THB".
                            ConfirmLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.scantopay_Fee, $"+{string.Format("{0:N2}", tranEntity.TransferFee)} THB", null, 10, 0));
                            UpdateFromAccountDisplay();
                            UpdateToAccountDisplay();
                            UpdateBackNavigationBar();
                            UpdateDisplay();
                            UpdateNextButton();
                            // Removes the waiting sign on this branch only.
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            
                            if (IsMutualFund)
                            {
                                // Mutual fund pages refresh their own display before the panels
                                // move.
                                RSPUpdateDisplay();
                            }
                            //show panels. plus animations
                            PreviewPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
                            PreviewPanel.IsVisible = true;
                            var anim = DependencyService.Get<Services.IAnimationService>();
                            if (anim.IsAnimationEnabled())
                            {
                                PreviewPanel.TranslateTo(0, 0, 250);
                                // Vertically centres AmountPanel inside AmountPreviewPanel, raised
                                // by 10. With heights 200 and 100 the offset is (200-100)/2-10 =
                                // 40.
                                AmountPanel.TranslateTo(0, (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10, 250);
                                NumPad.TranslateTo(-100, 0, 250);
                                AmountSelectionView.TranslateTo(-100, 0, 250);
                                AmountSelectionLabel.TranslateTo(-100, 0, 250);
                            }
                            else
                            {
                                PreviewPanel.TranslationX = 0;
                                PreviewPanel.TranslationY = 0;
                                AmountPanel.TranslationX = 0;
                                AmountPanel.TranslationY = (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10;

                                NumPad.TranslationX = -100;
                                NumPad.TranslationY = 0;
                                AmountSelectionView.TranslationX = -100;
                                AmountSelectionView.TranslationY = 0;
                                AmountSelectionLabel.TranslationX = -100;
                                AmountSelectionLabel.TranslationY = 0;
                            }
                        }
                    }
                    break;

                case TransferPageState.Preview:
                    // Confirming the preview passes the whole selection to the callback. The
                    // null-conditional skips it when no callback is set.
                    _callback?.OnPreviewConfirmed(this, FromAccount, ToAccount, Amount, Schedule.RecurringType, Schedule.StartDate, Schedule.EndDate, Note);
                    break;
                case TransferPageState.NewWealthEnterAmount:
                    // This state reads the amount from entAmount rather than the numeric pad.
                    Amount = entAmount.Text;
                    if (await _callback.OnAmountSubmitted(this, Amount))
                    {
                        SavedAmount = Amount;
                        try
                        {
                            this.Amount = string.Format("{0:N" + MaximumFractionDigits.ToString() + "}", Convert.ToDecimal(Amount));
                            OnPropertyChanged("Amount");
                        }
                        catch (Exception)
                        {

                        }
                        // An immediate transfer, or a hidden recurrence control, skips the date
                        // checks and goes on to the branching below.
                        if (Schedule.RecurringType == RecurringType.Now || !SetRecurring.IsVisible)
                        {
                           
                        }
                        else if ((Schedule.RecurringType == RecurringType.OneTimeSchedule || Schedule.RecurringType == RecurringType.Daily || Schedule.RecurringType == RecurringType.Weekly || Schedule.RecurringType == RecurringType.Monthly)
                            && Schedule.StartDate <= DateTime.Now)
                        {
                            // Scheduled types need a start date later than now; otherwise a
                            // message is shown and nothing is sent.
                            await DisplayAlert(null, TransferResources.schedule_start_date_invalid, StringResources.button_ok);
                            return;
                        }
                        else if ((Schedule.RecurringType == RecurringType.Daily || Schedule.RecurringType == RecurringType.Weekly || Schedule.RecurringType == RecurringType.Monthly) && (Schedule.EndDate <= DateTime.Now || Schedule.EndDate < Schedule.StartDate))
                        {
                            // Repeating types also need an end date later than now and not before
                            // the start date.
                            await DisplayAlert(null, TransferResources.schedule_end_date_invalid, StringResources.button_ok);
                            return;
                        }
                        if (_isSubRecurring)
                        {
                            // In sub-recurring mode the schedule must pass ValidateSubRecuuring
                            // before it is published.
                            if (ValidateSubRecuuring(Schedule))
                            {
                                if (Schedule.RecurringType == RecurringType.OneTimeSchedule)
                                {
                                    // A one-time schedule is sent with its end date equal to its
                                    // start date.
                                    Schedule.EndDate = Schedule.StartDate;
                                }
                                // Listeners subscribed to "Schedule" on this page type receive the
                                // Schedule object, then the modal page is closed.
                                MessagingCenter.Send(this, "Schedule", Schedule);
                                await Navigation.PopModalAsync();
                                
                            }
                            else
                            {
                                await DisplayAlert(null, TransferResources.schedule_subrecurring_invalid, StringResources.button_ok);
                                return;
                            }
                        }
                        else if (isScheduleEdit)
                        {
                            if (Schedule.RecurringType == RecurringType.Now)
                            {
                                // Editing an existing schedule cannot switch it to an immediate
                                // transfer.
                                await this.DisplayAlert(null, "Recurring is invalid", StringResources.button_ok);
                                return;
                            }
                            else
                            {
                                MessagingCenter.Send(this, "Schedule", Schedule);
                                await Navigation.PopModalAsync();
                            }
                        }
                        else
                        {
                            MessagingCenter.Send(this, "Schedule", Schedule);
                            await Navigation.PopModalAsync();
                        }
                        // This case runs only in NewWealthEnterAmount, so the state stays
                        // NewWealthEnterAmount unless it was changed during the awaits above.
                        _currentState = _currentState == TransferPageState.NewWealthEnterAmount ? TransferPageState.NewWealthEnterAmount : TransferPageState.EnterAmount;
                        UpdateBackNavigationBar();
                        // The callback is still notified after the modal has been popped.
                        _callback?.OnPreviewConfirmed(this, FromAccount, ToAccount, Amount, Schedule.RecurringType, Schedule.StartDate, Schedule.EndDate, Note);
                    }
                    break;
            }
        }
    }
}
