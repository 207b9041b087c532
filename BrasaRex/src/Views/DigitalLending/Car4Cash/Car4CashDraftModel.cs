/*
 * Holds Car4Cash application data on top of Car4CashDetailModel and keeps app-wide state in static
 * properties: the active route, the current model, the draft copy and the application list. Any
 * page can read and replace these between screens. Instance members marked JsonIgnore hold lookup
 * lists, status-bar labels, customer, account, bank and document data. Newtonsoft.Json skips these
 * members when it serializes the model, so only the inherited detail fields go into the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.Car4Cash;
using BrasaRex.DTO.DigitalLending;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public class Car4CashDraftModel : Car4CashDetailModel
    {
        /// <summary>
        /// Although this is an instance method, it resets the shared static Current and DraftData
        /// to fresh empty models. Code still holding the old objects keeps their old data.
        /// </summary>
        public void Clear()
        {
            Current = new Car4CashDraftModel();
            DraftData = new Car4CashDraftModel();
        }

        public enum C4CRoute
        {
            NewApp,
            SubmitApp
        };

        /// <summary>
        /// Starts as NewApp. Every caller shares this value until something assigns it again.
        /// </summary>
        public static C4CRoute Route { get; set; } = C4CRoute.NewApp;

        /// <summary>
        /// Current and DraftData are separate instances, so editing one does not change the other.
        /// </summary>
        public static Car4CashDraftModel Current { get; set; } = new Car4CashDraftModel();
        public static Car4CashDraftModel DraftData { get; set; } = new Car4CashDraftModel();

        public static ListC4CApplication ListApplication { get; set; } = new ListC4CApplication();

        /// <summary>
        /// These lists hold the car brand, model, year, gear, engine and sub-model choices used to
        /// fill pickers.
        /// </summary>
        [JsonIgnore]
        public List<string> CarBrandData { get; set; } = new List<string>();
        [JsonIgnore]
        public List<string> CarModelData { get; set; } = new List<string>();
        [JsonIgnore]
        public List<string> CarYearData { get; set; } = new List<string>();
        [JsonIgnore]
        public List<string> CarGearData { get; set; } = new List<string>();
        [JsonIgnore]
        public List<string> CarEngineData { get; set; } = new List<string>();
        [JsonIgnore]
        public List<string> CarSubModelData { get; set; } = new List<string>();
        /// <summary>
        /// This is a public field, and Newtonsoft serializes public fields by default. JsonIgnore
        /// keeps these four labels out of the JSON.
        /// </summary>
        [JsonIgnore]
        public string[] StatusBarText = { BrasaRex.Resources.Car4CashResources.car4cashstatusbar_personalinfo_text,
                                                                                    BrasaRex.Resources.Car4CashResources.car4cashstatusbar_takephoto_text,
                                                                                    BrasaRex.Resources.Car4CashResources.car4cashstatusbar_checkncb_text,
                                                                                    BrasaRex.Resources.Car4CashResources.car4cashstatusbar_waitforapprove_text};

        [JsonIgnore]
        public DGLProvinceList ResponseDataAddressList { get; set; } = new DGLProvinceList();
        [JsonIgnore]
        public CustInfoBusEntity CustomerInfo { get; set; } = new CustInfoBusEntity();
        [JsonIgnore]
        public C4CMasterDataList MasterDataList { get; set; } = new C4CMasterDataList();
        [JsonIgnore]
        public AccountList MyAccountList { get; set; } = new AccountList();
        [JsonIgnore]
        public BankList MyBankList { get; set; } = new BankList();
        [JsonIgnore]
        public DGLRequireDocumentList ReqDocList { get; set; } = new DGLRequireDocumentList();
    }
}
