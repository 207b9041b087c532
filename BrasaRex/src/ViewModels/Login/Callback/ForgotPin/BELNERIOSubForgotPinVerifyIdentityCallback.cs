/*
 * Supplies the steps of a BELNERIO verify-identity screen that serves two flows, chosen at
 * construction: with isLoginPinUserLock set, the request goes to VerifyInfoUnlockUser, otherwise
 * to VerifyInfoForgotPin. Either way it uses the full BELNERIO visibility and validators, the
 * request carries postcode, email, mobile number, birth date and citizen ID, and the OTPEntity
 * reply goes to HandleSubForgotPinVerifyInfoResult. When a popup message is given, ConfigureParam
 * hooks the page's appearing event so the message is shown as an alert at most once per callback
 * instance, tracked by isPopupShown.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using BrasaRex.Views.Login;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback.ForgotPin
{
    public class BELNERIOSubForgotPinVerifyIdentityCallback : IVerifyIdentityCallback<OTPEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        private readonly RegisterType registerType;
        /// <summary>
        /// Defaults to false, which selects the forgot-PIN service in CallServiceVerify. Passing
        /// true switches the same request to the unlock service.
        /// </summary>
        private readonly bool isLoginPinUserLock;
        private readonly string popupMessage;
        /// <summary>
        /// Starts false and is only ever set to true. The alert therefore appears on the first
        /// PageAppearing event that reaches the handler and never on later ones for this instance.
        /// </summary>
        private bool isPopupShown;

        public BELNERIOSubForgotPinVerifyIdentityCallback(bool isLoginPinUserLock = false, string popupMessage = null)
        {
            registerType = RegisterType.BELNERIO;
            this.isLoginPinUserLock = isLoginPinUserLock;
            this.popupMessage = popupMessage;
        }

        public void ConfigureParam(VerifyIdentityParam<OTPEntity> param)
        {
            param.IsUseBELNERIOCaption = true;

            // A null, empty or whitespace message attaches no handler, so a callback built with
            // the default arguments shows no popup.
            if (!popupMessage.IsNullOrWhiteSpace())
            {
                param.PageAppearing += (sender, e) =>
                {
                    // The alert needs the sender as a Page. The flag is set right after the alert
                    // call and is shared by every handler this instance attaches, so repeated page
                    // appearances still give one alert.
                    if (sender is Page page && !isPopupShown)
                    {
                        page.SafeDisplayAlert("", popupMessage, Resources.StringResources.error_button_ok);
                        isPopupShown = true;
                    }
                };
            }
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new BELNERIOVisibilityConfigurator()
                .ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIORequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIODataValidator().ValidateData(accountInfo, page);
        }

        public Task<OTPEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            var verifyInfo = new RegisterInfoEntity
            {
                RegisterType = (int)registerType,
                Postcode = accountInfo.PostalCode.Value,
                Email = accountInfo.Email.Value,
                MobileNo = accountInfo.MobileNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            if (isLoginPinUserLock)
            {
                // ลืม - ปลดล็อค
                return PrinoMex.Current.Connection.VerifyInfoUnlockUser(verifyInfo);
            }
            else
            {
                // ลืม - ใช้งานแล้ว
                return PrinoMex.Current.Connection.VerifyInfoForgotPin(verifyInfo);
            }
        }

        public Task HandleServiceVerifyResult(OTPEntity verifyResult, Page page)
        {
            return LoginHelper.HandleSubForgotPinVerifyInfoResult(page, verifyResult, registerType);
        }
    }
}
