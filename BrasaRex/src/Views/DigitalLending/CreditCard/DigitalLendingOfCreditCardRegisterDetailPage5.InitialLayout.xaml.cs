/*
 * Moves page-five registration data both ways between the shared
 * RegisterDetailModel.Current.CreditCardPage5 record and this page's controls. SetLayoutInitial
 * fills the relation and limit pickers from the model's lookup lists and copies saved values into
 * the entries and pickers. It also wires a four-level address cascade: choosing a province,
 * district, sub-district or postcode sets a SelectObj* field, then reloads and reselects every
 * picker below it. SetRegisterModel reads the controls and those SelectObj* fields back into the
 * record as SelectOptionModel values, so the cascade must have resolved them before the record is
 * saved.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom.UIPatching;
using BrasaRex.Services;
using BrasaRex.DTO.DigitalLending;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailPage5 : ContentPage
    {
        /// <summary>
        /// Copies every input on the page into CreditCardPage5, one field at a time in this order.
        /// </summary>
        void SetRegisterModel()
        {
            try
            {
                // Fields are written one by one, so if any line throws, the fields above it are
                // already updated and those below keep their old values.
                RegisterDetailModel.Current.CreditCardPage5.NameTh = EntryNameTh.Text;
                RegisterDetailModel.Current.CreditCardPage5.SurnameTh = EntrySurnameTh.Text;
                RegisterDetailModel.Current.CreditCardPage5.NameEn = EntryNameEn.Text;
                RegisterDetailModel.Current.CreditCardPage5.SurnameEn = EntrySurnameEn.Text;
                // Date is read through .Value, so an empty date picker throws here. Citizen ID and
                // every field after it are then left unsaved.
                RegisterDetailModel.Current.CreditCardPage5.Dob = PickerDateDob.Date.Value;
                RegisterDetailModel.Current.CreditCardPage5.CitizenId = EntryCitizenId.Text;
                // The relation is found by matching the picker's displayed text against the
                // RELATION_TYPE entries of the shared lookup list.
                DGLLovEntity Relation = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "RELATION_TYPE", Helper.ObjToStr(PickerRelation.SelectedItem));
                // When no entry matches, Relation is stored as null. Otherwise Key and Value both
                // hold the same lookup id.
                RegisterDetailModel.Current.CreditCardPage5.Relation = Relation == null ? null : new SelectOptionModel
                {
                    Key = Relation.DglLovId,
                    Value = Relation.DglLovId,
                    NameTh = Relation.NameTh,
                    NameEn = Relation.NameEn
                };
                RegisterDetailModel.Current.CreditCardPage5.MobilePhoneNumber = EntryMobilePhoneNumber.Text;
                // The limit option is looked up by the product's BusClassId together with the
                // displayed text, because the list offered in SetLayoutInitial is filtered by that
                // same BusClassId.
                DGLSupCardPercentEntity SupCardPercent = Helper.GetSupCardPercentMapping(RegisterDetailModel.Current.SupCardPercentList, RegisterDetailModel.Current.Product.BusClassId, Helper.ObjToStr(PickerLimitAdditionalcardFromMaincard.SelectedItem));
                RegisterDetailModel.Current.CreditCardPage5.CreditCardLimit = Helper.ConvertSupCardPercentToSelectOptionModel(SupCardPercent);

                RegisterDetailModel.Current.CreditCardPage5.AddressNumber = EntryAddressNumber.Text;
                RegisterDetailModel.Current.CreditCardPage5.AddressGroup = EntryAddressGroup.Text;
                RegisterDetailModel.Current.CreditCardPage5.AddressVillage = EntryAddressVillage.Text;
                RegisterDetailModel.Current.CreditCardPage5.AddressSoi = EntryAddressAlley.Text;
                RegisterDetailModel.Current.CreditCardPage5.AddressRoad = EntryAddressRoad.Text;
                // The address options come from the SelectObj* fields set by the cascade handlers,
                // not from the pickers' text. A level that was never resolved is saved as null.
                RegisterDetailModel.Current.CreditCardPage5.ProvinceOption = SelectObjProvince == null ? null : new SelectOptionModel
                {
                    Key = SelectObjProvince.ProvinceId,
                    Value = SelectObjProvince.ProvinceId,
                    NameTh = SelectObjProvince.NameTh,
                    NameEn = SelectObjProvince.NameEn
                };
                RegisterDetailModel.Current.CreditCardPage5.DistrictOption = SelectObjDistrict == null ? null : new SelectOptionModel
                {
                    Key = SelectObjDistrict.DistrictId,
                    Value = SelectObjDistrict.DistrictId,
                    NameTh = SelectObjDistrict.NameTh,
                    NameEn = SelectObjDistrict.NameEn
                };
                RegisterDetailModel.Current.CreditCardPage5.SubDistrictOption = SelectObjSubDistrict == null ? null : new SelectOptionModel
                {
                    Key = SelectObjSubDistrict.SubDistrictId,
                    Value = SelectObjSubDistrict.SubDistrictId,
                    NameTh = SelectObjSubDistrict.NameTh,
                    NameEn = SelectObjSubDistrict.NameEn
                };
                // Unlike the other options, the postcode keeps its id as Key and puts the postcode
                // string in Value and in both name fields.
                RegisterDetailModel.Current.CreditCardPage5.ZipCodeOption = SelectObjZipCode == null ? null : new SelectOptionModel
                {
                    Key = SelectObjZipCode.ZipcodeId,
                    Value = SelectObjZipCode.Zipcode,
                    NameTh = SelectObjZipCode.Zipcode,
                    NameEn = SelectObjZipCode.Zipcode
                };
            }
            catch (Exception ex)
            {
                // Errors are only logged. The caller is not told whether the save finished.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Rebuilds the page from CreditCardPage5: refills the picker lists, restores saved values
        /// and attaches the address cascade handlers before the saved address is reselected.
        /// </summary>
        private void SetLayoutInitial()
        {
            // Both lists are cleared before refilling so that calling this again does not
            // duplicate their entries.
            RelationType.Clear();
            foreach (var item in Helper.LoadLovList(RegisterDetailModel.Current.ResponseDataLovList, "RELATION_TYPE"))
            {
                RelationType.Add(item.NameDisplay);
            }
            SupSpendingPercent.Clear();
            foreach (var item in Helper.LoadSupCardPercentList(RegisterDetailModel.Current.SupCardPercentList, RegisterDetailModel.Current.Product.BusClassId))
            {
                SupSpendingPercent.Add(item.NameDisplay);
            }

            //Clear Name and Gender.
            EntryNameTh.Text = RegisterDetailModel.Current.CreditCardPage5.NameTh;
            EntrySurnameTh.Text = RegisterDetailModel.Current.CreditCardPage5.SurnameTh;
            EntryNameEn.Text = RegisterDetailModel.Current.CreditCardPage5.NameEn;
            EntrySurnameEn.Text = RegisterDetailModel.Current.CreditCardPage5.SurnameEn;
            // A gender is restored only when exactly one flag is set. The tap handler is called
            // with null arguments to reuse its selection logic. If both flags or neither are set,
            // neither handler runs.
            if (RegisterDetailModel.Current.CreditCardPage5.Male && !RegisterDetailModel.Current.CreditCardPage5.Female)
            {
                LabelMale_Tapped(null, null);
            }
            else if (!RegisterDetailModel.Current.CreditCardPage5.Male && RegisterDetailModel.Current.CreditCardPage5.Female)
            {
                LabelFemale_Tapped(null, null);
            }
            //Clear Date of Birth
            PickerDateDob.Date = RegisterDetailModel.Current.CreditCardPage5.Dob;
            //Clear CitizenID
            EntryCitizenId.Text = RegisterDetailModel.Current.CreditCardPage5.CitizenId;
            //Clear Relation
            PickerRelation.ctrPicker.ItemsSource = null;
            // ItemsSource is set to null first because assigning the same collection instance
            // again would not be seen as a change, and the picker's Items would not be rebuilt.
            PickerRelation.ctrPicker.ItemsSource = RelationType;
            PickerRelation.lblDisplayData.Text = "";
            // The saved relation is reselected by finding its display text in the rebuilt Items.
            PickerRelation.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerRelation.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.Relation);
            //Clear Mobile phone number
            EntryMobilePhoneNumber.Text = SelectOptionModel.FixReplaceDisplay(RegisterDetailModel.Current.CreditCardPage5.MobilePhoneNumber);
            //Clear LimitAdditionalcardFromMaincard
            PickerLimitAdditionalcardFromMaincard.ctrPicker.ItemsSource = null;
            PickerLimitAdditionalcardFromMaincard.ctrPicker.ItemsSource = SupSpendingPercent;
            PickerLimitAdditionalcardFromMaincard.lblDisplayData.Text = "";
            PickerLimitAdditionalcardFromMaincard.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerLimitAdditionalcardFromMaincard.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.CreditCardLimit);
            // The limit picker is shown only when there is a real choice. With zero or one option,
            // its grid stays hidden.
            GridLimitAdditionalcardFromMaincard.IsVisible = SupSpendingPercent.Count > 1;
            //Clear Address
            if (RegisterDetailModel.Current.CreditCardPage5.FromMaincard)
            {
                // The saved address source is restored by simulating a tap on the matching label.
                LabelAddressFromMaincard_Tapped(null, null);
            }
            else
            {
                LabelCurrentAddressSelfIdentify_Tapped(null, null);
            }
            EntryAddressNumber.Text = RegisterDetailModel.Current.CreditCardPage5.AddressNumber;
            EntryAddressGroup.Text = RegisterDetailModel.Current.CreditCardPage5.AddressGroup;
            EntryAddressVillage.Text = RegisterDetailModel.Current.CreditCardPage5.AddressVillage;
            EntryAddressAlley.Text = RegisterDetailModel.Current.CreditCardPage5.AddressSoi;
            EntryAddressRoad.Text = RegisterDetailModel.Current.CreditCardPage5.AddressRoad;
            //Clear AddressProvice
            SelectObjProvince = null;
            // The province picker is filled from the address lookup. Its selection is applied only
            // after all four handlers are attached, at the end of this method.
            Helper.LoadPickerOfProvince(PickerAddressProvince.ctrPicker, RegisterDetailModel.Current.ResponseDataAddressList.Provinces);
            // Handles a province change. It resolves SelectObjProvince from the trimmed display
            // text, then rebuilds the district, sub-district and postcode pickers beneath it.
            PickerAddressProvince.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) =>
            {
                string DisplaySelectedItem = "";
                try
                {
                    PickerPatching ctrPicker = (PickerPatching)sender;
                    // SelectedIndex can be -1, or out of range right after Items are reloaded. In
                    // both cases the display text becomes empty rather than throwing.
                    DisplaySelectedItem = ctrPicker.SelectedIndex > -1 && ctrPicker.SelectedIndex < ctrPicker.Items.Count ? Helper.Trim(ctrPicker.Items[ctrPicker.SelectedIndex]) : "";
                    SelectObjProvince = Helper.GetProvince(RegisterDetailModel.Current.ResponseDataAddressList.Provinces, DisplaySelectedItem);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally//after action
                {
                    // The finally block runs even if the lookup throws, so the label and the lower
                    // pickers are always refreshed to match the current SelectObj* values.
                    PickerAddressProvince.lblDisplayData.Text = DisplaySelectedItem;
                    Helper.LoadPickerOfDistrict(PickerAddressDistrict.ctrPicker, SelectObjProvince);
                    // Setting the district index fires the district handler if the index changes,
                    // which updates SelectObjDistrict before the next line loads sub-districts
                    // from it.
                    PickerAddressDistrict.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.DistrictOption);
                    Helper.LoadPickerOfSubDistrict(PickerAddressCanton.ctrPicker, SelectObjDistrict);
                    PickerAddressCanton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressCanton.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.SubDistrictOption);
                    Helper.LoadPickerOfZipCode(PickerAddressPostcode.ctrPicker, SelectObjSubDistrict);
                    PickerAddressPostcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressPostcode.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.ZipCodeOption);
                    // Each lower picker is enabled only when its parent level resolved to an
                    // object.
                    PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                    PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                    PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
                }
            };
            //Clear Address District
            SelectObjDistrict = null;
            // SelectObjDistrict is nulled and the district picker is loaded from the still-null
            // province, so no district is available until a province is chosen.
            Helper.LoadPickerOfDistrict(PickerAddressDistrict.ctrPicker, SelectObjProvince);
            // Handles a district change the same way, one level down. It leaves the province
            // picker alone and rebuilds only the sub-district and postcode pickers.
            PickerAddressDistrict.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) =>
            {
                string DisplaySelectedItem = "";
                try
                {
                    PickerPatching ctrPicker = (PickerPatching)sender;
                    DisplaySelectedItem = ctrPicker.SelectedIndex > -1 && ctrPicker.SelectedIndex < ctrPicker.Items.Count ? Helper.Trim(ctrPicker.Items[ctrPicker.SelectedIndex]) : "";
                    SelectObjDistrict = Helper.GetDistrict(SelectObjProvince, DisplaySelectedItem);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally //after action
                {
                    PickerAddressDistrict.lblDisplayData.Text = DisplaySelectedItem;
                    Helper.LoadPickerOfSubDistrict(PickerAddressCanton.ctrPicker, SelectObjDistrict);
                    PickerAddressCanton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressCanton.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.SubDistrictOption);
                    Helper.LoadPickerOfZipCode(PickerAddressPostcode.ctrPicker, SelectObjSubDistrict);
                    PickerAddressPostcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressPostcode.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.ZipCodeOption);
                    PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                    PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                    PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
                }
            };
            //Clear Address Canton
            SelectObjSubDistrict = null;
            Helper.LoadPickerOfSubDistrict(PickerAddressCanton.ctrPicker, SelectObjDistrict);
            // Handles a sub-district change. Only the postcode picker below it is reloaded and
            // reselected.
            PickerAddressCanton.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) =>
            {
                string DisplaySelectedItem = "";
                try
                {
                    PickerPatching ctrPicker = (PickerPatching)sender;
                    DisplaySelectedItem = ctrPicker.SelectedIndex > -1 && ctrPicker.SelectedIndex < ctrPicker.Items.Count ? Helper.Trim(ctrPicker.Items[ctrPicker.SelectedIndex]) : "";
                    SelectObjSubDistrict = Helper.GetSubDistrict(SelectObjDistrict, DisplaySelectedItem);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally //after action
                {
                    PickerAddressCanton.lblDisplayData.Text = DisplaySelectedItem;
                    Helper.LoadPickerOfZipCode(PickerAddressPostcode.ctrPicker, SelectObjSubDistrict);
                    PickerAddressPostcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressPostcode.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.ZipCodeOption);
                    PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                    PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                    PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
                }
            };
            //Clear Address Postcode
            SelectObjZipCode = null;
            Helper.LoadPickerOfZipCode(PickerAddressPostcode.ctrPicker, SelectObjSubDistrict);
            // Handles a postcode change. This is the last level, so it only stores
            // SelectObjZipCode, updates its label and refreshes the enabled states.
            PickerAddressPostcode.ctrPicker.SelectedIndexChanged += (object sender, EventArgs e) =>
            {
                string DisplaySelectedItem = "";
                try
                {
                    PickerPatching ctrPicker = (PickerPatching)sender;
                    DisplaySelectedItem = ctrPicker.SelectedIndex > -1 && ctrPicker.SelectedIndex < ctrPicker.Items.Count ? Helper.Trim(ctrPicker.Items[ctrPicker.SelectedIndex]) : "";
                    SelectObjZipCode = Helper.GetZipCode(SelectObjSubDistrict, DisplaySelectedItem);
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
                finally //after action
                {
                    PickerAddressPostcode.lblDisplayData.Text = DisplaySelectedItem;
                    PickerAddressDistrict.IsEnabled = SelectObjProvince != null;
                    PickerAddressCanton.IsEnabled = SelectObjDistrict != null;
                    PickerAddressPostcode.IsEnabled = SelectObjSubDistrict != null;
                }
            };

            // Selecting the saved province fires its handler, which cascades down through
            // district, sub-district and postcode. The next three lines reapply the saved
            // selections after that cascade has run.
            PickerAddressProvince.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressProvince.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.ProvinceOption);
            PickerAddressDistrict.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressDistrict.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.DistrictOption);
            PickerAddressCanton.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressCanton.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.SubDistrictOption);
            PickerAddressPostcode.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerAddressPostcode.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage5.ZipCodeOption);
            // The enabled states here come from the saved options, not from the resolved
            // SelectObj* objects, so a saved null or please-select option keeps the picker below
            // it disabled.
            PickerAddressDistrict.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.CreditCardPage5.ProvinceOption);
            PickerAddressCanton.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.CreditCardPage5.DistrictOption);
            PickerAddressPostcode.IsEnabled = !SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.CreditCardPage5.SubDistrictOption);
        }

        /// <summary>
        /// Restores the date picker's gray underline and black date text when its selection
        /// changes.
        /// </summary>
        void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The color changes are posted to the main thread, so they take effect after this
                // method returns rather than immediately.
                Device.BeginInvokeOnMainThread(() =>
                {
                    PickerDateDob.lineColorEntry.Color = PickerDateDob.LineGray;
                    PickerDateDob.lblDateDisplay.TextColor = PickerDateDob.BlackColor;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Blanks the typed address fields and moves each address picker to its first item, on the
        /// main thread.
        /// </summary>
        void ClearAddress()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                EntryAddressNumber.Text = "";
                EntryAddressAlley.Text = "";
                EntryAddressGroup.Text = "";
                EntryAddressRoad.Text = "";
                EntryAddressVillage.Text = "";
                // Each index assignment that changes a picker fires its handler. That handler
                // reloads the pickers below it and reselects the options still saved in
                // CreditCardPage5, so the order of these four lines decides what each lower picker
                // ends with.
                PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                PickerAddressCanton.ctrPicker.SelectedIndex = 0;
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressPostcode.ctrPicker.SelectedIndex = 0;
            });
        }
    }
}
