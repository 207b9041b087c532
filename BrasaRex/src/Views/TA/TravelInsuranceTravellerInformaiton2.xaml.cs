/*
 * Collects and validates the second traveller's details in a travel insurance application and
 * saves them before moving to the next step. The constructor receives the shared application
 * record, master data and address list. On the first appearance the page binds to itself, prefills
 * the form from the record, and fills its pickers on the main thread. Text and switch handlers
 * filter input and re-run ChangeColorButton. The Next button runs Validatedata, CheckWatchList and
 * Warning in turn, saves through KeepInfoToTemp, and then pushes the confirmation page, the third
 * traveller page or an error page. A flag blocks double submits while this runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using System.Runtime.CompilerServices;
using BrasaRex.Validation;
using System.Collections.Generic;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInsuranceTravellerInformaiton2 : ContentPage
    {
        #region Properties
        /// <summary>
        /// Cleared only after the whole main-thread load succeeds. OnAppearing checks it, so coming
        /// back from a later page does not prefill again and overwrite the user's edits. If the
        /// load throws, it stays true and the next appearance retries the load.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;

        /// <summary>
        /// ClearData_Tapped uses element 0 of this list and the other option lists as their reset
        /// value, so each list must already be filled when that handler runs. On an empty list the
        /// index throws, and the handler's empty catch ends the reset at that step.
        /// </summary>
        public ObservableCollection<string> BenefitOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TaxAddressOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> AddressProvinceOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TitleOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> BenefitTitleOptionList { get; set; } = new ObservableCollection<string>();

        private string _txtPersonalTitle;
        private string _sex;
        private string _txtPersonalName;
        private string _txtPersonalLastname;
        private string _txtPersonalNationality;

        /// <summary>
        /// Nullable so the form can hold "no date". ClearData_Tapped sets it to null, and
        /// AfterInitialForm reads .Value after prefilling it.
        /// </summary>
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
        /// Holds TAInfo.BnfLaw2. AfterInitialForm copies the named beneficiary fields only when
        /// this is false.
        /// </summary>
        private bool _txtBenefittype = false;
        private string _benefitcode;
        private string _benefitcodename;
        private bool _txtPersonalPhysicalPolicy = false;

        //ที่อยู่ที่ใช้ในการเปิดใบเสร็จ
        private bool _taxAddress = false;
        private string _taxName;
        private string _taxNumber;
        private string _taxAddressNo;
        private string _taxProvince;
        private string _taxAmphur;
        private string _taxSubDistrict;
        private string _taxZipCode;
        private string _taxProvinceID;
        private string _taxtype;

        private string _benefitTitle;
        private string _benefitName;
        private string _benefitLastname;
        private string _benefitRelation;

        /// <summary>
        /// Defaults to true and is overwritten from ReceiveInsuranceEmail2 when a saved second
        /// traveller is prefilled. It is a plain field, so changing it raises no binding
        /// notification.
        /// </summary>
        private bool txtPersonalEPolicy = true;

        /// <summary>
        /// Holds the result of the last KeepInfoToTemp call. Its Result, IsUnsuccessPage and
        /// ErrorMessage decide which page btnNext_Clicked pushes.
        /// </summary>
        public ResultEntity statusTransactionState = null;
        private const string _defaultThaiCountryCode = "66";
        private const string _defaultThaiCountryID = "231";

        /// <summary>
        /// Passed unchanged as the first argument of KeepInfoToTemp.
        /// </summary>
        int transactionID = 4;
        /// <summary>
        /// Read from PrinoMex.Current.Connection when the page is constructed. Field initializers
        /// run before the constructor body.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Set by the constructor and handed on unchanged to the third traveller page.
        /// </summary>
        ProvinceAlvavikList MasterAddress = null;

        /// <summary>
        /// The pattern has no ^ or $ anchors, so an IsMatch test succeeds when any part of the
        /// input has the shape of an address.
        /// </summary>
        private Regex _patternEmail = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");

        /// <summary>
        /// Every bindable property below follows this shape. The setter stores the value and raises
        /// OnPropertyChanged every time, even when the value is unchanged, so controls bound
        /// through BindingContext = this refresh on each assignment.
        /// </summary>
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

        /// <summary>
        /// When true, AfterInitialForm leaves the named beneficiary title, name, last name and
        /// relation unset.
        /// </summary>
        public bool TxtBenefittype
        {
            get { return _txtBenefittype; }
            set
            {
                _txtBenefittype = value;
                OnPropertyChanged(nameof(TxtBenefittype));
            }
        }
        /// <summary>
        /// Kept in step by hand with the RSAddress switch, both in RSAddress_SelectChanged and in
        /// the prefill and clear paths.
        /// </summary>
        public bool TxtPersonalPhysicalPolicy
        {
            get { return _txtPersonalPhysicalPolicy; }
            set
            {
                _txtPersonalPhysicalPolicy = value;
                OnPropertyChanged(nameof(TxtPersonalPhysicalPolicy));
            }
        }

        /// <summary>
        /// Prefilled from TADetailModel.Current.TaxTraverller2 rather than from TAInfo. When it is
        /// true, the tax name, tax number and tax address line are prefilled as well.
        /// </summary>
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

        private ProvinceAlvavikEntity SelectObjProvince { get; set; } = null;
        private DistrictAlvavikEntity SelectObjAmphur { get; set; } = null;
        private TumbolAlvavikEntity SelectObjDistrict { get; set; } = null;
        private Boolean SelectObjZipCode { get; set; } = false;

        private Boolean SelectObjZipCode2 { get; set; } = false;

        private ProvinceAlvavikEntity SelectObjProvince2 { get; set; } = null;
        private DistrictAlvavikEntity SelectObjAmphur2 { get; set; } = null;
        private TumbolAlvavikEntity SelectObjDistrict2 { get; set; } = null;


        #endregion

        // --------------------------------
        #region Page Event

        private MasterDataList MasterDataList = new MasterDataList();
        private Task<ResultList> resultList;

        /// <summary>
        /// A picker sentinel: ID "-1" with matching Thai and English labels, for an entry that
        /// means no choice has been made.
        /// </summary>
        public const string TxtPleaseSelectID = "-1";
        public const string TxtPleaseSelectTh = "กรุณาเลือก";
        public const string TxtPleaseSelectEn = "Please select";

        private MFAOMasterDataValueEntity Benefit;

        private CustomStatusBar Bar;

        TAInfoEntity TAInfo = new TAInfoEntity();
        /// <summary>
        /// Does no data loading; it only hides the navigation bar, inflates the XAML, adds the
        /// status bar and stores the three arguments. These replace the field initializer values of
        /// TAInfo and MasterDataList. Binding and prefill wait for OnAppearing.
        /// </summary>
        public TravelInsuranceTravellerInformaiton2(TAInfoEntity infoEntity, MasterDataList masterData, ProvinceAlvavikList address)
        {

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Added to the StatusBar container declared in XAML. TADetailModel.Current.status is
            // passed so the bar reflects the shared application state.
            Bar = new CustomStatusBar(4, TADetailModel.Current.status, 2, false);
            StatusBar.Children.Add(Bar);
            TAInfo = infoEntity;
            MasterAddress = address;
            MasterDataList = masterData;
        }

        /// <summary>
        /// Resets _isClicked on every appearance, so Next works again after the user returns from a
        /// pushed page. Loading is started on the thread pool only on the first load and is not
        /// awaited. The empty catch swallows anything thrown by base.OnAppearing or by starting the
        /// task.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                _isClicked = false;
                if (IsFirstLoad)
                {
                    Task.Run(this.Loading);
                }
            }
            catch (Exception ex)
            {

            }
        }
        
        /// <summary>
        /// Runs on a worker thread, but all real work is posted to the main thread. So the outer
        /// catch only sees failures in posting, and the Task returned here completes before the
        /// form is actually filled.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                // Binding, form prefill and dropdown setup touch UI elements, so they are
                // marshalled to the main thread. The try around this call does not cover
                // exceptions raised inside the lambda, because those run later on the main thread,
                // so the lambda has its own.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The page is its own binding source. Setting it before the prefill lets
                        // each property assignment in AfterInitialForm reach its control through
                        // OnPropertyChanged.
                        BindingContext = this;
                        AfterInitialForm();
                        await SetDropDownList();

                        // Reached only if the prefill and SetDropDownList both finish. An
                        // exception skips this line, shows the dialog, and leaves the load to be
                        // retried on the next appearance.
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
        #endregion

        #region Form Event
        /// <summary>
        /// Chooses between two prefills. If TAInfo.Title2 is set, a second traveller was saved
        /// before, so all of that traveller's fields are restored. Otherwise only traveller one's
        /// address and flight codes are copied in as defaults. Nationality is set to Thai in both
        /// cases. Example: Title2 = "" takes the second branch, and TxtAddressNo becomes Address1.
        /// Every exception is swallowed, so a failure leaves the later fields unset and skips
        /// ChangeColorButton.
        /// </summary>
        private void AfterInitialForm()
        {
            try
            {
                if (TAInfo != null)
                {
                    if (TAInfo.Title2.IsNullOrEmpty() == false)
                    {
                        TxtPersonalName = TAInfo.Name2.GetValueOrDefault("");
                        TxtPersonalLastname = TAInfo.LastName2.GetValueOrDefault("");
                        TxtPersonalNationality = TAResources.Thai;
                        TxtPersonalBirthdate = TAInfo.DateOfBirth2;
                        // DateOfBirth2 must have a value in the restore branch. If it is null,
                        // .Value throws, and the empty catch stops the prefill here. The date
                        // control and its display label are set directly as well as through the
                        // bound property.
                        BOD.Date = TxtPersonalBirthdate.Value;
                        BOD.lblDateDisplay.Text = TxtPersonalBirthdate.Value.ToDateStringFormat(0, false);
                        TxtPersonalCitizenId = TAInfo.CitizenCard2.GetValueOrDefault("");
                        TxtMobileTel = TAInfo.Tel2.GetValueOrDefault("");
                        TxtEmail = TAInfo.Email2.GetValueOrDefault("");

                        TxtAddressNo = TAInfo.Address2;
                        TxtProvince = TAInfo.Province2;
                        TxtAmphur = TAInfo.District2;
                        TxtSubDistrict = TAInfo.SubDistrict2;
                        TxtZipCode = TAInfo.ZipCode2;
                        TxtDepartureFlight = TAInfo.DepartureCode2;
                        TxtArrivalFlight = TAInfo.ArrivalCode2;
                        // Taken from the shared TADetailModel.Current.TaxTraverller2, not from
                        // TAInfo, so that object must exist whenever Title2 is set.
                        TaxAddress = TADetailModel.Current.TaxTraverller2.TaxAddress;

                        TxtBenefittype = TAInfo.BnfLaw2;
                        // Named beneficiary fields are restored only for a non-by-law beneficiary,
                        // matching the meaning TxtBenefittype has elsewhere on this page.
                        if (!TxtBenefittype)
                        {
                            BenefitTitle = TAInfo.BnfTitle2;
                            BenefitName = TAInfo.BnfName2;
                            BenefitLastname = TAInfo.BnfLastName2;
                            BenefitRelation = TAInfo.BnfRelationship2;
                        }


                        txtPersonalEPolicy = TAInfo.ReceiveInsuranceEmail2;
                        TxtPersonalPhysicalPolicy = TAInfo.ReceiveInsurancePost2;
                        // The switch does not follow the property on its own here, so it is set to
                        // match; RSAddress_SelectChanged does the reverse.
                        RSAddress.Selected = TxtPersonalPhysicalPolicy;

                        // The tax name and number come from the shared tax object, while the tax
                        // address line comes from TAInfo.Line2. All three are filled only when
                        // TaxAddress is true.
                        if (TaxAddress)
                        {
                            TaxName = TADetailModel.Current.TaxTraverller2.Taxname;
                            TaxNumber = TADetailModel.Current.TaxTraverller2.Taxid;

                            TaxAddressNo = TAInfo.Line2;
                        }

                    }
                    else if (TAInfo != null && ExtentionStaticClass.IsNullOrEmpty(TAInfo.Title2))
                    {
                        TxtPersonalNationality = TAResources.Thai;
                        TxtAddressNo = TAInfo.Address1;
                        TxtProvince = TAInfo.Province1;
                        TxtAmphur = TAInfo.District1;
                        TxtSubDistrict = TAInfo.SubDistrict1;
                        TxtZipCode = TAInfo.ZipCode1;
                        TxtDepartureFlight = TAInfo.DepartureCode1;
                        TxtArrivalFlight = TAInfo.ArrivalCode1;
                    }
                }

                // Runs after either prefill, and also when TAInfo is null, so the button reflects
                // whatever state the form ended up in.
                ChangeColorButton();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Returns every field to its empty or first-option state. Each picker wrapper is reset
        /// through ctrPicker.SelectedIndex = 0, with the province picker first and then amphur,
        /// district and zip code. The same order is used for the second set of address pickers. Any
        /// exception, such as an empty option list, is swallowed and leaves the rest of the reset
        /// undone.
        /// </summary>
        private void ClearData_Tapped(object sender, EventArgs e)
        {
            try
            {
                TxtPersonalTitle = TitleOptionList[0];
                Title.SelectedItem = TxtPersonalTitle;
                TxtPersonalName = "";
                TxtPersonalLastname = "";

                // The date control and the bound date and display properties are cleared together,
                // because the prefill sets the control directly and does not rely on the binding
                // alone.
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

                // The switch and TxtPersonalPhysicalPolicy are cleared separately because they are
                // only linked through RSAddress_SelectChanged.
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
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Does no filtering; it only re-runs ChangeColorButton after each tax address edit.
        /// </summary>
        private void EntryTaxAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            ChangeColorButton();
        }

        /// <summary>
        /// Copies the switch state into the bound property before re-running ChangeColorButton, so
        /// later reads of TxtPersonalPhysicalPolicy match the switch.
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
        /// Keeps Thai letters U+0E01 to U+0E4C except the baht sign U+0E3F, ASCII letters, digits,
        /// space and - / . \ , ( ). Then it caps the text at 200 characters. Example: "12/3 Soi#5"
        /// loses '#' and becomes "12/3 Soi5". The property is rewritten only when something was
        /// removed. A null TxtAddressNo throws in foreach, and the empty catch skips
        /// ChangeColorButton.
        /// </summary>
        private void EntryAddressNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in TxtAddressNo)
                {
                    // && binds tighter than ||, so the test is a union of the listed ranges and
                    // single characters.
                    if (c >= '\u0E01' && c <= '\u0E4C' || c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z'
                        || c == '-' || c == '/' || c == '.' || c == '\\' || c == ',' || c == '(' || c == ')'
                        || c >= '0' && c <= '9' || c == ' ')
                    {
                        if (c != '\u0E3F')
                        {
                            sb.Append(c);
                        }
                    }
                }

                string textDataFiltered = sb.ToString();
                if (TxtAddressNo.Length != textDataFiltered.Length)
                {
                    TxtAddressNo = textDataFiltered;
                }

                if (TxtAddressNo.Length > 200)
                {
                    TxtAddressNo = TxtAddressNo.Remove(200);
                }

                ChangeColorButton();
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Keeps only characters from space (U+0020) to 'z' (U+007A), so Thai letters and { | } ~
        /// are dropped. The result is capped at 100 characters. Example: "Mr.ก" becomes "Mr.". The
        /// property is rewritten only when the filtered length differs, and a null title throws
        /// into the empty catch.
        /// </summary>
        private void EntryPersonalTitle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in TxtPersonalTitle)
                {
                    if (c >= ' ' && c <= '\u007A')
                    {
                        sb.Append(c);
                    }
                }

                string textDataFiltered = sb.ToString();
                if (TxtPersonalTitle.Length != textDataFiltered.Length)
                {
                    TxtPersonalTitle = textDataFiltered;
                }

                if (TxtPersonalTitle.Length > 100)
                {
                    TxtPersonalTitle = TxtPersonalTitle.Remove(100);
                }

                ChangeColorButton();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Leaves the page without saving; the shared TAInfo keeps whatever it held before.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        /// <summary>
        /// Guards btnNext_Clicked against re-entry. It is set at the start of a submit, cleared on
        /// failure or exception, and otherwise cleared only by OnAppearing.
        /// </summary>
        bool _isClicked = false;
        /// <summary>
        /// Carries the result of each step of btnNext_Clicked to the next one.
        /// </summary>
        bool isSuccess;

        #endregion

        /// <summary>
        /// Each check runs only if the one before returned true: Validatedata, then CheckWatchList,
        /// then Warning. Example: if Validatedata returns false, the other two are skipped and the
        /// else branch at the end clears the guard and removes the waiting sign. When all three
        /// pass, the save and page change run on a worker thread.
        /// </summary>
        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            if (!_isClicked)
            {
                try
                {
                    _isClicked = true;

                    BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                    isSuccess = await Validatedata();

                    if (isSuccess)
                    {
                        isSuccess = await CheckWatchList();
                    }
                    else
                    {
                        // isSuccess is already false here and stays false, so the later steps are
                        // skipped.
                        isSuccess = isSuccess;
                    }


                    if (isSuccess)
                    {
                        isSuccess = await Warning();
                    }
                    else
                    {
                        isSuccess = isSuccess;
                    }

                    if (isSuccess)
                    {
                        // The save and navigation run on a worker thread. Every page push below is
                        // marshalled back with Device.BeginInvokeOnMainThread because
                        // Xamarin.Forms navigation must happen on the UI thread. Exceptions thrown
                        // here reach the catch block of this handler, and _isClicked
                        // stays true after a successful save, which blocks a second submit until
                        // OnAppearing resets it.
                        await Task.Run(async () =>
                        {
                            // KeepInfoToEntity is called before TAInfo is sent. The literal "2" is
                            // the third argument this page passes to KeepInfoToTemp.
                            KeepInfoToEntity();
                            statusTransactionState = await connection.KeepInfoToTemp(transactionID, TAInfo, "2");
                            // Removed before the result is examined, so the sign is gone on both
                            // the success and the error path. If KeepInfoToTemp throws, the
                            // handler's catch removes it instead.
                            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

                            // A failed save never advances the flow; it pushes TAAddUnitHolderPage
                            // with either the server's message or a generic resource message.
                            if (statusTransactionState.Result)
                            {

                                // Chooses the next page from the traveller count. Example:
                                // NumOfTraveler "2" gives 2 <= 2 and pushes the confirmation page,
                                // while "3" pushes the third traveller page with the same TAInfo,
                                // MasterDataList and MasterAddress.
                                if (Int32.Parse(TAInfo.NumOfTraveler) <= 2)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // Pushed only when the server accepted the save and the
                                        // application has at most two travellers, so this page is
                                        // the last traveller entry. NumOfTraveler is parsed with
                                        // Int32.Parse, so a null or non-numeric value throws
                                        // inside the background task and reaches the
                                        // surrounding try.
                                        await NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceApplyConfirmation(TAInfo));
                                    });
                                }
                                else
                                {
                                    
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceTravellerInformaiton3(TAInfo, MasterDataList, MasterAddress));
                                    });
                                }
                            }
                            else
                            {
                                // IsUnsuccessPage decides whether the server's ErrorMessage is
                                // shown; otherwise the generic Error_TranSessionState text is
                                // used.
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
                        // Reached when any check returned false. The guard is cleared so the user
                        // can correct the form and press Next again.
                        _isClicked = false;
                        BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                catch (Exception ex)
                {
                    // Also catches failures from the awaited worker task, such as the save call or
                    // Int32.Parse. The guard is cleared and the sign removed before the error
                    // dialog is shown.
                    _isClicked = false;
                    BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, ex);
                }
            }
        }

        private void EntryBirthday_Focused(object sender, FocusEventArgs e)
        {

        }
    }
}
