/*
 * Collects citizen ID and date of birth for the forgot-PIN flow, asks the server for the user's
 * status, and routes to the next screen from that answer. Next stays disabled until both fields
 * hold text. Pressing it validates the date, calls VerifyUserStatusForgotPIN and hands the reply
 * to HandleVerifyUserStatusResult. Depending on the error code, the status flag and the reference
 * number, the user sees an error, a change-mobile question, a forced update, a ticket page, or an
 * identity verification page. That page is built with a callback chosen by user type.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using BrasaRex.Views.UserProfile.ChangeMobile;
using BrasaRex.Services;

namespace BrasaRex.ViewModels.Login
{
    public class ForgotPinViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the entry fields. The constructor makes date of birth and citizen ID visible, and
        /// both values feed the service call and the Next check.
        /// </summary>
        public AccountInfoViewModel AccountInfo { get; set; }= new AccountInfoViewModel();

        #region Constructors
        public ForgotPinViewModel() : base(null)
        {
            // Each new instance replaces the shared static new-device login callback with one
            // tagged "ForgotPin", so code that reads LoginHelper.CurrentNewDeviceLoginCallback
            // afterwards gets the forgot-PIN one.
            LoginHelper.CurrentNewDeviceLoginCallback = new NewDeviceLoginCallback("ForgotPin");
            AccountInfo.DateOfBirth.IsVisible = true;
            AccountInfo.CitizenID.IsVisible = true;
            // Any property change on AccountInfo raises a NextCommand change, so bindings on the
            // Next command are refreshed and CanNextExecute is checked again as the fields change.
            AccountInfo.PropertyChanged += (sender, e) =>
            {
                RefreshCanNextExecute();
            };
        }
        #endregion

        #region Methods

        public override void AppearingExecute()
        {
            LoginAnalyticHelper.PostPageForgotPinPersonalInfo();
        }

        /// <summary>
        /// The waiting sign is shown before validation and removed after the whole chain. The empty
        /// catch swallows any failure, so the removal line still runs. When ValidateData returns
        /// false, nothing else happens.
        /// </summary>
        public override async void NextExecute()
        {
            FullWaitingSign.ShowWaitingSign(Page);
            try
            {
                if (await ValidateData())
                {
                    var userStatus = await CallServiceVerifyUserStatus();
                    await HandleVerifyUserStatusResult(userStatus);
                }
            }
            catch
            {

            }
            FullWaitingSign.RemoveWaitingSign(Page);
        }

        public override bool CanNextExecute()
        {
            return HasNoEmptyRequiredField();
        }

        protected void RefreshCanNextExecute()
        {
            OnPropertyChanged("NextCommand");
        }

        /// <summary>
        /// Both citizen ID and the date of birth text must be non-blank, and whitespace-only input
        /// counts as empty, so a citizen ID of "   " keeps Next disabled.
        /// </summary>
        private bool HasNoEmptyRequiredField()
        {
            return !AccountInfo.CitizenID.Value.IsNullOrWhiteSpace() &&
                !AccountInfo.DateOfBirth.Value.Text.IsNullOrWhiteSpace();
        }

        /// <summary>
        /// Only the date of birth field is validated here, with true as the second argument.
        /// Citizen ID is checked only for blankness in HasNoEmptyRequiredField.
        /// </summary>
        private Task<bool> ValidateData()
        {
            return AccountInfo.DateOfBirth.ValidateData(Page, true);
        }

        /// <summary>
        /// Sends the current identity's CustIdMd5, the typed citizen ID, and the date of birth as
        /// an eight-digit yyyyMMdd string with the year first.
        /// </summary>
        private Task<UserStatusEntity> CallServiceVerifyUserStatus()
        {
            return PrinoMex.Current.Connection.VerifyUserStatusForgotPIN(SyrorelIdentity.Current.CustIdMd5, AccountInfo.CitizenID.Value,
                AccountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"));
        }

        /// <summary>
        /// Branch order matters. The first test catches a null reply, or an error whose code is
        /// neither M0645 nor M0363 and whose UserStatus is missing or true. An error reply with
        /// UserStatus false therefore skips it and lands in the last branch, the inactive-user
        /// path. The two listed codes are handled before UserStatus is read, whatever its value. A
        /// non-error reply with no UserStatus gets the unexpected-error popup.
        /// </summary>
        private async Task HandleVerifyUserStatusResult(UserStatusEntity userStatus)
        {
            if (userStatus == null ||
                (userStatus.IsError() && userStatus.ErrorCode != "M0645" && userStatus.ErrorCode != "M0363"
                && (!userStatus.UserStatus.HasValue || userStatus.UserStatus.Value)))
            {
                await ErrorUtils.ShowErrorDialog(Page, userStatus);
            }
            else if (userStatus.ErrorCode == "M0645")
            {
                await ProcessChangeMobileCASAWOCardQuestion(userStatus);
            }
            else if (userStatus.ErrorCode == "M0363")
            {
                await NavigationUtils.GoToForceUpdateAppPage(Page);
            }
            else if (!userStatus.UserStatus.HasValue)
            {
                await ErrorUtils.PopupUnexcpectedError(Page, userStatus);
            }
            else if (userStatus.UserStatus.Value)
            {
                // UserStatus true: an existing RefNo goes straight to the ticket page as
                // ForgotPin. Otherwise the identity verification page is built, and a null page
                // (no callback for the user type) gives the unexpected-error popup.
                if (!userStatus.RefNo.IsNullOrWhiteSpace())
                {
                    await NavigationUtils.GoToTicketPage(Page, userStatus.RefNo, RefNoType.ForgotPin);
                }
                else
                {
                    var detailPage = BuildForgotPinDetailPage(userStatus);
                    if(detailPage != null)
                    {
                        await Page.Navigation.PushAsync(detailPage);
                    }
                    else
                    {
                        await ErrorUtils.PopupUnexcpectedError(Page);
                    }
                }
            }
            else
            {
                // UserStatus false: logs the inactive-user event and shows the server's message
                // first. It then follows the same ticket-or-page choice, using the
                // ForgotPinActivate ticket type and the inactive verification page.
                LoginAnalyticHelper.PostEventActivateUserInactiveAlert();
                await Page.DisplayAlert("", userStatus.ErrorMessage, StringResources.error_button_ok);
                if (!userStatus.RefNo.IsNullOrWhiteSpace())
                {
                    await NavigationUtils.GoToTicketPage(Page, userStatus.RefNo, RefNoType.ForgotPinActivate);
                }
                else
                {
                    var detailPage = BuildForgotPinInactiveVerifyPage(userStatus);
                    if (detailPage != null)
                    {
                        await Page.Navigation.PushAsync(detailPage);
                    }
                    else
                    {
                        await ErrorUtils.PopupUnexcpectedError(Page);
                    }
                }
            }
        }

        /// <summary>
        /// Used for the M0645 reply. A true result from the dialog opens the unauthenticated
        /// edit-mobile page for the CASAWOCard register type. A false result asks the server for a
        /// ticket, and the ticket page opens only for a non-null, non-error reply with a non-blank
        /// RefNo.
        /// </summary>
        private async Task ProcessChangeMobileCASAWOCardQuestion(UserStatusEntity userStatus)
        {
            if (await Page.SafeCustomDisplayAlertNoWaitingSign("", userStatus.ErrorMessage, LoginResources.change_mobile_button, 
                LoginResources.ok, false, DestructionPosition.Right))
            {
                await Page.SafePushAsync(new EditMobilePage(EditMobilePage.ChangeMobileFlow.Unauthen, RegisterType.CASAWOCard));
            }
            else
            {
                var entity = await PrinoMex.Current.Connection.GenTicketForgotPinCASAwoCard();
                if (entity == null || entity.IsError() || entity.RefNo.IsNullOrWhiteSpace())
                {
                    await Page.SafeShowErrorDialog(entity);
                }
                else
                {
                    await NavigationUtils.GoToTicketPage(Page, entity.RefNo, RefNoType.ForgotPin);
                }
            }
        }

        /// <summary>
        /// Returns null when VerifyIdentityCallbackHelper has no forgot-PIN callback for the
        /// reply's UserType cast to RegisterType; the caller turns that null into the
        /// unexpected-error popup.
        /// </summary>
        private Page BuildForgotPinDetailPage(UserStatusEntity userStatus)
        {
            var callback = VerifyIdentityCallbackHelper.GetForgotPinVerifyIdentityCallback((RegisterType)userStatus.UserType);

            if (callback != null)
            {
                // This handler runs when the verify page reports no debit card info. It requests a
                // ticket through GenTicketCASAwoCard under a waiting sign on the page it is given,
                // then opens the ticket page as ForgotPin. The empty catch keeps the waiting sign
                // removal reachable.
                var verifyIdentityParam = BuildVerifyIdentityParam(userStatus, callback, async (page) => {
                    FullWaitingSign.ShowWaitingSign(page);
                    try
                    {
                        var result = await connection.GenTicketCASAwoCard();
                        if (result == null || result.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                        }
                        else
                        {
                            await NavigationUtils.GoToTicketPage(page, result.RefNo, RefNoType.ForgotPin);
                        }
                    }
                    catch
                    {

                    }
                    FullWaitingSign.RemoveWaitingSign(page);
                });
                // The account info analytics event fires on every appearance of the built page,
                // using the user type from the server reply.
                verifyIdentityParam.PageAppearing += (sender, e) => {
                    LoginAnalyticHelper.PostPageForgotPinAccountInfo((RegisterType?)userStatus.UserType);
                };
                return NavigationUtils.InitializePage<ForgotPinDetailPage, VerifyIdentityViewModel<OTPEntity>>(verifyIdentityParam);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Built the same way as BuildForgotPinDetailPage, but with the inactive-user callback, a
        /// VerifyIdentityPage, ForgotPinActivate tickets and the activate analytics event.
        /// </summary>
        private Page BuildForgotPinInactiveVerifyPage(UserStatusEntity userStatus)
        {
            var callback = VerifyIdentityCallbackHelper.GetForgotPinInactiveVerifyIdentityCallback((RegisterType)userStatus.UserType);

            if (callback != null)
            {
                var verifyIdentityParam = BuildVerifyIdentityParam(userStatus, callback, async (page) => {
                    FullWaitingSign.ShowWaitingSign(page);
                    try
                    {
                        var result = await connection.GenTicketCASAwoCard();
                        if (result == null || result.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                        }
                        else
                        {
                            await NavigationUtils.GoToTicketPage(page, result.RefNo, RefNoType.ForgotPinActivate);
                        }
                    }
                    catch
                    {

                    }
                    FullWaitingSign.RemoveWaitingSign(page);
                });
                verifyIdentityParam.PageAppearing += (sender, e) => {
                    LoginAnalyticHelper.PostPageActivateUserAccountInfo((RegisterType?)userStatus.UserType);
                };
                return NavigationUtils.InitializePage<VerifyIdentityPage, VerifyIdentityViewModel<OTPEntity>>(verifyIdentityParam);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Prefills citizen ID and date of birth from the server reply, not from what the user
        /// typed. The date text comes from the yyyyMMdd and dd/MM/yyyy patterns passed to
        /// ToDateTimeStringCustomFormat.
        /// </summary>
        private VerifyIdentityParam<OTPEntity> BuildVerifyIdentityParam(UserStatusEntity userStatus, IVerifyIdentityCallback<OTPEntity> callback,
            System.Func<Page, Task> funcNoDebitCardInfoExecute)
        {
            var verifyIdentityParam = new VerifyIdentityParam<OTPEntity>()
            {
                CitizenID = userStatus.CitizenID,
                DateOfBirthText = userStatus.DateOfBirth.ToDateTimeStringCustomFormat("yyyyMMdd", "dd/MM/yyyy")
            };

            verifyIdentityParam.MappingParamByVeirfyCallback(callback);

            // The account info argument is dropped, and only the page reaches the supplied
            // function.
            verifyIdentityParam.NoDebitCardInfoExecute += (page, accountInfo) => {
                return funcNoDebitCardInfoExecute.Invoke(page);
            };

            // ConfigureParam runs last, so the callback receives the param with the mapping done
            // and the no-debit-card handler already attached.
            if (callback != null)
            {
                callback.ConfigureParam(verifyIdentityParam);
            }

            return verifyIdentityParam;

        }

        #endregion

    }
}
