/*
 * Handles the transfer page's taps. The Next button moves the page state forward: from amount
 * entry to preview, from preview to confirmation, or from wealth amount entry straight to
 * confirmation. Tapping the account or amount displays rewinds the page through BackToState.
 * Entered amounts go to _callback, which can stop the step by returning false. Accepted amounts
 * are kept raw in SavedAmount and reformatted for display. Panels then slide into place, or are
 * placed directly when animations are off.
 */
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Resources;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    public partial class TransferPage : ContentPage
    {
        /// <summary>
        /// Branches on _currentState. EnterAmount and NewWealthEnterAmount submit the amount first.
        /// Preview only forwards the chosen accounts, amount, schedule and note to
        /// OnPreviewConfirmed.
        /// </summary>
        public async void NextButton_Clicked(object sender, EventArgs e)
        {
            if (_currentState == TransferPageState.EnterAmount)
            {
                if (IsQRXCrossBorder)
                {
                    // For cross-border QR, the raw text is kept before it is reformatted with
                    // MaximumQRXFractionDigits. For example, "1234.5" with 2 digits becomes
                    // "1,234.50" under a culture using comma grouping. tranEntity.LocalAmount is
                    // then parsed back from that formatted text.
                    SavedLocalAmount = LocalAmount;
                    LocalAmount = System.String.Format("{0:N" + MaximumQRXFractionDigits.ToString() + "}", System.Convert.ToDecimal(LocalAmount));
                    this.OnPropertyChanged("LocalAmount");
                    tranEntity.LocalAmount = Convert.ToDecimal(LocalAmount);


                    // In the cross-border case, Amount is set to "0" before it is submitted below.
                    this.Amount = "0";
                }
                // A false result leaves the state at EnterAmount. Any cross-border changes made
                // above are kept.
                if (!await _callback?.OnAmountSubmitted(this, this.Amount)) { return; }
                // SavedAmount holds the submitted text before display formatting adds grouping
                // separators and fixed decimals.
                SavedAmount = this.Amount;

                // If Amount does not parse as a decimal, the exception is swallowed and Amount
                // keeps its submitted text. The state still advances.
                try
                {
                    this.Amount = System.String.Format("{0:N" + MaximumFractionDigits.ToString() + "}", System.Convert.ToDecimal(this.Amount));
                    this.OnPropertyChanged("Amount");
                }
                catch (Exception)
                {
                }

                // The state changes before UpdateBackNavigationBar so that the bar reflects the
                // preview step.
                _currentState = TransferPageState.Preview;
                UpdateBackNavigationBar();

                // The newer confirm layout builds its own rows and returns early, so the layout
                // code after this block runs only when isNewConfirm is false.
                if (isNewConfirm)
                {
                    // Placing the panel one screen width to the right starts it off-screen so it
                    // can slide in.
                    PreviewPanel.TranslationX = SAL.DeviceInfo.Current.ScreenWidth;

                    PreviewPanel.IsVisible = true;
                    if (IsQRXCrossBorder)
                    {
                        STCrossBorder.TranslationX = SAL.DeviceInfo.Current.ScreenWidth;
                        STCrossBorder.IsVisible = true;
                    }

                    // The TranslateTo calls are not awaited, so the animations run together while
                    // the method goes on. The else branch sets the same end positions at once. It
                    // also resets NewAmountEntryPanel, which the animated branch leaves untouched.
                    if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                    {
                        PreviewPanel.TranslateTo(0, 0);
                        NumPad.TranslateTo(-100, 0);
                        AmountSelectionView.TranslateTo(-100, 0);
                        AmountSelectionLabel.TranslateTo(-100, 0);
                        SubMenuBillAlert.TranslateTo(0, 0);


                        if (IsQRXCrossBorder)
                        {
                            STCrossBorder.TranslateTo(0, 0);

                            AmountPanel.TranslateTo(-400, 0);
                        }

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


                    // The confirm panel is shown while the schedule and note rows are hidden.
                    ConfirmPanel.IsVisible = true;
                    LinePreview.IsVisible = false;
                    ScheduleIconLabel.IsVisible = false;
                    ScheduleIconImageWrapper.IsVisible = false;
                    ScheduleDetailLabel.IsVisible = false;
                    ScheduleValueLabel.IsVisible = false;

                    NoteIconLabel.IsVisible = false;
                    NoteIconImageWrapper.IsVisible = false;
                    NoteDetailLabel.IsVisible = false;

                    // ConfirmLayout is rebuilt on every pass, so returning to amount entry and
                    // tapping Next again does not duplicate rows.
                    ConfirmLayout.Children.Clear();

                    if (!string.IsNullOrEmpty(this.tranEntity.Ref1))
                    {
                        ConfirmLayout.Children.Add(new Custom.SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), TransferResources.scantopay_ref1, this.tranEntity.Ref1));
                    }

                    if (!string.IsNullOrEmpty(this.tranEntity.Ref2))
                    {
                        // Ref2 is hidden only for an e-donation whose Ref2 is exactly "0".
                        // Comparing with != true also treats a non-true EDonation as a normal
                        // transfer.
                        if (this.tranEntity.EDonation != true || this.tranEntity.Ref2 != "0")
                        {
                            ConfirmLayout.Children.Add(new Custom.SYRORELConfirmView(null, TransferResources.scantopay_ref2, this.tranEntity.Ref2, marginTop: 5));
                        }
                    }

                    // The fee row is added in every case, with two decimals. For example, a
                    // TransferFee of 15 shows "+15.00 THB".
                    ConfirmLayout.Children.Add(new Custom.SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.scantopay_Fee, $"+{String.Format("{0:N2}", this.tranEntity.TransferFee)} THB", marginTop: 10));

                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateBackNavigationBar();
                    UpdateDisplay();
                    UpdateNextButton();
                    // Removes the full-screen waiting sign from this page once the confirm view is
                    // ready.
                    Custom.FullWaitingSign.RemoveWaitingSign(this);
                    return;
                }

                // Mutual fund transfers refresh their display before the older preview layout is
                // applied.
                if (IsMutualFund)
                {
                    this.RSPUpdateDisplay();
                }

                PreviewPanel.TranslationX = SAL.DeviceInfo.Current.ScreenWidth;
                PreviewPanel.IsVisible = true;

                if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                {
                    PreviewPanel.TranslateTo(0, 0);
                    // The amount panel moves down to sit centred in the preview area, less 10. For
                    // example, a preview panel 300 high and an amount panel 100 high give (300 -
                    // 100) / 2 - 10 = 90.
                    AmountPanel.TranslateTo(0, (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10);
                    NumPad.TranslateTo(-100, 0);
                    AmountSelectionView.TranslateTo(-100, 0);
                    AmountSelectionLabel.TranslateTo(-100, 0);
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
            else if (_currentState == TransferPageState.Preview)
            {
                // No state change happens here. The callback decides what follows confirmation.
                _callback?.OnPreviewConfirmed(this, this.FromAccount, this.ToAccount, this.Amount, this.Schedule.RecurringType, this.Schedule.StartDate, this.Schedule.EndDate, this.Note);
            }
            else if (_currentState == TransferPageState.NewWealthEnterAmount)
            {
                // In the wealth path, the amount is read from the entAmount text entry.
                this.Amount = entAmount.Text;
                if (!await _callback?.OnAmountSubmitted(this, this.Amount)) { return; }
                SavedAmount = this.Amount;
                try
                {
                    this.Amount = System.String.Format("{0:N" + MaximumFractionDigits.ToString() + "}", System.Convert.ToDecimal(this.Amount));
                    this.OnPropertyChanged("Amount");
                }
                catch (Exception)
                {
                }
                // Schedule checks run only when a recurring type other than Now is chosen and the
                // SetRecurring control is visible.
                if (Schedule.RecurringType != DTO.RecurringType.Now && SetRecurring.IsVisible)
                {
                    if (Schedule.RecurringType == DTO.RecurringType.OneTimeSchedule || Schedule.RecurringType == DTO.RecurringType.OneTimeSchedule || Schedule.RecurringType == DTO.RecurringType.Daily || Schedule.RecurringType == DTO.RecurringType.Weekly || Schedule.RecurringType == DTO.RecurringType.Monthly)
                    {
                        // The start date must be strictly later than the current time. A start
                        // date equal to now is rejected.
                        if (Schedule.StartDate <= DateTime.Now)
                        {
                            await DisplayAlert(null, TransferResources.schedule_start_date_invalid, StringResources.button_ok);
                            return;
                        }
                    }

                    if (Schedule.RecurringType == DTO.RecurringType.Daily || Schedule.RecurringType == DTO.RecurringType.Weekly || Schedule.RecurringType == DTO.RecurringType.Monthly)
                    {
                        // The end date must be in the future and not before the start. An end date
                        // equal to the start date passes.
                        if (Schedule.EndDate <= DateTime.Now || Schedule.EndDate < Schedule.StartDate)
                        {
                            await DisplayAlert(null, TransferResources.schedule_end_date_invalid, StringResources.button_ok);
                            return;
                        }
                    }

                    // For sub-recurring schedules, ValidateSubRecuuring must pass. One-time
                    // schedules then get EndDate set to StartDate before the schedule is published
                    // on the "Schedule" message.
                    if (_isSubRecurring)
                    {
                        if (ValidateSubRecuuring(Schedule))
                        {
                            if (this.Schedule.RecurringType == RecurringType.OneTimeSchedule)
                            {
                                this.Schedule.EndDate = this.Schedule.StartDate;
                            }

                            MessagingCenter.Send<TransferPage, TransferScheduleModel>(this, "Schedule", this.Schedule);
                            // The modal is popped only if one is open. Execution then continues
                            // below to the state change and confirmation.
                            if (Navigation.ModalStack.Count > 0)
                                await Navigation.PopModalAsync();
                        }
                        else
                        {
                            await DisplayAlert(null, TransferResources.schedule_subrecurring_invalid, StringResources.button_ok);
                            return;
                        }
                    }


                    else if (isScheduleEdit == true)
                    {
                        if (Schedule.RecurringType == DTO.RecurringType.Now)
                        {
                            await DisplayAlert(null, "Recurring is invalid", StringResources.button_ok);
                            return;
                        }
                    }
                    else
                    {
                        // In the default case the schedule is published and any open modal is
                        // closed, as in the sub-recurring branch.
                        MessagingCenter.Send<TransferPage, TransferScheduleModel>(this, "Schedule", this.Schedule);
                        if (Navigation.ModalStack.Count > 0)
                            await Navigation.PopModalAsync();
                    }

                }


                if (_currentState == TransferPageState.NewWealthEnterAmount)
                {
                    // Every failed check above returns before this point. A valid wealth amount
                    // moves to WealthPreview and is confirmed at once, with no second Next tap.
                    _currentState = TransferPageState.WealthPreview;
                }
                else
                {
                    _currentState = TransferPageState.Preview;
                }

                UpdateBackNavigationBar();

                _callback?.OnPreviewConfirmed(this, this.FromAccount, this.ToAccount, this.Amount, this.Schedule.RecurringType, this.Schedule.StartDate, this.Schedule.EndDate, this.Note);

            }
        }

        /// <summary>
        /// Rewinds to from-account selection unless the from account is fixed.
        /// </summary>
        public void FromAccountImage_Tapped(object sender, EventArgs e)
        {
            if (!FixedFromAccount)
            {
                BackToState(TransferPageState.SelectFromAccount);
            }
        }

        public void ToAccountImage_Tapped(object sender, EventArgs e)
        {
            // The to account cannot be reselected while the page is still choosing the from
            // account.
            if (!FixedToAccount && _currentState != TransferPageState.SelectFromAccount)
            {
                BackToState(TransferPageState.SelectToAccount);
            }
        }

        /// <summary>
        /// Both amount labels rewind to amount entry unless FixedAmount is set.
        /// </summary>
        public void AmountLabel_Clicked(object sender, EventArgs e)
        {
            if (!FixedAmount)
            {
                BackToState(TransferPageState.EnterAmount);
            }
        }

        public void LocaAmountLabel_Clicked(object sender, EventArgs e)
        {
            if (!FixedAmount)
            {
                BackToState(TransferPageState.EnterAmount);
            }
        }
    }
}
