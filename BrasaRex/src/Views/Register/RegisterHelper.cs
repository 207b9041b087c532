/*
 * Helpers for the registration screens. They map a registration product to a register type and
 * build a display name and profile image from customer info. They also reformat typed input
 * against a mask, open a failure result page, and supply character filters, format strings and
 * all-placeholder masks. GetMaskText takes one of the predicates here, such as
 * NumberOnlyPredicate, and a mask, which BuildMaskMaxLength can produce.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Register
{
    public static class RegisterExtension
    {
        public static RegisterType? ToRegisterType(this RegisterProduct registerProduct)
        {
            // Casting to the nullable type lets both overloads share one switch.
            return ToRegisterType((RegisterProduct?)registerProduct);
        }

        public static RegisterType? ToRegisterType(this RegisterProduct? registerProduct)
        {
            switch (registerProduct)
            {
                case RegisterProduct.DebitATM:
                    return RegisterType.CASA;
                case RegisterProduct.CreditCard:
                    return RegisterType.KCCOffline;
                case RegisterProduct.BELNERIO:
                    return RegisterType.BELNERIO;
                case RegisterProduct.Account:
                // Account and TemporaryUser share one type; any other value, including null,
                // yields null.
                case RegisterProduct.TemporaryUser:
                    return RegisterType.CASAWOCard;

                default:
                    return null;
            }
        }
    }
    public class RegisterHelper
    {
        private RegisterHelper()
        {
        }

        public static string GetFullName(ICustomerInfoEntity cust)
        {
            var custName = "";
            if (cust != null && !cust.IsError())
            {
                // For a Thai UI the Thai name is tried first with the English name as its fallback
                // argument, and the reverse otherwise, down to an empty string.
                var firstName = PrinoMex.Current.Language.ToUpper() == "TH" ? 
                    cust.FirstNameTH.GetValueOrDefault(cust.FirstNameEN.GetValueOrDefault("")) : 
                    cust.FirstNameEN.GetValueOrDefault(cust.FirstNameTH.GetValueOrDefault(""));
                var lastName = PrinoMex.Current.Language.ToUpper() == "TH" ?
                    cust.LastNameTH.GetValueOrDefault(cust.LastNameEN.GetValueOrDefault("")) :
                    cust.LastNameEN.GetValueOrDefault(cust.LastNameTH.GetValueOrDefault(""));
                // The parts are always joined by one space, so an empty last name leaves a
                // trailing space.
                custName = string.Format("{0} {1}", firstName, lastName);
            }
            // A null customer or one reporting an error gives an empty string.
            return custName;
        }

        public static ImageSource GetImageProfile(ICustomerInfoEntity cust)
        {
            if (cust == null || cust.ProfileImageBase.IsNullOrEmptyOrWhiteSpace())
            {
                return ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_Profile_default_Small.png");
            }
            else
            {
                var imgUri = new System.Uri(cust.ProfileImageBase);
                return new UriImageSource { Uri = imgUri, CachingEnabled = true };
            }
        }

        public static string GetMaskText(string oldText, string newText, Predicate<char> isValidChar, string maskPattern, char charInMask = 'X', bool addDelimiterAtTheEnd = true)
        {
            if (newText == null)
            {
                return null;
            }
            // Every mask character other than the placeholder counts as a delimiter that survives
            // filtering.
            var delimiterChars = maskPattern.RemoveChar(charInMask).ToCharArray();
            // A shorter result means a deletion; then the text is only filtered, not regrouped, so
            // the user's edit is kept as typed.
            var isDelete = oldText != null && oldText.Length > newText.Length;
            var newTextBuilder = new StringBuilder();
            StringBuilder rawText = null;
            if (!isDelete)
            {
                rawText = new StringBuilder();
            }

            foreach (var ch in newText)
            {
                if (isValidChar(ch) || delimiterChars.Contains(ch))
                {
                    newTextBuilder.Append(ch);

                    // Only placeholder characters go into the raw text that is later laid back
                    // onto the mask.
                    if (!delimiterChars.Contains(ch) && !isDelete)
                    {
                        rawText.Append(ch);
                    }
                }
            }
            var newTextStr = newTextBuilder.ToString();
            // An unchanged filtered text is returned as is, without regrouping.
            if (oldText == newTextStr)
            {
                return newTextStr;
            }
            if (!isDelete)
            {
                newTextBuilder.Clear();
                var rawTextStr = rawText.ToString();
                // Raw "12345" on mask "XXX-XX": digits 1-3 fill slots 0-2, slot 3 is '-', so it is
                // emitted and j becomes 1, then 4 and 5 follow, giving "123-45"; raw characters
                // beyond the mask are dropped.
                for (int i = 0, j = 0; i < rawTextStr.Length && (i + j) < maskPattern.Length; i++)
                {
                    var ch = rawTextStr[i];
                    var maskChar = maskPattern[i + j];
                    if (charInMask != maskChar)
                    {
                        newTextBuilder.Append(maskChar);
                        j++;
                    }
                    newTextBuilder.Append(ch);
                }

                // With raw "123" and mask "XXX-XX" the builder holds three characters, mask[3] is
                // '-', so "123-" is returned.
                if (addDelimiterAtTheEnd)
                {
                    var indexForDelimiter = newTextBuilder.Length;
                    if (maskPattern.Length > indexForDelimiter && maskPattern[indexForDelimiter] != charInMask)
                    {
                        newTextBuilder.Append(maskPattern[indexForDelimiter]);
                    }
                }

                newTextStr = newTextBuilder.ToString();
            }
            return newTextStr;
        }

        /// <summary>
        /// Public mutable static flag; nothing in this class reads or writes it.
        /// </summary>
        public static bool cardFaceFromRegister = false;
        /// <summary>
        /// Wraps the error code and message in a failed ResultEntity and pushes the result page on
        /// the given page's navigation stack.
        /// </summary>
        public static async Task GoToRegisterUnsuccessfulPage(Page page, string errCode, string errMsg, RegisterProduct? registerProduct)
        {
            var resultPage = new RegisterResultPage(new ResultEntity { Result = false, ErrorCode = errCode, ErrorMessage = errMsg }, registerProduct);
            await page.Navigation.PushAsync(resultPage);
        }

        public static bool NumberOnlyPredicate(char ch)
        {
            return '0' <= ch && ch <= '9';
        }

        /// <summary>
        /// Accepts only ASCII digits and letters, not other Unicode letters.
        /// </summary>
        public static bool PassportPredicate(char ch)
        {
            return ('0' <= ch && ch <= '9') ||
                ('a' <= ch && ch <= 'z') ||
                ('A' <= ch && ch <= 'Z');
        }


        /// <summary>
        /// Pattern for formatting date-time values as day, abbreviated month, year and 24-hour
        /// time.
        /// </summary>
        public static readonly string fomatDate = "dd MMM yyyy, HH:mm";

        /// <summary>
        /// Two and four decimal places with thousands separators.
        /// </summary>
        public static readonly string fomatAmount = "#,##0.00";
        public static readonly string fomatUnit = "#,##0.0000";

        /// <summary>
        /// ('X', 4) gives "XXXX"; a length of zero or less gives an empty string.
        /// </summary>
        public static string BuildMaskMaxLength(char maskPatternChar, int length)
        {
            var maskPatternStrBuilder = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                maskPatternStrBuilder.Append(maskPatternChar);
            }

            return maskPatternStrBuilder.ToString();
        }
    }
}
