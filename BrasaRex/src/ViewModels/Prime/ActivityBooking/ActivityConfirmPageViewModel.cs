/*
 * Backs the step where a user confirms a booking. The constructor copies an activity's speakers,
 * location and date text, and words the requested seat count with the singular or plural resource.
 * ConfirmBooking then sends the booking through the shared connection. It returns an
 * ActivityResponse, the same type the booking page view model takes in its constructor.
 */
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;
using System;
using System.Threading.Tasks;
using BrasaRex.ViewModels.Base;
using BrasaRex.Resources;

namespace BrasaRex.ViewModels.Prime.ActivityBooking
{
    public class ActivityConfirmPageViewModel : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Entity given to the constructor; it is read only during construction.
        /// </summary>
        private ActivityDetailEntity _activityDetail;        
        private string _topic;
        private string _speakerName1;
        private string _speakerDescription1;
        private string _speakerName2;
        private string _speakerDescription2;
        private string _speakerName3;
        private string _speakerDescription3;
        private string _seminarDetailTH;
        private string _seminarDetailEN;
        private string _dateTime;
        private string _seminarLocation;
        private string _seminarLocationDetail;
        private string _quotaString;

        #endregion Private Fields

        #region Public Properties

        public string Topic
        {
            get => _topic;
            set
            {
                _topic = value;
                OnPropertyChanged(nameof(Topic));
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

        public string SeminarDetailTH
        {
            get => _seminarDetailTH;
            set
            {
                _seminarDetailTH = value;
                OnPropertyChanged(nameof(SeminarDetailTH));
            }
        }

        public string SeminarDetailEN
        {
            get => _seminarDetailEN;
            set
            {
                _seminarDetailEN = value;
                OnPropertyChanged(nameof(SeminarDetailEN));
            }
        }

        public string DateTime
        {
            get => _dateTime;
            set
            {
                _dateTime = value;
                OnPropertyChanged(nameof(DateTime));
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

        public string QuotaString
        {
            get => _quotaString;
            set
            {
                _quotaString = value;
                OnPropertyChanged(nameof(QuotaString));
            }
        }
        #endregion Public Properties

        #region Public Constructor

        /// <summary>
        /// participants feeds only QuotaString; the count actually booked is whatever the caller
        /// later passes to ConfirmBooking.
        /// </summary>
        public ActivityConfirmPageViewModel(ActivityDetailEntity info, int participants) : base()
        {
            _activityDetail = info;
            SpeakerName1 = _activityDetail.SpeakerName1;
            SpeakerDescription1 = _activityDetail.SpeakerDescription1;
            SpeakerName2 = _activityDetail.SpeakerName2;
            SpeakerDescription2 = _activityDetail.SpeakerDescription2;
            SpeakerName3 = _activityDetail.SpeakerName3;
            SpeakerDescription3 = _activityDetail.SpeakerDescription3;
            // SeminarDateTime is used as stored on the entity. ActivityDetailPageViewModel writes
            // a formatted string into that field, so the text is already formatted only if that
            // constructor ran on the same entity object first.
            DateTime = _activityDetail.SeminarDateTime;
            SeminarLocation = _activityDetail.SeminarLocation;
            SeminarLocationDetail = _activityDetail.SeminarLocationDetail;
            // Example: participants 2 gives "2 " + activity_seats; 1, 0 or a negative count gets
            // the singular resource.
            if (participants > 1)
            {
                QuotaString = participants.ToString() + " " + PrimeResources.activity_seats;
            }
            else
            {
                QuotaString = participants.ToString() + " " + PrimeResources.activity_seat;
            }
            
            // Only a language of exactly "en" picks the English name; any other value picks the
            // Thai one.
            if (PrinoMex.Current.Language == "en")
            {
                Topic = _activityDetail.PrivilegeNameEN;
            }
            else
            {            
                Topic = _activityDetail.PrivilegeNameTH;
            }
        }

        #endregion Public Constructor



        #region Public Method

        /// <summary>
        /// Arguments go straight to the connection. Any exception is caught and dropped, so on
        /// failure the caller receives the freshly constructed ActivityResponse. Failure has to be
        /// detected from that object's contents, not from an exception.
        /// </summary>
        public async Task<ActivityResponse> ConfirmBooking(int privilegeId, int contentType, int numOfBook)
        {
            // Fallback result, returned unchanged if the request throws.
            var response = new ActivityResponse();
            try
            {
                response = await PrinoMex.Current.Connection.ConfirmBooking(privilegeId, contentType , numOfBook);
            }
            catch (Exception err)
            {
                
            }
            return response;
        }

        #endregion Public Method
    }
}
