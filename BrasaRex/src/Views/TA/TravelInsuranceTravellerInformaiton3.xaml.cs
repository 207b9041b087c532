/*
 * Collects and checks the third traveller's details for a travel insurance application, then
 * passes them on to the next step. On its first appearance the page binds to itself and fills the
 * form in one of two ways: from traveller 3's saved values, or, when that traveller has no title
 * yet, from traveller 1's address and flight codes. It then loads the drop-down lists. Text
 * handlers strip disallowed characters and cap lengths, and most handlers call ChangeColorButton
 * after a change. Next runs validation, a watch-list check and a warning in order, then saves the
 * shared TAInfoEntity under transaction 4 and slot "3" and opens either the confirmation page or
 * the fourth traveller page.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInsuranceTravellerInformaiton3 : ContentPage
    {
        #region Parameter
        /// <summary>
        /// Cleared only at the end of a complete, successful load. Coming back to this page from a
        /// pushed page therefore does not reload the form over the user's edits. After a failed
        /// load it stays true, so the next appearance tries again.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;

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
        private bool _txtBenefittype;
        private string _benefitcode;
        private string _benefitcodename;
        /// <summary>
        /// Starts true and is overwritten from ReceiveInsuranceEmail3 only when traveller 3 was
        /// already saved. It has no property wrapper, so assigning it raises no property-changed
        /// notification.
        /// </summary>
        private bool txtPersonalEPolicy = true;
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
        private const string _defaultThaiCountryCode = "66";
        private const string _defaultThaiCountryID = "231";
        /// <summary>
        /// Received in the constructor and passed on unchanged, together with MasterDataList, when
        /// the fourth traveller page is opened.
        /// </summary>
        private ProvinceAlvavikList MasterAddress;//api address
        private Task<ResultList> resultList;//api check watch list
        /// <summary>
        /// The same id 4 is given to the status bar in the constructor and as the first argument of
        /// KeepInfoToTemp.
        /// </summary>
        private int transactionID = 4;
        /// <summary>
        /// Taken from the shared PrinoMex.Current instance when the page is created; the save in
        /// btnNext_Clicked goes through it.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        private MasterDataList MasterDataList = new MasterDataList();//api benefit

        /// <summary>
        /// Holds the latest KeepInfoToTemp reply. Its Result, IsUnsuccessPage and ErrorMessage
        /// decide which page is pushed after a save.
        /// </summary>
        public ResultEntity statusTransactionState;

        private bool isSuccess;
        /// <summary>
        /// Guards btnNext_Clicked against repeated taps. It is set when a tap is accepted and
        /// cleared on every failure path and in OnAppearing. On the success path it stays set, so
        /// further taps are ignored while the background save runs.
        /// </summary>
        private bool _isClicked;
        private Regex _patternEmail = new Regex("\\w+([-+.']\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*");

        public ObservableCollection<string> BenefitOptionList { get; set; } = new ObservableCollection<string>();

        public string TxtPersonalTitle
        {
            get { return _txtPersonalTitle; }
            set
            {
                _txtPersonalTitle = value;
                OnPropertyChanged(nameof(TxtPersonalTitle));
            }
        }
        public string TxtPersonalName
        {
            get { return _txtPersonalName; }
            set
            {
                _txtPersonalName = value;
                OnPropertyChanged(nameof(TxtPersonalName));
            }
        }
        public string TxtPersonalLastname
        {
            get { return _txtPersonalLastname; }
            set
            {
                _txtPersonalLastname = value;
                OnPropertyChanged(nameof(TxtPersonalLastname));
            }
        }
        public string TxtPersonalNationality
        {
            get { return _txtPersonalNationality; }
            set
            {
                _txtPersonalNationality = value;
                OnPropertyChanged(nameof(TxtPersonalNationality));
            }
        }
        public DateTime? TxtPersonalBirthdate
        {
            get { return _txtPersonalBirthdate; }
            set
            {
                _txtPersonalBirthdate = value;
                OnPropertyChanged(nameof(TxtPersonalBirthdate));
            }
        }
        public string TxtPersonalBirthdateDisplay
        {
            get { return _txtPersonalBirthdateDisplay; }
            set
            {
                _txtPersonalBirthdateDisplay = value;
                OnPropertyChanged(nameof(TxtPersonalBirthdateDisplay));
            }
        }
        public string TxtPersonalCitizenId
        {
            get { return _txtPersonalCitizenId; }
            set
            {
                _txtPersonalCitizenId = value;
                OnPropertyChanged(nameof(TxtPersonalCitizenId));
            }
        }
        public string TxtMobileTel
        {
            get { return _txtMobileTel; }
            set
            {
                _txtMobileTel = value;
                OnPropertyChanged(nameof(TxtMobileTel));
            }
        }
        public string TxtEmail
        {
            get { return _txtEmail; }
            set
            {
                _txtEmail = value;
                OnPropertyChanged(nameof(TxtEmail));
            }
        }
        public string TxtAddressNo
        {
            get { return _txtAddressNo; }
            set
            {
                _txtAddressNo = value;
                OnPropertyChanged(nameof(TxtAddressNo));
            }
        }
        public string TxtProvince
        {
            get { return _txtProvince; }
            set
            {
                _txtProvince = value;
                OnPropertyChanged(nameof(TxtProvince));
            }
        }
        public string TxtAmphur
        {
            get { return _txtAmphur; }
            set
            {
                _txtAmphur = value;
                OnPropertyChanged(nameof(TxtAmphur));
            }
        }
        public string TxtSubDistrict
        {
            get { return _txtSubDistrict; }
            set
            {
                _txtSubDistrict = value;
                OnPropertyChanged(nameof(TxtSubDistrict));
            }
        }
        public string TxtZipCode
        {
            get { return _txtZipCode; }
            set
            {
                _txtZipCode = value;
                OnPropertyChanged(nameof(TxtZipCode));
            }
        }
        public string TxtProvinceID
        {
            get { return _txtProvinceID; }
            set
            {
                _txtProvinceID = value;
                OnPropertyChanged(nameof(TxtProvinceID));
            }
        }
        public string TxtDepartureFlight
        {
            get { return _txtDepartureFlight; }
            set
            {
                _txtDepartureFlight = value;
                OnPropertyChanged(nameof(TxtDepartureFlight));
            }
        }
        public string TxtArrivalFlight
        {
            get { return _txtArrivalFlight; }
            set
            {
                _txtArrivalFlight = value;
                OnPropertyChanged(nameof(TxtArrivalFlight));
            }
        }
        public bool TxtBenefittype
        {
            get { return _txtBenefittype; }
            set
            {
                _txtBenefittype = value;
                OnPropertyChanged(nameof(TxtBenefittype));
            }
        }
        public bool TxtPersonalPhysicalPolicy
        {
            get { return _txtPersonalPhysicalPolicy; }
            set
            {
                _txtPersonalPhysicalPolicy = value;
                OnPropertyChanged(nameof(TxtPersonalPhysicalPolicy));
            }
        }

        public bool TaxAddress
        {
            get { return _taxAddress; }
            set
            {
                _taxAddress = value;
                OnPropertyChanged(nameof(TaxAddress));
            }
        }
        public string TaxNumber
        {
            get { return _taxNumber; }
            set
            {
                _taxNumber = value;
                OnPropertyChanged(nameof(TaxNumber));
            }
        }
        public string TaxName
        {
            get { return _taxName; }
            set
            {
                _taxName = value;
                OnPropertyChanged(nameof(TaxName));
            }
        }
        public string TaxAddressNo
        {
            get { return _taxAddressNo; }
            set
            {
                _taxAddressNo = value;
                OnPropertyChanged(nameof(TaxAddressNo));
            }
        }
        public string TaxProvince
        {
            get { return _taxProvince; }
            set
            {
                _taxProvince = value;
                OnPropertyChanged(nameof(TaxProvince));
            }
        }
        public string TaxAmphur
        {
            get { return _taxAmphur; }
            set
            {
                _taxAmphur = value;
                OnPropertyChanged(nameof(TaxAmphur));
            }
        }
        public string TaxSubDistrict
        {
            get { return _taxSubDistrict; }
            set
            {
                _taxSubDistrict = value;
                OnPropertyChanged(nameof(TaxSubDistrict));
            }
        }
        public string TaxZipCode
        {
            get { return _taxZipCode; }
            set
            {
                _taxZipCode = value;
                OnPropertyChanged(nameof(TaxZipCode));
            }
        }
        public string TaxProvinceID
        {
            get { return _taxProvinceID; }
            set
            {
                _taxProvinceID = value;
                OnPropertyChanged(nameof(TaxProvinceID));
            }
        }

        public string BenefitTitle
        {
            get { return _benefitTitle; }
            set
            {
                _benefitTitle = value;
                OnPropertyChanged(nameof(BenefitTitle));
            }
        }
        public string BenefitName
        {
            get { return _benefitName; }
            set
            {
                _benefitName = value;
                OnPropertyChanged(nameof(BenefitName));
            }
        }
        public string BenefitLastname
        {
            get { return _benefitLastname; }
            set
            {
                _benefitLastname = value;
                OnPropertyChanged(nameof(BenefitLastname));
            }
        }
        public string BenefitRelation
        {
            get { return _benefitRelation; }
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

        ProvinceAlvavikEntity SelectObjProvince { get; set; }
        DistrictAlvavikEntity SelectObjAmphur { get; set; }
        TumbolAlvavikEntity SelectObjDistrict { get; set; }
        bool SelectObjZipCode { get; set; }
        bool SelectObjZipCode2 { get; set; }
        ProvinceAlvavikEntity SelectObjProvince2 { get; set; }
        DistrictAlvavikEntity SelectObjAmphur2 { get; set; }
        TumbolAlvavikEntity SelectObjDistrict2 { get; set; }

        public ObservableCollection<string> AddressProvinceOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TitleOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TaxAddressOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> BenefitTitleOptionList { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// Replaced by the constructor argument. The same instance is read in AfterInitialForm,
        /// filled by KeepInfoToEntity and passed to the next page, so every holder of the reference
        /// sees the changes made here.
        /// </summary>
        TAInfoEntity TAInfo = new TAInfoEntity();
        /// <summary>
        /// Id -1 marks the placeholder entry, whose text is given in two languages by the next two
        /// constants.
        /// </summary>
        public const string TxtPleaseSelectID = "-1";
        public const string TxtPleaseSelectTh = "กรุณาเลือก";
        public const string TxtPleaseSelectEn = "Please select";
        private MFAOMasterDataValueEntity Benefit;
        CustomStatusBar Bar;
        #endregion
        /// <summary>
        /// Takes the application entity and the two master lists from the previous page. It only
        /// stores them; the form is filled later, on first appearance.
        /// </summary>
        public TravelInsuranceTravellerInformaiton3(TAInfoEntity infoEntity, MasterDataList masterData, ProvinceAlvavikList address)
        {
            // Must come before InitializeComponent. The page then shows its own CustomStatusBar
            // inside the StatusBar container instead of the navigation bar.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            Bar = new CustomStatusBar(transactionID, TADetailModel.Current.status, 2, false);
            StatusBar.Children.Add(Bar);
            TAInfo = infoEntity;
            MasterAddress = address;
            MasterDataList = masterData;
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Re-enables Next whenever the page becomes visible again, including after popping
                // back from a page pushed by a successful save.
                _isClicked = false;
                if (IsFirstLoad)
                {
                    // Not awaited. OnAppearing returns at once, and Loading moves all UI work back
                    // to the main thread.
                    Task.Run(Loading);
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
        private async Task Loading()
        {
            try
            {
                // An exception thrown inside this lambda is not caught by the surrounding try,
                // because the lambda runs later on the main thread, so the lambda has its own.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The binding context is set before any field is assigned, so values
                        // written by AfterInitialForm reach the bound controls through
                        // OnPropertyChanged.
                        BindingContext = this;
                        AfterInitialForm();
                        // Runs after AfterInitialForm and before LoadInfoAsync. If any of the
                        // three throws, IsFirstLoad stays true and an error dialog is shown.
                        await SetDropDownList();
                        await LoadInfoAsync();
                        IsFirstLoad = false;
                    }
                    catch (Exception innerEx)
                    {
                        await ErrorUtils.ShowErrorDialog(this, innerEx);
                    }
                });
            }
            catch (Exception me)
            {
                await ErrorUtils.ShowErrorDialog(this, me);
            }
        }
        private void AfterInitialForm()
        {
            try
            {
                // A non-empty Title3 means traveller 3 was saved before, so the form is restored
                // from the "3" fields of TAInfo.
                if (TAInfo != null &&
                    !TAInfo.Title3.IsNullOrEmpty())
                {
                    TxtPersonalName = TAInfo.Name3.GetValueOrDefault("");
                    TxtPersonalLastname = TAInfo.LastName3.GetValueOrDefault("");
                    TxtPersonalNationality = BrasaRex.Resources.TAResources.Thai;
                    TxtPersonalBirthdate = TAInfo.DateOfBirth3;
                    // Requires DateOfBirth3 to have a value. If it is null, .Value throws, the
                    // catch below ignores the exception, and every assignment after this one is
                    // skipped.
                    BOD.Date = TxtPersonalBirthdate.Value;
                    BOD.lblDateDisplay.Text = TxtPersonalBirthdate.Value.ToDateStringFormat();
                    TxtPersonalCitizenId = TAInfo.CitizenCard3.GetValueOrDefault("");
                    TxtMobileTel = TAInfo.Tel3.GetValueOrDefault("");
                    TxtEmail = TAInfo.Email3.GetValueOrDefault("");
                    TxtAddressNo = TAInfo.Address3;
                    TxtProvince = TAInfo.Province3;
                    TxtAmphur = TAInfo.District3;
                    TxtSubDistrict = TAInfo.SubDistrict3;
                    TxtZipCode = TAInfo.ZipCode3;
                    TxtDepartureFlight = TAInfo.DepartureCode3;
                    TxtArrivalFlight = TAInfo.ArrivalCode3;
                    // The tax flag, name and id come from the shared
                    // TADetailModel.Current.TaxTraverller3 object, not from TAInfo. Only the tax
                    // address line is read from TAInfo.Line3.
                    TaxAddress = TADetailModel.Current.TaxTraverller3.TaxAddress;
                    TxtBenefittype = TAInfo.BnfLaw3;
                    // Beneficiary details are restored only when BnfLaw3 is false. When it is
                    // true, the four beneficiary properties keep their current values.
                    if (TxtBenefittype == false)
                    {
                        BenefitTitle = TAInfo.BnfTitle3;
                        BenefitName = TAInfo.BnfName3;
                        BenefitLastname = TAInfo.BnfLastName3;
                        BenefitRelation = TAInfo.BnfRelationship3;
                    }
                    txtPersonalEPolicy = TAInfo.ReceiveInsuranceEmail3;
                    TxtPersonalPhysicalPolicy = TAInfo.ReceiveInsurancePost3;
                    // The picker is synced by hand with the restored postal-policy flag, because
                    // its SelectChanged handler copies the picker back into
                    // TxtPersonalPhysicalPolicy.
                    RSAddress.Selected = TxtPersonalPhysicalPolicy;

                    if (TaxAddress == true)
                    {
                        TaxName = TADetailModel.Current.TaxTraverller3.Taxname;
                        TaxNumber = TADetailModel.Current.TaxTraverller3.Taxid;
                        TaxAddressNo = TAInfo.Line3;
                    }
                }
                else if (TAInfo != null && TAInfo.Title3.IsNullOrEmpty())
                {
                    TxtPersonalNationality = BrasaRex.Resources.TAResources.Thai;
                    TxtAddressNo = TAInfo.Address1;
                    TxtProvince = TAInfo.Province1;
                    TxtAmphur = TAInfo.District1;
                    TxtSubDistrict = TAInfo.SubDistrict1;
                    TxtZipCode = TAInfo.ZipCode1;
                    TxtDepartureFlight = TAInfo.DepartureCode1;
                    TxtArrivalFlight = TAInfo.ArrivalCode1;
                }
                // Called after all fields are assigned, as in the other handlers, so it works on
                // the loaded values.
                ChangeColorButton();
            }
            catch (Exception)
            {
                // ignored
            }
        }
        #region Event
        private void ClearData_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Assumes the option lists are already filled by SetDropDownList. If
                // TitleOptionList is empty, indexing throws, the catch ignores it, and none of the
                // other fields are cleared.
                TxtPersonalTitle = TitleOptionList[0];
                // Both the bound property and the control's SelectedItem are set, so the picker
                // shows the first title even if its binding does not push the change.
                Title.SelectedItem = TxtPersonalTitle;
                TxtPersonalName = "";
                TxtPersonalLastname = "";
                BOD.Date = null;
                TxtPersonalBirthdate = null;
                TxtPersonalBirthdateDisplay = "";
                TxtPersonalCitizenId = "";
                TxtMobileTel = "";
                TxtEmail = "";
                TxtAddressNo = "";

                // Index 0 is selected on each personal-address picker, from province down to zip
                // code.
                PickerAddressProvince.ctrPicker.SelectedIndex = 0;
                PickerAddressAmphur.ctrPicker.SelectedIndex = 0;
                PickerAddressDistrict.ctrPicker.SelectedIndex = 0;
                PickerAddressZipCode.ctrPicker.SelectedIndex = 0;

                TxtDepartureFlight = "";
                TxtArrivalFlight = "";
                // The same first-entry reset is applied to the benefit type and beneficiary title
                // lists. Each list must hold at least one item.
                PersonalBenefit.SelectedItem = BenefitOptionList[0];
                BenefitTitle = BenefitTitleOptionList[0];
                TitleOther.SelectedItem = BenefitTitle;
                BenefitName = "";
                BenefitLastname = "";
                BenefitRelation = "";
                // Clearing the picker and the flag together keeps them in step, as
                // AfterInitialForm does when restoring.
                RSAddress.Selected = false;
                TxtPersonalPhysicalPolicy = false;
                TaxAddress = false;
                TaxName = "";
                TaxNumber = "";
                TaxAddressNo = "";
                // The tax address choice and its four address pickers are reset the same way as
                // the personal address pickers. Nationality and the e-policy flag are left as they
                // are.
                TaxAddressPicker.SelectedItem = TaxAddressOptionList[0];
                PickerAddressProvince2.ctrPicker.SelectedIndex = 0;
                PickerAddressAmphur2.ctrPicker.SelectedIndex = 0;
                PickerAddressDistrict2.ctrPicker.SelectedIndex = 0;
                PickerAddressZipcode2.ctrPicker.SelectedIndex = 0;
                // Called once after everything is reset, on the cleared values.
                ChangeColorButton();
            }
            catch (Exception)
            {
                // ignored
            }
        }
        private void EntryTaxAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            ChangeColorButton();
        }
        private void RSAddress_SelectChanged(object sender, EventArgs e)
        {
            // Keeps the bound postal-policy flag equal to the picker's current selection.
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
        private void TxtBenefittype_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            ChangeColorButton();
        }
        private void EntryAddressNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Rebuilds the address text keeping only letters a–z and A–Z, digits, codes 3585
                // to 3660, the characters . , ( ) / - \ and space. A null value throws in the
                // loop, and the catch leaves the field unchanged.
                StringBuilder txtValid = new StringBuilder();
                String regex = TxtAddressNo;
                foreach (char ch in regex)
                {
                    if ((ch >= 3585 && ch <= 3660) ||
                        (ch >= 'a' && ch <= 'z') ||
                        (ch >= 'A' && ch <= 'Z') ||
                        (ch >= '0' && ch <= '9') ||
                        ch == '.' || ch == ',' ||
                        ch == '(' || ch == ')' ||
                        ch == '/' || ch == '-' || ch == '\\' ||
                        ch == ' ')
                    {
                        // Code 3647 falls inside the 3585–3660 range accepted above, so it has to
                        // be skipped here explicitly.
                        if (ch == 3647)//for remove "฿"
                        {
                            continue;
                        }
                        txtValid.Append(ch);
                    }
                }

                string valid = txtValid.ToString();
                // The property is written back only when a character was dropped. For example,
                // "12/3 Moo 4 #" has 12 characters, filters to "12/3 Moo 4 " with 11, and is
                // replaced.
                if (TxtAddressNo.Length != valid.Length) TxtAddressNo = valid;
                // After filtering, text longer than 200 characters is cut to its first 200.
                // Remove(200) drops everything from index 200 on.
                if (TxtAddressNo.Length > 200) TxtAddressNo = TxtAddressNo.Remove(200);
                ChangeColorButton();
            }
            catch (Exception)
            {
                // ignored
            }
        }
        private void EntryPersonalTitle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder txtValid = new StringBuilder();
                // Keeps only characters with codes 32 to 122, space through lowercase z. For
                // example, "Mr.{x}" becomes "Mr.x", because '{' is 123. Any character above 122 is
                // dropped.
                foreach (char ch in TxtPersonalTitle)
                {
                    if (ch >= 32 && ch <= 122) txtValid.Append(ch);
                }

                string valid = txtValid.ToString();
                if (TxtPersonalTitle.Length != valid.Length) TxtPersonalTitle = valid;
                // The filtered title is then capped at 100 characters. A null title throws in the
                // loop and is ignored by the catch.
                if (TxtPersonalTitle.Length > 100) TxtPersonalTitle = TxtPersonalTitle.Remove(100);
                ChangeColorButton();
            }
            catch (Exception)
            {
                // ignored
            }
        }
        private void EntryBirthday_Focused(object sender, FocusEventArgs e)
        {

        }
        private void EntryPersonal_Unfocused(object sender, FocusEventArgs e)
        {
            ChangeColorButton();
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            // Taps that arrive while a previous tap is still being handled fall through this check
            // and do nothing.
            if (_isClicked == false)
            {
                try
                {
                    _isClicked = true;
                    // The waiting sign stays up through all three checks. Each failure path below
                    // removes it again.
                    FullWaitingSign.ShowWaitingSign(this);
                    isSuccess = await Validatedata();
                    // Each step runs only if the one before returned true: Validatedata, then
                    // CheckWatchList, then Warning. A false result skips the remaining checks.
                    if (isSuccess == true) { isSuccess = await CheckWatchList(); } else { isSuccess = false; }
                    if (isSuccess == true) { isSuccess = await Warning(); } else { isSuccess = false; }
                    if (isSuccess == true)
                    {
                        // The save runs on a background task. Every page push from it is sent back
                        // to the main thread through Device.BeginInvokeOnMainThread.
                        Task.Run(async () =>
                        {
                            try
                            {
                            // Copies the form into TAInfo before it is sent, so the saved entity
                            // matches what is on screen.
                            KeepInfoToEntity();
                            // Stores the entity under transaction 4 and traveller slot "3". The
                            // reply decides the next page.
                            statusTransactionState = await connection.KeepInfoToTemp(transactionID, TAInfo, "3");
                            // The waiting sign is removed as soon as the save replies, before the
                            // next page is chosen.
                            FullWaitingSign.RemoveWaitingSign(this);
                            if (statusTransactionState.Result)
                            {
                                // TAInfo.NumOfTraveler is parsed as an int. Three or fewer
                                // travellers goes straight to confirmation, and more goes to the
                                // fourth traveller page. A non-numeric value throws inside
                                // Task.Run and is handled by the catch at the end of the task.
                                if (int.Parse(TAInfo.NumOfTraveler) <= 3)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceApplyConfirmation(TAInfo));

                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceTravellerInformaiton4(TAInfo, MasterDataList, MasterAddress));

                                    });
                                }
                            }
                            else
                            {
                                // When the server asks for the unsuccess page, its own
                                // ErrorMessage is shown. Otherwise a generic session-state error
                                // from the resources is used.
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
                                        await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(BrasaRex.Resources.TAResources.Error_TranSessionState));
                                    });
                                }
                            }
                            }
                            catch (Exception me)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // Resetting the guard here lets the user tap Next again after
                                    // an error dialog.
                                    _isClicked = false;
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    await ErrorUtils.ShowErrorDialog(this, me);
                                });
                            }
                        });

                        // Leaves _isClicked set, so Next stays locked until OnAppearing or the
                        // task's catch clears it.
                        return;
                    }
                    else
                    {
                        // Any failed check ends the tap here and unlocks the button for another
                        // try.
                        _isClicked = false;
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                catch (Exception)
                {
                    // An exception from the check chain is not shown to the user. It only unlocks
                    // the button and removes the waiting sign.
                    _isClicked = false;
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            // Returns to the previous page without copying the form into TAInfo, so edits made
            // here since the last save are not stored.
            await Navigation.PopAsync();
        }
        #endregion
    }
}
