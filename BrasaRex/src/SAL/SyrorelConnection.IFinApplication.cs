/*
 * Wraps the IFin loan-application backend calls on SyrorelConnection: uploading and deleting
 * documents, creating an application and polling its submission, updating document status,
 * fetching an NCB reference and consent, requesting and confirming an OTP, and listing or
 * alert-updating user applications. Each method first compares PrinoMex.Current.Mode with "sim".
 * When it matches, the method returns canned data without a network call, usually after a fixed
 * Task.Delay. Otherwise it builds a parameter dictionary, sends it through SendJsonRequestAsync
 * (or SendRequestAsync for the OTP pair) and deserializes the reply into the method's result type.
 * On the live path exceptions are not rethrown: CreateResultFromException turns them into a result
 * object of the same type, so callers inspect the returned entity instead of catching. The only
 * state shared between calls is ifinCreateApplicationPollingCounter, which drives the simulated
 * polling sequence.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.IFin;
using BrasaRex.EntityHelper;
using BrasaRex.Resources;
using BrasaRex.SAL.Http;
using BrasaRex.Utils;
using BrasaRex.ViewModels;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.IFin;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace BrasaRex.SAL
{
    /// <summary>
    /// http request service
    /// </summary>
    public partial class SyrorelConnection
    {
        // Save image file to server
        public async Task<ResultEntity> IFinSaveImageToFileServer(string draftID, int sequence, byte[] fileBytes, string docCode, string cifNo, string docName)
        {

            // Simulation skips the network: after a two-second delay it reports success with
            // ErrorCode "0000" and Result true, and fileBytes is never read, so a null array also
            // passes here.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(2000);
                return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success", Result = true };
            }
            else
            {

                // Any failure inside, including Convert.ToBase64String throwing on a null
                // fileBytes, is caught below and returned as a result object rather than an
                // exception.
                try
                {
                    // convert fileBytes to base64 string
                    string fileBase64 = Convert.ToBase64String(fileBytes);

                    string method = "IFinUploadDocumentToDestination";

                    // The keys are sent as JSON field names, so their spelling and casing must
                    // match the service; DraftID and DocName are also the pair
                    // IFinDeleteImageAtFileServer sends to remove a document.
                    IDictionary<string, object> paramObj = new Dictionary<string, object>();
                    paramObj.Add("DraftID", draftID);
                    paramObj.Add("Sequence", sequence);
                    paramObj.Add("DocCode", docCode);
                    paramObj.Add("DocName", docName);
                    paramObj.Add("CIFNo", cifNo);
                    // DocFile carries the whole image as base64, four characters for every three
                    // bytes, so a 3,000-byte image becomes a 4,000-character value and large
                    // photos make large request bodies.
                    paramObj.Add("DocFile", fileBase64);

                    // Posts the operation name and parameters to the DGL loan service, then turns
                    // the raw reply into a ResultEntity.
                    var response = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, paramObj, true, true);

                    var ret = DeserializeObject<ResultEntity>(response);
                    return ret;

                }
                catch (Exception ex)
                {
                    // Converts the exception into a ResultEntity so the live path hands callers an
                    // entity instead of throwing.
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }

        }

        /// <summary>
        /// delete image file at server
        /// </summary>
        /// <returns>The image at file server.</returns>
        public async Task<ResultEntity> IFinDeleteImageAtFileServer(string draftID, string docName)
        {
            // In simulation the delete waits one second and deserializes a canned JSON reply whose
            // Result is "True" but whose ErrorCode is empty rather than "0000".
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var s = "{\"Result\":\"True\",\"CreatedBy\":\"\",\"CreatedDate\":\"2018-10-10T11:26:29.0172944+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2018-10-10T11:26:29.0172944+07:00\",\"EAIErrorCode\":\"NF\",\"ErrorCode\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}";
                return DeserializeObject<ResultEntity>(s);
            }
            else
            {
                try
                {
                    string method = "IFinDeleteDocument";

                    // Only DraftID and DocName identify the document to delete; unlike the upload,
                    // no Sequence, DocCode or CIFNo is sent.
                    IDictionary<string, object> paramObj = new Dictionary<string, object>();
                    paramObj.Add("DraftID", draftID);
                    paramObj.Add("DocName", docName);

                    var response = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, paramObj, true, true);
                    var ret = DeserializeObject<ResultEntity>(response);
                    return ret;

                }
                catch (Exception ex)
                {
                    // Exceptions become a ResultEntity here too, matching the other calls in this
                    // file.
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Submits the complete application model; in simulation it returns, after one second, a
        /// canned reply with ErrorCode "0000" and ErrorMessage "Success".
        /// </summary>
        public async Task<ResultEntity> IFinCreateApplication(IFinAllPageDataModel requestApplication)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var s = "{\"Result\":\"True\",\"ResultID\":\"\",\"ResultValue\":\"\",\"IsUserAndOTPLock\":\"True\",\"CreatedBy\":\"\",\"CreatedDate\":\"2019-08-14T16:01:37.8822058+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2019-08-14T16:01:37.8822058+07:00\",\"ConfirmFlow\":\"\",\"EAIErrorCode\":\"\",\"EAIErrorMessage\":\"\",\"ErrorCode\":\"0000\",\"ErrorMessage\":\"Success\",\"IsError\":false,\"IsUnsuccessPage\":false}";
                return DeserializeObject<ResultEntity>(s);
            }
            else
            {
                try
                {
                    string method = "IFinCreateApplication";

                    // add check-sum, new rule
                    string checkSum = IFinHelper.CheckSumCRC16(requestApplication);

                    // checkSum is computed from requestApplication before the request is built and
                    // both are sent together, so the model has to be in its final state before the
                    // checksum line, or the checksum and the sent model will disagree.
                    IDictionary<string, object> paramObj = new Dictionary<string, object>();
                    paramObj.Add("requestApplication", requestApplication);
                    paramObj.Add("checkSum", checkSum);

                    // The model object itself goes into the dictionary, so it is sent as a nested
                    // object under "requestApplication" next to the checksum string.
                    var response = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, paramObj, true, true);
                    var ret = DeserializeObject<ResultEntity>(response);
                    return ret;

                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Polls the progress of the submission for the current draft; the simulated branch shows
        /// the contract a caller relies on: repeated calls return interim ResultValues until one
        /// arrives with ErrorCode "0000".
        /// </summary>
        public async Task<ResultEntity> IFinCreateApplicationtInterval()
        {
            if (PrinoMex.Current.Mode == "sim")
            {

                await Task.Delay(500);
                // First simulated call: raises the shared counter from 0 to 1 and returns
                // ResultValue "-1" with no ErrorCode.
                if (ifinCreateApplicationPollingCounter == 0)
                {
                    ifinCreateApplicationPollingCounter++;
                    return new ResultEntity() { ErrorMessage = "", ResultValue = "-1" };
                }

                // Calls two through nine raise the counter and return its new value, so the second
                // call returns "2" and the ninth, taking the counter from 8 to 9, returns "9".
                if (ifinCreateApplicationPollingCounter < 9)
                {
                    ifinCreateApplicationPollingCounter++;
                    return new ResultEntity() { ErrorMessage = "", ResultValue = Helper.ObjToStr(ifinCreateApplicationPollingCounter) };
                }

                // From the tenth call on the counter stays at 9 and each call returns ErrorCode
                // "0000" with ResultValue "10"; this method never sets the counter back to 0, so
                // later simulated polling here completes at once.
                return new ResultEntity() { ErrorMessage = "", ErrorCode = "0000", ResultValue = "10" };
            }

            try
            {
                string method = "IFinSubmitApplicationInterval";
                IDictionary<string, object> paramObj = new Dictionary<string, object>();

                // The draft id comes from the IFinModel singleton, not from a parameter; if
                // Instance is null the null-conditional yields null and "draftId" is sent as null.
                paramObj.Add("draftId", IFinModel.Instance?.DraftId);

                var response = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, paramObj, true, true);
                var ret = DeserializeObject<ResultEntity>(response);
                return ret;

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        // update document status
        public async Task<ResultEntity> IFinUpdateDocumentStatus(string draftIdOrSMFRefID)
        {
            // Simulation returns, after one second, the same canned success reply that
            // IFinCreateApplication uses.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var s = "{\"Result\":\"True\",\"ResultID\":\"\",\"ResultValue\":\"\",\"IsUserAndOTPLock\":\"True\",\"CreatedBy\":\"\",\"CreatedDate\":\"2019-08-14T16:01:37.8822058+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2019-08-14T16:01:37.8822058+07:00\",\"ConfirmFlow\":\"\",\"EAIErrorCode\":\"\",\"EAIErrorMessage\":\"\",\"ErrorCode\":\"0000\",\"ErrorMessage\":\"Success\",\"IsError\":false,\"IsUnsuccessPage\":false}";
                return DeserializeObject<ResultEntity>(s);
            }
            else
            {
                try
                {
                    string method = "IFinUpdateDocumentStatus";

                    IDictionary<string, object> paramObj = new Dictionary<string, object>();
                    // The single argument is sent under the key "DraftId" whichever kind of id the
                    // caller passes.
                    paramObj.Add("DraftId", draftIdOrSMFRefID);

                    var response = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, paramObj, true, true);
                    var ret = DeserializeObject<ResultEntity>(response);
                    return ret;

                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }

        }

        /// <summary>
        /// Requests an NCB consent reference number; the simulated reply, after three seconds,
        /// carries a fixed ResultValue and ErrorCode "0000".
        /// </summary>
        public async Task<ResultEntity> IFinGetNCBReference()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                var s = "{\"Result\":\"True\",\"ResultID\":\"\",\"ResultValue\":\"A000123456\",\"IsUserAndOTPLock\":\"\",\"CreatedBy\":\"\",\"CreatedDate\":\"2019-08-09T14:23:22.7581804+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2019-08-09T14:23:22.7581804+07:00\",\"ConfirmFlow\":\"\",\"EAIErrorCode\":\"\",\"EAIErrorMessage\":\"\",\"ErrorCode\":\"0000\",\"ErrorMessage\":\"\",\"IsError\":false,\"IsUnsuccessPage\":false}";
                return DeserializeObject<ResultEntity>(s);
            }

            try
            {
                string method = "IFinGetNCBEConcentRefNo";

                // The operation takes no parameters, so an empty dictionary is sent.
                IDictionary<string, object> paramObj = new Dictionary<string, object>();

                var response = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, paramObj, true, true);
                var ret = DeserializeObject<ResultEntity>(response);
                return ret;

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Fetches the NCB consent reference and date for an e-signature transaction; this is the
        /// only call here that targets URL_ESIGNATURE_SERVICE. In simulation ncbConsentDate is
        /// DateTime.Now, so each call gets the current time.
        /// </summary>
        public async Task<NCBConsentRefEntity> IFinESignatureGetNCBConsent(long? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                return new NCBConsentRefEntity() { ErrorCode = "0000", ErrorMessage = "", IsUnsuccessPage = false, ncbConsentRef = "DID28120150711022001", ncbConsentDate = DateTime.Now };
            }

            try
            {
                string method = "GetNCBConsent";

                IDictionary<string, object> paramObj = new Dictionary<string, object>();
                // transactionID is nullable and is added as it is, so a missing id is sent as a
                // null field; the GUID string goes under the shorter key "guid".
                paramObj.Add("transactionID", transactionID);
                paramObj.Add("guid", guidTransactionID);

                var response = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, method, paramObj, true, true);
                var ret = DeserializeObject<NCBConsentRefEntity>(response);
                return ret;

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<NCBConsentRefEntity>(ex, false);
            }
        }

        /// <summary>
        /// Requests an OTP; in simulation it returns ResultValue "123456", the only password
        /// IFinEnhancementConfirmOTP accepts in simulation, so the two simulated methods work as a
        /// pair.
        /// </summary>
        public async Task<ResultEntity> IFinEnhancementGetOTP()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity() { Result = true, ErrorCode = "0000", ResultValue = "123456", CreatedDate = DateTime.Now };
            }
            else
            {
                try
                {
                    // Unlike the JSON calls, the OTP pair uses SendRequestAsync with a string
                    // dictionary in which the "servicename" entry selects the operation, and sends
                    // it to URL_DIGITALLENDING_SERVICE.
                    IDictionary<string, string> paramObj = new Dictionary<string, string>();
                    paramObj.Add("servicename", "dgl_ifinenhancementgetotp");
                    var response = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, paramObj, true, true);
                    var ret = DeserializeObject<ResultEntity>(response);
                    return ret;
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        public async Task<ResultEntity> IFinEnhancementConfirmOTP(string otpRefNo, string otppassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // Simulated check: exactly "123456" succeeds with ErrorCode "0000"; any other
                // value, null included, returns Result false with ErrorCode "M9987".
                if (otppassword == "123456")
                    return new ResultEntity() { Result = true, ErrorCode = "0000", CreatedDate = DateTime.Now };

                return new ResultEntity() { Result = false, ErrorCode = "M9987", ErrorMessage = "9999 - Invalid OTP" };
            }
            else
            {
                try
                {
                    IDictionary<string, string> paramObj = new Dictionary<string, string>();
                    paramObj.Add("servicename", "dgl_ifinenhancementconfirmotp");
                    // Both values go as plain strings with no local checks, so rejecting a wrong
                    // or empty OTP is left to the service.
                    paramObj.Add("otpRefNo", otpRefNo);
                    paramObj.Add("otpPassword", otppassword);

                    var response = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, paramObj, true, true);
                    var ret = DeserializeObject<ResultEntity>(response);
                    return ret;

                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        //[For IFin] List user applications
        public async Task<DTO.DigitalLending.DGLApplicationList> IFinListUserApplication(int? dglAppId)
        {
            // Simulation builds eight sample applications, one for each status flow, and returns
            // them with no delay or network call.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The four document entries and six reason entries are built once, and the same
                // two list objects are shared by every sample application, so a change to one
                // application's DocumentList shows up in all of them.
                var ls = new List<DocumentEntity>();
                ls.Add(new DocumentEntity() { DocCode = "PLNECDG001D0002", DisplayNameTH = "บัตรประจำตัวประชาชน", DisplayNameEN = "ID Card No." });
                ls.Add(new DocumentEntity() { DocCode = "PLNECDG001D0006", DisplayNameTH = "สลิปเงินเดือนล่าสุด", DisplayNameEN = "last salary payment slip" });
                ls.Add(new DocumentEntity() { DocCode = "PLNECDG001D0008", DisplayNameTH = "สำเนาบัตรชีเงินฝาก", DisplayNameEN = "Saving account copied" });
                ls.Add(new DocumentEntity() { DocCode = "DOC-UNKNOWN", DisplayNameTH = "เอกสารอื่นๆ", DisplayNameEN = "Other copied" });


                var ls2 = new List<DGLPLoanReasonEntity> {
                    new DGLPLoanReasonEntity() { ReasonDesc = "เหตุผลที่ 1", NameTh = "เหตุผลที่ 1", NameEn = "เหตุผลที่ 1"},
                    new DGLPLoanReasonEntity() {  ReasonDesc = "เหตุผลที่ 2", NameTh = "เหตุผลที่ 2", NameEn = "เหตุผลที่ 2"},
                    new DGLPLoanReasonEntity() {  ReasonDesc = "เหตุผลที่ 3", NameTh = "เหตุผลที่ 3", NameEn = "เหตุผลที่ 3"},
                    new DGLPLoanReasonEntity() {  ReasonDesc = "เหตุผลที่ 4", NameTh = "เหตุผลที่ 4", NameEn = "เหตุผลที่ 4"},
                    new DGLPLoanReasonEntity() {  ReasonDesc = "เหตุผลที่ 5", NameTh = "เหตุผลที่ 5", NameEn = "เหตุผลที่ 5"},
                    new DGLPLoanReasonEntity() {  ReasonDesc = "เหตุผลที่ 6", NameTh = "เหตุผลที่ 6", NameEn = "เหตุผลที่ 6"}
                };

                var t = new DocumentList() { Document = ls };
                var t2 = new DGLPLoanReasonList() { DGLPLoanReason = ls2 };

                // All sample dates are relative to now: applied five days ago, decided three days
                // ago, approved two days ago, funded now.
                var now = DateTime.Now;
                var applyDate = DateTime.Now.AddDays(-5);
                var decisionDate = DateTime.Now.AddDays(-3);
                var approvedDate = DateTime.Now.AddDays(-2);

                var dglApp = new DGLApplicationList();
                // IDs 1 to 4 carry Flag "SubmitAppOnProcess" and IDs 5 to 8 carry "SubmitApp";
                // only ID 3 has IsRequireDoc true.
                dglApp.Application.Add(new DGLApplicationEntity() { Flag = "SubmitAppOnProcess", DGLAppId = "1", SMFDocReqId = "1", AppStatus = "new", AppStatusDescEN = "step1_new", AppStatusDescTH = "ธนาคารได้รับข้อมูลของท่านแล้ว", IsRequireDoc = false, IsSignedDocument = false, ApplyDate = applyDate, DecisionDate = decisionDate, ApprovedDate = approvedDate, FundedDate = now, DocumentList = t, DGLPLoanReasonList = t2 });
                dglApp.Application.Add(new DGLApplicationEntity() { Flag = "SubmitAppOnProcess", DGLAppId = "2", SMFDocReqId = "2", AppStatus = "undecision", AppStatusDescEN = "step2_undecision", AppStatusDescTH = "ธนาคารกำลังพิจารณาใบสมัครของท่าน", IsRequireDoc = false, IsSignedDocument = false, ApplyDate = applyDate, DecisionDate = decisionDate, ApprovedDate = approvedDate, FundedDate = now, DocumentList = t, DGLPLoanReasonList = t2 });
                dglApp.Application.Add(new DGLApplicationEntity() { Flag = "SubmitAppOnProcess", DGLAppId = "3", SMFDocReqId = "3", AppStatus = "undecision", AppStatusDescEN = "step2_undecision_requiredoc", AppStatusDescTH = "เอกสารไม่สมบูรณ์ กรุณาอัปโหลดใหม่อีกครั้ง เพื่อดำเนินการต่อ", IsRequireDoc = true, IsSignedDocument = false, ApplyDate = applyDate, DecisionDate = decisionDate, ApprovedDate = approvedDate, FundedDate = now, DocumentList = t, DGLPLoanReasonList = t2 });
                dglApp.Application.Add(new DGLApplicationEntity() { Flag = "SubmitAppOnProcess", DGLAppId = "4", SMFDocReqId = "4", AppStatus = "pending", AppStatusDescEN = "step2_pending", AppStatusDescTH = "เจ้าหน้าที่จะทําการติดต่อกลับเพื่อขอรายละเอียดเพิ่มเติม ในวันและเวลาทําการ", IsRequireDoc = false, IsSignedDocument = false, ApplyDate = applyDate, DecisionDate = decisionDate, ApprovedDate = approvedDate, FundedDate = now, DocumentList = t, DGLPLoanReasonList = t2 });
                dglApp.Application.Add(new DGLApplicationEntity() { Flag = "SubmitApp", DGLAppId = "5", SMFDocReqId = "5", AppStatus = "canceled", AppStatusDescEN = "step2_canceled", AppStatusDescTH = "ธนาคารฯ ได้ทำการยกเลิกการสมัคร ตามความประสงค์ของท่านเรียบร้อยแล้ว", IsRequireDoc = false, IsSignedDocument = false, ApplyDate = applyDate, DecisionDate = decisionDate, ApprovedDate = approvedDate, FundedDate = now, DocumentList = t, DGLPLoanReasonList = t2 });
                dglApp.Application.Add(new DGLApplicationEntity() { Flag = "SubmitApp", DGLAppId = "6", SMFDocReqId = "6", AppStatus = "approved", AppStatusDescEN = "step2_approved_confirm_amount", AppStatusDescTH = "ท่านได้รับวงเงินสินเชื่อเบื้องต้น xxx,xxx บาท กรุณายืนยันรับวงเงินสินเชื่อ เพื่อดำเนินการต่อ", IsRequireDoc = false, IsSignedDocument = false, ApplyDate = applyDate, DecisionDate = decisionDate, ApprovedDate = approvedDate, FundedDate = now, DocumentList = t, DGLPLoanReasonList = t2 });
                dglApp.Application.Add(new DGLApplicationEntity() { Flag = "SubmitApp", DGLAppId = "7", SMFDocReqId = "7", AppStatus = "funded", AppStatusDescEN = "step3_funded", AppStatusDescTH = "สินเชื่อได้รับการอนุมัติเรียบร้อย\nธนาคารจะโอนเงินสินเชื่อ xxx,xxx บาท\nเข้าบัญชีธนาคารตัวอย่าง เลขที่ 777-1-23456-7 ภายใน 1-2 วันทำการ", IsRequireDoc = false, IsSignedDocument = false, ApplyDate = applyDate, DecisionDate = decisionDate, ApprovedDate = approvedDate, FundedDate = now, DocumentList = t, DGLPLoanReasonList = t2 });
                dglApp.Application.Add(new DGLApplicationEntity() { Flag = "SubmitApp", DGLAppId = "8", SMFDocReqId = "8", AppStatus = "rejected", AppStatusDescEN = "step3_rejected", AppStatusDescTH = "ธนาคารฯ ไม่สามารถอนุมัติใบสมัครของท่านได้ เนื่องจากคุณสมบัติไม่ผ่านเกณฑ์", IsRequireDoc = false, IsSignedDocument = false, ApplyDate = applyDate, DecisionDate = decisionDate, ApprovedDate = approvedDate, FundedDate = now, DocumentList = t, DGLPLoanReasonList = t2 });

                // Fields shared by every sample are filled here: each is marked IFin with apply
                // type P, gets product names suffixed with its status, and gets a reference ending
                // in its id, so id 7 gives "Fenlarex1234567890_7".
                for (int i = 0; i < dglApp.Application.Count; i++)
                {
                    dglApp.Application[i].IsIFin = true;
                    dglApp.Application[i].ApplyType = (int)DGLApplicationEntity.Type.P;
                    dglApp.Application[i].ProductNameTH = "ตัวอย่าง (" + dglApp.Application[i].AppStatus + ")";
                    dglApp.Application[i].ProductNameEN = "Dalviro (" + dglApp.Application[i].AppStatus + ")";
                    dglApp.Application[i].FenlarexRefNo = "Fenlarex1234567890_" + dglApp.Application[i].DGLAppId;
                }
                // With an id, the list is narrowed to the matching application and one
                // disbursement sample is attached; with null, all eight are returned and
                // RequestDisburse is left as constructed.
                if (dglAppId != null)
                {
                    // FindAll builds a new list; an id outside 1 to 8 leaves Application empty,
                    // yet a disbursement entry is still added below.
                    dglApp.Application = dglApp.Application.FindAll(o => int.Parse(o.DGLAppId) == dglAppId);
                    // IDs 2 and 3 each get a single-tier sample; the two differ in approved amount
                    // and in the debit account text.
                    if (dglAppId == 2)
                    {
                        dglApp.RequestDisburse.Add(new DGLRequestDisburseEntity()
                        {
                            NAME = "ทดสอบ จริงจัง",
                            FINAL_APPROVE = "2,000,000 บาท",
                            TERM = "24 เดือน",
                            ACCOUNT_NUMBER = "ธนาคารตัวอย่าง\n123-456-789-5",
                            DEBIT_ACCOUNT = "หักผ่านบัญชี\nธนาคารตัวอย่าง\n123-456-789-5",
                            PAYDUE_DATE = "วันที่ 5 ของทุกเดือน",
                            InstallmentList = new List<DGLRequestDisburseLabel> { new DGLRequestDisburseLabel { LABEL = "เดือนที่ 1 - 3", VALUE = "1,000 บาทต่อเดือน" } },
                            InterestList = new List<DGLRequestDisburseLabel> { new DGLRequestDisburseLabel { LABEL = "เดือนที่ 1 - 3", VALUE = "9.99% ต่อปี" } }
                        });
                    }
                    else
                    if (dglAppId == 3)
                    {
                        dglApp.RequestDisburse.Add(new DGLRequestDisburseEntity()
                        {
                            NAME = "ทดสอบ จริงจัง",
                            FINAL_APPROVE = "3,000,000 บาท",
                            TERM = "24 เดือน",
                            ACCOUNT_NUMBER = "ธนาคารตัวอย่าง\n123-456-789-5",
                            DEBIT_ACCOUNT = "ชำระด้วยตัวเอง",
                            PAYDUE_DATE = "วันที่ 5 ของทุกเดือน",
                            InstallmentList = new List<DGLRequestDisburseLabel> { new DGLRequestDisburseLabel { LABEL = "เดือนที่ 1 - 3", VALUE = "1,000 บาทต่อเดือน" } },
                            InterestList = new List<DGLRequestDisburseLabel> { new DGLRequestDisburseLabel { LABEL = "เดือนที่ 1 - 3", VALUE = "9.99% ต่อปี" } }
                        });
                    }
                    else
                    {
                        // Every other id gets a two-tier sample whose installment and interest
                        // lists each hold two labelled rows.
                        dglApp.RequestDisburse.Add(new DGLRequestDisburseEntity()
                        {
                            NAME = "ทดสอบ จริงจัง",
                            FINAL_APPROVE = "1,000,000 บาท",
                            TERM = "24 เดือน",
                            ACCOUNT_NUMBER = "ธนาคารตัวอย่าง\n123-456-789-5",
                            DEBIT_ACCOUNT = "หักผ่านบัญชี\nธนาคารตัวอย่าง\n123-456-789-5",
                            PAYDUE_DATE = "วันที่ 5 ของทุกเดือน",
                            InstallmentList = new List<DGLRequestDisburseLabel> { new DGLRequestDisburseLabel { LABEL = "เดือนที่ 1 - 3", VALUE = "1,000 บาทต่อเดือน" }, new DGLRequestDisburseLabel { LABEL = "เดือนที่ 4 เป็นต้นไป", VALUE = "4,000 บาทต่อเดือน" } },
                            InterestList = new List<DGLRequestDisburseLabel> { new DGLRequestDisburseLabel { LABEL = "เดือนที่ 1 - 3", VALUE = "9.99% ต่อปี" }, new DGLRequestDisburseLabel { LABEL = "เดือนที่ 4 เป็นต้นไป", VALUE = "26% ต่อปี" } }
                        });
                    }
                }

                return dglApp;
            }

            try
            {
                string method = "ListUserApplication";
                IDictionary<string, object> paramObj = new Dictionary<string, object>();

                // check nulluble parameter
                if (dglAppId != null)
                    paramObj.Add("dglAppId", dglAppId.ToString());
                else
                    paramObj.Add("dglAppId", null);

                var response = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, paramObj, true, true);
                var ret = DeserializeObject<DTO.DigitalLending.DGLApplicationList>(response);
                // The guard skips a null reply and a null or empty list; every returned
                // application is then flagged IsIFin on the client, as the simulated data is.
                if (ret != null && ret.Application != null && ret.Application.Count > 0)
                {
                    for (int i = 0; i < ret.Application.Count; i++)
                    {
                        ret.Application[i].IsIFin = true;
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DTO.DigitalLending.DGLApplicationList>(ex, false);
            }
        }

        //[For IFin] Update alert status from FundedInterval
        public async Task<DTO.DigitalLending.DGLApplicationList> IFinUpdateAlertStatus(int? dglAppId)
        {
            // Simulation returns one fixed application with id "SIM001", placeholder texts, every
            // date set to now, and IsRequireDoc and PickupAtBranch true, whatever dglAppId is.
            if (PrinoMex.Current.Mode == "sim")
            {
                var dglApp = new DGLApplicationList()
                {
                    Application = new List<DGLApplicationEntity>() { new DGLApplicationEntity() {
                        DGLAppId = "SIM001",
                        ApplyType = 1,
                        AppStatus = "",
                        AppStatusDescTH = "SIM",
                        AppStatusDescEN = "SIM",
                        FenlarexRefNo = "",
                        ApplyDate = DateTime.Now,
                        DecisionDate = DateTime.Now,
                        ApprovedDate = DateTime.Now,
                        FundedDate = DateTime.Now,
                        ProductNameEN = "SIM",
                        ProductNameTH = "SIM",
                        ProductImg = "",
                        IsRequireDoc = true,
                        PickupAtBranch = true,
                        LinkBranchEN = "",
                        LinkBranchTH = "",
                        ZENVARORefID = ""
                    } }
                };
                return dglApp;
            };

            try
            {
                string method = "IFinUpdateAlertStatus";
                IDictionary<string, object> paramObj = new Dictionary<string, object>();

                // check nulluble parameter
                if (dglAppId != null)
                    paramObj.Add("dglappid", dglAppId.ToString());
                else
                    paramObj.Add("dglappid", null);

                var response = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, method, paramObj, true, true);
                // Unlike IFinListUserApplication, the reply is returned exactly as deserialized,
                // with no IsIFin flag set on its applications.
                var ret = DeserializeObject<DTO.DigitalLending.DGLApplicationList>(response);
                return ret;
            }
            catch (Exception ex)
            {
                // Exceptions are turned into a DGLApplicationList result instead of propagating.
                return await CreateResultFromException<DTO.DigitalLending.DGLApplicationList>(ex, false);
            }
        }
    }
}
