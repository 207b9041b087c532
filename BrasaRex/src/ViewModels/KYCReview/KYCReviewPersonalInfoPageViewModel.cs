/*
 * Turns a KYCReviewPersonalInfo record into display labels for the review page and runs two server
 * calls for the next step. The constructor fills the labels once from Info. UpdateStates records
 * the ShowPersonalInfo state together with Info, and GetProvinceList loads the province list into
 * ProvinceList. Both calls return false on failure and leave the reason in Error.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.KYCReview;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.KYCReview
{
    public class KYCReviewPersonalInfoPageViewModel : Base.ViewModelBase
    {
        private string titleLbl;
        private string nameLbl;
        private string genderLbl;
        private string nationalityLbl;
        private string dateOfBirthLbl;
        private string citizenIDLbl;

        /// <summary>
        /// Public fields rather than properties, so assigning them raises no change notification.
        /// </summary>
        public KYCReviewPersonalInfo Info;

        public DGLProvinceList ProvinceList;

        public BaseEntity Error;

        public string TitleLbl
        {
            get { return titleLbl; }
            set
            {
                titleLbl = value;
                OnPropertyChanged(nameof(TitleLbl));
            }
        }

        public string NameLbl
        {
            get { return nameLbl; }
            set
            {
                nameLbl = value;
                OnPropertyChanged(nameof(NameLbl));
            }
        }

        public string GenderLbl
        {
            get { return genderLbl; }
            set
            {
                genderLbl = value;
                OnPropertyChanged(nameof(GenderLbl));
            }
        }

        public string NationalityLbl
        {
            get { return nationalityLbl; }
            set
            {
                nationalityLbl = value;
                OnPropertyChanged(nameof(NationalityLbl));
            }
        }

        public string DateOfBirthLbl
        {
            get { return dateOfBirthLbl; }
            set
            {
                dateOfBirthLbl = value;
                OnPropertyChanged(nameof(DateOfBirthLbl));
            }
        }

        public string CitizenIDLbl
        {
            get { return citizenIDLbl; }
            set
            {
                citizenIDLbl = value;
                OnPropertyChanged(nameof(CitizenIDLbl));
            }
        }

        public KYCReviewPersonalInfoPageViewModel(KYCReviewPersonalInfo info) : base(null)
        {
            Info = info;
            InitializeData();
        }

        private void InitializeData()
        {
            TitleLbl = Info.Title;
            NameLbl = Info.FullName;
            NationalityLbl = Info.Nationality;
            // An 8-character date is read as yyyyMMdd and shown as dd/MM/yyyy, so "19900215"
            // becomes "15/02/1990"; a null date or one of any other length is shown as given.
            if(Info.DateOfBirth?.Length == 8)
            {
                DateOfBirthLbl = $"{Info.DateOfBirth.Substring(6, 2)}/{Info.DateOfBirth.Substring(4, 2)}/{Info.DateOfBirth.Substring(0, 4)}";
            }
            else
            {
                DateOfBirthLbl = Info.DateOfBirth;
            }
            // Only "M" and "F" become localized labels; any other code is shown as it is.
            if(Info.Gender == "M")
            {
                GenderLbl = KYCReviewResources.kyc_personal_info_male;
            }
            else if(Info.Gender == "F")
            {
                GenderLbl = KYCReviewResources.kyc_personal_info_female;
            }
            else
            {
                GenderLbl = Info.Gender;
            }
            // Only card type "01" with exactly 13 characters is split into groups of 1-4-5-2-1, so
            // "1234567890123" becomes "1-2345-67890-12-3"; every other ID is shown unchanged.
            if(Info.CardType == "01")
            {
                if(Info.CitizenID?.Length == 13)
                {
                    CitizenIDLbl = $"{Info.CitizenID.Substring(0, 1)}-{Info.CitizenID.Substring(1, 4)}-{Info.CitizenID.Substring(5, 5)}-{Info.CitizenID.Substring(10, 2)}-{Info.CitizenID.Substring(12, 1)}";
                }
                else
                {
                    CitizenIDLbl = Info.CitizenID;
                }
            }
            else
            {
                CitizenIDLbl = Info.CitizenID;
            }
        }

        /// <summary>
        /// Error holds the response on failure, which is null when no reply came back.
        /// </summary>
        public async Task<bool> UpdateStates()
        {
            Error = null;
            var res = await connection.UpdateKYCStates(KYCReviewSessionState.ShowPersonalInfo, Info);
            if (res != null && !res.IsError())
            {
                return true;
            }
            Error = res;
            return false;
        }

        /// <summary>
        /// ProvinceList is cleared before the call, so a failure never leaves an older list in
        /// place. On an error reply only its code and message are copied into Error; with no reply
        /// at all, Error stays null and the result is false.
        /// </summary>
        public async Task<bool> GetProvinceList()
        {
            Error = null;
            ProvinceList = null;
            var res = await PrinoMex.Current.Connection.ListKYCAddress();
            if(res != null && !res.IsError())
            {
                ProvinceList = res;
                return true;
            }
            else if(res != null)
            {
                Error = new BaseEntity { ErrorCode = res.ErrorCode, ErrorMessage = res.ErrorMessage };
            }
            return false;
        }
    }
}
