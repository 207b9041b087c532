/*
 * Backs a KYC review page that shows a set of addresses, a workplace and a chosen contact address.
 * At construction it formats each KYCAddress on Info into a one-line label, writes that text back
 * into the address, and selects the contact address from Info.ContactAddress. The page calls
 * ContactAddressSelected when the user picks another contact address, and calls EditCurrentAddress
 * or EditWorkAddress with an edited address. ValidateData checks the labels and copies the
 * workplace into Info only when every field passes, so it should run before UpdateStates sends
 * Info to the server. GetMasterData loads four lookup lists in parallel.
 */
using System;
using System.Text;
using Xamarin.Forms;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.KYCReview;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.ViewModels.Base;
using BrasaRex.SAL;

namespace BrasaRex.ViewModels.KYCReview
{
    public class KYCReviewAddressInfoPageViewModel : ViewModelBase
    {
        //Prefix format KYCAddress
        const string PREFIX_MOO_TH = "หมู่";
        /// <summary>
        /// English prefixes are joined to their value with a space and the Thai ones without; Road
        /// is the one English word placed after the value.
        /// </summary>
        const string PREFIX_MOO_EN = "Moo";
        const string PREFIX_SOI_TH = "ซ.";
        const string PREFIX_SOI_EN = "Soi";
        const string PREFIX_ROAD_TH = "ถนน";
        const string SUFFIX_ROAD_EN = "Road";
        /// <summary>
        /// The _B_ variants replace the plain sub-district and district prefixes when
        /// GetFullAddress treats the province as Bangkok.
        /// </summary>
        const string PREFIX_SUB_DISTRICT_TH = "ต.";
        const string PREFIX_SUB_DISTRICT_B_TH = "แขวง";
        const string PREFIX_DISTRICT_TH = "อ.";
        const string PREFIX_DISTRICT_B_TH = "เขต";

        /// <summary>
        /// Label texts bound by the page. GetFullAddress fills the three address labels, while the
        /// workplace text comes straight from Info.
        /// </summary>
        string addressLbl;
        string currentAddressLbl;
        string workAddressLbl;
        string workplaceLbl;

        /// <summary>
        /// ContactAddressSelected sets these so that exactly one is true, marking the chosen
        /// contact address.
        /// </summary>
        bool addressFlog;
        bool currentAddressFlag;
        bool workAddressFlag;

        /// <summary>
        /// Underline colours start yellow or gray and turn red after a failed ValidateData.
        /// </summary>
        Color currentAddressLineColor;
        Color workAddressLineColor;
        Color workPlaceLineColor;

        public string AddressLbl
        {
            get => addressLbl;
            set
            {
                addressLbl = value;
                OnPropertyChanged(nameof(AddressLbl));
            }
        }
        public string CurrentAddressLbl
        {
            get => currentAddressLbl;
            set
            {
                currentAddressLbl = value;
                OnPropertyChanged(nameof(CurrentAddressLbl));
            }
        }
        public string WorkAddressLbl
        {
            get => workAddressLbl;
            set
            {
                workAddressLbl = value;
                OnPropertyChanged(nameof(WorkAddressLbl));
            }
        }
        public string WorkPlaceLbl
        {
            get => workplaceLbl;
            set
            {
                workplaceLbl = value;
                OnPropertyChanged(nameof(WorkPlaceLbl));
            }
        }
        public bool AddressFlag
        {
            get => addressFlog;
            set
            {
                addressFlog = value;
                OnPropertyChanged(nameof(AddressFlag));
            }
        }
        public bool CurrentAddressFlag
        {
            get => currentAddressFlag;
            set
            {
                currentAddressFlag = value;
                OnPropertyChanged(nameof(CurrentAddressFlag));
            }
        }
        public bool WorkAddressFlag
        {
            get => workAddressFlag;
            set
            {
                workAddressFlag = value;
                OnPropertyChanged(nameof(WorkAddressFlag));
            }
        }
        public Color CurrentAddressLineColor
        {
            get => currentAddressLineColor;
            set
            {
                currentAddressLineColor = value;
                OnPropertyChanged(nameof(CurrentAddressLineColor));
            }
        }
        public Color WorkAddressLineColor
        {
            get => workAddressLineColor;
            set
            {
                workAddressLineColor = value;
                OnPropertyChanged(nameof(WorkAddressLineColor));
            }
        }
        public Color WorkPlaceLineColor
        {
            get => workPlaceLineColor;
            set
            {
                workPlaceLineColor = value;
                OnPropertyChanged(nameof(WorkPlaceLineColor));
            }
        }

