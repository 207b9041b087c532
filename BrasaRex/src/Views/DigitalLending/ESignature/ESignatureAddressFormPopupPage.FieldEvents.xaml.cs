/*
 * Handles the events of an address form for ID-card (type 0), current or contact (type 1) and
 * office (type 2) addresses, shared through the page-wide field addressType. Each field handler
 * checks its own input, marks the field red or gray with a message, and most then call
 * UpdateNextButton. On submit, the entries and the selected province, district, subdistrict and
 * zip code objects are copied into AddressInfo and joined into one full-address string. The draft
 * is then saved to SQLite and the result is broadcast through MessagingCenter before the page is
 * popped. A "same as ID card" checkbox lets types 1 and 2 reuse the stored ID-card address
 * instead.
 */
using BrasaRex.Common;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.Services.ApiService;
using BrasaRex.Services.ThirdPartyService;
using BrasaRex.Styles;
using BrasaRex.Utilities;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using Rg.Plugins.Popup.Services;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureAddressFormPopupPage : ContentPage
    {
        /// <summary>
        /// Checks the form, copies it into AddressInfo, saves the draft and closes the page. A
        /// failed check shows an alert and leaves the page open. Any exception is logged and the
        /// page stays open. The flag submitButtonClicked is cleared in finally on every exit path.
        /// </summary>
        private async void SubmitButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // If the flag is already set, a second tap returns at once without doing any work.
                if (this.submitButtonClicked)
                {
                    return;
                }
                else
                {
                    this.submitButtonClicked = true;
                }

                // In same-as-ID-card mode the field checks below are skipped. The ID-card address
                // already in the draft model is copied into the target address type. For
                // addressType 0 this path saves and sends nothing and only closes the page.
                if(IsSameIDCardAddress == true)
                {
                    switch (this.addressType)
                    {
                        case 1:
                            SaveIDCardAddressToCurrentAddress();
                            // The draft is saved before the message is sent, so any subscriber
                            // reading the draft model sees the copied address.
                            IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);

                            // Only the full-address string is put on AddressInfo here; the split
                            // fields are written into the draft model by
                            // SaveIDCardAddressToCurrentAddress.
                            AddressInfo.ContactAddressFull = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_AddressFull;
                            MessagingCenter.Send(this, "save-current-address", AddressInfo);
                            break;
                        case 2:
                            SaveIDCardAddressToOfficeAddress();
                            IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);

                            AddressInfo.OfficeAddressFull = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_AddressFull;
                            MessagingCenter.Send(this, "save-office-address", AddressInfo);
                            break;
                    }

                    // The page closes and the method returns, so the shared save and pop at the
                    // end of the method are not run a second time.
                    await Navigation.PopAsync();
                    return;
                }

                // The required fields are checked in a fixed order: address number, province,
                // district, subdistrict, then zip code. Only the first missing one is reported,
                // using the picker or textbox message plus that field's label.
                if (!IFinHelper.ValidateNotNullWithoutRedLine(AddressNoEntry))
                {
                    await this.DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_number, DigitalLendingCreditCardResources.accept);
                    return;
                }

                if (!IFinHelper.ValidateNotNullWithoutRedLine(ProvincePicker))
                {
                    await this.DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_province, DigitalLendingCreditCardResources.accept);
                    return;
                }

                if (!IFinHelper.ValidateNotNullWithoutRedLine(DistrictPicker))
                {
                    await this.DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_district, DigitalLendingCreditCardResources.accept);
                    return;
                }

                if (!IFinHelper.ValidateNotNullWithoutRedLine(SubdistrictPicker))
                {
                    await this.DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict, DigitalLendingCreditCardResources.accept);
                    return;
                }

                if (!IFinHelper.ValidateNotNullWithoutRedLine(ZipcodePicker))
                {
                    await this.DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_postcode, DigitalLendingCreditCardResources.accept);
                    return;
                }

                // These hold the labelled parts of the full address. Any part left null turns into
                // an empty slot in string.Format, and the whitespace collapse later removes the
                // gap.
                string MooInfo = null;
                string BuildingInfo = null;
                string SoiInfo = null;
                string RoadInfo = null;
                string Subdistrict = null;
                string District = null;
                string Province = null;

                // These are the default labels for subdistrict and district. The province block in
                // each case may swap them, so it must run before the subdistrict and district
                // parts are built.
                var typeNameSubdistrict = "ตำบล";
                var typeNameDistrict = "อำเภอ";

                // Every case follows the same steps: copy the fields, build labelled parts, format
                // and collapse, save, then send. The cases differ in which AddressInfo properties
                // they fill and which message they send.
                switch (this.addressType)
                {
                    // The ID-card address stores only IDs for subdistrict, district, province and
                    // zip code, not names. The names used in the full string come from the
                    // selected objects.
                    case 0:
                        // addr full
                        AddressInfo.IDCardAddressAddrNo = AddressNoEntry.Text;
                        AddressInfo.IDCardAddressMoo = MooEntry.Text;
                        AddressInfo.IDCardAddressBuilding = VillageEntry.Text;
                        AddressInfo.IDCardAddressSoi = SoiEntry.Text;
                        AddressInfo.IDCardAddressRoad = RoadEntry.Text;
                        AddressInfo.IDCardAddressSubdistrict = this.SelectObjSubDistrict.SubDistrictId;
                        AddressInfo.IDCardAddressDistrict = this.SelectObjDistrict.DistrictId;
                        AddressInfo.IDCardAddressProvince = this.SelectObjProvince.ProvinceId;
                        AddressInfo.IDCardAddressZipCode = this.SelectObjZipCode.ZipcodeId;

                        // Moo, building, soi and road get their Thai label prefix only when they
                        // have text. Empty entries stay null and drop out of the formatted string.
                        if (!string.IsNullOrEmpty(AddressInfo.IDCardAddressMoo))
                        {
                            MooInfo = "หมู่" + AddressInfo.IDCardAddressMoo;
                        }
                        if (!string.IsNullOrEmpty(AddressInfo.IDCardAddressBuilding))
                        {
                            BuildingInfo = "อาคาร/หมู่บ้าน" + AddressInfo.IDCardAddressBuilding;
                        }
                        if (!string.IsNullOrEmpty(AddressInfo.IDCardAddressSoi))
                        {
                            SoiInfo = "ซอย" + AddressInfo.IDCardAddressSoi;
                        }
                        if (!string.IsNullOrEmpty(AddressInfo.IDCardAddressRoad))
                        {
                            RoadInfo = "ถนน" + AddressInfo.IDCardAddressRoad;
                        }
                        // A province with either an English or a Thai name counts as present. The
                        // English name alone decides the Bangkok case, compared in lower case, so
                        // "Bangkok" or "BANGKOK" both match.
                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            // A Bangkok province swaps in a different pair of labels for
                            // subdistrict and district. Every other province gets the default pair
                            // again.
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                typeNameSubdistrict = "แขวง";
                                typeNameDistrict = "เขต";
                            }
                            else
                            {
                                typeNameSubdistrict = "ตำบล";
                                typeNameDistrict = "อำเภอ";
                            }

                            // The province part always uses the Thai name, even when only the
                            // English name was present to pass the check.
                            Province = "จังหวัด" + SelectObjProvince.NameTh;
                        }
                        // Like the province, a subdistrict or district counts as present if it has
                        // any name, but only its Thai name goes into the string, after the label
                        // picked above.
                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                        {
                            Subdistrict = typeNameSubdistrict + SelectObjSubDistrict.NameTh;
                        }
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                        {
                            District = typeNameDistrict + SelectObjDistrict.NameTh;
                        }
                        // The nine parts are joined with single spaces, and then every run of
                        // whitespace becomes one space. For example, number "12", no moo, no
                        // building and soi "5" give "12" followed by three spaces and the soi
                        // part, which collapses to one space. The string is not trimmed, so an
                        // empty zip code leaves a trailing space.
                        AddressInfo.IDCardAddressFull = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}", AddressInfo.IDCardAddressAddrNo, MooInfo, BuildingInfo, SoiInfo, RoadInfo, Subdistrict, District, Province, this.SelectObjZipCode.Zipcode), "\\s+", " ");

                        // SaveData is called before the message is sent, so the local save happens
                        // before subscribers get AddressInfo.
                        SaveData();
                        MessagingCenter.Send(this, "save-idcard-address", AddressInfo);
                        break;

                    // Unlike type 0, the contact address stores both the Thai name and the ID for
                    // each of subdistrict, district and province. It also stores both the zip code
                    // text and its ID.
                    case 1:
                        // addr full
                        AddressInfo.ContactAddressAddrNo = AddressNoEntry.Text;
                        AddressInfo.ContactAddressMoo = MooEntry.Text;
                        AddressInfo.ContactAddressBuilding = VillageEntry.Text;
                        AddressInfo.ContactAddressSoi = SoiEntry.Text;
                        AddressInfo.ContactAddressRoad = RoadEntry.Text;
                        AddressInfo.ContactAddressSubdistrict = this.SelectObjSubDistrict.NameTh;
                        AddressInfo.ContactAddressSubdistrictID = this.SelectObjSubDistrict.SubDistrictId;
                        AddressInfo.ContactAddressDistrict = this.SelectObjDistrict.NameTh;
                        AddressInfo.ContactAddressDistrictID = this.SelectObjDistrict.DistrictId;
                        AddressInfo.ContactAddressProvince = this.SelectObjProvince.NameTh;
                        AddressInfo.ContactAddressProvinceID = this.SelectObjProvince.ProvinceId;
                        AddressInfo.ContactAddressZipCode = this.SelectObjZipCode.Zipcode;
                        AddressInfo.ContactAddressZipCodeID = this.SelectObjZipCode.ZipcodeId;

                        if (!string.IsNullOrEmpty(AddressInfo.ContactAddressMoo))
                        {
                            MooInfo = "หมู่" + AddressInfo.ContactAddressMoo;
                        }
                        if (!string.IsNullOrEmpty(AddressInfo.ContactAddressBuilding))
                        {
                            BuildingInfo = "อาคาร/หมู่บ้าน" + AddressInfo.ContactAddressBuilding;
                        }
                        if (!string.IsNullOrEmpty(AddressInfo.ContactAddressSoi))
                        {
                            SoiInfo = "ซอย" + AddressInfo.ContactAddressSoi;
                        }
                        if (!string.IsNullOrEmpty(AddressInfo.ContactAddressRoad))
                        {
                            RoadInfo = "ถนน" + AddressInfo.ContactAddressRoad;
                        }
                        // This is the same Bangkok label choice as in type 0. It has to come
                        // before the subdistrict and district parts are built.
                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                typeNameSubdistrict = "แขวง";
                                typeNameDistrict = "เขต";
                            }
                            else
                            {
                                typeNameSubdistrict = "ตำบล";
                                typeNameDistrict = "อำเภอ";
                            }

                            Province = "จังหวัด" + SelectObjProvince.NameTh;
                        }
                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                        {
                            Subdistrict = typeNameSubdistrict + SelectObjSubDistrict.NameTh;
                        }
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                        {
                            District = typeNameDistrict + SelectObjDistrict.NameTh;
                        }
                        // This uses the same format-and-collapse step as type 0, but with the
                        // contact address number first.
                        AddressInfo.ContactAddressFull = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}", AddressInfo.ContactAddressAddrNo, MooInfo, BuildingInfo, SoiInfo, RoadInfo, Subdistrict, District, Province, this.SelectObjZipCode.Zipcode), "\\s+", " ");

                        SaveData();
                        MessagingCenter.Send(this, "save-current-address", AddressInfo);
                        break;

                    // The office address also takes the company name from CompanyNameEntry, stored
                    // in OfficeAddress. That name is not part of the full-address string.
                    case 2:
                        // addr full
                        AddressInfo.OfficeAddress = CompanyNameEntry.Text;
                        AddressInfo.OfficeAddressAddrNo = AddressNoEntry.Text;
                        AddressInfo.OfficeAddressMoo = MooEntry.Text;
                        AddressInfo.OfficeAddressBuilding = VillageEntry.Text;
                        AddressInfo.OfficeAddressSoi = SoiEntry.Text;
                        AddressInfo.OfficeAddressRoad = RoadEntry.Text;
                        // Like type 0, the office address stores only IDs for the location fields.
                        AddressInfo.OfficeAddressSubdistrict = this.SelectObjSubDistrict.SubDistrictId;
                        AddressInfo.OfficeAddressDistrict = this.SelectObjDistrict.DistrictId;
                        AddressInfo.OfficeAddressProvince = this.SelectObjProvince.ProvinceId;
                        AddressInfo.OfficeAddressZipCode = this.SelectObjZipCode.ZipcodeId;

                        if (!string.IsNullOrEmpty(AddressInfo.OfficeAddressMoo))
                        {
                            MooInfo = "หมู่" + AddressInfo.OfficeAddressMoo;
                        }
                        if (!string.IsNullOrEmpty(AddressInfo.OfficeAddressBuilding))
                        {
                            BuildingInfo = "อาคาร/หมู่บ้าน" + AddressInfo.OfficeAddressBuilding;
                        }
                        if (!string.IsNullOrEmpty(AddressInfo.OfficeAddressSoi))
                        {
                            SoiInfo = "ซอย" + AddressInfo.OfficeAddressSoi;
                        }
                        if (!string.IsNullOrEmpty(AddressInfo.OfficeAddressRoad))
                        {
                            RoadInfo = "ถนน" + AddressInfo.OfficeAddressRoad;
                        }
                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                typeNameSubdistrict = "แขวง";
                                typeNameDistrict = "เขต";
                            }
                            else
                            {
                                typeNameSubdistrict = "ตำบล";
                                typeNameDistrict = "อำเภอ";
                            }

                            Province = "จังหวัด" + SelectObjProvince.NameTh;
                        }
                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                        {
                            Subdistrict = typeNameSubdistrict + SelectObjSubDistrict.NameTh;
                        }
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                        {
                            District = typeNameDistrict + SelectObjDistrict.NameTh;
                        }
                        AddressInfo.OfficeAddressFull = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}", AddressInfo.OfficeAddressAddrNo, MooInfo, BuildingInfo, SoiInfo, RoadInfo, Subdistrict, District, Province, this.SelectObjZipCode.Zipcode), "\\s+", " ");

                        SaveData();
                        MessagingCenter.Send(this, "save-office-address", AddressInfo);
                        break;
                    // Any other addressType fills in no fields and sends no message. The draft is
                    // still saved and the page still closes below.
                    default:
                        break;
                }

                // The whole draft model is written to SQLite under the current draft ID and
                // lastSavePoint. This happens after the per-case SaveData, so the stored draft
                // includes the address just built.
                IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance); // บันทัีกลง DB
                await Navigation.PopAsync();

                return;
            }
            catch (Exception ex)
            {
                // The error is logged and the page stays open. Clearing the flag here lets the
                // user try again, and the finally block clears it as well.
                Helper.DebugError(this, ex);
                this.submitButtonClicked = false;
            }
            finally
            {
                // This runs on every exit, including the early validation returns, so a failed
                // check never leaves the button blocked.
                this.submitButtonClicked = false;
            }
        }

        /// <summary>
        /// The header back button pops the page without saving. Anything typed since the last
        /// submit is not kept.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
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
        /// Returning true consumes the hardware back press, so the page can only be left by a
        /// button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// The address number rejects any text containing one of a fixed set of punctuation
        /// symbols. The symbols are ! " # $ % &amp; ' * + : ; &lt; = &gt; ? @ [ \ ] ^ _ ` { | } ~.
        /// Letters, digits, spaces and ( ) , - . / are still allowed.
        /// </summary>
        private void AddressNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TextChangedEventArgs oEven = e;

                // Null or empty new text skips the check, so clearing the field is always allowed.
                if (e.NewTextValue != null && e.NewTextValue != "" && AddressNoEntry.Text != null)
                {
                    // The pattern needs one or more characters, none of them from the rejected
                    // set. For example, "12/3" passes, while typing "12#" alerts and puts back
                    // "12".
                    if (!Regex.IsMatch(e.NewTextValue, @"^[^\!\""\#\$\%\&\'\*\+\:\;\<\=\>\?\@\[\\\]\^_\`\{\|\}\~]+$"))
                    {
                        this.DisplayAlert("", NDIDResources.addressformpopup_addressno_error, StringResources.button_ok);
                        // The alert is shown without waiting. The entry goes back to its previous
                        // text, and the method returns before UpdateNextButton.
                        AddressNoEntry.Text = oEven.OldTextValue;
                        return;
                    }
                }

                // This runs only for accepted text, so the button state reflects the text that
                // stayed in the entry.
                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// On leaving the field, an empty address number gets a red line and the please-specify
        /// message. Any other value clears the error.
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

        /// <summary>
        /// Mirrors the checkbox into IsSameIDCardAddress and sets IsNotSameIDCardAddress to the
        /// opposite, so the two flags never agree. SubmitButton_Clicked reads IsSameIDCardAddress
        /// to take the copy-from-ID-card path.
        /// </summary>
        private void OnCheckBoxIDCardAddressChecked(object sender, EventArgs e)
        {
            try
            {
                if (CheckBoxAddress.IsChecked)
                {
                    CheckBoxAddress.IsChecked = true;
                    IsSameIDCardAddress = true;
                    IsNotSameIDCardAddress = !IsSameIDCardAddress;
                }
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

        /// <summary>
        /// The installment option is shown only for a personally owned home. The match is on
        /// "HOME_PERSONAL" ignoring case, or an exact match on the Thai label. Nothing changes
        /// while no status is selected.
        /// </summary>
        private void PickerRegisterAddressStatus_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                if (IFinHelper.ValidateNotNullWithoutRedLine(PickerRegisterAddressStatus))
                {
                    if ("HOME_PERSONAL".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem), StringComparison.OrdinalIgnoreCase)
                        || "บ้านตนเอง".Equals(Helper.ObjToStr(PickerRegisterAddressStatus.SelectedItem)))
                    {
                        StackLayoutInstallmentOption.IsVisible = true;
                    }
                    else
                    {
                        // For any other status the option is hidden and both radio buttons are
                        // cleared, so a hidden choice is not kept.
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

        /// <summary>
        /// When the status picker loses focus, its shown value or placeholder is toggled. The line
        /// turns red when nothing is selected.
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

        /// <summary>
        /// Makes the two radio buttons act as one either-or choice, with IsInstallmentCompleted
        /// holding the last accepted choice. If exactly one box is checked, that one wins. If both
        /// are checked, the one not matching the saved flag is treated as the new tap. If neither
        /// is checked, the last choice is checked again, so a choice cannot be cleared by tapping.
        /// </summary>
        private void OnRadioButtonCheckInstallment_CheckChanged(object sender, EventArgs e)
        {
            try
            {
                // If only the completed box is checked, the flag becomes true. If only the
                // installment box is checked, the flag becomes false.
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
                    // Both boxes are checked and the flag was true, so the installment box is the
                    // new tap. Completed is unchecked and the flag becomes false.
                    RadioButtonInstallmentCompleted.Checked = false;
                    RadioButtonInstallment.Checked = true;
                    IsInstallmentCompleted = false;
                    UpdateNextButton();
                }
                else if (RadioButtonInstallmentCompleted.Checked && RadioButtonInstallment.Checked && !IsInstallmentCompleted)
                {
                    // Both boxes are checked and the flag was false, so the completed box is the
                    // new tap. Installment is unchecked and the flag becomes true.
                    RadioButtonInstallmentCompleted.Checked = true;
                    RadioButtonInstallment.Checked = false;
                    IsInstallmentCompleted = true;
                    UpdateNextButton();
                }
                else if (!RadioButtonInstallmentCompleted.Checked && !RadioButtonInstallment.Checked && IsInstallmentCompleted)
                {
                    // Neither box is checked and the flag was true, so the completed box is
                    // checked again.
                    RadioButtonInstallmentCompleted.Checked = true;
                    RadioButtonInstallment.Checked = false;
                    IsInstallmentCompleted = true;
                    UpdateNextButton();
                }
                else if (!RadioButtonInstallmentCompleted.Checked && !RadioButtonInstallment.Checked && !IsInstallmentCompleted)
                {
                    // Neither box is checked and the flag was false, so installment is checked
                    // again. Because of this, clearing both boxes always ends with one of them
                    // checked.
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

        /// <summary>
        /// Typing in the company name only refreshes the button state. The empty check happens when
        /// the field loses focus.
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

        /// <summary>
        /// An empty company name gets a red line and the please-specify message. Any text clears
        /// the error.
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

        /// <summary>
        /// Choosing an office status only refreshes the button state. It has no installment option
        /// like the register-address status.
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

        /// <summary>
        /// When the office status picker loses focus, the same display toggle as the
        /// register-address picker is applied.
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

        /// <summary>
        /// Each change is run through CheckNumberOnly, using the new text and the old text. Its
        /// ResultValue is written back before the button state is refreshed.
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

        /// <summary>
        /// The office phone is required. Empty text asks for a value, digits-only text must also
        /// pass the phone-number format check, and any other text gets the numbers-only message.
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
                    // This error is shown only for digits-only text that
                    // IFin_ValidateBothPhoneNumber rejects.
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

        /// <summary>
        /// The extension is filtered with the same CheckNumberOnly step as the office phone.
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

        /// <summary>
        /// The extension is optional. Empty text and digits-only text both clear the error, and
        /// only text with other characters is marked red.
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

        /// <summary>
        /// When the province picker loses focus, its shown value or placeholder is toggled and the
        /// line turns red when nothing is selected. Unlike the status pickers, this one does not
        /// refresh the button state.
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
        /// The zip code picker gets the same display toggle. Whether it is filled in is enforced
        /// again at submit.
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
    }
}
