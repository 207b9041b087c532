/*
 * Backs the page that checks a user's identity when they log in on a new device, in one of two
 * flows chosen by the VerifyNewDeviceParam passed to InitializeAsync. The flow decides which of
 * five masked input items are shown, which must be filled before Next is enabled, which are
 * validated and which service call is made. NextExecute validates the shown items, calls the
 * verification service and passes the returned NewDeviceOTPEntity to OnHandleServiceVerifyResult.
 * That method routes by reference number, error code, user type and flags to a ticket, update,
 * error, identity, selfie or OTP page. The link command reopens the same page in the auto-loan
 * flow and carries the citizen ID over.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.ViewModels.Register;
using BrasaRex.ViewModels.Register.PersonalConfirmation;
using BrasaRex.Views;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.General;
using BrasaRex.Views.Login;
using BrasaRex.Views.Login.Callback;
using BrasaRex.Views.Register;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login
{
    /// <summary>
    /// The flow field is assigned only in InitializeAsync, so switching flows is done by pushing a
    /// new instance of this page, not by changing this one.
    /// </summary>
    public class VerifyNewDeviceViewModel : ViewModelBase
    {
        /// <summary>
        /// Backs the link visibility, which InitializeData sets to true only in the Normal flow;
        /// the private setter keeps the view from changing it.
        /// </summary>
        private bool isShowLinkSynoroAuto;
        public bool IsShowLinkSynoroAuto
        {
            get { return isShowLinkSynoroAuto; }
            private set { SetProperty(ref isShowLinkSynoroAuto, value); }
        }

        /// <summary>
        /// Re-entry guard for SynoroAutoCommand: while a push is running, a second tap returns at
        /// once instead of pushing another page.
        /// </summary>
        private bool isSynoroAutoCommandExecuting;
        /// <summary>
        /// ConfigureDalviroAutoCommand builds this in both flows, though only the Normal flow shows
        /// the link that uses it.
        /// </summary>
        public ICommand SynoroAutoCommand { get; private set; }

        /// <summary>
        /// Digits only, with a mask built for a length of 16; used only in the Normal flow, where
        /// it is the first argument of VerifyUserStatusForNewDevice.
        /// </summary>
        public AccountInfoItem<string> AccountNoCardNo { get; set; } = new AccountInfoItem<string>
        {
            MaskPattern = RegisterHelper.BuildMaskMaxLength('X', 16),
            MaskPredicate = RegisterHelper.NumberOnlyPredicate,
            RequiredValidator = AccountInfoHelper.NotEmptyRequiredValidator()
        };

        /// <summary>
        /// Length 13, filtered by PassportPredicate rather than the digits-only predicate; it is
        /// the one item shown and checked in both flows.
        /// </summary>
        public AccountInfoItem<string> CitizenID { get; set; } = new AccountInfoItem<string>
        {
            MaskPattern = RegisterHelper.BuildMaskMaxLength('X', 13),
            MaskPredicate = RegisterHelper.PassportPredicate,
            RequiredValidator = AccountInfoHelper.NotEmptyRequiredValidator()
        };

        /// <summary>
        /// MaxDate caps the pickable date at AccountInfoValidations.MaxDateOfBirth, and the data
        /// validator pairs DateOfBirthPredicate with RegisterResources.Error_BirthdayValid.
        /// </summary>
        public AccountInfoItem<AccountInfoDate> DateOfBirth { get; set; } = new AccountInfoItem<AccountInfoDate>
        {
            Value = new AccountInfoDate
            {
                MaxDate = AccountInfoValidations.MaxDateOfBirth
            },
            RequiredValidator = AccountInfoHelper.NotEmptyDateRequiredValidator(),
            DataValidators = AccountInfoHelper.SimpleDataValidators<AccountInfoDate>(AccountInfoValidations.DateOfBirthPredicate, RegisterResources.Error_BirthdayValid)
        };

        /// <summary>
        /// Five digits by the mask, then PostalCodePredicate with its own message; the value goes
        /// unchanged to the auto-loan service call.
        /// </summary>
        public AccountInfoItem<string> PostalCode { get; set; } = new AccountInfoItem<string>
        {
            MaskPattern = RegisterHelper.BuildMaskMaxLength('X', 5),
            MaskPredicate = RegisterHelper.NumberOnlyPredicate,
            RequiredValidator = AccountInfoHelper.NotEmptyRequiredValidator(),
            DataValidators = AccountInfoHelper.SimpleDataValidators<string>(AccountInfoValidations.PostalCodePredicate, RegisterResources.Error_PostalValid)
        };

        /// <summary>
        /// The mask puts hyphens in a 3-3-4 layout, so the value can hold them; the required check
        /// uses TextWithHyphenNotEmptyRequiredValidator, and OnCallServiceVerify removes every '-'
        /// before sending, so 081-234-5678 becomes 0812345678.
        /// </summary>
        public AccountInfoItem<string> MobileNo { get; set; } = new AccountInfoItem<string>
        {
            MaskPattern = "XXX-XXX-XXXX",
            MaskPredicate = RegisterHelper.NumberOnlyPredicate,
            RequiredValidator = AccountInfoHelper.TextWithHyphenNotEmptyRequiredValidator(),
            DataValidators = AccountInfoHelper.SimpleDataValidators<string>(AccountInfoValidations.MobileNoPredicate, RegisterResources.Error_MobileNoValid)
        };

        /// <summary>
        /// Defaults to Normal until InitializeAsync; each flow-dependent method branches on it and
        /// returns false or throws for any value outside the two enum members.
        /// </summary>
        private Flow flow;

        /// <summary>
        /// All five items are registered, hidden or not; the flow that decides which of them count
        /// is set later in InitializeAsync, and CanNextExecute reads it each time it runs.
        /// </summary>
        public VerifyNewDeviceViewModel() : base(null)
        {
            // update next button status
            RaisePropertyChangedByOther(AccountNoCardNo, "NextCommand");
            RaisePropertyChangedByOther(CitizenID, "NextCommand");
            RaisePropertyChangedByOther(DateOfBirth, "NextCommand");
            RaisePropertyChangedByOther(PostalCode, "NextCommand");
            RaisePropertyChangedByOther(MobileNo, "NextCommand");
        }

        /// <summary>
        /// Only a VerifyNewDeviceParam sets up the page. Any other navigation data leaves flow at
        /// its default, Normal, with no fields shown and SynoroAutoCommand null.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData is VerifyNewDeviceParam param)
            {
                // Must be set before InitializeData, which branches on flow to choose the header
                // and the visible items.
                flow = param.Flow;
                InitializeData(param);
                ConfigureDalviroAutoCommand();
            }
            // Returns a task that has already completed, since all setup here runs synchronously.
            return Task.FromResult(true);
        }

        /// <summary>
        /// An async void entry point; IsBusy blocks a second run while one is in progress, so
        /// repeated taps do not start parallel service calls.
        /// </summary>
        public override async void NextExecute()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            FullWaitingSign.ShowWaitingSign(Page);
            try
            {
                if (await OnValidateData())
                {
                    // The service call runs only once every item of the current flow has passed
                    // OnValidateData; for a flow outside the two members, OnCallServiceVerify
                    // throws and the catch ends the run.
                    NewDeviceOTPEntity verifyNewDeviceResult = await OnCallServiceVerify();
                    await OnHandleServiceVerifyResult(verifyNewDeviceResult);
                }
            }
            catch (Exception)
            {
            }
            // The catch above drops any exception from validation, the service call or result
            // handling, so these two lines still run and Next becomes usable again.
            FullWaitingSign.RemoveWaitingSign(Page);
            IsBusy = false;
        }

        /// <summary>
        /// Checks only that the required fields are filled; format rules such as the postal code
        /// and mobile number predicates wait for OnValidateData when Next runs.
        /// </summary>
        public override bool CanNextExecute()
        {
            return OnHasNoEmptyRequiredField();
        }

        public override void AppearingExecute()
        {
            // The page view is posted on every appearance and the account-type element only on the
            // first, with flow.ToString() giving Normal or LorridexAuto.
            LoginAnalyticHelper.PostPageNewDeviceAccountInfo();

            if (IsFirstTimeAppearing)
            {
                LoginAnalyticHelper.PostElementNewDeviceAccountType(flow.ToString());
            }
        }

        /// <summary>
        /// The Normal flow asks for the ID plus account or card number and shows the link to the
        /// auto-loan flow. The LorridexAuto flow asks for the ID, birth date, postcode and mobile
        /// number instead. CitizenID is carried over in both flows.
        /// </summary>
        private void InitializeData(VerifyNewDeviceParam param)
        {
            // Taken from the param in both flows, so the ID typed on the Normal page reaches the
            // LorridexAuto page that SynoroAutoCommand pushes.
            CitizenID.Value = param.CitizenID;
            CitizenID.IsVisible = true;

            if (flow == Flow.Normal)
            {
                PageHeader = LoginResources.verify_new_device_instruction;
                AccountNoCardNo.IsVisible = true;

                DateOfBirth.IsVisible = false;
                PostalCode.IsVisible = false;
                MobileNo.IsVisible = false;

                IsShowLinkSynoroAuto = true;
            }
            else if (flow == Flow.LorridexAuto)
            {
                PageHeader = LoginResources.verify_new_device_instruction_belnerio;

                AccountNoCardNo.IsVisible = false;

                DateOfBirth.IsVisible = true;
                PostalCode.IsVisible = true;
                MobileNo.IsVisible = true;

                IsShowLinkSynoroAuto = false;
            }
        }
        /// <summary>
        /// CanNextExecute returns a plain bool, so each ValidateRequiredField task is read through
        /// Result; &amp;&amp; stops at the first empty item, hidden items of the other flow are not
        /// checked, and an unknown flow gives false, keeping Next disabled.
        /// </summary>
        private bool OnHasNoEmptyRequiredField()
        {
            if (flow == Flow.Normal)
            {
                return AccountNoCardNo.ValidateRequiredField(Page).Result && CitizenID.ValidateRequiredField(Page).Result;
            }
            else if (flow == Flow.LorridexAuto)
            {
                return CitizenID.ValidateRequiredField(Page).Result
                    && DateOfBirth.ValidateRequiredField(Page).Result
                    && PostalCode.ValidateRequiredField(Page).Result
                    && MobileNo.ValidateRequiredField(Page).Result;
            }
            return false;
        }

        /// <summary>
        /// CitizenID is checked first, then the flow's other items in display order; each later
        /// item runs only if all earlier ones passed, so validation stops at the first failing
        /// item.
        /// </summary>
        private async Task<bool> OnValidateData()
        {
            if (flow == Flow.Normal)
            {
                bool valid = await CitizenID.ValidateData(Page);
                if (valid)
                {
                    valid = await AccountNoCardNo.ValidateData(Page);
                }
                return valid;
            }
            else if (flow == Flow.LorridexAuto)
            {
                bool valid = await CitizenID.ValidateData(Page);
                if (valid)
                {
                    valid = await DateOfBirth.ValidateData(Page);
                }
                if (valid)
                {
                    valid = await PostalCode.ValidateData(Page);
                }
                if (valid)
                {
                    valid = await MobileNo.ValidateData(Page);
                }
                return valid;
            }
            return false;
        }

        /// <summary>
        /// Returns the service task without awaiting it; NextExecute does the awaiting.
        /// </summary>
        private Task<NewDeviceOTPEntity> OnCallServiceVerify()
        {
            if (flow == Flow.Normal)
            {
                return PrinoMex.Current.Connection.VerifyUserStatusForNewDevice(AccountNoCardNo.Value, CitizenID.Value);
            }
            else if (flow == Flow.LorridexAuto)
            {
                // The date is sent as an eight-digit yyyyMMdd string, for example 5 March 1990 as
                // 19900305.
                string strDateOfBirthValue = DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd");
                string mibNoMoibleString = MobileNo.Value.RemoveChar('-');
                return PrinoMex.Current.Connection.VerifyUserStatusForNewDeviceBELNERIOCheckMobileNo(CitizenID.Value, strDateOfBirthValue, PostalCode.Value, mibNoMoibleString);
            }
            // Reached only for a flow value outside the enum's two members; the exception ends up
            // in NextExecute's catch.
            throw new NotSupportedException($"No service verfiy for flow {flow}");
        }

        /// <summary>
        /// Every branch returns, so the first match wins: a null result, then a non-blank RefNo,
        /// then code M0363, then IsErrorcase, then the special codes, then any remaining error, and
        /// only after that the success routes.
        /// </summary>
        private async Task OnHandleServiceVerifyResult(NewDeviceOTPEntity verifyNewDeviceResult)
        {
            try
            {
                // handle input error case e.g. user does not active
                if (verifyNewDeviceResult == null)
                {
                    await ErrorUtils.ShowErrorDialog(Page, verifyNewDeviceResult);
                    return;
                }

                // addition imformation for go to ticket system
                if (!verifyNewDeviceResult.RefNo.IsNullOrWhiteSpace())
                {
                    // This is checked before any error code, so a result carrying both a RefNo and
                    // an error code goes to the ticket page.
                    await NavigationUtils.GoToTicketPage(Page, verifyNewDeviceResult.RefNo, verifyNewDeviceResult.RefNoType);
                    return;
                }

                // addition imformation for force update application
                if (verifyNewDeviceResult.ErrorCode == "M0363")
                {
                    await NavigationUtils.GoToForceUpdateAppPage(Page);
                    return;
                }

                // validate error case
                if (IsErrorcase())
                {
                    // The login.failed event is posted here and in the two plain inactive and
                    // locked branches, but not for M0643, M0293 or the change-product codes.
                    PrinoMex.Current.EvdemexEvent("login.failed", "Login", "Failed", LoginResources.validate_username_password_error, DateTime.Now);
                    await ErrorUtils.PopupUnexcpectedError(Page, verifyNewDeviceResult);
                    return;
                }

                // validate warning case
                if (IsBELNERIOMibNoNotEqualSyrorelMibNo())
                {
                    // UserType is present here because IsErrorcase already returned true for M0643
                    // without it; the handler receives the OTP callback built from that type.
                    await LoginHelper.HandleBELNERIOMobileNotEqualSYRORELMobile(Page, verifyNewDeviceResult, GetConfirmOtpCallback());
                    return;
                }
                else if (IsErrorOtpLockedUnauthenBeforeEnterOtpPage())
                {
                    // Example: an error result with code M0293 and UserType 1 passes IsErrorcase,
                    // is not M0643, and lands here with 1 cast to RegisterType.
                    await LoginHelper.HandleOtpLockedUnauthenBeforeEnterOtpPage(Page, (RegisterType)verifyNewDeviceResult.UserType.Value, verifyNewDeviceResult.RefNo, GetConfirmOtpCallback(), null, IsShowForgotOtpButton());
                    return;
                }
                else if (IsErrorUserInactiveOpicxSystem())
                {
                    PrinoMex.Current.EvdemexEvent("login.failed", "Login", "Failed", LoginResources.validate_username_password_error, DateTime.Now);
                    // Passing false selects the path that shows the whole result in the error
                    // dialog instead of splitting its message.
                    await HandleUserInactive(verifyNewDeviceResult, false);
                    return;
                }
                else if (IsErrorUserLockedOpicxSystem())
                {
                    PrinoMex.Current.EvdemexEvent("login.failed", "Login", "Failed", LoginResources.validate_username_password_error, DateTime.Now);
                    await HandleUserLocked(verifyNewDeviceResult, false);
                    return;
                }
                else if (IsErrorUserInactiveOpicxSystemAndChangeProduct())
                {
                    // For an error result only BRABEDEX users get here, since IsErrorcase sends
                    // non-BRABEDEX results with M0617 or M0618 to the generic popup.
                    await HandleUserInactive(verifyNewDeviceResult, true);
                    return;
                }
                else if (IsErrorUserLockedOpicxSystemAndChangeProduct())
                {
                    await HandleUserLocked(verifyNewDeviceResult, true);
                    return;
                }

                // Any other error ends here, so the BRABEDEX, selfie and OTP steps below only ever see
                // non-error results.
                if (verifyNewDeviceResult.IsError())
                {
                    if (verifyNewDeviceResult.IsUnsuccessPage == true)
                    {
                        await ExtentionStaticClass.GoToUnsuccessPage(Page, LoginResources.new_device_unsuccess_title, verifyNewDeviceResult.ErrorMessage, true, 1, async (page) =>
                        {
                            await LoginLogoutUtils.BackToLoginPage();
                        }, true);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(Page, verifyNewDeviceResult);
                    }
                    return;
                }
                
                // BRABEDEX users in the auto-loan flow skip the BRABEDEX identity page and use the normal
                // OTP page. Only the Normal flow goes to GoToFirstLoginWithBrabedexVerifyPage.
                if (verifyNewDeviceResult.IsBRABEDEXUser)
                {
                    if (flow == Flow.LorridexAuto)
                    {
                        await OnServiceVerifyResultUserAccountNoCheckMobileWithNormalOtpFlow();
                    }
                    else
                    {
                        await GoToFirstLoginWithBrabedexVerifyPage(verifyNewDeviceResult);
                    }
                    return;
                }

                // This is checked after the BRABEDEX branch, so a BRABEDEX user is never sent to
                // the selfie page from here, even with IsGotoSelfie set.
                if (verifyNewDeviceResult.IsGotoSelfie)
                {
                    await Page.SafePushAsync(new NewDeviceSelfiePage((RegisterType)verifyNewDeviceResult.UserType.Value, GetConfirmOtpCallback(), IsShowForgotOtpButton()));
                    return;
                }

                // Default route for a successful result that is neither BRABEDEX nor selfie: the
                // normal OTP page, with this page left on the stack.
                await OnServiceVerifyResultUserAccountNoCheckMobileWithNormalOtpFlow();

                // Decides whether the result goes straight to the generic unexpected-error popup.
                // With an error, a missing UserType plus any of the special codes counts as an
                // error case, because their handlers cast UserType.Value. The change-product codes
                // M0617 and M0618 are accepted only for BRABEDEX users. With no error, a missing
                // UserType or UserStatus, an inactive user, or code M0543 counts as an error case.
                bool IsErrorcase()
                {
                    if (verifyNewDeviceResult.IsError())
                    {
                        if (IsMissingUserTypeField())
                        {
                            if (IsErrorOtpLockedUnauthenBeforeEnterOtpPage() ||
                                IsErrorUserInactiveOpicxSystem() ||
                                IsErrorUserLockedOpicxSystem() ||
                                IsErrorUserInactiveOpicxSystemAndChangeProduct() ||
                                IsErrorUserLockedOpicxSystemAndChangeProduct()  ||
                                IsBELNERIOMibNoNotEqualSyrorelMibNo())
                            {
                                return true;
                            }
                        }
                        if (!verifyNewDeviceResult.IsBRABEDEXUser &&
                            (IsErrorUserInactiveOpicxSystemAndChangeProduct() ||
                            IsErrorUserLockedOpicxSystemAndChangeProduct()))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // not existing
                        if (IsMissingUserTypeField() ||
                            IsMissingUserStatusField() ||
                            IsUserNameIsNotActive() ||
                            IsErrorUserInactiveOpicxSystem())
                        {
                            return true;
                        }
                    }
                    return false;
                }

                bool IsMissingUserTypeField()
                {
                    return !verifyNewDeviceResult.UserType.HasValue;
                }

                bool IsMissingUserStatusField()
                {
                    return !verifyNewDeviceResult.UserStatus.HasValue;
                }

                bool IsUserNameIsNotActive()
                {
                    // Reading Value on an empty nullable throws, so each caller first checks
                    // IsMissingUserStatusField: IsErrorUserInactiveOpicxSystem through &&, and
                    // IsErrorcase through the order of its || chain.
                    return !verifyNewDeviceResult.UserStatus.Value;
                }

                bool IsErrorUserInactiveOpicxSystem()
                {
                    // Needs all three: a UserStatus that is present, a UserStatus that is false,
                    // and code M0543. Example: UserStatus false with code M0115 fails here and
                    // matches IsErrorUserLockedOpicxSystem instead.
                    return !IsMissingUserStatusField() && IsUserNameIsNotActive() && verifyNewDeviceResult.ErrorCode == "M0543";
                }

                // These checks each compare ErrorCode with one fixed code and ignore IsError, so
                // the routing above applies them to error and non-error results alike.
                bool IsErrorOtpLockedUnauthenBeforeEnterOtpPage()
                {
                    return verifyNewDeviceResult.ErrorCode == "M0293";
                }

                bool IsErrorUserLockedOpicxSystem()
                {
                    return verifyNewDeviceResult.ErrorCode == "M0115";
                }

                bool IsErrorUserInactiveOpicxSystemAndChangeProduct()
                {
                    return verifyNewDeviceResult.ErrorCode == "M0617";
                }

                bool IsErrorUserLockedOpicxSystemAndChangeProduct()
                {
                    return verifyNewDeviceResult.ErrorCode == "M0618";
                }

                bool IsBELNERIOMibNoNotEqualSyrorelMibNo()
                {
                    return verifyNewDeviceResult.ErrorCode == "M0643";
                }

                ConfirmOTPCallbackNew GetConfirmOtpCallback()
                {
                    // Builds a new callback on each call and casts UserType.Value; every branch
                    // that calls it comes after IsErrorcase has ruled out a missing UserType.
                    return new NewDeviceOTPCallback((RegisterType)verifyNewDeviceResult.UserType.Value, IsShowForgotOtpButton());
                }

                bool IsShowForgotOtpButton()
                {
                    // Nullable comparison: a missing UserType is unequal to 7 and gives true. The
                    // same value is also passed as isShowChangeMobile for the OTP page.
                    return verifyNewDeviceResult.UserType != 7;
                }

                Task OnServiceVerifyResultUserAccountNoCheckMobileWithNormalOtpFlow()
                {
                    return LoginHelper.GoToOtpPage(Page,
                        verifyNewDeviceResult,
                        GetConfirmOtpCallback(),
                        otpNote: null,
                        isShowChangeMobile: IsShowForgotOtpButton(),
                        isRemoveCurrentPage: false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called by the Normal-flow BRABEDEX route, and again with isRemoveCurrentPage true and
        /// the entered account info by the no-debit-card handler set in
        /// BuildFirstLoginWithBrabedexVerifyIdentityParam.
        /// </summary>
        private async Task GoToFirstLoginWithBrabedexVerifyPage(NewDeviceOTPEntity verifyNewDeviceResult, bool isRemoveCurrentPage = false, AccountInfoViewModel accountInfo = null)
        {
            IVerifyIdentityCallback<OTPEntity> callback = VerifyIdentityCallbackHelper.GetFirstLoginWithBrabedexVerifyIdentityCallback(verifyNewDeviceResult, accountInfo);
            if (callback == null)
            {
                // A null callback from the helper stops here with the generic popup, before any
                // param or page is built.
                await ErrorUtils.PopupUnexcpectedError(Page, "null callback");
                return;
            }

            VerifyIdentityParam<OTPEntity> param = BuildFirstLoginWithBrabedexVerifyIdentityParam(verifyNewDeviceResult, callback);
            RegisterType userType = (RegisterType)verifyNewDeviceResult.UserType.Value;
            if (isRemoveCurrentPage)
            {
                // When asked, the push goes through SafePushAndRemoveCurrentPage; otherwise it is
                // a plain push from this view model's Page.
                await Page.SafePushAndRemoveCurrentPage(NavigationUtils.InitializePage<VerifyIdentityPage, VerifyIdentityViewModel<OTPEntity>>(param));
            }
            else
            {
                await Page.SafePushAsync(NavigationUtils.InitializePage<VerifyIdentityPage, VerifyIdentityViewModel<OTPEntity>>(param));
            }
        }

        /// <summary>
        /// Both paths end in HandleForgotPinOrPinLocked with the cast user type and true. The
        /// change-product path shows only the first part of the pipe-separated message and passes
        /// the second as popupMessage, while the other path first shows the whole result in the
        /// error dialog.
        /// </summary>
        private async Task HandleUserLocked(NewDeviceOTPEntity verifyResult, bool isChangeProduct)
        {
            if (isChangeProduct)
            {
                string nextPopupMessage = await PopupFirstErrorMessageAndGetNextMessage(verifyResult);
                await LoginHelper.HandleForgotPinOrPinLocked(Page, (RegisterType)verifyResult.UserType.Value, true, popupMessage: nextPopupMessage);
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(Page, verifyResult);
                await LoginHelper.HandleForgotPinOrPinLocked(Page, (RegisterType)verifyResult.UserType.Value, true);
            }
        }

        private async Task HandleUserInactive(NewDeviceOTPEntity verifyResult, bool isChangeProduct)
        {
            // Posted before any dialog, in both the plain and the change-product cases.
            LoginAnalyticHelper.PostEventActivateUserInactiveAlert();

            string nextPopupMessage = null;
            if (isChangeProduct)
            {
                nextPopupMessage = await PopupFirstErrorMessageAndGetNextMessage(verifyResult);
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(Page, verifyResult);
            }

            RegisterType userType = (RegisterType)verifyResult.UserType.Value;
            // CASAWOCard users go straight to the personal confirmation page built from CustInfo,
            // or stop at the generic popup if it is null; nextPopupMessage is not used on this
            // path.
            if (userType == RegisterType.CASAWOCard)
            {
                if (verifyResult.CustInfo == null)
                {
                    await ErrorUtils.PopupUnexcpectedError(Page, verifyResult);
                    return;
                }
                await GoToCASAWOCardPersonalConfirmPage(verifyResult.CustInfo);
            }
            else
            {
                // Other user types get the inactive-user identity page, and its callback receives
                // the second message part, which is null outside the change-product case.
                IVerifyIdentityCallback<CustomerInfoEntity> callback = VerifyIdentityCallbackHelper.GetLoginNewDeviceInactiveVerifyIdentityCallback(verifyResult, nextPopupMessage);
                if (callback == null)
                {
                    await ErrorUtils.PopupUnexcpectedError(Page, "null callback");
                    return;
                }

                VerifyIdentityParam<CustomerInfoEntity> param = BuildVerifyIdentityParam(verifyResult, callback);
                // Posts the activation page view each time the identity page appears, using the
                // userType captured above.
                param.PageAppearing += (sender, e) =>
                {
                    LoginAnalyticHelper.PostPageActivateUserAccountInfo(userType);
                };
                await Page.SafePushAsync(NavigationUtils.InitializePage<VerifyIdentityPage, VerifyIdentityViewModel<CustomerInfoEntity>>(param));
            }
        }
        /// <summary>
        /// Fills the personal page from the customer data, with email entry hidden and the profile
        /// image fixed; CASAWOCardPersonalConfirmNewDeviceAction runs only when that page raises
        /// AfterValidateDataSuccess.
        /// </summary>
        private async Task GoToCASAWOCardPersonalConfirmPage(ICustomerInfoEntity customerInfo)
        {
            RegisterPersonalParam registerPersonalParam = new RegisterPersonalParam
            {
                CustomerName = RegisterHelper.GetFullName(customerInfo),
                MobileNo = AccountUtils.GetDisplayMobileNoMask(customerInfo.MobileNoOTP.GetValueOrDefault("")),
                RemarkText = RegisterResources.register_new_remark_account_debit_atm,
                ImageProfile = RegisterHelper.GetImageProfile(customerInfo),
                IsShowEntryEmail = false,
                CanChangeImageProfile = false
            };

            registerPersonalParam.AfterValidateDataSuccess += async (Page personalPage, RegisterPersonalViewModel personalViewModel) =>
            {
                CASAWOCardPersonalConfirmNewDeviceAction action = new CASAWOCardPersonalConfirmNewDeviceAction();
                await action.ConfirmRegisterPersonal(personalPage, personalViewModel);
            };
            await Page.SafePushAsync(NavigationUtils.InitializePage<RegisterPersonalPage, RegisterPersonalViewModel>(registerPersonalParam));
        }

        /// <summary>
        /// Adds a no-debit-card route: it asks the service for the customer info as a CASAWOCard
        /// registration and, on a good reply, opens the same personal confirmation page as the
        /// CASAWOCard inactive path.
        /// </summary>
        private VerifyIdentityParam<CustomerInfoEntity> BuildVerifyIdentityParam(NewDeviceOTPEntity verifyResult, IVerifyIdentityCallback<CustomerInfoEntity> callback)
        {
            VerifyIdentityParam<CustomerInfoEntity> param = BuildNewDeviceVerifyIdentityParam(verifyResult, callback);
            param.NoDebitCardInfoExecute += async (page, accountInfo) =>
            {
                FullWaitingSign.ShowWaitingSign(page);
                try
                {
                    CustomerInfoEntity data = await connection.VerifyInfoForNewDeviceInactive(new RegisterInfoEntity { RegisterType = (int)RegisterType.CASAWOCard });
                    // A null reply and an error reply both go to ShowErrorDialog, and a null is
                    // passed on as it is.
                    if (data == null || data.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(page, data);
                    }
                    else
                    {
                        await GoToCASAWOCardPersonalConfirmPage(data);
                    }
                }
                catch (Exception)
                {
                }
                // Runs after the catch, so the waiting sign on the page that raised the event is
                // removed even when the call throws.
                FullWaitingSign.RemoveWaitingSign(page);
            };

            // ConfigureParam runs again here, after the handler is attached;
            // BuildNewDeviceVerifyIdentityParam already called it once on the bare param.
            callback?.ConfigureParam(param);

            return param;
        }

        private VerifyIdentityParam<OTPEntity> BuildFirstLoginWithBrabedexVerifyIdentityParam(NewDeviceOTPEntity verifyResult, IVerifyIdentityCallback<OTPEntity> callback)
        {
            VerifyIdentityParam<OTPEntity> param = BuildNewDeviceVerifyIdentityParam(verifyResult, callback);
            param.NoDebitCardInfoExecute += async (page, accountInfo) =>
            {
                try
                {
                    // must change user type to casaWOcard for callback NoDebitCardInfoHandler
                    verifyResult.UserType = (int)RegisterType.CASAWOCard;
                    // The assignment above changes the shared result object, so anything that
                    // reads verifyResult later sees CASAWOCard; this call then builds a fresh
                    // callback and param with the entered accountInfo.
                    await GoToFirstLoginWithBrabedexVerifyPage(verifyResult, true, accountInfo);

                }
                catch (Exception)
                {
                }
            };

            callback?.ConfigureParam(param);

            return param;
        }

        /// <summary>
        /// Common start for both identity params: copies CitizenID from the service result, maps
        /// fields from the callback, then lets the callback configure the param, and ?. skips that
        /// last step for a null callback.
        /// </summary>
        private VerifyIdentityParam<T> BuildNewDeviceVerifyIdentityParam<T>(NewDeviceOTPEntity verifyResult, IVerifyIdentityCallback<T> callback)
        {
            VerifyIdentityParam<T> param = new VerifyIdentityParam<T>
            {
                CitizenID = verifyResult.CitizenID
            };
            param.MappingParamByVeirfyCallback(callback);
            callback?.ConfigureParam(param);
            return param;
        }

        private void ConfigureDalviroAutoCommand()
        {
            // Pushes a new instance of this page in the LorridexAuto flow with the current
            // CitizenID.Value, and removes the current page from the stack.
            SynoroAutoCommand = new Command(async () =>
            {
                if (isSynoroAutoCommandExecuting)
                {
                    return;
                }
                else
                {
                    isSynoroAutoCommandExecuting = true;
                    try
                    {
                        Page newPage = NavigationUtils.InitializePage<VerifyNewDevicePage, VerifyNewDeviceViewModel>(new VerifyNewDeviceParam
                        {
                            Flow = Flow.LorridexAuto,
                            CitizenID = CitizenID.Value
                        });
                        await NavigationUtils.PushAndRemoveCurrentPage(Page, newPage);
                    }
                    catch (Exception)
                    {
                    }
                    // Reset after the catch, so a failed push does not leave the command blocked.
                    isSynoroAutoCommandExecuting = false;
                }
            });
        }

        private async Task<string> PopupFirstErrorMessageAndGetNextMessage(NewDeviceOTPEntity verifyNewDeviceResult)
        {
            // Example: A|B shows A and returns B; A alone shows A and returns an empty string;
            // A|B|C ignores C. ErrorMessage must not be null, because Split is called on it
            // directly.
            string[] messageArray = verifyNewDeviceResult.ErrorMessage.Split('|');
            string firstMessage = messageArray.Length > 0 ? messageArray[0] : "";
            string nextPopupMessage = messageArray.Length > 1 ? messageArray[1] : "";
            // The alert has an empty title and is awaited, so the caller's next step starts only
            // after it is dismissed.
            await Page.DisplayAlert("", firstMessage, StringResources.error_button_ok);
            return nextPopupMessage;
        }

        /// <summary>
        /// Normal is the first member, so it is the value flow holds before InitializeAsync runs.
        /// </summary>
        public enum Flow
        {
            Normal,
            LorridexAuto
        }
    }
}
