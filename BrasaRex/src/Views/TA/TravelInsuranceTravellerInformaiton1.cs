/*
 * Holds the event handlers for a traveller-information page in a travel insurance flow, plus
 * static helpers that look up and fill address pickers. Each text entry handler filters the bound
 * text on every change, trims it to a length cap and then calls ChangeColorButton, so the button's
 * state follows the current input. The Next handler runs Validatedata, CheckWatchList and Warning
 * in sequence. When all three pass, it maps the fields onto TAInfo, stores them through
 * connection.KeepInfoToTemp and pushes the confirmation page, the second traveller page or an
 * error page. The static GetProvince, GetDistrict and GetSubDistrict lookups and the LoadPickerOf*
 * fillers walk the same province, district and sub-district hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using ModernHttpClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Resources;
using Plugin.Permissions.Abstractions;
using SQLite;
using Xamarin.Forms;

namespace BrasaRex.Views.TA
{
    public partial class TravelInsuranceTravellerInformaiton1 : ContentPage
    {
        #region Event
        /// <summary>
        /// Runs the three checks as a chain, where each one runs only if the previous returned
        /// true. _isClicked stops a second tap from starting a parallel run while one is in
        /// progress. Every failure path sets it back to false. On success it stays true, because
        /// the page is navigated away from.
        /// </summary>
        private async void btnNext_Clicked(System.Object sender, System.EventArgs e)
        {           
          if (_isClicked == false)
          {
            try
            {
              _isClicked = true;
              // The waiting sign goes up before any check runs. Each exit path removes it: the
              // failed-check branch, the outer catch, the background task after saving, and that
              // task's own catch.
              Custom.FullWaitingSign.ShowWaitingSign(this);

              isSuccess = await Validatedata();

              // The watch-list lookup is reached only after Validatedata has returned true, so
              // unvalidated input is never sent to it.
              if (isSuccess)              
                isSuccess = await CheckWatchList();             
              else              
                isSuccess = isSuccess;             
              
              
              // Warning runs only when both earlier checks passed, so the user is not shown it for
              // data that would be rejected anyway.
              if (isSuccess)              
                isSuccess = await Warning();              
              else              
                isSuccess = isSuccess;
              
              if (isSuccess)
              {
                // The save and navigation run on a thread-pool thread and are not awaited, so the
                // handler returns at once while the waiting sign stays up. Exceptions thrown
                // inside this lambda are not caught by the surrounding catch block; the lambda's
                // own catch resets _isClicked and removes the waiting sign instead.
                Task.Run(async () => { try {

                  // save data to entity first                  
                  KeepInfoToEntity();

                  // keep info to tmp
                  statusTransactionState = await connection.KeepInfoToTemp(transactionID, TAInfo, "1");

                  // The sign is removed before the save result is looked at, so it is already gone
                  // whichever page is pushed next. This call runs on the thread-pool thread, not
                  // on the main thread.
                  FullWaitingSign.RemoveWaitingSign(this);

                  if (statusTransactionState.Result)
                  {
                    // NumOfTraveler decides the next page. With "1" or less, the flow goes
                    // straight to confirmation. With "2", TravelInsuranceTravellerInformaiton2 is
                    // pushed and the master data and address lists are handed on to it. A value
                    // that int.Parse cannot read throws, and the lambda's catch then clears
                    // _isClicked.
                    if (int.Parse(TAInfo.NumOfTraveler) <= 1)
                    {
                      // Navigation touches the UI, so it is marshalled back to the main thread
                      // from the background task.
                      Device.BeginInvokeOnMainThread(async () =>
                      {
                        await Services.NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceApplyConfirmation(TAInfo));
                      });
                    }
                    else
                    {
                      Device.BeginInvokeOnMainThread(async () =>
                      {
                        await Services.NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceTravellerInformaiton2(TAInfo, MasterDataList, MasterAddress));
                      });
                    }
                  }
                  else
                  {
                    // When the service marks the failure as one that needs its own page, its
                    // ErrorMessage is shown. Any other failed result shows the general
                    // session-state error from TAResources.
                    if (statusTransactionState.IsUnsuccessPage == true)
                    {
                      Device.BeginInvokeOnMainThread(async () =>
                      {
                        await Services.NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(statusTransactionState.ErrorMessage));
                      });
                    }
                    else
                    {
                      Device.BeginInvokeOnMainThread(async () =>
                      {
                        await Services.NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
                      });
                    }
                  }
                  } catch (Exception) {
                    // The reset runs on the main thread so that the button can be tapped again
                    // after a failed save.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                      _isClicked = false;
                      FullWaitingSign.RemoveWaitingSign(this);
                    });
                  }
                });
              }
              else
              {
                // At least one check returned false. The guard and the sign are cleared so the
                // user can correct the input and retry.
                _isClicked = false;
                FullWaitingSign.RemoveWaitingSign(this);
              }
            }
            catch (Exception ex)
            {                
              // This catches exceptions from the three awaited checks. It does not catch those
              // from the background task started above.
              _isClicked = false;
              FullWaitingSign.RemoveWaitingSign(this);
            }
          }
        }

        void EntryBirthday_Focused(object sender, FocusEventArgs e)
        {
        }

        /// <summary>
        /// Stores the chosen date, then derives two strings from it: a display string for the bound
        /// property, and the text of the label on BOD, built with ToDateStringFormat(0).
        /// </summary>
        void SyrorelDatePicker_DateSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            var obj = (DatePicker)sender;
            TxtPersonalBirthdate = obj.Date;
            TxtPersonalBirthdateDisplay = TxtPersonalBirthdate.ToDateStringFormatDisplayOnlyAD();
      BOD.lblDateDisplay.Text = TxtPersonalBirthdate.ToDateStringFormat(0);
            ChangeColorButton();
        }

        void SelectProvince_Tapped(System.Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The last entry in the benefit list shows the BenefitOther field and sets TxtBenefittype
        /// to false. The first entry and every entry in between hide the field and set it to true.
        /// When the list holds only one entry, that entry is both first and last, so the first
        /// condition wins and the field is shown.
        /// </summary>
        void PersonalBenefit_OnSelectedIndexChanged(System.Object sender, System.Object e)
        {
            var box = sender as SyrorelBindablePicker;
            var selectedKey = (string)box.SelectedItem;

            // The match is made on ValueName against the selected display string, not on an index.
            // Two entries with the same name would therefore be treated alike.
            if(Benefit.MasterDataValue.ListOfValues.LastOrDefault().ValueName == selectedKey)
            {
                this.TxtBenefittype = false;
                this.BenefitOther.IsVisible = true;
            }
            else if(Benefit.MasterDataValue.ListOfValues.FirstOrDefault().ValueName == selectedKey)
            {
                this.TxtBenefittype = true;
                this.BenefitOther.IsVisible = false;
            }else{
                this.TxtBenefittype = true;
                this.BenefitOther.IsVisible = false;
            }

            // Find returns null when no entry matches selectedKey; the code is then left as it is.
            Benefitcode = Benefit.MasterDataValue.ListOfValues.Find(x => x.ValueName == selectedKey)?.ListOfValueID ?? Benefitcode;
            // The display name is stored even when no matching list entry was found and
            // Benefitcode kept its old value.
            BenefitCodename = selectedKey;

            ChangeColorButton();
        }

        /// <summary>
        /// Taxtype takes the selected string. SelectedIndex -1 means nothing is chosen, which hides
        /// the tax address section.
        /// </summary>
        void TaxAddress_OnSelectedIndexChanged(System.Object sender, System.Object e)
        {
            var box = sender as SyrorelBindablePicker;
            var IndexValue = box.SelectedIndex;
            Taxtype = (string)box.SelectedItem;


            if (IndexValue.Equals(-1))
            {
                // The chained assignment sets PersonalTaxAddress.IsVisible and the TaxAddress flag
                // to the same value, so the two cannot disagree.
                TaxAddress = PersonalTaxAddress.IsVisible = false;
            }
            else
            {
                TaxAddress = PersonalTaxAddress.IsVisible = true;
            }

            ChangeColorButton();
        }

        /// <summary>
        /// Does a linear scan and returns the first match or null. By code, it compares
        /// ProvinceCode case-insensitively. By name, the key may match either the English or the
        /// local name. A null or empty list returns null. Any exception, such as one from a null
        /// key in name mode, is swallowed, and null is returned because returnObj is set only right
        /// before the break.
        /// </summary>
        public static BrasaRex.DTO.ProvinceAlvavikEntity GetProvince(List<BrasaRex.DTO.ProvinceAlvavikEntity> dataList, string key, bool isByCode)
        {
            BrasaRex.DTO.ProvinceAlvavikEntity returnObj = null;
            try
            {
                if (dataList == null || dataList.Count <= 0) return null;
                foreach (var p in dataList)
                {
                    if (isByCode)
                    {
                        if (p.ProvinceCode.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            returnObj = p;
                            break;
                        }
                    }
                    else
                    {
                        // Equals is called on key here. In name mode, a null key throws on the
                        // first entry, and the catch then yields null.
                        if (key.Equals(p.ProvinceNameEng, StringComparison.OrdinalIgnoreCase)
                        || key.Equals(p.ProvinceName, StringComparison.OrdinalIgnoreCase))
                        {
                            returnObj = p;
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
            return returnObj;
        }

        /// <summary>
        /// Works the same way as GetProvince one level down. The province must carry a non-null
        /// District with TotalRecord above zero, and the scan then walks District.Districts. Lookup
        /// by code uses DistrictCode, and lookup by name tries the English name and then the local
        /// name.
        /// </summary>
        public static BrasaRex.DTO.DistrictAlvavikEntity GetDistrict(BrasaRex.DTO.ProvinceAlvavikEntity provinceObj, string key, bool isByCode)
        {
            BrasaRex.DTO.DistrictAlvavikEntity returnObj = null;
            try
            {
                // The guard relies on TotalRecord, not on the length of Districts. A count of zero
                // returns null even if the list has entries.
                if (provinceObj?.District == null || provinceObj.District.TotalRecord <= 0)
                    return null;
                foreach (var d in provinceObj.District.Districts)
                {
                    if (isByCode)
                    {
                        if (d.DistrictCode.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            returnObj = d;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(d.DistrictNameEng, StringComparison.OrdinalIgnoreCase)
                        || key.Equals(d.DistrictName, StringComparison.OrdinalIgnoreCase))
                        {
                            returnObj = d;
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
            return returnObj;
        }

        /// <summary>
        /// Works the same way at the sub-district level. It needs SubDistrict with TotalRecord
        /// above zero, walks SubDistricts and matches TumbolCode by code, or either name by name.
        /// </summary>
        public static BrasaRex.DTO.TumbolAlvavikEntity GetSubDistrict(BrasaRex.DTO.DistrictAlvavikEntity disObj, string key, bool isByCode)
        {
            BrasaRex.DTO.TumbolAlvavikEntity returnObj = null;
            try
            {
                if (disObj?.SubDistrict == null || disObj.SubDistrict.TotalRecord <= 0)
                    return null;
                foreach (var t in disObj.SubDistrict.SubDistricts)
                {
                    if (isByCode)
                    {
                        if (t.TumbolCode.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            returnObj = t;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(t.TumbolNameEng, StringComparison.OrdinalIgnoreCase)
                        || key.Equals(t.TumbolName, StringComparison.OrdinalIgnoreCase))
                        {
                            returnObj = t;
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
            return returnObj;
        }

        /// <summary>
        /// Clears the picker and then refills it. When requested, a placeholder goes first,
        /// followed by the distinct province names. The language is chosen in this order:
        /// IsThaiOnly on RegisterDetailModel.Current wins, then Helper.IsEngLanguage, and otherwise
        /// the local names are used.
        /// </summary>
        public static void LoadPickerOfProvince(Picker objPicker, List<BrasaRex.DTO.ProvinceAlvavikEntity> dataList, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();
                // With no data, the picker ends up holding only the placeholder in the chosen
                // language, or stays empty when isAddPleaseSelect is false.
                if (dataList == null || dataList.Count <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null
                            && BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly)
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        else if (BrasaRex.Views.DigitalLending.Helper.IsEngLanguage)
                            objPicker.Items.Add(TxtPleaseSelectEn);
                        else
                            objPicker.Items.Add(TxtPleaseSelectTh);
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    // Looks for a data row that already stands for the placeholder. A row counts
                    // if its code or either name equals the placeholder constant once whitespace
                    // is removed, ignoring case. If such a row exists, its own names are shown.
                    // Otherwise a row is built from the three constants.
                    var pObj = dataList.FirstOrDefault(p => (Helper.RemoveWhitespace(p.ProvinceCode).Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase)
                    || Helper.RemoveWhitespace(p.ProvinceNameEng).Equals(TxtPleaseSelectEn, StringComparison.OrdinalIgnoreCase)
                    || Helper.RemoveWhitespace(p.ProvinceName).Equals(TxtPleaseSelectTh, StringComparison.OrdinalIgnoreCase)));
                    pObj = pObj ?? new BrasaRex.DTO.ProvinceAlvavikEntity
                    {
                        ProvinceCode = TxtPleaseSelectID,
                        ProvinceName = TxtPleaseSelectTh,
                        ProvinceNameEng = TxtPleaseSelectEn
                    };
                    // An empty local name falls back to the English name. When the local name is
                    // present, the language flag picks between the two. Unlike the empty-data
                    // branch, this text does not look at IsThaiOnly.
                    pObj.NameDisplay = pObj.ProvinceName.IsNullOrEmpty() ? pObj.ProvinceNameEng : Helper.IsEngLanguage ? pObj.ProvinceNameEng : pObj.ProvinceName;
                    objPicker.Items.Add(pObj.NameDisplay);
                }

                // Rows that match the placeholder are filtered out here, so the placeholder
                // appears only once, at the top.
                var query = dataList.Where(p => (!Helper.RemoveWhitespace(p.ProvinceCode).Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase)
                && !Helper.RemoveWhitespace(p.ProvinceNameEng).Equals(TxtPleaseSelectEn, StringComparison.OrdinalIgnoreCase)
                && !Helper.RemoveWhitespace(p.ProvinceName).Equals(TxtPleaseSelectTh, StringComparison.OrdinalIgnoreCase)));

                var newData = new List<string>();
                // Only the English branch sorts by name. The other two keep the data order.
                // Distinct drops repeated names and keeps the first one, so two provinces with the
                // same English name become one item.
                if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null
                    && BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly)
                    newData = query.Select(o => o.ProvinceName).Distinct().ToList();
                else if (Helper.IsEngLanguage)
                    newData = query.OrderBy(o => o.ProvinceNameEng).Select(o => o.ProvinceNameEng).Distinct().ToList();
                else
                    newData = query.Select(o => o.ProvinceName.IsNullOrEmpty() ? o.ProvinceNameEng : o.ProvinceName).Distinct().ToList();

                foreach (var item in newData)
                    objPicker.Items.Add(item);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Repeats the province steps for the districts of provinceObj. The placeholder row is
        /// found or built, excluded from the list, and placed first. In the IsThaiOnly and
        /// local-language branches, a district with an empty local name adds an empty entry rather
        /// than falling back to English.
        /// </summary>
        public static void LoadPickerOfDistrict(Picker objPicker, BrasaRex.DTO.ProvinceAlvavikEntity provinceObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();
                if (provinceObj?.District == null || provinceObj.District.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null
                            && BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly)
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        else if (BrasaRex.Views.DigitalLending.Helper.IsEngLanguage)
                            objPicker.Items.Add(TxtPleaseSelectEn);
                        else
                            objPicker.Items.Add(TxtPleaseSelectTh);
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    var dObj = provinceObj.District.Districts.FirstOrDefault(d => (Helper.RemoveWhitespace(d.DistrictCode).Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase)
                    || Helper.RemoveWhitespace(d.DistrictNameEng).Equals(TxtPleaseSelectEn, StringComparison.OrdinalIgnoreCase)
                    || Helper.RemoveWhitespace(d.DistrictName).Equals(TxtPleaseSelectTh, StringComparison.OrdinalIgnoreCase)));
                    dObj = dObj ?? new BrasaRex.DTO.DistrictAlvavikEntity
                    {
                        DistrictCode = TxtPleaseSelectID,
                        DistrictName = TxtPleaseSelectTh,
                        DistrictNameEng = TxtPleaseSelectEn
                    };
                    dObj.NameDisplay = dObj.DistrictName.IsNullOrEmpty() ? dObj.DistrictNameEng : Helper.IsEngLanguage ? dObj.DistrictNameEng : dObj.DistrictName;
                    objPicker.Items.Add(dObj.NameDisplay);
                }

                var query = provinceObj.District.Districts.Where(c => (!Helper.RemoveWhitespace(c.DistrictCode).Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase)
                && !Helper.RemoveWhitespace(c.DistrictNameEng).Equals(TxtPleaseSelectEn, StringComparison.OrdinalIgnoreCase)
                && !Helper.RemoveWhitespace(c.DistrictName).Equals(TxtPleaseSelectTh, StringComparison.OrdinalIgnoreCase)));

                var newData = new List<string>();
                if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null
                    && BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly)
                    newData = query.Select(o => o.DistrictName).Distinct().ToList();
                else if (Helper.IsEngLanguage)
                    newData = query.OrderBy(o => o.DistrictNameEng).Select(o => o.DistrictNameEng).Distinct().ToList();
                else
                    newData = query.Select(o => o.DistrictName).Distinct().ToList();

                foreach (var item in newData)
                    objPicker.Items.Add(item);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Repeats the same steps for the sub-districts of cityObj. The placeholder is found by
        /// TumbolCode or either name, and the local branches use TumbolName without an English
        /// fallback.
        /// </summary>
        public static void LoadPickerOfSubDistrict(Picker objPicker, BrasaRex.DTO.DistrictAlvavikEntity cityObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();
                if (cityObj?.SubDistrict == null || cityObj.SubDistrict.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect)
                    {
                        if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null
                            && BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly)
                            objPicker.Items.Add(TxtPleaseSelectTh);
                        else if (BrasaRex.Views.DigitalLending.Helper.IsEngLanguage)
                            objPicker.Items.Add(TxtPleaseSelectEn);
                        else
                            objPicker.Items.Add(TxtPleaseSelectTh);
                    }
                    return;
                }

                if (isAddPleaseSelect)
                {
                    var tObj = cityObj.SubDistrict.SubDistricts.FirstOrDefault(t => (Helper.RemoveWhitespace(t.TumbolCode).Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase)
                    || Helper.RemoveWhitespace(t.TumbolNameEng).Equals(TxtPleaseSelectEn, StringComparison.OrdinalIgnoreCase)
                    || Helper.RemoveWhitespace(t.TumbolName).Equals(TxtPleaseSelectTh, StringComparison.OrdinalIgnoreCase)));
                    tObj = tObj ?? new BrasaRex.DTO.TumbolAlvavikEntity
                    {
                        TumbolCode = TxtPleaseSelectID,
                        TumbolName = TxtPleaseSelectTh,
                        TumbolNameEng = TxtPleaseSelectEn
                    };
                    tObj.NameDisplay = tObj.TumbolName.IsNullOrEmpty() ? tObj.TumbolNameEng : Helper.IsEngLanguage ? tObj.TumbolNameEng : tObj.TumbolName;
                    objPicker.Items.Add(tObj.NameDisplay);
                }

                var query = cityObj.SubDistrict.SubDistricts.Where(s => (!Helper.RemoveWhitespace(s.TumbolCode).Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase)
                && !Helper.RemoveWhitespace(s.TumbolNameEng).Equals(TxtPleaseSelectEn, StringComparison.OrdinalIgnoreCase)
                && !Helper.RemoveWhitespace(s.TumbolName).Equals(TxtPleaseSelectTh, StringComparison.OrdinalIgnoreCase)));

                var newData = new List<string>();
                if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null
                    && BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly)
                    newData = query.Select(o => o.TumbolName).Distinct().ToList();
                else if (Helper.IsEngLanguage)
                    newData = query.OrderBy(o => o.TumbolNameEng).Select(o => o.TumbolNameEng).Distinct().ToList();
                else
                    newData = query.Select(o => o.TumbolName).Distinct().ToList();

                foreach (var item in newData)
                    objPicker.Items.Add(item);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds a picker with at most two items: the optional placeholder in the chosen language,
        /// then the single Postal_Code of the given sub-district. A null sub-district leaves only
        /// the placeholder, or an empty picker.
        /// </summary>
        public static void LoadPickerOfZipCode(Picker objPicker, BrasaRex.DTO.TumbolAlvavikEntity subDisObj, bool isAddPleaseSelect)
        {
            try
            {
                objPicker.Items.Clear();

                if (isAddPleaseSelect)
                {
                    if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null
                        && BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly)
                        objPicker.Items.Add(TxtPleaseSelectTh);
                    else if (BrasaRex.Views.DigitalLending.Helper.IsEngLanguage)
                        objPicker.Items.Add(TxtPleaseSelectEn);
                    else
                        objPicker.Items.Add(TxtPleaseSelectTh);
                }

                if (subDisObj != null)
                    objPicker.Items.Add(subDisObj.Postal_Code);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the position of the first item whose text, passed through FixReplaceDisplay and
        /// uppercased, contains the uppercased key after FixReplaceDisplay. This is a substring
        /// match, so the earliest partial match wins. A null list, no match or any exception
        /// returns defaultIndex.
        /// </summary>
        public static int IndexOfDisplay(IList<string> nameList, string keyname = "", int defaultIndex = 0)
        {
            int selectedIndex = defaultIndex;
            try
            {
                if (nameList != null)
                {
                    int count = -1;
                    foreach (var d in nameList)
                    {
                        count++;
                        if (BrasaRex.Views.DigitalLending.SelectOptionModel.FixReplaceDisplay(d).GetValueOrDefault("").ToUpper()
                            .Contains(BrasaRex.Views.DigitalLending.SelectOptionModel.FixReplaceDisplay(keyname.ToUpper())))
                        {
                            selectedIndex = count;
                            break;
                        }
                    }
                }
            }
            catch
            { }
            return selectedIndex;
        }

        public static int IndexOfDisplaybyCode(System.Object nameList, string code)
        {
          return 0;
    }

        /// <summary>
        /// The title comes from TitleOptionList at the selected position. "MR." and "MASTER",
        /// compared in upper case, set Sex to "M", and every other title sets "F". For example,
        /// "Mrs." gives "F".
        /// </summary>
        void PersonalTitle_OnSelectedIndexChanged(System.Object sender, Custom.SelectedIndexChangedEventArgs e)
        {
            if (TitleOptionList.Count > 0 && e.SelectedIndex >= 0)
            {
                // e.SelectedIndex is used directly as a list index; -1 (no selection) is skipped
                // above.
                var box = TitleOptionList[e.SelectedIndex];

                TxtPersonalTitle = box;

                if (TxtPersonalTitle.ToUpper().Equals("MR.") || TxtPersonalTitle.ToUpper().Equals("MASTER")) { this.Sex = "M"; }
                else { this.Sex = "F"; }
            }
            

            // The button state is refreshed even when no title is selected.
            ChangeColorButton();
        }

        /// <summary>
        /// Keeps only ASCII letters and spaces. For example, "Ana1 María" becomes "Ana Mara"
        /// because the digit and the accented letter are dropped. The text is then cut to 124
        /// characters.
        /// </summary>
        void PersonalName_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (char c in TxtPersonalName)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || c == ' ')
                {
                    if (c != 3647)
                        stringBuilder.Append(c);
                }
            }
            string str = stringBuilder.ToString();
            // The filter only ever removes characters, so a length difference is enough to show
            // that something was dropped. The bound property is written back only in that case.
            if (TxtPersonalName.Length != str.Length)
            {
                TxtPersonalName = str;
            }

            if (TxtPersonalName.Length > 124)
            {
                TxtPersonalName = TxtPersonalName.Remove(124);
            }

            ChangeColorButton();
        }

        /// <summary>
        /// Applies the same letters-and-spaces filter as the first name. The cap here is 125
        /// characters.
        /// </summary>
        void PersonalLastName_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (char c in TxtPersonalLastname)
            {
                if ((c >= 'a' && c <= 'z') ||
                    (c >= 'A' && c <= 'Z') ||
                    (c == ' '))
                {
                    if (c != 3647)
                        stringBuilder.Append(c);
                }
            }
            string str = stringBuilder.ToString();
            if (TxtPersonalLastname.Length != str.Length)
            {
                TxtPersonalLastname = str;
            }

            if (TxtPersonalLastname.Length > 125)
            {
                TxtPersonalLastname = TxtPersonalLastname.Remove(125);
            }

            ChangeColorButton();
        }

        void PersonalNation_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            ChangeColorButton();
        }

        /// <summary>
        /// Keeps only the digits 0–9 and caps the ID at 13 characters. For example, "1-2345 6"
        /// becomes "123456". The catch swallows any error, and ChangeColorButton is then skipped.
        /// </summary>
        void PersonalCitizendId_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char c in TxtPersonalCitizenId)
                {
                    if ((c >= '0' && c <= '9'))
                    {
                        stringBuilder.Append(c);
                    }
                }
                string str = stringBuilder.ToString();
                if (TxtPersonalCitizenId.Length != str.Length)
                {
                    TxtPersonalCitizenId = str;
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
        /// Keeps only digits and caps the number at 10 characters. For example, "081 234-5678"
        /// becomes "0812345678".
        /// </summary>
        void PersonalMobile_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char c in TxtMobileTel)
                {
                    if ((c >= '0' && c <= '9'))
                    {
                        stringBuilder.Append(c);
                    }
                }
                string str = stringBuilder.ToString();
                if (TxtMobileTel.Length != str.Length)
                {
                    TxtMobileTel = str;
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

        void PersonalEmail_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char c in TxtEmail)
                {
                    if ((c >= '-' && c <= 'z'))
                    {
                        stringBuilder.Append(c);
                    }
                }
                string str = stringBuilder.ToString();
                if (TxtEmail.Length != str.Length)
                {
                    TxtEmail = str;
                }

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
        /// Keeps only digits and upper-case ASCII letters. Lower-case letters are dropped, not
        /// converted, so "tg 123" becomes "123". The result is capped at 15 characters.
        /// </summary>
        void InboundFlight_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char c in TxtArrivalFlight)
                {
                    if (((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z')))
                    {
                        stringBuilder.Append(c);
                    }
                }
                string str = stringBuilder.ToString();
                if (TxtArrivalFlight.Length != str.Length)
                {
                    TxtArrivalFlight = str;
                }

                if (TxtArrivalFlight.Length > 15)
                    TxtArrivalFlight = TxtArrivalFlight.Remove(15);

                ChangeColorButton();
            }
            catch
            {
            }
        }
        #endregion
    }
}
