/*
 * Drives the change-mobile identity check for all register types. Subclasses supply the form
 * setup, the validators and the entity to send, and this class calls the service and remembers any
 * result its handler left unhandled. CallServiceVerify builds the entity. If a result is
 * remembered and the new entity equals the last one sent, it returns that result with no service
 * call. Otherwise it saves a clone, clears the remembered result and calls the change-mobile
 * service. HandleServiceVerifyResult must follow the call it answers, because the result it stores
 * is tied to the entity saved by that call.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.AccountInfo.Validation.DataValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredFieldValidator;
using BrasaRex.ViewModels.AccountInfo.Validation.RequiredValidator;
using BrasaRex.ViewModels.AccountInfo.Visibility;
using BrasaRex.Views.UserProfile.ChangeMobile;
using Xamarin.Forms;
using static BrasaRex.Views.UserProfile.ChangeMobile.EditMobilePage;
namespace BrasaRex.ViewModels.Login.Callback.ChangeMobile
{
    public abstract class BaseChangeMobileVerifyIdentityCallback
        : IVerifyIdentityCallback<ResultEntity>,
          IVisibilityConfigurator,
          IRequiredValidator,
          IDataValidator
    {
        /// <summary>
        /// Chooses the service path in VerifyInfoForChangeMobile and the handler branch in
        /// subclasses such as BELNERIO.
        /// </summary>
        public ChangeMobileFlow Flow { get; }
        protected readonly RegisterType registerType;
        protected readonly string changeMobileOnSubmitMessagingTag;
        /// <summary>
        /// Set only when the handler reports a result as unhandled. It is cleared on each fresh
        /// service call, so it only belongs to the last details sent.
        /// </summary>
        private ResultEntity verifyChangeMobileFailedOverLimitResult;
        /// <summary>
        /// Holds the details that the remembered result belongs to. It is the clone taken just
        /// before the last real service call.
        /// </summary>
        private RegisterInfoEntity lastInfoToVerify;

        public BaseChangeMobileVerifyIdentityCallback(RegisterType registerType, ChangeMobileFlow flow, string changeMobileOnSubmitMessagingTag)
        {
            Flow = flow;
            this.registerType = registerType;
            this.changeMobileOnSubmitMessagingTag = changeMobileOnSubmitMessagingTag;
        }

        public abstract void ConfigureParam(VerifyIdentityParam<ResultEntity> param);

        public abstract void ConfigureVisibility(AccountInfoViewModel accountInfo);

        public abstract bool HasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page);

        public async System.Threading.Tasks.Task<ResultEntity> CallServiceVerify(AccountInfoViewModel accountInfo)
        {
            var infoToVerify = GetInfoToVerify(accountInfo);
            // Example: the handler leaves a result unhandled, and the user resubmits the same form
            // unchanged. The stored result is then returned and no request is sent. If any field
            // is changed, the service is called again.
            if (isVerifyChangeMobileFailedOverLimitResultCheckingAndIsTheSame(infoToVerify))
            {
                return verifyChangeMobileFailedOverLimitResult;
            }

            // A clone is kept rather than the entity itself, so the comparison holds the values as
            // they were sent.
            lastInfoToVerify = infoToVerify.Clone();
            // The remembered result is cleared before the call, so it can never stay attached to
            // the new details saved above.
            verifyChangeMobileFailedOverLimitResult = null;
            return await ChangeMobileHelper.VerifyInfoForChangeMobile(
                infoToVerify,
                Flow
            );
        }

        public async System.Threading.Tasks.Task HandleServiceVerifyResult(ResultEntity verifyResult, Page page)
        {
            var isHandled = await ExecuteHandleChangeMobileVerifyInfoResult(verifyResult, page);
            // Only a result reported as unhandled is kept. Because of the clearing in
            // CallServiceVerify, a handled result leaves the field null, and the next submit calls
            // the service again.
            if (!isHandled)
            {
                verifyChangeMobileFailedOverLimitResult = verifyResult;
            }
        }

        private protected abstract RegisterInfoEntity GetInfoToVerify(AccountInfoViewModel accountInfo);

        /// <summary>
        /// Subclasses override this to route some flows to a different handler, as BELNERIO does
        /// for NoExisitingMobile. Its bool decides whether the result gets cached.
        /// </summary>
        public virtual System.Threading.Tasks.Task<bool> ExecuteHandleChangeMobileVerifyInfoResult(ResultEntity verifyResult, Page page)
        {
            return ChangeMobileHelper.HandleChangeMobileVerifyInfoResult(
                verifyResult,
                page,
                Flow,
                registerType,
                changeMobileOnSubmitMessagingTag
            );
        }

        public abstract System.Threading.Tasks.Task<bool> ValidateData(AccountInfoViewModel accountInfo, Page page);

        private bool isVerifyChangeMobileFailedOverLimitResultCheckingAndIsTheSame(RegisterInfoEntity infoToVerify)
        {
            // The null check comes first. On the first call both fields are null, so the
            // comparison with lastInfoToVerify is skipped.
            return 
                verifyChangeMobileFailedOverLimitResult != null 
                && infoToVerify.Equals(lastInfoToVerify);
        }
    }
}
