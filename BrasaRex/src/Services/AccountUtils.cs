/*
 * Turns account records and raw account, card, citizen-ID, mobile and e-wallet numbers into what
 * screens show: localized type names, balances, hyphenated or X-masked numbers, and embedded,
 * downloaded or locally saved images. Many methods read the shared PrinoMex.Current settings
 * (IsMask, Language, IsKSE, isTTB and the connection's CustomerID), so the same input can render
 * differently from one session to the next. The GetTypeMask* wrappers choose between masking and
 * plain formatting from IsMask, then delegate to GetDisplayAccountNo*, GetMaskForPromptpay or
 * GetFormatPromptPayCitizenSpace. Credit-card images are built from static card-face lists and
 * flags held by NewOverviewGridContentView, RegisterHelper and AddProductPage. Those must be
 * filled in before the non-default image paths can return a card face. The length of a number, and
 * often its fourth character, decides both its layout and the account type guessed from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Helpers;
using BrasaRex.Views.Common;
using BrasaRex.Views.CreditCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using BrasaRex.Views.Overview;
using BrasaRex.Views.RealTimeBalance;
using BrasaRex.Views.Register;
using BrasaRex.Resources;
using System.IO;
using BrasaRex.SAL;

namespace BrasaRex.Services
{
    public static class AccountUtils
    {
        /// <summary>
        /// Picks which balance field represents the account on overview screens. Deposit,
        /// securities and e-wallet accounts show LedgerBal. Most loans show OutstandingPrincipal,
        /// mutual funds show AvailBal, and credit cards show CreditUse. A null result means the
        /// type has no balance to show.
        /// </summary>
        public static decimal? GetDisplayBalance(AccountEntity account)
        {
            var acctype = account.AccType;
            switch (acctype)
            {
                case AccountType.Saving:
                case AccountType.Current:
                case AccountType.Fixed:
                case AccountType.eSaving:
                case AccountType.DSaving:
                case AccountType.DSavingDebitCard:
                    return account.LedgerBal;

                case AccountType.PersonalLoan:
                case AccountType.HomeLoan:
                case AccountType.iFinLoan:
                case AccountType.KPCLoan:
                case AccountType.SmileCashLine2:
                    return account.OutstandingPrincipal;

                // Auto loans sit in the loan group in GetAccountGroupCode, but their balance comes
                // from LedgerBal rather than OutstandingPrincipal.
                case AccountType.AutoLoan:
                    return account.LedgerBal;

                // A credit card with no CreditUse value shows 0 instead of null, so callers always
                // get a number for cards.
                case AccountType.CreditCard:
                    return account.CreditUse ?? 0.0M;

                case AccountType.MutualFund:
                    return account.AvailBal;

                case AccountType.Securities:
                    return account.LedgerBal;

                case AccountType.EWallet:
                    return account.LedgerBal;

                // Types not listed above, such as PrepaidCard and LoanOther, fall here and get no
                // balance.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps the account type to a localized label from OverviewResources. Securities accounts
        /// are narrowed further by AccSubType, and PrepaidCard borrows a TravelCardResources
        /// header. An unlisted type returns "", which GetDisplayAccountName treats as "no label"
        /// and replaces with the bank name.
        /// </summary>
        public static string GetDisplayAccountType(this AccountEntity account)
        {
            var acctype = account.AccType;
            switch (acctype)
            {
                case AccountType.Saving:
                    return OverviewResources.overview_accounttype_savings;

                case AccountType.eSaving:
                    return OverviewResources.overview_accounttype_esaving;

                case AccountType.Current:
                    return OverviewResources.overview_accounttype_current;

                case AccountType.Fixed:
                    return OverviewResources.overview_accounttype_fixed;

                case AccountType.MutualFund:
                    return OverviewResources.overview_accounttype_mutualfund;

                case AccountType.Securities:

                    // Sub-type 1 and sub-type 2 get their own labels. Any other sub-type value,
                    // including 0, falls back to the generic securities label.
                    switch (account.AccSubType)
                    {
                        case 1:
                            return OverviewResources.overview_accounttype_equity;

                        case 2:
                            return OverviewResources.overview_accounttype_derivatives;

                        default:
                            return OverviewResources.overview_accounttype_securities;
                    }

                case AccountType.CreditCard:
                    return OverviewResources.overview_accounttype_creditcard;

                case AccountType.PersonalLoan:
                    return OverviewResources.overview_accounttype_personalloan;

                case AccountType.SmileCashLine2:
                    return OverviewResources.overview_accounttype_smilecashline;

                case AccountType.HomeLoan:
                    return OverviewResources.overview_accounttype_homeloan;

                case AccountType.AutoLoan:
                    return OverviewResources.overview_accounttype_autoloan;

                case AccountType.EWallet:
                    return OverviewResources.overview_accounttype_ewallet;

                case AccountType.iFinLoan:
                    return OverviewResources.overview_accounttype_ifin;

                case AccountType.KPCLoan:
                    return OverviewResources.overview_accounttype_kpc;

                case AccountType.PrepaidCard:
                    return TravelCardResources.card_apply_detail_header;

                case AccountType.DSavingDebitCard:
                    return OverviewResources.overview_accounttype_dsaving_debitcard;

                case AccountType.DSaving:
                    return OverviewResources.overview_accounttype_dsaving;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Guesses a type label from a bare account number when no account record is available. Any
        /// number of 16 or more characters counts as a credit card. Only exactly 10 characters are
        /// decoded further, and lengths from 11 to 15 get the not-found label.
        /// </summary>
        public static string GetDisplayAccountType(string AccNo)
        {
            if (AccNo.GetValueOrDefault("").Length >= 16)
            {
                return OverviewResources.overview_group_name_creditcard;
            }
            if (AccNo.GetValueOrDefault("").Length == 10)
            {
                // The fourth character (index 3) selects the label. For example, "1231567890" has
                // '1' at index 3 and gives the savings label, and "1232567890" gives the fixed
                // label. The digits '5' and '7' match no case and return "". The same digit map
                // drives GetAccountTypeByAccountNo and IsFixedAccount.
                switch (AccNo.GetValueOrDefault("").ToLowerInvariant().Substring(3, 1))
                {
                    case "1":
                        return OverviewResources.overview_accounttype_savings;
                    case "2":
                        return OverviewResources.overview_accounttype_fixed;
                    case "3":
                        return OverviewResources.overview_group_name_loan;
                    case "4":
                        return OverviewResources.overview_accounttype_savings;
                    case "6":
                        return OverviewResources.overview_group_name_loan;
                    case "8":
                        return OverviewResources.overview_group_name_mutualfund;
                    case "9":
                        return OverviewResources.overview_accounttype_savings;
                    case "0":
                        return OverviewResources.overview_accounttype_current;
                    default:
                        return "";
                }
            }
            else
            {
                return OverviewResources.overview_accounttype_notfound;
            }
        }

        /// <summary>
        /// Same as the two-argument overload with isPromptPayAccNo false, so a 15-character number
        /// gets the 3-3-1-7-1 layout.
        /// </summary>
        public static string GetDisplayAccountNo(this string accNo)
        {
            return GetDisplayAccountNo(accNo, false);
        }

        /// <summary>
        /// Adds hyphens to an unmasked number according to its length. Null becomes "". Lengths
        /// with no layout are returned untouched, and an input that already contains hyphens is
        /// never recognized, because its length no longer matches a layout.
        /// </summary>
        public static string GetDisplayAccountNo(this string accNo, bool isPromptPayAccNo)
        {
            if (accNo == null)
            {
                return "";
            }
            if (accNo.Length == 10)
            {
                // A 10-character number splits 3-1-5-1, so "1234567890" becomes "123-4-56789-0".
                // The 16-character branch splits 4-4-4-4, so "1234567890123456" becomes
                // "1234-5678-9012-3456".
                return $"{accNo.Substring(0, 3)}-{accNo.Substring(3, 1)}-{accNo.Substring(4, 5)}-{accNo.Substring(9)}";
            }
            if (accNo.Length == 16)
            {
                return $"{accNo.Substring(0, 4)}-{accNo.Substring(4, 4)}-{accNo.Substring(8, 4)}-{accNo.Substring(12)}";
            }
            if (accNo.Length == 13)
            {
                // A 13-character number splits 1-4-5-2-1, so "1234567890123" becomes
                // "1-2345-67890-12-3". This is the same layout as GetDisplayCitizenID and
                // FormatCitizenID.
                return string.Format("{0}-{1}-{2}-{3}-{4}", new object[]
                {
                    accNo.Substring(0, 1),
                    accNo.Substring(1, 4),
                    accNo.Substring(5, 5),
                    accNo.Substring(10, 2),
                    accNo.Substring(12)
                });
            }
            // For a PromptPay number the 15 characters reuse the 1-4-5-2 prefix and keep the last
            // three together. "123456789012345" becomes "1-2345-67890-12-345".
            if (accNo.Length == 15 && isPromptPayAccNo)
            {
                return string.Format("{0}-{1}-{2}-{3}-{4}", new object[]
                {
                    accNo.Substring(0, 1),
                    accNo.Substring(1, 4),
                    accNo.Substring(5, 5),
                    accNo.Substring(10, 2),
                    accNo.Substring(12)
                });
            }
            // Any other 15-character number splits 3-3-1-7-1, so "123456789012345" becomes
            // "123-456-7-8901234-5". FormatWallet and GetMaskedDisplayAccountNo produce the same
            // result.
            if (accNo.Length == 15)
            {
                return string.Format("{0}-{1}-{2}-{3}-{4}", new object[]
                {
                    accNo.Substring(0, 3),
                    accNo.Substring(3, 3),
                    accNo.Substring(6, 1),
                    accNo.Substring(7, 7),
                    accNo.Substring(14)
                });
            }
            return accNo;
        }

        /// <summary>
        /// Masks with no transaction context. TransactionType.None skips the PromptPay and
        /// ScanToPay branches and goes straight to the generic length-based masks.
        /// </summary>
        public static string GetDisplayAccountNoMask(this string accNo)
        {
            return GetDisplayAccountNoMask(accNo, TransactionType.None);
        }

        /// <summary>
        /// Returns a hyphenated number with most digits replaced by X. The layout depends first on
        /// the transaction type and then on the length. Null becomes "". PromptPay, e-wallet and
        /// scan-to-transfer numbers use the same rules as GetMaskForPromptpay, and ScanToPay keeps
        /// only the trailing digits of a 15-character number.
        /// </summary>
        public static string GetDisplayAccountNoMask(this string accNo, TransactionType trantype)
        {
            if (accNo == null)
            {
                return "";
            }

            // CheckIsPromptpay covers the six P2P transfer types. Together with ScanToEWallet and
            // ScanToTransfer, they all share the proxy-style masks below.
            if (CheckIsPromptpay(trantype) || trantype == TransactionType.ScanToEWallet || trantype == TransactionType.ScanToTransfer)
            {
                if (CheckCitiezenID(accNo))
                {
                    if (accNo.Length == 13)
                    {
                        // A 13-character citizen ID keeps only its last four characters.
                        // "1234567890123" becomes "X-XXXX-XXXX0-12-3": index 9 is '0', indices
                        // 10–11 are "12" and index 12 is "3".
                        return $"X-XXXX-XXXX{accNo.Substring(9, 1)}-{accNo.Substring(10, 2)}-{accNo.Substring(12, 1)}";
                    }
                    else
                    {
                        return GetDisplayAccountNo(accNo);
                    }
                }
                else if (accNo.Length == 10)
                {
                    // A 10-character proxy, typically a mobile number, keeps its last four
                    // characters. "0812345678" becomes "XXX-XXX-5678".
                    return string.Format("XXX-XXX-{0}", new object[]
                    {
                    accNo.Substring(6, 4)
                    });
                }
                else if (accNo.Length == 15)
                {
                    // A 15-character value keeps its first seven and last four characters, with
                    // four Xs between. "123456789012345" becomes "123-456-7-XXXX234-5".
                    return string.Format("{0}-{1}-{2}-XXXX{3}-{4}", new object[]
                    {
                    accNo.Substring(0, 3),
                    accNo.Substring(3, 3),
                    accNo.Substring(6, 1),
                    accNo.Substring(11, 3),
                    accNo.Substring(14, 1)
                    });
                }
                else
                {
                    return GetDisplayAccountNo(accNo);
                }
            }
            else if (TransactionType.ScanToPay == trantype)
            {
                // ScanToPay masks only 15-character values and shows their last five characters.
                // "123456789012345" becomes "X-XXXX-XXXXX-12-345". Any other length is returned
                // exactly as given, with no hyphens added.
                if (accNo.Length == 15)
                {
                    return string.Format("X-XXXX-XXXXX-{0}-{1}", new object[]
                    {
                    accNo.Substring(10, 2),
                    accNo.Substring(12, 3),
                    });
                }
                else
                {
                    return accNo;
                }
            }

            // Hyphens are stripped so that the length checks below see raw digits. With the
            // global mask flag on, an already masked number keeps its hyphens.
            if ((!PrinoMex.Current.IsMask || !accNo.Contains("X")) && accNo.Contains("-"))
            {
                accNo = accNo.Replace("-", "").Trim();
            }

            // Once hyphens are removed, an X means the value was masked already. It is returned
            // rather than masked again.
            if (accNo.Contains("X"))
            {
                return accNo;
            }
            // Generic 10-character mask: it hides the first three characters and the last one.
            // "1234567890" becomes "XXX-4-56789-X".
            if (accNo.Length == 10)
            {
                return string.Format("XXX-{0}-{1}-X", new object[]
                {
                    accNo.Substring(3, 1),
                    accNo.Substring(4, 5)
                });
            }
            // The 11-, 12- and 14-character branches use the same first ten positions as the
            // 10-character mask and then add the tail after an X. "12345678901" becomes
            // "XXX-4-56789-X1", and "123456789012" becomes "XXX-4-56789-X12".
            if (accNo.Length == 11)
            {
                return string.Format("XXX-{0}-{1}-X{2}", new object[]
                {
                    accNo.Substring(3, 1),
                    accNo.Substring(4, 5),
                    accNo.Substring(10, 1)
                });
            }
            if (accNo.Length == 12)
            {
                return string.Format("XXX-{0}-{1}-X{2}", new object[]
                {
                    accNo.Substring(3, 1),
                    accNo.Substring(4, 5),
                    accNo.Substring(10, 2)
                });
            }
            if (accNo.Length == 14)
            {
                return string.Format("XXX-{0}-{1}-X{2}", new object[]
                {
                    accNo.Substring(3, 1),
                    accNo.Substring(4, 5),
                    accNo.Substring(10, 4)
                });
            }
            // A 13-character value is masked as a citizen ID even without a PromptPay transaction
            // type: "1234567890123" becomes "X-XXXX-XXXX0-12-3".
            if (accNo.Length == 13)
            {
                return string.Format("X-XXXX-XXXX{0}-{1}-{2}", new object[]
                {
                    accNo.Substring(9, 1),
                    accNo.Substring(10, 2),
                    accNo.Substring(12, 1)
                });
            }
            if (accNo.Length == 15)
            {
                return string.Format("{0}-{1}-{2}-XXXX{3}-{4}", new object[]
                {
                    accNo.Substring(0, 3),
                    accNo.Substring(3, 3),
                    accNo.Substring(6, 1),
                    accNo.Substring(11, 3),
                    accNo.Substring(14, 1)
                });
            }
            // A 16-character card number keeps only its last four characters. "1234567890123456"
            // becomes "XXXX-XXXX-XXXX-3456".
            if (accNo.Length == 16)
            {
                return "XXXX-XXXX-XXXX-" + accNo.Substring(12);
            }
            // Every length that GetDisplayAccountNo would reformat has been handled above. In
            // practice, any remaining length comes back with its hyphens removed and nothing
            // masked.
            return GetDisplayAccountNo(accNo);
        }

        /// <summary>
        /// Masks a PromptPay proxy or e-wallet value with the same rules as the PromptPay branch of
        /// GetDisplayAccountNoMask, but with no transaction type. One difference: null is returned
        /// as null here rather than as "". GetTypeMask calls this when IsMask is on.
        /// </summary>
        public static string GetMaskForPromptpay(string accNo)
        {
            if (accNo == null)
            {
                return accNo;
            }

            if (CheckCitiezenID(accNo))
            {
                if (accNo.Length == 13)
                {
                    return $"X-XXXX-XXXX{accNo.Substring(9, 1)}-{accNo.Substring(10, 2)}-{accNo.Substring(12, 1)}";
                }
                else
                {
                    return GetDisplayAccountNo(accNo);
                }
            }
            else if (accNo.Length == 10)
            {
                return string.Format("XXX-XXX-{0}", new object[]
                {
                accNo.Substring(6, 4)
                });
            }
            else if (accNo.Length == 15)
            {
                return string.Format("{0}-{1}-{2}-XXXX{3}-{4}", new object[]
                {
                accNo.Substring(0, 3),
                accNo.Substring(3, 3),
                accNo.Substring(6, 1),
                accNo.Substring(11, 3),
                accNo.Substring(14, 1)
                });
            }
           else
            {
                return GetDisplayAccountNo(accNo);
            }
        }

        /// <summary>
        /// Digit-level masking with no transaction context. It passes TransactionType.None, so
        /// lengths it does not handle itself get the generic masks of GetDisplayAccountNoMask.
        /// </summary>
        public static string GetDisplayAccountNoMaskDigit(this string accNo)
        {
            return GetDisplayAccountNoMaskDigit(accNo, TransactionType.None);
        }

        /// <summary>
        /// Adds masks for short 6- and 7-character values and a different 16-character layout.
        /// Every other case is left to GetDisplayAccountNoMask with the same transaction type.
        /// </summary>
        public static string GetDisplayAccountNoMaskDigit(this string accNo, TransactionType trantype)
        {
            if (accNo == null)
            {
                return "";
            }
            if (accNo.Length == 6)
            {
                // Six characters keep the first three and the last one. "123456" becomes
                // "123-XX6". The 7-character branch adds the seventh character after a hyphen, so
                // "1234567" becomes "123-XX6-7".
                return $"{accNo.Substring(0, 3)}-XX{accNo.Substring(5, 1)}";
            }
            if (accNo.Length == 7)
            {
                return $"{accNo.Substring(0, 3)}-XX{accNo.Substring(5, 1)}-{accNo.Substring(6, 1)}";
            }
            if (accNo.Length == 16)
            {
                // Unlike GetDisplayAccountNoMask, this 16-character mask keeps the first six and
                // the last four characters. "1234567890123456" becomes "1234-56XX-XXXX-3456".
                return $"{accNo.Substring(0, 4)}-{accNo.Substring(4, 2)}XX-XXXX-{accNo.Substring(12, 4)}";
            }
            return GetDisplayAccountNoMask(accNo, trantype);
        }

        /// <summary>
        /// A 7-character value is split into its first three characters and the next two.
        /// Substring(7) on a 7-character string is empty, so "1234567" becomes "123-45-". Other
        /// lengths are handed to GetMaskedDisplayAccountNo.
        /// </summary>
        public static string GetMaskedDisplayAccountNoDigi(string accNo)
        {
            if (accNo == null)
            {
                return "";
            }
            if (accNo.Length == 7)
            {
                return accNo.Substring(0, 3) + "-" + accNo.Substring(3, 2) + "-" + accNo.Substring(7);
            }
            return GetMaskedDisplayAccountNo(accNo);
        }

        /// <summary>
        /// Masks without hyphens, and only when the global IsMask flag is on. When the flag is off,
        /// or the length has no rule, the input comes back unchanged. Null becomes "".
        /// </summary>
        public static string GetDisplayAccountNoMaskNoHyphen(string accNo)
        {
            if (accNo == null)
            {
                return "";
            }
            if (PrinoMex.Current.IsMask)
            {
                if (accNo.Length == 6)
                {
                    // The short forms use a lowercase "xx". "123456" becomes "123xx6" and
                    // "1234567" becomes "123xx67", while longer lengths use uppercase X.
                    return $"{accNo.Substring(0, 3)}xx{accNo.Substring(5, 1)}";
                }
                if (accNo.Length == 7)
                {
                    return $"{accNo.Substring(0, 3)}xx{accNo.Substring(5, 2)}";
                }
                if (accNo.Length == 10)
                {
                    return $"XXXXXX{accNo.Substring(6, 4)}";
                }
                if (accNo.Length == 15)
                {
                    // A 15-character value keeps its first seven and last four characters.
                    // "123456789012345" becomes "1234567XXXX2345". The 13-character branch shows
                    // the last four characters of a citizen ID, so "1234567890123" becomes
                    // "XXXXXXXXX0123".
                    return $"{accNo.Substring(0, 7)}XXXX{accNo.Substring(11, 4)}";
                }
                if (accNo.Length == 13)
                {
                    return $"XXXXXXXXX{accNo.Substring(9, 1)}{accNo.Substring(10, 2)}{accNo.Substring(12, 1)}";
                }
                if (accNo.Length == 16)
                {
                    // A 16-character card keeps its first six and last four characters.
                    // "1234567890123456" becomes "123456XXXXXX3456".
                    return $"{accNo.Substring(0, 6)}XXXXXX{accNo.Substring(12, 4)}";
                }
                return accNo;
            }
            return accNo;
        }

        /// <summary>
        /// The hyphen-free counterpart of GetDisplayAccountNoMask. This overload does not read
        /// IsMask itself; the GetTypeMaskAccountNoHyphen wrappers check it before calling. Null
        /// becomes "".
        /// </summary>
        public static string GetDisplayAccountNoMaskNoHyphen(string accNo, TransactionType trantype)
        {
            if (accNo == null)
            {
                return "";
            }

            //Promptpay & EWallet
            if (CheckIsPromptpay(trantype) || trantype == TransactionType.ScanToEWallet || trantype == TransactionType.ScanToTransfer)
            {
                if (CheckCitiezenID(accNo))
                {
                    if (accNo.Length == 13)
                    {
                        // A citizen ID shows its last four characters after nine Xs:
                        // "1234567890123" becomes "XXXXXXXXX0123".
                        return $"XXXXXXXXX{accNo.Substring(9, 4)}";
                    }
                    else
                    {
                        return accNo;
                    }
                }
                else if (accNo.Length == 10)
                {
                    // For a 10-character e-wallet scan, the middle six characters stay visible:
                    // "1234567890" becomes "XXX456789X". Other PromptPay-style transfers instead
                    // show the last four: "XXXXXX7890".
                    if (trantype == TransactionType.ScanToEWallet)
                    {
                        return $"XXX{accNo.Substring(3, 6)}X";
                    }
                    return $"XXXXXX{accNo.Substring(6, 4)}";
                }
                else if (accNo.Length == 15)
                {
                    return $"{accNo.Substring(0, 7)}XXXX{accNo.Substring(11, 4)}";
                }
                else
                {
                    return accNo;
                }
            }
            // ScanToPay
            else if (TransactionType.ScanToPay == trantype)
            {
                if (accNo.Length == 10)
                {
                    return $"XXX{accNo.Substring(3, 6)}X";
                }
                else if (accNo.Length == 15)
                {
                    // ScanToPay shows the last five characters of a 15-character value:
                    // "123456789012345" becomes "XXXXXXXXXX12345". A 10-character value keeps its
                    // middle six characters, as in the e-wallet case.
                    return $"XXXXXXXXXX{accNo.Substring(10, 5)}";
                }
                else
                {
                    return accNo;
                }
            }
            else
            {
                // Generic hyphen-free masks. They follow the same positions as the hyphenated
                // masks in GetDisplayAccountNoMask without the separators, so "12345678901"
                // becomes "XXX456789X1".
                if (accNo.Length == 10)
                {
                    return $"XXX{accNo.Substring(3, 6)}X";
                }
                if (accNo.Length == 11)
                {
                    return $"XXX{accNo.Substring(3, 6)}X{accNo.Substring(10, 1)}";
                }
                if (accNo.Length == 12)
                {
                    return $"XXX{accNo.Substring(3, 6)}X{accNo.Substring(10, 2)}";
                }
                if (accNo.Length == 14)
                {
                    return $"XXX{accNo.Substring(3, 6)}X{accNo.Substring(10, 4)}";
                }
                if (accNo.Length == 15)
                {
                    return $"{accNo.Substring(0, 7)}XXXX{accNo.Substring(11, 4)}";
                }
                if (accNo.Length == 16)
                {
                    return $"{accNo.Substring(0, 6)}XXXXXX{accNo.Substring(12, 4)}";
                }
                return accNo;
            }
        }

        /// <summary>
        /// For mutual-fund accounts, the number line may instead carry a status message. When
        /// MF_ACC_STATUS is 1 the formatted number is shown. Otherwise the status message in the
        /// current language is shown if it is not blank. Languages other than "en" and "th", and
        /// blank messages, fall back to the formatted number.
        /// </summary>
        public static string GetDisplayAccountNoForMutualFund(AccountEntity account)
        {
            string resultText;
            switch (account.MF_ACC_STATUS)
            {
                case 1:
                    resultText = AccountUtils.GetDisplayAccountNo(account.AccNo);
                    break;
                default:
                    if (PrinoMex.Current.Language == "en")
                    {
                        if (!string.IsNullOrWhiteSpace(account.MFStatusMessageEN))
                        {
                            resultText = account.MFStatusMessageEN;
                        }
                        else
                        {
                            resultText = AccountUtils.GetDisplayAccountNo(account.AccNo);
                        }
                        break;
                    }
                    else if (PrinoMex.Current.Language == "th")
                    {
                        if (!string.IsNullOrWhiteSpace(account.MFStatusMessageTH))
                        {
                            resultText = account.MFStatusMessageTH;
                        }
                        else
                        {
                            resultText = AccountUtils.GetDisplayAccountNo(account.AccNo);
                        }
                        break;
                    }
                    else
                    {
                        resultText = AccountUtils.GetDisplayAccountNo(account.AccNo);
                        break;
                    }
            }
            return resultText;
        }

        #region KAccountNonPrimary

        public static string GetDisplayMobileNo(this string mobileNo) // 09x-123-4567
        {
            if (mobileNo == null)
            {
                return "";
            }
            if (mobileNo.Length == 10)
            {
                return mobileNo.Substring(0, 3) + "-" + mobileNo.Substring(3, 3) + "-" + mobileNo.Substring(6);
            }
            return mobileNo;
        }

        /// <summary>
        /// Shows only the last four digits of a 10-character mobile number. "0812345678" becomes
        /// "xxx-xxx-5678". Other lengths are returned unchanged.
        /// </summary>
        public static string GetDisplayMobileNoMask(this string mobileNo)
        {
            if (mobileNo == null)
            {
                return "";
            }
            if (mobileNo.Length == 10)
            {
                return "xxx" + "-" + "xxx" + "-" + mobileNo.Substring(6);
            }
            return mobileNo;
        }

        /// <summary>
        /// Uses the 1-4-5-2-1 split for 13 characters, so "1234567890123" becomes
        /// "1-2345-67890-12-3". Other lengths are returned as given, and null becomes "".
        /// </summary>
        public static string GetDisplayCitizenID(this string citizenId)
        {
            if (citizenId == null)
            {
                return "";
            }
            if (citizenId.Length == 13)
            {
                return $"{citizenId.Substring(0, 1)}-{citizenId.Substring(1, 4)}-{citizenId.Substring(5, 5)}-{citizenId.Substring(10, 2)}-{citizenId.Substring(12)}";
            }
            return citizenId;
        }

        #endregion

        /// <summary>
        /// Despite its name, this only adds hyphens and never replaces characters. It covers the
        /// 10-, 15- and 16-character layouts, where a 15-character value splits 3-3-1-7-1. Other
        /// lengths are returned unchanged.
        /// </summary>
        public static string GetMaskedDisplayAccountNo(string accNo)
        {
            if (accNo == null)
            {
                return "";
            }
            if (accNo.Length == 10)
            {
                return $"{accNo.Substring(0, 3)}-{accNo.Substring(3, 1)}-{accNo.Substring(4, 5)}-{accNo.Substring(9)}";
            }
            if (accNo.Length == 15)
            {
                return $"{accNo.Substring(0, 3)}-{accNo.Substring(3, 3)}-{accNo.Substring(6, 1)}-{accNo.Substring(7, 7)}-{accNo.Substring(14)}";
            }
            if (accNo.Length == 16)
            {
                return $"{accNo.Substring(0, 4)}-{accNo.Substring(4, 4)}-{accNo.Substring(8, 4)}-{accNo.Substring(12)}";
            }
            return accNo;
        }

        /// <summary>
        /// Chooses the account's title in this order: nickname, then account name, then the bank
        /// name in the current language for accounts of other banks, then the localized type label.
        /// If the type label is empty, the bank name is tried again. For a bank code of "025" the
        /// bank name is used only in that last fallback.
        /// </summary>
        public static string GetDisplayAccountName(this AccountEntity account)
        {
            if (!string.IsNullOrEmpty(account.AccNickName))
            {
                return account.AccNickName;
            }
            if (!string.IsNullOrEmpty(account.AccName))
            {
                return account.AccName;
            }
            // Thai uses BankNameTH and every other language uses BankNameEN. If the name for the
            // selected language is empty, the method moves on to the type label instead of trying
            // the other language.
            if (!AccountUtils.IsFenlarexBankCode(account.BankCode))
            {
                if (PrinoMex.Current.Language == "th")
                {
                    if (!string.IsNullOrEmpty(account.BankNameTH))
                    {
                        return account.BankNameTH;
                    }
                }
                else if (!string.IsNullOrEmpty(account.BankNameEN))
                {
                    return account.BankNameEN;
                }
            }
            string displayAccountType = GetDisplayAccountType(account);
            if (string.IsNullOrEmpty(displayAccountType))
            {
                if (PrinoMex.Current.Language == "th")
                {
                    if (!string.IsNullOrEmpty(account.BankNameTH))
                    {
                        displayAccountType = account.BankNameTH;
                    }
                }
                else if (!string.IsNullOrEmpty(account.BankNameEN))
                {
                    displayAccountType = account.BankNameEN;
                }
            }
            return displayAccountType;
        }

        /// <summary>
        /// Unlike GetDisplayAccountName, this skips AccName and the bank names and goes straight
        /// from the nickname to the type label.
        /// </summary>
        public static string GetDisplayAccountNickName(this AccountEntity account)
        {
            if (!string.IsNullOrEmpty(account.AccNickName))
            {
                return account.AccNickName;
            }
            return GetDisplayAccountType(account);
        }

        /// <summary>
        /// Produces the short code used to build image resource names such as
        /// "acc_small_savings.png". GetBackgroundAccountImage also compares against these codes.
        /// Some types share a code: SmileCashLine2 maps to "personalloan" and DSaving maps to
        /// "esaving".
        /// </summary>
        private static string GetAccountTypeCode(AccountEntity account)
        {
            AccountType accType = account.AccType;
            switch (accType)
            {
                case AccountType.Saving:
                    return "savings";

                case AccountType.eSaving:
                    return "esaving";

                case AccountType.Current:
                    return "current";

                case AccountType.Fixed:
                    return "fixed";

                case AccountType.MutualFund:
                    return "mutualfund";

                case AccountType.Securities:
                    return "securities";

                case AccountType.CreditCard:
                    return "creditcard";


                case AccountType.PersonalLoan:
                case AccountType.SmileCashLine2:
                    return "personalloan";

                case AccountType.HomeLoan:
                    return "homeloan";

                case AccountType.AutoLoan:
                    return "autoloan";

                case AccountType.EWallet:
                    return "ewallet";

                case AccountType.iFinLoan:
                    return "ifin";

                case AccountType.KPCLoan:
                    return "kpc";

                case AccountType.PrepaidCard:
                    // A prepaid card whose status is REPLACED_CARD gets the "_gray" variant, so
                    // its image file becomes "..._prepaidcard_gray.png".
                    return account.CardStatus == DTO.TravelCard.CardStatus.REPLACED_CARD ? "prepaidcard_gray" : "prepaidcard";

                case AccountType.DSavingDebitCard:
                    return "dsavingdebitcard";

                case AccountType.DSaving:
                    return "esaving";

            }
            // LoanOther and any other unlisted type have no code. The image methods then return
            // null, or the cover image in GetBackgroundAccountImage.
            return null;
        }

        /// <summary>
        /// A new array is built on each call. It holds the five group codes that
        /// GetAccountGroupCode can return, so a caller may change it freely.
        /// </summary>
        public static string[] GetAvailableAccountGroupCodes()
        { 
            return new string[]{
                "deposit",
                "mutualfund",
                "securities",
                "creditcard",
                "loan"
            };
        }

        /// <summary>
        /// Groups account types for the overview lists. EWallet, PrepaidCard and DSaving count as
        /// deposits, and every loan type, LoanOther included, counts as "loan". Unlisted types
        /// leave the group null.
        /// </summary>
        public static string GetAccountGroupCode(AccountEntity account)
        {
            string groupcode = null;
            switch (account.AccType)
            {
                case AccountType.Saving:
                case AccountType.Current:
                case AccountType.Fixed:
                case AccountType.EWallet:
                case AccountType.eSaving:
                case AccountType.PrepaidCard:
                case AccountType.DSaving:
                    groupcode = "deposit";
                    break;

                case AccountType.MutualFund:
                    groupcode = "mutualfund";
                    break;

                case AccountType.Securities:
                    groupcode = "securities";
                    break;

                case AccountType.CreditCard:
                    groupcode = "creditcard";
                    break;

                case AccountType.PersonalLoan:
                case AccountType.HomeLoan:
                case AccountType.AutoLoan:
                case AccountType.LoanOther:
                case AccountType.iFinLoan:
                case AccountType.KPCLoan:
                case AccountType.SmileCashLine2:

                    groupcode = "loan";
                    break;
            }
            return groupcode;
        }

        /// <summary>
        /// Builds the resource key from the group code, so "loan" looks up
        /// "overview_group_name_loan". ResourceManager.GetString returns null when no resource has
        /// that key.
        /// </summary>
        public static string GetAccountGroupName(string group)
        {
            return OverviewResources.ResourceManager.GetString("overview_group_name_" + group);
        }

        /// <summary>
        /// Checks whether a card number's prefix lies between two bounds. Each bound is compared
        /// against a prefix of the same length, using ordinal comparison. With start "4000", end
        /// "4999" and card "4123…", "4123" is at least "4000" and at most "4999", so the result is
        /// true. A card shorter than either bound gives false.
        /// </summary>
        private static bool isInBinnoRange(string cardNo, string startBinno, string endBinno)
        {
            int startBinnoLength = startBinno.Length;
            int endBinnoLength = endBinno.Length;
            return cardNo.Length >= startBinnoLength && string.Compare(cardNo.Substring(0, startBinnoLength), startBinno, StringComparison.Ordinal) >= 0 && cardNo.Length >= endBinnoLength && string.Compare(cardNo.Substring(0, endBinnoLength), endBinno, StringComparison.Ordinal) <= 0;
        }

        /// <summary>
        /// Succeeds on the first listed prefix that the card number starts with, using an exact
        /// ordinal match. Prefixes longer than the card are skipped, and an empty list gives false.
        /// </summary>
        private static bool matchWithBinno(string cardNo, string[] binnos)
        {
            foreach (string binno in binnos)
            {
                if (cardNo.Length >= binno.Length && cardNo.Substring(0, binno.Length).Equals(binno))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The prefix list is rebuilt on each call and then checked with matchWithBinno. A card
        /// matches when it starts with one of the listed six-character prefixes.
        /// </summary>
        public static bool BinnoCentralThe1(string cardNo) {
            List<string> binnosCentralThe1 = new List<string>();
            binnosCentralThe1.Add("525669");
            binnosCentralThe1.Add("525668");
            binnosCentralThe1.Add("525667");
            binnosCentralThe1.Add("528560");
            binnosCentralThe1.Add("537798");
            return matchWithBinno(cardNo, binnosCentralThe1.ToArray());
        }

        /// <summary>
        /// Uses the same prefix check as BinnoCentralThe1, with its own list of four prefixes.
        /// </summary>
        public static bool BinnoFirstChoiceThe1(string cardNo)
        {
            List<string> binnosFirstChoicely = new List<string>();
            binnosFirstChoicely.Add("113305");
            binnosFirstChoicely.Add("118802");
            binnosFirstChoicely.Add("118809");
            binnosFirstChoicely.Add("478449");
            return matchWithBinno(cardNo, binnosFirstChoicely.ToArray());
        }

        /// <summary>
        /// Finds the card face for a credit card and returns its image in the requested size:
        /// "small", "big" or "circle". The first entry in the list whose BinNo is a prefix of the
        /// account number is used. If the list is null, nothing matches, or the size name is not
        /// recognized, "" is returned.
        /// </summary>
        private static ImageSource GetCreditCardCodeNameNew(AccountEntity account, CardFaceList cardFaceList, string sizeImage)
        {
            if (cardFaceList.CardFaceListResult != null)
            {
                foreach (CardFaceEntity cardFace in cardFaceList.CardFaceListResult)
                {
                    string tmpBinNo = cardFace.BinNo;
                    var isMatchBinno = (
                        account.AccNo.Length >= tmpBinNo.Length
                        && account.AccNo.Substring(0, tmpBinNo.Length).Equals(tmpBinNo)
                    );

                    if (isMatchBinno)
                    {
                        var cardFaceSize = new CardFaceEntity();

                        // Four ways to load the face, chosen from static flags. In the first, a
                        // new face list outside registration, or the add-credit-card flow, stores
                        // the face and reloads it from the entry with the same BinNo in
                        // cardFaceListForDB. In the second, the old list with fewer than 1000
                        // entries loads directly with true. In the third, registration stores the
                        // face and then loads it. The fourth loads with false.
                        if ((NewOverviewGridContentView.hasNewCardFace == true && RegisterHelper.cardFaceFromRegister == false) || AddProductPage.addCreditCard)
                        {
                            CardFace.SetValue(cardFace);
                            // List.Find returns null when cardFaceListForDB has no entry with this
                            // BinNo. That null is passed straight to CardFace.GetValue.
                            var realCardFaceOnline = NewOverviewGridContentView.cardFaceListForDB.CardFaceListResult.Find(x => x.BinNo == cardFace.BinNo);
                            cardFaceSize = CardFace.GetValue(realCardFaceOnline, true, sizeImage);
                        }
                        else if (NewOverviewGridContentView.hasNewCardFace == false
                            && cardFaceList.CardFaceListResult.Count < 1000
                            && RegisterHelper.cardFaceFromRegister == false)
                        {
                            cardFaceSize = CardFace.GetValue(cardFace, true, sizeImage);
                        }
                        else if (RegisterHelper.cardFaceFromRegister == true)
                        {
                            CardFace.SetValue(cardFace);
                            cardFaceSize = CardFace.GetValue(cardFace, true, sizeImage);
                        }
                        else
                        {
                            cardFaceSize = CardFace.GetValue(cardFace, false, sizeImage);
                        }

                        // Both arms pick the same property for each size. If sizeImage matches
                        // none of the three names, the loop goes on to later entries with a
                        // matching prefix.
                        if (NewOverviewGridContentView.hasNewCardFace)
                        {
                            if (sizeImage.Equals("small"))
                            {
                                return cardFaceSize.SmallImageSource;
                            }

                            else if (sizeImage.Equals("big"))
                            {
                                return cardFaceSize.BigImageSource;
                            }

                            else if (sizeImage.Equals("circle"))
                            {
                                return cardFaceSize.CircleImageSource;
                            }
                        }
                        else if (sizeImage.Equals("small"))
                        {
                            return cardFaceSize.SmallImageSource;
                        }

                        else if (sizeImage.Equals("big"))
                        {
                            return cardFaceSize.BigImageSource;
                        }

                        else if (sizeImage.Equals("circle"))
                        {
                            return cardFaceSize.CircleImageSource;
                        }
                    }
                }
            }
            // Xamarin.Forms converts a string to an ImageSource implicitly, so this empty string
            // becomes the "no match" image.
            return "";
        }

        /// <summary>
        /// Mirrors GetCreditCardCodeNameNew step by step, including the same flag-driven choice of
        /// GetValue call. It returns the image path string for the chosen size instead of an
        /// ImageSource, and "" when nothing matches.
        /// </summary>
        private static String GetURLCreditCardOnline(AccountEntity account, CardFaceList cardFaceList, string sizeImage)
        {
            if (cardFaceList.CardFaceListResult != null)
            {
                foreach (CardFaceEntity cardFace in cardFaceList.CardFaceListResult)
                {
                    String tmpBinNo = cardFace.BinNo;
                    if ((
                        account.AccNo.Length >= tmpBinNo.Length
                        && account.AccNo.Substring(0, tmpBinNo.Length).Equals(tmpBinNo)
                    ))
                    {
                        var cardFaceSize = new CardFaceEntity();

                        if ((NewOverviewGridContentView.hasNewCardFace == true && RegisterHelper.cardFaceFromRegister == false) || AddProductPage.addCreditCard)
                        {
                            CardFace.SetValue(cardFace);
                            var realCardFaceOnline = NewOverviewGridContentView.cardFaceListForDB.CardFaceListResult.Find(x => x.BinNo == cardFace.BinNo);
                            cardFaceSize = CardFace.GetValue(realCardFaceOnline, true, sizeImage);
                        }
                        else if (NewOverviewGridContentView.hasNewCardFace == false
                            && cardFaceList.CardFaceListResult.Count < 1000
                            && RegisterHelper.cardFaceFromRegister == false)
                        {
                            cardFaceSize = CardFace.GetValue(cardFace, true, sizeImage);
                        }
                        else if (RegisterHelper.cardFaceFromRegister == true)
                        {
                            CardFace.SetValue(cardFace);
                            cardFaceSize = CardFace.GetValue(cardFace, true, sizeImage);
                        }
                        else
                        {
                            cardFaceSize = CardFace.GetValue(cardFace, false, sizeImage);
                        }

                        if (NewOverviewGridContentView.hasNewCardFace)
                        {
                            if (sizeImage.Equals("small"))
                            {
                                return cardFaceSize.SmallImagePath;
                            }

                            else if (sizeImage.Equals("big"))
                            {
                                return cardFaceSize.BigImagePath;
                            }

                            else if (sizeImage.Equals("circle"))
                            {
                                return cardFaceSize.CircleImagePath;
                            }
                        }
                        else if (sizeImage.Equals("small"))
                        {
                            return cardFaceSize.SmallImagePath;
                        }

                        else if (sizeImage.Equals("big"))
                        {
                            return cardFaceSize.BigImagePath;
                        }

                        else if (sizeImage.Equals("circle"))
                        {
                            return cardFaceSize.CircleImagePath;
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Small account icon. Credit cards use card faces, either by URL or from local data, or
        /// the default card image. Other types use the embedded image
        /// "BrasaRex.Images.Account.{theme}_small_{code}.png", for example "acc_small_savings.png".
        /// </summary>
        public static ImageSource GetSmallAccountImage(AccountEntity account, bool isDefaultImage= true , bool loadImageURL = false)
        {
            // IsKSE switches the file-name prefix from "acc" to "kse". For example, a savings
            // account under IsKSE resolves to "kse_small_savings.png".
            var theme = PrinoMex.Current.IsKSE ? "kse" : "acc";

            // FENLAREX theme
            if (account.AccType == AccountType.AutoLoan ||
                account.AccType == AccountType.iFinLoan ||
                account.AccType == AccountType.KPCLoan||
                account.AccType == AccountType.eSaving||
                account.AccType == AccountType.DSaving)
            {
                // For these five types the prefix stays "acc" even under IsKSE, so an eSaving
                // account always loads "acc_small_esaving.png".
                theme = "acc";
            }

            var accountType = GetAccountTypeCode(account);
            if (accountType != null)
            {
                if (accountType == "creditcard")
                {
                    try
                    {
                        if (isDefaultImage)
                        {
                            return ImageSource.FromResource("BrasaRex.Images.Account.card_small_default.png");
                        }
                        else
                        {
                            //CreditCardOnline
                            if (loadImageURL)
                            {
                                // Online mode resolves a path from the card-face list and loads it
                                // as a URI. When the list is null or no path is found, the empty
                                // resource below is returned.
                                var cardFaceList = NewOverviewGridContentView.cardFaceList;
                                if (cardFaceList != null)
                                {
                                    var url = GetURLCreditCardOnline(account, cardFaceList, "small");
                                    if (!string.IsNullOrEmpty(url))
                                    {
                                        // new Uri throws on a relative or malformed path. The
                                        // catch below then turns that into an empty resource
                                        // image.
                                        var imageURLOnline = ImageSource.FromUri(new Uri(url));
                                        if (imageURLOnline != null)
                                        {
                                            return imageURLOnline;
                                        }
                                        else
                                        {
                                            return ImageSource.FromResource("BrasaRex.Images.Account." + imageURLOnline);
                                        }
                                    }
                                }
                                return ImageSource.FromResource("");
                            }
                            //CreditCardLocal
                            else
                            {
                                // Local mode returns the card face from GetCreditCardCodeNameNew.
                                // That method yields an empty image rather than null when no face
                                // matches.
                                var cardFaceList = NewOverviewGridContentView.cardFaceList;
                                if (cardFaceList != null)
                                {
                                    var imageCard = GetCreditCardCodeNameNew(account, cardFaceList, "small");
                                    if (imageCard != null)
                                    {
                                        return imageCard;
                                    }
                                    else
                                    {
                                        return ImageSource.FromResource("BrasaRex.Images.Account." + imageCard);
                                    }
                                }
                            }
                            return "";
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure while building a credit-card image, including a bad URI,
                        // ends in an empty resource image. The big-image version returns the
                        // default card picture instead.
                        return ImageSource.FromResource("");
                    }
                    
                }
                //FENLAREX image
                else
                {
                    // Non-card images come from embedded resources named by theme and type code. A
                    // home loan without KSE resolves to
                    // "BrasaRex.Images.Account.acc_small_homeloan.png".
                    return ImageSource.FromResource("BrasaRex.Images.Account." + theme + "_small_" + accountType + ".png");
                }
            }
            else
            {
                // Types with no code from GetAccountTypeCode, such as LoanOther, get no image.
                return null;
            }
        }

        /// <summary>
        /// Large counterpart of GetSmallAccountImage. It reads the "big" card-face images, falls
        /// back to card_big_default.png on any exception, and builds names like
        /// "acc_big_savings.png" for other types.
        /// </summary>
        public static ImageSource GetBigAccountImage(AccountEntity account, bool isDefaultImage = true, bool loadImageURL = false)
        {
            var theme = PrinoMex.Current.IsKSE ? "kse" : "acc";

            // FENLAREX theme
            if (account.AccType == AccountType.AutoLoan ||
                account.AccType == AccountType.iFinLoan ||
                account.AccType == AccountType.KPCLoan||
                account.AccType == AccountType.eSaving||
                account.AccType == AccountType.PrepaidCard||
                account.AccType == AccountType.DSaving)
            {
                // The big image also forces the "acc" prefix for PrepaidCard, which the small
                // image does not. Under IsKSE, a prepaid card therefore gets
                // "acc_big_prepaidcard.png" here but "kse_small_prepaidcard.png" from the small
                // version.
                theme = "acc";
            }

            var accountType = GetAccountTypeCode(account);
            if (accountType != null)
            {
                if (accountType == "creditcard")
                {
                    try
                    {
                        if (isDefaultImage)
                        {
                            return ImageSource.FromResource("BrasaRex.Images.Account.card_big_default.png");
                        }
                        else
                        {
                            //CreditCardOnline
                            if (loadImageURL)
                            {
                                var cardFaceList = NewOverviewGridContentView.cardFaceList;
                                if (cardFaceList != null)
                                {
                                    var url = GetURLCreditCardOnline(account, cardFaceList, "big");
                                    if (!string.IsNullOrEmpty(url))
                                    {
                                        var imageURLOnline = ImageSource.FromUri(new Uri(url));
                                        if (imageURLOnline != null)
                                        {
                                            return imageURLOnline;
                                        }
                                        else
                                        {
                                            return ImageSource.FromResource("BrasaRex.Images.Account." + imageURLOnline);
                                        }
                                    }
                                }
                                return ImageSource.FromResource("");
                            }
                            //CreditCardLocal
                            else
                            {
                                var cardFaceList = NewOverviewGridContentView.cardFaceList;
                                if (cardFaceList != null)
                                {
                                    var imageCard = GetCreditCardCodeNameNew(account, cardFaceList, "big");
                                    if (imageCard != null)
                                    {
                                        return imageCard;
                                    }
                                    else
                                    {
                                        return ImageSource.FromResource("BrasaRex.Images.Account." + imageCard);
                                    }
                                }
                            }
                            return "";
                        }
                    }
                    catch (Exception)
                    {
                        // On failure the big card image falls back to the default card picture
                        // rather than an empty image.
                        return ImageSource.FromResource("BrasaRex.Images.Account.card_big_default.png");
                    }

                }
                //FENLAREX images
                else
                {
                    return ImageSource.FromResource("BrasaRex.Images.Account." + theme + "_big_" + accountType + ".png");
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Circle-shaped credit-card image. It does not check the account type. A null account or a
        /// blank account number gets the default circle card, and so does isDefaultImage being
        /// true. Otherwise the face comes online or locally, the same way as for the small and big
        /// images.
        /// </summary>
        public static ImageSource GetCircleAccountCreditCardImage(AccountEntity account, bool isDefaultImage = true, bool loadImageURL = false)
        {
            if (account != null && !account.AccNo.IsNullOrEmptyOrWhiteSpace())
            {
                if (isDefaultImage)
                {
                    return ImageSource.FromResource("BrasaRex.Images.Account.card_circle_default.png");
                }
                else
                {
                    //CreditCardOnline
                    if (loadImageURL)
                    {
                        var cardFaceList = NewOverviewGridContentView.cardFaceList;
                        if (cardFaceList != null)
                        {
                            var url = GetURLCreditCardOnline(account, cardFaceList, "circle");
                            if (!string.IsNullOrEmpty(url))
                            {
                                var imageURLOnline = ImageSource.FromUri(new Uri(url));
                                if (imageURLOnline != null)
                                {
                                    return imageURLOnline;
                                }
                                else
                                {
                                    return ImageSource.FromResource("BrasaRex.Images.Account." + imageURLOnline);
                                }
                            }
                        }
                        return ImageSource.FromResource("");
                    }
                    //CreditCardLocal
                    else
                    {
                        var cardFaceList = NewOverviewGridContentView.cardFaceList;
                        if (cardFaceList != null)
                        {
                            var imageCard = GetCreditCardCodeNameNew(account, cardFaceList, "circle");
                            if (imageCard != null)
                            {
                                return imageCard;
                            }
                            else
                            {
                                return ImageSource.FromResource("BrasaRex.Images.Account." + imageCard);
                            }
                        }
                    }
                    return ImageSource.FromResource("");
                }

            }
            else
            {
                return ImageSource.FromResource("BrasaRex.Images.Account.card_circle_default.png");
            }
        }

        /// <summary>
        /// String counterpart of GetCircleAccountCreditCardImage. It returns either a resource name
        /// or the path found in the card-face list, for callers that need text instead of an
        /// ImageSource.
        /// </summary>
        public static string GetCircleAccountCreditCardImagePath(AccountEntity account, bool isDefaultImage = true, bool loadImageURL = false)
        {
            if (account != null && !account.AccNo.IsNullOrEmptyOrWhiteSpace())
            {
                if (isDefaultImage)
                {
                    return "BrasaRex.Images.Account.card_circle_default.png";
                }
                else
                {
                    //CreditCardOnline
                    if (loadImageURL)
                    {
                        var cardFaceList = NewOverviewGridContentView.cardFaceList;
                        if (cardFaceList != null)
                        {
                            var url = GetURLCreditCardOnline(account, cardFaceList, "circle");
                            // GetURLCreditCardOnline returns "" rather than null when no face
                            // matches. In that case the empty string is returned as the path.
                            if (url != null)
                            {
                                return url;
                            }
                            else
                            {
                                return "BrasaRex.Images.Account." + url;
                            }
                        }
                        return "";
                    }
                    //CreditCardLocal
                    else
                    {
                        var cardFaceList = NewOverviewGridContentView.cardFaceList;
                        if (cardFaceList != null)
                        {
                            var imageCard = GetCreditCardCodeNameNew(account, cardFaceList, "circle");
                            if (imageCard != null)
                            {
                                // The local branch turns the ImageSource object from
                                // GetCreditCardCodeNameNew into text with ToString.
                                return imageCard.ToString();
                            }
                            else
                            {
                                return "BrasaRex.Images.Account." + imageCard;
                            }
                        }
                    }
                    return "";
                }
                
            }
            else
            {
                return "BrasaRex.Images.Account.card_circle_default.png";
            }
        }

        /// <summary>
        /// Background image for an account header. Credit cards use the default big card or their
        /// big card face. For other known types, a cover chosen by the user wins over the per-type
        /// art. Accounts with no type code show the chosen cover, or null if none was chosen.
        /// </summary>
        public static ImageSource GetBackgroundAccountImage(AccountEntity account, bool isDefaultImage = true)
        {
            var isSelectedCover = CoverImageUtils.HasImageCover;


            // FENLAREX images
            var accountType = GetAccountTypeCode(account);
            if (accountType != null)
            {
                if (accountType == "creditcard")
                {
                    if (isDefaultImage)
                    {
                        // With isDefaultImage false and no card-face list loaded, execution leaves
                        // this block and reaches the default cover below.
                        return ImageSource.FromResource("BrasaRex.Images.Account.card_big_default.png");
                    }
                    else
                    {
                        var cardFaceList = NewOverviewGridContentView.cardFaceList;
                        if (cardFaceList != null)
                        {
                            var imageCard = GetCreditCardCodeNameNew(account, cardFaceList, "big");
                            if (imageCard != null)
                            {
                                return imageCard;
                            }
                            else
                            {
                                return ImageSource.FromResource("BrasaRex.Images.Account." + imageCard);
                            }
                        }
                    }
                }
                else
                {
                    // The user's cover, as reported by CoverImageUtils, replaces the built-in art
                    // for every non-card type. That includes auto loans and iFin loans, which
                    // otherwise have their own images.
                    if (isSelectedCover)
                    {
                        return CoverImageUtils.GetImageCoverLocal;
                    }
                    else
                    {
                        if (accountType == "autoloan")
                        {
                            return ImageSource.FromResource("BrasaRex.Images.Account.acc_big_autoloan.png");
                        }
                        else if (accountType == "ifin")
                        {
                            return ImageSource.FromResource("BrasaRex.Images.Account.acc_big_ifin.png");
                        }
                        return CoverImageUtils.GetDefaultCoverImage();
                    }
                }

                return CoverImageUtils.GetDefaultCoverImage();
            }
            else
            {
                if (isSelectedCover)
                {
                    return CoverImageUtils.GetImageCoverLocal;
                }
                return null;
            }
        }
        /// <summary>
        /// Picks the round icon for an account in lists and favorites. The order is: a favorite
        /// image saved on the device, then the default card circle for credit cards, then the
        /// e-wallet icon, then the bank logo from BankCode, and finally the bank_025 image.
        /// </summary>
        public static ImageSource GetCircleAccountImage(this AccountEntity account)
        {
            // Favorite account
            if (account.AccID > 0)
            {
                var cusid = PrinoMex.Current.Connection.CustomerID;
                // The favorite file name matches the pattern from GetImageNameFavoriteTransfer.
                // For customer 77 and AccID 5 it is "Fav_77_5.png", so favorites saved under that
                // pattern are found here.
                var file = string.Format("Fav_{0}_{1}.png", new object[]
                {
                   cusid,
                   account.AccID
                });
                var fileService = DependencyService.Get<IFileService>();
                if (fileService.HasFile(file))
                {
                    var content = fileService.ReadFile(file);
                    if (content != null)
                    {
                        // FromStream takes a factory, so a new MemoryStream over the same bytes
                        // can be created each time the image is loaded.
                        return ImageSource.FromStream(() => new MemoryStream(content));
                    }
                }
            }

            // CreditCard
            if (account.AccType == AccountType.CreditCard)
            {
                // Credit cards here are always drawn with the default circle picture. Card faces
                // are not loaded at this point.
                return GetCircleAccountCreditCardImage(account, true, false);
            }

            // EWallet
            if (account.AccType == AccountType.EWallet || (string.IsNullOrEmpty(account.BankCode) || AccountUtils.IsFenlarexBankCode(account.BankCode)) && account.AccNo?.Length == 15)
            {
                // Because && binds tighter than ||, the check reads as: EWallet type, or (bank
                // code empty or "025" and a 15-character number). An own-bank account with a
                // 15-character number is therefore drawn as an e-wallet.
                return ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_ewallet.png");
            }

            // BankCode
            if (account.BankCode != null)
            {
                // Any non-null bank code goes to GetCircleBankImageSource, which has its own
                // fallback image for codes it does not list.
                return GetCircleBankImageSource(account.BankCode);
            }

            // Default
            return ImageSource.FromResource("BrasaRex.Images.Bank.bank_025.png");
        }

        /// <summary>
        /// Loads "bank_{code}.png" for the bank codes in the fixed list. For example, "004" gives
        /// "BrasaRex.Images.Bank.bank_004.png". Codes outside the list, including null, get the
        /// generic favorite-transfer image.
        /// </summary>
        public static ImageSource GetCircleBankImageSource(string bankCode)
        {
            if (new string[]{
                "002", "004", "006", "011", "014", "017", "018", "020", "022", "024", "025", "029", "030", "031", "032", "033", "034", "039", "052", "065", "067", "069", "070", "071", "073", "079"
            }.Contains(bankCode))
            {
                // Only code "011" has two logo variants; the isTTB setting chooses
                // "bank_011_New.png" instead of "bank_011.png".
                if (bankCode == "011")
                {
                    if (PrinoMex.Current.isTTB)
                    {
                        return ImageSource.FromResource("BrasaRex.Images.Bank.bank_" + bankCode + "_New.png");
                    }
                    else
                    {
                        return ImageSource.FromResource("BrasaRex.Images.Bank.bank_" + bankCode + ".png");
                    }
                }
                else
                {
                    return ImageSource.FromResource("BrasaRex.Images.Bank.bank_" + bankCode + ".png");
                }
            }
            else
            {
                return ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Transfer.png");
            }
        }

        /// <summary>
        /// Returns true only for the exact string "025". Null or padded values return false.
        /// </summary>
        public static bool IsFenlarexBankCode(string bankCode)
        {
            return bankCode == "025";
        }

        /// <summary>
        /// An account counts as fixed either by its type or by its number. In the second case, an
        /// account of bank "025" with more than four characters and '2' at index 3 qualifies, so
        /// "1232567890" counts as fixed even if its AccType says otherwise.
        /// </summary>
        public static bool IsFixedAccount(AccountEntity account)
        {
            if (account.AccType == AccountType.Fixed)
            {
                return true;
            }
            if (AccountUtils.IsFenlarexBankCode(account.BankCode) && account.AccNo != null && account.AccNo.Length > 4)
            {
                return account.AccNo[3] == '2';
            }
            return false;
        }

        /// <summary>
        /// Chooses the picture for a PromptPay recipient. Citizen IDs prefer a contact photo, then
        /// a saved favorite file, then a confirm icon, a circle icon or the default icon.
        /// Fifteen-character numbers use e-wallet icons. Other numbers, typically mobiles, follow a
        /// similar order. The isConfirm and isCircleImage flags choose which icon set is used.
        /// </summary>
        public static ImageSource GetImagePromptPay(this AccountEntity account, bool isConfirm = false, bool isCircleImage = false)
        {
            ImageSource image = null;
            // The favorite file is keyed by AccID, not by the number, so
            // "Fav_{customer}_{AccID}.png" is the same file that GetCircleAccountImage reads.
            string file = AccountUtils.GetImageNameFavoriteTransfer(account.AccID.ToString());
            IFileService fileService = DependencyService.Get<IFileService>();
            var isExistsFile = fileService.HasFile(file);

            if (CheckCitiezenID(account.AccNo))
            {
                if (!ExtentionStaticClass.IsNullOrEmpty(account.FileNameContact))
                {
                    // A contact photo file takes priority over the saved favorite image. The
                    // stream is opened through IFileService each time the image loads.
                    image = ImageSource.FromStream(() => { return DependencyService.Get<IFileService>().OpenFileInput(account.FileNameContact); });
                }
                else if (isExistsFile)
                {
                    var byteimg = fileService.ReadFile(file);
                    image = ImageSource.FromStream(() => { return new MemoryStream(byteimg); });
                }
                else if (isConfirm)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_citizen_id.png");
                }
                else if (isCircleImage)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Transfer.transferpromptpaycitizen.png");
                }
                else
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_CID.png");
                }
            }
            else if (account.AccNo.Length == 15)
            {
                // E-wallet numbers never use contact photos or favorite files. Only the confirm
                // flag changes their icon.
                if (isConfirm)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Transfer.confirm_ewallet.png");
                }
                else
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_ewallet.png");
                }
            }
            else if (!ExtentionStaticClass.IsNullOrEmpty(account.FileNameContact))
            {
                image = ImageSource.FromStream(() => { return DependencyService.Get<IFileService>().OpenFileInput(account.FileNameContact); });
            }
            else if (account.AccID > 0 & isExistsFile)
            {
                // This branch is reached only for a saved favorite (AccID > 0) whose file exists.
                // Its bytes are read once and wrapped in a new stream each time the image loads.
                if (isExistsFile)
                {
                    var byteimg = fileService.ReadFile(file);
                    image = ImageSource.FromStream(() => { return new MemoryStream(byteimg); });
                }
                else if (isConfirm)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png");
                }
                else if (isCircleImage)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Transfer.transferpromptpaymobile.png");
                }
                else
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_MOB.png");
                }
            }
            else if (isConfirm)
            {
                // With no photo or file, confirm screens show the mobile confirm icon. After that,
                // saved favorites show the favorite or circle mobile icon, and unsaved numbers get
                // the plain transfer icon.
                image = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png");
            }
            else if (account.AccID > 0)
            {
                if (isCircleImage)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Transfer.transferpromptpaymobile.png");
                }
                else
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_MOB.png");
                }
            }
            else
            {
                image = ImageSource.FromResource("BrasaRex.Images.Transfer.transferpromptpaymobile.png");
            }
            return image;
        }

        /// <summary>
        /// Favorite-transfer version. Citizen IDs always get the citizen icon. Other numbers read a
        /// file named by the account number itself (not an ID), and fall back to the mobile icon
        /// when ReadFile returns null.
        /// </summary>
        public static ImageSource GetImagePromptPay(this FavoriteTransferEntity account)
        {
            ImageSource image = null;
            if (CheckCitiezenID(account.AccNo))
            {
                image = ImageSource.FromResource("BrasaRex.Images.Transfer.transferpromptpaycitizen.png");
            }
            else
            {
                var file = AccountUtils.GetImageNameFavoriteTransfer(account.AccNo);
                IFileService fileService = DependencyService.Get<IFileService>();
                var byteimg = fileService.ReadFile(file);
                if (byteimg == null)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Transfer.transferpromptpaymobile.png");
                }
                else
                {
                    image = ImageSource.FromStream(() => { return new MemoryStream(byteimg); });
                }
            }
            return image;
        }

        /// <summary>
        /// Variant for a bare proxy string plus an optional favorite ID. The file name comes from
        /// favid. favid is parsed as an integer to decide whether this is a saved favorite. Apart
        /// from that, the order of choices matches the AccountEntity overload, without contact
        /// photos or e-wallet icons.
        /// </summary>
        public static ImageSource GetImagePromptPay(String account, int mode, bool isConfirm = false, bool isCircleImage = false, string favid = null)
        {
            ImageSource image = null;

            string file = AccountUtils.GetImageNameFavoriteTransfer(favid);
            IFileService fileService = DependencyService.Get<IFileService>();
            var isExistsFile = fileService.HasFile(file);

            if (CheckCitiezenID(account))
            {
                if (isExistsFile)
                {
                    var byteimg = fileService.ReadFile(file);
                    image = ImageSource.FromStream(() => { return new MemoryStream(byteimg); });
                }
                else if (isConfirm)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_citizen_id.png");
                }
                else if (isCircleImage)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Transfer.transferpromptpaycitizen.png");
                }
                else
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_CID.png");
                }
            }
            else if (int.Parse(favid.GetValueOrDefault("0")) > 0 & isExistsFile)
            {
                // This branch is reached only when favid is positive and its file exists. The
                // bytes are loaded once and served through a new MemoryStream each time the image
                // loads.
                if (isExistsFile)
                {
                    var byteimg = fileService.ReadFile(file);
                    image = ImageSource.FromStream(() => { return new MemoryStream(byteimg); });
                }
                else if (isConfirm)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png");
                }
                else if (isCircleImage)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Transfer.transferpromptpaymobile.png");
                }
                else
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_MOB.png");
                }
            }
            else if (isConfirm)
            {
                image = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png");
            }
            else if (int.Parse(favid.GetValueOrDefault("0")) > 0)
            {
                image = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_MOB.png");
            }
            else
            {
                image = ImageSource.FromResource("BrasaRex.Images.Transfer.transferpromptpaymobile.png");
            }
            return image;
        }

        /// <summary>
        /// Icon for a bare proxy string based on its length alone: 13 characters show the citizen
        /// icon, 15 the e-wallet icon, and anything else the mobile icon.
        /// </summary>
        public static ImageSource GetImagePromptPay(String account)
        {
            ImageSource image = null;
            if (CheckCitiezenID(account))
            {
                image = ImageSource.FromResource("BrasaRex.Images.Transfer.transferpromptpaycitizen.png");
            }
            else if (account.Length == 15)
            {
                image = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_ewallet.png");
            }
            else
            {
                image = ImageSource.FromResource("BrasaRex.Images.Transfer.transferpromptpaymobile.png");
            }
            return image;
        }

        /// <summary>
        /// Detail-screen icon. The length decides citizen, e-wallet or mobile, and isFav switches
        /// between the favorite icons and the confirm icons.
        /// </summary>
        public static ImageSource GetImagePromptPayDetail(this String account, bool isFav = false)
        {
            ImageSource image = null;
            if (CheckCitiezenID(account))
            {
                if (isFav)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_CID.png");
                }
                else
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_citizen_id.png");
                }
            }
            else if (account.Length == 15)
            {
                if (isFav)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Favorite.eWallet_Fav.png");
                }
                else
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Transfer.confirm_ewallet.png");
                }
            }
            else
            {
                if (isFav)
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_MOB.png");
                }
                else
                {
                    image = ImageSource.FromResource("BrasaRex.Images.Apply.confirm_mobile.png");
                }
            }
            return image;
        }

        /// <summary>
        /// Label for a PromptPay recipient. Citizen IDs and saved mobile entries prefer the
        /// account's own names. Fifteen-character numbers are labeled as e-wallets, and a non-empty
        /// contact name is used for other unsaved numbers.
        /// </summary>
        public static string GetTypeNamePromptPay(this AccountEntity account)
        {
            string name = null;
            if (CheckCitiezenID(account.AccNo))
            {
                if (account.AccID > 0)
                {
                    // Nested GetValueOrDefault calls chain the nickname, the name and the citizen
                    // label, so a saved citizen ID can show a custom name.
                    name = account.AccNickName.GetValueOrDefault(account.AccName.GetValueOrDefault(TransferResources.transfer_promptpay_citizen));
                }
                else
                {
                    name = TransferResources.transfer_promptpay_citizen;
                }
            }
            else if (account.AccNo.Length == 15)
            {
                name = TransferResources.transfer_ewallet;
            }
            else if (!ExtentionStaticClass.IsNullOrEmpty(account.NameContact))
            {
                name = account.NameContact;
            }
            else if (account.AccID > 0)
            {
                name = account.AccNickName.GetValueOrDefault(account.AccName.GetValueOrDefault(TransferResources.transfer_promptpay_mobile));
            }
            else
            {
                name = TransferResources.transfer_promptpay_mobile;
            }
            return name;
        }

        /// <summary>
        /// Labels a request-to-pay registration by its ProxyType rather than by length. National
        /// ID, e-wallet and mobile types each get a label, and any other proxy type gets null.
        /// </summary>
        public static string GetTypeNamePromptPayRTP(RTPRegisterInfoEntity account)
        {
            string name = null;
            if (account.ProxyType == ProxyType.NATID)
            {
                name = RTPResources.transfer_promptpay_citizen;
            }
            else if (account.ProxyType == ProxyType.EWALLETID)
            {
                name = TransferResources.transfer_ewallet;
            }
            else if (account.ProxyType == ProxyType.MSISDN)
            {
                name = TransferResources.transfer_promptpay_mobile;
            }
            return name;
        }

        /// <summary>
        /// Length-based label for a bare proxy. When isRTP is true, the citizen label comes from
        /// RTPResources instead of TransferResources.
        /// </summary>
        public static string GetTypeNamePromptPay(this string account, bool isRTP = false)
        {
            string name = null;
            if (CheckCitiezenID(account))
            {
                if (isRTP)
                {
                    name = RTPResources.transfer_promptpay_citizen;
                }
                else
                {
                    name = TransferResources.transfer_promptpay_citizen;
                }
            }
            else if (account.Length == 15)
            {
                name = TransferResources.transfer_ewallet;
            }
            else
            {
                name = TransferResources.transfer_promptpay_mobile;
            }
            return name;
        }

        /// <summary>
        /// True exactly when the string is non-empty and 13 characters long, whatever the
        /// characters are. The PromptPay helpers rely on this to separate citizen IDs from mobiles
        /// (10) and e-wallets (15).
        /// </summary>
        public static bool CheckCitiezenID(this string citizen)
        {
            bool status = false;
            if (!ExtentionStaticClass.IsNullOrEmpty(citizen))
            {
                if (citizen.Length == 13)
                {
                    status = true;
                }
            }
            return status;
        }

        /// <summary>
        /// Citizen IDs get the 1-4-5-2-1 layout and everything else goes through FormatMobile. A
        /// 15-character e-wallet number therefore gets mobile-style hyphens after positions 3 and 6
        /// here, unlike in GetFormatPromptPayCitizenSpace.
        /// </summary>
        public static string GetFormatPromptPay(this string promptpay)
        {
            string format = promptpay;
            if (CheckCitiezenID(promptpay))
            {
                format = FormatCitizenID(promptpay);
            }
            else
            {
                format = FormatMobile(promptpay);
            }
            return format;
        }

        /// <summary>
        /// Formats by ProxyType instead of by length. Unknown proxy types return ProxyID unchanged.
        /// </summary>
        public static string GetFormatPromptPayRTP(RTPRegisterInfoEntity promptpay)
        {
            string format = promptpay.ProxyID;
            if (promptpay.ProxyType == ProxyType.NATID)
            {
                format = FormatCitizenID(promptpay.ProxyID);
            }
            else if (promptpay.ProxyType == ProxyType.EWALLETID)
            {
                format = FormatWallet(promptpay.ProxyID);
            }
            else if (promptpay.ProxyType == ProxyType.MSISDN)
            {
                format = FormatMobile(promptpay.ProxyID);
            }
            return format;
        }

        /// <summary>
        /// Display form used when masking is off: citizen IDs get spaces, 15-character values get
        /// wallet hyphens and anything else gets mobile hyphens. Null is returned as null.
        /// </summary>
        public static string GetFormatPromptPayCitizenSpace(string promptpay)
        {
            if (promptpay == null)
            {
                return promptpay;
            }

            string format = promptpay;
            if (CheckCitiezenID(promptpay))
            {
                format = FormatCitizenIDSpace(promptpay);
            }
            else if (promptpay.Length == 15)
            {
                format = FormatWallet(promptpay);
            }
            else
            {
                format = FormatMobile(promptpay);
            }
            return format;
        }

        /// <summary>
        /// Inserts hyphens from the right, so earlier positions are not shifted. "1234567890123"
        /// becomes "123456789012-3", then "1234567890-12-3", then "12345-67890-12-3", and finally
        /// "1-2345-67890-12-3".
        /// </summary>
        private static string FormatCitizenID(string citizen)
        {
            string citizenFormat = citizen;
            if (!ExtentionStaticClass.IsNullOrEmpty(citizen))
            {
                // Each check uses the current, already lengthened string. Shorter inputs therefore
                // get only the early separators: "123456" becomes "1-2345-6".
                if (citizenFormat.Length > 12)
                {
                    citizenFormat = citizenFormat.Insert(12, "-");
                }
                if (citizenFormat.Length > 10)
                {
                    citizenFormat = citizenFormat.Insert(10, "-");
                }
                if (citizenFormat.Length > 5)
                {
                    citizenFormat = citizenFormat.Insert(5, "-");
                }
                if (citizenFormat.Length > 1)
                {
                    citizenFormat = citizenFormat.Insert(1, "-");
                }
            }
            return citizenFormat;
        }

        //ฟอร์แมทแบบช่องเว้นวรรค
        private static string FormatCitizenIDSpace(string citizen)
        {
            // Same right-to-left insertion as FormatCitizenID, but with spaces. "1234567890123"
            // becomes "1 2345 67890 12 3".
            string citizenFormat = citizen;
            if (!ExtentionStaticClass.IsNullOrEmpty(citizen))
            {
                if (citizenFormat.Length > 12)
                {
                    citizenFormat = citizenFormat.Insert(12, " ");
                }
                if (citizenFormat.Length > 10)
                {
                    citizenFormat = citizenFormat.Insert(10, " ");
                }
                if (citizenFormat.Length > 5)
                {
                    citizenFormat = citizenFormat.Insert(5, " ");
                }
                if (citizenFormat.Length > 1)
                {
                    citizenFormat = citizenFormat.Insert(1, " ");
                }
            }
            return citizenFormat;
        }

        /// <summary>
        /// Inserts at position 6 first, then at 3, so "0812345678" becomes "081234-5678" and then
        /// "081-234-5678". Strings of three characters or fewer come back unchanged.
        /// </summary>
        private static string FormatMobile(string mobile)
        {
            string mobileFormat = mobile;
            if (!ExtentionStaticClass.IsNullOrEmpty(mobile))
            {
                if (mobileFormat.Length > 6)
                {
                    mobileFormat = mobileFormat.Insert(6, "-");
                }
                if (mobileFormat.Length > 3)
                {
                    mobileFormat = mobileFormat.Insert(3, "-");
                }
            }
            return mobileFormat;
        }

        /// <summary>
        /// Right-to-left hyphens for a 15-character wallet. "123456789012345" becomes
        /// "12345678901234-5", then "1234567-8901234-5", then "123456-7-8901234-5", and finally
        /// "123-456-7-8901234-5". This matches the 3-3-1-7-1 split of GetDisplayAccountNo.
        /// </summary>
        private static string FormatWallet(string walletNo)
        {
            string walletFormat = walletNo;
            if (!ExtentionStaticClass.IsNullOrEmpty(walletNo))
            {
                if (walletFormat.Length > 14)
                {
                    walletFormat = walletFormat.Insert(14, "-");
                }
                if (walletFormat.Length > 7)
                {
                    walletFormat = walletFormat.Insert(7, "-");
                }
                if (walletFormat.Length > 6)
                {
                    walletFormat = walletFormat.Insert(6, "-");
                }
                if (walletFormat.Length > 3)
                {
                    walletFormat = walletFormat.Insert(3, "-");
                }
            }
            return walletFormat;
        }

        /// <summary>
        /// True for exactly six transaction types: the citizen and mobile P2P transfers, each in
        /// on-us, off-us and plain form. The masking methods use it to switch to proxy-style masks.
        /// </summary>
        public static bool CheckIsPromptpay(this TransactionType tranType)
        {
            if (tranType == TransactionType.TransferP2PCitizenOffUs)
            {
                return true;
            }
            if (tranType == TransactionType.TransferP2PCitizenOnUs)
            {
                return true;
            }
            if (tranType == TransactionType.TransferP2PMobileOffUs)
            {
                return true;
            }
            if (tranType == TransactionType.TransferP2PMobileOnUs)
            {
                return true;
            }
            if (tranType == TransactionType.TransferP2PMobile)
            {
                return true;
            }
            if (tranType == TransactionType.TransferP2PCitizen)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the per-customer favorite image file name. With customer 77 and key "5" it gives
        /// "Fav_77_5.png". Callers pass either an AccID or an account number as the key, and the
        /// key decides which file is found.
        /// </summary>
        public static string GetImageNameFavoriteTransfer(string accno)
        {
            var cusid = PrinoMex.Current.Connection.CustomerID;
            return string.Format("Fav_{0}_{1}.png", new object[]
            {
                cusid,
                accno
            });
        }

        /// <summary>
        /// Builds one address line from the parts that are not empty. Each part goes through its
        /// StringResources template, and the results are joined with single spaces in a fixed
        /// order. Any exception during formatting is swallowed, and an empty string is returned.
        /// </summary>
        public static string SetFullThailandAddress(
            String addressNo, String villageNo, String villageName,
            String floorNo, String roomNo, String soi,
            String street, String subDistrict, String district,
            String provinceName, String zipCode,
            String phoneNo, String faxNo)
        {

            String fullAdress = "";

            try
            {

                // Parts are added in a fixed order (number, village, building, street, area,
                // province, zip, phone, fax), so the order of the output never depends on which
                // fields are empty.
                List<String> items = new List<String>();
                if (!string.IsNullOrEmpty(addressNo))
                {
                    items.Add(string.Format(StringResources.AddressNo, addressNo));
                }
                if (!string.IsNullOrEmpty(villageNo))
                {
                    items.Add(string.Format(StringResources.VillageNo, villageNo));
                }
                if (!string.IsNullOrEmpty(villageName))
                {
                    items.Add(string.Format(StringResources.VillageName, villageName));
                }
                if (!string.IsNullOrEmpty(floorNo))
                {
                    items.Add(string.Format(StringResources.FloorNo, floorNo));
                }
                if (!string.IsNullOrEmpty(roomNo))
                {
                    items.Add(string.Format(StringResources.RoomNo, roomNo));
                }
                if (!string.IsNullOrEmpty(soi))
                {
                    items.Add(string.Format(StringResources.Soi, soi));
                }
                if (!string.IsNullOrEmpty(street))
                {
                    items.Add(string.Format(StringResources.Street, street));
                }

                // Whenever subDistrict is non-empty the SubDistrictBankok template is used. The
                // same holds for district with DistrictBankok.
                if (!string.IsNullOrEmpty(subDistrict))
                {
                    items.Add(string.Format(StringResources.SubDistrictBankok, subDistrict));
                }
                else if (!string.IsNullOrEmpty(subDistrict))
                {
                    items.Add(string.Format(StringResources.SubDistrict, subDistrict));
                }

                if (!string.IsNullOrEmpty(district))
                {
                    items.Add(string.Format(StringResources.DistrictBankok, district));
                }
                else if (!string.IsNullOrEmpty(district))
                {
                    items.Add(string.Format(StringResources.District, district));
                }

                // The zip code is added only together with a non-empty province, using the
                // ProvinceBankok template. A zip code with no province is dropped.
                if (!string.IsNullOrEmpty(provinceName))
                {
                    items.Add(string.Format(StringResources.ProvinceBankok, provinceName));

                    items.Add(string.Format(StringResources.ZipCode, zipCode));
                }
                else if (!string.IsNullOrEmpty(provinceName) && !string.IsNullOrEmpty(zipCode))
                {
                    items.Add(string.Format(StringResources.Province, provinceName));

                    items.Add(string.Format(StringResources.ZipCode, zipCode));
                }

                if (!string.IsNullOrEmpty(phoneNo))
                {
                    items.Add(string.Format(StringResources.PhoneNo, phoneNo));
                }

                if (!string.IsNullOrEmpty(faxNo))
                {
                    items.Add(string.Format(StringResources.FaxNo, faxNo));
                }

                fullAdress = String.Join(" ", items);
            }
            catch (Exception)
            {

            }
            return fullAdress;
        }

        /// <summary>
        /// Turns a stored code into its label using a reference selection list parsed by
        /// PickerChoice.FromRefSelectionList. With no list, or a list that cannot be parsed, the
        /// raw value is shown. A value with no matching entry gives "".
        /// </summary>
        public static string GetDisplayRefValue(
        string selectionList, String val)
        {
            if (string.IsNullOrEmpty(selectionList))
            {
                return val;
            }
            var list = PickerChoice.FromRefSelectionList(selectionList);
            if (list == null)
            {
                return val;
            }
            foreach (var item in list)
            {
                if (item.Value == val)
                {
                    return item.Label;
                }
            }
            return "";
        }

        /// <summary>
        /// Maps a Mobile-at-ATM transaction state number to a status word. Each known state is
        /// compared through its GetHashCode value, and any other number gives "".
        /// </summary>
        public static string GetStatusMobileAtATM(int transtatus)
        {
            if (transtatus == TransactionState.RequestMobileAtATMSuccess.GetHashCode())
                return "Waitting";
            if (transtatus == TransactionState.ATMTransactionFail.GetHashCode()) //AT Step
                return "Failed";
            if (transtatus == TransactionState.TranFinish.GetHashCode()) //OB step
                return "Successed";


            return "";
        }

        /// <summary>
        /// Finds the account to preselect. An account flagged PrimaryAcc wins. Otherwise the lowest
        /// AccID is taken from the first non-empty group: savings/eSaving/current, then
        /// personal/home/other loans, then mutual funds/fixed, then auto loan/credit
        /// card/securities. If nothing matches, the result is null.
        /// </summary>
        public static AccountEntity GetMainAccount(AccountList acclist)
        {
            AccountList accountList = acclist;
            AccountEntity firstAcc = new AccountEntity();
            // Find returns the first primary account in list order, or null. The new AccountEntity
            // created just above is always replaced.
            firstAcc = accountList.Account.Find((AccountEntity item) => item.PrimaryAcc.GetValueOrDefault());
            if (firstAcc == null)
            {
                IEnumerable<AccountEntity> savingAccountList = accountList.Account.Where((AccountEntity a) => a.AccType == AccountType.Saving || a.AccType == AccountType.eSaving || a.AccType == AccountType.Current);
                IEnumerable<AccountEntity> loanAccountList = accountList.Account.Where((AccountEntity a) => a.AccType == AccountType.PersonalLoan || a.AccType == AccountType.HomeLoan || a.AccType == AccountType.LoanOther);
                IEnumerable<AccountEntity> otherAccountList = accountList.Account.Where((AccountEntity a) => a.AccType == AccountType.MutualFund || a.AccType == AccountType.Fixed);
                IEnumerable<AccountEntity> lastAccountList = accountList.Account.Where((AccountEntity a) => a.AccType == AccountType.AutoLoan || a.AccType == AccountType.CreditCard || a.AccType == AccountType.Securities);


                // Example: accounts with AccID 7 (Current), 3 (HomeLoan) and 5 (Saving), none of
                // them primary. The savings group holds 7 and 5, so AccID 5 is returned and the
                // loan group is never looked at.
                if (savingAccountList != null && savingAccountList.Count() > 0)
                {
                    firstAcc = savingAccountList.OrderBy((AccountEntity a) => a.AccID).ToList().First();

                }
                else if (loanAccountList != null && loanAccountList.Count() > 0)
                {
                    firstAcc = loanAccountList.OrderBy((AccountEntity a) => a.AccID).ToList().First();

                }
                else if (otherAccountList != null && otherAccountList.Count() > 0)
                {
                    firstAcc = otherAccountList.OrderBy((AccountEntity a) => a.AccID).ToList().First();
                }
                else if (lastAccountList != null && lastAccountList.Count() > 0)
                {
                    firstAcc = lastAccountList.OrderBy((AccountEntity a) => a.AccID).ToList().First();
                }
            }
            return firstAcc;
        }

        /// <summary>
        /// Returns a new list holding only the highest-priority non-empty group, sorted by AccID,
        /// using the same group order as GetMainAccount. Accounts from lower groups are left out.
        /// If no group matches, Account keeps whatever AccountList's constructor sets.
        /// </summary>
        public static AccountList ListAccountPiority(AccountList acclistall)
        {
            AccountList accountList = acclistall;
            AccountList tempAccountList = new AccountList();
            IEnumerable<AccountEntity> savingAccountList = accountList.Account.Where((AccountEntity a) => a.AccType == AccountType.Saving || a.AccType == AccountType.eSaving || a.AccType == AccountType.Current);
            IEnumerable<AccountEntity> loanAccountList = accountList.Account.Where((AccountEntity a) => a.AccType == AccountType.PersonalLoan || a.AccType == AccountType.HomeLoan || a.AccType == AccountType.LoanOther);
            IEnumerable<AccountEntity> otherAccountList = accountList.Account.Where((AccountEntity a) => a.AccType == AccountType.MutualFund || a.AccType == AccountType.Fixed);
            IEnumerable<AccountEntity> lastAccountList = accountList.Account.Where((AccountEntity a) => a.AccType == AccountType.AutoLoan || a.AccType == AccountType.CreditCard || a.AccType == AccountType.Securities);
            if (savingAccountList != null && savingAccountList.Count() > 0)
            {
                tempAccountList.Account = savingAccountList.OrderBy((AccountEntity a) => a.AccID).ToList();

            }
            else if (loanAccountList != null && loanAccountList.Count() > 0)
            {
                tempAccountList.Account = loanAccountList.OrderBy((AccountEntity a) => a.AccID).ToList();

            }
            else if (otherAccountList != null && otherAccountList.Count() > 0)
            {
                tempAccountList.Account = otherAccountList.OrderBy((AccountEntity a) => a.AccID).ToList();

            }
            else if (lastAccountList != null && lastAccountList.Count() > 0)
            {
                tempAccountList.Account = lastAccountList.OrderBy((AccountEntity a) => a.AccID).ToList();

            }

            return tempAccountList;
        }

        /// <summary>
        /// Chooses between masking and plain formatting for a PromptPay value. "0812345678" becomes
        /// "XXX-XXX-5678" with IsMask on and "081-234-5678" with it off.
        /// </summary>
        public static string GetTypeMask(string accNo)
        {
            if (PrinoMex.Current.IsMask)
            {
                return GetMaskForPromptpay(accNo);
            }
            else
            {
                return GetFormatPromptPayCitizenSpace(accNo);
            }
        }

        /// <summary>
        /// With IsMask on, digit-level masking is applied with no transaction context. With it off,
        /// the plain hyphenated number is returned.
        /// </summary>
        public static string GetTypeMaskAccount(this string accNo)
        {
            if (PrinoMex.Current.IsMask)
            {
                return GetDisplayAccountNoMaskDigit(accNo);
            }
            else
            {
                return GetDisplayAccountNo(accNo);
            }
        }

        public static string GetTypeMaskAccount(this string accNo, TransactionType trantype)
        {
            if (PrinoMex.Current.IsMask)
            {
                return GetDisplayAccountNoMaskDigit(accNo, trantype);
            }
            else
            {
                return GetDisplayAccountNo(accNo);
            }
        }

        /// <summary>
        /// The PromptPay flag only affects the unmasked layout of 15-character numbers. When IsMask
        /// is on it is not passed on.
        /// </summary>
        public static String GetTypeMaskAccount(this String accNo, bool isPromptPayAccNo)
        {
            if (PrinoMex.Current.IsMask)
            {
                return GetDisplayAccountNoMaskDigit(accNo);
            }
            else
            {
                return GetDisplayAccountNo(accNo, isPromptPayAccNo);
            }
        }

        /// <summary>
        /// Hyphen-free form. GetDisplayAccountNoMaskNoHyphen checks IsMask again inside, and when
        /// the flag is off the number is returned exactly as given.
        /// </summary>
        public static string GetTypeMaskAccountNoHyphen(string accNo)
        {
            if (PrinoMex.Current.IsMask)
            {
                return GetDisplayAccountNoMaskNoHyphen(accNo);
            }
            else
            {
                return accNo;
            }
        }

        public static string GetTypeMaskAccountNoHyphen(this string accNo, TransactionType trantype)
        {
            if (PrinoMex.Current.IsMask)
            {
                return GetDisplayAccountNoMaskNoHyphen(accNo, trantype);
            }
            else
            {
                return accNo;
            }
        }

        /// <summary>
        /// The flag is not read here. When masking is on, the generic TransactionType.None masks
        /// are used, so a 15-character value becomes its first seven characters, four Xs, and its
        /// last four.
        /// </summary>
        public static String GetTypeMaskAccountNoHyphen(string accNo, bool isPromptPayAccNo)
        {
            if (PrinoMex.Current.IsMask)
            {
                return GetDisplayAccountNoMaskNoHyphen(accNo, TransactionType.None);
            }
            else
            {
                return accNo;
            }
        }

        /// <summary>
        /// Guesses a type from the number alone. Fifteen characters means EWallet. Ten or more
        /// characters are decoded by the fourth character, using the same digit map as
        /// GetDisplayAccountType(string). Short numbers, empty or null input, and the digits '5'
        /// and '7' give null.
        /// </summary>
        public static AccountType? GetAccountTypeByAccountNo(String accNo)
        {
            AccountType? AccountTypeName = null;
            if (!string.IsNullOrEmpty(accNo) && accNo.Length == 15)
            {
                AccountTypeName = AccountType.EWallet;
            }
            else if (!string.IsNullOrEmpty(accNo) && accNo.Length >= 10)
            {
                // For example, "1234567890" has '4' at index 3 and is treated as Saving, while
                // "1236567890" has '6' and is treated as PersonalLoan.
                if (accNo[3].ToString() == "1" || accNo[3].ToString() == "4" || accNo[3].ToString() == "9")
                {
                    AccountTypeName = AccountType.Saving;
                }
                else if (accNo[3].ToString() == "0")
                {
                    AccountTypeName = AccountType.Current;
                }
                else if (accNo[3].ToString() == "2")
                {
                    AccountTypeName = AccountType.Fixed;
                }
                else if (accNo[3].ToString() == "3" || accNo[3].ToString() == "6")
                {
                    AccountTypeName = AccountType.PersonalLoan;

                }
                else if (accNo[3].ToString() == "8")
                {
                    AccountTypeName = AccountType.MutualFund;
                }
            }
            return AccountTypeName;
        }
    }
}
