/*
 * Wraps a selectable option (key, value, Thai and English names) and provides static helpers that
 * find options by key, join keys or display names into one string, match display strings and
 * recognise placeholder "please select" entries. Key matches trim both sides and ignore case, and
 * display matches also drop hyphens and spaces through FixReplaceDisplay. The lookups swallow
 * exceptions and fall back to false, -1, an empty string or the caller's default index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Views.DigitalLending.Car4Cash;

namespace BrasaRex.Views.DigitalLending
{
    public class SelectOptionModel
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public string NameTh { get; set; }
        public string NameEn { get; set; }
        public string NameDisplay
        {
            get
            {
                // The Thai name is forced whenever the current register model is Thai-only or any
                // Car4Cash draft exists, whatever Helper's language flag says.
                if ((RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly) || (Car4CashDraftModel.Current != null)) { return NameTh; }
                return Helper.IsEngLanguage ? NameEn : NameTh;
            }
        }

        public static bool IsHave(IList<SelectOptionModel> list, string key)
        {
            bool isHave = false;
            try
            {
                if (list != null)
                {
                    // Both the search key and each option key are trimmed and compared ignoring
                    // case; an exception, such as from a null element, is caught and the result
                    // stays false.
                    isHave = list.Any(o => Helper.Trim(key).Equals(Helper.Trim(o.Key), StringComparison.OrdinalIgnoreCase));
                }
            }
            catch { }
            return isHave;
        }

        public static int IndexOf(IList<SelectOptionModel> list, string key)
        {
            int index = -1;
            try
            {
                if (list != null)
                {
                    // Starting at -1 and incrementing before the test makes the first item index
                    // 0; only the first match is returned.
                    int count = -1;
                    foreach (SelectOptionModel item in list)
                    {
                        count++;
                        if (Helper.Trim(key).Equals(Helper.Trim(item.Key), StringComparison.OrdinalIgnoreCase)) { index = count; break; }
                    }
                }
            }
            catch { }
            return index;
        }

        public static string GetNameToString(IList<SelectOptionModel> list, string separate)
        {
            string str = "";
            try
            {
                if (list != null)
                {
                    // Each item adds its name, the separator and a space, so names "A" and "B"
                    // with "," build "A, B, ", and the next line cuts at the last separator,
                    // giving "A, B". An empty list leaves "".
                    str += list.Aggregate<SelectOptionModel, string>(str, (current, o) => string.Concat(current, Helper.Trim(o.NameDisplay), separate, " "));
                    str = (!str.Equals("")) ? str.Substring(0, str.LastIndexOf(separate, StringComparison.OrdinalIgnoreCase)) : str;
                }
            }
            catch { }
            return str;
        }

        public static string GetKeyToString(IList<SelectOptionModel> list, string separate)
        {
            string str = "";
            try
            {
                if (list != null)
                {
                    // Same joining and trimming as GetNameToString, but over keys instead of
                    // display names.
                    str += list.Aggregate<SelectOptionModel, string>(str, (current, o) => string.Concat(current, Helper.Trim(o.Key), separate, " "));
                    str = (!str.Equals("")) ? str.Substring(0, str.LastIndexOf(separate, StringComparison.OrdinalIgnoreCase)) : str;
                }
            }
            catch { }
            return str;
        }

        public static int IndexOfDisplay(IList<string> nameList, SelectOptionModel option, int defaultIndex = 0)
        {
            // defaultIndex is returned when either argument is null or no name matches.
            int index = defaultIndex;
            try
            {
                if ((nameList != null) && (option != null))
                {
                    int count = -1;
                    foreach (string name in nameList)
                    {
                        count++;
                        // Both sides are normalised, so "Bang-kok" in the list matches an option
                        // named "Bang kok".
                        string display = FixReplaceDisplay(name);
                        if (display.Equals(FixReplaceDisplay(option.NameTh), StringComparison.OrdinalIgnoreCase) || display.Equals(FixReplaceDisplay(option.NameEn), StringComparison.OrdinalIgnoreCase))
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

        public static string FixReplaceDisplay(string str)
        {
            // For example, " 12-34 5" becomes "12345".
            return Helper.Trim(str).Replace("-", "").Replace(" ", "");
        }

        public static bool IsOptionOfNullOrPleaseSelect(SelectOptionModel option)
        {
            if (option == null) { return true; }
            // A null option, or one with any field that is empty or a placeholder, counts as
            // "please select".
            return (IsOptionOfNullOrPleaseSelect(option.Key) || IsOptionOfNullOrPleaseSelect(option.Value) || IsOptionOfNullOrPleaseSelect(option.NameTh) || IsOptionOfNullOrPleaseSelect(option.NameEn));
        }

        public static bool IsOptionOfNullOrPleaseSelect(DGLLovEntity obj)
        {
            if (obj == null) { return true; }
            return (IsOptionOfNullOrPleaseSelect(obj.DglLovId) || IsOptionOfNullOrPleaseSelect(obj.NameTh) || IsOptionOfNullOrPleaseSelect(obj.NameEn));
        }

        public static bool IsOptionOfNullOrPleaseSelect(string str)
        {
            if (Helper.IsNoValue(str)) { return true; }
            // Because of normalisation, "Please-Select" becomes "PleaseSelect" and matches
            // ignoring case.
            return (FixReplaceDisplay(str).Equals("-1", StringComparison.OrdinalIgnoreCase) || FixReplaceDisplay(str).Equals(FixReplaceDisplay("กรุณาเลือก"), StringComparison.OrdinalIgnoreCase) || FixReplaceDisplay(str).Equals(FixReplaceDisplay("Please select"), StringComparison.OrdinalIgnoreCase));
        }

        public static DGLLovEntity GetPleaseSelect(DGLLovList list)
        {
            DGLLovEntity result = new DGLLovEntity
            {
                DglLovId = "-1",
                NameTh = "กรุณาเลือก",
                NameEn = "Please select"
            };
            if (list == null || list.Lov == null || list.Lov.Count <= 0)
            {
                return result;
            }
            // The list's own "-1" entry is preferred, so its names win over the built-in fallback.
            return list.Lov.FirstOrDefault(o => o.DglLovId.Equals("-1", StringComparison.OrdinalIgnoreCase)) ?? result;
        }

        public static DGLCycleCutEntity GetPleaseSelect(DGLCycleCutList list)
        {
            // The id goes through Helper.ObjToInt, so the fallback entry and the lookup below use
            // the same value.
            int indexId = Helper.ObjToInt("-1");
            DGLCycleCutEntity result = new DGLCycleCutEntity
            {
                BusClassId = "",
                ShowDueDate = indexId,
                ValueCycleDate = indexId,
                DisplayDueDateTh = "กรุณาเลือก",
                DisplayDueDateEn = "Please select"
            };
            if (list == null || list.CycleCut == null || list.CycleCut.Count <= 0)
            {
                return result;
            }
            return list.CycleCut.FirstOrDefault(o => (o.ValueCycleDate == indexId)) ?? result;
        }
    }
}
