/*
 * Lets the user pick which kinds of transaction history to show (FX buy/sell, card spending) and a
 * date range, then hands the choice back through IHistoryFilter.OnFilterChanged and pops the page.
 * The constructor seeds a HistoryFilterViewModel from the incoming HistoryInquiryRequest in Init.
 * The range comes either from a last 1, 3 or 6 month preset or from two date pickers. Two flags
 * mark date changes made in code, so the picker handlers do not clear the preset tick. Each
 * handler clears its own flag after one change, and ResetFlag clears both.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.ViewModels.TravelCard.History;
using BrasaRex.DTO.TravelCard;

namespace BrasaRex.Views.TravelCard.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistoryFilterPage : ContentPage
	{
        #region VARIABLES

        private HistoryFilterViewModel vm;
        private IHistoryFilter historyFilter;
        private HistoryInquiryRequest _filter;
        /// <summary>
        /// True while the next FromDate change comes from Init or a preset rather than the user.
        /// Handle_FromDate_Selected reads it to keep the preset ticked, then sets it back to false.
        /// </summary>
        private bool isFromDateChangedByCheckbox = false;
        private bool isToDateChangedByCheckbox = false;

        #endregion

        #region CONTRUCTOR

        public HistoryFilterPage(IHistoryFilter historyFilter, HistoryInquiryRequest filter)
		{
            this.historyFilter = historyFilter;
            vm = new HistoryFilterViewModel();
            _filter = filter;
            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);

            // Init runs after InitializeComponent, so the named pickers exist when the view
            // model's dates are set.
            InitializeComponent();
            Init();
        }

        #endregion

        #region INIT METHODS

        private void Init()
        {
            // Maps the request's type to the two checkboxes. Any other value ticks neither of
            // them.
            if (_filter.TranType == TransactionDisplayType.Both)
            {
                vm.IsCheckFxBuySale = true;
                vm.IsCheckCardSpending = true;
            }
            else if (_filter.TranType == TransactionDisplayType.Buy_Sell)
            {
                vm.IsCheckFxBuySale = true;
            }
            else if (_filter.TranType == TransactionDisplayType.Spending_Withdrawal)
            {
                vm.IsCheckCardSpending = true;
            }

            // Turns an end-of-day bound back into a date. If TranToDate is 23:59:59.999 on day D,
            // adding 1 ms gives midnight of D+1, and subtracting a day gives midnight of D.
            var ld = _filter.TranToDate.AddMilliseconds(1).AddDays(-1);
            // A preset is ticked only when the range ends today and starts exactly 1, 3 or 6
            // months before. Any other range ticks no preset.
            if (_filter.TranFromDate == ld.AddMonths(-1) && ld == DateTime.Today)
            {
                vm.IsLast1Month = true;
            }
            else if (_filter.TranFromDate == ld.AddMonths(-3) && ld == DateTime.Today)
            {
                vm.IsLast3Month = true;
            }
            else if (_filter.TranFromDate == ld.AddMonths(-6) && ld == DateTime.Today)
            {
                vm.IsLast6Month = true;
            }

            // Both flags are set before the dates below are assigned, so the picker events those
            // assignments may raise do not clear the preset just ticked.
            isFromDateChangedByCheckbox = true;
            isToDateChangedByCheckbox = true;
            // The earliest start the picker allows, the same six-month limit that
            // ConfirmButton_Clicked checks.
            vm.MinFromDate = DateTime.Today.AddMonths(-6);
            vm.FromDate = _filter.TranFromDate;
            vm.ToDate = ld;
        }

        #endregion

        #region EVENTS

        /// <summary>CloseButton_Clicked</summary>
        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Leaves without calling OnFilterChanged, so the caller's filter stays as it was.
            Navigation.PopAsync(false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button. The page closes only through the
            // close or confirm buttons.
            return true;
        }

        /// <summary>HandleTapped_FxBuySale_CheckBox</summary>
        public void HandleTapped_FxBuySale_CheckBox(object sender, EventArgs e)
        {
            // A plain toggle. Both boxes can end up unticked, and confirm does not check for this.
            vm.IsCheckFxBuySale = !vm.IsCheckFxBuySale;
        }

        /// <summary>HandleTapped_CardSpending_CheckBox</summary>
        public void HandleTapped_CardSpending_CheckBox(object sender, EventArgs e)
        {
            vm.IsCheckCardSpending = !vm.IsCheckCardSpending;
        }

        /// <summary>HandleTapped_Last1Month</summary>
        public void HandleTapped_Last1Month(object sender, EventArgs e)
        {
            // The flags come first so the date events keep the preset. The preset itself toggles,
            // so a second tap unticks it but leaves the dates as they are.
            isFromDateChangedByCheckbox = true;
            isToDateChangedByCheckbox = true;
            vm.FromDate = DateTime.Today.AddMonths(-1);
            vm.ToDate = DateTime.Today;
            vm.IsLast1Month = !vm.IsLast1Month;
            vm.IsLast3Month = false;
            vm.IsLast6Month = false;
            // Only the end picker's line is reset to gray here.
            ToDatePicker.ModeLineColor = Views.Custom.ColorLineEntry.Gray;
        }

        /// <summary>HandleTapped_Last3Month</summary>
        public void HandleTapped_Last3Month(object sender, EventArgs e)
        {
            isFromDateChangedByCheckbox = true;
            isToDateChangedByCheckbox = true;
            vm.FromDate = DateTime.Today.AddMonths(-3);
            vm.ToDate = DateTime.Today;
            vm.IsLast1Month = false;
            vm.IsLast3Month = !vm.IsLast3Month;
            vm.IsLast6Month = false;
            ToDatePicker.ModeLineColor = Views.Custom.ColorLineEntry.Gray;
        }

        /// <summary>HandleTapped_Last6Month</summary>
        public void HandleTapped_Last6Month(object sender, EventArgs e)
        {
            isFromDateChangedByCheckbox = true;
            isToDateChangedByCheckbox = true;
            vm.FromDate = DateTime.Today.AddMonths(-6);
            vm.ToDate = DateTime.Today;
            vm.IsLast1Month = false;
            vm.IsLast3Month = false;
            vm.IsLast6Month = !vm.IsLast6Month;
            ToDatePicker.ModeLineColor = Views.Custom.ColorLineEntry.Gray;
        }

        /// <summary>Handle_FromDate_Selected</summary>
        public void Handle_FromDate_Selected(object sender, DateChangedEventArgs e)
        {
            // A date the user picks by hand clears every preset, unless the change came from Init
            // or a preset.
            if (!isFromDateChangedByCheckbox)
            {
                vm.IsLast1Month = false;
                vm.IsLast3Month = false;
                vm.IsLast6Month = false;
            }

            // A future date is clamped to today.
            if (DateTime.Compare(e.NewDate, DateTime.Today) > 0)
            {
                vm.FromDate = DateTime.Today;
            }
            else
            {
                vm.FromDate = e.NewDate;
            }

            FromDatePicker.ModeLineColor = Views.Custom.ColorLineEntry.Yellow;
            // The flag covers one change only.
            isFromDateChangedByCheckbox = false;
        }

        /// <summary>Handle_ToDate_Selected</summary>
        public void Handle_ToDate_Selected(object sender, DateChangedEventArgs e)
        {
            // Mirrors Handle_FromDate_Selected for the end date.
            if (!isToDateChangedByCheckbox)
            {
                vm.IsLast1Month = false;
                vm.IsLast3Month = false;
                vm.IsLast6Month = false;
            }
            
            if (DateTime.Compare(e.NewDate, DateTime.Today) > 0)
            {
                vm.ToDate = DateTime.Today;
            }
            else
            {
                vm.ToDate = e.NewDate;
            }

            ToDatePicker.ModeLineColor = Views.Custom.ColorLineEntry.Yellow;
            isToDateChangedByCheckbox = false;
        }

        /// <summary>ConfirmButton_Clicked</summary>
        public async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            // Checks run in order (missing date, reversed range, before the minimum, after today).
            // Only the first failing check shows an alert.
            bool isVaildateSuccess = true;
            DateTime? minFromDate = DateTime.Today.AddMonths(-6);
            DateTime? maxToDate = DateTime.Today;
            bool isValidDateRange = true;

            if(vm.FromDate == null || vm.ToDate == null)
            {
                isValidDateRange = false;
                await DisplayAlert(null, StatementResources.invalid_date_range, StringResources.error_button_ok);
            }
            else if(vm.FromDate > vm.ToDate)
            {
                isValidDateRange = false;
                await DisplayAlert(null, StatementResources.invalid_date_range_date_from_more_than_date_to, StringResources.error_button_ok);
            }
            else if(vm.FromDate < minFromDate || vm.ToDate < minFromDate)
            {
                isValidDateRange = false;
                await DisplayAlert(null, StatementResources.invalid_date_range_less_than_min_date, StringResources.error_button_ok);
            }
            else if(vm.FromDate > maxToDate || vm.ToDate > maxToDate)
            {
                isValidDateRange = false;
                await DisplayAlert(null, StatementResources.invalid_date_range_more_than_max_date, StringResources.error_button_ok);
            }

            // On any failure both picker lines turn red and the page stays open.
            if (!isValidDateRange)
            {
                isVaildateSuccess = false;
                FromDatePicker.ModeLineColor = Views.Custom.ColorLineEntry.Red;
                ToDatePicker.ModeLineColor = Views.Custom.ColorLineEntry.Red;
            }

            if (isVaildateSuccess)
            {
                // Null dates already fail validation, so Value is reached only when both dates are
                // set.
                historyFilter.OnFilterChanged(vm.IsCheckFxBuySale, vm.IsCheckCardSpending, vm.FromDate.Value, vm.ToDate.Value);
                await Navigation.PopAsync(false);
            }
        }

        /// <summary>ResetFlag</summary>
        public void ResetFlag(object sender, FocusEventArgs e)
        {
            isFromDateChangedByCheckbox = false;
            isToDateChangedByCheckbox = false;
            vm.FromDateColor = Views.Custom.ColorLineEntry.Gray;
            vm.ToDateColor = Views.Custom.ColorLineEntry.Gray;
        }

        #endregion
    }
}
