/*
 * Turns a ListInformative into display rows for a list page and loads details when a row is
 * opened. The constructor stores the list and calls UpdateListView once. UpdateListView maps each
 * entry to an InformativeItem with English or Thai text and a height based on screen width. The
 * loaders fetch privilege detail, redemption history or informative detail by id. Privilege and
 * informative results are also kept in bindable properties.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.ViewModels.Prime.InformativeFlow
{
    public class InformativeListPageViewModel : ViewModelBase
    {
        private string _citizenID;
        private PrivilegeDetail _pivilegeInfo;
        private InformativeDetail _informativeInfo;
        private ListInformative _informativeList;
        private ListInformativeItem _informativeListItem;
        private string _informativeHead;
        public PrivilegeDetail PivilegeInfo
        {
            get { return _pivilegeInfo; }
            set
            {
                _pivilegeInfo = value;
                OnPropertyChanged(nameof(PivilegeInfo));
            }
        }
        public InformativeDetail InformativeInfo
        {
            get { return _informativeInfo; }
            set
            {
                _informativeInfo = value;
                OnPropertyChanged(nameof(InformativeInfo));
            }
        }
        public ListInformative InformativeList
        {
            get { return _informativeList; }
            set
            {
                _informativeList = value;
                OnPropertyChanged(nameof(InformativeList));
            }
        }
        public ListInformativeItem InformaiveListItem
        {
            get { return _informativeListItem; }
            set
            {
                _informativeListItem = value;
                OnPropertyChanged(nameof(InformaiveListItem));
            }
        }
        public string InformativeHead
        {
            get { return _informativeHead; }
            set
            {
                _informativeHead = value;
                OnPropertyChanged(nameof(InformativeHead));
            }
        }
        /// <summary>
        /// The item holder is created before UpdateListView appends to it, and the citizen ID is
        /// read once here for GetPrivilegeDetail.
        /// </summary>
        public InformativeListPageViewModel(string MenuName, ListInformative listInformative) : base(null)
        {
            InformaiveListItem = new ListInformativeItem();
            InformativeList = listInformative;
            _citizenID = PrinoMex.Current.CustomerProfile.CitizenID;
            InformativeHead = MenuName;
            UpdateListView();
        }

        /// <summary>
        /// Appends without clearing, so each extra call adds every entry again. A null list is not
        /// caught here, so it fails the constructor.
        /// </summary>
        public void UpdateListView()
        {
            foreach (var item in InformativeList.Informatives)
            {
                var info = new InformativeItem();
                info.PrivilegeId = item.PrivilegeId;
                info.ContentType = item.ContentType;
                // Only the exact value "en" selects the English fields; anything else uses Thai.
                if (PrinoMex.Current.Language == "en")
                {
                    info.ProductName = item.ProductNameEN;
                    info.BannerImgPath = item.BannerImgPathEN;
                    info.HeadLine = item.HeadlineEN;
                }
                else
                {
                    info.ProductName = item.ProductNameTH;
                    info.BannerImgPath = item.BannerImgPathTH;
                    info.HeadLine = item.HeadlineTH;
                }
                info.Pin = item.Pin;
                // Each row is the screen width less 40, scaled; for example, width 375 gives 335 ×
                // 0.53134… = 178.
                info.SetHeight = (DeviceInfo.Current.ScreenWidth - 40) * 0.5313432835820896;
                InformaiveListItem.InformativeItems.Add(info);
            }
        }

        /// <summary>
        /// On any exception the property is cleared and null is returned, so callers must check for
        /// null.
        /// </summary>
        public async Task<PrivilegeDetail> GetPrivilegeDetail(int privilegeId)
        {
            try
            {
                PivilegeInfo =
                    await PrinoMex.Current.Connection.GetPrivilegeById(_citizenID, privilegeId);
            }
            catch (Exception)
            {
                PivilegeInfo = null;
            }
            return PivilegeInfo;
        }
        
        /// <summary>
        /// Unlike the other loaders, a failure returns a new empty ConfirmRedemptionResponse, not
        /// null.
        /// </summary>
        public async Task<ConfirmRedemptionResponse> GetHistoryRedemptionbyid(int id)
        {
            var response = new ConfirmRedemptionResponse();
            try
            {
                response = await PrinoMex.Current.Connection.GetHistoryRedemptionById(id);
            }
            catch (Exception)
            {
            }
            return response;
        }
        
        /// <summary>
        /// On failure, null is returned.
        /// </summary>
        public async Task<InformativeDetail> GetInformativeData(int privilegeId)
        {
            try
            {
                // The result is also kept in InformativeInfo for binding, and a failure clears it.
                InformativeInfo =
                    await PrinoMex.Current.Connection.GetInformativeById(privilegeId);
            }
            catch (Exception)
            {
                InformativeInfo = null;
            }
            return InformativeInfo;
        }
    }
}
