/*
 * Shows the applicant's personal details for an e-wallet application, lets the user confirm or
 * edit the email, and runs the request and OTP steps that follow. The page is its own binding
 * source, and its text properties are filled from an AccountBankEntity and from PrinoMex.Current.
 * On Next, the email is checked for emptiness and then against a pattern. After that,
 * connection.ConfirmApplyEWallet runs off the UI thread and, on success, a ConfirmOTPNewPage is
 * pushed with an EWalletOTPCallback. That callback submits the OTP through ApplyEWallet and pushes
 * a ResultAppFromPage, whose controls the success or unsuccess callback class then adjusts.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using Xamarin.Forms;

namespace BrasaRex.Views.EWallet
{
    public partial class ConfirmApplyEWalletPage : ContentPage
    {
        /// <summary>
        /// Backing fields for the bindable properties below; they start null, so any value the
        /// constructor does not set (for example txtDOB when there is no birth date) stays null.
        /// </summary>
        private string _txtName;
        private string _txtDOB;
        private string _txtCitizen;
        private string _txtMobileNo;
        private string _txtAddress;
        private string _txtOccupation;
        private string _txtEmail;
        private string _lblSubMain;

        /// <summary>
        /// Each setter raises OnPropertyChanged with the exact property name, which must match the
        /// name used in bindings for the view to refresh; since BindingContext is the page itself,
        /// these properties are the binding source.
        /// </summary>
        public string txtName
        {
            get
            {
                return _txtName;
            }

            set
            {
                _txtName = value;
                OnPropertyChanged("txtName");
            }
        }
        public string txtDOB
        {
            get
            {
                return _txtDOB;
            }

            set
            {
                _txtDOB = value;
                OnPropertyChanged("txtDOB");
            }
        }
        public string txtCitizen
        {
            get
            {
                return _txtCitizen;
            }

            set
            {
                _txtCitizen = value;
                OnPropertyChanged("txtCitizen");
            }
        }
        public string txtMobileNo
        {
            get
            {
                return _txtMobileNo;
            }

            set
            {
                _txtMobileNo = value;
                OnPropertyChanged("txtMobileNo");
            }
        }
        public string txtAddress
        {
            get
            {
                return _txtAddress;
            }

            set
            {
                _txtAddress = value;
                OnPropertyChanged("txtAddress");
            }
        }
        public string txtOccupation
        {
            get
            {
                return _txtOccupation;
            }

            set
            {
                _txtOccupation = value;
                OnPropertyChanged("txtOccupation");
            }
        }
        public string txtEmail
        {
            get
            {
                return _txtEmail;
            }

            set
            {
                _txtEmail = value;
                OnPropertyChanged("txtEmail");
            }
        }
        /// <summary>
        /// Set only by the constructor that takes an AccountBankEntity; the parameterless
        /// constructor leaves it null.
        /// </summary>
        public AccountBankEntity _accBank { get; set; }
        public string lblSubMain
        {
            get
            {
                return _lblSubMain;
            }

            set
            {
                _lblSubMain = value;
                OnPropertyChanged("lblSubMain");
            }
        }

        /// <summary>
        /// Both fields are read from PrinoMex.Current when the page is constructed, so connection
        /// is the one current at that moment.
        /// </summary>
        private PrinoMex Current = PrinoMex.Current;
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        /// <summary>
        /// Leaves every text property null and does not set lblSubMain.
        /// </summary>
        public ConfirmApplyEWalletPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = this;
        }

        public ConfirmApplyEWalletPage(AccountBankEntity accBank)
        {
            // accBank and its PersonalInfo must be non-null, since both are dereferenced without
            // checks below.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            _accBank = new AccountBankEntity();
            _accBank = accBank;
            lblSubMain = EWalletResource.EWallet_PersonalInformation;

            // First and last split names are joined with a single space.
            txtName = _accBank.PersonalInfo.FirstNameSplit + " " + _accBank.PersonalInfo.LastNameSplit;
            if (_accBank.PersonalInfo.DateOfBirth.HasValue)
            {
                // Formatted as two-digit day, full month name and four-digit year, with month
                // names from the current culture.
                txtDOB = ((DateTime)_accBank.PersonalInfo.DateOfBirth).ToString("dd MMMM yyyy");
            }
            // Mobile number and email come from PrinoMex.Current, not from accBank, so the email
            // shown is the one already held there and can be edited before Next.
            txtMobileNo = Current.MobileNoOTP;
            txtCitizen = AccountUtils.GetDisplayCitizenID(_accBank.PersonalInfo.PersonalID);
            // Address, province and postcode are joined with single spaces; a null part becomes an
            // empty string in concatenation, which leaves a doubled or trailing space.
            txtAddress = _accBank.PersonalInfo.Address + " " + _accBank.PersonalInfo.ProvinceName + " " + _accBank.PersonalInfo.PostCode;
            txtOccupation = _accBank.PersonalInfo.OccupationName;
            txtEmail = Current.Email;
        }

        /// <summary>
        /// The waiting sign is shown and removed around a synchronous call, so both happen within
        /// the same event handler.
        /// </summary>
        private void EntryEmail_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            this.ChangeColorButton();
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Reads the txtEmail property rather than the event arguments; btnNext is enabled exactly
        /// when txtEmail.IsNullOrEmpty() is false.
        /// </summary>
        private void ChangeColorButton()
        {
            if (txtEmail.IsNullOrEmpty())
            {
                this.btnNext.IsEnabled = false;
            }
            else
            {
                this.btnNext.IsEnabled = true;
            }

        }

        private void ButtonNext_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The waiting sign shown here is removed on each path: by each failed check, by
                // the background task after the request, or by the catch.
                FullWaitingSign.ShowWaitingSign(this);

                bool isValid = true;
                if (isValid)
                {
                    // The empty check must run first: Regex.IsMatch throws ArgumentNullException
                    // on null input, so ValidateMaxLength relies on this step having passed.
                    isValid = this.ValidateEmptyData();
                    if (!isValid)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }

                if (isValid)
                {
                    isValid = this.ValidateMaxLength();
                    if (!isValid)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }

                if (isValid)
                {
                    // The request runs on a thread-pool thread; the dialog and the navigation are
                    // posted back with Device.BeginInvokeOnMainThread because page operations
                    // belong on the main thread.
                    Task.Run(async () =>
                    {

                        // txtEmail is read inside the task, at the moment the task runs.
                        ResultEntity result = await connection.ConfirmApplyEWallet(txtEmail);
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (result.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, result));
                        }
                        else
                        {

                            // The confirm result is kept in the callback, and its ResultValue goes
                            // to the OTP page together with the back button text, the header
                            // caption and the Normal flow.
                            EWalletOTPCallback otpCallback = new EWalletOTPCallback(result);
                            String backPageCaption = StringResources.OTPPage_header_page;
                            SyrorelOTPBox.OTPFlow flow = SyrorelOTPBox.OTPFlow.Normal;

                            ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(StringResources.button_back, backPageCaption, result.ResultValue, otpCallback, flow);

                            Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushPageWithTabBar(this, otpPage));

                        }

                    });

                }

            }
            catch (Exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Turns the entry's line red and shows an alert when the email is missing; DisplayAlert is
        /// not awaited, so false is returned at once.
        /// </summary>
        private bool ValidateEmptyData()
        {
            if (txtEmail.IsNullOrEmpty())
            {
                this.EntryEmail.ModeLineColor = ColorLineEntry.Red;
                this.DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_Email, RegisterResources.OK);
                return false;
            }
            return true;
        }

        private bool ValidateMaxLength()
        {

            Regex rx = new Regex("\\w+([-+.']\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*");
            bool isValid = rx.IsMatch(txtEmail);

            if (!isValid)
            {
                this.EntryEmail.ModeLineColor = ColorLineEntry.Red;
                this.DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_EmailValid, RegisterResources.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes this page from the navigation stack; any exception from RemovePage is ignored,
        /// so the tap then does nothing.
        /// </summary>
        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Navigation.RemovePage(this);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles the OTP page's actions: back pops the OTP page, and confirm submits the OTP and
        /// picks the next page.
        /// </summary>
        private class EWalletOTPCallback : ConfirmOTPCallbackNew
        {
            ResultEntity _result;

            public EWalletOTPCallback(ResultEntity result)
            {
                _result = result;
            }
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// The returned bool goes back to the OTP page: true after moving to the unsuccess
            /// page, false when only an error dialog is shown, and res.Result on success.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                page.UpdateWaitingSign(true);
                // Only the OTP password is sent, and the OTP page's waiting sign is turned on and
                // off around the call.
                ResultEntity res = await PrinoMex.Current.Connection.ApplyEWallet(otpPasword);
                page.UpdateWaitingSign(false);
                var result = res.Result;
                if (res.IsError())
                {
                    // IsUnsuccessPage chooses between a full result page and an error dialog that
                    // leaves the user on the OTP page.
                    if (res.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            UnsuccessResultAppFromCallback callback = new UnsuccessResultAppFromCallback();
                            // Title and detail are passed empty here because
                            // UnsuccessResultAppFromCallback.OnLoadPage fills the message from the
                            // result.
                            ResultAppFromPage resultAppFromPage
                                   = new ResultAppFromPage(res, "", "",
                                   ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png"),
                                        "", "", callback, false);

                            await NavigationUtils.PushAndRemoveNavigationStack(page, resultAppFromPage, 1);
                        });
                        return true;
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(page, res));
                        return false;
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        SuccessResultAppFromCallback callback = new SuccessResultAppFromCallback();
                        // The success page gets the success title, detail and check image,
                        // res.ResultValue and res.ResultID, and a callback that adjusts its
                        // controls on load.
                        ResultAppFromPage resultAppFromPage
                               = new ResultAppFromPage(res, EWalletResource.EWallet_Successful, EWalletResource.EWallet_SuccessfulDetail,
                                   ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigCheck.png"), res.ResultValue, res.ResultID, callback, false);

                        await NavigationUtils.PushAndRemoveNavigationStack(page, resultAppFromPage, 1);
                    });
                    return result;
                }
            }
        }

        /// <summary>
        /// Both callback classes send the user to the overview page on submit and set up the result
        /// page's controls in OnLoadPage.
        /// </summary>
        public class UnsuccessResultAppFromCallback : ResultAppFromCallback
        {
            public void OnSubmitClick(ResultAppFromPage page)
            {
                NavigationUtils.GoToOverviewPage();
            }

            public void OnLoadPage(ResultAppFromPage page, object result, string userName, string ticketNo, object customControl)
            {
                page.Saved = true;
                SyrorelFlowComplated syrorelFlowComplated = null;
                Grid grid = null;

                SyrorelFlowComplated syrorelFlowComplated_new = null;
                Grid grid_new = null;
                // customControl is read as a List<object> in fixed order: indexes 0 and 2 are
                // SyrorelFlowComplated and 1 and 3 are Grid; an as cast yields null for an element
                // of another type.
                if (customControl != null && customControl is List<object> && ((List<object>)customControl).Count > 0)
                {
                    List<object> ctl = customControl as List<object>;
                    syrorelFlowComplated = ctl[0] as SyrorelFlowComplated;
                    grid = ctl[1] as Grid;

                    syrorelFlowComplated_new = ctl[2] as SyrorelFlowComplated;
                    grid_new = ctl[3] as Grid;
                    _ = ctl[4];

                }

                // Only a ResultEntity changes the page: the title is ResultValue when non-empty,
                // otherwise EWallet_Unsuccess, and the detail is ErrorMessage. Both flow controls
                // get the same values, both grids are hidden, the reference number is cleared and
                // the save picture and label are hidden.
                if (result is ResultEntity)
                {
                    ResultEntity resultRes = result as ResultEntity;
                    if (!string.IsNullOrEmpty(resultRes.ResultValue))
                    {
                        syrorelFlowComplated.MessageTitle = resultRes.ResultValue;
                        syrorelFlowComplated_new.MessageTitle = resultRes.ResultValue;
                    }
                    else
                    {
                        syrorelFlowComplated.MessageTitle = EWalletResource.EWallet_Unsuccess;
                        syrorelFlowComplated_new.MessageTitle = EWalletResource.EWallet_Unsuccess;
                    }
                    syrorelFlowComplated.MessageDetail = resultRes.ErrorMessage;
                    syrorelFlowComplated_new.MessageDetail = resultRes.ErrorMessage;
                    syrorelFlowComplated.IsFlowAppform = false;
                    syrorelFlowComplated_new.IsFlowAppform = false;
                    grid.IsVisible = false;
                    grid_new.IsVisible = false;

                    page.lblrefno = "";
                    page.isShowSavePic = false;
                    page.isShowSavelbl = false;
                }
            }
        }

        public class SuccessResultAppFromCallback : ResultAppFromCallback
        {
            public void OnSubmitClick(ResultAppFromPage page)
            {
                NavigationUtils.GoToOverviewPage();
            }

            public void OnLoadPage(ResultAppFromPage page, object result, string userName, string ticketNo, object customControl)
            {

                SyrorelFlowComplated syrorelFlowComplated = null;
                Grid grid = null;

                SyrorelFlowComplated syrorelFlowComplated_new = null;
                Grid grid_new = null;
                AbsoluteLayout bglayout = null;
                Label label = null;

                // Set before the control list is examined, so it applies whatever customControl
                // holds.
                page.messageNotification = UserProfileResources.UnlockOTP_result_message_saved_receipt;

                if (customControl != null && customControl is List<object> && ((List<object>)customControl).Count > 0)
                {
                    List<object> ctl = customControl as List<object>;
                    syrorelFlowComplated = ctl[0] as SyrorelFlowComplated;
                    grid = ctl[1] as Grid;

                    syrorelFlowComplated_new = ctl[2] as SyrorelFlowComplated;
                    grid_new = ctl[3] as Grid;
                    // Index 4 is taken as the background layout and index 5 as a label, which gets
                    // the save-screen text only when the cast to Label succeeds.
                    bglayout = ctl[4] as AbsoluteLayout;
                    label = ctl[5] as Label;
                    if (label != null)
                    {
                        label.Text = StringResources.result_action_save_screen;
                    }


                }

                // An empty or whitespace userName gives the plain layout with grids visible;
                // otherwise both flow controls switch to the app-form layout, hide the grids and
                // show the masked account number.
                if (userName.IsNullOrEmptyOrWhiteSpace())
                {
                    syrorelFlowComplated.IsFlowAppform = false;
                    syrorelFlowComplated_new.IsFlowAppform = false;
                    grid.IsVisible = true;
                    grid_new.IsVisible = true;
                }
                else
                {
                    syrorelFlowComplated.IsFlowAppform = true;
                    syrorelFlowComplated_new.IsFlowAppform = true;
                    grid.IsVisible = false;
                    grid_new.IsVisible = false;
                    syrorelFlowComplated.UsernameAppform = AccountUtils.GetMaskedDisplayAccountNo(userName);
                    syrorelFlowComplated.CaptionUsername = EWalletResource.EWallet_AccNo;
                    syrorelFlowComplated_new.UsernameAppform = AccountUtils.GetMaskedDisplayAccountNo(userName);
                    syrorelFlowComplated_new.CaptionUsername = EWalletResource.EWallet_AccNo;
                }
                // An empty ticketNo hides the grids and background even if the userName branch
                // showed them: with both userName and ticketNo empty, the grids end hidden and
                // Saved is true.
                if (!ticketNo.IsNullOrEmptyOrWhiteSpace())
                {
                    syrorelFlowComplated.TicketAppform = ticketNo;
                    syrorelFlowComplated.CaptionTicket = EWalletResource.EWallet_RefNo;
                    syrorelFlowComplated_new.TicketAppform = ticketNo;
                    syrorelFlowComplated_new.CaptionTicket = EWalletResource.EWallet_RefNo;
                }
                else
                {
                    page.Saved = true;
                    grid.IsVisible = false;
                    grid_new.IsVisible = false;
                    bglayout.IsVisible = false;
                }

                // The detail is replaced with ErrorMessage only when the result reports an error;
                // otherwise it is left unchanged here.
                ResultEntity resultRes = result as ResultEntity;
                if (resultRes.IsError())
                {
                    syrorelFlowComplated.MessageDetail = resultRes.ErrorMessage;
                    syrorelFlowComplated_new.MessageDetail = resultRes.ErrorMessage;
                }
            }
        }
    }
}
