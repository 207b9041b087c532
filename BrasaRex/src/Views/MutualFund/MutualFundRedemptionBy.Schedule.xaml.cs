/*
 * Manages the page's payment schedule picker and its redemption-amount picker. Schedule_SetUp
 * awaits the master lookup data and checks a configured downtime window. It then switches off
 * options for certain funds and accounts, and SetSchedule fills RecurringPicker in a fixed order:
 * Now, One time, Daily, Weekly, Monthly. RecurringPicker_SelectedIndexChanged maps picker
 * positions to RecurringType values, and Schedule_PropertyChanged maps them back, both adjusting
 * for missing options. UpdateRecurringDisplay then shows the matching rows and labels.
 * CheckRSPButton_Clicked validates the dates and posts the schedule through MessagingCenter, while
 * PickerRedemptionBy_SelectedIndexChanged and BindDataRSP keep the redemption type, amount entry
 * and balance text in step.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Utils;
using BrasaRex.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.RSPMutualFund;
using BrasaRex.APICalling;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundRedemptionBy : ContentPage
    {

        /// <summary>
        /// Init is awaited first because every later step reads RSPMasterModel.Current. While the
        /// current time falls in the downtime window, no picker items are added and no alert is
        /// shown.
        /// </summary>
        private async void Schedule_SetUp() {
            await RSPMasterModel.Current.Init();

            // All three options start on, and the later checks can only turn them off.
            ScheduleNowEnabled = true;
            ScheduleOnceEnabled = true;
            ScheduleRecurringEnabled = true;


            var isDowntime = false;
            bool allowCreditCard = true;
            // The config value is split on '-' and each half is parsed as hh:mm:ss. For example,
            // "22:00:00-06:00:00" at 23:30 counts as downtime. A value where either half fails to
            // parse is also treated as downtime.
            if (RSPMasterModel.Current != null && RSPMasterModel.Current.RSPDownTime != null && RSPMasterModel.Current.RSPDownTime.ConfigValue.Length > 1)
            {
                var arr = RSPMasterModel.Current.RSPDownTime.ConfigValue.Split('-');
                if (arr != null && arr.Length > 0)
                {
                    if(TimeSpan.TryParseExact(arr[0], "hh':'mm':'ss", theCultureInfo, out TimeSpan from) && TimeSpan.TryParseExact(arr[1], "hh':'mm':'ss", theCultureInfo, out TimeSpan to))
                    {
                        if (IsCurrentTimeBetween(from, to)) isDowntime = true;
                    }
                    else isDowntime = true;
                }
            }

            if (!isDowntime)
            {
                var t = _funEntity;
                if (t != null)
                {
                    // GetValueOrDefault with "" lets a null AssetCompany take part in the
                    // comparison. The value is upper-cased before comparing.
                    if (ExtentionStaticClass.GetValueOrDefault(t.AssetCompany, "").ToUpper() == "KSM")
                    {
                        if (t.tranType == TransactionType.SwitchFund || t.tranType == TransactionType.SellFund)
                        {
                            // For this company's switch and sell, one-time is normally removed.
                            // When an existing one-time schedule is being edited, recurring is
                            // removed instead, so the edit keeps its current type.
                            if (isEditRSPMutualFund && Schedule.RecurringType == RecurringType.OneTimeSchedule)
                            {
                                ScheduleRecurringEnabled = false;
                                ScheduleOnceEnabled = true;
                            }
                            else ScheduleOnceEnabled = false;
                        }
                    }


                }

                // Both week and month lists must be non-empty. SetSchedule fills the day pickers
                // from them, and UpdateRecurringDisplay looks up labels in them with First. If
                // either list is missing or empty, only the generic error alert is shown.
                if (RSPMasterModel.Current != null
                && RSPMasterModel.Current.ListOfMonth != null
                && RSPMasterModel.Current.ListOfWeek != null
                && RSPMasterModel.Current.ListOfMonth.ListOfValues != null
                && RSPMasterModel.Current.ListOfWeek.ListOfValues != null
                && RSPMasterModel.Current.ListOfMonth.ListOfValues.Count > 0
                && RSPMasterModel.Current.ListOfWeek.ListOfValues.Count > 0)
                {

                    if (isEditRSPMutualFund)
                    {
                        // An AllowCrecard value of "N", in any case, blocks schedules on credit
                        // card accounts. In that case the alert replaces the picker setup
                        // entirely.
                        if (RSPMasterModel.Current.AllowCrecard.ConfigValue.ToUpperInvariant().Equals("N") && _funEntity != null && _funEntity.accEntity != null)
                        {
                            if (_funEntity.accEntity.AccType.Equals(AccountType.CreditCard)) allowCreditCard = false;
                        }

                        if (allowCreditCard)
                        {
                            // Editing passes false for Now, so an edited schedule never offers it.
                            // The last two arguments turn off Daily and turn on the weekly and
                            // monthly day pickers.
                            SetSchedule(Schedule, false, ScheduleOnceEnabled, ScheduleRecurringEnabled, true, true);
                        }
                        else
                        {
                            await DisplayAlert("", StringResources.not_allow_rsp, StringResources.error_button_ok);
                        }
                    }
                    else
                    {
                        if (RSPMasterModel.Current.AllowCrecard.ConfigValue.ToUpperInvariant().Equals("N") && _funEntity != null && _funEntity.accEntity != null)
                        {
                            if (_funEntity.accEntity.AccType.Equals(AccountType.CreditCard)) allowCreditCard = false;
                        }

                        if (allowCreditCard)
                        {
                            SetSchedule(Schedule, ScheduleNowEnabled, ScheduleOnceEnabled, ScheduleRecurringEnabled, true, true);
                        }
                        else
                        {
                            await DisplayAlert("", StringResources.not_allow_rsp, StringResources.error_button_ok);
                        }
                    }
                }
                else
                {
                    await DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                }
            }
        }

        /// <summary>
        /// Copies the given schedule's fields into a new model, which becomes this.Schedule and is
        /// watched for changes. It then appends the enabled options to RecurringPicker in the order
        /// the index mapping relies on. Items are appended to whatever the pickers already hold.
        /// </summary>
        private void SetSchedule(TransferScheduleModel schedule, bool scheduleNowEnabled = true, bool scheduleOnceEnabled = true, bool scheduleRecurringEnabled = true, bool isNoDaily = false, bool isSubRecurring = false)
        {
            // Tomorrow is the earliest selectable date, which matches the start-date rule in
            // CheckRSPButton_Clicked.
            MinDate = DateTime.Today.AddDays(1);

            this.Schedule = new TransferScheduleModel()
            {
                RecurringType = schedule.RecurringType,
                StartDate = schedule.StartDate,
                EndDate = schedule.EndDate,
                WeeklyDate = schedule.WeeklyDate,
                MonthlyDate = schedule.MonthlyDate
            };

            // The subscription makes later RecurringType changes move the picker selection through
            // Schedule_PropertyChanged.
            Schedule.PropertyChanged += Schedule_PropertyChanged;

            /// Check if daily schedule exists
            ///
            _isNoDaily = isNoDaily;
            _isSubRecurring = isSubRecurring;
            _scheduleNowEnabled = scheduleNowEnabled;

            // Now is left out both when it is disabled and when isScheduleEdit is set.
            if (scheduleNowEnabled && !isScheduleEdit)
            {
                RecurringPicker.Items.Add(TransferResources.schedule_recurring_never);
            }

            if (scheduleOnceEnabled)
            {
                RecurringPicker.Items.Add(TransferResources.schedule_recurring_one_time);
            }
            else
            {
                // Clearing this flag makes RecurringPicker_SelectedIndexChanged match items by
                // their text. It also makes Schedule_PropertyChanged use shifted positions,
                // because the picker no longer has a One time slot.
                _RSPOneTimeEnabled = false;
            }

            if (scheduleRecurringEnabled)
            {


                // With no Daily option, Weekly and Monthly come straight after One time. Each day
                // picker is filled with ValueName in list order, so picker position i stands for
                // ListOfValues[i].
                if (isNoDaily)
                {
                    RecurringPicker.Items.Add(TransferResources.schedule_recurring_weekly);
                    RecurringPicker.Items.Add(TransferResources.schedule_recurring_monthly);

                    if (RSPMasterModel.Current != null && RSPMasterModel.Current.ListOfMonth != null && RSPMasterModel.Current.ListOfWeek != null)
                    {
                        foreach (ListOfValueEntity month in RSPMasterModel.Current.ListOfMonth.ListOfValues)
                        {
                            MonthlyDatePicker.Items.Add(month.ValueName);
                        }

                        foreach (ListOfValueEntity week in RSPMasterModel.Current.ListOfWeek.ListOfValues)
                        {
                            WeeklyDatePicker.Items.Add(week.ValueName);
                        }
                    }
                }
                else
                {
                    RecurringPicker.Items.Add(TransferResources.schedule_recurring_daily);
                    RecurringPicker.Items.Add(TransferResources.schedule_recurring_weekly);
                    RecurringPicker.Items.Add(TransferResources.schedule_recurring_monthly);
                }
            }

            // Force Update
            Schedule_PropertyChanged(Schedule, new PropertyChangedEventArgs("RecurringType"));
            // Refreshes the label and rows directly, so they match the copied schedule even if the
            // picker selection did not change.
            UpdateRecurringDisplay();
        }
        /// <summary>
        /// A new schedule defaults to Now, with start and end both set to tomorrow, which is the
        /// same as MinDate.
        /// </summary>
        private void NewSchedule()
        {
            var today = DateTime.Today.AddDays(1);

            this.Schedule = new TransferScheduleModel()
            {
                RecurringType = RecurringType.Now,
                StartDate = today,
                EndDate = today
            };
        }

        /// <summary>
        /// _schedule holds its dates as yyyyMMdd strings. A string that fails to parse leaves the
        /// current date on this.Schedule unchanged, so this.Schedule must already exist.
        /// </summary>
        private void OldSchedule()
        {
            DateTime date;
            if (DateTime.TryParseExact(_schedule.StartDate, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out date))
            {
                this.Schedule.StartDate = date;
            }

            DateTime date1;
            if (DateTime.TryParseExact(_schedule.EndDate, "yyyyMMdd", theCultureInfo, DateTimeStyles.None, out date1))
            {
                this.Schedule.EndDate = date1;
            }
        }


        /// <summary>
        /// Builds the summary label as the option text plus " &gt;". For Weekly and Monthly in
        /// sub-recurring mode it also shows the chosen day's name. A day value of 0 is first
        /// replaced by 1, the first list entry. The day value must equal some entry's Order,
        /// otherwise First throws.
        /// </summary>
        private void UpdateRecurringDisplay()
        {
            /// Display Current Label
            ///
            if (Schedule.RecurringType == RecurringType.Now)
            {
                RecurringValueLabel.Text = TransferResources.schedule_recurring_never + " >";
            }
            else if (Schedule.RecurringType == RecurringType.OneTimeSchedule)
            {
                RecurringValueLabel.Text = TransferResources.schedule_recurring_one_time + " >";
            }
            else if (Schedule.RecurringType == RecurringType.Daily)
            {
                RecurringValueLabel.Text = TransferResources.schedule_recurring_daily + " >";
            }
            else if (Schedule.RecurringType == RecurringType.Weekly)
            {
                RecurringValueLabel.Text = TransferResources.schedule_recurring_weekly + " >";

                if (_isSubRecurring)
                {
                    if (Schedule == null || Schedule.WeeklyDate == 0)
                    {
                        WeeklyPickerIndex = 0;
                        Schedule.WeeklyDate = 1;
                    }


                    var result = RSPMasterModel.Current.ListOfWeek.ListOfValues.First(r => r.Order == Schedule.WeeklyDate).ValueName.ToString();
                    WeeklyValueLabel.Text = result;
                }

            }
            else if (Schedule.RecurringType == RecurringType.Monthly)
            {
                RecurringValueLabel.Text = TransferResources.schedule_recurring_monthly + " >";

                if (_isSubRecurring)
                {
                    if (Schedule == null || Schedule.MonthlyDate == 0)
                    {
                        MonthlyPickerIndex = 0;
                        Schedule.MonthlyDate = 1;
                    }

                    var result = RSPMasterModel.Current.ListOfMonth.ListOfValues.First(r => r.Order == Schedule.MonthlyDate).ValueName.ToString();
                    MonthlyValueLabel.Text = result;
                }

            }
            else
            {
                RecurringValueLabel.Text = " >";
            }


            /// Display Monthly, Weekly Detail
            ///
            if (_isSubRecurring)
            {
                // The weekly and monthly day rows appear only in sub-recurring mode, and only for
                // their own type.
                WeeklyRow.IsVisible = Schedule.RecurringType == RecurringType.Weekly;
                MonthlyRow.IsVisible = Schedule.RecurringType == RecurringType.Monthly;
            }
            else
            {
                WeeklyRow.IsVisible = false;
                MonthlyRow.IsVisible = false;
            }

            /// Display Start Date, End Date
            /// 
            StartRow.IsVisible = !(Schedule.RecurringType == RecurringType.Now);
            // Now hides both date rows. One time hides only the end row.
            EndRow.IsVisible = !(Schedule.RecurringType == RecurringType.Now || Schedule.RecurringType == RecurringType.OneTimeSchedule);

            // The label reads as a start date only when an end row sits beside it, which is the
            // Daily, Weekly and Monthly case. One time shows a single-date label.
            StartDateLabel.Text = StartRow.IsVisible && EndRow.IsVisible
                ? TransferResources.schedule_label_start
                : TransferResources.schedule_label_date;
        }

        /// <summary>
        /// Converts the chosen picker position into a RecurringType. Without Now, the position is
        /// shifted up by one, so 0 means One time. For example, with Now off and no Daily, the
        /// items are One time, Weekly, Monthly. Picking position 1 becomes 2, and because
        /// _isNoDaily is set, that maps to Weekly.
        /// </summary>
        public void RecurringPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = (Picker)sender;

            int selectedIndex = picker.SelectedIndex;

            /// No Now?
            ///
            if (!_scheduleNowEnabled)
            {
                selectedIndex += 1;
            }
            // Position mapping only works while the One time slot exists. Positions 2 and 3 depend
            // on whether Daily was added.
            if (_RSPOneTimeEnabled)
            {
                switch (selectedIndex)
                {
                    case 0:
                        Schedule.RecurringType = RecurringType.Now;
                        break;
                    case 1:
                        Schedule.RecurringType = RecurringType.OneTimeSchedule;
                        break;
                    case 2:
                        Schedule.RecurringType = _isNoDaily ? RecurringType.Weekly : RecurringType.Daily;
                        break;
                    case 3:
                        Schedule.RecurringType = _isNoDaily ? RecurringType.Monthly : RecurringType.Weekly;
                        break;
                    case 4:
                        Schedule.RecurringType = RecurringType.Monthly;
                        break;
                    default:
                        // Nothing
                        break;
                }

            }
            else
            {
                // Without One time, positions no longer line up, so the item's text decides
                // instead. Matches are checked in the order one-time, daily, weekly, monthly. For
                // example, with items Weekly, Monthly and Now off, picking Monthly gives 1+1=2,
                // the text matches monthly, and the result is 4, which is Monthly. If no text
                // matches, the shifted index is kept.
                var r = picker.SelectedItem.ToString();
                var c = r.Contains(TransferResources.schedule_recurring_one_time);
                var d = r.Contains(TransferResources.schedule_recurring_daily);
                var w = r.Contains(TransferResources.schedule_recurring_weekly);
                var m = r.Contains(TransferResources.schedule_recurring_monthly);
                if (c) selectedIndex = 1;
                else if (d) selectedIndex = 2;
                else if (w) selectedIndex = 3;
                else if (m) selectedIndex = 4;

                switch (selectedIndex)
                {
                    case 0:
                        Schedule.RecurringType = RecurringType.Now;
                        break;
                    case 1:
                        Schedule.RecurringType = RecurringType.OneTimeSchedule;
                        break;
                    case 2:
                        Schedule.RecurringType = RecurringType.Daily;
                        break;
                    case 3:
                        Schedule.RecurringType = RecurringType.Weekly;
                        break;
                    case 4:
                        Schedule.RecurringType = RecurringType.Monthly;
                        break;
                    default:
                        // Nothing
                        break;
                }
            }
            /// Update All
            ///
            UpdateRecurringDisplay();
        }

        /// <summary>
        /// Reverse of the picker handler: it turns the new RecurringType into a picker position.
        /// Without One time, Weekly and Monthly take positions 1 and 2, which assumes Now sits at
        /// 0. The final step subtracts one when Now is absent. For example, Monthly with One time
        /// and Now both off gives 2-1=1, the second item of Weekly, Monthly. Now with Now disabled
        /// gives -1, which clears the selection.
        /// </summary>
        public void Schedule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RecurringType")
            {
                switch (Schedule.RecurringType)
                {
                    case RecurringType.Now:
                        RecurringPickerIndex = 0;
                        break;
                    case RecurringType.OneTimeSchedule:
                        RecurringPickerIndex = 1;
                        break;
                    case RecurringType.Daily:
                        RecurringPickerIndex = 2;
                        break;
                    case RecurringType.Weekly:
                        if (!_RSPOneTimeEnabled) RecurringPickerIndex = 1;
                        else RecurringPickerIndex = _isNoDaily ? 2 : 3;
                        break;
                    case RecurringType.Monthly:
                        if (!_RSPOneTimeEnabled) RecurringPickerIndex = 2;
                        else RecurringPickerIndex = _isNoDaily ? 3 : 4;
                        break;
                }

                if (!_scheduleNowEnabled)
                {
                    RecurringPickerIndex -= 1;
                }

                RecurringPicker.SelectedIndex = RecurringPickerIndex;
            }
        }


        /// <summary>
        /// While isFirstSetWeekly is false, a change only sets the flag and is otherwise ignored;
        /// changes after that are applied. The picked entry's Order is stored as WeeklyDate.
        /// WeeklyPickerIndex is derived as Order-1, which assumes Orders run 1, 2, 3… in list
        /// order. An index outside the checked range leaves the label empty.
        /// </summary>
        private void WeeklyDatePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isFirstSetWeekly)
            {
                int i = WeeklyDatePicker.SelectedIndex;
                string st = string.Empty;
                if (i > -1 && i < RSPMasterModel.Current.ListOfMonth.ListOfValues.Count)
                {

                    var temp = RSPMasterModel.Current.ListOfWeek.ListOfValues[i];
                    st = temp.ValueName;
                    Schedule.WeeklyDate = temp.Order;
                    WeeklyPickerIndex = temp.Order - 1;
                }
                WeeklyValueLabel.Text = st;

            }
            else isFirstSetWeekly = true;
        }

        /// <summary>
        /// Works like the weekly handler for the month list: the first change only sets
        /// isFirstSetMonthly, and later changes store the entry's Order and show its name.
        /// </summary>
        private void MonthlyDatePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isFirstSetMonthly)
            {
                int i = MonthlyDatePicker.SelectedIndex;
                string st = string.Empty;
                if (i > -1 && i < RSPMasterModel.Current.ListOfMonth.ListOfValues.Count)
                {
                    var temp = RSPMasterModel.Current.ListOfMonth.ListOfValues[i];
                    st = temp.ValueName;
                    Schedule.MonthlyDate = temp.Order;
                    MonthlyPickerIndex = temp.Order - 1;
                }
                MonthlyValueLabel.Text = st;
            }
            else isFirstSetMonthly = true;
        }

        /// <summary>
        /// Only raises a change notification for Schedule, so anything bound to it re-reads the
        /// dates.
        /// </summary>
        public void StartPicker_DateSelected(object sender, EventArgs e)
        {
            OnPropertyChanged("Schedule");
        }

        /// <summary>
        /// Same notification for the end date.
        /// </summary>
        public void EndPicker_DateSelected(object sender, EventArgs e)
        {
            OnPropertyChanged("Schedule");
        }

        /// <summary>
        /// Returns true when the schedule is accepted and false after showing an alert. The alerts
        /// are not awaited, so false is returned while the alert is still on screen. Every type
        /// except Now must start after the current moment. Because StartDate is a date at midnight,
        /// today fails and tomorrow passes.
        /// </summary>
        public bool CheckRSPButton_Clicked()
        {
            var ischeck = true;
            var isvalid = false;
            if (this.Schedule.RecurringType == RecurringType.OneTimeSchedule || this.Schedule.RecurringType == RecurringType.OneTimeSchedule || this.Schedule.RecurringType == RecurringType.Daily || this.Schedule.RecurringType == RecurringType.Weekly || this.Schedule.RecurringType == RecurringType.Monthly)
            {
                if (this.Schedule.StartDate <= DateTime.Now)
                {
                    DisplayAlert(null, TransferResources.schedule_start_date_invalid, StringResources.button_ok);
                    return isvalid;
                }
            }

            // Daily, Weekly and Monthly also need an end date after now and not before the start
            // date.
            if (this.Schedule.RecurringType == RecurringType.Daily || this.Schedule.RecurringType == RecurringType.Weekly || this.Schedule.RecurringType == RecurringType.Monthly)
            {
                if (this.Schedule.EndDate <= DateTime.Now || this.Schedule.EndDate < this.Schedule.StartDate)
                {
                    DisplayAlert(null, TransferResources.schedule_end_date_invalid, StringResources.button_ok);
                    return isvalid;
                }
            }

            // In sub-recurring mode, the chosen day must fall inside the date range. On success
            // the schedule is sent under the "Schedule" message key and the modal closes.
            if (_isSubRecurring)
            {
                if (ValidateSubRecuuring(this.Schedule))
                {
                    if (this.Schedule.RecurringType == RecurringType.OneTimeSchedule)
                    {
                        // A one-time schedule gets an end date equal to its start date, so whoever
                        // receives the message sees a single-day range.
                        this.Schedule.EndDate = Schedule.StartDate;
                    }
                    MessagingCenter.Send(this, "Schedule", this.Schedule);
                    // PopModalAsync is not awaited; the method returns without waiting for the
                    // modal to close.
                    Navigation.PopModalAsync();
                    return ischeck;
                }
                else
                {
                    DisplayAlert(null, TransferResources.schedule_subrecurring_invalid, StringResources.button_ok);
                    return isvalid;
                }

            }
            // Outside sub-recurring mode, an edit rejects Now. An edit with any other type returns
            // true without sending the message or closing the page, while a new schedule is sent
            // and closed.
            if (isScheduleEdit)
            {
                if (this.Schedule.RecurringType == RecurringType.Now)
                {
                    DisplayAlert(null, "Recurring is invalid", StringResources.button_ok);
                    return isvalid;
                }
            }
            else
            {
                /// Return Schedule
                ///
                MessagingCenter.Send(this, "Schedule", this.Schedule);
                Navigation.PopModalAsync();
            }
            return ischeck;
        }

        /// <summary>
        /// Checks that the start-to-end range contains at least one occurrence of the chosen
        /// weekday or day of month. Ranges of at least 7 days for Weekly, or 31 days for Monthly,
        /// pass without counting. Daily matches no branch and yields false. Any exception leaves
        /// the result false.
        /// </summary>
        private bool ValidateSubRecuuring(TransferScheduleModel Schedule)
        {
            bool isValid = false;
            try
            {
                if (Schedule.RecurringType.Equals(RecurringType.Weekly))
                {
                    if (Schedule.EndDate.Subtract(Schedule.StartDate).TotalDays >= 7)
                    {
                        isValid = true;
                    }
                    else
                    {
                        // The week list's Orders run 1 (Monday) to 7 (Sunday); % 7 turns them
                        // into DayOfWeek, where 0 is Sunday.
                        var selectedDay = (DayOfWeek)(Schedule.WeeklyDate % 7);

                        // Lists every date from start to end, both included, and keeps those on
                        // the chosen weekday. For example, a Wednesday-to-Friday range with
                        // WeeklyDate 1 holds no Monday, so the check fails. If the end is two or
                        // more days before the start, the count goes negative, Enumerable.Range
                        // throws, and the catch returns false.
                        var date = Enumerable.Range(0, (Schedule.EndDate.Subtract(Schedule.StartDate).Days + 1))
                                  .Select(d => Schedule.StartDate.AddDays(d))
                                  .Where(dt => dt.DayOfWeek == selectedDay);

                        if (date.Count() > 0) isValid = true;

                    }
                }
                else if (Schedule.RecurringType.Equals(RecurringType.Monthly))
                {
                    if (Schedule.EndDate.Subtract(Schedule.StartDate).TotalDays >= 31)
                    {
                        isValid = true;
                    }
                    else
                    {

                        // A MonthlyDate of 99 widens the match to any of days 28, 29, 30 or 31.
                        // Otherwise only that exact day counts. For example, the 10th to the 20th
                        // passes for day 15 but fails for day 25.
                        int[] selectedDay = Schedule.MonthlyDate == 99 ? new int[] { 28, 29, 30, 31 } : new int[] { Schedule.MonthlyDate };


                        var date = Enumerable.Range(0, (Schedule.EndDate.Subtract(Schedule.StartDate).Days + 1))
                                 .Select(d => Schedule.StartDate.AddDays(d))
                                 .Where(dt => selectedDay.Contains(dt.Date.Day));

                        if (date.Count() > 0) return true;
                    }

                }
                else if (Schedule.RecurringType.Equals(RecurringType.OneTimeSchedule) || Schedule.RecurringType.Equals(RecurringType.Now))
                {
                    isValid = true;
                }
            }
            catch (Exception)
            { }
            return isValid;
        }

        /// <summary>
        /// Both ends of the window count as inside it. When startTime is later than endTime, the
        /// window crosses midnight, and the time counts as inside unless it falls strictly between
        /// the end and the start. For example, with 22:00 to 06:00, 23:30 is inside and 12:00 is
        /// not. The equality checks at the top are what keep 06:00 itself inside in that wrapping
        /// case.
        /// </summary>
        private bool IsCurrentTimeBetween(TimeSpan startTime, TimeSpan endTime)
        {
            /// 12:53:00 - 13:53:00 current time
            ///
            if (DateTime.Now.TimeOfDay == startTime) return true;

            if (DateTime.Now.TimeOfDay == endTime) return true;

            if (startTime <= endTime)
            {
                if (DateTime.Now.TimeOfDay >= startTime && DateTime.Now.TimeOfDay <= endTime)
                    return true;
                else
                    return false;
            }
            else
            {
                if (DateTime.Now.TimeOfDay >= endTime && DateTime.Now.TimeOfDay <= startTime) return false;
                else return true;
            }
        }

        /// <summary>
        /// Sets setNumber to 1 for all units, 2 for the baht amount and 3 for units, matching
        /// positions in the four-item list, and 0 for anything else. The amount entry is reset to
        /// zero, formatted with settingFormat or with four decimals for units. Any exception ends
        /// the handler silently.
        /// </summary>
        private void PickerRedemptionBy_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                double amtBAL = 0;
                if (AllOfUnits == e.SelectedItem)
                {
                    setNumber = 1;

                    TxtEntryNumber = String.Format(settingFormat, amtBAL);
                }
                else if (BathAmount == e.SelectedItem)
                {
                    setNumber = 2;
                    TxtEntryNumber = String.Format(settingFormat, amtBAL);
                }
                else if (UnitsAmount == e.SelectedItem)
                {
                    setNumber = 3;
                    TxtEntryNumber = String.Format("{0:N4}", amtBAL);
                }
                else
                {
                    setNumber = 0;
                }

                // Amount-based types show the entry field and the holding to redeem from:
                // portfolio value in THB with two decimals, or units with four.
                if (setNumber > 1)
                {
                    txtBy.Text = RedemptionSwitchBy;
                    textEntryNumber.IsVisible = true;
                    EntryNumber.IsVisible = true;
                    textEntryNumber.Text = e.SelectedItem.ToString();

                    if (setNumber == 2)
                    {
                        _typeMF = TypeMutualFundRedemptionBy.BathAmount;
                        UnitNumber = String.Format("{0:N2}", _funEntity.PortfolioVal) + " " + StringResources.default_currency_THB;
                    }
                    else
                    {
                        _typeMF = TypeMutualFundRedemptionBy.UnitsAmount;
                        UnitNumber = String.Format("{0:N4}", _funEntity.UnitBAL) + " " + MutualFundResources.Unit;
                    }
                    // All units needs no typed amount, so only that case passes true to
                    // UpdateNext.
                    UpdateNext(false);
                }
                else if (setNumber == 1)
                {
                    txtBy.Text = RedemptionSwitchBy;

                    textEntryNumber.IsVisible = false;
                    EntryNumber.IsVisible = false;
                    _typeMF = TypeMutualFundRedemptionBy.AllOfUnits;
                    UnitNumber = "";
                    UpdateNext(true);
                }
                else
                {
                    _typeMF = TypeMutualFundRedemptionBy.None;
                    txtBy.Text = RedemptionSwitchBy;
                    UnitNumber = "";
                    textEntryNumber.IsVisible = false;
                    EntryNumber.IsVisible = false;
                    UpdateNext(false);
                }

                // When editing an existing plan, the saved type and amount are applied again after
                // each selection.
                if (_isEditRSP) BindDataRSP();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds the redemption-type options. A sell of a fund whose trimmed group code equals the
        /// LTF enum name gets only the units option, with the picker disabled and its icon removed.
        /// The second check compares the untrimmed code with a server resource, and is reached only
        /// when the first check fails. All other funds get the placeholder plus three options. A
        /// null _funEntity leaves TypeList unchanged.
        /// </summary>
        private void SetDropdownList()
        {
            try
            {
                if (this._funEntity != null)
                {
                    if (this._funEntity.tranType == TransactionType.SellFund && this._funEntity.FundGroupCode.Trim() == FundGroupCode.LTF.ToString())
                    {
                        var listType = new ObservableCollection<string> {
                                UnitsAmount
                        };
                        this.TypeList = listType;
                        this.PickerRedemptionBy.IconImage = null;
                        this.PickerRedemptionBy.IsEnabled = false;
                    }
                    else if (_funEntity != null && _funEntity.tranType == TransactionType.SellFund && _funEntity.FundGroupCode == ServerResources.FundGroupCode_LTF)
                    {
                        var listType = new ObservableCollection<string> {
                                StringResources.Form_picker_please_select,
                                AllOfUnits,
                                UnitsAmount
                            };

                        this.TypeList = listType;
                    }

                    else
                    {
                        var listType = new ObservableCollection<string> {
                                StringResources.Form_picker_please_select,
                                AllOfUnits,
                                BathAmount,
                                UnitsAmount
                            };

                        this.TypeList = listType;
                    }
                    OnPropertyChanged("TypeList");
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Restores the saved redemption type from _schedule: "B" becomes 2 with the saved Amount,
        /// "U" becomes 3 with the saved Unit, and anything else becomes 1 (all units). The restore
        /// applies only when the current choice already equals the saved type, or on the first pass
        /// with nothing chosen.
        /// </summary>
        private void BindDataRSP()
        {
            try
            {
                double amtBAL = 0;
                var setTypeNumber = setNumber;
                if (_schedule.RedeemSwitchType == "B")
                {
                    setNumberRSP = 2;
                    // Double.Parse uses the current culture. A null or unparsable value throws,
                    // and the catch leaves the page as it was.
                    amtBAL = Double.Parse(_schedule.Amount);

                }
                else if (_schedule.RedeemSwitchType == "U")
                {
                    setNumberRSP = 3;
                    amtBAL = Double.Parse(_schedule.Unit);
                }
                else
                {
                    setNumberRSP = 1;
                }

                if (setTypeNumber == setNumberRSP || (setTypeNumber == 0 && _isCheckchangeFirstRSP))
                {
                    // Clearing the flag before changing SelectedIndex means a later return to the
                    // placeholder does not reload the saved values.
                    _isCheckchangeFirstRSP = false;
                    setNumber = setNumberRSP;

                    // setNumber is used directly as the picker position, which matches the
                    // four-item list, where the placeholder sits at 0.
                    PickerRedemptionBy.SelectedIndex = setNumber;

                    if (setNumber == 3) TxtEntryNumber = String.Format("{0:N4}", amtBAL);
                    else TxtEntryNumber = String.Format(settingFormat, amtBAL);

                    if (setNumber > 1)
                    {
                        txtBy.Text = RedemptionSwitchBy;
                        textEntryNumber.IsVisible = true;
                        EntryNumber.IsVisible = true;
                        if (setNumber == 2)
                        {
                            _typeMF = TypeMutualFundRedemptionBy.BathAmount;
                            UnitNumber = String.Format("{0:N2}", _funEntity.PortfolioVal) + " " + StringResources.default_currency_THB;
                        }
                        else
                        {
                            _typeMF = TypeMutualFundRedemptionBy.UnitsAmount;
                            TxtEntryNumber = String.Format("{0:N4}", amtBAL);
                            UnitNumber = String.Format("{0:N4}", _funEntity.UnitBAL) + " " + MutualFundResources.Unit;

                        }

                        UpdateNext(false);
                    }
                    else if (setNumber == 1)
                    {
                        txtBy.Text = RedemptionSwitchBy;

                        textEntryNumber.IsVisible = false;
                        EntryNumber.IsVisible = false;
                        _typeMF = TypeMutualFundRedemptionBy.AllOfUnits;
                        UnitNumber = "";
                        UpdateNext(true);
                    }
                    else
                    {
                        _typeMF = TypeMutualFundRedemptionBy.None;
                        txtBy.Text = RedemptionSwitchBy;
                        UnitNumber = "";
                        textEntryNumber.IsVisible = false;
                        EntryNumber.IsVisible = false;
                        UpdateNext(false);
                    }

                }
            }
            catch (Exception) { }
        }

        private void PickerRedemptionBy_PickerFocused(object sender, FocusEventArgs e)
        {
        }

        /// <summary>
        /// Returns false when a check flag is true and IsNullOrEmpty returns true for its matching
        /// message. For example, (true, false, "", "x") gives false, and with both flags false the
        /// result is always true.
        /// </summary>
        private bool CheckError(bool checktran, bool checkacc, string mstran, string msacc)
        {
            var check = true;
            if ((checktran && mstran.IsNullOrEmpty()) || (checkacc && msacc.IsNullOrEmpty()))
            {
                check = false;
            }
            return check;
        }

    }
}
