/*
 * Collects the nine registration fields, each an AccountInfoItem that bundles an input mask, a
 * per-character mask predicate, a required validator and, for most fields, data validators with
 * their own error messages. The constructor forwards each item's change notifications up to this
 * view model so the page can bind through it. Callers reset the form with HideAll,
 * ClearUnshareableData and ClearValidationError. These touch independent state (visibility flags,
 * values and error state), so none of them undoes what another sets.
 */
using BrasaRex.Resources;
using BrasaRex.ViewModels.AccountInfo.Validation;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Register;
using System.Collections.Generic;

namespace BrasaRex.ViewModels.AccountInfo
{
    /// <summary>
    /// Holds every registration field; which ones show depends on the visibility configurator
    /// applied after HideAll.
    /// </summary>
    public class AccountInfoViewModel : ExtendedBindableObject
    {
        /// <summary>
        /// Sixteen digits shown in four groups of four, e.g. 1234567812345678 becomes
        /// 1234-5678-1234-5678.
        /// </summary>
        public AccountInfoItem<string> CardNo { get; set; } = new AccountInfoItem<string>
        {
            MaskPattern = "XXXX-XXXX-XXXX-XXXX",
            MaskPredicate = RegisterHelper.NumberOnlyPredicate,
            RequiredValidator = AccountInfoHelper.TextWithHyphenNotEmptyRequiredValidator(),
            DataValidators = AccountInfoHelper.SimpleDataValidators<string>(
                dataPredicate: AccountInfoValidations.CardNoPredicate,
                errorMessage: RegisterResources.Error_CardNoValid)
        };
        /// <summary>
        /// The mask comes from RegisterHelper.BuildMaskMaxLength with placeholder 'X' and length 6,
        /// rather than a fixed literal, and only the AtmPin predicate decides whether the entry is
        /// valid.
        /// </summary>
        public AccountInfoItem<string> AtmPin { get; set; } = new AccountInfoItem<string>
        {
            MaskPattern = RegisterHelper.BuildMaskMaxLength('X', 6),
            MaskPredicate = RegisterHelper.NumberOnlyPredicate,
            RequiredValidator = AccountInfoHelper.NotEmptyRequiredValidator(),
            DataValidators = AccountInfoHelper.SimpleDataValidators<string>(
                dataPredicate: AccountInfoValidations.AtmPinPredicate,
                errorMessage: RegisterResources.Error_ATMPINValid)
        };
        /// <summary>
        /// Built with an explicit validator list instead of SimpleDataValidators, so that each of
        /// three checks carries its own message. Those checks are the account number length, its
        /// fourth digit, and the AccountNoMiraiPredicate check. Digits are shown as three, one,
        /// five and one, e.g. 1234567890 becomes 123-4-56789-0.
        /// </summary>
        public AccountInfoItem<string> AccountNo { get; set; } = new AccountInfoItem<string>
        {
            MaskPattern = "XXX-X-XXXXX-X",
            MaskPredicate = RegisterHelper.NumberOnlyPredicate,
            RequiredValidator = AccountInfoHelper.TextWithSlashNotEmptyRequiredValidator(),
            DataValidators = new List<AccountInfoItemValidator<string>>
            {
                new AccountInfoItemValidator<string> 
                {
                    // The length check is first in the list and reports Error_AccountNoValid. The
                    // other two report different resource messages.
                    Predicate = AccountInfoValidations.AccountNoLengthPredicate,
                    ErrorMessage = RegisterResources.Error_AccountNoValid
                },
                new AccountInfoItemValidator<string>
                {
                    Predicate = AccountInfoValidations.AccountNoFourthDigitPredicate,
                    ErrorMessage = RegisterResources.error_message_invalid_information
                },
                new AccountInfoItemValidator<string>
                {
                    Predicate = AccountInfoValidations.AccountNoMiraiPredicate,
                    ErrorMessage = RegisterResources.error_message_register_mirai
                }
            }
        };
        /// <summary>
        /// Four digits are shown as two pairs around a slash, e.g. 0526 becomes 05/26.
        /// CreditExpirePredicate then judges the masked text.
        /// </summary>
        public AccountInfoItem<string> CreditCardExpire { get; set; } = new AccountInfoItem<string>
        {
            MaskPattern = "XX/XX",
            MaskPredicate = RegisterHelper.NumberOnlyPredicate,
            RequiredValidator = AccountInfoHelper.NotEmptyRequiredValidator(),
            DataValidators = AccountInfoHelper.SimpleDataValidators<string>(
                dataPredicate: AccountInfoValidations.CreditExpirePredicate,
                errorMessage: RegisterResources.Error_CreditExpireValid)
        };
        /// <summary>
        /// Up to 13 characters accepted by the passport predicate; there are no data validators,
        /// only the required check.
        /// </summary>
        public AccountInfoItem<string> CitizenID { get; set; } = new AccountInfoItem<string>
        {
            MaskPattern = RegisterHelper.BuildMaskMaxLength('X', 13),
            MaskPredicate = RegisterHelper.PassportPredicate,
            RequiredValidator = AccountInfoHelper.NotEmptyRequiredValidator()
        };
        /// <summary>
        /// The date object is created here so its MaxDate is set before the page binds to it.
        /// </summary>
        public AccountInfoItem<AccountInfoDate> DateOfBirth { get; set; } = new AccountInfoItem<AccountInfoDate>
        {
            Value = new AccountInfoDate { MaxDate = AccountInfoValidations.MaxDateOfBirth },
            RequiredValidator = AccountInfoHelper.NotEmptyDateRequiredValidator(),
            DataValidators = AccountInfoHelper.SimpleDataValidators<AccountInfoDate>(
                dataPredicate: AccountInfoValidations.DateOfBirthPredicate,
                errorMessage: RegisterResources.Error_BirthdayValid)
        };
        /// <summary>
        /// The mask is built for at most five characters, and PostalCodePredicate does the actual
        /// check.
        /// </summary>
        public AccountInfoItem<string> PostalCode { get; set; } = new AccountInfoItem<string>
        {
            MaskPattern = RegisterHelper.BuildMaskMaxLength('X', 5),
            MaskPredicate = RegisterHelper.NumberOnlyPredicate,
            RequiredValidator = AccountInfoHelper.NotEmptyRequiredValidator(),
            DataValidators = AccountInfoHelper.SimpleDataValidators<string>(
                dataPredicate: AccountInfoValidations.PostalCodePredicate,
                errorMessage: RegisterResources.Error_PostalValid)
        };
        /// <summary>
        /// Ten digits are shown as three, three and four, e.g. 0812345678 becomes 081-234-5678. The
        /// required validator is the hyphen variant used by CardNo as well.
        /// </summary>
        public AccountInfoItem<string> MobileNo { get; set; } = new AccountInfoItem<string>
        {
            MaskPattern = "XXX-XXX-XXXX",
            MaskPredicate = RegisterHelper.NumberOnlyPredicate,
            RequiredValidator = AccountInfoHelper.TextWithHyphenNotEmptyRequiredValidator(),
            DataValidators = AccountInfoHelper.SimpleDataValidators<string>(
                dataPredicate: AccountInfoValidations.MobileNoPredicate,
                errorMessage: RegisterResources.Error_MobileNoValid)
        };
        /// <summary>
        /// Email is the only field with neither MaskPattern nor MaskPredicate, so any characters
        /// may be typed. EmailPredicate is its only data check.
        /// </summary>
        public AccountInfoItem<string> Email { get; set; } = new AccountInfoItem<string>
        {
            RequiredValidator = AccountInfoHelper.NotEmptyRequiredValidator(),
            DataValidators = AccountInfoHelper.SimpleDataValidators<string>(
                dataPredicate: AccountInfoValidations.EmailPredicate,
                errorMessage: RegisterResources.Error_EmailValid)
        };

