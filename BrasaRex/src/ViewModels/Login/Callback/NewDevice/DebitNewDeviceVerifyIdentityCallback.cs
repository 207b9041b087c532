/*
 * Supplies the debit-card steps of a new-device verify-identity screen, built from an earlier
 * NewDeviceOTPEntity and an optional popup message. ConfigureParam sets the debit card and account
 * placeholders and turns on the no-debit-card info link. If the message is not blank, it also
 * shows the message once as an alert when the page appears. The debit visibility configurator and
 * validators handle the form. CallServiceVerify sends card number, ATM PIN, account number, birth
 * date and citizen ID to VerifyInfoForNewDeviceInactive, and the CustomerInfoEntity reply goes to
 * HandleNewDeviceVerifyInfoResult with the debit remark text and the same earlier result.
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
    public class DebitNewDeviceVerifyIdentityCallback : IVerifyIdentityCallback<CustomerInfoEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        /// <summary>
        /// Its UserType sets the request's register type, and the whole object is handed to the
        /// result handler.
        /// </summary>
        private readonly NewDeviceOTPEntity verifyNewDeviceResult;
        private readonly string popupMessage;
        /// <summary>
        /// Read and set only by the PageAppearing handler; once true, this instance does not show
        /// the popup again.
        /// </summary>
        private bool isPopupShown;

        public DebitNewDeviceVerifyIdentityCallback(NewDeviceOTPEntity verifyNewDeviceResult, string popupMessage)
        {
            this.verifyNewDeviceResult = verifyNewDeviceResult;
            this.popupMessage = popupMessage;
        }

        public void ConfigureParam(VerifyIdentityParam<CustomerInfoEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.debit_card_no;
            param.AccountNoPlaceHolder = LoginResources.debit_account_no;
            param.IsShowLinkNoDebitCardInfo = true;

            // A null, empty or whitespace message attaches no handler, so no popup is shown.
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
            new DebitVisibilityConfigurator(isCitizenShowUpper: false).ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitDataValidator().ValidateData(accountInfo, page);
        }

        public Task<CustomerInfoEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // The register type is taken from the earlier result. Card and account numbers go
            // through RemoveChar('-'), the ATM PIN is sent as entered, and the birth date is sent
            // as yyyyMMdd.
            var verifyInfo = new RegisterInfoEntity
            {
                RegisterType = verifyNewDeviceResult.UserType.Value,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ATMPIN = accountInfo.AtmPin.Value,
                AccountNo = accountInfo.AccountNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            return PrinoMex.Current.Connection.VerifyInfoForNewDeviceInactive(verifyInfo);
        }

        public Task HandleServiceVerifyResult(CustomerInfoEntity verifyResult, Page page)
        {
            return LoginHelper.HandleNewDeviceVerifyInfoResult(page, verifyResult, RegisterResources.register_new_remark_account_debit_atm, verifyNewDeviceResult);
        }
    }
}
