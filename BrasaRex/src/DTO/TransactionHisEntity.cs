/*
 * Holds one transaction-history record for a Xamarin.Forms screen. It pairs raw values, which the
 * caller sets, with read-only display properties that turn those values into labels, formatted or
 * masked account numbers, amounts, dates and images. Each display getter recomputes on every read.
 * Many of them read global settings from PrinoMex.Current (Language, IsMask, IsMaskV2, Connection)
 * or localized resource strings, so the result follows whatever is current at read time. Several
 * getters build on each other: masked account properties fall back to the plain formatters, and
 * the "from" and "to" display chains end at FromAccountTypeName, ToAccountTypeName or the
 * formatted number. The account-number formatters slice strings at fixed positions and catch any
 * failure, turning it into an empty string.
 */
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Text;
using BrasaRex.SAL;
using BrasaRex.Services;

namespace BrasaRex.DTO
{
    /// <summary>
    /// One history entry. TransactionType is the main switch: most display getters branch on it
    /// first, then on the length or content of FrAccNo or ToAccNo. Apart from
    /// FromAccountCodeDisplay in the BuyFund case, which rewrites FrAccNo, the getters only read
    /// the settable properties.
    /// </summary>
    public class TransactionHisEntity : BaseEntity
    {
        /// <summary>
        /// Backing fields for the computed getters. Each getter overwrites its field with a fresh
        /// result and returns it, so a field holds only the value from the last read and is never
        /// reused as a cache.
        /// </summary>
        string refString;
        bool stackRefDisplay;
        bool stackOpposite;
        string ref1_Thai;
        string ref1_Eng;
        string ref2_Thai;
        string ref2_Eng;
        string ref3_Thai;
        string ref3_Eng;
        string coopref1Display;
        string coopref2Display;
        string coopref3Display;
        string _biller_Name_TH;
        string _biller_Name_Eng;
        string billerNameDispplay;
        string logoImg;
        ImageSource logoDisplay;
        public TransactionHisEntity()
            : base()
        {

        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. Value-type and string fields are copied as values,
        /// but reference fields such as logoDisplay point to the same ImageSource in the original
        /// and the clone.
        /// </summary>
        public TransactionHisEntity Clone()
        {
            return this.MemberwiseClone() as TransactionHisEntity;
        }

        public long? TranID { get; set; }
        public string TranCode { get; set; }
        /// <summary>
        /// Drives the branch taken by FromAccountNoFormat, FromAccountNoFormatMask,
        /// ToAccountNoFormat, ToAccountNoFormatMask, the From/To display chains,
        /// CurrencyCodeDisplay, AmountDisplay, TransDateTimeDisplay, IsAIS and the image getters.
        /// </summary>
        public TransactionType TransactionType { get; set; }
        /// <summary>
        /// RecurringTypeString and ScheduleDisplay turn its enum name into the resource key
        /// "recurring_type_" plus that name in lower case.
        /// </summary>
        public RecurringType RecurringType { get; set; }
        public DateTime? TranDateTime { get; set; }
        public string CustID { get; set; }
        public string FrBankCode { get; set; }
        public AccountType FrAccType { get; set; }
        public string FrAccName { get; set; }
        /// <summary>
        /// Sliced by position in FromAccountNoFormat and FromAccountNoFormatMask. The BuyFund
        /// branch of FromAccountCodeDisplay may rewrite it with its hyphens removed.
        /// </summary>
        public string FrAccNo { get; set; }
        public string FrAccNickName { get; set; }
        public string ToBankCode { get; set; }
        public AccountType ToAccType { get; set; }
        /// <summary>
        /// Sliced by position in ToAccountNoFormat and ToAccountNoFormatMask, and passed to
        /// AccountUtils helpers in ToAccountNoDisplay.
        /// </summary>
        public string ToAccNo { get; set; }
        public string ToAccNickName { get; set; }
        public string ToAccName { get; set; }
        public string ToAccFixedType { get; set; }
        public string BillerCode { get; set; }
        /// <summary>
        /// Only its emptiness is tested by RefString, StackRefDisplay and StackOpposite. The text
        /// those properties show comes from Ref1_Thai or Ref1_Eng. Ref1Display shows Ref1 itself
        /// unless IsAIS is true.
        /// </summary>
        public string Ref1 { get; set; }
        /// <summary>
        /// Passed as the code to MutualFundUtils.GetBankImage by UriImageSource. A null value is
        /// replaced with an empty string first.
        /// </summary>
        public string Ref2 { get; set; }
        public string Ref3 { get; set; }
        /// <summary>
        /// IsAIS is true only when this is non-empty on an MKP transaction.
        /// </summary>
        public string Ref4 { get; set; }
        /// <summary>
        /// Of the three fee values, only Fee is formatted here, through FeeDisplay.
        /// </summary>
        public decimal? Fee1 { get; set; }
        public decimal? Fee2 { get; set; }
        public decimal? Fee { get; set; }
        /// <summary>
        /// A null Amount on a SellFund or SwitchFund entry makes AmountDisplay show UnitAmount and
        /// CurrencyCodeDisplay show the unit label instead of a currency.
        /// </summary>
        public decimal? Amount { get; set; }
        public string CurrencyCode { get; set; }
        /// <summary>
        /// Read by TranStatusImageDisplay, iconStatusTranHis and iconStatusHeightRequest. Each
        /// tests the raw numbers 4 and, where used, 999, plus
        /// TransactionState.RequestMobileAtATMSuccess. Null counts as neither.
        /// </summary>
        public int? TranStatus { get; set; }
        public string ErrCode1 { get; set; }
        public string ErrDesc { get; set; }
        public bool IsEasyPass { get; set; }
        public bool HaveOnlineInfo { get; set; }

        public string BillerInfoLabelTh1 { get; set; }
        public string BillerInfoLabelTh2 { get; set; }
        public string BillerInfoLabelTh3 { get; set; }
        public string BillerInfoLabelTh4 { get; set; }
        public string BillerInfoLabelTh5 { get; set; }

        public string BillerInfoLabelEn1 { get; set; }
        public string BillerInfoLabelEn2 { get; set; }
        public string BillerInfoLabelEn3 { get; set; }
        public string BillerInfoLabelEn4 { get; set; }
        public string BillerInfoLabelEn5 { get; set; }

        public string BillerInfoValueTh1 { get; set; }
        public string BillerInfoValueTh2 { get; set; }
        public string BillerInfoValueTh3 { get; set; }
        public string BillerInfoValueTh4 { get; set; }
        public string BillerInfoValueTh5 { get; set; }

        public string BillerInfoValueEn1 { get; set; }
        public string BillerInfoValueEn2 { get; set; }
        public string BillerInfoValueEn3 { get; set; }
        public string BillerInfoValueEn4 { get; set; }
        public string BillerInfoValueEn5 { get; set; }



        /// <summary>
        /// Returns an empty string when Ref1 is null or empty. Otherwise it returns
        /// CoopRef1Display, which is Ref1_Thai or Ref1_Eng. Ref1 decides only whether text appears;
        /// what appears is the language-specific label. For example, Ref1 = "A1" with Ref1_Eng =
        /// null in English gives null.
        /// </summary>
        public string RefString
        {
            get
            {
                if (string.IsNullOrEmpty(Ref1) || Ref1.Length == 0)
                {
                    refString = "";
                }
                else
                {
                    refString = CoopRef1Display;
                }
                return refString;
            }
        }

        /// <summary>
        /// True exactly when Ref1 has text. StackOpposite is its complement for the same Ref1, so a
        /// view bound to each of the two shows exactly one of them.
        /// </summary>
        public bool StackRefDisplay
        {
            get
            {
                if (string.IsNullOrEmpty(Ref1) || Ref1.Length == 0)
                {
                    stackRefDisplay = false;
                }
                else
                {
                    stackRefDisplay = true;
                }
                return stackRefDisplay;
            }
        }
        /// <summary>
        /// The inverse of StackRefDisplay: true when Ref1 is null or empty, false otherwise.
        /// </summary>
        public bool StackOpposite
        {
            get
            {
                if (string.IsNullOrEmpty(Ref1) || Ref1.Length == 0)
                {
                    stackOpposite = true;
                }
                else
                {
                    stackOpposite = false;
                }
                return stackOpposite;
            }
        }
        /// <summary>
        /// Plain stored properties for the Thai and English forms of the three references. The
        /// CoopRef*Display getters choose between each pair by language.
        /// </summary>
        public string Ref1_Thai
        {
            get
            {
                return ref1_Thai;
            }
            set
            {
                ref1_Thai = value;
            }
        }

        public string Ref1_Eng
        {
            get
            {
                return ref1_Eng;
            }
            set
            {
                ref1_Eng = value;
            }
        }

        public string Ref2_Thai
        {
            get
            {
                return ref2_Thai;
            }
            set
            {
                ref2_Thai = value;
            }
        }

        public string Ref2_Eng
        {
            get
            {
                return ref2_Eng;
            }
            set
            {
                ref2_Eng = value;
            }
        }

        public string Ref3_Thai
        {
            get
            {
                return ref3_Thai;
            }
            set
            {
                ref3_Thai = value;
            }
        }

        public string Ref3_Eng
        {
            get
            {
                return ref3_Eng;
            }
            set
            {
                ref3_Eng = value;
            }
        }

        /// <summary>
        /// Picks the Thai text only when PrinoMex.Current.Language is exactly "th". Any other
        /// value, including "en", null or "TH", gives the English text. Coopref2Display and
        /// Coopref3Display follow the same rule for references 2 and 3.
        /// </summary>
        public string CoopRef1Display
        {
            get
            {
                if (PrinoMex.Current.Language == "th")
                {
                    coopref1Display = Ref1_Thai;
                }
                else
                {
                    coopref1Display = Ref1_Eng;
                }

                return coopref1Display;
            }
        }

        public string Coopref2Display
        {
            get
            {

                if (PrinoMex.Current.Language == "th")
                {
                    coopref2Display = Ref2_Thai;
                }
                else
                {
                    coopref2Display = Ref2_Eng;
                }

                return coopref2Display;
            }
        }

        public string Coopref3Display
        {
            get
            {

                if (PrinoMex.Current.Language == "th")
                {
                    coopref3Display = Ref3_Thai;
                }
                else
                {
                    coopref3Display = Ref3_Eng;
                }

                return coopref3Display;
            }
        }

        /// <summary>
        /// Stored biller names. BillerNameDispplay reads them only when Channel matches the SYROREL
        /// channel.
        /// </summary>
        public string Biller_Name_TH
        {
            get
            {
                return _biller_Name_TH;
            }
            set
            {
                _biller_Name_TH = value;
            }
        }

        public string Biller_Name_Eng
        {
            get
            {
                return _biller_Name_Eng;
            }
            set
            {
                _biller_Name_Eng = value;
            }
        }

        /// <summary>
        /// For the SYROREL channel the name follows the language. For any other channel, including a
        /// null Channel, it shows FrAccNo instead.
        /// </summary>
        public string BillerNameDispplay
        {
            get
            {
                // Channel is a string, so the enum member is turned into text with
                // GetHashCode().ToString() before the ordinal string comparison.
                if (Channel == DTO.Channel.SYROREL.GetHashCode().ToString())
                {
                    if (PrinoMex.Current.Language == "th")
                    {
                        billerNameDispplay = Biller_Name_TH;
                    }
                    else
                    {
                        billerNameDispplay = Biller_Name_Eng;
                    }

                }
                else
                {
                    billerNameDispplay = FrAccNo;
                }

                return billerNameDispplay;
            }
        }

        /// <summary>
        /// Expected to hold an absolute URI string. LogoDisplay reads it on every access.
        /// </summary>
        public string LogoImg
        {
            get
            {
                return logoImg;
            }
            set
            {
                logoImg = value;
            }
        }

        /// <summary>
        /// Builds a new ImageSource on every read. It uses the bundled cooperative icon when
        /// LogoImg is empty, and otherwise loads the image from the URI in LogoImg.
        /// </summary>
        public ImageSource LogoDisplay
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(LogoImg))
                    {
                        logoDisplay = ImageSource.FromResource("BrasaRex.Images.Coop.Coop_account_iconX3.png");
                    }
                    else
                    {
                        // new Uri throws for a string that is not a valid absolute URI. The catch
                        // below turns that case into the same bundled icon, so a bad LogoImg never
                        // escapes as an exception.
                        Uri imageURI = new Uri(LogoImg);
                        logoDisplay = ImageSource.FromUri(imageURI);
                    }

                }
                catch (Exception)
                {
                    logoDisplay = ImageSource.FromResource("BrasaRex.Images.Coop.Coop_account_iconX3.png");
                }

