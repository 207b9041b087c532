/*
 * Builds a Xamarin.Forms page that shows one biller and collects a nickname and up to three
 * reference values, either to add a favorite or to continue a transaction, autopay or top-up flow.
 * The constructor runs three steps in a fixed order. BeforeInitialForms stores the biller, flow
 * and payment mode. InitializeComponent builds the XAML controls. AfterInitialForms binds the page
 * to itself and fills the display properties, reference controls and headers from the stored
 * biller. UpdateBillerRefDisplay configures the three reference controls and records which ones
 * are shown; EnableSubmitButton later reads that state with the typed values and the nickname to
 * decide whether Next is enabled.
 */
using BrasaRex.Behaviors;
using BrasaRex.Constants;
using BrasaRex.Controls;
using BrasaRex.DTO;
using BrasaRex.Effects;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.BillPay;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Dialog;
using BrasaRex.Views.Transfer;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Favorite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBillerPage : ContentPage
    {
        /// <summary>
        /// Flow the page was opened from; the constructor always overwrites this default through
        /// BeforeInitialForms, and both AfterInitialForms and EnableSubmitButton branch on it.
        /// </summary>
        private BillerFlow currentMode = BillerFlow.FromFavorite;

        /// <summary>
        /// Header text bound by the XAML; it starts as the biller search header, and each branch of
        /// the header switch in AfterInitialForms replaces it once that switch is reached.
        /// </summary>
        private string _pageHeader = FavoriteResources.biller_search_page_header_from_add_fav;
        public string Page_Header
        {
            get { return _pageHeader; }
            // The setter raises PropertyChanged on every assignment, even when the value is
            // unchanged; every public property in this class follows the same pattern so the XAML
            // refreshes.
            set
            {
                _pageHeader = value;
                OnPropertyChanged(nameof(Page_Header));
            }
        }


        /// <summary>
        /// Title for the back-navigation area; only the favorite branch of AfterInitialForms
        /// assigns it, so in the transaction and autopay flows it keeps this initial resource text.
        /// </summary>
        private string _navigationPage = FavoriteResources.biller_search_page_header_from_add_fav;
        public string NavigationPageTitle
        {
            get { return _navigationPage; }
            set
            {
                _navigationPage = value;
                OnPropertyChanged(nameof(NavigationPageTitle));
            }
        }



        /// <summary>
        /// Back and close visibility are set as a pair in AfterInitialForms: the favorite flow
        /// shows back and hides close, while the transaction and autopay flows do the opposite.
        /// </summary>
        private bool _isShowBackNavigate = false;
        public bool IsShowBackNavigate
        {
            get => _isShowBackNavigate;
            set
            {
                _isShowBackNavigate = value;
                OnPropertyChanged(nameof(IsShowBackNavigate));
            }
        }

        private bool _isShowCloseNavigate = true;
        public bool IsShowCloseNavigate
        {
            get => _isShowCloseNavigate;
            set
            {
                _isShowCloseNavigate = value;
                OnPropertyChanged(nameof(IsShowCloseNavigate));
            }
        }

        /// <summary>
        /// Whether the nickname entry is shown; it is true only in the favorite flow, which is also
        /// the only flow where EnableSubmitButton requires a non-blank nickname.
        /// </summary>
        private bool _isShowBillerNickName = false;
        public bool IsShowBillerNickName
        {
            get => _isShowBillerNickName;
            set
            {
                _isShowBillerNickName = value;
                OnPropertyChanged(nameof(IsShowBillerNickName));
            }
        }

        /// <summary>
        /// Starts empty, so the favorite-flow check in EnableSubmitButton treats the nickname as
        /// blank until a value is assigned.
        /// </summary>
        private string _dataBillerNickname = "";
        public string Data_BillerNickname
        {
            get => _dataBillerNickname;
            set
            {
                _dataBillerNickname = value;
                OnPropertyChanged(nameof(Data_BillerNickname));
            }
        }
        private ColorLineEntry _lineColorBillerNickname;
        public ColorLineEntry LineColor_BillerNickname
        {
            get => _lineColorBillerNickname;
            set
            {
                _lineColorBillerNickname = value;
                OnPropertyChanged(nameof(LineColor_BillerNickname));
            }
        }


        /// <summary>
        /// Visibility of the description block; UpdateBillerDescriptionDisplay sets it to true once
        /// any of the six descriptions has visible text.
        /// </summary>
        private bool _isShowBillerInformation = false;
        public bool IsShowBillerInformation
        {
            get => _isShowBillerInformation;
            set
            {
                _isShowBillerInformation = value;
                OnPropertyChanged(nameof(IsShowBillerInformation));
            }
        }

        /// <summary>
        /// State of the Next button; AfterInitialForms resets it to false, and EnableSubmitButton
        /// recomputes it from the reference values and the nickname.
        /// </summary>
        private bool _isEnable_Button_Next = false;
        public bool IsEnable_Button_Next
        {
            get => _isEnable_Button_Next;
            set
            {
                _isEnable_Button_Next = value;
                OnPropertyChanged(nameof(IsEnable_Button_Next));
            }
        }

        private bool _initialForm = false;


        /// <summary>
        /// The indicator starts as running, and BeforeInitialForms sets it to true again before the
        /// XAML is built.
        /// </summary>
        private bool _isIndicatorRunning = true;
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        /// <summary>
        /// Biller being added. It is set once in BeforeInitialForms and read by every display and
        /// validation step, so a null biller stops AfterInitialForms at its first access.
        /// </summary>
        private BillerEntity BillerData { get; set; }

        /// <summary>
        /// The reference text properties start empty; EnableSubmitButton reads the txtBillerRef
        /// controls' Value rather than these properties.
        /// </summary>
        private string dataReference1 = "";
        public string Data_Reference1
        {
            get => dataReference1;
            set
            {
                dataReference1 = value;
                OnPropertyChanged(nameof(Data_Reference1));
            }
        }

        private ColorLineEntry _lineColorReference1;
        public ColorLineEntry LineColor_Reference1
        {
            get => _lineColorReference1;
            set
            {
                _lineColorReference1 = value;
                OnPropertyChanged(nameof(LineColor_Reference1));
            }
        }

        private string dataReference2 = "";
        public string Data_Reference2
        {
            get => dataReference2;
            set
            {
                dataReference2 = value;
                OnPropertyChanged(nameof(Data_Reference2));
            }
        }
        private ColorLineEntry _lineColorReference2;
        public ColorLineEntry LineColor_Reference2
        {
            get => _lineColorReference2;
            set
            {
                _lineColorReference2 = value;
                OnPropertyChanged(nameof(LineColor_Reference2));
            }
        }

        private string dataReference3 = "";
        public string Data_Reference3
        {
            get => dataReference3;
            set
            {
                dataReference3 = value;
                OnPropertyChanged(nameof(Data_Reference3));
            }
        }

        private ColorLineEntry _lineColorReference3;
        public ColorLineEntry LineColor_Reference3
        {
            get => _lineColorReference3;
            set
            {
                _lineColorReference3 = value;
                OnPropertyChanged(nameof(LineColor_Reference3));
            }
        }


        /// <summary>
        /// Which reference controls are visible. Reference 1 is always shown, and references 2 and
        /// 3 are shown only when their input type is 1 or 2. UpdateBillerRefDisplay recomputes
        /// these flags and EnableSubmitButton reads them.
        /// </summary>
        private bool _isShowReference1 = true;
        private bool _isShowReference2 = true;
        private bool _isShowReference3 = true;

        private ImageSource _billerImageSource;
        public ImageSource BillerData_ImageSource
        {
            get => _billerImageSource;
            set
            {
                _billerImageSource = value;
                OnPropertyChanged(nameof(BillerData_ImageSource));
            }
        }

        #region biller display

        private string _text1 = "";
        public string BillerData_BillerNameDisplay
        {
            get => _text1;
            set
            {
                _text1 = value;
                OnPropertyChanged(nameof(BillerData_BillerNameDisplay));
            }
        }

        private string _text2 = "";
        public string BillerData_AccountNoDisplay
        {
            get => _text2;
            set
            {
                _text2 = value;
                OnPropertyChanged(nameof(BillerData_AccountNoDisplay));
            }
        }

        private string _text3 = "";
        public string BillerData_Ref1Display
        {
            get => _text3;
            set
            {
                _text3 = value;
                OnPropertyChanged(nameof(BillerData_Ref1Display));
            }
        }

        private string _text4 = "";
        public string BillerData_Ref2Display
        {
            get => _text4;
            set
            {
                _text4 = value;
                OnPropertyChanged(nameof(BillerData_Ref2Display));
            }
        }

        private string _text5 = "";
        public string BillerData_Ref3Display
        {
            get => _text5;
            set
            {
                _text5 = value;
                OnPropertyChanged(nameof(BillerData_Ref3Display));
            }
        }

        private bool _display1 = false;
        public bool BillerData_IsDisplayDescription1
        {
            get => _display1;
            set
            {
                _display1 = value;
                OnPropertyChanged(nameof(BillerData_IsDisplayDescription1));
            }
        }
        private bool _display2 = false;
        public bool BillerData_IsDisplayDescription2
        {
            get => _display2;
            set
            {
                _display2 = value;
                OnPropertyChanged(nameof(BillerData_IsDisplayDescription2));
            }
        }
        private bool _display3 = false;
        public bool BillerData_IsDisplayDescription3
        {
            get => _display3;
            set
            {
                _display3 = value;
                OnPropertyChanged(nameof(BillerData_IsDisplayDescription3));
            }
        }
        private bool _display4 = false;
        public bool BillerData_IsDisplayDescription4
        {
            get => _display4;
            set
            {
                _display4 = value;
                OnPropertyChanged(nameof(BillerData_IsDisplayDescription4));
            }
        }
        private bool _display5 = false;
        public bool BillerData_IsDisplayDescription5
        {
            get => _display5;
            set
            {
                _display5 = value;
                OnPropertyChanged(nameof(BillerData_IsDisplayDescription5));
            }
        }
        private bool _display6 = false;
        public bool BillerData_IsDisplayDescription6
        {
            get => _display6;
            set
            {
                _display6 = value;
                OnPropertyChanged(nameof(BillerData_IsDisplayDescription6));
            }
        }

        private string _textdisplay1 = "";
        public string BillerData_Description1Display
        {
            get => _textdisplay1;
            set
            {
                _textdisplay1 = value;
                OnPropertyChanged(nameof(BillerData_Description1Display));
            }
        }
        private string _textdisplay2 = "";
        public string BillerData_Description2Display
        {
            get => _textdisplay2;
            set
            {
                _textdisplay2 = value;
                OnPropertyChanged(nameof(BillerData_Description2Display));
            }
        }
        private string _textdisplay3 = "";
        public string BillerData_Description3Display
        {
            get => _textdisplay3;
            set
            {
                _textdisplay3 = value;
                OnPropertyChanged(nameof(BillerData_Description3Display));
            }
        }
        private string _textdisplay4 = "";
        public string BillerData_Description4Display
        {
            get => _textdisplay4;
            set
            {
                _textdisplay4 = value;
                OnPropertyChanged(nameof(BillerData_Description4Display));
            }
        }
        private string _textdisplay5 = "";
        public string BillerData_Description5Display
        {
            get => _textdisplay5;
            set
            {
                _textdisplay5 = value;
                OnPropertyChanged(nameof(BillerData_Description5Display));
            }
        }
        private string _textdisplay6 = "";
        public string BillerData_Description6Display
        {
            get => _textdisplay6;
            set
            {
                _textdisplay6 = value;
                OnPropertyChanged(nameof(BillerData_Description6Display));
            }
        }
        #endregion

        /// <summary>
        /// Payment mode passed to the constructor; TopUp changes the header in the transaction
        /// flow, and both the header and the navigation title in the favorite flow.
        /// </summary>
        private BillPaymentTransferPageCallback.PaymentModes _paymentMode = BillPaymentTransferPageCallback.PaymentModes.Normal;

        /// <summary>
        /// Prepearing data before initialize form
        /// </summary>
        /// <param name="biller"></param>
        /// <param name="mode"></param>
        /// <param name="paymentMode"></param>
        private void BeforeInitialForms(BillerEntity biller, BillerFlow mode, BillPaymentTransferPageCallback.PaymentModes paymentMode)
        {
            // Only stores state. No XAML control exists yet, because InitializeComponent runs
            // after this method, so nothing here may touch named elements.
            try
            {
                IsIndicatorRunning = true;

                this.currentMode = mode;
                this._paymentMode = paymentMode;

                // The biller is stored as given, including null; later steps dereference it
                // without checking.
                BillerData = biller;
            }
            catch (Exception)
            {
            }
        }

        private void UpdateBillerDescriptionDisplay()
        {
            // Reset first; the final value is decided by the check below, after all six
            // descriptions are copied.
            IsShowBillerInformation = false;

            // The six display flags are copied from the biller independently of whether the
            // matching text is blank.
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

            // The block is shown when at least one description has visible text. For example, if
            // only Description4Display is "Fee 10", five of the tests are true but that one is
            // false, so the block is shown. All six null, empty or whitespace hides it.
            if (BillerData.Description1Display.IsNullOrEmptyOrWhiteSpace() &&
                BillerData.Description2Display.IsNullOrEmptyOrWhiteSpace() &&
                BillerData.Description3Display.IsNullOrEmptyOrWhiteSpace() &&
                BillerData.Description4Display.IsNullOrEmptyOrWhiteSpace() &&
                BillerData.Description5Display.IsNullOrEmptyOrWhiteSpace() &&
                BillerData.Description6Display.IsNullOrEmptyOrWhiteSpace())
            {
                IsShowBillerInformation = false;
            }
            else
            {
                IsShowBillerInformation = true;
            }
        }

        private void UpdateBillerRefDisplay()
        {
            this._isShowReference1 = true;
            // The `is 1 || is 2` pattern treats a null input type, or any other value, as hidden;
            // for example, Ref2InputType 0 hides reference 2.
            this._isShowReference2 = (BillerData.Ref2InputType is 1 || BillerData.Ref2InputType is 2) ? true : false;
            this._isShowReference3 = (BillerData.Ref3InputType is 1 || BillerData.Ref3InputType is 2) ? true : false;

            // Reference 1
            txtBillerRef1_new.ReferenceText = BillerData.Ref1TextDisplay;
            txtBillerRef1_new.IsVisible = this._isShowReference1;

            // A biller with IsQUAVARIA always gets a selection list for reference 1, even when
            // Ref1SelectionList is blank.
            if (BillerData.IsQUAVARIA)
            {
                txtBillerRef1_new.ReferenceMode = ReferenceControl.ReferenceType.SelectionList;
            }
            else
            {
                // Billers without IsQUAVARIA use text entry when Ref1SelectionList is blank or
                // whitespace, and a selection list otherwise.
                txtBillerRef1_new.ReferenceMode =
                (BillerData.Ref1SelectionList.IsNullOrEmptyOrWhiteSpace()
                ? ReferenceControl.ReferenceType.TextEntry : ReferenceControl.ReferenceType.SelectionList);
            }

            // The list is built from Ref1SelectionList whichever mode was chosen above.
            txtBillerRef1_new.SelectionList = Custom.PickerChoice.FromRefSelectionList(BillerData.Ref1SelectionList);

            // Reference 1 is always required, unlike references 2 and 3, whose requirement depends
            // on their input type.
            txtBillerRef1_new.IsValidationRequireField = true;
            // The three character rules apply only with validate type 1 and exclude one another:
            // AllowChar "10" sets the character flag, "01" the number flag and "11" the both flag.
            // Any other value leaves all three false.
            txtBillerRef1_new.IsValidationAllowCharactor = (BillerData.Ref1ValidateType is 1 &&
                !BillerData.Ref1AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref1AllowChar == "10");
            txtBillerRef1_new.IsValidationAllowNumber =
                (BillerData.Ref1ValidateType is 1 &&
                !BillerData.Ref1AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref1AllowChar == "01");
            txtBillerRef1_new.IsValidationAllowBoth =
                (BillerData.Ref1ValidateType is 1 &&
                !BillerData.Ref1AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref1AllowChar == "11");

            // Mobile format needs validate type 1 and a UseMobileFormat value of true; a null
            // value counts as false.
            txtBillerRef1_new.IsValidationMobileFormat = BillerData.Ref1ValidateType is 1 &&
                (BillerData.Ref1UseMobileFormat is null ? false : (bool)BillerData.Ref1UseMobileFormat);

            // Length checking turns on only with validate type 1 and both limits present. With
            // only one limit present the flag stays off, although the limits below are still
            // copied.
            txtBillerRef1_new.IsValidationMinMaxLengthValue = ((BillerData.Ref1ValidateType is 1
                   && BillerData.Ref1MinLength != null
                   && BillerData.Ref1MaxLength != null));

            // Without validate type 1 the limits fall back to 0 and Int32.MaxValue, so any length
            // fits; with it, the biller's values are copied as they are, even when null.
            txtBillerRef1_new.MinLengthValue = BillerData.Ref1ValidateType is 1 ? BillerData.Ref1MinLength : 0;
            txtBillerRef1_new.MaxLengthValue = BillerData.Ref1ValidateType is 1 ? BillerData.Ref1MaxLength : Int32.MaxValue;
            // End Reference 1

            // Reference 2
            if (BillerData.Ref2InputType is 2) // 2 = Option
            {
                // Input type 2 appends a space and the optional placeholder text to the label, so
                // the user can see the field may be left blank.
                txtBillerRef2_new.ReferenceText = BillerData.Ref2TextDisplay + " " + FavoriteResources.Addbiller_placeholder_optional;
            }
            else
            {
                txtBillerRef2_new.ReferenceText = BillerData.Ref2TextDisplay;
            }
            txtBillerRef2_new.IsVisible = this._isShowReference2;
            // Unlike reference 1, the mode is driven by the validate type rather than by the
            // selection list text. A null validate type counts as 1 and gives text entry; any
            // other value gives a selection list.
            txtBillerRef2_new.ReferenceMode =
                (BillerData.Ref2ValidateType ?? 1) is 1
                ? ReferenceControl.ReferenceType.TextEntry : ReferenceControl.ReferenceType.SelectionList;

            txtBillerRef2_new.SelectionList = Custom.PickerChoice.FromRefSelectionList(BillerData.Ref2SelectionList);

            // Required only for input type 1; type 2 is optional, and any other value hides the
            // control entirely.
            txtBillerRef2_new.IsValidationRequireField = (BillerData.Ref2InputType is 1) ? true : false;
            txtBillerRef2_new.IsValidationAllowCharactor = (BillerData.Ref2ValidateType is 1 &&
               !BillerData.Ref2AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref2AllowChar == "10");
            txtBillerRef2_new.IsValidationAllowNumber =
                (BillerData.Ref2ValidateType is 1 &&
                !BillerData.Ref2AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref2AllowChar == "01");
            txtBillerRef2_new.IsValidationAllowBoth =
                (BillerData.Ref2ValidateType is 1 &&
                !BillerData.Ref2AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref2AllowChar == "11");

            txtBillerRef2_new.IsValidationMobileFormat = BillerData.Ref2ValidateType is 1 &&
                (BillerData.Ref2UseMobileFormat is null ? false : (bool)BillerData.Ref2UseMobileFormat);
            txtBillerRef2_new.IsValidationMinMaxLengthValue = ((BillerData.Ref2ValidateType is 1
                   && BillerData.Ref2MinLength != null
                   && BillerData.Ref2MaxLength != null));

            // Same limit fallback as reference 1: 0 and Int32.MaxValue unless validate type is 1.
            txtBillerRef2_new.MinLengthValue = BillerData.Ref2ValidateType is 1 ? BillerData.Ref2MinLength : 0;
            txtBillerRef2_new.MaxLengthValue = BillerData.Ref2ValidateType is 1 ? BillerData.Ref2MaxLength : Int32.MaxValue;
            // End reference 2

            // Reference 3
            if (BillerData.Ref3InputType is 2) // 2 = Option
            {
                // Reference 3 repeats reference 2's rules with the Ref3 fields, starting with the
                // optional suffix for input type 2.
                txtBillerRef3_new.ReferenceText = BillerData.Ref3TextDisplay + " " + FavoriteResources.Addbiller_placeholder_optional;
            }
            else
            {
                txtBillerRef3_new.ReferenceText = BillerData.Ref3TextDisplay;
            }
            txtBillerRef3_new.IsVisible = this._isShowReference3;
            // A null Ref3ValidateType counts as 1 and gives text entry; any other value gives a
            // selection list.
            txtBillerRef3_new.ReferenceMode =
                (BillerData.Ref3ValidateType ?? 1) is 1
                ? ReferenceControl.ReferenceType.TextEntry : ReferenceControl.ReferenceType.SelectionList;

            txtBillerRef3_new.SelectionList = Custom.PickerChoice.FromRefSelectionList(BillerData.Ref3SelectionList);

            // As with reference 2, only input type 1 makes the field required.
            txtBillerRef3_new.IsValidationRequireField = (BillerData.Ref3InputType is 1) ? true : false;
            txtBillerRef3_new.IsValidationAllowCharactor = (BillerData.Ref3ValidateType is 1 &&
                !BillerData.Ref3AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref3AllowChar == "10");
            txtBillerRef3_new.IsValidationAllowNumber =
                (BillerData.Ref3ValidateType is 1 &&
                !BillerData.Ref3AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref3AllowChar == "01");
            txtBillerRef3_new.IsValidationAllowBoth =
                (BillerData.Ref3ValidateType is 1 &&
                !BillerData.Ref3AllowChar.IsNullOrEmptyOrWhiteSpace() && BillerData.Ref3AllowChar == "11");

            txtBillerRef3_new.IsValidationMobileFormat = BillerData.Ref3ValidateType is 1 &&
                (BillerData.Ref3UseMobileFormat is null ? false : (bool)BillerData.Ref3UseMobileFormat);
            txtBillerRef3_new.IsValidationMinMaxLengthValue = ((BillerData.Ref3ValidateType is 1
                   && BillerData.Ref3MinLength != null
                   && BillerData.Ref3MaxLength != null));

            txtBillerRef3_new.MinLengthValue = BillerData.Ref3ValidateType is 1 ? BillerData.Ref3MinLength : 0;
            txtBillerRef3_new.MaxLengthValue = BillerData.Ref3ValidateType is 1 ? BillerData.Ref3MaxLength : Int32.MaxValue;
            // End Reference 3
        }


        /// <summary>
        /// Managing : controls, binding data and page titles
        /// </summary>
        private void AfterInitialForms()
        {
            // Any exception, such as one caused by a null BillerData, is caught and ignored. The
            // steps after the failing one are skipped and their properties keep their current
            // values.
            try
            {
                // The binding context is set here, after InitializeComponent, so the XAML bindings
                // read this page's properties; the assignments that follow raise PropertyChanged
                // and refresh them.
                this.BindingContext = this;
                // The platform navigation bar is hidden; the page's own back and close controls
                // follow IsShowBackNavigate and IsShowCloseNavigate.
                NavigationPage.SetHasNavigationBar(this, false);

                // Next starts disabled in every flow.
                IsEnable_Button_Next = false;

                IsShowBillerNickName = false;

                // biller image
                BillerData_ImageSource = BillerData.ImageSource;

                BillerData_BillerNameDisplay = BillerData.BillerNameDisplay;

                // When the trimmed AccountNo equals the ten-zero string and PromptPayNo is not
                // blank, the PromptPay number is shown, with false passed to GetDisplayAccountNo.
                // Otherwise AccountNo is shown, even when it is that string and PromptPayNo is
                // blank.
                if (BillerData.AccountNo.GetValueOrDefault("").Trim() == "0000000000" &&
                    !string.IsNullOrEmpty(BillerData.PromptPayNo.GetValueOrDefault("").Trim()))
                {
                    BillerData_AccountNoDisplay = AccountUtils.GetDisplayAccountNo(BillerData.PromptPayNo, false);
                }
                else
                {
                    BillerData_AccountNoDisplay = AccountUtils.GetDisplayAccountNo(BillerData.AccountNo);
                }

                // References are configured before descriptions; both need the controls from
                // InitializeComponent and the stored BillerData.
                UpdateBillerRefDisplay();
                UpdateBillerDescriptionDisplay();

                // set header title
                switch (currentMode)
                {
                    // Transaction and autopay share one case and then split on currentMode to pick
                    // the header. The top-up payment mode picks its own header only in the
                    // transaction flow.
                    case BillerFlow.FromTransaction:
                    case BillerFlow.FromAutoPay:
                        if (currentMode == BillerFlow.FromTransaction)
                        {
                            if (this._paymentMode == BillPaymentTransferPageCallback.PaymentModes.TopUp)
                            {
                                Page_Header = FavoriteResources.Addbiller_page_header_from_topup;
                            }
                            else
                            {
                                Page_Header = FavoriteResources.Addbiller_page_header_from_transaction;
                            }
                        }
                        else if (currentMode == BillerFlow.FromAutoPay)
                        {
                            Page_Header = FavoriteResources.Addbiller_page_header_from_autopay;
                        }


                        // The nickname stays hidden, which matches EnableSubmitButton's
                        // transaction branch, where no nickname is asked for.
                        IsShowBillerNickName = false;

                        IsShowCloseNavigate = true;
                        IsShowBackNavigate = false;

                        break;

                    // The favorite flow and any unlisted flow value land here. The category
                    // becomes the navigation title, and top-up replaces both the header and the
                    // title with the e-wallet texts.
                    case BillerFlow.FromFavorite:
                    default:
                        Page_Header = FavoriteResources.Addbiller_page_header_from_add_fav;
                        NavigationPageTitle = BillerData.BillerCategoryDisplay;
                        if (this._paymentMode == BillPaymentTransferPageCallback.PaymentModes.TopUp)
                        {
                            Page_Header = FavoriteResources.Fav_EWallet_Add;
                            NavigationPageTitle = FavoriteResources.BackPage_Favorite;
                        }

                        // The nickname entry is shown only in this branch, and the favorite branch
                        // of EnableSubmitButton requires it.
                        IsShowBillerNickName = true;

                        IsShowCloseNavigate = false;
                        IsShowBackNavigate = true;
                        break;
                }
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// Pops this page through NavigationUtils.PopPage and returns whatever page that call
        /// yields.
        /// </summary>
        private async Task<Page> LogOutAndClose()
        {
            return await NavigationUtils.PopPage(this);
        }


        /// <summary>
        /// Recomputes IsEnable_Button_Next from the visibility flags set in UpdateBillerRefDisplay,
        /// the controls' current values and, in the favorite flow, the nickname. Any exception
        /// leaves the button state unchanged.
        /// </summary>
        private void EnableSubmitButton()
        {
            try
            {
                // The transaction and autopay branch checks references only, because those flows
                // hide the nickname.
                if (currentMode == BillerFlow.FromTransaction || currentMode == BillerFlow.FromAutoPay)
                {
                    // Reference 1 must be visible and hold non-whitespace text; otherwise Next is
                    // disabled without looking at references 2 and 3.
                    if (_isShowReference1 && !txtBillerRef1_new.Value.IsNullOrEmptyOrWhiteSpace())
                    {
                        // Reference 2 blocks Next only when it is shown, blank and not optional.
                        // Since shown means input type 1 or 2 and type 2 is excluded, only a blank
                        // required reference 2 blocks. For example, Ref2InputType 2 with a blank
                        // value falls through to the reference 3 check.
                        if (_isShowReference2 && (!_isShowReference2 || txtBillerRef2_new.Value.IsNullOrEmptyOrWhiteSpace())
                            && BillerData.Ref2InputType != 2)
                        {
                            IsEnable_Button_Next = false;
                        }
                        else if (_isShowReference3 && (!_isShowReference3 || txtBillerRef3_new.Value.IsNullOrEmptyOrWhiteSpace())
                            && BillerData.Ref3InputType != 2)
                        {
                            IsEnable_Button_Next = false;
                        }
                        else
                        {
                            // Reached when reference 1 has text and neither a required reference 2
                            // nor a required reference 3 is blank.
                            IsEnable_Button_Next = true;
                        }
                    }
                    else
                    {
                        IsEnable_Button_Next = false;
                    }
                }
                else
                {
                    // The favorite flow adds one condition: a non-blank nickname. For example,
                    // nickname "Home", reference 1 "123" and hidden references 2 and 3 enable
                    // Next, while the same values with a blank nickname keep it disabled.
                    if (!Data_BillerNickname.IsNullOrEmptyOrWhiteSpace() &&
                        _isShowReference1 && !txtBillerRef1_new.Value.IsNullOrEmptyOrWhiteSpace())
                    {
                        // Same optional-reference rule as the transaction branch: only a blank
                        // reference 2 with input type 1 blocks Next.
                        if (_isShowReference2 && (!_isShowReference2 || txtBillerRef2_new.Value.IsNullOrEmptyOrWhiteSpace())
                            && BillerData.Ref2InputType != 2)
                        {
                            IsEnable_Button_Next = false;
                        }
                        else if (_isShowReference3 && (!_isShowReference3 || txtBillerRef3_new.Value.IsNullOrEmptyOrWhiteSpace())
                            && BillerData.Ref3InputType != 2)
                        {
                            IsEnable_Button_Next = false;
                        }
                        else
                        {
                            IsEnable_Button_Next = true;
                        }
                    }
                    else
                    {
                        IsEnable_Button_Next = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The order matters. BeforeInitialForms stores the biller, flow and payment mode;
        /// InitializeComponent creates the txtBillerRef controls; AfterInitialForms reads both.
        /// Calling AfterInitialForms before InitializeComponent would make UpdateBillerRefDisplay
        /// fail inside the try block and leave the page unconfigured.
        /// </summary>
        public AddBillerPage(BillerEntity biller, BillerFlow mode = BillerFlow.FromFavorite,
            BillPaymentTransferPageCallback.PaymentModes paymentMode = BillPaymentTransferPageCallback.PaymentModes.Normal)
        {
            BeforeInitialForms(biller, mode, paymentMode);
            InitializeComponent();
            AfterInitialForms();
        }

        private void Handle_Clicked(object sender, EventArgs e)
        {
        }
    }
}
