/*
 * Drives the beneficiary step of a registration flow: the page binds its own properties to the
 * XAML form, fills them from the saved MFAOInfo detail, and builds picker lists from LOVData. On
 * the first OnAppearing, Loading moves to the main thread and runs MainLoadForm before
 * SetDropdownList, so the saved title and card-type IDs are already set when the pickers are
 * preselected. Address fields can be replaced later by the "benefit-edit-address" message, which
 * the constructor subscribes to. The Next button checks that an owner or other choice is made and
 * checks the expiry date, then saves and moves on; Back only pops the page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlipRegisterPage8Benefit : ContentPage
    {
        /// <summary>
        /// Set to 4 in edit_Tapped just before it is passed to the MFAOEditAddress constructor.
        /// </summary>
        public int code;

        /// <summary>
        /// These references are handed in by the constructor and shared with the caller; MFAOInfo
        /// and FullAddress are the sources MainLoadForm copies into the form.
        /// </summary>
        public AccountList AccountList = null;
        public FlipInfoEntity MFAOInfo;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;
        public ResultEntity resultMobile;
        public ResultEntity statusTransactionState;
        public ResultEntity checkFATCAstatus;
        private string _txtBenefitTitle;
        /// <summary>
        /// Each text property below follows the same pattern: the setter stores the value and
        /// raises OnPropertyChanged with the property's own name, so the bound XAML control
        /// refreshes whenever code such as MainLoadForm or the edit-address message assigns it.
        /// </summary>
        public string TxtBenefitTitle
        {
            set
            {
                _txtBenefitTitle = value;
                OnPropertyChanged("TxtBenefitTitle");
            }
            get => _txtBenefitTitle;
        }

        private string _txtBenefitTitleOther;
        public string TxtBenefitTitleOther
        {
            set
            {
                _txtBenefitTitleOther = value;
                OnPropertyChanged("TxtBenefitTitleOther");
            }
            get => _txtBenefitTitleOther;
        }


        private string _txtBenefitName;
        public string TxtBenefitName
        {
            set
            {
                _txtBenefitName = value;
                OnPropertyChanged("TxtBenefitName");
            }
            get => _txtBenefitName;
        }


        private string _txtBenefitLastname;
        public string TxtBenefitLastname
        {
            set
            {
                _txtBenefitLastname = value;
                OnPropertyChanged("TxtBenefitLastname");
            }
            get => _txtBenefitLastname;
        }


        private string _txtBenefitTypeCard;
        public string TxtBenefitTypeCard
        {
            set
            {
                _txtBenefitTypeCard = value;
                OnPropertyChanged("TxtBenefitTypeCard");
            }
            get => _txtBenefitTypeCard;
        }


        private string _txtBenefitCitizenId;
        public string TxtBenefitCitizenId
        {
            set
            {
                _txtBenefitCitizenId = value;
                OnPropertyChanged("TxtBenefitCitizenId");
            }
            get => _txtBenefitCitizenId;
        }

        bool laserIdUpdating = false;
        private bool IsFirstLoad { get; set; } = true;

        private string _txtBenefitRelation;
        public string TxtBenefitRelation
        {
            set
            {
                _txtBenefitRelation = value;
                OnPropertyChanged("TxtBenefitRelation");
            }
            get => _txtBenefitRelation;
        }

        private string _txtBenefitRelation2;
        public string TxtBenefitRelation2
        {
            set
            {
                _txtBenefitRelation2 = value;
                OnPropertyChanged("TxtBenefitRelation2");
            }
            get => _txtBenefitRelation2;
        }

        private string _txtBenefitMobileTel;
        public string TxtBenefitMobileTel
        {
            set
            {
                _txtBenefitMobileTel = value;
                OnPropertyChanged("TxtBenefitMobileTel");
            }
            get => _txtBenefitMobileTel;
        }

        private string _txtBenefitEmail;
        public string TxtBenefitEmail
        {
            set
            {
                _txtBenefitEmail = value;
                OnPropertyChanged("TxtBenefitEmail");
            }
            get => _txtBenefitEmail;
        }

        /// <summary>
        /// Holds the beneficiary citizen ID as saved, without dashes, while TxtBenefitCitizenId
        /// holds the dashed form shown to the user.
        /// </summary>
        string checkCitizenId;

        private int? _rsBenefit;
        /// <summary>
        /// Mirrors MFAODetail.BnfOther as set by MainLoadForm; unlike the text properties, its
        /// setter raises no OnPropertyChanged.
        /// </summary>
        public int? RSBenefit
        {
            get => _rsBenefit;
            set
            {
                _rsBenefit = value;
            }
        }

        private string _txtBenefitAddress;
        public string TxtBenefitAddress
        {
            set
            {
                _txtBenefitAddress = value;
                OnPropertyChanged("TxtBenefitAddress");
            }
            get => _txtBenefitAddress;
        }

        private string _txtBenefitNo;
        public string TxtBenefitNo
        {
            set
            {
                _txtBenefitNo = value;
                OnPropertyChanged("TxtBenefitNo");
            }
            get => _txtBenefitNo;
        }

        private string _txtBenefitMoo;
        public string TxtBenefitMoo
        {
            set
            {
                _txtBenefitMoo = value;
                OnPropertyChanged("TxtBenefitMoo");
            }
            get => _txtBenefitMoo;
        }

        private string _txtBenefitBuilding;
        public string TxtBenefitBuilding
        {
            set
            {
                _txtBenefitBuilding = value;
                OnPropertyChanged("TxtBenefitBuilding");
            }
            get => _txtBenefitBuilding;
        }

        private string _txtBenefitFloor;
        public string TxtBenefitFloor
        {
            set
            {
                _txtBenefitFloor = value;
                OnPropertyChanged("TxtBenefitFloor");
            }
            get => _txtBenefitFloor;
        }

        private string _txtBenefitAlley;
        public string TxtBenefitAlley
        {
            set
            {
                _txtBenefitAlley = value;
                OnPropertyChanged("TxtBenefitAlley");
            }
            get => _txtBenefitAlley;
        }

        private string _txtBenefitRoad;
        public string TxtBenefitRoad
        {
            set
            {
                _txtBenefitRoad = value;
                OnPropertyChanged("TxtBenefitRoad");
            }
            get => _txtBenefitRoad;
        }

        private string _txtBenefitProvince;
        public string TxtBenefitProvince
        {
            set
            {
                _txtBenefitProvince = value;
                OnPropertyChanged("TxtBenefitProvince");
            }
            get => _txtBenefitProvince;
        }

        private string _txtBenefitAmphur;
        public string TxtBenefitAmphur
        {
            set
            {
                _txtBenefitAmphur = value;
                OnPropertyChanged("TxtBenefitAmphur");
            }
            get => _txtBenefitAmphur;
        }

        private string _txtBenefitDistrict;
        public string TxtBenefitDistrict
        {
            set
            {
                _txtBenefitDistrict = value;
                OnPropertyChanged("TxtBenefitDistrict");
            }
            get => _txtBenefitDistrict;
        }

        private string _txtBenefitZipCode;
        public string TxtBenefitZipCode
        {
            set
            {
                _txtBenefitZipCode = value;
                OnPropertyChanged("TxtBenefitZipCode");
            }
            get => _txtBenefitZipCode;
        }
        private string _txtBenefitProvinceID;
        public string TxtBenefitProvinceID
        {
            set
            {
                _txtBenefitProvinceID = value;
                OnPropertyChanged("TxtBenefitProvinceID");
            }
            get => _txtBenefitProvinceID;
        }

        private DateTime? _txtPersonalCitizenExpiredDate;
        /// <summary>
        /// Besides notifying the binding, each assignment posts an "ApplyMfCitizenExpiredDate"
        /// element through PrinoMex, including assignments of null.
        /// </summary>
        public DateTime? TxtPersonalCitizenExpiredDate
        {

            set
            {

                _txtPersonalCitizenExpiredDate = value;
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfCitizenExpiredDate", "Y");
                OnPropertyChanged("TxtPersonalCitizenExpiredDate");
            }
            get => _txtPersonalCitizenExpiredDate;

        }
        /// <summary>
        /// These auto-properties raise no change notice from their setters, so SetDropdownList
        /// calls OnPropertyChanged by name after it replaces each collection with a new instance.
        /// </summary>
        public ObservableCollection<string> TitleOptionList { set; get; } = new ObservableCollection<string>();
        public ObservableCollection<string> TypeCardOptionList { set; get; } = new ObservableCollection<string>();
        public ObservableCollection<string> RelationOptionList { set; get; } = new ObservableCollection<string>();
        public ObservableCollection<string> BenefitRelationOptionList { set; get; } = new ObservableCollection<string>();
        public ObservableCollection<string> TxtPersonalCountryExpired { set; get; } = new ObservableCollection<string>();

        private const string _defaultThaiCountryCode = "66";
        private const string _defaultThaiCountryID = "231";
        
        /// <summary>
        /// Starts as true and is read in btnNext_Clicked only right after CheckExpiredDate has run,
        /// which happens only when TxtPersonalCitizenExpiredDate is not null.
        /// </summary>
        private bool isExpiredDate = true;
        /// <summary>
        /// The second constructor argument turns on user overrides, so formats can follow the
        /// device's settings for these cultures.
        /// </summary>
        private System.IFormatProvider theCultureInfo = new System.Globalization.CultureInfo("en-AU", true);
        private System.IFormatProvider theCultureInfoTH = new System.Globalization.CultureInfo("th", true);
        /// <summary>
        /// Matches a run of word characters with optional -+.' segments, an @, then a domain with
        /// at least one dot-separated part.
        /// </summary>
        private Regex _patternEmail = new Regex(@"\w+([-+.']\w*)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
        public int transactionID = 10;
        /// <summary>
        /// Arguments are stored as given, not copied. The description, date picker and the three
        /// ID-choice elements start hidden, and MainLoadForm can later show the description.
        /// </summary>
        public FlipRegisterPage8Benefit(FlipInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Binding to the page itself lets the XAML reach the Txt properties and option lists
            // declared here.
            this.BindingContext = this;

            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.FullAddress = FullAddress;
            this.AccountList = AccountList;
            STBenefitDes.IsVisible = false;
            DatePickerCitizenExpired.IsVisible = false;
            choosecid.IsVisible = false;
            choosenocid.IsVisible = false;
            choosepassport.IsVisible = false;

            // At this point TxtBenefitTitle and TxtBenefitTypeCard are still null, so this call
            // only fills the lists; picker preselection happens on the second call in Loading.
            SetDropdownList();

            if (Device.RuntimePlatform == Device.iOS)
            {
                FrameEditAddress.HeightRequest = 140;
            }

            // The payload is read by position: index 0 is not read, and indices 7, 8 and 9 go to
            // amphur, district and province in that order. Because OnAppearing reloads only once,
            // these values are not overwritten by MainLoadForm when the page reappears.
            MessagingCenter.Subscribe<object, object[]>(this, "benefit-edit-address", (page, data) =>
            {
                TxtBenefitNo = Convert.ToString(data[1]);
                TxtBenefitMoo = Convert.ToString(data[2]);
                TxtBenefitBuilding = Convert.ToString(data[3]);
                TxtBenefitFloor = Convert.ToString(data[4]);
                TxtBenefitAlley = Convert.ToString(data[5]);
                TxtBenefitRoad = Convert.ToString(data[6]);

                TxtBenefitProvince = Convert.ToString(data[9]);
                TxtBenefitAmphur = Convert.ToString(data[7]);
                TxtBenefitDistrict = Convert.ToString(data[8]);
                TxtBenefitZipCode = Convert.ToString(data[10]);
                TxtBenefitAddress = Convert.ToString(data[11]);
                TxtBenefitProvinceID = Convert.ToString(data[12]);
            });
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("UpgradeMfBeneficial", "UpgradeMf");
                // Without this guard, returning from the edit-address page would run MainLoadForm
                // again and reset the address fields to the saved MFAOInfo values.
                if (IsFirstLoad)
                {
                    Task.Run(Loading);
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Runs on a worker thread from Task.Run but does its work on the main thread, as the UI
        /// controls must be touched there. The order matters: MainLoadForm sets the saved IDs that
        /// SetDropdownList uses to preselect pickers.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    SetDropdownList();
                    IsFirstLoad = false;
                    BindingContext = this;
                });

            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Copies saved beneficiary data into the form only when both MFAOInfo and BnfOther are
        /// non-null. BnfOther 0 selects the owner option and 1 selects the other option and shows
        /// STBenefitDes; any other value selects neither but still copies every field.
        /// </summary>
        private void MainLoadForm()
        {
            try
            {
                if (MFAOInfo != null)
                {
                    if (MFAOInfo.MFAODetail.BnfOther != null)
                    {
                        if (MFAOInfo.MFAODetail.BnfOther == 0)
                        {
                            RSBenefitOwner.Selected = true;
                        }
                        else if (MFAOInfo.MFAODetail.BnfOther == 1)
                        {
                            RSBenefitOther.Selected = true;
                            STBenefitDes.IsVisible = true;
                        }


                        this.RSBenefit = MFAOInfo.MFAODetail.BnfOther;

                        TxtBenefitTitle = MFAOInfo.MFAODetail.BnfTitleName;
                        TxtBenefitTitleOther = MFAOInfo.MFAODetail.BnfTitleNameOther;
                        TxtBenefitName = MFAOInfo.MFAODetail.BnfName;
                        TxtBenefitLastname = MFAOInfo.MFAODetail.BnfLastname;
                        TxtBenefitTypeCard = MFAOInfo.MFAODetail.BnfTypeCard;
                        checkCitizenId = MFAOInfo.MFAODetail.BnfCitizenID;
                        // A BnfCitizenID of at least 13 characters gets the 1-4-5-2-1 grouping,
                        // which turns "1234567890123" into "1-2345-67890-12-3". A shorter or
                        // null ID is shown as saved, without grouping.
                        TxtBenefitCitizenId = (checkCitizenId == null || checkCitizenId.Length < 13) ? checkCitizenId
                                                : checkCitizenId.Substring(0, 1) + "-" + checkCitizenId.Substring(1, 4) + "-" + checkCitizenId.Substring(5, 5)
                                                + "-" + checkCitizenId.Substring(10, 2) + "-" + checkCitizenId.Substring(12, 1);

                        TxtBenefitMobileTel = MFAOInfo.MFAODetail.BnfMobileNo;
                        TxtBenefitEmail = MFAOInfo.MFAODetail.BnfEmail;

                        // A null FullAddress throws here; the catch swallows it, so this field and
                        // every field after it keep their earlier values.
                        TxtBenefitAddress = FullAddress.FullAddressBenefits;
                        TxtBenefitNo = MFAOInfo.MFAODetail.BuildingNo5;
                        TxtBenefitMoo = MFAOInfo.MFAODetail.Moo5;
                        TxtBenefitBuilding = MFAOInfo.MFAODetail.Building5;
                        TxtBenefitFloor = MFAOInfo.MFAODetail.Floor5;
                        TxtBenefitAlley = MFAOInfo.MFAODetail.Alley5;
                        TxtBenefitRoad = MFAOInfo.MFAODetail.Road5;
                        TxtBenefitProvince = MFAOInfo.MFAODetail.Province5;
                        // Amphur is filled from District5 and District from SubDistrict5, matching
                        // the same mapping the edit-address message uses for its indices 7 and 8.
                        TxtBenefitAmphur = MFAOInfo.MFAODetail.District5;
                        TxtBenefitDistrict = MFAOInfo.MFAODetail.SubDistrict5;
                        TxtBenefitZipCode = MFAOInfo.MFAODetail.ZipCode5;
                        TxtBenefitProvinceID = MFAOInfo.MFAODetail.ProvinceCode5;

                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

        }

        /// <summary>
        /// Builds each picker list from the LOV entry with the given MasterDataID and puts
        /// MFAOResources.txtAddSelected at position 0. If the title, type-card or relation entry is
        /// missing, Find returns null and the next line throws into the catch, so the lists after
        /// it are left as they were; only the "15" entry is checked for null.
        /// </summary>
        private void SetDropdownList()
        {
            try
            {
                if (LOVData != null && LOVData.MasterData != null && LOVData.MasterData.Count > 0)
                {
                    var titleLOV = LOVData.MasterData.Find(x => x.MasterDataID == "8");
                    TitleOptionList = new ObservableCollection<string>(titleLOV.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    TitleOptionList.Insert(0, MFAOResources.txtAddSelected);
                    OnPropertyChanged("TitleOptionList");
                    if (!TxtBenefitTitle.IsNullOrEmptyOrWhiteSpace())
                    {
                        // The saved value is an ID, so it is matched against ListOfValueID, not
                        // the displayed ValueName; no match leaves the picker untouched.
                        var tempCurrentItem = titleLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtBenefitTitle);
                        if (tempCurrentItem != null)
                        {
                            // The item's Order is used as-is as the picker index, in a list where
                            // index 0 holds the placeholder text.
                            PickerTitle.SelectedIndex = tempCurrentItem.Order;
                        }
                    }

                    var typeCardLOV = LOVData.MasterData.Find(x => x.MasterDataID == "12");
                    TypeCardOptionList = new ObservableCollection<string>(typeCardLOV.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    TypeCardOptionList.Insert(0, MFAOResources.txtAddSelected);
                    OnPropertyChanged("TypeCardOptionList");
                    if (!TxtBenefitTypeCard.IsNullOrEmptyOrWhiteSpace())
                    {
                        var tempCurrentItem = typeCardLOV.MasterDataValue.ListOfValues.Find(x => x.ListOfValueID == TxtBenefitTypeCard);
                        if (tempCurrentItem != null)
                        {
                            PickerTypeCard.SelectedIndex = tempCurrentItem.Order;
                        }
                    }

                    var relationLOV = LOVData.MasterData.Find(x => x.MasterDataID == "17");
                    // Unlike title and card type, no saved relation value is preselected here.
                    BenefitRelationOptionList = new ObservableCollection<string>(relationLOV.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                    BenefitRelationOptionList.Insert(0, MFAOResources.txtAddSelected);
                    OnPropertyChanged("BenefitRelationOptionList");

                    var countryExpiredLOV = LOVData.MasterData.Find(x => x.MasterDataID == "15");

                    if (countryExpiredLOV != null)
                    {
                        TxtPersonalCountryExpired = new ObservableCollection<string>(countryExpiredLOV.MasterDataValue.ListOfValues.Select(x => x.ValueName));
                        TxtPersonalCountryExpired.Insert(0, MFAOResources.txtAddSelected);
                        OnPropertyChanged("TxtPersonalCountryExpired");
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }


        /// <summary>
        /// Opens the edit-address page with code 4 and no tab bar; any exception from the push is
        /// swallowed.
        /// </summary>
        private async void edit_Tapped(object sender, EventArgs e)
        {
            try
            {
                code = 4;
                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOEditAddress(code));
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// A choice between owner and other is required first. If an expiry date is set and
        /// CheckExpiredDate leaves isExpiredDate true, NextScreen becomes false and neither branch
        /// runs. With no date, the expiry check is skipped.
        /// </summary>
        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "ClickUpgradeMfBeneficialSubmit", "Y");
                var NextScreen = true;
                if ((!RSBenefitOwner.Selected) && (!RSBenefitOther.Selected))
                {
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_SelectBenefit, RegisterResources.OK);
                }
                else
                {
                    if (TxtPersonalCitizenExpiredDate != null)
                    {
                        CheckExpiredDate();
                        if (isExpiredDate) NextScreen = false;
                    }
                    if (NextScreen && RSBenefitOwner.Selected)
                    {
                        // When the saved record had the other-beneficiary choice (BnfOther 1) but
                        // owner is now selected, SetDataBenefitInfo runs before saving.
                        if (MFAOInfo.MFAODetail.BnfOther == 1)
                        {
                            SetDataBenefitInfo();
                        }
                        // SaveBenefitInfo must run before GoNextPage so the next step sees the
                        // values entered here.
                        SaveBenefitInfo();
                        GoNextPage();

                    }
                    else if (NextScreen && RSBenefitOther.Selected)
                    {
                        // CheckOtherBenefitInfo returns a nullable bool; only true saves and
                        // advances, while false or null leave the user on this page.
                        var tempNextBenefitInfo = await CheckOtherBenefitInfo();
                        if (tempNextBenefitInfo != null)
                        {
                            if (tempNextBenefitInfo == true)
                            {
                                SaveBenefitInfo();
                                GoNextPage();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

        }

        /// <summary>
        /// Returns to the previous page without calling SaveBenefitInfo, so this handler does not
        /// save values typed here.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);

        }
    }
}
