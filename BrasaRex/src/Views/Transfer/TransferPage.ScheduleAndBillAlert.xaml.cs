/*
 * Drives the schedule section of a transfer page and its bill-alert actions. The recurring picker
 * handler turns a picker position into Schedule.RecurringType, and Schedule_PropertyChanged maps a
 * type back to a picker position. UpdateRecurringDisplay then rebuilds the labels and row
 * visibility. The flags _scheduleNowEnabled, _RSPOneTimeEnabled, _isNoDaily and _isSubRecurring
 * shape both mappings, so they must stay in step. Saving validates the dates and sub-recurrence,
 * sends the Schedule through MessagingCenter and closes the modal. Other helpers format the amount
 * entry, the source-account balance and the fund icon, and handle refusing or deferring a bill
 * alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views;
using BrasaRex.Views.RSPMutualFund;
using BrasaRex.Views.Widgets;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Models;
using System.Globalization;

namespace BrasaRex.Views.Transfer
{
	public partial class TransferPage : ContentPage
	{
        /// <summary>
        /// Rebuilds every schedule label and row from Schedule.RecurringType, so it must run after
        /// each type change. Picker positions are not read here.
        /// </summary>
        private void UpdateRecurringDisplay()
		{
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
					// A missing weekday or month day (0) is reset to Order 1 and picker index 0
					// before the lookup. First throws if no list entry has a matching Order.
					if (Schedule == null || Schedule.WeeklyDate == 0)
					{
						WeeklyPickerIndex = 0;
						Schedule.WeeklyDate = 1;
					}
					var value = RSPMasterModel.Current.ListOfWeek.ListOfValues.First(r => r.Order == Schedule.WeeklyDate);
					string val = value.ValueName.ToString();
					WeeklyValueLabel.Text = val;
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

					var value = RSPMasterModel.Current.ListOfMonth.ListOfValues.First(r => r.Order == Schedule.MonthlyDate);
					string val = value.ValueName.ToString();
					MonthlyValueLabel.Text = val;
				}
			}
			else
			{
				RecurringValueLabel.Text = " >";
			}

			// The weekday and month-day rows appear only in sub-recurring mode, and only for the
			// matching type.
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

			// Now hides both date rows and OneTimeSchedule shows only the start row. The start row
			// is titled "start" only when an end row sits beside it; for a one-time schedule it
			// uses the plain date label.
			StartRow.IsVisible = (Schedule.RecurringType != RecurringType.Now);
			EndRow.IsVisible = (Schedule.RecurringType != RecurringType.Now && Schedule.RecurringType != RecurringType.OneTimeSchedule);
			StartDateLabel.Text = (StartRow.IsVisible && EndRow.IsVisible) ? TransferResources.schedule_label_start : TransferResources.schedule_label_date;
		}
		/// <summary>
		/// Array Recurring Picker = {Now = 0, OneTimeSchedule = 1, Daily = 2, Weekly = 3, Monthly = 4}
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void RecurringPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			Picker picker = (Picker)sender;
			int selectItem = picker.SelectedIndex;

			// Without the Now entry the picker list starts at OneTimeSchedule, so the index is
			// shifted up by one to line up with the table above.
			if (!_scheduleNowEnabled)
			{
				selectItem++;
			}
			// With _isNoDaily the Daily entry is absent and later entries slide down one place.
			// For example, position 3 means Monthly instead of Weekly.
			if (_RSPOneTimeEnabled)
			{
				//Change Label
				switch (selectItem)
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
				}
			}
			else
			{
				// Without one-time mode the list layout differs, so the type is found by matching
				// the item text against the resource labels. If no label matches, the shifted
				// index is used as it stands.
				string _text = picker.SelectedItem.ToString();
				var _isOnceTime = _text.Contains(TransferResources.schedule_recurring_one_time);
				var _isDaily = _text.Contains(TransferResources.schedule_recurring_daily);
				var _isWeekly = _text.Contains(TransferResources.schedule_recurring_weekly);
				var _isMonthly = _text.Contains(TransferResources.schedule_recurring_monthly);

				if (_isOnceTime)
				{
					selectItem = 1;
				}
				else if (_isDaily)
				{
					selectItem = 2;
				}
				else if (_isWeekly)
				{
					selectItem = 3;
				}
				else if (_isMonthly)
				{
					selectItem = 4;
				}

				//Change Label
				switch (selectItem)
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
				}
			}
			UpdateRecurringDisplay();
        }

		/// <summary>
		/// Maps the model's type back onto a picker position, the reverse of
		/// RecurringPicker_SelectedIndexChanged. For example, Monthly with one-time mode and
		/// _isNoDaily gives 3, and without the Now entry 3 - 1 = 2.
		/// </summary>
		public void Schedule_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "RecurringType")
			{
				switch(Schedule.RecurringType)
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
						// Without one-time mode, Weekly and Monthly are placed at positions 1 and
						// 2.
						if (!_RSPOneTimeEnabled)
						{
							RecurringPickerIndex = 1;
						}
						else
						{
							RecurringPickerIndex = (_isNoDaily) ? 2 : 3;
						}
						break;
					case RecurringType.Monthly:
						if (!_RSPOneTimeEnabled)
						{
							RecurringPickerIndex = 2;
						}
						else
						{
							RecurringPickerIndex = (_isNoDaily) ? 3 : 4;
						}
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
		/// Stores the chosen weekday's Order in Schedule.WeeklyDate and keeps WeeklyPickerIndex at
		/// Order - 1. A cleared picker (-1) leaves the label empty.
		/// </summary>
		private void WeeklyDatePicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			var selectIndex = WeeklyDatePicker.SelectedIndex;
			string text = string.Empty;
			//Change Label
            if (selectIndex > -1 && selectIndex < RSPMasterModel.Current.ListOfMonth.ListOfValues.Count)
            {
                var selectedItem = RSPMasterModel.Current.ListOfWeek.ListOfValues[selectIndex];
                text = selectedItem.ValueName;
                Schedule.WeeklyDate = selectedItem.Order;
                WeeklyPickerIndex = selectedItem.Order - 1;

            }
			WeeklyValueLabel.Text = text;
        }

        /// <summary>
        /// Raising a change on "Schedule" lets bindings on the whole schedule object re-read the
        /// newly picked date.
        /// </summary>
        public void StartPicker_DateSelected(object sender, EventArgs e)
		{
            // trigger PropertyChanged
            OnPropertyChanged("Schedule");
		}

		public void EndPicker_DateSelected(object sender, EventArgs e)
		{
            // trigger PropertyChanged
            OnPropertyChanged("Schedule");
		}

		/// <summary>
		/// Same as the weekly handler, but for the month-day list. MonthlyPickerIndex is derived
		/// from Order, so the list is expected to be sorted by Order starting at 1.
		/// </summary>
		private void MonthlyDatePicker_SelectedIndexChanged(object sender, EventArgs e)
		{
            var selectIndex = MonthlyDatePicker.SelectedIndex;
			string text = string.Empty;
			//Change Label
            if (selectIndex > -1 && selectIndex < RSPMasterModel.Current.ListOfMonth.ListOfValues.Count)
            {
                var selectedItem = RSPMasterModel.Current.ListOfMonth.ListOfValues[selectIndex];
                text = selectedItem.ValueName;
                Schedule.MonthlyDate = selectedItem.Order;
                MonthlyPickerIndex = selectedItem.Order - 1;
            }
			MonthlyValueLabel.Text = text;
        }

		/// <summary>
		/// Checks run in order and each failure shows an alert and stops. Every type except Now
		/// needs a start date later than the current time.
		/// </summary>
		public void SaveButton_Clicked(object sender, EventArgs e)
		{
			if(Schedule.RecurringType == RecurringType.OneTimeSchedule
				|| Schedule.RecurringType == RecurringType.OneTimeSchedule
				|| Schedule.RecurringType == RecurringType.Daily
				|| Schedule.RecurringType == RecurringType.Weekly 
				|| Schedule.RecurringType == RecurringType.Monthly)
			{
				if (Schedule.StartDate <= DateTime.Now)
				{
					DisplayAlert(null, TransferResources.schedule_start_date_invalid, StringResources.button_ok);
					return;
				}
			}

			// Repeating types also need an end date in the future and not before the start date.
			if (Schedule.RecurringType == RecurringType.Daily
				|| Schedule.RecurringType == RecurringType.Weekly
				|| Schedule.RecurringType == RecurringType.Monthly)
			{
				if (Schedule.EndDate <= DateTime.Now 
					|| Schedule.EndDate < Schedule.StartDate)
				{
					DisplayAlert(null, TransferResources.schedule_end_date_invalid, StringResources.button_ok);
					return;
				}
			}

			// Sub-recurring mode also requires at least one occurrence inside the range. A
			// one-time schedule has its end date collapsed onto the start date before it is sent.
			if (_isSubRecurring)
			{
				if (ValidateSubRecuuring(Schedule))
				{
					if (Schedule.RecurringType == RecurringType.OneTimeSchedule)
					{
						Schedule.EndDate = Schedule.StartDate;
					}
					// The schedule is handed back through a "Schedule" message from this page,
					// then the modal closes. DisplayAlert and PopModalAsync are not awaited.
					MessagingCenter.Send<TransferPage, TransferScheduleModel>(this, "Schedule", Schedule);
					Navigation.PopModalAsync();
					return;
				}
				else
				{
					DisplayAlert(null, TransferResources.schedule_subrecurring_invalid, StringResources.button_ok);
					return;
				}
			}

			// When editing an existing schedule, the immediate type is refused.
			if(isScheduleEdit == true)
			{
				if(Schedule.RecurringType == RecurringType.Now)
				{
					DisplayAlert(null, "Recurring is invalid", StringResources.button_ok);
					return;
				}
				MessagingCenter.Send<TransferPage, TransferScheduleModel>(this, "Schedule", Schedule);
				Navigation.PopModalAsync();
			}
			else
			{
				MessagingCenter.Send<TransferPage, TransferScheduleModel>(this, "Schedule", Schedule);
				Navigation.PopModalAsync();
			}
		}

		/// <summary>
		/// Returns true when at least one run date falls between StartDate and EndDate, both ends
		/// included. Now and OneTimeSchedule always pass, any other type (Daily included) gives
		/// false, and any exception also leaves false.
		/// </summary>
		private bool ValidateSubRecuuring(TransferScheduleModel Schedule)
		{
			bool result = false;
			
			try
			{
				if (Schedule.RecurringType.Equals(RecurringType.Weekly))
				{
					// A span of seven days or more always contains every weekday, so the
					// day-by-day scan is skipped.
					if (Schedule.EndDate.Subtract(Schedule.StartDate).TotalDays >= 7)
					{
						result = true;
					}
					else
					{
						// The Order stored in WeeklyDate runs 1 (Monday) to 7 (Sunday); % 7 turns
						// it into a DayOfWeek value, where Sunday is 0.
						DayOfWeek dayOfWeek = (DayOfWeek)(Schedule.WeeklyDate % 7);

						// Walks each date from start to end. Days + 1 includes the end date. For
						// example, a Wednesday start, a Friday end and WeeklyDate 5 check
						// Wednesday, Thursday and Friday, and Friday matches.
						if (Enumerable.Range(0, Schedule.EndDate.Subtract(Schedule.StartDate).Days + 1)
						.Select(d => Schedule.StartDate.AddDays(d))
						.Where(dt => dt.DayOfWeek == dayOfWeek).Count() > 0)
						{
							result = true;
						}
					}
				}
				else if (Schedule.RecurringType.Equals(RecurringType.Monthly))
				{
					// A span of 31 days or more always contains every day number from 1 to 31.
					if (Schedule.EndDate.Subtract(Schedule.StartDate).TotalDays >= 31)
					{
						result = true;
					}
					else
					{
						// A MonthlyDate of 99 counts any of days 28 to 31 as a match. For example,
						// the 25th to the 3rd of the next month with MonthlyDate 1 matches on the
						// 1st.
						int[] selectedDay = (Schedule.MonthlyDate == 99) ? new int[] { 28, 29, 30, 31 } : new int[] { Schedule.MonthlyDate };

						if (Enumerable.Range(0, Schedule.EndDate.Subtract(Schedule.StartDate).Days + 1)
						.Select(d => Schedule.StartDate.AddDays(d))
						.Where(dt => selectedDay.Contains(dt.Date.Day)).Count() > 0)
						{
							result = true;
						}
					}
				}
				else if (Schedule.RecurringType.Equals(RecurringType.OneTimeSchedule)
					|| Schedule.RecurringType.Equals(RecurringType.Now))
				{
					result = true;
				}
			}
			catch (Exception)
			{

			}

			return result;
		}

		/// <summary>
		/// Lists each date of the given month in order. A leap-year February gives 29 entries.
		/// </summary>
		private static List<DateTime> GetDates(int year, int month)
		{
			return Enumerable.Range(1, DateTime.DaysInMonth(year, month))  // Days: 1, 2 ... 31 etc.
							 .Select(day => new DateTime(year, month, day)) // Map each day to a date
							  .ToList(); // Load dates into a list
		}

		/// <summary>
		/// Builds the fund icon URL from the server address, service path, icon folder and asset
		/// company code, plus a default icon URL. Both are cached for six hours. A failed cast of
		/// ToAccount or a bad URI leaves both images unchanged.
		/// </summary>
		public void GetAssetCompImage()
		{
			try
			{
				var mutualFundInfoEntity = (MutualFundInfoEntity)ToAccount;

				// One asset company code is replaced by another before the icon file name is
				// built.
				string AssetCompany = mutualFundInfoEntity.AssetCompany == "PHA" ? "KKP" : mutualFundInfoEntity.AssetCompany;
				var pathAssetImage = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + AssetCompany + ".png";
				var pathDefaultAssetImage = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + "iconDefault.png";

				ToAccountImage.Source = new UriImageSource
				{
					Uri = new Uri(pathAssetImage),
					CachingEnabled = true,
					CacheValidity = new TimeSpan(6, 0, 0)
				};

				ToAccountDefaultImage.Source = new UriImageSource
				{
					Uri = new Uri(pathDefaultAssetImage),
					CachingEnabled = true,
					CacheValidity = new TimeSpan(6, 0, 0)
				};
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Reformats the amount with grouping and two decimals once focus leaves, for example
		/// "1234.5" becomes "1,234.50". Existing commas are stripped first so parsing works.
		/// Unparseable text becomes "0.00" and empty text stays empty.
		/// </summary>
		private void entAmount_Unfocused(object sender, FocusEventArgs e)
		{
			#region entFormatNumber_Unfocused
			double _number = 0;

			string _decimalFormat = "###,##0.00";

			TxtEntryNumber = TxtEntryNumber.Replace(",", "");


			try
			{
				_number = Double.Parse(TxtEntryNumber);
			}
			catch (Exception ex)
			{
				_number = 0;
			}

			TxtEntryNumber = (!string.IsNullOrEmpty(TxtEntryNumber)) ? _number.ToString(_decimalFormat) : "";
			#endregion
		}

		/// <summary>
		/// Credit cards show the available credit limit, with null treated as 0, and an entity in
		/// error shows a blank label. Other accounts show the display balance. A null balance
		/// throws on .Value and the exception is swallowed, so the label keeps its old text.
		/// </summary>
		public void GetCurrencyAccountLabel(AccountEntity entity)
		{
			try
			{
				var balance = AccountUtils.GetDisplayBalance(entity);

				if (entity.AccType == AccountType.CreditCard)
				{
					balance = entity.AvailCreditLimit ?? 0.00M;

					if (balance == null || (entity.IsError() == true))
					{
						FromAccountCurrencyLabel.Text = "";
					}
					else
					{
						FromAccountCurrencyLabel.Text = balance.Value.ToString("N2", CultureInfo.InvariantCulture);
					}
				}
				else
				{
					FromAccountCurrencyLabel.Text = balance.Value.ToString("N2", CultureInfo.InvariantCulture);
				}
			}
			catch (Exception)
			{ }
		}

		/// <summary>
		/// Counts the accounts that can fund this fund purchase. By default these are the saving,
		/// current, eSaving and DSaving types.
		/// </summary>
		public static int GetAccountList(AccountList accountList, MutualFundInfoEntity mutualFundInfoEntity)
		{
			List<AccountEntity> accounts = new List<AccountEntity>();
			List<AccountType> allowAccType = new List<AccountType>();
			int count = 0;
			try
			{
				allowAccType.AddRange(new AccountType[] { AccountType.Saving, AccountType.Current, AccountType.eSaving, AccountType.DSaving });

				// Credit-card purchases allow only Current and CreditCard accounts, plus one extra
				// KeyinCC entry. For example, two current accounts and one card give 4. Any
				// exception, such as a null list, returns 0.
				if (mutualFundInfoEntity.BuyFromCreditCard)
				{
					allowAccType.Add(AccountType.CreditCard);
					allowAccType.Remove(AccountType.Saving);
					allowAccType.Remove(AccountType.eSaving);
					allowAccType.Remove(AccountType.DSaving);
				}

				accounts = accountList.Account.Where(acc => allowAccType.Contains(acc.AccType)).ToList();

				if (mutualFundInfoEntity.BuyFromCreditCard)
				{
					accounts.Add(new AccountEntity() { AccType = AccountType.KeyinCC, AccGroup = AccountGroup.Owner });
				}

				count = accounts.Count;
			}
			catch (Exception)
			{

			}
			return count;
		}

		/// <summary>
		/// Asks whether to refuse this bill only or, when bill alerts are active, to block all
		/// bills from this biller. Without active alerts only the single-bill option is offered,
		/// and the single-bill rejection always runs.
		/// </summary>
		public async void Refuse_to_pay_Clicked(object sender, EventArgs e)
		{
			var billerName = (PrinoMex.Current.Language == "th" ? tranEntity.ToAccNameTH : tranEntity.ToAccNameTH);

			bool isAcceptThisBillOnly;
			if (tranEntity.IsActivateBillAlert == false)
			{
				isAcceptThisBillOnly = await CustomActionAlert.DisplayAlert(BillAlertResources.refuse_to_pay_header.Replace("@BillerName", billerName), 
							BillAlertResources.refuse_to_pay_message, BillAlertResources.refuse_to_pay_only_bill, false);
			}
			else
			{
				isAcceptThisBillOnly = await CustomActionAlert.DisplayAlert(BillAlertResources.refuse_to_pay_header.Replace("@BillerName", billerName), 
							BillAlertResources.refuse_to_pay_message, BillAlertResources.refuse_to_pay_only_bill, BillAlertResources.refuse_to_pay_all_bill, false, DestructionPosition.Right, false);
			}
			if (isAcceptThisBillOnly || tranEntity.IsActivateBillAlert == false)
			{
				// The waiting sign covers only the server call and is removed before the result
				// alert. Either outcome leaves the page through onBackProcessBillAlert.
				FullWaitingSign.ShowWaitingSign(this);
				var response = await PrinoMex.Current.Connection.RejectBillAlertByRTPRefId(tranEntity.RTPReferenceID);
				FullWaitingSign.RemoveWaitingSign(this);
				if (!response.IsError())
				{
					await this.DisplayAlert("", BillAlertResources.refuse_to_pay_accept_this_bill_success, BillAlertResources.refuse_to_pay_ok);
				}
				else
				{
					await this.DisplayAlert("", response.ErrorMessage, BillAlertResources.refuse_to_pay_ok);
				}

				onBackProcessBillAlert();
			}
			else
			{
				// The other choice blocks all bills by reference ID instead of rejecting one.
				FullWaitingSign.ShowWaitingSign(this);
				var response = await PrinoMex.Current.Connection.BlockedBillAlertByRTPRefId(tranEntity.RTPReferenceID);
				FullWaitingSign.RemoveWaitingSign(this);
				if (!response.IsError())
				{

					await this.DisplayAlert("", BillAlertResources.refuse_to_pay_accept_all_bill_success, BillAlertResources.refuse_to_pay_ok);
				}
				else
				{
					await this.DisplayAlert("", response.ErrorMessage, BillAlertResources.refuse_to_pay_ok);
				}

				onBackProcessBillAlert();
			}
		}

		/// <summary>
		/// Pay later makes no server call; it only leaves the page.
		/// </summary>
		public void Pay_later_Clicked(object sender, EventArgs e)
		{
			onBackProcessBillAlert();
		}

		/// <summary>
		/// Opens the note editor as a modal, seeded with the current note and its length limit.
		/// </summary>
		public void NoteBillAlert_Tapped(object sender, EventArgs e)
		{
			Navigation.PushModalAsync(new TransferNotePage(Note, MaxLengthNote));
		}


		/// <summary>
		/// When true, leaving the bill-alert flow goes to the overview page instead of popping back
		/// one page.
		/// </summary>
		public bool isBillAlertPushFlow { get; set; }
		public void onBackProcessBillAlert()
		{
			if (isBillAlertPushFlow)
			{
				NavigationUtils.GoToOverviewPage();
			}
			else
			{

				Navigation.PopAsync();
			}

		}

    }
}
