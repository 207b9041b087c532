/*
 * A plain mutable record of values for a lending applicant, each exposed as an independent get/set
 * property with no validation or cross-checks. It holds personal details, names, ID-card, current
 * and office addresses, work and income figures, loan request terms, payment and bank choices,
 * consent flags, and error and result state. Only two properties start with non-default values,
 * and the single method, IsError, decides failure by scanning the characters of ErrorCode.
 */
using System;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    /// <summary>
    /// Nothing here derives one property from another, so a caller that changes one field must also
    /// set any related field itself, such as Age versus Birth_Date or a code versus its matching
    /// _Des text.
    /// </summary>
    public class ESignAllPageDataModel
    {
        public string GUID { get; set; }
        /// <summary>
        /// Nullable, so null stands for "not yet assigned" rather than zero; callers must test
        /// HasValue before reading Value.
        /// </summary>
        public long? Transaction_ID { get; set; }
        public string DraftId { get; set; }
        public string Customer_Type { get; set; }
        public string Customer_Type_Des { get; set; }
        public string Customer_Status { get; set; }
        /// <summary>
        /// Both limits are nullable decimals, so an unset limit (null) can be told apart from a
        /// real limit of 0.
        /// </summary>
        public decimal? IAL { get; set; }
        public decimal? AAL { get; set; }
        public string RM_TH_Title_Name { get; set; }
        public string RM_TH_First_Name { get; set; }
        public string RM_TH_Last_Name { get; set; }
        public string RM_EN_Title_Name { get; set; }
        public string RM_EN_First_Name { get; set; }
        public string RM_EN_Last_Name { get; set; }
        /// <summary>
        /// Null means no date was supplied, which differs from DateTime.MinValue, the default of a
        /// non-nullable DateTime.
        /// </summary>
        public DateTime? ID_Card_Expire_Date { get; set; }
        public string Th_Title_Code { get; set; }
        public string Th_Title_Name { get; set; }
        public string Th_First_Name { get; set; }
        public string Th_Last_Name { get; set; }
        public string En_Title_Code { get; set; }
        public string En_Title_Name { get; set; }
        public string En_First_Name { get; set; }
        public string En_Last_Name { get; set; }
        public string Gender { get; set; }
        public string Nationality { get; set; }
        public DateTime? Birth_Date { get; set; }
        /// <summary>
        /// A plain int that starts at 0 and is never computed from Birth_Date here, so it stays 0
        /// until a caller assigns it.
        /// </summary>
        public int Age { get; set; }
        public string Id_Type { get; set; }
        public string Id_No { get; set; }
        public string Married_Code { get; set; }
        public string Married { get; set; }
        public string Qualification_Code { get; set; }
        public string Qualification { get; set; }
        public string Phone { get; set; }
        public string Phone_Other { get; set; }
        public string Email { get; set; }
        public string Mailing_Address { get; set; }
        public string Mailing_Address_Des { get; set; }
        /// <summary>
        /// Income values are kept as strings, so nothing here parses, rounds or checks them as
        /// numbers; formatting is whatever the setter passed in.
        /// </summary>
        public string Income { get; set; }
        public string Other_Income { get; set; }
        public string Source_Other_Income { get; set; }
        public string CountryOfIncome { get; set; }
        public string CountryOfIncome_Des { get; set; }
        public string CommissionIncome { get; set; }
        public string EtcIncome { get; set; }
        public string BonusIncome { get; set; }
        public string Job_Type { get; set; }
        public string Job_Type_Des { get; set; }
        public string RM_Job_Code { get; set; }
        public string RM_Job_Des { get; set; }
        public string Position { get; set; }
        public string Department { get; set; }
        public string Work_Year { get; set; }
        public string Work_Month { get; set; }
        public string Pre_Company { get; set; }
        public string Pre_Position { get; set; }
        public string Pre_Income { get; set; }
        public string Pre_Work_Year { get; set; }
        public string Pre_Work_Month { get; set; }
        /// <summary>
        /// Three states: null until a decision is stored, then true or false. The explicit null
        /// initializer matches the default for bool?.
        /// </summary>
        public bool? IsApprovedLoan { get; set; } = null;
        /// <summary>
        /// TotalApprovedLoan is not summed from CreditLoan1 to CreditLoan4; each of these ints
        /// starts at 0 and is set on its own.
        /// </summary>
        public int TotalApprovedLoan { get; set; }
        public int CreditLoan1 { get; set; }
        public int CreditLoan2 { get; set; }
        public int CreditLoan3 { get; set; }
        public int CreditLoan4 { get; set; }
        /// <summary>
        /// The status starts false and is not tied to Ncb_Consent_Date, so a true status with a
        /// null date is possible unless callers set both.
        /// </summary>
        public bool Ncb_Consent_Status { get; set; }
        public DateTime? Ncb_Consent_Date { get; set; }
        public string Ncb_Consent_Model { get; set; }
        public string CIF_NO { get; set; }
        public string Reference_ID { get; set; }
        public string Mailing_OpenAccount_Address { get; set; }
        public string Mailing_OpenAccount_Address_Des { get; set; }
        /// <summary>
        /// All four content flags start false, so a new instance reads as "not accepted" until each
        /// flag is set.
        /// </summary>
        public bool Content_Consent{ get; set; }
        public bool Content_Credit_Risk { get; set; }
        public bool Content_Interest{ get; set; }
        public bool Content_Terms_Condition { get; set; }
        /// <summary>
        /// Amounts and rates are double while the limits, term and installment are int. Nothing
        /// checks that Request_Amt falls between Request_Min and Request_Max.
        /// </summary>
        public double Request_Income{ get; set; }
        public double Request_Amt { get; set; }
        public int Request_Min { get; set; }
        public int Request_Max { get; set; }
        public int Request_Term { get; set; }
        public double Request_Interest { get; set; }
        public int Request_Installment { get; set; }
        public string DropleadCode { get; set; }
        public string Droplead_First_Name { get; set; }
        public string Droplead_Last_Name { get; set; }
        public string Droplead_Phone { get; set; }
        public string Droplead_Phone_Other { get; set; }
        public string Droplead_Email { get; set; }
        public string Relation_Type { get; set; }
        public string Relation { get; set; }
        public string Ref_Title_Code { get; set; }
        public string Ref_Title_Name { get; set; }
        public string Ref_First_Name{ get; set; }
        public string Ref_Last_Name{ get; set; }
        public string Ref_Phone { get; set; }

        public string IDCard_Address{ get; set; }
        public string IDCard_Village{ get; set; }
        public string IDCard_Moo{ get; set; }
        public string IDCard_Soi{ get; set; }
        public string IDCard_Road{ get; set; }
        public string IDCard_Province { get; set; }
        public string IDCard_Province_Des { get; set; }
        public string IDCard_District { get; set; }
        public string IDCard_District_Des { get; set; }
        public string IDCard_Sub_District { get; set; }
        public string IDCard_Sub_District_Des { get; set; }
        public string IDCard_Zipcode { get; set; }
        public string IDCard_Zipcode_Des { get; set; }
        /// <summary>
        /// The full-address string is stored separately and is not built from the address part
        /// fields above, so the parts and the full text can disagree.
        /// </summary>
        public string IDCard_AddressFull{ get; set; }

        public string Home_Personal_Status { get; set; }
        public string Home_Personal_Des { get; set; }
        public string Address_Status { get; set; }
        public string Address_Status_Des { get; set; }
        public string Current_Address { get; set; }
        public string Current_Village { get; set; }
        public string Current_Moo { get; set; }
        public string Current_Soi { get; set; }
        public string Current_Road { get; set; }
        public string Current_Province { get; set; }
        public string Current_Province_Des { get; set; }
        public string Current_District { get; set; }
        public string Current_District_Des { get; set; }
        public string Current_Sub_District { get; set; }
        public string Current_Sub_District_Des { get; set; }
        public string Current_Zipcode { get; set; }
        public string Current_Zipcode_Des { get; set; }
        public string Current_AddressFull { get; set; }

        public string Office_Title { get; set; }
        public string Office_Title_Des { get; set; }
        public string Office_Name { get; set; }
        public string Office_Address { get; set; }
        public string Office_Building { get; set; }
        public string Office_Moo { get; set; }
        public string Office_Soi { get; set; }
        public string Office_Road { get; set; }
        public string Office_Province { get; set; }
        public string Office_Province_Des { get; set; }
        public string Office_District { get; set; }
        public string Office_District_Des { get; set; }
        public string Office_Sub_District { get; set; }
        public string Office_Sub_District_Des { get; set; }
        public string Office_Zipcode { get; set; }
        public string Office_Zipcode_Des { get; set; }
        public string Office_AddressFull { get; set; }

        public string Phone1 { get; set; }
        public string Phone1_To { get; set; }

        public string Bank_Code { get; set; }
        public string Bank_Des { get; set; }
        /// <summary>
        /// Starts at 1 rather than 0, so a newly built instance already reports 1 until a caller
        /// overwrites it.
        /// </summary>
        public int Get_Bank { get; set; } = 1;
        public string Account_Number { get; set; }
        public string Payment_Type { get; set; }
        public string Payment_Type_Des { get; set; }
        public string Debit_Acc_No { get; set; }
        public string Pay_Due_Date_Type { get; set; }
        public string Pay_Due_Date_Month { get; set; }
        public string Lead_Dsa { get; set; }
        public string Lead_Dsa_Des { get; set; }
        public bool DoFatcaFlag { get; set; }
        public bool OpenAccountFlag { get; set; }
        public bool IsUnsuccessPage { get; set; }

        //Error Code
        public string ErrorCode { get; set; }
        /// <summary>
        /// Set independently of ErrorCode; IsError never reads this message.
        /// </summary>
        public string ErrorMessage { get; set; }

        //Flow
        public int? CustomerFlow { get; set; }
        public string FATCA_Status { get; set; }

        //Result
        public bool Result { get; set; }
        public string ResultValue { get; set; }

        /// <summary>
        /// Treats ErrorCode as failure only when it contains a character other than '0'. A null
        /// code returns false, and an empty string also returns false because the loop never runs.
        /// For example, "000" gives false, while "010" gives true at its second character, and " 0"
        /// gives true because a space is not '0'.
        /// </summary>
        public bool IsError()
        {
            if (ErrorCode == null) return false;

            foreach(var s in ErrorCode)
            {
                // Stops at the first non-'0' character, so only the first offending character is
                // examined and the rest of the string is skipped.
                if (s != '0') return true;
            }

            return false;
        }
    }
}
