/*
 * Plain data holders for one bank account and its owner details, with no logic of their own.
 * AccountBankList pairs a list of AccountBankEntity items with the record total it inherits from
 * TotalRecords.
 */
namespace BrasaRex.DTO
{
    /// <summary>
    /// Holds both numeric ids (CustomerID, AccountID, TransactionID, AccountSeq) and string codes.
    /// ODLimit and the branch and bank fields are strings, so no numeric parsing or range check
    /// happens here.
    /// </summary>
    public class AccountBankEntity : BaseEntity
    {
        public int CustomerID { get; set; }

        public string ATMNumber { get; set; }
        public int AccountID { get; set; }
        public int TransactionID { get; set; }
        public int AccountSeq { get; set; }
        public string AccountNumber { get; set; }
        public string AccountName { get; set; }
        public string AccountNameEN { get; set; }
        public AccountType AccountType { get; set; }
        public string AccountTypeTH { get; set; }
        public string AccountTypeEN { get; set; }
        public string BranchCode { get; set; }
        public string BranchName { get; set; }
        public string BranchNameEN { get; set; }
        public AccountCustType AccountCustType { get; set; }

        public string AccountBankImage { get; set; }
        /// <summary>
        /// The account image can arrive either as a string in AccountBankImage or as raw bytes
        /// here. The two are independent, and nothing here keeps them in sync.
        /// </summary>
        public byte[] AccountBankImageByte { get; set; }
        public string AccountPhoneNumber { get; set; }
        public string PassbookNumber { get; set; }
        public string CustType { get; set; }
        public string ODLimit { get; set; }
        public string Gender { get; set; }

        public bool IsDifferentBranch { get; set; } //true = บัญชีต่างสาขา false = บัญชีเดียวกัน 
        public int OwnerCount { get; set; } // จำนวนเจ้าของบัญชี(0,1,2)

        public string BankCode { get; set; }
        public string BankName { get; set; }

        /// <summary>
        /// Owner details are held by reference and stay null unless a caller assigns them.
        /// </summary>
        public PersonalEntity PersonalInfo { get; set; }

        public string CisNo { get; set; }
        /// <summary>
        /// Nullable, so null means the FCD flag was not supplied rather than false.
        /// </summary>
        public bool? IsFCD { get; set; }
        public string CustSize { get; set; }
    }

    /// <summary>
    /// AccountBank starts out null, not as an empty list, so readers must check it before
    /// enumerating.
    /// </summary>
    public class AccountBankList : TotalRecords
    {
        public System.Collections.Generic.List<AccountBankEntity> AccountBank { get; set; }
    }
}
