/*
 * Verifies identity for a mobile-number change by credit card. It sets the card-number
 * placeholder, applies the credit-card visibility, required-field and data validators, and builds
 * the entity the base class sends. That entity carries card number, expiry, date of birth and
 * citizen ID. Caching and result handling both come from the base class.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using BrasaRex.Views.UserProfile.ChangeMobile;
using Xamarin.Forms;
using static BrasaRex.Views.UserProfile.ChangeMobile.EditMobilePage;
namespace BrasaRex.ViewModels.Login.Callback.ChangeMobile
{
    /// <summary>
    /// Change-mobile check by credit card under the fixed ELVELIAOffline register type. Result
    /// handling comes from the base class.
    /// </summary>
    public class CreditCardChangeMobileVerifyIdentityCallback : BaseChangeMobileVerifyIdentityCallback
    {
        /// <summary>
        /// The register type passed here is written into every entity this class builds.
        /// </summary>
        public CreditCardChangeMobileVerifyIdentityCallback(ChangeMobileFlow flow, string changeMobileOnSubmitMessagingTag) : base(RegisterType.ELVELIAOffline, flow, changeMobileOnSubmitMessagingTag)
        {
        }

        public override void ConfigureParam(VerifyIdentityParam<ResultEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.credit_card_no;
        }

        public override void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            // The same configurator, created with the same false argument, is used by the
            // credit-card first-login callback.
            new CreditCardVisibilityConfigurator(false)
                .ConfigureVisibility(accountInfo);
        }

        public override bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new CreditCardRequiredValidator()
                .HasNoEmptyRequiredField(accountInfo, page);
        }

        public override System.Threading.Tasks.Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new CreditCardDataValidator()
                .ValidateData(accountInfo, page);
        }

        private protected override RegisterInfoEntity GetInfoToVerify(AccountInfoViewModel accountInfo)
        {
            // This entity has no mobile number or postcode. The card number passes through
            // RemoveChar('-'), while the expiry is sent as the view model holds it. The base class
            // compares the entity with its last request.
            return new RegisterInfoEntity()
            {
                RegisterType = (int)registerType,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ExpireDate = accountInfo.CreditCardExpire.Value,
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value,
            };
        }
    }
}
