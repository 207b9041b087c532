/*
 * Handles submitting and checking an address form whose `_Type` selects the ID-card (0), contact
 * (1) or office (2) address of an `OpenAccountKycEntity`. Submit first checks five required
 * fields. It then copies the entries and the selected province, district, subdistrict and zipcode
 * objects into a new entity and builds a one-line address in English or Thai. Next it resolves the
 * zipcode id against `RegisterDetailModel.Current.ResponseDataAddressList`, publishes the entity
 * through `MessagingCenter`, mirrors contact and office edits into `JHWExistingModel.Instance`,
 * and closes the page. The `SelectObj*` selections must be non-null when Submit runs. The
 * address-number filter and `IsNextPage` keep the Next button in step with the required fields.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    public partial class JHWExistingAddressFormPopupPage : ContentPage
    {
        /// <summary>
        /// Runs as an async void handler, so all error handling lives in the try blocks below; the
        /// page is popped only after the entity is published and the shared model is updated.
        /// </summary>
        private async void SubmitButton_Clicked(object sender, EventArgs e)
        {
            // The outer catch ignores every exception, so a failure after validation (for example
            // a null selection object) leaves the page open without a message, while any step that
            // already ran keeps its effect.
            try
            {

                // Checks run in a fixed order (number, province, district, subdistrict, postcode)
                // and stop at the first empty field, so the user sees one alert at a time; each
                // alert joins a generic textbox or picker prompt with that field's label.
                if (!Helper.ValidateNotNull(AddressNoEntry))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_number, DigitalLendingCreditCardResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(ProvincePicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_province, DigitalLendingCreditCardResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(DistrictPicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_district, DigitalLendingCreditCardResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(SubdistrictPicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_subdistrict, DigitalLendingCreditCardResources.accept);
                    return;
                }
                if (!Helper.ValidateNotNull(ZipcodePicker))
                {
                    await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_addresspage_postcode, DigitalLendingCreditCardResources.accept);
                    return;
                }

                // Each part stays null when its field is empty; string.Format renders a null
                // argument as an empty string, leaving only extra spaces that the later
                // `Regex.Replace` collapses.
                string Village = null;
                string Moo = null;
                string Building = null;
                string Soi = null;
                string Road = null;
                string SubDistrict = null;
                string District = null;
                string Province = null;
                // These Thai prefixes are the defaults for provinces other than Bangkok and are
                // changed only inside the province block of each case.
                string TextPrefixLocation = "ตำบล";
                string TextPrefixDistrict = "อำเภอ";

                // A new entity is built on every submit, and only the fields for the chosen
                // `_Type` are filled; all others keep their defaults.
                OpenAccountKycEntity JHWASInfo = new OpenAccountKycEntity();

                // The address tree is read here but used only in the zipcode-id lookup after the
                // switch.
                DGLProvinceList AddressList = RegisterDetailModel.Current.ResponseDataAddressList;

                // Any `_Type` other than 0, 1 or 2 skips every case, so an unfilled entity is
                // still published and the page is still popped.
                switch (_Type)
                {
                    case 0:
                        {
                            // `VillageEntry` text goes into the Building field in all three cases,
                            // and the free-text building part of the full address comes from it.
                            JHWASInfo.IDCardAddressAddrNo = AddressNoEntry.Text;
                            JHWASInfo.IDCardAddressMoo = MooEntry.Text;
                            JHWASInfo.IDCardAddressBuilding = VillageEntry.Text;
                            JHWASInfo.IDCardAddressSoi = SoiEntry.Text;
                            JHWASInfo.IDCardAddressRoad = RoadEntry.Text;
                            // For the ID-card address the subdistrict, district, province and
                            // zipcode fields receive the ids of the selected objects, not their
                            // names.
                            JHWASInfo.IDCardAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                            JHWASInfo.IDCardAddressDistrict = SelectObjDistrict.DistrictId;
                            JHWASInfo.IDCardAddressProvince = SelectObjProvince.ProvinceId;
                            JHWASInfo.IDCardAddressZipCode = SelectObjZipCode.ZipcodeId;

                            // Each optional part gets a language-dependent prefix only when it is
                            // non-empty, e.g. Moo "5" becomes "Moo 5" in English and "หมู่ 5" in
                            // Thai.
                            if (!string.IsNullOrEmpty(JHWASInfo.IDCardAddressMoo))
                            {
                                Moo = Helper.IsEngLanguage ? "Moo " + JHWASInfo.IDCardAddressMoo : "หมู่ " + JHWASInfo.IDCardAddressMoo;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.IDCardAddressBuilding))
                            {
                                Building = Helper.IsEngLanguage ? "Building " + JHWASInfo.IDCardAddressBuilding : "อาคาร " + JHWASInfo.IDCardAddressBuilding;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.IDCardAddressSoi))
                            {
                                Soi = Helper.IsEngLanguage ? "Soi " + JHWASInfo.IDCardAddressSoi : "ซอย " + JHWASInfo.IDCardAddressSoi;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.IDCardAddressRoad))
                            {
                                Road = Helper.IsEngLanguage ? "Road " + JHWASInfo.IDCardAddressRoad : "ถนน " + JHWASInfo.IDCardAddressRoad;
                            }
                            // The province block runs when either name is set, and it also picks
                            // the Thai prefixes used by the subdistrict and district blocks, so it
                            // must stay ahead of them.
                            if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                            {
                                // Only the lower-cased English name is compared, so "Bangkok" or
                                // "BANGKOK" match; a null NameEn makes the ?. result null and the
                                // test false, so a province with only a Thai name gets the default
                                // prefixes.
                                if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                                {
                                    TextPrefixLocation = "แขวง";
                                    TextPrefixDistrict = "เขต";
                                }
                                else
                                {
                                    TextPrefixLocation = "ตำบล";
                                    TextPrefixDistrict = "อำเภอ";
                                }

                                // English mode uses NameEn even when only NameTh was set, which
                                // yields "Province " with nothing after it.
                                Province = Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh;
                            }
                            // The English label is fixed, while the Thai label is whichever prefix
                            // the province block chose.
                            if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                            {
                                SubDistrict = Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : TextPrefixLocation + " " + SelectObjSubDistrict.NameTh;
                            }
                            if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                            {
                                District = Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : TextPrefixDistrict + " " + SelectObjDistrict.NameTh;
                            }

                            // Every slot is formatted with one space, then runs of whitespace
                            // become one space without trimming; e.g. "12", "Moo 5", null, null,
                            // "Road Rama 4", … gives "12 Moo 5   Road Rama 4 …", which becomes "12
                            // Moo 5 Road Rama 4 …".
                            JHWASInfo.IDCardAddressFull = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}",
                            JHWASInfo.IDCardAddressAddrNo, Moo, Building, Soi, Road, SubDistrict, District, Province, SelectObjZipCode.Zipcode), @"\s+", " ");

                            break;
                        }
                    // Unlike case 0, the contact address keeps both the Thai names and the ids of
                    // each level, and stores the postcode text rather than its id in
                    // ContactAddressZipCode.
                    case 1:
                        {
                            // The flag is set on the shared singleton as soon as this branch runs,
                            // before anything is published.
                            JHWExistingModel.Instance.editedContactAddress = true;

                            JHWASInfo.ContactAddressAddrNo = AddressNoEntry.Text;
                            JHWASInfo.ContactAddressMoo = MooEntry.Text;
                            JHWASInfo.ContactAddressBuilding = VillageEntry.Text;
                            JHWASInfo.ContactAddressSoi = SoiEntry.Text;
                            JHWASInfo.ContactAddressRoad = RoadEntry.Text;
                            JHWASInfo.ContactAddressSubdistrict = SelectObjSubDistrict.NameTh;
                            JHWASInfo.ContactAddressSubdistrictID = SelectObjSubDistrict.SubDistrictId;
                            JHWASInfo.ContactAddressDistrict = SelectObjDistrict.NameTh;
                            JHWASInfo.ContactAddressDistrictID = SelectObjDistrict.DistrictId;
                            JHWASInfo.ContactAddressProvince = SelectObjProvince.NameTh;
                            JHWASInfo.ContactAddressProvinceID = SelectObjProvince.ProvinceId;
                            // Because ContactAddressZipCode holds postcode text, it is usually not
                            // a key of the id dictionary below, so the lookup by text normally
                            // runs for this case.
                            JHWASInfo.ContactAddressZipCode = SelectObjZipCode.Zipcode;
                            JHWASInfo.ContactAddressZipCodeID = SelectObjZipCode.ZipcodeId;

                            if (!string.IsNullOrEmpty(JHWASInfo.ContactAddressMoo))
                            {
                                Moo = Helper.IsEngLanguage ? "Moo " + JHWASInfo.ContactAddressMoo : "หมู่ " + JHWASInfo.ContactAddressMoo;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.ContactAddressBuilding))
                            {
                                Building = Helper.IsEngLanguage ? "Building " + JHWASInfo.ContactAddressBuilding : "อาคาร " + JHWASInfo.ContactAddressBuilding;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.ContactAddressSoi))
                            {
                                Soi = Helper.IsEngLanguage ? "Soi " + JHWASInfo.ContactAddressSoi : "ซอย " + JHWASInfo.ContactAddressSoi;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.ContactAddressRoad))
                            {
                                Road = Helper.IsEngLanguage ? "Road " + JHWASInfo.ContactAddressRoad : "ถนน " + JHWASInfo.ContactAddressRoad;
                            }
                            if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                            {
                                if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                                {
                                    TextPrefixLocation = "แขวง";
                                    TextPrefixDistrict = "เขต";
                                }
                                else
                                {
                                    TextPrefixLocation = "ตำบล";
                                    TextPrefixDistrict = "อำเภอ";
                                }

                                Province = Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh;
                            }
                            if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                            {
                                SubDistrict = Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : TextPrefixLocation + " " + SelectObjSubDistrict.NameTh;
                            }
                            if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                            {
                                District = Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : TextPrefixDistrict + " " + SelectObjDistrict.NameTh;
                            }

                            JHWASInfo.ContactAddressFull = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8}",
                            JHWASInfo.ContactAddressAddrNo, Moo, Building, Soi, Road, SubDistrict, District, Province, SelectObjZipCode.Zipcode), @"\s+", " ");

                            break;
                        }
                    // The office case stores ids like case 0 and also takes the free-text address
                    // name, which becomes the first part of the full address.
                    case 2:
                        {
                            JHWExistingModel.Instance.editedOfficeAddress = true;

                            // `AddressNameEntry` is read only in this case and in the office
                            // mirror further down.
                            JHWASInfo.OfficeAddress = AddressNameEntry.Text;
                            JHWASInfo.OfficeAddressAddrNo = AddressNoEntry.Text;
                            JHWASInfo.OfficeAddressMoo = MooEntry.Text;
                            JHWASInfo.OfficeAddressBuilding = VillageEntry.Text;
                            JHWASInfo.OfficeAddressSoi = SoiEntry.Text;
                            JHWASInfo.OfficeAddressRoad = RoadEntry.Text;
                            JHWASInfo.OfficeAddressSubdistrict = SelectObjSubDistrict.SubDistrictId;
                            JHWASInfo.OfficeAddressDistrict = SelectObjDistrict.DistrictId;
                            JHWASInfo.OfficeAddressProvince = SelectObjProvince.ProvinceId;
                            JHWASInfo.OfficeAddressZipCode = SelectObjZipCode.ZipcodeId;

                            if (!string.IsNullOrEmpty(JHWASInfo.OfficeAddressMoo))
                            {
                                Moo = Helper.IsEngLanguage ? "Moo " + JHWASInfo.OfficeAddressMoo : "หมู่ " + JHWASInfo.OfficeAddressMoo;
                            }
                            // The address name is used as typed, with no prefix, in both
                            // languages.
                            if (!string.IsNullOrEmpty(JHWASInfo.OfficeAddress))
                            {
                                Village = Helper.IsEngLanguage ? JHWASInfo.OfficeAddress ?? "" : JHWASInfo.OfficeAddress ?? "";
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.OfficeAddressBuilding))
                            {
                                Building = Helper.IsEngLanguage ? "Building " + JHWASInfo.OfficeAddressBuilding : "อาคาร " + JHWASInfo.OfficeAddressBuilding;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.OfficeAddressSoi))
                            {
                                Soi = Helper.IsEngLanguage ? "Soi " + JHWASInfo.OfficeAddressSoi : "ซอย " + JHWASInfo.OfficeAddressSoi;
                            }
                            if (!string.IsNullOrEmpty(JHWASInfo.OfficeAddressRoad))
                            {
                                Road = Helper.IsEngLanguage ? "Road " + JHWASInfo.OfficeAddressRoad : "ถนน " + JHWASInfo.OfficeAddressRoad;
                            }
                            if (!string.IsNullOrEmpty(SelectObjProvince.NameEn) || !string.IsNullOrEmpty(SelectObjProvince.NameTh))
                            {
                                if (SelectObjProvince.NameEn?.ToLower() == "bangkok")
                                {
                                    TextPrefixLocation = "แขวง";
                                    TextPrefixDistrict = "เขต";
                                }
                                else
                                {
                                    TextPrefixLocation = "ตำบล";
                                    TextPrefixDistrict = "อำเภอ";
                                }

                                Province = Helper.IsEngLanguage ? "Province " + SelectObjProvince.NameEn : "จังหวัด " + SelectObjProvince.NameTh;
                            }
                            if (!string.IsNullOrEmpty(SelectObjSubDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjSubDistrict.NameTh))
                            {
                                SubDistrict = Helper.IsEngLanguage ? "SubDistrict " + SelectObjSubDistrict.NameEn : TextPrefixLocation + " " + SelectObjSubDistrict.NameTh;
                            }
                            if (!string.IsNullOrEmpty(SelectObjDistrict.NameEn) || !string.IsNullOrEmpty(SelectObjDistrict.NameTh))
                            {
                                District = Helper.IsEngLanguage ? "District " + SelectObjDistrict.NameEn : TextPrefixDistrict + " " + SelectObjDistrict.NameTh;
                            }

                            // This format has ten slots because the address name leads the office
                            // address.
                            JHWASInfo.OfficeAddressFull = Regex.Replace(string.Format("{0} {1} {2} {3} {4} {5} {6} {7} {8} {9}",
                            Village, JHWASInfo.OfficeAddressAddrNo, Moo, Building, Soi, Road, SubDistrict, District, Province, SelectObjZipCode.Zipcode), @"\s+", " ");

                            break;
                        }
                }

                // Any failure while resolving the zipcode id is ignored here, so the entity keeps
                // the values set in the switch and submission continues to the publish step.
                try
                {
                    // Maps every ZipcodeId in the tree to its postcode text; when an id repeats,
                    // the first entry found is kept.
                    var dicZipcode = new Dictionary<string, string>();
                    foreach (var p in AddressList.Provinces)
                    {
                        foreach (var d in p.District.Districts)
                        {
                            foreach (var sd in d.SubDistrict.SubDistricts)
                            {
                                foreach (var z in sd.ZipCode.ZipCode)
                                {
                                    // This check prevents the exception Add would throw on a
                                    // repeated id.
                                    if (!dicZipcode.ContainsKey(z.ZipcodeId))
                                    {
                                        dicZipcode.Add(z.ZipcodeId, z.Zipcode);
                                    }
                                }
                            }
                        }
                    }

                    // For the active type, a stored zipcode value that is not a known ZipcodeId is
                    // treated as postcode text, and the tree is walked by the stored province,
                    // district and subdistrict ids to find the entry with that text.
                    if (_Type == 0)
                    {
                        if (!dicZipcode.ContainsKey(JHWASInfo.IDCardAddressZipCode))
                        {
                            // A Find that returns null makes the next member access throw, which
                            // lands in the catch and leaves the zipcode fields unchanged.
                            var zipcode = AddressList.Provinces.Find(f => f.ProvinceId == JHWASInfo.IDCardAddressProvince)
                            .District.Districts.Find(d => d.DistrictId == JHWASInfo.IDCardAddressDistrict)
                            .SubDistrict.SubDistricts.Find(sd => sd.SubDistrictId == JHWASInfo.IDCardAddressSubdistrict)
                            .ZipCode.ZipCode.Find(z => z.Zipcode == JHWASInfo.IDCardAddressZipCode);

                            // For the ID-card address the found id overwrites IDCardAddressZipCode
                            // itself, while the contact and office cases write it to separate
                            // ZipCodeID fields.
                            JHWASInfo.IDCardAddressZipCode = zipcode.ZipcodeId;
                        }
                    }
                    else if (_Type == 1)
                    {
                        if (!dicZipcode.ContainsKey(JHWASInfo.ContactAddressZipCode))
                        {
                            var zipcode = AddressList.Provinces.Find(
                                f => f.ProvinceId == JHWASInfo.ContactAddressProvinceID)
                           .District.Districts.Find(d => d.DistrictId == JHWASInfo.ContactAddressDistrictID)
                           .SubDistrict.SubDistricts.Find(sd => sd.SubDistrictId == JHWASInfo.ContactAddressSubdistrictID)
                           .ZipCode.ZipCode.Find(z => z.Zipcode == JHWASInfo.ContactAddressZipCode);

                            // This replaces the ContactAddressZipCodeID set from the selection in
                            // case 1.
                            JHWASInfo.ContactAddressZipCodeID = zipcode.ZipcodeId;
                        }
                    }
                    else if (_Type == 2)
                    {
                        // OfficeAddressZipCode already holds the selected ZipcodeId, so this
                        // branch runs only when that id is missing from the tree.
                        if (!dicZipcode.ContainsKey(JHWASInfo.OfficeAddressZipCode))
                        {
                            var zipcode = AddressList.Provinces.Find(f => f.ProvinceId == JHWASInfo.OfficeAddressProvince)
                            .District.Districts.Find(d => d.DistrictId == JHWASInfo.OfficeAddressDistrict)
                            .SubDistrict.SubDistricts.Find(sd => sd.SubDistrictId == JHWASInfo.OfficeAddressSubdistrict)
                            .ZipCode.ZipCode.Find(z => z.Zipcode == JHWASInfo.OfficeAddressZipCode);

                            JHWASInfo.OfficeAddressZipCodeID = zipcode.ZipcodeId;
                        }
                    }


                }
                catch (Exception ex) { }

                // Both messages carry the same entity whatever `_Type` is; each subscriber reads
                // only the fields it needs.
                MessagingCenter.Send(this, "save-office-address-jhw", JHWASInfo);
                MessagingCenter.Send(this, "save-contact-address-jhw", JHWASInfo);

                // Only contact and office edits are mirrored into the shared
                // OpenAccountKycInstant; an ID-card edit reaches other code only through the
                // messages.
                switch (_Type)
                {
                    case 1:
                        {
                            // These values are read again from the entries and selections; only
                            // the full address is taken from JHWASInfo.
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressAddrNo = AddressNoEntry.Text;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressMoo = MooEntry.Text;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressBuilding = VillageEntry.Text;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSoi = SoiEntry.Text;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressRoad = RoadEntry.Text;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrict = SelectObjSubDistrict.NameTh;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressSubdistrictID = SelectObjSubDistrict.SubDistrictId;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrict = SelectObjDistrict.NameTh;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressDistrictID = SelectObjDistrict.DistrictId;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvince = SelectObjProvince.NameTh;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressProvinceID = SelectObjProvince.ProvinceId;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCode = SelectObjZipCode.Zipcode;
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressZipCodeID = SelectObjZipCode.ZipcodeId;
                            // The full address built in case 1 is copied so the shared model shows
                            // the same one-line text that subscribers received.
                            JHWExistingModel.Instance.OpenAccountKycInstant.ContactAddressFull = JHWASInfo.ContactAddressFull;
                            break;
                        }
                    case 2:
                        {
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddress = AddressNameEntry.Text;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressAddrNo = AddressNoEntry.Text;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressMoo = MooEntry.Text;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressBuilding = VillageEntry.Text;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSoi = SoiEntry.Text;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressRoad = RoadEntry.Text;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrict = SelectObjSubDistrict.NameTh;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressSubdistrictID = SelectObjSubDistrict.SubDistrictId;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrict = SelectObjDistrict.NameTh;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressDistrictID = SelectObjDistrict.DistrictId;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvince = SelectObjProvince.NameTh;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressProvinceID = SelectObjProvince.ProvinceId;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCode = SelectObjZipCode.Zipcode;
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressZipCodeID = SelectObjZipCode.ZipcodeId;
                            // The office full address, with the address name first, is copied from
                            // the entity built in case 2.
                            JHWExistingModel.Instance.OpenAccountKycInstant.OfficeAddressFull = JHWASInfo.OfficeAddressFull;
                            break;
                        }
                }

                // Reached only after every step above succeeded, so any earlier failure keeps the
                // form open.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Closes the form without validating, publishing or changing the shared model.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the page closes only through the
        /// back or submit buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Rejects address numbers with disallowed punctuation, restores normal colors once the
        /// field is filled, and refreshes the Next button.
        /// </summary>
        private void AddressNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The event args are kept so the previous text can be restored from OldTextValue.
            var oldvalue = e;
            // Empty or null new text skips the character check, so clearing the field is always
            // accepted.
            if (e.NewTextValue != null && e.NewTextValue != "")
                if (AddressNoEntry.Text != null)
                {
                    // The whole text must consist of characters outside the listed set, so "12/3"
                    // or "45-7" pass while "12#3" or "A_1" fail; the doubled quote in the verbatim
                    // string stands for one quote character.
                    if (!(Regex.IsMatch(e.NewTextValue, @"^[^\!\""\#\$\%\&\'\*\+\:\;\<\=\>\?\@\[\\\]\^_\`\{\|\}\~]+$")))
                    {
                        // The alert is not awaited, so the text is reverted at once while the
                        // alert is still showing.
                        DisplayAlert("", BrasaRex.Resources.JHWResources.addressformpopup_addressno_error, BrasaRex.Resources.StringResources.button_ok);
                        // Setting Text raises TextChanged again with the old value, which is
                        // checked afresh and then runs the color and button updates.
                        AddressNoEntry.Text = oldvalue.OldTextValue;
                        return;
                    }
                }

            // Once the field passes `ValidateNotNull`, the text is set to black and the underline
            // to yellow on the main thread.
            if (Helper.ValidateNotNull(AddressNoEntry))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AddressNoEntry.txtBoxData.TextColor = (Color)Application.Current.Resources["BlackColor"];
                    AddressNoEntry.lineColorEntry.Color = (Color)Application.Current.Resources["YellowColor"];
                });
            }

            // Runs for every accepted change, including clearing, so the Next button always tracks
            // the current fields.
            UpdateNextButton();
        }

        /// <summary>
        /// Next is enabled exactly when `IsNextPage` returns true.
        /// </summary>
        private void UpdateNextButton()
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
        /// Returns true only when all five required fields pass `ValidateNotNull`; each call also
        /// resets their line mode first.
        /// </summary>
        private bool IsNextPage()
        {
            // Every call sets all five line modes back to Gray before checking them.
            AddressNoEntry.ModeLineColor = ColorLineEntry.Gray;
            ProvincePicker.ModeLineColor = ColorLineEntry.Gray;
            DistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            SubdistrictPicker.ModeLineColor = ColorLineEntry.Gray;
            ZipcodePicker.ModeLineColor = ColorLineEntry.Gray;

            // The single & evaluates every `ValidateNotNull` call even after one fails, unlike &&
            // which would stop at the first false.
            if (Helper.ValidateNotNull(AddressNoEntry) & Helper.ValidateNotNull(ProvincePicker) & Helper.ValidateNotNull(DistrictPicker) & Helper.ValidateNotNull(SubdistrictPicker) & Helper.ValidateNotNull(ZipcodePicker))
                return true;

            return false;
        }
    }
}
