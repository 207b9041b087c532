/*
 * Supplies the credit-card steps of a new-device verify-identity screen, built from an earlier
 * NewDeviceOTPEntity and an optional popup message. ConfigureParam sets the credit-card
 * placeholder and, if the message is not blank, shows it once as an alert when the page appears.
 * The credit-card visibility configurator and validators handle the form. CallServiceVerify sends
 * card number, expiry, birth date and citizen ID to VerifyInfoForNewDeviceInactive, and the
 * CustomerInfoEntity reply goes to HandleNewDeviceVerifyInfoResult with the credit-card remark
 * text and the same earlier result.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using BrasaRex.Views.Login;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback.NewDevice
{
    public class CreditCardNewDeviceVerifyIdentityCallback : IVerifyIdentityCallback<CustomerInfoEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        /// <summary>
        /// Used twice: its UserType becomes the request's register type, and the whole object is
        /// passed on to the result handler.
        /// </summary>
        private readonly NewDeviceOTPEntity verifyNewDeviceResult;
        private readonly string popupMessage;
        /// <summary>
        /// Set after the first alert and never reset, so later PageAppearing events on the same
        /// instance show nothing.
        /// </summary>
        private bool isPopupShown;

        public CreditCardNewDeviceVerifyIdentityCallback(NewDeviceOTPEntity verifyNewDeviceResult, string popupMessage)
        {
            this.verifyNewDeviceResult = verifyNewDeviceResult;
            this.popupMessage = popupMessage;
        }

        public void ConfigureParam(VerifyIdentityParam<CustomerInfoEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.credit_card_no;

            // A null, empty or whitespace message leaves the page event untouched.
            if (!popupMessage.IsNullOrWhiteSpace())
            {
                param.PageAppearing += (sender, e) =>
                {
                    if (sender is Page page && !isPopupShown)
                    {
                        page.SafeDisplayAlert("", popupMessage, StringResources.error_button_ok);
                        isPopupShown = true;
                    }
                };
            }
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new CreditCardVisibilityConfigurator(isCitizenShowUpper: false).ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new CreditCardRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new CreditCardDataValidator().ValidateData(accountInfo, page);
        }

        public Task<CustomerInfoEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // The register type comes from the earlier new-device result rather than a fixed
            // value. The expiry is sent exactly as entered, while the card number goes through
            // RemoveChar('-') and the birth date is formatted as yyyyMMdd.
            var verifyInfo = new RegisterInfoEntity
            {
                RegisterType = verifyNewDeviceResult.UserType.Value,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ExpireDate = accountInfo.CreditCardExpire.Value,
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            return PrinoMex.Current.Connection.VerifyInfoForNewDeviceInactive(verifyInfo);
        }

        public Task HandleServiceVerifyResult(CustomerInfoEntity verifyResult, Page page)
        {
            return LoginHelper.HandleNewDeviceVerifyInfoResult(page, verifyResult, RegisterResources.register_new_remark_credit_card, verifyNewDeviceResult);
        }
    }
}
