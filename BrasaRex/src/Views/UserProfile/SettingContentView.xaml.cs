/*
 * Implements a settings screen as a ContentView that binds to itself, so its caption properties,
 * toggle flags and click handlers drive the XAML. The constructor first seeds captions and toggle
 * states from PrinoMex.Current in BeforeInitialForms, then builds the XAML, sets the binding
 * context and clears changingIsMask in AfterInitialForms. Two MessagingCenter messages keep the
 * view current: "app-resume" rechecks Touch ID support, and "setting-change-language", which
 * UpdateUILanguage here also sends, reloads every caption. Menu handlers disable the tapped item
 * while their work runs and re-enable it afterwards or on an exception; the slower ones also show
 * the full waiting sign and lock the main tab bar. The unlock PIN and unlock OTP items first ask
 * the connection's CheckExistCasa and pick one of three destination pages from its result.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using System;
using System.Threading.Tasks;
using BrasaRex.Views.RTPPage.RTP_Transfer;
using BrasaRex.Views.RTPPage.RTP_Withdrawal;
using static BrasaRex.Views.Overview.MainPage;
using BrasaRex.Views.RTPPage;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.UserProfile.UnlockOTP;
using BrasaRex.Views.Common;
using BrasaRex.Views.Maps;
using ZXing.Net.Mobile.Forms;
using BrasaRex.Views.Withdraw;
using BrasaRex.Views.PaymentTransfer;
using Xamarin.Essentials;
using Xamarin.Forms;
using BrasaRex.Views.Register;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Views.Register.RealTimeRegister;
using BrasaRex.Views.Common.CustomPopupPages;
using BrasaRex.Views.Overview;
using BrasaRex.Views.ScanPayment;
using BrasaRex.Views.WithdrawWithoutCard;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace BrasaRex.Views.UserProfile
{
    public partial class SettingContentView : ContentView, OnTabBarItemAppearing
    {
        /// <summary>
        /// Captions and toggle values are set before InitializeComponent and before BindingContext
        /// is assigned, so when the bindings resolve against this instance they read already-filled
        /// properties rather than nulls and defaults.
        /// </summary>
        public SettingContentView()
        {

            BeforeInitialForms();
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            AfterInitialForms();

            // Each "app-resume" message re-queries the platform Touch ID service; the assignment
            // is marshalled to the main thread because the setter raises PropertyChanged for bound
            // controls.
            MessagingCenter.Subscribe<object>(this, "app-resume", sender =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsSupportTouchID = Xamarin.Forms.DependencyService.Get<ITouchIDService>().IsTouchIDEnabled();
                });
            });

            // Any "setting-change-language" message, including the one UpdateUILanguage sends from
            // this class, reloads every caption from the resource classes.
            MessagingCenter.Subscribe<object>(this, "setting-change-language", page =>
            {
                SetTextCaption();
            });
        }

        #region Properties

        /// <summary>
        /// Bound state of the Touch ID switch; seeded from PrinoMex.Current.IsTouchID in
        /// BeforeInitialForms and read again in OnAppearing each time the tab shows.
        /// </summary>
        private bool _IsEnableTouchID;
        public bool IsEnableTouchID
        {
            get { return _IsEnableTouchID; }
            set
            {
                _IsEnableTouchID = value;
                OnPropertyChanged("IsEnableTouchID");
            }
        }

        /// <summary>
        /// The string properties from here on share one pattern: the setter stores the value and
        /// raises PropertyChanged with a literal name, which must match the property name exactly
        /// or bound labels stop refreshing. SetTextCaption is what assigns them.
        /// </summary>
        private string _menu_ManageAccount;
        public string Menu_ManageAccount
        {
            get { return _menu_ManageAccount; }
            set
            {
                _menu_ManageAccount = value;
                OnPropertyChanged("Menu_ManageAccount");
            }
        }
        private string _menu_EditProfile;
        public string Menu_EditProfile
        {
            get { return _menu_EditProfile; }
            set
            {
                _menu_EditProfile = value;
                OnPropertyChanged("Menu_EditProfile");
            }
        }
        private string _menu_ChangeMobile;
        public string Menu_ChangeMobile
        {
            get { return _menu_ChangeMobile; }
            set
            {
                _menu_ChangeMobile = value;
                OnPropertyChanged("Menu_ChangeMobile");
            }
        }
        private string _menu_ChangePIN;
        public string Menu_ChangePIN
        {
            get { return _menu_ChangePIN; }
            set
            {
                _menu_ChangePIN = value;
                OnPropertyChanged("Menu_ChangePIN");
            }
        }
        /// <summary>
        /// On Android, SetTextCaption overwrites this caption and its description with the
        /// Android-specific resource strings.
        /// </summary>
        private string _menu_EnableTouchID;
        public string Menu_EnableTouchID
        {
            get { return _menu_EnableTouchID; }
            set
            {
                _menu_EnableTouchID = value;
                OnPropertyChanged("Menu_EnableTouchID");
            }
        }

        private string _menu_Desc_EnableTouchID;
        public string Menu_Desc_EnableTouchID
        {
            get { return _menu_Desc_EnableTouchID; }
            set
            {
                _menu_Desc_EnableTouchID = value;
                OnPropertyChanged("Menu_Desc_EnableTouchID");
            }
        }

        private string _menu_UnlockPIN;
        public string Menu_UnlockPIN
        {
            get { return _menu_UnlockPIN; }
            set
            {
                _menu_UnlockPIN = value;
                OnPropertyChanged("Menu_UnlockPIN");
            }
        }

        private string _menu_UnlockOTP;
        public string Menu_UnlockOTP
        {
            get { return _menu_UnlockOTP; }
            set
            {
                _menu_UnlockOTP = value;
                OnPropertyChanged("Menu_UnlockOTP");
            }
        }

        private string _menu_ManageDevices;

        private string _menu_ChangeLanguage;
        public string Menu_ChangeLanguage
        {
            get { return _menu_ChangeLanguage; }
            set
            {
                _menu_ChangeLanguage = value;
                OnPropertyChanged("Menu_ChangeLanguage");
            }
        }

        private string _menu_EnlargeFont;
        public string Menu_EnlargeFont
        {
            get { return _menu_EnlargeFont; }
            set
            {
                _menu_EnlargeFont = value;
                OnPropertyChanged("Menu_EnlargeFont");
            }
        }

        private string _menu_CancelUser;
        public string Menu_CancelUser
        {
            get { return _menu_CancelUser; }
            set
            {
                _menu_CancelUser = value;
                OnPropertyChanged("Menu_CancelUser");
            }
        }

        private string _menu_ForgotPIN;
        public string Menu_ForgotPIN
        {
            get { return _menu_ForgotPIN; }
            set
            {
                _menu_ForgotPIN = value;
                OnPropertyChanged("Menu_ForgotPIN");
            }
        }
        private string _page_Setting;
        public string Page_Setting
        {
            get { return _page_Setting; }
            set
            {
                _page_Setting = value;
                OnPropertyChanged("Page_Setting");
            }
        }

        private string _backPage_More;
        public string BackPage_More
        {
            get { return _backPage_More; }
            set
            {
                _backPage_More = value;
                OnPropertyChanged("BackPage_More");
            }
        }

        /// <summary>
        /// Whether the device offers Touch ID, as reported by ITouchIDService.IsTouchIDEnabled; set
        /// at construction and again on each "app-resume" message.
        /// </summary>
        private bool _IsSupportTouchID;
        public bool IsSupportTouchID
        {
            get { return _IsSupportTouchID; }
            set
            {
                _IsSupportTouchID = value;
                OnPropertyChanged("IsSupportTouchID");
            }
        }

        /// <summary>
        /// BeforeInitialForms writes this backing field directly, so no change notification is
        /// raised for the initial value; IsEnlargeFont_OnToggled stores the switch state in
        /// PrinoMex.Current.EnlargeFont rather than through this property.
        /// </summary>
        private bool _IsEnlargeFont;
        public bool IsEnlargeFont
        {
            get { return _IsEnlargeFont; }
            set
            {
                _IsEnlargeFont = value;
                OnPropertyChanged("IsEnlargeFont");
            }
        }
        private string _menu_Version;

        public string Menu_Version
        {
            get { return _menu_Version; }
            set
            {
                _menu_Version = value;
                OnPropertyChanged("Menu_Version");
            }
        }

        /// <summary>
        /// Filled from PrinoMex.Version rather than a resource string, so a language switch
        /// reassigns it with the same text.
        /// </summary>
        private string _version_value;
        public string Version_Value
        {
            get { return _version_value; }
            set
            {
                _version_value = value;
                OnPropertyChanged("Version_Value");
            }
        }

        private string _menu_Help;
        public string Menu_Help
        {
            get { return _menu_Help; }
            set
            {
                _menu_Help = value;
                OnPropertyChanged("Menu_Help");
            }
        }

        bool userExtension = PrinoMex.IsUseExtension;
        bool multinavigation = PrinoMex.IsUseMultiNavigation;

        private string _mask_Account;

        public string Mask_Account
        {
            get { return _mask_Account; }
            set
            {
                _mask_Account = value;
                OnPropertyChanged("Mask_Account");
            }
        }
        private string _number_mask;
        /// <summary>
        /// Field initializers run before the constructor body, so PrinoMex.Current.Connection is
        /// captured once when this view is created; both unlock handlers use this stored reference
        /// for CheckExistCasa and CustomerID.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Fixed input to AccountUtils.GetTypeMaskAccount; SetTextCaption appends that call's
        /// output to the mask caption prefix to build Mask_L.
        /// </summary>
        private string _number = "0011999999";
        public string Mask_L
        {
            get { return _number_mask; }
            set
            {
                _number_mask = value;
                OnPropertyChanged("Mask_L");
            }
        }

        /// <summary>
        /// Loaded from PrinoMex.Current.IsMask straight into the backing field in
        /// BeforeInitialForms, while changingIsMask is true and without raising PropertyChanged.
        /// </summary>
        private bool _Ismask;
        public bool Is_mask
        {
            get { return _Ismask; }
            set
            {
                _Ismask = value;
                OnPropertyChanged("Is_mask");
            }
        }

        private string _menu_Notification_email;

        public string Menu_Notification_email
        {
            get { return _menu_Notification_email; }
            set
            {
                _menu_Notification_email = value;
                OnPropertyChanged("Menu_Notification_email");
            }
        }
        private string _menu_Bill_alert;

        public string Menu_Bill_alert
        {
            get { return _menu_Bill_alert; }
            set
            {
                _menu_Bill_alert = value;
                OnPropertyChanged("Menu_Bill_alert");
            }
        }



        private string _category_AccountSetting;
        public string Category_AccountSetting
        {
            get { return _category_AccountSetting; }
            set
            {
                _category_AccountSetting = value;
                OnPropertyChanged("Category_AccountSetting");
            }
        }

        private string _category_AppSetting;
        public string Category_AppSetting
        {
            get { return _category_AppSetting; }
            set
            {
                _category_AppSetting = value;
                OnPropertyChanged("Category_AppSetting");
            }
        }

        private string _category_Other;
        public string Category_Other
        {
            get { return _category_Other; }
            set
            {
                _category_Other = value;
                OnPropertyChanged("Category_Other");
            }
        }
        private string _menu_TransactionLimit;

        public string Menu_TransactionLimit
        {
            get { return _menu_TransactionLimit; }
            set
            {
                _menu_TransactionLimit = value;
                OnPropertyChanged("Menu_TransactionLimit");
            }
        }

        private string _sub__menu_TransactionLimit;

        public string SubMenu_TransactionLimit
        {
            get { return _sub__menu_TransactionLimit; }
            set
            {
                _sub__menu_TransactionLimit = value;
                OnPropertyChanged("SubMenu_TransactionLimit");
            }
        }

        private string _menu_RevokeBio;
        public string Menu_RevokeBio
        {
            get { return _menu_RevokeBio; }
            set
            {
                _menu_RevokeBio = value;
                OnPropertyChanged("Menu_RevokeBio");
            }
        }

        /// <summary>
        /// Defaults to true when PrinoMex.Current.BiometricStatus is null, so only an explicit
        /// stored false shows biometrics as disabled.
        /// </summary>
        private bool _isEnableBiometric;
        public bool IsEnableBiometric
        {
            get { return _isEnableBiometric; }
            set
            {
                _isEnableBiometric = value;
                OnPropertyChanged(nameof(IsEnableBiometric));
            }
        }


        private string _menu_Desc_RevokeBio;
        public string Menu_Desc_RevokeBio
        {
            get { return _menu_Desc_RevokeBio; }
            set
            {
                _menu_Desc_RevokeBio = value;
                OnPropertyChanged("Menu_Desc_RevokeBio");
            }
        }

        private string _menu_WithdrawConsent;
        public string Menu_WithdrawConsent
        {
            get { return _menu_WithdrawConsent; }
            set
            {
                _menu_WithdrawConsent = value;
                OnPropertyChanged("Menu_WithdrawConsent");
            }
        }

        #endregion

        #region FormsBehavior
        bool _isInitialRevoke = true;
        /// <summary>
        /// Reads the persisted settings in a fixed order inside one try block whose catch swallows
        /// everything. If a step throws, for example if IsTouchIDEnabled fails, the later steps
        /// never run, leaving _IsEnlargeFont false and IsEnableBiometric at its default false.
        /// </summary>
        private void BeforeInitialForms()
        {
            try
            {
                IsEnableTouchID = PrinoMex.Current.IsTouchID;

                // Raised before the mask value is loaded and cleared only by AfterInitialForms, so
                // the flag stays true across InitializeComponent and the first binding pass.
                changingIsMask = true;
                _Ismask = PrinoMex.Current.IsMask;

                SetTextCaption();

                IsSupportTouchID = Xamarin.Forms.DependencyService.Get<ITouchIDService>().IsTouchIDEnabled();

                _IsEnlargeFont = PrinoMex.Current.EnlargeFont;

                // Worked cases: BiometricStatus null gives true, BiometricStatus false gives
                // false, BiometricStatus true gives true.
                IsEnableBiometric = PrinoMex.Current.BiometricStatus != null ? PrinoMex.Current.BiometricStatus.Value : true;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs after InitializeComponent and the BindingContext assignment, ending the loading
        /// window opened in BeforeInitialForms.
        /// </summary>
        private void AfterInitialForms()
        {
            try
            {
                changingIsMask = false;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads every caption from the resource classes, so running it again after a language
        /// change refreshes all bound labels. It runs at construction, on each
        /// "setting-change-language" message and from UpdateUILanguage.
        /// </summary>
        private void SetTextCaption()
        {
            Menu_ManageAccount = UserProfileResources.Setting_menu_manage_accounts;
            Menu_EditProfile = UserProfileResources.Setting_menu_edit_profile;
            Menu_ChangeMobile = UserProfileResources.Setting_menu_changemobile;
            Menu_ChangePIN = UserProfileResources.Setting_menu_changePIN;
            Menu_EnableTouchID = UserProfileResources.Setting_menu_enable_touchid;
            Menu_Desc_EnableTouchID = UserProfileResources.Setting_menu_desc_enable_touchid;

            // Only the exact platform string "Android" swaps in the Android Touch ID wording;
            // every other platform keeps the generic captions set just above.
            if (Device.RuntimePlatform == "Android")
            {
                Menu_EnableTouchID = UserProfileResources.Setting_menu_enable_touchid_android;
                Menu_Desc_EnableTouchID = UserProfileResources.Setting_menu_desc_enable_touchid_android;
            }

            Menu_UnlockPIN = UserProfileResources.Setting_menu_unlockPIN;
            Menu_UnlockOTP = UserProfileResources.Setting_menu_unlockOTP;
            Menu_ChangeLanguage = UserProfileResources.Setting_menu_changelanguage;
            Menu_EnlargeFont = UserProfileResources.Setting_menu_enlargefont;
            Menu_CancelUser = UserProfileResources.Setting_menu_canceluser;
            Menu_ForgotPIN = UserProfileResources.Setting_menu_forgotPIN;
            Page_Setting = UserProfileResources.Setting_page_setting;
            BackPage_More = UserProfileResources.Form_page_more;
            BackPage_More = UserProfileResources.Form_page_more;
            Version_Value = PrinoMex.Version;
            Menu_Version = UserProfileResources.Setting_menu_Version;
            Menu_Help = UserProfileResources.Setting_menu_Helps;

            Mask_Account = UserProfileResources.Mask_Account;
            // The bound text is the localized mask prefix followed by the masked form of the fixed
            // _number string, shown as an example next to the masking option.
            Mask_L = UserProfileResources.Setting_menu_ex_mask + AccountUtils.GetTypeMaskAccount(_number);
            Menu_Notification_email = UserProfileResources.Setting_menu_Notification_Email;
            Menu_Bill_alert = BillAlertResources.Setting_menu_Biller_Alert;


            Category_AccountSetting = UserProfileResources.Setting_category_Account_Setting;
            Category_AppSetting = UserProfileResources.Setting_category_App_Setting;
            Category_Other = UserProfileResources.Setting_category_Other;

            Menu_TransactionLimit = TransactionLimitResources.menu_transactionlimit;
            SubMenu_TransactionLimit = TransactionLimitResources.submenu_transaction;

            Menu_RevokeBio = UserProfileResources.Setting_menu_revokeBio;
            Menu_Desc_RevokeBio = UserProfileResources.Setting_menu_desc_revokeBio;
            Menu_WithdrawConsent = UserProfileResources.Setting_menu_WithdrawConsent;
        }

        /// <summary>
        /// Only pops the page through ExtentionStaticClass.PopPage and hands back that task;
        /// BackButton_Clicked awaits it after InitialAfterBackForm.
        /// </summary>
        private Task<Xamarin.Forms.Page> LogOutAndClose()
        {

            return ExtentionStaticClass.PopPage(this);

        }

        private void InitialAfterBackForm()
        {

        }

        /// <summary>
        /// Callers do not await this async void method, so the 200 ms fade back to full opacity
        /// runs alongside their navigation. The null check matters because callers pass sender cast
        /// with as, which yields null when the sender is a different control type.
        /// </summary>
        private async void AnimateButtonTap(Xamarin.Forms.View v)
        {
            if (v == null)
            {
                return;
            }

            v.Opacity = 0.6;
            await Xamarin.Forms.ViewExtensions.FadeTo(v, 1, 200);
        }

        // Update UI Language
        private Task<bool> UpdateUILanguage()
        {
            // Returns an already-completed task, so awaiting it does not yield. Because this view
            // is also subscribed to the message it sends, SetTextCaption runs twice per language
            // change: once directly and once from the subscription.
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();
            SetTextCaption();
            // The cast makes the generic sender type object, matching the Subscribe<object>
            // registrations; MessagingCenter matches on the sender type, so a message sent as
            // SettingContentView would not reach them.
            MessagingCenter.Send(this as object, "setting-change-language");
            taskCompletionSource.SetResult(true);
            return taskCompletionSource.Task;
        }

        #endregion

        #region Events

        /// <summary>
        /// Guards EnableTouchID_OnToggled: Toggled events are ignored until OnAppearing has run
        /// once, so setting up the switch cannot enable or disable Touch ID.
        /// </summary>
        bool _isBeforePageAppearing = true;
        /// <summary>
        /// Implements the tab-bar appearing callback. It lifts the toggle guard and re-reads the
        /// stored Touch ID flag, so the switch reflects the saved value each time the tab is shown.
        /// </summary>
        public void OnAppearing()
        {
            _isInitialRevoke = false;
            _isBeforePageAppearing = false;
            IsEnableTouchID = PrinoMex.Current.IsTouchID;
        }

        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            InitialAfterBackForm();
            await LogOutAndClose();
        }

        /// <summary>
        /// Disabling the item before the push blocks a second tap from opening a second page; the
        /// 500 ms delay after the push keeps it disabled a little longer before it is re-enabled.
        /// </summary>
        protected async void ChangeMobile_OnClicked(object sender, EventArgs e)
        {
            try
            {
                AnimateButtonTap(sender as ListItemMenu);
                if ((sender as ListItemMenu).IsEnabled)
                {

                    (sender as ListItemMenu).IsEnabled = false;
                    // Opens the change-mobile submenu with its callback; the flow then continues
                    // through ChangeMobileMenuCallBack rather than through this view.
                    await NavigationUtilsExtension.PushPageWithoutTabBar(this, new SubMenuPage(ProcessMode.UserProfile_ChangeMobile, new UserProfile.ChangeMobile.ChangeMobileMenuCallBack(), false));
                    await Task.Delay(500);
                    (sender as ListItemMenu).IsEnabled = true;

                }
            }
            catch (Exception)
            {
                (sender as ListItemMenu).IsEnabled = true;
            }

        }

        /// <summary>
        /// Goes straight to OTP confirmation in the Current_PIN flow, with CurrentPINPageCallback
        /// taking over after the OTP step.
        /// </summary>
        protected async void ChangePIN_OnClicked(object sender, EventArgs e)
        {
            try
            {
                AnimateButtonTap(sender as ListItemMenu);
                if ((sender as ListItemMenu).IsEnabled)
                {

                    (sender as ListItemMenu).IsEnabled = false;

                    // The waiting sign is placed on the page hosting this view, and the main tab
                    // bar is locked so the user cannot switch tabs while the push is in progress.
                    FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                    NavigationUtils.SetMainTabBarEnabled(false);

                    ConfirmOTPNewPage page = new ConfirmOTPNewPage(UserProfileResources.Setting_page_setting, StringResources.OTPPage_header_page, null, new UserProfile.ChangePIN.CurrentPINPageCallback(), SyrorelOTPBox.OTPFlow.Current_PIN);
                    await NavigationUtilsExtension.PushPageWithoutTabBar(this, page);


                    (sender as ListItemMenu).IsEnabled = true;
                    FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                    NavigationUtils.SetMainTabBarEnabled(true);

                }
            }
            catch (Exception)
            {
                (sender as ListItemMenu).IsEnabled = true;
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                NavigationUtils.SetMainTabBarEnabled(true);
            }
        }

        /// <summary>
        /// A switch on calls TouchIDService.EnableTouchID and shows an error dialog on failure; a
        /// switch off calls DisableTouchID. Exceptions are swallowed, and the finally block always
        /// unlocks the tab bar and removes the waiting sign.
        /// </summary>
        protected async void EnableTouchID_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_isBeforePageAppearing)
            {
                return;
            }

            try
            {
                FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                NavigationUtils.SetMainTabBarEnabled(false);

                if (e.Value == true)
                {
                    ResultEntity result = await TouchIDService.EnableTouchID();

                    // A null result counts as an error too, and ShowErrorDialog receives that null
                    // as its result.
                    if (result == null || result.IsError())
                    {
                        ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), result);
                    }
                }
                else
                {
                    TouchIDService.DisableTouchID();
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                NavigationUtils.SetMainTabBarEnabled(true);
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
            }
        }

   
        /// <summary>
        /// The waiting sign and tab-bar lock come before the IsEnabled check. The customer ID is
        /// passed through ToCustMD5 to CheckExistCasa; an error result shows a dialog, otherwise
        /// ResultID picks the page. Worked cases: Result true gives 1 and the unlock-PIN submenu;
        /// Result false with ResultID "-1" gives 2 and UnlockOTPPage with ZENVARO; Result false
        /// with any other ResultID gives 3 and UnlockOTPPage with BELNERIO.
        /// </summary>
        protected async void UnlockPIN_OnClicked(object sender, EventArgs e)
        {
            int ResultID = 1;
            FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
            NavigationUtils.SetMainTabBarEnabled(false);
            try
            {
                AnimateButtonTap(sender as ListItemMenu);
                if ((sender as ListItemMenu).IsEnabled)
                {

                    (sender as ListItemMenu).IsEnabled = false;


                    ResultEntity resultEntity = new ResultEntity();
                    // The fresh ResultEntity created on the line above is replaced by the awaited
                    // service result, so the null check below still applies.
                    resultEntity = await connection.CheckExistCasa(ExtentionStaticClass.ToCustMD5(connection.CustomerID));
                    if (resultEntity == null ||resultEntity.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), resultEntity);
                    }
                    else
                    {
                        int errorDialog = 1;

                        // Routing: Result true goes to the normal unlock submenu (1); ResultID
                        // "-1" goes to the ZENVARO OTP flow (2); any other failure goes to the
                        // BELNERIO flow (3).
                        if (resultEntity.Result)
                        {
                            ResultID = 1;
                        }
                        else if (resultEntity.ResultID == "-1")
                        {
                            ResultID = 2;
                        }
                        else
                        {
                            ResultID = 3;
                        }

                        if (errorDialog != 0)
                        {
                            if (ResultID == 2)
                            {
                                // For the PIN module the UnlockOTPPage is built without a callback
                                // argument; UnlockOTP_OnClicked passes UnlockOTPPageCallBack(0) in
                                // the same position.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockPIN));
                            }
                            else if (ResultID == 3)
                            {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockPIN));
                            }
                            else
                            {
                                // The normal case opens the unlock-PIN submenu and hands the
                                // remaining flow to UnlockPINMenuCallBack(0).
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new SubMenuPage(ProcessMode.UserProfile_UnlockPin, new UnlockPINMenuCallBack(0), false));
                            }
                        }
                    }

                   (sender as ListItemMenu).IsEnabled = true;
                    FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                    NavigationUtils.SetMainTabBarEnabled(true);
                }
            }
            catch (Exception)
            {
                (sender as ListItemMenu).IsEnabled = true;
                NavigationUtils.SetMainTabBarEnabled(true);
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
            }
        }

        /// <summary>
        /// Uses the same CheckExistCasa check and three-way routing as UnlockPIN_OnClicked, with
        /// ModuleFlow.UnlockOTP in place of UnlockPIN. Both OTP pages receive
        /// UnlockOTPPageCallBack(0), and the normal case opens the UserProfile_UnlockOTP submenu
        /// with UnlockOTPMenuCallBack(0).
        /// </summary>
        protected async void UnlockOTP_OnClicked(object sender, EventArgs e)
        {
            int ResultID = 1;
            FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
            NavigationUtils.SetMainTabBarEnabled(false);
            try
            {
                AnimateButtonTap(sender as ListItemMenu);
                if ((sender as ListItemMenu).IsEnabled)
                {

                    (sender as ListItemMenu).IsEnabled = false;


                    ResultEntity resultEntity = new ResultEntity();
                    resultEntity = await connection.CheckExistCasa(ExtentionStaticClass.ToCustMD5(connection.CustomerID));
                    if (resultEntity == null || resultEntity.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), resultEntity);
                    }
                    else
                    {
                        int errorDialog = 1;

                        if (resultEntity.Result)
                        {
                            ResultID = 1;
                        }
                        else if (resultEntity.ResultID == "-1")
                        {
                            ResultID = 2;
                        }
                        else
                        {
                            ResultID = 3;
                        }

                        if (errorDialog != 0)
                        {
                            if (ResultID == 2)
                            {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(0)));
                            }
                            else if (ResultID == 3)
                            {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(0)));
                            }
                            else
                            {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack(0), false));
                            }
                        }
                    }

                    (sender as ListItemMenu).IsEnabled = true;
                    FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                    NavigationUtils.SetMainTabBarEnabled(true);
                }
            }
            catch (Exception)
            {
                (sender as ListItemMenu).IsEnabled = true;
                NavigationUtils.SetMainTabBarEnabled(true);
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
            }
        }



        /// <summary>
        /// The waiting sign appears only after the action sheet closes. Choosing Cancel returns
        /// text that matches neither entry, so no language is stored, but the waiting sign is still
        /// shown and removed.
        /// </summary>
        protected async void ChangeLanguage_OnClicked(object sender, EventArgs e)
        {
            try
            {
                AnimateButtonTap(sender as ListItemMenuWithoutUnderLine);
                if ((sender as ListItemMenuWithoutUnderLine).IsEnabled)
                {

                    (sender as ListItemMenuWithoutUnderLine).IsEnabled = false;

                    string[] languages = new string[] { LoginResources.login_language_english, LoginResources.login_language_thai };
                    string select = await NavigationUtils.GetPage(this).DisplayActionSheet(LoginResources.login_language_select_language, LoginResources.login_language_cancel, null, languages);

                    FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                    NavigationUtils.SetMainTabBarEnabled(false);

                    // The choice is matched by the localized display string, so the comparison
                    // uses the same array that fed the action sheet.
                    if (select == languages[0])
                    {
                        // The language code is stored before UpdateUILanguage, so the caption
                        // reload that follows runs after the new code has been saved.
                        PrinoMex.Current.Language = "en";
                        await UpdateUILanguage();
                    }
                    else if (select == languages[1])
                    {
                        PrinoMex.Current.Language = "th";
                        await UpdateUILanguage();
                    }


                    (sender as ListItemMenuWithoutUnderLine).IsEnabled = true;
                    FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                    NavigationUtils.SetMainTabBarEnabled(true);
                }

            }
            catch (Exception)
            {
                (sender as ListItemMenuWithoutUnderLine).IsEnabled = true;
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                NavigationUtils.SetMainTabBarEnabled(true);
            }
        }

        /// <summary>
        /// A synchronous handler, so the waiting sign is added and removed within one call. Unlike
        /// EnableTouchID_OnToggled it has no _isBeforePageAppearing guard and writes the switch
        /// value to PrinoMex.Current.EnlargeFont whenever Toggled fires.
        /// </summary>
        protected void IsEnlargeFont_OnToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                NavigationUtils.SetMainTabBarEnabled(false);

                PrinoMex.Current.EnlargeFont = e.Value;
            }
            catch (Exception)
            {
            }
            finally
            {
                NavigationUtils.SetMainTabBarEnabled(true);
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
            }
        }

        /// <summary>
        /// Opens the cancel-user confirmation page, using the same disable, push, 500 ms delay and
        /// re-enable sequence as ChangeMobile_OnClicked.
        /// </summary>
        protected async void CancelUser_OnClicked(object sender, EventArgs e)
        {
            try
            {
                AnimateButtonTap(sender as ListItemMenuWithoutUnderLine);
                if ((sender as ListItemMenuWithoutUnderLine).IsEnabled)
                {

                    (sender as ListItemMenuWithoutUnderLine).IsEnabled = false;
                    await NavigationUtilsExtension.PushPageWithoutTabBar(this, new UserProfile.CancelUser.ConfirmPage());
                    await Task.Delay(500);
                    (sender as ListItemMenuWithoutUnderLine).IsEnabled = true;
                }

            }
            catch (Exception)
            {
                (sender as ListItemMenuWithoutUnderLine).IsEnabled = true;
            }
        }

        #endregion

        #region CurrentAccountDebit

        private bool _check;

        /// <summary>
        /// Set to true in BeforeInitialForms while the mask value loads and back to false in
        /// AfterInitialForms, so it is false once the constructor has finished.
        /// </summary>
        public bool changingIsMask = false;
        #endregion

       
    }
}
