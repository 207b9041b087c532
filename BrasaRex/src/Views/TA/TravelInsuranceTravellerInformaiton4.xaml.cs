/*
 * Handles input on a traveller and beneficiary form. Each event handler reads the bound fields,
 * cleans text entries in place, updates visibility flags or derived values, and always ends by
 * calling ChangeColorButton. The static helpers walk a three-level address hierarchy. GetProvince
 * yields the object that GetDistrict and LoadPickerOfDistrict take; GetDistrict feeds
 * GetSubDistrict and LoadPickerOfSubDistrict; the sub-district feeds LoadPickerOfZipCode. The
 * picker loaders can put a placeholder at index 0 and remove duplicate names, so a picker index
 * may not match a list index; IndexOfDisplay maps a name back to its picker position.
 */
using BrasaRex.Views.DigitalLending;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using BrasaRex.DTO;
using ZXing.Mobile;
using SkiaSharp;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton4 : ContentPage
    {
        /// <summary>
        /// Keeps the picked date in TxtPersonalBirthdate and writes it out in two formats.
        /// TxtPersonalBirthdateDisplay gets the display-only format, and the BOD label gets the
        /// plain format, so both show the same date.
        /// </summary>
        void SyrorelDatePicker_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            var datePicker = (DatePicker)sender;
            TxtPersonalBirthdate = datePicker.Date;
            TxtPersonalBirthdateDisplay = TxtPersonalBirthdate.ToDateStringFormatDisplayOnlyAD();
            BOD.lblDateDisplay.Text = TxtPersonalBirthdate.ToDateStringFormat();
            ChangeColorButton();
        }
        void SelectProvince_Tapped(System.Object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// The position of the chosen name in Benefit's value list sets the mode. The last entry
        /// turns TxtBenefittype off and shows BenefitOther. The first entry, or any other entry,
        /// turns it on and hides BenefitOther.
        /// </summary>
        void PersonalBenefit_OnSelectedIndexChanged(System.Object sender, System.Object e)
        {
            var picker = sender as SyrorelBindablePicker;
            var selectedItem = (string)picker.SelectedItem;
            if (Benefit.MasterDataValue.ListOfValues.LastOrDefault().ValueName == selectedItem)
            {

                TxtBenefittype = false;
                BenefitOther.IsVisible = true;
            }
            else if (Benefit.MasterDataValue.ListOfValues.FirstOrDefault().ValueName == selectedItem)
            {
                TxtBenefittype = true;
                BenefitOther.IsVisible = false;
            }
            else {
                TxtBenefittype = true;
                BenefitOther.IsVisible = false;
            }
            // Looks up the chosen name in the value list to get its ID. If no entry has that name,
            // the ?? keeps the previous Benefitcode. BenefitCodename always takes the raw selected
            // text.
            Benefitcode = Benefit.MasterDataValue.ListOfValues.Find(x => x.ValueName == selectedItem)?.ListOfValueID ?? Benefitcode;
            BenefitCodename = selectedItem;
            ChangeColorButton();
        }
        /// <summary>
        /// Shows PersonalTaxAddress only when a real option other than the last one is selected.
        /// TaxAddress always holds the same flag, so code that reads TaxAddress sees what the user
        /// sees.
        /// </summary>
        void TaxAddress_OnSelectedIndexChanged(System.Object sender, System.Object e)
        {
            var picker = sender as SyrorelBindablePicker;
            var selectedIndex = picker.SelectedIndex;
            Taxtype = (string)picker.SelectedItem;


            // SelectedIndex -1 means nothing is selected. Taxtype then holds whatever the cast of
            // a null SelectedItem gives, and the section stays hidden.
            if (selectedIndex.Equals(-1))
            {
                // The chained assignment sets IsVisible first and then copies the same boolean
                // into TaxAddress, so the two cannot drift apart.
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

        /// <summary>
        /// Linear search that returns the first province matching key, or null. With isByCode it
        /// compares ProvinceCode; otherwise the English name or the local name may match. Every
        /// comparison ignores case.
        /// </summary>
        public static ProvinceAlvavikEntity GetProvince(List<ProvinceAlvavikEntity> dataList, string key, bool isByCode)
        {
            ProvinceAlvavikEntity retset = null;
            try
            {
                // A null or empty list returns null at once, before the loop runs.
                if (dataList == null || dataList.Count <= 0)
                {
                    return null;
                }
                foreach (var item in dataList)
                {
                    if (isByCode)
                    {
                        if (item.ProvinceCode.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            retset = item;
                            break;
                        }
                    }
                    else
                    {
                        // Matches on either name field, so "bangkok" finds an entry whose
                        // ProvinceNameEng is "Bangkok" even when the search is by name.
                        if (key.Equals(item.ProvinceNameEng, StringComparison.OrdinalIgnoreCase) || key.Equals(item.ProvinceName, StringComparison.OrdinalIgnoreCase))
                        {
                            retset = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // retset is only set right before break. So an exception thrown in the loop, for
            // example from a null field, leaves it null, and the swallowed catch makes the method
            // return null.
            return retset;
        }

        /// <summary>
        /// Works like GetProvince one level down. It searches the Districts of the given province
        /// by DistrictCode, or by English or local name, ignoring case. A null province, a null
        /// District block or a TotalRecord of zero or less returns null.
        /// </summary>
        public static DistrictAlvavikEntity GetDistrict(ProvinceAlvavikEntity provinceObj, string key, bool isByCode)
        {
            DistrictAlvavikEntity retset = null;
            try
            {
                // The guard checks TotalRecord, not the length of Districts, so the loop relies on
                // that count to tell whether Districts is worth reading.
                if (provinceObj?.District == null || provinceObj.District.TotalRecord <= 0)
                {
                    return null;
                }
                foreach (var item in provinceObj.District.Districts)
                {
                    if (isByCode)
                    {
                        if (item.DistrictCode.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            retset = item;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(item.DistrictNameEng, StringComparison.OrdinalIgnoreCase) || key.Equals(item.DistrictName, StringComparison.OrdinalIgnoreCase))
                        {
                            retset = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return retset;
        }

        /// <summary>
        /// Third level of the same lookup. It scans the district's SubDistricts by TumbolCode or by
        /// either name, ignoring case. It returns null when the district, its SubDistrict block or
        /// its TotalRecord rules out any entries, or when a swallowed exception interrupts the
        /// scan.
        /// </summary>
        public static TumbolAlvavikEntity GetSubDistrict(DistrictAlvavikEntity disObj, string key, bool isByCode)
        {
            TumbolAlvavikEntity retset = null;
            try
            {
                if (disObj?.SubDistrict == null || disObj.SubDistrict.TotalRecord <= 0)
                {
                    return null;
                }
                foreach (var item in disObj.SubDistrict.SubDistricts)
                {
                    if (isByCode)
                    {
                        if (item.TumbolCode.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            retset = item;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(item.TumbolNameEng, StringComparison.OrdinalIgnoreCase) || key.Equals(item.TumbolName, StringComparison.OrdinalIgnoreCase))
                        {
                            retset = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return retset;
        }


        /// <summary>
        /// Rebuilds the picker's items from scratch. When isAddPleaseSelect is set, a placeholder
        /// goes first at index 0, then the distinct province names in the current language. Callers
        /// must shift indexes by one when the placeholder is present.
        /// </summary>
        public static void LoadPickerOfProvince(Picker objPicker, List<ProvinceAlvavikEntity> dataList, bool isAddPleaseSelect)
        {
            try
            {
                // Clearing first means the picker never keeps items from an earlier call, even
                // when the method returns early or an exception is swallowed.
                objPicker.Items.Clear();
                if (dataList == null || dataList.Count <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        // The same language rule runs through every loader. IsThaiOnly wins over
                        // IsEngLanguage; then English; otherwise the Th text. With no data, only
                        // this placeholder is added.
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
                    // Reuses a list entry whose code equals TxtPleaseSelectID if one exists.
                    // Otherwise it builds a temporary entry from the placeholder texts. In the
                    // first case the entry's NameDisplay is overwritten on the shared object.
                    var t = dataList.FirstOrDefault(r => r.ProvinceCode == TxtPleaseSelectID) ?? new ProvinceAlvavikEntity()
                    {
                        ProvinceCode = TxtPleaseSelectID,
                        ProvinceName = TxtPleaseSelectTh,
                        ProvinceNameEng = TxtPleaseSelectEn
                    };
                    // The placeholder label depends on IsEngLanguage alone. If the local name is
                    // empty, the English name is used whatever the language.
                    t.NameDisplay = t.ProvinceName.IsNullOrEmpty() ? t.ProvinceNameEng : ((Helper.IsEngLanguage) ? t.ProvinceNameEng : t.ProvinceName);
                    objPicker.Items.Add(t.NameDisplay);
                }
                // Leaves out the placeholder entry so it is not listed twice.
                IEnumerable<ProvinceAlvavikEntity> oldList = dataList.Where(r => r.ProvinceCode != TxtPleaseSelectID);
                List<string> newList = new List<string>();
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    // Thai-only mode keeps the list order and uses local names. Distinct removes
                    // repeated names, so two provinces with the same name show as one row.
                    newList = oldList.Select(o => o.ProvinceName).Distinct().ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    // English mode is the only one that sorts, by English name, before removing
                    // duplicates.
                    newList = oldList.OrderBy(o => o.ProvinceNameEng).Select(o => o.ProvinceNameEng).Distinct().ToList();
                }
                else
                {
                    // The default mode keeps list order. An empty local name falls back to the
                    // English one, so {"", "Phuket"} is shown as "Phuket".
                    newList = oldList.Select(o => o.ProvinceName.IsNullOrEmpty() ? o.ProvinceNameEng : o.ProvinceName).Distinct().ToList();
                }
                foreach (var item in newList)
                {
                    objPicker.Items.Add(item);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same steps as LoadPickerOfProvince, applied to the districts of provinceObj: clear,
        /// optional placeholder, then distinct names in the active language. A missing province or
        /// one with no district records leaves at most the placeholder.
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
                    var t = provinceObj.District.Districts.FirstOrDefault(r => r.DistrictCode == TxtPleaseSelectID) ?? new DistrictAlvavikEntity()
                    {
                        DistrictCode = TxtPleaseSelectID,
                        DistrictName = TxtPleaseSelectTh,
                        DistrictNameEng = TxtPleaseSelectEn
                    };
                    t.NameDisplay = t.DistrictName.IsNullOrEmpty() ? t.DistrictNameEng : ((Helper.IsEngLanguage) ? t.DistrictNameEng : t.DistrictName);
                    objPicker.Items.Add(t.NameDisplay);
                }
                IEnumerable<DistrictAlvavikEntity> oldList = provinceObj.District.Districts.Where(r => r.DistrictCode != TxtPleaseSelectID);
                List<string> newList = new List<string>();
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    newList = oldList.Select(o => o.DistrictName).Distinct().ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    newList = oldList.OrderBy(o => o.DistrictNameEng).Select(o => o.DistrictNameEng).Distinct().ToList();
                }
                else
                {
                    // Unlike the province loader, the default mode here uses DistrictName with no
                    // English fallback, so a district with an empty local name adds an empty row.
                    newList = oldList.Select(o => o.DistrictName).Distinct().ToList();
                }
                foreach (var item in newList)
                {
                    objPicker.Items.Add(item);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads the sub-districts of cityObj with the same clear, placeholder and language rules.
        /// The default mode again uses TumbolName with no English fallback.
        /// </summary>
        public static void LoadPickerOfSubDistrict(Picker objPicker, DistrictAlvavikEntity cityObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();
                if (cityObj?.SubDistrict == null || cityObj.SubDistrict.TotalRecord <= 0)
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
                    var t = cityObj.SubDistrict.SubDistricts.FirstOrDefault(r => r.TumbolCode == TxtPleaseSelectID) ?? new TumbolAlvavikEntity()
                    {
                        TumbolCode = TxtPleaseSelectID,
                        TumbolName = TxtPleaseSelectTh,
                        TumbolNameEng = TxtPleaseSelectEn
                    };
                    t.NameDisplay = t.TumbolName.IsNullOrEmpty() ? t.TumbolNameEng : ((Helper.IsEngLanguage) ? t.TumbolNameEng : t.TumbolName);
                    objPicker.Items.Add(t.NameDisplay);
                }
                IEnumerable<TumbolAlvavikEntity> oldList = cityObj.SubDistrict.SubDistricts.Where(r => r.TumbolCode != TxtPleaseSelectID);
                List<string> newList = new List<string>();
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    newList = oldList.Select(o => o.TumbolName).Distinct().ToList();
                }
                else if (Helper.IsEngLanguage)
                {
                    newList = oldList.OrderBy(o => o.TumbolNameEng).Select(o => o.TumbolNameEng).Distinct().ToList();
                }
                else
                {
                    newList = oldList.Select(o => o.TumbolName).Distinct().ToList();
                }
                foreach (var item in newList)
                {
                    objPicker.Items.Add(item);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike the other loaders, the placeholder is always added when asked, even when
        /// subDisObj is null. The picker then holds just the placeholder and at most one postal
        /// code.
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

                if (subDisObj != null)
                {
                    // A sub-district has a single Postal_Code, so after the optional placeholder
                    // the picker has at most one real entry.
                    objPicker.Items.Add(subDisObj.Postal_Code);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the position of the first entry whose normalised, upper-cased text contains the
        /// normalised, upper-cased keyname, or defaultIndex if none does. Because it tests
        /// containment, the first partial match wins: with ["Select", "Bang Na", "Bangkok"] and key
        /// "bang", the result is 1, provided FixReplaceDisplay leaves those strings unchanged.
        /// </summary>
        public static int IndexOfDisplay(IList<string> nameList, string keyname = "", int defaultIndex = 0)
        {
            var ret = defaultIndex;
            try
            {
                if (nameList != null)
                {
                    int i = -1;
                    foreach (var item in nameList)
                    {
                        i++;
                        // keyname is upper-cased before FixReplaceDisplay, while each item is
                        // upper-cased after it. GetValueOrDefault("") is applied to the item
                        // result before ToUpper.
                        if (SelectOptionModel.FixReplaceDisplay(item).GetValueOrDefault("").ToUpper().Contains(SelectOptionModel.FixReplaceDisplay(keyname.ToUpper())))
                        {
                            ret = i;
                            break;
                        }
                    }
                }
            }
            catch
            {

            }
            // A null list, no match, or an exception caught during the scan all return
            // defaultIndex.
            return ret;
        }

        public static int IndexOfDisplaybyCode(object nameList, string code)
        {
            return 0;
        }


        /// <summary>
        /// Stores the chosen title and derives Sex from it. Negative indexes and an empty
        /// TitleOptionList leave both unchanged, but ChangeColorButton still runs.
        /// </summary>
        void PersonalTitle_OnSelectedIndexChanged(System.Object sender, Custom.SelectedIndexChangedEventArgs e)
        {
            if (TitleOptionList.Count > 0 && e.SelectedIndex >= 0)
            {
                string t = TitleOptionList[e.SelectedIndex];
                TxtPersonalTitle = t;
                // The test ignores case, so "Mr." and "MASTER" give "M"; any other title, for
                // example "Mrs.", gives "F".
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
        /// Keeps only ASCII letters and spaces, then cuts to 124 characters. "Jo3hn  Doe" becomes
        /// "John  Doe"; spaces are kept as typed.
        /// </summary>
        void PersonalName_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            StringBuilder st = new StringBuilder();
            foreach (char c in TxtPersonalName)
            {
                if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c == ' ')
                {
                    if (c != (char)3647)
                    {
                        st.Append(c);
                    }
                }
            }
            string s = st.ToString();
            // Filtering can only drop characters, so an equal length means nothing was removed.
            // The property is only written back when something was dropped.
            if (TxtPersonalName.Length != s.Length)
            {
                TxtPersonalName = s;
            }
            // Remove(124) keeps characters 0 to 123, so a 130-character name ends with exactly
            // 124.
            if (TxtPersonalName.Length > 124)
            {
                TxtPersonalName = TxtPersonalName.Remove(124);
            }

            ChangeColorButton();
        }
        /// <summary>
        /// Same filter as the first name, with a cap of 125 characters instead of 124.
        /// </summary>
        void PersonalLastName_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            StringBuilder st = new StringBuilder();
            foreach (char c in TxtPersonalLastname)
            {
                if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c == ' ')
                {
                    if (c != (char)3647)
                    {
                        st.Append(c);
                    }
                }
            }
            string s = st.ToString();
            if (TxtPersonalLastname.Length != s.Length)
            {
                TxtPersonalLastname = s;
            }
            if (TxtPersonalLastname.Length > 125)
            {
                TxtPersonalLastname = TxtPersonalLastname.Remove(125);
            }

            ChangeColorButton();
        }
        /// <summary>
        /// No filtering here; the edit only triggers ChangeColorButton.
        /// </summary>
        void PersonalNation_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            ChangeColorButton();
        }

        /// <summary>
        /// Keeps only digits and caps the result at 13. "1-2345-67890-12-3" becomes
        /// "1234567890123". Any exception, for example on a null field, is swallowed and
        /// ChangeColorButton is skipped.
        /// </summary>
        void PersonalCitizendId_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                StringBuilder st = new StringBuilder();
                foreach (char c in TxtPersonalCitizenId)
                {
                    if (c >= '0' && c <= '9')
                    {
                        st.Append(c);
                    }
                }
                string s = st.ToString();
                if (TxtPersonalCitizenId.Length != s.Length)
                {
                    TxtPersonalCitizenId = s;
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
        /// Digits only, capped at 10, so "081-234-5678" becomes "0812345678". A pasted 11-digit
        /// number loses its last digit.
        /// </summary>
        void PersonalMobile_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                StringBuilder st = new StringBuilder();
                foreach (char c in TxtMobileTel)
                {
                    if (c >= '0' && c <= '9')
                    {
                        st.Append(c);
                    }
                }
                string s = st.ToString();
                if (TxtMobileTel.Length != s.Length)
                {
                    TxtMobileTel = s;
                }
                if (TxtMobileTel.Length > 10)
                {
                    TxtMobileTel = TxtMobileTel.Remove(10);
                }
                ChangeColorButton();
            }
            catch { }
        }
        /// <summary>
        /// Keeps characters in the ASCII range '-' to 'z' and caps the result at 40.
        /// </summary>
        void PersonalEmail_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                StringBuilder st = new StringBuilder();
                foreach (char c in TxtEmail)
                {
                    if (c >= '-' && c <= 'z')
                    {
                        st.Append(c);
                    }
                }
                string s = st.ToString();
                if (TxtEmail.Length != s.Length)
                {
                    TxtEmail = s;
                }
                if (TxtEmail.Length > 40)
                {
                    TxtEmail = TxtEmail.Remove(40);
                }
                ChangeColorButton();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Keeps digits and ASCII letters, upper-cased, so "tg 123" becomes "TG123". The cap is
        /// 15 characters.
        /// </summary>
        void InboundFlight_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                StringBuilder st = new StringBuilder();
                foreach (char c in TxtArrivalFlight)
                {
                    if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
                    {
                        st.Append(c);
                    }
                }
                string s = st.ToString().ToUpper();
                // The whole string is compared here, not the length, because upper-casing changes
                // content without changing length. "tg1" and "TG1" differ, so the upper-case form
                // is written back.
                if (TxtArrivalFlight != s)
                {
                    TxtArrivalFlight = s;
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
        /// Keeps digits and ASCII letters, with a cap of 15. ToUpper runs after filtering, so
        /// lower-case letters are kept and converted to upper case.
        /// </summary>
        void OutboundFlight_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                StringBuilder st = new StringBuilder();
                foreach (char c in TxtDepartureFlight)
                {
                    if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z'))
                    {
                        st.Append(c);
                    }
                }
                string s = st.ToString().ToUpper();
                // Compared by value for the same reason as the inbound flight: a case-only change
                // keeps the length but must still be written back.
                if (TxtDepartureFlight != s)
                {
                    TxtDepartureFlight = s;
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
        /// <summary>
        /// Copies the chosen beneficiary title when the index is valid. Unlike PersonalTitle, no
        /// other field is derived from it.
        /// </summary>
        void BenefitTitle_OnSelectedIndexChanged(System.Object sender, Custom.SelectedIndexChangedEventArgs e)
        {
            if (BenefitTitleOptionList.Count > 0 && e.SelectedIndex >= 0)
            {
                string t = BenefitTitleOptionList[e.SelectedIndex];
                BenefitTitle = t;
            }
            ChangeColorButton();
        }
        /// <summary>
        /// Keeps ASCII letters, spaces and characters in the code-point range 3585 to 3660 except
        /// 3647, then cuts to 117 characters. Digits and punctuation are dropped.
        /// </summary>
        void BenefitName_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                StringBuilder st = new StringBuilder();
                foreach (char c in BenefitName)
                {
                    // The extra code-point range means the beneficiary name accepts more
                    // characters than the traveller name, which allows ASCII letters and spaces
                    // only.
                    if (c >= 'a' && c <= 'z' || c == ' ' || c >= 'A' && c <= 'Z' || c >= 3585 && c <= 3660)
                    {
                        if (c != (char)3647)
                        {
                            st.Append(c);
                        }
                    }
                }
                string s = st.ToString();
                if (BenefitName.Length != s.Length)
                {
                    BenefitName = s;
                }
                // Beneficiary first names are capped at 117, below the traveller's 124. A longer
                // value keeps its first 117 characters.
                if (BenefitName.Length > 117)
                {
                    BenefitName = BenefitName.Remove(117);
                }
                ChangeColorButton();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same character rule as BenefitName. The cap is 125 characters, matching the traveller's
        /// last name.
        /// </summary>
        void BenefitLastName_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                StringBuilder st = new StringBuilder();
                foreach (char c in BenefitLastname)
                {
                    if (c >= 'a' && c <= 'z' || c == ' ' || c >= 'A' && c <= 'Z' || c >= 3585 && c <= 3660)
                    {
                        if (c != (char)3647)
                        {
                            st.Append(c);
                        }
                    }
                }
                string s = st.ToString();
                if (BenefitLastname.Length != s.Length)
                {
                    BenefitLastname = s;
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
