/*
 * Collects the occupation, work-place and income details of a registration flow and passes them to
 * the next page. The constructor stores the customer, account, master-data and FlipInfoEntity
 * objects, then calls SetDropdownList. SetDropdownList turns master-data lists, found by ID, into
 * picker options with a placeholder at index 0, and preselects entries that match values already
 * held in the page's bindable properties. The status picker handler maps a chosen display name
 * back to its ListOfValueID. On Next, CheckPersonalInfo must pass, then KeepInfoToEntity and
 * SetDataMFAOInfo2 update MFAOInfo.MFAODetail before a background task sends it with
 * FlipKeepInfoToTemp and opens the address page, an error page or an alert based on the result.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModel;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public partial class FlipRegisterPage2Personal : ContentPage
    {
        #region Page state
        /// <summary>
        /// Not read on this page except to pass it unchanged to the address page after a successful
        /// save.
        /// </summary>
        public CustInfoBusEntity CustInfo;
        /// <summary>
        /// Also passed unchanged to the address page; this page does not read it otherwise.
        /// </summary>
        public AccountList AccountList;
        /// <summary>
        /// Master data behind every picker here. Entries are found by MasterDataID, and their
        /// ListOfValues supply both the display names shown and the IDs stored in the Txt
        /// properties. The same object goes on to the address page.
        /// </summary>
        public MasterDataList LOVData;
        /// <summary>
        /// A new, empty address object handed to the address page on success; nothing on this page
        /// fills it.
        /// </summary>
        public MFAOFullAddress FullAddress = new MFAOFullAddress();
        /// <summary>
        /// Result of the latest FlipKeepInfoToTemp call. Its Result and IsUnsuccessPage flags
        /// choose between the address page, the error page and the generic alert.
        /// </summary>
        public ResultEntity statusTransactionState;
        /// <summary>
        /// Shared entity this page writes into. SetDropdownList sets MFAODetail.PositionDepartment
        /// and PositionN, KeepInfoToEntity copies the form into MFAODetail, and SetDataMFAOInfo2
        /// clears spouse and child fields. The whole object then goes to the address page.
        /// </summary>
        public FlipInfoEntity MFAOInfo;
        /// <summary>
        /// Fixed value passed as the first argument to FlipKeepInfoToTemp when Next is pressed.
        /// </summary>
        private int transactionID = 4;

        // ListOfValueID of the "other" entry in each master data list; choosing it opens the
        // matching free-text field or country picker.
        private const string OccupationOtherCode = "99";
        /// <summary>
        /// All four codes hold the same text, but each is compared only against its own field in
        /// CheckPersonalInfo.
        /// </summary>
        private const string BusinessTypeOtherCode = "99";
        private const string SourceOfIncomeOtherCode = "99";
        private const string CountryOfIncomeOtherCode = "99";

        /// <summary>
        /// The option lists are plain auto-properties that raise no change notice, so
        /// SetDropdownList calls OnPropertyChanged by name after assigning each new collection;
        /// without that call the bound pickers would keep their old items. Every list built there
        /// has a placeholder at index 0, so picker index n shows master-data entry n-1.
        /// </summary>
        public ObservableCollection<string> StatusOptionList { get; set; }
        public ObservableCollection<string> OccupationOptionList { get; set; }
        public ObservableCollection<string> PositionNameOptionList { get; set; }
        public ObservableCollection<string> TypeOfBizOptionList { get; set; }
        public ObservableCollection<string> GroupOfWorkPlaceBusinessOptionList { get; set; }
        public ObservableCollection<string> WorkPlaceBusinessOptionList { get; set; }
        public ObservableCollection<string> IncomeOptionList { get; set; }
        public ObservableCollection<string> CountryOfIncomeOptionList { get; set; }
        public ObservableCollection<string> SourceOfIncomeOptionList { get; set; }
        /// <summary>
        /// Despite the Txt prefix, this holds picker options from master data "15" for the
        /// country-other field. The ID chosen there is kept in TxTPleaseSpecify.
        /// </summary>
        public ObservableCollection<string> TxtPersonalCountryOfIncomeOther { get; set; }

        private string _txtPositionName;
        /// <summary>
        /// Holds the position's display name, not its ID. It is required only when
        /// MFAODetail.PositionDepartment is true, and it is cleared when the chosen occupation has
        /// no position.
        /// </summary>
        public string TxtPositionName
        {
            get { return _txtPositionName; }
            set
            {
                _txtPositionName = value;
                OnPropertyChanged("TxtPositionName");
            }
        }
        private string _txtPersonalWorkPlaceName;
        /// <summary>
        /// Free text typed by the user and always required by CheckPersonalInfo. SetDropdownList
        /// also uses it as the condition for preselecting the group and work-place pickers.
        /// </summary>
        public string TxtPersonalWorkPlaceName
        {
            get { return _txtPersonalWorkPlaceName; }
            set
            {
                _txtPersonalWorkPlaceName = value;
                OnPropertyChanged("TxtPersonalWorkPlaceName");
            }
        }
        private string _txtPersonalOccupationOther;
        /// <summary>
        /// Free text required only when TxtPersonalOccupation equals OccupationOtherCode; saved as
        /// MFAODetail.OccupationOther.
        /// </summary>
        public string TxtPersonalOccupationOther
        {
            get { return _txtPersonalOccupationOther; }
            set
            {
                _txtPersonalOccupationOther = value;
                OnPropertyChanged("TxtPersonalOccupationOther");
            }
        }
        private string _txtPersonalTypeOfBizOther;
        /// <summary>
        /// Free text required only when TxtPersonalTypeOfBiz equals BusinessTypeOtherCode; saved as
        /// BussinessTypeOther.
        /// </summary>
        public string TxtPersonalTypeOfBizOther
        {
            get { return _txtPersonalTypeOfBizOther; }
            set
            {
                _txtPersonalTypeOfBizOther = value;
                OnPropertyChanged("TxtPersonalTypeOfBizOther");
            }
        }
        private string _txtPersonalSourceOfIncomeOther;
        /// <summary>
        /// Free text required only when TxtPersonalSourceOfIncome equals SourceOfIncomeOtherCode;
        /// saved as IncomeSourceOther.
        /// </summary>
        public string TxtPersonalSourceOfIncomeOther
        {
            get { return _txtPersonalSourceOfIncomeOther; }
            set
            {
                _txtPersonalSourceOfIncomeOther = value;
                OnPropertyChanged("TxtPersonalSourceOfIncomeOther");
            }
        }
        private string _txtPersonalIncome;
        /// <summary>
        /// Holds an income ListOfValueID, which is always required; SetDropdownList matches it
        /// against master data "5" to preselect the income picker.
        /// </summary>
        public string TxtPersonalIncome
        {
            get { return _txtPersonalIncome; }
            set
            {
                _txtPersonalIncome = value;
                OnPropertyChanged("TxtPersonalIncome");
            }
        }
        private string _txtPersonalIncome2;
        /// <summary>
        /// Copied to MFAODetail.IncomeRM in KeepInfoToEntity; no check is made on it here.
        /// </summary>
        public string TxtPersonalIncome2
        {
            get { return _txtPersonalIncome2; }
            set
            {
                _txtPersonalIncome2 = value;
                OnPropertyChanged("TxtPersonalIncome2");
            }
        }
        private int? _txtPersonalOccupationFlagType;
        /// <summary>
        /// When it equals 1, CheckPersonalInfo also requires a business type. It is saved as
        /// MFAODetail.OccupationFlagType.
        /// </summary>
        public int? TxtPersonalOccupationFlagType
        {
            get { return _txtPersonalOccupationFlagType; }
            set
            {
                _txtPersonalOccupationFlagType = value;
                OnPropertyChanged("TxtPersonalOccupationFlagType");
            }
        }
        private int? _txtPersonalOccupationFlagAddress;
        /// <summary>
        /// Copied to MFAODetail.OccupationFlagAddress; no check is made on it here.
        /// </summary>
        public int? TxtPersonalOccupationFlagAddress
        {
            get { return _txtPersonalOccupationFlagAddress; }
            set
            {
                _txtPersonalOccupationFlagAddress = value;
                OnPropertyChanged("TxtPersonalOccupationFlagAddress");
            }
        }
        private bool _positionDepartmentName;
        /// <summary>
        /// Set from the matched occupation's PositionDepartment flag. True shows the position row
        /// and makes the position required through MFAODetail.PositionDepartment.
        /// </summary>
        public bool PositionDepartmentName
        {
            get { return _positionDepartmentName; }
            set
            {
                _positionDepartmentName = value;
                OnPropertyChanged("PositionDepartmentName");
            }
        }
        private string _txtPersonalStatus;
        /// <summary>
        /// Holds the status ListOfValueID, not its display name. The status handler sets it to null
        /// when the placeholder is chosen, and CheckPersonalInfo then reports it as missing.
        /// </summary>
        public string TxtPersonalStatus
        {
            get { return _txtPersonalStatus; }
            set
            {
                _txtPersonalStatus = value;
                OnPropertyChanged("TxtPersonalStatus");
            }
        }
        private string _txtPersonalOccupation;
        /// <summary>
        /// Holds the occupation ListOfValueID. It is compared with OccupationOtherCode during
        /// validation and rewritten only in the saved copy by KeepInfoToEntity.
        /// </summary>
        public string TxtPersonalOccupation
        {
            get { return _txtPersonalOccupation; }
            set
            {
                _txtPersonalOccupation = value;
                OnPropertyChanged("TxtPersonalOccupation");
            }
        }
        private string _txtPersonalTypeOfBiz;
        /// <summary>
        /// Business type ListOfValueID. It is required only when TxtPersonalOccupationFlagType is
        /// 1, and it is compared with BusinessTypeOtherCode.
        /// </summary>
        public string TxtPersonalTypeOfBiz
        {
            get { return _txtPersonalTypeOfBiz; }
            set
            {
                _txtPersonalTypeOfBiz = value;
                OnPropertyChanged("TxtPersonalTypeOfBiz");
            }
        }
        private string _txtPersonalGroupOfWorkPlaceBusiness;
        /// <summary>
        /// Group ID that is also read as an integer to filter the work-place business list by
        /// Order.
        /// </summary>
        public string TxtPersonalGroupOfWorkPlaceBusiness
        {
            get { return _txtPersonalGroupOfWorkPlaceBusiness; }
            set
            {
                _txtPersonalGroupOfWorkPlaceBusiness = value;
                OnPropertyChanged("TxtPersonalGroupOfWorkPlaceBusiness");
            }
        }
        private string _txtPersonalWorkPlaceBusiness;
        public string TxtPersonalWorkPlaceBusiness
        {
            get { return _txtPersonalWorkPlaceBusiness; }
            set
            {
                _txtPersonalWorkPlaceBusiness = value;
                OnPropertyChanged("TxtPersonalWorkPlaceBusiness");
            }
        }
        private string _txtPersonalCountryOfIncome;
        /// <summary>
        /// Country-of-income ListOfValueID. When it equals CountryOfIncomeOtherCode,
        /// TxTPleaseSpecify must also be set.
        /// </summary>
        public string TxtPersonalCountryOfIncome
        {
            get { return _txtPersonalCountryOfIncome; }
            set
            {
                _txtPersonalCountryOfIncome = value;
                OnPropertyChanged("TxtPersonalCountryOfIncome");
            }
        }
        private string _txtPersonalSourceOfIncome;
        public string TxtPersonalSourceOfIncome
        {
            get { return _txtPersonalSourceOfIncome; }
            set
            {
                _txtPersonalSourceOfIncome = value;
                OnPropertyChanged("TxtPersonalSourceOfIncome");
            }
        }
        private string _txTPleaseSpecify;
        /// <summary>
        /// ListOfValueID chosen from the country-other list. It is required only when the country
        /// of income holds the other code, and it is saved as IncomeSourceCountryOther.
        /// </summary>
        public string TxTPleaseSpecify
        {
            get { return _txTPleaseSpecify; }
            set
            {
                _txTPleaseSpecify = value;
                OnPropertyChanged("TxTPleaseSpecify");
            }
        }
        private string _categoryOcc;
        /// <summary>
        /// Category of the matched occupation. SetDropdownList reads it to narrow the position
        /// list, so the occupation section must run first.
        /// </summary>
        public string CategoryOcc
        {
            get { return _categoryOcc; }
            set
            {
                _categoryOcc = value;
                OnPropertyChanged("CategoryOcc");
            }
        }
        #endregion

        /// <summary>
        /// The order of steps matters. InitializeComponent creates the named pickers that
        /// SetDropdownList writes to, and BindingContext = this binds the XAML to the properties
        /// above. The four fields must be stored before SetDropdownList because it reads LOVData
        /// and MFAOInfo.
        /// </summary>
        public FlipRegisterPage2Personal(CustInfoBusEntity CustInfo, FlipInfoEntity MFAOInfo, MasterDataList LOVData, AccountList AccountList)
        {
            InitializeComponent();
            // Hides the navigation bar; going back is handled by btnBack_Clicked through
            // NavigationUtils.
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            this.CustInfo = CustInfo;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.AccountList = AccountList;
            SetDropdownList();
        }

        /// <summary>
        /// Builds the option list for each picker from its master-data ID, inserts a placeholder at
        /// index 0, and preselects an entry when the matching property is not blank. Sections run
        /// top to bottom because the occupation section sets CategoryOcc, which the position
        /// section reads. Any exception jumps to the catch, and every later section is then
        /// skipped.
        /// </summary>
        private void SetDropdownList()
        {
            try
            {
                // With no master data, no list is built and the pickers stay empty. Each section
                // below also skips itself when its ID is not found.
                if (this.LOVData != null && this.LOVData.MasterData != null && this.LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity MasterData_Status = this.LOVData.MasterData.Find(x => x.MasterDataID == "1");
                    if (MasterData_Status != null)
                    {
                        StatusOptionList = new ObservableCollection<string>(MasterData_Status.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        // The placeholder shifts every real entry one place down in the picker.
                        this.StatusOptionList.Insert(0, MFAOResources.txtAddSelected);
                        if (!this.TxtPersonalStatus.IsNullOrEmptyOrWhiteSpace())
                        {
                            // "D" and "W" are matched case-insensitively and replaced by "U" in
                            // the property itself, so both the lookup and the later save use "U".
                            if (this.TxtPersonalStatus.ToUpper() == "D" || this.TxtPersonalStatus.ToUpper() == "W")
                            {
                                this.TxtPersonalStatus = "U";
                            }
                            ListOfValueEntity tempStatus = MasterData_Status.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == this.TxtPersonalStatus);
                            if (tempStatus != null)
                            {
                                // The entry's Order is used directly as the picker index. The
                                // right item is selected only when Order equals the entry's list
                                // position plus one for the placeholder.
                                PickerStatus.SelectedIndex = tempStatus.Order;
                            }
                        }
                        this.OnPropertyChanged("StatusOptionList");
                    }

                    MFAOMasterDataValueEntity MasterData_Occupation = this.LOVData.MasterData.Find(x => x.MasterDataID == "3");
                    if (MasterData_Occupation != null)
                    {
                        OccupationOptionList = new ObservableCollection<string>(MasterData_Occupation.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        this.OccupationOptionList.Insert(0, MFAOResources.txtAddSelected);
                        if (!this.TxtPersonalOccupation.IsNullOrEmptyOrWhiteSpace())
                        {
                            ListOfValueEntity tempOccupation = MasterData_Occupation.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == this.TxtPersonalOccupation);
                            if (tempOccupation != null)
                            {
                                // Copies the flag and category from the occupation so the position
                                // section further down can read CategoryOcc.
                                this.PositionDepartmentName = tempOccupation.PositionDepartment;
                                this.CategoryOcc = tempOccupation.CategoryOcc;
                                if (this.PositionDepartmentName == true)
                                {
                                    // Shows the position row and writes the flag to the detail,
                                    // where CheckPersonalInfo reads it to decide whether a
                                    // position is required.
                                    this.STPositionName.IsVisible = true;
                                    this.MFAOInfo.MFAODetail.PositionDepartment = true;
                                }
                                else
                                {
                                    this.STPositionName.IsVisible = false;
                                    this.MFAOInfo.MFAODetail.PositionDepartment = false;
                                    // Clears any position left from an earlier occupation when the
                                    // matched occupation has none.
                                    this.TxtPositionName = "";
                                }
                                // The index is found by display name in the option list,
                                // placeholder included, so no offset is needed. Example: for
                                // options [placeholder, "A", "B"] and occupation "B", idx 0 and 1
                                // each increment the counter, the loop breaks at idx 2, and
                                // SelectedIndex becomes 2.
                                int iSelectedOccupation = 0;
                                for (int idx = 0; idx < this.OccupationOptionList.Count(); idx++)
                                {
                                    if (this.OccupationOptionList[idx] == tempOccupation.ValueName)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        iSelectedOccupation++;
                                    }
                                }
                                PickerOccupation.SelectedIndex = iSelectedOccupation;
                            }
                        }
                        this.OnPropertyChanged("OccupationOptionList");
                    }

                    #region PositionName
                    MFAOMasterDataValueEntity MasterData_Position = LOVData.MasterData.Find(x => x.MasterDataID == "16");
                    if (MasterData_Position != null)
                    {
                        // Positions are narrowed to those whose Description equals CategoryOcc. A
                        // null category, or "ALL" in any letter case, keeps the full list.
                        // Example: with CategoryOcc "X", only positions described as "X" are
                        // offered.
                        if (this.CategoryOcc != null && this.CategoryOcc.ToUpper() != "ALL")
                        {
                            List<ListOfValueEntity> PositionCategoryOcc = MasterData_Position.MasterDataValue.ListOfValues.FindAll(x => x.Description == this.CategoryOcc);
                            this.PositionNameOptionList = new ObservableCollection<string>(PositionCategoryOcc.Select(x => x.ValueName));
                        }
                        else
                        {
                            this.PositionNameOptionList = new ObservableCollection<string>(MasterData_Position.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        }

                        this.PositionNameOptionList.Insert(0, MFAOResources.txtAddSelected);
                        if (!this.TxtPositionName.IsNullOrEmptyOrWhiteSpace())
                        {
                            // The saved position is found by the detail's Position ID, then
                            // matched by display name in the possibly filtered option list.
                            ListOfValueEntity tempPosition = MasterData_Position.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == this.MFAOInfo.MFAODetail.Position);

                            if (tempPosition != null)
                            {
                                int iSelectedPosition = 0;
                                for (int idx = 0; idx < this.PositionNameOptionList.Count(); idx++)
                                {
                                    if (this.PositionNameOptionList[idx] == tempPosition.ValueName)
                                    {
                                        // On a name match, the display name is written back to
                                        // both the property and MFAODetail.PositionN before the
                                        // index is used.
                                        this.TxtPositionName = tempPosition.ValueName;
                                        this.MFAOInfo.MFAODetail.PositionN = tempPosition.ValueName;
                                        break;
                                    }
                                    else
                                    {
                                        iSelectedPosition++;
                                    }
                                }
                                PickerPositionName.SelectedIndex = iSelectedPosition;
                            }
                        }
                        this.OnPropertyChanged("PositionNameOptionList");
                    }
                    #endregion

                    #region Type of Business
                    MFAOMasterDataValueEntity MasterData_TypeOfBiz = LOVData.MasterData.Find(x => x.MasterDataID == "4");
                    if (MasterData_TypeOfBiz != null)
                    {
                        TypeOfBizOptionList = new ObservableCollection<string>(MasterData_TypeOfBiz.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        this.TypeOfBizOptionList.Insert(0, MFAOResources.txtAddSelected);
                        if (!this.TxtPersonalTypeOfBiz.IsNullOrEmptyOrWhiteSpace())
                        {
                            ListOfValueEntity tempTypeOfBiz = MasterData_TypeOfBiz.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == this.TxtPersonalTypeOfBiz);
                            if (tempTypeOfBiz != null)
                            {
                                PickerTypeOfBiz.SelectedIndex = tempTypeOfBiz.Order;
                            }
                        }
                        this.OnPropertyChanged("TypeOfBizOptionList");
                    }
                    #endregion

                    #region GroupOfWorkPlaceBusiness
                    MFAOMasterDataValueEntity MasterData_GroupOfWorkPlaceBusiness = this.LOVData.MasterData.Find(x => x.MasterDataID == "14");
                    if (MasterData_GroupOfWorkPlaceBusiness != null)
                    {
                        GroupOfWorkPlaceBusinessOptionList = new ObservableCollection<string>(MasterData_GroupOfWorkPlaceBusiness.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        this.GroupOfWorkPlaceBusinessOptionList.Insert(0, MFAOResources.txtAddSelected);
                        if (!this.TxtPersonalWorkPlaceName.IsNullOrEmptyOrWhiteSpace())
                        {
                            ListOfValueEntity tempGroupOfWorkPlaceBusiness = MasterData_GroupOfWorkPlaceBusiness.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == this.TxtPersonalGroupOfWorkPlaceBusiness);
                            if (tempGroupOfWorkPlaceBusiness != null)
                            {
                                PickerGroupOfWorkPlaceBusiness.SelectedIndex = tempGroupOfWorkPlaceBusiness.Order;
                            }
                        }
                        this.OnPropertyChanged("GroupOfWorkPlaceBusinessOptionList");
                    }
                    #endregion

                    #region WorkPlaceBusiness
                    MFAOMasterDataValueEntity MasterData_WorkPlaceBusiness = this.LOVData.MasterData.Find(x => x.MasterDataID == "13");
                    if (MasterData_WorkPlaceBusiness != null)
                    {
                        // Keeps only entries whose Order equals the group value read as an
                        // integer. Convert.ToInt32 returns 0 for a null string, so before a group
                        // is chosen only Order 0 entries appear. Example: group "3" offers entries
                        // with Order 3. A non-numeric group makes Convert throw, and the outer
                        // catch skips the income and country sections.
                        List<ListOfValueEntity> templistWorkPlace = MasterData_WorkPlaceBusiness.MasterDataValue.ListOfValues.FindAll(x => x.Order == Convert.ToInt32(this.TxtPersonalGroupOfWorkPlaceBusiness));

                        this.WorkPlaceBusinessOptionList = new ObservableCollection<string>(templistWorkPlace.Select(x => x.ValueName));
                        this.WorkPlaceBusinessOptionList.Insert(0, MFAOResources.txtAddSelected);
                        if (!this.TxtPersonalWorkPlaceName.IsNullOrEmptyOrWhiteSpace())
                        {
                            ListOfValueEntity tempWorkPlaceBusiness = MasterData_WorkPlaceBusiness.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == this.TxtPersonalWorkPlaceBusiness);
                            if (tempWorkPlaceBusiness != null)
                            {
                                PickerWorkPlaceBusiness.SelectedIndex = tempWorkPlaceBusiness.Order;
                            }
                        }
                        this.OnPropertyChanged("WorkPlaceBusinessOptionList");
                    }
                    #endregion

                    #region Income
                    MFAOMasterDataValueEntity MasterData_Income = this.LOVData.MasterData.Find(x => x.MasterDataID == "5");
                    if (MasterData_Income != null)
                    {
                        IncomeOptionList = new ObservableCollection<string>(MasterData_Income.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        this.IncomeOptionList.Insert(0, MFAOResources.txtAddSelected);
                        if (!this.TxtPersonalIncome.IsNullOrEmptyOrWhiteSpace())
                        {
                            // Income preselection looks up the saved income value.
                            ListOfValueEntity tempIncome = MasterData_Income.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == this.TxtPersonalIncome);
                            if (tempIncome != null)
                            {
                                PickerIncome.SelectedIndex = tempIncome.Order;
                            }
                        }
                        this.OnPropertyChanged("IncomeOptionList");
                    }
                    #endregion

                    #region CountryIncome
                    // Country of income comes from master data "6"; the separate country-other
                    // list below comes from "15".
                    MFAOMasterDataValueEntity MasterData_Country = this.LOVData.MasterData.Find(x => x.MasterDataID == "6");
                    if (MasterData_Country != null)
                    {
                        CountryOfIncomeOptionList = new ObservableCollection<string>(MasterData_Country.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        this.CountryOfIncomeOptionList.Insert(0, MFAOResources.txtAddSelected);
                        if (!this.TxtPersonalCountryOfIncome.IsNullOrEmptyOrWhiteSpace())
                        {
                            ListOfValueEntity tempCountry = MasterData_Country.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == this.TxtPersonalCountryOfIncome);
                            if (tempCountry != null)
                            {
                                PickerCountryOfIncome.SelectedIndex = tempCountry.Order;
                            }
                        }
                        this.OnPropertyChanged("CountryOfIncomeOptionList");
                    }
                    #endregion

                    #region CountryIncomeOther
                    MFAOMasterDataValueEntity MasterData_CountryOther = this.LOVData.MasterData.Find(x => x.MasterDataID == "15");
                    if (MasterData_CountryOther != null)
                    {
                        // This collection feeds the country-other picker, while the ID chosen on
                        // it is kept in TxTPleaseSpecify and looked up against the same list.
                        this.TxtPersonalCountryOfIncomeOther = new ObservableCollection<string>(MasterData_CountryOther.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        this.TxtPersonalCountryOfIncomeOther.Insert(0, MFAOResources.txtAddSelected);
                        if (!this.TxTPleaseSpecify.IsNullOrEmptyOrWhiteSpace())
                        {
                            ListOfValueEntity tempCountry = MasterData_CountryOther.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == this.TxTPleaseSpecify);
                            if (tempCountry != null)
                            {
                                this.EntryPersonalCountryOfIncomeOther.SelectedIndex = tempCountry.Order;
                            }
                        }
                        // The name given here must match the collection property's name, or the
                        // bound picker will not see the new list.
                        this.OnPropertyChanged("TxtPersonalCountryOfIncomeOther");
                    }
                    #endregion

                    #region IncomeSource
                    MFAOMasterDataValueEntity MasterData_IncomeSource = this.LOVData.MasterData.Find(x => x.MasterDataID == "7");
                    if (MasterData_IncomeSource != null)
                    {
                        SourceOfIncomeOptionList = new ObservableCollection<string>(MasterData_IncomeSource.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        this.SourceOfIncomeOptionList.Insert(0, MFAOResources.txtAddSelected);
                        if (!this.TxtPersonalSourceOfIncome.IsNullOrEmptyOrWhiteSpace())
                        {
                            ListOfValueEntity tempIncomeSource = MasterData_IncomeSource.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == this.TxtPersonalSourceOfIncome);
                            if (tempIncomeSource != null)
                            {
                                PickerSourceOfIncome.SelectedIndex = tempIncomeSource.Order;
                            }
                        }
                        this.OnPropertyChanged("SourceOfIncomeOptionList");
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Validates, copies and clears the detail, then sends it on a background task. The task is
        /// not awaited, so the click handler returns while the save is still running.
        /// </summary>
        private void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Records the click before validation, so it is posted even when the form is
                // incomplete.
                PrinoMex.Current.PostEvent("UpgradeMf", "ClickUpgradeMfPersonalInformation2Accept", "Y");
                bool? isCheck = CheckPersonalInfo();
                // The pattern match handles the nullable result; only an explicit true continues.
                if (isCheck is bool && (bool)isCheck == true)
                {
                    // The copy must come before the clear and the send, because FlipKeepInfoToTemp
                    // sends MFAOInfo.MFAODetail as it stands at that moment.
                    KeepInfoToEntity();
                    SetDataMFAOInfo2();
                    // The call runs on the thread pool, so the navigation and alerts that follow
                    // are marshalled back with Device.BeginInvokeOnMainThread because they touch
                    // the UI.
                    Task t = Task.Run(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);

                        this.statusTransactionState = await PrinoMex.Current.Connection.FlipKeepInfoToTemp(transactionID, MFAOInfo.MFAODetail);

                        // The waiting sign is removed before the result is examined, so it
                        // disappears in all three outcomes.
                        FullWaitingSign.RemoveWaitingSign(this);
                        try
                        {
                            // A true result opens the address page with the same entities and the
                            // empty FullAddress. Otherwise IsUnsuccessPage opens the error page
                            // with the server's message, and any other case shows a generic alert.
                            if (statusTransactionState.Result == true)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterPage5Address(this.CustInfo, this.MFAOInfo, this.LOVData, FullAddress, this.AccountList));
                                });
                            }
                            else if (statusTransactionState.IsUnsuccessPage == true)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(this.statusTransactionState.ErrorMessage, MFAOResources.flip_message_unsuccess, null, false, false, null));
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                });
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    });
                }
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Pops without saving; entered values remain only in this page's properties.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Checks every required field without stopping at the first failure, so each empty field's
        /// line turns red in one pass, followed by a single alert. An exception also returns false.
        /// </summary>
        private bool? CheckPersonalInfo()
        {
            try
            {
                var Next = true;
                if (this.TxtPersonalStatus.IsNullOrWhiteSpace())
                {
                    Next = false;
                    PickerStatus.ModeLineColor = ColorLineEntry.Red;
                }

                if (this.TxtPersonalOccupation.IsNullOrWhiteSpace())
                {
                    Next = false;
                    PickerOccupation.ModeLineColor = ColorLineEntry.Red;
                }

                if (this.TxtPersonalWorkPlaceName.IsNullOrWhiteSpace())
                {
                    Next = false;
                    EntryPersonalWorkPlaceName.ModeLineColor = ColorLineEntry.Red;
                }

                // The position is required only when the detail's PositionDepartment flag is true;
                // SetDropdownList sets that flag from the occupation.
                if (this.TxtPositionName.IsNullOrWhiteSpace() && MFAOInfo.MFAODetail.PositionDepartment == true)
                {
                    Next = false;
                    this.PickerPositionName.ModeLineColor = ColorLineEntry.Red;
                }

                if (this.TxtPersonalGroupOfWorkPlaceBusiness.IsNullOrWhiteSpace())
                {
                    Next = false;
                    this.PickerGroupOfWorkPlaceBusiness.ModeLineColor = ColorLineEntry.Red;
                }

                if (this.TxtPersonalWorkPlaceBusiness.IsNullOrWhiteSpace())
                {
                    Next = false;
                    PickerWorkPlaceBusiness.ModeLineColor = ColorLineEntry.Red;
                }

                if (this.TxtPersonalIncome.IsNullOrWhiteSpace())
                {
                    Next = false;
                    this.PickerIncome.ModeLineColor = ColorLineEntry.Red;
                }

                if (this.TxtPersonalCountryOfIncome.IsNullOrWhiteSpace())
                {
                    Next = false;
                    this.PickerCountryOfIncome.ModeLineColor = ColorLineEntry.Red;
                }

                if (this.TxtPersonalSourceOfIncome.IsNullOrWhiteSpace())
                {
                    Next = false;
                    this.PickerSourceOfIncome.ModeLineColor = ColorLineEntry.Red;
                }

                // Each free-text field is required only when its picker holds the other code.
                // Example: occupation "99" with an empty TxtPersonalOccupationOther fails and
                // marks that entry red.
                if (TxtPersonalOccupation == OccupationOtherCode && TxtPersonalOccupationOther.IsNullOrWhiteSpace())
                {
                    Next = false;
                    EntryPersonalOccupationOther.ModeLineColor = ColorLineEntry.Red;
                }

                if (TxtPersonalTypeOfBiz == BusinessTypeOtherCode && TxtPersonalTypeOfBizOther.IsNullOrWhiteSpace())
                {
                    Next = false;
                    EntryPersonalTypeOfBizOther.ModeLineColor = ColorLineEntry.Red;
                }

                if (TxtPersonalCountryOfIncome == CountryOfIncomeOtherCode && TxTPleaseSpecify.IsNullOrWhiteSpace())
                {
                    Next = false;
                    EntryPersonalCountryOfIncomeOther.ModeLineColor = ColorLineEntry.Red;
                }

                if (TxtPersonalSourceOfIncome == SourceOfIncomeOtherCode && TxtPersonalSourceOfIncomeOther.IsNullOrWhiteSpace())
                {
                    Next = false;
                    EntryPersonalSourceOfIncomeOther.ModeLineColor = ColorLineEntry.Red;
                }

                // A flag type of 1 from the occupation makes the business type picker required.
                if (TxtPersonalOccupationFlagType == 1 && TxtPersonalTypeOfBiz.IsNullOrWhiteSpace())
                {
                    Next = false;
                    this.PickerTypeOfBiz.ModeLineColor = ColorLineEntry.Red;
                }

                if (Next == false)
                {
                    // The alert is not awaited, so the method returns false while the alert is
                    // still showing.
                    this.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                }

                return Next;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies every form property into MFAOInfo.MFAODetail: picker values as ListOfValueIDs,
        /// typed fields as entered. An exception stops the copy partway and is swallowed.
        /// </summary>
        private void KeepInfoToEntity()
        {
            try
            {
                MFAOInfo.MFAODetail.Status = TxtPersonalStatus;
                MFAOInfo.MFAODetail.Occupation = TxtPersonalOccupation;
                MFAOInfo.MFAODetail.OccupationOther = TxtPersonalOccupationOther;
                MFAOInfo.MFAODetail.OccupationFlagAddress = TxtPersonalOccupationFlagAddress;
                MFAOInfo.MFAODetail.OccupationFlagType = TxtPersonalOccupationFlagType;
                MFAOInfo.MFAODetail.WorkPlaceName = TxtPersonalWorkPlaceName;
                MFAOInfo.MFAODetail.BussinessType = TxtPersonalTypeOfBiz;
                MFAOInfo.MFAODetail.BussinessTypeOther = TxtPersonalTypeOfBizOther;
                MFAOInfo.MFAODetail.GroupOfWorkPlaceBusiness = TxtPersonalGroupOfWorkPlaceBusiness;
                MFAOInfo.MFAODetail.WorkPlaceBusiness = TxtPersonalWorkPlaceBusiness;
                MFAOInfo.MFAODetail.Income = TxtPersonalIncome;
                MFAOInfo.MFAODetail.IncomeRM = TxtPersonalIncome2;
                MFAOInfo.MFAODetail.IncomeSourceCountry = TxtPersonalCountryOfIncome;
                MFAOInfo.MFAODetail.IncomeSourceCountryOther = TxTPleaseSpecify;
                MFAOInfo.MFAODetail.IncomeSource = TxtPersonalSourceOfIncome;
                MFAOInfo.MFAODetail.IncomeSourceOther = TxtPersonalSourceOfIncomeOther;
                // The rewrite happens after the copy, so only the detail holds "C07" while
                // TxtPersonalOccupation keeps "C03".
                if (MFAOInfo.MFAODetail.Occupation == "C03")
                {
                    MFAOInfo.MFAODetail.Occupation = "C07";
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Sets the spouse fields and all three child slots to null, so the detail sent by
        /// FlipKeepInfoToTemp carries none of what those fields held.
        /// </summary>
        private void SetDataMFAOInfo2()
        {
            MFAOInfo.MFAODetail.SpouseTitleName = null;
            MFAOInfo.MFAODetail.SpouseTitleNameOther = null;
            MFAOInfo.MFAODetail.SpouseNameThai = null;
            MFAOInfo.MFAODetail.SpouseLastnameThai = null;
            MFAOInfo.MFAODetail.SpouseNameEnglish = null;
            MFAOInfo.MFAODetail.SpouseLastnameEnglish = null;
            MFAOInfo.MFAODetail.SpouseGender = null;
            MFAOInfo.MFAODetail.SpouseCitizenID = null;
            MFAOInfo.MFAODetail.ChildTitleName1 = null;
            MFAOInfo.MFAODetail.ChildTitleName1Other = null;
            MFAOInfo.MFAODetail.ChildName1 = null;
            MFAOInfo.MFAODetail.ChildLastname1 = null;
            MFAOInfo.MFAODetail.ChildCitizenID1 = null;
            MFAOInfo.MFAODetail.ChildTitleName2 = null;
            MFAOInfo.MFAODetail.ChildTitleName2Other = null;
            MFAOInfo.MFAODetail.ChildName2 = null;
            MFAOInfo.MFAODetail.ChildLastname2 = null;
            MFAOInfo.MFAODetail.ChildCitizenID2 = null;
            MFAOInfo.MFAODetail.ChildTitleName3 = null;
            MFAOInfo.MFAODetail.ChildTitleName3Other = null;
            MFAOInfo.MFAODetail.ChildName3 = null;
            MFAOInfo.MFAODetail.ChildLastname3 = null;
            MFAOInfo.MFAODetail.ChildCitizenID3 = null;
        }

        /// <summary>
        /// Maps a picker index to a status ID. Index 0 (the placeholder) or missing master data
        /// sets the status to null, which CheckPersonalInfo reports. Otherwise the display name at
        /// that index is looked up in master data "1"; if two entries share a name, Find returns
        /// the first.
        /// </summary>
        private void PersonalStatus_OnSelectedIndexChanged(object sender, Views.Custom.SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("UpgradeMf", "UpgradeMfPersonalInformation2Status", "Y");
                if (e.SelectedIndex > 0 && this.LOVData != null && this.LOVData.MasterData != null && this.LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity MasterData_Status = this.LOVData.MasterData.Find(x => x.MasterDataID == "1");
                    string statusSelected = this.StatusOptionList[e.SelectedIndex];
                    ListOfValueEntity tempStatus = MasterData_Status.MasterDataValue.ListOfValues.Find(x => x.ValueName == statusSelected);
                    this.TxtPersonalStatus = tempStatus.ListOfValueID;
                }
                else
                {
                    this.TxtPersonalStatus = null;
                }
            }
            catch (Exception ex)
            {

            }


        }

    }
}
