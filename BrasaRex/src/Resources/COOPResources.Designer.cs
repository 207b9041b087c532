namespace BrasaRex.Resources {
    using System;
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class COOPResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal COOPResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrasaRex.Resources.COOPResources", typeof(COOPResources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Amount {
            get {
                return ResourceManager.GetString("Amount", resourceCulture);
            }
        }
        
        internal static string Available_Amount {
            get {
                return ResourceManager.GetString("Available_Amount", resourceCulture);
            }
        }
        
        internal static string Available_Credit_Line {
            get {
                return ResourceManager.GetString("Available_Credit_Line", resourceCulture);
            }
        }
        
        internal static string Channel {
            get {
                return ResourceManager.GetString("Channel", resourceCulture);
            }
        }
        
        internal static string Coop_Common_Loan {
            get {
                return ResourceManager.GetString("Coop_Common_Loan", resourceCulture);
            }
        }
        
        internal static string Coop_Common_Loan_Successful {
            get {
                return ResourceManager.GetString("Coop_Common_Loan_Successful", resourceCulture);
            }
        }
        
        internal static string Coop_Loan {
            get {
                return ResourceManager.GetString("Coop_Loan", resourceCulture);
            }
        }
        
        internal static string Coop_Loan_Payment_Successful {
            get {
                return ResourceManager.GetString("Coop_Loan_Payment_Successful", resourceCulture);
            }
        }
        
        internal static string Coop_Loan_Payment_UnSuccessful {
            get {
                return ResourceManager.GetString("Coop_Loan_Payment_UnSuccessful", resourceCulture);
            }
        }
        
        internal static string Coop_Loan_Successful {
            get {
                return ResourceManager.GetString("Coop_Loan_Successful", resourceCulture);
            }
        }
        
        internal static string Coop_Loan_UnSuccessful {
            get {
                return ResourceManager.GetString("Coop_Loan_UnSuccessful", resourceCulture);
            }
        }
        
        internal static string Coop_Ordinary_Loan_Payment_Successful {
            get {
                return ResourceManager.GetString("Coop_Ordinary_Loan_Payment_Successful", resourceCulture);
            }
        }
        
        internal static string Coop_Withdraw {
            get {
                return ResourceManager.GetString("Coop_Withdraw", resourceCulture);
            }
        }
        
        internal static string Credit_Line {
            get {
                return ResourceManager.GetString("Credit_Line", resourceCulture);
            }
        }
        
        internal static string Deposit {
            get {
                return ResourceManager.GetString("Deposit", resourceCulture);
            }
        }
        
        internal static string Deposit_Amount {
            get {
                return ResourceManager.GetString("Deposit_Amount", resourceCulture);
            }
        }
        
        internal static string Deposit_Title {
            get {
                return ResourceManager.GetString("Deposit_Title", resourceCulture);
            }
        }
        
        internal static string Deposit_to_Coop_Successful {
            get {
                return ResourceManager.GetString("Deposit_to_Coop_Successful", resourceCulture);
            }
        }
        
        internal static string Deposit_to_Coop_UnSuccessful {
            get {
                return ResourceManager.GetString("Deposit_to_Coop_UnSuccessful", resourceCulture);
            }
        }
        
        internal static string Fee {
            get {
                return ResourceManager.GetString("Fee", resourceCulture);
            }
        }
        
        internal static string FindCoop_Title {
            get {
                return ResourceManager.GetString("FindCoop_Title", resourceCulture);
            }
        }
        
        internal static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        internal static string FromAcc_Text {
            get {
                return ResourceManager.GetString("FromAcc_Text", resourceCulture);
            }
        }
        
        internal static string Input_Ref_Text_Con {
            get {
                return ResourceManager.GetString("Input_Ref_Text_Con", resourceCulture);
            }
        }
        
        internal static string Input_Ref_Text_Dep {
            get {
                return ResourceManager.GetString("Input_Ref_Text_Dep", resourceCulture);
            }
        }
        
        internal static string Loan {
            get {
                return ResourceManager.GetString("Loan", resourceCulture);
            }
        }
        
        internal static string LoanPayment_Ordinary_Title {
            get {
                return ResourceManager.GetString("LoanPayment_Ordinary_Title", resourceCulture);
            }
        }
        
        internal static string LoanPayment_Title {
            get {
                return ResourceManager.GetString("LoanPayment_Title", resourceCulture);
            }
        }
        
        internal static string MoreCommonLimit {
            get {
                return ResourceManager.GetString("MoreCommonLimit", resourceCulture);
            }
        }
        
        internal static string MoreDepositAvail {
            get {
                return ResourceManager.GetString("MoreDepositAvail", resourceCulture);
            }
        }
        
        internal static string MoreEmergencyLimit {
            get {
                return ResourceManager.GetString("MoreEmergencyLimit", resourceCulture);
            }
        }
        
        internal static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        internal static string OrdiLoan {
            get {
                return ResourceManager.GetString("OrdiLoan", resourceCulture);
            }
        }
        
        internal static string PayCommonLoan {
            get {
                return ResourceManager.GetString("PayCommonLoan", resourceCulture);
            }
        }
        
        internal static string PayLoan {
            get {
                return ResourceManager.GetString("PayLoan", resourceCulture);
            }
        }
        
        internal static string RefNo {
            get {
                return ResourceManager.GetString("RefNo", resourceCulture);
            }
        }
        
        internal static string SavingsCooperative {
            get {
                return ResourceManager.GetString("SavingsCooperative", resourceCulture);
            }
        }
        
        internal static string ToAcc_Text {
            get {
                return ResourceManager.GetString("ToAcc_Text", resourceCulture);
            }
        }
        
        internal static string ToCoop {
            get {
                return ResourceManager.GetString("ToCoop", resourceCulture);
            }
        }
        
        internal static string TranDate {
            get {
                return ResourceManager.GetString("TranDate", resourceCulture);
            }
        }
        
        internal static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
        
        internal static string WithDraw {
            get {
                return ResourceManager.GetString("WithDraw", resourceCulture);
            }
        }
        
        internal static string Withdrawal_from_Coop_Successful {
            get {
                return ResourceManager.GetString("Withdrawal_from_Coop_Successful", resourceCulture);
            }
        }
        
        internal static string Withdrawal_from_Coop_UnSuccessful {
            get {
                return ResourceManager.GetString("Withdrawal_from_Coop_UnSuccessful", resourceCulture);
            }
        }
    }
}
