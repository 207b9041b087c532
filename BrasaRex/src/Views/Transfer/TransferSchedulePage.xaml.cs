/*
 * Lets the user edit a copy of a transfer schedule in a modal page: how it repeats (now, once,
 * daily, weekly or monthly), its dates and, in sub-recurring mode, a weekday or day of month taken
 * from the RSPMasterModel lists. The constructor builds the recurring picker's items from its
 * flags. Those same flags decide how RecurringPicker_SelectedIndexChanged turns a picker position
 * into a RecurringType and how Schedule_PropertyChanged turns a type back into a position.
 * UpdateRecurringDisplay runs after every type change to set the labels and to show or hide the
 * weekly, monthly, start and end rows. SaveButton_Clicked checks the dates, sends the copy through
 * MessagingCenter under "Schedule" and pops the modal; the constructor's schedule argument is only
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Views.RSPMutualFund;
using Rg.Plugins.Popup.Extensions;

namespace BrasaRex.Views.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferSchedulePage : ContentPage
    {
        /// <summary>
        /// Working copy made in the constructor; every edit lands here and reaches other code only
        /// through the "Schedule" message on save.
        /// </summary>
        public TransferScheduleModel Schedule { get; set; }
        /// <summary>
        /// Tomorrow's date, set once in the constructor; the save checks compare against
        /// DateTime.Now, not against this value.
        /// </summary>
        public DateTime MinDate { get; set; }

        /// <summary>
        /// Picker position matching Schedule.RecurringType, computed by Schedule_PropertyChanged
        /// after allowing for which options were added.
        /// </summary>
        public int RecurringPickerIndex { get; set; }
        /// <summary>
        /// Zero-based weekday position, kept as the chosen entry's Order minus one.
        /// </summary>
        public int WeeklyPickerIndex { get; set; }
        /// <summary>
        /// Zero-based day-of-month position, kept as the chosen entry's Order minus one.
        /// </summary>
        public int MonthlyPickerIndex { get; set; }

        /// <summary>
        /// When true the Daily option is left out, so Weekly and Monthly sit one position earlier
        /// in the picker.
        /// </summary>
        bool _isNoDaily = false;
        /// <summary>
        /// Sub-recurring mode shows the weekly and monthly rows, fills their labels from the master
        /// lists and adds ValidateSubRecuuring to the save checks.
        /// </summary>
        bool _isSubRecurring = false;

        /// <summary>
        /// Public field with no initializer, so it is still false while the constructor runs; after
        /// that it is read only by SaveButton_Clicked.
        /// </summary>
        public bool isScheduleEdit;
        /// <summary>
        /// Whether "never" (Now) heads the picker; when false, both index translations shift by
        /// one.
        /// </summary>
        public bool _scheduleNowEnabled = true;
        /// <summary>
        /// Cleared when the one-time option is omitted, which makes the picker handler identify
        /// choices by their text instead of by position.
        /// </summary>
        public bool _RSPOneTimeEnabled = true;
        public TransferSchedulePage(TransferScheduleModel schedule, Boolean scheduleNowEnabled = true, bool scheduleOnceEnabled = true, Boolean scheduleRecurringEnabled = true, Boolean isNoDaily = false, Boolean isSubRecurring = false)
        {
            MinDate = DateTime.Today.AddDays(1);

            this.Schedule = new TransferScheduleModel() { RecurringType = schedule.RecurringType, StartDate = schedule.StartDate, EndDate = schedule.EndDate, WeeklyDate = schedule.WeeklyDate, MonthlyDate = schedule.MonthlyDate };
            this.Schedule.PropertyChanged += Schedule_PropertyChanged;

            InitializeComponent();

            _isNoDaily = isNoDaily;
            _isSubRecurring = isSubRecurring;
            _scheduleNowEnabled = scheduleNowEnabled;

            // Items are appended in the fixed order Never, One time, Daily, Weekly, Monthly, and
            // both index mappings below depend on that order.
            if (scheduleNowEnabled && !isScheduleEdit)
            {
                RecurringPicker.Items.Add(BrasaRex.Resources.TransferResources.schedule_recurring_never);
            }
            if (scheduleOnceEnabled)
            {
                RecurringPicker.Items.Add(BrasaRex.Resources.TransferResources.schedule_recurring_one_time);
            }
            else
            {
                _RSPOneTimeEnabled = false;
            }
            if (scheduleRecurringEnabled)
            {
                if (isNoDaily)
                {
                    RecurringPicker.Items.Add(BrasaRex.Resources.TransferResources.schedule_recurring_weekly);
                    RecurringPicker.Items.Add(BrasaRex.Resources.TransferResources.schedule_recurring_monthly);
                    // The weekday and day-of-month pickers are filled only in the no-daily branch
                    // and only when the master model and both lists exist, with list positions
                    // matching picker positions.
                    if (RSPMasterModel.Current != null && RSPMasterModel.Current.ListOfMonth != null && RSPMasterModel.Current.ListOfWeek != null)
                    {
                        foreach (ListOfValueEntity item in RSPMasterModel.Current.ListOfMonth.ListOfValues)
                        {
                            MonthlyDatePicker.Items.Add(item.ValueName);
                        }
                        foreach (ListOfValueEntity item in RSPMasterModel.Current.ListOfWeek.ListOfValues)
                        {
                            WeeklyDatePicker.Items.Add(item.ValueName);
                        }
                    }
                }
                else
                {
                    RecurringPicker.Items.Add(BrasaRex.Resources.TransferResources.schedule_recurring_daily);
                    RecurringPicker.Items.Add(BrasaRex.Resources.TransferResources.schedule_recurring_weekly);
                    RecurringPicker.Items.Add(BrasaRex.Resources.TransferResources.schedule_recurring_monthly);
                }
            }

            // Calling the handler by hand selects the picker row for the copied type before the
            // labels and rows are drawn.
            Schedule_PropertyChanged(this.Schedule, new PropertyChangedEventArgs("RecurringType"));
            UpdateRecurringDisplay();
        }

        /// <summary>
        /// Rebuilds labels and row visibility from Schedule.RecurringType; called at the end of the
        /// constructor and after every recurring picker choice.
        /// </summary>
        private void UpdateRecurringDisplay()
        {
            if (Schedule.RecurringType == RecurringType.Now)
            {
                RecurringValueLabel.Text = BrasaRex.Resources.TransferResources.schedule_recurring_never + " >";
            }
            else if (Schedule.RecurringType == RecurringType.OneTimeSchedule)
            {
                RecurringValueLabel.Text = BrasaRex.Resources.TransferResources.schedule_recurring_one_time + " >";
            }
            else if (Schedule.RecurringType == RecurringType.Daily)
            {
                RecurringValueLabel.Text = BrasaRex.Resources.TransferResources.schedule_recurring_daily + " >";
            }
            else if (Schedule.RecurringType == RecurringType.Weekly)
            {
                RecurringValueLabel.Text = BrasaRex.Resources.TransferResources.schedule_recurring_weekly + " >";

                if (_isSubRecurring)
                {
                    // A WeeklyDate of 0 means unset; it is defaulted to 1, the first weekday
                    // entry, so the lookup below has an Order to match.
                    if (Schedule == null || Schedule.WeeklyDate == 0)
                    {
                        WeeklyPickerIndex = 0;
                        Schedule.WeeklyDate = 1;
                    }

                    // First throws when no week entry has this Order, and it needs
                    // RSPMasterModel.Current and its week list to be loaded.
                    var vari = RSPMasterModel.Current.ListOfWeek.ListOfValues.First(r => r.Order == Schedule.WeeklyDate).ValueName;
                    WeeklyValueLabel.Text = vari.ToString();
                }
            }

            else if (Schedule.RecurringType == RecurringType.Monthly)
            {
                RecurringValueLabel.Text = BrasaRex.Resources.TransferResources.schedule_recurring_monthly + " >";
                if (_isSubRecurring)
                {
                    // A MonthlyDate of 0 means unset and is defaulted to 1 before the lookup.
                    if (Schedule == null || Schedule.MonthlyDate == 0)
                    {
                        MonthlyPickerIndex = 0;
                        Schedule.MonthlyDate = 1;
                    }

                    // Same lookup on the month list; it throws when no entry's Order equals
                    // MonthlyDate.
                    var vari = RSPMasterModel.Current.ListOfMonth.ListOfValues.First(r => r.Order == Schedule.MonthlyDate).ValueName;
                    MonthlyValueLabel.Text = vari.ToString();
                }
            }
            else
            {
                // Any other type shows only the arrow.
                RecurringValueLabel.Text = " >";
            }

            // The weekday and day-of-month rows appear only in sub-recurring mode, and only the
            // one for the current type.
            if (_isSubRecurring)
            {
                WeeklyRow.IsVisible = (Schedule.RecurringType == RecurringType.Weekly);
                MonthlyRow.IsVisible = (Schedule.RecurringType == RecurringType.Monthly);
            }
            else
            {
                WeeklyRow.IsVisible = false;
                MonthlyRow.IsVisible = false;
            }
            StartRow.IsVisible = (Schedule.RecurringType != RecurringType.Now);
            // The end date shows only for Daily, Weekly and Monthly; the single & evaluates both
            // sides but gives the same result as && for these bools.
            EndRow.IsVisible = (Schedule.RecurringType != RecurringType.Now & Schedule.RecurringType != RecurringType.OneTimeSchedule);

            // When only the start row is visible, its caption switches to the single-date label.
            StartDateLabel.Text = (StartRow.IsVisible && EndRow.IsVisible) ? BrasaRex.Resources.TransferResources.schedule_label_start : BrasaRex.Resources.TransferResources.schedule_label_date;
        }

        /// <summary>
        /// Maps the chosen picker position to a RecurringType and then redraws the page.
        /// </summary>
        public void RecurringPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;
            if (!_scheduleNowEnabled)
            {
                // Adding one when Never is absent makes each number mean the same option whether
                // or not Never was added.
                selectedIndex++;
            }
            if (_RSPOneTimeEnabled)
            {
                // With one time present, positions are fixed except for Daily. Example: isNoDaily
                // with items Never, One time, Weekly, Monthly; position 2 gives Weekly through the
                // ternary.
                switch (selectedIndex)
                {
                    case 0:
                        this.Schedule.RecurringType = RecurringType.Now;
                        break;
                    case 1:
                        this.Schedule.RecurringType = RecurringType.OneTimeSchedule;
                        break;
                    case 2:
                        this.Schedule.RecurringType = _isNoDaily ? RecurringType.Weekly : RecurringType.Daily;
                        break;
                    case 3:
                        this.Schedule.RecurringType = _isNoDaily ? RecurringType.Monthly : RecurringType.Weekly;
                        break;
                    case 4:
                        this.Schedule.RecurringType = RecurringType.Monthly;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Without one time the positions no longer line up, so the item text is matched
                // against the resource strings and the first check that matches wins. If none
                // match, as for the Never item, the shifted index is kept, so 0 still gives Now.
                // Example: no Never and items Weekly, Monthly; choosing Monthly gives 1, shifted
                // to 2, then text sets 4, which is Monthly.
                string pName = picker.SelectedItem.ToString();
                bool ic =  pName.Contains(BrasaRex.Resources.TransferResources.schedule_recurring_one_time);
                bool id = pName.Contains(BrasaRex.Resources.TransferResources.schedule_recurring_daily);
                bool iw = pName.Contains(BrasaRex.Resources.TransferResources.schedule_recurring_weekly);
                bool im = pName.Contains(BrasaRex.Resources.TransferResources.schedule_recurring_monthly);

                if (ic)
                {
                    selectedIndex = 1 ;
                }
                else if (id)
                {
                    selectedIndex = 2 ;
                }
                else if (iw)
                {
                    selectedIndex = 3 ;
                }
                else if (im)
                {
                    selectedIndex = 4 ;
                }
                switch (selectedIndex)
                {
                    case 0:
                        this.Schedule.RecurringType = RecurringType.Now;
                        break;
                    case 1:
                        this.Schedule.RecurringType = RecurringType.OneTimeSchedule;
                        break;
                    case 2:
                        this.Schedule.RecurringType = RecurringType.Daily;
                        break;
                    case 3:
                        this.Schedule.RecurringType =RecurringType.Weekly;
                        break;
                    case 4:
                        this.Schedule.RecurringType = RecurringType.Monthly;
                        break;
                    default:
                        break;
                }
            }

            
            UpdateRecurringDisplay();
        }

        /// <summary>
        /// Inverse of the picker handler, reacting only to RecurringType changes; assigning
        /// SelectedIndex at the end moves the picker to the matching row.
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
                        // With one time missing, Weekly is placed at 1 and Monthly at 2, as in the
                        // layout Never, Weekly, Monthly.
                        if (!_RSPOneTimeEnabled)
                        {
                            RecurringPickerIndex = 1;
                        }
                        else
                        {
                            RecurringPickerIndex = _isNoDaily ? 2 : 3;
                        }
                        break;
                    case RecurringType.Monthly:
                        if (!_RSPOneTimeEnabled)
                        {
                            RecurringPickerIndex = 2;
                        }
                        else
                        {
                            RecurringPickerIndex = _isNoDaily ? 3 : 4;
                        }
                        break;
                    default:
                        break;
                }
                // Example: no Never and no one time; Monthly goes from 2 to 1, the second item of
                // Weekly, Monthly.
                if (!_scheduleNowEnabled)
                {
                    RecurringPickerIndex = RecurringPickerIndex - 1;
                }
                RecurringPicker.SelectedIndex = RecurringPickerIndex;
            }
        }
        /// <summary>
        /// Stores the chosen weekday's Order, not its position, in Schedule.WeeklyDate; the label
        /// is emptied when the index fails the bounds check.
        /// </summary>
        private void WeeklyDatePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = WeeklyDatePicker.SelectedIndex;
            string WeeklyDateString = string.Empty;

            if (selectedIndex > -1 && selectedIndex < RSPMasterModel.Current.ListOfMonth.ListOfValues.Count)
            {
                ListOfValueEntity WeeklyDate = RSPMasterModel.Current.ListOfWeek.ListOfValues[selectedIndex];
                WeeklyDateString = WeeklyDate.ValueName;
                Schedule.WeeklyDate = WeeklyDate.Order;
                // Order minus one as the position assumes Orders start at 1 and follow list order.
                WeeklyPickerIndex = WeeklyDate.Order - 1;
            }
            WeeklyValueLabel.Text = WeeklyDateString;
        }

        /// <summary>
        /// Same as the weekday handler but for the month list, writing Schedule.MonthlyDate.
        /// </summary>
        private void MonthlyDatePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = MonthlyDatePicker.SelectedIndex;
            string MonthlyDateString = string.Empty;

            if (selectedIndex > -1 && selectedIndex < RSPMasterModel.Current.ListOfMonth.ListOfValues.Count)
            {
                ListOfValueEntity MonthlyDate = RSPMasterModel.Current.ListOfMonth.ListOfValues[selectedIndex];
                MonthlyDateString = MonthlyDate.ValueName;
                Schedule.MonthlyDate = MonthlyDate.Order;
                MonthlyPickerIndex = MonthlyDate.Order - 1;
            }
            MonthlyValueLabel.Text = MonthlyDateString;
        }

        /// <summary>
        /// Raising a change named "Schedule" on the page lets bindings on the schedule re-read
        /// after a date is picked.
        /// </summary>
        public void StartPicker_DateSelected(object sender, EventArgs e)
        {
            OnPropertyChanged("Schedule");
        }

        public void EndPicker_DateSelected(object sender, EventArgs e)
        {
            OnPropertyChanged("Schedule");
        }

        /// <summary>
        /// Runs the date checks, then the sub-recurring or edit-mode checks, and only on success
        /// sends the copy and closes the page; each failure shows an alert and returns.
        /// </summary>
        public void SaveButton_Clicked(object sender, EventArgs e)
        {
            // validation 
            if (Schedule.RecurringType == RecurringType.OneTimeSchedule || Schedule.RecurringType == RecurringType.OneTimeSchedule || Schedule.RecurringType == RecurringType.Daily || Schedule.RecurringType == RecurringType.Weekly || Schedule.RecurringType == RecurringType.Monthly)
            {
                // Applies to every type but Now: the start must be later than the current moment,
                // not just on or after today.
                if (Schedule.StartDate <= DateTime.Now)
                {
                    DisplayAlert(null, BrasaRex.Resources.TransferResources.schedule_start_date_invalid, BrasaRex.Resources.StringResources.button_ok);
                    return;
                }
            }

            if (Schedule.RecurringType == RecurringType.Daily || Schedule.RecurringType == RecurringType.Weekly || Schedule.RecurringType == RecurringType.Monthly)
            {
                // Repeating types also need an end in the future that is not before the start; an
                // end equal to the start passes this check.
                if (Schedule.EndDate <= DateTime.Now || Schedule.EndDate < Schedule.StartDate)
                {
                    DisplayAlert(null, BrasaRex.Resources.TransferResources.schedule_end_date_invalid, BrasaRex.Resources.StringResources.button_ok);
                    return;
                }
            }

            if (_isSubRecurring)
            {
                if (ValidateSubRecuuring(Schedule))
                {
                    if (Schedule.RecurringType == RecurringType.OneTimeSchedule)
                    {
                        // A one-time schedule gets its end set to its start before sending, so the
                        // receiver sees a single-day range.
                        Schedule.EndDate = Schedule.StartDate;
                    }
                    // Subscribers to "Schedule" from this page type receive the edited copy;
                    // PopModalAsync is not awaited.
                    MessagingCenter.Send(this, "Schedule", Schedule);
                    Navigation.PopModalAsync();
                }
                else
                {
                    DisplayAlert(null, BrasaRex.Resources.TransferResources.schedule_subrecurring_invalid, BrasaRex.Resources.StringResources.button_ok);
                    return;
                }
            }
            else
            {
                // In edit mode this branch only rejects Now; the schedule is sent and the page
                // closed only outside edit mode.
                if(isScheduleEdit)
                {
                    if (Schedule.RecurringType == RecurringType.Now)
                    {
                        DisplayAlert(null, "Recurring is invalid", BrasaRex.Resources.StringResources.button_ok);
                        return;
                    }
                }
                else
                {
                    MessagingCenter.Send(this, "Schedule", Schedule);
                    Navigation.PopModalAsync();
                }
           }
        }

        /// <summary>
        /// Returns true when at least one run date falls between start and end. Any exception
        /// leaves false, including a negative Range count when the end is before the start. Daily
        /// and any other type fall through to false.
        /// </summary>
        private bool ValidateSubRecuuring(TransferScheduleModel Schedule)
        {
            bool isValid = false;
            try
            {
                if (Schedule.RecurringType.Equals(RecurringType.Weekly))
                {
                    // A span of seven days or more contains every weekday, so no day-by-day check
                    // is needed.
                    if (Schedule.EndDate.Subtract(Schedule.StartDate).TotalDays >= 7)
                    {
                        isValid = true;
                    }
                    else
                    {
                        // The week list's Orders run 1 (Monday) to 7 (Sunday); % 7 turns them
                        // into DayOfWeek, where 0 is Sunday and 6 is Saturday.
                        DayOfWeek selectedDay = (DayOfWeek)(Schedule.WeeklyDate % 7);
                        // Counts dates from start to end inclusive on the chosen weekday. Example:
                        // a Wednesday start and Friday end give a span of 2 and three dates, so a
                        // Monday WeeklyDate (Order 1) finds none and the result stays false.
                        var result = Enumerable.Range(0, Schedule.EndDate.Subtract(Schedule.StartDate).Days + 1)
                        .Select(d => Schedule.StartDate.AddDays(d)) // days: 0, 1, 2 ...
                        .Where(dt => dt.DayOfWeek == selectedDay)
                        .Count();
                        if (result > 0)
                        {
                            isValid = true;
                        }
                    }
                }
                else if (Schedule.RecurringType.Equals(RecurringType.Monthly))
                {
                    // A span of 31 days or more is accepted without checking the day number.
                    if (Schedule.EndDate.Subtract(Schedule.StartDate).TotalDays >= 31)
                    {
                        isValid = true;
                    }
                    else
                    {
                        int[] selectedDay;
                        // MonthlyDate 99 is treated as any of days 28 through 31.
                        if (Schedule.MonthlyDate == 99)
                        {
                            selectedDay = new int[] { 28, 29, 30, 31 };
                        }
                        else
                        {
                            selectedDay = new int[] { Schedule.MonthlyDate };
                        }
                        // Example: start on the 10th and end on the 20th of one month; MonthlyDate
                        // 15 matches one date and is valid, while MonthlyDate 5 matches none and
                        // stays false.
                        var result = Enumerable.Range(0, Schedule.EndDate.Subtract(Schedule.StartDate).Days + 1)
                       .Select(d => Schedule.StartDate.AddDays(d)) // days: 0, 1, 2 ...
                       .Where(dt => selectedDay.Contains(dt.Date.Day))
                       .Count();
                        if (result > 0)
                        {
                            isValid = true;
                        }

                    }
                }
                else if (Schedule.RecurringType.Equals(RecurringType.OneTimeSchedule) || Schedule.RecurringType.Equals(RecurringType.Now))
                {
                    isValid = true;
                }
            }
            catch (Exception) { }
            return isValid;
        }

        /// <summary>
        /// Lists every date of the given month in order; DateTime.DaysInMonth throws for a month
        /// outside 1 to 12.
        /// </summary>
        private static List<DateTime> GetDates(int year, int month)
        {
            return Enumerable.Range(1, DateTime.DaysInMonth(year, month))  // Days: 1, 2 ... 31 etc.
                             .Select(day => new DateTime(year, month, day)) // Map each day to date
                             .ToList(); // Load dates into a list
        }
    }
}
