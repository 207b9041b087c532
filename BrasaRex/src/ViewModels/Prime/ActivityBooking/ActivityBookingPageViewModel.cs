/*
 * Turns a booking result into bindable display values for a booked-activity page. The constructor
 * reads the response's detail once and sets every property from it. It picks English or Thai text
 * by the current language, builds one date/time line, words the seat count with the singular or
 * plural resource, and decodes a base64 QR code into bytes. Each property setter raises
 * OnPropertyChanged so a bound view refreshes on assignment.
 */
using BrasaRex.DTO.Prime;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Prime.OpenCoupon;
using System;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Prime.ActivityBooking
{
    public class ActivityBookingPageViewModel : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Detail part of the response passed to the constructor; every property below is copied
        /// from it.
        /// </summary>
        private ActivityResponseDetail _activityConfirm;
        private string _topic;
        private string _speakerName;
        private string _dateTime;
        private string _seminarLocation;
        private string _seminarLocationDetail;
        private string _condition;
        private string _userName;
        private string _password;
        private int _numOfBook;
        private string _couponCode;
        private string _quotaString;
        private byte[] _qrCodeByte;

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

        public string SpeakerName
        {
            get => _speakerName;
            set
            {
                _speakerName = value;
                OnPropertyChanged(nameof(SpeakerName));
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

        public string Condition
        {
            get => _condition;
            set
            {
                _condition = value;
                OnPropertyChanged(nameof(Condition));
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public int NumOfBook
        {
            get => _numOfBook;
            set
            {
                _numOfBook = value;
                OnPropertyChanged(nameof(NumOfBook));
            }
        }

        public string CouponCode
        {
            get => _couponCode;
            set
            {
                _couponCode = value;
                OnPropertyChanged(nameof(CouponCode));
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

        /// <summary>
        /// Decoded QR image bytes; stays null when the response carries no QR string.
        /// </summary>
        public byte[] QRCodeByte
        {
            get => _qrCodeByte;
            set
            {
                _qrCodeByte = value;
                OnPropertyChanged(nameof(QRCodeByte));
            }
        }

        #endregion Public Properties

        #region Public Contructor

        /// <summary>
        /// info and its ActivityResponseDetail must be non-null, or the first read throws
        /// NullReferenceException. Only a language of exactly "en" selects English; any other
        /// value, including null, takes the Thai branch.
        /// </summary>
        public ActivityBookingPageViewModel(ActivityResponse info) : base()
        {
            _activityConfirm = info.ActivityResponseDetail;
            if (PrinoMex.Current.Language == "en")
            {
                Topic = _activityConfirm.PrivilegeNameEN;
                Condition = _activityConfirm.ConditionEN;
                // Built from the culture's day name, one space, the ToDateStringFormat text, two
                // spaces, then SeminarTime.
                DateTime = _activityConfirm.SeminarDate.ToString("dddd") + " " + _activityConfirm.SeminarDate.ToDateStringFormat() + "  " + _activityConfirm.SeminarTime;
            }
            else
            {
                Topic = _activityConfirm.PrivilegeNameTH;
                Condition = _activityConfirm.ConditionTH;
                // Same layout as the English line, with a Thai suffix after the time.
                DateTime = _activityConfirm.SeminarDate.ToString("dddd") + " " + _activityConfirm.SeminarDate.ToDateStringFormat() + "  " + _activityConfirm.SeminarTime + " น.";
            }
            SpeakerName = _activityConfirm.SpeakerName;
            SeminarLocation = _activityConfirm.SeminarLocation;
            SeminarLocationDetail = _activityConfirm.SeminarLocationDetail;
            UserName = _activityConfirm.UserName;
            Password = _activityConfirm.Password;
            NumOfBook = _activityConfirm.NumOfBook;
            CouponCode = _activityConfirm.CouponCode;
            // Counts above 1 use the plural resource; 1, 0 or a negative count use the singular.
            // For example, 3 gives "3 " + activity_seats and 1 gives "1 " + activity_seat.
            if (_activityConfirm.NumOfBook > 1)
            {
                QuotaString = _activityConfirm.NumOfBook.ToString() + " " + PrimeResources.activity_seats;
            }
            else
            {
                QuotaString = _activityConfirm.NumOfBook.ToString() + " " + PrimeResources.activity_seat;
            }
            CouponCode = _activityConfirm.CouponCode;
            // Decoding is skipped for null or empty input. Text that is not valid base64 makes
            // Convert.FromBase64String throw FormatException, which escapes the constructor.
            if (!String.IsNullOrEmpty(_activityConfirm.QrCodeBase64String))
            {
                QRCodeByte = Convert.FromBase64String(_activityConfirm.QrCodeBase64String);
            }

        }

        #endregion Public Contructor
    }
}
