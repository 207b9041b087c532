/*
 * Collects and checks the personal details from a citizen card (title, Thai first and last name,
 * citizen ID, birth date, card expiry or life-long status, and laser ID) inside an NDID
 * account-opening flow. On its first appearance the page fetches the title list and a prefilled
 * customer profile off the UI thread, then fills the form on the main thread. Each input handler
 * cleans and reformats its text and then calls UpdateNextButton, which enables Next only when
 * every field passes. Next sends the details to CheckAndSaveCustomerProfile and then
 * CheckValidateData, and the results of those calls choose the next page.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.SAL.DBContext;
using BrasaRex.Views.Content;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID.CoachMarks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NDIDPersonalInfoPage : ContentPage
	{
		/// <summary>
		/// Backs the binding for the Next button; only UpdateNextButton sets it.
		/// </summary>
		private bool _isNextButtonEnabled;
		public bool IsNextButtonEnabled
		{
			get => _isNextButtonEnabled;
			set
			{
				_isNextButtonEnabled = value;
				OnPropertyChanged(nameof(IsNextButtonEnabled));
			}
		}

		/// <summary>
		/// Busy flag for the Next request: it is raised before the request and cleared in the
		/// main-thread callback after every branch.
		/// </summary>
		private bool _isShowWaitingSign;
		public bool IsShowWaitingSign
		{
			get => _isShowWaitingSign;
			set
			{
				_isShowWaitingSign = value;
				OnPropertyChanged(nameof(IsShowWaitingSign));
			}
		}
		/// <summary>
		/// Set at the end of the first load callback, on success or error alike, so a later
		/// appearance neither reloads the data nor overwrites the user's edits.
		/// </summary>
		private bool _dataLoaded;

		/// <summary>
		/// A picker always holds some date, so this flag records that a birth date was really
		/// chosen, either by the user or from the profile.
		/// </summary>
		private bool _birthDateSelected;
		private bool _expiryDateSelected;

		/// <summary>
		/// These two lists run in parallel: entry i of availablePrefixes is the display name of the
		/// ID at entry i of availablePrefixIds, so a picker index reads the ID directly.
		/// </summary>
		private List<string> availablePrefixes;
		private List<string> availablePrefixIds;

		/// <summary>
		/// Mirrors LifeLongCardCheckBox; while it is true, no expiry date is required and the fixed
		/// far date below is sent in its place.
		/// </summary>
		private bool _isLifeLongCard;

		private DateTime lifeLongCardExpiredDate = new DateTime(9999, 12, 31);

		public NDIDPersonalInfoPage()
		{
			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);

			// On Android only, this queues the calendar coach-mark popup when the page is built.
			CoachMarksPopup();
		}

		protected override void OnAppearing()
		{
			if (PrinoMex.Current.CurrentFlowName == 1)
			{
				PrinoMex.Current.PostPageView("ApplyNewAccounWithNdidDopaVerification", "ApplyNewAccountWithNdid");
			}
			else if (PrinoMex.Current.CurrentFlowName == 2) //Flow ApplyNewUser
			{
				PrinoMex.Current.PostPageView("ApplyNewUserDopaVerification", "ApplyNewUser");
			}

			base.OnAppearing();

			// The waiting sign is removed on the background task before the UI callback runs; the
			// form is filled only inside BeginInvokeOnMainThread.
			if (!_dataLoaded)
			{
				FullWaitingSign.ShowWaitingSign(this);
				Task.Run(async () =>
				{
					var lovResult = await PrinoMex.Current.Connection.GetLOV("TITLE_NAME");
					var result = await PrinoMex.Current.Connection.GetCustomerProfile(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

					FullWaitingSign.RemoveWaitingSign(this);

					Device.BeginInvokeOnMainThread(async () =>
					{
						// A profile error is handled before a title-list error, and only a profile
						// error can replace this page with NDIDUnsuccessPage.
						if (result.IsError())
						{
							if (result.IsUnsuccessPage == true)
							{
								await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 1);
							}
							else
							{
								await ErrorUtils.ShowErrorDialog(this, result);
							}
						}
						else if (lovResult.IsError())
						{
							await ErrorUtils.ShowErrorDialog(this, lovResult);
						}
						else
						{
							if (lovResult.ListOfValues != null)
							{
								List<string> tempListNames = new List<string>();
								List<string> tempListIds = new List<string>();
								foreach (var item in lovResult.ListOfValues)
								{
									// Title names follow the app language, Thai names for "th" and
									// English names otherwise, while the IDs stay the same.
									string listName = PrinoMex.Current.Language == "th" ? item.ListOfValueNameTH : item.ListOfValueNameEN;
									tempListNames.Add(listName);
									tempListIds.Add(item.ListOfValueID);
								}
								availablePrefixes = tempListNames;
								availablePrefixIds = tempListIds;
								PrefixPicker.ItemsSource = availablePrefixes;
							}

							if (result.CustomerTitleTH != null)
							{
								var index = availablePrefixIds?.IndexOf(result.CustomerTitleTH);
								// Index 0 is never taken as a chosen title, here or in
								// UpdateNextButton, so a profile title that sits at index 0 leaves
								// the picker unselected.
								if (index > 0)
								{
									PrefixPicker.SelectedIndex = (int)index;
								}
							}
							if (result.CustomerFirstNameTH != null)
							{
								FirstNameEntry.Text = result.CustomerFirstNameTH;
							}
							if (result.CustomerLastNameTH != null)
							{
								LastNameEntry.Text = result.CustomerLastNameTH;
							}
							if (result.CustomerCitizenID != null)
							{
								CitizenIDEntry.Text = result.CustomerCitizenID;
							}
							if (result.CustomerDOB != null)
							{
								DobPicker.Date = result.CustomerDOB;
								// A prefilled birth date counts as chosen even though DOBChanged
								// may not fire for it.
								_birthDateSelected = true;
							}
						}
						_dataLoaded = true;
					});
				});
			}
		}


		/// <summary>
		/// Recomputes IsNextButtonEnabled from the current control values, and every input handler
		/// calls it. The expiry test groups as ((expiry selected and formatted) and not past) or
		/// life-long, so a life-long card passes without any date.
		/// </summary>
		private void UpdateNextButton()
		{
			string citizenID = CitizenIDEntry.Text;
			string titleID = (availablePrefixIds != null && PrefixPicker.ctrPicker.SelectedIndex > 0) ?
				availablePrefixIds[PrefixPicker.ctrPicker.SelectedIndex] : null;
			string firstName = FirstNameEntry.Text;
			string lastName = LastNameEntry.Text;
			string dob = ExtentionStaticClass.ToDateStringFormat(DobPicker.Date, 1);
			string expiryDate = _expiryDateSelected ? ExtentionStaticClass.ToDateStringFormat(ExpiryDatePicker.Date, 1) : null;
			string laserID = LaserIDEntry.Text;
			bool isValidExpiryDate = false;

			if (_expiryDateSelected && !_isLifeLongCard)
			{
				// The expiry date passes when it is not earlier than the current time; for a
				// life-long card isValidExpiryDate stays false and the _isLifeLongCard term
				// decides instead.
				isValidExpiryDate = DateTime.Compare((DateTime)ExpiryDatePicker.Date, DateTime.Now) < 0 ? false : true;
			}

			IsNextButtonEnabled = IsValidCitizenID(citizenID) && !string.IsNullOrEmpty(titleID) && !string.IsNullOrEmpty(firstName) &&
										!string.IsNullOrEmpty(lastName) && _birthDateSelected && !string.IsNullOrEmpty(dob) &&        
										((_expiryDateSelected && !string.IsNullOrEmpty(expiryDate)) && isValidExpiryDate || _isLifeLongCard) &&
										IsValidLaserID(laserID);
		}

		private void Prefix_Changed(object sender, EventArgs eventArgs)
		{
			UpdateNextButton();
		}

		private bool firstnameUpdating;
		private void FirstName_Changed(object sender, EventArgs eventArgs)
		{
			// If assigning Text raises this event again, the flag makes that nested call return at
			// once, which stops the loop.
			if (firstnameUpdating) return;
			firstnameUpdating = true;

			StringBuilder newText = new StringBuilder();
			foreach (char c in FirstNameEntry.Text)
			{
				// Only characters in U+0E01–U+0E39 and U+0E40–U+0E4C of the Unicode Thai block are
				// kept, so Latin letters, digits and spaces are dropped.
				if ((c >= 0x0E01 && c <= 0x0E39) || (c >= 0x0E40 && c <= 0x0E4C))
					newText.Append(c);
			}

			string result = newText.ToString();

			if (result != FirstNameEntry.Text)
			{
				FirstNameEntry.Text = result;
			}

			UpdateNextButton();
			firstnameUpdating = false;
		}

		private bool lastnameUpdating;
		private void LastName_Changed(object sender, EventArgs eventArgs)
		{
			if (lastnameUpdating) return;
			lastnameUpdating = true;

			StringBuilder newText = new StringBuilder();
			foreach (char c in LastNameEntry.Text)
			{
				if ((c >= 0x0E01 && c <= 0x0E39) || (c >= 0x0E40 && c <= 0x0E4C))
					newText.Append(c);
			}

			string result = newText.ToString();

			if (result != LastNameEntry.Text)
			{
				LastNameEntry.Text = result;
			}

			UpdateNextButton();
			lastnameUpdating = false;
		}

		private bool citizenIdUpdating = false;
		private void CitizenID_Changed(object sender, TextChangedEventArgs eventArgs)
		{
			if (citizenIdUpdating) return;
			citizenIdUpdating = true;

			StringBuilder newText = new StringBuilder();
			// Existing dashes are stripped and digits alone are kept, so the dashes are rebuilt
			// from scratch on every change.
			foreach (char c in CitizenIDEntry.Text.Replace("-", ""))  // remove all "-"
			{
				if (c >= '0' && c <= '9')
					newText.Append(c);
			}

			string result = newText.ToString();
			// Dashes are inserted from the highest position down so that earlier inserts do not
			// shift later positions. Example: "1234567890123" becomes "1234567890-12-3", then
			// "12345-67890-12-3", then "1-2345-67890-12-3".
			if (result.Length > 12)
				result = result.Insert(12, "-");
			if (result.Length > 10)
				result = result.Insert(10, "-");
			if (result.Length > 5)
				result = result.Insert(5, "-");
			if (result.Length > 1)
				result = result.Insert(1, "-");

			if (result != CitizenIDEntry.Text)
			{
				CitizenIDEntry.Text = result;
			}

			UpdateNextButton();
			citizenIdUpdating = false;
		}

		/// <summary>
		/// Valid only when exactly 13 characters remain after the dashes are removed.
		/// </summary>
		private bool IsValidCitizenID(string citizen)
		{
			if (string.IsNullOrEmpty(citizen)) return false;
			citizen = citizen.Replace("-", "");
			return citizen.Length == 13;
		}

		/// <summary>
		/// Valid only when exactly 12 characters remain after the dashes are removed.
		/// </summary>
		private bool IsValidLaserID(string laser)
		{
			if (string.IsNullOrEmpty(laser)) return false;
			laser = laser.Replace("-", "");
			return laser.Length == 12;
		}

		private bool laserIdUpdating = false;
		private void LaserID_Changed(object sender, TextChangedEventArgs eventArgs)
		{
			if (laserIdUpdating) return;
			laserIdUpdating = true;

			StringBuilder newText = new StringBuilder();
			// Input is upper-cased before filtering, so lowercase letters are kept as capitals,
			// and only A–Z and 0–9 survive.
			foreach (char c in LaserIDEntry.Text.ToUpper().Replace("-", "")) // remove all "-"
			{
				if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z'))
					newText.Append(c);
			}

			string result = newText.ToString();
			// Example: "AB1234567890" becomes "AB12345678-90" after the insert at 10, then
			// "AB1-2345678-90" after the insert at 3.
			if (result.Length > 10)
				result = result.Insert(10, "-");
			if (result.Length > 3)
				result = result.Insert(3, "-");

			// The keyboard stays Text for the first two characters and switches to Numeric once
			// two or more characters are present.
			LaserIDEntry.EntryKeyborad = result.Replace("-", "").Length >= 2 ? Keyboard.Numeric : Keyboard.Text;

			if (result != LaserIDEntry.Text)
			{
				LaserIDEntry.Text = result;
			}

			LaserIDEntry.EntryKeyborad = result.Replace("-", "").Length >= 2 ? Keyboard.Numeric : Keyboard.Text;
			UpdateNextButton();
			laserIdUpdating = false;
		}


		private void DOBChanged(object sender, EventArgs eventArgs)
		{
			// Any birth date change can show or hide the life-long option, so ShowLifeLongStack
			// runs before the button check.
			_birthDateSelected = true;
			ShowLifeLongStack();
			UpdateNextButton();
		}

		private void ExpiryDateChanged(object sender, EventArgs eventArgs)
		{
			// Choosing an expiry date always unchecks the life-long box, because
			// _expiryDateSelected is true here.
			_expiryDateSelected = true;
			if (ExpiryDatePicker.Date != null)
			{
				LifeLongCardCheckBox.IsChecked = !_expiryDateSelected;
				_isLifeLongCard = LifeLongCardCheckBox.IsChecked;
			}
			UpdateNextButton();
		}


		private void LaserIDIcon_Tapped(object sender, EventArgs eventArgs)
		{
			DisplayAlert(null, NDIDResources.personalinfo_laserid_info, StringResources.button_ok);
		}

		private async void BackButton_Clicked(object sender, EventArgs eventArgs)
		{
			
			// Unless NDIDStatusPage is on top, pages below this one are removed until the one
			// beneath is NDIDProductDetailPage or ContentDetailPage, or until two pages remain.
			// Example: [Root, ContentDetailPage, A, B, this] ends as [Root, ContentDetailPage,
			// NDIDStatusPage].
			if (!(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDStatusPage))
			{
				while (Navigation.NavigationStack.Count > 2)
				{
					var previousView = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
					if (previousView is NDIDProductDetailPage || previousView is ContentDetailPage)
						break;
					Navigation.RemovePage(previousView);
				}
				await Navigation.PushAsync(new NDIDStatusPage(), false);
				Navigation.RemovePage(this);
			}
		}

		private void NextButton_OnClicked(object sender, EventArgs eventArgs)
		{
			PrinoMex.Current.EvdemexEvent("mtd.id_card", "MTD Online", "", "Click next in citizen card info page", DateTime.Now);
			// The handler does nothing unless a page of this type is on top, so a tap after
			// navigation has moved on is ignored.
			if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDPersonalInfoPage)
			{
				string citizenID = CitizenIDEntry.Text;
				string titleTH = (availablePrefixIds != null && PrefixPicker.ctrPicker.SelectedIndex > 0) ?
					availablePrefixIds[PrefixPicker.ctrPicker.SelectedIndex] : null;
				string firstNameTH = FirstNameEntry.Text;
				string lastNameTH = LastNameEntry.Text;
				string dateOfBirthTH = ExtentionStaticClass.ToDateStringFormat(DobPicker.Date, 1);
				// For a life-long card the fixed lifeLongCardExpiredDate is sent, formatted with
				// the extra false argument; otherwise the picker's expiry date is sent.
				string cardExpiredDateTH = _isLifeLongCard
					? ExtentionStaticClass.ToDateStringFormat(lifeLongCardExpiredDate.Date, 1, false)
					: ExtentionStaticClass.ToDateStringFormat(ExpiryDatePicker.Date, 1);
				string laser = LaserIDEntry.Text;

				// Dashes are display-only, so the citizen ID and laser ID are sent as bare
				// characters.
				if (laser != null)
				{
					laser = laser.Replace("-", "");
				}
				if (citizenID != null)
				{
					citizenID = citizenID.Replace("-", "");
				}

				IsShowWaitingSign = true;
				Task.Run(async () =>
				{
					var result = await PrinoMex.Current.Connection.CheckAndSaveCustomerProfile(
						PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, citizenID,
						titleTH, firstNameTH, lastNameTH, dateOfBirthTH, cardExpiredDateTH, laser);

					Device.BeginInvokeOnMainThread(async () =>
					{
						if (result.IsError())
						{
							if (PrinoMex.Current.CurrentFlowName == 1)
							{
								PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidDopaVerificationFail", result.ErrorMessage);
							}
							else if (PrinoMex.Current.CurrentFlowName == 2) //Flow ApplyNewUser
							{
								PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserDopaVerificationFail", result.ErrorMessage);
							}

							// M0387 and the unsuccess flag each replace this page, while any other
							// error shows a dialog first.
							if (result.ErrorCode == "M0387")
							{
								await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDExistingCustomerPage(), 1);
							}
							else if (result.IsUnsuccessPage == true)
							{
								await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 1);
							}
							else
							{
								await ErrorUtils.ShowErrorDialog(this, result);
								if (result.ErrorCode == "M0386")
								{
									// The product ID is read before ClearNDIDData runs so that
									// ContentDetailPage can still be opened for that product.
									var productID = PrinoMex.Current.NDIDProductID;
									NDIDUtils.ResetLanguage(this);
									PrinoMex.Current.ClearNDIDData();
									if (PrinoMex.Current.CurrentFlowName == 1)
										PrinoMex.Current.FlagFlowNew = false;

									await NavigationUtils.PushAndRemoveNavigationStack(this, new ContentDetailPage(productID), 1);
								}
							}
						}
						else
						{
							// This runs only after the profile was saved without error. A false
							// Result, or an ALTTS approval update that fails, leads to
							// NDIDConfirmIdentitySelectPage.
							var check = await PrinoMex.Current.Connection.CheckValidateData(
								PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

							if (check.Result)
							{
								if (check.ResultValue == "ALTTS")
								{
									if (PrinoMex.Current.CurrentFlowName == 1)
									{
										PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip", "ApplyNewAccountUseExistingDipChip", "Y");
									}
									else if (PrinoMex.Current.CurrentFlowName == 2) //Flow ApplyNewUser
									{
										PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip", "ApplyNewUserUseExistingDipChip", "Y");
									}
									// ALTTS marks the alternate trust source and the
									// ExistingDipChip flow, and NDIDOpenAccountFormPage opens only
									// if UpdateApproveStatusByrefNo succeeds.
									PrinoMex.Current.NDIDAltTrustSource = true;
									PrinoMex.Current.CurrentFlowNameALTTS = (int)DTO.FlowName.ExistingDipChip;
									var altts = await PrinoMex.Current.Connection.UpdateApproveStatusByrefNo(
											PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

									if (!altts.IsError())
									{
										await Navigation.PushAsync(new NDIDOpenAccountFormPage());
									}
									else
									{
										await Navigation.PushAsync(new NDIDConfirmIdentitySelectPage(false));
									}
								}
								else if (check.ResultValue == "AS")
								{
									if (PrinoMex.Current.CurrentFlowName == 1)
									{
										PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingNDID", "ApplyNewAccountUseExistingNDID", "Y");
									}
									else if (PrinoMex.Current.CurrentFlowName == 2) //Flow ApplyNewUser
									{
										PrinoMex.Current.PostEvent("ApplyNewUserWithExistingNDID", "ApplyNewUserUseExistingNDID", "Y");
									}
									// AS clears the alternate trust source, sets the ExistingNDID
									// flow and goes straight to NDIDOpenAccountFormPage; any other
									// ResultValue leaves the page where it is.
									PrinoMex.Current.NDIDAltTrustSource = false;
									PrinoMex.Current.CurrentFlowNameALTTS = (int)DTO.FlowName.ExistingNDID;
									await Navigation.PushAsync(new NDIDOpenAccountFormPage());
								}
							}
							else
							{
								await Navigation.PushAsync(new NDIDConfirmIdentitySelectPage(false));
							}
						}
						IsShowWaitingSign = false;
					});
				});
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the hardware back button, so only BackButton_Clicked
			// navigates back.
			return true;
		}

		private void CoachMarksPopup()
		{

			if (Device.RuntimePlatform == "Android")
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					PopupNavigation.Instance.PushAsync(new CalendarCoachMarksPopupPage(), false);
				});
			}
		}

		private void FirstNameIcon_Tapped(object sender, EventArgs eventArgs)
		{
			DisplayAlert(null, NDIDResources.personalinfo_laserid_info, StringResources.button_ok);
		}
		private void ShowLifeLongStack() {
			var now = DateTime.Now;
			// The life-long option is shown once the current time is at or past the birth date
			// plus 66 years. Example: a person born 70 years ago sees it, and one born 60 years
			// ago does not.
			var feature = DobPicker.Date.Value.AddYears(66);
			bool result = DateTime.Compare(now, feature) < 0 ? false : true;

			LifeLongCardStack.IsVisible = result;
		}

		private void LifeLongCardCheckBox_Checked(object sender, EventArgs e)
		{
			_isLifeLongCard = LifeLongCardCheckBox.IsChecked;
			if (_isLifeLongCard)
			{
				// Checking the box clears the expiry date and its selected flag, so the expiry
				// term in UpdateNextButton depends on _isLifeLongCard alone.
				_expiryDateSelected = false;
				ExpiryDatePicker.Date = null;
			}
			UpdateNextButton();
		}
	}
}
