/*
 * Moves address data between this popup's entries and pickers and the shared draft in
 * IFinSaveDraftModel.Instance.ESignSaveAllDataModel, and controls how the form looks and loads.
 * The integer addressType chooses one of three field groups: 0 writes the IDCard_ fields, 1 the
 * Current_ fields and 2 the Office_ fields. When the same-as-ID-card option is on,
 * SaveIDCardAddressToCurrentAddress or SaveIDCardAddressToOfficeAddress copy the IDCard_ values
 * already held in the draft instead of reading the form. ChangeStyle dims and empties the form in
 * that mode or reloads it otherwise, and OnAppearing sets the title and does the one-time setup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.IFin;
using System.Threading.Tasks;

namespace BrasaRex.Views.DigitalLending.ESignature
{
	public partial class ESignatureAddressFormPopupPage : ContentPage
	{
		#region Status
		/// <summary>
		/// Writes the form contents into the draft group chosen by addressType; any value other
		/// than 0, 1 or 2 matches no case and leaves the draft unchanged. Each group stores both
		/// the display name (the _Des fields) and the id from the selected sub-district, district,
		/// province and zipcode objects, which are dereferenced without checks, so each SelectObj
		/// field must hold a selection before this runs.
		/// </summary>
		private void SaveData()
		{
			switch (addressType)
			{
				case 0:
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address = AddressNoEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo = MooEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village = VillageEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi = SoiEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road = RoadEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des = SelectObjSubDistrict.NameTh;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District = SelectObjSubDistrict.SubDistrictId;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des = SelectObjDistrict.NameTh;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District = SelectObjDistrict.DistrictId;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des = SelectObjProvince.NameTh;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province = SelectObjProvince.ProvinceId;
					// The zipcode text goes to the _Des field and ZipcodeId to the code field, the
					// same name/id split used for the other location levels.
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des = SelectObjZipCode.Zipcode;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode = SelectObjZipCode.ZipcodeId;
					break;
				case 1:
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address = AddressNoEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo = MooEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village = VillageEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi = SoiEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road = RoadEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des = SelectObjSubDistrict.NameTh;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District = SelectObjSubDistrict.SubDistrictId;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des = SelectObjDistrict.NameTh;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District = SelectObjDistrict.DistrictId;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des = SelectObjProvince.NameTh;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province = SelectObjProvince.ProvinceId;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des = SelectObjZipCode.Zipcode;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode = SelectObjZipCode.ZipcodeId;
					// The checkbox state is kept outside the draft; OnAppearing reads it back on
					// the first load of the current-address form.
					SAL.PrinoMex.Current.IsCurrentAddressSameIDCardAddress = IsSameIDCardAddress;
					// The picker text is passed with the key ADDRESS_STATUS to GetLovId to get the
					// stored Address_Status, while the text itself goes to Address_Status_Des on
					// the next line.
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status = IFin.IFinHelper.GetLovId(Helper.ObjToStr(PickerRegisterAddressStatus.ctrPicker.SelectedItem), "ADDRESS_STATUS");
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des = PickerRegisterAddressStatus.ctrPicker.SelectedItem.ToString() ?? string.Empty;

					// Here both the code and the Thai label are compared exactly, including case,
					// against the picker's SelectedItem; any other status clears the
					// home-ownership fields so an earlier own-home choice does not stay in the
					// draft.
					if (PickerRegisterAddressStatus.SelectedItem.ToString() == "HOME_PERSONAL" || PickerRegisterAddressStatus.SelectedItem.ToString() == "บ้านตนเอง")
					{
						// IsInstallmentCompleted picks between two pairs, each storing a Thai
						// description together with its code.
						if (IsInstallmentCompleted)
						{
							IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = "ปลอดภาระ";
							IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = "BURDEN_FREE";
						}
						else
						{
							IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = "อยู่ระหว่างผ่อนชำระ";
							IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = "BETWEEN_INSTALLMENT";
						}
					}
					else
					{
						IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = string.Empty;
						IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = string.Empty;
					}
					break;
				case 2:
					// The office form also saves the company name, and VillageEntry's text is
					// stored as Office_Building, so one entry serves a different field here.
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name = CompanyNameEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address = AddressNoEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo = MooEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building = VillageEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi = SoiEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road = RoadEntry.Text;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des = SelectObjSubDistrict.NameTh;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District = SelectObjSubDistrict.SubDistrictId;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des = SelectObjDistrict.NameTh;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District = SelectObjDistrict.DistrictId;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des = SelectObjProvince.NameTh;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province = SelectObjProvince.ProvinceId;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des = SelectObjZipCode.Zipcode;
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode = SelectObjZipCode.ZipcodeId;
					// Saved outside the draft like the current-address flag, although OnAppearing
					// always starts the office form with this option off.
					SAL.PrinoMex.Current.IsOfficeAddressSameIDCardAddress = IsSameIDCardAddress;
					// Office title is written only when the status picker passes this check;
					// otherwise Office_Title and Office_Title_Des keep whatever the draft held
					// before.
					if (IFin.IFinHelper.ValidateNotNullWithoutRedLine(PickerOfficeAddressStatus))
					{
						IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des = Helper.ObjToStr(PickerOfficeAddressStatus.ctrPicker.SelectedItem);
						IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title = IFin.IFinHelper.GetLovId(Helper.ObjToStr(PickerOfficeAddressStatus.ctrPicker.SelectedItem), "OFFICE_TITLE");
					}
					// Office phone and extension are saved for the office form only.
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1 = Helper.ObjToStr(EntryOfficeAddPhone.Text);
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To = Helper.ObjToStr(EntryOfficeExtensionPhone.Text);
					break;
			}
		}

		/// <summary>
		/// Fills the Current_ fields from the IDCard_ values already in the draft, not from the
		/// form. Null text parts become an empty string while null province and zipcode values
		/// become "0"; for example, a draft with no ID-card province gives Current_Province "0" and
		/// Current_Province_Des "0". The address status still comes from the picker, since the
		/// ID-card group has no status of its own.
		/// </summary>
		private void SaveIDCardAddressToCurrentAddress()
		{
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des ?? "0";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province ?? "0";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des ?? "0";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode ?? "0";
			// Records the same-as-ID-card choice exactly as SaveData does for the current-address
			// form.
			SAL.PrinoMex.Current.IsCurrentAddressSameIDCardAddress = IsSameIDCardAddress;
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status = IFin.IFinHelper.GetLovId(Helper.ObjToStr(PickerRegisterAddressStatus.ctrPicker.SelectedItem), "ADDRESS_STATUS");
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des = Helper.ObjToStr(PickerRegisterAddressStatus.ctrPicker.SelectedItem);
			// Like SaveData, this method clears the Home_Personal fields when the status
			// is not own home, so earlier values do not stay in the draft. The code match ignores case;
			// the Thai text match is exact.
			if ("HOME_PERSONAL".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem), StringComparison.OrdinalIgnoreCase) || "บ้านตนเอง".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem)))
			{
				if (IsInstallmentCompleted)
				{
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = "ปลอดภาระ";
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = "BURDEN_FREE";
				}
				else
				{
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = "อยู่ระหว่างผ่อนชำระ";
					IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = "BETWEEN_INSTALLMENT";
				}
			}
			else
			{
				IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = string.Empty;
				IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = string.Empty;
			}
		}

		/// <summary>
		/// Office counterpart of the copy above: company name, title and phones still come from the
		/// form, while the address parts and their empty or "0" defaults come from the IDCard_
		/// fields, with IDCard_Village landing in Office_Building.
		/// </summary>
		private void SaveIDCardAddressToOfficeAddress()
		{
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name = CompanyNameEntry.Text ?? string.Empty;
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District ?? "";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des ?? "0";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province ?? "0";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des ?? "0";
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode = IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode ?? "0";
			SAL.PrinoMex.Current.IsOfficeAddressSameIDCardAddress = IsSameIDCardAddress;
			// Same guard as in SaveData: a failing check leaves the stored office title untouched.
			if (IFin.IFinHelper.ValidateNotNullWithoutRedLine(PickerOfficeAddressStatus))
			{
				IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des = Helper.ObjToStr(PickerOfficeAddressStatus.ctrPicker.SelectedItem);
				IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title = IFin.IFinHelper.GetLovId(Helper.ObjToStr(PickerOfficeAddressStatus.ctrPicker.SelectedItem), "OFFICE_TITLE");
			}
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1 = Helper.ObjToStr(EntryOfficeAddPhone.Text);
			IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To = Helper.ObjToStr(EntryOfficeExtensionPhone.Text);
		}

		/// <summary>
		/// Empties the text entries and moves the province, sub-district, district and zipcode
		/// pickers back to their first item; the draft itself is not changed, so empty values reach
		/// it only through a later save.
		/// </summary>
		private void ClearData()
		{
			CompanyNameEntry.Text = string.Empty;
			AddressNoEntry.Text = string.Empty;
			MooEntry.Text = string.Empty;
			VillageEntry.Text = string.Empty;
			SoiEntry.Text = string.Empty;
			RoadEntry.Text = string.Empty;

			ProvincePicker.ctrPicker.SelectedIndex = 0;
			SubdistrictPicker.ctrPicker.SelectedIndex = 0;
			DistrictPicker.ctrPicker.SelectedIndex = 0;
			ZipcodePicker.ctrPicker.SelectedIndex = 0;
		}

		/// <summary>
		/// Switches the form between its two looks according to IsSameIDCardAddress, with the
		/// waiting overlay shown here and removed at the end.
		/// </summary>
		private async Task ChangeStyle()
		{
			FullWaitingSign.ShowWaitingSign(this);

			var fontFamily = (Color)Application.Current.Resources["GrayColor"];
			// Dimmed labels use 0.35 opacity and normal labels 1.0.
			double opacitys = 0.35;
			double opacity = 1.0;
			if (IsSameIDCardAddress)
			{
				AddressNoLabel.Opacity = opacitys;
				MooLabel.Opacity = opacitys;
				VillageLabel.Opacity = opacitys;
				SoiLabel.Opacity = opacitys;
				RoadLabel.Opacity = opacitys;
				ProvinceLabel.Opacity = opacitys;
				SubdistrictLabel.Opacity = opacitys;
				DistrictLabel.Opacity = opacitys;
				ZipcodeLabel.Opacity = opacitys;

				// IsDashleLine is set on every entry and picker so the whole address block changes
				// look together.
				AddressNoEntry.IsDashleLine = true;
				MooEntry.IsDashleLine = true;
				VillageEntry.IsDashleLine = true;
				SoiEntry.IsDashleLine = true;
				RoadEntry.IsDashleLine = true;
				ProvincePicker.IsDashleLine = true;
				SubdistrictPicker.IsDashleLine = true;
				DistrictPicker.IsDashleLine = true;
				ZipcodePicker.IsDashleLine = true;

				// The location pickers lose all their items in this mode, so no location can be
				// chosen while the address comes from the ID card.
				ProvincePicker.ctrPicker.Items.Clear();
				DistrictPicker.ctrPicker.Items.Clear();
				SubdistrictPicker.ctrPicker.Items.Clear();
				ZipcodePicker.ctrPicker.Items.Clear();
			}
			else
			{
				AddressNoLabel.Opacity = opacity;
				MooLabel.Opacity = opacity;
				VillageLabel.Opacity = opacity;
				SoiLabel.Opacity = opacity;
				RoadLabel.Opacity = opacity;
				ProvinceLabel.Opacity = opacity;
				SubdistrictLabel.Opacity = opacity;
				DistrictLabel.Opacity = opacity;
				ZipcodeLabel.Opacity = opacity;

				AddressNoEntry.IsDashleLine = false;
				MooEntry.IsDashleLine = false;
				VillageEntry.IsDashleLine = false;
				SoiEntry.IsDashleLine = false;
				RoadEntry.IsDashleLine = false;
				ProvincePicker.IsDashleLine = false;
				SubdistrictPicker.IsDashleLine = false;
				DistrictPicker.IsDashleLine = false;
				ZipcodePicker.IsDashleLine = false;

				// The layout is reloaded before the pickers are set, because their item lists were
				// emptied when same-address mode was on; then the current or office picker setup
				// runs for form types 1 and 2, while the ID-card form (0) only gets the reload.
				await SetLayoutInitial();
				if (addressType == 1)
				{
					SetPickerCurrentAddress();
				}
				if (addressType == 2)
				{
					SetPickerOfficeAddress();
				}
			}

			FullWaitingSign.RemoveWaitingSign(this);
		}
		#endregion

		#region Methods
		/// <summary>
		/// Runs on each appearance: sets Title and tags the page view, does the heavier setup only
		/// on the first appearance, and refreshes the Next button every time. The method is async
		/// void, so errors are caught here and passed to Helper.DebugError instead of reaching the
		/// caller.
		/// </summary>
		protected override async void OnAppearing()
		{
			try
			{
				// jailBreak lets at most one title branch run; once a branch matches it turns
				// false and the later checks are skipped. For an addressType outside 0 to 2 no
				// title is set and no page view is tagged.
				bool jailBreak = true;

				if (jailBreak && addressType == 0)
				{
					jailBreak = false;
					Title = "IDCardAddress";
					IFin.IFinHelper.TagPostPageView(this);
				}

				if (jailBreak && addressType == 1)
				{
					jailBreak = false;
					Title = "CurrentAddress";
					IFin.IFinHelper.TagPostPageView(this);
				}

				if (jailBreak && addressType == 2)
				{
					jailBreak = false;
					Title = "WorkAddress";
					IFin.IFinHelper.TagPostPageView(this);
				}

				// _loaded stops this setup from repeating when the page appears again, which would
				// otherwise reload the layout and reset the checkbox over the user's changes.
				if (_loaded == false)
				{
					// SetLayoutInitial is awaited on the calling thread, so the picker setup
					// below runs after the layout has finished loading.
					await SetLayoutInitial();
					if (addressType == 1)
					{
						IsCurrentAddress = true;
						// A null stored flag counts as false, so a first visit starts with
						// separate, editable current-address fields.
						IsSameIDCardAddress = SAL.PrinoMex.Current.IsCurrentAddressSameIDCardAddress ?? false;
						CheckBoxAddress.IsChecked = IsSameIDCardAddress;
						IsNotSameIDCardAddress = !IsSameIDCardAddress;
						SetPickerCurrentAddress();
					}
					if (addressType == 2)
					{
						IsOfficeAddress = true;
						// The office form hides CheckboxTerm and always starts with its own
						// enabled fields, whatever flag was stored for the office address.
						CheckboxTerm.IsVisible = false;
						IsSameIDCardAddress = false;
						CheckBoxAddress.IsChecked = IsSameIDCardAddress;
						IsNotSameIDCardAddress = !IsSameIDCardAddress;
						IsEnableFieldInput = !IsSameIDCardAddress;
						SetPickerOfficeAddress();
					}
					// Set only after the awaited setup succeeds; if it throws, the catch below
					// logs the error and the setup runs again on the next appearance.
					_loaded = true;
				}
				// Runs on every appearance, not only the first, including after a return from
				// another page.
				UpdateNextButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}
		#endregion
	}
}
