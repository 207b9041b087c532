using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.BLL;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Providers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOInfo1Personal_2 : ContentPage
    {
        #region Page state
        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress = new MFAOFullAddress();
        public ResultEntity statusTransactionState;
        private int transactionID = 4;

        // ListOfValueID of the "other" entry in each master data list; choosing it opens the
        // matching free-text field or country picker.
        private const string OccupationOtherCode = "99";
        private const string BusinessTypeOtherCode = "99";
        private const string SourceOfIncomeOtherCode = "99";
        private const string CountryOfIncomeOtherCode = "99";

        public ObservableCollection<string> StatusOptionList { get; set; }
        public ObservableCollection<string> OccupationOptionList { get; set; }
        public ObservableCollection<string> PositionNameOptionList { get; set; }
        public ObservableCollection<string> TypeOfBizOptionList { get; set; }
        public ObservableCollection<string> GroupOfWorkPlaceBusinessOptionList { get; set; }
        public ObservableCollection<string> WorkPlaceBusinessOptionList { get; set; }
        public ObservableCollection<string> IncomeOptionList { get; set; }
        public ObservableCollection<string> CountryOfIncomeOptionList { get; set; }
        public ObservableCollection<string> SourceOfIncomeOptionList { get; set; }
        public ObservableCollection<string> AllCountryList { get; set; }

        private string _txtPositionName;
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
        public bool PositionDepartmentName
        {
            get { return _positionDepartmentName; }
            set
            {
                _positionDepartmentName = value;
                OnPropertyChanged("PositionDepartmentName");
            }
        }
        private string _txtCountryIncomeOther;
        public string TxtCountryIncomeOther
        {
            get { return _txtCountryIncomeOther; }
            set
            {
                _txtCountryIncomeOther = value;
                OnPropertyChanged("TxtCountryIncomeOther");
            }
        }
        #endregion

        public MFAOInfo1Personal_2(CustInfoBusEntity CustInfo, MFAOInfoEntity MFAOInfo, MasterDataList LOVData, AccountList AccountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            this.CustInfo = CustInfo;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.AccountList = AccountList;
            SetDropdownList();
        }

        #region Function SetDropdownList
        private void SetDropdownList()
        {
            try
            {
                if (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    #region Set PersonalStatus DropdownList
                    MFAOMasterDataValueEntity PersonalStatus = LOVData.MasterData.Find(x => x.MasterDataID == "1");
                    if (PersonalStatus != null)
                    {
                        StatusOptionList = new ObservableCollection<String>(PersonalStatus.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        StatusOptionList.Insert(0, MFAOResources.txtAddSelected);

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtPersonalStatus))
                        {
                            if (TxtPersonalStatus.ToUpper() == "D" || TxtPersonalStatus.ToUpper() == "W")
                            {
                                TxtPersonalStatus = "U";
                            }
                            ListOfValueEntity tmpStatus = PersonalStatus.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtPersonalStatus);
                            if (tmpStatus != null)
                                PickerStatus.SelectedIndex = tmpStatus.Order;
                        }

                        OnPropertyChanged("StatusOptionList");
                    }
                    #endregion

                    #region Set OccupationOptionList DropdownList
                    MFAOMasterDataValueEntity TmpOccupationOptionList = LOVData.MasterData.Find(x => x.MasterDataID == "3");
                    if (TmpOccupationOptionList != null)
                    {
                        OccupationOptionList = new ObservableCollection<String>(TmpOccupationOptionList.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        OccupationOptionList.Insert(0, MFAOResources.txtAddSelected);

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtPersonalOccupation))
                        {
                            ListOfValueEntity tmpOccupation = TmpOccupationOptionList.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtPersonalOccupation);
                            if (tmpOccupation != null)
                            {
                                PositionDepartmentName = tmpOccupation.PositionDepartment;
                                CategoryOcc = tmpOccupation.CategoryOcc;

                                if (PositionDepartmentName)
                                {
                                    STPositionName.IsVisible = true;
                                    MFAOInfo.PositionDepartment = true;
                                }
                                else
                                {
                                    STPositionName.IsVisible = false;
                                    MFAOInfo.PositionDepartment = false;
                                    TxtPositionName = "";
                                }

                                int index = 0;
                                for (int i = 0; i < OccupationOptionList.Count(); i++)
                                {
                                    if (OccupationOptionList[i] == tmpOccupation.ValueName)
                                    {
                                        break;
                                    }
                                    index++;
                                }

                                PickerOccupation.SelectedIndex = index;
                            }
                        }
                        OnPropertyChanged("OccupationOptionList");
                    }
                    #endregion

                    #region Set PositionName DropdownList
                    MFAOMasterDataValueEntity TmpPositionNameOptionList = LOVData.MasterData.Find(x => x.MasterDataID == "16");
                    if (TmpPositionNameOptionList != null)
                    {
                        if (CategoryOcc != null)
                        {
                            if (CategoryOcc.ToUpper() != "ALL")
                            {
                                List<ListOfValueEntity> TmpPositionNameOptionListFilter = TmpPositionNameOptionList.MasterDataValue.ListOfValues.FindAll(x => x.Description == CategoryOcc);
                                PositionNameOptionList = new ObservableCollection<String>(TmpPositionNameOptionListFilter.Select(x => x.ValueName));
                            }
                            else
                            {
                                PositionNameOptionList = new ObservableCollection<String>(TmpPositionNameOptionList.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                            }

                            PositionNameOptionList.Insert(0, MFAOResources.txtAddSelected);

                            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtPositionName))
                            {
                                ListOfValueEntity tmpPositionName = TmpPositionNameOptionList.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == MFAOInfo.Position);
                                if (tmpPositionName != null)
                                {
                                    int index = 0;
                                    for (int i = 0; i < PositionNameOptionList.Count(); i++)
                                    {
                                        if (PositionNameOptionList[i] == tmpPositionName.ValueName)
                                        {
                                            TxtPositionName = tmpPositionName.ValueName;
                                            MFAOInfo.PositionN = tmpPositionName.ValueName;
                                            break;
                                        }
                                        index++;
                                    }

                                    PickerPositionName.SelectedIndex = index;
                                }
                            }
                        }
                        OnPropertyChanged("PositionNameOptionList");
                    }
                    #endregion

                    #region Set TypeOfBizOptionList DropdownList
                    MFAOMasterDataValueEntity TmpTypeOfBizOptionList = LOVData.MasterData.Find(x => x.MasterDataID == "4");
                    if (TmpTypeOfBizOptionList != null)
                    {
                        TypeOfBizOptionList = new ObservableCollection<String>(TmpTypeOfBizOptionList.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        TypeOfBizOptionList.Insert(0, MFAOResources.txtAddSelected);

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtPersonalTypeOfBiz))
                        {
                            ListOfValueEntity tmpTypeOfBiz = TmpTypeOfBizOptionList.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtPersonalTypeOfBiz);
                            if (tmpTypeOfBiz != null)
                                PickerTypeOfBiz.SelectedIndex = tmpTypeOfBiz.Order;
                        }
                        OnPropertyChanged("TypeOfBizOptionList");
                    }
                    #endregion

                    #region Set GroupOfWorkPlaceBusinessOptionList DropdownList
                    MFAOMasterDataValueEntity TmpGroupOfWorkPlaceBusinessOptionList = LOVData.MasterData.Find(x => x.MasterDataID == "14");
                    if (TmpGroupOfWorkPlaceBusinessOptionList != null)
                    {
                        GroupOfWorkPlaceBusinessOptionList = new ObservableCollection<String>(TmpGroupOfWorkPlaceBusinessOptionList.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        GroupOfWorkPlaceBusinessOptionList.Insert(0, MFAOResources.txtAddSelected);

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtPersonalWorkPlaceName))
                        {
                            ListOfValueEntity tmpGroupOfWorkPlaceBusinessOptionList = TmpGroupOfWorkPlaceBusinessOptionList.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtPersonalGroupOfWorkPlaceBusiness);
                            if (tmpGroupOfWorkPlaceBusinessOptionList != null)
                                PickerGroupOfWorkPlaceBusiness.SelectedIndex = tmpGroupOfWorkPlaceBusinessOptionList.Order;
                        }
                        OnPropertyChanged("GroupOfWorkPlaceBusinessOptionList");
                    }
                    #endregion

                    #region Set WorkPlaceBusinessOptionList DropdownList
                    MFAOMasterDataValueEntity TmpWorkPlaceBusinessOptionList = LOVData.MasterData.Find(x => x.MasterDataID == "13");
                    if (TmpWorkPlaceBusinessOptionList != null)
                    {
                        List<ListOfValueEntity> TmpWorkPlaceBusinessOptionListFilter = TmpWorkPlaceBusinessOptionList.MasterDataValue.ListOfValues.FindAll(x => x.Order == Convert.ToInt32(TxtPersonalGroupOfWorkPlaceBusiness));
                        WorkPlaceBusinessOptionList = new ObservableCollection<String>(TmpWorkPlaceBusinessOptionListFilter.Select(x => x.ValueName));
                        WorkPlaceBusinessOptionList.Insert(0, MFAOResources.txtAddSelected);

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtPersonalWorkPlaceName))
                        {
                            ListOfValueEntity tmpWorkPlaceBusinessOption = TmpWorkPlaceBusinessOptionList.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtPersonalWorkPlaceBusiness);
                            if (tmpWorkPlaceBusinessOption != null)
                                PickerWorkPlaceBusiness.SelectedIndex = tmpWorkPlaceBusinessOption.Order;
                        }
                        OnPropertyChanged("WorkPlaceBusinessOptionList");
                    }
                    #endregion

                    #region Set IncomeOptionList DropdownList
                    MFAOMasterDataValueEntity TmpIncomeOptionList = LOVData.MasterData.Find(x => x.MasterDataID == "5");
                    if (TmpIncomeOptionList != null)
                    {
                        IncomeOptionList = new ObservableCollection<String>(TmpIncomeOptionList.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        IncomeOptionList.Insert(0, MFAOResources.txtAddSelected);

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtPersonalIncome))
                        {
                            ListOfValueEntity tmpIncomeOptionList = TmpIncomeOptionList.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtPersonalIncome);
                            if (tmpIncomeOptionList != null)
                                PickerIncome.SelectedIndex = tmpIncomeOptionList.Order;
                        }
                        OnPropertyChanged("IncomeOptionList");
                    }
                    #endregion

                    #region Set CountryOfIncomeOptionList DropdownList
                    MFAOMasterDataValueEntity TmpCountryOfIncome = LOVData.MasterData.Find(x => x.MasterDataID == "6");
                    if (TmpCountryOfIncome != null)
                    {
                        CountryOfIncomeOptionList = new ObservableCollection<String>(TmpCountryOfIncome.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        CountryOfIncomeOptionList.Insert(0, MFAOResources.txtAddSelected);

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtPersonalCountryOfIncome))
                        {
                            ListOfValueEntity tmpCountryOfIncome = TmpCountryOfIncome.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtPersonalCountryOfIncome);
                            if (tmpCountryOfIncome != null)
                                PickerCountryOfIncome.SelectedIndex = tmpCountryOfIncome.Order;
                        }
                        OnPropertyChanged("CountryOfIncomeOptionList");
                    }
                    #endregion

                    #region Set SourceOfIncomeOptionList DropdownList
                    MFAOMasterDataValueEntity TmpSourceOfIncomeOptionList = LOVData.MasterData.Find(x => x.MasterDataID == "7");
                    if (TmpSourceOfIncomeOptionList != null)
                    {
                        SourceOfIncomeOptionList = new ObservableCollection<String>(TmpSourceOfIncomeOptionList.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        SourceOfIncomeOptionList.Insert(0, MFAOResources.txtAddSelected);

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtPersonalSourceOfIncome))
                        {
                            ListOfValueEntity tmpSourceOfIncome = TmpSourceOfIncomeOptionList.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtPersonalSourceOfIncome);
                            if (tmpSourceOfIncome != null)
                                PickerSourceOfIncome.SelectedIndex = tmpSourceOfIncome.Order;
                        }
                        OnPropertyChanged("SourceOfIncomeOptionList");
                    }
                    #endregion

                    #region Set AllCountryList DropdownList
                    MFAOMasterDataValueEntity AllCountry = LOVData.MasterData.Find(x => x.MasterDataID == "15");
                    if (AllCountry != null)
                    {
                        AllCountryList = new ObservableCollection<String>(AllCountry.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        AllCountryList.Insert(0, MFAOResources.txtAddSelected);

                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(TxtCountryIncomeOther))
                        {
                            ListOfValueEntity tmpSourceOfIncome = AllCountry.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtCountryIncomeOther);
                            if (tmpSourceOfIncome != null)
                                PickerAllCountryOfIncome.SelectedIndex = tmpSourceOfIncome.Order;
                        }
                        OnPropertyChanged("AllCountryList");
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
#if DEBUG
                throw (ex);
