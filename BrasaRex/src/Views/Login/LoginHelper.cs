/*
 * Routes the app's login, new-device, forgot-PIN, inactive-user and OTP-unlock flows to their next
 * page, based on the entity a server call returned. Most public Handle… methods check that result
 * in a fixed order: null, then a ticket reference, then error codes, then success. Each outcome
 * shows an error, opens a ticket page, or pushes an OTP or identity-verification page built with
 * the matching ConfirmOTPCallbackNew. The OTP-locked path is shared: four thin wrappers set
 * whether the current page is replaced and whether the unauthenticated or authenticated variant is
 * used, then HandleOtpLocked shows an alert and opens either a ticket page or an unlock-OTP
 * identity page. The new-device entry methods store a login callback in the static
 * CurrentNewDeviceLoginCallback before opening the terms page, so that property holds whichever
 * flow started last.
 */
using BrasaRex.Custom.Popup;
using BrasaRex.DTO;
using BrasaRex.Popups;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.Login;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.ViewModels.Login.LoginCallback;
using BrasaRex.ViewModels.Register;
using BrasaRex.ViewModels.Register.PersonalConfirmation;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login.Callback;
using BrasaRex.Views.Register;
using BrasaRex.Views.TermandConditions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.SAL;

namespace BrasaRex.Views.Login
{
    public class LoginHelper
    {
        /// <summary>
        /// Shared static state written by each GoTo…NewDevice method before it navigates. It keeps
        /// the last assigned callback until another new-device method replaces it, so starting two
        /// flows leaves only the second one stored. It is null until one of those methods has run.
        /// </summary>
        public static INewDeviceLoginCallback CurrentNewDeviceLoginCallback { get; set; }

        /// <summary>
        /// The private constructor blocks instances; every member is static and is reached through
        /// the class name.
        /// </summary>
        private LoginHelper()
        {
        }

        /// <summary>
        /// Opens the terms page without the tab bar, with the product set to SetupPinUser. Unlike
        /// the new-device methods, it leaves CurrentNewDeviceLoginCallback untouched and returns
        /// the push task directly, without SafeInvoke.
        /// </summary>
        public static Task GoToTermLoginTempPin(Page page)
        {
            RegisterTermCallBack callback = new RegisterTermCallBack(RegisterProduct.SetupPinUser);

            return page.PushPageWithoutTabBar(
                    new TermandConditionsPage(
                        SubTypeTermandConditions.PromoteTemp,
                        callback,
                        RegisterResources.H_TermAndCond,
                        null,
                        TermandConditionsPage.NavigationBarMode.Close));
        }

        public static Task GoToLoginFacekbookNewDevice()
        {
            // The four new-device entry methods share this shape and differ only in the callback
            // type stored here. The assignment comes before the page is created, so the property
            // already holds this flow's callback when the terms page appears.
            CurrentNewDeviceLoginCallback = new FacebookPayNewDeviceLoginCallback();
            RegisterTermCallBack termCallBack = new RegisterTermCallBack(RegisterProduct.NewDevice);

            // Navigation goes through NavigationUtils rather than a page instance, so these entry
            // points need no current page.
            return TaskUtils.SafeInvoke(() =>
                NavigationUtils.NavigateToAsync(
                    new TermandConditionsPage(
                        SubTypeTermandConditions.PromoteTemp,
                        termCallBack,
                        RegisterResources.H_TermAndCond,
                        null,
                        TermandConditionsPage.NavigationBarMode.Close)));
        }

        public static Task GoToLoginMakeAPayNewDevice()
        {
            CurrentNewDeviceLoginCallback = new MakeAPayNewDeviceLoginCallback();
            RegisterTermCallBack termCallBack = new RegisterTermCallBack(RegisterProduct.NewDevice);

            return TaskUtils.SafeInvoke(() =>
                NavigationUtils.NavigateToAsync(
                    new TermandConditionsPage(
                        SubTypeTermandConditions.PromoteTemp,
                        termCallBack,
                        RegisterResources.H_TermAndCond,
                        null,
                        TermandConditionsPage.NavigationBarMode.Close)));
        }

        public static Task GotoLoginDirectPayNewDevice()
        {
            CurrentNewDeviceLoginCallback = new DirectPayNewDeviceLoginCallback();
            RegisterTermCallBack termCallBack = new RegisterTermCallBack(RegisterProduct.NewDevice);

            return TaskUtils.SafeInvoke(() =>
                NavigationUtils.NavigateToAsync(
                    new TermandConditionsPage(
                        SubTypeTermandConditions.PromoteTemp,
                        termCallBack,
                        RegisterResources.H_TermAndCond,
                        null,
                        TermandConditionsPage.NavigationBarMode.Close)));
        }

        public static bool IsFogotPinFlow(SetPinCallback.SetPinFlow setPinFlow)
        {
            // Returns true only for ForgotPin and ForgotPinUnlockAccount. Every other flow,
            // including ActivateUserForgotPin, gives false.
            return setPinFlow == SetPinCallback.SetPinFlow.ForgotPin ||
                setPinFlow == SetPinCallback.SetPinFlow.ForgotPinUnlockAccount;
        }

