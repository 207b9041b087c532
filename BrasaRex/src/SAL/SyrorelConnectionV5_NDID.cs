/*
 * Wraps NDID-related server calls for PDPA consent, enrollment, IDP review and approval,
 * cancellation and statement requests, and returns each reply as a typed result object. Every
 * method follows the same two-path shape. When PrinoMex.Current.Mode is "sim", it returns a
 * hard-coded result without any network call. Otherwise it packs its arguments into a name-keyed
 * dictionary, posts them with SendJsonRequestAsync to one of four service URL constants under a
 * server method name, and deserializes the JSON reply into the return type. Exceptions raised on
 * the live path are turned into a result object by CreateResultFromException, so callers inspect
 * fields such as ErrorCode instead of catching. The simulated OTP checks share the
 * ndidInvalidOtpCount field: EnrollmentRequestOTP's simulation resets it and each wrong simulated
 * OTP increments it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Views.NDID;
namespace BrasaRex.SAL
{
    // Part of SyrorelConnection
    public partial class SyrorelConnection
    {
        #region Common
        /// <summary>
        /// Turns each entry of allConsentValue into a ConsentActionEntity, with the key as
        /// ConsentTypeCode and the value passed through ToYN as Action. It sends them, with the
        /// transaction identifiers and flow name, as SaveConsentPDPA. For example, a dictionary
        /// with two consent codes, one true and one false, yields a two-item ConsentAction list in
        /// the dictionary's enumeration order. An empty dictionary sends an empty list. A null
        /// dictionary makes the foreach throw inside the try, so the caller gets
        /// CreateResultFromException's result instead of an exception.
        /// </summary>
        public async Task<ResultEntity> NDIDNewSaveConsentPDPA(
            int? transactionID, string guidTransactionID, string refNo, NDIDPDPAHelper.NDIDFlowName FlowName, IDictionary<string, bool> allConsentValue)
        {
            // The simulation check sits before the try, so in this mode nothing below runs and no
            // request is sent. It waits 2000 ms, then returns Result true with ErrorCode "0000".
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new ResultEntity() { Result = true, ErrorCode = "0000" };
            }
            try
            {
                var ConsentEnt = new List<ConsentActionEntity>();
                // IDictionary keys are unique, so each consent type code appears at most once in
                // the list that is sent.
                foreach (KeyValuePair<string, bool> entry in allConsentValue)
                {
                    ConsentEnt.Add(new ConsentActionEntity() { ConsentTypeCode = entry.Key, Action = entry.Value.ToYN() });
                }
                #region Bind Parameters
                string MethodName = "SaveConsentPDPA";
                // A new Dictionary is built on every call; Add throws on a repeated key, so each
                // parameter name may be added only once per request.
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("transactionID", transactionID);
                Parameters.Add("guidTransactionID", guidTransactionID);
                Parameters.Add("refNo", refNo);
                // Sent as the enum member's name via ToString, not its numeric value, so renaming
                // an NDIDFlowName member changes what the server receives.
                Parameters.Add("FlowName", FlowName.ToString());
                // The whole consent list goes under the single key ConsentAction, alongside the
                // scalar parameters.
                Parameters.Add("ConsentAction", ConsentEnt);
                #endregion
                // Uses URL_NDID_UNAUTHEN_SERVICE, the same endpoint as ListiConfirm and
                // SubmitRequestToIDPMTDOnly, while the enrollment and cancel calls use
                // URL_NDID_SERVICE. The dictionary keys are the names the server sees, so renaming
                // a C# parameter leaves the request unchanged but renaming a key does not.
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                // Covers failures in building the consent list, sending and deserializing. The
                // awaited helper yields a ResultEntity, so the live path returns a result rather
                // than throwing.
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        #endregion
        #region Enroll_FullKYCForm
        /// <summary>
        /// Fetches a list with no arguments: the request carries an empty parameter dictionary, and
        /// the reply is deserialized as ResultList.
        /// </summary>
        public async Task<ResultList> ListiConfirm()
        {
            // The simulated reply is a ResultList of five fixed ResultEntity items, each with a
            // ResultValue string and a null ErrorCode, returned after a 2000 ms wait.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new ResultList()
                {
                    Result = new List<ResultEntity>() {
                        new ResultEntity(){ ResultValue = "DalviroBank",ErrorCode=null },
                        new ResultEntity(){ ResultValue = "DalviroCus",ErrorCode=null },
                        new ResultEntity(){ ResultValue = "FirstChoice",ErrorCode=null },
                        new ResultEntity(){ ResultValue = "NgernTidLor",ErrorCode=null },
                        new ResultEntity(){ ResultValue = "7-Eleven",ErrorCode=null }
                    }
                };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "ListiConfirm";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultList>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultList>(ex);
            }
        }

        /// <summary>
        /// Sends the laser ID to URL_NDID_SERVICE as CheckAndSaveDOPALaserIDCard and returns the
        /// server's ResultEntity.
        /// </summary>
        public async Task<ResultEntity> CheckAndSaveDOPALaserIDCard(string laserID)
        {
            // The simulation lower-cases the input before comparing, so "JC0123456789" and
            // "jc0123456789" both take the first branch. Because this branch is outside the try, a
            // null laserID makes ToLower throw, and that exception reaches the caller instead of
            // being converted.
            if (PrinoMex.Current.Mode == "sim")
            {
                laserID = laserID.ToLower();
                // Both simulated branches set Result and DoFatcaFlag to true and differ only in
                // ErrorCode and ErrorMessage. A caller exercising the mismatch case therefore has
                // to look at ErrorCode, not Result.
                if (laserID.Equals("jc0123456789"))
                {
                    await Task.Delay(300);
                    return new ResultEntity()
                    {
                        ErrorCode = "0000",
                        ErrorMessage="Success",
                        Result=true,
                        DoFatcaFlag=true
                    };
                }
                else {
                    await Task.Delay(300);
                    return new ResultEntity()
                    {
                        ErrorCode = "M0385",
                        ErrorMessage="Not Success",
                        Result=true,
                        DoFatcaFlag=true
                    };
                }
            }
            try
            {
                #region Bind Parameters
                string MethodName = "CheckAndSaveDOPALaserIDCard";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                // The lower-casing above happens only in the simulation branch, so the live
                // request sends laserID exactly as the caller passed it.
                Parameters.Add("laserID", laserID);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Reads the data shown for IDP review. The wire name is GetDataPreFillRM, which differs
        /// from this C# method's name, and the request has no parameters.
        /// </summary>
        public async Task<OpenAccountKycEntity> GetIDPReviewData()
        {
            // Simulation returns one OpenAccountKycEntity with fixed Thai and English name fields,
            // a 13-character CitizenID string, a date of birth, a mobile number and three
            // identical full-address strings. Fields not set here keep their defaults.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new OpenAccountKycEntity()
                {
                    TitleTH = "นาย",
                    FirstNameTH = "สมชาย",
                    LastNameTH = "ใจดี",
                    TitleEN = "Mr.",
                    FirstNameEN = "Somchai",
                    LastNameEN = "Jaidee",
                    CitizenID = "1234567891011",
                    DOB = new DateTime(1997, 12, 27),
                    Nationality = "ไทย",
                    MobileNo = "099-999-9999",
                    IDCardAddressFull = "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                    ContactAddressFull = "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                    OfficeAddressFull = "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "GetDataPreFillRM";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                // CreateResultFromException is generic. That lets the same error path produce
                // OpenAccountKycEntity here and ResultEntity, ResultList, IDPList, MockDataList or
                // RPRequestEntity elsewhere in this class.
                return this.DeserializeObject<OpenAccountKycEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<OpenAccountKycEntity>(ex);
            }
        }

        /// <summary>
        /// Reports whether the user accepts the reviewed data; the bool is sent as acceptFlag under
        /// the server method CheckAcceptDataRM.
        /// </summary>
        public async Task<ResultEntity> AcceptIDPReviewData(bool isAccept)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new ResultEntity() { Result = true, ErrorCode = "0000" };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "CheckAcceptDataRM";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("acceptFlag", isAccept);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Asks the server to cancel the NDID confirm flow. Nothing in the request identifies the
        /// flow, so any context comes from state outside this call.
        /// </summary>
        public async Task<ResultEntity> CancelNDIDConfirmFlow()
        {
            // This simulated reply sets only ErrorCode "0000" and leaves Result unset, unlike the
            // consent simulation above, which sets both.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new ResultEntity() { ErrorCode = "0000" };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "CancelNDIDConfirmFlow";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Verifies the OTP for cancelling. The live call sends only otpPassword, with no reference
        /// number, unlike EnrollmentVerifyOTP.
        /// </summary>
        public async Task<ResultEntity> CancelNDIDVerifyPIN(string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The simulated check accepts only "123456"; any other value increments the shared
                // ndidInvalidOtpCount. IsUnsuccessPage becomes true once the count exceeds 2. From
                // a fresh count, the first and second wrong entries give false and the third gives
                // true, and every later wrong entry stays true until the count is reset.
                if (otpPassword == "123456")
                {
                    return new ResultEntity() { Result = true };
                }
                else
                {
                    // A correct OTP does not reset the counter, so wrong attempts made earlier
                    // through any of the three simulated verify methods still count here.
                    ndidInvalidOtpCount++;
                    return new ResultEntity() { Result = false, ErrorCode = "12345", ErrorMessage = "Invalid OTP", IsUnsuccessPage = ndidInvalidOtpCount > 2 ? true : false };
                }
            }
            try
            {
                #region Bind Parameters
                string MethodName = "CancelNDIDVerifyPIN";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("otpPassword", otpPassword);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        #endregion
        #region NDID_Version5
        /// <summary>
        /// Calls GetMockData on URL_NDID_COMMON_SERVICE, the only method in this file that uses
        /// that endpoint, and deserializes a MockDataList.
        /// </summary>
        public async Task<MockDataList> GetMockData()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                // The simulated MockDataList has only ErrorCode set.
                return new MockDataList() { ErrorCode = "0000" };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "GetMockData";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_COMMON_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<MockDataList>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<MockDataList>(ex);
            }
        }

        /// <summary>
        /// Checks term acceptance for the given subtype. The key is sent as "Subtype" with a
        /// capital S, while keys such as custID and consentIDP in the other enrollment calls start
        /// in lower case.
        /// </summary>
        public async Task<ResultEntity> EnrollmentCheckAcceptTerm(string subtype)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // This simulated reply sets only Result, so ErrorCode stays unset. A caller that
                // tests ErrorCode sees a different shape here than from the simulations that set
                // "0000".
                return new ResultEntity() { Result = true };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "EnrollmentCheckAcceptTerm";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("Subtype", subtype);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Closes the current enrollment request. Like the other parameterless calls, it sends an
        /// empty dictionary and relies on context outside the request.
        /// </summary>
        public async Task<ResultEntity> EnrollmentCloseRequest()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity() { Result = true };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "EnrollmentCloseRequest";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Records term acceptance for custID together with the consentIDP flag, both sent under
        /// their own parameter names.
        /// </summary>
        public async Task<ResultEntity> EnrollmentAddAcceptTerm(string custID, bool consentIDP)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The simulated reply carries a ResultID of "123456", an ErrorCode of "0000" and
                // an empty ErrorMessage, but leaves Result unset.
                await Task.Delay(300);
                return new ResultEntity() { ResultID = "123456", ErrorCode = "0000", ErrorMessage = "" };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "EnrollmentAddAcceptTerm";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("custID", custID);
                Parameters.Add("consentIDP", consentIDP);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Sends the selfie image string under the key image. This method neither checks nor
        /// transforms it, so the caller must supply it in the form the server accepts.
        /// </summary>
        public async Task<ResultEntity> SelfieEnrollment(string image)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity() { Result = true };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "SelfieEnrollment";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("image", image);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Requests an enrollment OTP with no arguments and returns the server's ResultEntity.
        /// </summary>
        public async Task<ResultEntity> EnrollmentRequestOTP()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // Resetting here lets the simulated verify methods count wrong attempts from zero
                // after each new OTP request; no other code in this file sets the counter back to
                // zero.
                ndidInvalidOtpCount = 0;
                // The simulated reply has Result false but also a ResultID and ConfirmFlow 1, so
                // Result alone does not describe this reply.
                return new ResultEntity() { Result = false, ResultID = "123456", ConfirmFlow = 1 };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "EnrollmentRequestOTP";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Verifies an enrollment OTP by sending the reference number and the entered code
        /// together. In simulation, otpRefNo is ignored and only otpPassword is compared.
        /// </summary>
        public async Task<ResultEntity> EnrollmentVerifyOTP(string otpRefNo, string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                if (otpPassword == "123456")
                {
                    return new ResultEntity() { Result = true };
                }
                else
                {
                    ndidInvalidOtpCount++;
                    return new ResultEntity() { Result = false, ErrorCode = "12345", ErrorMessage = "Invalid OTP", IsUnsuccessPage = ndidInvalidOtpCount > 2 ? true : false };
                }
            }
            try
            {
                #region Bind Parameters
                string MethodName = "EnrollmentVerifyOTP";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("otpRefNo", otpRefNo);
                Parameters.Add("otpPassword", otpPassword);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Tells the server which IDP request, identified by idpRefNo, the user approves.
        /// </summary>
        public async Task<ResultEntity> SelectApproveIDP(string idpRefNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity() { Result = true };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "SelectApproveIDP";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("idpRefNo", idpRefNo);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Parameterless check against the server method CheckApproveIDPMenu; its simulated reply
        /// is just Result true.
        /// </summary>
        public async Task<ResultEntity> CheckApproveIDPMenu()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity() { Result = true };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "CheckApproveIDPMenu";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// The server method is CheckAcceptTermPushNotiV5, which differs from this C# name; the
        /// idpRefNo key is the same one SelectApproveIDP sends.
        /// </summary>
        public async Task<ResultEntity> CheckAcceptTermNotiV5(string idpRefNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity() { Result = true };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "CheckAcceptTermPushNotiV5";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("idpRefNo", idpRefNo);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Submits the transaction identifiers to URL_NDID_UNAUTHEN_SERVICE and returns an
        /// RPRequestEntity. Both identifiers are added even when null, since Dictionary accepts
        /// null values and transactionID is nullable.
        /// </summary>
        public async Task<RPRequestEntity> SubmitRequestToIDPMTDOnly(int? transactionID, string guidTransactionID)
        {
            // Unlike every other simulation in this file, this one has no Task.Delay. The returned
            // task therefore completes synchronously with a fixed RequestID and RPReferenceNo.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new RPRequestEntity() { RequestID = "123", RPReferenceNo = "REF1234567890" };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "SubmitRequestToIDPMTDOnly";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("transactionID", transactionID);
                Parameters.Add("guidTransactionID", guidTransactionID);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<RPRequestEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<RPRequestEntity>(ex);
            }
        }
        /// <summary>
        /// Sends UpdateCancelNDIDV5 with no parameters. The simulation waits 2000 ms and sets only
        /// ErrorCode, the same shape as CancelNDIDConfirmFlow's simulated reply.
        /// </summary>
        public async Task<ResultEntity> UpdateCancelNDIDV5()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new ResultEntity() { ErrorCode = "0000" };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "UpdateCancelNDIDV5";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        #endregion
        #region DO-STATEMENT
        /// <summary>
        /// Lists statement requests filtered by status, with paging. page_index and page_size
        /// default to -1 and are always sent, defaults included. This method does not interpret
        /// them; it passes them on as given.
        /// </summary>
        public async Task<IDPList> CheckDStatementMenu(string status, int page_index = -1, int page_size = -1)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Simulation ignores status and paging and always returns the same two IDPEntity
                // items. Their values are identical; only the order of properties in the
                // initializers differs.
                await Task.Delay(300);
                return new IDPList()
                {
                    Result = new List<IDPEntity>(){
                        new IDPEntity(){
                            // RequestDate is DateTime.Now evaluated when the list is built, so it
                            // changes on every simulated call while the other fields stay fixed.
                            BankCode="002", BankName="ธนาคารกรุงเทพ",
                            request_name="นายสมชาย ใจดี",request_identifier="1234567891011",request_message="ข้อความ Request Message",request_ial=2.3,reference_number="123",
                            Objective="ขอ Statement", RequestData="ข้อมูลส่วนบุคคลและข้อมูลการติดต่อ",
                            RequestDate=DateTime.Now,
                            ServiceMessageList = new List<string>(){"ชื่อ-นามสกุล", "วันเดือนปีเกิด", "หมายเลขบัตรประชาชน" },
                            DataCustInfo=new OpenAccountKycEntity(){
                                TitleTH = "นาย",
                                FirstNameTH = "สมชาย",
                                LastNameTH = "ใจดี",
                                TitleEN = "Mr.",
                                FirstNameEN = "Somchai",
                                LastNameEN = "Jaidee",
                                CitizenID = "1234567891011",
                                DOB = new DateTime(1997, 12, 27),
                                Nationality = "ไทย",
                                MobileNo = "099-999-9999",
                                IDCardAddressFull= "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                                ContactAddressFull= "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                                OfficeAddressFull= "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                                GenderText = "ชาย",
                                MaritalStatusText = "โสด",
                                IncomeRangeText = "1,000,000-3,000,000",
                                OccupationText = "นักแสดง",
                                OptionText = "Y"
                            }
                        },
                        new IDPEntity(){
                            BankCode="002", BankName="ธนาคารกรุงเทพ",
                            request_name="นายสมชาย ใจดี",request_identifier="1234567891011", Objective="ขอ Statement",
                            RequestData="ข้อมูลส่วนบุคคลและข้อมูลการติดต่อ",
                            request_message="ข้อความ Request Message",request_ial=2.3,reference_number="123",
                            RequestDate=DateTime.Now,
                            ServiceMessageList = new List<string>(){"ชื่อ-นามสกุล", "วันเดือนปีเกิด", "หมายเลขบัตรประชาชน" },
                            DataCustInfo=new OpenAccountKycEntity(){
                                TitleTH = "นาย",
                                FirstNameTH = "สมชาย",
                                LastNameTH = "ใจดี",
                                TitleEN = "Mr.",
                                FirstNameEN = "Somchai",
                                LastNameEN = "Jaidee",
                                CitizenID = "1234567891011",
                                DOB = new DateTime(1997, 12, 27),
                                Nationality = "ไทย",
                                MobileNo = "099-999-9999",
                                IDCardAddressFull= "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                                ContactAddressFull= "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                                OfficeAddressFull= "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                                GenderText = "ชาย",
                                MaritalStatusText = "โสด",
                                IncomeRangeText = "1,000,000-3,000,000",
                                OccupationText = "นักแสดง",
                                OptionText = "Y"
                            }
                        }
                    }
                };
            }
            try
            {
                #region Bind Parameters
                // The server method is ListBankStatement on URL_NDID_DSTATEMENT_SERVICE, the
                // endpoint used by every method in this region.
                string MethodName = "ListBankStatement";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("status", status);
                Parameters.Add("page_index", page_index);
                Parameters.Add("page_size", page_size);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<IDPList>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<IDPList>(ex);
            }
        }
        /// <summary>
        /// Requests the status list for one reference, sending idpRefNo under the key reference_id,
        /// and deserializes an IDPList.
        /// </summary>
        public async Task<IDPList> DStatementRequestStatusList(string idpRefNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new IDPList()
                {
                    Result = new List<IDPEntity>(){
                        new IDPEntity(){
                            // This simulated item does not set Objective or RequestData, which
                            // CheckDStatementMenu's simulated items do set, so those fields stay
                            // unset here.
                            BankCode="002", BankName="ธนาคารกรุงเทพ",
                            request_name="นายสมชาย ใจดี",request_identifier="1234567891011",request_message="ข้อความ Request Message",request_ial=2.3,reference_number="123",
                            RequestDate=DateTime.Now,
                            ServiceMessageList = new List<string>(){"ชื่อ-นามสกุล", "วันเดือนปีเกิด", "หมายเลขบัตรประชาชน" },
                            DataCustInfo=new OpenAccountKycEntity(){
                                TitleTH = "นาย",
                                FirstNameTH = "สมชาย",
                                LastNameTH = "ใจดี",
                                TitleEN = "Mr.",
                                FirstNameEN = "Somchai",
                                LastNameEN = "Jaidee",
                                CitizenID = "1234567891011",
                                DOB = new DateTime(1997, 12, 27),
                                Nationality = "ไทย",
                                MobileNo = "099-999-9999",
                                IDCardAddressFull= "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                                ContactAddressFull= "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                                OfficeAddressFull= "เลขที่ 99 อาคาร ตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                                GenderText = "ชาย",
                                MaritalStatusText = "โสด",
                                IncomeRangeText = "1,000,000-3,000,000",
                                OccupationText = "นักแสดง",
                                OptionText = "Y"
                            }
                        }
                    }
                };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("reference_id", idpRefNo);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<IDPList>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<IDPList>(ex);
            }
        }
        /// <summary>
        /// Starts the PIN step for a statement request; the reference is sent as reference_id to
        /// the server method CheckPin.
        /// </summary>
        public async Task<ResultEntity> DStatementCheckPin(string refID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // Returns ConfirmFlow 1 with Result true and ErrorCode "0000"; the simulated
                // EnrollmentRequestOTP gives the same ConfirmFlow value.
                return new ResultEntity(){Result=true,ErrorCode="0000",ConfirmFlow = 1};
            }
            try
            {
                #region Bind Parameters
                string MethodName = "CheckPin";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("reference_id", refID);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// The server method is VerifyPin, although the C# name says OTP. Only otpPassword is sent,
        /// with no reference.
        /// </summary>
        public async Task<ResultEntity> DStatementVerifyOTP(string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // Simulation returns ErrorCode "0000" for "123456" and ErrorCode "12345" for any
                // other value. Wrong entries share the counter and the third-attempt
                // IsUnsuccessPage rule used by the other simulated verify methods.
                if (otpPassword == "123456")
                {
                    return new ResultEntity() { Result = false, ErrorCode = "0000" };
                }
                else
                {
                    ndidInvalidOtpCount++;
                    return new ResultEntity() { Result = false, ErrorCode = "12345", ErrorMessage = "Invalid OTP", IsUnsuccessPage = ndidInvalidOtpCount > 2 ? true : false };
                }
            }
            try
            {
                #region Bind Parameters
                string MethodName = "VerifyPin";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("otpPassword", otpPassword);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Sends the statement-flow selfie as a string under the key image, unchanged, to
        /// URL_NDID_DSTATEMENT_SERVICE.
        /// </summary>
        public async Task<ResultEntity> DStatementSelfie(string image)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity(){Result=true,ErrorCode="0000"};
            }
            try
            {
                #region Bind Parameters
                string MethodName = "DStatementSelfie";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                Parameters.Add("image", image);
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Asks the server to generate statement data with no arguments and returns the plain
        /// ResultEntity from the reply.
        /// </summary>
        public async Task<ResultEntity> DStatementGenerateData()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity() { Result = true, ErrorCode = "0000" };
            }
            try
            {
                #region Bind Parameters
                string MethodName = "DStatementGenerateData";
                IDictionary<string, object> Parameters = new Dictionary<string, object>();
                #endregion
                string resultObj = await this.SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, MethodName, Parameters);
                return this.DeserializeObject<ResultEntity>(resultObj);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex);
            }
        }
        #endregion
    }
}
