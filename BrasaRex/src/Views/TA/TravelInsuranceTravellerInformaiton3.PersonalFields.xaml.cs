/*
 * Handles the input events of the traveller-information page and supplies static helpers for
 * address pickers. Most text handlers keep only an allowed set of characters, write the value back
 * only when something was removed, cap its length and then call ChangeColorButton. Picker handlers
 * store the chosen title, benefit or tax option and show or hide the matching extra field. The
 * helpers fill pickers with province, district, sub-district and postal-code names in the language
 * chosen by RegisterDetailModel.Current.IsThaiOnly and DigitalLending.Helper.IsEngLanguage, can
 * put a please-select entry first, and find entities again by code or by either name. The lookups
 * and loaders swallow exceptions, so a failure shows up as null, a partly filled picker or the
 * default index.
 */
using BrasaRex.Controllers;
using BrasaRex.DTO;
using BrasaRex.LanguageFiles;
using BrasaRex.SignatureServices;
using BrasaRex.Utils;
using BrasaRex.Views.Car;
using BrasaRex.Views.Class;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.Model;
using BrasaRex.Views.GA;
using BrasaRex.Views.Models;
using BrasaRex.Views.ModelsOtherService;
using Plugin.Permissions;
using Rg.Plugins.Popup.Services;
using StackActionSheetPopup.PopupPages;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton3 : ContentPage
    {
        #region --- --- === Controller Event === --- ---
        /// <summary>
        /// Keeps the chosen birth date in three forms: the DateTime itself, a display string from
        /// ToDateStringFormatDisplayOnlyAD, and the ToDateStringFormat text placed on
        /// BOD.lblDateDisplay.
        /// </summary>
        private void SyrorelDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            var dp = (DatePicker)sender;
            TxtPersonalBirthdate = dp.Date;
            // Both strings are built from TxtPersonalBirthdate after it has been assigned, so they
            // always reflect the date just picked.
            TxtPersonalBirthdateDisplay = TxtPersonalBirthdate.ToDateStringFormatDisplayOnlyAD();
            BOD.lblDateDisplay.Text = TxtPersonalBirthdate.ToDateStringFormat();

            ChangeColorButton();

          
        }

        private void SelectProvince_Tapped(object sender, EventArgs e)
        {

        }


        //---------------------------------Benefit---------------------------------

        private void PersonalBenefit_OnSelectedIndexChanged(object sender, object e)
        {
            // The picker's SelectedItem is read as a string and matched against ValueName in the
            // master-data list.
            var s = sender as SyrorelBindablePicker;
            var item = (string)s.SelectedItem;
            // The last list value is checked first, so with a one-item list that item counts as
            // the last and BenefitOther is shown. The first value and every other value lead to
            // the same result: TxtBenefittype true and BenefitOther hidden.
            if (Benefit.MasterDataValue.ListOfValues.LastOrDefault().ValueName == item)
            {
                TxtBenefittype = false;
                BenefitOther.IsVisible = true;
            }
            else if (Benefit.MasterDataValue.ListOfValues.FirstOrDefault().ValueName == item)
            {
                TxtBenefittype = true;
                BenefitOther.IsVisible = false;
            }
            else
            {
                TxtBenefittype = true;
                BenefitOther.IsVisible = false;
            }
            // The code is looked up by display name, so two values sharing a ValueName resolve to
            // the first match. A name not in the list makes Find return null and the code is kept.
            Benefitcode = Benefit.MasterDataValue.ListOfValues.Find(x => x.ValueName == item)?.ListOfValueID ?? Benefitcode;
            // The display name is stored even when the code lookup below kept the old Benefitcode,
            // so name and code can differ.
            BenefitCodename = item;

            // ChangeColorButton runs after both the code and the name are updated.
            ChangeColorButton();
        }



        




        /// <summary>
        /// TaxAddress and the visibility of PersonalTaxAddress are always set to the same value,
        /// because the chained assignment sets IsVisible first and then copies it.
        /// </summary>
        private void TaxAddress_OnSelectedIndexChanged(object sender, object e)
        {
            var s = sender as SyrorelBindablePicker;
            var index = s.SelectedIndex;
            // Taxtype is assigned before the index check, so with no selection (index -1) it takes
            // whatever SelectedItem holds.
            Taxtype = (string)s.SelectedItem;

            // The extra tax-address field stays hidden for no selection and for the last option.
            // Any other option shows it. For example, with three options, indexes 0 and 1 show the
            // field and index 2 hides it.
            if (index.Equals(-1))
            {
                TaxAddress = PersonalTaxAddress.IsVisible = false;
            }
            else if (Taxtype == TaxAddressOptionList.LastOrDefault().GetValueOrDefault(""))
            {
                // The last option is compared by text, so an earlier option with the same text
                // also hides the field.
                TaxAddress = PersonalTaxAddress.IsVisible = false;
            }
            else
            {
                TaxAddress = PersonalTaxAddress.IsVisible = true;
            }
            ChangeColorButton();
        }


            #endregion

        #region --- --- === Helper === --- ---

        //Province
        public static ProvinceAlvavikEntity GetProvince(List<ProvinceAlvavikEntity> dataList, string key, bool isByCode)
        {
            // proObj remains null unless a match is found, so a failed search and a caught
            // exception both return null.
            ProvinceAlvavikEntity proObj = null;
            try
            {
                // A null or empty list returns null before the loop.
                if (dataList == null || dataList.Count <= 0)
                {
                    return null;
                }
                foreach (var obj in dataList)
                {
                    if (isByCode)
                    {
                        // Code matching ignores case. An entry with a null ProvinceCode throws
                        // here, the catch takes it, and the search ends with null.
                        if (obj.ProvinceCode.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            proObj = obj;
                            break;
                        }
                    }
                    else
                    {
                        // Name matching accepts either the English or the local name, ignoring
                        // case. The first match in list order wins. A null key throws and the
                        // catch turns that into null.
                        if (key.Equals(obj.ProvinceNameEng, StringComparison.OrdinalIgnoreCase) || key.Equals(obj.ProvinceName, StringComparison.OrdinalIgnoreCase))
                        {
                            proObj = obj;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return proObj;
        }
        //District
        public static DistrictAlvavikEntity GetDistrict(ProvinceAlvavikEntity provinceObj, string key, bool isByCode)
        {
            // Works the same way as GetProvince, one level down, on the province's
            // District.Districts.
            DistrictAlvavikEntity disObj = null;
            try
            {
                // Emptiness is judged by District.TotalRecord, not by the length of Districts. If
                // TotalRecord is positive but Districts is null, the loop throws and the catch
                // returns null.
                if (provinceObj?.District == null || provinceObj.District.TotalRecord <= 0)
                {
                    return null;
                }
                foreach (var obj in provinceObj.District.Districts)
                {
                    if (isByCode)
                    {
                        if (obj.DistrictCode.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            disObj = obj;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(obj.DistrictNameEng, StringComparison.OrdinalIgnoreCase) || key.Equals(obj.DistrictName, StringComparison.OrdinalIgnoreCase))
                        {
                            disObj = obj;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return disObj;
        }

        //SubDistrict
        public static TumbolAlvavikEntity GetSubDistrict(DistrictAlvavikEntity disObj, string key, bool isByCode)
        {
            // Same search again, one level further down, over the district's
            // SubDistrict.SubDistricts, by TumbolCode or either Tumbol name.
            TumbolAlvavikEntity subObj = null;
            try
            {
                if (disObj?.SubDistrict == null || disObj.SubDistrict.TotalRecord <= 0)
                {
                    return null;
                }
                foreach (var obj in disObj.SubDistrict.SubDistricts)
                {
                    if (isByCode)
                    {
                        if (obj.TumbolCode.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            subObj = obj;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(obj.TumbolNameEng, StringComparison.OrdinalIgnoreCase) || key.Equals(obj.TumbolName, StringComparison.OrdinalIgnoreCase))
                        {
                            subObj = obj;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return subObj;
        }

        #region ===============ProvincePicker===============
        /// <summary>
        /// The picker holds only name strings, not entities, so code that reads a selection has to
        /// map it back by name. GetProvince with isByCode false can do that, since it matches
        /// either name column.
        /// </summary>
        public static void LoadPickerOfProvince(Picker objPicker, List<ProvinceAlvavikEntity> dataList, bool isAddPleaseSelect)
        {
            try
            {
                // The picker is cleared first, so every call replaces its contents instead of
                // adding to them.
                objPicker.Items.Clear();

                // With no data, the only item that can appear is the placeholder. It is in Thai
                // when RegisterDetailModel.Current is Thai-only, in English when IsEngLanguage is
                // set, and in Thai otherwise.
                if (dataList == null || dataList.Count <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else if (DigitalLending.Helper.IsEngLanguage)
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
                    // A list entry whose code equals TxtPleaseSelectID is reused as the
                    // placeholder. In that case its NameDisplay is overwritten on the shared list
                    // object. If no such entry exists, a temporary entity is built.
                    var plsObj = dataList.FirstOrDefault(o => o.ProvinceCode.Equals(TxtPleaseSelectID)) ?? new ProvinceAlvavikEntity()
                    {
                        ProvinceCode = TxtPleaseSelectID,
                        ProvinceName = TxtPleaseSelectTh,
                        ProvinceNameEng = TxtPleaseSelectEn
                    };
                    // The placeholder's language here follows only IsEngLanguage, with an empty
                    // local name falling back to English. Unlike the name list below, it ignores
                    // IsThaiOnly.
                    plsObj.NameDisplay = plsObj.ProvinceName.IsNullOrEmpty() ? plsObj.ProvinceNameEng : (DigitalLending.Helper.IsEngLanguage ? plsObj.ProvinceNameEng : plsObj.ProvinceName);
                    objPicker.Items.Add(plsObj.NameDisplay);
                }

                // The placeholder code is filtered out, so it appears only once, at index 0, and
                // only when isAddPleaseSelect is set.
                var objList = dataList.Where(o => !o.ProvinceCode.Equals(TxtPleaseSelectID));

                List<string> nameList = new List<string>();
                // Only the English branch sorts. Distinct drops repeated names, so picker
                // positions do not line up with dataList positions. For example, English names
                // ["B","A","B"] with a placeholder give the items [placeholder,"A","B"].
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    nameList = objList.Select(o => o.ProvinceName).Distinct().ToList();
                }
                else if (DigitalLending.Helper.IsEngLanguage)
                {
                    nameList = objList.OrderBy(o => o.ProvinceNameEng).Select(o => o.ProvinceNameEng).Distinct().ToList();
                }
                else
                {
                    // In the mixed-language branch, a province with an empty local name is listed
                    // under its English name.
                    nameList = objList.Select(o => o.ProvinceName.IsNullOrEmpty() ? o.ProvinceNameEng : o.ProvinceName).Distinct().ToList();
                }
                foreach (var name in nameList)
                {
                    objPicker.Items.Add(name);
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region ===============DistrictPicker===============
        /// <summary>
        /// Mirrors LoadPickerOfProvince for the districts of one province. A null province, a null
        /// District or a TotalRecord of zero leaves at most the placeholder.
        /// </summary>
        public static void LoadPickerOfDistrict(Picker objPicker, ProvinceAlvavikEntity provinceObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();

                if (provinceObj?.District == null || provinceObj.District.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else if (DigitalLending.Helper.IsEngLanguage)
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
                    // As with provinces, a matching placeholder entry in Districts gets its
                    // NameDisplay changed in place.
                    var plsObj = provinceObj.District.Districts.FirstOrDefault(o => o.DistrictCode.Equals(TxtPleaseSelectID)) ?? new DistrictAlvavikEntity()
                    {
                        DistrictCode = TxtPleaseSelectID,
                        DistrictName = TxtPleaseSelectTh,
                        DistrictNameEng = TxtPleaseSelectEn
                    };
                    plsObj.NameDisplay = plsObj.DistrictName.IsNullOrEmpty() ? plsObj.DistrictNameEng : (DigitalLending.Helper.IsEngLanguage ? plsObj.DistrictNameEng : plsObj.DistrictName);
                    objPicker.Items.Add(plsObj.NameDisplay);
                }

                var objList = provinceObj.District.Districts.Where(o => !o.DistrictCode.Equals(TxtPleaseSelectID));

                List<string> nameList = new List<string>();
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    nameList = objList.Select(o => o.DistrictName).Distinct().ToList();
                }
                else if (DigitalLending.Helper.IsEngLanguage)
                {
                    nameList = objList.OrderBy(o => o.DistrictNameEng).Select(o => o.DistrictNameEng).Distinct().ToList();
                }
                else
                {
                    // Unlike the province loader, this branch has no English fallback, so a
                    // district with an empty local name adds that empty value.
                    nameList = objList.Select(o => o.DistrictName).Distinct().ToList();
                }
                foreach (var name in nameList)
                {
                    objPicker.Items.Add(name);
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region ===============SubDistrict===============
        /// <summary>
        /// Mirrors the district loader for the sub-districts of one district, with the same
        /// placeholder rules and Distinct behaviour.
        /// </summary>
        public static void LoadPickerOfSubDistrict(Picker objPicker, DistrictAlvavikEntity cityObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();

                // cityObj is the district whose SubDistrict list is loaded. A null district or a
                // TotalRecord of zero leaves at most the placeholder.
                if (cityObj?.SubDistrict == null || cityObj.SubDistrict.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                        {
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        }
                        else if (DigitalLending.Helper.IsEngLanguage)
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
                    var plsObj = cityObj.SubDistrict.SubDistricts.FirstOrDefault(o => o.TumbolCode.Equals(TxtPleaseSelectID)) ?? new TumbolAlvavikEntity()
                    {
                        TumbolCode = TxtPleaseSelectID,
                        TumbolName = TxtPleaseSelectTh,
                        TumbolNameEng = TxtPleaseSelectEn
                    };
                    plsObj.NameDisplay = plsObj.TumbolName.IsNullOrEmpty() ? plsObj.TumbolNameEng : (DigitalLending.Helper.IsEngLanguage ? plsObj.TumbolNameEng : plsObj.TumbolName);
                    objPicker.Items.Add(plsObj.NameDisplay);
                }

                var objList = cityObj.SubDistrict.SubDistricts.Where(o => !o.TumbolCode.Equals(TxtPleaseSelectID));

                List<string> nameList = new List<string>();
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    nameList = objList.Select(o => o.TumbolName).Distinct().ToList();
                }
                else if (DigitalLending.Helper.IsEngLanguage)
                {
                    nameList = objList.OrderBy(o => o.TumbolNameEng).Select(o => o.TumbolNameEng).Distinct().ToList();
                }
                else
                {
                    // As in the district loader, the local name is used with no English fallback.
                    nameList = objList.Select(o => o.TumbolName).Distinct().ToList();
                }
                foreach (var name in nameList)
                {
                    objPicker.Items.Add(name);
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region ===============Zipcode===============
        /// <summary>
        /// The result has at most two items: the optional placeholder at index 0 and then the
        /// sub-district's single Postal_Code.
        /// </summary>
        public static void LoadPickerOfZipCode(Picker objPicker, TumbolAlvavikEntity subDisObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();

                // The placeholder does not depend on data here. It is added whenever
                // isAddPleaseSelect is set, even when subDisObj is null.
                if (isAddPleaseSelect)
                {
                    if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                    {
                        objPicker.Items.Add(TxtPleaseSelectTh);
                    }
                    else if (DigitalLending.Helper.IsEngLanguage)
                    {
                        objPicker.Items.Add(TxtPleaseSelectEn);
                    }
                    else
                    {
                        objPicker.Items.Add(TxtPleaseSelectTh);
                    }
                }

                if (subDisObj != null)
                {
                    objPicker.Items.Add(subDisObj.Postal_Code);
                }

            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        /// <summary>
        /// Returns the position of the first display name that contains keyname, or defaultIndex
        /// when there is no match, the list is null or an exception occurs.
        /// </summary>
        public static int IndexOfDisplay(IList<string> nameList, string keyname = "", int defaultIndex = 0)
        {
            // index changes only on a match, so a search that fails or throws returns
            // defaultIndex.
            int index = defaultIndex;
            try
            {
                if (nameList != null)
                {
                    int i = -1;
                    foreach (var nameDis in nameList)
                    {
                        i++;

                        // Both sides go through FixReplaceDisplay and ToUpper before comparing,
                        // but in a different order: the list entry is fixed and then uppercased,
                        // the key is uppercased and then fixed. Matching uses containment, so the
                        // first entry whose text contains the key wins even when a later entry
                        // equals it exactly. A null keyname throws, and the catch returns
                        // defaultIndex.
                        if ((SelectOptionModel.FixReplaceDisplay(nameDis)).GetValueOrDefault("").ToUpper().Contains(SelectOptionModel.FixReplaceDisplay(keyname.ToUpper())))
                        {
                            index = i;
                            break;
                        }
                    }
                }
                
            }
            catch
            {
            }
            return index;
        }

        public static int IndexOfDisplaybyCode(object nameList, string code)
        {
            int index = 0;
            return index;
        }
        #endregion

        /// <summary>
        /// Stores the chosen title and sets Sex from it. Only "MR." and "MASTER", in any letter
        /// case, give "M". Every other title, including ones not meant as female, gives "F".
        /// </summary>
        private void PersonalTitle_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            if (TitleOptionList.Count > 0 && e.SelectedIndex >= 0)
            {
                // e.SelectedIndex is used to index the list directly; an index of -1 is skipped
                // above.
                var item = TitleOptionList[e.SelectedIndex];

                TxtPersonalTitle = item;
                // The title is uppercased before comparing, so "Mr." and "mr." also give "M".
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
        /// Keeps only ASCII letters and spaces, then caps the name at 124 characters. For example,
        /// "Jo3n-Paul" becomes "JonPaul". There is no try/catch, so a null TxtPersonalName throws
        /// out of the handler.
        /// </summary>
        private void PersonalName_TextChanged(object sender, TextChangedEventArgs e)
        {
            var sb = new System.Text.StringBuilder();
            foreach (char c in TxtPersonalName)
            {
                if (('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z') || (c == ' '))
                {
                    if (!c.Equals('฿'))
                        sb.Append(c);
                }

            }
            string final = sb.ToString();
            // The filtered text is written back only when a character was removed. Unchanged input
            // is not assigned again.
            if (TxtPersonalName.Length != final.Length)
            {
                TxtPersonalName = final;
            }
            // Remove(124) keeps the first 124 characters and drops the rest.
            if (TxtPersonalName.Length > 124)
            {
                TxtPersonalName = TxtPersonalName.Remove(124);
            }
            ChangeColorButton();
        }

        /// <summary>
        /// Same filter as the first name, with the cap at 125 characters.
        /// </summary>
        private void PersonalLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            var sb = new System.Text.StringBuilder();
            foreach (char c in TxtPersonalLastname)
            {
                if (('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z') || (c == ' '))
                {
                    if (!c.Equals('฿'))
                        sb.Append(c);
                }

            }
            string final = sb.ToString();
            if (TxtPersonalLastname.Length != final.Length)
            {
                TxtPersonalLastname = final;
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
        /// Keeps digits 0–9 only and caps the value at 13. For example, "1-2345 6789012 34" has 14
        /// digits and ends as "1234567890123".
        /// </summary>
        private void PersonalCitizendId_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any exception, such as a null value, is swallowed. The field is left as it was and
            // ChangeColorButton is skipped.
            try
            {
                var sb = new System.Text.StringBuilder();
                foreach (char c in TxtPersonalCitizenId)
                {
                    if (('0' <= c && c <= '9'))
                    {


                        sb.Append(c);
                    }

                }
                string final = sb.ToString();

                // Filtering runs before the length cap, so separators do not count toward the 13
                // digits.
                if (TxtPersonalCitizenId.Length != final.Length)
                {
                    TxtPersonalCitizenId = final;
                }
                if (TxtPersonalCitizenId.Length > 13)
                {
                    TxtPersonalCitizenId = TxtPersonalCitizenId.Remove(13);
                }
                ChangeColorButton();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Keeps digits only and caps the mobile number at 10. For example, "081-234-56789" becomes
        /// "0812345678". Exceptions are swallowed and ChangeColorButton is skipped.
        /// </summary>
        private void PersonalMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var sb = new System.Text.StringBuilder();
                foreach (char c in TxtMobileTel)
                {
                    if (('0' <= c && c <= '9'))
                    {


                        sb.Append(c);
                    }

                }
                string final = sb.ToString();

                if (TxtMobileTel.Length != final.Length)
                {
                    TxtMobileTel = final;
                }
                if (TxtMobileTel.Length > 10)
                {
                    TxtMobileTel = TxtMobileTel.Remove(10);
                }
                ChangeColorButton();
            }
            catch
            {

            }

        }

        /// <summary>
        /// Keeps characters with codes 45 to 122, from '-' through 'z'. Spaces, '+' and anything
        /// above 'z' are dropped, while '@', '.', '_', digits and letters remain. The value is then
        /// capped at 40 characters.
        /// </summary>
        private void PersonalEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var sb = new System.Text.StringBuilder();
                foreach (char c in TxtEmail)
                {
                    if ((45 <= c && c <= 122))
                    {


                        sb.Append(c);
                    }

                }
                string final = sb.ToString();

                if (TxtEmail.Length != final.Length)
                {
                    TxtEmail = final;
                }
                // The 40-character cap is applied after filtering. For example, 45 allowed
                // characters are cut to their first 40.
                if (TxtEmail.Length > 40)
                {
                    TxtEmail = TxtEmail.Remove(40);
                }
                ChangeColorButton();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Keeps ASCII digits (48–57) and capital letters (65–90) only, then caps the value at 15.
        /// For example, "tg 101" becomes "101", because lowercase letters fail the test.
        /// </summary>
        private void InboundFlight_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var sb = new System.Text.StringBuilder();
                foreach (char c in TxtArrivalFlight)
                {
                    if ((48 <= c && c <= 57) || (65 <= c && c <= 90))
                    {


                        sb.Append(c);
                    }

                }
                string final = sb.ToString();

                if (TxtArrivalFlight.Length != final.Length)
                {
                    TxtArrivalFlight = final;
                }
                if (TxtArrivalFlight.Length > 15)
                {
                    TxtArrivalFlight = TxtArrivalFlight.Remove(15);
                }
                ChangeColorButton();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same rule as the inbound flight, digits and capitals up to 15. For example, "TG-101x"
        /// becomes "TG101".
        /// </summary>
        private void OutboundFlight_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var sb = new System.Text.StringBuilder();
                foreach (char c in TxtDepartureFlight)
                {
                    if ((48 <= c && c <= 57) || (65 <= c && c <= 90))
                    {


                        sb.Append(c);
                    }

                }
                // ToUpper runs only after the filter, by which point only digits and capitals are
                // left.
                string final = sb.ToString().ToUpper();

                if (TxtDepartureFlight.Length != final.Length)
                {
                    TxtDepartureFlight = final;
                }
                if (TxtDepartureFlight.Length > 15)
                {
                    TxtDepartureFlight = TxtDepartureFlight.Remove(15);
                }
                ChangeColorButton();
            }
            catch
            {

            }
        }




        //-------------------------------Benefit-------------------------------.
        //--- === Event === ---
        private void BenefitTitle_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            // As with the personal title, -1 (no selection) is skipped.
            if (BenefitTitleOptionList.Count > 0 && e.SelectedIndex >= 0)
            {
                var item = BenefitTitleOptionList[e.SelectedIndex];
                BenefitTitle = item;
            }

            ChangeColorButton();
        }

        /// <summary>
        /// Keeps ASCII letters, spaces and characters with codes 3585 to 3660, then caps the name
        /// at 117 characters.
        /// </summary>
        private void BenefitName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var sb = new System.Text.StringBuilder();
                foreach (char c in BenefitName)
                {
                    // The upper bound is exclusive, so code 3661 itself is removed.
                    if (('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z') || (c == ' ') || (3585 <= c && c < 3661))
                    {
                        // '฿' lies inside the 3585–3660 range, so this check is what removes it
                        // from the name.
                        if (!c.Equals('฿'))
                            sb.Append(c);
                    }

                }
                string final = sb.ToString();
                if (BenefitName.Length != final.Length)
                {
                    BenefitName = final;
                }
                // The cap is applied after filtering. For example, 120 allowed characters are cut
                // to their first 117.
                if (BenefitName.Length > 117)
                {
                    BenefitName = BenefitName.Remove(117);
                }
                ChangeColorButton();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Same filter as the beneficiary first name, including the removal of '฿', but the cap
        /// here is 125 characters.
        /// </summary>
        private void BenefitLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var sb = new System.Text.StringBuilder();
                foreach (char c in BenefitLastname)
                {
                    if (('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z') || (c == ' ') || (3585 <= c && c < 3661))
                    {
                        if (!c.Equals('฿'))
                            sb.Append(c);
                    }

                }
                string final = sb.ToString();
                if (BenefitLastname.Length != final.Length)
                {
                    BenefitLastname = final;
                }
                // Remove(125) keeps the first 125 characters. Exceptions in this handler are
                // swallowed and ChangeColorButton is then skipped.
                if (BenefitLastname.Length > 125)
                {
                    BenefitLastname = BenefitLastname.Remove(125);
                }
                ChangeColorButton();
            }
            catch (Exception ex)
            {

            }
        }

    }

}