        // New Device D4V
        public static Task GotoLoginD4VNewDevice()
        {
            CurrentNewDeviceLoginCallback = new D4VNewDeviceLoginCallback();
            RegisterTermCallBack termCallBack = new RegisterTermCallBack(RegisterProduct.NewDevice);

            return TaskUtils.SafeInvoke(() =>
                NavigationUtils.NavigateToAsync(
                    new TermandConditionsPage(
                        SubTypeTermandConditions.PromoteTemp,
                        termCallBack,
                        RegisterResources.H_TermAndCond,
                        null,
                        TermandConditionsPage.NavigationBarMode.Close)));
        }

        // activate user forgot pin
        public static bool IsActivateUserFlow(SetPinCallback.SetPinFlow setPinFlow)
        {
            // ActivateUserForgotPin is in this set but not in IsFogotPinFlow, and the two sets
            // share no flow, so the two checks never both return true for one value.
            return setPinFlow == SetPinCallback.SetPinFlow.ActivateUserForgotPin ||
                setPinFlow == SetPinCallback.SetPinFlow.ActivateUserISD ||
                setPinFlow == SetPinCallback.SetPinFlow.ActivateUserD4V ||
                setPinFlow == SetPinCallback.SetPinFlow.ActivateUserCASAOut;
        }

        public static string GetForgotPinUnsuccessTitle(bool isUserActive)
        {
            // true selects the active-user title used by HandleForgotPinCommonError; false selects
            // the activate-user title used by HandleForgotPinInactiveCommonError.
            return isUserActive ?
                    LoginResources.forgot_pin_unsuccessful :
                    LoginResources.activate_user_and_forgot_pin_unsuccessful;
        }

        public static string GetOtpNoteByUserType(RegisterType? userType)
        {
            // A null userType, or any type other than the three cases, falls through to null. For
            // example, CASAWOCard returns null, and GetOtpPage passes that null on as the note.
            if (userType.HasValue)
            {
                switch (userType.Value)
                {
                    case RegisterType.CASA:
                        return RegisterResources.register_debit_otp_text;
                    case RegisterType.KCCOffline:
                        return RegisterResources.register_credit_card_otp_text;
                    case RegisterType.BELNERIO:
                        return RegisterResources.register_belrerel_auto_otp_text;
                }
            }

            return null;
        }

        public static Task GoToOtpPage(Page currentPage,
            OTPEntity otp,
            ConfirmOTPCallbackNew callback,
            string otpNote = null,
            bool isShowChangeMobile = false,
            bool isRemoveCurrentPage = false)
        {
            // The page is built first. isRemoveCurrentPage then picks between replacing the
            // current page and pushing on top. HandleLoginPinVerifyInfoResult is the caller here
            // that passes true.
            Page otpPage = GetOtpPage(otp, callback, otpNote, isShowChangeMobile);
            if (isRemoveCurrentPage) {
                return currentPage.SafePushAndRemoveCurrentPage(otpPage);
            }
            return currentPage.SafePushAsync(otpPage);
        }

        // Forgot Pin
        public static async Task HandleSubForgotPinVerifyInfoResult(Page currentPage, OTPEntity verifyResult, RegisterType? userType)
        {
            // The shared filter returns true after handling a null result or a result with a
            // RefNo. The branches below therefore run only with a non-null result whose RefNo is
            // blank.
            bool isHandled = await HandleForgotPinNullResultOrUncommonFlowWithoutError(currentPage, verifyResult);
            if (!isHandled)
            {
                if (verifyResult.IsError())
                {
                    // M0293 goes to the unauthenticated, push-on-top OTP-locked handling. Because
                    // RefNo is already known to be blank, HandleOtpLocked opens the unlock-OTP
                    // identity page unless the type is CASAWOCard. The OTP page built after
                    // unlocking uses the same kind of forgot-PIN callback as the success branch.
                    if (verifyResult.ErrorCode == "M0293")
                    {
                        ConfirmOTPCallbackNew callback = GetForgotPinOTPCallback(userType, useOldUnlockOTP: false);
                        await HandleOtpLockedUnauthenBeforeEnterOtpPage(currentPage, userType.Value, verifyResult.RefNo, callback);
                    }
                    else if (verifyResult.ErrorCode == "M0363")
                    {
                        // The fail analytics event is posted before the force-update page opens.
                        // This handler is the only forgot-PIN handler with an M0363 branch.
                        LoginAnalyticHelper.PostEventForgetPinFail(verifyResult.GetFailEventValue());
                        await currentPage.GoToForceUpdateAppPage();
                    }
                    else
                    {
                        await HandleForgotPinCommonError(currentPage, verifyResult);
                    }
                }
                else
                {
                    // Success pushes the OTP page in the default validateOTPPIN mode, with
                    // useOldUnlockOTP false.
                    await GoToForgotPinOTPPage(currentPage, verifyResult, userType, useOldUnlockOTP: false);
                }
            }
        }

