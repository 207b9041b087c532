/*
 * Two plain property classes with no methods or logic. IFinAllPageDataModel carries one loan
 * request's values: amounts, names, identity, address, work, bank, consent, result and error
 * fields. IFinSystemConfig carries string settings. Neither class checks or links its values, so
 * callers set and read properties directly, no call order is needed, and unset properties keep
 * their type defaults.
 */
using Newtonsoft.Json;
using SQLite;
using System;

namespace BrasaRex.Views.DigitalLending.IFin
{
    /// <summary>
    /// Apart from Get_Bank, a new instance has null strings, zero numbers, false flags, and null
    /// for the nullable dates and IsApprovedLoan, so readers must handle these defaults.
    /// </summary>
    public class IFinAllPageDataModel
    {
        public string Customer_Type { get; set; }
        public string Customer_Type_Des { get; set; }
        /// <summary>
        /// Request_Income and Request_Amt are doubles, while Income, Other_Income and Pre_Income
        /// further down are strings, so moving a value between them needs parsing or formatting by
        /// the caller.
        /// </summary>
        public double Request_Income { get; set; }
        public double Request_Amt { get; set; }
        /// <summary>
        /// Request_Min, Request_Max and Request_Term are independent ints, and this class does not
        /// enforce any range between them.
        /// </summary>
        public int Request_Min { get; set; }
        public int Request_Max { get; set; }
        public int Request_Term { get; set; }
        public double Request_Interest { get; set; }
        /// <summary>
        /// Request_Installment holds whole numbers only, unlike the double amount and interest
        /// beside it.
        /// </summary>
        public int Request_Installment { get; set; }
        public string Droplead_First_Name { get; set; }
        public string Droplead_Last_Name { get; set; }
        public string Droplead_Phone { get; set; }
        public string Droplead_Phone_Other { get; set; }
        public string Droplead_Email { get; set; }
        /// <summary>
        /// Many fields come in pairs with the same stem, such as Th_Title_Code with Th_Title_Name
        /// or Province with Province_Des, and the class keeps both sides independent, so a caller
        /// that changes one must update the other itself.
        /// </summary>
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
        /// <summary>
        /// Birth_Date is nullable, so null rather than DateTime.MinValue marks a date that has not
        /// been set.
        /// </summary>
        public DateTime? Birth_Date { get; set; }
        public string Id_Type { get; set; }
        public string Id_No { get; set; }
        public string Married_Code { get; set; }
        public string Married { get; set; }
        public string Qualification_Code { get; set; }
        public string Qualification { get; set; }
        public string Relation_Type { get; set; }
        public string Relation { get; set; }
        public string Ref_Title_Code { get; set; }
        public string Ref_Title_Name { get; set; }
        public string Ref_First_Name { get; set; }
        public string Ref_Last_Name { get; set; }
        public string Ref_Phone { get; set; }
        public string Home_Personal_Status { get; set; }
        public string Home_Personal_Des { get; set; }
        public string Address_Status { get; set; }
        public string Address_Status_Des { get; set; }
        public string Address { get; set; }
        public string Province { get; set; }
        public string Province_Des { get; set; }
        public string District { get; set; }
        public string District_Des { get; set; }
        public string Sub_District { get; set; }
        public string Sub_District_Des { get; set; }
        public string Zipcode { get; set; }
        public string Zipcode_Des { get; set; }
        public string Phone { get; set; }
        public string Phone_Other { get; set; }
        public string Email { get; set; }
        public string Office_Title { get; set; }
        public string Office_Title_Des { get; set; }
        public string Office_Name { get; set; }
        public string Office_Address { get; set; }
        public string Office_Province { get; set; }
        public string Office_Province_Des { get; set; }
        public string Office_District { get; set; }
        public string Office_District_Des { get; set; }
        public string Office_Sub_District { get; set; }
        public string Office_Sub_District_Des { get; set; }
        public string Office_Zipcode { get; set; }
        public string Office_Zipcode_Des { get; set; }
        public string Phone1 { get; set; }
        public string Phone1_To { get; set; }
        public string Mailing_Address { get; set; }
        public string Mailing_Address_Des { get; set; }
        public string Income { get; set; }
        public string Other_Income { get; set; }
        public string Source_Other_Income { get; set; }
        public string Job_Type { get; set; }
        public string Job_Type_Des { get; set; }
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
        /// Get_Bank is the only property with an initializer, so a new instance starts at 1 rather
        /// than 0.
        /// </summary>
        public int Get_Bank { get; set; } = 1;
        public string Bank_Code { get; set; }
        public string Bank_Des { get; set; }
        public string Account_Number { get; set; }
        public string Payment_Type { get; set; }
        public string Payment_Type_Des { get; set; }
        public string Debit_Acc_No { get; set; }
        public string Pay_Due_Date_Type { get; set; }
        public string Pay_Due_Date_Month { get; set; }
        public string Lead_Dsa { get; set; }
        public string Lead_Dsa_Des { get; set; }
        /// <summary>
        /// The four Content_ flags are independent bools that start false, and nothing here
        /// combines them.
        /// </summary>
        public bool Content_Consent { get; set; }
        public bool Content_Credit_Risk { get; set; }
        public bool Content_Interest { get; set; }
        public bool Content_Terms_Condition { get; set; }
        public bool Ncb_Consent_Status { get; set; }
        /// <summary>
        /// Ncb_Consent_Date is null until set and is not tied to Ncb_Consent_Status, so the flag
        /// can be true while the date is still null.
        /// </summary>
        public DateTime? Ncb_Consent_Date { get; set; }
        public string Ncb_Consent_Model { get; set; }

        public string DropleadCode{ get; set; }
        /// <summary>
        /// Age is a separate int and is not computed from Birth_Date here, so the two can disagree
        /// unless the caller sets both.
        /// </summary>
        public int Age { get; set; }
        /// <summary>
        /// IsApprovedLoan is a nullable bool, so it has three states: null (the default), true or
        /// false.
        /// </summary>
        public bool? IsApprovedLoan { get; set; }
        public int TotalApprovedLoan { get; set; }
        /// <summary>
        /// TotalApprovedLoan is not derived from CreditLoan1 to CreditLoan4 in this class, so a
        /// caller must keep the total in step with them.
        /// </summary>
        public int CreditLoan1{ get; set; }
        public int CreditLoan2 { get; set; }
        public int CreditLoan3 { get; set; }
        public int CreditLoan4 { get; set; }
        public string CIF_NO { get; set; }
        public string DraftId { get; set; }
        public string Transaction_ID { get; set; }
        public string Reference_ID { get; set; }
        /// <summary>
        /// IsUnsuccessPage, ErrorCode and ErrorMessage are set separately, so the flag can be false
        /// while the error strings still hold earlier values.
        /// </summary>
        public bool IsUnsuccessPage { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Holds only string settings, each null until assigned.
    /// </summary>
    public class IFinSystemConfig
    {
        /// <summary>
        /// These four strings match by name the four Content_ flags of IFinAllPageDataModel, but no
        /// code here connects them.
        /// </summary>
        public string ContentConsent { get; set; }
        public string ContentCreditRisk { get; set; }
        public string ContentInterest { get; set; }
        public string ContentTermsCondition { get; set; }

        public string PathDropLeadDotCom { get; set; }

        /// <summary>
        /// TitleErrorIncomeTh and MessageErrorIncomeTh form a separate title-and-message pair of
        /// strings.
        /// </summary>
        public string TitleErrorIncomeTh { get; set; }
        public string MessageErrorIncomeTh { get; set; }
    }
}