        /// <summary>
        /// Gets or sets the KYCRecord being modified.<br/>
        /// This property is passed as a parameter when navigate from previous page.
        /// </summary>
        /// <value>The info.</value>
        public KYCReviewPersonalInfo Info { get; private set; }
        /// <summary>
        /// Gets or sets the error.<br/>
        /// Contains error message or error code in case of connection failure.
        /// </summary>
        /// <value>The error.</value>
        public BaseEntity Error { get; private set; }

        public DGLProvinceList ProvinceList { get; private set; }

        /// <summary>
        /// Action for set the current address
        /// </summary>
        /// <value>The edit current address.</value>
        public Action<KYCAddress> EditCurrentAddress { get; private set; }

        /// <summary>
        /// Action for set the work address
        /// </summary>
        /// <value>The edit work address.</value>
        public Action<KYCAddress> EditWorkAddress { get; private set; }

        #region MasterData

        /// <summary>
        /// Filled by GetMasterData; each list stays null until its own request succeeds.
        /// </summary>
        public KYCListOfValueList Occupations { get; private set; }
        public KYCListOfValueList Incomes { get; private set; }
        public KYCListOfValueList OpenObjectives { get; private set; }
        public KYCListOfValueList SourceOfDeposits { get; private set; }

        #endregion

        /// <summary>
        /// Read from the application resources when the instance is created, so these keys must
        /// already exist in Application.Current.Resources at that point.
        /// </summary>
        Color redLine = (Color)Application.Current.Resources["RedColor"];
        Color yellowLine = (Color)Application.Current.Resources["YellowColor"];
        Color grayLine = (Color)Application.Current.Resources["LightGrayColor"];

        /// <summary>
        /// Evaluated once per instance, so a language change afterwards does not alter the format
        /// GetFullAddress uses.
        /// </summary>
        bool isThai = PrinoMex.Current.Language == "th";

        /// <summary>
        /// InitializeData runs first, so the labels and the contact selection are set before the
        /// edit actions exist. The two actions only store the given address and show its
        /// FullAddress as is, without passing it through GetFullAddress.
        /// </summary>
        public KYCReviewAddressInfoPageViewModel(KYCReviewPersonalInfo info, DGLProvinceList provinceList) : base(null)
        {
            Info = info;
            ProvinceList = provinceList;
            InitializeData();

            EditCurrentAddress = address =>
            {
                Info.CurrentAddress = address;
                CurrentAddressLbl = address.FullAddress;
            };
            EditWorkAddress = address =>
            {
                Info.WorkAddress = address;
                WorkAddressLbl = address.FullAddress;
            };
        }