        // forgot pin normal case (try send OTP limit -> G5 -> unlock)
        public static async Task HandleForgotPinVerifyInfoResultWithOldUnlockOTP(Page currentPage, OTPEntity verifyResult, RegisterType? userType)
        {
            bool isHandled = await HandleForgotPinNullResultOrUncommonFlowWithoutError(currentPage, verifyResult);
            if (!isHandled)
            {
                if (verifyResult.IsError())
                {
                    // Here M0293 takes the older unlock path (an alert, then the unlock-OTP page)
                    // instead of HandleOtpLocked, and no force-update branch exists.
                    if (verifyResult.ErrorCode == "M0293")
                    {
                        await HandleForgotPinOtpLockedErrorOld(currentPage);
                    }
                    else
                    {
                        await HandleForgotPinCommonError(currentPage, verifyResult);
                    }

                }
                else
                {
                    // Of the forgot-PIN handlers, only this one passes isShowChangeMobile true.
                    // GetOtpPage therefore uses verifyUnlockOTPUnauthen mode instead of
                    // validateOTPPIN.
                    await GoToForgotPinOTPPage(currentPage, verifyResult, userType, useOldUnlockOTP: true, isShowChangeMobile: true);
                }
            }
        }

        public static async Task HandleForgotPinVerifyInfoResultBELNERIOWithOldUnlockOTP(Page currentPage, OTPEntity verifyResult, RegisterType? userType)
        {
            bool isHandled = await HandleForgotPinNullResultOrUncommonFlowWithoutError(currentPage, verifyResult);
            if (!isHandled)
            {
                if (verifyResult.IsError())
                {
                    // Apart from the extra M0643 branch, this matches the handler above, except
                    // that success does not use the change-mobile OTP mode.
                    if (verifyResult.ErrorCode == "M0293")
                    {
                        await HandleForgotPinOtpLockedErrorOld(currentPage);
                    }
                    else if (verifyResult.ErrorCode == "M0643")
                    {
                        // This error means the BELNERIO mobile differs from the registered one;
                        // the user is asked whether to change it before an OTP is sent.
                        await HandleBELNERIOMobileNotEqualSYRORELMobile(currentPage, verifyResult, GetForgotPinOTPCallback(userType, useOldUnlockOTP: true));
                    }
                    else
                    {
                        await HandleForgotPinCommonError(currentPage, verifyResult);
                    }

                }
                else
                {
                    // Without isShowChangeMobile, the OTP page opens in validateOTPPIN mode.
                    await GoToForgotPinOTPPage(currentPage, verifyResult, userType, useOldUnlockOTP: true);
                }
            }
        }

        public static async Task HandleBELNERIOMobileNotEqualSYRORELMobile(Page currentPage, BaseEntity verifyResult, ConfirmOTPCallbackNew otpCallback)
        {
            // The alert resolves to a bool from the user's choice between the two buttons. That
            // bool is sent to the server unchanged, so the confirm call is made whichever button
            // is chosen.
            bool isSuccess = await currentPage.SafeCustomDisplayAlertNoWaitingSign(
                "",
                verifyResult.ErrorMessage,
                LoginResources.want_to_change_mobile,
                LoginResources.dont_want_to_change_mobile,
                isDestruction: false,
                destructionPosition: DestructionPosition.Right);

            // The server response supplies the OTPRefNo and MobileNo that the OTP page shows next.
            OTPEntity confirmResult = await PrinoMex.Current.Connection.ConfirmChangeMobileNoBELNERIO(isSuccess);

            // A null or error response ends the flow after the error dialog; no OTP page is
            // opened.
            if (confirmResult == null || confirmResult.IsError())
            {
                currentPage.SafeShowErrorDialog(confirmResult);
                return;
            }
            // Pushes on top in default mode, using the caller's callback. From the BELNERIO
            // forgot-PIN handler, that callback is the one with useOldUnlockOTP true.
            await GoToOtpPage(currentPage, confirmResult, otpCallback);
        }

        // Forgot pin Inactive Normal
        public static async Task HandleForgotPinInactiveVerifyInfoResultWithOldUnlockOTP(Page currentPage, OTPEntity verifyResult, RegisterType? userType)
        {
            bool isHandled = await HandleForgotPinNullResultOrUncommonFlowWithoutError(currentPage, verifyResult);
            if (!isHandled)
            {
                if (verifyResult.IsError())
                {
                    // For inactive users, M0293 uses the ActivateUserForgotPin callback. Every
                    // other error goes to the inactive common error, with no force-update branch.
                    if (verifyResult.ErrorCode == "M0293")
                    {
                        ConfirmOTPCallbackNew callback = GetForgotPinInactiveOTPCallback(userType);
                        await HandleOtpLockedUnauthenBeforeEnterOtpPage(currentPage, userType.Value, verifyResult.RefNo, callback);
                    }
                    else
                    {
                        await HandleForgotPinInactiveCommonError(currentPage, verifyResult);
                    }

                }
                else
                {
                    // GoToForgotPinInactiveOTPPage switches to the CASAWOCard callback when
                    // userType is CASAWOCard, so this handler also covers that type.
                    await GoToForgotPinInactiveOTPPage(currentPage, verifyResult, userType);
                }
            }
        }

