/*
 * Builds the two lists behind an activity menu page. One is a flat list of activities with
 * language-specific text and a status colour. The other is a booking history with a month header
 * row inserted before each run of entries from the same month. The main constructor stores the
 * inputs, creates the target containers, then fills history first and activities second by
 * appending to those containers. GetActivityDetail and GetActivityHistoryById fetch data for a
 * chosen item and return empty objects if the call throws. The parameterless constructor leaves
 * every property null, so neither update method can run on it.
 */
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using BrasaRex.ViewModels.Base;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Prime.ActivityBooking
{
    public class ActivityListViewModel : ViewModelBase
    {
        #region Private Fields
        private ListActivity _activityList;
        private ListActivityItem _activityListItem;
        private ListActivityHistory _historyList;
        private ListActivityHistoryItem _activityHistoryItem;
        private string _privilegeHead;
        private Color _colorStatusText;
        
        #endregion Private Fields

        #region Public Properties
        public ListActivity ActivityList
        {
            get => _activityList;
            set
            {
                _activityList = value;
                OnPropertyChanged(nameof(ActivityList));
            }
        }

        public ListActivityItem ActivityListItem
        {
            get => _activityListItem;
            set
            {
                _activityListItem = value;
                OnPropertyChanged(nameof(ActivityListItem));
            }
        }
        public ListActivityHistory HistoryList
        {
            get => _historyList;
            set
            {
                _historyList = value;
                OnPropertyChanged(nameof(HistoryList));
            }
        }
        public ListActivityHistoryItem ActivityHistoryItem
        {
            get => _activityHistoryItem;
            set
            {
                _activityHistoryItem = value;
                OnPropertyChanged(nameof(ActivityHistoryItem));
            }
        }
        public string PrivilegeHead
        {
            get => _privilegeHead;
            set
            {
                _privilegeHead = value;
                OnPropertyChanged(nameof(PrivilegeHead));
            }
        }

        public Color ColorStatusText
        {
            get => _colorStatusText;
            set
            {
                _colorStatusText = value;
                OnPropertyChanged(nameof(ColorStatusText));
            }
        }
        #endregion Public Properties

        #region Public Contructor

        public ActivityListViewModel() : base()
        {

        }

        public ActivityListViewModel(PrimeMenuItem primeMenuItem, ListActivity listActivity, ListActivityHistory listActivityHistory ) : base()
        {
            // Both update methods add into these objects' collections, so the objects must exist
            // before those calls.
            ActivityListItem = new ListActivityItem();
            ActivityHistoryItem = new ListActivityHistoryItem();
            ActivityList = listActivity;
            HistoryList = listActivityHistory;
            PrivilegeHead = primeMenuItem.MenuName;
            // The two fills are independent. A failure inside UpdateHistoryList is caught there
            // and does not stop UpdateListView.
            UpdateHistoryList();
            UpdateListView();
            
        }
        /// <summary>
        /// Only appends; nothing clears ActivityItems, so a second call adds every activity again.
        /// A null ActivityList or Activities throws, and nothing here catches it.
        /// </summary>
        public void UpdateListView()
        {
            foreach (var c in ActivityList.Activities)
            {
                var item = new ActivityItem();
                item.PrivilegeId = c.PrivilegeId;
                item.PrivilegeCode = c.PrivilegeCode;
                // Only "en" selects the English name, icon, status text and date layout; other
                // languages use the Thai fields and a Thai time suffix.
                if (PrinoMex.Current.Language == "en")
                {
                    item.PrivilegeName = c.PrivilegeNameEN;
                    item.IconImgPath = c.IconImgPathEN;
                    item.SeminarStatusText = c.SeminarStatusEN;
                    item.SeminarDateTime = c.SeminarDate.ToString("dddd") + " " + c.SeminarDate.ToDateStringFormat() + "  " + c.SeminarTime;
                    
                }
                else
                {
                    item.PrivilegeName = c.PrivilegeNameTH;
                    item.IconImgPath = c.IconImgPathTH;
                    item.SeminarStatusText = c.SeminarStatusTH;
                    item.SeminarDateTime = c.SeminarDate.ToString("dddd") + " " + c.SeminarDate.ToDateStringFormat() + "  " + c.SeminarTime + " น.";
                }
                item.SpeakerName = c.SpeakerName;
                item.SeminarLocation = c.SeminarLocation;
                item.SeminarStatus = c.SeminarStatus;
                // Status colours: FULL uses the StrawberryColor resource, BOOKED and
                // SESSION_HAS_END share KSEANPRedeemGrey, and AVAILABLE uses RGB 80,230,193. Any
                // other status leaves the item's default colour.
                switch(c.SeminarStatus) {
                    case SeminarStatus.FULL:
                        item.ColorStatusText = (Color)Application.Current.Resources["StrawberryColor"];
                        break;
                    case SeminarStatus.BOOKED:
                        item.ColorStatusText = (Color)Application.Current.Resources["KSEANPRedeemGrey"];
                        break;
                    case SeminarStatus.SESSION_HAS_END:
                        item.ColorStatusText = (Color)Application.Current.Resources["KSEANPRedeemGrey"];
                        break;
                    case SeminarStatus.AVAILABLE:
                        item.ColorStatusText = Color.FromRgb(80, 230, 193);
                        break;
                }
                ActivityListItem.ActivityItems.Add(item);
            }
        }
        /// <summary>
        /// Assumes histories arrive grouped by month. A header is inserted whenever TransMonth
        /// differs from the previous entry's month, so months 5,5,4 give header 5, two items,
        /// header 4, one item, while 5,4,5 gives three headers. group starts at 0, so the first
        /// entry gets a header unless its TransMonth is 0.
        /// </summary>
        public void UpdateHistoryList()
        {
            try
            {
                var group = 0;
                foreach (var c in HistoryList.ActivityHistories)
                {
                    var item = new ActivityHistoryItem();                    
                    if (group != c.TransMonth)
                    {
                        // The header uses its own item. After it is added, a fresh item is created
                        // for the entry itself, so header rows carry only the month text.
                        item.IsMonth = true;

                        // A header row without a SeminarDate shows the month name without a year.
                        var SeminarDate = c.SeminarDate.GetValueOrDefault();
                        string strYear = string.Empty;

                        if (!c.SeminarDate.HasValue)
                        {
                            strYear = string.Empty;
                        }
                        else if (PrinoMex.Current.Language == "en")
                        {
                            strYear = SeminarDate.ToString("yyyy");
                        }
                        else
                        {
                            // Non-English years are shown in the Buddhist Era by adding 543 to the
                            // Gregorian year.
                            strYear = SeminarDate.AddYears(543).ToString("yyyy");
                        }
                        // GetMonthName uses the current culture and accepts 1 to 13. Any other
                        // TransMonth throws ArgumentOutOfRangeException, which the catch below
                        // handles, leaving the rows added so far in place.
                        item.MonthGroup = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetMonthName(c.TransMonth) + " " + strYear;
                        ActivityHistoryItem.ActivityHistoryItems.Add(item);
                        group = c.TransMonth;
                        item = new ActivityHistoryItem();
                    }
                    item.IsMonth = false;
                    item.HistId = c.HistId;
                    item.PrivilegeId = c.PrivilegeId;
                    item.SpeakerName = c.SpeakerName;
                    item.CodeStatus = c.CodeStatus;
                    item.SeminarLocation = c.SeminarLocation;
                    if (PrinoMex.Current.Language == "en")
                    {
                        item.PrivilegeName = c.PrivilegeNameEN;
                        item.IconImage = c.IconImgPathEN;
                        item.SeminarStatusText = c.SeminarStatusEN;
                        // Entries without a SeminarDate keep an unset SeminarDateTime instead of
                        // showing a partial line.
                        if (c.SeminarDate.HasValue)
                        {
                            item.SeminarDateTime = c.SeminarDate.Value.ToString("dddd") + " " + c.SeminarDate.ToDateStringFormat() + "  " + c.SeminarTime;
                        }
                    }
                    else
                    {
                        item.PrivilegeName = c.PrivilegeNameTH;
                        item.IconImage = c.IconImgPathTH;
                        item.SeminarStatusText = c.SeminarStatusTH;
                        if (c.SeminarDate.HasValue)
                        {
                            item.SeminarDateTime = c.SeminarDate.Value.ToString("dddd") + " " + c.SeminarDate.ToDateStringFormat() + "  " + c.SeminarTime + " น.";
                        }
                    }
                    
                    ActivityHistoryItem.ActivityHistoryItems.Add(item);
                }
            }
            catch(Exception err)
            {
                // Logs the error and stops the loop. Rows already appended stay in the list.
                System.Diagnostics.Debug.WriteLine("UpdateHistoryList failed: " + err);
            }
        }
        #endregion Public Contructor

        #region Public Method
        /// <summary>
        /// Any exception during the fetch is dropped, and the freshly constructed ActivityDetail is
        /// returned in its place.
        /// </summary>
        public async Task<ActivityDetail> GetActivityDetail(int privilegeId)
        {
            var response = new ActivityDetail();
            try
            {                
                response = await PrinoMex.Current.Connection.GetActivityDetailById(privilegeId);
            }
            catch (Exception err) 
            {
                
            }
            return response;
        }

        /// <summary>
        /// Same pattern as GetActivityDetail: on any exception the caller gets an empty
        /// ActivityResponse instead of an error.
        /// </summary>
        public async Task<ActivityResponse> GetActivityHistoryById(int histId)
        {
            var response = new ActivityResponse();
            try
            {
                response = await PrinoMex.Current.Connection.GetActivityHistoryById(histId);
            }
            catch (Exception err)
            {
                
            }
            return response;
        }
        #endregion Public Method
    }
}
