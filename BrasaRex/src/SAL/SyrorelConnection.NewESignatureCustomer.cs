/*
 * Wraps the calls of a new-customer e-signature loan flow as async methods: a loan quote from
 * income, creating a draft, checking and attaching ID-card images, validating ID-card data,
 * checking two accounts, and reading, saving and checking FATCA answers. The methods first test
 * whether PrinoMex.Current.Mode is "sim"; in that mode they wait a fixed delay and return canned
 * data. Otherwise they build a string-keyed parameter dictionary, send it with
 * SendJsonRequestAsync to URL_ESIGNATURE_NEWCUSTOMER_SERVICE under a service name, and deserialize
 * the JSON reply into the return type. The draft ID that NewESignatureGetDraftID returns is what
 * the attachment, customer-type, ID-card validation and FATCA-status calls take as draftID, and
 * the transaction ID links the draft and the FATCA calls. Most failures come back as a result
 * object of the same type built by CreateResultFromException. The customer-type check returns null
 * instead, and the ID-card validation lets the exception reach the caller.
 */
using ModernHttpClient;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Views.Login;
using BrasaRex.Views.Customer.AddCustomer.FaceRecognition;
using BrasaRex.Views.Popup;
using BrasaRex.Views.Menu;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using Xamarin.Essentials;
using BrasaRex.DTO.SYRORELAppApi.CustomerInfo;
using BrasaRex.DTO.SYRORELAppApi.ThaiTitle;
using BrasaRex.DTO.SYRORELAppApi.EngTitle;
using BrasaRex.DTO.SYRORELAppApi.Career;
using BrasaRex.DTO.SYRORELAppApi.CustomerFamily;
using BrasaRex.DTO.SYRORELAppApi.AllReference1;
using BrasaRex.DTO.SYRORELAppApi.ValidateIDCard;
using BrasaRex.DTO.SYRORELAppApi.AddPicture;
using BrasaRex.DTO.SYRORELAppApi.Prefix;
using BrasaRex.DTO.SYRORELAppApi.CustomerAddress;
using BrasaRex.DTO.SYRORELAppApi.Nationality;
using BrasaRex.DTO.SYRORELAppApi.MaritalStatus;
using BrasaRex.DTO.SYRORELAppApi.Education;
using BrasaRex.DTO.SYRORELAppApi.MainOccupation;
using BrasaRex.DTO.SYRORELAppApi.MainIncome;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.DTO.NDID;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.Login.ForgotPassword;
using BrasaRex.DTO.SYRORELAppApi.SYRORELLoan;
using BrasaRex.DTO.SYRORELAppApi.SYRORELLoan1;
using BrasaRex.Views.Customer.CustomerLoanList.SYROREL1;
using BrasaRex.Views.DigitalLending.IFin.Shared;
using BrasaRex.DTO.SYRORELAppApi.SYRORELLoanInProcess;
using BrasaRex.DTO.SYRORELAppApi.SYRORELLoanQuotation;
using BrasaRex.DTO.SYRORELAppApi.SYRORELLoanCustomerModify;
using BrasaRex.DTO.SYRORELAppApi.GetHQRating;
using BrasaRex.DTO.SYRORELAppApi.CustomerListLoan;
using Xamarin.Forms;
using BrasaRex.DTO.SYRORELAppApi.GetObligationsChart;
using BrasaRex.DTO.SYRORELAppApi.GetObligationsTable;
using BrasaRex.DTO.SYRORELAppApi.GetMerit;
using BrasaRex.Views.Corebank;
 
