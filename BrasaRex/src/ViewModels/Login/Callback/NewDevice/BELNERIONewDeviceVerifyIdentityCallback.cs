/*
 * Supplies the BELNERIO version of the identity check used for a new-device login on an inactive
 * account: form settings, the no-email visibility and validators, the verify request, and handling
 * of its result. The request combines the form's postcode, mobile number, date of birth and
 * citizen ID with the user type from the earlier new-device result. It goes to
 * VerifyInfoForNewDeviceInactive, and the answer is passed to LoginHelper together with that same
 * earlier result.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using BrasaRex.Views.Login;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Login.Callback.NewDevice
{
    /// <summary>
    /// New-device verification form for BELNERIO customers whose device is inactive; it can show
    /// one popup message when the page first appears.
    /// </summary>
    public class BELNERIONewDeviceVerifyIdentityCallback : IVerifyIdentityCallback<CustomerInfoEntity>, IVisibilityConfigurator, IRequiredValidator, IDataValidator
    {
        private readonly NewDeviceOTPEntity verifyNewDeviceResult;
        private readonly string popupMessage;
        /// <summary>
        /// Set after the first alert, so the message shows at most once per instance even if
        /// PageAppearing is raised again.
        /// </summary>
        private bool isPopupShown;

        public BELNERIONewDeviceVerifyIdentityCallback(NewDeviceOTPEntity verifyNewDeviceResult, string popupMessage)
        {
            this.verifyNewDeviceResult = verifyNewDeviceResult;
            this.popupMessage = popupMessage;
        }

        public void ConfigureParam(VerifyIdentityParam<CustomerInfoEntity> param)
        {
            param.IsUseBELNERIOCaption = true;

            // A message with no visible text attaches no handler, so no popup is shown at all.
            if (!popupMessage.IsNullOrWhiteSpace())
            {
                param.PageAppearing += (sender, e) =>
                {
                    // The sender must be a Page for the alert to show; any other sender leaves the
                    // flag unset, so a later raise can still show it.
                    if (sender is Page page && !isPopupShown)
                    {
                        page.SafeDisplayAlert(string.Empty, popupMessage, StringResources.error_button_ok);
                        isPopupShown = true;
                    }
                };
            }
        }

        public void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new BELNERIONoEmailVisibilityConfigurator().ConfigureVisibility(accountInfo);
        }

        public bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIONoEmailRequiredValidator().HasNoEmptyRequiredField(accountInfo, page);
        }

        public Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIONoEmailDataValidator().ValidateData(accountInfo, page);
        }

        public Task<CustomerInfoEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            // RegisterType comes from the earlier new-device result rather than a fixed value, and
            // the date of birth is sent with the pattern yyyyMMdd, so 15 March 1990 reads
            // 19900315.
            var request = new RegisterInfoEntity
            {
                RegisterType = verifyNewDeviceResult.UserType.Value,
                Postcode = accountInfo.PostalCode.Value,
                MobileNo = accountInfo.MobileNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value
            };

            return PrinoMex.Current.Connection.VerifyInfoForNewDeviceInactive(request);
        }

        public Task HandleServiceVerifyResult(CustomerInfoEntity verifyResult, Page page)
        {
            // Passes the BELNERIO-specific remark text and the original new-device result so the
            // handler can choose what to do next.
            return LoginHelper.HandleNewDeviceVerifyInfoResult(page, verifyResult, RegisterResources.register_new_remark_belrerel_auto, verifyNewDeviceResult);
        }
    }
}
