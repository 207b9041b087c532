/*
 * Sends the IFin digital-loan requests (identity check, loan offer table, settings, applicant
 * prefill, default address, drop lead, address lists, draft ID and draft save) as async methods on
 * SyrorelConnection. Each method first tests PrinoMex.Current.Mode: in "sim" it waits a fixed
 * delay and returns a canned result, otherwise it builds a method name and parameter dictionary,
 * sends it with SendJsonRequestAsync and maps the reply with DeserializeObject. Besides its
 * arguments, each method reads the mode, and IFinGetDraftID also reads
 * IFinSaveDraftModel.Instance. IFinGetDraftID returns a draft ID in ResultValue, and
 * IFinSaveDropLead and IFinSaveDraftData take a draft ID as their first argument.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Checks the identity card details (citizen ID, Thai name, birth date, laser code) against
        /// the DOPA service. In sim mode the laser code picks the outcome instead of the server.
        /// </summary>
        public async Task<ResultEntity> IFinCheckDopa(string citizenID, string firstName, string LastName, DateTime? DOB, string laserCode)
        {
            // Sim mode needs an exact, case-sensitive match with "sim". Any other Mode value, null
            // included, takes the live path below. This mode test and the sim branch sit outside
            // the try block.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The fixed delays in sim branches stand in for network latency so loading screens
                // behave as they do against the server.
                await Task.Delay(3 * 1000);
                // The comparison lower-cases only the input, so a sim laser code matches in any
                // letter case. A null laserCode throws here, and nothing in sim mode catches it.
                if (laserCode.ToLower() == "xx0000000001")
                {
                    // "DOPA_LASER" and "DOPA_ABNORMAL" share error code M0480 and differ only in
                    // ResultValue, so screens driven by this result must look at ResultValue, not
                    // just ErrorCode.
                    return new ResultEntity() { ErrorCode = "M0480", ErrorMessage = "Success", IsUnsuccessPage = false, ResultValue = "DOPA_LASER" };
                }
                else if (laserCode.ToLower() == "xx0000000002")
                {
                    // Worked example: the laser code "XX0000000002" lower-cases to the second
                    // literal and lands here, giving ErrorCode M0480 with ResultValue
                    // "DOPA_ABNORMAL".
                    return new ResultEntity() { ErrorCode = "M0480", ErrorMessage = "Success", IsUnsuccessPage = false, ResultValue = "DOPA_ABNORMAL" };
                }
                else if (laserCode.ToLower() == "xx0000000003")
                {
                    // This case uses M0507 with ErrorMessage "Success", so the message text alone
                    // cannot tell a DOPA error from a pass.
                    return new ResultEntity() { ErrorCode = "M0507", ErrorMessage = "Success", IsUnsuccessPage = false, ResultValue = "DOPA_ERROR" };
                }
                else
                {
                    // Any other laser code passes with "0000" and no ResultValue.
                    return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", IsUnsuccessPage = false };
                }
            }

            // The try covers building the parameters, sending the request and parsing the reply,
            // so an exception at any of those steps ends in the catch below.
            try
            {
                // The method string names the server operation. Here it matches the C# method
                // name, which is not the case for IFinSaveDraftData.
                string method = "IFinCheckDopa";
                // The dictionary is typed object, so it can hold the nullable DateTime DOB as it
                // is, next to the strings. The key strings are what the request carries, so
                // renaming a C# parameter does not change them.
                IDictionary<string, object> param = new Dictionary<string, object>();
                // No argument is checked here, so null or empty strings are added to the request
                // as they are.
                param.Add("laserCode", laserCode);
                param.Add("firstnameTH", firstName);
                param.Add("lastnameTH", LastName);
                // DOB is nullable and is added as-is, so a missing birth date reaches the request
                // as a null value instead of being left out.
                param.Add("dateOfBirth", DOB);
                param.Add("citizenID", citizenID);

                // Every call in this class posts to URL_DGLLOAN_SERVICE with a method name and a
                // parameter dictionary, and maps the JSON reply to the expected result type.
                var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, param);

                // The parsed reply is returned without looking at ErrorCode, so a non-success code
                // from the server reaches the caller the same way a success does. Only an
                // exception leads to the catch.
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                // Transport or parse failures are turned into a result object rather than thrown,
                // so callers read ErrorCode instead of catching exceptions.
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Returns the loan offer table for a monthly income. In sim mode the maximum amount is a
        /// multiple of income and the rate rows are fixed; jobCategoryID is only used by the live
        /// call.
        /// </summary>
        public async Task<IFinCalculationList> IFinLoanCalculation(string jobCategoryID, double income)
        {
            // The two income tests split the sim data at 30,000, and 30,000 itself takes the
            // smaller table. Worked numbers: income 30,000 gives a maximum of 45,000, while 30,001
            // gives 150,005. A NaN income fails both tests, leaves the sim block and goes on to
            // the live request.
            if (PrinoMex.Current.Mode == "sim")
            {
                // This sim delay is one second, shorter than the three seconds used by the
                // identity check.
                await Task.Delay(1 * 1000);

                //Case <= 30,000
                if (income <= 30000)
                {
                    // Worked example: income 20,000 gives requestAmt 30,000, which fits inside the
                    // single 20,000–59,999 band. Income below about 13,334 gives a maximum under
                    // MinimumLoanAmount 20,000. The (int) cast drops any fraction.
                    var requestAmt = income * 1.5;

                    // The low-income table has only the 20,000–59,999 band: seven rows for terms
                    // 12, 18, 24, 30, 36, 48 and 60 months, all at InterestPercent 25. Within the
                    // band, InterestRate falls as Term grows.
                    return new IFinCalculationList()
                    {
                        ErrorCode = "0000",
                        ErrorMessage = "Success",
                        IsUnsuccessPage = false,

                        Calculation = new List<IFinCalculationEntity>()
                        {
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=12, LoanAmountFrom=20000, LoanAmountTo=59999,  InterestPercent = 25,    InterestRate=0.095044 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=18, LoanAmountFrom=20000, LoanAmountTo=59999,  InterestPercent = 25,    InterestRate=0.067192 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=24, LoanAmountFrom=20000, LoanAmountTo=59999,  InterestPercent = 25,    InterestRate=0.05337 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=30, LoanAmountFrom=20000, LoanAmountTo=59999,  InterestPercent = 25,    InterestRate=0.045163 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=36, LoanAmountFrom=20000, LoanAmountTo=59999,  InterestPercent = 25,    InterestRate=0.03976 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=48, LoanAmountFrom=20000, LoanAmountTo=59999,  InterestPercent = 25,    InterestRate=0.033157 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=60, LoanAmountFrom=20000, LoanAmountTo=59999,  InterestPercent = 25,    InterestRate=0.029351 }
                        }
                    };
                }
            


                //Case > 30,000
                if (income > 30000)
                {
                    // Worked example: income 40,000 gives 200,000, which reaches the
                    // 150,000–299,999 band. Bands above that maximum are still returned, so
                    // callers must filter rows by MaximumLoadAmount themselves.
                    var requestAmt = income * 5;

                    // The higher-income table has five amount bands of seven terms each, 35 rows
                    // in total. InterestPercent falls as the band rises: 25, 23, 21, 20, then
                    // 16.99 for 300,000–2,000,000. Every row carries the same MinimumLoanAmount
                    // 20,000 and the same MaximumLoadAmount.
                    return new IFinCalculationList()
                    {
                        ErrorCode = "0000",
                        ErrorMessage = "Success",
                        IsUnsuccessPage = false,

                        Calculation = new List<IFinCalculationEntity>()
                        {
                            //20,000 - 59,999
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=12, LoanAmountFrom=20000, LoanAmountTo=59999,    InterestPercent = 25,    InterestRate=0.095044 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=18, LoanAmountFrom=20000, LoanAmountTo=59999,    InterestPercent = 25,    InterestRate=0.067192 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=24, LoanAmountFrom=20000, LoanAmountTo=59999,    InterestPercent = 25,    InterestRate=0.05337 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=30, LoanAmountFrom=20000, LoanAmountTo=59999,    InterestPercent = 25,    InterestRate=0.045163 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=36, LoanAmountFrom=20000, LoanAmountTo=59999,    InterestPercent = 25,    InterestRate=0.03976 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=48, LoanAmountFrom=20000, LoanAmountTo=59999,    InterestPercent = 25,    InterestRate=0.033157 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=60, LoanAmountFrom=20000, LoanAmountTo=59999,    InterestPercent = 25,    InterestRate=0.029351 },

                            //60,000 - 99,999
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=12, LoanAmountFrom=60000, LoanAmountTo=99999,    InterestPercent = 23,    InterestRate=0.094077 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=18, LoanAmountFrom=60000, LoanAmountTo=99999,    InterestPercent = 23,    InterestRate=0.066214 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=24, LoanAmountFrom=60000, LoanAmountTo=99999,    InterestPercent = 23,    InterestRate=0.052374 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=30, LoanAmountFrom=60000, LoanAmountTo=99999,    InterestPercent = 23,    InterestRate=0.04414 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=36, LoanAmountFrom=60000, LoanAmountTo=99999,    InterestPercent = 23,    InterestRate=0.038709 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=48, LoanAmountFrom=60000, LoanAmountTo=99999,    InterestPercent = 23,    InterestRate=0.032051 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=60, LoanAmountFrom=60000, LoanAmountTo=99999,    InterestPercent = 23,    InterestRate=0.02819 },

                            //100,000 - 149,999
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=12, LoanAmountFrom=100000, LoanAmountTo=149999,    InterestPercent = 21,    InterestRate=0.093112 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=18, LoanAmountFrom=100000, LoanAmountTo=149999,    InterestPercent = 21,    InterestRate=0.065244 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=24, LoanAmountFrom=100000, LoanAmountTo=149999,    InterestPercent = 21,    InterestRate=0.051386 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=30, LoanAmountFrom=100000, LoanAmountTo=149999,    InterestPercent = 21,    InterestRate=0.043129 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=36, LoanAmountFrom=100000, LoanAmountTo=149999,    InterestPercent = 21,    InterestRate=0.037675 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=48, LoanAmountFrom=100000, LoanAmountTo=149999,    InterestPercent = 21,    InterestRate=0.030965 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=60, LoanAmountFrom=100000, LoanAmountTo=149999,    InterestPercent = 21,    InterestRate=0.027053 },

                            //150,000 - 299,999
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=12, LoanAmountFrom=150000, LoanAmountTo=299999,    InterestPercent = 20,    InterestRate=0.092633 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=18, LoanAmountFrom=150000, LoanAmountTo=299999,    InterestPercent = 20,    InterestRate=0.064762 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=24, LoanAmountFrom=150000, LoanAmountTo=299999,    InterestPercent = 20,    InterestRate=0.050895 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=30, LoanAmountFrom=150000, LoanAmountTo=299999,    InterestPercent = 20,    InterestRate=0.04263 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=36, LoanAmountFrom=150000, LoanAmountTo=299999,    InterestPercent = 20,    InterestRate=0.037163 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=48, LoanAmountFrom=150000, LoanAmountTo=299999,    InterestPercent = 20,    InterestRate=0.03043 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=60, LoanAmountFrom=150000, LoanAmountTo=299999,    InterestPercent = 20,    InterestRate=0.026493 },

                            //300,000 - 2,000,000
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=12, LoanAmountFrom=300000, LoanAmountTo=2000000,    InterestPercent = 16.99,    InterestRate=0.091198 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=18, LoanAmountFrom=300000, LoanAmountTo=2000000,    InterestPercent = 16.99,    InterestRate=0.063323 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=24, LoanAmountFrom=300000, LoanAmountTo=2000000,    InterestPercent = 16.99,    InterestRate=0.049436 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=30, LoanAmountFrom=300000, LoanAmountTo=2000000,    InterestPercent = 16.99,    InterestRate=0.041144 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=36, LoanAmountFrom=300000, LoanAmountTo=2000000,    InterestPercent = 16.99,    InterestRate=0.035648 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=48, LoanAmountFrom=300000, LoanAmountTo=2000000,    InterestPercent = 16.99,    InterestRate=0.02885 },
                            new IFinCalculationEntity(){ MinimumLoanAmount = 20000, MaximumLoadAmount=(int)requestAmt, Term=60, LoanAmountFrom=300000, LoanAmountTo=2000000,    InterestPercent = 16.99,    InterestRate=0.024846 }
                        }
                    };
                }
            }

            // The live path is reached in any mode other than "sim", or in sim mode with a NaN
            // income.
            try
            {
                string method = "IFinLoanCalculation";
                IDictionary<string, object> param = new Dictionary<string, object>();
                // The request key is "jobCategory" while the parameter is jobCategoryID; the
                // server key has to stay as written.
                param.Add("jobCategory", jobCategoryID);
                // Income is stored in the object dictionary as a double, not as text. The
                // jobCategoryID string goes in as given, null included.
                param.Add("income", income);

                var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, param);

                // In the live path the rows are whatever the server sends. Nothing here checks,
                // filters or sorts them against the band layout of the sim tables.
                return DeserializeObject<IFinCalculationList>(result);
            }
            catch (Exception ex)
            {
                // The exception is converted to a result of type IFinCalculationList, so the
                // caller receives the same type on failure as on success.
                return await CreateResultFromException<IFinCalculationList>(ex);
            }
        }

        /// <summary>
        /// Loads the server settings as name/value string pairs. Sim mode returns a fixed list that
        /// includes the minimum incomes and the delay timeout.
        /// </summary>
        public async Task<SystemConfigList> IFinSystemConfig()
        {
            // The sim list has eleven entries, among them LOAN_MIN_INCOME_SA 15000,
            // LOAN_MIN_INCOME_SE 20000, LOAN_INCOME_PERIOD_AMT 60000, DEEP_LINK_IFIN "Y" and
            // DELAY_TIMEOUT_MIN 5. Every ConfigValue is a string literal, so callers must parse
            // the numeric settings themselves.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1 * 1000);

                return new SystemConfigList()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false,
                    Configs = new List<SystemConfigEntity>()
                    {
                        new SystemConfigEntity() { ConfigName="PATH_PRODUCT_DETAIL", ConfigValue="https://www.bank.example/bank/th/lending/personal-loan-i-fin.html?viewmode=0" },
                        new SystemConfigEntity() { ConfigName="LOAN_MIN_INCOME_SA", ConfigValue="15000" },
                        new SystemConfigEntity() { ConfigName="LOAN_MIN_INCOME_SE", ConfigValue="20000" },
                        new SystemConfigEntity() { ConfigName="LOAN_INCOME_PERIOD_AMT", ConfigValue="60000" },
                        new SystemConfigEntity() { ConfigName="CONTENT_CONSENT", ConfigValue="https://mobile.bank.example/MobileGateway.Service/resource/cmsattach/terms_conds/4_Credit_Information_Disclosure_Consent_02.html?version=15012020132509" },
                        new SystemConfigEntity() { ConfigName="CONTENT_CREDIT_RISK", ConfigValue="https://mobile.bank.example/MobileGateway.Service/resource/cmsattach/terms_conds/5_Credit_Risk_Models_02.html?version=15012020132458" },
                        new SystemConfigEntity() { ConfigName="CONTENT_INTEREST", ConfigValue="https://mobile.bank.example/MobileGateway.Service/resource/cmsattach/terms_conds/1_Interest_Rates_And_Fees_Details.html?version=15012020132458" },
                        new SystemConfigEntity() { ConfigName="CONTENT_TERMS_CONDITION", ConfigValue="https://mobile.bank.example/MobileGateway.Service/resource/cmsattach/terms_conds/1_Interest_Rates_And_Fees_Details.html?version=15012020132458" },
                        new SystemConfigEntity() { ConfigName="PATH_DROPLEAD_DOTCOM", ConfigValue="https://www.bank.example/bank/th/PersonalBanking/LoanProducts/PersonalLoan/PersonalLoanForm.html" },
                        new SystemConfigEntity() { ConfigName="DEEP_LINK_IFIN", ConfigValue="Y" },
                        new SystemConfigEntity() { ConfigName="DELAY_TIMEOUT_MIN", ConfigValue="5" },
                    }
                };
            }

            try
            {
                var method = "IFinSystemConfig";
                // The request sends an empty parameter dictionary; the server needs no input for
                // this call.
                IDictionary<string, string> param = new Dictionary<string, string>();

                // SendJsonRequestAsync accepts both the string-valued dictionaries and the
                // object-valued ones used in this class. Here the type makes no difference while
                // the dictionary is empty.
                var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, param);

                // The configs in the live path are whatever the server returns. No entry is
                // required or checked here.
                return DeserializeObject<SystemConfigList>(result);
            }
            catch (Exception ex)
            {
                // The exception is converted to a SystemConfigList result. Callers reading the
                // configs from a failed call should expect the list that conversion produces.
                return await CreateResultFromException<SystemConfigList>(ex);
            }
        }

        /// <summary>
        /// Loads the full applicant record used to prefill every application page. In sim mode it
        /// is a fixed sample record.
        /// </summary>
        public async Task<IFinAllPageDataModel> IFinValidationUser()
        {
            // This method takes no arguments, and the live call sends an empty dictionary. Nothing
            // passed here identifies the applicant whose record comes back.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);

                // The sample record is consistent with the sim loan table. Request_Income 40,000 ×
                // 5 = 200,000, matching Request_Amt and Request_Max. That amount falls in the
                // 150,000–299,999 band, whose InterestPercent is 20, as in Request_Interest. With
                // Request_Term 60, 200,000 × 0.026493 is 5,298.6, close to Request_Installment
                // 5,299. Money appears in two forms: Request_Income is a double, while Income is
                // the formatted string "40,000" and must be parsed. Most lookups come as code and
                // _Des description pairs, such as Married_Code with Married.
                return new IFinAllPageDataModel()
                {
                    Customer_Type = "Individual",
                    Customer_Type_Des = "พนักงานประจำ",
                    Request_Income = 40000d,
                    Request_Amt = 200000d,
                    Request_Min = 20000,
                    Request_Max = 200000,
                    Request_Term = 60,
                    Request_Interest = 20d,
                    Request_Installment = 5299,
                    Droplead_First_Name = null,
                    Droplead_Last_Name = null,
                    Droplead_Phone = null,
                    Droplead_Phone_Other = null,
                    Droplead_Email = null,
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
                    Birth_Date = new DateTime(2534, 5, 10),
                    Id_Type = null,
                    Id_No = "1100000000001",
                    Married_Code = "3",
                    Married = "หย่า",
                    Qualification_Code = "HIGH",
                    Qualification = "มัธยมศึกษา",
                    Relation_Type = "1",
                    Relation = "คู่สมรส",
                    Ref_Title_Code = "นาย",
                    Ref_Title_Name = "นาย",
                    Ref_First_Name = "สมชาย",
                    Ref_Last_Name = "รักดี",
                    Ref_Phone = "0800000002",
                    Home_Personal_Status = "BETWEEN_INSTALLMENT",
                    Home_Personal_Des = "อยู่ระหว่างผ่อนชำระ",
                    Address_Status = "1",
                    Address_Status_Des = "บ้านต้นเอง",
                    Address = "99/9 ม.1 ถ.ตัวอย่าง  ",
                    Province = "40",
                    Province_Des = "ขอนแก่น",
                    District = "00109",
                    District_Des = "บ้านไผ่",
                    Sub_District = "00594",
                    Sub_District_Des = "บ้านไผ่",
                    Zipcode = "00594",
                    Zipcode_Des = "40110",
                    Phone = "0800000001",
                    Phone_Other = "",
                    Email = "somying.j@mail.example",
                    Office_Title = "บจก.",
                    Office_Title_Des = "บจก.",
                    Office_Name = "บริษัท ตัวอย่าง จำกัด",
                    Office_Address = "",
                    Office_Province = "46",
                    Office_Province_Des = "กาฬสินธุ์",
                    Office_District = "00072",
                    Office_District_Des = "กมลาไสย",
                    Office_Sub_District = "00312",
                    Office_Sub_District_Des = "โคกสมบูรณ์",
                    Office_Zipcode = "00312",
                    Office_Zipcode_Des = "46130",
                    Phone1 = "",
                    Phone1_To = "",
                    Mailing_Address = "01",
                    Mailing_Address_Des = "ที่อยู่อาศัยปัจจุบัน",
                    Income = "40,000",
                    Other_Income = "",
                    Source_Other_Income = "",
                    Job_Type = "2",
                    Job_Type_Des = "ผู้บริหาร",
                    Position = "",
                    Department = "",
                    Work_Year = "0",
                    Work_Month = "6",
                    Pre_Company = "",
                    Pre_Position = "",
                    Pre_Income = "",
                    Pre_Work_Year = "0",
                    Pre_Work_Month = "0",
                    Get_Bank = 1,
                    Bank_Code = "025",
                    Bank_Des = "ธนาคารตัวอย่าง จำกัด (มหาชน)",
                    Account_Number = "1234567890",
                    Payment_Type = "2",
                    Payment_Type_Des = "AUTO",
                    Debit_Acc_No = "123-4-56789-0",
                    Pay_Due_Date_Type = "2",
                    Pay_Due_Date_Month = "5",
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
                    IsUnsuccessPage = false,
                    ErrorCode = "0000",
                    ErrorMessage = null
                };
            }
            
            // In the live path the whole record comes from the server reply, and nothing here
            // fills in or defaults any field.
            try
            {
                string method = "IFinValidationUser";
                IDictionary<string, string> param = new Dictionary<string, string>();

                var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, param);
                return DeserializeObject<IFinAllPageDataModel>(result);
            }
            catch(Exception ex)
            {
                // This catch builds the model directly, where every other method here calls
                // CreateResultFromException. Only ErrorMessage is set, to the exception text.
                // ErrorCode and IsUnsuccessPage keep whatever the model's constructor gives them,
                // so callers of this method should check ErrorMessage as well as ErrorCode.
                return new IFinAllPageDataModel() { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Looks up the default address for a province, district, sub-district and zip code. The
        /// sim result leaves all IDs empty and fills only the descriptions and zip code.
        /// </summary>
        public async Task<IFinDefaultAddressEntity> IFinGetDefaultAddress(string province, string district, string subDistrict, string zipcode)
        {
            // In sim mode the four arguments are ignored, and every call gets the same sample
            // address.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);

                // In this sim result the *DescEN fields hold the same Thai text as the *DescTH
                // ones, ConfirmFlow is null and ErrorMessage is not set. Code that branches on
                // ConfirmFlow sees null here.
                return new IFinDefaultAddressEntity()
                {
                    ZipcodeID = "" ,
                    ProvinceID = ""  ,
                    DistrictID = ""  ,
                    SubDistrictID = ""  ,
                    Zipcode =     "12120",
                    ProvinceDescTH =     "กรุงเทพฯ",
                    ProvinceDescEN =     "กรุงเทพฯ",
                    DistrictDescTH =     "เขตยานนาวา",
                    DistrictDescEN =    "เขตยานนาวา",
                    SubDistrictDescTH =     "แขวงบางโพงพาง",
                    SubDistrictDescEN =     "แขวงบางโพงพาง",
                    ConfirmFlow =     null,
                    IsUnsuccessPage = false,
                    ErrorCode = "0000"
                    };
            }

            try
            {
                string method = "IFinGetDefaultAddress";
                // All four values are strings and are sent as given, null or empty ones included.
                // No check is made that they belong together.
                IDictionary<string, string> param = new Dictionary<string, string>
                {
                    {"province", province },
                    {"district", district },
                    {"subDistrict", subDistrict },
                    {"zipcode", zipcode },
                };

                var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, param);
                // The live reply is returned as parsed. Which ID fields the server fills is not
                // checked here.
                return DeserializeObject<IFinDefaultAddressEntity>(result);
            }
            catch (Exception ex)
            {
                // The exception is converted to an IFinDefaultAddressEntity result, so address
                // screens receive their own type on failure too.
                return await CreateResultFromException<IFinDefaultAddressEntity>(ex);
            }
        }

        /// <summary>
        /// Saves a contact lead for a draft. Sim mode reports success without using any argument.
        /// </summary>
        public async Task<ResultEntity> IFinSaveDropLead(string draftId, string contactFirstName, string contactLastName, string mobileNoOTP, string moreTelephoneNumber, string email, string dropLeadType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);

                // The sim reply sets no ResultValue, so in sim mode callers get nothing beyond
                // ErrorCode "0000" and the "Success" message.
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    IsUnsuccessPage = false,
                };
            }

            try
            {
				string method = "IFinSaveDropLead";
				// The contact names go under firstnameTH and lastnameTH, the same keys
				// IFinCheckDopa uses for the applicant's Thai names. The C# parameter names do not
				// appear in the request. Null values are added as they are.
				IDictionary<string, string> param = new Dictionary<string, string>
				{
					{"draftId", draftId },
					{"firstnameTH", contactFirstName },
					{"lastnameTH", contactLastName },
					{"mobileNoOTP", mobileNoOTP },
					{"moreTelephoneNumber", moreTelephoneNumber},
					{"email", email },
					{"dropLeadType", dropLeadType },
				};

				var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, param);
                // The save result is returned as parsed. A non-success ErrorCode from the server
                // is not turned into an exception.
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Loads the province, district and sub-district lists. Sim mode returns an empty
        /// DGLProvinceList, so address pickers have no entries in simulation.
        /// </summary>
        public async Task<DGLProvinceList> IFinListAddressValue()
        {
            // Unlike the other sim results, this one sets no ErrorCode, so a check for "0000"
            // depends on the default value DGLProvinceList gives that field.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new DGLProvinceList();
            }


            try
            {
                string method = "IFinListAddressValue";
                // An empty object dictionary is sent, so the same full set of lists is requested
                // every time.
                IDictionary<string, object> param = new Dictionary<string, object>();

                // The reply is kept as raw text because it goes through the decompress step before
                // parsing.
                var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, param);
                // The server reply is passed through DGL_GZipDecompress before JSON parsing. This
                // is the only call here that does that, and plain JSON given to it would not parse
                // the same way.
                return DeserializeObject<DGLProvinceList>(DGL_GZipDecompress(result));
            }
            catch (Exception ex)
            {
                // An exception from the request, the decompress step or the parse all end here as
                // a DGLProvinceList result.
                return await CreateResultFromException<DGLProvinceList>(ex);
            }
        }

		/// <summary>
		/// Fills any missing cifNo and transactionID from IFinSaveDraftModel.Instance before the
		/// sim check, so that singleton and its ESignSaveAllDataModel are read in both modes.
		/// Passing an empty or null cifNo, or a transactionID of 0, means "use the saved draft
		/// values".
		/// </summary>
		public async Task<ResultEntity> IFinGetDraftID(string IDCard, string firstname, string lastname, double loanRequestAmt, int loanTerm, int loanInstallment, double loanInterestRate, string cifNo = "", long transactionID = 0)
		{
            // Only null or empty triggers the fallback, so a whitespace-only cifNo is sent as
            // given. This runs before the mode test and outside the try, so an exception while
            // reading the draft model reaches the caller in either mode rather than becoming a
            // result object.
            if (string.IsNullOrEmpty(cifNo))
                cifNo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO;

            // The saved Transaction_ID is cast to long, so an explicit 0 from the caller can never
            // be sent as 0 while the draft model holds another value.
            if (transactionID == 0)
                transactionID = (long)IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;

			// By this point cifNo and transactionID hold their final values, but the sim reply
			// uses neither of them.
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay(2000);

                // Sim mode always hands back the same draft ID, whatever applicant or loan details
                // are passed.
                var result = "DF20190800016";
                // The draft ID comes back in ResultValue with Result set to true. IsUnsuccessPage
                // is left unset, unlike most sim results here.
                return new ResultEntity() {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    Result = true,
                    ResultValue = result
                };
			}

            try
			{
                string method = "IFinGetDraftID";
                // The loan figures are stored as double, int and long values, not text. cifNo and
                // transactionID are the values after the substitution above, so they may come from
                // the draft model rather than the caller.
                IDictionary<string, object> param = new Dictionary<string, object>() {
                        { "IDCard", IDCard },
                        { "firstname", firstname},
                        { "lastname", lastname},
                        { "loanRequestAmt", loanRequestAmt},
                        { "loanTerm", loanTerm},
                        { "loanInstallment", loanInstallment},
                        { "loanInterestRate", loanInterestRate },
                        { "cifNo", cifNo},
                        { "transactionID", transactionID}
                    };

				var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, param);

                // The draft ID from the server is expected in ResultValue of the parsed
                // ResultEntity, the same field the sim branch fills. It is not checked here.
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                // The exception is converted to a ResultEntity, so a failed call yields no draft
                // ID in ResultValue from this method.
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

		/// <summary>
		/// Saves the draft's progress marker and, optionally, the chosen loan figures.
		/// </summary>
		public async Task<ResultEntity> IFinSaveDraftData(string draftID, int lastSavePoint, double? loanRequestAmt = null, int? loanTerm = null, int? loanInstallment = null, double? loanInterestRate = null)
        {
			// Sim mode ignores every argument, draftID and lastSavePoint included.
			if (PrinoMex.Current.Mode == "sim")
			{
				await Task.Delay(1000);
				// The sample reply carries Result as the string "True" and an empty ErrorCode. It
				// goes through the same DeserializeObject path as a live reply, so sim mode also
				// exercises the JSON mapping.
				var result = "{\"Result\":\"True\",\"CreatedBy\":\"\",\"CreatedDate\":\"2018-10-10T11:26:29.0172944+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2018-10-10T11:26:29.0172944+07:00\",\"EAIErrorCode\":\"NF\",\"ErrorCode\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}";
				return DeserializeObject<ResultEntity>(result);
			}

            try
            {
                // The server method name is "IFinSaveDraft", not the C# method name.
                string method = "IFinSaveDraft";
                // The four loan values are nullable and always added. Leaving them out therefore
                // sends a null entry under each key instead of dropping the key. lastSavePoint is
                // always sent as an int.
                IDictionary<string, object> param = new Dictionary<string, object>() {
                        { "draftID", draftID },
                        { "lastSavePoint", lastSavePoint},
                        { "loanRequestAmt", loanRequestAmt},
                        { "loanTerm", loanTerm},
                        { "loanInstallment", loanInstallment},
                        { "loanInterestRate", loanInterestRate }
                    };

				var result = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, param);
                // The save reply is parsed into a ResultEntity, the same type the sim branch
                // produces from its sample text.
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                // The exception is converted to a ResultEntity, matching the other save and lookup
                // calls in this class.
                return await CreateResultFromException<ResultEntity>(ex);
            }
		}
	}

}