        // Forgot pin Inactive CASAWOCard
        public static async Task HandleForgotPinInactiveCASAWOCardVerifyInfoResultWithOldUnlockOTP(Page currentPage, OTPEntity verifyResult)
        {
            bool isHandled = await HandleForgotPinNullResultOrUncommonFlowWithoutError(currentPage, verifyResult);
            if (!isHandled)
            {
                // CASAWOCard ใช้เหมือนกันหมด
                RegisterType userType = RegisterType.CASAWOCard;

                // With userType fixed to CASAWOCard, an M0293 error always takes HandleOtpLocked's
                // ticket-page branch rather than the unlock-OTP identity page.
                if (verifyResult.IsError())
                {
                    if (verifyResult.ErrorCode == "M0293")
                    {
                        ConfirmOTPCallbackNew callback = GetForgotPinInactiveCASWOCardOTPCallback();
                        await HandleOtpLockedUnauthenBeforeEnterOtpPage(currentPage, userType, verifyResult.RefNo, callback);
                    }
                    else
                    {
                        await HandleForgotPinInactiveCommonError(currentPage, verifyResult);
                    }

                }
                else
                {
                    // Passing CASAWOCard selects the callback that sets
                    // IsGoToTicketActivateForgotPinPage.
                    await GoToForgotPinInactiveOTPPage(currentPage, verifyResult, userType);
                }
            }
        }

        public static async Task HandleForgotPinOtpLockedErrorOld(Page page)
        {
            // CheckExistCasa starts on the thread pool before the alert appears, so the server
            // call runs while the user reads the alert. SyrorelIdentity.Current.CustIdMd5 is read
            // when the task starts.
            Task<ResultEntity> checkCasaTask = Task.Run(async () =>
            {
                return await PrinoMex.Current.Connection.CheckExistCasa(SyrorelIdentity.Current.CustIdMd5);
            });

            await page.SafeDisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title,
                UserProfileResources.UnlockOTP_confirm_unlock_desc, StringResources.button_ok);

            // The earlier task is awaited only after the alert, so the alert never waits on the
            // network call. Its result is handed to GoToUnlockOTPPage.
            await TaskUtils.SafeInvoke(async () =>
            {
                ResultEntity casaResult = await checkCasaTask;
                await NavigationUtils.GoToUnlockOTPPage(page, casaResult);
            });
        }

        public static async Task HandleNewDeviceVerifyInfoResult(Page currentPage, CustomerInfoEntity verfiyResult,
            string personalPageRemarkText, NewDeviceOTPEntity verifyNewDeviceResult)
        {
            // The RefNo check comes before IsError. A result carrying both a ticket reference and
            // an error therefore opens the Activate ticket page rather than the error dialog.
            if (verfiyResult == null)
            {
                await currentPage.ShowErrorDialog(verfiyResult);
            }
            else if (!verfiyResult.RefNo.IsNullOrWhiteSpace())
            {
                await currentPage.GoToTicketPage(verfiyResult.RefNo, RefNoType.Activate);
            }
            // error
            else if (verfiyResult.IsError())
            {
                await currentPage.ShowErrorDialog(verfiyResult);
            }
            // Success
            else
            {
                // The personal page shows the name, the masked mobile number and the remark, with
                // email entry and image changes turned off.
                var param = new RegisterPersonalParam()
                {
                    CustomerName = RegisterHelper.GetFullName(verfiyResult),
                    MobileNo = verfiyResult.MobileNoOTP.GetValueOrDefault("").GetDisplayMobileNoMask(),
                    RemarkText = personalPageRemarkText,
                    ImageProfile = RegisterHelper.GetImageProfile(verfiyResult),
                    IsShowEntryEmail = false,
                    CanChangeImageProfile = false,
                };

                // The handler runs later, when the personal page reports valid data. It reads the
                // captured verifyNewDeviceResult at that point and casts its UserType to
                // RegisterType? for the confirm action.
                param.AfterValidateDataSuccess += async (personalPage, personalViewModel) =>
                {
                    var confirmRegisterPersonalCallback = new PersonalConfirmNewDeviceAction((RegisterType?)verifyNewDeviceResult.UserType);
                    await confirmRegisterPersonalCallback.ConfirmRegisterPersonal(personalPage, personalViewModel);
                };

                // The personal page is pushed on top; the current page stays in the stack.
                await currentPage.SafePushAsync(NavigationUtils.InitializePage<RegisterPersonalPage, RegisterPersonalViewModel>(param));
            }
        }

        public static async Task HandleLoginPinVerifyInfoResult(Page page, OTPEntity verifyResult, RegisterType userType)
        {
            if (verifyResult == null)
            {
                await page.ShowErrorDialog(verifyResult);
            }
            else if (!verifyResult.RefNo.IsNullOrWhiteSpace())
            {
                // The ticket type comes from the result itself, whereas the forgot-PIN filter
                // always uses RefNoType.ForgotPin.
                await page.GoToTicketPage(verifyResult.RefNo, verifyResult.RefNoType);
            }
            // error
            else if (verifyResult.IsError())
            {
                // This handler checks only M0363; any other error, M0293 included, shows the plain
                // error dialog.
                if (verifyResult.ErrorCode == "M0363")
                {
                    await page.GoToForceUpdateAppPage();
                }
                else
                {
                    await page.ShowErrorDialog(verifyResult);
                }
            }
            // Check user
            else if (verifyResult.OTPRefNo.IsNullOrWhiteSpace() || verifyResult.MobileNo.IsNullOrWhiteSpace())
            {
                // GetOtpPage reads OTPRefNo and MobileNo from this result, so a success missing
                // either one is shown as an unexpected error instead.
                await page.PopupUnexcpectedError(verifyResult);
            }
            else
            {
                // The login-PIN OTP page replaces the current page, with isFlowCASAWOCard false
                // and the caller's userType.
                await GoToOtpPage(page, verifyResult, new LoginPinInactiveOTPCallback(isFlowCASAWOCard: false, userType: userType), isRemoveCurrentPage:true);
            }
        }

