/*
 * A Xamarin.Forms page that collects the reference values for a COOP biller and serves as its own
 * binding context. The constructor has to run in a fixed order. BeforeInitialForms stores the flow
 * mode and the biller in the static BillerData. InitializeComponent then builds the XAML controls.
 * AfterInitialForms picks the language-specific reference labels into the static
 * Ref1Text–Ref3Text, fills the bound display properties, and configures the three reference
 * controls and the description block. EnableSubmitButton reads the same visibility flags and
 * biller input types to decide whether the Next button is enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.ComponentModel;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Favorite;
using BrasaRex.Views.TransferOutChooseBillerCategory;
using BrasaRex.Views.TransferOutConfirmation;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.ViewModels;
using BrasaRex.Views.Controls;


namespace BrasaRex.Views.COOP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddRefCoopPage : ContentPage
    {
        /// <summary>
        /// The flow mode decides whether the COOP header is set in AfterInitialForms and whether
        /// EnableSubmitButton also requires a nickname. It stays FromTransaction unless the
        /// constructor passes another mode.
        /// </summary>
        private BrasaRex.Views.Common.BillerFlow currentMode = BrasaRex.Views.Common.BillerFlow.FromTransaction;
        /// <summary>
        /// This is stored from the constructor argument, but nothing else in this page reads it.
        /// </summary>
        private LoanPaymentTransferCoopPageCallback.PaymentModes _paymentMode = LoanPaymentTransferCoopPageCallback.PaymentModes.Normal;
        private bool isBackButtonClick
        {
            get;
            set;
        }

        /// <summary>
        /// The three header strings start from the favorite search resource. Page_Header is
        /// replaced only in the FromTransaction flow, and only for COOP loan-payment or deposit
        /// types.
        /// </summary>
        private string _pageHeader = FavoriteResources.biller_search_page_header_from_add_fav;
        private string _pageHeadersub = FavoriteResources.biller_search_page_header_from_add_fav;
        private string _navigationPage = FavoriteResources.biller_search_page_header_from_add_fav;
        private bool _isShowBackNavigate;
        private bool _isShowCloseNavigate = true;
        private bool _isShowBillerNickName;
        private string _dataBillerNickname = "";
        private ColorLineEntry _lineColorBillerNickname;
        private bool _isShowBillerInformation;
        private bool _isEnable_Button_Next = false;
        /// <summary>
        /// This starts as true so the busy indicator shows while the page is built.
        /// AfterInitialForms clears it once setup finishes or fails.
        /// </summary>
        private bool _isIndicatorRunning = true;
        private BrasaRex.Views.Custom.ColorLineEntry _lineColorReference1;
        private BrasaRex.Views.Custom.ColorLineEntry _lineColorReference2;
        private BrasaRex.Views.Custom.ColorLineEntry _lineColorReference3;
        private bool _initialForm = false;
        private string dataReference1 = "";
        private string dataReference2 = "";
        private string dataReference3 = "";
        /// <summary>
        /// The reference visibility flags are recomputed by UpdateBillerRefDisplay and read by
        /// EnableSubmitButton. They only change the controls' visibility when
        /// UpdateBillerRefDisplay copies them onto those controls.
        /// </summary>
        private bool _isShowReference1 = true;
        private bool _isShowReference2 = true;
        private bool _isShowReference3 = true;
        private ImageSource _billerImageSource;
        private string _text1 = "";
        private string _text2 = "";
        private string _text3 = "";
        private string _text4 = "";
        private string _text5 = "";
        public TransactionEntity transaction;
        private string _textdisplay1 = "";
        private string _textdisplay2 = "";
        private string _textdisplay3 = "";
        private string _textdisplay4 = "";
        private string _textdisplay5 = "";
        private string _textdisplay6 = "";
        private bool _display1;
        private bool _display2;
        private bool _display3;
        private bool _display4;
        private bool _display5;
        private bool _display6;
        


        //variable from backend

        public static BillerEntity BillerData { get; set; }
      
        

        /// <summary>
        /// Each step depends on the one before it. BeforeInitialForms must set BillerData before
        /// AfterInitialForms reads it. InitializeComponent must create txtBillerRef1_new through
        /// txtBillerRef3_new before UpdateBillerRefDisplay configures them.
        /// </summary>
        public AddRefCoopPage(BillerEntity biller, BrasaRex.Views.Common.BillerFlow mode = BrasaRex.Views.Common.BillerFlow.FromTransaction , LoanPaymentTransferCoopPageCallback.PaymentModes paymentMode = LoanPaymentTransferCoopPageCallback.PaymentModes.Normal)
        {
            BeforeInitialForms(biller, mode, paymentMode);
            InitializeComponent();
            AfterInitialForms();
        }

        /// <summary>
        /// These labels are static, so they are shared by every instance of the page. Constructing
        /// a second page overwrites the labels the first one uses. AfterInitialForms assigns them
        /// before UpdateBillerRefDisplay reads them to decide visibility.
        /// </summary>
        public static string Ref1Text { get; set; }
        public static string Ref2Text { get; set; }
        public static string Ref3Text { get; set; }

        /// <summary>
        /// Each bound property here follows the same pattern: store the value, then raise
        /// OnPropertyChanged with the property name as a literal string. Renaming a property means
        /// updating that string and the XAML binding together. The event fires even when the new
        /// value equals the old one.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        public string Page_Header
        {
            get => _pageHeader;
            set
            {
                _pageHeader = value;
                OnPropertyChanged("Page_Header");
            }
        }
        public string Page_Header_Sub
        {
            get => _pageHeadersub;
            set
            {
                _pageHeadersub = value;
                OnPropertyChanged("Page_Header_Sub");
            }
        }

        public string NavigationPageTitle
        {
            get => _navigationPage;
            set
            {
                _navigationPage = value;
                OnPropertyChanged("NavigationPageTitle");
            }
        }

        public bool IsShowBackNavigate
        {
            get => _isShowBackNavigate;
            set
            {
                _isShowBackNavigate = value;
                OnPropertyChanged("IsShowBackNavigate");
            }
        }

        public bool IsShowCloseNavigate
        {
            get => _isShowCloseNavigate;
            set
            {
                _isShowCloseNavigate = value;
                OnPropertyChanged("IsShowCloseNavigate");
            }
        }

        public bool IsShowBillerNickName
        {
            get => _isShowBillerNickName;
            set
            {
                _isShowBillerNickName = value;
                OnPropertyChanged("IsShowBillerNickName");
            }
        }

        public string Data_BillerNickname
        {
            get => _dataBillerNickname;
            set
            {
                _dataBillerNickname = value;
                OnPropertyChanged("Data_BillerNickname");
            }
        }

        public ColorLineEntry LineColor_BillerNickname
        {
            get => _lineColorBillerNickname;
            set
            {
                _lineColorBillerNickname = value;
                OnPropertyChanged("LineColor_BillerNickname");
            }
        }

        public bool IsShowBillerInformation
        {
            get => _isShowBillerInformation;
            set
            {
                _isShowBillerInformation = value;
                OnPropertyChanged("IsShowBillerInformation");
            }
        }

        public bool IsEnable_Button_Next
        {
            get => _isEnable_Button_Next;
            set
            {
                _isEnable_Button_Next = value;
                OnPropertyChanged("IsEnable_Button_Next");
            }
        }

        public string Data_Reference1
        {
            get => dataReference1;
            set
            {
                dataReference1 = value;
                OnPropertyChanged("Data_Reference1");
            }
        }

        public ColorLineEntry LineColor_Reference1
        {
            get => _lineColorReference1;
            set
            {
                _lineColorReference1 = value;
                OnPropertyChanged("LineColor_Reference1");
            }
        }

        public string Data_Reference2
        {
            get => dataReference2;
            set
            {
                dataReference2 = value;
                OnPropertyChanged("Data_Reference2");
            }
        }

        public ColorLineEntry LineColor_Reference2
        {
            get => _lineColorReference2;
            set
            {
                _lineColorReference2 = value;
                OnPropertyChanged("LineColor_Reference2");
            }
        }

        public string Data_Reference3
        {
            get => dataReference3;
            set
            {
                dataReference3 = value;
                OnPropertyChanged("Data_Reference3");
            }
        }

        public ColorLineEntry LineColor_Reference3
        {
            get => _lineColorReference3;
            set
            {
                _lineColorReference3 = value;
                OnPropertyChanged("LineColor_Reference3");
            }
        }
        //biller list

        public ImageSource BillerData_ImageSource
        {
            get => _billerImageSource;
            set
            {
                _billerImageSource = value;
                OnPropertyChanged("BillerData_ImageSource");
            }

        }

        /// <summary>
        /// BillerData_BillerNameDisplay holds either the biller name or, when that is null, the
        /// category name, as chosen in AfterInitialForms.
        /// </summary>
        public string BillerData_BillerNameDisplay
        {
            get => _text1;
            set
            {
                _text1 = value;
                OnPropertyChanged("BillerData_BillerNameDisplay");
            }
        }

        public string BillerData_AccountNoDisplay
        {
            get => _text2;
            set
            {
                _text2 = value;
                OnPropertyChanged("BillerData_AccountNoDisplay");
            }
        }

        public string BillerData_Ref1Display
        {
            get => _text3;
            set
            {
                _text3 = value;
                OnPropertyChanged("BillerData_Ref1Display");
            }
        }

        public string BillerData_Ref2Display
        {
            get => _text4;
            set
            {
                _text4 = value;
                OnPropertyChanged("BillerData_Ref2Display");
            }
        }

        public string BillerData_Ref3Display
        {
            get => _text5;
            set
            {
                _text5 = value;
                OnPropertyChanged("BillerData_Ref3Display");
            }
        }

        /// <summary>
        /// The six description flags and the six description texts are copied as a set from
        /// BillerData by UpdateBillerDescriptionDisplay.
        /// </summary>
        public bool BillerData_IsDisplayDescription1
        {
            get => _display1;
            set
            {
                _display1 = value;
                OnPropertyChanged("BillerData_IsDisplayDescription1");
            }
        }

        public bool BillerData_IsDisplayDescription2
        {
            get => _display2;
            set
            {
                _display2 = value;
                OnPropertyChanged("BillerData_IsDisplayDescription2");
            }
        }

        public bool BillerData_IsDisplayDescription3
        {
            get => _display3;
            set
            {
                _display3 = value;
                OnPropertyChanged("BillerData_IsDisplayDescription3");
            }
        }

        public bool BillerData_IsDisplayDescription4
        {
            get => _display4;
            set
            {
                _display4 = value;
                OnPropertyChanged("BillerData_IsDisplayDescription4");
            }
        }

        public bool BillerData_IsDisplayDescription5
        {
            get => _display5;
            set
            {
                _display5 = value;
                OnPropertyChanged("BillerData_IsDisplayDescription5");
            }
        }

        public bool BillerData_IsDisplayDescription6
        {
            get => _display6;
            set
            {
                _display6 = value;
                OnPropertyChanged("BillerData_IsDisplayDescription6");
            }
        }

        public string BillerData_Description1Display
        {
            get => _textdisplay1;
            set
            {
                _textdisplay1 = value;
                OnPropertyChanged("BillerData_Description1Display");
            }
        }

        public string BillerData_Description2Display
        {
            get => _textdisplay2;
            set
            {
                _textdisplay2 = value;
                OnPropertyChanged("BillerData_Description2Display");
            }
        }

        public string BillerData_Description3Display
        {
            get => _textdisplay3;
            set
            {
                _textdisplay3 = value;
                OnPropertyChanged("BillerData_Description3Display");
            }
        }

        public string BillerData_Description4Display
        {
            get => _textdisplay4;
            set
            {
                _textdisplay4 = value;
                OnPropertyChanged("BillerData_Description4Display");
            }
        }

        public string BillerData_Description5Display
        {
            get => _textdisplay5;
            set
            {
                _textdisplay5 = value;
                OnPropertyChanged("BillerData_Description5Display");
            }
        }

        public string BillerData_Description6Display
        {
            get => _textdisplay6;
            set
            {
                _textdisplay6 = value;
                OnPropertyChanged("BillerData_Description6Display");
            }
        }
        

        /// <summary>
        /// This runs before InitializeComponent, so it only touches fields and properties, never
        /// XAML controls.
        /// </summary>
        void BeforeInitialForms(BillerEntity biller, BrasaRex.Views.Common.BillerFlow mode, LoanPaymentTransferCoopPageCallback.PaymentModes paymentMode)
        {
            try
            {
                // The page is shown as busy until AfterInitialForms clears this.
                IsIndicatorRunning = true;

                currentMode = mode;
                _paymentMode = paymentMode;

                // BillerData is static, so the latest page's biller replaces any earlier one.
                BillerData = biller;
                // These lines write the EN and TH label pairs back onto BillerData under the Eng
                // and Thai property names. If biller is null, the first of these lines throws, the
                // empty catch swallows the exception, and BillerData stays null for
                // AfterInitialForms.
                BillerData.Ref1Eng = BillerData.Ref1EN;
                BillerData.Ref2Eng = BillerData.Ref2EN;
                BillerData.Ref3Eng = BillerData.Ref3EN;
                BillerData.Ref1Thai = BillerData.Ref1TH;
                BillerData.Ref2Thai = BillerData.Ref2TH;
                BillerData.Ref3Thai = BillerData.Ref3TH;

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The information block is hidden first and shown again only if at least one of the six
        /// description texts has visible content.
        /// </summary>
        void UpdateBillerDescriptionDisplay()
        {
            IsShowBillerInformation = false;

            // The per-line flags and texts are copied as they are, whatever they contain. The
            // overall block visibility is decided separately below.
            BillerData_IsDisplayDescription1 = BillerData.IsDisplayDescription1;
            BillerData_IsDisplayDescription2 = BillerData.IsDisplayDescription2;
            BillerData_IsDisplayDescription3 = BillerData.IsDisplayDescription3;
            BillerData_IsDisplayDescription4 = BillerData.IsDisplayDescription4;
            BillerData_IsDisplayDescription5 = BillerData.IsDisplayDescription5;
            BillerData_IsDisplayDescription6 = BillerData.IsDisplayDescription6;

            BillerData_Description1Display = BillerData.Description1Display;
            BillerData_Description2Display = BillerData.Description2Display;
            BillerData_Description3Display = BillerData.Description3Display;
            BillerData_Description4Display = BillerData.Description4Display;
            BillerData_Description5Display = BillerData.Description5Display;
            BillerData_Description6Display = BillerData.Description6Display;

            // A text that is only spaces counts as empty here. For example, if descriptions 1–5
            // are null and description 6 is "Fee 10", the block is shown. If all six are "" or "
            // ", it stays hidden.
            if (BillerData.Description1Display.IsNullOrEmptyOrWhiteSpace() && BillerData.Description2Display.IsNullOrEmptyOrWhiteSpace() && BillerData.Description3Display.IsNullOrEmptyOrWhiteSpace() && BillerData.Description4Display.IsNullOrEmptyOrWhiteSpace() && BillerData.Description5Display.IsNullOrEmptyOrWhiteSpace() && BillerData.Description6Display.IsNullOrEmptyOrWhiteSpace())
            {
                IsShowBillerInformation = false;
            }
            else
            {
                IsShowBillerInformation = true;
            }
        }

        /// <summary>
        /// This must run after InitializeComponent, because it configures the XAML-generated
        /// reference controls, and after AfterInitialForms has assigned Ref1Text–Ref3Text.
        /// </summary>
        void UpdateBillerRefDisplay()
        {
            //checkvalue ref1
            _isShowReference1 = true;
            //checkvalue ref2
            _isShowReference2 = !(Ref2Text == null || Ref2Text == "");
            //checkvalue ref3
            _isShowReference3 = !(Ref3Text == null || Ref3Text == "");

            // Ref1 is always shown. Ref2 and Ref3 are shown only when their label is neither null
            // nor exactly "", so a whitespace-only label still shows the row. For example,
            // Ref2Text "Member ID" with Ref3Text null shows only the first two rows.
            txtBillerRef1_new.ReferenceText = Ref1Text;
            txtBillerRef1_new.IsVisible = _isShowReference1;

            // For QUAVARIA billers Ref1 is always a selection list, even when Ref1SelectionList is
            // blank. Other billers get a text box unless a selection list is supplied.
            if (BillerData.IsQUAVARIA)
            {
                this.txtBillerRef1_new.ReferenceMode = BrasaRex.Views.Favorite.ReferenceControl.ReferenceType.SelectionList;
            }
            else
            {
                this.txtBillerRef1_new.ReferenceMode = (BillerData.Ref1SelectionList.IsNullOrEmptyOrWhiteSpace() ? BrasaRex.Views.Favorite.ReferenceControl.ReferenceType.TextEntry : BrasaRex.Views.Favorite.ReferenceControl.ReferenceType.SelectionList);
            }
            // The selection list is assigned from Ref1SelectionList even when the control is in
            // text-entry mode.
            txtBillerRef1_new.SelectionList = PickerChoice.FromRefSelectionList(BillerData.Ref1SelectionList);
            // Ref1 is always marked required, unlike Ref2 and Ref3, whose required flag depends on
            // their input type.
            txtBillerRef1_new.IsValidationRequireField = true;
            // The character-class checks apply only when Ref1ValidateType is 1. The AllowChar code
            // selects one check: "10" for characters, "01" for numbers, and "11" for both. For
            // example, type 1 with "01" turns on only IsValidationAllowNumber. Any other code, or
            // any other validate type, leaves all three off.
            txtBillerRef1_new.IsValidationAllowCharactor = (BillerData.Ref1ValidateType == 1 && !BillerData.Ref1AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref1AllowChar == "10");
            txtBillerRef1_new.IsValidationAllowNumber = (BillerData.Ref1ValidateType == 1 && !BillerData.Ref1AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref1AllowChar == "01");
            txtBillerRef1_new.IsValidationAllowBoth = (BillerData.Ref1ValidateType == 1 && !BillerData.Ref1AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref1AllowChar == "11");
            // A null Ref1UseMobileFormat is treated as false.
            txtBillerRef1_new.IsValidationMobileFormat = (BillerData.Ref1ValidateType == 1 && (BillerData.Ref1UseMobileFormat != null ? BillerData.Ref1UseMobileFormat.Value : false));
            // The length check is turned on only when both bounds are present. For example, type 1
            // with min 10 and max 10 checks for exactly ten characters. With max null, the check
            // stays off even though MinLengthValue is still passed through.
            txtBillerRef1_new.IsValidationMinMaxLengthValue = (BillerData.Ref1ValidateType == 1 && BillerData.Ref1MinLength != null && BillerData.Ref1MaxLength != null);
            // Outside validate type 1, the bounds are set to 0 and int.MaxValue, so any length
            // falls inside them.
            txtBillerRef1_new.MinLengthValue = (BillerData.Ref1ValidateType == 1 ? BillerData.Ref1MinLength : 0);
            txtBillerRef1_new.MaxLengthValue = (BillerData.Ref1ValidateType == 1 ? BillerData.Ref1MaxLength : int.MaxValue);

            if (BillerData.Ref2InputType == 2)
            {
                txtBillerRef2_new.ReferenceText = Ref2Text;
            }
            else
            {
                txtBillerRef2_new.ReferenceText = Ref2Text;
            }
            txtBillerRef2_new.IsVisible = _isShowReference2;
            // A null Ref2ValidateType counts as 1 here and gives a text entry. The validation
            // lines below compare the nullable value to 1 directly, though, so for a null type
            // none of the character or length checks turn on.
            txtBillerRef2_new.ReferenceMode = (BillerData.Ref2ValidateType.GetValueOrDefault(1) == 1 ? BrasaRex.Views.Favorite.ReferenceControl.ReferenceType.TextEntry : BrasaRex.Views.Favorite.ReferenceControl.ReferenceType.SelectionList);
            txtBillerRef2_new.SelectionList = PickerChoice.FromRefSelectionList(BillerData.Ref2SelectionList);
            // Ref2 is required only when Ref2InputType is exactly 1. A null input type, or 2,
            // leaves the field optional for the control's own validation.
            txtBillerRef2_new.IsValidationRequireField = (BillerData.Ref2InputType.HasValue && BillerData.Ref2InputType.Value == 1 ? true : false);
            // This uses the same AllowChar code scheme as Ref1: "10" for characters, "01" for
            // numbers, "11" for both, all gated on validate type 1.
            txtBillerRef2_new.IsValidationAllowCharactor = (BillerData.Ref2ValidateType == 1 && !BillerData.Ref2AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref2AllowChar == "10");
            txtBillerRef2_new.IsValidationAllowNumber = (BillerData.Ref2ValidateType == 1 && !BillerData.Ref2AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref2AllowChar == "01");
            txtBillerRef2_new.IsValidationAllowBoth = (BillerData.Ref2ValidateType == 1 && !BillerData.Ref2AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref2AllowChar == "11");
            txtBillerRef2_new.IsValidationMobileFormat = (BillerData.Ref2ValidateType == 1 && (BillerData.Ref2UseMobileFormat != null ? BillerData.Ref2UseMobileFormat.Value : false));
            txtBillerRef2_new.IsValidationMinMaxLengthValue = (BillerData.Ref2ValidateType == 1 && BillerData.Ref2MinLength != null && BillerData.Ref2MaxLength != null);
            txtBillerRef2_new.MinLengthValue = (BillerData.Ref2ValidateType == 1 ? BillerData.Ref2MinLength : 0);
            txtBillerRef2_new.MaxLengthValue = (BillerData.Ref2ValidateType == 1 ? BillerData.Ref2MaxLength : int.MaxValue);

            if (BillerData.Ref3InputType == 2)
            {
                txtBillerRef3_new.ReferenceText = Ref3Text;
            }
            else
            {
                txtBillerRef3_new.ReferenceText = Ref3Text;
            }
            txtBillerRef3_new.IsVisible = _isShowReference3;
            // Ref3 uses the same rules as Ref2. A null validate type gives a text entry with no
            // checks, and any value other than 1 switches to a selection list.
            txtBillerRef3_new.ReferenceMode = (BillerData.Ref3ValidateType.GetValueOrDefault(1) == 1 ? BrasaRex.Views.Favorite.ReferenceControl.ReferenceType.TextEntry : BrasaRex.Views.Favorite.ReferenceControl.ReferenceType.SelectionList);
            txtBillerRef3_new.SelectionList = PickerChoice.FromRefSelectionList(BillerData.Ref3SelectionList);
            // Ref3 is required only for input type 1.
            txtBillerRef3_new.IsValidationRequireField = (BillerData.Ref3InputType.HasValue && BillerData.Ref3InputType.Value == 1 ? true : false);
            txtBillerRef3_new.IsValidationAllowCharactor = (BillerData.Ref3ValidateType == 1 && !BillerData.Ref3AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref3AllowChar == "10");
            txtBillerRef3_new.IsValidationAllowNumber = (BillerData.Ref3ValidateType == 1 && !BillerData.Ref3AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref3AllowChar == "01");
            txtBillerRef3_new.IsValidationAllowBoth = (BillerData.Ref3ValidateType == 1 && !BillerData.Ref3AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref3AllowChar == "11");
            txtBillerRef3_new.IsValidationMobileFormat = (BillerData.Ref3ValidateType == 1 && (BillerData.Ref3UseMobileFormat != null ? BillerData.Ref3UseMobileFormat.Value : false));
            txtBillerRef3_new.IsValidationMinMaxLengthValue = (BillerData.Ref3ValidateType == 1 && BillerData.Ref3MinLength != null && BillerData.Ref3MaxLength != null);
            txtBillerRef3_new.MinLengthValue = (BillerData.Ref3ValidateType == 1 ? BillerData.Ref3MinLength : 0);
            txtBillerRef3_new.MaxLengthValue = (BillerData.Ref3ValidateType == 1 ? BillerData.Ref3MaxLength : int.MaxValue);
        }

        void AfterInitialForms()
        {
            try
            {
                // The page binds to itself, so every XAML binding resolves against the notifying
                // properties declared on this class.
                BindingContext = this;
                NavigationPage.SetHasNavigationBar(this, false);
                // Only the exact language code "th" selects the Thai labels. Every other value
                // falls back to English.
                if (PrinoMex.Current.Language == "th")
                {
                    Ref1Text = BillerData.Ref1TH;
                    Ref2Text = BillerData.Ref2TH;
                    Ref3Text = BillerData.Ref3TH;
                }
                else
                {
                    Ref1Text = BillerData.Ref1EN;
                    Ref2Text = BillerData.Ref2EN;
                    Ref3Text = BillerData.Ref3EN;
                }
                IsEnable_Button_Next = false;
                IsShowBillerNickName = false;
                BillerData_ImageSource = BillerData.ImageSource;
                // The category name is used only when BillerNameDisplay is null. An empty string
                // is displayed as it is.
                if (BillerData.BillerNameDisplay == null)
                {
                    BillerData_BillerNameDisplay = BillerData.BillerCategoryDisplay;
                }
                else
                {
                    BillerData_BillerNameDisplay = BillerData.BillerNameDisplay;
                }
                BillerData_AccountNoDisplay = BillerData.AccountNoDisplay;

                //Set Reference & Description
                UpdateBillerRefDisplay();
                // The reference controls are configured first, then the description block. Both
                // read BillerData and the labels set just above.
                UpdateBillerDescriptionDisplay();

                // Only the FromTransaction flow replaces the default header and fixes the
                // navigation buttons. Other modes keep the initial field values, with close shown
                // and back hidden.
                if (currentMode == BrasaRex.Views.Common.BillerFlow.FromTransaction)
                {
                    if (currentMode == BrasaRex.Views.Common.BillerFlow.FromTransaction)
                    {
                        // A loan payment gets the Con header and a deposit gets the Dep header.
                        // Any other transTypeCoop value keeps the favorite-search default header.
                        if (LoanPaymentTransferCoopPageCallback.transTypeCoop == BrasaRex.DTO.TransactionType.COOPLoanPayment)
                        {
                            LoanPaymentTransferCoopPageCallback.transTypeCoop = BrasaRex.DTO.TransactionType.COOPLoanPayment;
                            Page_Header = BrasaRex.Resources.COOPResources.Input_Ref_Text_Con;
                        }
                        else if (LoanPaymentTransferCoopPageCallback.transTypeCoop == BrasaRex.DTO.TransactionType.COOPDeposit)
                        {
                            LoanPaymentTransferCoopPageCallback.transTypeCoop = BrasaRex.DTO.TransactionType.COOPDeposit;
                            Page_Header = BrasaRex.Resources.COOPResources.Input_Ref_Text_Dep;
                        }
                    }
                    IsShowBillerNickName = false;

                    //View layout setting
                    IsShowCloseNavigate = true;
                    IsShowBackNavigate = false;
                }
            }
            catch (Exception)
            {
            }
            // This sits outside the try, so the busy indicator is cleared even when setup throws
            // and the empty catch swallows the exception.
            IsIndicatorRunning = false;
        }

 

       
        /// <summary>
        /// This hands popping this page to NavigationUtils and returns its task unchanged.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Any exception inside is swallowed, and IsEnable_Button_Next keeps its previous value.
        /// </summary>
        private void EnableSubmitButton()
        {
            try
            {
                // The transaction and auto-pay flows need only the references. Every other mode is
                // handled as the favorite flow, which also needs a nickname.
                if (currentMode == BrasaRex.Views.Common.BillerFlow.FromTransaction || currentMode == BrasaRex.Views.Common.BillerFlow.FromAutoPay)
                {
                    if (_isShowReference1 && !txtBillerRef1_new.Value.IsNullOrEmptyOrWhiteSpace())
                    {
                        // A shown Ref2 blocks Next only while it is blank and its input type is
                        // not 2. For example, a blank Ref2 with input type 1 or null disables the
                        // button, while a blank Ref2 with input type 2 lets it through. A hidden
                        // Ref2 never blocks. Ref3 follows the same rule.
                        if (_isShowReference2 && (!_isShowReference2 || txtBillerRef2_new.Value.IsNullOrEmptyOrWhiteSpace()) && BillerData.Ref2InputType != 2)
                            IsEnable_Button_Next = false;
                        else if (_isShowReference3 && (!_isShowReference3 || txtBillerRef3_new.Value.IsNullOrEmptyOrWhiteSpace()) && BillerData.Ref3InputType != 2)
                            IsEnable_Button_Next = false;
                        else
                            IsEnable_Button_Next = true;
                    }
                    else
                        IsEnable_Button_Next = false;
                }
                else
                { //FromFavorite
                    // In the favorite flow, the nickname must contain non-whitespace text before
                    // the reference checks below are even considered.
                    if (!Data_BillerNickname.IsNullOrEmptyOrWhiteSpace() && _isShowReference1 && !txtBillerRef1_new.Value.IsNullOrEmptyOrWhiteSpace())
                    {
                        if (_isShowReference2 && (!_isShowReference2 || txtBillerRef2_new.Value.IsNullOrEmptyOrWhiteSpace()) && BillerData.Ref2InputType != 2)
                            IsEnable_Button_Next = false;
                        else if (_isShowReference3 && (!_isShowReference3 || txtBillerRef3_new.Value.IsNullOrEmptyOrWhiteSpace()) && BillerData.Ref3InputType != 2)
                            IsEnable_Button_Next = false;
                        else
                            IsEnable_Button_Next = true;
                    }
                    else
                        IsEnable_Button_Next = false;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
