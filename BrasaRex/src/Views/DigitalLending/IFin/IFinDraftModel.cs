/*
 * Holds IFin draft state on top of the detail model. Current and DraftData are static instances,
 * and Clear swaps both for fresh objects. Lookup lists and server data are marked JsonIgnore so
 * they stay out of serialized drafts. Route is static, so it is shared by all instances and left
 * unchanged by Clear.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using System.Collections.Generic;
using BrasaRex.DTO.DigitalLending;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public class IFinDraftModel : IFinDetailModel
    {

        /// <summary>
        /// Although called on an instance, it replaces both static instances; any code still
        /// holding the old objects keeps their data.
        /// </summary>
        public void Clear()
        {
            IFinDraftModel.Current = new IFinDraftModel();
            IFinDraftModel.DraftData = new IFinDraftModel();
        }

        public static C4CRoute Route { get; set; } = C4CRoute.NewApp;
        /// <summary>
        /// Each list starts empty rather than null.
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
        [JsonIgnore]
        public DGLProvinceList ResponseDataAddressList { get; set; } = new DGLProvinceList();
        [JsonIgnore]
        public CustInfoBusEntity CustomerInfo { get; set; } = new CustInfoBusEntity();
        [JsonIgnore]
        public AccountList MyAccountList { get; set; } = new AccountList();
        [JsonIgnore]
        public BankList MyBankList { get; set; } = new BankList();
        public static IFinDraftModel Current { get; set; } = new IFinDraftModel();
        public static IFinDraftModel DraftData { get; set; } = new IFinDraftModel();
        [JsonIgnore]
        public DGLRequireDocumentList ReqDocList { get; set; } = new DGLRequireDocumentList();

        public enum C4CRoute
        {
            NewApp = 0,
            SubmitApp = 1
        }
    }
}