        public static async Task HandleFirstLoginWithBrabedexVerifyInfoResult(Page page, OTPEntity verifyResult, NewDeviceOTPEntity verifyNewDeviceResult)
        {
            if (verifyResult == null)
            {
                await page.ShowErrorDialog(verifyResult);
            }
            else if (!verifyResult.RefNo.IsNullOrWhiteSpace())
            {
                await page.GoToTicketPage(verifyResult.RefNo, verifyResult.RefNoType);
            }
            // error
            else if (verifyResult.IsError())
            {
                // The user type for both the callback and the locked handling comes from
                // verifyNewDeviceResult, not from verifyResult. Since RefNo was found blank above,
                // HandleOtpLocked opens the unlock-OTP identity page unless that type is
                // CASAWOCard.
                if (verifyResult.ErrorCode == "M0293")
                {
                    FirstLoginWithBrabedexOTPCallback callback = new FirstLoginWithBrabedexOTPCallback(userType: (RegisterType?)verifyNewDeviceResult.UserType.Value);
                    await HandleOtpLockedUnauthenBeforeEnterOtpPage(page, (RegisterType)verifyNewDeviceResult.UserType.Value,
                        verifyResult.RefNo, callback);
                }
                else
                {
                    await page.ShowErrorDialog(verifyResult);
                }
            }
            // Check user
            else if (verifyResult.MobileNo.IsNullOrWhiteSpace() || verifyResult.OTPRefNo.IsNullOrWhiteSpace())
            {
                // Same guard as in the login-PIN handler, with the two fields checked in the other
                // order.
                await page.PopupUnexcpectedError(verifyResult);
            }
            else
            {
                // Success pushes the OTP page on top without removing the current page, unlike the
                // login-PIN handler.
                RegisterType userType = (RegisterType)verifyNewDeviceResult.UserType.Value;
                FirstLoginWithBrabedexOTPCallback callback = new FirstLoginWithBrabedexOTPCallback(userType: userType);

                await GoToOtpPage(page, verifyResult, callback);
            }
        }

        public static Task HandleForgotPinOrPinLocked(Page page, RegisterType userType, bool removeCurrentPage, bool isLoginPinUserLock = false, string popupMessage = null)
        {
            // CASAWOCard skips identity verification and generates a ticket right away;
            // removeCurrentPage and popupMessage are not used on that branch.
            if (userType == RegisterType.CASAWOCard)
            {
                return GenTicketForgotPinAndGoToTicketPage(page, isLoginPinUserLock);
            }

            // Every other type gets a verify-identity page configured for forgot PIN, or for a
            // locked login PIN when isLoginPinUserLock is true.
            var verifyIdentityPage = BuildSubForgotPinVerifyInfoPage(userType, isLoginPinUserLock, popupMessage);
            if (removeCurrentPage)
            {
                return page.SafePushAndRemoveCurrentPage(verifyIdentityPage);
            }
            return page.SafePushAsync(verifyIdentityPage);
        }

        public static Task HandleOtpLockedUnauthenBeforeEnterOtpPage(Page page, RegisterType userType, string ticketRefNo,
            ConfirmOTPCallbackNew otpCallback, string otpNote = null, bool isShowChangeMobile = false)
        {
            // The four wrappers differ only in two flags: isRemoveCurrentPage (push on top or
            // replace) and isFlowUnauthen (which service variants the identity page and its ticket
            // generation use). This one pushes on top and uses the unauthenticated variant.
            return HandleOtpLocked(page, userType, ticketRefNo, otpCallback,
                isRemoveCurrentPage: false, otpNote: otpNote, isFlowUnauthen: true,
                isShowChangeMobile: isShowChangeMobile);
        }

        public static Task HandleOtpLockedUnauthenOtpPage(Page page, RegisterType userType, string ticketRefNo,
            ConfirmOTPCallbackNew otpCallback, string otpNote = null, bool isShowChangeMobile = false)
        {
            // Replaces the current page and uses the unauthenticated variant.
            return HandleOtpLocked(page, userType, ticketRefNo, otpCallback,
                isRemoveCurrentPage: true, otpNote: otpNote, isFlowUnauthen: true,
                isShowChangeMobile: isShowChangeMobile);
        }

        public static Task HandleOtpLockedBeforeEnterOtpPage(Page page, RegisterType userType, string ticketRefNo,
            ConfirmOTPCallbackNew otpCallback, string otpNote = null, bool isShowChangeMobile = false)
        {
            // Pushes on top and uses the authenticated variant.
            return HandleOtpLocked(page, userType, ticketRefNo, otpCallback,
                isRemoveCurrentPage: false, otpNote: otpNote, isFlowUnauthen: false,
                isShowChangeMobile: isShowChangeMobile);
        }

        public static Task HandleOtpLockedOtpPage(Page page, RegisterType userType, string ticketRefNo,
            ConfirmOTPCallbackNew otpCallback, string otpNote = null, bool isShowChangeMobile = false)
        {
            // Replaces the current page and uses the authenticated variant.
            return HandleOtpLocked(page, userType, ticketRefNo, otpCallback,
                isRemoveCurrentPage: true, otpNote: otpNote, isFlowUnauthen: false,
                isShowChangeMobile: isShowChangeMobile);
        }