        private void InitializeData()
        {
            CurrentAddressLineColor = yellowLine;
            WorkPlaceLineColor = grayLine;
            WorkAddressLineColor = yellowLine;

            AddressLbl = GetFullAddress(Info.Address);
            CurrentAddressLbl = GetFullAddress(Info.CurrentAddress);
            WorkAddressLbl = GetFullAddress(Info.WorkAddress);
            WorkPlaceLbl = Info.WorkPlace;

            // Writes the formatted text back so the address objects on Info carry the same text
            // the page shows. Null addresses are skipped, and their labels stay null.
            if (Info.CurrentAddress != null)
            {
                Info.CurrentAddress.FullAddress = CurrentAddressLbl;
            }
            if (Info.WorkAddress != null)
            {
                Info.WorkAddress.FullAddress = WorkAddressLbl;
            }

            // A stored value of zero or less falls back to 1, the Address option.
            int address = (int)Info.ContactAddress;
            ContactAddressSelected(address > 0 ? address : 1);
        }
        /// <summary>
        /// Maps 1, 2 and 3 to Address, CurrentAddress and WorkAddress. It sets the flags so that
        /// only the chosen one is true and records the choice on Info. Any other index changes
        /// nothing.
        /// </summary>
        public void ContactAddressSelected(int index)
        {
            switch (index)
            {
                case 1:
                    AddressFlag = true;
                    CurrentAddressFlag = false;
                    WorkAddressFlag = false;
                    Info.ContactAddress = AddressType.Address;
                    break;
                case 2:
                    AddressFlag = false;
                    CurrentAddressFlag = true;
                    WorkAddressFlag = false;
                    Info.ContactAddress = AddressType.CurrentAddress;
                    break;
                case 3:
                    AddressFlag = false;
                    CurrentAddressFlag = false;
                    WorkAddressFlag = true;
                    Info.ContactAddress = AddressType.WorkAddress;
                    break;
            }
        }

        /// <summary>
        /// Builds one line that starts with AddressNo and appends each present part after a space,
        /// in the order moo, building, soi, road, sub-district, district, province, post code. In
        /// English, AddressNo "12", Moo "05", Road "Main", District "D", Province "P" and PostCode
        /// "10100" give "12 Moo 5 Main Road D P 10100". A null address returns null.
        /// </summary>
        private string GetFullAddress(KYCAddress address)
        {
            if (address == null)
            {
                return null;
            }

            // The province counts as Bangkok when it equals bangkok in any letter case or contains
            // the Thai text. This only decides which Thai sub-district and district prefixes are
            // used.
            bool isBangkok = address.Province != null && (address.Province.ToLower() == "bangkok" || address.Province.Contains("กรุงเทพ"));
            StringBuilder addr = new StringBuilder(address.AddressNo);

            // A Moo that is empty, non-numeric or zero parses to 0 and is left out; a value such
            // as "05" is printed as 5.
            int.TryParse(address.Moo, out int moo);

            if (moo > 0)
            {
                if (isThai)
                {
                    addr.AppendFormat(" {0}{1}", PREFIX_MOO_TH, moo);
                }
                else
                {
                    addr.AppendFormat(" {0} {1}", PREFIX_MOO_EN, moo);
                }
            }


            // A single dash counts as no value for building, soi and road. Sub-district, district,
            // province and post code are skipped only when they are empty or whitespace.
            if (!address.BuildingVillage.IsNullOrEmptyOrWhiteSpace() && address.BuildingVillage != "-")
            {
                addr.AppendFormat(" {0}", address.BuildingVillage);
            }

            if (!address.Soi.IsNullOrEmptyOrWhiteSpace() && address.Soi != "-")
            {
                if (isThai)
                {
                    addr.AppendFormat(" {0}{1}", PREFIX_SOI_TH, address.Soi);
                }
                else
                {
                    addr.AppendFormat(" {0} {1}", PREFIX_SOI_EN, address.Soi);
                }
            }

            if (!address.Road.IsNullOrEmptyOrWhiteSpace() && address.Road != "-")
            {
                if (isThai)
                {
                    addr.AppendFormat(" {0}{1}", PREFIX_ROAD_TH, address.Road);
                }
                else
                {
                    addr.AppendFormat(" {0} {1}", address.Road, SUFFIX_ROAD_EN);
                }
            }

            if (!address.SubDistrict.IsNullOrEmptyOrWhiteSpace())
            {
                if (isThai)
                {
                    addr.AppendFormat(" {0}{1}", isBangkok ? PREFIX_SUB_DISTRICT_B_TH : PREFIX_SUB_DISTRICT_TH, address.SubDistrict);
                }
                else
                {
                    addr.AppendFormat(" {0}", address.SubDistrict);
                }
            }

            if (!address.District.IsNullOrEmptyOrWhiteSpace())
            {
                if (isThai)
                {
                    addr.AppendFormat(" {0}{1}", isBangkok ? PREFIX_DISTRICT_B_TH : PREFIX_DISTRICT_TH, address.District);
                }
                else
                {
                    addr.AppendFormat(" {0}", address.District);
                }
            }

            if (!address.Province.IsNullOrEmptyOrWhiteSpace())
            {
                addr.AppendFormat(" {0}", address.Province);
            }

            if (!address.PostCode.IsNullOrEmptyOrWhiteSpace())
            {
                addr.AppendFormat(" {0}", address.PostCode);
            }

            return addr.ToString();
        }

