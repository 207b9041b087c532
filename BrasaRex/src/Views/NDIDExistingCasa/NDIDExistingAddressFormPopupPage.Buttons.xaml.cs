/*
 * Handles the buttons and the house-number field of a popup page that edits one of three
 * addresses, chosen by _Type: 0 for the ID-card address, 1 for the contact address, 2 for the
 * office address. On submit it checks the required fields, copies the entries and the selected
 * province, district, subdistrict and postcode objects into a new OpenAccountKycEntity, builds a
 * one-line full address in English or Thai, and resolves the postcode id against the address tree
 * in RegisterDetailModel.Current. It then sends the entity through MessagingCenter, writes contact
 * or office edits into the shared NDIDExistingModel instance, and closes the page. Text changes in
 * the house-number field re-run the check that enables NextButton.
 */
using BrasaRex.ControlManager;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.NDID;
using BrasaRex.Models.DigitalLending.CreditCard;
using BrasaRex.Resources;
using BrasaRex.Service.CreditCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDIDExistingCasa
{
    public partial class NDIDExistingAddressFormPopupPage : ContentPage
    {
        /// <summary>
        /// Runs in stages: validation, filling the entity for the current _Type, postcode id
        /// resolution, messaging, writing to the shared model and popping the page. Every stage
        /// reads the SelectObj* fields, so these must already hold the picker choices when the
        /// button is tapped.
        /// </summary>
        async void SubmitButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The checks run in a fixed order (house number, province, district, subdistrict,
                // postcode) and stop at the first empty field, so one alert names one field; an
                // empty house number is reported even when the province is also blank.
                if (!Helper.ValidateNotNull(AddressNoEntry))
                {
                    await DisplayAlert("", $"{DigitalLendingCreditCardResources.validate_message_textbox} {DigitalLendingCreditCardResources.registerdetail_addresspage_number}", DigitalLendingCreditCardResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(ProvincePicker))
                {
                    await DisplayAlert("", $"{DigitalLendingCreditCardResources.validate_message_picker} {DigitalLendingCreditCardResources.registerdetail_addresspage_province}", DigitalLendingCreditCardResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(DistrictPicker))
                {
                    await DisplayAlert("", $"{DigitalLendingCreditCardResources.validate_message_picker} {DigitalLendingCreditCardResources.registerdetail_addresspage_district}", DigitalLendingCreditCardResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(SubdistrictPicker))
                {
                    await DisplayAlert("", $"{DigitalLendingCreditCardResources.validate_message_picker} {DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict}", DigitalLendingCreditCardResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(ZipcodePicker))
                {
                    await DisplayAlert("", $"{DigitalLendingCreditCardResources.validate_message_picker} {DigitalLendingCreditCardResources.registerdetail_addresspage_postcode}", DigitalLendingCreditCardResources.accept);
                    return;
                }

                #region Function
                // The part strings start as null, so parts the user left blank add only spaces to
                // the interpolated full address, and the whitespace collapse below removes those
                // spaces. The two Thai prefixes start with the same values the non-Bangkok branch
                // sets.
                string _Office_Address = null, _DLGAddressMoo = null, _DLGAddressBuilding = null, _DLGAddressSubdistrict = null,
                    _DLGAddressSoi = null, _DLGAddressRoad = null, _DLGAddressProvince = null, _DLGAddressDistrict = null, _subdistrict = "ตำบล", _district = "อำเภอ";
                // A fresh entity is built on each submit; only the fields of the chosen address
                // type are filled, and the rest keep their defaults.
                var NDIDASInfo = new OpenAccountKycEntity();
                // Tree of provinces, each holding districts, subdistricts and postcodes; below it
                // is used only to map a postcode to its id.
                var api = RegisterDetailModel.Current.ResponseDataAddressList;
                #endregion
                // A _Type other than 0, 1 or 2 matches no case here, so the entity stays empty,
                // and the later switches also do nothing for it.
                switch (_Type)
                {
                    #region Edit IDCard
                    // ID-card address: the subdistrict, district, province and postcode fields
                    // receive the ids of the selected items, not their names.
                    case 0:
                        NDIDASInfo.IDCardAddressAddrNo = AddressNoEntry.Text;
                        NDIDASInfo.IDCardAddressMoo = MooEntry.Text;
                        // VillageEntry feeds the Building field and is labelled as a building in
                        // the full address.
                        NDIDASInfo.IDCardAddressBuilding = VillageEntry.Text;
                        NDIDASInfo.IDCardAddressSoi = SoiEntry.Text;
                        NDIDASInfo.IDCardAddressRoad = RoadEntry.Text;
                        NDIDASInfo.IDCardAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                        NDIDASInfo.IDCardAddressDistrict = SelectObjDistrict.DistrictId;
                        NDIDASInfo.IDCardAddressProvince = SelectObjProvince.ProvinceId;
                        NDIDASInfo.IDCardAddressZipCode = SelectObjZipCode.ZipcodeId;

                        // Each optional part gets an English or Thai label only when the user
                        // typed something; an empty Moo field leaves _DLGAddressMoo null, so that
                        // part drops out of the full address.
                        if (!string.IsNullOrEmpty(NDIDASInfo.IDCardAddressMoo)) { _DLGAddressMoo = Helper.IsEngLanguage ? "Moo " + NDIDASInfo.IDCardAddressMoo : "หมู่ " + NDIDASInfo.IDCardAddressMoo; }
                        if (!string.IsNullOrEmpty(NDIDASInfo.IDCardAddressBuilding)) { _DLGAddressBuilding = Helper.IsEngLanguage ? "Building " + NDIDASInfo.IDCardAddressBuilding : "อาคาร " + NDIDASInfo.IDCardAddressBuilding; }
                        if (!string.IsNullOrEmpty(NDIDASInfo.IDCardAddressSoi)) { _DLGAddressSoi = Helper.IsEngLanguage ? "Soi " + NDIDASInfo.IDCardAddressSoi : "ซอย " + NDIDASInfo.IDCardAddressSoi; }
                        if (!string.IsNullOrEmpty(NDIDASInfo.IDCardAddressRoad)) { _DLGAddressRoad = Helper.IsEngLanguage ? "Road " + NDIDASInfo.IDCardAddressRoad : "ถนน " + NDIDASInfo.IDCardAddressRoad; }

                        // The province label is set only when the province has a name in at least
                        // one language. The Bangkok test reads only NameEn, so a province whose
                        // NameEn is null gets the non-Bangkok prefixes through the
                        // null-conditional.
                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                _subdistrict = "แขวง"; _district = "เขต";
                            }
                            else
                            {
                                _subdistrict = "ตำบล"; _district = "อำเภอ";
                            }
                            _DLGAddressProvince = Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh;
                        }
                        // In English the subdistrict and district labels are fixed words. Only the
                        // Thai branch uses the prefixes chosen in the province block, so this line
                        // and the next must come after that block.
                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh)) { _DLGAddressSubdistrict = Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : _subdistrict + " " + SelectObjSubDistrict.NameTh; }
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh)) { _DLGAddressDistrict = Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : _district + " " + SelectObjDistrict.NameTh; }
                        // Joins the parts with single spaces and then collapses any run of
                        // whitespace to one space. For example, "12" with null Moo and Building
                        // followed by "Soi 5" gives "12   Soi 5 ..." before the replace and "12
                        // Soi 5 ..." after it. The string ends with the postcode text, not its id.
                        NDIDASInfo.IDCardAddressFull = Regex.Replace($"{NDIDASInfo.IDCardAddressAddrNo} {_DLGAddressMoo} {_DLGAddressBuilding} {_DLGAddressSoi} {_DLGAddressRoad} {_DLGAddressSubdistrict} {_DLGAddressDistrict} {_DLGAddressProvince} {SelectObjZipCode.Zipcode}", @"\s+", " ");
                        break;
                    #endregion
                    #region Edit Contact
                    // Contact address: unlike types 0 and 2, the plain fields take the Thai names
                    // and the postcode text, and the ids go into the separate *ID fields. The
                    // edited flag on the shared model is set before anything else in this case.
                    case 1:
                        NDIDExistingModel.Instance.editedContactAddress = true;
                        NDIDASInfo.ContactAddressAddrNo = AddressNoEntry.Text;
                        NDIDASInfo.ContactAddressMoo = MooEntry.Text;
                        NDIDASInfo.ContactAddressBuilding = VillageEntry.Text;
                        NDIDASInfo.ContactAddressSoi = SoiEntry.Text;
                        NDIDASInfo.ContactAddressRoad = RoadEntry.Text;
                        NDIDASInfo.ContactAddressSubdistrict = SelectObjSubDistrict.NameTh;
                        NDIDASInfo.ContactAddressSubdistrictID = SelectObjSubDistrict.SubDistrictId;
                        NDIDASInfo.ContactAddressDistrict = SelectObjDistrict.NameTh;
                        NDIDASInfo.ContactAddressDistrictID = SelectObjDistrict.DistrictId;
                        NDIDASInfo.ContactAddressProvince = SelectObjProvince.NameTh;
                        NDIDASInfo.ContactAddressProvinceID = SelectObjProvince.ProvinceId;
                        NDIDASInfo.ContactAddressZipCode = SelectObjZipCode.Zipcode;
                        NDIDASInfo.ContactAddressZipCodeID = SelectObjZipCode.ZipcodeId;

                        if (!string.IsNullOrEmpty(NDIDASInfo.ContactAddressMoo)) { _DLGAddressMoo = Helper.IsEngLanguage ? "Moo " + NDIDASInfo.ContactAddressMoo : "หมู่ " + NDIDASInfo.ContactAddressMoo; }
                        if (!string.IsNullOrEmpty(NDIDASInfo.ContactAddressBuilding)) { _DLGAddressBuilding = Helper.IsEngLanguage ? "Building " + NDIDASInfo.ContactAddressBuilding : "อาคาร " + NDIDASInfo.ContactAddressBuilding; }
                        if (!string.IsNullOrEmpty(NDIDASInfo.ContactAddressSoi)) { _DLGAddressSoi = Helper.IsEngLanguage ? "Soi " + NDIDASInfo.ContactAddressSoi : "ซอย " + NDIDASInfo.ContactAddressSoi; }
                        if (!string.IsNullOrEmpty(NDIDASInfo.ContactAddressRoad)) { _DLGAddressRoad = Helper.IsEngLanguage ? "Road " + NDIDASInfo.ContactAddressRoad : "ถนน " + NDIDASInfo.ContactAddressRoad; }
                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                _subdistrict = "แขวง"; _district = "เขต";
                            }
                            else
                            {
                                _subdistrict = "ตำบล"; _district = "อำเภอ";
                            }
                            _DLGAddressProvince = Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh;
                        }
                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh)) { _DLGAddressSubdistrict = Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : _subdistrict + " " + SelectObjSubDistrict.NameTh; }
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh)) { _DLGAddressDistrict = Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : _district + " " + SelectObjDistrict.NameTh; }
                        // ContactAddressFull is the one value the shared model copies from this
                        // entity further down.
                        NDIDASInfo.ContactAddressFull = Regex.Replace($"{NDIDASInfo.ContactAddressAddrNo} {_DLGAddressMoo} {_DLGAddressBuilding} {_DLGAddressSoi} {_DLGAddressRoad} {_DLGAddressSubdistrict} {_DLGAddressDistrict} {_DLGAddressProvince} {SelectObjZipCode.Zipcode}", @"\s+", " ");
                        break;
                    #endregion
                    #region Edit Office
                    // Office address: stores ids the same way as the ID-card branch and adds the
                    // free-text office name from AddressNameEntry, which leads the full address.
                    case 2:
                        NDIDExistingModel.Instance.editedOfficeAddress = true;
                        NDIDASInfo.OfficeAddress = AddressNameEntry.Text;
                        NDIDASInfo.OfficeAddressAddrNo = AddressNoEntry.Text;
                        NDIDASInfo.OfficeAddressMoo = MooEntry.Text;
                        NDIDASInfo.OfficeAddressBuilding = VillageEntry.Text;
                        NDIDASInfo.OfficeAddressSoi = SoiEntry.Text;
                        NDIDASInfo.OfficeAddressRoad = RoadEntry.Text;
                        NDIDASInfo.OfficeAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                        NDIDASInfo.OfficeAddressDistrict = SelectObjDistrict.DistrictId;
                        NDIDASInfo.OfficeAddressProvince = SelectObjProvince.ProvinceId;
                        NDIDASInfo.OfficeAddressZipCode = SelectObjZipCode.ZipcodeId;

                        if (!string.IsNullOrEmpty(NDIDASInfo.OfficeAddressMoo)) { _DLGAddressMoo = Helper.IsEngLanguage ? "Moo " + NDIDASInfo.OfficeAddressMoo : "หมู่ " + NDIDASInfo.OfficeAddressMoo; }
                        // Both language branches give the office name unchanged, with no label.
                        if (!string.IsNullOrEmpty(NDIDASInfo.OfficeAddress)) { _Office_Address = Helper.IsEngLanguage ? NDIDASInfo.OfficeAddress + "" : NDIDASInfo.OfficeAddress + ""; }
                        if (!string.IsNullOrEmpty(NDIDASInfo.OfficeAddressBuilding)) { _DLGAddressBuilding = Helper.IsEngLanguage ? "Building " + NDIDASInfo.OfficeAddressBuilding : "อาคาร " + NDIDASInfo.OfficeAddressBuilding; }
                        if (!string.IsNullOrEmpty(NDIDASInfo.OfficeAddressSoi)) { _DLGAddressSoi = Helper.IsEngLanguage ? "Soi " + NDIDASInfo.OfficeAddressSoi : "ซอย " + NDIDASInfo.OfficeAddressSoi; }
                        if (!string.IsNullOrEmpty(NDIDASInfo.OfficeAddressRoad)) { _DLGAddressRoad = Helper.IsEngLanguage ? "Road " + NDIDASInfo.OfficeAddressRoad : "ถนน " + NDIDASInfo.OfficeAddressRoad; }

                        if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                        {
                            if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                            {
                                _subdistrict = "แขวง"; _district = "เขต";
                            }
                            else
                            {
                                _subdistrict = "ตำบล"; _district = "อำเภอ";
                            }
                            _DLGAddressProvince = Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh;
                        }
                        if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh)) { _DLGAddressSubdistrict = Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : _subdistrict + " " + SelectObjSubDistrict.NameTh; }
                        if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh)) { _DLGAddressDistrict = Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : _district + " " + SelectObjDistrict.NameTh; }
                        // When no office name was entered, _Office_Address is null and the result
                        // keeps one leading space, because the replace collapses whitespace but
                        // does not trim it.
                        NDIDASInfo.OfficeAddressFull = Regex.Replace($"{_Office_Address} {NDIDASInfo.OfficeAddressAddrNo} {_DLGAddressMoo} {_DLGAddressBuilding} {_DLGAddressSoi} {_DLGAddressRoad} {_DLGAddressSubdistrict} {_DLGAddressDistrict} {_DLGAddressProvince} {SelectObjZipCode.Zipcode}", @"\s+", " ");
                        break;
                        #endregion
                }

                // This inner try catches a failed lookup on its own, so the messages below are
                // still sent with whatever postcode values are set at that point.
                try
                {
                    // Maps every postcode id in the tree to its postcode text. An id that appears
                    // again under another subdistrict is skipped rather than added twice, which
                    // Dictionary.Add would reject with an exception.
                    var keys = new Dictionary<string, string>();
                    foreach (var province in api.Provinces)
                    {
                        foreach (var district in province.District.Districts)
                        {
                            foreach (var subDistrict in district.SubDistrict.SubDistricts)
                            {
                                foreach (var zipcode in subDistrict.ZipCode.ZipCode)
                                {
                                    if (!keys.ContainsKey(zipcode.ZipcodeId))
                                    {
                                        keys.Add(zipcode.ZipcodeId, zipcode.Zipcode);
                                    }
                                }
                            }
                        }
                    }

                    // Checks whether the stored postcode value is already a known id. If it is
                    // not, the value is treated as postcode text and looked up under the selected
                    // province, district and subdistrict to find its id.
                    switch (_Type)
                    {
                        // For types 0 and 2 the stored value is SelectObjZipCode.ZipcodeId, so the
                        // check passes whenever that id is in the tree, and nothing changes.
                        case 0:
                            if (!keys.ContainsKey(NDIDASInfo.IDCardAddressZipCode))
                            {
                                // List.Find returns null when nothing matches, so a miss at any
                                // level makes the next member access throw, and control jumps to
                                // the inner catch without updating the id.
                                DGLZipCodeEntity data = api.Provinces
                                .Find(f => f.ProvinceId == NDIDASInfo.IDCardAddressProvince).District.Districts
                                .Find(d => d.DistrictId == NDIDASInfo.IDCardAddressDistrict).SubDistrict.SubDistricts
                                .Find(sd => sd.SubDistrictId == NDIDASInfo.IDCardAddressSubdistrict).ZipCode.ZipCode
                                .Find(z => z.Zipcode == NDIDASInfo.IDCardAddressZipCode);

                                NDIDASInfo.IDCardAddressZipCode = data.ZipcodeId;
                            }
                            break;
                        // Here ContactAddressZipCode holds the postcode text, for example "10110".
                        // If no id equals "10110", the chain walks down to the selected
                        // subdistrict, finds the entry whose Zipcode is "10110" and writes that
                        // entry's id into ContactAddressZipCodeID; the text field stays as it was.
                        case 1:
                            if (!keys.ContainsKey(NDIDASInfo.ContactAddressZipCode))
                            {
                                DGLZipCodeEntity data = api.Provinces
                                .Find(f => f.ProvinceId == NDIDASInfo.ContactAddressProvinceID).District.Districts
                                .Find(d => d.DistrictId == NDIDASInfo.ContactAddressDistrictID).SubDistrict.SubDistricts
                                .Find(sd => sd.SubDistrictId == NDIDASInfo.ContactAddressSubdistrictID).ZipCode.ZipCode
                                .Find(z => z.Zipcode == NDIDASInfo.ContactAddressZipCode);

                                NDIDASInfo.ContactAddressZipCodeID = data.ZipcodeId;
                            }
                            break;
                        case 2:
                            if (!keys.ContainsKey(NDIDASInfo.OfficeAddressZipCode))
                            {
                                DGLZipCodeEntity data = api.Provinces
                                .Find(f => f.ProvinceId == NDIDASInfo.OfficeAddressProvince).District.Districts
                                .Find(d => d.DistrictId == NDIDASInfo.OfficeAddressDistrict).SubDistrict.SubDistricts
                                .Find(sd => sd.SubDistrictId == NDIDASInfo.OfficeAddressSubdistrict).ZipCode.ZipCode
                                .Find(z => z.Zipcode == NDIDASInfo.OfficeAddressZipCode);

                                NDIDASInfo.OfficeAddressZipCodeID = data.ZipcodeId;
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                }

                // Both messages go out for every address type and carry the same entity, so which
                // fields a subscriber reads decides what it picks up.
                MessagingCenter.Send(this, "save-office-address", NDIDASInfo);
                MessagingCenter.Send(this, "save-contact-address", NDIDASInfo);

                // Only contact and office edits are copied into the shared OpenAccountKycInstant;
                // an ID-card edit (type 0) is passed on only through the messages above.
                switch (_Type)
                {
                    case 1:
                        // These values are taken from the controls again rather than from
                        // NDIDASInfo, so the postcode id here comes from SelectObjZipCode and not
                        // from any id the lookup wrote into the entity.
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo = AddressNoEntry.Text;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo = MooEntry.Text;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding = VillageEntry.Text;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi = SoiEntry.Text;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad = RoadEntry.Text;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict = SelectObjSubDistrict.NameTh;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID = SelectObjSubDistrict.SubDistrictId;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict = SelectObjDistrict.NameTh;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID = SelectObjDistrict.DistrictId;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince = SelectObjProvince.NameTh;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID = SelectObjProvince.ProvinceId;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode = SelectObjZipCode.Zipcode;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID = SelectObjZipCode.ZipcodeId;
                        // The full address is taken from the entity because it is built only in
                        // the first switch.
                        NDIDExistingModel.Instance.OpenAccountKycInstant.ContactAddressFull = NDIDASInfo.ContactAddressFull;
                        break;
                    case 2:
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddress = AddressNameEntry.Text;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo = AddressNoEntry.Text;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo = MooEntry.Text;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding = VillageEntry.Text;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi = SoiEntry.Text;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad = RoadEntry.Text;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict = SelectObjSubDistrict.NameTh;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID = SelectObjSubDistrict.SubDistrictId;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict = SelectObjDistrict.NameTh;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID = SelectObjDistrict.DistrictId;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince = SelectObjProvince.NameTh;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID = SelectObjProvince.ProvinceId;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode = SelectObjZipCode.Zipcode;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID = SelectObjZipCode.ZipcodeId;
                        NDIDExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull = NDIDASInfo.OfficeAddressFull;
                        break;
                }

                // This line is reached only when nothing above threw; it closes the popup and
                // returns to the previous page on the navigation stack.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Closes the popup without sending messages or touching the shared model, so any edits on
        /// the form are dropped.
        /// </summary>
        async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            await Navigation.PopAsync();
        }
        /// <summary>
        /// Returning true marks the hardware back press as handled, so the page stays open; the
        /// user leaves through BackButton or a successful submit.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Rejects any new text that contains one of the punctuation marks listed in the pattern
        /// and restores the previous text. Letters, digits, spaces and marks such as / - , . ( )
        /// pass.
        /// </summary>
        void AddressNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var oldEntryValue = e;
            // Null or empty new text skips the pattern test, because the pattern needs at least
            // one character; clearing the field is therefore allowed.
            if (e.NewTextValue != null && e.NewTextValue != "" && AddressNoEntry.Text != null)
            {
                var regex = "^[^\\!\\\"\\#\\$\\%\\&\\'\\*\\+\\:\\;\\<\\=\\>\\?\\@\\[\\\\\\]\\^_\\`\\{\\|\\}\\~]+$";
                // For example, typing "#" after "12" gives "12#", which fails the match, so the
                // text goes back to "12", while "12/3" matches and is kept. The alert is not
                // awaited, so the text is restored at once while the alert is still showing.
                if (!Regex.IsMatch(e.NewTextValue, regex))
                {
                    DisplayAlert("", NDIDResources.addressformpopup_addressno_error, StringResources.button_ok);
                    AddressNoEntry.Text = oldEntryValue.OldTextValue;
                    return;
                }
            }
            // Once the field has a value, its text and underline are recoloured from the app's
            // BlackColor and YellowColor resources on the main thread.
            if (Helper.ValidateNotNull(AddressNoEntry))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AddressNoEntry.txtBoxData.TextColor = (Color)Application.Current.Resources["BlackColor"];
                    AddressNoEntry.lineColorEntry.Color = (Color)Application.Current.Resources["YellowColor"];
                });
            }

            // Runs after every accepted change, so NextButton follows the field's state; a
            // rejected change returns early and skips this call.
            UpdateNextButton();
        }

        /// <summary>
        /// Sets NextButton.IsEnabled from the result of IsNextPage.
        /// </summary>
        void UpdateNextButton()
        {
            if (IsNextPage())
            {
                NextButton.IsEnabled = true;
            }
            else
            {
                NextButton.IsEnabled = false;
            }
        }
        /// <summary>
        /// Resets all five underlines to gray and then checks the same five fields that submit
        /// requires. The single &amp; evaluates all five ValidateNotNull calls even after one of
        /// them fails, which &amp;&amp; would not do.
        /// </summary>
        bool IsNextPage()
        {
            AddressNoEntry.ModeLineColor = ColorLineEntry.Gray;
            ProvincePicker.ModeLineColor = ColorLineEntry.Gray;
            DistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            SubdistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            ZipcodePicker.ModeLineColor = ColorLineEntry.Gray;
            if (Helper.ValidateNotNull(AddressNoEntry) & Helper.ValidateNotNull(ProvincePicker) & Helper.ValidateNotNull(DistrictPicker)
                & Helper.ValidateNotNull(SubdistrictPicker) & Helper.ValidateNotNull(ZipcodePicker))
            {
                return true;
            }
            return false;
        }
    }
}