        // Shared
        public static Task<ResultEntity> CallServiceVerifyUnlockOTP(RegisterInfoEntity registerInfo, bool isFlowUnauthen)
        {
            // true calls VerifyUnlockOTP and false calls VerifyUnlockOTPAuthen; the same
            // registerInfo goes to either one.
            return isFlowUnauthen ?
                    PrinoMex.Current.Connection.VerifyUnlockOTP(registerInfo)
                    : PrinoMex.Current.Connection.VerifyUnlockOTPAuthen(registerInfo);
        }

        public static async Task HandleUnlockOTPVerifyInfoResult(Page page, ResultEntity verifyResult,
            Func<OTPEntity, Page> getUnlockOTPSuccessNextPageFunc, bool isFlowUnauthen)
        {
            // สิ่งที่เหมือนกัน
            bool isHandled = await HandleUnlockOTPErrorOrUncommonFlow(page, verifyResult);
            // The filter returns false only for a non-null result with a blank ResultID, no error
            // and Result not false.
            if (!isHandled)
            {
                // The success page replaces the current page and receives the factory for whatever
                // page follows the unlock, plus the unauthenticated flag.
                await page.SafePushAndRemoveCurrentPage(new UnlockOTPSuccessPage(getUnlockOTPSuccessNextPageFunc, isFlowUnauthen));
            }
        }

        // private
        private static async Task HandleForgotPinCommonError(Page currentPage, OTPEntity verifyResult)
        {
            // IsUnsuccessPage is compared with true, so false or null shows the error dialog
            // instead of the unsuccess page.
            if (verifyResult.IsUnsuccessPage == true)
            {
                LoginAnalyticHelper.PostEventForgetPinFail(verifyResult.GetFailEventValue());
                // The title is the active-user one; the ErrorMessage, true and 1 are passed to
                // GoToUnsuccessPage unchanged.
                await currentPage.GoToUnsuccessPage(GetForgotPinUnsuccessTitle(isUserActive: true),
                    verifyResult.ErrorMessage, true, 1);
            }
            else
            {
                await currentPage.ShowErrorDialog(verifyResult);
            }
        }

        private static Task GoToForgotPinOTPPage(Page currentPage, OTPEntity verifyResult, RegisterType? userType,
            bool useOldUnlockOTP, bool isShowChangeMobile = false)
        {
            return GoToOtpPage(currentPage, verifyResult,
                GetForgotPinOTPCallback(userType, useOldUnlockOTP), isShowChangeMobile: isShowChangeMobile);
        }

        private static ConfirmOTPCallbackNew GetForgotPinOTPCallback(RegisterType? userType, bool useOldUnlockOTP)
        {
            // Every forgot-PIN OTP callback built here uses SetPinFlow.ForgotPin; only userType
            // and useOldUnlockOTP vary with the caller.
            return new ForgotPinOTPCallback(SetPinCallback.SetPinFlow.ForgotPin, userType, useOldUnlockOTP);
        }

        private static async Task<bool> HandleForgotPinNullResultOrUncommonFlowWithoutError(Page currentPage, OTPEntity verifyResult)
        {
            // สิ่งที่เหมือนกัน
            bool isHandled = true;
            // Returns true when it dealt with the result. A null result is handed to
            // ShowErrorDialog as is.
            if (verifyResult == null)
            {
                await currentPage.ShowErrorDialog(verifyResult);
            }
            else if (!verifyResult.RefNo.IsNullOrWhiteSpace())
            {
                // The ticket type is always ForgotPin, including when the inactive handlers call
                // this.
                await currentPage.GoToTicketPage(verifyResult.RefNo, RefNoType.ForgotPin);
            }
            else
            {
                isHandled = false;
            }
            return isHandled;
        }

        // Inactive
        private static async Task HandleForgotPinInactiveCommonError(Page currentPage, OTPEntity verifyResult)
        {
            // Mirrors HandleForgotPinCommonError, but posts the activate-user fail event with the
            // whole result and uses the inactive title.
            if (verifyResult.IsUnsuccessPage == true)
            {
                LoginAnalyticHelper.PostEventActivateUserFail(verifyResult);
                await currentPage.GoToUnsuccessPage(GetForgotPinUnsuccessTitle(isUserActive: false),
                    verifyResult.ErrorMessage, true, 1);
            }
            else
            {
                await currentPage.ShowErrorDialog(verifyResult);
            }
        }

        private static async Task GoToForgotPinInactiveOTPPage(Page currentPage, OTPEntity verifyResult, RegisterType? userType)
        {
            ConfirmOTPCallbackNew callback;
            // Comparing the nullable with a constant sends null to the generic inactive callback,
            // because null is not equal to CASAWOCard.
            if (userType == RegisterType.CASAWOCard)
            {
                callback = GetForgotPinInactiveCASWOCardOTPCallback();
            }
            else
            {
                callback = GetForgotPinInactiveOTPCallback(userType);
            }
            await GoToOtpPage(currentPage, verifyResult, callback);
        }

        private static ConfirmOTPCallbackNew GetForgotPinInactiveOTPCallback(RegisterType? userType)
        {
            // Inactive forgot-PIN callbacks always use ActivateUserForgotPin with useOldUnlockOTP
            // true.
            return new ForgotPinOTPCallback(SetPinCallback.SetPinFlow.ActivateUserForgotPin, userType,
                useOldUnlockOTP: true);
        }

