/*
 * Runs a settings screen that binds to itself. The constructor loads stored toggle states and
 * localized captions from PrinoMex.Current before the XAML is built. Most menu-row handlers
 * disable their row, push a follow-up page, then enable the row again. The Touch ID, large-font
 * and account-mask toggles write through to PrinoMex.Current or the server connection. The mask
 * path may hand off to a PIN confirmation page, whose nested callback class updates this page on
 * success. The changingIsMask flag, shared by the page and that callback, stops the page's own
 * switch changes from re-entering the mask toggle handler.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Extension;
using BrasaRex.Properties;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.UserProfile.CancelUser;
using BrasaRex.Views.UserProfile.ChangeMobile;
using BrasaRex.Views.UserProfile.ChangePIN;
using BrasaRex.Views.UserProfile.EditProfile;
using BrasaRex.Views.UserProfile.Helps;
using BrasaRex.Views.UserProfile.UnlockOTP;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.DTO.ResultEntityPhysicalcard;

namespace BrasaRex.Views.UserProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPage : ContentPage
    {
        /// <summary>
        /// Backs the Touch ID switch. It is read from PrinoMex.Current.IsTouchID at construction
        /// and again on every OnAppearing, so the switch shows the stored value each time the page
        /// is shown.
        /// </summary>
        private bool _IsEnableTouchID;
        /// <summary>
        /// Read from the device Touch ID service at construction and again whenever an "app-resume"
        /// message arrives.
        /// </summary>
        private bool _IsSupportTouchID;
        private bool _IsEnlargeFont;
        /// <summary>
        /// Backs the mask switch. BeforeInitialForms writes it directly rather than through
        /// Is_mask, so no change notice is raised for it there.
        /// </summary>
        private bool _Ismask;
        private bool _check;
        private string _page_Setting;
        private string _backPage_More;
        private string _menu_ManageAccount;
        private string _menu_EditProfile;
        private string _menu_ChangeMobile;
        private string _menu_ChangePIN;
        private string _menu_EnableTouchID;
        private string _menu_Desc_EnableTouchID;
        private string _menu_UnlockPIN;
        private string _menu_UnlockOTP;
        private string _menu_ChangeLanguage;
        private string _menu_EnlargeFont;
        private string _menu_CancelUser;
        private string _menu_ForgotPIN;
        private String _menu_Version;
        private string _menu_Help;
        private string _version_value;
        private string _mask_Account;
        private string _number_mask;
        private string _menu_Notification_email;
        private string _category_AccountSetting;
        private string _category_AppSetting;
        private string _category_Other;
        private bool userExtension = PrinoMex.IsUseExtension;
        private bool multinavigation = PrinoMex.IsUseMultiNavigation;
        /// <summary>
        /// Captured once when the page is built. The unlock handlers use this copy, while the mask
        /// and notification handlers read PrinoMex.Current.Connection at call time.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Fixed input to AccountUtils.GetTypeMaskAccount. Mask_L is recomputed from it at
        /// construction and after each mask toggle outcome.
        /// </summary>
        private string _number = "0011999999";
        /// <summary>
        /// Stays true until the first OnAppearing. While it is true, EnableTouchID_OnToggled
        /// ignores toggles, so the switch taking its initial bound value does not enable or disable
        /// Touch ID.
        /// </summary>
        private bool _isBeforePageAppearing = true;
        /// <summary>
        /// Order matters here. BeforeInitialForms fills the backing values and sets changingIsMask
        /// before the bindings attach at BindingContext = this. AfterInitialForms clears the flag
        /// only after that, so the Toggled event raised when the mask switch takes its first value
        /// is ignored.
        /// </summary>
        public SettingPage()
        {
            BeforeInitialForms();
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            AfterInitialForms();

            // Device Touch ID support can change while the app is in the background, so it is
            // re-queried on resume. The update is posted to the main thread because setting
            // IsSupportTouchID raises a binding change.
            MessagingCenter.Subscribe<object>(this, "app-resume", (sender) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsSupportTouchID = DependencyService.Get<ITouchIDService>().IsTouchIDEnabled();
                });
            });
        }

        /// <summary>
        /// Each public property below stores its value and raises OnPropertyChanged with its own
        /// name, which is what pushes new values to the XAML bindings.
        /// </summary>
        public bool IsEnableTouchID
        {
            get { return _IsEnableTouchID; }
            set { _IsEnableTouchID = value; OnPropertyChanged("IsEnableTouchID"); }
        }
        public String Menu_ManageAccount
        {
            get { return _menu_ManageAccount; }
            set { _menu_ManageAccount = value; OnPropertyChanged("Menu_ManageAccount"); }
        }
        public String Menu_EditProfile
        {
            get { return _menu_EditProfile; }
            set { _menu_EditProfile = value; OnPropertyChanged("Menu_EditProfile"); }
        }
        public String Menu_ChangeMobile
        {
            get { return _menu_ChangeMobile; }
            set { _menu_ChangeMobile = value; OnPropertyChanged("Menu_ChangeMobile"); }
        }
        public String Menu_ChangePIN
        {
            get { return _menu_ChangePIN; }
            set { _menu_ChangePIN = value; OnPropertyChanged("Menu_ChangePIN"); }
        }
        public String Menu_EnableTouchID
        {
            get { return _menu_EnableTouchID; }
            set { _menu_EnableTouchID = value; OnPropertyChanged("Menu_EnableTouchID"); }
        }
        public String Menu_Desc_EnableTouchID
        {
            get { return _menu_Desc_EnableTouchID; }
            set { _menu_Desc_EnableTouchID = value; OnPropertyChanged("Menu_Desc_EnableTouchID"); }
        }
        public String Menu_UnlockPIN
        {
            get { return _menu_UnlockPIN; }
            set { _menu_UnlockPIN = value; OnPropertyChanged("Menu_UnlockPIN"); }
        }
        public String Menu_UnlockOTP
        {
            get { return _menu_UnlockOTP; }
            set { _menu_UnlockOTP = value; OnPropertyChanged("Menu_UnlockOTP"); }
        }
        public String Menu_ChangeLanguage
        {
            get { return _menu_ChangeLanguage; }
            set { _menu_ChangeLanguage = value; OnPropertyChanged("Menu_ChangeLanguage"); }
        }
        public String Menu_EnlargeFont
        {
            get { return _menu_EnlargeFont; }
            set { _menu_EnlargeFont = value; OnPropertyChanged("Menu_EnlargeFont"); }
        }
        public String Menu_CancelUser
        {
            get { return _menu_CancelUser; }
            set { _menu_CancelUser = value; OnPropertyChanged("Menu_CancelUser"); }
        }
        public String Menu_ForgotPIN
        {
            get { return _menu_ForgotPIN; }
            set { _menu_ForgotPIN = value; OnPropertyChanged("Menu_ForgotPIN"); }
        }
        public String Page_Setting
        {
            get { return _page_Setting; }
            set { _page_Setting = value; OnPropertyChanged("Page_Setting"); }
        }
        public String BackPage_More
        {
            get { return _backPage_More; }
            set { _backPage_More = value; OnPropertyChanged("BackPage_More"); }
        }
        public bool IsSupportTouchID
        {
            get { return _IsSupportTouchID; }
            set { _IsSupportTouchID = value; OnPropertyChanged("IsSupportTouchID"); }
        }
        public bool IsEnlargeFont
        {
            get { return _IsEnlargeFont; }
            set { _IsEnlargeFont = value; OnPropertyChanged("IsEnlargeFont"); }
        }
        public String Menu_Version
        {
            get { return _menu_Version; }
            set { _menu_Version = value; OnPropertyChanged("Menu_Version"); }
        }
        public String Version_Value
        {
            get { return _version_value; }
            set { _version_value = value; OnPropertyChanged("Version_Value"); }
        }
        public String Menu_Help
        {
            get { return _menu_Help; }
            set { _menu_Help = value; OnPropertyChanged("Menu_Help"); }
        }
        public String Mask_Account
        {
            get { return _mask_Account; }
            set { _mask_Account = value; OnPropertyChanged("Mask_Account"); }
        }
        /// <summary>
        /// Text shown with the mask setting: the Setting_menu_ex_mask caption followed by
        /// GetTypeMaskAccount(_number).
        /// </summary>
        public String Mask_L
        {
            get { return _number_mask; }
            set { _number_mask = value; OnPropertyChanged("Mask_L"); }
        }
        /// <summary>
        /// Setting this raises a change that the bound switch turns into a Toggled event. Code that
        /// sets it for display only must have changingIsMask true, or Mask_Account_OnToggled will
        /// call the server again.
        /// </summary>
        public bool Is_mask
        {
            get { return _Ismask; }
            set { _Ismask = value; OnPropertyChanged("Is_mask"); }
        }
        public String Menu_Notification_email
        {
            get { return _menu_Notification_email; }
            set { _menu_Notification_email = value; OnPropertyChanged("Menu_Notification_email"); }
        }
        public String Category_AccountSetting
        {
            get { return _category_AccountSetting; }
            set { _category_AccountSetting = value; OnPropertyChanged("Category_AccountSetting"); }
        }
        public String Category_AppSetting
        {
            get { return _category_AppSetting; }
            set { _category_AppSetting = value; OnPropertyChanged("Category_AppSetting"); }
        }
        public String Category_Other
        {
            get { return _category_Other; }
            set { _category_Other = value; OnPropertyChanged("Category_Other"); }
        }
        /// <summary>
        /// Any exception is swallowed, so the page still builds with whatever values were set
        /// before the failure.
        /// </summary>
        private void BeforeInitialForms()
        {
            try
            {
                IsEnableTouchID = PrinoMex.Current.IsTouchID;
                // Raised here and cleared in AfterInitialForms, after the bindings exist.
                changingIsMask = true;
                _Ismask = PrinoMex.Current.IsMask;
                SetTextCaption();
                IsSupportTouchID = DependencyService.Get<ITouchIDService>().IsTouchIDEnabled();
                _IsEnlargeFont = PrinoMex.Current.EnlargeFont;
            }
            catch (Exception)
            {

            }
        }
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
        /// Called at construction, and again by UpdateUILanguage after PrinoMex.Current.Language is
        /// changed, so every caption property is re-read from the resource classes.
        /// </summary>
        private void SetTextCaption()
        {
            Menu_ManageAccount = UserProfileResources.Setting_menu_manage_accounts;
            Menu_EditProfile = UserProfileResources.Setting_menu_edit_profile;
            Menu_ChangeMobile = UserProfileResources.Setting_menu_changemobile;
            Menu_ChangePIN = UserProfileResources.Setting_menu_changePIN;
            Menu_EnableTouchID = UserProfileResources.Setting_menu_enable_touchid;
            Menu_Desc_EnableTouchID = UserProfileResources.Setting_menu_desc_enable_touchid;
            // The Android captions overwrite the two Touch ID captions set just above, so these
            // assignments must stay after them.
            if (Device.RuntimePlatform == Device.Android)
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
            // The version text comes from PrinoMex.Version, not from a resource, so a language
            // change leaves it as it is.
            Version_Value = PrinoMex.Version;

            Menu_Version = UserProfileResources.Setting_menu_Version;
            Menu_Help = UserProfileResources.Setting_menu_Helps;

            Mask_Account = UserProfileResources.Mask_Account;

            // Rebuilt in the same way after each mask change in Mask_Account_OnToggled and
            // MaskAccountCallBack.
            Mask_L = UserProfileResources.Setting_menu_ex_mask + AccountUtils.GetTypeMaskAccount(_number);

            Menu_Notification_email = UserProfileResources.Setting_menu_Notification_Email;

            Category_AccountSetting = UserProfileResources.Setting_category_Account_Setting;
            Category_AppSetting = UserProfileResources.Setting_category_App_Setting;
            Category_Other = UserProfileResources.Setting_category_Other;
        }
        /// <summary>
        /// Pops this page through ExtentionStaticClass.PopPage and passes back the Task&lt;Page&gt;
        /// that the call returns.
        /// </summary>
        private async Task<Page> LogOutAndClose()
        {
            return await ExtentionStaticClass.PopPage(this);
        }
        private void InitialAfterBackForm()
        {
        }
        /// <summary>
        /// Declared async void, so callers carry on without waiting for the animation. The view
        /// drops to 0.6 opacity and fades back to 1 over 200 ms. A null from a failed as-cast in a
        /// handler is ignored.
        /// </summary>
        private async void AnimateButtonTap(View v)
        {
            if (v == null)
                return;
            v.Opacity = 0.6;
            await v.FadeTo(1, 200);
        }
        /// <summary>
        /// Finishes synchronously: the TaskCompletionSource gets its result before the task is
        /// returned, so awaiting it never suspends. The "setting-change-language" message lets
        /// subscribers elsewhere refresh their own text.
        /// </summary>
        private Task<bool> UpdateUILanguage()
        {
            var tcs = new TaskCompletionSource<bool>();

            SetTextCaption();
            MessagingCenter.Send<object>(this, "setting-change-language");

            tcs.SetResult(true);
            return tcs.Task;
        }
        /// <summary>
        /// The hardware back button runs the same InitialAfterBackForm hook as BackButton_Clicked,
        /// then the default back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            InitialAfterBackForm();
            return base.OnBackButtonPressed();
        }
        /// <summary>
        /// Clearing _isBeforePageAppearing here arms EnableTouchID_OnToggled. IsEnableTouchID is
        /// then re-read so the switch reflects changes made on pages pushed from here.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isBeforePageAppearing = false;
            this.IsEnableTouchID = PrinoMex.Current.IsTouchID;
        }
        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            InitialAfterBackForm();
            await LogOutAndClose();
        }

        /// <summary>
        /// The row's IsEnabled flag guards against repeated taps. The row stays disabled while the
        /// push runs and for 500 ms after it, and the catch enables it again if the push throws.
        /// </summary>
        protected async void ChangeMobile_OnClicked(object sender, EventArgs e)
        {
            try
            {
                AnimateButtonTap(sender as ListItemMenu);
                if (((ListItemMenu)sender).IsEnabled)
                {
                    ((ListItemMenu)sender).IsEnabled = false;
                    await this.PushPageWithoutTabBar(
                        new SubMenuPage(ProcessMode.UserProfile_ChangeMobile, new ChangeMobileMenuCallBack(), false)
                        );
                    await Task.Delay(500);
                    ((ListItemMenu)sender).IsEnabled = true;
                }
            }
            catch (Exception)
            {
                ((ListItemMenu)sender).IsEnabled = true;
            }
        }
        /// <summary>
        /// While the PIN confirmation page is being pushed, the waiting sign covers the page and
        /// the main tab bar is locked. The catch repeats the same cleanup, so a failed push does
        /// not leave the screen blocked.
        /// </summary>
        protected async void ChangePIN_OnClicked(object sender, EventArgs e)
        {
            try
            {
                AnimateButtonTap(sender as ListItemMenu);
                if (((ListItemMenu)sender).IsEnabled)
                {
                    ((ListItemMenu)sender).IsEnabled = false;
                    FullWaitingSign.ShowWaitingSign(this);
                    NavigationUtils.SetMainTabBarEnabled(false);
                    // Opens the OTP confirmation page in the Current_PIN flow. What happens after
                    // the user confirms is decided by ChangePIN.CurrentPINPageCallback, not by
                    // this page.
                    ConfirmOTPNewPage confirmOTPPage = new ConfirmOTPNewPage
                    (UserProfileResources.Setting_page_setting,
                        StringResources.OTPPage_header_page, null, new ChangePIN.CurrentPINPageCallback(),
                    SyrorelOTPBox.OTPFlow.Current_PIN, null);
                    await this.PushPageWithoutTabBar(confirmOTPPage);
                    ((ListItemMenu)sender).IsEnabled = true;
                    FullWaitingSign.RemoveWaitingSign(this);
                    NavigationUtils.SetMainTabBarEnabled(true);
                }
            }
            catch (Exception)
            {
                ((ListItemMenu)sender).IsEnabled = true;
                FullWaitingSign.RemoveWaitingSign(this);
                NavigationUtils.SetMainTabBarEnabled(true);
            }
        }
        /// <summary>
        /// When the switch turns on, TouchIDService.EnableTouchID is awaited, and a null or error
        /// result is shown through ErrorUtils. When it turns off, DisableTouchID is called
        /// directly. The finally block always unlocks the tab bar and removes the waiting sign.
        /// </summary>
        protected async void EnableTouchID_OnToggled(object sender, ToggledEventArgs e)
        {
            if (_isBeforePageAppearing)
                return;
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                NavigationUtils.SetMainTabBarEnabled(false);
                if (e.Value)
                {
                    var result = await TouchIDService.EnableTouchID();
                    if (result == null || result.IsError())
                    {
                        ErrorUtils.ShowErrorDialog(this, result);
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
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Asks the server whether the customer has a CASA. A true result goes to the unlock-PIN
        /// submenu, ResultID "-1" to the ZENVARO flow, and anything else to the BELNERIO flow.
        /// </summary>
        protected async void UnlockPIN_OnClicked(object sender, EventArgs e)
        {

            // The waiting sign and tab-bar lock are set before the try, so the catch clears them
            // as well. Flow_authen_ob starts at 1 and is replaced from the server reply.
            int Flow_authen_ob = 1;
            FullWaitingSign.ShowWaitingSign(this);
            NavigationUtils.SetMainTabBarEnabled(false);
            try
            {
                AnimateButtonTap(sender as ListItemMenu);
                if (((ListItemMenu)sender).IsEnabled)
                {
                    ((ListItemMenu)sender).IsEnabled = false;
                    // The customer ID is passed through ToCustMD5 before being sent to
                    // CheckExistCasa.
                    ResultEntity result = new ResultEntity();
                    result = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());
                    if (result == null || result.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }
                    else
                    {
                        var criteriaFlow = 1;
                        // Only the branch for the first matching condition applies. For example,
                        // Result false with ResultID "-1" gives Flow_2, and Result false with any
                        // other ResultID gives Flow_3.
                        if (result.Result == true)
                            Flow_authen_ob = (int)Account_Flow_authen_ob.Flow_1;

                        else if (result.ResultID == "-1")
                            Flow_authen_ob = (int)Account_Flow_authen_ob.Flow_2;

                        else Flow_authen_ob = (int)Account_Flow_authen_ob.Flow_3;

                        if (criteriaFlow == 1)
                        {

                            if (Flow_authen_ob == (int)Account_Flow_authen_ob.Flow_2)
                            {
                                await this.PushPageWithoutTabBar(new UnlockOTP.UnlockOTPPage(Views.Common.AccountFlow.ZENVARO, Views.Common.ModuleFlow.UnlockPIN));
                            }
                            else if (Flow_authen_ob == (int)Account_Flow_authen_ob.Flow_3)
                            {
                                await this.PushPageWithoutTabBar(new UnlockOTP.UnlockOTPPage(Views.Common.AccountFlow.BELNERIO, Views.Common.ModuleFlow.UnlockPIN));
                            }
                            else
                            {
                                // Reached for Flow_1, or for any value other than Flow_2 and
                                // Flow_3. It opens the unlock-PIN submenu with
                                // UnlockPINMenuCallBack(0).
                                var subpage = new SubMenuPage(ProcessMode.UserProfile_UnlockPin,
               new UnlockPINMenuCallBack(0));
                                await this.PushPageWithoutTabBar(subpage);
                            }
                        }
                    }
                    ((ListItemMenu)sender).IsEnabled = true;
                    FullWaitingSign.RemoveWaitingSign(this);
                    NavigationUtils.SetMainTabBarEnabled(true);
                }
            }
            catch (Exception e1)
            {
                ((ListItemMenu)sender).IsEnabled = true;
                NavigationUtils.SetMainTabBarEnabled(true);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Makes the same three-way choice as UnlockPIN_OnClicked from the CheckExistCasa reply.
        /// Here both UnlockOTPPage branches use ModuleFlow.UnlockOTP and get an
        /// UnlockOTPPageCallBack(0, false), and Flow_1 opens the unlock-OTP submenu.
        /// </summary>
        protected async void UnlockOTP_OnClicked(object sender, EventArgs e)
        {
            int Flow_authen_ob = 1;
            FullWaitingSign.ShowWaitingSign(this);
            NavigationUtils.SetMainTabBarEnabled(false);
            try
            {
                AnimateButtonTap(sender as ListItemMenu);
                if (((ListItemMenu)sender).IsEnabled)
                {
                    ((ListItemMenu)sender).IsEnabled = false;
                    // A null or error reply shows an error dialog and opens no page. The row and
                    // tab bar are released afterwards in either case.
                    ResultEntity result = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());
                    if (result == null || result.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }
                    else
                    {
                        var criteriaFlow = 1;
                        if (result.Result == true)
                            Flow_authen_ob = (int)Account_Flow_authen_ob.Flow_1;

                        else if (result.ResultID == "-1")
                            Flow_authen_ob = (int)Account_Flow_authen_ob.Flow_2;

                        else Flow_authen_ob = (int)Account_Flow_authen_ob.Flow_3;

                        if (criteriaFlow == 1)
                        {
                            if (Flow_authen_ob == (int)Account_Flow_authen_ob.Flow_2)
                            {
                                await this.PushPageWithoutTabBar(new UnlockOTP.UnlockOTPPage
                                    (Views.Common.AccountFlow.ZENVARO, Views.Common.ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(0, false)));
                            }
                            else if (Flow_authen_ob == (int)Account_Flow_authen_ob.Flow_3)
                            {
                                await this.PushPageWithoutTabBar(new UnlockOTP.UnlockOTPPage
                                    (Views.Common.AccountFlow.BELNERIO, Views.Common.ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(0, false)));
                            }
                            else
                            {
                                var subpage = new SubMenuPage(ProcessMode.UserProfile_UnlockOTP,
                                new UnlockOTPMenuCallBack(0, false));
                                await this.PushPageWithoutTabBar(subpage);
                            }

                        }
                    }
                    ((ListItemMenu)sender).IsEnabled = true;
                    FullWaitingSign.RemoveWaitingSign(this);
                    NavigationUtils.SetMainTabBarEnabled(true);
                }
            }
            catch (Exception e1)
            {
                ((ListItemMenu)sender).IsEnabled = true;
                NavigationUtils.SetMainTabBarEnabled(true);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// DisplayActionSheet returns the text of the tapped entry, or the cancel text, or null
        /// when dismissed. Only an exact match with languages[0] or languages[1] sets "en" or "th".
        /// Any other answer changes nothing, but still passes through the waiting sign and
        /// re-enables the row.
        /// </summary>
        protected async void ChangeLanguage_OnClicked(object sender, EventArgs e)
        {
            try
            {
                AnimateButtonTap(sender as ListItemMenuWithoutUnderLine);
                if (((ListItemMenuWithoutUnderLine)sender).IsEnabled)
                {
                    ((ListItemMenuWithoutUnderLine)sender).IsEnabled = false;
                    var languages = new string[] { LoginResources.login_language_english, LoginResources.login_language_thai };
                    var action = await DisplayActionSheet(LoginResources.login_language_select_language, LoginResources.login_language_cancel, null, languages);
                    FullWaitingSign.ShowWaitingSign(this);
                    NavigationUtils.SetMainTabBarEnabled(false);
                    if (action == languages[0])
                    {
                        // The language is stored before UpdateUILanguage re-reads the captions and
                        // broadcasts the change.
                        PrinoMex.Current.Language = "en";
                        await UpdateUILanguage();
                    }
                    else if (action == languages[1])
                    {
                        PrinoMex.Current.Language = "th";
                        await UpdateUILanguage();
                    }
                    ((ListItemMenuWithoutUnderLine)sender).IsEnabled = true;
                    FullWaitingSign.RemoveWaitingSign(this);
                    NavigationUtils.SetMainTabBarEnabled(true);
                }
            }
            catch (Exception)
            {
                ((ListItemMenuWithoutUnderLine)sender).IsEnabled = true;
                FullWaitingSign.RemoveWaitingSign(this);
                NavigationUtils.SetMainTabBarEnabled(true);
            }
        }
        /// <summary>
        /// The handler is synchronous, so the waiting sign and tab-bar lock are removed in the same
        /// call. The switch value is written straight to PrinoMex.Current.EnlargeFont, with no
        /// server call.
        /// </summary>
        protected void IsEnlargeFont_OnToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                NavigationUtils.SetMainTabBarEnabled(false);
                PrinoMex.Current.EnlargeFont = e.Value;
            }
            catch (Exception)
            {

            }
            finally
            {
                NavigationUtils.SetMainTabBarEnabled(true);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Pushes the confirmation page, then keeps the row disabled for a further 500 ms before
        /// enabling it again.
        /// </summary>
        protected async void CancelUser_OnClicked(object sender, EventArgs e)
        {
            try
            {
                AnimateButtonTap(sender as ListItemMenuWithoutUnderLine);
                if (((ListItemMenuWithoutUnderLine)sender).IsEnabled)
                {
                    ((ListItemMenuWithoutUnderLine)sender).IsEnabled = false;
                    await this.PushPageWithoutTabBar(new ConfirmPage());
                    await Task.Delay(500);
                    ((ListItemMenuWithoutUnderLine)sender).IsEnabled = true;
                }
            }
            catch (Exception)
            {
                ((ListItemMenuWithoutUnderLine)sender).IsEnabled = true;
            }
        }
        /// <summary>
        /// Pushes a new UserProfilePage and enables the row again once the push completes.
        /// </summary>
        protected async void EditProfile_OnClicked(object sender, EventArgs e)
        {
            try
            {
                AnimateButtonTap(sender as ListItemMenu);
                if (((ListItemMenu)sender).IsEnabled)
                {
                    ((ListItemMenu)sender).IsEnabled = false;
                    UserProfilePage userProfilePage = new UserProfilePage();
                    await this.PushPageWithoutTabBar(userProfilePage);
                    ((ListItemMenu)sender).IsEnabled = true;
                }
            }
            catch (Exception)
            {
                ((ListItemMenu)sender).IsEnabled = true;
            }
        }
        async private void ManageAccount_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // The menu opens only when isCircuitBreaker returns true. When it returns false,
                // this handler does nothing more.
                if (PrinoMex.Current.isCircuitBreaker("13", this, true, "MENU"))
                {
                    AnimateButtonTap(sender as ListItemMenu);
                    if (((ListItemMenu)sender).IsEnabled)
                    {
                        ((ListItemMenu)sender).IsEnabled = false;
                        await this.PushPageWithoutTabBar(new Views.Loan.LoanManageAccount.ManageAccountPage());
                        ((ListItemMenu)sender).IsEnabled = true;
                    }
                }
            }
            catch (Exception)
            {
                ((ListItemMenu)sender).IsEnabled = true;
            }
        }

        /// <summary>
        /// Tap-sequence state: the time of the last counted tap (null when no sequence is in
        /// progress) and how many quick taps have been counted so far.
        /// </summary>
        DateTime? _lastTapSettings;
        byte _numberOfTapsSettings;
        const int _toleranceInMsSettings = 1000;
        int _numberOfTapsRequiredSettings = 5;
        /// <summary>
        /// A tap counts when no sequence is running or when it comes within 1000 ms of the previous
        /// tap. A slower tap starts a new sequence at 1. Traced from a reset: taps at 0, 300, 600,
        /// 900 and 1200 ms raise the count to 1, 2, 3 and 4. The fifth tap finds the count equal to
        /// 4 (five required minus one), shows the device GUID and token, and resets the state.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (!_lastTapSettings.HasValue
                 || (DateTime.Now - _lastTapSettings.Value).TotalMilliseconds < _toleranceInMsSettings)
                {
                    if (_numberOfTapsSettings == _numberOfTapsRequiredSettings - 1)
                    {
                        await DisplayAlert(null, "MY_GUID: " + SyrorelIdentity.Current.MyDeviceGuid + ", Token: " + DeviceInfo.Current.DeviceToken,
                            "OK");

                        _numberOfTapsSettings = 0;
                        _lastTapSettings = null;
                    }
                    else
                    {
                        _numberOfTapsSettings++;
                        _lastTapSettings = DateTime.Now;
                    }
                }
                else
                {
                    _numberOfTapsSettings = 1;
                    _lastTapSettings = DateTime.Now;
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Opens HelpsPage as a modal page, unlike the other rows, which push without the tab bar.
        /// </summary>
        private async void Helps_OnClicked(object sender, EventArgs e)
        {
            try
            {
                AnimateButtonTap(sender as ListItemMenu);
                if (((ListItemMenu)sender).IsEnabled)
                {
                    ((ListItemMenu)sender).IsEnabled = false;
                    await Navigation.PushModalAsync(new HelpsPage(true));
                    ((ListItemMenu)sender).IsEnabled = true;
                }
            }
            catch (Exception)
            {
                ((ListItemMenu)sender).IsEnabled = true;
            }
        }
        /// <summary>
        /// Shared re-entry guard. It is true while the page or MaskAccountCallBack is setting
        /// Is_mask itself, so the Toggled event this causes makes Mask_Account_OnToggled return at
        /// once.
        /// </summary>
        public bool changingIsMask;
        /// <summary>
        /// Sends the new switch state to the server. A null or error reply puts the switch back and
        /// shows an alert. Result true stores the value in PrinoMex.Current.IsMask. Result false
        /// needs confirmation: ConfirmFlow -1 completes through UpdateLogMaskWithPin without asking
        /// the user. Any other ConfirmFlow puts the switch back and pushes a PIN page, whose
        /// callback applies the change only after success.
        /// </summary>
        private async void Mask_Account_OnToggled(object sender, ToggledEventArgs e)
        {
            if (changingIsMask)
                return;
            else
                changingIsMask = true;
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                NavigationUtils.SetMainTabBarEnabled(false);
                // True is sent as 1 and false as 0.
                MaskEntity result = await PrinoMex.Current.Connection.UpdateLogMask(e.Value == true ? 1 : 0);

                if (result == null)
                {
                    // The switch is put back while changingIsMask is still true, so the Toggled
                    // event this raises is ignored.
                    Is_mask = !e.Value;
                    await DisplayAlert("", UserProfileResources.ErrorMessage, "OK");

                    return;
                }
                if (result.IsError())
                {
                    Is_mask = !e.Value;
                    await DisplayAlert("", result.ErrorMessage, "OK");
                    return;
                }

                // A false Result with no error means the server did not apply the change directly,
                // and ConfirmFlow decides how it is confirmed.
                if (!result.Result)
                {
                    var callback = new MaskAccountCallBack(this, e.Value);
                    if (result.ConfirmFlow == -1)
                    {
                        string maskModel = "";
                        // This path completes without asking the user for input. An error reply
                        // puts the switch back, while success stores the new mask value.
                        MaskWithPinEntity res = await PrinoMex.Current.Connection.UpdateLogMaskWithPin(maskModel);
                        if (res.IsError())
                        {
                            Is_mask = !e.Value;
                            await DisplayAlert("", UserProfileResources.ErrorMessage, "OK");
                            return;
                        }
                        PrinoMex.Current.IsMask = e.Value;
                        Mask_L = UserProfileResources.Setting_menu_ex_mask + AccountUtils.GetTypeMaskAccount(_number);
                    }
                    else
                    {
                        var criteriaOTP = SyrorelOTPBox.OTPFlow.PIN;
                        var label_txtOTP = StringResources.OTPBox_Pin;
                        // The switch shows the old value while the PIN page is open. If the user
                        // backs out, nothing else needs undoing, because only MaskAccountCallBack
                        // sets it to the requested value.
                        Is_mask = !e.Value;
                        Mask_L = UserProfileResources.Setting_menu_ex_mask + AccountUtils.GetTypeMaskAccount(_number);


                        // Convert.ToInt32(e.Value) turns true into "1" and false into "0" for the
                        // page's third argument.
                        ConfirmOTPNewPage confirmOTPNewPage = new ConfirmOTPNewPage(
                        UserProfileResources.UserProfile_button_back, label_txtOTP, Convert.ToInt32(e.Value).ToString(), callback, criteriaOTP, null
                        );

                        await this.PushPageWithoutTabBar(confirmOTPNewPage);
                    }

                }
                else
                {
                    PrinoMex.Current.IsMask = e.Value;
                    Mask_L = UserProfileResources.Setting_menu_ex_mask + AccountUtils.GetTypeMaskAccount(_number);
                }

            }
            catch (Exception e1)
            {
                return;
            }
            finally
            {
                // Runs on every exit, including the early returns and the catch. This always
                // releases the UI lock and clears changingIsMask. The pushed PIN page outlives
                // this call, which is why the callback sets the guard again itself.
                FullWaitingSign.RemoveWaitingSign(this);
                NavigationUtils.SetMainTabBarEnabled(true);
                changingIsMask = false;
            }
        }
        /// <summary>
        /// The waiting sign is shown before the row check, and the finally block removes it on
        /// every path. The four notification flags from GetMaskAndNoti are converted to booleans
        /// and set on the page before it is pushed.
        /// </summary>
        private async void NotificationEmail_OnClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                NavigationUtils.SetMainTabBarEnabled(false);
                AnimateButtonTap(sender as ListItemMenu);
                if (((ListItemMenu)sender).IsEnabled)
                {
                    ((ListItemMenu)sender).IsEnabled = false;
                    var result = await PrinoMex.Current.Connection.GetMaskAndNoti();
                    var notificationPage = new NotificationEmail.NotificationEmailPage(result);
                    notificationPage.IsAllowAll = Convert.ToBoolean(result.NotiAll);
                    notificationPage.Islogin = Convert.ToBoolean(result.NotiLogin);
                    notificationPage.IsFinancialTransaction = Convert.ToBoolean(result.NotiTransaction);
                    notificationPage.IsAppSetting = Convert.ToBoolean(result.NotiSetting);
                    await this.PushPageWithoutTabBar(notificationPage);
                    ((ListItemMenu)sender).IsEnabled = true;
                }
            }
            catch (Exception e1)
            {
                return;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
                NavigationUtils.SetMainTabBarEnabled(true);
            }

        }

        /// <summary>
        /// Links the PIN confirmation page back to this settings page. It keeps the page and the
        /// mask value the user asked for, and applies that value only when the server accepts the
        /// entered PIN.
        /// </summary>
        private class MaskAccountCallBack : ConfirmOTPCallbackNew
        {
            private bool result;
            private SettingPage _settingPage;
            private bool _isMask;

            public MaskAccountCallBack(SettingPage settingPage, bool isMask)
            {
                _isMask = isMask;
                _settingPage = settingPage;
            }

            /// <summary>
            /// Backing out just pops the PIN page. The settings switch was already put back to the
            /// old value before the push, so no state needs changing here.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Sends the entered PIN with UpdateLogMaskWithPin and returns true only on success. An
            /// error reply clears the PIN box, shows a generic message and returns false. Result
            /// false clears the box and shows the server's message. Alerts are posted to the main
            /// thread, so this method returns without waiting for them to close.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string statusMask, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);
                MaskWithPinEntity response = await PrinoMex.Current.Connection.UpdateLogMaskWithPin(otpPasword);
                FullWaitingSign.RemoveWaitingSign(page);
                result = response.Result;
                if (response.IsError())
                {
                    page.ClearOTP();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.DisplayAlert("", UserProfileResources.ErrorMessage, "OK");
                    });
                    result = false;
                }
                else if (!result)
                {
                    page.ClearOTP();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.DisplayAlert(null, response.ErrorMessage, UserProfileResources.error_button_ok);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        PrinoMex.Current.IsMask = _isMask;
                        // The guard is raised so that setting Is_mask does not start another
                        // server update from the toggle handler. It is lowered only after the PIN
                        // page has been popped.
                        _settingPage.changingIsMask = true;
                        _settingPage.Is_mask = _isMask;
                        _settingPage.Mask_L = UserProfileResources.Setting_menu_ex_mask + AccountUtils.GetTypeMaskAccount(_settingPage._number);
                        await page.Navigation.PopAsync();
                        _settingPage.changingIsMask = false;
                    });
                }
                return result;
            }
        }
    }
}