        /// <summary>
        /// Checks the three labels rather than Info, so an address counts as present once its label
        /// has text. On failure it turns the line of each empty field red and returns false without
        /// touching Info. On success it copies the workplace label into Info.WorkPlace, which is
        /// how an edited workplace reaches UpdateStates.
        /// </summary>
        public bool ValidateData()
        {
            bool valid = !CurrentAddressLbl.IsNullOrEmptyOrWhiteSpace() && !WorkAddressLbl.IsNullOrEmptyOrWhiteSpace() && !WorkPlaceLbl.IsNullOrEmptyOrWhiteSpace();

            if (!valid)
            {

                if (CurrentAddressLbl.IsNullOrEmptyOrWhiteSpace())
                {
                    CurrentAddressLineColor = redLine;
                }
                if (WorkAddressLbl.IsNullOrEmptyOrWhiteSpace())
                {
                    WorkAddressLineColor = redLine;
                }

                if (WorkPlaceLbl.IsNullOrEmptyOrWhiteSpace())
                {
                    WorkPlaceLineColor = redLine;
                }

                return valid;
            }
            Info.WorkPlace = WorkPlaceLbl;
            return true;
        }

        /// <summary>
        /// Sends Info with the UpdateAddress state. It returns true only for a non-null result that
        /// is not an error. Otherwise Error holds the result, which is null when nothing came back.
        /// </summary>
        public async Task<bool> UpdateStates()
        {
            Error = null;

            var result = await connection.UpdateKYCStates(KYCReviewSessionState.UpdateAddress, Info);

            if(result != null && !result.IsError())
            {
                return true;
            } else
            {
                Error = result;
                return false;
            }
        }

        /// <summary>
        /// All four requests are started before any is awaited, so they run concurrently.
        /// Task.WhenAll completes once all have finished, so reading Result afterwards does not
        /// block.
        /// </summary>
        public async Task<bool> GetMasterData()
        {
            Error = null;

            bool loaded = true;
            var getOccupations = connection.ListKYCOccupation();
            var getIncomes = connection.ListKYCIncome();
            var getOpenObjectives = connection.ListKYCOpenObjective();
            var getSourceOfDeposits = connection.ListKYCSourceOfDeposit();

            await Task.WhenAll(getOccupations, getIncomes, getOpenObjectives, getSourceOfDeposits );

            if(getOccupations.Result != null && !getOccupations.Result.IsError())
            {
                Occupations = getOccupations.Result;
            } else
            {
                // When several lists fail, Error ends up as the last failing non-null result in
                // this order. A null result leaves the previous Error in place but still marks the
                // load as failed.
                Error = getOccupations.Result ?? Error;
                loaded = false;
            }

            if (getIncomes.Result != null && !getIncomes.Result.IsError())
            {
                Incomes = getIncomes.Result;
            }
            else
            {
                Error = getIncomes.Result ?? Error;
                loaded = false;
            }

            if (getOpenObjectives.Result != null && !getOpenObjectives.Result.IsError())
            {
                OpenObjectives = getOpenObjectives.Result;
            }
            else
            {
                Error = getOpenObjectives.Result ?? Error;
                loaded = false;
            }

            if (getSourceOfDeposits.Result != null && !getSourceOfDeposits.Result.IsError())
            {
                SourceOfDeposits = getSourceOfDeposits.Result;
            }
            else
            {
                Error = getSourceOfDeposits.Result ?? Error;
                loaded = false;
            }

            // Returns true only when every list above has loaded.
            return loaded;
        }


    }
}
