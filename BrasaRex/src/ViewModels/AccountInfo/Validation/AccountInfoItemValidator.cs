/*
 * Pairs a validity predicate with the alert message used when it fails.
 */
using System;

namespace BrasaRex.ViewModels.AccountInfo.Validation
{
    public class AccountInfoItemValidator<T>
    {
        public Predicate<T> Predicate { get; set; }
        public string ErrorMessage { get; set; }
    }
}
