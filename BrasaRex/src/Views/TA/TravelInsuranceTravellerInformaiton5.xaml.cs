/*
 * Collects the fifth traveller's details for a travel-insurance application and saves them before
 * the flow moves on. The page is its own binding context: every bound property raises
 * OnPropertyChanged, and OnAppearing starts a one-time load. That load fills the form from the
 * TAInfo object passed to the constructor, either restoring the fifth traveller's earlier answers
 * or copying address and flight data from the first traveller. Entry handlers filter typed text
 * and refresh the Next button's colour after each change. Next runs validation, a watch-list check
 * and a warning step in order, then copies the form into TAInfo, stores it through
 * connection.KeepInfoToTemp and picks the next page from the returned result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.Controllers;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Models;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInsuranceTravellerInformaiton5 : ContentPage
    {
        #region Variable

        /// <summary>
        /// Backing fields for the bound properties below; each is written through its property so
        /// that the change notification fires.
        /// </summary>
        private string _txtPersonalTitle;
        private string _sex;
        private string _txtPersonalName;
        private string _txtPersonalLastname;
        private string _txtPersonalNationality;
        private DateTime? _txtPersonalBirthdate;
        private string _txtPersonalBirthdateDisplay;
        private string _txtPersonalCitizenId;
        private string _txtMobileTel;
        private string _txtEmail;
        private string _txtAddressNo;
        private string _txtProvince;
        private string _txtAmphur;
        private string _txtSubDistrict;
        private string _txtZipCode;
        private string _txtProvinceID;
        private string _txtDepartureFlight;
        private string _txtArrivalFlight;
        /// <summary>
        /// Despite the prefix this holds a flag, copied from TAInfo.BnfLaw5; when it is true
        /// AfterInitialForm leaves the named-beneficiary fields unrestored.
        /// </summary>
        private bool _txtBenefittype;
        private string _benefitcode;
        private string _benefitcodename;
        private bool _txtPersonalPhysicalPolicy;
        private bool _taxAddress;
        private string _taxName;
        private string _taxNumber;
        private string _taxAddressNo;
        private string _taxProvince;
        private string _taxAmphur;
        private string _taxSubDistrict;
        private string _taxZipCode;
        private string _taxProvinceID;
        private string _benefitTitle;
        private string _benefitName;
        private string _benefitLastname;
        private string _benefitRelation;
        private string _taxtype;

        /// <summary>
        /// Holds the result of the last KeepInfoToTemp call in btnNext_Clicked; its Result,
        /// IsUnsuccessPage and ErrorMessage decide which page is pushed next.
        /// </summary>
        public ResultEntity statusTransactionState;

        const string _defaultThaiCountryCode = "66";
        const string _defaultThaiCountryID = "231"; //thai Country ID
        /// <summary>
        /// Filled from the constructor arguments and kept for the rest of the page's life.
        /// </summary>
        ProvinceAlvavikList MasterAddress;
        Task<ResultList> resultList;
        /// <summary>
        /// From here on the public properties are the page's binding surface: Loading sets
        /// BindingContext to the page itself, so each setter calls OnPropertyChanged with its own
        /// name to push the new value to the controls.
        /// </summary>
        public string TxtPersonalTitle
        {
            get => _txtPersonalTitle;
            set
            {
                _txtPersonalTitle = value;
                OnPropertyChanged(nameof(TxtPersonalTitle));
            }
        }
        public string TxtPersonalName
        {
            get => _txtPersonalName;
            set
            {
                _txtPersonalName = value;
                OnPropertyChanged(nameof(TxtPersonalName));
            }
        }
        public string TxtPersonalLastname
        {
            get => _txtPersonalLastname;
            set
            {
                _txtPersonalLastname = value;
                OnPropertyChanged(nameof(TxtPersonalLastname));
            }
        }

        public string TxtPersonalNationality
        {
            get => _txtPersonalNationality;
            set
            {
                _txtPersonalNationality = value;
                OnPropertyChanged(nameof(TxtPersonalNationality));
            }
        }

        /// <summary>
        /// Nullable so that ClearData_Tapped can blank the birthdate, while AfterInitialForm reads
        /// its Value when restoring a saved traveller.
        /// </summary>
        public DateTime? TxtPersonalBirthdate
        {
            get => _txtPersonalBirthdate;
            set
            {
                _txtPersonalBirthdate = value;
                OnPropertyChanged(nameof(TxtPersonalBirthdate));
            }
        }

        public string TxtPersonalBirthdateDisplay
        {
            get => _txtPersonalBirthdateDisplay;
            set
            {
                _txtPersonalBirthdateDisplay = value;
                OnPropertyChanged(nameof(TxtPersonalBirthdateDisplay));
            }
        }

        public string TxtPersonalCitizenId
        {
            get => _txtPersonalCitizenId;
            set
            {
                _txtPersonalCitizenId = value;
                OnPropertyChanged(nameof(TxtPersonalCitizenId));
            }
        }
        public string TxtMobileTel
        {
            get => _txtMobileTel;
            set
            {
                _txtMobileTel = value;
                OnPropertyChanged(nameof(TxtMobileTel));
            }
        }
        public string TxtEmail
        {
            get => _txtEmail;
            set
            {
                _txtEmail = value;
                OnPropertyChanged(nameof(TxtEmail));
            }
        }

        public string TxtAddressNo
        {
            get => _txtAddressNo;
            set
            {
                _txtAddressNo = value;
                OnPropertyChanged(nameof(TxtAddressNo));
            }
        }
        public string TxtProvince
        {
            get => _txtProvince;
            set
            {
                _txtProvince = value;
                OnPropertyChanged(nameof(TxtProvince));
            }
        }
        public string TxtAmphur
        {
            get => _txtAmphur;
            set
            {
                _txtAmphur = value;
                OnPropertyChanged(nameof(TxtAmphur));
            }
        }
        public string TxtSubDistrict
        {
            get => _txtSubDistrict;
            set
            {
                _txtSubDistrict = value;
                OnPropertyChanged(nameof(TxtSubDistrict));
            }
        }
        /// <summary>
        /// Two parallel selection sets, the second marked by the 2 suffix, matching the two groups
        /// of address pickers that ClearData_Tapped resets side by side.
        /// </summary>
        private ProvinceAlvavikEntity SelectObjProvince { get; set; }
        private DistrictAlvavikEntity SelectObjAmphur { get; set; }
        private TumbolAlvavikEntity SelectObjDistrict { get; set; }
        private bool SelectObjZipCode { get; set; }
        private bool SelectObjZipCode2 { get; set; }
        private ProvinceAlvavikEntity SelectObjProvince2 { get; set; }
        private DistrictAlvavikEntity SelectObjAmphur2 { get; set; }
        private TumbolAlvavikEntity SelectObjDistrict2 { get; set; }
        public string TxtZipCode
        {
            get => _txtZipCode;
            set
            {
                _txtZipCode = value;
                OnPropertyChanged(nameof(TxtZipCode));
            }
        }
        public string TxtProvinceID
        {
            get => _txtProvinceID;
            set
            {
                _txtProvinceID = value;
                OnPropertyChanged(nameof(TxtProvinceID));
            }
        }
        public string TxtDepartureFlight
        {
            get => _txtDepartureFlight;
            set
            {
                _txtDepartureFlight = value;
                OnPropertyChanged(nameof(TxtDepartureFlight));
            }
        }
        public string TxtArrivalFlight
        {
            get => _txtArrivalFlight;
            set
            {
                _txtArrivalFlight = value;
                OnPropertyChanged(nameof(TxtArrivalFlight));
            }
        }
        /// <summary>
        /// Option lists exposed to the pickers; ClearData_Tapped reads element 0 of the benefit,
        /// benefit-title, title and tax-address lists, so they must be filled before that handler
        /// runs.
        /// </summary>
        public ObservableCollection<string> BenefitOptionList { get; set; } = new ObservableCollection<string>();

        public ObservableCollection<string> TaxAddressOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> AddressProvinceOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TitleOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> BenefitTitleOptionList { get; set; } = new ObservableCollection<string>();
        public bool TxtBenefittype
        {
            get => _txtBenefittype;
            set
            {
                _txtBenefittype = value;
                OnPropertyChanged(nameof(TxtBenefittype));
            }

        }
        public bool TxtPersonalPhysicalPolicy
        {
            get => _txtPersonalPhysicalPolicy;
            set
            {
                _txtPersonalPhysicalPolicy = value;
                OnPropertyChanged(nameof(TxtPersonalPhysicalPolicy));
            }
        }

        public bool TaxAddress
        {
            get => _taxAddress;
            set
            {
                _taxAddress = value;
                OnPropertyChanged(nameof(TaxAddress));
            }
        }
        public string TaxNumber
        {
            get => _taxNumber;
            set
            {
                _taxNumber = value;
                OnPropertyChanged(nameof(TaxNumber));
            }
        }
        public string TaxName
        {
            get => _taxName;
            set
            {
                _taxName = value;
                OnPropertyChanged(nameof(TaxName));
            }
        }
        public string TaxAddressNo
        {
            get => _taxAddressNo;
            set
            {
                _taxAddressNo = value;
                OnPropertyChanged(nameof(TaxAddressNo));
            }
        }
        public string TaxProvince
        {
            get => _taxProvince;
            set
            {
                _taxProvince = value;
                OnPropertyChanged(nameof(TaxProvince));
            }
        }
        public string TaxAmphur
        {
            get => _taxAmphur;
            set
            {
                _taxAmphur = value;
                OnPropertyChanged(nameof(TaxAmphur));
            }
        }
        public string TaxSubDistrict
        {
            get => _taxSubDistrict;
            set
            {
                _taxSubDistrict = value;
                OnPropertyChanged(nameof(TaxSubDistrict));
            }
        }
        public string TaxZipCode
        {
            get => _taxZipCode;
            set
            {
                _taxZipCode = value;
                OnPropertyChanged(nameof(TaxZipCode));
            }
        }
        public string TaxProvinceID
        {
            get => _taxProvinceID;
            set
            {
                _taxProvinceID = value;
                OnPropertyChanged(nameof(TaxProvinceID));
            }
        }

        public string BenefitTitle
        {
            get => _benefitTitle;
            set
            {
                _benefitTitle = value;
                OnPropertyChanged(nameof(BenefitTitle));
            }
        }
        public string BenefitName
        {
            get => _benefitName;
            set
            {
                _benefitName = value;
                OnPropertyChanged(nameof(BenefitName));
            }
        }
        public string BenefitLastname
        {
            get => _benefitLastname;
            set
            {
                _benefitLastname = value;
                OnPropertyChanged(nameof(BenefitLastname));
            }
        }
        public string BenefitRelation
        {
            get => _benefitRelation;
            set
            {
                _benefitRelation = value;
                OnPropertyChanged(nameof(BenefitRelation));
            }
        }
        public string Sex
        {
            get { return _sex; }
            set
            {
                _sex = value;
                OnPropertyChanged(nameof(Sex));
            }
        }
        public string Taxtype
        {
            get { return _taxtype; }
            set
            {
                _taxtype = value;
                OnPropertyChanged(nameof(Taxtype));
            }
        }
        public string Benefitcode
        {
            get { return _benefitcode; }
            set
            {
                _benefitcode = value;
                OnPropertyChanged(nameof(Benefitcode));
            }
        }
        public string BenefitCodename
        {
            get { return _benefitcodename; }
            set
            {
                _benefitcodename = value;
                OnPropertyChanged(nameof(BenefitCodename));
            }
        }
        /// <summary>
        /// Sentinel ID paired with Thai and English placeholder labels for a "please select" entry.
        /// </summary>
        public const string TxtPleaseSelectID = "-1";
        public const string TxtPleaseSelectTh = "กรุณาเลือก";
        public const string TxtPleaseSelectEn = "Please select";

        /// <summary>
        /// Cleared only after Loading finishes filling the form, so a load that throws is tried
        /// again the next time the page appears.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        private bool txtPersonalEPolicy = true;
        /// <summary>
        /// Passed as the first argument to KeepInfoToTemp, together with the traveller number "5".
        /// </summary>
        private int transactionID = 4;
        /// <summary>
        /// Taken from PrinoMex.Current once, when the page is created.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        private MasterDataList MasterDataList = new MasterDataList();
        private MFAOMasterDataValueEntity Benefit;
        private CustomStatusBar Bar;
        private bool isSuccess;
        /// <summary>
        /// Guards Next against repeated taps: it is set at the start of btnNext_Clicked and cleared
        /// when a check fails, when an exception is caught, or on the next OnAppearing.
        /// </summary>
        private bool _isClicked = false;
        private TAInfoEntity TAInfo = new TAInfoEntity();
        private Regex _patternEmail = new Regex("\\w+([-+.']\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*");

        #endregion Variable

        /// <summary>
        /// Keeps the application entity and master lists for later use. The navigation bar is
        /// hidden, and a CustomStatusBar built from TADetailModel.Current.status is added to the
        /// StatusBar container, which exists only after InitializeComponent has run.
        /// </summary>
        public TravelInsuranceTravellerInformaiton5(TAInfoEntity infoEntity, MasterDataList masterData, ProvinceAlvavikList address)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            Bar = new CustomStatusBar(4, TADetailModel.Current.status, 2, false);
            StatusBar.Children.Add(Bar);

            this.TAInfo = infoEntity;
            MasterAddress = address;
            MasterDataList = masterData;
        }

        /// <summary>
        /// Resets the double-tap guard on every appearance, so returning from a pushed page makes
        /// Next usable again; the form itself loads only on the first appearance. Task.Run is not
        /// awaited, so OnAppearing returns before loading starts.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                _isClicked = false;
                if (IsFirstLoad)
                {
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// All work is posted back to the main thread because it sets BindingContext and touches
        /// controls. The outer catch sees only failures in scheduling that call; errors thrown
        /// while loading are caught inside the lambda and shown with ErrorUtils.ShowErrorDialog.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        BindingContext = this;
                        AfterInitialForm();
                        // Runs after AfterInitialForm, so the dropdowns are set up once the
                        // restored values are already in place.
                        await SetDropDownList();

                        IsFirstLoad = false;
                    }
                    catch (Exception innerEx)
                    {
                        await ErrorUtils.ShowErrorDialog(this, innerEx);
                    }
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Chooses between two fill modes by TAInfo.Title5. When a title is present, the traveller
        /// was saved before, so the fields are restored from the 5-suffixed members of TAInfo and
        /// the tax data in TADetailModel.Current.TaxTraverller5. When there is no title, only the
        /// address and flight fields are prefilled from traveller 1; for example, ZipCode1 becomes
        /// TxtZipCode. If TAInfo is null, neither branch runs. Any exception is swallowed, which
        /// leaves the form partly filled.
        /// </summary>
        private void AfterInitialForm()
        {
            try
            {
                if (TAInfo != null && !TAInfo.Title5.IsNullOrEmpty())
                {
                    TxtPersonalName = TAInfo.Name5.GetValueOrDefault("");
                    TxtPersonalLastname = TAInfo.LastName5.GetValueOrDefault("");
                    // Nationality is set to the Thai resource string in both branches rather than
                    // read from TAInfo.
                    TxtPersonalNationality = TAResources.Thai;
                    TxtPersonalBirthdate = TAInfo.DateOfBirth5;
                    // The date control is set directly as well as through the property, and its
                    // label gets the text from ToDateStringFormat(0, false).
                    BOD.Date = TxtPersonalBirthdate.Value;
                    BOD.lblDateDisplay.Text = TxtPersonalBirthdate.Value.ToDateStringFormat(0, false);
                    TxtPersonalCitizenId = TAInfo.CitizenCard5.GetValueOrDefault("");
                    TxtMobileTel = TAInfo.Tel5.GetValueOrDefault("");
                    TxtEmail = TAInfo.Email5.GetValueOrDefault("");
                    TxtAddressNo = TAInfo.Address5;
                    TxtProvince = TAInfo.Province5;
                    TxtAmphur = TAInfo.District5;
                    TxtSubDistrict = TAInfo.SubDistrict5;
                    TxtZipCode = TAInfo.ZipCode5;
                    TxtDepartureFlight = TAInfo.DepartureCode5;
                    TxtArrivalFlight = TAInfo.ArrivalCode5;
                    TaxAddress = TADetailModel.Current.TaxTraverller5.TaxAddress;
                    TxtBenefittype = TAInfo.BnfLaw5;
                    // Beneficiary name fields are restored only when BnfLaw5 is false; otherwise
                    // they keep their current values.
                    if (!TxtBenefittype)
                    {
                        BenefitTitle = TAInfo.BnfTitle5;
                        BenefitName = TAInfo.BnfName5;
                        BenefitLastname = TAInfo.BnfLastName5;
                        BenefitRelation = TAInfo.BnfRelationship5;
                    }
                    // The e-mail delivery choice goes to a private field with no binding, while
                    // the postal choice also drives the RSAddress selector.
                    txtPersonalEPolicy = TAInfo.ReceiveInsuranceEmail5;
                    TxtPersonalPhysicalPolicy = TAInfo.ReceiveInsurancePost5;
                    RSAddress.Selected = TxtPersonalPhysicalPolicy;
                    //Tax
                    if (TaxAddress)
                    {
                        // Tax name and number come from TADetailModel rather than TAInfo, and only
                        // when the tax-address flag is on; the tax address line comes from
                        // TAInfo.Line5.
                        TaxName = TADetailModel.Current.TaxTraverller5.Taxname;
                        TaxNumber = TADetailModel.Current.TaxTraverller5.Taxid;
                        TaxAddressNo = TAInfo.Line5;

                    }
                }
                else if (TAInfo != null && TAInfo.Title5.IsNullOrEmpty())
                {
                    // A fresh fifth traveller starts with traveller 1's address and flight codes,
                    // and the personal fields stay empty.
                    TxtPersonalNationality = TAResources.Thai;
                    TxtAddressNo = TAInfo.Address1;
                    TxtProvince = TAInfo.Province1;
                    TxtAmphur = TAInfo.District1;
                    TxtSubDistrict = TAInfo.SubDistrict1;
                    TxtZipCode = TAInfo.ZipCode1;
                    TxtDepartureFlight = TAInfo.DepartureCode1;
                    TxtArrivalFlight = TAInfo.ArrivalCode1;
                }

                // Runs on both paths so that the Next button's colour matches the filled fields.
                ChangeColorButton();
            }
            catch { }
        }

        /// <summary>
        /// Resets every field to empty or to the first option of its list, sets both address picker
        /// groups to index 0, and sets the postal and tax flags to false. Element 0 of each option
        /// list must exist; an empty list throws, and the empty catch then skips every reset after
        /// that point.
        /// </summary>
        private void ClearData_Tapped(object sender, EventArgs e)
        {
            try
            {
                TxtPersonalTitle = TitleOptionList[0];
                // The property and the picker's SelectedItem are set separately here, as they are
                // for the beneficiary pickers below.
                Title.SelectedItem = TxtPersonalTitle;
                TxtPersonalName = "";
                TxtPersonalLastname = "";
                // The date control, the nullable property and the display text are all cleared.
                BOD.Date = null;
                TxtPersonalBirthdate = null;
                TxtPersonalBirthdateDisplay = "";
                TxtPersonalCitizenId = "";
                TxtMobileTel = "";
                TxtEmail = "";
                TxtAddressNo = "";
                PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;
                TxtDepartureFlight = "";
                TxtArrivalFlight = "";
                PersonalBenefit.SelectedItem = BenefitOptionList[0];
                BenefitTitle = BenefitTitleOptionList[0];
                TitleOther.SelectedItem = BenefitTitle;
                BenefitName = "";
                BenefitLastname = "";
                BenefitRelation = "";
                RSAddress.Selected = false;
                TxtPersonalPhysicalPolicy = false;
                TaxAddress = false;
                TaxName = "";
                TaxNumber = "";
                TaxAddressNo = "";
                TaxAddressPicker.SelectedItem = TaxAddressOptionList[0];

                PickerAddressProvince2.ctrPicker.SelectedIndex = 0;
                PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;

                ChangeColorButton();
            }
            catch (Exception)
            {
            }
        }

        private void EntryTaxAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            ChangeColorButton();
        }

        /// <summary>
        /// Copies the selector state into TxtPersonalPhysicalPolicy, which AfterInitialForm fills
        /// from ReceiveInsurancePost5, then refreshes the button colour.
        /// </summary>
        private void RSAddress_SelectChanged(object sender, EventArgs e)
        {
            TxtPersonalPhysicalPolicy = RSAddress.Selected;
            ChangeColorButton();
        }

        private void RSEmail_SelectChanged(object sender, EventArgs e)
        {
        }

        private void EntryOrther_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void RSOrther_SelectChanged(object sender, EventArgs e)
        {
        }

        private void RSLegal_SelectChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Filters the address as it is typed. A character is kept if it is a Thai character in
        /// U+0E01 to U+0E4C other than U+0E3F, an ASCII letter or digit, a space, or one of - / \ .
        /// , ( ). For example "12/3 Soi 5 #B" becomes "12/3 Soi 5 B". The text is then cut to its
        /// first 200 characters.
        /// </summary>
        private void EntryAddressNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder _stringBuilder = new StringBuilder();
                // A null TxtAddressNo makes this loop throw, and the empty catch then leaves the
                // text and the button colour as they were.
                foreach (char mychar in TxtAddressNo)
                {
                    if ((mychar >= 0x0E01 && mychar <= 0x0E4C) || (mychar >= 'a' && mychar <= 'z') || (mychar >= 'A' && mychar <= 'Z')
                        || mychar == '-' || mychar == '/' || mychar == '\\' || mychar == '.' || mychar == ',' || mychar == '(' || mychar == ')' || (mychar >= '0' && mychar <= '9') || mychar == ' ')
                    {
                        if (mychar != 3647)//'฿'
                        {
                            _stringBuilder.Append(mychar);
                        }
                    }

                    //Thai Alphabet ก-ฮ
                    //English Alphabet a-z A-Z
                    //char -
                    //char /
                    //char \
                    //blank space
                }

                var stringtemp = _stringBuilder.ToString();

                // The value is written back only when a character was dropped, so a pass over text
                // that is already clean changes nothing and repeated TextChanged events settle.
                if (TxtAddressNo.Length != stringtemp.Length)
                    TxtAddressNo = stringtemp;

                // Remove(200) keeps indices 0 to 199, so a 250-character address is cut to 200.
                if (TxtAddressNo.Length > 200)
                    TxtAddressNo = TxtAddressNo.Remove(200);

                ChangeColorButton();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Keeps only characters from U+0020 to U+007A, that is space through lowercase z, which
        /// drops Thai letters and the symbols { | } ~; for example "Mr.{x}" becomes "Mr.x". The
        /// result is then limited to 100 characters, and the button colour is refreshed.
        /// </summary>
        private void EntryPersonalTitle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder _stringBuilder = new StringBuilder();
                foreach (char mychar in TxtPersonalTitle)
                {
                    if (mychar >= 0x20 && mychar <= 0x7A)
                    {
                        _stringBuilder.Append(mychar);
                    }
                }

                var stringtemp = _stringBuilder.ToString();

                // Uses the same write-back rule as the address filter: the property is set only
                // when filtering removed something.
                if (TxtPersonalTitle.Length != stringtemp.Length)
                    TxtPersonalTitle = stringtemp;

                if (TxtPersonalTitle.Length > 100)
                    TxtPersonalTitle = TxtPersonalTitle.Remove(100);

                ChangeColorButton();
            }
            catch (Exception ex)
            {
            }
        }

        private void EntryBirthday_Focused(object sender, FocusEventArgs e)
        {
        }

        /// <summary>
        /// Pops this page without copying anything into TAInfo; only the Next path calls
        /// KeepInfoToEntity.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// The checks run strictly in order, and each runs only if the one before returned true:
        /// Validatedata, then CheckWatchList, then Warning. A false result at any step clears the
        /// guard and removes the waiting sign, so the user can correct the form and tap again.
        /// </summary>
        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            if (!_isClicked)
            {
                try
                {
                    _isClicked = true;
                    // Shown before any awaited step, and removed again after the save or in the
                    // failure and catch branches.
                    FullWaitingSign.ShowWaitingSign(this);

                    isSuccess = await Validatedata();
                    if (isSuccess == true)
                    {
                        isSuccess = await CheckWatchList();
                    }
                    if (isSuccess == true)
                    {
                        isSuccess = await Warning();
                    }
                    if (isSuccess == true)
                    {
                        // The save runs on a background thread and is awaited, so exceptions
                        // thrown inside this task reach the catch below, which clears the flag.
                        await Task.Run(async () =>
                        {

                            // The form is copied into TAInfo first, because that same TAInfo is
                            // then handed to KeepInfoToTemp with transactionID and the traveller
                            // number "5".
                            KeepInfoToEntity();

                            statusTransactionState = await connection.KeepInfoToTemp(transactionID, TAInfo, "5");

                            FullWaitingSign.RemoveWaitingSign(this);

                            // On success the confirmation page is pushed only when NumOfTraveler
                            // parses to 5 or less; with a larger count no page is pushed from
                            // here. Int32.Parse throws on text that is not a number, and because
                            // the task is awaited, that exception lands in the catch below.
                            if (statusTransactionState.Result)
                            {
                                if (Int32.Parse(TAInfo.NumOfTraveler) <= 5)
                                {
                                    // Navigation is posted to the main thread because this code
                                    // runs on a thread-pool thread inside Task.Run.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceApplyConfirmation(TAInfo));
                                    });
                                }
                            }
                            else
                            {
                                // On failure, TAAddUnitHolderPage shows the result's ErrorMessage
                                // when IsUnsuccessPage is true, and the
                                // TAResources.Error_TranSessionState text otherwise.
                                if (statusTransactionState.IsUnsuccessPage == true)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(statusTransactionState.ErrorMessage));
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
                                    });
                                }
                            }

                        });
                    }
                    else
                    {
                        // Reached when any of the three checks returned false.
                        _isClicked = false;
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                catch (Exception ex)
                {
                    // Same reset as a failed check, so a step that throws leaves Next usable
                    // again.
                    _isClicked = false;
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
        }
    }
}
