/*
 * Holds the state shared across the certificate request pages in one replaceable instance,
 * FSSModel.Current, along with static option lists. The constructor is private, so new state comes
 * only from ResetModel or from the initial value of Current. Pages write into InformationPageModel
 * and AccountPageModel. The fee account step reads those together with the official authority and
 * currency lists to build the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.Models;
using BrasaRex.DTO;
using BrasaRex.DTO.Statement.FSS;
using System.Globalization;

namespace BrasaRex.Views.Statement.FSS.Model
{
    public class FSSModel
    {
        public FSSInformationPageModel InformationPageModel { get; set; } = new FSSInformationPageModel();
        public FSSAccountPageModel AccountPageModel { get; set; } = new FSSAccountPageModel();
        /// <summary>
        /// Order matters: ApplicationLanguageIndex is a position in this list, and the entry's ID
        /// is sent upper-cased as the request language.
        /// </summary>
        public static readonly List<ListOfValueEntity> ApplicationLanguageList = new List<ListOfValueEntity>()
        {
            new ListOfValueEntity()
            {
                ListOfValueID = "EN",
                ValueNameEN = "English",
                ValueNameTH = "อังกฤษ",
            },
            new ListOfValueEntity()
            {
                ListOfValueID = "TH",
                ValueNameEN = "Thai",
                ValueNameTH = "ไทย",
            }
        };
        /// <summary>
        /// Yes comes first, in line with the request code, where index 0 sets a show flag to true.
        /// </summary>
        public static readonly List<ListOfValueEntity> DisplayOptionList = new List<ListOfValueEntity>()
        {
            new ListOfValueEntity()
            {
                ListOfValueID = "1",
                ValueNameEN = "Yes",
                ValueNameTH = "ต้องการ",
            },
            new ListOfValueEntity()
            {
                ListOfValueID = "0",
                ValueNameEN = "No",
                ValueNameTH = "ไม่ต้องการ",
            }
        };
        private const int MaxCopies = 10;
        /// <summary>
        /// Holds "1" through "10". Position n stands for n + 1 copies, because the request adds one
        /// to the index.
        /// </summary>
        public static readonly List<string> NumberOfCopiesList = Enumerable.Range(1, MaxCopies).Select(n => n.ToString()).ToList();
        /// <summary>
        /// Setting null is allowed; the getter then returns OfficialAuthList.Empty, so readers
        /// never get null.
        /// </summary>
        public OfficialAuthList OfficialAuthList { get { return officialAuthList ?? OfficialAuthList.Empty; } set { officialAuthList = value; } }
        OfficialAuthList officialAuthList = new OfficialAuthList();
        public CurrencyList CurrencyList { get { return currencyList ?? CurrencyList.Empty; } set { currencyList = value; } }
        CurrencyList currencyList = new CurrencyList();
        public static readonly List<ListOfValueEntity> TitleList = new List<ListOfValueEntity>()
        {
            new ListOfValueEntity()
            {
                ListOfValueID = "0",
                ValueNameEN = "Mr.",
                ValueNameTH = "นาย",
            },
            new ListOfValueEntity()
            {
                ListOfValueID = "1",
                ValueNameEN = "Mrs.",
                ValueNameTH = "นาง",
            },
            new ListOfValueEntity()
            {
                ListOfValueID = "2",
                ValueNameEN = "Miss",
                ValueNameTH = "นางสาว",
            },
            new ListOfValueEntity()
            {
                ListOfValueID = "3",
                ValueNameEN = "Other",
                ValueNameTH = "อื่นๆ",
            },
        };

        /// <summary>
        /// A fixed culture for formatting request dates, so device settings do not change the text.
        /// </summary>
        public static readonly DateTimeFormatInfo DatetimeDefaultCulture = new CultureInfo("en-AU").DateTimeFormat;

        private FSSModel()
        {
        }

        /// <summary>
        /// Replaces Current with a fresh instance. Anything still holding the old instance keeps
        /// its old data.
        /// </summary>
        public static void ResetModel()
        {
            Current = new FSSModel();
        }
        public static FSSModel Current { get; set; } = new FSSModel();
    }
}