        private static ConfirmOTPCallbackNew GetForgotPinInactiveCASWOCardOTPCallback()
        {
            // Same flow and flag as the generic inactive callback, with the type fixed to
            // CASAWOCard; the initializer sets IsGoToTicketActivateForgotPinPage after
            // construction.
            return new ForgotPinOTPCallback(SetPinCallback.SetPinFlow.ActivateUserForgotPin, RegisterType.CASAWOCard,
                useOldUnlockOTP: true)
            {
                IsGoToTicketActivateForgotPinPage = true
            };
        }

        private static async Task<bool> HandleUnlockOTPErrorOrUncommonFlow(Page page, ResultEntity verifyResult)
        {
            // สิ่งที่เหมือนกัน
            bool isHandled = true;
            if (verifyResult == null)
            {
                await page.ShowErrorDialog(verifyResult);
            }
            else if (!verifyResult.ResultID.IsNullOrWhiteSpace())
            {
                // ResultID is used as the ticket reference for an UnlockOTP ticket. It is checked
                // before IsError, so a result with both opens the ticket page.
                string refNo = verifyResult.ResultID;
                await page.GoToTicketPage(refNo, RefNoType.UnlockOTP);
            }
            else if (verifyResult.IsError())
            {
                await page.ShowErrorDialog(verifyResult);
            }
            else if (verifyResult.Result == false)
            {
                // Only an explicit false counts as an unexpected error; a non-error result with
                // any other Result falls through as not handled.
                await page.PopupUnexcpectedError(verifyResult);
            }
            else
            {
                isHandled = false;
            }
            return isHandled;
        }

        private static Page BuildSubForgotPinVerifyInfoPage(RegisterType userType, bool isLoginPinUserLock, string popupMessage)
        {
            // Assigning the method group to a Func lets the handler below call it with the
            // captured isLoginPinUserLock; the handler ignores accountInfo.
            Func<Page, bool, Task> funcNoDebitCardInfoExecute = GenTicketForgotPinAndGoToTicketPage;

            // The helper picks the verify-identity callback from the user type, the lock flag and
            // the popup message.
            IVerifyIdentityCallback<OTPEntity> callback = VerifyIdentityCallbackHelper.GetSubForgotPinVerifyIdentityCallback(userType, isLoginPinUserLock, popupMessage);

            var param = new VerifyIdentityParam<OTPEntity>();
            // Mapping runs first and the no-debit-card handler is attached next. ConfigureParam
            // runs last, so its settings are applied on top of both.
            param.MappingParamByVeirfyCallback(callback);
            param.NoDebitCardInfoExecute += (page, accountInfo) =>
            {
                return funcNoDebitCardInfoExecute(page, isLoginPinUserLock);
            };
            // A null callback skips ConfigureParam, but the page is still built with the mapped
            // parameters.
            if (callback != null)
            {
                callback.ConfigureParam(param);
            }
            return NavigationUtils.InitializePage<VerifyIdentityPage, VerifyIdentityViewModel<OTPEntity>>(param);
        }

        private static async Task GenTicketForgotPinAndGoToTicketPage(Page page, bool isLoginPinUserLock)
        {
            // The waiting sign is removed on every exit: the early returns remove it before
            // returning, while success and caught exceptions reach the removal at the end.
            FullWaitingSign.ShowWaitingSign(page);
            try
            {
                UserStatusEntity ticket;
                // isLoginPinUserLock picks the unlock-user ticket over the forgot-PIN ticket; both
                // open a ForgotPin ticket page.
                if (isLoginPinUserLock) {
                    ticket = await PrinoMex.Current.Connection.GenTicketUnlockUserCASAwoCard();
                } else {
                    ticket = await PrinoMex.Current.Connection.GenTicketForgotPinCASAwoCard();
                }

                if (ticket == null)
                {
                    await page.SafeShowErrorDialog(ticket);
                    FullWaitingSign.RemoveWaitingSign(page);
                    return;
                }

                if (ticket.IsError())
                {
                    // Only M0363 is told apart, and it opens the force-update page; every other
                    // error shows the dialog.
                    if (ticket.ErrorCode == "M0363")
                    {
                        await page.GoToForceUpdateAppPage();
                    }
                    else
                    {
                        await page.SafeShowErrorDialog(ticket);
                    }
                    FullWaitingSign.RemoveWaitingSign(page);
                    return;
                }

                await page.GoToTicketPage(ticket.RefNo, RefNoType.ForgotPin);
            }
            catch (Exception)
            {
                // empty do nothing
            }
            // Reached after a successful ticket navigation or after an exception was caught.
            FullWaitingSign.RemoveWaitingSign(page);
        }

        private static Page GetOtpPage(OTPEntity otp, ConfirmOTPCallbackNew callback,
            string otpNote = null, bool isShowChangeMobile = false)
        {
            // OTPRefNo and MobileNo come from the entity. isShowChangeMobile chooses the OTP box
            // mode: true gives verifyUnlockOTPUnauthen, false gives validateOTPPIN.
            return new ConfirmOTPNewPageBuilder().SetTitlePageHeader(StringResources.OTPPage_header_page)
                .SetOtpReference(otp.OTPRefNo).SetCallback(callback)
                .SetMode(isShowChangeMobile ?
                    Custom.SyrorelOTPBox.OTPFlow.verifyUnlockOTPUnauthen :
                    Custom.SyrorelOTPBox.OTPFlow.validateOTPPIN)
                .SetMobileNo(otp.MobileNo).SetOtpNote(otpNote).Build();
        }

