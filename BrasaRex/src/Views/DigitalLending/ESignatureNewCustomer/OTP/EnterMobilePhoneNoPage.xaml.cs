/*
 * Lets a loan applicant enter or confirm a mobile number, checks it with the server and against
 * any saved draft, requests an OTP and then routes onward. The constructor chooses between a draft
 * flow, where the draft's phone is shown as a read-only label unless it is empty, and a new flow
 * with an editable entry. TextChanged and Unfocused keep the entry digits-only, set error messages
 * and feed UpdateNextButton. BtnNextToOTP_Clicked runs a chain of server checks gated by one
 * process flag and, if all pass, pushes ConfirmOTPNewPage with a MyOTPCallback. That callback
 * confirms the OTP, writes the phone into the shared draft model, runs the existing-user check and
 * replaces the stack with the page that matches the draft's latest save point, or with the loan
 * steps page. IFinSaveDraftModel.Instance and IFinModel.Instance are shared state read and written
 * throughout.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.DialogMessage;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.OTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterMobilePhoneNoPage : ContentPage
    {
        public string PageEnterMobilePhoneNoPage { get; } = "PageEnterMobilePhoneNoPage";
        public string BtnNavigationBack { get; } = "BtnNavigationBack";
        public string ScrollPage { get; } = "ScrollPage";
        public string LblTitlePage { get; } = "LblTitlePage";
        public string LblSubTitlePage { get; } = "LblSubTitlePage";
        public string LblEnterMobile { get; } = "LblEnterMobile";
        public string EtyMobile { get; } = "EtyMobile";
        public string LblMobile { get; } = "LblMobile";
        public string BtnNextOTP { get; } = "BtnNextOTP";
        public string BtnRightNextOTP { get; } = "BtnRightNextOTP";
        public string BtnLeftNew { get; } = "BtnLeftNew";
        /// <summary>
        /// Re-entry guard for BtnNextToOTP_Clicked: set before its first await and cleared in its
        /// finally, so a second tap while server calls are pending returns at once.
        /// </summary>
        private bool buttonPressed;
        private bool isNextToNewButtonIsVisible;
        /// <summary>
        /// True only in the draft flow, set once in the constructor; IsNextToOTPButtonIsVisible is
        /// always its opposite.
        /// </summary>
        public bool IsNextToNewButtonIsVisible
        {
            get { return isNextToNewButtonIsVisible; }
            set { isNextToNewButtonIsVisible = value; OnPropertyChanged("IsNextToNewButtonIsVisible"); }
        }

        private bool isNextToOTPButtonIsVisible;
        public bool IsNextToOTPButtonIsVisible
        {
            get { return isNextToOTPButtonIsVisible; }
            set { isNextToOTPButtonIsVisible = value; OnPropertyChanged("IsNextToOTPButtonIsVisible"); }
        }

        /// <summary>
        /// Drives whether the next-to-OTP button can be tapped; only UpdateNextButton changes it,
        /// and it starts false.
        /// </summary>
        private bool isNextToOTPButtonEnabled;

        public bool IsNextToOTPButtonEnabled
        {
            get { return isNextToOTPButtonEnabled; }
            set { isNextToOTPButtonEnabled = value; OnPropertyChanged("IsNextToOTPButtonEnabled"); }
        }

        private string txtTitle;
        public string TxtTitle
        {
            get { return txtTitle; }
            set { txtTitle = value; OnPropertyChanged("TxtTitle"); }
        }

        private string txtSubTitle;
        public string TxtSubTitle
        {
            get { return txtSubTitle; }
            set { txtSubTitle = value; OnPropertyChanged("TxtSubTitle"); }
        }

        /// <summary>
        /// The number that is sent to the server for the format check, the OTP request and OTP
        /// confirmation. In the draft flow it comes from the saved draft; MyOTPCallback reads it
        /// again after the OTP page opens.
        /// </summary>
        private string mobileNo;
        public string MobileNo
        {
            get { return mobileNo; }
            set { mobileNo = value; OnPropertyChanged("MobileNo"); }
        }

        /// <summary>
        /// Public so MyOTPCallback can read it when it chooses between resuming a draft and
        /// starting the loan steps.
        /// </summary>
        public bool IsDraftFlow;

        /// <summary>
        /// isDraftFlow decides which title texts, which input control and which next button the
        /// page shows; the whole setup is wrapped so that a failure is logged rather than thrown
        /// from the constructor.
        /// </summary>
        public EnterMobilePhoneNoPage(bool isDraftFlow)
        {
            try
            {
                this.IsDraftFlow = isDraftFlow;
                this.IsNextToNewButtonIsVisible = isDraftFlow;
                // Reads the backing field just set on the line above, so the two visibility flags
                // are always opposite: draft flow shows the new-application button, the other flow
                // shows the OTP button.
                this.IsNextToOTPButtonIsVisible = !isNextToNewButtonIsVisible;
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                if (this.IsDraftFlow)
                {
                    // The backing fields are written without OnPropertyChanged; the bindings still
                    // pick these values up because BindingContext is assigned only at the end of
                    // the constructor.
                    this.txtTitle = IFinResources.esig_new_enter_mobileno_txt_title_draft;
                    this.txtSubTitle = IFinResources.esig_new_enter_mobileno_txt_subtitle_draft;
                    this.EntryMobilePhone.IsVisible = false;
                    this.LbMobilePhone.IsVisible = true;
                    this.MobileNo = IFinHelper.Trim(IFinSaveDraftModel.Instance?.ESignSaveAllDataModel?.Phone);
                    // Only numbers of at least 8 characters are shown, formatted from index 6
                    // onward; for example "0812345678" gives "5678" to the format string, while a
                    // 7-character value leaves the label empty.
                    this.LbMobilePhone.Text = this.MobileNo.Length >= 8 ? string.Format(StringResources.OTPBox_mobile_no_format, this.MobileNo.Substring(6)) : "";
                    // A draft with no stored phone falls back to the editable entry, so the user
                    // can still type a number in the draft flow.
                    if (IFinHelper.IsNoValue(this.MobileNo))
                    {
                        this.EntryMobilePhone.IsVisible = true;
                        this.LbMobilePhone.IsVisible = false;
                    }
                }
                else
                {
                    this.txtTitle = IFinResources.esig_new_enter_mobileno_txt_title;
                    this.txtSubTitle = IFinResources.esig_new_enter_mobileno_txt_subtitle;
                    this.EntryMobilePhone.IsVisible = true;
                    this.LbMobilePhone.IsVisible = false;
                }
                // Assigned last, so every binding reads the values prepared above in one pass.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Recomputes the button state from scratch: disabled first, then enabled only when the
        /// entry is non-empty, passes IFin_ValidateMobileNumber and, if the draft holds a phone,
        /// equals it after trimming. Example: draft phone "0812345678" and entry "0899999999" is a
        /// valid format but a mismatch, so the button stays disabled.
        /// </summary>
        private void UpdateNextButton()
        {
            this.IsNextToOTPButtonEnabled = false;
            var isValid = IFinHelper.IsNoValue(this.EntryMobilePhone.Text) ? false : IFinHelper.IFin_ValidateMobileNumber(this.EntryMobilePhone);
            // The draft comparison applies only when a draft phone exists; with none, any validly
            // formatted number enables the button.
            if (isValid && !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone) && !IFinHelper.Trim(EntryMobilePhone.Text).Equals(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone, StringComparison.InvariantCultureIgnoreCase))
            {
                isValid = false;
            }
            if (isValid)
            {
                this.IsNextToOTPButtonEnabled = isValid;
            }
        }

        /// <summary>
        /// Runs each time the page appears, including when returning from the OTP page, so both
        /// service checks repeat on every return. As async void, exceptions are only seen by the
        /// catch below.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                IFinHelper.TagPostPageView(this);

                // Clears the pending push notification once it carries a DglAppFlow value.
                if (!Helper.IsNoValue(PushNotificationInfo.Current?.DglAppFlow))
                {
                    PushNotificationInfo.Current = null;
                }

                // service available

                ResultEntity responseServiceAvailable = await PrinoMex.Current.Connection.DGLLoan_ServiceAvailable();

                // When the service is unavailable the page stays put with an alert, and the
                // downtime check below is skipped.
                if (responseServiceAvailable.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await IFinHelper.ShowServiceAvailableDisplayAlert(this, responseServiceAvailable, false);
                    return;
                }


                ResultEntity responseServiceDowntime = await PrinoMex.Current.Connection.DGLLoan_CheckServiceDowntime();

                // A downtime error replaces this page with the unsuccessful-result page built from
                // the response.
                if (responseServiceDowntime.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new BrasaRex.Views.DigitalLending.ESignature.ESignatureNDIDUnsuccessPage(responseServiceDowntime), 1);
                    return;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so BackButton_Clicked is the only way
        /// back from this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// CheckNumberOnly gets the new and the old text and returns the value to keep. Writing a
        /// changed value back raises TextChanged again; once the value is unchanged Xamarin.Forms
        /// raises no further event, so the loop ends.
        /// </summary>
        private void EntryMobilePhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var result = IFinHelper.CheckNumberOnly(this.EntryMobilePhone.Text, e.OldTextValue);
                this.EntryMobilePhone.Text = result.ResultValue;
                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Errors are checked in order, so only the first that applies is shown: empty field, then
        /// wrong format, then a mismatch with the draft phone, and any non-digit input gets the
        /// numbers-only message.
        /// </summary>
        private void EntryMobilePhone_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (IFinHelper.IsNoValue(this.EntryMobilePhone.Text))
                {
                    this.EntryMobilePhone.ModeLineColor = ColorLineEntry.Red;
                    this.EntryMobilePhone.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else if (IFinHelper.IsNumberOnly(this.EntryMobilePhone.Text))
                {
                    bool blnValid = IFinHelper.IFin_ValidateMobileNumber(this.EntryMobilePhone);
                    if (blnValid)
                    {
                        this.EntryMobilePhone.ModeLineColor = ColorLineEntry.Gray;
                        this.EntryMobilePhone.ErrorMessage = "";
                        // A correctly formatted number can still be rejected in red when a draft
                        // phone exists and the trimmed entry differs from it; this mirrors the
                        // same rule in UpdateNextButton.
                        if (!IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone) && !IFinHelper.Trim(EntryMobilePhone.Text).Equals(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone, StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.EntryMobilePhone.ModeLineColor = ColorLineEntry.Red;
                            this.EntryMobilePhone.ErrorMessage = IFinResources.esig_field_validation_msg_phone_number_incorrect_draft;
                        }
                    }
                    else
                    {
                        this.EntryMobilePhone.ModeLineColor = ColorLineEntry.Red;
                        this.EntryMobilePhone.ErrorMessage = IFinResources.esig_field_validation_msg_phone_number_incorrect_format;
                    }
                }
                else
                {
                    this.EntryMobilePhone.ModeLineColor = ColorLineEntry.Red;
                    this.EntryMobilePhone.ErrorMessage = IFinResources.esig_field_validation_msg_number_only;
                }

                // Runs after every branch, so the button state always matches the message just
                // shown.
                UpdateNextButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Asks the user to confirm before discarding the current draft; the left button only
        /// closes the dialog.
        /// </summary>
        private void BtnNextToNew_Clicked(object sender, EventArgs e)
        {
            try
            {
                DglDisplayAlert displayAlert = new DglDisplayAlert(
                    IFinResources.displayalert_newapp_havedraft_title,
                    IFinResources.displayalert_newapp_havedraft_message,
                    IFinResources.displayalert_newapp_havedraft_btn_left,
                    IFinResources.displayalert_newapp_havedraft_btn_right,
                    256);
                displayAlert.BtnLeftClicked += (sender0, e0) =>
                {
                    DglDisplayAlert.Close(this);
                };
                // The right button deletes the draft on the server and locally, clears DraftId and
                // sets a new GUID before replacing the stack with the product detail page. The
                // finally removes the waiting sign and closes the dialog even when a step throws.
                displayAlert.BtnRightClicked += async (sender1, e1) =>
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        await PrinoMex.Current.Connection.NewESignatureDeleteDraft(IFinModel.Instance?.DraftId, IFinModel.Instance.LatestSavePoint);
                        IFinHelper.DeleteAllDraft();
                        IFinModel.Instance.DraftId = "";
                        IFinHelper.SetESignSaveAllDataModelGUID();
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD), 1);
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }
                    finally
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        DglDisplayAlert.Close(this);
                    }
                };
                DglDisplayAlert.Show(this, displayAlert);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs the checks in order (server format check, draft phone match, DOPA limit for drafts,
        /// OTP request), each only while process is still true, and then opens the OTP page. Each
        /// failure shows its own dialog or page and stops the remaining steps.
        /// </summary>
        private async void BtnNextToOTP_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (buttonPressed) return;
                buttonPressed = true;
                // Moves focus to whichever next button is currently visible, matching the
                // visibility chosen in the constructor.
                if (IsNextToOTPButtonIsVisible)
                {
                    this.BtnNextToOTP.Focus();
                }
                else
                {
                    this.BtnNextToOTP2.Focus();
                }
                bool process = true;

                if (process)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    ResultEntity responseCheckMobile1 = await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(this.MobileNo);
                    FullWaitingSign.RemoveWaitingSign(this);
                    // An error and a false Result are treated the same way: the error dialog is
                    // shown with the response and the flow stops.
                    if (responseCheckMobile1.IsError())
                    {
                        process = false;
                        await ErrorUtils.ShowErrorDialog(this, responseCheckMobile1);
                    }
                    else if (!responseCheckMobile1.Result)
                    {
                        process = false;
                        await ErrorUtils.ShowErrorDialog(this, responseCheckMobile1);
                    }
                }

                // Compares MobileNo as-is, without trimming, with the draft phone
                // case-insensitively; a mismatch stops with a plain alert.
                if (process && !IFinHelper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone) && !this.MobileNo.Equals(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone, StringComparison.InvariantCultureIgnoreCase))
                {
                    process = false;
                    await DisplayAlert(null, "Check Mobile in Draft", "Invalid Mobile No.", StringResources.button_ok);
                }

                // Draft flow only; a new GUID is set on the save model before the DOPA limit check
                // and before any OTP is requested.
                if (process && IsDraftFlow)
                {
                    IFinHelper.SetESignSaveAllDataModelGUID();
                    var idNo = IFinSaveDraftModel.Instance?.ESignSaveAllDataModel?.Id_No;
                    var firstName = IFinSaveDraftModel.Instance?.ESignSaveAllDataModel?.Th_First_Name;
                    var lastName = IFinSaveDraftModel.Instance?.ESignSaveAllDataModel?.Th_Last_Name;

                    // The DOPA limit check needs the ID number and both Thai names from the draft;
                    // if any is missing it is skipped and the flow continues.
                    if (!IFinHelper.IsNoValue(idNo) && !IFinHelper.IsNoValue(firstName) && !IFinHelper.IsNoValue(lastName))
                    {
                        // A numeric comparison on the save point, so it runs only for drafts saved
                        // at PERSONAL_INFO or later; if IFinModel.Instance is null the lifted
                        // comparison is false and the check is skipped.
                        if (IFinModel.Instance?.LatestSavePoint >= (int)IFinLatestSavePoints.PERSONAL_INFO)
                        {
                            // DOPA check limitation
                            FullWaitingSign.ShowWaitingSign(this);
                            ResultEntity responseCheckDOPALimit = await PrinoMex.Current.Connection.NewESignatureCheckDOPALimit(idNo, firstName, lastName);
                            FullWaitingSign.RemoveWaitingSign(this);
                            if (responseCheckDOPALimit.IsError())
                            {
                                process = false;
                                // IsUnsuccessPage decides between replacing the stack with the
                                // unsuccessful page and showing an alert while staying on this
                                // page.
                                if (responseCheckDOPALimit.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(responseCheckDOPALimit), 1);
                                }
                                else
                                {
                                    await IFinHelper.ShowErrorDisplayAlert(this, responseCheckDOPALimit, false);
                                }
                            }
                        }
                    }
                }

                string otpReferrenceNo = "";

                if (process)
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        ResultEntity responseGetOTP = await PrinoMex.Current.Connection.NewESignatureGetOTP(this.MobileNo);
                        FullWaitingSign.RemoveWaitingSign(this);
                        // An error or a false Result stops the flow; a lock takes priority over
                        // the unsuccess flag and is shown as an OTPLock error code rather than the
                        // server response.
                        if (responseGetOTP.IsError() || !responseGetOTP.Result)
                        {
                            process = false;
                            if (responseGetOTP.IsUnsuccessPage == true || responseGetOTP.IsUserAndOTPLock == true)
                            {
                                if (responseGetOTP.IsUserAndOTPLock == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(new BaseEntity() { ErrorCode = "OTPLock" }), 1);
                                }
                                else
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(responseGetOTP), 1);
                                }
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, responseGetOTP);
                            }
                        }
                        else
                        {
                            // A success with a blank reference number sets process to false with
                            // no message, so the OTP page is not opened.
                            otpReferrenceNo = Helper.Trim(responseGetOTP.ResultValue);
                            process = !Helper.IsNoValue(otpReferrenceNo);
                        }
                    }
                    catch (Exception ex)
                    {
                        process = false;
                        FullWaitingSign.RemoveWaitingSign(this);
                        Helper.DebugError(this, ex);
                    }
                    finally
                    {
                    }
                }

                if (process)
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        // The callback keeps a reference to this page so it can read MobileNo and
                        // IsDraftFlow and later remove this page from the stack.
                        MyOTPCallback myOTPCallback = new MyOTPCallback(this);

                        ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(
                            BrasaRex.Resources.StringResources.button_back,
                            BrasaRex.Resources.StringResources.OTPPage_header_page,
                            otpReferrenceNo,
                            myOTPCallback);
                        FullWaitingSign.RemoveWaitingSign(this);
                        // This page stays under the OTP page; MyOTPCallback decides later whether
                        // to remove it.
                        await NavigationUtils.PushPageWithTabBar(this, otpPage);
                    }
                    catch (Exception ex)
                    {
                        process = false;
                        FullWaitingSign.RemoveWaitingSign(this);
                        Helper.DebugError(this, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
            }
            finally
            {
                // Cleared on every path, including after the OTP page has been pushed, so the
                // button works again when the user returns.
                buttonPressed = false;
            }
        }

        /// <summary>
        /// Connects ConfirmOTPNewPage back to this page: it formats the label, confirms the OTP and
        /// decides where navigation goes next.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private EnterMobilePhoneNoPage mobilePhonePage;
            public MyOTPCallback(EnterMobilePhoneNoPage page)
            {
                this.mobilePhonePage = page;
            }

            /// <summary>
            /// Pops without awaiting, returning to this page, which then runs OnAppearing and its
            /// service checks again.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
            {
                base.OnLoadPage(page, otpBox, NavBack, lblMobileNo);
                // Shows MobileNo from index 6 onward in the format string, the same way as the
                // draft label; "0812345678" becomes "5678".
                lblMobileNo.Text = string.Format(StringResources.OTPBox_mobile_no_format, this.mobilePhonePage.MobileNo.Substring(6));
            }

            /// <summary>
            /// Returns false only when the server rejected the OTP without a lock or unsuccess
            /// flag, after the dialog and ClearOTP are queued so the user can retry. Every other
            /// path, including exceptions, returns true. The navigation work is queued with
            /// BeginInvokeOnMainThread, so the method can return before it completes.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                try
                {
                    IFinHelper.TagPostPageView("EnterOTP");
                    FullWaitingSign.ShowWaitingSign(page);
                    ResultEntity responseApply = await PrinoMex.Current.Connection.NewESignatureConfirmOTP(this.mobilePhonePage.MobileNo, otpReferenceNo, otpPasword);
                    FullWaitingSign.RemoveWaitingSign(page);
                    if (responseApply.IsError() || !responseApply.Result)
                    {
                        if (responseApply.IsUnsuccessPage == true || responseApply.IsUserAndOTPLock == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // A lock is tagged and shown as OTPLock; the other unsuccess case
                                // passes the server response to the unsuccessful page, and both
                                // replace the stack.
                                try
                                {
                                    if (responseApply.IsUserAndOTPLock == true)
                                    {
                                        IFinHelper.TagPostEvent("FailOTPLock", "FAIL");
                                        await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(new BaseEntity() { ErrorCode = "OTPLock" }), 1);
                                    }
                                    else
                                    {
                                        IFinHelper.TagPostEvent("FailOTP", "FAIL");
                                        await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(responseApply), 1);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Helper.DebugError(page, ex);
                                    await ErrorUtils.ShowErrorDialog(page, ex);
                                }
                            });
                            return true;
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    await ErrorUtils.ShowErrorDialog(page, responseApply);
                                    page.ClearOTP();
                                }
                                catch (Exception ex)
                                {
                                    Helper.DebugError(page, ex);
                                    await ErrorUtils.ShowErrorDialog(page, ex);
                                }
                            });
                            return false;
                        }
                    }
                    // The phone is written into the shared draft model only after the OTP was
                    // accepted, so later pages and draft comparisons use the confirmed number.
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone = this.mobilePhonePage.MobileNo;
                    FullWaitingSign.ShowWaitingSign(page);
                    ResultEntity responseCheckExistingToSYROREL = await PrinoMex.Current.Connection.NewESignatureCheckExistingToSYROREL(this.mobilePhonePage.MobileNo, IFinModel.Instance?.DraftId);
                    FullWaitingSign.RemoveWaitingSign(page);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // An error tags the event, shows the dialog and removes only the OTP
                            // page, which leaves the user on this page to try again.
                            if (responseCheckExistingToSYROREL.IsError())
                            {
                                IFinHelper.TagPostEvent("FailExistingSYRORELUser", "FAIL");
                                await ErrorUtils.ShowErrorDialog(page, responseCheckExistingToSYROREL);
                                page.Navigation.RemovePage(page);
                            }
                            else if (responseCheckExistingToSYROREL.Result)
                            {
                                // A true Result removes both the OTP page and this page; the push
                                // sits in finally so the detected page opens even if a removal
                                // throws.
                                try
                                {
                                    page.Navigation.RemovePage(page);
                                    mobilePhonePage.Navigation.RemovePage(mobilePhonePage);
                                }
                                catch (Exception ex)
                                {
                                    Helper.DebugError(page, ex);
                                }
                                finally
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(page, new SYRORELDetectedPage());
                                }
                            }
                            else
                            {
                                // A false Result continues the application: drafts resume at a
                                // page picked from LatestSavePoint, and new applications start at
                                // ApplyLoanStepsPage.
                                if (mobilePhonePage.IsDraftFlow)
                                {
                                    Page drafPage = null;
                                    // Several save points share a target page, for example both ID
                                    // card points open IDCardScanAndInfoPage and three NCB job
                                    // points open ConfirmNCBCapturePage. Any value not listed
                                    // falls back to the product detail page.
                                    switch (IFinModel.Instance.LatestSavePoint)
                                    {
                                        case (int)IFinLatestSavePoints.ID_CARD_SCAN: drafPage = new IDCardScanAndInfoPage(); break;
                                        case (int)IFinLatestSavePoints.ID_CARD_INFO: drafPage = new IDCardScanAndInfoPage(); break;
                                        case (int)IFinLatestSavePoints.PERSONAL_INFO: drafPage = new PersonalInfoPage(); break;
                                        case (int)IFinLatestSavePoints.ADDRESS_INFO: drafPage = new AddressInfoPage(); break;
                                        case (int)IFinLatestSavePoints.WORK_INFO: drafPage = new WorkInfoPage(); break;
                                        // Request_Income under 30000 goes to AccountMoreInfoPage
                                        // whatever DoFatcaFlag is; otherwise the flag picks
                                        // FatcaQAPage or AccountInfoPage. For example 25000 gives
                                        // AccountMoreInfoPage, and 50000 with the flag false gives
                                        // AccountInfoPage.
                                        case (int)IFinLatestSavePoints.FATCA_FIRST: if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income < 30000)
                                            {
                                                drafPage = new AccountMoreInfoPage();
                                            }
                                            else if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag)
                                            {
                                                drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.Fatca.FatcaQAPage();
                                            }
                                            else
                                            {
                                                drafPage = new AccountInfoPage();
                                            }
                                            break;
                                        // Unlike FATCA_FIRST there is no income test here; only
                                        // DoFatcaFlag decides between the FATCA questions and
                                        // AccountInfoPage.
                                        case (int)IFinLatestSavePoints.FATCA_SECOND: if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag)
                                            {
                                                drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.Fatca.FatcaQAPage();
                                            }
                                            else
                                            {
                                                drafPage = new AccountInfoPage();
                                            }
                                            break;
                                        case (int)IFinLatestSavePoints.ACCOUNT_INFO: drafPage = new AccountInfoPage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_TERM: drafPage = new ApplicationReviewPage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_TERM_NCB: drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NCB.ConfirmNCBPage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_ND_1: drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND.NDIDWalkthroughPage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_ND_2: drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition.AcceptTermPage("47", true, true, true); break;
                                        case (int)IFinLatestSavePoints.ESIGN_ND_3: drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND.IdentityChannelPage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_ND_4: drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND.IdentitySelectPage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_ND_5: drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND.CountDownPage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_STATUS: drafPage = new ConfirmApplyLoanPage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_STATUS_WAIT_ID_CARD: drafPage = new ConfirmApplyLoanPage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_WAIT_PROCESS_PAGE: drafPage = new ConfirmApplyLoanPage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_DOWNLOAD_CONTRACT_NCB: drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NCB.ConfirmNCBCapturePage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_CHECK_JOB_NCB: drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NCB.ConfirmNCBCapturePage(); break;
                                        case (int)IFinLatestSavePoints.ESIGN_CHECK_IS_JOB_SUCCESS_NCB: drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NCB.ConfirmNCBCapturePage(); break;
                                        case (int)IFinLatestSavePoints.DGL_LOAN_STATUS: drafPage = new SetupPinWalkthroughPage(); break;
                                        case (int)IFinLatestSavePoints.DGL_LOAN_STATUS_WAIT_BANK_APPROVE: drafPage = new SetupPinWalkthroughPage(); break;
                                        case (int)IFinLatestSavePoints.IFIN_CONFIRM_LOAN_SERVICE: drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.IConfirm.IConfirmPage(); break;
                                        case (int)IFinLatestSavePoints.IFIN_CONFIRM_LOAN_SERVICE_GUARANTOR: drafPage = new BrasaRex.Views.DigitalLending.ESignatureNewCustomer.IConfirm.IConfirmPage(); break;
                                        case (int)IFinLatestSavePoints.AIS_CTM: drafPage = new ConfirmApplyLoanPage(); break;
                                        case (int)IFinLatestSavePoints.AIS_CTM_WAIT_BANK_APPROVE: drafPage = new ConfirmApplyLoanPage(); break;
                                        default: drafPage = new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD); break;
                                    }
                                    // The chosen page replaces the navigation stack through the
                                    // OTP page, so neither the OTP page nor this page can be
                                    // reached by going back.
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, drafPage, 1);
                                }
                                else
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new ApplyLoanStepsPage(), 1);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(page, ex);
                            await ErrorUtils.ShowErrorDialog(page, ex);
                        }
                    });
                    return true;

                }
                catch (Exception ex)
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                    Helper.DebugError(page, ex);
                    await ErrorUtils.ShowErrorDialog(page, ex);
                    page.Navigation.RemovePage(page);
                    this.mobilePhonePage.Navigation.RemovePage(this.mobilePhonePage);
                    return true;
                }
            }
        }
    }
}
