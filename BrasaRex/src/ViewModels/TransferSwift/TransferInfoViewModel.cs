/*
 * Backs the SWIFT transfer details screen, which shows beneficiary and sender fields with their
 * captions. The constructor keeps the given transfer entity, country list and purpose list, fills
 * every caption from TransferSwiftResources, and then calls SetData to build the salutation
 * choices and the sender address length limit. When the user picks a name in the UI, FindObjectID
 * turns it into IDs stored on TransferInfo. The Get helpers do the reverse lookup from stored IDs
 * back to list entries or list positions. Each bound property raises OnPropertyChanged when set,
 * so the view refreshes.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace BrasaRex.ViewModels.TransferSwift
{
    public class TransferInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for the entity this screen edits. The constructor always assigns it, so
        /// later members can read it without a null check.
        /// </summary>
        private TransferSwiftInfoEntity _transferInfo;
        private string _lblTitle;
        private string _lblBeneficiaryInfo;
        private string _lblBeneficiaryName;
        private string _lblTransferName;
        private string _lblTransferAddress;
        private string _lblTransferEmail;
        private string _lblConName;

        /// <summary>
        /// SetData fills this list and then assigns it to PrefixGroup, so both fields refer to the
        /// same list instance.
        /// </summary>
        private List<string> prefixGroup;
        private List<string> _prefixGroup;
        /// <summary>
        /// The constructor creates this list with the select-country prompt as its only entry.
        /// </summary>
        private List<string> countryGroup;
        private List<string> _countryGroup;

        private string _lblBeneficiaryCountry;
        private string _txtBeneficiaryCity;
        private string _lblBeneficiaryCity;
        private string _txtBeneficiaryAddress;
        private string _txtSenderAddress;
        private string _txtPurpose;

        private string _lblBeneficiaryAddress;
        private string _lblTransferInfo;
        private string _lblTransferPurpose;
        private string _lblSpecifyPurpose;
        /// <summary>
        /// Set once in SetData from the sender name's length. See the worked example there.
        /// </summary>
        private int _maxTransferorAddressLength;
        /// <summary>
        /// Source list for purpose lookups in FindObjectID and GetPurposeByPurposeID.
        /// </summary>
        private ListTransferObjectSwift listTransferObj;
        private ImageSource _searchIcon;

        /// <summary>
        /// Source list for the country lookups in FindObjectID and GetCountryByCountryCode.
        /// </summary>
        private List<CountrySwiftEntity> listCountry;
        public TransferSwiftInfoEntity TransferInfo
        {
            get { return _transferInfo; }
            set
            {
                _transferInfo = value;
                OnPropertyChanged("TransferInfo");
            }
        }
        public String LblTitle
        {
            get { return _lblTitle; }
            set
            {
                _lblTitle = value;
                OnPropertyChanged("LblTitle");
            }
        }
        public String LblBeneficiaryInfo
        {
            get { return _lblBeneficiaryInfo; }
            set
            {
                _lblBeneficiaryInfo = value;
                OnPropertyChanged("LblBeneficiaryInfo");
            }
        }
        public String LblBeneficiaryName
        {
            get { return _lblBeneficiaryName; }
            set
            {
                _lblBeneficiaryName = value;
                OnPropertyChanged("LblBeneficiaryName");
            }
        }
        public String LblTransferName
        {
            get { return _lblTransferName; }
            set
            {
                _lblTransferName = value;
                OnPropertyChanged("LblTransferName");
            }
        }
        public String LblTransferAddress
        {
            get { return _lblTransferAddress; }
            set
            {
                _lblTransferAddress = value;
                OnPropertyChanged("LblTransferAddress");
            }
        }
        public String LblTransferEmail
        {
            get { return _lblTransferEmail; }
            set
            {
                _lblTransferEmail = value;
                OnPropertyChanged("LblTransferEmail");
            }
        }
        public String LblConName
        {
            get { return _lblConName; }
            set
            {
                _lblConName = value;
                OnPropertyChanged("LblConName");
            }
        }
        public List<string> PrefixGroup
        {
            get { return _prefixGroup; }
            set
            {
                _prefixGroup = value;
                OnPropertyChanged("PrefixGroup");
            }
        }
        public List<string> CountryGroup
        {
            get { return _countryGroup; }
            set
            {
                _countryGroup = value;
                OnPropertyChanged("CountryGroup");
            }
        }
        public String LblBeneficiaryCountry
        {
            get { return _lblBeneficiaryCountry; }
            set
            {
                _lblBeneficiaryCountry = value;
                OnPropertyChanged("LblBeneficiaryCountry");
            }
        }
        public String TxtBeneficiaryCity
        {
            get { return _txtBeneficiaryCity; }
            set
            {
                _txtBeneficiaryCity = value;
                OnPropertyChanged("TxtBeneficiaryCity");
            }
        }
        public String LblBeneficiaryCity
        {
            get { return _lblBeneficiaryCity; }
            set
            {
                _lblBeneficiaryCity = value;
                OnPropertyChanged("LblBeneficiaryCity");
            }
        }
        public String TxtBeneficiaryAddress
        {
            get { return _txtBeneficiaryAddress; }
            set
            {
                _txtBeneficiaryAddress = value;
                OnPropertyChanged("TxtBeneficiaryAddress");
            }
        }

        public String TxtSenderAddress
        {
            get { return _txtSenderAddress; }
            set
            {
                _txtSenderAddress = value;
                OnPropertyChanged("TxtSenderAddress");
            }
        }
        public String TxtPurpose
        {
            get { return _txtPurpose; }
            set
            {
                _txtPurpose = value;
                OnPropertyChanged("TxtPurpose");
            }
        }
        public String LblBeneficiaryAddress
        {
            get { return _lblBeneficiaryAddress; }
            set
            {
                _lblBeneficiaryAddress = value;
                OnPropertyChanged("LblBeneficiaryAddress");
            }
        }
        public String LblTransferInfo
        {
            get { return _lblTransferInfo; }
            set
            {
                _lblTransferInfo = value;
                OnPropertyChanged("LblTransferInfo");
            }
        }
        public String LblTransferPurpose
        {
            get { return _lblTransferPurpose; }
            set
            {
                _lblTransferPurpose = value;
                OnPropertyChanged("LblTransferPurpose");
            }
        }
        public String LblSpecifyPurpose
        {
            get { return _lblSpecifyPurpose; }
            set
            {
                _lblSpecifyPurpose = value;
                OnPropertyChanged("LblSpecifyPurpose");
            }
        }
        /// <summary>
        /// Maximum length the view allows for the sender address. It is computed in SetData and not
        /// updated afterwards by this class.
        /// </summary>
        public int MaxTransferorAddressLength
        {
            get { return _maxTransferorAddressLength; }
            set
            {
                _maxTransferorAddressLength = value;
                OnPropertyChanged("MaxTransferorAddressLength");
            }
        }
        public ImageSource SearchIcon
        {
            get { return _searchIcon; }

            set
            {
                _searchIcon = value;
                OnPropertyChanged("SearchIcon");
            }
        }
        /// <summary>
        /// Plain auto-properties with no change notification. FindObjectID copies the chosen
        /// purpose order and country code into them alongside TransferInfo.
        /// </summary>
        public String PurposeOrderID { get; set; }

        public String CountryCode { get; set; }
        /// <summary>
        /// A null info is replaced by an empty entity. Every other member dereferences
        /// TransferInfo, and SetData reads its SenderName at the end of the constructor.
        /// </summary>
        public TransferInfoViewModel(TransferSwiftInfoEntity info, ListTransferObjectSwift listTransferObject, List<CountrySwiftEntity> listCountrySwift) : base(null)
        {
            if (info == null)
            {
                this.TransferInfo = new TransferSwiftInfoEntity();
            }
            else
            {
                this.TransferInfo = info;
            }
            this.countryGroup = new List<string>();
            this.listCountry = listCountrySwift;
            this.listTransferObj = listTransferObject;
            this.LblTitle = TransferSwiftResources.swift_landing_header;
            this.LblBeneficiaryInfo = TransferSwiftResources.swift_beneficiary_info_header;
            this.LblBeneficiaryName = TransferSwiftResources.swift_transfer_info_beneficiary_name_title;
            this.LblBeneficiaryCountry = TransferSwiftResources.swift_transfer_info_beneficiary_bank_country;
            this.LblBeneficiaryCity = TransferSwiftResources.swift_transfer_info_beneficiary_city;
            this.LblBeneficiaryAddress = TransferSwiftResources.swift_transfer_info_beneficiary_address;
            this.LblTransferInfo = TransferSwiftResources.swift_transfer_info_sender_info;
            this.LblTransferPurpose = TransferSwiftResources.swift_transfer_result_purpose;
            this.LblTransferName = TransferSwiftResources.swift_transfer_info_sender_name;
            this.LblConName = TransferSwiftResources.swift_transfer_info_condition_name;
            this.LblTransferAddress = TransferSwiftResources.swift_transfer_info_sender_address;
            this.LblTransferEmail = TransferSwiftResources.swift_transfer_info_sender_email;
            this.LblSpecifyPurpose = TransferSwiftResources.swift_transfer_info_specify_purpose;
            // The prompt is added first, so it sits at index 0 of this list.
            this.countryGroup.Add(TransferSwiftResources.swift_transfer_info_please_select_country);
            // Runs last because it reads TransferInfo.SenderName, which must already be assigned
            // above.
            this.SetData();

        }
        /// <summary>
        /// The type argument selects which list is searched. Purposes are matched on exact ObjEN
        /// equality and countries on exact CountryName equality. If several entries match,
        /// FirstOrDefault takes the first. Any other type leaves every value unchanged.
        /// </summary>
        public void FindObjectID(String objectName, Type type)
        {
            if (type == typeof(TransferObjectiveSwiftEntity))
            {
                // Clears the earlier purpose choice on both the entity and this view model before
                // the new match is written.
                this.TransferInfo.SenderPurposeID = 0;
                this.TransferInfo.PurposeOrderID = null;
                this.PurposeOrderID = null;
                TransferObjectiveSwiftEntity objective = this.listTransferObj.TransferObject.Where(obj => obj.ObjEN == objectName).FirstOrDefault();
                // The matched ID goes onto the entity, and the order value is written to both the
                // entity and the PurposeOrderID property.
                this.TransferInfo.SenderPurposeID = objective.ObjID;
                this.PurposeOrderID = objective.ObjOrder;
                this.TransferInfo.PurposeOrderID = objective.ObjOrder;

            }
            else if (type == typeof(CountrySwiftEntity))
            {
                // The country's code, not its display name, is stored on the entity and mirrored
                // into CountryCode.
                CountrySwiftEntity country = this.listCountry.Where(obj => obj.CountryName == objectName).FirstOrDefault();
                this.TransferInfo.BeneficiaryCountry = country.CountryCode;
                this.CountryCode = country.CountryCode;
            }
        }

        /// <summary>
        /// Builds the salutation list in a fixed order: Mr. at 0, Miss at 1, Mrs. at 2 and "--" at
        /// 3. GetPrefixIndex depends on "--" being present in this list.
        /// </summary>
        private void SetData()
        {
            this.prefixGroup = new List<string>();
            this.prefixGroup.Add("Mr.");
            this.prefixGroup.Add("Miss");
            this.prefixGroup.Add("Mrs.");
            this.prefixGroup.Add("--");
            this.PrefixGroup = this.prefixGroup;

            // The address limit is 138 minus the sender name's length. For example, a sender name
            // "Ann Lee" (7 characters) gives 131, and a null, empty or whitespace-only name leaves
            // the full 138.
            if (!this.TransferInfo.SenderName.IsNullOrEmptyOrWhiteSpace())
            {
                this.MaxTransferorAddressLength = 138 - this.TransferInfo.SenderName.Length;
            }
            else
            {
                this.MaxTransferorAddressLength = 138;
            }
        }
        /// <summary>
        /// Sends only TransferInfo.SenderAddress through the shared connection's UpdateSwiftAddress
        /// call and returns that call's ResultEntity as is.
        /// </summary>
        public async Task<ResultEntity> updateAddress()
        {
            return await PrinoMex.Current.Connection.UpdateSwiftAddress(TransferInfo.SenderAddress);
        }

        /// <summary>
        /// Returns the first country whose code matches exactly, or null when none does.
        /// </summary>
        public CountrySwiftEntity GetCountryByCountryCode(string countryCode)
        {
            return this.listCountry.Where(country => country.CountryCode == countryCode).FirstOrDefault();
        }

        /// <summary>
        /// Both the ID and the order string must match. It returns the first such purpose, or null
        /// when none does.
        /// </summary>
        public TransferObjectiveSwiftEntity GetPurposeByPurposeID(int purposeID, string purposeOrder)
        {
            return this.listTransferObj.TransferObject.Where(purpose => purpose.ObjID == purposeID && purpose.ObjOrder == purposeOrder).FirstOrDefault();
        }

        /// <summary>
        /// Turns a stored salutation into a position in PrefixGroup. An empty prefix with a
        /// non-empty beneficiary name maps to "--", so for example a null prefix with name "Jo"
        /// gives 3. A prefix that is not in the list, such as "Dr.", returns 0, the same index as
        /// "Mr.".
        /// </summary>
        public int GetPrefixIndex(String prefixID)
        {
            if (prefixID.IsNullOrEmptyOrWhiteSpace() && this.TransferInfo.BeneficiaryName.IsNullOrEmptyOrWhiteSpace() == false)
            {
                prefixID = "--";
            }
            // Finds an entry equal to prefixID, and IndexOf then gives the position of its first
            // occurrence.
            string prefix = this.PrefixGroup.Where(p => p == prefixID).FirstOrDefault();
            if (prefix != null)
            {
                return this.PrefixGroup.IndexOf(prefix);
            }
            return 0;
        }
    }
}
