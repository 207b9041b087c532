/*
 * Handles the amount-entry step of the transfer page and the schedule choices for mutual-fund
 * transfers. Typed amounts are reformatted into a grouped integer part with at most two decimals,
 * and each change refreshes the Next button. For mutual funds, the schedule paths first load
 * RSPMasterModel.Current, refuse scheduling inside the configured downtime window, and narrow the
 * one-time and recurring options by asset company, transaction type and a credit-card rule. They
 * then either open TransferSchedulePage or fill this page's own pickers through SetSchedule. The
 * remaining methods adjust visibility, layout bounds and the EnterAmount state for the fund, FSS
 * and coop variants of the page.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.Services.Transfers;
using BrasaRex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Resources;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Services.Analytics;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.RSPMutualFund;

namespace BrasaRex.Views.Transfer
{
	public partial class TransferPage : ContentPage
	{
		private void entAmount_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Only non-empty text refreshes the Next button; clearing the entry leaves the button
			// as it was.
			if (!string.IsNullOrEmpty(e.NewTextValue))
			{
				UpdateNextButton();
			}
		}




		/// <summary>
		/// Rewrites the typed amount into a display string in TxtEntryNumber. For example,
		/// "1,234.567" splits into "1,234" and "567", the integer part becomes 1234 and the
		/// decimals are cut to "56". The result is "1,234.56" where the culture groups with commas.
		/// Only the first two pieces of the split are used, so any text after a second dot is
		/// dropped.
		/// </summary>
		private void EntryNumber_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				string value = e.NewTextValue;
				string[] splitByDot = new string[2];
				string dataValue = "";
				string decimalValue = "";
				double doubleDataValue = 0;
				string format = "###,##0";

				if (!string.IsNullOrWhiteSpace(value))
				{
					MessageAmountLabel.IsVisible = true;
					splitByDot = value.Split(new char[] { '.' });  // Result: ('1,234', '99')

					if (splitByDot.Length > 1) // น่าจะกดจุดทศนิยมแล้ว
					{
						dataValue = splitByDot[0];       //150 
						decimalValue = splitByDot[1];    //1200

						dataValue = dataValue.Replace(",", "");     //150

						// The limit is on digit count after the commas are removed, not on the
						// numeric value.
						if (dataValue.Length > 10)       //  format eg. 9999999.99     just(10)   ->  is max value
						{
							dataValue = dataValue.Remove(10);
						}
						if (decimalValue.Length > 2)    //  format eg. 999999.99     just(2)   ->  is max value 99
						{
							decimalValue = decimalValue.Remove(2);
						}

						// An empty integer part, as in ".5", makes Parse throw. The empty catch
						// below then swallows it, and UpdateNextButton is not reached for that
						// keystroke.
						doubleDataValue = double.Parse(dataValue);    // 150

						// The decimal part is appended as typed, so "150." keeps its trailing dot
						// and "150.5" is not padded to two digits.
						TxtEntryNumber = doubleDataValue.ToString(format) + "." + decimalValue; //to display
					}
					else // ยังไม่กดจุดทศนิยม
					{
						dataValue = splitByDot[0];       //150 

						dataValue = dataValue.Replace(",", "");     //150

						// Without a dot, TxtEntryNumber is only written when the digits exceed
						// ten; shorter input keeps its commas exactly as typed.
						if (dataValue.Length > 10)       //  format eg. 9999999.99     just(10)   ->  is max value
						{
							TxtEntryNumber = dataValue.Remove(10);
						}
					}
				}
				else // คนพิมพ์ลบ
				{
					MessageAmountLabel.IsVisible = false;
				}

				UpdateNextButton();
			}
			catch (Exception)
			{
			}
		}

		async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// The recurring panel is toggled only when the downtime check returns no error;
			// otherwise its message is shown and visibility stays unchanged.
			var returnValue = await PrinoMex.Current.Connection.CheckRSPDownTime();
			if (!returnValue.IsError())
			{
				if (!SetRecurring.IsVisible)
				{
					SetRecurring.IsVisible = true;
				}
				else
				{
					SetRecurring.IsVisible = false;
				}
			}
			else
			{
				await DisplayAlert("", returnValue.ErrorMessage, StringResources.error_button_ok);
			}


		}

		/// <summary>
		/// Mutual-fund transfers run the downtime, asset-company and credit-card checks before
		/// opening TransferSchedulePage with its last two flags true. Every other transfer opens
		/// the page directly with those flags false.
		/// </summary>
		public async void Schedule_Tapped(object sender, EventArgs e)
		{
			if (IsMutualFund)
			{
				FullWaitingSign.ShowWaitingSign(this);

				await RSPMasterModel.Current.Init();
				// isDeposit ends true when the current time falls in the downtime window or the
				// downtime setting cannot be parsed; either way scheduling is refused below.
				bool isDeposit = false;
				bool isAllowSchedule = true;
				if (RSPMasterModel.Current != null && RSPMasterModel.Current.RSPDownTime != null && RSPMasterModel.Current.RSPDownTime.ConfigValue.Length > 1)
				{
					// The setting is read as "start-end". When it has no '-' the array has one
					// element, and the setting is handled like one that does not parse.
					string[] arrRSPDownTime = RSPMasterModel.Current.RSPDownTime.ConfigValue.Split('-');
					if (arrRSPDownTime != null && arrRSPDownTime.Length > 0)
					{
						TimeSpan startTime, endTime;
						// Both halves must parse as hh:mm:ss. A value with only one half, or with
						// a bad time, counts as downtime through the else branch.
						if (arrRSPDownTime.Length > 1 && TimeSpan.TryParseExact(arrRSPDownTime[0], @"hh\:mm\:ss", theCultureInfo, out startTime) &&
							TimeSpan.TryParseExact(arrRSPDownTime[1], @"hh\:mm\:ss", theCultureInfo, out endTime))
						{
							if (IsCurrentTimeBetween(startTime, endTime))
							{
								isDeposit = true;
							}
						}
						else
						{
							isDeposit = true;
						}
					}
				}
				if (!isDeposit)
				{
					var Fromaccount = FromAccount as MutualFundInfoEntity;
					var Toaccount = ToAccount as MutualFundInfoEntity;

					// FromAccount is checked first; ToAccount is only examined when FromAccount is
					// not a MutualFundInfoEntity. For "KSM" funds, sells and switches use
					// FromAccount and buys use ToAccount.
					if (Fromaccount != null)
					{
						if (Fromaccount.AssetCompany.GetValueOrDefault("").ToUpper() == "KSM")
							if (Fromaccount.tranType == TransactionType.SwitchFund || Fromaccount.tranType == TransactionType.SellFund)
							{
								// While editing an existing one-time schedule, only the one-time
								// option stays available; in every other "KSM" case the one-time
								// option is removed.
								if (isEditRSPMutualFund && this.Schedule.RecurringType == RecurringType.OneTimeSchedule)
								{
									ScheduleRecurringEnabled = false;
									ScheduleOnceEnabled = true;
								}
								else
								{
									ScheduleOnceEnabled = false;
								}
							}
					}
					else if (Toaccount != null)
					{
						if (Toaccount.AssetCompany.GetValueOrDefault("").ToUpper() == "KSM")
							if (Toaccount.tranType == TransactionType.BuyFund)
							{
								if (isEditRSPMutualFund && this.Schedule.RecurringType == RecurringType.OneTimeSchedule)
								{
									ScheduleRecurringEnabled = false;
									ScheduleOnceEnabled = true;
								}
								else
								{
									ScheduleOnceEnabled = false;
								}
							}
					}
					// The month and week lists feed the recurring-date pickers, so scheduling
					// needs both to be present and non-empty.
					if ((RSPMasterModel.Current != null) && (RSPMasterModel.Current.ListOfMonth != null) && (RSPMasterModel.Current.ListOfWeek != null) &&
					(RSPMasterModel.Current.ListOfMonth.ListOfValues != null) && (RSPMasterModel.Current.ListOfWeek.ListOfValues != null) &&
					(RSPMasterModel.Current.ListOfMonth.ListOfValues.Count > 0) && (RSPMasterModel.Current.ListOfWeek.ListOfValues.Count > 0))
					{
						if (isEditRSPMutualFund)
						{
							MutualFundInfoEntity accountTo = new MutualFundInfoEntity();
							if (FromAccount is AccountEntity)
							{
								accountTo.accEntity = FromAccount as AccountEntity;
							}
							// When the AllowCrecard setting is "N", a credit-card source account
							// blocks the schedule.
							if (RSPMasterModel.Current.AllowCrecard.ConfigValue.ToUpperInvariant().Equals("N") && accountTo != null && accountTo.accEntity != null)
							{
								if (accountTo.accEntity.AccType.Equals(AccountType.CreditCard))
								{
									isAllowSchedule = false;
								}
							}
							if (isAllowSchedule)
							{
								// In edit mode the "now" option is passed as false and the page is
								// flagged as editing a schedule.
								var next = new TransferSchedulePage(Schedule, false, ScheduleOnceEnabled, ScheduleRecurringEnabled, true, true);
								next.isScheduleEdit = true;
								await Navigation.PushModalAsync(next);
							}
							else
							{
								await DisplayAlert("", StringResources.not_allow_rsp, StringResources.error_button_ok);
							}

						}
						else
						{
							MutualFundInfoEntity accountTo = new MutualFundInfoEntity();
							if (FromAccount is AccountEntity)
							{
								accountTo.accEntity = FromAccount as AccountEntity;
							}
							if (RSPMasterModel.Current.AllowCrecard.ConfigValue.ToUpperInvariant().Equals("N") && accountTo != null && accountTo.accEntity != null)
							{
								if (accountTo.accEntity.AccType.Equals(AccountType.CreditCard))
								{
									isAllowSchedule = false;
								}
							}
							if (isAllowSchedule)
							{
								var next = new TransferSchedulePage(Schedule, ScheduleNowEnabled, ScheduleOnceEnabled, ScheduleRecurringEnabled, true, true);
								await Navigation.PushModalAsync(next);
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
				else
				{
					await DisplayAlert("", TransferResources.transfer_rsp_downtime_notify, StringResources.error_button_ok);
				}
				// Reached after every mutual-fund branch, including the alert paths, so the
				// waiting sign is removed whether or not navigation happened.
				FullWaitingSign.RemoveWaitingSign(this);
			}
			else
			{
				var next = new TransferSchedulePage(Schedule, ScheduleNowEnabled, ScheduleOnceEnabled, ScheduleRecurringEnabled, false, false);
				await Navigation.PushModalAsync(next);
			}
		}


		/// <summary>
		/// Applies the same downtime and option rules as Schedule_Tapped, but fills this page's own
		/// pickers through SetSchedule instead of navigating. The three enabled flags are reset to
		/// true on each call. During downtime nothing is set and no alert is shown.
		/// </summary>
		private async void Schedule_SetUp()
		{
			await RSPMasterModel.Current.Init();
			ScheduleNowEnabled = true;
			ScheduleOnceEnabled = true;
			ScheduleRecurringEnabled = true;
			bool isDeposit = false;
			bool isAllowSchedule = true;
			if (RSPMasterModel.Current != null && RSPMasterModel.Current.RSPDownTime != null && RSPMasterModel.Current.RSPDownTime.ConfigValue.Length > 1)
			{
				string[] arrRSPDownTime = RSPMasterModel.Current.RSPDownTime.ConfigValue.Split('-');
				if (arrRSPDownTime != null && arrRSPDownTime.Length > 0)
				{
					TimeSpan startTime, endTime;
					if (arrRSPDownTime.Length > 1 && TimeSpan.TryParseExact(arrRSPDownTime[0], @"hh\:mm\:ss", theCultureInfo, out startTime) &&
						TimeSpan.TryParseExact(arrRSPDownTime[1], @"hh\:mm\:ss", theCultureInfo, out endTime))
					{
						if (IsCurrentTimeBetween(startTime, endTime))
						{
							isDeposit = true;
						}
					}
					else
					{
						isDeposit = true;
					}
				}
			}

			if (!isDeposit)
			{
				// Unlike Schedule_Tapped, only ToAccount is examined here, and the "KSM"
				// restriction applies to switch and sell rather than buy.
				var Toaccount = ToAccount as MutualFundInfoEntity;
				if (Toaccount != null)
					if (Toaccount.AssetCompany.GetValueOrDefault("").ToUpper() == "KSM")
						if (Toaccount.tranType == TransactionType.SwitchFund || Toaccount.tranType == TransactionType.SellFund)
						{
							if (isEditRSPMutualFund && this.Schedule.RecurringType == RecurringType.OneTimeSchedule)
							{
								ScheduleRecurringEnabled = false;
								ScheduleOnceEnabled = true;
							}
							else
							{
								ScheduleOnceEnabled = false;
							}
						}
				if ((RSPMasterModel.Current != null) && (RSPMasterModel.Current.ListOfMonth != null) && (RSPMasterModel.Current.ListOfWeek != null) &&
				(RSPMasterModel.Current.ListOfMonth.ListOfValues != null) && (RSPMasterModel.Current.ListOfWeek.ListOfValues != null) &&
				(RSPMasterModel.Current.ListOfMonth.ListOfValues.Count > 0) && (RSPMasterModel.Current.ListOfWeek.ListOfValues.Count > 0))
				{
					if (isEditRSPMutualFund)
					{
						// The credit-card rule here reads the account held by ToAccount, not
						// FromAccount.
						if (RSPMasterModel.Current.AllowCrecard.ConfigValue.ToUpperInvariant().Equals("N") && Toaccount != null && Toaccount.accEntity != null)
						{
							if (Toaccount.accEntity.AccType.Equals(AccountType.CreditCard))
							{
								isAllowSchedule = false;
							}
						}
						if (isAllowSchedule)
						{
							SetSchedule(Schedule, false, ScheduleOnceEnabled, ScheduleRecurringEnabled, isNoDaily: true, isSubRecurring: true);
						}
						else
						{
							await DisplayAlert("", StringResources.not_allow_rsp, StringResources.error_button_ok);
						}

					}
					else
					{
						if (RSPMasterModel.Current.AllowCrecard.ConfigValue.ToUpperInvariant().Equals("N") && Toaccount != null && Toaccount.accEntity != null)
						{
							if (Toaccount.accEntity.AccType.Equals(AccountType.CreditCard))
							{
								isAllowSchedule = false;
							}
						}
						if (isAllowSchedule)
						{
							SetSchedule(Schedule, ScheduleNowEnabled, ScheduleOnceEnabled, ScheduleRecurringEnabled, isNoDaily: true, isSubRecurring: true);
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

		public void Note_Tapped(object sender, EventArgs e)
		{
			// The push is not awaited, so the handler returns before the note page is shown.
			Navigation.PushModalAsync(new TransferNotePage(Note, MaxLengthNote));
		}

		public void AmountHeaderLabel_Tapped(object sender, EventArgs e)
		{
			// Forwards the tap to any subscribers of AmountHeaderLabelTapped, keeping the original
			// sender.
			AmountHeaderLabelTapped?.Invoke(sender, e);
		}

		public void SetAmountHeaderLabel(string txt)
		{
			AmountHeaderLabel.Text = txt;
		}

		/// <summary>
		/// With the schedule row hidden, the note icon, image and label take over the layout bounds
		/// the schedule row would use.
		/// </summary>
		public void HideSchedule()
		{
			ScheduleIconLabel.IsVisible = false;
			ScheduleIconImageWrapper.IsVisible = false;
			ScheduleDetailLabel.IsVisible = false;
			ScheduleValueLabel.IsVisible = false;
			AbsoluteLayout.SetLayoutBounds(NoteIconLabel, new Rectangle(0, 0.5, 1, 18));
			AbsoluteLayout.SetLayoutBounds(NoteIconImageWrapper, new Rectangle(0, 0.5, 1, 50));
			AbsoluteLayout.SetLayoutBounds(NoteDetailLabel, new Rectangle(0, 0.5, 1, 19));
		}

		void UpdateAmountSelectionView()
		{
			// Runs on the UI thread because it changes view visibility. A non-null
			// _availableAmounts list replaces the number pad with the preset-amount picker.
			Device.BeginInvokeOnMainThread(() =>
			{
				if (_availableAmounts != null)
				{
					AmountSelectionView.AvailableAmounts = _availableAmounts;
					NumPad.IsVisible = false;
					AmountSelectionView.IsVisible = true;
					AmountSelectionLabel.IsVisible = true;
					EnterAmountButton.IsVisible = _showEnterAmountButton;
				}
				else
				{
					NumPad.IsVisible = true;
					AmountSelectionView.IsVisible = false;
					AmountSelectionLabel.IsVisible = false;
					EnterAmountButton.IsVisible = false;
				}
			});
		}

		public void EnterAmountButton_Clicked(object sender, EventArgs e)
		{
			// Clears the typed amount and the preset amounts, then re-evaluates the Next button
			// for the empty amount.
			Amount = "";
			AvailableAmounts = null;
			UpdateNextButton();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		public async Task ReloadData()
		{
			FromAccountSelectionView fromAccountSelection =
				FromAccountSelectionView as FromAccountSelectionView;
			if (fromAccountSelection != null)
			{
				// The token source is never cancelled, so the refresh always runs to completion.
				CancellationTokenSource cts = new CancellationTokenSource();
				await fromAccountSelection.Refresh(cts.Token);
			}
		}

		/// <summary>
		/// Turns the preview into its mutual-fund form: the note row is hidden, the schedule row
		/// takes its bounds, and the preview message matches transType, with a generic text for any
		/// other type.
		/// </summary>
		public void RSPUpdateDisplay()
		{
			NoteIconLabel.IsVisible = false;
			NoteIconImageWrapper.IsVisible = false;
			NoteDetailLabel.IsVisible = false;
			AbsoluteLayout.SetLayoutBounds(ScheduleIconLabel, new Rectangle(0, 0.5, 1, 18));
			AbsoluteLayout.SetLayoutBounds(ScheduleIconImageWrapper, new Rectangle(0, 0.5, 1, 50));
			AbsoluteLayout.SetLayoutBounds(ScheduleValueLabel, new Rectangle(0, 0.5, 1, 19));
			AbsoluteLayout.SetLayoutBounds(ScheduleDetailLabel, new Rectangle(0, 0.5, 1, 22));
			AbsoluteLayout.SetLayoutBounds(ScheduleEditStrack, new Rectangle(0.5, 0.5, 1, 22));
			LinePreview.TranslationY = -10;
			MessagePreviewLabel.IsVisible = true;
			if (transType == TransactionType.BuyFund)
			{
				MessagePreviewLabel.Text = TransferResources.transfer_rsp_notify_subscript;
			}
			else if (transType == TransactionType.SellFund)
			{
				MessagePreviewLabel.Text = TransferResources.transfer_rsp_notify_redeem;
			}
			else if (transType == TransactionType.SwitchFund)
			{
				MessagePreviewLabel.Text = TransferResources.transfer_rsp_notify_switch;
			}
			else
			{
				MessagePreviewLabel.Text = TransferResources.transfer_rsp_notify;
			}
			// In edit mode, the current schedule is shown, the cross-border section and available
			// balance are hidden, and the recurring panel is forced visible.
			if (isEditRSPMutualFund)
			{
				UpdateScheduleDisplay();
				STAmount.IsVisible = true;
				STCrossBorder.IsVisible = false;
				AvailableLabel.IsVisible = false;
				if (!SetRecurring.IsVisible)
				{
					SetRecurring.IsVisible = true;
				}

			}
		}

		/// <summary>
		/// Moves the title and account panel up by 10 and the pointer down by 10 (subtracting -10
		/// adds 10). It also gives the small to-account label a height of 30 and a bold style.
		/// </summary>
		public void FSSUpdateDisplay()
		{
			double movingValue = -10;
			Rectangle rectTitle = AbsoluteLayout.GetLayoutBounds(PageTitleLabel);
			Rectangle rectAccountSelectionPanel = AbsoluteLayout.GetLayoutBounds(AccountSelectionPanel);
			Rectangle rectPointer = AbsoluteLayout.GetLayoutBounds(Pointer);
			Rectangle rectToAccSmall = AbsoluteLayout.GetLayoutBounds(ToAccountSmallLabel);

			rectTitle.Y += movingValue;
			rectAccountSelectionPanel.Y += movingValue;
			rectPointer.Y -= movingValue;
			rectToAccSmall.Height = 30;

			AbsoluteLayout.SetLayoutBounds(PageTitleLabel, rectTitle);
			AbsoluteLayout.SetLayoutBounds(AccountSelectionPanel, rectAccountSelectionPanel);
			AbsoluteLayout.SetLayoutBounds(Pointer, rectPointer);
			AbsoluteLayout.SetLayoutBounds(ToAccountSmallLabel, rectToAccSmall);

			ToAccountSmallLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
		}

		public void UpdateDisplayCoop()
		{
			try
			{ 
			// Setting both current and minimum state to EnterAmount keeps back navigation from
			// returning to account selection.
			_currentState = TransferPageState.EnterAmount;
			_minimumState = TransferPageState.EnterAmount;

			Device.BeginInvokeOnMainThread(() =>
			{
				UpdateFromAccountDisplay();
				UpdateToAccountDisplay();
				UpdateBackNavigationBar();
				UpdateNextButton();

				UpdateAccountSelectionPanelVisibility();
				HideSchedule();

				NumPad.HasDotButton = MaximumFractionDigits > 0;

				Pointer.IsVisible = false;
				NumPad.TranslationX = 0;
				AmountSelectionView.TranslationX = 0;
				AmountSelectionLabel.TranslationX = 0;
				PreviewPanel.IsVisible = false;
				if (FromAccountSelectionView != null)
				{
					FromAccountSelectionView.IsVisible = false;
				}

				// Both branches end with the same result: the amount panels at offset 0, the
				// background and account panel raised by 55, the title transparent and the
				// to-account view hidden. The animated branch only reaches it over 250 ms.
				if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
				{
					Task.Run(() =>
					{
						// WaitAll blocks a thread-pool thread rather than the UI thread while the
						// five animations run together.
						Task.WaitAll(
								AmountPanel.TranslateTo(0, 0, 250),
								AmountEntryPanel.TranslateTo(0, 0, 250),
								BackgroundView.TranslateTo(0, -55, 250),
								AccountSelectionPanel.TranslateTo(0, -55, 250),
								PageTitleLabel.FadeTo(0, 250)
						);
					});
					if (ToAccountSelectionView != null)
					{
						// The fade steps opacity from 1 to 0 every 16 ms over 250 ms and hides the
						// view when it finishes.
						ToAccountSelectionView.Animate("fade",
								d =>
								{
									ToAccountSelectionView.Opacity = d;
								},
							1, 0, 16, 250, null,
							(arg1, arg2) =>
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
			});
		}
			catch (Exception ex)
			{
				throw ex;
			}

		}
		/// <summary>
		/// Both ends of the window count as inside. For start 22:00:00 and end 02:00:00, the window
		/// crosses midnight: 23:00 returns true and 12:00 returns false.
		/// </summary>
		bool IsCurrentTimeBetween(TimeSpan startTime, TimeSpan endTime)
		{
			//To handle week end time,  if value equals time check
			if (DateTime.Now.TimeOfDay == startTime)
			{
				return true;
			}
			// This check matters in the overnight case: at exactly endTime, the else branch below
			// would return false, because the time lies between endTime and startTime.
			if (DateTime.Now.TimeOfDay == endTime)
			{
				return true;
			}
			//End
			if (startTime <= endTime)
			// start and stop times are in the same day
			{
				if (DateTime.Now.TimeOfDay >= startTime && DateTime.Now.TimeOfDay <= endTime)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			// start and stop times are in different days
			{
				// In an overnight window, a time between endTime and startTime is outside the
				// window; every other time is inside.
				if (DateTime.Now.TimeOfDay >= endTime && DateTime.Now.TimeOfDay <= startTime)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Copies the given schedule into a new model and listens to its changes, so edits do not
		/// touch the caller's object. It then builds the picker items in a fixed order: never,
		/// one-time, then the recurring kinds.
		/// </summary>
		void SetSchedule(TransferScheduleModel schedule, bool scheduleNowEnabled = true, bool scheduleOnceEnabled = true, bool scheduleRecurringEnabled = true, bool isNoDaily = false, bool isSubRecurring = false)
		{
			// The earliest selectable date is tomorrow.
			MinDate = DateTime.Today.AddDays(1);
			this.Schedule = new TransferScheduleModel
			{
				RecurringType = schedule.RecurringType,
				StartDate = schedule.StartDate,
				EndDate = schedule.EndDate,
				WeeklyDate = schedule.WeeklyDate,
				MonthlyDate = schedule.MonthlyDate
			};
			this.Schedule.PropertyChanged += Schedule_PropertyChanged;
			_isNoDaily = isNoDaily;
			_isSubRecurring = isSubRecurring;
			_scheduleNowEnabled = scheduleNowEnabled;
			// "Never" is offered only when immediate transfer is allowed and an existing schedule
			// is not being edited.
			if (scheduleNowEnabled &&  !isScheduleEdit)
			{
				RecurringPicker.Items.Add(TransferResources.schedule_recurring_never);
			}

			// This test compares AssetCompany exactly, with no case change, unlike the ToUpper
			// checks above. For "KSM" it drops one-time and sets _RSPOneTimeEnabled to false.
			if (scheduleOnceEnabled && fundInfoEntity.AssetCompany != "KSM")
			{
				RecurringPicker.Items.Add(TransferResources.schedule_recurring_one_time);
			}
			else
			{
				_RSPOneTimeEnabled = false;
			}

			if (scheduleRecurringEnabled)
			{
				// With isNoDaily, daily is left out, and the monthly and weekly date pickers are
				// filled from the master model's lists in their stored order.
				if (isNoDaily)
				{
					RecurringPicker.Items.Add(TransferResources.schedule_recurring_weekly);
					RecurringPicker.Items.Add(TransferResources.schedule_recurring_monthly);
					if ((RSPMasterModel.Current != null) && (RSPMasterModel.Current.ListOfMonth != null) && (RSPMasterModel.Current.ListOfWeek != null))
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
					RecurringPicker.Items.Add(TransferResources.schedule_recurring_daily);
					RecurringPicker.Items.Add(TransferResources.schedule_recurring_weekly);
					RecurringPicker.Items.Add(TransferResources.schedule_recurring_monthly);
				}
			}

			// Raising RecurringType by hand makes the handler sync the controls with the copied
			// schedule's type before the recurring display is redrawn.
			Schedule_PropertyChanged(Schedule, new PropertyChangedEventArgs(nameof(TransferScheduleModel.RecurringType)));
			UpdateRecurringDisplay();
		}
	}
}
