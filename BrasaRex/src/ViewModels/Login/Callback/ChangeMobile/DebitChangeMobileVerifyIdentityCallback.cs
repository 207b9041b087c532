/*
 * Verifies identity for a mobile-number change by debit card under the CASA register type. It sets
 * the card and account placeholders, shows the link about having no debit card, and applies the
 * debit visibility, required-field and data validators. It builds an entity of card number, ATM
 * PIN, account number, date of birth and citizen ID. The base class sends that entity and handles
 * its result.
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
    public class DebitChangeMobileVerifyIdentityCallback : BaseChangeMobileVerifyIdentityCallback
    {
        /// <summary>
        /// CASA is fixed here, and the inherited handler receives it with the flow and messaging
        /// tag.
        /// </summary>
        public DebitChangeMobileVerifyIdentityCallback(ChangeMobileFlow flow, string changeMobileOnSubmitMessagingTag) : base(RegisterType.CASA, flow, changeMobileOnSubmitMessagingTag)
        {
        }

        public override void ConfigureParam(VerifyIdentityParam<ResultEntity> param)
        {
            param.CardNoPlaceHolder = LoginResources.debit_card_no;
            param.AccountNoPlaceHolder = LoginResources.debit_account_no;
            // Debit variants set this flag, and the credit-card ones leave it unset.
            param.IsShowLinkNoDebitCardInfo = true;
        }

        public override void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new DebitVisibilityConfigurator(false)
                .ConfigureVisibility(accountInfo);
        }

        public override bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitRequiredValidator()
                .HasNoEmptyRequiredField(accountInfo, page);
        }

        public override System.Threading.Tasks.Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new DebitDataValidator()
                .ValidateData(accountInfo, page);
        }

        private protected override RegisterInfoEntity GetInfoToVerify(AccountInfoViewModel accountInfo)
        {
            // The PIN is sent as held. Card and account numbers both go through RemoveChar('-')
            // before sending. Any change to these fields also changes the base class's
            // repeat-request comparison.
            return new RegisterInfoEntity()
            {
                RegisterType = (int)registerType,
                CardNo = accountInfo.CardNo.Value.RemoveChar('-'),
                ATMPIN = accountInfo.AtmPin.Value,
                AccountNo = accountInfo.AccountNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value,
            };
        }
    }
}
