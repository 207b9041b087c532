/*
 * Static factories that build AccountInfoItemValidator instances for AccountInfoItem's
 * RequiredValidator and DataValidators. The required-field factories set only the predicate, so
 * their ErrorMessage stays null. The data factory also carries the message that
 * ShowValidationError passes to the alert.
 */
using BrasaRex.ViewModels.AccountInfo.Validation;
using System;
using System.Collections.Generic;

namespace BrasaRex.ViewModels.AccountInfo
{
    public class AccountInfoHelper
    {
        /// <summary>
        /// Wraps any caller predicate, which must return true when the field counts as filled.
        /// </summary>
        public static AccountInfoItemValidator<T> SimpleRequiredFieldValidator<T>(Predicate<T> requiredFieldPredicate) =>
            new AccountInfoItemValidator<T>()
            {
                Predicate = requiredFieldPredicate
            };

        public static AccountInfoItemValidator<string> NotEmptyRequiredValidator() =>
            new AccountInfoItemValidator<string>()
            {
                Predicate = AccountInfoValidations.NotEmptyPredicate
            };

        public static AccountInfoItemValidator<string> TextWithHyphenNotEmptyRequiredValidator() =>
            new AccountInfoItemValidator<string>()
            {
                Predicate = AccountInfoValidations.TextWithHyphenNotEmptyPredicate
            };

        public static AccountInfoItemValidator<string> TextWithSlashNotEmptyRequiredValidator()
            => new AccountInfoItemValidator<string>()
            {
                Predicate = AccountInfoValidations.TextWithSlashNotEmptyPredicate
            };

        public static AccountInfoItemValidator<AccountInfoDate> NotEmptyDateRequiredValidator() =>
            new AccountInfoItemValidator<AccountInfoDate>()
            {
                Predicate = AccountInfoValidations.NotEmptyPredicate
            };

        /// <summary>
        /// Returns a new one-element list, the shape AccountInfoItem.DataValidators expects.
        /// ValidateData checks the entries in order and stops at the first failure.
        /// </summary>
        public static List<AccountInfoItemValidator<T>> SimpleDataValidators<T>(Predicate<T> dataPredicate, string errorMessage) =>
            new List<AccountInfoItemValidator<T>>()
            {
                new AccountInfoItemValidator<T>() {
                    Predicate = dataPredicate,
                    ErrorMessage = errorMessage
                }
            };
    }
}