        /// <summary>
        /// Any change in a field is raised again on this view model under the same property name.
        /// </summary>
        public AccountInfoViewModel()
        {
            // The property initializers have already run before this body, so each call subscribes
            // to the exact item instance created above. All nine fields are forwarded, including
            // the date field.
            RaisePropertyChangedByOther(CardNo);
            RaisePropertyChangedByOther(AtmPin);
            RaisePropertyChangedByOther(AccountNo);
            RaisePropertyChangedByOther(CreditCardExpire);
            RaisePropertyChangedByOther(CitizenID);
            RaisePropertyChangedByOther(DateOfBirth);
            RaisePropertyChangedByOther(PostalCode);
            RaisePropertyChangedByOther(MobileNo);
            RaisePropertyChangedByOther(Email);
        }

        /// <summary>
        /// Citizen ID and date of birth are left as they are; every other field is emptied.
        /// </summary>
        public void ClearUnshareableData()
        {
            // Values are set to the empty string rather than null. Visibility and any validation
            // error already shown are left unchanged, so call ClearValidationError as well if
            // stale messages must go.
            CardNo.Value = "";
            AtmPin.Value = "";
            AccountNo.Value = "";
            CreditCardExpire.Value = "";
            PostalCode.Value = "";
            MobileNo.Value = "";
            Email.Value = "";
        }

        /// <summary>
        /// Resets error state on all nine fields, including CitizenID and DateOfBirth, which
        /// ClearUnshareableData keeps. No field value is changed here.
        /// </summary>
        public void ClearValidationError()
        {
            CardNo.ClearValidationError();
            AtmPin.ClearValidationError();
            AccountNo.ClearValidationError();
            CreditCardExpire.ClearValidationError();
            CitizenID.ClearValidationError();
            DateOfBirth.ClearValidationError();
            PostalCode.ClearValidationError();
            MobileNo.ClearValidationError();
            Email.ClearValidationError();
        }

        /// <summary>
        /// Citizen ID uses two flags, upper and lower, because it can appear in either of two
        /// places on the form.
        /// </summary>
        public void HideAll()
        {
            // Only visibility flags are touched, so entered values and validation errors survive
            // hiding. CitizenID's own IsVisible is not set; only its upper and lower flags are
            // turned off.
            CardNo.IsVisible = false;
            AtmPin.IsVisible = false;
            AccountNo.IsVisible = false;
            CreditCardExpire.IsVisible = false;
            // Both CitizenID flags are cleared, here and at the lower one below, so neither
            // placement stays visible after a reset.
            CitizenID.IsVisibleUpper = false;
            // DateOfBirth is hidden like the text fields even though its value is a date object
            // rather than a string.
            DateOfBirth.IsVisible = false;
            CitizenID.IsVisibleLower = false;
            PostalCode.IsVisible = false;
            MobileNo.IsVisible = false;
            // Email is the last field hidden. After this call no field shows until the caller
            // turns the needed ones back on.
            Email.IsVisible = false;
        }
    }
}
