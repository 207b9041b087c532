/*
 * Fills and reads the Car4Cash address pickers, checks picker selections, and deletes a user's
 * stored drafts. The province, district, sub-district and zip code pickers are each rebuilt from
 * one level of the address entities, with an optional placeholder prompt first. The Get methods
 * turn a picker's text or an id back into an entity, so the next level down can be loaded from
 * that entity's child list. Validation treats empty text, or any known placeholder prompt compared
 * after trimming and removing hyphens and spaces, as no selection. DeleteAllDraft walks a per-user
 * draft index and deletes every listed draft file, the document images each draft references, and
 * then the index itself.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.UIPatching;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public static class Car4CashHelper
    {
        /// <summary>
        /// Sentinel id for a placeholder entry; the loaders use it to find a placeholder already in
        /// the source list and to leave such entries out of the real items.
        /// </summary>
        public const string TxtPleaseSelectID = "-1";
        /// <summary>
        /// Thai prompt text that IsOptionOfNullOrPleaseSelect also counts as no selection.
        /// </summary>
        public const string TxtPleaseSelectTh = "กรุณาเลือก";
        /// <summary>
        /// Places a view in a grid cell in one call: the attached row, column and span values are
        /// set on the view before it is added to the grid.
        /// </summary>
        public static void AddChild(this Grid grid, View view, int row, int column, int rowspan = 1, int columnspan = 1)
        {
            // Every argument is checked before the view is touched, so invalid input throws
            // without changing the view or the grid. Spans must be at least 1.
            if (row < 0) throw new ArgumentOutOfRangeException("row");
            if (column < 0) throw new ArgumentOutOfRangeException("column");
            if (rowspan <= 0) throw new ArgumentOutOfRangeException("rowspan");
            if (columnspan <= 0) throw new ArgumentOutOfRangeException("columnspan");
            if (view == null) throw new ArgumentNullException("view");

            Grid.SetRow(view, row);
            Grid.SetRowSpan(view, rowspan);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnspan);

            grid.Children.Add(view);
        }

        /// <summary>
        /// Removes the view from the grid by reference; the row and column arguments only pass
        /// through the same range checks as AddChild.
        /// </summary>
        public static void RemoveChild(this Grid grid, View view, int row, int column)
        {
            if (row < 0) throw new ArgumentOutOfRangeException("row");
            if (column < 0) throw new ArgumentOutOfRangeException("column");
            if (view == null) throw new ArgumentNullException("view");

            grid.Children.Remove(view);
        }

        #region Load Provinces

        /// <summary>
        /// Rebuilds the province picker. With data and isAddPleaseSelect set, the items are one
        /// placeholder followed by the distinct Thai province names, in the order they first appear
        /// in dataList.
        /// </summary>
        public static void LoadPickerOfProvince(PickerPatching objPicker, List<DGLProvinceEntity> dataList, bool isAddPleaseSelect = true)
        {
            try
            {
                // The picker is cleared first, so earlier items never survive, even when the
                // method returns early or fails.
                objPicker.Items.Clear();
                // With no data, the picker is left empty, or holds only the province prompt when a
                // placeholder is wanted and a current draft model exists.
                if (dataList == null || dataList.Count <= 0)
                {
                    if (isAddPleaseSelect && Car4CashDraftModel.Current != null)
                    {
                        objPicker.Items.Add(Car4CashResources.txtaddselect_province);
                    }
                    return;
                }
                if (isAddPleaseSelect)
                {
                    // A placeholder entity already in the list (id "-1", compared
                    // case-insensitively) is preferred for the prompt text; otherwise one is built
                    // from the resource prompt.
                    DGLProvinceEntity def = dataList.FirstOrDefault(o => o.ProvinceId.Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase)) ?? new DGLProvinceEntity()
                    {
                        ProvinceId = TxtPleaseSelectID,
                        NameTh = Car4CashResources.txtaddselect_province,
                        NameEn = Car4CashResources.txtaddselect_province
                    };
                    objPicker.Items.Add(def.NameDisplay);
                }
                // Entries with id "-1" or "99" are left out of the names. Example: ids "-1", "10",
                // "99", "20" give the names of "10" and "20" only.
                IEnumerable<DGLProvinceEntity> objProvinces = dataList.Where(o => !o.ProvinceId.Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase) && !o.ProvinceId.Equals("99", StringComparison.OrdinalIgnoreCase)); //เอา 99 ออก
                List<string> items = new List<string>();
                if (Car4CashDraftModel.Current != null)
                {
                    // Distinct works on Thai names, so two provinces sharing a Thai name appear
                    // once, and a later GetProvince by that name returns the first of them.
                    items = objProvinces.Select(o => o.NameTh).Distinct().ToList();
                }
                else
                {
                    items = objProvinces.Select(o => o.NameTh).Distinct().ToList();
                }
                foreach (string name in items)
                {
                    objPicker.Items.Add(name);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same process as the province loader, one level down: the names come from
        /// provinceObj.District.Districts, and only "-1" entries are left out.
        /// </summary>
        public static void LoadPickerOfDistrict(PickerPatching objPicker, DGLProvinceEntity provinceObj, bool isAddPleaseSelect = true)
        {
            try
            {
                objPicker.Items.Clear();
                // Emptiness is judged from TotalRecord, not from the list itself; zero or a
                // negative count takes the early return.
                if (provinceObj?.District == null || provinceObj.District.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect && Car4CashDraftModel.Current != null)
                    {
                        objPicker.Items.Add(Car4CashResources.txtaddselect_district);
                    }
                    return;
                }
                if (isAddPleaseSelect)
                {
                    DGLDistrictEntity def = provinceObj.District.Districts.FirstOrDefault(o => o.DistrictId.Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase)) ?? new DGLDistrictEntity()
                    {
                        DistrictId = TxtPleaseSelectID,
                        NameTh = Car4CashResources.txtaddselect_district,
                        NameEn = Car4CashResources.txtaddselect_district
                    };
                    objPicker.Items.Add(def.NameDisplay);
                }
                IEnumerable<DGLDistrictEntity> objDistricts = provinceObj.District.Districts.Where(o => !o.DistrictId.Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase));
                List<string> items = new List<string>();
                if (Car4CashDraftModel.Current != null)
                {
                    items = objDistricts.Select(o => o.NameTh).Distinct().ToList();
                }
                else
                {
                    items = objDistricts.Select(o => o.NameTh).Distinct().ToList();
                }
                foreach (string name in items)
                {
                    objPicker.Items.Add(name);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same process for sub-districts, reading cityObj.SubDistrict.SubDistricts and leaving out
        /// entries whose SubDistrictId is "-1".
        /// </summary>
        public static void LoadPickerOfSubDistrict(PickerPatching objPicker, DGLDistrictEntity cityObj, bool isAddPleaseSelect = true)
        {
            try
            {
                objPicker.Items.Clear();
                if (cityObj?.SubDistrict == null || cityObj.SubDistrict.TotalRecord <= 0)
                {
                    if (isAddPleaseSelect && Car4CashDraftModel.Current != null)
                    {
                        objPicker.Items.Add(Car4CashResources.txtaddselect_subdistrict);
                    }
                    return;
                }
                if (isAddPleaseSelect)
                {
                    DGLSubDistrictEntity def = cityObj.SubDistrict.SubDistricts.FirstOrDefault(o => o.DistrictId.Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase)) ?? new DGLSubDistrictEntity()
                    {
                        SubDistrictId = TxtPleaseSelectID,
                        NameTh = Car4CashResources.txtaddselect_subdistrict,
                        NameEn = Car4CashResources.txtaddselect_subdistrict
                    };
                    objPicker.Items.Add(def.NameDisplay);
                }
                IEnumerable<DGLSubDistrictEntity> objSubdis = cityObj.SubDistrict.SubDistricts.Where(o => !o.SubDistrictId.Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase));
                List<string> items = new List<string>();
                if (Car4CashDraftModel.Current != null)
                {
                    items = objSubdis.Select(o => o.NameTh).Distinct().ToList();
                }
                else
                {
                    items = objSubdis.Select(o => o.NameTh).Distinct().ToList();
                }
                foreach (string name in items)
                {
                    objPicker.Items.Add(name);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rebuilds the zip code picker from subDisObj.ZipCode.ZipCode with the codes themselves as
        /// items, not names.
        /// </summary>
        public static void LoadPickerOfZipCode(PickerPatching objPicker, DGLSubDistrictEntity subDisObj, bool isAddPleaseSelect = true)
        {
            try
            {
                objPicker.Items.Clear();
                // Unlike the other loaders, the prompt is added before the data check, so with a
                // draft model present it stays even when there are no zip codes.
                if (isAddPleaseSelect && Car4CashDraftModel.Current != null)
                {
                    objPicker.Items.Add(Car4CashResources.txtaddselect_zipcode);
                }
                if (subDisObj?.ZipCode == null || subDisObj.ZipCode.TotalRecord <= 0)
                {
                    return;
                }
                // Blank or whitespace-only codes are dropped and the rest are sorted before
                // Distinct, so the result is sorted and unique. Example: "10200", " ", "10100",
                // "10200" gives "10100", "10200".
                IEnumerable<DGLZipCodeEntity> objZipCode = subDisObj.ZipCode.ZipCode.Where(o => o.Zipcode != null && !o.Zipcode.Trim().Equals(String.Empty)).OrderBy(o => o.Zipcode);
                foreach (string zipcode in objZipCode.Select(o => o.Zipcode).Distinct())
                {
                    objPicker.Items.Add(zipcode);
                }
            }
            catch (Exception ex)
            {
            }
        }

        #region Mapping

        /// <summary>
        /// Linear search returning the first province whose id matches key (isByCode) or whose
        /// English or Thai name matches it, ignoring case; null when nothing matches or the list is
        /// null or empty.
        /// </summary>
        public static DGLProvinceEntity GetProvince(List<DGLProvinceEntity> dataList, string key, bool isByCode = false)
        {
            DGLProvinceEntity province = null;
            try
            {
                if (dataList == null || dataList.Count <= 0)
                {
                    return null;
                }
                foreach (DGLProvinceEntity o in dataList)
                {
                    if (isByCode)
                    {
                        if (o.ProvinceId.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            province = o;
                            break;
                        }
                    }
                    else
                    {
                        // A null key throws here in name mode; the catch below turns that into a
                        // null result.
                        if (key.Equals(o.NameEn, StringComparison.OrdinalIgnoreCase) || key.Equals(o.NameTh, StringComparison.OrdinalIgnoreCase))
                        {
                            province = o;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return province;
        }

        /// <summary>
        /// Same search over provinceObj.District.Districts, matching DistrictId by code or
        /// English/Thai name otherwise; null when TotalRecord is zero or less.
        /// </summary>
        public static DGLDistrictEntity GetDistrict(DGLProvinceEntity provinceObj, string key, bool isByCode = false)
        {
            DGLDistrictEntity district = null;
            try
            {
                if (provinceObj?.District == null || provinceObj.District.TotalRecord <= 0)
                {
                    return null;
                }
                foreach (DGLDistrictEntity o in provinceObj.District.Districts)
                {
                    if (isByCode)
                    {
                        if (o.DistrictId.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            district = o;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(o.NameEn, StringComparison.OrdinalIgnoreCase) || key.Equals(o.NameTh, StringComparison.OrdinalIgnoreCase))
                        {
                            district = o;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return district;
        }

        /// <summary>
        /// Same search one level down, over disObj.SubDistrict.SubDistricts, with SubDistrictId as
        /// the code.
        /// </summary>
        public static DGLSubDistrictEntity GetSubDistrict(DGLDistrictEntity disObj, string key, bool isByCode = false)
        {
            DGLSubDistrictEntity subdis = null;
            try
            {
                if (disObj?.SubDistrict == null || disObj.SubDistrict.TotalRecord <= 0)
                {
                    return null;
                }
                foreach (DGLSubDistrictEntity o in disObj.SubDistrict.SubDistricts)
                {
                    if (isByCode)
                    {
                        if (o.SubDistrictId.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            subdis = o;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(o.NameEn, StringComparison.OrdinalIgnoreCase) || key.Equals(o.NameTh, StringComparison.OrdinalIgnoreCase))
                        {
                            subdis = o;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return subdis;
        }

        /// <summary>
        /// In name mode the zip code text is the key; in code mode ZipcodeId is matched instead.
        /// Either way the first match wins.
        /// </summary>
        public static DGLZipCodeEntity GetZipCode(DGLSubDistrictEntity subdisObj, string key, bool isByCode = false)
        {
            DGLZipCodeEntity zipcode = null;
            try
            {
                if (subdisObj?.ZipCode == null || subdisObj.ZipCode.TotalRecord <= 0)
                {
                    return null;
                }
                foreach (DGLZipCodeEntity o in subdisObj.ZipCode.ZipCode)
                {
                    if (isByCode)
                    {
                        if (o.ZipcodeId.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            zipcode = o;
                            break;
                        }
                    }
                    else
                    {
                        if (key.Equals(o.Zipcode, StringComparison.OrdinalIgnoreCase))
                        {
                            zipcode = o;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return zipcode;
        }

        /// <summary>
        /// Returns the first province whose Thai or English name equals name, ignoring case. There
        /// is no try here, so an exception from the comparison reaches the caller.
        /// </summary>
        public static DGLProvinceEntity GetProvinceMapping(DGLProvinceList list, string name)
        {
            if (list == null || list.Provinces == null || list.Provinces.Count <= 0)
            {
                return null;
            }
            return list.Provinces?.FirstOrDefault(o => o.NameTh.Equals(name, StringComparison.OrdinalIgnoreCase) || o.NameEn.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Name lookup in a district list, with the same first-match rule as GetProvinceMapping.
        /// </summary>
        public static DGLDistrictEntity GetDistrictMapping(DGLDistrictList list, string name)
        {
            if (list == null || list.Districts == null || list.Districts.Count <= 0)
            {
                return null;
            }
            return list.Districts?.FirstOrDefault(o => o.NameTh.Equals(name, StringComparison.OrdinalIgnoreCase) || o.NameEn.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Name lookup in a sub-district list, with the same first-match rule as
        /// GetProvinceMapping.
        /// </summary>
        public static DGLSubDistrictEntity GetSubDistrictMapping(DGLSubDistrictList list, string name)
        {
            if (list == null || list.SubDistricts == null || list.SubDistricts.Count <= 0)
            {
                return null;
            }
            return list.SubDistricts?.FirstOrDefault(o => o.NameTh.Equals(name, StringComparison.OrdinalIgnoreCase) || o.NameEn.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Matches the zip code text itself; the first equal entry is returned.
        /// </summary>
        public static DGLZipCodeEntity GetZipCodeMapping(DGLZipCodeList list, string name)
        {
            if (list == null || list.ZipCode == null || list.ZipCode.Count <= 0)
            {
                return null;
            }
            return list.ZipCode?.FirstOrDefault(o => o.Zipcode.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #endregion

        #region Validation

        /// <summary>
        /// Returns false and leaves the picker's line Red when its selected item is empty or a
        /// placeholder prompt; the line color is not changed when the check passes.
        /// </summary>
        public static bool ValidateNotNull(SyrorelBindablePicker lineColor)
        {
            if (IsOptionOfNullOrPleaseSelect(ObjToStr(lineColor.SelectedItem)))
            {
                lineColor.ModeLineColor = ColorLineEntry.Gray;
                lineColor.ModeLineColor = ColorLineEntry.Red;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same check as ValidateNotNull, but the line color is left untouched.
        /// </summary>
        public static bool ValidateNotNullWithoutRedLine(SyrorelBindablePicker lineColor)
        {
            if (IsOptionOfNullOrPleaseSelect(ObjToStr(lineColor.SelectedItem)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True when str has no value by Helper.IsNoValue, or when its normalized form equals the
        /// normalized Thai prompt, "Please select", or any of the Car4Cash select prompts, ignoring
        /// case.
        /// </summary>
        public static bool IsOptionOfNullOrPleaseSelect(string str)
        {
            if (Helper.IsNoValue(str))
            {
                return true;
            }
            else if (FixReplaceDisplay(str).Equals(TxtPleaseSelectID, StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(TxtPleaseSelectTh), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay("Please select"), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_brand), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_engine), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_gear), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_menufacturingyear), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_model), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_submodel), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_province), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_district), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_subdistrict), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_zipcode), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_addressstatus), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_occupation), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_current_experience), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_total_experience), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_owner_total_experience), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_receive_money_account), StringComparison.OrdinalIgnoreCase) ||
                FixReplaceDisplay(str).Equals(FixReplaceDisplay(Car4CashResources.txtaddselect_title_name), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Normalizes text for the placeholder comparison: trims it, then removes every hyphen and
        /// space. Example: " - Please select - " becomes "Pleaseselect". Null gives an empty
        /// string.
        /// </summary>
        public static string FixReplaceDisplay(string str)
        {
            return Trim(str).Replace("-", "").Replace(" ", "");
        }

        #endregion

        #region String

        /// <summary>
        /// Converts an object to trimmed text, with an empty string as the fallback.
        /// </summary>
        public static string ObjToStr(object obj)
        {
            return ObjToStr(obj, "");
        }

        /// <summary>
        /// Null gives defaultStr, and so does an exception from ToString. A ToString result of null
        /// becomes "" through Trim, not defaultStr.
        /// </summary>
        public static string ObjToStr(object obj, string defaultStr)
        {
            try
            {
                if (obj == null)
                {
                    return defaultStr;
                }
                else
                {
                    return Trim(obj.ToString());
                }
            }
            catch
            {
                return defaultStr;
            }
        }

        /// <summary>
        /// Trims safely: null becomes an empty string instead of throwing.
        /// </summary>
        public static string Trim(string str)
        {
            if (str == null)
            {
                return "";
            }
            else
            {
                try
                {
                    return str.Trim();
                }
                catch
                {
                    return "";
                }
            }
        }

        #endregion

        #region Remove Draft

        /// <summary>
        /// Deletes all draft data stored for a user. The order matters: image paths are known only
        /// from each draft file and the draft files only from the index, so images go first, then
        /// each draft file, and the index last.
        /// </summary>
        public static void DeleteAllDraft(string username)
        {
            // The index name is the username after Helper.Trim with its spaces removed, plus a
            // fixed suffix. Example: a name that Helper.Trim returns as "ab cd" gives
            // "abcd_dgl_draft_list.json".
            string draftUserPath = Helper.Trim(username).Replace(" ", "") + "_dgl_draft_list.json";
            if (DependencyService.Get<IFileService>().HasFile(draftUserPath))
            {
                byte[] rawAllFilename = null;
                try
                {
                    // A read failure is logged, and rawAllFilename stays null so that the
                    // per-draft cleanup is skipped.
                    rawAllFilename = DependencyService.Get<IFileService>().ReadFile(draftUserPath);
                }
                catch (Exception e0)
                {
                    Helper.DebugError(null, e0);
                }

                if (rawAllFilename != null)
                {
                    // Any exception from this deserialization is not caught in this method.
                    RegisterDraftHelper.DraftDataModelJSON allFilename = RegisterDraftHelper.Deserialize<RegisterDraftHelper.DraftDataModelJSON>(rawAllFilename);
                    if (allFilename?.FileNames != null)
                    {
                        foreach (RegisterDraftHelper.DraftFileModelJSON file in allFilename.FileNames)
                        {
                            RegisterDraftHelper.DraftDetailModelJSON oneFile = null;
                            try
                            {
                                // A draft that cannot be read or parsed is logged and skipped for
                                // image cleanup, but its file is still deleted below.
                                oneFile = RegisterDraftHelper.Deserialize<RegisterDraftHelper.DraftDetailModelJSON>(DependencyService.Get<IFileService>().ReadFile(file.FileName));
                            }
                            catch (Exception e1)
                            {
                                Helper.DebugError(null, e1);
                            }
                            if (oneFile != null)
                            {
                                // Loan drafts keep their document list on Page0; every other apply
                                // type is read from CreditCardRequestDocumentPage.
                                if (oneFile.ApplyType == DigitalLendingType.Loan)
                                {
                                    if (oneFile.Page0.RequestDocumentList != null && oneFile.Page0.RequestDocumentList.Count > 0)
                                    {
                                        foreach (RequestDocumentModel doc in oneFile.Page0.RequestDocumentList)
                                        {
                                            if (doc.Images != null && doc.Images.Count > 0)
                                            {
                                                foreach (RequestDocumentModelOfImages image in doc.Images)
                                                {
                                                    // Each image is deleted in its own try, so one
                                                    // failed delete does not stop the others.
                                                    try
                                                    {
                                                        if (DependencyService.Get<IFileService>().HasFile(image.Filename))
                                                        {
                                                            DependencyService.Get<IFileService>().DeleteFile(image.Filename);
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (oneFile.CreditCardRequestDocumentPage.RequestDocumentList != null && oneFile.CreditCardRequestDocumentPage.RequestDocumentList.Count > 0)
                                    {
                                        foreach (RequestDocumentModel doc in oneFile.CreditCardRequestDocumentPage.RequestDocumentList)
                                        {
                                            if (doc.Images != null && doc.Images.Count > 0)
                                            {
                                                foreach (RequestDocumentModelOfImages image in doc.Images)
                                                {
                                                    try
                                                    {
                                                        if (DependencyService.Get<IFileService>().HasFile(image.Filename))
                                                        {
                                                            DependencyService.Get<IFileService>().DeleteFile(image.Filename);
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The draft detail file is removed after its images, whether or not it
                            // could be parsed.
                            try
                            {
                                if (DependencyService.Get<IFileService>().HasFile(file.FileName))
                                {
                                    DependencyService.Get<IFileService>().DeleteFile(file.FileName);
                                }
                            }
                            catch (Exception e8)
                            {
                            }
                        }
                    }
                }
            }

            // The index file is deleted even when it could not be read, so the user's draft list
            // always ends up empty unless this delete itself fails.
            try
            {
                if (DependencyService.Get<IFileService>().HasFile(draftUserPath))
                {
                    DependencyService.Get<IFileService>().DeleteFile(draftUserPath);
                }
            }
            catch (Exception e15)
            {
                Helper.DebugError(null, e15);
            }
        }

        #endregion
    }
}
