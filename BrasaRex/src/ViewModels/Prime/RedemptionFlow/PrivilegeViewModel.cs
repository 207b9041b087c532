/*
 * Backs the privilege screen: it turns a supplied privilege list and redemption history into
 * display rows, and fetches detail records for a chosen privilege on demand. The constructor
 * caches the citizen and customer IDs from the app state, builds the history rows and then the
 * privilege rows. Both builders append to item collections created just before them. The fetch
 * methods await the connection, store the result in a bindable property when there is one, and
 * turn any exception into a null or empty result instead of throwing.
 */
using System;
using System.Threading.Tasks;
using System.Globalization;

using BrasaRex.ViewModels.Base;
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;

namespace BrasaRex.ViewModels.Prime.RedemptionFlow
{
    public class PrivilegeViewModel : ViewModelBase
    {
        /// <summary>
        /// Captured once in the constructor and reused by the reserve and detail fetches, so later
        /// changes to the profile or connection are not seen.
        /// </summary>
        private String _citizenID;
        private String _custId;
        private PrivilegeDetail _pivilegeInfo;
        public PrivilegeDetail PivilegeInfo
        {
            get => this._pivilegeInfo;
            set
            {
                this._pivilegeInfo = value;
                this.OnPropertyChanged("PivilegeInfo");
            }
        }

        private InformativeDetail _informativeInfo;
        public InformativeDetail InformativeInfo
        {
            get => this._informativeInfo;
            set
            {
                this._informativeInfo = value;
                this.OnPropertyChanged("InformativeInfo");
            }
        }

        private ListPivilege _pivilegeList;
        public ListPivilege PivilegeList
        {
            get => this._pivilegeList;
            set
            {
                this._pivilegeList = value;
                this.OnPropertyChanged("PivilegeList");
            }
        }

        private ListPivilegeItem _privilegeListItem;
        public ListPivilegeItem PrivilegeListItem
        {
            get => this._privilegeListItem;
            set
            {
                this._privilegeListItem = value;
                this.OnPropertyChanged("PrivilegeListItem");
            }
        }

        private ListRedemptionHistoryItem _historyListItem;
        public ListRedemptionHistoryItem HistoryListItem
        {
            get => this._historyListItem;
            set
            {
                this._historyListItem = value;
                this.OnPropertyChanged("HistoryListItem");
            }
        }

        private ListPivilegeHistory _historyList;
        public ListPivilegeHistory HistoryList
        {
            get => this._historyList;
            set
            {
                this._historyList = value;
                this.OnPropertyChanged("HistoryList");
            }
        }

        private String _privilegeHead;
        public String PrivilegeHead
        {
            get => this._privilegeHead;
            set
            {
                this._privilegeHead = value;
                this.OnPropertyChanged("PrivilegeHead");
            }
        }

        public PrivilegeViewModel(PrimeMenuItem primeMenuItem , ListPivilege listPivilege, ListPivilegeHistory listPivilegeHistory) : base()
        {
            // Both update methods only append to these instances, so they must exist first;
            // running an update again adds a second copy of every row.
            this.PrivilegeListItem = new ListPivilegeItem();
            this.HistoryListItem = new ListRedemptionHistoryItem();
            this.PivilegeList = listPivilege;
            this.HistoryList = listPivilegeHistory;
            this._citizenID = PrinoMex.Current.CustomerProfile.CitizenID;
            this._custId = PrinoMex.Current.Connection.CustomerID;
            this.PrivilegeHead = primeMenuItem.MenuName;
            this.UpdateHistoryList();
            this.UpdateListView();
        }

        public void UpdateListView()
        {
            // One display row per entity, in list order; a null PivilegeList or Privileges throws
            // out of the constructor because nothing here catches it.
            foreach(PivilegeEntity pivilege in this.PivilegeList.Privileges)
            {
                PrivilegeItem item = new PrivilegeItem();
                item.PrivilegeId = pivilege.PrivilegeId;
                // Exactly "en" picks the English name and banner; anything else uses Thai.
                if (PrinoMex.Current.Language == "en")
                {
                    item.ProductName = pivilege.ProductNameEN;
                    item.BannerImgPath = pivilege.BannerImgPathEN;
                }
                else
                {
                    item.ProductName = pivilege.ProductNameTH;
                    item.BannerImgPath = pivilege.BannerImgPathTH;
                }
                item.Pin = pivilege.Pin;
                item.QuotaType = pivilege.QuotaType;
                item.OutOfQuota = pivilege.OutOfQuota;
                item.ContentType = pivilege.ContentType;
                // Card height comes from screen width less 40: a 375-wide screen gives 335 ×
                // 0.53134… = 178.
                item.SetHeight = (DeviceInfo.Current.ScreenWidth - 40) * 0.5313432835820896;
                this.PrivilegeListItem.PrivilegeItems.Add(item);
            }
        }

