/*
 * Page-side logic for the personal, contact, flight and beneficiary fields of a travel-insurance
 * traveller form. Text handlers strip each input down to an allowed character set and cap its
 * length. Picker handlers turn a choice into page state: title into a sex code, beneficiary
 * relation into a code plus visibility of the "other" field, and tax-address option into
 * visibility of the tax-address block. Every handler except the empty tap handler then calls
 * ChangeColorButton. The static address helpers form a cascade: find a province, then its
 * district, then its sub-district, and fill each picker level from the entity chosen at the level
 * above.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton5 : ContentPage
    {
        //########################## Event
        private void SyrorelDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // The sender is cast directly, so this handler must only be wired to a DatePicker. The
            // chosen date is stored first, and both display strings are then derived from that
            // stored value.
            var datePicker = (DatePicker)sender;
            TxtPersonalBirthdate = datePicker.Date;
            TxtPersonalBirthdateDisplay = TxtPersonalBirthdate.ToDateStringFormatDisplayOnlyAD();
            // The label gets a different format from TxtPersonalBirthdateDisplay:
            // ToDateStringFormat(0) here versus ToDateStringFormatDisplayOnlyAD above.
            BOD.lblDateDisplay.Text = TxtPersonalBirthdate.ToDateStringFormat(0);
            ChangeColorButton();
        }

        private void SelectProvince_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Maps the chosen relation name back to its master-data entry. Matching is by ValueName
        /// text, not by index.
        /// </summary>
        private void PersonalBenefit_OnSelectedIndexChanged(object sender, object e)
        {
            SyrorelBindablePicker picker = sender as SyrorelBindablePicker;
            var _selectItem = picker.SelectedItem as string;
            // Choosing the last list entry turns off TxtBenefittype and shows the free-text
            // BenefitOther field. Any other entry, including the first, hides it. The last-entry
            // test runs first, so in a one-item list that single item counts as the last one.
            if (Benefit.MasterDataValue.ListOfValues.LastOrDefault().ValueName == _selectItem)
            {
                TxtBenefittype = false;
                BenefitOther.IsVisible = true;
            }
            else if (Benefit.MasterDataValue.ListOfValues.FirstOrDefault().ValueName == _selectItem)
            {
                TxtBenefittype = true;
                BenefitOther.IsVisible = false;
            }
            else
            {
                TxtBenefittype = true;
                BenefitOther.IsVisible = false;
            }
            // If no entry has that name, Benefitcode keeps its previous value, while
            // BenefitCodename is still overwritten below.
            var benefitItem = Benefit.MasterDataValue.ListOfValues.Find(x => x.ValueName == _selectItem);
            if (benefitItem != null)
            {
                Benefitcode = benefitItem.ListOfValueID;
            }
            BenefitCodename = _selectItem;
            ChangeColorButton();
        }

        private void TaxAddress_OnSelectedIndexChanged(object sender, object e)
        {
            // SelectedIndex -1 means the picker has no selection.
            SyrorelBindablePicker picker = sender as SyrorelBindablePicker;
            var _selectedindex = picker.SelectedIndex;
            Taxtype = picker.SelectedItem as string;

            if (_selectedindex.Equals(-1))
            {
                // The chained assignment sets IsVisible first and then copies the same value into
                // TaxAddress, so the flag and the block's visibility always change together.
                TaxAddress = PersonalTaxAddress.IsVisible = false;
            }
            else if (Taxtype == ExtentionStaticClass.GetValueOrDefault(TaxAddressOptionList.LastOrDefault(), ""))
            {
                // Choosing the last option in TaxAddressOptionList hides the tax-address block in
                // the same way as having no selection. Any other option shows it.
                TaxAddress = PersonalTaxAddress.IsVisible = false;
            }
            else
            {
                TaxAddress = PersonalTaxAddress.IsVisible = true;
            }
            ChangeColorButton();
        }

        #region Function_Address

        /// <summary>
        /// Linear search that returns the first province matching key. It compares the code when
        /// isByCode is true, otherwise either the English or the local name, case-insensitively in
        /// both cases. A null or empty list, no match, or any exception during the loop yields
        /// null, because obj is only assigned right before the break.
        /// </summary>
        public static ProvinceAlvavikEntity GetProvince(List<ProvinceAlvavikEntity> dataList, string key, bool isByCode)
        {
            ProvinceAlvavikEntity obj = null;
            try
            {
                // Returns early so an empty list costs no loop and gives the same null as "not
                // found".
                if (dataList == null || dataList.Count <= 0) { return null; }
                foreach (var item in dataList)
                {
                    if (isByCode)
                    {
                        if (!item.ProvinceCode.Equals(key, StringComparison.OrdinalIgnoreCase)) { continue; }
                        obj = item;
                        break;
                    }
                    else
                    {
                        // Name lookup accepts either language. For example, key "north" would
                        // match an item whose ProvinceNameEng is "North".
                        if (key.Equals(item.ProvinceNameEng, StringComparison.OrdinalIgnoreCase) || key.Equals(item.ProvinceName, StringComparison.OrdinalIgnoreCase))
                        {
                            obj = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
            // Within the loop, obj is non-null only after a match, so callers need only test for
            // null.
            return obj;
        }

        /// <summary>
        /// Same search as GetProvince, one level down, inside the given province's district
        /// collection. Passing the result of GetProvince lets a null province cascade into a null
        /// district.
        /// </summary>
        public static DistrictAlvavikEntity GetDistrict(ProvinceAlvavikEntity provinceObj, string key, bool isByCode)
        {
            DistrictAlvavikEntity obj = null;
            try
            {
                // Emptiness is judged by District.TotalRecord, not by counting Districts. A
                // positive TotalRecord with a null Districts list throws inside the try, and null
                // is returned.
                if (provinceObj == null || provinceObj.District == null || provinceObj.District.TotalRecord <= 0) { return null; }
                foreach (var item in provinceObj.District.Districts)
                {
                    if (isByCode)
                    {
                        if (!item.DistrictCode.Equals(key, StringComparison.OrdinalIgnoreCase)) { continue; }
                        obj = item;
                        break;
                    }
                    else
                    {
                        if (key.Equals(item.DistrictNameEng, StringComparison.OrdinalIgnoreCase) || key.Equals(item.DistrictName, StringComparison.OrdinalIgnoreCase))
                        {
                            obj = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
            return obj;
        }

        /// <summary>
        /// Third level of the cascade: finds a sub-district inside the given district by
        /// TumbolCode, or by either name, case-insensitively. It returns null in the same cases as
        /// the levels above.
        /// </summary>
        public static TumbolAlvavikEntity GetSubDistrict(DistrictAlvavikEntity disObj, string key, bool isByCode)
        {
            TumbolAlvavikEntity obj = null;
            try
            {
                // As with districts, SubDistrict.TotalRecord decides whether the collection is
                // searched.
                if (disObj == null || disObj.SubDistrict == null || disObj.SubDistrict.TotalRecord <= 0) { return null; }
                foreach (var item in disObj.SubDistrict.SubDistricts)
                {
                    if (isByCode)
                    {
                        if (!item.TumbolCode.Equals(key, StringComparison.OrdinalIgnoreCase)) { continue; }
                        obj = item;
                        break;
                    }
                    else
                    {
                        if (key.Equals(item.TumbolNameEng, StringComparison.OrdinalIgnoreCase) || key.Equals(item.TumbolName, StringComparison.OrdinalIgnoreCase))
                        {
                            obj = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
            return obj;
        }

        /// <summary>
        /// Rebuilds a picker's items as plain strings from province entities. It optionally starts
        /// with a "please select" row, then adds the provinces in the language chosen by the
        /// Thai-only flag or Helper.IsEngLanguage. Distinct removes repeated names, so a picker
        /// index need not equal a dataList index. Selections should be mapped back by name, for
        /// example with GetProvince and isByCode false.
        /// </summary>
        public static void LoadPickerOfProvince(Picker objPicker, List<ProvinceAlvavikEntity> dataList, bool isAddPleaseSelect)
        {
            try
            {
                // Items are cleared first, so a repeated call replaces the list instead of
                // appending to it.
                objPicker.Items.Clear();
                // With no data, the picker ends up holding only the placeholder text, or nothing
                // at all when isAddPleaseSelect is false. The language order is: the Thai-only
                // flag wins, then English if selected, otherwise Thai.
                if (dataList == null || dataList.Count <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else if (Helper.IsEngLanguage)
                        {
                            objPicker.Items.Add(TxtPleaseSelectEn);
                        }
                        else
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    // Any entry in the data whose code equals TxtPleaseSelectID is reused as the
                    // placeholder. Only when there is none is a new entity built from the two
                    // placeholder texts.
                    var plsItem = dataList.FirstOrDefault(x => ExtentionStaticClass.GetValueOrDefault(x.ProvinceCode, "0").Equals(TxtPleaseSelectID));
                    if (plsItem == null) { plsItem = new ProvinceAlvavikEntity { ProvinceCode = TxtPleaseSelectID, ProvinceName = TxtPleaseSelectTh, ProvinceNameEng = TxtPleaseSelectEn }; }
                    // This writes NameDisplay onto the reused entry itself, so the change is
                    // visible to anyone else holding dataList.
                    plsItem.NameDisplay = plsItem.ProvinceName.IsNullOrEmpty() ? plsItem.ProvinceNameEng : (Helper.IsEngLanguage ? plsItem.ProvinceNameEng : plsItem.ProvinceName);
                    objPicker.Items.Add(plsItem.NameDisplay);
                }

                // Placeholder-coded entries are filtered out here so the placeholder does not
                // appear twice in the list.
                var newDataList = dataList.Where(x => !ExtentionStaticClass.GetValueOrDefault(x.ProvinceCode, "0").Equals(TxtPleaseSelectID));
                List<string> displayList = new List<string>();

                // Only the English branch sorts by name. The Thai-only and default branches keep
                // the source order of dataList.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    displayList = newDataList.Select(o => o.ProvinceName).Distinct().ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    displayList = newDataList.OrderBy(o => o.ProvinceNameEng).Select(o => o.ProvinceNameEng).Distinct().ToList();
                }
                else
                {
                    // In the default branch a province without a local name falls back to
                    // ProvinceNameEng, so no row is shown blank.
                    displayList = newDataList.Select(o => o.ProvinceName.IsNullOrEmpty() ? o.ProvinceNameEng : o.ProvinceName).Distinct().ToList();
                }
                foreach (var item in displayList)
                {
                    objPicker.Items.Add(item);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// District counterpart of LoadPickerOfProvince, fed from provinceObj.District. It uses the
        /// same placeholder reuse and filtering, and the same language order.
        /// </summary>
        public static void LoadPickerOfDistrict(Picker objPicker, ProvinceAlvavikEntity provinceObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();
                if (provinceObj == null || provinceObj.District == null || provinceObj.District.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else if (Helper.IsEngLanguage)
                        {
                            objPicker.Items.Add(TxtPleaseSelectEn);
                        }
                        else
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    var plsItem = provinceObj.District.Districts.FirstOrDefault(x => ExtentionStaticClass.GetValueOrDefault(x.DistrictCode, "0").Equals(TxtPleaseSelectID));
                    if (plsItem == null) { plsItem = new DistrictAlvavikEntity { DistrictCode = TxtPleaseSelectID, DistrictName = TxtPleaseSelectTh, DistrictNameEng = TxtPleaseSelectEn }; }
                    plsItem.NameDisplay = plsItem.DistrictName.IsNullOrEmpty() ? plsItem.DistrictNameEng : (Helper.IsEngLanguage ? plsItem.DistrictNameEng : plsItem.DistrictName);
                    objPicker.Items.Add(plsItem.NameDisplay);
                }

                var newDataList = provinceObj.District.Districts.Where(x => !ExtentionStaticClass.GetValueOrDefault(x.DistrictCode, "0").Equals(TxtPleaseSelectID));
                List<string> displayList = new List<string>();

                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    displayList = newDataList.Select(o => o.DistrictName).Distinct().ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    displayList = newDataList.OrderBy(o => o.DistrictNameEng).Select(o => o.DistrictNameEng).Distinct().ToList();
                }
                else
                {
                    // Unlike the province loader, the default branch takes DistrictName as it is,
                    // with no fallback to the English name.
                    displayList = newDataList.Select(o => o.DistrictName).Distinct().ToList();
                }
                foreach (var item in displayList)
                {
                    objPicker.Items.Add(item);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sub-district counterpart of the loader, fed from cityObj.SubDistrict. Its default branch
        /// also shows TumbolName without an English fallback.
        /// </summary>
        public static void LoadPickerOfSubDistrict(Picker objPicker, DistrictAlvavikEntity cityObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();
                if (cityObj == null || cityObj.SubDistrict == null || cityObj.SubDistrict.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else if (Helper.IsEngLanguage)
                        {
                            objPicker.Items.Add(TxtPleaseSelectEn);
                        }
                        else
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    var plsItem = cityObj.SubDistrict.SubDistricts.FirstOrDefault(x => ExtentionStaticClass.GetValueOrDefault(x.TumbolCode, "0").Equals(TxtPleaseSelectID));
                    if (plsItem == null) { plsItem = new TumbolAlvavikEntity { TumbolCode = TxtPleaseSelectID, TumbolName = TxtPleaseSelectTh, TumbolNameEng = TxtPleaseSelectEn }; }
                    plsItem.NameDisplay = plsItem.TumbolName.IsNullOrEmpty() ? plsItem.TumbolNameEng : (Helper.IsEngLanguage ? plsItem.TumbolNameEng : plsItem.TumbolName);
                    objPicker.Items.Add(plsItem.NameDisplay);
                }

                var newDataList = cityObj.SubDistrict.SubDistricts.Where(x => !ExtentionStaticClass.GetValueOrDefault(x.TumbolCode, "0").Equals(TxtPleaseSelectID));
                List<string> displayList = new List<string>();

                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    displayList = newDataList.Select(o => o.TumbolName).Distinct().ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    displayList = newDataList.OrderBy(o => o.TumbolNameEng).Select(o => o.TumbolNameEng).Distinct().ToList();
                }
                else
                {
                    displayList = newDataList.Select(o => o.TumbolName).Distinct().ToList();
                }
                foreach (var item in displayList)
                {
                    objPicker.Items.Add(item);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Fills the postcode picker from one sub-district. It holds at most the placeholder and
        /// that sub-district's Postal_Code. With both present, the postcode sits at index 1.
        /// </summary>
        public static void LoadPickerOfZipCode(Picker objPicker, TumbolAlvavikEntity subDisObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();
                if (isAddPleaseSelect)
                {
                    if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                    {
                        objPicker.Items.Add(TxtPleaseSelectTh);
                    }
                    else if (Helper.IsEngLanguage)
                    {
                        objPicker.Items.Add(TxtPleaseSelectEn);
                    }
                    else
                    {
                        objPicker.Items.Add(TxtPleaseSelectTh);
                    }
                }

                // A null sub-district leaves only the placeholder, or an empty picker, and no
                // exception is raised.
                if (subDisObj != null)
                {
                    objPicker.Items.Add(subDisObj.Postal_Code);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the index of the first entry whose text contains keyname. Both sides pass
        /// through SelectOptionModel.FixReplaceDisplay and upper-casing before the comparison. With
        /// no match, a null list, or an exception, defaultIndex is returned. For example, list
        /// ["Please select", "North Side"] with keyname "north" checks index 0 with no match, then
        /// index 1, where "NORTH SIDE" contains "NORTH", so it returns 1.
        /// </summary>
        public static int IndexOfDisplay(IList<string> nameList, string keyname = "", int defaultIndex = 0)
        {
            int index = defaultIndex;
            try
            {
                if (nameList != null)
                {
                    int i = -1;
                    foreach (var item in nameList)
                    {
                        i++;
                        // This is a substring test, not equality, so a short keyname can match an
                        // earlier, longer entry. The first hit wins.
                        if (ExtentionStaticClass.GetValueOrDefault(SelectOptionModel.FixReplaceDisplay(item), "").ToUpper().Contains(SelectOptionModel.FixReplaceDisplay(keyname.ToUpper())))
                        {
                            index = i;
                            break;
                        }
                    }
                }
            }
            catch { }
            return index;
        }

        public static int IndexOfDisplaybyCode(Object nameList, string code)
        {
            return 0;
        }



        #endregion

        /// <summary>
        /// Selecting a title stores the title text and derives the sex code from it. A cleared
        /// selection (index -1) or an empty option list leaves both unchanged, but the button
        /// refresh below still runs.
        /// </summary>
        private void PersonalTitle_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            if (TitleOptionList.Count > 0 && e.SelectedIndex >= 0)
            {
                string _selectItem = TitleOptionList[e.SelectedIndex];
                TxtPersonalTitle = _selectItem;

                // The comparison is done on the upper-cased title, so "Mr." and "master" both give
                // "M". Every other title, including unrecognised ones, gives "F".
                if (TxtPersonalTitle.ToUpper().Equals("MR.") || TxtPersonalTitle.ToUpper().Equals("MASTER"))
                {
                    Sex = "M";
                }
                else
                {
                    Sex = "F";
                }
            }
            ChangeColorButton();
        }

        /// <summary>
        /// Keeps only ASCII letters and spaces in the first name. For example, "Jo3n-Doe" becomes
        /// "JonDoe".
        /// </summary>
        private void PersonalName_TextChanged(object sender, TextChangedEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in TxtPersonalName)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c == ' '))
                {
                    if (c != 0x0E3F)
                    {
                        sb.Append(c);
                    }
                }
            }
            String fileredString = sb.ToString();
            // Filtering can only remove characters, so equal lengths mean nothing was dropped, and
            // the property is then left untouched.
            if (TxtPersonalName.Length != fileredString.Length)
            {
                TxtPersonalName = fileredString;
            }
            // The cap is applied after filtering. Remove(124) keeps the first 124 characters.
            if (TxtPersonalName.Length > 124)
            {
                TxtPersonalName = TxtPersonalName.Remove(124);
            }
            ChangeColorButton();
        }

        /// <summary>
        /// Same letters-and-space filter as the first name, but the surname is capped at 125
        /// characters.
        /// </summary>
        private void PersonalLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in TxtPersonalLastname)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c == ' '))
                {
                    if (c != 0x0E3F)
                    {
                        sb.Append(c);
                    }
                }
            }
            String fileredString = sb.ToString();
            if (TxtPersonalLastname.Length != fileredString.Length)
            {
                TxtPersonalLastname = fileredString;
            }
            if (TxtPersonalLastname.Length > 125)
            {
                TxtPersonalLastname = TxtPersonalLastname.Remove(125);
            }
            ChangeColorButton();
        }

        private void PersonalNation_TextChanged(object sender, TextChangedEventArgs e)
        {
            ChangeColorButton();
        }

        /// <summary>
        /// Keeps digits only and caps the result at 13. For example, "1-2345" becomes "12345". Any
        /// exception is swallowed, which also skips the button refresh.
        /// </summary>
        private void PersonalCitizendId_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in TxtPersonalCitizenId)
                {
                    if ((c >= '0' && c <= '9'))
                    {
                        sb.Append(c);
                    }
                }
                String fileredString = sb.ToString();
                if (TxtPersonalCitizenId.Length != fileredString.Length)
                {
                    TxtPersonalCitizenId = fileredString;
                }
                if (TxtPersonalCitizenId.Length > 13)
                {
                    TxtPersonalCitizenId = TxtPersonalCitizenId.Remove(13);
                }
                ChangeColorButton();
            }
            catch { }
        }

        /// <summary>
        /// Digits-only filter for the mobile number, capped at 10 digits. For example, "12-34 56"
        /// becomes "123456".
        /// </summary>
        private void PersonalMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in TxtMobileTel)
                {
                    if ((c >= '0' && c <= '9'))
                    {
                        sb.Append(c);
                    }
                }
                String fileredString = sb.ToString();
                if (TxtMobileTel.Length != fileredString.Length)
                {
                    TxtMobileTel = fileredString;
                }
                if (TxtMobileTel.Length > 10)
                {
                    TxtMobileTel = TxtMobileTel.Remove(10);
                }
                ChangeColorButton();
            }
            catch { }
        }

        private void PersonalEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in TxtEmail)
                {
                    if ((c >= '-' && c <= 'z'))
                    {
                        sb.Append(c);
                    }
                }

                String fileredString = sb.ToString();
                if (TxtEmail.Length != fileredString.Length)
                {
                    TxtEmail = fileredString;
                }
                // The 40-character cap is applied to the already-filtered address.
                if (TxtEmail.Length > 40)
                {
                    TxtEmail = TxtEmail.Remove(40);
                }
                ChangeColorButton();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The arrival flight keeps digits and uppercase A-Z only, so lowercase letters are removed
        /// rather than converted. For example, "tg 123" becomes "123". The result is capped at 15
        /// characters.
        /// </summary>
        private void InboundFlight_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in TxtArrivalFlight)
                {
                    if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z'))
                    {
                        sb.Append(c);
                    }
                }
                String fileredString = sb.ToString();
                if (TxtArrivalFlight.Length != fileredString.Length)
                {
                    TxtArrivalFlight = fileredString;
                }
                if (TxtArrivalFlight.Length > 15)
                {
                    TxtArrivalFlight = TxtArrivalFlight.Remove(15);
                }
                ChangeColorButton();
            }
            catch { }
        }

        /// <summary>
        /// The departure flight uses the same digit and uppercase filter and the same 15-character
        /// cap as the arrival flight.
        /// </summary>
        private void OutboundFlight_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in TxtDepartureFlight)
                {
                    if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z'))
                    {
                        sb.Append(c);
                    }
                }
                String fileredString = sb.ToString().ToUpper();
                if (TxtDepartureFlight.Length != fileredString.Length)
                {
                    TxtDepartureFlight = fileredString;
                }
                if (TxtDepartureFlight.Length > 15)
                {
                    TxtDepartureFlight = TxtDepartureFlight.Remove(15);
                }
                ChangeColorButton();
            }
            catch { }
        }

        /// <summary>
        /// Stores the beneficiary's title text. There is no sex mapping here, unlike the insured
        /// person's title.
        /// </summary>
        private void BenefitTitle_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            if (BenefitTitleOptionList.Count > 0 && e.SelectedIndex >= 0)
            {
                string _selectItem = BenefitTitleOptionList[e.SelectedIndex];
                BenefitTitle = _selectItem;                                
            }
            ChangeColorButton();
        }

        /// <summary>
        /// The beneficiary's first name also allows code points 0x0E01 to 0x0E4C, except 0x0E3F,
        /// besides ASCII letters and spaces. For example, "Ann 2" becomes "Ann ".
        /// </summary>
        private void BenefitName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in BenefitName)
                {
                    if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c == ' ') || (c >= 0x0E01 && c <= 0x0E4C))
                    {
                        if (c != 0x0E3F)
                        {
                            sb.Append(c);
                        }
                    }
                }
                String fileredString = sb.ToString();
                if (BenefitName.Length != fileredString.Length)
                {
                    BenefitName = fileredString;
                }
                // The beneficiary's first name is capped at 117 characters, after filtering.
                if (BenefitName.Length > 117)
                {
                    BenefitName = BenefitName.Remove(117);
                }
                ChangeColorButton();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Uses the same character filter as the beneficiary's first name, with a cap of 125
        /// characters.
        /// </summary>
        private void BenefitLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in BenefitLastname)
                {
                    if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c == ' ') || (c >= 0x0E01 && c <= 0x0E4C))
                    {
                        if (c != 0x0E3F)
                        {
                            sb.Append(c);
                        }
                    }
                }
                String fileredString = sb.ToString();
                if (BenefitLastname.Length != fileredString.Length)
                {
                    BenefitLastname = fileredString;
                }
                if (BenefitLastname.Length > 125)
                {
                    BenefitLastname = BenefitLastname.Remove(125);
                }
                ChangeColorButton();
            }
            catch (Exception) { }
        }
    }
}
