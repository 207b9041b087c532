/*
 * Handles input events for a traveller's personal, beneficiary and tax-address fields, and
 * provides static helpers for address lookups and picker filling. Most text handlers filter each
 * change to an allowed character set, cap the length and write the result back to the bound
 * property. They then call ChangeColorButton, and the picker and date handlers do the same after
 * updating their fields. The lookup helpers chain from a province list to one province's districts
 * and then to one district's sub-districts, each returning the first match or null. The LoadPicker
 * helpers clear a picker and refill it with display names in the current language, optionally led
 * by a please-select entry, and swallow any exception.
 */
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#pragma warning disable

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton2 : ContentPage
    {
        //Event
        private void SyrorelDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // The sender is cast without a check, so this handler only works for DatePicker
            // controls. The chosen date is kept in TxtPersonalBirthdate, and both formatted
            // strings are derived from it, so all three stay in step.
            var obj = (DatePicker)sender;
            TxtPersonalBirthdate = obj.Date;
            TxtPersonalBirthdateDisplay = TxtPersonalBirthdate.ToDateStringFormatDisplayOnlyAD();
            BOD.lblDateDisplay.Text = TxtPersonalBirthdate.ToDateStringFormat(0);
            ChangeColorButton();
        }
        private void SelectProvince_Tapped(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Only the last master-data value sets TxtBenefittype to false and shows BenefitOther. The
        /// first value and every other value both set it to true and hide that field. Example: with
        /// values A, B and C, picking C shows BenefitOther, and picking A or B hides it.
        /// </summary>
        void PersonalBenefit_OnSelectedIndexChanged(object sender, object e)
        {
            SyrorelBindablePicker picker = sender as SyrorelBindablePicker;
            string selectedName = (string)picker.SelectedItem;
            if (Benefit.MasterDataValue.ListOfValues.LastOrDefault().ValueName == selectedName)
            {
                TxtBenefittype = false;
                BenefitOther.IsVisible = true;
            }
            else if (Benefit.MasterDataValue.ListOfValues.FirstOrDefault().ValueName == selectedName)
            {
                TxtBenefittype = true;
                BenefitOther.IsVisible = false;
            }
            else
            {
                TxtBenefittype = true;
                BenefitOther.IsVisible = false;
            }
            // Find returns null when no entry has this ValueName, for example when nothing is
            // selected. The code is then left as it is.
            Benefitcode = Benefit.MasterDataValue.ListOfValues.Find(x => x.ValueName == selectedName)?.ListOfValueID ?? Benefitcode;
            // BenefitCodename is updated even when the lookup above found no match, so it can
            // differ from the kept Benefitcode.
            BenefitCodename= selectedName;
            ChangeColorButton();
        }
        /// <summary>
        /// Shows the PersonalTaxAddress section, and mirrors that state in TaxAddress, only when an
        /// option other than the last one is selected. No selection (index -1) or the last option
        /// hides it. Example: with three options, index 0 or 1 shows the section and index 2 hides
        /// it.
        /// </summary>
        void TaxAddress_OnSelectedIndexChanged(object sender, object e)
        {
            SyrorelBindablePicker picker = sender as SyrorelBindablePicker;
            int selectindex = picker.SelectedIndex;
            Taxtype = (string)picker.SelectedItem;
            if (selectindex.Equals(-1))
            {
                TaxAddress = PersonalTaxAddress.IsVisible = false;
            }
            else if (Taxtype == TaxAddressOptionList.LastOrDefault().GetValueOrDefault(""))
            {
                TaxAddress = PersonalTaxAddress.IsVisible = false;
            }
            else
            {
                TaxAddress = PersonalTaxAddress.IsVisible = true;
            }
            ChangeColorButton();
        }

        #region Common function
        /// <summary>
        /// Scans the list in order and returns the first province whose code matches the key when
        /// isByCode is true, or whose English or local name matches it otherwise. Matching ignores
        /// case under the current culture. Returns null for a null or empty list or no match. It
        /// also returns null on any exception, such as a null key in name mode or a null
        /// ProvinceCode met before the match in code mode.
        /// </summary>
        public static ProvinceAlvavikEntity GetProvince(List<ProvinceAlvavikEntity> dataList, string key, bool isByCode)
        {
            ProvinceAlvavikEntity provObj = null;
            try
            {
                if (dataList == null || dataList.Count <= 0) return null;

                foreach (ProvinceAlvavikEntity oRow in dataList)
                {
                    if (isByCode)
                    {
                        if (oRow.ProvinceCode.Equals(key, StringComparison.CurrentCultureIgnoreCase))
                        {
                            provObj = oRow;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(oRow.ProvinceNameEng, StringComparison.CurrentCultureIgnoreCase) || key.Equals(oRow.ProvinceName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            provObj = oRow;
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
            return provObj;
        }

        /// <summary>
        /// Second step of the chain: searches only the districts of the given province, using the
        /// same code-or-name matching as GetProvince. A null District, or a TotalRecord of zero or
        /// less, returns null. A null Districts list throws inside the try and also ends in null.
        /// </summary>
        public static DistrictAlvavikEntity GetDistrict(ProvinceAlvavikEntity provinceObj, string key, bool isByCode)
        {
            DistrictAlvavikEntity disObj = null;
            try
            {
                // With the null-conditional chain, a null District gives a null TotalRecord, and
                // null <= 0 is false. That is why the separate null test is needed to catch this
                // case.
                if ((provinceObj?.District == null) || (provinceObj?.District?.TotalRecord <= 0)) return null;
                foreach (DistrictAlvavikEntity oRow in provinceObj.District.Districts)
                {
                    if (isByCode)
                    {
                        if (oRow.DistrictCode.Equals(key, StringComparison.CurrentCultureIgnoreCase))
                        {
                            disObj = oRow;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(oRow.DistrictNameEng, StringComparison.CurrentCultureIgnoreCase) || key.Equals(oRow.DistrictName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            disObj = oRow;
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
            return disObj;
        }

        /// <summary>
        /// Third step of the chain: looks inside one district's SubDistricts list. It uses the same
        /// code-or-name matching and the same null result on an empty list, no match or exception
        /// as GetDistrict.
        /// </summary>
        public static TumbolAlvavikEntity GetSubDistrict(DistrictAlvavikEntity disObj, string key, bool isByCode)
        {
            TumbolAlvavikEntity subdisObj = null;
            try
            {
                if ((disObj?.SubDistrict == null) || (disObj?.SubDistrict?.TotalRecord <= 0)) return null;
                foreach (TumbolAlvavikEntity oRow in disObj.SubDistrict.SubDistricts)
                {
                    if (isByCode)
                    {
                        if (oRow.TumbolCode.Equals(key, StringComparison.CurrentCultureIgnoreCase))
                        {
                            subdisObj = oRow;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(oRow.TumbolNameEng, StringComparison.CurrentCultureIgnoreCase) || key.Equals(oRow.TumbolName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            subdisObj = oRow;
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
            return subdisObj;
        }

        /// <summary>
        /// Always clears the picker first, so calling it again replaces the items rather than
        /// appending to them. With a null or empty list, the picker ends with at most the
        /// please-select text. That text is in Thai when the registration is Thai-only or the app
        /// language is not English, and in English otherwise.
        /// </summary>
        public static void LoadPickerOfProvince(Picker objPicker, List<ProvinceAlvavikEntity> dataList, bool isAddPleaseSelect)
        {

            try
            {
                objPicker.Items.Clear();
                if (dataList == null || dataList.Count <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else
                        {
                            if (Helper.IsEngLanguage)
                            {
                                objPicker.Items.Add(TxtPleaseSelectEn);
                            }
                            else
                            {
                                objPicker.Items.Add(TxtPleaseSelectTh);
                            }
                        }
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    // The placeholder is taken from the data when a row has the placeholder code;
                    // otherwise a new entity is built from the placeholder texts. Setting
                    // NameDisplay here changes that entity in the caller's list when it was found
                    // there.
                    var pleaseObj = dataList.FirstOrDefault(u => u.ProvinceCode == TxtPleaseSelectID) ?? new ProvinceAlvavikEntity
                    {
                        ProvinceCode = TxtPleaseSelectID,
                        ProvinceName = TxtPleaseSelectTh,
                        ProvinceNameEng = TxtPleaseSelectEn
                    };
                    pleaseObj.NameDisplay = ExtentionStaticClass.IsNullOrEmpty(pleaseObj.ProvinceName) ? pleaseObj.ProvinceNameEng : Helper.IsEngLanguage ? pleaseObj.ProvinceNameEng : pleaseObj.ProvinceName;
                    objPicker.Items.Add(pleaseObj.NameDisplay);
                }

                // Placeholder rows are excluded so the please-select text is not listed twice.
                var _list = dataList.Where(u => u.ProvinceCode != TxtPleaseSelectID);
                List<string> listStr = new List<string>();
                // Thai-only mode keeps the source order and uses ProvinceName. English sorts by
                // ProvinceNameEng. Otherwise the local name is used, falling back to the English
                // name when it is empty. Distinct drops repeated names, so picker positions can
                // differ from positions in dataList, for example when two rows share a name or a
                // placeholder leads the list.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    listStr = _list.Select(o => o.ProvinceName).Distinct().ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    listStr = _list.OrderBy(o => o.ProvinceNameEng).Select(o => o.ProvinceNameEng).Distinct().ToList();
                }
                else
                {
                    listStr = _list.Select(o => ExtentionStaticClass.IsNullOrEmpty(o.ProvinceName) ? o.ProvinceNameEng : o.ProvinceName).Distinct().ToList();
                }
                foreach (string d in listStr)
                {
                    objPicker.Items.Add(d);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same steps as LoadPickerOfProvince, applied to the districts of one province. The empty
        /// test uses District.TotalRecord, not the size of the Districts list.
        /// </summary>
        public static void LoadPickerOfDistrict(Picker objPicker, ProvinceAlvavikEntity provinceObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();
                if (provinceObj?.District == null || provinceObj?.District.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else
                        {
                            if (Helper.IsEngLanguage)
                            {
                                objPicker.Items.Add(TxtPleaseSelectEn);
                            }
                            else
                            {
                                objPicker.Items.Add(TxtPleaseSelectTh);
                            }
                        }
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    var pleaseObj = provinceObj.District.Districts.FirstOrDefault(u => u.DistrictCode == TxtPleaseSelectID) ?? new DistrictAlvavikEntity
                    {
                        DistrictCode = TxtPleaseSelectID,
                        DistrictName = TxtPleaseSelectTh,
                        DistrictNameEng = TxtPleaseSelectEn
                    };
                    pleaseObj.NameDisplay = ExtentionStaticClass.IsNullOrEmpty(pleaseObj.DistrictName) ? pleaseObj.DistrictNameEng : Helper.IsEngLanguage ? pleaseObj.DistrictNameEng : pleaseObj.DistrictName;
                    objPicker.Items.Add(pleaseObj.NameDisplay);
                }

                var _list = provinceObj.District.Districts.Where(u => u.DistrictCode != TxtPleaseSelectID);
                List<string> listStr = new List<string>();
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    listStr = _list.Select(o => o.DistrictName).Distinct().ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    listStr = _list.OrderBy(o => o.DistrictNameEng).Select(o => o.DistrictNameEng).Distinct().ToList();
                }
                else
                {
                    // Unlike the province list, this local-language branch takes DistrictName with
                    // no fallback to DistrictNameEng.
                    listStr = _list.Select(o => o.DistrictName).Distinct().ToList();
                }
                foreach (string d in listStr)
                {
                    objPicker.Items.Add(d);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same steps again for the sub-districts of one district, keyed by TumbolCode. Its
        /// local-language branch also has no English fallback.
        /// </summary>
        public static void LoadPickerOfSubDistrict(Picker objPicker, DistrictAlvavikEntity cityObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();
                if (cityObj?.SubDistrict == null || cityObj?.SubDistrict.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else
                        {
                            if (Helper.IsEngLanguage)
                            {
                                objPicker.Items.Add(TxtPleaseSelectEn);
                            }
                            else
                            {
                                objPicker.Items.Add(TxtPleaseSelectTh);
                            }
                        }
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    var pleaseObj = cityObj.SubDistrict.SubDistricts.FirstOrDefault(u => u.TumbolCode == TxtPleaseSelectID) ?? new TumbolAlvavikEntity
                    {
                        TumbolCode = TxtPleaseSelectID,
                        TumbolName = TxtPleaseSelectTh,
                        TumbolNameEng = TxtPleaseSelectEn
                    };
                    pleaseObj.NameDisplay = ExtentionStaticClass.IsNullOrEmpty(pleaseObj.TumbolName) ? pleaseObj.TumbolNameEng : Helper.IsEngLanguage ? pleaseObj.TumbolNameEng : pleaseObj.TumbolName;
                    objPicker.Items.Add(pleaseObj.NameDisplay);
                }

                var _list = cityObj.SubDistrict.SubDistricts.Where(u => u.TumbolCode != TxtPleaseSelectID);
                List<string> listStr = new List<string>();
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    listStr = _list.Select(o => o.TumbolName).Distinct().ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    listStr = _list.OrderBy(o => o.TumbolNameEng).Select(o => o.TumbolNameEng).Distinct().ToList();
                }
                else
                {
                    listStr = _list.Select(o => o.TumbolName).Distinct().ToList();
                }
                foreach (string d in listStr)
                {
                    objPicker.Items.Add(d);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Unlike the other loaders, the please-select text is added whenever asked, without
        /// checking the data. The only other item is the single Postal_Code of the given
        /// sub-district, so the picker holds at most two items. Example: with the placeholder and a
        /// sub-district, index 0 is the placeholder and index 1 the postal code.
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
                    else
                    {
                        if (Helper.IsEngLanguage)
                        {
                            objPicker.Items.Add(TxtPleaseSelectEn);
                        }
                        else
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                    }
                }
                if (subDisObj != null)
                {
                    objPicker.Items.Add(subDisObj.Postal_Code);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the position of the first item whose display text, after FixReplaceDisplay and
        /// upper-casing, contains the key as a substring rather than matching it exactly. If
        /// nothing matches, the list is null, or an exception occurs (a null keyname throws on
        /// ToUpper), defaultIndex is returned. Example, assuming FixReplaceDisplay leaves these
        /// texts unchanged: items "Please select", "Bangkok" and "Nonthaburi" with key "bang" give
        /// 1, and key "x" gives defaultIndex.
        /// </summary>
        public static int IndexOfDisplay(IList<string> nameList, string keyname = "", int defaultIndex = 0)
        {
            int index = defaultIndex;
            try
            {
                if (nameList != null)
                {
                    int count = -1;
                    foreach (string item in nameList)
                    {
                        count++;
                        // The item is cleaned before upper-casing, but the key is upper-cased
                        // before cleaning, so the two sides go through the same steps in a
                        // different order.
                        if (SelectOptionModel.FixReplaceDisplay(item).GetValueOrDefault("").ToUpper().Contains(SelectOptionModel.FixReplaceDisplay(keyname.ToUpper())))
                        {
                            index = count;
                            break;
                        }

                    }

                }
            }
            catch { }
            return index;
        }
        public static int IndexOfDisplaybyCode(object nameList, string code)
        {
            return 0;
        }
        #endregion
        private void PersonalTitle_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            if (TitleOptionList.Count > 0 && e.SelectedIndex >= 0)
            {
                // e.SelectedIndex indexes TitleOptionList directly. This assumes the picker items
                // and the list share the same order. An index of -1 is skipped above.
                var selectedItem = TitleOptionList[e.SelectedIndex];
                TxtPersonalTitle = selectedItem;
                // Sex is derived from the title. "MR." or "MASTER", in any letter case, gives "M".
                // Any other title, for example "Mrs." or "Mr" without the dot, gives "F".
                if (TxtPersonalTitle.ToUpper().Equals("MR.") || TxtPersonalTitle.ToUpper().Equals("MASTER"))
                {
                    Sex = "M";
                }
                else
                {
                    Sex = "F";
                }
            }
            // This runs even when the selection is cleared to -1 and no fields were changed.
            ChangeColorButton();
        }
        /// <summary>
        /// Keeps only ASCII letters and spaces, so digits, punctuation and non-Latin letters are
        /// removed. The cleaned text is written back only when something was removed, then cut to
        /// its first 124 characters. Example: "John2 O'Neil" becomes "John ONeil".
        /// </summary>
        private void PersonalName_TextChanged(object sender, TextChangedEventArgs e)
        {
            var info = new StringBuilder();
            foreach (char c in TxtPersonalName)
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c == ' '))
                    if (c != 3647) info.Append(c);
            var result = info.ToString();
            if (TxtPersonalName.Length != result.Length) TxtPersonalName = result;
            if (TxtPersonalName.Length > 124) TxtPersonalName = TxtPersonalName.Remove(124);
            ChangeColorButton();
        }
        /// <summary>
        /// Same filter as the first name, but capped at 125 characters.
        /// </summary>
        private void PersonalLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            var info = new StringBuilder();
            foreach (char c in TxtPersonalLastname)
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c == ' '))
                    if (c != 3647) info.Append(c);
            var result = info.ToString();
            if (TxtPersonalLastname.Length != result.Length) TxtPersonalLastname = result;
            if (TxtPersonalLastname.Length > 125) TxtPersonalLastname = TxtPersonalLastname.Remove(125);
            ChangeColorButton();
        }
        /// <summary>
        /// No filtering here; a change to the nationality text only triggers the button update.
        /// </summary>
        private void PersonalNation_TextChanged(object sender, TextChangedEventArgs e)
        {
            ChangeColorButton();
        }
        /// <summary>
        /// Keeps only the digits 0 to 9 and cuts the result to 13 characters. Example:
        /// "1-2345-67890-12-3" becomes "1234567890123".
        /// </summary>
        private void PersonalCitizendId_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var info = new StringBuilder();
                foreach (char c in TxtPersonalCitizenId)
                    if ((c >= 48 && c <= 57)) info.Append(c);
                var result = info.ToString();
                if (TxtPersonalCitizenId.Length != result.Length) TxtPersonalCitizenId = result;
                if (TxtPersonalCitizenId.Length > 13) TxtPersonalCitizenId = TxtPersonalCitizenId.Remove(13);
                ChangeColorButton();
            }
            catch { }
        }
        /// <summary>
        /// Digits only, at most 10 of them. Example: "081-234-5678" becomes "0812345678".
        /// </summary>
        private void PersonalMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var info = new StringBuilder();
                foreach (char c in TxtMobileTel)
                    if ((c >= 48 && c <= 57)) info.Append(c);
                var result = info.ToString();
                if (TxtMobileTel.Length != result.Length) TxtMobileTel = result;
                if (TxtMobileTel.Length > 10) TxtMobileTel = TxtMobileTel.Remove(10);
                ChangeColorButton();
            }
            catch { }
        }
        private void PersonalEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var info = new StringBuilder();
                foreach (char c in TxtEmail)
                    if ((c >= 45 && c <= 122)) info.Append(c);
                var result = info.ToString();
                if (TxtEmail.Length != result.Length) TxtEmail = result;
                if (TxtEmail.Length > 40) TxtEmail = TxtEmail.Remove(40);
                ChangeColorButton();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Keeps only digits and uppercase A to Z, so lowercase letters are dropped rather than
        /// converted. The result is capped at 15 characters. Example: "TG 123" becomes "TG123",
        /// while "tg123" becomes "123".
        /// </summary>
        private void InboundFlight_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var info = new StringBuilder();
                foreach (char c in TxtArrivalFlight)
                    if ((c >= 48 && c <= 57) || (c >= 65 && c <= 90)) info.Append(c);
                var result = info.ToString();
                if (TxtArrivalFlight.Length != result.Length) TxtArrivalFlight = result;
                if (TxtArrivalFlight.Length > 15) TxtArrivalFlight = TxtArrivalFlight.Remove(15);
                ChangeColorButton();
            }
            catch { }
        }
        /// <summary>
        /// Same filter and 15-character cap as the inbound flight field.
        /// </summary>
        private void OutboundFlight_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var info = new StringBuilder();
                foreach (char c in TxtDepartureFlight)
                    if ((c >= 48 && c <= 57) || (c >= 65 && c <= 90)) info.Append(c);
                var result = info.ToString().ToUpper();
                if (TxtDepartureFlight.Length != result.Length) TxtDepartureFlight = result;
                if (TxtDepartureFlight.Length > 15) TxtDepartureFlight = TxtDepartureFlight.Remove(15);
                ChangeColorButton();
            }
            catch { }
        }
        /// <summary>
        /// Stores the chosen beneficiary title by indexing BenefitTitleOptionList with the picker's
        /// index, which relies on the picker items being in that list's order. An index of -1
        /// leaves BenefitTitle unchanged.
        /// </summary>
        private void BenefitTitle_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            if (BenefitTitleOptionList.Count > 0 && e.SelectedIndex >= 0)
            {
                var selectedItem = BenefitTitleOptionList[e.SelectedIndex];
                BenefitTitle = selectedItem;
            }
            ChangeColorButton();
        }
        /// <summary>
        /// Unlike the traveller's name, beneficiary names also accept characters in the code range
        /// 3585 to 3660, except code 3647. The result is capped at 117 characters.
        /// </summary>
        private void BenefitName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var info = new StringBuilder();
                foreach (char c in BenefitName)
                    if ((c >= 'a' && c <= 'z') || (c == ' ') || (c >= 'A' && c <= 'Z') || (c >= 3585 && c <= 3660))
                        if (c != 3647) info.Append(c);
                var result = info.ToString();
                if (BenefitName.Length != result.Length) BenefitName = result;
                if (BenefitName.Length > 117) BenefitName = BenefitName.Remove(117);
                ChangeColorButton();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same character rules as the beneficiary first name, capped at 125 characters.
        /// </summary>
        private void BenefitLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var info = new StringBuilder();
                foreach (char c in BenefitLastname)
                    if ((c >= 'a' && c <= 'z') || (c == ' ') || (c >= 'A' && c <= 'Z') || (c >= 3585 && c <= 3660))
                        if (c != 3647) info.Append(c);
                var result = info.ToString();
                if (BenefitLastname.Length != result.Length) BenefitLastname = result;
                if (BenefitLastname.Length > 125) BenefitLastname = BenefitLastname.Remove(125);
                ChangeColorButton();
            }
            catch (Exception) { }
        }
    }
}
