/*
 * Drives a form for unlocking an OTP, or a PIN depending on the module, for one of three account
 * flows. The flow chosen at construction decides which input fields are shown, how long the
 * account number may be and which fields must be filled before Next is enabled. The page binds to
 * its own properties, and every text or date change recolors that field's underline and rechecks
 * Next. On Next, the fields are validated in a fixed order. If an IUnlockOTPPageCallBack was
 * given, it handles load, back and submit. Otherwise the page calls the connection itself, pushes
 * a result page on success and removes itself from the stack through MessagingCenter.
 */
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Resources;

namespace BrasaRex.Views.UserProfile.UnlockOTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnlockOTPPage : ContentPage
    {
        #region Variable  
        /// <summary>
        /// Captured once when the page is built. The self-managed submit path uses it for every
        /// verify call.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        /// <summary>
        /// When set, the host owns header setup, back navigation and submission. When null, the
        /// page handles navigation and the network calls itself.
        /// </summary>
        private IUnlockOTPPageCallBack callBackMethod = null;

        /// <summary>
        /// The constructor overwrites both defaults through BeforeInitialForms.
        /// </summary>
        private AccountFlow _currentFlow = AccountFlow.CASA;
        private ModuleFlow _moduleFlow = ModuleFlow.UnlockOTP;

        /// <summary>
        /// Resource strings read at construction. The ZENVARO flow uses the card-number placeholder
        /// and every other flow uses the account placeholder.
        /// </summary>
        private string _place_AccountNo = UserProfileResources.UnlockOTP_place_AccountNo;
        private string _place_CardNo_WELNORIO = UserProfileResources.UnlockOTP_place_CardNo;

        #region Data
        /// <summary>
        /// Backing fields for the user's input. They stay null until the matching entry or picker
        /// writes through its binding.
        /// </summary>
        private string _dataATMCardNo = null;
        private string _dataATMPin = null;
        private string _dataAccount = null;
        private string _dataCitizenID = null;
        private string _dataPassbook = null;
        /// <summary>
        /// Nullable so that "no date chosen yet" can block Next in EnableSubmitButton and in the
        /// Next_OnClicked checks.
        /// </summary>
        private DateTime? _dataDateOfBirth = null;
        #endregion

        #region Color Line     
        /// <summary>
        /// Underline colors. The change handlers set them to Gray or Yellow, and some server error
        /// codes on the CASA path set them to Red.
        /// </summary>
        private ColorLineEntry _colorATMCardNo;
        private ColorLineEntry _colorATMPin;
        private ColorLineEntry _colorAccount;
        private ColorLineEntry _colorCitizenID;
        private ColorLineEntry _colorPassbook;
        private ColorLineEntry _colorDateOfBirth;
        #endregion

        #region Show
        /// <summary>
        /// Set for each flow in BeforeInitialForms before the XAML first reads them.
        /// </summary>
        private bool _showATMCardNo;
        private bool _showATMPin;
        private bool _showAccount;
        private bool _showCitizenID;
        /// <summary>
        /// Starts false, unlike the other visibility flags. Only the BELNERIO flow turns it on,
        /// showing the citizen ID entry placed above the birth date picker.
        /// </summary>
        private bool _showCitizenID_BELNERIO = false;
        private bool _showPassbook;
        private bool _showDateOfBirth;
        #endregion 

        #region Enable Form
        /// <summary>
        /// Next stays disabled until EnableSubmitButton finds every required field for the flow
        /// filled.
        /// </summary>
        private bool _enableButtonNext = false;
        #endregion       

        #region AccountNo 
        /// <summary>
        /// Backing for the bound account placeholder and maximum length. Both are null or 0 until a
        /// flow sets them.
        /// </summary>
        private string _placeAccountNo;
        private int _lengthAccountNo;
        #endregion

        #endregion

        /// <summary>
        /// Chains with a null callback, so the page runs in self-managed mode: it pops itself on
        /// back and calls the connection on submit.
        /// </summary>
        public UnlockOTPPage(AccountFlow flow, ModuleFlow module) : this(flow, module, null)
        {
        }

        /// <summary>
        /// The order matters. Bound properties are set before InitializeComponent so the first
        /// binding pass sees them. AfterInitialBackForm runs last because it uses named XAML
        /// elements (txtAccountNoData, lblHeaderPage, SyrorelBackPage), which exist only after
        /// InitializeComponent.
        /// </summary>
        public UnlockOTPPage(AccountFlow flow, ModuleFlow module, IUnlockOTPPageCallBack __callback)
        {
            // Stored first because AfterInitialBackForm checks it to choose between the host
            // callback and its own MessagingCenter subscription.
            callBackMethod = __callback;

            BeforeInitialForms(flow, module);
            InitializeComponent();
            // Bindings resolve against this page's properties. Each setter raises
            // OnPropertyChanged under its own property name, so the UI refreshes even when the
            // value is unchanged.
            BindingContext = this;
            // The system navigation bar is hidden. Back is handled by BackButton_Clicked and
            // OnBackButtonPressed, which both go through LogOutAndClose.
            NavigationPage.SetHasNavigationBar(this, false);
            AfterInitialBackForm();
        }

        #region Properties
        /// <summary>
        /// Each Data_* property is the value the validation and the verify calls read. The change
        /// handlers below only color lines and recheck Next.
        /// </summary>
        public string Data_ATMCardNo { get => _dataATMCardNo; set { _dataATMCardNo = value; OnPropertyChanged(); } }
        public string Data_ATMPin { get => _dataATMPin; set { _dataATMPin = value; OnPropertyChanged(); } }
        public string Data_AccountNo { get => _dataAccount; set { _dataAccount = value; OnPropertyChanged(); } }
        public string Data_CitizenID { get => _dataCitizenID; set { _dataCitizenID = value; OnPropertyChanged(); } }
        public string Data_Passbook { get => _dataPassbook; set { _dataPassbook = value; OnPropertyChanged(); } }
        public DateTime? Data_DateOfBirth { get => _dataDateOfBirth; set { _dataDateOfBirth = value; OnPropertyChanged(); } }

        public ColorLineEntry LineColor_ATMCardNo { get => _colorATMCardNo; set { _colorATMCardNo = value; OnPropertyChanged(); } }
        public ColorLineEntry LineColor_ATMPin { get => _colorATMPin; set { _colorATMPin = value; OnPropertyChanged(); } }
        public ColorLineEntry LineColor_Account { get => _colorAccount; set { _colorAccount = value; OnPropertyChanged(); } }
        public ColorLineEntry LineColor_CitizenID { get => _colorCitizenID; set { _colorCitizenID = value; OnPropertyChanged(); } }
        public ColorLineEntry LineColor_Passbook { get => _colorPassbook; set { _colorPassbook = value; OnPropertyChanged(); } }
        public ColorLineEntry LineColor_DateOfBirth { get => _colorDateOfBirth; set { _colorDateOfBirth = value; OnPropertyChanged(); } }

        public bool IsVisible_ATMCardNo { get => _showATMCardNo; set { _showATMCardNo = value; OnPropertyChanged(); } }
        public bool IsVisible_ATMPin { get => _showATMPin; set { _showATMPin = value; OnPropertyChanged(); } }
        public bool IsVisible_AccountNo { get => _showAccount; set { _showAccount = value; OnPropertyChanged(); } }
        public bool IsVisible_CitizenID_BELNERIO { get => _showCitizenID_BELNERIO; set { _showCitizenID_BELNERIO = value; OnPropertyChanged(); } }
        public bool IsVisible_CitizenID { get => _showCitizenID; set { _showCitizenID = value; OnPropertyChanged(); } }
        public bool IsVisible_Passbook { get => _showPassbook; set { _showPassbook = value; OnPropertyChanged(); } }
        public bool IsVisible_DateOfBirth { get => _showDateOfBirth; set { _showDateOfBirth = value; OnPropertyChanged(); } }

        public string Place_AccountNo { get => _placeAccountNo; set { _placeAccountNo = value; OnPropertyChanged(); } }
        /// <summary>
        /// Bound to the account entry's MaxLength. After construction it is 16 for ZENVARO, 13 for
        /// BELNERIO and 10 for CASA or any other flow.
        /// </summary>
        public int MaxLength_AccountNo { get => _lengthAccountNo; set { _lengthAccountNo = value; OnPropertyChanged(); } }

        public bool IsEnable_Button_Next { get => _enableButtonNext; set { _enableButtonNext = value; OnPropertyChanged(); } }
        #endregion

        #region Initial Form
        /// <summary>
        /// Sets which fields are visible for the flow and resets Next to disabled. CASA shows all
        /// six fields. ZENVARO shows account (card) number, citizen ID and birth date. BELNERIO
        /// shows only its own citizen ID entry and birth date.
        /// </summary>
        private void BeforeInitialForms(AccountFlow flow, ModuleFlow module)
        {
            IsEnable_Button_Next = false;
            _currentFlow = flow;
            _moduleFlow = module;

            try
            {
                // Every flow sets all seven visibility flags explicitly, so no flag keeps a value
                // from a default or from another flow.
                switch (flow)
                {
                    case AccountFlow.ZENVARO:
                        IsVisible_CitizenID_BELNERIO = false;
                        IsVisible_ATMCardNo = false;
                        IsVisible_ATMPin = false;
                        IsVisible_Passbook = false;

                        IsVisible_AccountNo = true;
                        IsVisible_CitizenID = true;
                        IsVisible_DateOfBirth = true;

                        Place_AccountNo = _place_CardNo_WELNORIO;
                        MaxLength_AccountNo = 16;
                        break;
                    // BELNERIO leaves Place_AccountNo unset because its account entry is hidden.
                    // The entry's placeholder is assigned directly later in AfterInitialBackForm.
                    case AccountFlow.BELNERIO:
                        IsVisible_ATMCardNo = false;
                        IsVisible_ATMPin = false;
                        IsVisible_AccountNo = false;
                        IsVisible_CitizenID = false;
                        IsVisible_Passbook = false;

                        IsVisible_CitizenID_BELNERIO = true;
                        IsVisible_DateOfBirth = true;
                        break;
                    // Any flow value other than ZENVARO or BELNERIO gets the full CASA layout.
                    case AccountFlow.CASA:
                    default:
                        IsVisible_CitizenID_BELNERIO = false;
                        IsVisible_ATMCardNo = true;
                        IsVisible_ATMPin = true;
                        IsVisible_AccountNo = true;
                        IsVisible_CitizenID = true;
                        IsVisible_Passbook = true;
                        IsVisible_DateOfBirth = true;

                        Place_AccountNo = _place_AccountNo;
                        MaxLength_AccountNo = 10;
                        break;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sends "unlock-otp-back" before leaving so listeners hear of it whichever way the page
        /// closes. It returns the host's OnBackPage task when a callback exists, otherwise the
        /// navigation pop.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            MessagingCenter.Send(this, "unlock-otp-back");

            if (callBackMethod != null)
            {
                return callBackMethod?.OnBackPage(this);
            }
            else
            {
                return Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Runs after InitializeComponent and sets the named elements directly: the account entry's
        /// placeholder, the header text for the module, and either the host hook or the
        /// self-removal subscription.
        /// </summary>
        private void AfterInitialBackForm()
        {
            try
            {
                switch (_currentFlow)
                {
                    case AccountFlow.ZENVARO:
                        // Sets the placeholder on the control itself as well as through the bound
                        // Place_AccountNo. For ZENVARO and CASA the lengths repeat what
                        // BeforeInitialForms already set.
                        txtAccountNoData.PlaceHolder = _place_CardNo_WELNORIO;
                        MaxLength_AccountNo = 16;
                        break;
                    case AccountFlow.BELNERIO:
                        txtAccountNoData.PlaceHolder = _place_AccountNo;
                        // 13 applies only to BELNERIO. BeforeInitialForms left the length unset
                        // for this flow.
                        MaxLength_AccountNo = 13;
                        break;
                    case AccountFlow.CASA:
                    default:
                        txtAccountNoData.PlaceHolder = _place_AccountNo;
                        MaxLength_AccountNo = 10;
                        break;
                }

                // Only UnlockPIN changes the header. UnlockOTP and any other module value get the
                // OTP header.
                switch (_moduleFlow)
                {
                    case ModuleFlow.UnlockPIN:
                        lblHeaderPage.Text = UserProfileResources.UnlockPIN_page_submenu;
                        break;
                    case ModuleFlow.UnlockOTP:
                    default:
                        lblHeaderPage.Text = UserProfileResources.UnlockOTP_page_submenu;
                        break;
                }

                if (callBackMethod != null)
                {
                    // The host gets this page together with its back element and header label, so
                    // it can change them for its own flow.
                    callBackMethod?.OnLoadPage(this, SyrorelBackPage, lblHeaderPage);
                }
                else
                {
                    // In self-managed mode the page listens for the message it sends after a
                    // successful verify. Any UnlockOTPPage sending "unlock-otp-online" makes every
                    // subscribed instance remove itself from the navigation stack.
                    MessagingCenter.Subscribe<UnlockOTPPage>(this, "unlock-otp-online", obj =>
                    {
                        RemoveCurrentPage();
                    });
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Next is enabled only when every field the current flow needs is filled. CASA needs all
        /// six, ZENVARO needs account number, citizen ID and birth date, and BELNERIO needs
        /// citizen ID and birth date. Whitespace-only text counts as filled here but fails the
        /// checks in Next_OnClicked.
        /// </summary>
        private void EnableSubmitButton()
        {
            try
            {
                bool isEnable = false;

                switch (_currentFlow)
                {
                    case AccountFlow.ZENVARO:
                        // Example: ZENVARO with account "1234", citizen ID "A1" and a chosen date
                        // enables Next. The ATM, PIN and passbook fields are ignored here.
                        isEnable = (!string.IsNullOrEmpty(Data_AccountNo)
                                    && !string.IsNullOrEmpty(Data_CitizenID)
                                    && Data_DateOfBirth.HasValue);
                        break;
                    case AccountFlow.BELNERIO:
                        isEnable = (!string.IsNullOrEmpty(Data_CitizenID)
                                    && Data_DateOfBirth.HasValue);
                        break;
                    case AccountFlow.CASA:
                    default:
                        isEnable = (!string.IsNullOrEmpty(Data_ATMCardNo)
                                    && !string.IsNullOrEmpty(Data_ATMPin)
                                    && !string.IsNullOrEmpty(Data_AccountNo)
                                    && !string.IsNullOrEmpty(Data_Passbook)
                                    && !string.IsNullOrEmpty(Data_CitizenID)
                                    && Data_DateOfBirth.HasValue);
                        break;
                }

                IsEnable_Button_Next = isEnable;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Removes the page from the stack without a pop animation. The result page pushed in
        /// Next_OnClicked is left on top.
        /// </summary>
        private void RemoveCurrentPage()
        {
            Navigation.RemovePage(this);
        }
        #endregion

        #region Method        
        /// <summary>
        /// Handler Method
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            // The task is not awaited. Returning true tells Xamarin.Forms the press is handled, so
            // its default pop does not also run.
            LogOutAndClose();
            return true;
        }
        #endregion

        #region Handler  
        /// <summary>
        /// Button Back Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            // Awaited here, so the handler finishes only after the host's OnBackPage or the pop
            // completes.
            await LogOutAndClose();
        }

        /// <summary>
        /// Button Next Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected async void Next_OnClicked(object sender, EventArgs e)
        {
            // The waiting sign is removed in the finally block, so it disappears whether
            // validation fails, a call throws or the submit completes.
            FullWaitingSign.ShowWaitingSign(this);

            bool IsValid = true;

            try
            {
                Regex ruleCheckCardNo = new Regex(@"^[0-9]{14,16}$");
                Regex ruleCheckAccountNo = new Regex(@"^[0-9]{10}$");
                Regex ruleCheckPinNo = new Regex(@"^[0-9]{4,6}$");
                Regex ruleCheckCitizenNo = new Regex(@"^[a-zA-Z0-9]{0,13}$");

                // Field checks run only for the UnlockOTP module. For UnlockPIN, IsValid stays
                // true and submission goes ahead with whatever was entered.
                switch (_moduleFlow)
                {
                    case ModuleFlow.UnlockOTP:
                        switch (_currentFlow)
                        {
                            // Checks run in a fixed order and stop at the first failure, so only
                            // one alert shows. Example: if the ATM card number and PIN are both
                            // blank, only the card-number alert appears. Unlike
                            // EnableSubmitButton, these checks also reject whitespace-only text.
                            case AccountFlow.CASA:
                                if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Data_ATMCardNo))
                                {
                                    await this.DisplayAlert("", UserProfileResources.UnlockOTP_validate_require_atmcardno, StringResources.button_ok);
                                    IsValid = false;
                                }
                                else if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Data_ATMPin))
                                {
                                    await this.DisplayAlert("", UserProfileResources.UnlockOTP_validate_require_atmpin, StringResources.button_ok);
                                    IsValid = false;
                                }
                                else if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Data_AccountNo))
                                {
                                    await this.DisplayAlert("", UserProfileResources.UnlockOTP_validate_require_accountno, StringResources.button_ok);
                                    IsValid = false;
                                }
                                else if (Data_DateOfBirth.HasValue == false)
                                {
                                    await this.DisplayAlert("", UserProfileResources.UnlockOTP_validate_require_dateofbirth, StringResources.button_ok);
                                    IsValid = false;
                                }
                                else if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Data_CitizenID))
                                {
                                    await this.DisplayAlert("", UserProfileResources.UnlockOTP_validate_require_citizenid, StringResources.button_ok);
                                    IsValid = false;
                                }
                                else if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Data_Passbook))
                                {
                                    await this.DisplayAlert("", UserProfileResources.UnlockOTP_validate_require_passbook_or_odlimit, StringResources.button_ok);
                                    IsValid = false;
                                }
                                break;
                            // Same first-failure rule: account number, then birth date, then
                            // citizen ID.
                            case AccountFlow.ZENVARO:
                                if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Data_AccountNo))
                                {
                                    await this.DisplayAlert("", UserProfileResources.UnlockOTP_validate_require_accountno, StringResources.button_ok);
                                    IsValid = false;
                                }
                                else if (Data_DateOfBirth.HasValue == false)
                                {
                                    await this.DisplayAlert("", UserProfileResources.UnlockOTP_validate_require_dateofbirth, StringResources.button_ok);
                                    IsValid = false;
                                }
                                else if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Data_CitizenID))
                                {
                                    await this.DisplayAlert("", UserProfileResources.UnlockOTP_validate_require_citizenid, StringResources.button_ok);
                                    IsValid = false;
                                }
                                break;
                            // BELNERIO checks the birth date before the citizen ID, matching the
                            // two fields it shows.
                            case AccountFlow.BELNERIO:
                                if (Data_DateOfBirth.HasValue == false)
                                {
                                    await this.DisplayAlert("", UserProfileResources.UnlockOTP_validate_require_dateofbirth, StringResources.button_ok);
                                    IsValid = false;
                                }
                                else if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(Data_CitizenID))
                                {
                                    await this.DisplayAlert("", UserProfileResources.UnlockOTP_validate_require_citizenid, StringResources.button_ok);
                                    IsValid = false;
                                }
                                break;
                        }
                        break;
                    case ModuleFlow.UnlockPIN:
                        break;
                }

                if (IsValid)
                {
                    // With a host callback, the page validates but does not call the connection.
                    // The host gets all six values, including fields the current flow hides.
                    if (callBackMethod != null)
                    {
                        await callBackMethod?.OnSubmitPage(this, _currentFlow,
                                Data_ATMCardNo,
                                Data_ATMPin,
                                Data_AccountNo,
                                Data_DateOfBirth,
                                Data_CitizenID,
                                Data_Passbook);
                    }
                    else
                    {
                        // Falls back to SyrorelIdentity.Current.CustIdMd5 when the value derived
                        // from the connection's CustomerID is null or whitespace and the identity
                        // value is not.
                        string cusidmd5 = PrinoMex.Current.Connection.CustomerID.ToCustMD5();

                        if (ExtentionStaticClass.IsNullOrWhiteSpace(cusidmd5)
                            && ExtentionStaticClass.IsNullOrWhiteSpace(SyrorelIdentity.Current.CustIdMd5) == false)
                        {
                            cusidmd5 = SyrorelIdentity.Current.CustIdMd5;
                        }

                        // Each flow calls its own verify method with only the fields it collects:
                        // six for CASA, three for ZENVARO and two for BELNERIO.
                        switch (_currentFlow)
                        {
                            case AccountFlow.CASA:
                                CustInfoEntity entityCASA = await connection.VerifyUnlockOTP(Data_ATMCardNo,
                                                                                               Data_ATMPin,
                                                                                               Data_AccountNo,
                                                                                               Data_DateOfBirth,
                                                                                               Data_CitizenID,
                                                                                               Data_Passbook);
                                if (entityCASA.IsError())
                                {
                                    // Each listed code is compared as an exact string and turns
                                    // one field's underline red before the shared error dialog.
                                    // Any other code leaves every line as it was. A red line
                                    // returns to yellow or gray on that field's next change.
                                    if (entityCASA.ErrorCode == "M0017")
                                    {
                                        LineColor_Passbook = ColorLineEntry.Red;
                                    }
                                    if (entityCASA.ErrorCode == "M0016")
                                    {
                                        LineColor_CitizenID = ColorLineEntry.Red;
                                    }
                                    if (entityCASA.ErrorCode == "M0019")
                                    {
                                        LineColor_DateOfBirth = ColorLineEntry.Red;
                                    }

                                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, entityCASA);
                                }
                                else
                                {
                                    // The result page is built from the returned entity, the
                                    // success title and detail resources, a bundled image and a
                                    // new ResultPageCallback.
                                    ResultAppFromPage displayPage = new ResultAppFromPage(entityCASA,
                                                 UserProfileResources.UnlockOTP_label_reset_success_online_titile,
                                                UserProfileResources.UnlockOTP_label_reset_success_online_detail,
                                                 ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigOTP_success.png"),
                                                 "",
                                                 "",
                                                 new ResultPageCallback(),
                                                 false);

                                    // The result page is pushed before the message is sent.
                                    // Removing this page afterwards then leaves the result page
                                    // showing, with the stack never emptied in between.
                                    await Navigation.PushAsync(displayPage);
                                    MessagingCenter.Send(this, "unlock-otp-online");
                                }
                                break;
                            case AccountFlow.ZENVARO:
                                // ZENVARO sends the account number field, which holds a card
                                // number of up to 16 characters in this flow.
                                CustInfoEntity entityZENVARO = await connection.VerifyUnlockOTPCreditCard(Data_AccountNo,
                                                                                               Data_DateOfBirth,
                                                                                               Data_CitizenID);
                                // On error, ZENVARO shows only the dialog and does not change any
                                // field's color.
                                if (entityZENVARO.IsError())
                                {
                                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, entityZENVARO);
                                }
                                else
                                {
                                    ResultAppFromPage displayPage = new ResultAppFromPage(entityZENVARO,
                                                 UserProfileResources.UnlockOTP_label_reset_success_online_titile,
                                                UserProfileResources.UnlockOTP_label_reset_success_online_detail,
                                                 ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigOTP_success.png"),
                                                 "",
                                                 "",
                                                 new ResultPageCallback(),
                                                 false);

                                    await Navigation.PushAsync(displayPage);
                                    MessagingCenter.Send(this, "unlock-otp-online");
                                }

                                break;
                            case AccountFlow.BELNERIO:
                                // BELNERIO sends only the birth date and citizen ID, the two
                                // fields its layout shows.
                                CustInfoEntity entityBELNERIO = await connection.VerifyUnlockOTPAutoloan(Data_DateOfBirth,
                                                                                               Data_CitizenID);
                                // Failure shows the error dialog and leaves the page open so the
                                // user can edit and retry.
                                if (entityBELNERIO.IsError())
                                {
                                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, entityBELNERIO);
                                }
                                else
                                {
                                    ResultAppFromPage displayPage = new ResultAppFromPage(entityBELNERIO,
                                                 UserProfileResources.UnlockOTP_label_reset_success_online_titile,
                                                UserProfileResources.UnlockOTP_label_reset_success_online_detail,
                                                 ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigOTP_success.png"),
                                                 "",
                                                 "",
                                                 new ResultPageCallback(),
                                                 false);

                                    await Navigation.PushAsync(displayPage);
                                    MessagingCenter.Send(this, "unlock-otp-online");
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        protected void ATMCardNo_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Gray marks an empty entry and yellow a non-empty one. The color follows the new
                // text in the event, not the bound property.
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    LineColor_ATMCardNo = ColorLineEntry.Gray;
                }
                else
                {
                    LineColor_ATMCardNo = ColorLineEntry.Yellow;
                }

                // EnableSubmitButton reads the Data_* properties, so Next depends on all of the
                // flow's required fields, not only this one.
                EnableSubmitButton();
            }
            catch (Exception) { }
        }

        protected void ATMPin_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Same gray or yellow rule as the card number. The PIN line is never set red by a
                // server error.
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    LineColor_ATMPin = ColorLineEntry.Gray;
                }
                else
                {
                    LineColor_ATMPin = ColorLineEntry.Yellow;
                }
                EnableSubmitButton();
            }
            catch (Exception) { }
        }

        protected void AccountNo_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The ZENVARO card number and the CASA account number share this entry, so one
                // handler covers both flows.
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    LineColor_Account = ColorLineEntry.Gray;
                }
                else
                {
                    LineColor_Account = ColorLineEntry.Yellow;
                }
                EnableSubmitButton();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Both citizen ID entries (the BELNERIO one and the general one) use this handler and bind
        /// the same Data_CitizenID, so whichever is visible feeds the same value.
        /// </summary>
        protected void CitizenID_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // In the CASA flow, typing here also replaces the red set by error code M0016.
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    LineColor_CitizenID = ColorLineEntry.Gray;
                }
                else
                {
                    LineColor_CitizenID = ColorLineEntry.Yellow;
                }
                EnableSubmitButton();
            }
            catch (Exception) { }
        }

        protected void Passbook_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // In the CASA flow, typing here also replaces the red set by error code M0017.
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    LineColor_Passbook = ColorLineEntry.Gray;
                }
                else
                {
                    LineColor_Passbook = ColorLineEntry.Yellow;
                }
                EnableSubmitButton();
            }
            catch (Exception) { }
        }

        protected void DateOfBirth_OnDateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                DateTime? birthDateTime = null;

                // The event's DateTime is stored in a nullable local. The color does not depend on
                // Data_DateOfBirth, which is what EnableSubmitButton checks.
                birthDateTime = e.NewDate;

                if (birthDateTime == null)
                {
                    LineColor_DateOfBirth = ColorLineEntry.Gray;
                }
                else
                {
                    LineColor_DateOfBirth = ColorLineEntry.Yellow;
                }
                // In the CASA flow, choosing a date also replaces the red set by error code M0019.
                // Next is then rechecked against all required fields.
                EnableSubmitButton();
            }
            catch (Exception) { }
        }
        #endregion 
    }
}