                return logoDisplay;
            }
        }

        /// <summary>
        /// The three format sections cover positive, negative and zero values, and the negative one
        /// has no minus sign. For example, 1234.5 gives "1,234.50", -1234.5 also gives "1,234.50",
        /// and 0 gives "0.00". A null Fee formats as an empty string.
        /// </summary>
        public string FeeDisplay { get { return string.Format("{0:#,##0.00;#,##0.00;0.00}", Fee); } }

        /// <summary>
        /// Compared as text. ChannelDisplay maps "1", "2" and "3" to channel names, and
        /// BillerNameDispplay compares it with the SYROREL member's hash-code text.
        /// </summary>
        public string Channel { get; set; }

        public int? BRABEDEXBillerID { get; set; }

        public string NotifyRecipientBySMS { get; set; }

        public string NotifyRecipientByEmail { get; set; }

        public bool NoBiller { get; set; }

        public decimal? PrinciplePaid { get; set; }

        public decimal? InterestPaid { get; set; }

        public decimal? LTCFee { get; set; }

        public decimal? OutPrinciple { get; set; }

        public decimal? OutInterest { get; set; }

        public string ReceiptNo { get; set; }

        public string Memo { get; set; }

        public string ToBankNameEN { get; set; }

        public string ToBankNameTH { get; set; }

        public string SpecialFieldComplete1 { get; set; }

        public string SpecialFieldComplete2 { get; set; }

        public string SpecialFieldComplete3 { get; set; }

        public string SpecialFieldComplete4 { get; set; }

        public string SpecialFieldComplete5 { get; set; }

        /// <summary>
        /// Shown with four decimals by UnitAmountDisplay. AmountDisplay falls back to it for fund
        /// sells and switches that have no Amount.
        /// </summary>
        public decimal? UnitAmount { get; set; }

        public DateTime? EffectiveDate { get; set; }

        public DateTime? DebitDate { get; set; }

        public string FundHolderAccNo { get; set; }

        public string FundHolderAccName { get; set; }

        public bool? FundAllUnit { get; set; }

        public string LocalCurrencyCode { get; set; }

        public decimal? LocalAmount { get; set; }

        public string MerchantInfoLabel { get; set; }

        public string MerchantInfo { get; set; }

        public bool? IsMEA { get; set; }

        public string LocalAmountString { get; set; }

        public int FrAccID { get; set; }

        public int ToAccID { get; set; }

        /// <summary>
        /// Maps FrAccType to a localized account-type label from StringResources. Keyin and any
        /// value not listed give an empty string. That empty result is what lets
        /// FromAccountNoDisplay fall through to the formatted account number.
        /// </summary>
        public string FromAccountTypeName
        {
            get
            {
                string tmp = "";
                switch (FrAccType)
                {
                    case DTO.AccountType.AutoLoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_autoloan;
                        break;
                    case DTO.AccountType.Securities:
                        tmp = BrasaRex.Resources.StringResources.accounttype_securities;
                        break;
                    case DTO.AccountType.CreditCard:
                        tmp = BrasaRex.Resources.StringResources.accounttype_creditcard;
                        break;
                    case DTO.AccountType.MutualFund:
                        tmp = BrasaRex.Resources.StringResources.accounttype_mutualfund;
                        break;
                    case DTO.AccountType.Saving:
                        tmp = BrasaRex.Resources.StringResources.accounttype_saving;
                        break;
                    case DTO.AccountType.eSaving:
                        tmp = BrasaRex.Resources.StringResources.accounttype_esaving;
                        break;
                    case DTO.AccountType.Current:
                        tmp = BrasaRex.Resources.StringResources.accounttype_current;
                        break;
                    case DTO.AccountType.Fixed:
                        tmp = BrasaRex.Resources.StringResources.accounttype_fixed;
                        break;
                    case DTO.AccountType.CorpLoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_corploan;
                        break;
                    case DTO.AccountType.HomeLoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_homeloan;
                        break;
                    case DTO.AccountType.LoanOther:
                        tmp = BrasaRex.Resources.StringResources.accounttype_loanother;
                        break;
                    case DTO.AccountType.MRTALoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_mrtaloan;
                        break;
                    // PersonalLoan and SmileCashLine2 share one label through case fall-through.
                    case DTO.AccountType.PersonalLoan:
                    case DTO.AccountType.SmileCashLine2:
                        tmp = BrasaRex.Resources.StringResources.accounttype_personalloan;
                        break;
                    case DTO.AccountType.SMELoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_smeloan;
                        break;
                    case DTO.AccountType.PromissoryNote:
                        tmp = BrasaRex.Resources.StringResources.accounttype_promissorynote;
                        break;
                    case DTO.AccountType.iFinLoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_ifin;
                        break;
                    case DTO.AccountType.KPCLoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_kpc;
                        break;
                    case DTO.AccountType.DSaving:
                        tmp = BrasaRex.Resources.StringResources.accounttype_dsaving;
                        break;
                    case DTO.AccountType.Keyin:
                        tmp = "";
                        break;
                    default:
                        tmp = "";
                        break;
                }

                return tmp;
            }
        }

        /// <summary>
        /// Same mapping as FromAccountTypeName, applied to ToAccType. An empty result lets the
        /// ToAccountNickNameDisplay chains fall through to ToAccNo.
        /// </summary>
        public string ToAccountTypeName
        {
            get
            {
                string tmp = "";
                switch (ToAccType)
                {
                    case DTO.AccountType.AutoLoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_autoloan;
                        break;
                    case DTO.AccountType.Securities:
                        tmp = BrasaRex.Resources.StringResources.accounttype_securities;
                        break;
                    case DTO.AccountType.CreditCard:
                        tmp = BrasaRex.Resources.StringResources.accounttype_creditcard;
                        break;
                    case DTO.AccountType.MutualFund:
                        tmp = BrasaRex.Resources.StringResources.accounttype_mutualfund;
                        break;
                    case DTO.AccountType.Saving:
                        tmp = BrasaRex.Resources.StringResources.accounttype_saving;
                        break;
                    case DTO.AccountType.eSaving:
                        tmp = BrasaRex.Resources.StringResources.accounttype_esaving;
                        break;
                    case DTO.AccountType.Current:
                        tmp = BrasaRex.Resources.StringResources.accounttype_current;
                        break;
                    case DTO.AccountType.Fixed:
                        tmp = BrasaRex.Resources.StringResources.accounttype_fixed;
                        break;
                    case DTO.AccountType.CorpLoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_corploan;
                        break;
                    case DTO.AccountType.HomeLoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_homeloan;
                        break;
                    case DTO.AccountType.LoanOther:
                        tmp = BrasaRex.Resources.StringResources.accounttype_loanother;
                        break;
                    case DTO.AccountType.MRTALoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_mrtaloan;
                        break;
                    case DTO.AccountType.PersonalLoan:
                    case DTO.AccountType.SmileCashLine2:
                        tmp = BrasaRex.Resources.StringResources.accounttype_personalloan;
                        break;
                    case DTO.AccountType.SMELoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_smeloan;
                        break;
                    case DTO.AccountType.PromissoryNote:
                        tmp = BrasaRex.Resources.StringResources.accounttype_promissorynote;
                        break;
                    case DTO.AccountType.iFinLoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_ifin;
                        break;
                    case DTO.AccountType.KPCLoan:
                        tmp = BrasaRex.Resources.StringResources.accounttype_kpc;
                        break;
                    case DTO.AccountType.DSaving:
                        tmp = BrasaRex.Resources.StringResources.accounttype_dsaving;
                        break;
                    case DTO.AccountType.Keyin:
                        tmp = "";
                        break;
                    default:
                        tmp = "";
                        break;
                }

                return tmp;
            }
        }

        /// <summary>
        /// Inserts hyphens into FrAccNo according to TransactionType and length. Any exception,
        /// such as Substring on a null or too-short number, is caught and yields an empty string.
        /// </summary>
        public string FromAccountNoFormat
        {
            get
            {
                try
                {
                    switch ((TransactionType)this.TransactionType)
                    {
                        // Loan types assume at least 10 characters and use only the first 10. For
                        // example, "1234567890" gives "123-4-56789-0", and anything shorter throws
                        // and ends as "".
                        case TransactionType.LoanWithDraw:
                            return string.Format("{0}-{1}-{2}-{3}", this.FrAccNo.Substring(0, 3), this.FrAccNo.Substring(3, 1), this.FrAccNo.Substring(4, 5), this.FrAccNo.Substring(9, 1));
                        case TransactionType.LoanOwner:
                            return string.Format("{0}-{1}-{2}-{3}", this.FrAccNo.Substring(0, 3), this.FrAccNo.Substring(3, 1), this.FrAccNo.Substring(4, 5), this.FrAccNo.Substring(9, 1));
                        case TransactionType.LoanOther:
                            return string.Format("{0}-{1}-{2}-{3}", this.FrAccNo.Substring(0, 3), this.FrAccNo.Substring(3, 1), this.FrAccNo.Substring(4, 5), this.FrAccNo.Substring(9, 1));
                        // Fund purchases show the number unchanged, with no hyphens added.
                        case TransactionType.BuyFund:
                            return FrAccNo;
                        case TransactionType.ApplyTravelInsurance:
                            string test3 = "";
                            // The length tests run on GetValueOrDefault(""). A null FrAccNo
                            // therefore skips every formatting branch and reaches the final else,
                            // which returns FrAccNo itself.
                            if (FrAccNo.GetValueOrDefault("").Length == 16)
                            {
                                // A 16-character number is split into four groups of four. For
                                // example, "1234567890123456" gives "1234-5678-9012-3456".
                                test3 = string.Format("{0}-{1}-{2}-{3}", FrAccNo.Substring(0, 4), FrAccNo.Substring(4, 4), FrAccNo.Substring(8, 4), FrAccNo.Substring(12));
                            }
                            else if (FrAccNo.GetValueOrDefault("").Length == 15)
                            {
                                // A 15-character number is split 3-3-1-7-1. For example,
                                // "123456789012345" gives "123-456-7-8901234-5".
                                test3 = string.Format("{0}-{1}-{2}-{3}-{4}", FrAccNo.Substring(0, 3), FrAccNo.Substring(3, 3), FrAccNo.Substring(6, 1), FrAccNo.Substring(7, 7), FrAccNo.Substring(14, 1));
                            }
                            else if (FrAccNo.GetValueOrDefault("").Length >= 10)
                            {
                                // For 10 or more characters, the last group takes everything from
                                // index 9 on. For example, "123456789012" gives "123-4-56789-012".
                                // Numbers under 10 characters are returned as they are.
                                test3 = string.Format("{0}-{1}-{2}-{3}", FrAccNo.Substring(0, 3), FrAccNo.Substring(3, 1), FrAccNo.Substring(4, 5), FrAccNo.Substring(9));
                            }
                            else
                            {
                                test3 = FrAccNo;
                            }

                            return test3;
                        // Every other type uses the same 15-character and 10-or-more rules as
                        // travel insurance, but has no 16-character case. A 16-character number
                        // here goes through the 10-or-more rule, so "1234567890123456" gives
                        // "123-4-56789-0123456".
                        default:
                            string test2 = "";
                            if (FrAccNo.GetValueOrDefault("").Length == 15)
                            {
                                test2 = string.Format("{0}-{1}-{2}-{3}-{4}", FrAccNo.Substring(0, 3), FrAccNo.Substring(3, 3), FrAccNo.Substring(6, 1), FrAccNo.Substring(7, 7), FrAccNo.Substring(14, 1));
                            }
                            else if (FrAccNo.GetValueOrDefault("").Length >= 10)
                            {
                                test2 = string.Format("{0}-{1}-{2}-{3}", FrAccNo.Substring(0, 3), FrAccNo.Substring(3, 1), FrAccNo.Substring(4, 5), FrAccNo.Substring(9));
                            }
                            else
                            {
                                test2 = FrAccNo;
                            }
                            return test2;
                    }
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// When PrinoMex.Current.IsMask is off, this returns FromAccountNoFormat. When it is on, it
        /// builds a hyphenated number with some digits replaced by "X", with layouts chosen by
        /// TransactionType and length. Exceptions are caught and return "".
        /// </summary>
        public string FromAccountNoFormatMask
        {
            get
            {
                string test = "";
                try
                {
                    if (PrinoMex.Current.IsMask)
                    {
                        switch ((TransactionType)this.TransactionType)
                        {
                            // For loan types, the first three digits and everything from index 9
                            // on are replaced. For example, "1234567890" gives "XXX-4-56789-X",
                            // and a 12-character number gives the same shape, because its tail
                            // collapses to one "X".
                            case TransactionType.LoanWithDraw:
                                return string.Format("XXX-{0}-{1}-X", this.FrAccNo.Substring(3, 1), this.FrAccNo.Substring(4, 5));
                            case TransactionType.LoanOwner:
                                return string.Format("XXX-{0}-{1}-X", this.FrAccNo.Substring(3, 1), this.FrAccNo.Substring(4, 5));
                            case TransactionType.LoanOther:
                                return string.Format("XXX-{0}-{1}-X", this.FrAccNo.Substring(3, 1), this.FrAccNo.Substring(4, 5));
                            case TransactionType.BuyFund:
                                // A 16-character fund number keeps its first six and last four
                                // characters. For example, "1234567890123456" gives
                                // "123456XXXXXX3456", without hyphens.
                                if (FrAccNo.GetValueOrDefault("").Length == 16)
                                {
                                    test = string.Format("{0}XXXXXX{1}", FrAccNo.Substring(0, 6), FrAccNo.Substring(12, 4));
                                }
                                else if (FrAccNo.GetValueOrDefault("").Length >= 10)
                                {
                                    // A fund number of 10 or more characters (other than 16) keeps
                                    // characters 3 to 8. For example, "1234567890" gives
                                    // "XXX456789X". Shorter numbers leave test at its initial
                                    // empty string, so the result is "".
                                    test = string.Format("XXX{0}X", FrAccNo.Substring(3, 6));
                                }

                                return test;
                            case TransactionType.ApplyTravelInsurance:
                                if (FrAccNo.GetValueOrDefault("").Length == 16)
                                {
                                    // A 16-character travel-insurance number keeps the first six
                                    // and last four characters. For example, "1234567890123456"
                                    // gives "1234-56XX-XXXX-3456".
                                    test = string.Format("{0}-{1}XX-XXXX-{2}", FrAccNo.Substring(0, 4), FrAccNo.Substring(4, 2), FrAccNo.Substring(12, 4));
                                }
                                else if (FrAccNo.GetValueOrDefault("").Length == 15)
                                {
                                    // A 15-character number hides indices 7 to 10. For example,
                                    // "123456789012345" gives "123-456-7-XXXX234-5".
                                    test = string.Format("{0}-{1}-{2}-XXXX{3}-{4}", FrAccNo.Substring(0, 3),
                                    FrAccNo.Substring(3, 3), FrAccNo.Substring(6, 1), FrAccNo.Substring(11, 3),
                                    FrAccNo.Substring(14, 1));
                                }
                                else if (FrAccNo.GetValueOrDefault("").Length >= 10)
                                {
                                    // Ten or more characters (other than 15 or 16) are reduced to
                                    // the same "XXX-d-ddddd-X" shape as the loan case. Shorter
                                    // numbers are returned unmasked.
                                    test = string.Format("XXX-{0}-{1}-X", FrAccNo.Substring(3, 1), FrAccNo.Substring(4, 5));
                                }
                                else
                                {
                                    test = FrAccNo;
                                }

                                return test;
                            // Every other type uses the same rules as travel insurance, but
                            // without the 16-character case.
                            default:
                                if (FrAccNo.GetValueOrDefault("").Length == 15)
                                {
                                    test = string.Format("{0}-{1}-{2}-XXXX{3}-{4}", FrAccNo.Substring(0, 3),
                                    FrAccNo.Substring(3, 3), FrAccNo.Substring(6, 1), FrAccNo.Substring(11, 3),
                                    FrAccNo.Substring(14, 1));
                                }
                                else if (FrAccNo.GetValueOrDefault("").Length >= 10)
                                {
                                    test = string.Format("XXX-{0}-{1}-X", FrAccNo.Substring(3, 1),
                                    FrAccNo.Substring(4, 5));
                                }
                                else
                                {
                                    test = FrAccNo;
                                }

                                return test;
                        }
                    }
                    else
                    {
                        // With masking off, the result is exactly FromAccountNoFormat, including
                        // its empty-string result on failure.
                        test = FromAccountNoFormat;
                    }
                }
                catch
                {
                    // Reached only from the masked branches. The unmasked branch cannot throw
                    // here, because FromAccountNoFormat catches its own errors.
                    return "";
                }
                return test;
            }
        }

        /// <summary>
        /// Formats ToAccNo with hyphens in the same way as FromAccountNoFormat for loan types and
        /// the default case. Some types bypass formatting entirely. A failure during slicing is
        /// caught and gives "".
        /// </summary>
        public string ToAccountNoFormat
        {
            get
            {
                string test = "";
                try
                {
                    switch ((TransactionType)this.TransactionType)
                    {
                        case TransactionType.LoanWithDraw:
                            test = string.Format("{0}-{1}-{2}-{3}", this.ToAccNo.Substring(0, 3), this.ToAccNo.Substring(3, 1), this.ToAccNo.Substring(4, 5), this.ToAccNo.Substring(9, 1));
                            break;
                        case TransactionType.LoanOwner:
                            test = string.Format("{0}-{1}-{2}-{3}", this.ToAccNo.Substring(0, 3), this.ToAccNo.Substring(3, 1), this.ToAccNo.Substring(4, 5), this.ToAccNo.Substring(9, 1));
                            break;
                        case TransactionType.LoanOther:
                            test = string.Format("{0}-{1}-{2}-{3}", this.ToAccNo.Substring(0, 3), this.ToAccNo.Substring(3, 1), this.ToAccNo.Substring(4, 5), this.ToAccNo.Substring(9, 1));
                            break;
                        // PromptPay-style and scan transfers show ToAccNo exactly as stored, with
                        // no hyphens added.
                        case TransactionType.TransferP2PMobileOnUs:
                        case TransactionType.TransferP2PMobileOffUs:
                        case TransactionType.TransferP2PCitizenOnUs:
                        case TransactionType.TransferP2PCitizenOffUs:
                        case TransactionType.TransferP2PMobile:
                        case TransactionType.TransferP2PCitizen:
                        case TransactionType.ScanToTransfer:
                        case TransactionType.ScanToEWallet:
                            test = ToAccNo;
                            break;
                        // MobileAtATM always shows a fixed resource text, whatever ToAccNo holds.
                        case TransactionType.MobileAtATM:
                            test = BrasaRex.Resources.TransferResources.mobileatatm_toaccno;
                            break;
                        // Default layout: 15 characters split 3-3-1-7-1, 10 or more split 3-1-5
                        // plus the rest, and shorter values returned unchanged.
                        default:
                            if (ToAccNo.GetValueOrDefault("").Length == 15)
                            {
                                test = string.Format("{0}-{1}-{2}-{3}-{4}", ToAccNo.Substring(0, 3),
                                ToAccNo.Substring(3, 3), ToAccNo.Substring(6, 1), ToAccNo.Substring(7, 7),
                                ToAccNo.Substring(14, 1));
                            }
                            else if (ToAccNo.GetValueOrDefault("").Length >= 10)
                            {
                                test = string.Format("{0}-{1}-{2}-{3}", ToAccNo.Substring(0, 3), ToAccNo.Substring(3, 1),
                                    ToAccNo.Substring(4, 5), ToAccNo.Substring(9));
                            }
                            else
                            {
                                test = ToAccNo;
                            }
                            break;
                    }
                }
                catch
                {
                    test = "";
                }
                return test;

            }
        }
        /// <summary>
        /// Applies masking only when IsMask is on and IsMaskV2 is off. In every other combination
        /// it returns ToAccountNoFormat. Exceptions inside the masked branch, including a null
        /// ToAccNo reaching a .Length test, are caught and give "".
        /// </summary>
        public string ToAccountNoFormatMask
        {
            get
            {
                string test = "";
                try
                {
                    if (PrinoMex.Current.IsMask && !PrinoMex.Current.IsMaskV2)
                    {
                        switch ((TransactionType)this.TransactionType)
                        {
                            case TransactionType.LoanWithDraw:
                                test = string.Format("XXX-{0}-{1}-X", ToAccNo.Substring(3, 1), ToAccNo.Substring(4, 5));
                                break;
                            case TransactionType.LoanOwner:
                                test = string.Format("XXX-{0}-{1}-X", ToAccNo.Substring(3, 1), ToAccNo.Substring(4, 5));
                                break;
                            case TransactionType.LoanOther:
                                test = string.Format("XXX-{0}-{1}-X", ToAccNo.Substring(3, 1), ToAccNo.Substring(4, 5));
                                break;
                            case TransactionType.TransferP2PMobileOnUs:
                            case TransactionType.TransferP2PMobileOffUs:
                            case TransactionType.TransferP2PCitizenOnUs:
                            case TransactionType.TransferP2PCitizenOffUs:
                            case TransactionType.TransferP2PMobile:
                            case TransactionType.TransferP2PCitizen:
                            case TransactionType.ScanToTransfer:
                            case TransactionType.ScanToEWallet:
                                // These transfer types hand the raw ToAccNo to
                                // AccountUtils.GetTypeMaskAccountNoHyphen instead of slicing it
                                // here.
                                test = AccountUtils.GetTypeMaskAccountNoHyphen(ToAccNo);
                                break;
                            case TransactionType.MobileAtATM:
                                test = BrasaRex.Resources.TransferResources.mobileatatm_toaccno;
                                break;
                            // Unlike the From version, the default case handles only the exact
                            // lengths 15, 10, 11, 12 and 14. A 13-character number, a number
                            // longer than 15, or one shorter than 10 is returned unmasked.
                            default:
                                if (ToAccNo.GetValueOrDefault("").Length == 15)
                                {
                                    test = string.Format("{0}-{1}-{2}-XXXX{3}-{4}", ToAccNo.Substring(0, 3),
                                    ToAccNo.Substring(3, 3), ToAccNo.Substring(6, 1), ToAccNo.Substring(11, 3),
                                    ToAccNo.Substring(14, 1));
                                }
                                else if (ToAccNo.Length == 10)
                                {
                                    // Ten characters give "XXX-4-56789-X" for "1234567890",
                                    // matching the From mask.
                                    test = string.Format("XXX-{0}-{1}-X", ToAccNo.Substring(3, 1), ToAccNo.Substring(4, 5));
                                }
                                else if (ToAccNo.Length == 11)
                                {
                                    // For 11 characters, the last digit is kept after the masked
                                    // one. For example, "12345678901" gives "XXX-4-56789-X1".
                                    test = string.Format("XXX-{0}-{1}-X{2}", ToAccNo.Substring(3, 1), ToAccNo.Substring(4, 5), ToAccNo.Substring(10, 1));
                                }
                                else if (ToAccNo.Length == 12)
                                {
                                    test = string.Format("XXX-{0}-{1}-X{2}", ToAccNo.Substring(3, 1), ToAccNo.Substring(4, 5), ToAccNo.Substring(10, 2));
                                }
                                else if (ToAccNo.Length == 14)
                                {
                                    // For 14 characters, the last four are kept. For example,
                                    // "12345678901234" gives "XXX-4-56789-X1234". The 12-character
                                    // case above keeps two, so "123456789012" gives
                                    // "XXX-4-56789-X12".
                                    test = string.Format("XXX-{0}-{1}-X{2}", ToAccNo.Substring(3, 1), ToAccNo.Substring(4, 5), ToAccNo.Substring(10, 4));
                                }
                                else
                                {
                                    test = ToAccNo;
                                }
                           
                                break;
                        }
                    }
                    else
                    {
                        // When IsMask is off, or IsMaskV2 is on, the plain hyphenated form is
                        // returned. ToAccountNoDisplay handles its own IsMaskV2 path.
                        test = ToAccountNoFormat;
                    }
                    
                }
                catch
                {
                    test = "";
                }
                return test;
            }
        }

        /// <summary>
        /// Looks up "recurring_type_" plus the lower-cased enum name in StringResources. For
        /// example, RecurringType.Now becomes the key "recurring_type_now".
        /// ResourceManager.GetString returns null for a missing key, and any exception becomes "".
        /// </summary>
        public string RecurringTypeString
        {
            get
            {
                try
                {
                    ResourceManager LR = BrasaRex.Resources.StringResources.ResourceManager;
                    return LR.GetString("recurring_type_" + this.RecurringType.ToString().ToLower());
                }
                catch
                {
                    return "";
                }

            }
        }

        /// <summary>
        /// Returns the enum member name as written in code, not a localized label.
        /// </summary>
        public string TransactionTypeName
        {
            get
            {

                return TransactionType.ToString();
            }
        }

        /// <summary>
        /// Maps the channel codes "1", "2" and "3" to localized channel names. Any other value,
        /// including null (checked through GetValueOrDefault("")), gives "".
        /// </summary>
        public string ChannelDisplay
        {
            get
            {
                if (this.Channel.GetValueOrDefault("") == "1")
                {
                    return BrasaRex.Resources.StringResources.channel_SYROREL;
                }
                else if (this.Channel.GetValueOrDefault("") == "2")
                {
                    return BrasaRex.Resources.StringResources.channel_BRABEDEX;
                }
                else if (this.Channel.GetValueOrDefault("") == "3")
                {
                    return BrasaRex.Resources.StringResources.channel_DALDENOR;
                }
                return "";
            }
        }


        /// <summary>
        /// Picks the text shown beside AmountDisplay. A fund sell or switch with no Amount shows
        /// the unit label, matching AmountDisplay's switch to UnitAmount. Otherwise CurrencyCode is
        /// used, with the default currency resource when it is null.
        /// </summary>
        public string CurrencyCodeDisplay
        {
            get
            {
                if (!this.Amount.HasValue && (this.TransactionType == TransactionType.SellFund || this.TransactionType == TransactionType.SwitchFund))
                {
                    return CurrencyCode.GetValueOrDefault(BrasaRex.Resources.TransferResources.history_detail_unit);
                }
                else
                {
                    return CurrencyCode.GetValueOrDefault(BrasaRex.Resources.TransferResources.history_list_default_currency_thb);
                }
            }
        }

        /// <summary>
        /// Returns "N/A" when TranDateTime is null. Otherwise it formats with the project's
        /// ToDateTimeStringFormat extension.
        /// </summary>
        public string TransDateTimeDisplay
        {
            get
            {

                if (TranDateTime.HasValue)
                {
                    // Fund buy, sell and switch entries call the formatter with both flags false.
                    // All other types use its default arguments.
                    if (this.TransactionType == TransactionType.BuyFund || this.TransactionType == TransactionType.SellFund || this.TransactionType == TransactionType.SwitchFund)
                    {
                        return TranDateTime.Value.ToDateTimeStringFormat(false, false);
                    }

                    return TranDateTime.Value.ToDateTimeStringFormat();
                }
                else
                {
                    return "N/A";
                }
            }
        }

        /// <summary>
        /// A status of 4 or RequestMobileAtATMSuccess gives the bundled success image, 999 gives
        /// the cancel image, and every other value, including null, gives the fail image. The
        /// checks run in that order, so the success test wins.
        /// </summary>
        public Xamarin.Forms.ImageSource TranStatusImageDisplay
        {
            get
            {
                if (TranStatus.HasValue)
                {
                    if (TranStatus.Value == 4 || TranStatus.Value == (int)TransactionState.RequestMobileAtATMSuccess)
                    {
                        return Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Transfer.transaction_success.png");
                    }
                }


                if (TranStatus.HasValue)
                {
                    if (TranStatus.Value == 999)
                    {
                        return Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Transfer.transaction_ cancel.png");
                    }
                }


                return Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Transfer.transaction_fail.png");
            }
        }

        /// <summary>
        /// Builds the "from" line of a history row. Fund types show a bare number or name. All
        /// other types show the "from" resource text followed by the first non-blank value among
        /// nickname, account name, account-type label and formatted number.
        /// </summary>
        public string FromAccountNoDisplay
        {
            get
            {
                if (this.TransactionType == TransactionType.BuyFund)
                {
                    // BuyFund shows FrAccNo trimmed, and SellFund shows FrAccName trimmed. Neither
                    // adds the "from" prefix.
                    return FrAccNo.GetValueOrDefault("").Trim();
                }
                else if (this.TransactionType == TransactionType.SellFund)
                {
                    return FrAccName.GetValueOrDefault("").Trim();
                }
                else if (this.TransactionType == TransactionType.SwitchFund)
                {
                    return BrasaRex.Resources.TransferResources.history_list_switch_from + ": " + FrAccName;
                }
                else
                {
                    // Fallback order matters: a blank nickname falls to the name, then to
                    // FromAccountTypeName, which is empty for Keyin and unlisted types, and
                    // finally to FromAccountNoFormat, which may itself be "".
                    if (!FrAccNickName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                        return BrasaRex.Resources.TransferResources.history_list_from + " " + FrAccNickName.GetValueOrDefault("").Trim();
                    else if (!FrAccName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                        return BrasaRex.Resources.TransferResources.history_list_from + " " + FrAccName.GetValueOrDefault("").Trim();
                    else if (!FromAccountTypeName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                        return BrasaRex.Resources.TransferResources.history_list_from + " " + FromAccountTypeName;
                    else
                        return BrasaRex.Resources.TransferResources.history_list_from + " " + FromAccountNoFormat;
                }
            }
        }

        /// <summary>
        /// Same as FromAccountNoDisplay except for fund types. BuyFund hands the number to
        /// AccountUtils.GetTypeMaskAccount, SellFund shows FrAccNo instead of FrAccName, and
        /// SwitchFund appends FrAccNo instead of FrAccName.
        /// </summary>
        public string FromAccountCodeDisplay
        {
            get
            {
                if (this.TransactionType == TransactionType.BuyFund)
                {
                    // A number that contains hyphens but no "X" is treated as unmasked. The
                    // hyphens are stripped before GetTypeMaskAccount is called. A number that
                    // already contains "X" is passed on unchanged.
                    if (FrAccNo.Contains("-") && !FrAccNo.Contains("X"))
                    {
                        // This getter writes the stripped value back into FrAccNo. After one read,
                        // FrAccNo and every property built on it, such as FromAccountNoFormat, see
                        // the hyphen-free number.
                        FrAccNo = FrAccNo.Replace("-", "");

                    }

                    return AccountUtils.GetTypeMaskAccount(FrAccNo.GetValueOrDefault("").Trim());
                }
                else if (this.TransactionType == TransactionType.SellFund)
                {
                    return FrAccNo.GetValueOrDefault("").Trim();
                }
                else if (this.TransactionType == TransactionType.SwitchFund)
                {
                    return BrasaRex.Resources.TransferResources.history_list_switch_from + ": " + FrAccNo;
                }
                else
                {
                    if (!FrAccNickName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                        return BrasaRex.Resources.TransferResources.history_list_from + " " + FrAccNickName.GetValueOrDefault("").Trim();
                    else if (!FrAccName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                        return BrasaRex.Resources.TransferResources.history_list_from + " " + FrAccName.GetValueOrDefault("").Trim();
                    else if (!FromAccountTypeName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                        return BrasaRex.Resources.TransferResources.history_list_from + " " + FromAccountTypeName;
                    else
                        return BrasaRex.Resources.TransferResources.history_list_from + " " + FromAccountNoFormat;
                }
            }
        }

        /// <summary>
        /// Chooses the "to" text by TransactionType. Payment-style types prefer the payee name,
        /// loan and PromptPay types format or mask the number through AccountUtils, fund and
        /// insurance types show a name or a fixed label, and all remaining types depend on
        /// IsMaskV2.
        /// </summary>
        public string ToAccountNoDisplay
        {
            get
            {
                if (this.TransactionType == TransactionType.BillPayment
                    || this.TransactionType == TransactionType.BillPaymentQUAVARIA
                    || this.TransactionType == TransactionType.MobileTopup
                    || this.TransactionType == TransactionType.MobileTopupPackage
                    || this.TransactionType == TransactionType.TopupeWallet
                    || this.TransactionType == TransactionType.TransferFacebookPay
                    || this.TransactionType == TransactionType.BScanCPay
                    || this.TransactionType == TransactionType.ScanToPay
                    || this.TransactionType == TransactionType.BScanCPayCrossBorder
                    )
                {
                    // GetValueOrDefault supplies ToAccountNoFormat when ToAccName is null, and the
                    // result is then trimmed.
                    return ToAccName.GetValueOrDefault(ToAccountNoFormat).Trim();
                }
                else if (this.TransactionType == TransactionType.LoanOther)
                {
                    return ToAccountNoFormat;
                }
                else if (this.TransactionType == TransactionType.LoanWithDraw
                    || this.TransactionType == TransactionType.LoanOwner)
                {
                    // Loan withdrawals and own-loan payments are passed to
                    // AccountUtils.GetTypeMaskAccount only when IsMask is on. Otherwise the raw
                    // ToAccNo is shown.
                    if (PrinoMex.Current.IsMask)
                    {
                        return AccountUtils.GetTypeMaskAccount(ToAccNo);
                    }
                    else
                    {
                        return ToAccNo;
                    }

                }
                else if (AccountUtils.CheckIsPromptpay(this.TransactionType)
                   || this.TransactionType == TransactionType.ScanToEWallet
                   || this.TransactionType == TransactionType.ScanToTransfer)
                {

                    // A value that AccountUtils.CheckCitiezenID accepts, or any 10-character
                    // value, goes to GetFormatPromptPay. Everything else goes to
                    // GetDisplayAccountNo.
                    if (AccountUtils.CheckCitiezenID(ToAccNo) || ToAccNo.Length == 10)
                    {
                        return AccountUtils.GetFormatPromptPay(ToAccNo);
                    }

                    return AccountUtils.GetDisplayAccountNo(ToAccNo);
                }
                else if (this.TransactionType == TransactionType.MobileAtATM)
                {
                    // An empty ToAccNo shows ToAccountNoFormat, which for MobileAtATM is the fixed
                    // resource text. A non-empty one goes to GetTypeMaskAccount.
                    if (ToAccNo.IsNullOrEmpty())
                    {
                        return ToAccountNoFormat;
                    }
                    else
                    {
                        return AccountUtils.GetTypeMaskAccount(this.ToAccNo);
                    }
                    
                }
                else if (this.TransactionType == TransactionType.BuyFund)
                {
                    return ToAccNo;
                }
                else if (this.TransactionType == TransactionType.SellFund)
                {
                    return ToAccName;
                }
                else if (this.TransactionType == TransactionType.SwitchFund)
                {
                    return ToAccNo;
                }
                else if (this.TransactionType == TransactionType.ApplyTravelInsurance)
                {
                    return BrasaRex.Resources.TAResources.Insurance;
                }
                else if (this.TransactionType == TransactionType.PAPlusInsurance)
                {
                    // The label is chosen in code rather than from resources. Only "en" gets the
                    // English word, and every other language value gets the fixed Thai label.
                    if (PrinoMex.Current.Language == "en")
                    {
                        return "Insurance";
                    }
                    else
                    {
                        return "ประกันอุบัติเหตุและสุขภาพ";
                    }
                    
                }
                else if (this.TransactionType == TransactionType.MKP 
                    || this.TransactionType == TransactionType.CovidInsurance)
                {
                    return ToAccName;
                }
                else if (this.TransactionType == TransactionType.TransferMakeAPay || this.TransactionType == TransactionType.PushPayment)
                {
                    return ToAccName;
                }
                else if (this.TransactionType == TransactionType.TopupDirectPay)
                {
                    return ToAccName;
                }
                else if (this.TransactionType == TransactionType.TransferDonation)
                {
                    return AccountUtils.GetDisplayAccountNo(ToAccNo);
                }
                else
                {
                    // Without IsMaskV2, the number goes to AccountUtils.GetTypeMaskAccount. With
                    // IsMaskV2, its form decides what happens.
                    if (!PrinoMex.Current.IsMaskV2)
                    {
                        return AccountUtils.GetTypeMaskAccount(ToAccNo);
                    }
                    else
                    {
                        // A number without hyphens goes straight to GetDisplayAccountNo.
                        if (!ToAccNo.Contains("-"))
                        {

                            return AccountUtils.GetDisplayAccountNo(ToAccNo);
                        }
                        else
                        {
                            // A hyphenated number with no "X" is treated as unmasked. Its hyphens
                            // are removed before GetDisplayAccountNo is called.
                            if (!ToAccNo.Contains("X"))
                            {
                              
                                return AccountUtils.GetDisplayAccountNo(ToAccNo.Replace("-", ""));
                            }
                            else
                            {
                                // A hyphenated number that already contains "X" is shown exactly
                                // as stored.
                                return ToAccNo;
                            }
                        }

                        
                    }                    
                }

            }
        }

        /// <summary>
        /// For fund types it returns ToAccName. For others it returns the first non-blank value
        /// among ToAccNickName, ToAccName and ToAccountTypeName, falling back to ToAccNo, which may
        /// be null or empty.
        /// </summary>
        public string ToAccountNickNameDisplay
        {
            get
            {
                if (this.TransactionType == TransactionType.BuyFund
                    || this.TransactionType == TransactionType.SwitchFund
                    || this.TransactionType == TransactionType.SellFund)
                {
                    return ToAccName;
                }
                else if (!ToAccNickName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return this.ToAccNickName;
                }
                else if (!ToAccName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return this.ToAccName;
                }
                else if (!ToAccountTypeName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return this.ToAccountTypeName;
                }
                else
                {
                    return this.ToAccNo;
                }
            }
        }

        /// <summary>
        /// The same as ToAccountNickNameDisplay, except that SellFund passes ToAccNo to
        /// AccountUtils.GetTypeMaskAccount instead of returning ToAccName.
        /// </summary>
        public string ToAccountNickNameDisplay2
        {
            get
            {
                if (this.TransactionType == TransactionType.BuyFund
                    || this.TransactionType == TransactionType.SwitchFund)
                {
                    return ToAccName;
                }
                else if (this.TransactionType == TransactionType.SellFund)
                {
                    return AccountUtils.GetTypeMaskAccount(ToAccNo);
                }
                else if (!ToAccNickName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return this.ToAccNickName;
                }
                else if (!ToAccName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return this.ToAccName;
                }
                else if (!ToAccountTypeName.GetValueOrDefault("").IsNullOrEmptyOrWhiteSpace())
                {
                    return this.ToAccountTypeName;
                }
                else
                {
                    return this.ToAccNo;
                }
            }
        }

        /// <summary>
        /// Uses the same format as FeeDisplay, so negatives show without a sign and null shows as
        /// "".
        /// </summary>
        public string AmountDisplay
        {
            get
            {

                // A fund sell or switch without Amount shows the unit count instead. For example,
                // UnitAmount 12.5 gives "12.5000".
                if (!this.Amount.HasValue && (this.TransactionType == TransactionType.SellFund || this.TransactionType == TransactionType.SwitchFund))
                {
                    return UnitAmountDisplay;
                }
                return string.Format(@"{0:#,##0.00;#,##0.00;0.00}", this.Amount);
            }
        }

        /// <summary>
        /// Four-decimal format with an unsigned negative section. For example, 1234.56789 rounds to
        /// "1,234.5679". A null UnitAmount gives "".
        /// </summary>
        public string UnitAmountDisplay
        {
            get
            {
                return string.Format(@"{0:#,##0.0000;#,##0.0000;0.0000}", this.UnitAmount);
            }
        }

        /// <summary>
        /// Returns "" for the zero value and for RecurringType.Now. Any other type is looked up
        /// under "recurring_type_" plus its lower-case name. Unlike RecurringTypeString, this
        /// lookup is not wrapped in a try block.
        /// </summary>
        public string ScheduleDisplay
        {
            get
            {
                // The cast of 0 checks the enum's zero value without naming a member.
                if (this.RecurringType != (DTO.RecurringType)0
                    && this.RecurringType != DTO.RecurringType.Now)
                {

                    return BrasaRex.Resources.StringResources.ResourceManager.GetString("recurring_type_" + this.RecurringType.ToString().ToLower());
                }

                return "";
            }
        }

        public string Ref1Display
        {
            get
            {

                // When IsAIS is true, TranCode is shown after the reference label instead of Ref1.
                // A null Ref1 is shown as empty text.
                return BrasaRex.Resources.TransferResources.history_list_bill_ref + " " + (IsAIS ? TranCode : Ref1.GetValueOrDefault(""));
            }
        }

        /// <summary>
        /// The loan-payment breakdown properties below use the same two-decimal, unsigned-negative,
        /// null-to-empty format as AmountDisplay.
        /// </summary>
        public string PrinciplePaidDisplay
        {
            get
            {

                return string.Format(@"{0:#,##0.00;#,##0.00;0.00}", this.PrinciplePaid);
            }
        }

        public string InterestPaidDisplay
        {
            get
            {

                return string.Format(@"{0:#,##0.00;#,##0.00;0.00}", this.InterestPaid);
            }
        }

        public string LTCFeeDisplay
        {
            get
            {

                return string.Format(@"{0:#,##0.00;#,##0.00;0.00}", this.LTCFee);
            }
        }

        public string OutPrincipleDisplay
        {
            get
            {

                return string.Format(@"{0:#,##0.00;#,##0.00;0.00}", this.OutPrinciple);
            }
        }

        public string OutInterestDisplay
        {
            get
            {

                return string.Format(@"{0:#,##0.00;#,##0.00;0.00}", this.OutInterest);
            }
        }

        public string ReceiptNoDisplay
        {
            get
            {

                return string.Format(@"{0:#,##0.00;#,##0.00;0.00}", this.ReceiptNo);
            }
        }

        /// <summary>
        /// True only for an MKP transaction whose Ref4 is non-empty. Ref1Display reads this to
        /// decide what to show.
        /// </summary>
        public bool IsAIS
        {
            get
            {
                if (this.TransactionType != DTO.TransactionType.MKP || string.IsNullOrEmpty(Ref4))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Status 4 gives a height of 16, and every other status, including null, gives 14.
        /// RequestMobileAtATMSuccess is not special-cased here, unlike in the image getters.
        /// </summary>
        public int iconStatusHeightRequest
        {
            get
            {
                if (TranStatus != null)
                {
                    if (TranStatus == 4)
                        return 16;
                }
                return 14;
            }
        }

        /// <summary>
        /// Passes Ref2 (empty text when null) to MutualFundUtils.GetBankImage. The flag is true
        /// only for BuyFund and SwitchFund.
        /// </summary>
        public ImageSource UriImageSource
        {
            get
            {
                if (this.TransactionType == TransactionType.BuyFund || this.TransactionType == TransactionType.SwitchFund)
                {
                    return MutualFundUtils.GetBankImage(Ref2.GetValueOrDefault(""), true);
                }
                else
                {
                    return MutualFundUtils.GetBankImage(Ref2.GetValueOrDefault(""), false);
                }
            }
        }

        /// <summary>
        /// Returns a server-hosted status icon rather than a bundled one. Success uses the same
        /// test as TranStatusImageDisplay, 4 or RequestMobileAtATMSuccess. There is no cancel case,
        /// so 999 and null both get the fail icon.
        /// </summary>
        public ImageSource iconStatusTranHis
        {
            get
            {
                if (TranStatus != null)
                {
                    if (TranStatus == 4 || TranStatus.Value == (int)TransactionState.RequestMobileAtATMSuccess)
                    {
                        // The URL is assembled at every read from the current connection's
                        // ServerUrl and ServicePath, the ServiceMFAssetIcon resource and the file
                        // name. A change of server therefore takes effect on the next read.
                        var url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + BrasaRex.Resources.ServerResources.ServiceMFAssetIcon + "/status_success.png";

                        // Caching is enabled with a validity of six hours. This is a TimeSpan of 6
                        // hours, 0 minutes and 0 seconds.
                        return new UriImageSource
                        {
                            Uri = new Uri(url),
                            CachingEnabled = true,
                            CacheValidity = new TimeSpan(6, 0, 0)
                        };
                    }
                }

                {
                    // This bare block only scopes its own url variable. It runs whenever the
                    // success test above did not return.
                    var url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + BrasaRex.Resources.ServerResources.ServiceMFAssetIcon + "/status_fail.png";

                    return new UriImageSource
                    {
                        Uri = new Uri(url),
                        CachingEnabled = true,
                        CacheValidity = new TimeSpan(6, 0, 0)
                    };
                }
            }
        }

        /// <summary>
        /// A fallback image. Fund buys and switches use MutualFundUtils.GetAssetCompImage with the
        /// key "iconDefault". Every other type asks GetBankImage for the fixed code "025" with the
        /// flag false.
        /// </summary>
        public ImageSource UriImageSourceDefault
        {
            get
            {
                if (this.TransactionType == TransactionType.BuyFund || this.TransactionType == TransactionType.SwitchFund)
                {
                    return MutualFundUtils.GetAssetCompImage("iconDefault");
                }
                else
                {
                    return MutualFundUtils.GetBankImage("025", false);
                }
            }
        }
    }
}