        public void UpdateHistoryList()
        {
            try
            {
                // Starts at 0, so the first record opens a month header unless its TransMonth is
                // itself 0.
                int tempMonth = 0;
                foreach (PrivilegeHistoryEntity history in HistoryList.PrivilegeHistories)
                {
                    RedemptionHistoryItem item = new RedemptionHistoryItem();
                    // A header row is inserted whenever the month differs from the previous
                    // record's, so grouping depends on the input order: months 3, 3, 2 give
                    // header, row, row, header, row. Only the month is compared, so adjacent
                    // records in the same month of different years share one header.
                    if (tempMonth != history.TransMonth)
                    {
                        item.IsMonth = true;
                        CultureInfo culture = PrinoMex.GetCultureThai();
                        // A null TransDate throws on this cast; the catch at the end stops the
                        // loop and keeps the rows added so far.
                        DateTime tempDate = (DateTime)history.TransDate;
                        String tempDateString = String.Empty;
                        if (PrinoMex.Current.Language == "en")
                        {
                            tempDateString = tempDate.ToString("yyyy", culture);
                        }
                        else
                        {
                            // For Thai, the year is shifted by 543 before it is formatted with the
                            // Thai culture.
                            tempDateString = tempDate.AddYears(543).ToString("yyyy", culture);
                        }
                        // The month name comes from the current thread culture, not from the
                        // culture used for the year.
                        item.MonthGroup = DateTimeFormatInfo.CurrentInfo.GetMonthName(history.TransMonth) + " " + tempDateString;
                        this.HistoryListItem.HistoryItems.Add(item);
                        tempMonth = history.TransMonth;
                        // The header has been added, so a fresh item holds the transaction itself;
                        // every record yields exactly one transaction row.
                        item = new RedemptionHistoryItem();
                    }
                    item.IsMonth = false;
                    item.PrivilegeId = history.PrivilegeId;
                    item.CodeStatus = history.CodeStatus;
                    item.Id = history.Id;
                    item.ContentType = (ContentType)history.ContentType;
                    if (PrinoMex.Current.Language == "en")
                    {
                        item.PrivilegeName = history.PrivilegeNameEN;
                        item.Menu = history.MenuEN;
                        item.IconImage = history.IconImgPathEN;
                        item.TransDate = history.TransDate.Value.ToDateTimeStringFormat(false, false, 0);
                    }
                    else
                    {
                        item.PrivilegeName = history.PrivilegeNameTH;
                        item.Menu = history.MenuTH;
                        item.IconImage = history.IconImgPathTH;
                        // Thai times get the " น." suffix appended.
                        item.TransDate = history.TransDate.Value.ToDateTimeStringFormat(false, false, 0) + " น.";
                    }
                    this.HistoryListItem.HistoryItems.Add(item);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// On any service error the exception is dropped, PivilegeInfo is cleared and null is
        /// returned.
        /// </summary>
        public async Task<PrivilegeDetail> GetPrivilegeDetail(int privilegeId)
        {
            try
            {
                // The result is also stored in PivilegeInfo, raising its change notification,
                // before being returned.
                PivilegeInfo = await PrinoMex.Current.Connection.GetPrivilegeById(this._citizenID, privilegeId);
            }
            catch (Exception ex)
            {
                PivilegeInfo = null;
            }
            return PivilegeInfo;
        }

        public async Task<PrivilegeDetail> GetPrivilegeReserveDetail(int privilegeId)
        {
            try
            {
                // Passes the privilege id first, then the cached citizen and customer IDs; a
                // failure clears PivilegeInfo and returns null, as in GetPrivilegeDetail.
                PivilegeInfo = await PrinoMex.Current.Connection.GetPrivilegeReserveById(privilegeId, this._citizenID , this._custId);
            }
            catch (Exception ex)
            {
                PivilegeInfo = null;
            }
            return PivilegeInfo;
        }

        public async Task<ConfirmRedemptionResponse> GetHistoryRedemptionbyid(int id)
        {
            // Unlike the other fetches, a failure returns this empty response rather than null,
            // and nothing is stored on the view model.
            ConfirmRedemptionResponse response = new ConfirmRedemptionResponse();
            try
            {
                response = await PrinoMex.Current.Connection.GetHistoryRedemptionById(id);
            }
            catch (Exception ex)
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
                // Stored in InformativeInfo, so a bound view sees the new record as well as the
                // caller.
                InformativeInfo = await PrinoMex.Current.Connection.GetInformativeById(privilegeId);
            }
            catch (Exception ex)
            {
                InformativeInfo = null;
            }
            return InformativeInfo;
        }
    }

}
