/*
 * Holds one biller's data as plain properties, plus computed getters that turn that data into text
 * for display. The language getters read PrinoMex.Current.Language on every access and pick a Thai
 * or English field, often falling back to the other language when the first is blank. The account
 * getters replace the account number with PromptPayNo in some cases, then group it with dashes
 * and, when PrinoMex.Current.IsMask is on and IsMaskV2 is off, hide some digits with X. Nothing is
 * cached, so each get reflects the current fields and settings. BillerList holds a page of these
 * entities.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Resources;
using BrasaRex.SAL;
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    /// <summary>
    /// Most members are settable data fields with no logic. The getters further down derive every
    /// value they show from those fields on each read, so changing a raw field such as AccountNo or
    /// NameTH changes what the next read returns.
    /// </summary>
    public class BillerEntity : BaseEntity
    {
        public string BillerID { get; set; }
        /// <summary>
        /// BillerCateE and BillerCateT are the pair that BillerCategoryDisplay chooses between.
        /// </summary>
        public string BillerCateE { get; set; }
        public string BillerCateT { get; set; }
        public int OID { get; set; }
        public string MerchantId { get; set; }
        public string BillerCode { get; set; }
        public string BinNumber { get; set; }
        public int StoreId { get; set; }
        public DateTime? CreationTime { get; set; }
        public int Status { get; set; }
        public int Deleted { get; set; }
        public DateTime? LastModTime { get; set; }
        /// <summary>
        /// NameEN and NameTH are the pair that BillerNameDisplay chooses between, with the other
        /// one used as fallback.
        /// </summary>
        public string NameEN { get; set; }
        public string NameTH { get; set; }
        /// <summary>
        /// The account getters below do not always show this value: when it is blank, or exactly
        /// ten zeros while PromptPayNo has text, they use PromptPayNo instead.
        /// </summary>
        public string AccountNo { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string CorporateName { get; set; }
        public string CommFee { get; set; }
        public string TranFee { get; set; }
        public string PaymentType { get; set; }
        public int? AmtType { get; set; }
        public string AmtStep { get; set; }
        public decimal? AmtMin { get; set; }
        public decimal? AmtMax { get; set; }
        public bool? AmtEditTable { get; set; }
        /// <summary>
        /// Ref1Thai and Ref1Eng are the pair that every Ref1 label getter in this class reads:
        /// GetRef1Text, Ref1TextDisplay and HasRef1Text.
        /// </summary>
        public string Ref1Thai { get; set; }
        public string Ref1TH { get; set; }
        public string Ref1Eng { get; set; }
        public string Ref1EN { get; set; }
        public int? Ref1ValidateType { get; set; }
        public int? Ref1MinLength { get; set; }
        public int? Ref1MaxLength { get; set; }
        public string Ref1AllowChar { get; set; }
        public bool? Ref1UseMobileFormat { get; set; }
        public string Ref1SelectionList { get; set; }
        /// <summary>
        /// Ref2Thai and Ref2Eng feed GetRef2Text, Ref2TextDisplay and HasRef2Text, which do not all
        /// apply the same fallback.
        /// </summary>
        public string Ref2Thai { get; set; }
        public string Ref2TH { get; set; }
        public string Ref2Eng { get; set; }
        public string Ref2EN { get; set; }
        public int? Ref2InputType { get; set; }
        public int? Ref2ValidateType { get; set; }
        public int? Ref2MinLength { get; set; }
        public int? Ref2MaxLength { get; set; }
        public string Ref2AllowChar { get; set; }
        public bool? Ref2UseMobileFormat { get; set; }
        public string Ref2SelectionList { get; set; }
        /// <summary>
        /// Ref3Thai and Ref3Eng feed GetRef3Text, Ref3TextDisplay and HasRef3Text, which follow the
        /// same split as the Ref2 group.
        /// </summary>
        public string Ref3Thai { get; set; }
        public string Ref3TH { get; set; }
        public string Ref3Eng { get; set; }
        public string Ref3EN { get; set; }
        public int? Ref3InputType { get; set; }
        public int? Ref3ValidateType { get; set; }
        public int? Ref3MinLength { get; set; }
        public int? Ref3MaxLength { get; set; }
        public string Ref3AllowChar { get; set; }
        public bool? Ref3UseMobileFormat { get; set; }
        public string Ref3SelectionList { get; set; }
        /// <summary>
        /// The ImageSource getter passes this straight to new Uri, so only an absolute address
        /// gives an image. ImageSourceVisible only tests it for blankness.
        /// </summary>
        public string ImgPath { get; set; }
        public string SyrorelLogoPath { get; set; }
        public string LogoPath { get; set; }
        public int LogoAlign { get; set; }
        /// <summary>
        /// Each TDescriptionN is paired with EDescriptionN by the matching DescriptionNDisplay
        /// getter, which picks one of the two by an exact "th" test.
        /// </summary>
        public string TDescription1 { get; set; }
        public string TDescription2 { get; set; }
        public string TDescription3 { get; set; }
        public string TDescription4 { get; set; }
        public string TDescription5 { get; set; }
        public string TDescription6 { get; set; }
        public string EDescription1 { get; set; }
        public string EDescription2 { get; set; }
        public string EDescription3 { get; set; }
        public string EDescription4 { get; set; }
        public string EDescription5 { get; set; }
        public string EDescription6 { get; set; }
        public string TInfo { get; set; }
        public string EInfo { get; set; }
        public decimal? SortOrder { get; set; }
        public int OrderNo { get; set; }
        public int MobileFlag { get; set; }
        public string UpdateBy { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string BillerName { get; set; }
        public string BillerNickName { get; set; }
        public string Ref1 { get; set; }
        public string Ref2 { get; set; }
        public string Ref3 { get; set; }
        public string Ref4 { get; set; }
        public string Ref5 { get; set; }
        public decimal? Amount { get; set; }
        public bool? IsOtherInfo { get; set; }
        public decimal? CustAmount { get; set; }
        public string CustRef1 { get; set; }
        public string CustRef2 { get; set; }
        public bool? IsEditAmount { get; set; }
        public bool? GoToBillPaymentFlow { get; set; }

        public string SpFLDConfirmTH1 { get; set; }
        public string SpFLDConfirmTH2 { get; set; }
        public string SpFLDConfirmTH3 { get; set; }
        public string SpFLDConfirmTH4 { get; set; }
        public string SpFLDConfirmTH5 { get; set; }
        public string SpFLDConfirmTH6 { get; set; }
        public string SpFLDConfirmEN1 { get; set; }
        public string SpFLDConfirmEN2 { get; set; }
        public string SpFLDConfirmEN3 { get; set; }
        public string SpFLDConfirmEN4 { get; set; }
        public string SpFLDConfirmEN5 { get; set; }
        public string SpFLDConfirmEN6 { get; set; }

        public string SpFLDCompleteTH1 { get; set; }
        public string SpFLDCompleteTH2 { get; set; }
        public string SpFLDCompleteTH3 { get; set; }
        public string SpFLDCompleteTH4 { get; set; }
        public string SpFLDCompleteTH5 { get; set; }
        public string SpFLDCompleteTH6 { get; set; }
        public string SpFLDCompleteEN1 { get; set; }
        public string SpFLDCompleteEN2 { get; set; }
        public string SpFLDCompleteEN3 { get; set; }
        public string SpFLDCompleteEN4 { get; set; }
        public string SpFLDCompleteEN5 { get; set; }
        public string SpFLDCompleteEN6 { get; set; }

        public bool IsQUAVARIA { get; set; }
        public string TaxId { get; set; }
        public string Suffix { get; set; }

        public int PaymentTemplate { get; set; }

        /// <summary>
        /// Returns the Ref1 label for the given language, falling back to the other language when
        /// that label is blank. Any other value than "en", including null, picks Thai first; a null
        /// language also reaches the Thai label. Any exception is swallowed and the empty string or
        /// partial result is returned.
        /// </summary>
        public string GetRef1Text(string language)
        {
            // Starting with the empty string means an exception thrown before the first assignment
            // still returns "" and not null.
            string textData = "";
            try
            {
                // The comparison ignores case, so "EN" or "En" also choose English first. Every
                // other value, "th" included, goes to the Thai label.
                if (language.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                {
                    textData = Ref1Eng;
                }
                else
                {
                    textData = Ref1Thai;
                }
                // Only a blank first choice triggers the swap. Example: language "en", Ref1Eng "
                // " and Ref1Thai "Account" return "Account".
                if (textData.IsNullOrEmptyOrWhiteSpace())
                {
                    if (language.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                    {
                        textData = Ref1Thai;
                    }
                    else
                    {
                        textData = Ref1Eng;
                    }
                }
            }
            catch
            {
            }
            // When both labels are null the second one is returned, so the result is null and not
            // the initial empty string.
            return textData;
        }

        /// <summary>
        /// Same rule as GetRef1Text, applied to the Ref2 labels.
        /// </summary>
        public string GetRef2Text(string language)
        {
            string textData = "";
            try
            {
                // Same case-insensitive "en" test as GetRef1Text, so any other language string
                // picks Ref2Thai first.
                if (language.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                {
                    textData = Ref2Eng;
                }
                else
                {
                    textData = Ref2Thai;
                }
                // As in GetRef1Text, when both labels are null this returns null, not "".
                if (textData.IsNullOrEmptyOrWhiteSpace())
                {
                    if (language.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                    {
                        textData = Ref2Thai;
                    }
                    else
                    {
                        textData = Ref2Eng;
                    }
                }
            }
            catch
            {
            }
            return textData;
        }

        /// <summary>
        /// Same rule as GetRef1Text, applied to the Ref3 labels.
        /// </summary>
        public string GetRef3Text(string language)
        {
            string textData = "";
            try
            {
                // Same case-insensitive "en" test as GetRef1Text, so any other language string
                // picks Ref3Thai first.
                if (language.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                {
                    textData = Ref3Eng;
                }
                else
                {
                    textData = Ref3Thai;
                }
                // Both Ref3 labels null gives a null result here, the same as for Ref1 and Ref2.
                if (textData.IsNullOrEmptyOrWhiteSpace())
                {
                    if (language.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                    {
                        textData = Ref3Thai;
                    }
                    else
                    {
                        textData = Ref3Eng;
                    }
                }
            }
            catch
            {
            }
            return textData;
        }

        /// <summary>
        /// Each read builds a new UriImageSource with caching turned on, and returns null when
        /// ImgPath is blank. Xamarin.Forms can then reuse a downloaded image across reads.
        /// </summary>
        public ImageSource ImageSource
        {
            get
            {
                ImageSource returnValue = null;
				// new Uri throws UriFormatException for a relative or malformed ImgPath, so this
				// getter can throw rather than return null.
				if (!ImgPath.IsNullOrEmptyOrWhiteSpace())
                {
                    returnValue = new UriImageSource()
                    {
                        Uri = new Uri(ImgPath),
                        CachingEnabled = true
                    };
                }
                return returnValue;
			}
        }

        /// <summary>
        /// Kept in step with ImageSource: true exactly when ImageSource would try to build an
        /// image.
        /// </summary>
        public bool ImageSourceVisible
        {
            get
            {
                bool returnValue = false;
                // Uses the same blankness test as ImageSource, so the two getters agree on when an
                // image is expected.
                if (!ImgPath.IsNullOrEmptyOrWhiteSpace())
                {
                    returnValue = true;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Unlike GetRef1Text, the language test here is "th", so an unknown language prefers
        /// NameEN. A null Language setting throws on Equals.
        /// </summary>
        public string BillerNameDisplay
        {
            get
            {
                string returnValue = "";
                // The setting is read once into a local, so both tests in this get see the same
                // value. It is read again on every access, so the displayed name follows later
                // language changes.
                string setLanguage = PrinoMex.Current.Language;
                if (setLanguage.Equals("th", StringComparison.OrdinalIgnoreCase))
                {
                    returnValue = NameTH;
                }
                else
                {
                    returnValue = NameEN;
                }
                // Example: language "en", NameEN blank and NameTH set returns NameTH. When both
                // are blank the second field is returned as it is, which may be null.
                if (returnValue.IsNullOrEmptyOrWhiteSpace())
                {
                    if (setLanguage.Equals("th", StringComparison.OrdinalIgnoreCase))
                    {
                        returnValue = NameEN;
                    }
                    else
                    {
                        returnValue = NameTH;
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Formats the account number for display, masked when IsMask is on and IsMaskV2 is off.
        /// Example unmasked 10-digit "1234567890" gives "123-4-56789-0"; masked gives
        /// "XXX-4-56789-X".
        /// </summary>
        public string AccountNoDisplay
        {
            get
            {
                string returnValue = "";
                // This keeps the untrimmed value. The substitution test trims, but the formatting
                // below counts every character, spaces included, so " 123456789" has length 10 and
                // is grouped like a ten-digit number.
                string setAccountNo = AccountNo.GetValueOrDefault("");
                // An empty account, or "0000000000" when a PromptPay number exists, switches to
                // PromptPayNo. A null PromptPayNo is treated as empty.
                if (string.IsNullOrEmpty(AccountNo.GetValueOrDefault("").Trim()) || (AccountNo.GetValueOrDefault("").Trim() == "0000000000" && !string.IsNullOrEmpty(PromptPayNo.GetValueOrDefault("").Trim())))
                {
                    // Example: AccountNo "0000000000" with PromptPayNo "0812345678" gives
                    // "081-2-34567-8" unmasked. With a blank PromptPayNo the zeros stay and give
                    // "000-0-00000-0".
                    setAccountNo = PromptPayNo.GetValueOrDefault("");
                }
                // Both flags come from PrinoMex.Current and are read on each access. Masking
                // applies only when IsMask is true and IsMaskV2 is false; any other combination
                // takes the plain branch.
                if (PrinoMex.Current.IsMask && !PrinoMex.Current.IsMaskV2)
                {
					// Under ten characters the value is returned whole even with masking on, so a
					// short PromptPay number or account is never hidden.
					if (setAccountNo.Length < 10)
					{
						returnValue = setAccountNo;
					}
					else if (setAccountNo.Length >= 15)
					{
						// 15+ digits keep only digits 11-12 and the tail. Example
						// "123456789012345" gives "X-XXXX-XXXXX-12-345".
						returnValue = string.Format("X-XXXX-XXXXX-{0}-{1}", setAccountNo.Substring(10, 2), setAccountNo.Substring(12));
					}
					else
					{
						// 10 to 14 digits show digits 4 to 9 only; any characters past the tenth
						// are dropped from the masked form.
						returnValue = string.Format("XXX-{0}-{1}-X", setAccountNo.Substring(3, 1), setAccountNo.Substring(4, 5));
					}
                }
                else
                {
					// The plain branch uses the same length bands as the masked one, so a value
					// under ten characters, including "", comes back unchanged.
					if (setAccountNo.Length < 10)
					{
						returnValue = setAccountNo;
					}
					else if (setAccountNo.Length >= 15)
					{
						// Example "123456789012345" gives "1-2345-67890-12-345".
						returnValue = string.Format("{0}-{1}-{2}-{3}-{4}", setAccountNo.Substring(0, 1), setAccountNo.Substring(1, 4), setAccountNo.Substring(5, 5), setAccountNo.Substring(10, 2), setAccountNo.Substring(12));
					}
					else
					{
						// For 11-14 digits the last group takes everything from index 9, so it can
						// be longer than one digit.
						returnValue = string.Format("{0}-{1}-{2}-{3}", setAccountNo.Substring(0, 3), setAccountNo.Substring(3, 1), setAccountNo.Substring(4, 5), setAccountNo.Substring(9));
					}
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Raw account number, with the same PromptPayNo substitution rule as AccountNoDisplay; may
        /// return null.
        /// </summary>
        public string AccountNoBiller
        {
            get
            {
                // Starts from the raw, untrimmed AccountNo. Example: AccountNo "   " with
                // PromptPayNo null returns null, because a blank account always switches to
                // PromptPayNo, whatever that holds.
                string returnValue = AccountNo;
                if (string.IsNullOrEmpty(AccountNo.GetValueOrDefault("").Trim()) || (AccountNo.GetValueOrDefault("").Trim() == "0000000000" && !string.IsNullOrEmpty(PromptPayNo.GetValueOrDefault("").Trim())))
                {
                    returnValue = PromptPayNo;
                }

                return returnValue;
            }
        }
        /// <summary>
        /// Same masking split as AccountNoDisplay but without dashes. Example 10 digits
        /// "1234567890" gives "XXX456789X". Throws if AccountNoBiller is null while masking is on.
        /// </summary>
        public string AccountNoMaskBiller
        {
            get
            {
                // Every use of AccountNoBiller below runs that getter again, so the PromptPayNo
                // substitution is recomputed on each reference within this get.
                string returnValue = AccountNoBiller;
                if (PrinoMex.Current.IsMask && !PrinoMex.Current.IsMaskV2)
                {
                    // Under ten characters the unmasked value is returned, the same as in
                    // AccountNoDisplay.
                    if (AccountNoBiller.Length < 10)
                    {
                        returnValue = AccountNoBiller;
                    }
                    else if (AccountNoBiller.Length >= 15)
                    {
                        // Ten leading Xs, then digits from index 10 onward. Example
                        // "123456789012345" gives "XXXXXXXXXX12345".
                        returnValue = string.Format("XXXXXXXXXX{0}{1}", AccountNoBiller.Substring(10, 2), AccountNoBiller.Substring(12));
                    }
                    else
                    {
                        // For 11 to 14 characters, anything past the tenth is dropped. Example:
                        // "123456789012" gives "XXX456789X", the same as its first ten digits.
                        returnValue = string.Format("XXX{0}{1}X", AccountNoBiller.Substring(3, 1), AccountNoBiller.Substring(4, 5));
                    }
                }
                else {

                    // Without masking this is exactly AccountNoBiller, with no dashes and no
                    // trimming, and it can be null.
                    returnValue = AccountNoBiller;
                }
                return returnValue;
            }
        }


        /// <summary>
        /// Always unmasked, and its 15+ digit grouping differs from AccountNoDisplay. Example
        /// "123456789012345" gives "123-456-7-8901234-5"; characters after the fifteenth are
        /// dropped.
        /// </summary>
        public string AccountNoDisplayNoMask
        {
            get
            {
                string returnValue = "";
                // Applies the same PromptPayNo substitution as AccountNoDisplay, but turns a null
                // result into "" so the length tests below never see null.
                string setAccountNo = AccountNo.GetValueOrDefault("");
                if (string.IsNullOrEmpty(AccountNo.GetValueOrDefault("").Trim()) || (AccountNo.GetValueOrDefault("").Trim() == "0000000000" && !string.IsNullOrEmpty(PromptPayNo.GetValueOrDefault("").Trim())))
                {
                    setAccountNo = PromptPayNo.GetValueOrDefault("");
                }
                // An empty or short value is returned unchanged. This getter ignores the mask
                // flags, so no branch adds X.
                if (setAccountNo.Length < 10)
                {
                    returnValue = setAccountNo;
                }
                else if (setAccountNo.Length >= 15)
                {
                    returnValue = string.Format("{0}-{1}-{2}-{3}-{4}", setAccountNo.Substring(0, 3), setAccountNo.Substring(3, 3), setAccountNo.Substring(6, 1), setAccountNo.Substring(7, 7), setAccountNo.Substring(14, 1));
                }
                else
                {
                    // Example: the 12-character "123456789012" gives "123-4-56789-012", because
                    // the last group takes everything from index 9.
                    returnValue = string.Format("{0}-{1}-{2}-{3}", setAccountNo.Substring(0, 3), setAccountNo.Substring(3, 1), setAccountNo.Substring(4, 5), setAccountNo.Substring(9));
                }
                return returnValue;

            }
        }


        /// <summary>
        /// Category label with the same "th"-first fallback as BillerNameDisplay.
        /// </summary>
        public string BillerCategoryDisplay
        {
            get
            {
                string returnValue = "";
                // As in BillerNameDisplay, Equals is called on the setting directly, while the Ref
                // getters below first pass it through GetValueOrDefault.
                string setLanguage = PrinoMex.Current.Language;
                if (setLanguage.Equals("th", StringComparison.OrdinalIgnoreCase))
                {
                    returnValue = BillerCateT;
                }
                else
                {
                    returnValue = BillerCateE;
                }
                if (returnValue.IsNullOrEmptyOrWhiteSpace())
                {
                    if (setLanguage.Equals("th", StringComparison.OrdinalIgnoreCase))
                    {
                        returnValue = BillerCateE;
                    }
                    else
                    {
                        returnValue = BillerCateT;
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Ref1 label with language fallback; when both labels are blank it ends on the placeholder
        /// resource. The first assignment is always overwritten before use.
        /// </summary>
        public string Ref1TextDisplay
        {
            get
            {
                string returnValue = FavoriteResources.Addbiller_placeholder_ref_1;
                string setLanguage = PrinoMex.Current.Language;
                // Unlike BillerNameDisplay, the setting goes through GetValueOrDefault before
                // Equals, and the test is a case-insensitive "en", so any non-English setting
                // prefers Ref1Thai.
                if (setLanguage.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                {
                    returnValue = Ref1Eng;
                }
                else
                {
                    returnValue = Ref1Thai;
                }
                if (returnValue.IsNullOrEmptyOrWhiteSpace())
                {
                    if (setLanguage.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                    {
                        returnValue = Ref1Thai;
                    }
                    else
                    {
                        returnValue = Ref1Eng;
                    }
                }
                // This last check is what makes the placeholder reachable. Example: Ref1Eng and
                // Ref1Thai both blank give FavoriteResources.Addbiller_placeholder_ref_1.
                if (returnValue.IsNullOrEmptyOrWhiteSpace())
                {
                    returnValue = FavoriteResources.Addbiller_placeholder_ref_1;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Unlike Ref1TextDisplay, there is no fallback to the other language: a blank label goes
        /// straight to the placeholder.
        /// </summary>
        public string Ref2TextDisplay
        {
            get
            {
                string returnValue = FavoriteResources.Addbiller_placeholder_ref_2;
                // Example: language "en", Ref2Eng blank and Ref2Thai "Invoice" return the
                // placeholder, not "Invoice".
                if (PrinoMex.Current.Language.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                {
                    returnValue = Ref2Eng;
                }
                else
                {
                    returnValue = Ref2Thai;
                }
                if (returnValue.IsNullOrEmptyOrWhiteSpace())
                {
                    returnValue = FavoriteResources.Addbiller_placeholder_ref_2;
                }
                return returnValue;

            }
        }

        /// <summary>
        /// Same rule as Ref2TextDisplay, for Ref3; no cross-language fallback.
        /// </summary>
        public string Ref3TextDisplay
        {
            get
            {
                string returnValue = FavoriteResources.Addbiller_placeholder_ref_3;
                // Same single-language pick as Ref2TextDisplay. A blank label in the chosen
                // language goes straight to the Ref3 placeholder.
                if (PrinoMex.Current.Language.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                {
                    returnValue = Ref3Eng;
                }
                else
                {
                    returnValue = Ref3Thai;
                }
                if (returnValue.IsNullOrEmptyOrWhiteSpace())
                {
                    returnValue = FavoriteResources.Addbiller_placeholder_ref_3;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// True when either language label for Ref1 is non-blank, using the same fallback as
        /// GetRef1Text.
        /// </summary>
        public bool HasRef1Text
        {
            get
            {
                // Starts true and only turns false when neither Ref1 label has text. It repeats
                // the GetRef1Text fallback with the current setting instead of calling
                // GetRef1Text, so any exception here is not swallowed.
                bool returnValue = true;
                string setLanguage = PrinoMex.Current.Language;
                string textData = "";
                if (setLanguage.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                {
                    textData = Ref1Eng;
                }
                else
                {
                    textData = Ref1Thai;
                }
                if (textData.IsNullOrEmptyOrWhiteSpace())
                {
                    if (setLanguage.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                    {
                        textData = Ref1Thai;
                    }
                    else
                    {
                        textData = Ref1Eng;
                    }
                }
                // Example: language "th", Ref1Thai blank and Ref1Eng "Ref" leave this true.
                if (textData.IsNullOrEmptyOrWhiteSpace())
                {
                    returnValue = false;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Same test for Ref2. It allows a cross-language label that Ref2TextDisplay never shows,
        /// so the two can disagree.
        /// </summary>
        public bool HasRef2Text
        {
            get
            {
                // Like HasRef1Text, this starts true and is cleared only when both Ref2 labels are
                // blank.
                bool returnValue = true;
                string setLanguage = PrinoMex.Current.Language;
                string textData = "";
                if (setLanguage.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                {
                    textData = Ref2Eng;
                }
                else
                {
                    textData = Ref2Thai;
                }
                if (textData.IsNullOrEmptyOrWhiteSpace())
                {
                    if (setLanguage.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                    {
                        textData = Ref2Thai;
                    }
                    else
                    {
                        textData = Ref2Eng;
                    }
                }
                // Example: language "en", Ref2Eng blank and Ref2Thai "Invoice" leave this true,
                // while Ref2TextDisplay shows the placeholder.
                if (textData.IsNullOrEmptyOrWhiteSpace())
                {
                    returnValue = false;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Same test for Ref3, with the same possible mismatch against Ref3TextDisplay.
        /// </summary>
        public bool HasRef3Text
        {
            get
            {
                // Like HasRef1Text, this starts true and is cleared only when both Ref3 labels are
                // blank.
                bool returnValue = true;
                string setLanguage = PrinoMex.Current.Language;
                string textData = "";
                if (setLanguage.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                {
                    textData = Ref3Eng;
                }
                else
                {
                    textData = Ref3Thai;
                }
                if (textData.IsNullOrEmptyOrWhiteSpace())
                {
                    if (setLanguage.GetValueOrDefault("").Equals("en", StringComparison.OrdinalIgnoreCase))
                    {
                        textData = Ref3Thai;
                    }
                    else
                    {
                        textData = Ref3Eng;
                    }
                }
                if (textData.IsNullOrEmptyOrWhiteSpace())
                {
                    returnValue = false;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Exact, case-sensitive "th" match; any other value, including "TH", returns the English
        /// text, and there is no fallback when it is blank.
        /// </summary>
        public string Description1Display
        {
            get
            {
                // String == is an ordinal comparison that accepts null, so a null Language does
                // not throw here; it simply selects EDescription1.
                if (PrinoMex.Current.Language == "th")
                {
                    return TDescription1;
                }
                else
                {
                    return EDescription1;
                }
            }

        }

        /// <summary>
        /// Same exact "th" rule as Description1Display, applied to TDescription2 and EDescription2,
        /// with no fallback.
        /// </summary>
        public string Description2Display
        {
            get
            {
                if (PrinoMex.Current.Language == "th")
                {
                    return TDescription2;
                }
                else
                {
                    return EDescription2;
                }
            }

        }
        /// <summary>
        /// Same exact "th" rule, for the third description pair.
        /// </summary>
        public string Description3Display
        {
            get
            {
                if (PrinoMex.Current.Language == "th")
                {
                    return TDescription3;
                }
                else
                {
                    return EDescription3;
                }
            }

        }
        /// <summary>
        /// Same exact "th" rule, for the fourth description pair.
        /// </summary>
        public string Description4Display
        {
            get
            {
                if (PrinoMex.Current.Language == "th")
                {
                    return TDescription4;
                }
                else
                {
                    return EDescription4;
                }
            }

        }
        /// <summary>
        /// Same exact "th" rule, for the fifth description pair.
        /// </summary>
        public string Description5Display
        {
            get
            {
                if (PrinoMex.Current.Language == "th")
                {
                    return TDescription5;
                }
                else
                {
                    return EDescription5;
                }
            }

        }
        /// <summary>
        /// Same exact "th" rule, for the sixth description pair.
        /// </summary>
        public string Description6Display
        {
            get
            {
                if (PrinoMex.Current.Language == "th")
                {
                    return TDescription6;
                }
                else
                {
                    return EDescription6;
                }
            }

        }


        /// <summary>
        /// Reflects only the text for the current language, never the other one.
        /// </summary>
        public bool IsDisplayDescription1
        {
            get
            {
                return !Description1Display.IsNullOrEmptyOrWhiteSpace();
            }
        }

        /// <summary>
        /// Tests only the current-language text from Description2Display. Example: language "th"
        /// with only EDescription2 set gives false.
        /// </summary>
        public bool IsDisplayDescription2
        {
            get
            {
                return !Description2Display.IsNullOrEmptyOrWhiteSpace();
            }
        }

        /// <summary>
        /// Same test on Description3Display.
        /// </summary>
        public bool IsDisplayDescription3
        {
            get
            {
                return !Description3Display.IsNullOrEmptyOrWhiteSpace();
            }
        }

        /// <summary>
        /// Same test on Description4Display.
        /// </summary>
        public bool IsDisplayDescription4
        {
            get
            {
                return !Description4Display.IsNullOrEmptyOrWhiteSpace();
            }
        }

        /// <summary>
        /// Same test on Description5Display.
        /// </summary>
        public bool IsDisplayDescription5
        {
            get
            {
                return !Description5Display.IsNullOrEmptyOrWhiteSpace();
            }
        }

        /// <summary>
        /// Same test on Description6Display.
        /// </summary>
        public bool IsDisplayDescription6
        {
            get
            {
                return !Description6Display.IsNullOrEmptyOrWhiteSpace();
            }
        }

        public bool? UseImageCreditCard { get; set; }

        /// <summary>
        /// The account getters read this when AccountNo is blank, or is ten zeros while this has
        /// text, and use it in place of the account number.
        /// </summary>
        public string PromptPayNo { get; set; }

        public bool? IsReadOnly { get; set; }

        public int? InputMode { get; set; }

        public String GroupNameEN { get; set; }
        public String GroupNameTH { get; set; }

        public bool? IsPopular { get; set; }

        public bool? IsNewTopupBiller { get; set; }


    }

    /// <summary>
    /// Wraps one page of billers. The list starts empty, so callers can add items without a null
    /// check.
    /// </summary>
    public class BillerList : TotalRecords
    {

        public BillerList()
        {
            // The constructor guarantees a non-null list right after construction. The public
            // setter can still replace it with null later.
            Biller = new List<BillerEntity>();
        }

        public List<BillerEntity> Biller { get; set; }

        public string BillerKey { get; set; }
    }


}
