/*
 * Maps registration screens and failures to analytics calls. Each method picks a flow tag from the
 * registration type, either derived from a RegisterProduct through ToRegisterType or passed in
 * directly, and forwards a fixed screen or event name to Common.AnalyticExtension.PostPage or
 * PostEvent. A type with no matching case in a switch posts nothing, so several screens are
 * reported for only some flows. Failure methods first turn the response entity into an event value
 * with GetFailEventValue. The class keeps no state; the flow-tag constants are the only shared
 * data.
 */
using System;
using BrasaRex.DTO;

namespace BrasaRex.Views.Register
{
    public class RegisterAnalyticHelper
    {
        /// <summary>
        /// Flow tags go in the first argument of every post. Each registration type maps to one of
        /// them, so the same screen name is reported under a different tag for each flow.
        /// </summary>
        const string RegisterFlowTag = "NewRegistration";
        const string DebitFlowTag = "NewRegistrationByDebitCard";
        const string ELVELIAFlowTag = "NewRegistrationByCreditCard";
        const string BELNERIOFlowTag = "NewRegistrationByAutoLoan";
        const string AccountFlowTag = "NewRegistrationWithoutDebitCard";
        const string TempUserFlowTag = "NewRegistrationByTempUser";

        #region Start
        /// <summary>
        /// Every member is static, and this private constructor stops other code from creating
        /// instances.
        /// </summary>
        RegisterAnalyticHelper() { }
        public static void PostPageTAndC() => Common.AnalyticExtension.PostPage(RegisterFlowTag, "NewRegistrationTAndC");
        public static void PostPageProductType() => Common.AnalyticExtension.PostPage(RegisterFlowTag, "NewRegistrationProductType");
        /// <summary>
        /// The selected type's enum member name is sent as the element value; for example,
        /// RegisterType.CASA is sent as "CASA".
        /// </summary>
        public static void PostElementProductTypeChanged(RegisterType? type) => Common.AnalyticExtension.PostElement(RegisterFlowTag, "SelectRegistrationAccountType", type.ToString());
        #endregion

        #region Debit

        /// <summary>
        /// CASAWOCard differs from the other cases here: it uses AccountFlowTag and the screen name
        /// "NewRegistrationPersonalInformation", while the other three cases share
        /// "NewPersonalInformation". Any other type posts nothing.
        /// </summary>
        public static void PostPagePersonalInfo(RegisterProduct? product)
        {
            switch (product.ToRegisterType())
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostPage(DebitFlowTag, "NewPersonalInformation"); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostPage(ELVELIAFlowTag, "NewPersonalInformation"); break;
                case RegisterType.BELNERIO: Common.AnalyticExtension.PostPage(BELNERIOFlowTag, "NewPersonalInformation"); break;                    
                case RegisterType.CASAWOCard: Common.AnalyticExtension.PostPage(AccountFlowTag, "NewRegistrationPersonalInformation"); break;                                       
            }
        }

