/*
 * Prepares one activity's detail page from an ActivityDetail. The constructor picks the English or
 * Thai banner, name and description, and builds a date/time string that it also writes back into
 * the shared entity. It copies speakers, location, status and quota. It chooses the action
 * button's label from the content type and seminar status, and sizes the banner from the screen
 * width. CancelBooking posts a cancellation by history id and swallows any failure.
 */
using BrasaRex.DTO.Prime;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Prime.ActivityBooking
{
    public class ActivityDetailPageViewModel : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Copied from the entity and nullable. As an auto-property it raises no change
        /// notification, so bindings will not see later assignments.
        /// </summary>
        public Nullable<int> HistId { get; set; }
        
        /// <summary>
        /// Entity taken from info.ActivityDetailData. The constructor modifies its SeminarDateTime
        /// field, not only reads it.
        /// </summary>
        private ActivityDetailEntity _activityDetail;
        private string _bannerImgPath;
        private string _privilegeName;
        private string _speakerName1;
        private string _speakerDescription1;
        private string _speakerName2;
        private string _speakerDescription2;
        private string _speakerName3;
        private string _speakerDescription3;
        private string _seminarDateTime;
        private string _seminarLocation;
        private string _seminarLocationDetail;
        private string _seminarDetail;
        private Nullable<SeminarStatus> _status;
        private string _buttonText;
        private int _quota;
        private ContentType _contentType;
        /// <summary>
        /// Banner height derived from the screen width in the constructor.
        /// </summary>
        private double _setHeight;
        #endregion Private Fields

        #region Public Properties
        public string BannerImgPath
        {
            get => _bannerImgPath;
            set
            {
                _bannerImgPath = value;
                OnPropertyChanged(nameof(BannerImgPath));
            }
        }

        public string PrivilegeName
        {
            get => _privilegeName;
            set
            {
                _privilegeName = value;
                OnPropertyChanged(nameof(PrivilegeName));
            }
        }

        public string SpeakerName1
        {
            get => _speakerName1;
            set
            {
                _speakerName1 = value;
                OnPropertyChanged(nameof(SpeakerName1));
            }
        }

        public string SpeakerDescription1
        {
            get => _speakerDescription1;
            set
            {
                _speakerDescription1 = value;
                OnPropertyChanged(nameof(SpeakerDescription1));
            }
        }

        public string SpeakerName2
        {
            get => _speakerName2;
            set
            {
                _speakerName2 = value;
                OnPropertyChanged(nameof(SpeakerName2));
            }
        }

        public string SpeakerDescription2
        {
            get => _speakerDescription2;
            set
            {
                _speakerDescription2 = value;
                OnPropertyChanged(nameof(SpeakerDescription2));
            }
        }

        public string SpeakerName3
        {
            get => _speakerName3;
            set
            {
                _speakerName3 = value;
                OnPropertyChanged(nameof(SpeakerName3));
            }
        }

        public string SpeakerDescription3
        {
            get => _speakerDescription3;
            set
            {
                _speakerDescription3 = value;
                OnPropertyChanged(nameof(SpeakerDescription3));
            }
        }

        public string SeminarDateTime
        {
            get => _seminarDateTime;
            set
            {
                _seminarDateTime = value;
                OnPropertyChanged(nameof(SeminarDateTime));
            }
        }

        public string SeminarLocation
        {
            get => _seminarLocation;
            set
            {
                _seminarLocation = value;
                OnPropertyChanged(nameof(SeminarLocation));
            }
        }

        public string SeminarLocationDetail
        {
            get => _seminarLocationDetail;
            set
            {
                _seminarLocationDetail = value;
                OnPropertyChanged(nameof(SeminarLocationDetail));
            }
        }

        public string SeminarDetail
        {
            get => _seminarDetail;
            set
            {
                _seminarDetail = value;
                OnPropertyChanged(nameof(SeminarDetail));
            }
        }

        public Nullable<SeminarStatus> Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public string ButtonText
        {
            get => _buttonText;
            set
            {
                _buttonText = value;
                OnPropertyChanged(nameof(ButtonText));
            }
        }

        public int Quota
        {
            get => _quota;
            set
            {
                _quota = value;
                OnPropertyChanged(nameof(Quota));
            }
        }

        public ContentType ContentType
        {
            get => _contentType;
            set
            {
                _contentType = value;
                OnPropertyChanged(nameof(ContentType));
            }
        }

        public double SetHeight
        {
            get => _setHeight;
            set
            {
                _setHeight = value;
                OnPropertyChanged(nameof(SetHeight));
            }
        }

        #endregion Public Properties

        #region Public Constructor

        /// <summary>
        /// info.ActivityDetailData must be non-null. Only a language of exactly "en" selects the
        /// English fields; anything else selects Thai.
        /// </summary>
        public ActivityDetailPageViewModel(ActivityDetail info) : base()
        {
            _activityDetail = info.ActivityDetailData;
            if (PrinoMex.Current.Language == "en")
            {                
                BannerImgPath = _activityDetail.BannerImgPathEN;
                PrivilegeName = _activityDetail.PrivilegeNameEN;
                SeminarDetail = _activityDetail.SeminarDetailEN;
                // The formatted text is stored on the entity itself and read back into
                // SeminarDateTime below. Any other holder of the same entity object, such as the
                // confirm page view model, sees this formatted string.
                _activityDetail.SeminarDateTime = _activityDetail.SeminarDate.ToString("dddd") + " "  + _activityDetail.SeminarDate.ToDateStringFormat()  + "  " + _activityDetail.SeminarTime;
            }
            else
            {
                BannerImgPath = _activityDetail.BannerImgPathTH;
                PrivilegeName = _activityDetail.PrivilegeNameTH;
                SeminarDetail = _activityDetail.SeminarDetailTH;
                // Same layout as the English line, with a Thai suffix after the time.
                _activityDetail.SeminarDateTime = _activityDetail.SeminarDate.ToString("dddd") + " " + _activityDetail.SeminarDate.ToDateStringFormat() + "  " + _activityDetail.SeminarTime + " น.";
            }
            HistId = _activityDetail.HistId;
            SpeakerName1 = _activityDetail.SpeakerName1;
            SpeakerDescription1 = _activityDetail.SpeakerDescription1;
            SpeakerName2 = _activityDetail.SpeakerName2;
            SpeakerDescription2 = _activityDetail.SpeakerDescription2;
            SpeakerName3 = _activityDetail.SpeakerName3;
            SpeakerDescription3 = _activityDetail.SpeakerDescription3;
            SeminarDateTime = _activityDetail.SeminarDateTime;
            SeminarLocation = _activityDetail.SeminarLocation;
            SeminarLocationDetail = _activityDetail.SeminarLocationDetail;
            Status = _activityDetail.SeminarStatus;
            ContentType = _activityDetail.ContentType;
            Quota = _activityDetail.Quota;

            // Information-only content always gets the back label, whatever its seminar status.
            if (_activityDetail.ContentType == ContentType.INFORMATION)
            {
                ButtonText = PrimeResources.back;
            }
            else
            {
                // FULL maps to the full label and SESSION_HAS_END to the expired label. Any other
                // status, such as AVAILABLE or BOOKED, falls to the default book label.
                switch (_activityDetail.SeminarStatus) {
                    case SeminarStatus.FULL:
                        ButtonText = PrimeResources.activity_full;
                        break;
                    case SeminarStatus.SESSION_HAS_END:
                        ButtonText = PrimeResources.activity_expried;
                        break;
                    default:
                        ButtonText = PrimeResources.activity_book;
                        break;
                }
                
            }
            // Height is 8/15 of the screen width; for example, a width of 360 gives 192.
            SetHeight = DeviceInfo.Current.ScreenWidth * 0.5333333333333333;
        }

        #endregion Public Constructor
        #region Public Method

        /// <summary>
        /// histId is sent unchanged to the connection. On any exception the empty
        /// PrimeResponseEntity created below is returned instead, so callers must inspect the
        /// result to tell failure from success.
        /// </summary>
        public async Task<PrimeResponseEntity> CancelBooking(int histId)
        {
            var response = new PrimeResponseEntity();
            try
            {
                response = await PrinoMex.Current.Connection.CancelBooking(histId);
            }
            catch (Exception err) 
            {                
                
            }
            return response;
        }

        #endregion Public Method
    }
}