        /// <summary>
        /// await from function
        /// </summary>
        private static Task PopupOtpLocked(Page page)
        {
            // Shows the OTP-locked alert without the waiting sign; the final true is passed
            // through to the alert helper.
            return page.SafeDisplayAlertNoWaitingSign(LoginResources.otp_locked,
                LoginResources.please_unlock_otp, LoginResources.ok, true);
        }

        /// <summary>
        /// await from function
        /// </summary>
        private static async Task HandleOtpLocked(Page page, RegisterType userType, string ticketRefNo,
            ConfirmOTPCallbackNew otpCallback, bool isRemoveCurrentPage, string otpNote, bool isFlowUnauthen,
            bool isShowChangeMobile)
        {
            // The alert is awaited before any navigation starts, so it always comes first.
            await PopupOtpLocked(page);

            // CASAWOCard, or any non-blank ticket reference, opens an UnlockOTP ticket page.
            // CASAWOCard users therefore never reach the unlock-OTP identity page.
            if (userType == RegisterType.CASAWOCard || !ticketRefNo.IsNullOrWhiteSpace())
            {
                await page.GoToTicketPage(ticketRefNo, RefNoType.UnlockOTP);
            }
            else
            {
                await GoToVerifyUnlockOtpPage(page, userType, isRemoveCurrentPage, otpCallback, otpNote, isFlowUnauthen, isShowChangeMobile);
            }
        }

        private static async Task GoToVerifyUnlockOtpPage(Page page, RegisterType userType, bool isRemoveCurrentPage,
            ConfirmOTPCallbackNew otpCallback, string otpNote, bool isFlowUnauthen, bool isShowChangeMobile)
        {
            // The factory builds the OTP page that follows a successful unlock from an OTPEntity,
            // reusing the original OTP callback, note and mode.
            IVerifyIdentityCallback<ResultEntity> callback = VerifyIdentityCallbackHelper.GetUnlockOTPVerifyIdentityCallback(userType,
                (otpEntity) =>
            {
                return GetOtpPage(otpEntity, otpCallback, otpNote, isShowChangeMobile);
            }, isFlowUnauthen);

            // Without a callback no page is pushed; the unexpected-error popup receives the
            // literal text instead of a result.
            if (callback == null) {
                await page.PopupUnexcpectedError("null callback");
                return;
            }

            // The same isFlowUnauthen flag reaches both the callback and the parameter builder, so
            // verification and ticket generation use matching variants.
            Page unlockOTPVerifyIdentityPage = NavigationUtils.InitializePage<VerifyIdentityPage, VerifyIdentityViewModel<ResultEntity>>(
                BuildUnlockOTPVerifyIdentityParam(callback, isFlowUnauthen)
             );

            if (isRemoveCurrentPage)
            {
                await page.SafePushAndRemoveCurrentPage(unlockOTPVerifyIdentityPage);
            }
            else
            {
                await page.SafePushAsync(unlockOTPVerifyIdentityPage);
            }
        }

        private static VerifyIdentityParam<ResultEntity> BuildUnlockOTPVerifyIdentityParam(IVerifyIdentityCallback<ResultEntity> callback,
            bool isFlowUnauthen)
        {
            VerifyIdentityParam<ResultEntity> param = new VerifyIdentityParam<ResultEntity>();
            param.MappingParamByVeirfyCallback(callback);

            // When the user has no debit card information, a ticket is generated instead of
            // continuing with verification.
            param.NoDebitCardInfoExecute += async (page, accountInfo) =>
            {
                FullWaitingSign.ShowWaitingSign(page);
                try
                {
                    UserStatusEntity ticket;
                    // true calls GenTicketCASAwoCard and false calls GenTicketCASAwoCardAuthen.
                    if (isFlowUnauthen)
                    {
                        ticket = await PrinoMex.Current.Connection.GenTicketCASAwoCard();
                    }
                    else
                    {
                        ticket = await PrinoMex.Current.Connection.GenTicketCASAwoCardAuthen();
                    }

                    // Null and error are handled the same way, with no force-update branch, unlike
                    // GenTicketForgotPinAndGoToTicketPage.
                    if (ticket == null || ticket.IsError())
                    {
                        await page.ShowErrorDialog(ticket);
                        FullWaitingSign.RemoveWaitingSign(page);
                        return;
                    }

                    await page.GoToTicketPage(ticket.RefNo,RefNoType.UnlockOTP);
                }
                catch (Exception)
                {
                    // empty do nothing
                }
                // Same waiting-sign pattern as GenTicketForgotPinAndGoToTicketPage: reached after
                // success or a caught exception.
                FullWaitingSign.RemoveWaitingSign(page);
            };

            // ConfigureParam runs after the handler is attached; a null callback leaves the mapped
            // parameters unchanged.
            if (callback != null)
            {
                callback.ConfigureParam(param);
            }
            return param;
        }
    }
}