using BrasaRex.DTO.SYRORELDevApi.CheckValidateToken;
using BrasaRex.DTO.FormSYROREL1;
using BrasaRex.DTO.SYRORELAppApi.GetValidateForm;
using BrasaRex.DTO.SYRORELAppApi.CustomerStatus;
using BrasaRex.DTO.SYRORELAppApi.FaceRecognition;
using BrasaRex.DTO.SYRORELAppApi.FaceRecognitionCheck;
using BrasaRex.DTO.SYRORELAppApi.GetEmployee;
using BrasaRex.DTO.SYRORELAppApi.Instalment;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns a list of loan offers for the given income, with one entry per term and
        /// loan-amount band. In sim mode the list is built locally: the income picks both the
        /// multiplier for the maximum loan and the number of bands. Otherwise jobCategoryID and
        /// income go to the service, and its reply decides the offers.
        /// </summary>
        public async Task<IFinCalculationList> NewESignatureLoanCalculation(string jobCategoryID, double income)
        {
            // The sim check sits outside the try block, so an exception thrown while building
            // canned data is not turned into a result object.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The delay stands in for network latency so that loading indicators behave as
                // they would against the real service.
                await Task.Delay(1000);
                // The boundary is inclusive: an income of exactly 30000 takes this branch and gets
                // the 1.5 multiplier, not the 5 multiplier.
                if (income <= 30000)
                {
                    // The cast truncates toward zero. For example, an income of 20000 gives 30000,
                    // and an income of 20001 gives 30001.5, which becomes 30001. Every entry below
                    // carries the same maximum, so the cap depends on income, not on term or band.
                    int maxLoan = (int)(income * 1.5);
                    return new IFinCalculationList
                    {
                        ErrorCode = "0000",
                        ErrorMessage = "Success",
                        IsUnsuccessPage = false,
                        Calculation = new List<IFinCalculationEntity>()
                        {
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 12, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.095044 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 18, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.067192 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 24, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.05337 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 30, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.045163 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 36, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.03976 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 48, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.033157 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 60, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.029351 }
                        }
                    };
                }
                // This test is the complement of the one above for ordinary numbers. A NaN income
                // satisfies neither test and falls through to the real service call.
                if (income > 30000)
                {
                    // An income of 40000 gives a maximum of 200000. That falls in the
                    // 150000–299999 band, so the higher bands below are listed even though the cap
                    // may leave them out of reach.
                    int maxLoan = (int)(income * 5);
                    return new IFinCalculationList
                    {
                        ErrorCode = "0000",
                        ErrorMessage = "Success",
                        IsUnsuccessPage = false,
                        Calculation = new List<IFinCalculationEntity>()
                        {
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 12, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.095044 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 18, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.067192 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 24, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.05337 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 30, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.045163 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 36, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.03976 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 48, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.033157 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 60, LoanAmountFrom= 20000, LoanAmountTo= 59999, InterestPercent=25.00, InterestRate= 0.029351 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 12, LoanAmountFrom= 60000, LoanAmountTo= 99999, InterestPercent=25.00, InterestRate= 0.094077 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 18, LoanAmountFrom= 60000, LoanAmountTo= 99999, InterestPercent=23.00, InterestRate= 0.066214 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 24, LoanAmountFrom= 60000, LoanAmountTo= 99999, InterestPercent=23.00, InterestRate= 0.052374 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 30, LoanAmountFrom= 60000, LoanAmountTo= 99999, InterestPercent=23.00, InterestRate= 0.04414 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 36, LoanAmountFrom= 60000, LoanAmountTo= 99999, InterestPercent=23.00, InterestRate= 0.038709 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 48, LoanAmountFrom= 60000, LoanAmountTo= 99999, InterestPercent=23.00, InterestRate= 0.032051 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 60, LoanAmountFrom= 60000, LoanAmountTo= 99999, InterestPercent=23.00, InterestRate= 0.02819 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 12, LoanAmountFrom= 100000, LoanAmountTo= 149999, InterestPercent=21.00, InterestRate= 0.093112 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 18, LoanAmountFrom= 100000, LoanAmountTo= 149999, InterestPercent=21.00, InterestRate= 0.065244 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 24, LoanAmountFrom= 100000, LoanAmountTo= 149999, InterestPercent=21.00, InterestRate= 0.051386 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 30, LoanAmountFrom= 100000, LoanAmountTo= 149999, InterestPercent=21.00, InterestRate= 0.043129 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 36, LoanAmountFrom= 100000, LoanAmountTo= 149999, InterestPercent=21.00, InterestRate= 0.037675 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 48, LoanAmountFrom= 100000, LoanAmountTo= 149999, InterestPercent=21.00, InterestRate= 0.030965 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 60, LoanAmountFrom= 100000, LoanAmountTo= 149999, InterestPercent=21.00, InterestRate= 0.027053 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 12, LoanAmountFrom= 150000, LoanAmountTo= 299999, InterestPercent=20.00, InterestRate= 0.092633 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 18, LoanAmountFrom= 150000, LoanAmountTo= 299999, InterestPercent=20.00, InterestRate= 0.064762 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 24, LoanAmountFrom= 150000, LoanAmountTo= 299999, InterestPercent=20.00, InterestRate= 0.050895 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 30, LoanAmountFrom= 150000, LoanAmountTo= 299999, InterestPercent=20.00, InterestRate= 0.04263 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 36, LoanAmountFrom= 150000, LoanAmountTo= 299999, InterestPercent=20.00, InterestRate= 0.037163 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 48, LoanAmountFrom= 150000, LoanAmountTo= 299999, InterestPercent=20.00, InterestRate= 0.03043 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 60, LoanAmountFrom= 150000, LoanAmountTo= 299999, InterestPercent=20.00, InterestRate= 0.026493 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 12, LoanAmountFrom= 300000, LoanAmountTo= 2000000, InterestPercent=16.99, InterestRate= 0.091198 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 18, LoanAmountFrom= 300000, LoanAmountTo= 2000000, InterestPercent=16.99, InterestRate= 0.063323 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 24, LoanAmountFrom= 300000, LoanAmountTo= 2000000, InterestPercent=16.99, InterestRate= 0.049436 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 30, LoanAmountFrom= 300000, LoanAmountTo= 2000000, InterestPercent=16.99, InterestRate= 0.041144 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 36, LoanAmountFrom= 300000, LoanAmountTo= 2000000, InterestPercent=16.99, InterestRate= 0.035648 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 48, LoanAmountFrom= 300000, LoanAmountTo= 2000000, InterestPercent=16.99, InterestRate= 0.02885 },
                            new IFinCalculationEntity(){ MinimumLoanAmount= 20000, MaximumLoadAmount= maxLoan, Term= 60, LoanAmountFrom= 300000, LoanAmountTo= 2000000, InterestPercent=16.99, InterestRate= 0.024846 }
                        }
                    };
                }
            }

            // This is the live path. The keys "jobCategory" and "income" are the names the request
            // carries, so renaming them changes what is sent.
            try
            {
                string serviceName = "NewESignatureLoanCalculation";
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("jobCategory", jobCategoryID);
                param.Add("income", income);
                // The two trailing true flags are passed the same way in every call in this file,
                // and changing them here alone would make this request differ from the others.
                string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, serviceName, param, true, true);
                return DeserializeObject<IFinCalculationList>(json);
            }
            catch (Exception e)
            {
                // The false flag is passed identically by the other methods that convert
                // exceptions, so the result shape on failure stays consistent across the file.
                return await CreateResultFromException<IFinCalculationList>(e, false);
            }
        }
        /// <summary>
        /// Creates a draft for the applicant and the chosen loan terms. The draft ID comes back in
        /// ResultEntity.ResultValue, as the sim branch shows, and later calls in this file take it
        /// as draftID.
        /// </summary>
        public async Task<ResultEntity> NewESignatureGetDraftID(string IDCard, string firstname, string lastname, double loanRequestAmt,
            int loanTerm, int loanInstallment, double loanInterestRate, long? transactionID)
        {
            // The sim branch ignores every argument and returns the same draft ID each time, so
            // repeated simulated runs share one draft.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                string draftID = "DFN20200514001";
                return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", Result = true, ResultValue = draftID };
            }
            try
            {
                string serviceName = "NewESignatureGetDraftID";
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("IDCard", IDCard);
                param.Add("firstname", firstname);
                param.Add("lastname", lastname);
                param.Add("loanRequestAmt", loanRequestAmt);
                param.Add("loanTerm", loanTerm);
                param.Add("loanInstallment", loanInstallment);
                param.Add("loanInterestRate", loanInterestRate);
                // The transaction ID is sent under both "transactionID" and "tranID", with the
                // same value in each. A null transactionID is added as a null entry rather than
                // being left out.
                param.Add("transactionID", transactionID);
                param.Add("tranID", transactionID);
                string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, serviceName, param, true, true);
                return DeserializeObject<ResultEntity>(json);

            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e, false);
            }
            finally
            {
            }
        }
        /// <summary>
        /// Sends the ID-card image, the face image and the identifying fields, and returns the full
        /// applicant profile the later pages use. Unlike most methods here, any failure in the live
        /// path yields null, so callers must check for null before reading the model.
        /// </summary>
        public async Task<ESignAllPageDataModel> NewESignatureCheckCustomerType(string idCardImage, string idCardFaceImage,
            string citizenID, int? sequence, string docCode, string mobileNo, string draftID)
        {
            // The simulated profile copies its request fields (income, amounts, term, interest,
            // installment, customer type and phone) from
            // IFinSaveDraftModel.Instance.ESignSaveAllDataModel. That model must already be filled
            // by earlier steps, or these property reads throw outside any try block.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                // All other fields are fixed sample values, so every simulated check returns the
                // same applicant whatever images or ID number are passed.
                return new ESignAllPageDataModel()
                {
                    GUID = "123456",
                    Transaction_ID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                    Customer_Status = "AC",
                    IsUnsuccessPage = false,
                    ErrorCode = "0000",
                    ErrorMessage = null,
                    Customer_Type = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type,
                    Customer_Type_Des = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type_Des,
                    Request_Income = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income,
                    Request_Amt = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt,
                    Request_Min = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Min,
                    Request_Max = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Max,
                    Request_Term = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term,
                    Request_Interest = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest,
                    Request_Installment = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment,


                    RM_TH_Title_Name = "นางสาว",
                    RM_TH_First_Name = "สมหญิง",
                    RM_TH_Last_Name = "ใจดี",
                    RM_EN_Title_Name = "นางสาว",
                    RM_EN_First_Name = "SOMYING",
                    RM_EN_Last_Name = "JAIDEE",
                    ID_Card_Expire_Date = new DateTime(2021, 5, 10),
                    
                    
                    Th_Title_Code = "นางสาว",
                    Th_Title_Name = "นางสาว",
                    Th_First_Name = "สมหญิง",
                    Th_Last_Name = "ใจดี",
                    En_Title_Code = "นางสาว",
                    En_Title_Name = "นางสาว",
                    En_First_Name = "SOMYING",
                    En_Last_Name = "JAIDEE",
                    Gender = "F",
                    Nationality = "TH",
                    Birth_Date = new DateTime(1991,5,10),
                    Id_Type = null,
                    Id_No = "1100000000001",
                    Married_Code = "3",
                    Married = "หย่า",
                    Qualification_Code = "HIGH",
                    Qualification = "มัธยมศึกษา",


                    IDCard_Address = "99/9 ม.1 ถ.ตัวอย่าง  ",
                    IDCard_Province = "40",
                    IDCard_Province_Des = "ขอนแก่น",
                    IDCard_District = "00109",
                    IDCard_District_Des = "บ้านไผ่",
                    IDCard_Sub_District = "00594",
                    IDCard_Sub_District_Des = "บ้านไผ่",
                    IDCard_Zipcode = "00594",
                    IDCard_Zipcode_Des = "40110",


                    Phone = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone,
                    Phone_Other = "",
                    Email = "somying.j@mail.example",
                    Office_Address = "90",
                    Office_Province = "46",
                    Office_Province_Des = "กาฬสินธุ์",
                    Office_District = "00072",
                    Office_District_Des = "กมลาไสย",
                    Office_Sub_District = "00312",
                    Office_Sub_District_Des = "โคกสมบูรณ์",
                    Office_Zipcode = "00312",
                    Office_Zipcode_Des = "46130",
                    Phone1 = "0333333333",
                    Phone1_To = "",
                    Mailing_Address = "01",
                    Mailing_Address_Des = "ที่อยู่อาศัยปัจจุบัน",

                    Income = "40,000",
                    Other_Income = "",
                    Source_Other_Income = "",
                    Job_Type = "2",
                    Job_Type_Des = "ผู้บริหาร",
                    RM_Job_Code = "",
                    RM_Job_Des = "",
                    Position = "",
                    Department = "",
                    Work_Year = "0",
                    Work_Month = "0",

                    Pre_Company ="",
                    Pre_Position = "",
                    Pre_Income = "",
                    Pre_Work_Year = "0",
                    Pre_Work_Month = "0",


                    Lead_Dsa = "SYROREL00001",
                    Lead_Dsa_Des = "พนักงานรับ-ส่งเอกสาร",
                    Content_Consent = false,
                    Content_Credit_Risk = true,
                    Content_Interest = true,
                    Content_Terms_Condition = true,
                    Ncb_Consent_Status = true,
                    Ncb_Consent_Date = new DateTime(2563, 1, 1),
                    Ncb_Consent_Model = "PL202001MB00069",
                    DropleadCode = null,
                    Age = 29,
                    IsApprovedLoan = false,
                    TotalApprovedLoan = 0,
                    CIF_NO = null,
                    CreditLoan1 = 0,
                    CreditLoan2 = 0,
                    CreditLoan3 = 0,
                    CreditLoan4 = 0,
                    CustomerFlow = 4,
                    DoFatcaFlag = true,
                    OpenAccountFlag = true
        };
            }
            // The live path sends the citizen ID under the key "citizen", not "citizenID", unlike
            // NewCustomerValidateIDCard, which uses "citizenID".
            try
            {
                string serviceName = "NewESignatureCheckCustomerType";
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("idCardImage", idCardImage);
                param.Add("idCardFaceImage", idCardFaceImage);
                param.Add("citizen", citizenID);
                param.Add("sequence", sequence);
                param.Add("docCode", docCode);
                param.Add("mobileNo", mobileNo);
                param.Add("draftID", draftID);
                string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, serviceName, param, true, true);
                return DeserializeObject<ESignAllPageDataModel>(json);

            }
            catch (Exception)
            {
                // The exception is discarded without any message or code. A null return is the
                // only signal to the caller, so it cannot tell a network failure from a parsing
                // failure.
                return null;
            }
        }
        /// <summary>
        /// Uploads the ID-card image and the face image against an existing draft. sequence and
        /// docCode are passed through unchanged, and a null sequence is sent as a null entry.
        /// </summary>
        public async Task<ResultEntity> NewESignatureSaveAttachment(string idCardImage, string idCardFaceImage, int? sequence, string draftID, string docCode)
        {
            // In sim mode nothing is uploaded, and the call succeeds whatever images are supplied.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", Result = true };
            }
            try
            {
                string serviceName = "NewESignatureSaveAttachment";
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("idCardImage", idCardImage);
                param.Add("idCardFaceImage", idCardFaceImage);
                param.Add("sequence", sequence);
                param.Add("draftID", draftID);
                param.Add("docCode", docCode);
                string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, serviceName, param, true, true);
                return DeserializeObject<ResultEntity>(json);

            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e, false);
            }
        }
        /// <summary>
        /// Checks the applicant's ID-card details (name, birth date, laser code) against the draft
        /// and mobile number, and returns the page model. In sim mode only the birth date affects
        /// the result.
        /// </summary>
        public async Task<ESignAllPageDataModel> NewCustomerValidateIDCard(string citizenID, string firstnameTH, string lastnameTH,
    DateTime? dateOfBirth, string laserCode, string draftID, string mobileNo)
        {
            // dateOfBirth must have a value in sim mode, because .Value on a null nullable throws
            // InvalidOperationException before any check runs.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                // Age here is the difference in calendar years only; month and day are ignored. A
                // birth year 20 years before the current year counts as 20 even if the birthday
                // has not yet passed. With that measure, ages 20 through 55 inclusive return
                // ErrorCode "0000".
                if(DateTime.Now.Year - dateOfBirth.Value.Year >= 20)
                {
                    if(DateTime.Now.Year - dateOfBirth.Value.Year <= 55)
                    {
                        return new ESignAllPageDataModel()
                        {
                            ErrorCode = "0000"
                        };
                    }
                }
                if((DateTime.Now.Year - dateOfBirth.Value.Year) > 55 || (DateTime.Now.Year - dateOfBirth.Value.Year) < 59)
                {
                    return new ESignAllPageDataModel()
                    {
                        ErrorCode = "M0560"
                    };

                }
                else if ((DateTime.Now.Year - dateOfBirth.Value.Year) < 20 || (DateTime.Now.Year - dateOfBirth.Value.Year) > 55)
                {
                    return new ESignAllPageDataModel()
                    {
                        ErrorCode = "M0560",
                        IsUnsuccessPage = true
                    };
                }
                return new ESignAllPageDataModel() { ErrorCode = "M0560" };
            }
            // The live path sends dateOfBirth as the nullable DateTime itself, so its text form in
            // the request depends on how SendJsonRequestAsync serializes dates.
            try
            {
                string serviceName = "NewCustomerValidateIDCard";
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("citizenID", citizenID);
                param.Add("firstnameTH", firstnameTH);
                param.Add("lastnameTH", lastnameTH);
                param.Add("dateOfBirth", dateOfBirth);
                param.Add("laserCode", laserCode);
                param.Add("draftID", draftID);
                param.Add("mobileNo", mobileNo);
                string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, serviceName, param, true, true);
                return DeserializeObject<ESignAllPageDataModel>(json);

            }
            catch (Exception e)
            {
                // Rethrowing means this is the one method in the file whose live failures reach
                // the caller as exceptions. The caller needs its own try/catch around this call.
                throw e;
            }
        }
        /// <summary>
        /// Checks two account numbers, one receiving and one deducting, and reports the outcome as
        /// a two-character code in ResultValue. The meaning of each code is defined by the service.
        /// </summary>
        public async Task<ResultEntity> NewESignatureCheckActiveAccount(string receiveAccount, string deductAccount)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // This simulated delay is ten seconds, far longer than the other methods' delays.
                await Task.Delay(10000);

                // The sim rules are tested in order, and the first match wins. For example,
                // receive "0000000001" with deduct "0000000010" matches this first rule and
                // returns "01", even though the second rule would also match.
                if (receiveAccount == "0000000001" && deductAccount != "0000000000")
                {
                    return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", ResultValue = "01" };
                }
                if (receiveAccount != "0000000000" && deductAccount == "0000000010")
                {
                    return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", ResultValue = "10" };
                }
                if (receiveAccount == "0000000000" && deductAccount == "0000000000")
                {
                    return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", ResultValue = "00" };
                }
                // Any pair that no rule above matches, such as two other account numbers, falls
                // through to "11".
                return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", ResultValue = "11" };
            }
            try
            {
                string serviceName = "NewESignatureCheckActiveAccount";
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("receiveAccount", receiveAccount);
                param.Add("deductAccount", deductAccount);

                string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, serviceName, param, true, true);
                return DeserializeObject<ResultEntity>(json);

            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e, false);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Asks for the FATCA status of a draft, keyed only by draftID. The sim branch always
        /// reports success, with Result set to true.
        /// </summary>
        public async Task<ResultEntity> NewESignatureCheckFATCAStatus(string draftID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", Result = true };
            }
            try
            {
                string serviceName = "NewESignatureCheckFATCAStatus";
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("draftID", draftID);
                string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, serviceName, param, true, true);
                return DeserializeObject<ResultEntity>(json);

            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e, false);
            }
        }

        /// <summary>
        /// Fetches the FATCA question list for a transaction. In sim mode it returns
        /// MockNewESigFatcaList, which is defined elsewhere in the class.
        /// </summary>
        public async Task<OpenAccountFatcaList> NewESignatureGetFATCA(long? transactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return MockNewESigFatcaList;
            }
            try
            {
                string serviceName = "NewESignatureGetFATCA";
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("transactionID", transactionID);
                // As in NewESignatureGetDraftID, the transaction ID is sent under both key names
                // with the same value.
                param.Add("tranID", transactionID);
                string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, serviceName, param, true, true);
                return DeserializeObject<OpenAccountFatcaList>(json);

            }
            catch (Exception e)
            {
                return await CreateResultFromException<OpenAccountFatcaList>(e, false);
            }
        }

        /// <summary>
        /// Sends the answered FATCA list for a transaction. The caller is expected to pass the list
        /// obtained from NewESignatureGetFATCA after filling in the answers.
        /// </summary>
        public async Task<ResultEntity> NewESignatureSaveFATCA(long? transactionID, OpenAccountFatcaList fatcaAnswer)
        {
            // The simulated save sets only ErrorCode "0000". Result and ErrorMessage keep their
            // defaults, so callers testing Result will see it unset in sim mode.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity() { ErrorCode = "0000" };
            }
            try
            {
                string serviceName = "NewESignatureSaveFATCA";
                IDictionary<string, object> param = new Dictionary<string, object>();
                // The whole OpenAccountFatcaList object goes into the dictionary as one value, and
                // SendJsonRequestAsync serializes it with the rest of the parameters.
                param.Add("fatcaAnswer", fatcaAnswer);
                param.Add("transactionID", transactionID);
                param.Add("tranID", transactionID);
                string json = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, serviceName, param, true, true);
                return DeserializeObject<ResultEntity>(json);

            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e, false);
            }
        }
    }
}
