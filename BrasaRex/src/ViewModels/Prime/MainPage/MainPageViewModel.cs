/*
 * Loads the prime menu for the current citizen and maps each menu into a display item with
 * language-specific name and image and a computed height. Separate loaders fetch privilege lists,
 * privilege history, informative lists, advisory detail and activity data by menu id or menu type.
 * Each loader stores its result in a property, swallows exceptions and returns that property. The
 * citizen ID is captured once in the constructor; GetHistory instead reads it from the current
 * profile on each call.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.ViewModels.Prime.MainPage
{
    public class MainPageViewModel : ViewModelBase
    {
        private string _citizenID;
        private ListPrimeMenu _primeMenuList;
        private ListPrimeMenuItem _primeMenuListItem;
        private AdvisoryDetail _advisoryDetail;
        public ListPrimeMenu PrimeMenuList
        {
            get { return _primeMenuList; }
            set
            {
                _primeMenuList = value;
                OnPropertyChanged(nameof(PrimeMenuList));
            }
        }

        /// <summary>
        /// On failure the privilege, history, informative, advisory and activity list loaders below
        /// return null, not an empty result; the others return their property's previous value (null
        /// before the first success).
        /// </summary>
        private ListPivilege PivilegeList { get; set; }

        private ListPivilegeHistory HistoryList { get; set; }

        private ListInformative InformativeList { get; set; }

        public ListPrimeMenuItem PrimeMenuListItem
        {
            get { return _primeMenuListItem; }
            set
            {
                _primeMenuListItem = value;
                OnPropertyChanged(nameof(PrimeMenuListItem));
            }
        }

        public AdvisoryDetail AdvisoryDetail
        {
            get { return _advisoryDetail; }
            set
            {
                _advisoryDetail = value;
                OnPropertyChanged(nameof(AdvisoryDetail));
            }
        }
        
        private ListActivity ActivityList { get; set; }
        
        private ListActivityHistory ActivityHistoryList { get; set; }
        /// <summary>
        /// A profile change after construction is not seen by the loaders that use _citizenID.
        /// </summary>
        public MainPageViewModel() : base(null)
        {
            _citizenID = PrinoMex.Current.CustomerProfile.CitizenID;
        }

        /// <summary>
        /// The menu holder is replaced only after the fetch returns. A failed fetch keeps the
        /// previous list and items and returns the old list. A failure during mapping leaves the
        /// new list with a partly filled holder.
        /// </summary>
        public async Task<ListPrimeMenu> GetPrimeMenuList()
        {
            try
            {
                var data = await PrinoMex.Current.Connection.GetPrimeMenuList(_citizenID);
                PrimeMenuListItem = new ListPrimeMenuItem();
                PrimeMenuList = data;
                foreach (var item in PrimeMenuList.Menus)
                {
                    var data2 = new PrimeMenuItem();
                    data2.MenuId = item.MenuId;
                    data2.MenuType = item.MenuType;
                    // Only the exact value "en" selects English; anything else uses the Thai name
                    // and image.
                    if (PrinoMex.Current.Language == "en")
                    {
                        data2.MenuName = item.MenuEN;
                        data2.ImgPath = item.ImgPathEN;
                    }
                    else
                    {
                        data2.MenuName = item.MenuTH;
                        data2.ImgPath = item.ImgPathTH;
                    }
                    data2.MenuSeq = item.MenuSeq;
                    // The height scales with the width less 40; for example, width 375 gives 335 ×
                    // 0.41791… = 140.
                    data2.SetHeight = (DeviceInfo.Current.ScreenWidth - 40) * 0.417910447761194;
                    PrimeMenuListItem.MenuItems.Add(data2);
                }
            }
            catch (Exception)
            {
            }
            return PrimeMenuList;
        }

        public async Task<ListPivilege> GetPrivilege(int menuId)
        {
            try
            {
                PivilegeList = await PrinoMex.Current.Connection.GetPrivilegeList(menuId, _citizenID);
            }
            catch (Exception)
            {
                PivilegeList = null;
            }

            return PivilegeList;
        }
        
        /// <summary>
        /// Takes a menu type rather than an id, and reads the citizen ID from the profile at call
        /// time.
        /// </summary>
        public async Task<ListPivilegeHistory> GetHistory(MenuType menuType)
        {
            try
            {
                HistoryList = await PrinoMex.Current.Connection.GetPrivilegeHistory(menuType, PrinoMex.Current.CustomerProfile.CitizenID);
            }
            catch (Exception)
            {
                HistoryList = null;
            }
            return HistoryList;
        }

        public async Task<ListInformative> GetInformative(int menuId)
        {
            try
            {
                InformativeList = await PrinoMex.Current.Connection.GetInformativeList(menuId, _citizenID);
            }
            catch (Exception)
            {
                InformativeList = null;
            }
            return InformativeList;
        }
        
        /// <summary>
        /// The result is also kept in the bindable AdvisoryDetail property, which an
        /// AdvisoryViewModel can be built from.
        /// </summary>
        public async Task<AdvisoryDetail> GetAdvisory(int menuId)
        {
            try
            {
                AdvisoryDetail = await PrinoMex.Current.Connection.GetAdvisory(menuId);
            }
            catch (Exception)
            {
                AdvisoryDetail = null;
            }
            return AdvisoryDetail;
        }
        
        public async Task<ListActivity> GetActivityList(int menuId)
        {
            try
            {
                ActivityList = await PrinoMex.Current.Connection.GetActivityList(menuId);
            }
            catch (Exception)
            {
                ActivityList = null;
            }
            return ActivityList;
        }
        
        public async Task<ListActivityHistory> GetActivityHistory()
        {
            try
            {
                ActivityHistoryList = await PrinoMex.Current.Connection.GetActivityHistory();
            }
            catch (Exception)
            {
            }
            return ActivityHistoryList;
        }
    }
}
