/*
 * Code-behind for a Xamarin.Forms page that shows and edits one traveller's travel-insurance
 * details: personal data, home address, beneficiary, policy delivery and tax-invoice address. The
 * constructor keeps the entity, master data and address tree it is given. On the first
 * OnAppearing, Loading moves to the main thread, makes the page its own BindingContext, copies
 * saved values into the bound properties in AfterInitialForm, then fills the picker lists and
 * restores both address chains in SetDropDownList. Saved values come from TAInfo and from the
 * shared TADetailModel.Current, and the text handlers filter input before calling
 * ChangeColorButton.
 */
#pragma warning disable CA1308, CS4014 // Use ordinal string comparison

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    /// <summary>
    /// TravelInsuranceTravellerInformaiton.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInsuranceTravellerInformaiton1 : ContentPage
    {
        /// <summary>
        /// Every bound property follows one pattern: store the backing field, then raise
        /// OnPropertyChanged. Because Loading sets BindingContext to the page itself, this
        /// notification is what pushes a value set in code into the XAML controls.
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
        /// Nullable, so an empty form has no birthdate. AfterInitialForm and SetDropDownList read
        /// .Value only after copying a saved date into it, and ClearData_Tapped puts it back to
        /// null by assigning default.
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
        /// When true, AfterInitialForm leaves BenefitTitle, BenefitName, BenefitLastname and
        /// BenefitRelation untouched and copies no named beneficiary from TAInfo.
        /// </summary>
        public bool TxtBenefittype
        {
            get => _txtBenefittype;
            set
            {
                _txtBenefittype = value;
                OnPropertyChanged(nameof(TxtBenefittype));
            }
        }

        /// <summary>
        /// Kept in step with the RSAddress control in both directions: AfterInitialForm writes the
        /// control from this value, and RSAddress_SelectChanged writes this value from the control.
        /// </summary>
        public bool TxtPersonalPhysicalPolicy
        {
            get => _txtPersonalPhysicalPolicy;
            set
            {
                _txtPersonalPhysicalPolicy = value;
                OnPropertyChanged(nameof(TxtPersonalPhysicalPolicy));
            }
        }

        /// <summary>
        /// When true, AfterInitialForm also fills TaxName, TaxNumber and TaxAddressNo.
        /// ClearData_Tapped sets it to false.
        /// </summary>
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
            get => _sex;
            set
            {
                _sex = value;
                OnPropertyChanged(nameof(Sex));
            }
        }

        /// <summary>
        /// Holds the taxpayer-type code copied from TaxTraverller1. In SetDropDownList the code "1"
        /// selects the TAResources.Company label, and any other value that is not the "-1"
        /// placeholder selects TAResources.Individual.
        /// </summary>
        public string Taxtype
        {
            get => _taxtype;
            set
            {
                _taxtype = value;

                OnPropertyChanged(nameof(Taxtype));
            }
        }

        public string Benefitcode
        {
            get => _benefitcode;
            set
            {
                _benefitcode = value;

                OnPropertyChanged(nameof(Benefitcode));
            }
        }

        public string BenefitCodename
        {
            get => _benefitcodename;
            set
            {
                _benefitcodename = value;

                OnPropertyChanged(nameof(BenefitCodename));
            }
        }

        private const string _defaultThaiCountryCode = "66";
        private const string _defaultThaiCountryID = "231";
        private ProvinceAlvavikList MasterAddress;
        private Task<ResultList> resultList;
        /// <summary>
        /// The caller supplies all three inputs, and SetDropDownList reads MasterAddress.Provinces
        /// and MasterDataList.title without null checks, so both must be filled before the page
        /// first appears. The waiting sign is shown here, before any data is loaded.
        /// </summary>
        public TravelInsuranceTravellerInformaiton1(
            TAInfoEntity infoEntity, MasterDataList masterData, ProvinceAlvavikList address)
        {
            // Set before InitializeComponent so the page is built without a navigation bar.
            // btnBack_Clicked then provides the way back.
            NavigationPage.SetHasNavigationBar(this, false);
            // Initialize ui components.
            this.InitializeComponent();

            // Reads TADetailModel.Current.status, so the shared model must already exist when the
            // page is constructed.
            this.Bar = new CustomStatusBar(4, TADetailModel.Current.status, 2, false);
            this.StatusBar.Children.Add(this.Bar);

            this.TAInfo = infoEntity;
            MasterAddress = address;
            MasterDataList = masterData;

            FullWaitingSign.ShowWaitingSign(this);
        }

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
        public ObservableCollection<string> BenefitOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TaxAddressOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> AddressProvinceOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> TitleOptionList { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> BenefitTitleOptionList { get; set; } = new ObservableCollection<string>();
        public ResultEntity statusTransactionState;

        /// <summary>
        /// Stays true until SetDropDownList finishes without an exception. It gates both the
        /// one-time load in OnAppearing and the title-list trimming, so the option lists are filled
        /// only once per page instance.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        private TAInfoEntity TAInfo = new TAInfoEntity();
        public const string TxtPleaseSelectID = "-1";
        public const string TxtPleaseSelectTh = "กรุณาเลือก";
        public const string TxtPleaseSelectEn = "Please select";

        /// <summary>
        /// The first entry of the personal title list, in the language the pickers use.
        /// </summary>
        private string txtPleaseselectTitle => BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? TxtPleaseSelectEn : TxtPleaseSelectTh;
        /// <summary>
        /// Starts as true. Only the branch in AfterInitialForm that finds a saved Title1 overwrites
        /// it, with ReceiveInsuranceEmail1.
        /// </summary>
        bool txtPersonalEPolicy = true;
        int transactionID = 4;
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        MasterDataList MasterDataList = new MasterDataList();
        MFAOMasterDataValueEntity Benefit;
        private CustomStatusBar Bar;
        private bool isSuccess;
        /// <summary>
        /// Reset each time the page reappears, so a tap guard that was set before navigating away
        /// does not stay set after the user returns.
        /// </summary>
        private bool _isClicked;
        private ProvinceAlvavikEntity SelectObjProvince { get; set; }
        private DistrictAlvavikEntity SelectObjAmphur { get; set; }
        private TumbolAlvavikEntity SelectObjDistrict { get; set; }
        /// <summary>
        /// Becomes true only when SetDropDownList restores a saved personal zip code.
        /// SelectObjZipCode2 plays the same part for the tax address.
        /// </summary>
        private bool SelectObjZipCode { get; set; }
        private bool SelectObjZipCode2 { get; set; }

        /// <summary>
        /// Second set of selected entities, used only for the tax-address pickers whose names end
        /// in 2. They are filled in the same province, district, sub-district order as the first
        /// set.
        /// </summary>
        private ProvinceAlvavikEntity SelectObjProvince2 { get; set; }
        private DistrictAlvavikEntity SelectObjAmphur2 { get; set; }
        private TumbolAlvavikEntity SelectObjDistrict2 { get; set; }

        private Regex _patternEmail = new
            Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");

        /// <summary>
        /// Calls base first, as the platform expects, then starts Loading on a thread-pool task
        /// without awaiting it. Appearing therefore does not wait for the load, and only exceptions
        /// thrown while starting the task reach the empty catch.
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
            catch (Exception)
            {
            }            
        }
        /// <summary>
        /// Runs off the UI thread but posts every UI step to the main thread. The outer catch
        /// covers only the posting itself; errors inside the posted lambda are shown through
        /// ErrorUtils.ShowErrorDialog instead.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Must come first: the property setters called by AfterInitialForm notify
                        // bindings only once the page is its own BindingContext.
                        BindingContext = this;
                        AfterInitialForm();
                        await SetDropDownList();

                        // Set only after SetDropDownList returns normally. If it throws, the flag
                        // stays true and the whole load runs again the next time the page appears.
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
        /// Chooses one of three sources. A saved Title1 means earlier input on this page, so the
        /// suffix-1 fields are used. No Title1 but a Thai nationality means name and birthdate are
        /// taken from the base Name, Lastname and DateOfBirth fields. Otherwise only the
        /// nationality is set. Any exception ends the method silently, skipping the remaining
        /// assignments and ChangeColorButton.
        /// </summary>
        private void AfterInitialForm()
        {
            try
            {
                if (TAInfo != null && !TAInfo.Title1.IsNullOrEmpty())
                {
                    TxtPersonalName = TAInfo.Name1.GetValueOrDefault("");
                    TxtPersonalLastname = TAInfo.LastName1.GetValueOrDefault("");
                    TxtPersonalNationality = TAResources.Thai;
                    TxtPersonalBirthdate = TAInfo.DateOfBirth1;
                    // .Value throws InvalidOperationException when DateOfBirth1 is null. The catch
                    // below absorbs it, so the fields after this line stay empty.
                    BOD.Date = TxtPersonalBirthdate.Value;
                    BOD.lblDateDisplay.Text = TxtPersonalBirthdate.Value.ToDateStringFormat(0, false);
                    TxtPersonalCitizenId = TAInfo.CitizenCard1.GetValueOrDefault("");
                    TxtMobileTel = TAInfo.Tel1.GetValueOrDefault("");
                    TxtEmail = TAInfo.Email1.GetValueOrDefault("");
                    TxtAddressNo = TAInfo.Address1;
                    TxtProvince = TAInfo.Province1;
                    TxtAmphur = TAInfo.District1;
                    TxtSubDistrict = TAInfo.SubDistrict1;
                    TxtZipCode = TAInfo.ZipCode1;
                    TxtDepartureFlight = TAInfo.DepartureCode1;
                    TxtArrivalFlight = TAInfo.ArrivalCode1;
                    // The tax flag comes from the shared TADetailModel.Current.TaxTraverller1, not
                    // from TAInfo, so that object must be non-null whenever Title1 is set.
                    TaxAddress = TADetailModel.Current.TaxTraverller1.TaxAddress;
                    TxtBenefittype = TAInfo.BnfLaw1;
                    if (!TxtBenefittype)
                    {
                        BenefitTitle = TAInfo.BnfTitle1;
                        BenefitName = TAInfo.BnfName1;
                        BenefitLastname = TAInfo.BnfLastName1;
                        BenefitRelation = TAInfo.BnfRelationship1;
                    }
                    txtPersonalEPolicy = TAInfo.ReceiveInsuranceEmail1;
                    TxtPersonalPhysicalPolicy = TAInfo.ReceiveInsurancePost1;
                    RSAddress.Selected = TxtPersonalPhysicalPolicy;
                    // The tax name and tax id come from TaxTraverller1, while the tax address line
                    // comes from TAInfo.Line1.
                    if (TaxAddress)
                    {
                        TaxName = TADetailModel.Current.TaxTraverller1.Taxname;
                        TaxNumber = TADetailModel.Current.TaxTraverller1.Taxid;
                        TaxAddressNo = TAInfo.Line1;
                    }
                }
                else if (TAInfo != null && TAInfo.Title1.IsNullOrEmpty() && !TAInfo.Nationality.IsNullOrEmpty())
                {
                    // ToUpper makes the English test case-insensitive; for example "Thai" and
                    // "thai" both become "THAI". The Thai-script word is checked as written.
                    // Contact and address fields still come from the suffix-1 properties, even in
                    // this branch.
                    if (TAInfo.Nationality.ToUpper().Contains("THAI") || TAInfo.Nationality.Contains("ไทย"))
                    {
                        TxtPersonalName = TAInfo.Name.GetValueOrDefault("");
                        TxtPersonalLastname = TAInfo.Lastname.GetValueOrDefault("");
                        TxtPersonalNationality = TAResources.Thai;
                        TxtPersonalBirthdate = TAInfo.DateOfBirth;
                        BOD.Date = TxtPersonalBirthdate.Value;
                        BOD.lblDateDisplay.Text = TxtPersonalBirthdate.Value.ToDateStringFormat(0, false);
                        TxtPersonalCitizenId = TAInfo.CitizenCard1.GetValueOrDefault("");
                        TxtMobileTel = TAInfo.Tel1.GetValueOrDefault("");
                        TxtEmail = TAInfo.Email1.GetValueOrDefault("");
                        TxtAddressNo = TAInfo.Address1;
                        TxtProvince = TAInfo.Province1;
                        TxtAmphur = TAInfo.District1;
                        TxtSubDistrict = TAInfo.SubDistrict1;
                        TxtZipCode = TAInfo.ZipCode1;
                    }
                    else
                    {
                        TxtPersonalNationality = TAResources.Thai;
                    }
                }
                else
                {
                    TxtPersonalNationality = TAResources.Thai;
                }

                // Rewrites the display label whenever a birthdate is present, whichever branch set
                // it. With no birthdate the label keeps its current text.
                if (TxtPersonalBirthdate.HasValue)
                {
                    BOD.lblDateDisplay.Text = TxtPersonalBirthdate.Value.ToDateStringFormat(0, false);
                }


                ChangeColorButton();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Declared async but awaits nothing, so it runs to completion on the main thread inside
        /// Loading. It first builds the title, beneficiary-title and tax-type lists and then
        /// restores the personal and tax address picker chains.
        /// </summary>
        private async Task SetDropDownList()
        {
            //set data source title benefit
            // (TabPicker, a key/value class of the missing CommonMethodPopup, is replaced by
            // KeyValuePair.)
            var listTitle = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("M", TAResources.Sir),
                new KeyValuePair<string, string>("F", TAResources.Lady)
            };

            // Only the display labels are added; the "M" and "F" codes paired with them are not
            // kept anywhere in the list.
            foreach (var item in listTitle)
            {
                BenefitTitleOptionList.Add($"{item.Value}");
            }

            //set master title for personal
            TitleOptionList.Add(txtPleaseselectTitle);
            foreach (var item in MasterDataList.title)
            {
                TitleOptionList.Add($"{item}");
            }

            //set tax address option list
            TaxAddressOptionList.Add($"{TxtPleaseSelectTh}");
            TaxAddressOptionList.Add("คณะบุคคล");
            TaxAddressOptionList.Add("บุคคลธรรมดา");

            // With no saved Title1, the beneficiary picker uses the title labels. On the first
            // load, for a Thai-script nationality only, the title list is narrowed by Sex and by
            // the result of dateOfBirthCalculate(3) compared with -7.
            if (this.TAInfo.Title1.IsNullOrEmpty())
            {
                PersonalBenefit.ItemsSource = BenefitTitleOptionList;
                //ป้องกันการเลือก picker แล้ว error
                if (IsFirstLoad)
                {
                    if (TAInfo.Nationality != null && TAInfo.Nationality.Contains("ไทย"))
                    {
                        //case 1 เพศชาย ไม่มีชื่อ หรือ เด็กอายุน้อยกว่า 7 ปีบริบูรณ์
                        if ((string.IsNullOrEmpty(TAInfo.Name) || TAInfo.DateOfBirth.dateOfBirthCalculate(3) > -7) && TAInfo.Sex == "M")
                        {
                            // Indices are removed from highest to lowest so each earlier removal
                            // does not shift the ones still to come. For [P,A,B,C,D,E], removing
                            // 4, 3, 2 and 1 leaves [P,E]. A list shorter than five entries throws
                            // ArgumentOutOfRangeException, which Loading shows as an error.
                            TitleOptionList.RemoveAt(4);
                            TitleOptionList.RemoveAt(3);
                            TitleOptionList.RemoveAt(2);
                            TitleOptionList.RemoveAt(1);
                        }
                        //case 2 เพศชาย เริ่ม 7 ปีบริบูรณ์
                        else if (TAInfo.Sex == "M" && TAInfo.DateOfBirth.dateOfBirthCalculate(3) <= -7)
                        {
                            // Same order rule as above. Applied to [P,A,B,C,D,E], removing 3, 2
                            // and 1 leaves [P,D,E].
                            TitleOptionList.RemoveAt(3);
                            TitleOptionList.RemoveAt(2);
                            TitleOptionList.RemoveAt(1);
                        }
                        //case 3 เพศหญิง ไม่มีชื่อ หรือ เด็กอายุน้อยกว่า 7 ปีบริบูรณ์
                        else if ((string.IsNullOrEmpty(TAInfo.Name) || TAInfo.DateOfBirth.dateOfBirthCalculate(3) > -7) && TAInfo.Sex == "F")
                        {
                            // Applied to [P,A,B,C,D,E], removing 5, then 4, then 1 leaves [P,B,C].
                            // This needs at least six entries.
                            TitleOptionList.RemoveAt(5);
                            TitleOptionList.RemoveAt(4);
                            TitleOptionList.RemoveAt(1);
                        }
                        //case 4 เพศหญิง เริ่ม 7 ปีบริบูรณ์
                        else if (TAInfo.Sex == "F" && TAInfo.DateOfBirth.dateOfBirthCalculate(3) <= -7)
                        {
                            // Applied to [P,A,B,C,D,E], removing 5 and 4 leaves [P,A,B,C]. A Sex
                            // other than "M" or "F" matches none of these cases, and the list is
                            // left whole.
                            TitleOptionList.RemoveAt(5);
                            TitleOptionList.RemoveAt(4);
                        }
                        else
                        {
                            //ไม่ตรงเคส
                        }
                    }
                }
            }
            else
            {
                // With a saved title, the placeholder is dropped, so TitleOptionList[0] becomes
                // the first master title. ClearData_Tapped later resets the title to that entry
                // rather than to a placeholder.
                PersonalBenefit.ItemsSource = BenefitOptionList;
                //ป้องกันการเลือก picker แล้ว error
                if (IsFirstLoad) TitleOptionList.RemoveAt(0);
            }
            // The pickers read a list when it is set: the filled lists are set anew for their bindings.
            TitleOptionList = new ObservableCollection<string>(TitleOptionList);
            BenefitTitleOptionList = new ObservableCollection<string>(BenefitTitleOptionList);
            TaxAddressOptionList = new ObservableCollection<string>(TaxAddressOptionList);
            OnPropertyChanged(nameof(TitleOptionList));
            OnPropertyChanged(nameof(BenefitTitleOptionList));
            OnPropertyChanged(nameof(TaxAddressOptionList));

            //set source picker address
            var Province = new List<ProvinceAlvavikEntity>();
            ProvinceAlvavikEntity a = new ProvinceAlvavikEntity();
            a.Name = "กรุณาเลือก";
            Province.Add(a);
            foreach (var item in MasterAddress.Provinces) Province.Add(item);

            PickerAddressProvince.ItemsSource = Province;
            PickerAddressProvince2.ItemsSource = Province;

            if (TAInfo.Province != null && !TAInfo.Province.ToLower().Contains("กรุณาเลือก"))
            {
                PickerAddressProvince.SelectedItem = TAInfo.Province;
                // The saved province name is matched against the master entries by exact name. If
                // nothing matches, FirstOrDefault gives null and the ID read on the next lines
                // throws, which Loading reports as an error.
                var selectProvinceList = MasterAddress.Provinces.Where(x => x.Name == PickerAddressProvince.SelectedItem.ToString()).FirstOrDefault();
                SelectObjProvince = selectProvinceList;
                TxtProvinceID = SelectObjProvince.ID;
                if (TAInfo.District != null && !TAInfo.District.ToLower().Contains("กรุณาเลือก"))
                {
                    // Each level of the chain builds a fresh list: a placeholder first, then the
                    // children of the entity selected one level up. A level is restored only when
                    // its parent level was restored.
                    var Amphur = new List<DistrictAlvavikEntity>();
                    DistrictAlvavikEntity b = new DistrictAlvavikEntity();
                    b.Name = "กรุณาเลือก";
                    Amphur.Add(b);
                    var Amphurs = SelectObjProvince.Districts;
                    foreach (var item in Amphurs) Amphur.Add(item);

                    PickerAddressAmphur.ItemsSource = Amphur;

                    PickerAddressAmphur.SelectedItem = TAInfo.District;
                    var selectAmphurList = Amphurs.Where(x => x.Name == PickerAddressAmphur.SelectedItem.ToString()).FirstOrDefault();
                    SelectObjAmphur = selectAmphurList;
                    if (TAInfo.SubDistrict != null && !TAInfo.SubDistrict.ToLower().Contains("กรุณาเลือก"))
                    {
                        var District = new List<TumbolAlvavikEntity>();
                        TumbolAlvavikEntity c = new TumbolAlvavikEntity();
                        c.Name = "กรุณาเลือก";
                        District.Add(c);
                        var Districts = SelectObjAmphur.Tumbols;
                        foreach (var item in Districts) District.Add(item);

                        PickerAddressDistrict.ItemsSource = District;

                        PickerAddressDistrict.SelectedItem = TAInfo.SubDistrict;
                        var selectDistrictList = Districts.Where(x => x.Name == PickerAddressDistrict.SelectedItem.ToString()).FirstOrDefault();
                        SelectObjDistrict = selectDistrictList;
                        if (TAInfo.ZipCode != null && !TAInfo.ZipCode.ToLower().Contains("กรุณาเลือก"))
                        {
                            // The master sub-district entity itself is changed here. Its PostCodes
                            // becomes a one-item list holding only the saved zip, and
                            // MasterAddress keeps that change afterwards.
                            SelectObjDistrict.PostCodes = new List<string>();
                            SelectObjDistrict.PostCodes.Add(TAInfo.ZipCode);

                            PickerAddressZipCode.ItemsSource = SelectObjDistrict.PostCodes;

                            PickerAddressZipCode.SelectedItem = TAInfo.ZipCode;
                            TxtZipCode = TAInfo.ZipCode;
                            SelectObjZipCode = true;
                        }
                    }
                }
            }

            // Unlike the personal chain, which tests for the Thai placeholder text, the tax fields
            // are tested against the "-1" placeholder id.
            if (TADetailModel.Current.TaxTraverller1.Taxtype != null && !TADetailModel.Current.TaxTraverller1.Taxtype.ToLower().Contains(TxtPleaseSelectID))
            {
                if (TADetailModel.Current.TaxTraverller1.Taxtype == "1")
                {
                    TaxAddressPicker.SelectedItem = TAResources.Company;
                }
                else
                {
                    TaxAddressPicker.SelectedItem = TAResources.Individual;
                }
                Taxtype = TADetailModel.Current.TaxTraverller1.Taxtype;
                _taxtype = Taxtype;
            }

            // The tax-address chain mirrors the personal address chain above, but it checks
            // against TxtPleaseSelectID rather than the Thai placeholder text.
            if (TADetailModel.Current.TaxTraverller1.Province != null && !TADetailModel.Current.TaxTraverller1.Province.ToLower().Contains(TxtPleaseSelectID))
            {
                PickerAddressProvince2.SelectedItem = TADetailModel.Current.TaxTraverller1.Province;
                var selectProvinceList = MasterAddress.Provinces.Where(x => x.Name == PickerAddressProvince2.SelectedItem.ToString()).FirstOrDefault();
                SelectObjProvince2 = selectProvinceList;
                if (TADetailModel.Current.TaxTraverller1.District != null && !TADetailModel.Current.TaxTraverller1.District.ToLower().Contains(TxtPleaseSelectID))
                {
                    // Mirrors the personal district step, but uses the entity chosen in the
                    // province picker whose name ends in 2.
                    var Amphur = new List<DistrictAlvavikEntity>();
                    DistrictAlvavikEntity b = new DistrictAlvavikEntity();
                    b.Name = "กรุณาเลือก";
                    Amphur.Add(b);
                    var Amphurs = SelectObjProvince2.Districts;
                    foreach (var item in Amphurs) Amphur.Add(item);

                    PickerAddressAmphur2.ItemsSource = Amphur;

                    PickerAddressAmphur2.SelectedItem = TADetailModel.Current.TaxTraverller1.District;
                    var selectAmphurList = Amphurs.Where(x => x.Name == PickerAddressAmphur2.SelectedItem.ToString()).FirstOrDefault();
                    SelectObjAmphur2 = selectAmphurList;
                    if (TADetailModel.Current.TaxTraverller1.SubDistrict != null && !TADetailModel.Current.TaxTraverller1.SubDistrict.ToLower().Contains(TxtPleaseSelectID))
                    {
                        var District = new List<TumbolAlvavikEntity>();
                        TumbolAlvavikEntity c = new TumbolAlvavikEntity();
                        c.Name = "กรุณาเลือก";
                        District.Add(c);
                        var Districts = SelectObjAmphur2.Tumbols;
                        foreach (var item in Districts) District.Add(item);

                        PickerAddressDistrict2.ItemsSource = District;

                        PickerAddressDistrict2.SelectedItem = TADetailModel.Current.TaxTraverller1.SubDistrict;
                        var selectDistrictList = Districts.Where(x => x.Name == PickerAddressDistrict2.SelectedItem.ToString()).FirstOrDefault();
                        SelectObjDistrict2 = selectDistrictList;
                        if (TADetailModel.Current.TaxTraverller1.ZipCode != null && !TADetailModel.Current.TaxTraverller1.ZipCode.ToLower().Contains(TxtPleaseSelectID))
                        {
                            // As in the personal chain, this replaces PostCodes on the shared
                            // master entity with the single saved tax zip code.
                            SelectObjDistrict2.PostCodes = new List<string>();
                            SelectObjDistrict2.PostCodes.Add(TADetailModel.Current.TaxTraverller1.ZipCode);

                            PickerAddressZipcode2.ItemsSource = SelectObjDistrict2.PostCodes;

                            PickerAddressZipcode2.SelectedItem = TADetailModel.Current.TaxTraverller1.ZipCode;
                            TaxZipCode = TADetailModel.Current.TaxTraverller1.ZipCode;
                            SelectObjZipCode2 = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Resets every field to its empty or placeholder state and sets each address picker to
        /// index 0, which is the placeholder in every list built above. The beneficiary title goes
        /// back to the first label in BenefitTitleOptionList. An exception at any step silently
        /// skips the rest of the reset, including ChangeColorButton.
        /// </summary>
        private void ClearData_Tapped(object sender, EventArgs e)
        {
            try
            {
                TxtPersonalTitle = TitleOptionList[0];
                Title.SelectedItem = TxtPersonalTitle;
                TxtPersonalName = "";
                TxtPersonalLastname = "";
                // Assigning default gives DateTime.MinValue to the date control and null to the
                // nullable property on the next line.
                BOD.Date = default;
                TxtPersonalBirthdate = default;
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

        /// <summary>
        /// Re-runs the button check after each keystroke in the tax address entry.
        /// </summary>
        private void EntryTaxAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            ChangeColorButton();
        }

        /// <summary>
        /// Copies the control state into the bound flag before the button check, so
        /// ChangeColorButton sees the new value.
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
        /// Keeps characters in the Thai block U+0E01 to U+0E4C except the baht sign U+0E3F, ASCII
        /// letters and digits, and the punctuation - / \ . , ( ) and space, then cuts the text to
        /// 200 characters. For example, "12/3 ซ.5 #A" becomes "12/3 ซ.5 A". A null TxtAddressNo
        /// throws in the loop, and the empty catch skips ChangeColorButton.
        /// </summary>
        private void EntryAddressNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder strVal = new StringBuilder();
                foreach (char c in TxtAddressNo)
                {
                    if ((int)c >= 3585 && (int)c <= 3660 || ((int)c >= 97 && (int)c <= 122) || ((int)c >= 65 && (int)c <= 90))
                    {
                        if ((int)c != 3647)
                            strVal.Append(c);
                    }
                    else
                    {
                        switch ((int)c)
                        {
                            case 45:
                            case 47:
                            case 92:
                            case 46:
                            case 44:
                            case 40:
                            case 41:
                            case 32:
                                strVal.Append(c);
                                break;
                        }

                        if ((int)c >= 48 && (int)c <= 57)
                        {
                            strVal.Append(c);
                        }
                    }
                }
                string retVal = strVal.ToString();
                // Filtering can only remove characters, so an equal length means nothing changed.
                // Writing the property back only on a real change stops endless updates if the
                // entry is bound to it and its text change calls this handler again.
                if (TxtAddressNo.Length != retVal.Length)
                    TxtAddressNo = retVal;
                if (TxtAddressNo.Length > 200)
                    TxtAddressNo = TxtAddressNo.Remove(200);

                ChangeColorButton();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps characters from space (32) to 'z' (122). This drops Thai letters, '{', '|', '}',
        /// '~' and control characters, and the text is then cut to 100 characters. For example,
        /// "Mr{" becomes "Mr". A null TxtPersonalTitle throws in the loop and is swallowed.
        /// </summary>
        private void EntryPersonalTitle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder strVal = new StringBuilder();
                foreach (char c in TxtPersonalTitle)
                {
                    if (c >= ' ' && c <= 'z')
                    {
                        strVal.Append(c);
                    }
                }
                var retVal = strVal.ToString();
                // Same guard as in the address handler: the property is assigned only when
                // filtering removed something, so a second pass changes nothing.
                if (TxtPersonalTitle.Length != retVal.Length)
                    TxtPersonalTitle = retVal;
                if (TxtPersonalTitle.Length > 100)
                    TxtPersonalTitle = TxtPersonalTitle.Remove(100);
                ChangeColorButton();
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Pops this page without saving anything, so values entered here are not written back to
        /// TAInfo or TADetailModel.Current.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
