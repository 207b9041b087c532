/*
 * Collects and checks the address part of an account-opening form, then submits the form. Tapping
 * the current or office address either offers an action sheet that copies an existing address into
 * FormData, or opens JHWAddressFormPopupPage with FormData to edit it. IsNextPage checks the
 * entries, pickers and addresses. NextButton_OnClicked then applies per-field length limits and
 * runs three server calls in order: an email check, a KYC level check and a KYC save. An error at
 * any step ends the chain; on success the KYC id is stored in PrinoMex.Current and the next page
 * depends on the returned FATCA flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
	public partial class JHWOpenAccountFormPage : ContentPage
	{
		/// <summary>
		/// Handles a tap on the current (contact) address. If CurrentLabel has no usable text, an
		/// action sheet offers two choices: copy the ID card address or open the address form. Once
		/// the label shows an address, a tap goes straight to the form.
		/// </summary>
		private async void OnCurrentEditValue(object sender, EventArgs eventArgs)
		{
			try
			{
				var emptyValueLabel = false;
				// Empty or whitespace-only text counts as no address, so a label holding "  "
				// still gets the action sheet.
				if (!string.IsNullOrEmpty(CurrentLabel.Text) && !string.IsNullOrWhiteSpace(CurrentLabel.Text))
				{
					emptyValueLabel = false;
				}
				else
				{
					emptyValueLabel = true;
				}

				if (emptyValueLabel)
				{
					var title = JHWResources.reviewopenaccountform_currentaddress;
					var addressArray = new string[]
					{
						JHWResources.openaccountcusinfopage_action_sheet_1,
						JHWResources.openaccountcusinfopage_action_sheet_3
					};

					// The returned button text is matched by text against the option strings. The
					// cancel text matches neither option, so cancelling leaves FormData unchanged.
					var action = await DisplayActionSheet(title, JHWResources.existingkma_button_cancel, null, addressArray);
					if (action.Equals(addressArray[0]))
					{
						// Fields are copied only when the ID card address has full text.
						// UpdateNextButton still runs either way, so the button state is refreshed
						// even when nothing was copied.
						if (!string.IsNullOrEmpty(FormData.IDCardAddressFull))
						{
							updateContactAddress = true;
							FormData.ContactAddressAddrNo = FormData.IDCardAddressAddrNo;
							FormData.ContactAddressMoo = FormData.IDCardAddressMoo;
							FormData.ContactAddressBuilding = FormData.IDCardAddressBuilding;
							FormData.ContactAddressSoi = FormData.IDCardAddressSoi;
							FormData.ContactAddressRoad = FormData.IDCardAddressRoad;
							FormData.ContactAddressSubdistrict = FormData.IDCardAddressSubdistrict;
							FormData.ContactAddressDistrict = FormData.IDCardAddressDistrict;
							FormData.ContactAddressProvince = FormData.IDCardAddressProvince;
							FormData.ContactAddressZipCode = FormData.IDCardAddressZipCode;
							FormData.ContactAddressFull = FormData.IDCardAddressFull;
							// With the label filled, a later tap takes the else branch and opens
							// the form instead of the action sheet.
							CurrentLabel.Text = FormData.IDCardAddressFull;
						}
						UpdateNextButton();
					}
					if (action.Equals(addressArray[1]))
					{
						var jhwAddressFormPopupPage = new JHWAddressFormPopupPage()
						{
							TitleName = CurrentAddressHeaderLabel.Text,
							Type = AddressType.Contact,
							AddressInfo = FormData
						};
						await Navigation.PushAsync(jhwAddressFormPopupPage);
					}
				}
				else
				{
					var jhwAddressFormPopupPage = new JHWAddressFormPopupPage()
					{
						TitleName = CurrentAddressHeaderLabel.Text,
						Type = AddressType.Contact,
						AddressInfo = FormData
					};
					await Navigation.PushAsync(jhwAddressFormPopupPage);
				}


			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// Office counterpart of OnCurrentEditValue with three options. The first copies the ID
		/// card address, the second copies the contact address, and the third opens the address
		/// form with AddressType.Office.
		/// </summary>
		private async void OnOfficeEditValue(object sender, EventArgs eventArgs)
		{
			try
			{
				var emptyValueLabel = false;
				if (!string.IsNullOrEmpty(OfficeLabel.Text) && !string.IsNullOrWhiteSpace(OfficeLabel.Text))
				{
					emptyValueLabel = false;
				}
				else
				{
					emptyValueLabel = true;
				}

				if (emptyValueLabel)
				{
					var title = JHWResources.reviewopenaccountform_officeaddress;
					var addressArray = new string[]
					{
						JHWResources.openaccountcusinfopage_action_sheet_1,
						JHWResources.openaccountcusinfopage_action_sheet_2,
						JHWResources.openaccountcusinfopage_action_sheet_3
					};

					var action = await DisplayActionSheet(title, JHWResources.existingkma_button_cancel, null, addressArray);
					if (action.Equals(addressArray[0]))
					{
						if (!string.IsNullOrEmpty(FormData.IDCardAddressFull))
						{
							updateOfficeAddress = true;
							FormData.OfficeAddressAddrNo = FormData.IDCardAddressAddrNo;
							FormData.OfficeAddressMoo = FormData.IDCardAddressMoo;
							FormData.OfficeAddressBuilding = FormData.IDCardAddressBuilding;
							FormData.OfficeAddressSoi = FormData.IDCardAddressSoi;
							FormData.OfficeAddressRoad = FormData.IDCardAddressRoad;
							FormData.OfficeAddressSubdistrict = FormData.IDCardAddressSubdistrict;
							FormData.OfficeAddressDistrict = FormData.IDCardAddressDistrict;
							FormData.OfficeAddressProvince = FormData.IDCardAddressProvince;
							FormData.OfficeAddressZipCode = FormData.IDCardAddressZipCode;
							FormData.OfficeAddressFull = FormData.IDCardAddressFull;
							OfficeLabel.Text = FormData.IDCardAddressFull;
						}
						UpdateNextButton();
					}
					if (action.Equals(addressArray[1]))
					{
						// This copy needs ContactAddressFull to be set. If the contact address
						// hasn't been chosen yet, this option changes nothing and only
						// UpdateNextButton runs.
						if (!string.IsNullOrEmpty(FormData.ContactAddressFull))
						{
							updateOfficeAddress = true;
							FormData.OfficeAddressAddrNo = FormData.ContactAddressAddrNo;
							FormData.OfficeAddressMoo = FormData.ContactAddressMoo;
							FormData.OfficeAddressBuilding = FormData.ContactAddressBuilding;
							FormData.OfficeAddressSoi = FormData.ContactAddressSoi;
							FormData.OfficeAddressRoad = FormData.ContactAddressRoad;
							FormData.OfficeAddressSubdistrict = FormData.ContactAddressSubdistrict;
							FormData.OfficeAddressDistrict = FormData.ContactAddressDistrict;
							FormData.OfficeAddressProvince = FormData.ContactAddressProvince;
							FormData.OfficeAddressZipCode = FormData.ContactAddressZipCode;
							FormData.OfficeAddressFull = FormData.ContactAddressFull;
							OfficeLabel.Text = FormData.ContactAddressFull;
						}
						UpdateNextButton();
					}
					if (action.Equals(addressArray[2]))
					{
						var jhwAddressFormPopupPage = new JHWAddressFormPopupPage()
						{
							TitleName = OfficeAddressHeaderLabel.Text,
							Type = AddressType.Office,
							AddressInfo = FormData
						};
						await Navigation.PushAsync(jhwAddressFormPopupPage);
					}
				}
				else
				{
					var jhwAddressFormPopupPage = new JHWAddressFormPopupPage()
					{
						TitleName = OfficeAddressHeaderLabel.Text,
						Type = AddressType.Office,
						AddressInfo = FormData
					};
					await Navigation.PushAsync(jhwAddressFormPopupPage);
				}


			}
			catch (Exception ex)
			{
			}
		}


		private async void BackButton_Clicked(object sender, EventArgs eventArgs)
		{
			// Replaces the navigation stack with the status page instead of popping, so the user
			// lands on JHWStatusPage rather than the previous page.
			await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWStatusPage(), 0);
		}

		/// <summary>
		/// Returns true only when every listed entry and picker passes and the address rules hold.
		/// All lines are reset to gray first so that marks from an earlier attempt don't linger.
		/// </summary>
		private bool IsNextPage()
		{
			FirstNameEntry.ModeLineColor = ColorLineEntry.Gray;
			LastNameEntry.ModeLineColor = ColorLineEntry.Gray;
			SexPicker.ModeLineColor = ColorLineEntry.Gray;
			StatusPicker.ModeLineColor = ColorLineEntry.Gray;
			JobPicker.ModeLineColor = ColorLineEntry.Gray;
			IncomePicker.ModeLineColor = ColorLineEntry.Gray;
			SalaryPicker.ModeLineColor = ColorLineEntry.Gray;
			ObjectivePicker.ModeLineColor = ColorLineEntry.Gray;
			SourcePicker.ModeLineColor = ColorLineEntry.Gray;
			EmailEntry.ModeLineColor = ColorLineEntry.Gray;

			// The checks are joined with &&, so evaluation stops at the first control
			// Helper.ValidateNotNull rejects and later controls are not checked in that call.
			if (Helper.ValidateNotNull(FirstNameEntry) && Helper.ValidateNotNull(LastNameEntry) && Helper.ValidateNotNull(SexPicker)
				&& Helper.ValidateNotNull(StatusPicker) && Helper.ValidateNotNull(JobPicker) && Helper.ValidateNotNull(IncomePicker)
				&& Helper.ValidateNotNull(SalaryPicker) && Helper.ValidateNotNull(ObjectivePicker) && Helper.ValidateNotNull(SourcePicker)
			    && Helper.ValidateNotNull(EmailEntry)
				)
			{
				// The ID card and contact addresses are both required. A value that is empty after
				// Trim, such as "   ", fails.
				if (!string.IsNullOrEmpty(FormData.IDCardAddressFull.GetValueOrDefault("").Trim())
					&& !string.IsNullOrEmpty(FormData.ContactAddressFull.GetValueOrDefault("").Trim()))
				{
					// The office address counts only when requiredOfficeAddress is true. When it
					// is false, this test passes whatever OfficeAddressFull holds.
					if ((requiredOfficeAddress && !string.IsNullOrEmpty(FormData.OfficeAddressFull.GetValueOrDefault("").Trim())) ||
						 !requiredOfficeAddress)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Marks the entry red and returns false when IsNoValue reports no text; otherwise it sets
		/// the line gray and returns true.
		/// </summary>
		private bool ValidateNotNull(SyrorelEntryLineColor lineColor)
		{
			if (lineColor.Text.IsNoValue())
			{
				lineColor.ModeLineColor = ColorLineEntry.Gray;
				lineColor.ModeLineColor = ColorLineEntry.Red;
				return false;
			}
			else
			{
				lineColor.ModeLineColor = ColorLineEntry.Gray;
				return true;
			}
		}

		/// <summary>
		/// The picker's selected item is turned into a string and rejected when it is the null or
		/// "please select" option. Rejected pickers get a red line, accepted ones a gray line.
		/// </summary>
		public static bool ValidateNotNull(SyrorelBindablePicker lineColor)
		{
			if (SelectOptionModel.IsOptionOfNullOrPleaseSelect(lineColor.SelectedItem.ObjToStr()))
			{
				lineColor.ModeLineColor = ColorLineEntry.Gray;
				lineColor.ModeLineColor = ColorLineEntry.Red;
				return false;
			}
			else
			{
				lineColor.ModeLineColor = ColorLineEntry.Gray;
				return true;
			}

		}
		/// <summary>
		/// Runs only after IsNextPage passes. The length limits are checked next, in a fixed order:
		/// ID card, then contact, then office. Within each address the order is number, building,
		/// road, and the first field over its limit shows one alert and stops.
		/// </summary>
		private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
		{
			if (IsNextPage())
			{

				// Limits: address number 15, building 40, road 25. With `?.`, a null field gives
				// no length and passes. For example, an IDCardAddressAddrNo of 16 characters fills
				// {address} with the identity-address text, {field} with the address-number text
				// and {length} with "15".
				if (FormData.IDCardAddressAddrNo?.Length > 15)
				{
					var msgError = JHWResources.openaccountform_error_field_length.Replace("{address}", JHWResources.openaccountform_identityaddress)
						.Replace("{field}", JHWResources.addressformpopup_addressno).Replace("{length}", "15");
					await DisplayAlert(null, msgError, StringResources.button_ok);
					return;
				}

				if (FormData.IDCardAddressBuilding?.Length > 40)
				{
					var msgError = JHWResources.openaccountform_error_field_length.Replace("{address}", JHWResources.openaccountform_identityaddress)
						.Replace("{field}", JHWResources.addressformpopup_village).Replace("{length}", "40");
					await DisplayAlert(null, msgError, StringResources.button_ok);
					return;
				}

				if (FormData.IDCardAddressRoad?.Length > 25)
				{
					var msgError = JHWResources.openaccountform_error_field_length.Replace("{address}", JHWResources.openaccountform_identityaddress)
						.Replace("{field}", JHWResources.addressformpopup_road).Replace("{length}", "25");
					await DisplayAlert(null, msgError, StringResources.button_ok);
					return;
				}

				if (FormData.ContactAddressAddrNo?.Length > 15)
				{
					var msgError = JHWResources.openaccountform_error_field_length.Replace("{address}", JHWResources.openaccountform_currentaddress)
						.Replace("{field}", JHWResources.addressformpopup_addressno).Replace("{length}", "15");
					await DisplayAlert(null, msgError, StringResources.button_ok);
					return;
				}

				if (FormData.ContactAddressBuilding?.Length > 40)
				{
					var msgError = JHWResources.openaccountform_error_field_length.Replace("{address}", JHWResources.openaccountform_currentaddress)
						.Replace("{field}", JHWResources.addressformpopup_village).Replace("{length}", "40");
					await DisplayAlert(null, msgError, StringResources.button_ok);
					return;
				}

				if (FormData.ContactAddressRoad?.Length > 25)
				{
					var msgError = JHWResources.openaccountform_error_field_length.Replace("{address}", JHWResources.openaccountform_currentaddress)
						.Replace("{field}", JHWResources.addressformpopup_road).Replace("{length}", "25");
					await DisplayAlert(null, msgError, StringResources.button_ok);
					return;
				}

				// Office fields are length-checked even when requiredOfficeAddress is false; an
				// office field that is null passes.
				if (FormData.OfficeAddressAddrNo?.Length > 15)
				{
					var msgError = JHWResources.openaccountform_error_field_length.Replace("{address}", JHWResources.openaccountform_officeaddress)
						.Replace("{field}", JHWResources.addressformpopup_addressno).Replace("{length}", "15");
					await DisplayAlert(null, msgError, StringResources.button_ok);
					return;
				}

				if (FormData.OfficeAddressBuilding?.Length > 40)
				{
					var msgError = JHWResources.openaccountform_error_field_length.Replace("{address}", JHWResources.openaccountform_officeaddress)
						.Replace("{field}", JHWResources.addressformpopup_village).Replace("{length}", "40");
					await DisplayAlert(null, msgError, StringResources.button_ok);
					return;
				}

				if (FormData.OfficeAddressRoad?.Length > 25)
				{
					var msgError = JHWResources.openaccountform_error_field_length.Replace("{address}", JHWResources.openaccountform_officeaddress)
						.Replace("{field}", JHWResources.addressformpopup_road).Replace("{length}", "25");
					await DisplayAlert(null, msgError, StringResources.button_ok);
					return;
				}

				// The waiting sign is removed on each error branch and on the success path before
				// any dialog or navigation, so the page isn't left blocked.
				FullWaitingSign.ShowWaitingSign(this);
				// The network calls run on a background task that is not awaited, so this handler
				// returns right away. The results are handled on the UI thread through
				// Device.BeginInvokeOnMainThread.
				Task.Run(async () =>
				{
					var transactionId = PrinoMex.Current.JHWTransactionID;
					var guidTransactionId = PrinoMex.Current.JHWGuidTransactionID;

					// This is the first of three sequential calls that share the same transaction
					// ID and GUID from PrinoMex.Current.
					var checkEmailExistingSYROREL = await PrinoMex.Current.Connection.CheckEmailExistingSYROREL(transactionId, guidTransactionId, EmailEntry.Text);

					Device.BeginInvokeOnMainThread(async () =>
				   {
					   // Each call's errors follow the same pattern. When IsUnsuccessPage is true,
					   // the stack is replaced with JHWUnsuccessPage; otherwise an error dialog is
					   // shown and the user stays on this page.
					   if (checkEmailExistingSYROREL.IsError())
					   {
						   FullWaitingSign.RemoveWaitingSign(this);
						   if (checkEmailExistingSYROREL.IsUnsuccessPage == true)
						   {
							   await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(checkEmailExistingSYROREL), 1);
						   }
						   else
						   {
							   await ErrorUtils.ShowErrorDialog(this, checkEmailExistingSYROREL);
						   }
					   }
					   else
					   {
						   // The same code is sent to the KYC level check and, after that check
						   // passes, saved as FormData.OccupationType.
						   var _BUSINESS_TYPE = "001064";
                           // The full name is built as "Title First Last" with single spaces, for
                           // example "Mr A B". The occupation and income IDs are looked up by
                           // picker SelectedIndex, so OCCUPATIONList and SOURCE_OF_INCOMEList must
                           // be in the same order as their pickers' items.
                           var checkKYCLevel = await PrinoMex.Current.Connection.CheckKYCLevel(transactionId, guidTransactionId, FormData.FirstNameTH, FormData.CitizenID, string.Format("{0} {1} {2}", FormData.TitleTH, FormData.FirstNameTH, FormData.LastNameTH), FormData.LastNameTH, _BUSINESS_TYPE,
							OCCUPATIONList[JobPicker.ctrPicker.SelectedIndex].ListOfValueID,
							SOURCE_OF_INCOMEList[IncomePicker.ctrPicker.SelectedIndex].ListOfValueID, FormData.Nationality);

						   if (checkKYCLevel.IsError())
						   {
							   FullWaitingSign.RemoveWaitingSign(this);
							   if (checkKYCLevel.IsUnsuccessPage == true)
							   {
								   await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(checkKYCLevel), 1);
							   }
							   else
							   {
								   await ErrorUtils.ShowErrorDialog(this, checkKYCLevel);
							   }
						   }
						   else
						   {
							   // OccupationType is set after the KYC check and before
							   // SaveOpenAccKYC, so the saved form carries the business type code.
							   FormData.OccupationType = _BUSINESS_TYPE;
							   var saveOpenAccKYC = await PrinoMex.Current.Connection.SaveOpenAccKYC(transactionId, guidTransactionId, FormData);

							   if (saveOpenAccKYC.IsError())
							   {
								   FullWaitingSign.RemoveWaitingSign(this);
								   if (saveOpenAccKYC.IsUnsuccessPage == true)
								   {
									   await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(saveOpenAccKYC), 1);
								   }
								   else
								   {
									   await ErrorUtils.ShowErrorDialog(this, saveOpenAccKYC);
								   }
							   }
							   else
							   {
								   // The returned ResultID becomes the shared KYC ID for later
								   // pages, and the stored start and expire times are cleared.
								   PrinoMex.Current.JHWKycID = saveOpenAccKYC.ResultID;
								   PrinoMex.Current.JHWStartDateTime = null;
								   PrinoMex.Current.JHWExpireDateTime = null;

								   FullWaitingSign.RemoveWaitingSign(this);
								   var _doFatcaFlag = saveOpenAccKYC.DoFatcaFlag;
								   // DoFatcaFlag is read with .Value. When it is true, the FATCA
								   // question page follows; otherwise the review page is next.
								   if (_doFatcaFlag.Value)
								   {
									   await Navigation.PushAsync(new JHWFatcaQAPage());
								   }
								   else
								   {
									   await Navigation.PushAsync(new JHWReviewOpenAccountFormPage());
								   }
							   }
						   }
					   }
				   });

				});
			}
		}

		/// <summary>
		/// Returning true marks the hardware back press as handled, so it doesn't leave this page.
		/// The on-screen back button (BackButton_Clicked) is the way out.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			return true;
		}
	}
}
