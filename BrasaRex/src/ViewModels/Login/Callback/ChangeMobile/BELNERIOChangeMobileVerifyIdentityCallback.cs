/*
 * Supplies the BELNERIO variant of the change-mobile identity check, in which postcode, mobile
 * number, date of birth and citizen ID are verified without an email field. The base class runs
 * the service call and keeps a result that no handler dealt with. This subclass chooses the
 * caption, the visibility and validator objects, the entity sent, and which helper handles the
 * result. A fresh configurator or validator is created on each call, so none of them keeps state
 * between calls.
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
    /// Change-mobile identity check using postcode, mobile number, date of birth and citizen ID,
    /// under the fixed BELNERIO register type.
    /// </summary>
    public class BELNERIOChangeMobileVerifyIdentityCallback : BaseChangeMobileVerifyIdentityCallback
    {
        /// <summary>
        /// The register type is fixed here. The base class stores it, and it is later written into
        /// the entity and passed to the shared result handler.
        /// </summary>
        public BELNERIOChangeMobileVerifyIdentityCallback(ChangeMobileFlow flow, string changeMobileOnSubmitMessagingTag) : base(RegisterType.BELNERIO, flow, changeMobileOnSubmitMessagingTag)
        {
        }

        public override void ConfigureParam(VerifyIdentityParam<ResultEntity> param)
        {
            param.IsUseBELNERIOCaption = true;
        }

        public override void ConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            new BELNERIONoEmailVisibilityConfigurator()
                .ConfigureVisibility(accountInfo);
        }

        public override bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIONoEmailRequiredValidator()
                .HasNoEmptyRequiredField(accountInfo, page);
        }

        public override System.Threading.Tasks.Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            return new BELNERIONoEmailDataValidator()
                .ValidateData(accountInfo, page);
        }

        private protected override RegisterInfoEntity GetInfoToVerify(AccountInfoViewModel accountInfo)
        {
            // The base class compares this entity with the last one it sent to decide whether to
            // replay a stored result, so every field set here takes part in that check.
            return new RegisterInfoEntity()
            {
                RegisterType = (int)registerType,
                Postcode = accountInfo.PostalCode.Value,
                MobileNo = accountInfo.MobileNo.Value.RemoveChar('-'),
                DateOfBirth = accountInfo.DateOfBirth.Value.Date.ToDateTimeStringCustomFormat("yyyyMMdd"),
                CitizenID = accountInfo.CitizenID.Value,
            };
        }

        public override System.Threading.Tasks.Task<bool> ExecuteHandleChangeMobileVerifyInfoResult(ResultEntity verifyResult, Page page)
        {
            // In the NoExisitingMobile flow the result goes to the app-form handler, which takes
            // only the result and page. Every other flow uses the shared handler with flow, type
            // and tag. Either way, the returned bool tells the base class whether to keep the
            // result.
            if (Flow == ChangeMobileFlow.NoExisitingMobile)
            {
                return ChangeMobileHelper.HandleChangeMobileVerifyInfoResultBELNERIOAppForm(verifyResult, page);
            }

            return ChangeMobileHelper.HandleChangeMobileVerifyInfoResult(
                verifyResult,
                page,
                Flow,
                registerType,
                changeMobileOnSubmitMessagingTag
            );
        }
    }
}
