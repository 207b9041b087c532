/*
 * Event handlers for an address entry page that serves three address kinds (ID card, contact and
 * office), chosen by addressType. The submit handler either copies the saved ID card address when
 * the "same as ID card" box is ticked, or validates the required fields and writes the entered
 * values into AddressInfo. It then builds a single-line full address with Thai area prefixes,
 * saves the draft, publishes AddressInfo through MessagingCenter and pops the page. The per-field
 * handlers recolour entry lines, set error messages and mostly end by calling UpdateNextButton.
 * Shared state read or written here includes submitButtonClicked, IsSameIDCardAddress,
 * IsInstallmentCompleted and the SelectObj* picker selections.
 */
using BrasaRex.Custom;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.DTO.NDID.Client;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Pages;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.ProductSelectionInfo;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.ExistingCustomerESign;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class AddressFormPopupPage : ContentPage
    {
        /// <summary>
        /// Submit runs in a fixed order: re-entry guard, then the same-address shortcut or field
        /// validation, then per-type assignment, full-address text, SaveData, the MessagingCenter
        /// message, the SQLite draft save and navigation back. Any early return still passes
        /// through finally, which clears the guard flag.
        /// </summary>
        private async void SubmitButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // Guards against a second tap while the first tap is still awaiting an alert or
                // navigation, because async void handlers can overlap. The finally block clears
                // the flag again, so after a validation alert the button works on the next tap.
                if (submitButtonClicked) return;
                submitButtonClicked = true; // IFin Logic : Define to show you click Button

                // When the box is ticked, field validation is skipped entirely. The address is
                // copied from the ID card data instead of being read from the entries.
                if (IsSameIDCardAddress)
                {
                    switch (addressType)
                    {
                        case (int)AddressFormTypeEnum.IDCard:
                            // IFin Logic : If TextBox "IDCard Address" is Same Address IDCard
                            // IFin Logic : Will Use Data IDCard to All Data
                            SaveIDCardAddressToCurrentAddress();

                            // The draft is persisted after the copy and before the full-address
                            // text is read back from the draft model. The value sent below
                            // therefore reflects the copied data.
                            IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);

                            // All three cases take their full-address text from the draft's ID
                            // card full address, so the listener shows the same line as the ID
                            // card address.
                            AddressInfo.IDCardAddressFull = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_AddressFull;
                            // Listeners subscribe by sender type AddressFormPopupPage and this
                            // exact message name. Renaming the string or changing the sender
                            // breaks delivery without any error.
                            MessagingCenter.Send(this, "save-idcard-address", AddressInfo);
                            break;
                        // The contact case uses the same copy helper as the ID card case and
                        // differs only in which AddressInfo field and message name it uses.
                        case (int)AddressFormTypeEnum.Contact:
                            // IFin Logic : If TextBox "Current Address" is Same Address IDCard
                            // IFin Logic : Will Use Data IDCard to All Data
                            SaveIDCardAddressToCurrentAddress();

                            IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                            AddressInfo.ContactAddressFull = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_AddressFull;

                            MessagingCenter.Send(this, "save-current-address", AddressInfo);
                            break;
                        // The office case copies through its own helper,
                        // SaveIDCardAddressToOfficeAddress, then stores the ID card full address
                        // as the office full address.
                        case (int)AddressFormTypeEnum.Office:
                            // IFin Logic : If TextBox "Office Address" is Same Address IDCard
                            // IFin Logic : Will Use Data IDCard to All Data
                            SaveIDCardAddressToOfficeAddress();

                            IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                            AddressInfo.OfficeAddressFull = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_AddressFull;

                            MessagingCenter.Send(this, "save-office-address", AddressInfo);
                            break;
                    }

                    // The return skips the validation path below; finally still resets
                    // submitButtonClicked.
                    await Navigation.PopAsync();
                    return;
                }

                // AddressNo Validate
                if (!IFinHelper.ValidateNotNullWithoutRedLine(AddressNoEntry))
                {
                    // The alert text is the generic "please fill" resource, a space and the field
                    // label. Adding the char ' ' to a string yields a string, not a numeric sum.
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_number, DigitalLendingCreditCardResources.accept);
                    return;
                }
                // Province Validate
                if (!IFinHelper.ValidateNotNullWithoutRedLine(ProvincePicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_province, DigitalLendingCreditCardResources.accept);
                    return;
                }
                // District Validate
                if (!IFinHelper.ValidateNotNullWithoutRedLine(DistrictPicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_district, DigitalLendingCreditCardResources.accept);
                    return;
                }
                // Subdistrict Validate
                if (!IFinHelper.ValidateNotNullWithoutRedLine(SubdistrictPicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict, DigitalLendingCreditCardResources.accept);
                    return;
                }
                // Zipcode Validate
                if (!IFinHelper.ValidateNotNullWithoutRedLine(ZipcodePicker))
                {
                    // After this point all four area pickers have a value, and the per-type code
                    // reads the SelectObj* objects for names and ids.
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + ' ' + DigitalLendingCreditCardResources.registerdetail_addresspage_postcode, DigitalLendingCreditCardResources.accept);
                    return;
                }

                // Initial Address Variables
                string moo = null;
                string building = null;
                string soi = null;
                string road = null;
                string subdistrict = null;
                string district = null;
                string province = null;
                // These are the default subdistrict and district prefixes. The province check in
                // each case swaps them for the Bangkok pair.
                string subdistrictPrefix = "ตำบล";
                string districtPrefix = "อำเภอ";
                var iFinProvinceData = IFinModel.Instance.IFinProvinceData;
                // The three cases store different things. IDCard and Office keep only the ids of
                // subdistrict, district, province and zipcode in their main fields, while Contact
                // keeps Thai names in the main fields and the ids in separate *ID fields.
                switch (addressType)
                {
                    case (int)AddressFormTypeEnum.IDCard:
                        AddressInfo.IDCardAddressAddrNo = AddressNoEntry.Text;
                        AddressInfo.IDCardAddressMoo = MooEntry.Text;
                        AddressInfo.IDCardAddressBuilding = VillageEntry.Text;
                        AddressInfo.IDCardAddressSoi = SoiEntry.Text;
                        AddressInfo.IDCardAddressRoad = RoadEntry.Text;
                        AddressInfo.IDCardAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                        AddressInfo.IDCardAddressDistrict = SelectObjDistrict.DistrictId;
                        AddressInfo.IDCardAddressProvince = SelectObjProvince.ProvinceId;
                        AddressInfo.IDCardAddressZipCode = SelectObjZipCode.ZipcodeId;

                        // Each optional part is emitted as a Thai label glued to the value with no
                        // space. For example, Moo "3" becomes the moo label followed directly by
                        // 3.
                        if (!string.IsNullOrEmpty(AddressInfo.IDCardAddressMoo)) moo = $"หมู่{AddressInfo.IDCardAddressMoo}";
                        if (!string.IsNullOrEmpty(AddressInfo.IDCardAddressBuilding)) building = $"อาคาร/หมู่บ้าน{AddressInfo.IDCardAddressBuilding}";
                        if (!string.IsNullOrEmpty(AddressInfo.IDCardAddressSoi)) soi = $"ซอย{AddressInfo.IDCardAddressSoi}";
                        if (!string.IsNullOrEmpty(AddressInfo.IDCardAddressRoad)) road = $"ถนน{AddressInfo.IDCardAddressRoad}";
                        // The province part is built when either the English or the Thai name is
                        // set. The text always uses NameTh, so with only NameEn filled the part is
                        // the prefix alone.
                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            // The Bangkok test compares the lower-cased English name. A null
                            // NameEn yields null through ?., fails the test and falls to the
                            // default prefixes.
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                subdistrictPrefix = "แขวง";
                                districtPrefix = "เขต";
                            }
                            else
                            {
                                subdistrictPrefix = "ตำบล";
                                districtPrefix = "อำเภอ";
                            }
                            province = $"จังหวัด{SelectObjProvince.NameTh}";
                        }
                        // The subdistrict and district lines use the prefixes chosen in the
                        // province block, so they must stay after it.
                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh)) subdistrict = $"{subdistrictPrefix}{SelectObjSubDistrict.NameTh}";
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh)) district = $"{districtPrefix}{SelectObjDistrict.NameTh}";

                        // Worked case: AddrNo "12", Moo "3" and no building, soi or road give
                        // "12", the moo part, then four spaces before the area parts. \s+ folds
                        // them into one space. The replace does not trim, so an empty first or
                        // last part leaves a leading or trailing space.
                        AddressInfo.IDCardAddressFull = Regex.Replace($"{AddressInfo.IDCardAddressAddrNo} {moo} {building} {soi} {road} {subdistrict} {district} {province} {SelectObjZipCode.Zipcode}", @"\s+", " ");

                        // SaveData runs before the message is sent, and the SQLite draft save
                        // after the switch runs once for whichever case was taken.
                        SaveData();

                        MessagingCenter.Send(this, "save-idcard-address", AddressInfo);
                        break;
                    case (int)AddressFormTypeEnum.Contact:
                        AddressInfo.ContactAddressAddrNo = AddressNoEntry.Text;
                        AddressInfo.ContactAddressMoo = MooEntry.Text;
                        AddressInfo.ContactAddressBuilding = VillageEntry.Text;
                        AddressInfo.ContactAddressSoi = SoiEntry.Text;
                        AddressInfo.ContactAddressRoad = RoadEntry.Text;
                        // Contact is the only case that keeps both the Thai name and the id for
                        // each area level.
                        AddressInfo.ContactAddressSubdistrict = SelectObjSubDistrict.NameTh;
                        AddressInfo.ContactAddressSubdistrictID = SelectObjSubDistrict.SubDistrictId;
                        AddressInfo.ContactAddressDistrict = SelectObjDistrict.NameTh;
                        AddressInfo.ContactAddressDistrictID = SelectObjDistrict.DistrictId;
                        AddressInfo.ContactAddressProvince = SelectObjProvince.NameTh;
                        AddressInfo.ContactAddressProvinceID = SelectObjProvince.ProvinceId;
                        // Contact stores the zipcode text itself here, while the IDCard and Office
                        // cases store ZipcodeId in their zipcode field.
                        AddressInfo.ContactAddressZipCode = SelectObjZipCode.Zipcode;
                        AddressInfo.ContactAddressZipCodeID = SelectObjZipCode.ZipcodeId;

                        if (!string.IsNullOrEmpty(AddressInfo.ContactAddressMoo)) moo = $"หมู่{AddressInfo.ContactAddressMoo}";
                        if (!string.IsNullOrEmpty(AddressInfo.ContactAddressBuilding)) building = $"อาคาร/หมู่บ้าน{AddressInfo.ContactAddressBuilding}";
                        if (!string.IsNullOrEmpty(AddressInfo.ContactAddressSoi)) soi = $"ซอย{AddressInfo.ContactAddressSoi}";
                        if (!string.IsNullOrEmpty(AddressInfo.ContactAddressRoad)) road = $"ถนน{AddressInfo.ContactAddressRoad}";
                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                subdistrictPrefix = "แขวง";
                                districtPrefix = "เขต";
                            }
                            else
                            {
                                subdistrictPrefix = "ตำบล";
                                districtPrefix = "อำเภอ";
                            }
                            province = $"จังหวัด{SelectObjProvince.NameTh}";
                        }
                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh)) subdistrict = $"{subdistrictPrefix}{SelectObjSubDistrict.NameTh}";
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh)) district = $"{districtPrefix}{SelectObjDistrict.NameTh}";

                        AddressInfo.ContactAddressFull = Regex.Replace($"{AddressInfo.ContactAddressAddrNo} {moo} {building} {soi} {road} {subdistrict} {district} {province} {SelectObjZipCode.Zipcode}", @"\s+", " ");

                        SaveData();

                        MessagingCenter.Send(this, "save-current-address", AddressInfo);
                        break;
                    case (int)AddressFormTypeEnum.Office:
                        // The company name is saved with the office address but is not part of
                        // OfficeAddressFull.
                        AddressInfo.OfficeAddress = CompanyNameEntry.Text;
                        AddressInfo.OfficeAddressAddrNo = AddressNoEntry.Text;
                        AddressInfo.OfficeAddressMoo = MooEntry.Text;
                        AddressInfo.OfficeAddressBuilding = VillageEntry.Text;
                        AddressInfo.OfficeAddressSoi = SoiEntry.Text;
                        AddressInfo.OfficeAddressRoad = RoadEntry.Text;
                        AddressInfo.OfficeAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                        AddressInfo.OfficeAddressDistrict = SelectObjDistrict.DistrictId;
                        AddressInfo.OfficeAddressProvince = SelectObjProvince.ProvinceId;
                        AddressInfo.OfficeAddressZipCode = SelectObjZipCode.ZipcodeId;

                        // Plain concatenation here gives the same text as the interpolation used
                        // in the other cases.
                        if (!string.IsNullOrEmpty(AddressInfo.OfficeAddressMoo)) moo = "หมู่" + AddressInfo.OfficeAddressMoo;
                        if (!string.IsNullOrEmpty(AddressInfo.OfficeAddressBuilding)) building = $"อาคาร/หมู่บ้าน{AddressInfo.OfficeAddressBuilding}";
                        if (!string.IsNullOrEmpty(AddressInfo.OfficeAddressSoi)) soi = $"ซอย{AddressInfo.OfficeAddressSoi}";
                        if (!string.IsNullOrEmpty(AddressInfo.OfficeAddressRoad)) road = $"ถนน{AddressInfo.OfficeAddressRoad}";
                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                subdistrictPrefix = "แขวง";
                                districtPrefix = "เขต";
                            }
                            else
                            {
                                subdistrictPrefix = "ตำบล";
                                districtPrefix = "อำเภอ";
                            }
                            province = $"จังหวัด{SelectObjProvince.NameTh}";
                        }
                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh)) subdistrict = $"{subdistrictPrefix}{SelectObjSubDistrict.NameTh}";
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh)) district = $"{districtPrefix}{SelectObjDistrict.NameTh}";

                        AddressInfo.OfficeAddressFull = Regex.Replace($"{AddressInfo.OfficeAddressAddrNo} {moo} {building} {soi} {road} {subdistrict} {district} {province} {SelectObjZipCode.Zipcode}", @"\s+", " ");

                        SaveData();

                        MessagingCenter.Send(this, "save-office-address", AddressInfo);
                        break;
                }

                // A null DraftId is passed as an empty string here, while the same-address path
                // above passes DraftId as it is.
                IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId ?? "", lastSavePoint, IFinSaveDraftModel.Instance);
                // The page is popped only after the message and draft save, so listeners have
                // AddressInfo before the previous page reappears.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and the page stays open, so the user can
                // retry once the flag is cleared.
                Helper.DebugError(this, ex);
                submitButtonClicked = false;
            }
            finally
            {
                // This runs on every exit, including the early returns after validation alerts and
                // after PopAsync, so the guard never stays set.
                submitButtonClicked = false;
            }
        }
        /// <summary>
        /// The on-screen back button pops without saving or sending any message, so entered values
        /// are discarded. Errors from navigation are only logged.
        /// </summary>
        private async void BackButton_Clicked(object sender, System.EventArgs eventArgs)
        {
            try
            {
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the hardware back press is handled, so it does not
        /// close the page. Leaving goes through the back or submit buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        #region AddressNo Field
        #region TextChanged
        /// <summary>
        /// Each non-empty change is tested against a class of banned punctuation. Letters, digits,
        /// spaces and ( ) , - . / are allowed, so "12/3" passes and "12#3" is rejected.
        /// </summary>
        private void AddressNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Empty or cleared text skips the character check and goes straight to
                // UpdateNextButton.
                if (!string.IsNullOrEmpty(e.NewTextValue) && AddressNoEntry.Text != null)
                {
                    if (!Regex.IsMatch(e.NewTextValue, @"^[^\!\""\#\$\%\&\'\*\+\:\;\<\=\>\?\@\[\\\]\^_\`\{\|\}\~]+$"))
                    {
                        // DisplayAlert is not awaited, so the text is rolled back at once while
                        // the alert shows.
                        DisplayAlert("", NDIDResources.addressformpopup_addressno_error, StringResources.button_ok);
                        // Restoring the old value raises TextChanged again with that value. That
                        // second pass runs the check and calls UpdateNextButton, while this pass
                        // returns without calling it.
                        AddressNoEntry.Text = e.OldTextValue;
                        return;
                    }
                }
                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #region Unfocused
        /// <summary>
        /// On leaving the field, an empty address number gives a red line and the "please specify"
        /// message. Any value restores the gray line and clears the message.
        /// </summary>
        private void AddressNoEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (IFinHelper.IsNoValue(AddressNoEntry.Text))
                {
                    AddressNoEntry.ModeLineColor = ColorLineEntry.Red;
                    AddressNoEntry.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else
                {
                    AddressNoEntry.ModeLineColor = ColorLineEntry.Gray;
                    AddressNoEntry.ErrorMessage = "";
                }

                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #endregion

        #region IDCard
        #region Checked
        /// <summary>
        /// Keeps IsSameIDCardAddress and IsNotSameIDCardAddress as exact opposites of the checkbox
        /// state. The submit handler reads IsSameIDCardAddress to choose between copying the ID
        /// card address and validating the fields.
        /// </summary>
        private void OnCheckBoxIDCardAddressChecked(object sender, EventArgs e)
        {
            try
            {
                // IFin Logic : When Tap Label
                if (CheckBoxAddress.IsChecked)
                {
                    // This writes back the value IsChecked already has, in both branches.
                    CheckBoxAddress.IsChecked = true;
                    IsSameIDCardAddress = true;
                    IsNotSameIDCardAddress = !IsSameIDCardAddress;
                }
                // IFin Logic : When Tap again on Label
                else
                {
                    CheckBoxAddress.IsChecked = false;
                    IsSameIDCardAddress = false;
                    IsNotSameIDCardAddress = !IsSameIDCardAddress;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #endregion

        #region Current Address
        #region Picker
        #region Selected
        /// <summary>
        /// The installment options appear only for the home-owner status, matched either as
        /// "HOME_PERSONAL" ignoring case or as the exact Thai text. Any other status hides them and
        /// clears both radio buttons, so no hidden choice remains. With no selection, visibility is
        /// left as it is.
        /// </summary>
        private void PickerRegisterAddressStatus_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                if (IFinHelper.ValidateNotNullWithoutRedLine(PickerRegisterAddressStatus))
                {
                    if ("HOME_PERSONAL".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem), StringComparison.OrdinalIgnoreCase) || "บ้านตนเอง".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem))) StackLayoutInstallmentOption.IsVisible = true;
                    else
                    {
                        StackLayoutInstallmentOption.IsVisible = false;
                        RadioButtonInstallmentCompleted.Checked = false;
                        RadioButtonInstallment.Checked = false;
                    }
                }
                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #region Unfocused
        /// <summary>
        /// The selected-value label shows only when the picker has a value. The line colour (gray
        /// or red) and the placeholder label follow from that single result.
        /// </summary>
        private void PickerRegisterAddressStatus_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerRegisterAddressStatus.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerRegisterAddressStatus);
                PickerRegisterAddressStatus.ModeLineColor = PickerRegisterAddressStatus.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerRegisterAddressStatus.lblDisplayPlaceholder.IsVisible = !PickerRegisterAddressStatus.lblDisplayData.IsVisible;
                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #endregion

        #region CheckChanged
        /// <summary>
        /// Keeps exactly one of the two radio buttons checked, using IsInstallmentCompleted as the
        /// last accepted choice. A single checked button is accepted and recorded.
        /// </summary>
        private void OnRadioButtonCheckInstallment_CheckChanged(object sender, EventArgs e)
        {
            try
            {
                if (RadioButtonInstallmentCompleted.Checked && !RadioButtonInstallment.Checked)
                {
                    IsInstallmentCompleted = true;
                    UpdateNextButton();
                }
                else if (!RadioButtonInstallmentCompleted.Checked && RadioButtonInstallment.Checked)
                {
                    IsInstallmentCompleted = false;
                    UpdateNextButton();
                }
                else if (RadioButtonInstallmentCompleted.Checked && RadioButtonInstallment.Checked && IsInstallmentCompleted)
                {
                    RadioButtonInstallmentCompleted.Checked = false;
                    RadioButtonInstallment.Checked = true;
                    IsInstallmentCompleted = false;
                    UpdateNextButton();
                }
                else if (RadioButtonInstallmentCompleted.Checked && RadioButtonInstallment.Checked && !IsInstallmentCompleted)
                {
                    RadioButtonInstallmentCompleted.Checked = true;
                    RadioButtonInstallment.Checked = false;
                    IsInstallmentCompleted = true;
                    UpdateNextButton();
                }
                else if (!RadioButtonInstallmentCompleted.Checked && !RadioButtonInstallment.Checked && IsInstallmentCompleted)
                {
                    RadioButtonInstallmentCompleted.Checked = true;
                    RadioButtonInstallment.Checked = false;
                    IsInstallmentCompleted = true;
                    UpdateNextButton();
                }
                else if (!RadioButtonInstallmentCompleted.Checked && !RadioButtonInstallment.Checked && !IsInstallmentCompleted)
                {
                    RadioButtonInstallmentCompleted.Checked = false;
                    RadioButtonInstallment.Checked = true;
                    IsInstallmentCompleted = false;
                    UpdateNextButton();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #endregion

        #region Office Address
        #region Entry
        #region TextChanged
        /// <summary>
        /// Company name has no character filter; typing only refreshes the next-button state.
        /// </summary>
        private void CompanyNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #region Unfocused
        /// <summary>
        /// Same empty/non-empty rule as the address number field: red line with "please specify"
        /// when empty, otherwise gray and no message.
        /// </summary>
        private void CompanyNameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (IFinHelper.IsNoValue(CompanyNameEntry.Text))
                {
                    CompanyNameEntry.ModeLineColor = ColorLineEntry.Red;
                    CompanyNameEntry.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else
                {
                    CompanyNameEntry.ModeLineColor = ColorLineEntry.Gray;
                    CompanyNameEntry.ErrorMessage = "";
                }

                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #endregion
        #region Picker
        #region Selected
        /// <summary>
        /// Any office status change only re-evaluates the next button. Unlike the register-address
        /// status picker, no options are shown or hidden here.
        /// </summary>
        private void PickerOfficeAddressStatus_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #region Unfocused
        /// <summary>
        /// Same display rule as the register-address status picker: the data label, the line colour
        /// and the placeholder all follow whether a value is selected.
        /// </summary>
        private void PickerOfficeAddressStatus_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerOfficeAddressStatus.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerOfficeAddressStatus);
                PickerOfficeAddressStatus.ModeLineColor = PickerOfficeAddressStatus.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerOfficeAddressStatus.lblDisplayPlaceholder.IsVisible = !PickerOfficeAddressStatus.lblDisplayData.IsVisible;

                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #endregion
        #region Telephone No Field
        #region TextChanged
        /// <summary>
        /// The phone text is replaced by the ResultValue that CheckNumberOnly computes from the
        /// current and the previous text. Writing Text here raises this handler again with the
        /// returned value.
        /// </summary>
        private void EntryOfficePhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                EntryOfficeAddPhone.Text = IFinHelper.CheckNumberOnly(EntryOfficeAddPhone.Text, e.OldTextValue).ResultValue;
                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #region Unfocused
        /// <summary>
        /// Three outcomes on leaving the phone field: empty is a required-field error; digits only
        /// are passed to IFin_ValidateBothPhoneNumber for the format check; anything else gets the
        /// number-only error.
        /// </summary>
        private void EntryOfficePhone_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (IFinHelper.IsNoValue(EntryOfficeAddPhone.Text))
                {
                    EntryOfficeAddPhone.ModeLineColor = ColorLineEntry.Red;
                    EntryOfficeAddPhone.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (IFinHelper.IsNumberOnly(EntryOfficeAddPhone.Text))
                {
                    if (IFinHelper.IFin_ValidateBothPhoneNumber(EntryOfficeAddPhone))
                    {
                        EntryOfficeAddPhone.ModeLineColor = ColorLineEntry.Gray;
                        EntryOfficeAddPhone.ErrorMessage = "";
                    }
                    else
                    {
                        EntryOfficeAddPhone.ModeLineColor = ColorLineEntry.Red;
                        EntryOfficeAddPhone.ErrorMessage = IFinResources.esig_field_validation_msg_phone_number_incorrect_format;
                    }
                }
                else
                {
                    EntryOfficeAddPhone.ModeLineColor = ColorLineEntry.Red;
                    EntryOfficeAddPhone.ErrorMessage = IFinResources.esig_field_validation_msg_number_only;
                }

                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #endregion
        #region Phone Extension No Field
        #region TextChanged
        /// <summary>
        /// Same filtering as the office phone, applied to the extension entry and its previous
        /// text.
        /// </summary>
        private void EntryOfficeExtensionPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                EntryOfficeExtensionPhone.Text = IFinHelper.CheckNumberOnly(EntryOfficeExtensionPhone.Text, e.OldTextValue).ResultValue;
                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #region Unfocused
        /// <summary>
        /// The extension is optional: empty and digit-only values both get a gray line. Only
        /// non-digit text is marked red with the number-only message.
        /// </summary>
        private void EntryOfficeExtensionPhone_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (IFinHelper.IsNoValue(EntryOfficeExtensionPhone.Text))
                {
                    EntryOfficeExtensionPhone.ModeLineColor = ColorLineEntry.Gray;
                    EntryOfficeExtensionPhone.ErrorMessage = "";
                }
                else if (IFinHelper.IsNumberOnly(EntryOfficeExtensionPhone.Text))
                {
                    EntryOfficeExtensionPhone.ModeLineColor = ColorLineEntry.Gray;
                    EntryOfficeExtensionPhone.ErrorMessage = "";
                }
                else
                {
                    EntryOfficeExtensionPhone.ModeLineColor = ColorLineEntry.Red;
                    EntryOfficeExtensionPhone.ErrorMessage = IFinResources.esig_field_validation_msg_number_only;
                }

                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #endregion
        #endregion
        #region Register Address
        #region Picker
        #region Unfocused
        /// <summary>
        /// Province, district, subdistrict and zipcode share this display rule on losing focus.
        /// Unlike the status pickers, they do not call UpdateNextButton, and submit checks them
        /// again with alerts.
        /// </summary>
        private void ProvincePicker_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ProvincePicker.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(ProvincePicker);
                ProvincePicker.ModeLineColor = ProvincePicker.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                ProvincePicker.lblDisplayPlaceholder.IsVisible = !ProvincePicker.lblDisplayData.IsVisible;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Gives the district picker the same selected/empty display as the province picker.
        /// </summary>
        private void DistrictPicker_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                DistrictPicker.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(DistrictPicker);
                DistrictPicker.ModeLineColor = DistrictPicker.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                DistrictPicker.lblDisplayPlaceholder.IsVisible = !DistrictPicker.lblDisplayData.IsVisible;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Gives the subdistrict picker the same selected/empty display as the province picker.
        /// </summary>
        private void SubdistrictPicker_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                SubdistrictPicker.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(SubdistrictPicker);
                SubdistrictPicker.ModeLineColor = SubdistrictPicker.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                SubdistrictPicker.lblDisplayPlaceholder.IsVisible = !SubdistrictPicker.lblDisplayData.IsVisible;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Gives the zipcode picker the same selected/empty display as the province picker.
        /// </summary>
        private void ZipcodePicker_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                ZipcodePicker.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(ZipcodePicker);
                ZipcodePicker.ModeLineColor = ZipcodePicker.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                ZipcodePicker.lblDisplayPlaceholder.IsVisible = !ZipcodePicker.lblDisplayData.IsVisible;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
