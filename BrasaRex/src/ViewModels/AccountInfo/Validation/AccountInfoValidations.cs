/*
 * Static predicates judge account-form input: whether text is blank, and whether card, PIN,
 * account, expiry, postal and mobile values reach the required lengths. They also check the
 * account number's fourth digit, an email pattern and a minimum-age birth date. Separators ('-' or
 * '/') are stripped before most checks. Min* constants are lower bounds and Length* constants are
 * exact lengths. No instance is ever created.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo.Validation
{
    public class AccountInfoValidations
    {
        #region Constant

        #region Account Length

        /// <summary>
        /// Min* constants are compared with &gt;=, so longer input also passes; Length* constants
        /// below are compared with ==.
        /// </summary>
        private const int MinLengthCardNo = 16;
        private const int MinLengthAtmPin = 6;
        private const int MinLengthAccountNo = 10;
        private const int LengthCreditExpire = 5;
        private const int LengthPostalCode = 5;
        private const int LengthMobileNo = 10;

        #endregion
        #region Email Regex Pattern

        public static readonly Regex PatternEmail = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");

        #endregion
        #region Date Of Birth

        /// <summary>
        /// Computed once when the type initializes, not on each call, so the cutoff stays fixed at
        /// 15 years before that moment for the app's lifetime.
        /// </summary>
        public static readonly DateTime MaxDateOfBirth = DateTime.Now.AddYears(-15);

        #endregion

        #endregion

        /// <summary>
        /// The private constructor blocks instantiation, since every member is static.
        /// </summary>
        private AccountInfoValidations() { }

        #region Predicates
        #region Empty Field

        public static bool NotEmptyPredicate(string text) => !text.IsNullOrWhiteSpace();
        /// <summary>
        /// A date text made only of slashes and whitespace, such as an empty "/ /" mask, counts as
        /// empty.
        /// </summary>
        public static bool NotEmptyPredicate(AccountInfoDate date) => date.Text != null && !date.Text.RemoveChar('/').IsNullOrWhiteSpace();
        public static bool TextWithHyphenNotEmptyPredicate(string text) => text != null && !text.RemoveChar('-').IsNullOrWhiteSpace();
        public static bool TextWithSlashNotEmptyPredicate(string text) => text != null && !text.RemoveChar('/').IsNullOrWhiteSpace();

        #endregion
        #region Length

        /// <summary>
        /// Hyphens are removed before counting, so "1234-5678-9012-3456" gives 16 digits and
        /// passes.
        /// </summary>
        public static bool CardNoPredicate(string cardNo) => cardNo.RemoveChar('-').Length >= MinLengthCardNo;
        public static bool AtmPinPredicate(string atmPin) => atmPin.Length >= MinLengthAtmPin;
        public static bool AccountNoLengthPredicate(string accountNo) => accountNo.RemoveChar('-').Length >= MinLengthAccountNo;
        public static bool AccountNoFourthDigitPredicate(string accountNo)
        {
            // The local function reads the captured variable after the reassignment below, so it
            // indexes the hyphen-free string; only 0, 1, 4 or 9 in the fourth position are
            // allowed.
            bool IsForbiddenAccount() => accountNo[3] != '0' && accountNo[3] != '1' && accountNo[3] != '4' && accountNo[3] != '9';
            accountNo = accountNo.RemoveChar('-');
            // The length test runs first and short-circuits, which keeps accountNo[3] in range;
            // "123-4567890" becomes "1234567890", its fourth char is '4', so it passes.
            return accountNo.Length > 3 && !IsForbiddenAccount();
        }
        public static bool AccountNoMiraiPredicate(string accountNo)
        {
            bool IsMiariAccount() => accountNo[3] == '7';
            accountNo = accountNo.RemoveChar('-');
            // Fails when the fourth character of the stripped number is '7' or the number has
            // three characters or fewer.
            return accountNo.Length > 3 && !IsMiariAccount();
        }
        /// <summary>
        /// Nothing is stripped, so a "MM/YY" value with its slash is exactly 5 characters.
        /// </summary>
        public static bool CreditExpirePredicate(string creditCardExpire) => creditCardExpire.Length == LengthCreditExpire;

        #endregion

        /// <summary>
        /// A date that produced no parsed value fails; otherwise it passes when on or before the
        /// fixed cutoff.
        /// </summary>
        public static bool DateOfBirthPredicate(AccountInfoDate dateOfBirth) =>
            dateOfBirth.TextDate.HasValue
                ? dateOfBirth.TextDate.Value <= MaxDateOfBirth
                : false;
        public static bool PostalCodePredicate(string postalCode) => postalCode.Length == LengthPostalCode;
        /// <summary>
        /// Hyphens are stripped, then exactly 10 digits are required; "081-234-5678" passes.
        /// </summary>
        public static bool MobileNoPredicate(string mobileNo) => mobileNo.RemoveChar('-').Length == LengthMobileNo;
        /// <summary>
        /// The blank check runs before the regex, so whitespace-only input fails without being
        /// matched.
        /// </summary>
        public static bool EmailPredicate(string email) => !email.IsNullOrWhiteSpace() && PatternEmail.IsMatch(email);

        #endregion
    }
}
