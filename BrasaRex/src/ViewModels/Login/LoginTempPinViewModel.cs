/*
 * Handles login with a temporary PIN. The user enters an account number and a temporary PIN, each
 * masked as it is typed. Next checks the PIN length, sends both values to VerifyTempPIN and routes
 * the answer to an OTP page, a locked-OTP handler, a force-update page or an error dialog.
 * Constructing the view model also replaces the static LoginHelper.CurrentNewDeviceLoginCallback
 * with a "ForgotPin" callback.
 */
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.Views;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login.Callback;
using BrasaRex.Views.Login;
using BrasaRex.Views.Register;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BrasaRex.ViewModels.Login
{
    public class LoginTempPinViewModel : ViewModelBase
    {
        #region Properties

        private string tempPIN;
        public string TempPIN
        {
            get => tempPIN;
            set
            {
                // Only characters passing NumberOnlyPredicate are kept, and the text is fitted to
                // a mask built from 'X' and 6.
                UpdateMaskedProperty(
                    ref tempPIN,
                    value,
                    Views.Register.RegisterHelper.NumberOnlyPredicate,
                    Views.Register.RegisterHelper.BuildMaskMaxLength('X', 6));
            }
        }

        private string accountNo;
        public string AccountNo
        {
            get => accountNo;
            set
            {
                // Uses the passport character rule rather than digits only, with a mask built from
                // 'X' and 16.
                UpdateMaskedProperty(
                    ref accountNo,
                    value,
                    Views.Register.RegisterHelper.PassportPredicate,
                    Views.Register.RegisterHelper.BuildMaskMaxLength('X', 16));
            }
        }

        public ICommand EntryTempPasswordShowErrorCommand { get; set; }
        #endregion

        public LoginTempPinViewModel()
        {
            // The static callback is replaced as soon as the view model is constructed, before the
            // user enters anything.
            Views.Login.LoginHelper.CurrentNewDeviceLoginCallback = new NewDeviceLoginCallback("ForgotPin");
        }

        public override async void NextExecute()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            FullWaitingSign.ShowWaitingSign(this.Page);
            try
            {
                var isValidInput = await ValidateInput();

                if (isValidInput == true)
                {
                    var otpEntity = await CallServiceVerifyTempPIN();

                    await HandleVerifyTempPINResult(otpEntity);
                }
            }
            catch (Exception ex)
            {
            }

            // Reached after the try block whether it succeeded, stopped at validation or threw, so
            // the waiting sign and busy flag are reset on each of those paths.
            FullWaitingSign.RemoveWaitingSign(this.Page);

            IsBusy = false;

        }

        public override bool CanNextExecute()
        {
            // Dashes are stripped before the blank check, so an account entry such as "--" counts
            // as empty and keeps Next disabled.
            return !(AccountNo.RemoveChar('-').IsNullOrEmptyOrWhiteSpace() || TempPIN.IsNullOrEmptyOrWhiteSpace());
        }

        #region Private Method

        private async Task<bool> ValidateInput()
        {
            if (await ValidateTempPassword() == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both masked setters go through here. GetMaskText builds the new text from the stored old
        /// text and the incoming value, and that masked result, not the raw input, is what gets
        /// stored.
        /// </summary>
        private void UpdateMaskedProperty(
            ref string storage,
            string value,
            Predicate<char> predicate,
            string mask,
            [CallerMemberName] string propertyName = null)
        {
            // The whole entry is re-masked on every change, not just the new characters.
            var newValue = Views.Register.RegisterHelper.GetMaskText(
                oldText: storage,
                newText: value,
                isValidChar: predicate,
                maskPattern: mask,
                charInMask: 'X',
                addDelimiterAtTheEnd: true);

            SetProperty(ref storage, newValue, propertyName);

            // Raises a change for NextCommand after each edit, so views bound to it re-read the
            // command as the two fields change.
            OnPropertyChanged(nameof(NextCommand));
        }
        private const int MinLengthTempPassword = 6;

        private async Task<bool> ValidateTempPassword()
        {
            // Example: "12345" has length 5, which is less than 6. The entry error is shown, an
            // alert is raised and Next stops before any service call.
            if (TempPIN.Length < MinLengthTempPassword)
            {
                EntryTempPasswordShowErrorCommand.Execute(true);
                await Page.DisplayAlert(RegisterResources.ErrorAlertMessage, LoginResources.validate_username_password_error, RegisterResources.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Return 'NULL' if error
        /// </summary>
        /// <returns></returns>
        private async Task<TempPinOTPEntity> CallServiceVerifyTempPIN()
        {
            return await connection.VerifyTempPIN(AccountNo, TempPIN);
        }

        private async Task HandleVerifyTempPINResult(TempPinOTPEntity otpEntity)
        {
            if (otpEntity == null)
            {
                await ErrorUtils.ShowErrorDialog(Page, otpEntity);
            }
            else if (otpEntity.IsError())
            {
                // Error code "M0293" needs a user type to choose the register type passed to the
                // locked-OTP handler. Without one, only the unexpected-error popup is shown.
                if (otpEntity.ErrorCode == "M0293")
                {
                    if (otpEntity.UserType.HasValue == false)
                    {
                        await ErrorUtils.PopupUnexcpectedError(Page);
                        return;
                    }

                    await Views.Login.LoginHelper.HandleOtpLockedUnauthenBeforeEnterOtpPage(Page,
                        (RegisterType)otpEntity.UserType.Value,
                        ticketRefNo: otpEntity.RefNo,
                        otpCallback: new ForgotPinOTPCallback(
                            SetPinCallback.SetPinFlow.TempPinForgotPin,
                            userType: (RegisterType)otpEntity.UserType.Value,
                            useOldUnlockOTP: false));
                }
                else if (otpEntity.ErrorCode == "M0363")
                {
                    // Error code "M0363" opens the force-update page instead of the error dialog.
                    await NavigationUtils.GoToForceUpdateAppPage(Page);
                }
                else
                {
                    await ExtentionStaticClass.SafeShowErrorDialog(Page, otpEntity);
                }
            }
            else
            {
                // On success, the OTP page gets the entity and a forgot-PIN callback in the
                // TempPinForgotPin flow, typed by the returned user type.
                await Views.Login.LoginHelper.GoToOtpPage(Page,
                    otpEntity,
                    callback: new ForgotPinOTPCallback(
                        setPinFlow: SetPinCallback.SetPinFlow.TempPinForgotPin,
                        userType: (RegisterType)otpEntity.UserType.Value,
                        useOldUnlockOTP: false));
            }
        }
        #endregion
    }
}