#endif
            }
        }
        #endregion

        #region Event Handlers

        #region Function PersonalStatus_OnSelectedIndexChanged
        private void PersonalStatus_OnSelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfStatus", "Y");
                if (e.SelectedIndex > 0 & LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    MFAOMasterDataValueEntity tmpStatus = LOVData.MasterData.Find(x => x.MasterDataID == "1");
                    string statusSelected = StatusOptionList[e.SelectedIndex];
                    ListOfValueEntity result = tmpStatus.MasterDataValue.ListOfValues.Find(x => x.ValueName == statusSelected);
                    TxtPersonalStatus = result.ListOfValueID;
                }
                else
                {
                    TxtPersonalStatus = null;
                }
            }
            catch (Exception ex)
            {
#if DEBUG
                throw (ex);
#endif
            }
        }
        #endregion

        #region Function btnNext_Clicked
        private void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("ApplyMf", "ClickApplyMfPersonalInformationMoreNext", "Y");
                var CheckPersonalInfoResult = CheckPersonalInfo();

                if (CheckPersonalInfoResult != null)
                {
                    if (CheckPersonalInfoResult == true)
                    {
                        KeepInfoToEntity();
                        SetDataMFAOInfo2();

#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                        #region Insert TempData
                        Task.Run(async () =>
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            statusTransactionState = await PrinoMex.Current.Connection.KeepInfoToTemp(transactionID, MFAOInfo);
                            FullWaitingSign.RemoveWaitingSign(this);

                            try
                            {
                                if (statusTransactionState.Result == true)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar((VisualElement)this, new MFAOInfo3Address(CustInfo, MFAOInfo, LOVData, FullAddress, AccountList));
                                    });
                                }
                                else if (statusTransactionState.IsUnsuccessPage == true)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar((VisualElement)this, new MFAOErrorPage(statusTransactionState.ErrorMessage));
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
#if DEBUG
                                throw (ex);
#endif
                            }
                        });
                        #endregion
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                    }
                }
            }
            catch (Exception ex)
            {
#if DEBUG
                throw (ex);
#endif
            }
        }
        #endregion

        #region Function btnBack_Clicked
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }
        #endregion

        #endregion

        #region Function CheckPersonalInfo
        private bool? CheckPersonalInfo()
        {
            try
            {
                bool returnResult = true;

                #region Check value of Dropdownlist
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalStatus))
                {
                    returnResult = false;
                    PickerStatus.ModeLineColor = ColorLineEntry.Red;
                }
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalOccupation))
                {
                    returnResult = false;
                    PickerOccupation.ModeLineColor = ColorLineEntry.Red;
                }
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalWorkPlaceName))
                {
                    returnResult = false;
                    EntryPersonalWorkPlaceName.ModeLineColor = ColorLineEntry.Red;
                }
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtPositionName) & MFAOInfo.PositionDepartment)
                {
                    returnResult = false;
                    PickerPositionName.ModeLineColor = ColorLineEntry.Red;
                }
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalGroupOfWorkPlaceBusiness))
                {
                    returnResult = false;
                    PickerGroupOfWorkPlaceBusiness.ModeLineColor = ColorLineEntry.Red;
                }
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalWorkPlaceBusiness))
                {
                    returnResult = false;
                    PickerWorkPlaceBusiness.ModeLineColor = ColorLineEntry.Red;
                }
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalIncome))
                {
                    returnResult = false;
                    PickerIncome.ModeLineColor = ColorLineEntry.Red;
                }
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalCountryOfIncome))
                {
                    returnResult = false;
                    PickerCountryOfIncome.ModeLineColor = ColorLineEntry.Red;
                }
                if (ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalSourceOfIncome))
                {
                    returnResult = false;
                    PickerSourceOfIncome.ModeLineColor = ColorLineEntry.Red;
                }
                if (TxtPersonalOccupation == OccupationOtherCode && ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalOccupationOther))
                {
                    returnResult = false;
                    EntryPersonalOccupationOther.ModeLineColor = ColorLineEntry.Red;
                }
                if (TxtPersonalTypeOfBiz == BusinessTypeOtherCode && ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalTypeOfBizOther))
                {
                    returnResult = false;
                    EntryPersonalTypeOfBizOther.ModeLineColor = ColorLineEntry.Red;
                }
                if (TxtPersonalSourceOfIncome == SourceOfIncomeOtherCode && ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalSourceOfIncomeOther))
                {
                    returnResult = false;
                    EntryPersonalSourceOfIncomeOther.ModeLineColor = ColorLineEntry.Red;
                }
                if (TxtPersonalOccupationFlagType == 1 && ExtentionStaticClass.IsNullOrWhiteSpace(TxtPersonalTypeOfBiz))
                {
                    returnResult = false;
                    PickerTypeOfBiz.ModeLineColor = ColorLineEntry.Red;
                }
                if (TxtPersonalCountryOfIncome == CountryOfIncomeOtherCode && ExtentionStaticClass.IsNullOrWhiteSpace(TxtCountryIncomeOther))
                {
                    returnResult = false;
                    PickerAllCountryOfIncome.ModeLineColor = ColorLineEntry.Red;
                }
                #endregion

                if (!returnResult)
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);

                return returnResult;
            }
            catch (Exception ex)
            {
#if DEBUG
                throw (ex);
#else
                return false;
#endif
            }
        }

        #endregion


        #region Function KeepInfoToEntity
        private void KeepInfoToEntity()
        {
            try
            {
                MFAOInfo.Status = TxtPersonalStatus;
                MFAOInfo.Occupation = TxtPersonalOccupation;
                MFAOInfo.OccupationOther = TxtPersonalOccupationOther;
                MFAOInfo.OccupationFlagAddress = TxtPersonalOccupationFlagAddress;
                MFAOInfo.OccupationFlagType = TxtPersonalOccupationFlagType;
                MFAOInfo.WorkPlaceName = TxtPersonalWorkPlaceName;
                MFAOInfo.BussinessType = TxtPersonalTypeOfBiz;
                MFAOInfo.BussinessTypeOther = TxtPersonalTypeOfBizOther;
                MFAOInfo.GroupOfWorkPlaceBusiness = TxtPersonalGroupOfWorkPlaceBusiness;
                MFAOInfo.WorkPlaceBusiness = TxtPersonalWorkPlaceBusiness;
                MFAOInfo.Income = TxtPersonalIncome;
                MFAOInfo.IncomeRM = TxtPersonalIncome2;
                MFAOInfo.IncomeSourceCountry = TxtPersonalCountryOfIncome;
                MFAOInfo.IncomeSourceCountryOther = TxtCountryIncomeOther;
                MFAOInfo.IncomeSource = TxtPersonalSourceOfIncome;
                MFAOInfo.IncomeSourceOther = TxtPersonalSourceOfIncomeOther;
                if (MFAOInfo.Occupation == "C03")
                {
                    MFAOInfo.Occupation = "C07";
                }
            }
            catch (Exception ex)
            {

#if DEBUG
                throw (ex);
#endif
            }
        }

        #endregion

        #region Function SetDataMFAOInfo2
        private void SetDataMFAOInfo2()
        {
            MFAOInfo.SpouseTitleName = null;
            MFAOInfo.SpouseTitleNameOther = null;
            MFAOInfo.SpouseNameThai = null;
            MFAOInfo.SpouseLastnameThai = null;
            MFAOInfo.SpouseNameEnglish = null;
            MFAOInfo.SpouseLastnameEnglish = null;
            MFAOInfo.SpouseGender = null;
            MFAOInfo.SpouseCitizenID = null;
            MFAOInfo.ChildTitleName1 = null;
            MFAOInfo.ChildTitleName1Other = null;
            MFAOInfo.ChildName1 = null;
            MFAOInfo.ChildLastname1 = null;
            MFAOInfo.ChildCitizenID1 = null;
            MFAOInfo.ChildTitleName2 = null;
            MFAOInfo.ChildTitleName2Other = null;
            MFAOInfo.ChildName2 = null;
            MFAOInfo.ChildLastname2 = null;
            MFAOInfo.ChildCitizenID2 = null;
            MFAOInfo.ChildTitleName3 = null;
            MFAOInfo.ChildTitleName3Other = null;
            MFAOInfo.ChildName3 = null;
            MFAOInfo.ChildLastname3 = null;
            MFAOInfo.ChildCitizenID3 = null;
        }

        #endregion
    }
}