        /// <summary>
        /// Only CASA, ELVELIAOffline and BELNERIO are handled, so a CASAWOCard product posts no OTP
        /// page.
        /// </summary>
        public static void PostPageConfirmOtp(RegisterProduct? product)
        {
            switch (product.ToRegisterType())
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostPage(DebitFlowTag, "NewRegistrationConfirmOtp"); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostPage(ELVELIAFlowTag, "NewRegistrationConfirmOtp"); break;
                case RegisterType.BELNERIO: Common.AnalyticExtension.PostPage(BELNERIOFlowTag, "NewRegistrationConfirmOtp"); break;
            }
        }

        /// <summary>
        /// Only CASA and ELVELIAOffline post this page; BELNERIO and CASAWOCard fall through the
        /// switch without a call.
        /// </summary>
        public static void PostPageSelectAccount(RegisterProduct? product)
        {
            switch (product.ToRegisterType())
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostPage(DebitFlowTag, "NewRegistrationSelectAccount"); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostPage(ELVELIAFlowTag, "NewRegistrationSelectAccount"); break;                
            }
        }

        /// <summary>
        /// Handles the same two types as PostPageSelectAccount; any other type posts nothing.
        /// </summary>
        public static void PostPageAccounListConfirm(RegisterProduct? product)
        {
            switch (product.ToRegisterType())
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostPage(DebitFlowTag, "NewRegistrationAccountListConfirm"); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostPage(ELVELIAFlowTag, "NewRegistrationAccountListConfirm"); break;
            }
        }

        /// <summary>
        /// From this screen on, CASAWOCard is reported under TempUserFlowTag, not the
        /// AccountFlowTag used for its personal-information page. The PIN, touch ID and welcome
        /// methods below use the same mapping.
        /// </summary>
        public static void PostPagePinInstruction(RegisterProduct? product)
        {
            switch (product.ToRegisterType())
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostPage(DebitFlowTag, "NewRegistrationPinInstruction"); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostPage(ELVELIAFlowTag, "NewRegistrationPinInstruction"); break;
                case RegisterType.BELNERIO: Common.AnalyticExtension.PostPage(BELNERIOFlowTag, "NewRegistrationPinInstruction"); break;                    
                case RegisterType.CASAWOCard: Common.AnalyticExtension.PostPage(TempUserFlowTag, "NewRegistrationPinInstruction"); break;                
            }
        }

        /// <summary>
        /// Uses the same four-way mapping as PostPagePinInstruction, with the screen name
        /// "NewRegistrationSetPin".
        /// </summary>
        public static void PostPageSetPin(RegisterProduct? product)
        {
            switch (product.ToRegisterType())
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostPage(DebitFlowTag, "NewRegistrationSetPin"); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostPage(ELVELIAFlowTag, "NewRegistrationSetPin"); break;
                case RegisterType.BELNERIO: Common.AnalyticExtension.PostPage(BELNERIOFlowTag, "NewRegistrationSetPin"); break;                    
                case RegisterType.CASAWOCard: Common.AnalyticExtension.PostPage(TempUserFlowTag, "NewRegistrationSetPin"); break;                
            }
        }

        /// <summary>
        /// Uses the same four-way mapping as PostPageSetPin; only the screen name differs.
        /// </summary>
        public static void PostPageConfirmPin(RegisterProduct? product)
        {
            switch (product.ToRegisterType())
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostPage(DebitFlowTag, "NewRegistrationConfirmPin"); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostPage(ELVELIAFlowTag, "NewRegistrationConfirmPin"); break;
                case RegisterType.BELNERIO: Common.AnalyticExtension.PostPage(BELNERIOFlowTag, "NewRegistrationConfirmPin"); break;                    
                case RegisterType.CASAWOCard: Common.AnalyticExtension.PostPage(TempUserFlowTag, "NewRegistrationConfirmPin"); break;                
            }
        }

        /// <summary>
        /// Uses the same four-way mapping, again sending CASAWOCard to TempUserFlowTag.
        /// </summary>
        public static void PostPageEnableTouchId(RegisterProduct? product)
        {
            switch (product.ToRegisterType())
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostPage(DebitFlowTag, "NewRegistrationEnableTouchId"); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostPage(ELVELIAFlowTag, "NewRegistrationEnableTouchId"); break;
                case RegisterType.BELNERIO: Common.AnalyticExtension.PostPage(BELNERIOFlowTag, "NewRegistrationEnableTouchId"); break;                    
                case RegisterType.CASAWOCard: Common.AnalyticExtension.PostPage(TempUserFlowTag, "NewRegistrationEnableTouchId"); break;                
            }
        }

        /// <summary>
        /// Uses the same four-way mapping as the touch ID prompt, with the success screen name.
        /// </summary>
        public static void PostPageTouchIdSuccess(RegisterProduct? product)
        {
            switch (product.ToRegisterType())
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostPage(DebitFlowTag, "NewRegistrationTouchIdSuccess"); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostPage(ELVELIAFlowTag, "NewRegistrationTouchIdSuccess"); break;
                case RegisterType.BELNERIO: Common.AnalyticExtension.PostPage(BELNERIOFlowTag, "NewRegistrationTouchIdSuccess"); break;                    
                case RegisterType.CASAWOCard: Common.AnalyticExtension.PostPage(TempUserFlowTag, "NewRegistrationTouchIdSuccess"); break;                
            }
        }

        /// <summary>
        /// Uses the same four-way mapping as the other late-flow screens; no other type posts a
        /// welcome page.
        /// </summary>
        public static void PostPageWelcome(RegisterProduct? product)
        {
            switch (product.ToRegisterType())
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostPage(DebitFlowTag, "NewRegistrationWelcome"); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostPage(ELVELIAFlowTag, "NewRegistrationWelcome"); break;
                case RegisterType.BELNERIO: Common.AnalyticExtension.PostPage(BELNERIOFlowTag, "NewRegistrationWelcome"); break;                    
                case RegisterType.CASAWOCard: Common.AnalyticExtension.PostPage(TempUserFlowTag, "NewRegistrationWelcome"); break;                
            }
        }
        #endregion

        #region Temp User

        /// <summary>
        /// The flow tag is also passed as the page name, so this page is posted as
        /// "NewRegistrationByTempUser" under the tag of the same name.
        /// </summary>
        public static void PostPageTAndCTempUser() => Common.AnalyticExtension.PostPage(TempUserFlowTag, TempUserFlowTag);

        /// <summary>
        /// This is the only method in the Temp User region that posts under AccountFlowTag; the
        /// others use TempUserFlowTag.
        /// </summary>
        public static void PostPageNoDebitCardTicket() => Common.AnalyticExtension.PostPage(AccountFlowTag, "NewRegistrationNoDebitCardReferenceCode");

        public static void PostPageLoginTempPassword() => Common.AnalyticExtension.PostPage(TempUserFlowTag, "NewRegistrationTempUserInformation");

        public static void PostPageVerifyPassbookOrODLimit() => Common.AnalyticExtension.PostPage(TempUserFlowTag, "NewRegistrationTempUserVerifyAccount");
        #endregion

        #region Fail
        /// <summary>
        /// Takes the registration type directly, not a product. The event value is computed once
        /// before the switch, so GetFailEventValue runs even when the type matches no case. Each
        /// flow has its own event name, and CASAWOCard is reported under AccountFlowTag.
        /// </summary>
        public static void PostEventVerifyAccountInfoOrPersonalFail(RegisterType? type, BaseEntity entity)
        {
            string eventValue = Common.AnalyticExtension.GetFailEventValue(entity);
            switch (type)
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostEvent(DebitFlowTag, "RegistrationDebitCardVerifyFail", eventValue); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostEvent(ELVELIAFlowTag, "RegistrationCreditCardVerifyFail", eventValue); break;
                case RegisterType.BELNERIO: Common.AnalyticExtension.PostEvent(BELNERIOFlowTag, "RegistrationAutoLoanVerifyFail", eventValue); break;
                case RegisterType.CASAWOCard: Common.AnalyticExtension.PostEvent(AccountFlowTag, "RegistrationNonDebitCardFail", eventValue); break;
            }
        }

        /// <summary>
        /// Unlike PostEventVerifyAccountInfoOrPersonalFail, GetFailEventValue is called inside each
        /// case, so it runs only for a handled type. Every flow uses the event name
        /// "NewRegistrationFail", and CASAWOCard is reported under TempUserFlowTag here.
        /// </summary>
        public static void PostEventRegisterFail(RegisterType? type, BaseEntity entity)
        {
            switch (type)
            {
                case RegisterType.CASA: Common.AnalyticExtension.PostEvent(DebitFlowTag, "NewRegistrationFail", Common.AnalyticExtension.GetFailEventValue(entity)); break;
                case RegisterType.ELVELIAOffline: Common.AnalyticExtension.PostEvent(ELVELIAFlowTag, "NewRegistrationFail", Common.AnalyticExtension.GetFailEventValue(entity)); break;
                case RegisterType.BELNERIO: Common.AnalyticExtension.PostEvent(BELNERIOFlowTag, "NewRegistrationFail", Common.AnalyticExtension.GetFailEventValue(entity)); break;
                case RegisterType.CASAWOCard: Common.AnalyticExtension.PostEvent(TempUserFlowTag, "NewRegistrationFail", Common.AnalyticExtension.GetFailEventValue(entity)); break;
            }
        }

        /// <summary>
        /// Always posts under TempUserFlowTag, whatever the registration type, with the entity
        /// turned into the event value.
        /// </summary>
        public static void PostEventVerifyTempPasswordFail(BaseEntity entity) => Common.AnalyticExtension.PostEvent(TempUserFlowTag, "RegistrationTempUserVerifyInformationFail", Common.AnalyticExtension.GetFailEventValue(entity));

        /// <summary>
        /// Like PostEventVerifyTempPasswordFail, this has a fixed tag; only the event name differs,
        /// marking the account-verification step.
        /// </summary>
        public static void PostEventVerifyPassbookOrODLimitFail(BaseEntity entity) => Common.AnalyticExtension.PostEvent(TempUserFlowTag, "RegistrationTempUserVerifyAccountFail", Common.AnalyticExtension.GetFailEventValue(entity));
        #endregion

        /// <summary>
        /// Wraps PostPagePinInstruction in an Action that captures the product given here. Nothing
        /// is posted until the caller invokes the action, and each invocation posts the page again.
        /// </summary>
        public static Action GetPostPagePinInstructionAction(RegisterProduct? product) => new Action(() => { PostPagePinInstruction(product); });
    }
}
