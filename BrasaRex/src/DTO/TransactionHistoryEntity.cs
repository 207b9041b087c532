/*
 * Adds read-only display properties to a transfer-history record, plus a paged container for those
 * records. The nickname properties prefer a stored nickname and otherwise turn the account type
 * into a fixed English label. The account-number properties cut the number into a dashed 3-1-5-1
 * layout, and some of them prefix a localized label chosen by transaction type. The status,
 * channel and date properties turn raw codes into an icon, a short name or a formatted string.
 * Nothing is cached, so every getter is worked out again from the inherited fields on each read.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    /// <summary>
    /// Transfer history row with display helpers. Every account number helper needs the number to
    /// be at least 10 characters long.
    /// </summary>
    public class TransactionHistoryEntity : TransactionHisEntity
    {
        /// <summary>
        /// A nickname wins whenever it is non-null, even when empty; otherwise the from account
        /// type maps to a fixed English label.
        /// </summary>
        public string CustomFromAccNickname
        {
            get
            {
                // Only null is tested. A nickname made only of spaces is also returned as it is,
                // so a blank-looking label can appear even when the account type would have given
                // a name.
                if(this.FrAccNickName != null)
                {
                    return this.FrAccNickName;
                }
                else
                {
                    // These labels are literal English strings and do not follow the app language.
                    // The account-number properties below, by contrast, take their labels from the
                    // NewLoanResources resource class.
                    switch (this.FrAccType)
                    {
                        // None and any unlisted type both give an empty string, so on screen the
                        // two cases cannot be told apart.
                        case AccountType.None:
                            {
                                return "";
                            }
                        case AccountType.AutoLoan:
                            {
                                return "Auto Loan";
                            }
                        case AccountType.CorpLoan:
                            {
                                return "Corp Loan";
                            }
                        case AccountType.CreditCard:
                            {
                                return "Credit Card";
                            }
                        case AccountType.Current:
                            {
                                return "Current";
                            }
                        case AccountType.Fixed:
                            {
                                return "Fixed";
                            }
                        case AccountType.HomeLoan:
                            {
                                return "Home Loan";
                            }
                        case AccountType.Keyin:
                            {
                                // Keyin is shown as the two words "Key in", not as the enum name.
                                return "Key in";
                            }
                        case AccountType.LoanOther:
                            {
                                return "Loan Other";
                            }
                        case AccountType.MRTALoan:
                            {
                                return "MRTA Loan";
                            }
                        case AccountType.MutualFund:
                            {
                                return "Mutual Fund";
                            }
                        case AccountType.NoCASAHaveATM:
                            {
                                return "No CASA Have ATM";
                            }
                        case AccountType.NoCASANoATM:
                            {
                                return "No CASA No ATM";
                            }
                        // SmileCashLine2 shares the Personal Loan label.
                        case AccountType.SmileCashLine2:
                        case AccountType.PersonalLoan:
                            {
                                return "Personal Loan";
                            }
                        case AccountType.PromissoryNote:
                            {
                                return "Promissory Note";
                            }
                        case AccountType.Saving:
                            {
                                return "Saving";
                            }
                        // DSaving and eSaving both show as Online Savings.
                        case AccountType.DSaving:
                        case AccountType.eSaving:
                            {
                                return "Online Savings";
                            }
                        case AccountType.Securities:
                            {
                                return "Securities";
                            }
                        case AccountType.SMELoan:
                            {
                                return "SME Loan";
                            }
                        case AccountType.iFinLoan:
                            {
                                return "Dalviro iFIN";
                            }
                        case AccountType.KPCLoan:
                            {
                                return "Dalviro Personal Credit";
                            }
                        // Unlisted types show an empty string rather than failing.
                        default:
                            {
                                return "";
                            }
                    }
                }
                
            }
        }

        /// <summary>
        /// Same mapping as the from side, except that DSaving has no case here and so falls to the
        /// empty default.
        /// </summary>
        public string CustomToAccNickname
        {
            get
            {
                // The to side is resolved on its own terms, so a transfer can show a nickname for
                // one account and a type label for the other.
                if(this.ToAccNickName != null)
                {
                    return this.ToAccNickName;
                }
                else
                {

                    // This switch repeats the from-side switch by hand. A label changed or added
                    // here is not picked up by CustomFromAccNickname, and a label changed there is
                    // not picked up here.
                    switch (this.ToAccType)
                    {
                        case AccountType.None:
                            {
                                return "";
                            }
                        case AccountType.AutoLoan:
                            {
                                return "Auto Loan";
                            }
                        case AccountType.CorpLoan:
                            {
                                return "Corp Loan";
                            }
                        case AccountType.CreditCard:
                            {
                                return "Credit Card";
                            }
                        case AccountType.Current:
                            {
                                return "Current";
                            }
                        case AccountType.Fixed:
                            {
                                return "Fixed";
                            }
                        case AccountType.HomeLoan:
                            {
                                return "Home Loan";
                            }
                        case AccountType.Keyin:
                            {
                                return "Key in";
                            }
                        case AccountType.LoanOther:
                            {
                                return "Loan Other";
                            }
                        case AccountType.MRTALoan:
                            {
                                return "MRTA Loan";
                            }
                        case AccountType.MutualFund:
                            {
                                return "Mutual Fund";
                            }
                        case AccountType.NoCASAHaveATM:
                            {
                                return "No CASA Have ATM";
                            }
                        case AccountType.NoCASANoATM:
                            {
                                return "No CASA No ATM";
                            }
                        // SmileCashLine2 falls through to the Personal Loan label, the same as on
                        // the from side.
                        case AccountType.SmileCashLine2:
                        case AccountType.PersonalLoan:
                            {
                                return "Personal Loan";
                            }
                        case AccountType.PromissoryNote:
                            {
                                return "Promissory Note";
                            }
                        case AccountType.Saving:
                            {
                                return "Saving";
                            }
                        // Only eSaving maps to Online Savings on the to side.
                        case AccountType.eSaving:
                            {
                                return "Online Savings";
                            }
                        case AccountType.Securities:
                            {
                                return "Securities";
                            }
                        case AccountType.SMELoan:
                            {
                                return "SME Loan";
                            }
                        case AccountType.iFinLoan:
                            {
                                return "Dalviro iFIN";
                            }
                        case AccountType.KPCLoan:
                            {
                                return "Dalviro Personal Credit";
                            }
                        default:
                            {
                                return "";
                            }
                    }
                }
                
            }
        }

        /// <summary>
        /// Prefixes a resource label chosen by transaction type, then splits the account as
        /// 3-1-5-1; for example, 1234567890 becomes 123-4-56789-0.
        /// </summary>
        public string FrAccNoStringFormat
        {
            // The getter has no length guard. A FrAccNo shorter than 10 characters makes Substring
            // throw ArgumentOutOfRangeException, and a null FrAccNo throws NullReferenceException,
            // on every branch.
            get
            {
                // Only LoanWithDraw, LoanOwner and LoanOther get their own prefix. Every other
                // transaction type falls to the generic loan_from label.
                switch (this.TransactionType)
                {
                    case TransactionType.LoanWithDraw:
                        {
                            // The format string starts with a space, so the result reads as the
                            // label, then a space, then the dashed number, for example the label
                            // followed by " 123-4-56789-0".
                            return BrasaRex.Resources.NewLoanResources.loan_from_acc_no_22 +
                               string.Format(" {0}-{1}-{2}-{3}", this.FrAccNo.Substring(0, 3), this.FrAccNo.Substring(3, 1),
                               this.FrAccNo.Substring(4, 5), this.FrAccNo.Substring(9, 1));
                        }
                    // LoanOwner (46) and LoanOther (47) share the same label.
                    case TransactionType.LoanOwner:
                        {
                            return BrasaRex.Resources.NewLoanResources.loan_from_acc_no_46_47 +
                               string.Format(" {0}-{1}-{2}-{3}", this.FrAccNo.Substring(0, 3), this.FrAccNo.Substring(3, 1),
                               this.FrAccNo.Substring(4, 5), this.FrAccNo.Substring(9, 1));
                        }
                    case TransactionType.LoanOther:
                        {
                            return BrasaRex.Resources.NewLoanResources.loan_from_acc_no_46_47 +
                               string.Format(" {0}-{1}-{2}-{3}", this.FrAccNo.Substring(0, 3), this.FrAccNo.Substring(3, 1),
                               this.FrAccNo.Substring(4, 5), this.FrAccNo.Substring(9, 1));
                        }
                    default:
                        {
                            // Only the first ten characters are used. For example, 123456789012
                            // gives 123-4-56789-0, and the last two digits are dropped without any
                            // notice.
                            return BrasaRex.Resources.NewLoanResources.loan_from +
                               string.Format(" {0}-{1}-{2}-{3}", this.FrAccNo.Substring(0, 3), this.FrAccNo.Substring(3, 1),
                               this.FrAccNo.Substring(4, 5), this.FrAccNo.Substring(9, 1));
                        }
                        
                }
                
            }
        }

        /// <summary>
        /// Same 3-1-5-1 layout as the from side, applied to ToAccNo with the to-side labels.
        /// </summary>
        public string ToAccNoStringFormat
        {
            get
            {

                // The switch reads the same TransactionType as the from side, so the from and to
                // prefixes always come from matching cases of the same transaction.
                switch (this.TransactionType)
                {
                    case TransactionType.LoanWithDraw:
                        {
                            // The layout here is the same 3-1-5-1 cut, so a ToAccNo of 9876543210
                            // shows after the label as " 987-6-54321-0".
                            return BrasaRex.Resources.NewLoanResources.loan_to_acc_no_22 + 
                                string.Format(" {0}-{1}-{2}-{3}", this.ToAccNo.Substring(0, 3), this.ToAccNo.Substring(3, 1), 
                                this.ToAccNo.Substring(4, 5), this.ToAccNo.Substring(9, 1));
                        }
                    case TransactionType.LoanOwner:
                        {
                            return BrasaRex.Resources.NewLoanResources.loan_to_acc_no_46_47 +
                                string.Format(" {0}-{1}-{2}-{3}", this.ToAccNo.Substring(0, 3), this.ToAccNo.Substring(3, 1),
                                this.ToAccNo.Substring(4, 5), this.ToAccNo.Substring(9, 1));
                        }
                    case TransactionType.LoanOther:
                        {
                            return BrasaRex.Resources.NewLoanResources.loan_to_acc_no_46_47 +
                                string.Format(" {0}-{1}-{2}-{3}", this.ToAccNo.Substring(0, 3), this.ToAccNo.Substring(3, 1),
                                this.ToAccNo.Substring(4, 5), this.ToAccNo.Substring(9, 1));
                        }
                    default:
                        {
                            // ToAccNo needs at least 10 characters here as well. A transaction
                            // whose to side holds a shorter value, such as a short reference,
                            // throws when this property is read, not when the record is loaded.
                            return BrasaRex.Resources.NewLoanResources.loan_to + 
                                string.Format (" {0}-{1}-{2}-{3}", this.ToAccNo.Substring(0, 3) ,this.ToAccNo.Substring(3,1), 
                                this.ToAccNo.Substring(4, 5), this.ToAccNo.Substring(9, 1));
                        }
                }

                
            }
        }

        /// <summary>
        /// Same split with no label; for example, 1234567890 becomes 123-4-56789-0.
        /// </summary>
        public string FrAccNoStringFormatPure
        {
            get
            {
                // Unlike FrAccNoStringFormat, there is neither a label nor a leading space, so the
                // result starts directly with the first three digits.
                return string.Format("{0}-{1}-{2}-{3}", this.FrAccNo.Substring(0, 3), this.FrAccNo.Substring(3, 1),
                    this.FrAccNo.Substring(4, 5), this.FrAccNo.Substring(9, 1));
            }
        }

        /// <summary>
        /// The label-free form of ToAccNo follows the same 10-character rule. For example,
        /// 9876543210 gives 987-6-54321-0, and a shorter or null value throws on read.
        /// </summary>
        public string ToAccNoStringFormatPure
        {
            get
            {
                return string.Format("{0}-{1}-{2}-{3}", this.ToAccNo.Substring(0, 3), this.ToAccNo.Substring(3, 1),
                    this.ToAccNo.Substring(4, 5), this.ToAccNo.Substring(9, 1));
            }
        }

        /// <summary>
        /// Only status 4 shows the success icon; every other status, including unknown ones, shows
        /// the fail icon.
        /// </summary>
        public Xamarin.Forms.ImageSource TranStatusImageSource
        {
            get
            {
                // TranStatus is compared with the literal 4 and nothing else, so a new success
                // code added later would still show the fail icon unless this test changes.
                if(this.TranStatus == 4)
                {
                    // FromResource looks the image up by its full embedded-resource name. The
                    // folder and file name in this string must match the embedded image exactly,
                    // or no image is shown.
                    return Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Loan.display_big_check_success.png");
                }
                else
                {
                    return Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Loan.display_big_check_fail.png");
                }
            }
        }

        /// <summary>
        /// Maps the channel code "1" or "2" to a short name; any other code shows an empty string.
        /// </summary>
        public string ChannelString
        {
            get
            {
                // Channel is a string, and the test is an exact string comparison. For example,
                // "01" or " 1" does not match "1" and falls through to the empty result.
                if(this.Channel == "1")
                {
                    return "SYROREL";
                }
                else if (this.Channel == "2")
                {
                    return "BRABEDEX";
                }
                else
                {
                    return "";
                }

            }
        }

        /// <summary>
        /// The setter does nothing, so assigned values are ignored; it is there so binding or
        /// deserialization can write to it without error.
        /// </summary>
        public string TransDateTimeString
        {
            get
            {
                // The display text depends fully on the shared ToDateTimeStringFormat helper, so a
                // change to that helper changes how every history row shows its date and time.
                return ExtentionStaticClass.ToDateTimeStringFormat(this.TranDateTime);
            }
            set
            {

            }
        }

    }

    /// <summary>
    /// History page with the log list created up front.
    /// </summary>
    public class TransactionHistoryList : TotalRecords
    {
        /// <summary>
        /// The backing field starts as an empty list from the constructor. The property setter can
        /// still replace it with null, and nothing creates the list again afterwards.
        /// </summary>
        private List<TransactionHistoryEntity> _transactionLog;
        public List<TransactionHistoryEntity> TransactionLog
        {
            get { return this._transactionLog; }
            set { this._transactionLog = value; }
        }
        /// <summary>
        /// The list is created before any setter runs. If deserialization finds no TransactionLog,
        /// readers still get an empty list rather than null, unless null is assigned explicitly.
        /// </summary>
        public TransactionHistoryList()
        {
            this._transactionLog = new List<TransactionHistoryEntity>();
        }
    }
}
