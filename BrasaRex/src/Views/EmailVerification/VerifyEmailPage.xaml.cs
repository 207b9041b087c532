/*
 * Lets a user confirm or change the e-mail address shown on a page and then asks the server for a
 * one-time password for it. A constructor loads the starting address and flow flag, binds the page
 * to itself and calls AfterInitialForms to set the header, remark and button texts. Edits update
 * the entry's line colour and the button's enabled state. Next_OnClicked trims and checks the
 * address, calls UpdateOTP and opens the OTP page on success. The back button and the
 * "back_email_go_info" message both replace this page with the edit-info page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.EmailVerification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyEmailPage : ContentPage
    {
        private bool _isFlowAppform;
        private string _pageHeader;
        private string _pageRemark;
        private string _pageButton;
        private string _mainEmailDetail;
        private string _dataEmail;
        private string _mainEmail;
        private bool _isShowImageEmail;
        private ColorLineEntry _lineColorEmail;
        private CustInfoBusEntity currentInfo;
        private bool _isEnableButtonNext;
        private string _errorEmail;
        bool CheckPage;
        private readonly SyrorelConnection connection = PrinoMex.Current.Connection;

        public bool IsEnable_Button_Next
        {
            get
            {
                return _isEnableButtonNext;
            }
            set
            {
                _isEnableButtonNext = value; OnPropertyChanged("IsEnable_Button_Next");
            }
        }


        public bool IsFlowAppform
        {
            get
            {
                return _isFlowAppform;
            }
            set
            {
                _isFlowAppform = value; OnPropertyChanged("IsFlowAppform");
            }
        }

        public string PageHeader
        {
            get
            {
                return _pageHeader;
            }
            set
            {
                _pageHeader = value; OnPropertyChanged("PageHeader");
            }
        }

        public string PageRemark
        {
            get
            {
                return _pageRemark;
            }
            set
            {
                _pageRemark = value; OnPropertyChanged("PageRemark");
            }
        }

        public string PageButton
        {
            get
            {
                return _pageButton;
            }
            set
            {
                _pageButton = value; OnPropertyChanged("PageButton");
            }
        }

        public string Data_Email
        {
            get
            {
                return _dataEmail;
            }
            set
            {
                _dataEmail = value; OnPropertyChanged("Data_Email");
            }
        }

        /// <summary>
        /// Holds the address sent as MainEmail to UpdateOTP; it is replaced by the server's value
        /// after each call and raises no change notification.
        /// </summary>
        public string Main_Email
        {
            get
            {
                return _mainEmail;
            }
            set
            {
                _mainEmail = value;
            }
        }

        /// <summary>
        /// Round-trips through UpdateOTP as RetrunEmail, like Main_Email; the second constructor
        /// resets it to null.
        /// </summary>
        public string Main_Email_Detail
        {
            get
            {
                return _mainEmailDetail;
            }
            set
            {
                _mainEmailDetail = value;
            }
        }

        public bool IsShow_Image_Email
        {
            get
            {
                return _isShowImageEmail;
            }
            set
            {
                _isShowImageEmail = value;
                OnPropertyChanged("IsShow_Image_Email");
            }
        }

        public ColorLineEntry LineColor_Email
        {
            get
            {
                return _lineColorEmail;
            }
            set
            {
                _lineColorEmail = value;
                OnPropertyChanged("LineColor_Email");
            }
        }

        /// <summary>
        /// Defaults to 0, and the constructors never change it, so the State == 1 branch in
        /// AfterInitialForms cannot run during construction. A value set by the caller after
        /// construction is only seen by OnAppearing and LogOutAndClose.
        /// </summary>
        public int State { get; set; }
        public string ErrorEmail
        {
            get
            {
                return _errorEmail;
            }
            set
            {
                _errorEmail = value; OnPropertyChanged("ErrorEmail");
            }
        }

        /// <summary>
        /// Lets OnAppearing's setup run on the first appearance only, not each time the page
        /// returns to the top of the stack.
        /// </summary>
        bool _initialFormLoad = true;

        /// <summary>
        /// Both addresses are set before InitializeComponent and BindingContext, so the entry shows
        /// the incoming address as soon as bindings attach.
        /// </summary>
        public VerifyEmailPage(EmailVerEntity result)
        {
            this.IsFlowAppform = result.VerEmail;
            this.Data_Email = result.Email;
            this.Main_Email = result.Email;
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
            FullWaitingSign.ShowWaitingSign(this);
            // Hides the waiting sign shown just above, so it is visible only while the texts are
            // chosen.
            this.AfterInitialForms();
        }

        public VerifyEmailPage(CustInfoBusEntity custInfo, bool isAppform)
        {
            try
            {
                this.BeforeInitialForm(custInfo, isAppform);
                InitializeComponent();
                BindingContext = this;
                NavigationPage.SetHasNavigationBar(this, false);
                FullWaitingSign.ShowWaitingSign(this);
                this.AfterInitialForms();
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// With State 0 the page is simply popped; any other State logs out, returns to the login
        /// page and yields this page as the result.
        /// </summary>
        private async Task<Page> LogOutAndClose()
        {
            if (this.State == 0)
            {
                return await Navigation.PopAsync();
            }
            else
            {
                LoginLogoutUtils.LogOut(this, true);
                await LoginLogoutUtils.BackToLoginPage();
                return this;
            }
        }

        /// <summary>
        /// Copies the customer's address into both the editable and the main address and clears
        /// Main_Email_Detail, so the first UpdateOTP call sends no return address.
        /// </summary>
        private void BeforeInitialForm(CustInfoBusEntity custInfo, bool isAppform)
        {
            this.currentInfo = custInfo;
            this.IsFlowAppform = isAppform;
            this.Data_Email = custInfo.Email;
            this.Main_Email = custInfo.Email;
            CheckPage = true;
            this.Main_Email_Detail = null;

        }

        /// <summary>
        /// Picks the page texts: State 1 only changes the header, and otherwise IsFlowAppform
        /// chooses the edit-info texts (true) or the verify texts (false).
        /// </summary>
        private void AfterInitialForms()
        {
            if (this.State == 1)
            {
                PageHeader = RegisterResources.BackToLoginPage;
            }
            else
            {
                if (this.IsFlowAppform)
                {
                    PageHeader = EmailVerificationResources.Edit_Info_Header;
                    PageRemark = EmailVerificationResources.Edit_Info_Remark;
                    PageButton = EmailVerificationResources.Save_Button;

                }
                else
                {
                    PageHeader = EmailVerificationResources.Verify_Email_Header;
                    PageRemark = EmailVerificationResources.Verify_Email_Remark;
                    PageButton = EmailVerificationResources.Verify_Button;
                }
            }
            FullWaitingSign.RemoveWaitingSign(this);

            // The subscription stays open until OnBackButtonPressed unsubscribes; the handler
            // pushes the edit-info page and passes 1 to NavigationUtils to remove entries from the
            // stack.
            MessagingCenter.Subscribe<object, object>(this, "back_email_go_info", async (page, data) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new EmailVerificationEditInfoPage(false, false), 1);
                });
            });
        }
        /// <summary>
        /// Returning true stops the default back navigation. The message is sent before
        /// unsubscribing, so this page's own handler still runs and does the navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            MessagingCenter.Send<object, object>(this, "back_email_go_info", "");
            MessagingCenter.Unsubscribe<object, object>(this, "back_email_go_info");
            return true;
        }
        private void RemoveCurrentPage()
        {
            Navigation.RemovePage(this);
        }
        /// <summary>
        /// Does the same replacement with the edit-info page as the "back_email_go_info" handler,
        /// but calls it directly without the message.
        /// </summary>
        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new EmailVerificationEditInfoPage(false, false), 1);
                });

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Hides any e-mail error left over from an earlier visit each time the page appears.
            MSGErrorEMail.IsVisible = false;
            if (_initialFormLoad)
            {
                // Applied here because a State set by the caller after construction is visible
                // only now, not in AfterInitialForms.
                if (this.State == 1)
                {
                    PageHeader = RegisterResources.BackToLoginPage;
                }

                this.EnableSubmitButton();
                _initialFormLoad = false;
            }
        }
        /// <summary>
        /// click event Next button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void Next_OnClicked(object sender, EventArgs e)
        {
            try
            {
                EmailVerificationOTPPage otpPage;
                ResultEntity result = new ResultEntity();
                EmailVerEntity emailInput = new EmailVerEntity();
                EmailVerEntity emailResult = new EmailVerEntity();
                emailResult.IsSuccess = false;

                FullWaitingSign.ShowWaitingSign(this);
                Data_Email = Data_Email.GetValueOrDefault("").Trim();
                // ValidateEmail runs first and shows its own message. For an empty address the
                // regex fails, so the line is set to RedBlack and the error text is shown; then
                // the else-if branch sets the line to Red and shows the required-field alert.
                if (this.ValidateEmail(Data_Email) && (!Data_Email.IsNullOrEmptyOrWhiteSpace()))
                {
                    emailInput.IsFlowAppform = this.IsFlowAppform;
                    emailInput.MainEmail = Main_Email;
                    emailInput.RetrunEmail = Main_Email_Detail;
                    emailInput.Email = Data_Email;
                    emailResult = await PrinoMex.Current.Connection.UpdateOTP(emailInput);
                    // The server's values replace the local ones, so a second click sends whatever
                    // the previous call returned.
                    Main_Email = emailResult.MainEmail;
                    Main_Email_Detail = emailResult.RetrunEmail;

                    // An OTP page opens only when the call succeeds and returns a non-empty
                    // ResultValue, which is passed to the OTP page together with the trimmed
                    // address.
                    if (emailResult.IsSuccess && !emailResult.ResultEmail.ResultValue.IsNullOrEmpty())
                    {
                        otpPage = new EmailVerificationOTPPage(emailResult.ResultEmail.ResultValue, Data_Email, false);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithTabBar(this, otpPage);
                        });
                    }
                    else
                    {
                        // If the call failed with an error result, the error dialog is shown; any
                        // other failure just pops this page.
                        if (emailResult.ResultEmail != null && emailResult.ResultEmail.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, emailResult.ResultEmail);
                        }
                        else
                        {
                            await Navigation.PopAsync();
                        }
                    }
                }
                else
                 if (Data_Email.IsNullOrEmptyOrWhiteSpace())
                {
                    emailResult.IsSuccess = false;
                    LineColor_Email = ColorLineEntry.Red;
                    await DisplayAlert("", UserProfileResources.ChangeMobile_validate_require_mobileno, StringResources.button_ok);
                }
            }
            catch (Exception ex)
            {
            }
            // Placed after the catch so the waiting sign is removed even when the call throws.
            FullWaitingSign.RemoveWaitingSign(this);

        }

        /// <summary>
        /// An empty entry turns the line gray and any text turns it yellow. The button state is
        /// then rechecked against Data_Email.
        /// </summary>
        public void Email_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(e.NewTextValue))
                {
                    LineColor_Email = ColorLineEntry.Gray;
                }
                else
                {
                    LineColor_Email = ColorLineEntry.Yellow;
                }
                this.EnableSubmitButton();
                // Caps the address at 200 characters; a 205-character paste keeps only its first
                // 200 characters.
                if (Data_Email.Length > 200)
                {
                    Data_Email = Data_Email.Remove(200);
                }

                // Any edit switches the page to the edit-info texts, even in the verify flow.
                PageHeader = EmailVerificationResources.Edit_Info_Header;
                PageRemark = EmailVerificationResources.Edit_Info_Remark;
                PageButton = EmailVerificationResources.Save_Button;

            }
            catch (Exception ex)
            { }

        }
        /// <summary>
        /// Enables the button only when Data_Email has at least one non-whitespace character, so "
        /// " leaves it disabled.
        /// </summary>
        private void EnableSubmitButton()
        {
            try
            {
                bool check = false;
                if (!Data_Email.IsNullOrEmptyOrWhiteSpace())
                {
                    check = true;
                }
                else
                {
                    check = false;
                }
                this.IsEnable_Button_Next = check;
            }
            catch (Exception ex)
            { }
        }

        private bool ValidateEmail(string dataEmail)
        {
            Regex regex = new Regex(@"\w+([-+.']\w*)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
            if (!regex.IsMatch(dataEmail))
            {
                this.LineColor_Email = ColorLineEntry.RedBlack;
                MSGErrorEMail.IsVisible = true;
                this.ErrorEmail = EmailVerificationResources.Error_Verify_Email_Page;
                return false;
            }
            else
            {
                // A passing address hides the error label but leaves the line colour unchanged.
                MSGErrorEMail.IsVisible = false;
                return true;
            }

        }

    }
}
