/*
 * Wraps the digital-lending backend calls for SyrorelConnection: each public method builds a
 * string dictionary whose "servicename" entry selects the operation, sends it through
 * SendRequestAsync to URL_DIGITALLENDING_SERVICE, and deserializes the text reply into the
 * expected result type. When PrinoMex.Current.Mode is "sim", most methods return hard-coded data
 * instead; UpdateDocumentStatus, DigitalLending_VerifyBarcode, the two disburse calls,
 * DigitalLending_GetDateNCB and CheckFlagDeeplinkUChoose have no such branch and always use the
 * network. Exceptions from sending or deserializing are caught and turned into a result of the
 * same type by CreateResultFromException, so callers check the returned object rather than
 * catching. The two bank-list methods keep their last good reply in instance fields and reuse it,
 * and two private helpers GZip-compress and decompress strings through a platform
 * ICompressionService.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Helpers;
using BrasaRex.Services;
using System.Net.Http;
using System.Net.Http.Formatting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns the user's digital-lending applications. In sim mode a non-null DGLAppId yields
        /// one fixed entry whatever its value, and null yields four mock entries; otherwise the id
        /// is forwarded as the "dglappid" argument and the service reply is deserialized.
        /// </summary>
        public async Task<DGLApplicationList> ListUserApplication(int? DGLAppId)
        {
            // The comparison is an exact, case-sensitive string match, so only the value "sim"
            // switches to mock data; "SIM" or "Sim" would take the live path.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Three mock document requirements, each with a code and Thai and English display
                // names, attached later to the personal-loan entries only.
                List<DocumentEntity> docList = new List<DocumentEntity>();
                docList.Add(new DocumentEntity() { DocCode = "DOC-001", DisplayNameTH = "บัตรประจำตัวประชาชน", DisplayNameEN = "ID Card No." });
                docList.Add(new DocumentEntity() { DocCode = "DOC-002", DisplayNameTH = "สลิปเงินเดือนล่าสุด", DisplayNameEN = "last salary payment slip" });
                docList.Add(new DocumentEntity() { DocCode = "DOC-003", DisplayNameTH = "สำเนาบัตรชีเงินฝาก", DisplayNameEN = "Saving account copied" });

                // Six mock loan reasons whose description and both names carry the same text.
                List<DGLPLoanReasonEntity> reasonList = new List<DGLPLoanReasonEntity>()
                {
                    new DGLPLoanReasonEntity { ReasonDesc = "เหตุผลที่ 1", NameTh = "เหตุผลที่ 1", NameEn = "เหตุผลที่ 1" },
                    new DGLPLoanReasonEntity { ReasonDesc = "เหตุผลที่ 2", NameTh = "เหตุผลที่ 2", NameEn = "เหตุผลที่ 2" },
                    new DGLPLoanReasonEntity { ReasonDesc = "เหตุผลที่ 3", NameTh = "เหตุผลที่ 3", NameEn = "เหตุผลที่ 3" },
                    new DGLPLoanReasonEntity { ReasonDesc = "เหตุผลที่ 4", NameTh = "เหตุผลที่ 4", NameEn = "เหตุผลที่ 4" },
                    new DGLPLoanReasonEntity { ReasonDesc = "เหตุผลที่ 5", NameTh = "เหตุผลที่ 5", NameEn = "เหตุผลที่ 5" },
                    new DGLPLoanReasonEntity { ReasonDesc = "เหตุผลที่ 6", NameTh = "เหตุผลที่ 6", NameEn = "เหตุผลที่ 6" },
                };

                // The entity properties take these wrapper types rather than bare lists, so the
                // lists are wrapped before use.
                DocumentList docs = new DocumentList() { Document = docList };
                DGLPLoanReasonList reasons = new DGLPLoanReasonList() { DGLPLoanReason = reasonList };

                // Application is created explicitly so the returned object always has a non-null
                // list, even though each branch below adds at least one entry.
                DGLApplicationList resultPLoan = new DGLApplicationList();
                resultPLoan.Application = new List<DGLApplicationEntity>();

                // Any non-null id takes this branch, e.g. 7 and 0 both produce the same single
                // entry with DGLAppId "03".
                if (DGLAppId != null)
                {
                    resultPLoan.Application.Add(new DGLApplicationEntity()
                    {
                        ProductNameTH = "เครดิตการ์ด",
                        ProductNameEN = "credit card",
                        ApplyDate = DateTime.Now,
                        FenlarexRefNo = "Fenlarex1234567890",
                        AppStatus = "pre-approved",
                        AppStatusDescEN = "Request Paperwork",
                        AppStatusDescTH = "ขอเอกสารเพิ่มเติม",
                        ApprovedDate = DateTime.Now,
                        ApplyType = 2,
                        DGLAppId = "03",
                        ZENVARORefID = "mock refid"
                    });
                }
                else
                {
                    // First of four list entries: status "undecision", IsRequireDoc true,
                    // DecisionDate today at midnight, and the document and reason lists attached.
                    resultPLoan.Application.Add(new DGLApplicationEntity()
                    {
                        ProductNameTH = "กรุงศรี ให้ยืม",
                        ProductNameEN = "Dalviro Personal loan",
                        ApplyDate = DateTime.Now,
                        FenlarexRefNo = "Fenlarex1234567890",
                        AppStatus = "undecision",
                        AppStatusDescEN = "Request Paperwork",
                        AppStatusDescTH = "ขอเอกสารเพิ่มเติม",
                        ApprovedDate = DateTime.Now,
                        DocumentList = docs,
                        DGLPLoanReasonList = reasons,
                        ApplyType = 1,
                        DGLAppId = "01",
                        IsRequireDoc = true,
                        DecisionDate = DateTime.Today
                    });
                    // Same product as the entry above but with status "pending", DGLAppId "02",
                    // and no IsRequireDoc or DecisionDate, so those stay at their defaults.
                    resultPLoan.Application.Add(new DGLApplicationEntity()
                    {
                        ProductNameTH = "กรุงศรี ให้ยืม",
                        ProductNameEN = "Dalviro Personal loan",
                        ApplyDate = DateTime.Now,
                        FenlarexRefNo = "Fenlarex1234567890",
                        AppStatus = "pending",
                        AppStatusDescEN = "Request Paperwork",
                        AppStatusDescTH = "ขอเอกสารเพิ่มเติม",
                        ApprovedDate = DateTime.Now,
                        DocumentList = docs,
                        DGLPLoanReasonList = reasons,
                        ApplyType = 1,
                        DGLAppId = "02"
                    });
                    // The two credit-card entries share DGLAppId "03" and differ only in
                    // AppStatus; neither has document or reason lists.
                    resultPLoan.Application.Add(new DGLApplicationEntity()
                    {
                        ProductNameTH = "เครดิตการ์ด",
                        ProductNameEN = "credit card",
                        ApplyDate = DateTime.Now,
                        FenlarexRefNo = "Fenlarex1234567890",
                        AppStatus = "pending",
                        AppStatusDescEN = "Request Paperwork",
                        AppStatusDescTH = "ขอเอกสารเพิ่มเติม",
                        ApprovedDate = DateTime.Now,
                        ApplyType = 2,
                        DGLAppId = "03"
                    });
                    resultPLoan.Application.Add(new DGLApplicationEntity()
                    {
                        ProductNameTH = "เครดิตการ์ด",
                        ProductNameEN = "credit card",
                        ApplyDate = DateTime.Now,
                        FenlarexRefNo = "Fenlarex1234567890",
                        AppStatus = "pre-approved",
                        AppStatusDescEN = "Request Paperwork",
                        AppStatusDescTH = "ขอเอกสารเพิ่มเติม",
                        ApprovedDate = DateTime.Now,
                        ApplyType = 2,
                        DGLAppId = "03"
                    });
                }

                return resultPLoan;
            }

            // Everything from building the arguments through deserializing sits in one try, so a
            // network failure and a malformed reply both end in the catch below.
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "listuserapplication");
                if (DGLAppId != null)
                {
                    args.Add("dglappid", DGLAppId.ToString());
                }
                else
                {
                    // The key is still added, with a null value, so the argument set has the same
                    // keys whether or not an id is given.
                    args.Add("dglappid", null);
                }
                // The two true flags are passed the same way by every call in this file.
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                DGLApplicationList result = this.DeserializeObject<DGLApplicationList>(temp);
                return result;
            }
            catch (Exception ex)
            {
                // Converts the exception into a DGLApplicationList so the method returns a value
                // instead of throwing; callers must inspect it for an error state.
                DGLApplicationList result = await this.CreateResultFromException<DGLApplicationList>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Sends the "updatealertstatus" request with the same optional "dglappid" handling as
        /// ListUserApplication and returns the application list the service sends back. In sim mode
        /// the argument is ignored and one fixed entry is returned.
        /// </summary>
        public async Task<DGLApplicationList> UpdateAlertStatus(int? DGLAppId)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The mock is built inside its own try so any exception during construction is
                // reported through the same CreateResultFromException path as a live failure.
                try
                {
                    var mocResult = new DGLApplicationList()
                    {
                        Application = new List<DGLApplicationEntity>(){
                            new DGLApplicationEntity(){
                                // Placeholder values: empty strings for status, reference, image
                                // and branch links, every date set to the current time, and both
                                // boolean flags true.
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
                            }
                        }
                    };
                    return mocResult;
                }
                catch (Exception ex)
                {
                    DGLApplicationList ex_result = await this.CreateResultFromException<DGLApplicationList>(ex, false);
                    return ex_result;
                }
            }
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "updatealertstatus");
                if (DGLAppId != null)
                {
                    args.Add("dglappid", DGLAppId.ToString());
                }
                else
                {
                    // As in ListUserApplication, a missing id still sends the key with a null
                    // value.
                    args.Add("dglappid", null);
                }
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                DGLApplicationList result = this.DeserializeObject<DGLApplicationList>(temp);
                return result;
            }
            catch (Exception ex)
            {
                DGLApplicationList result = await this.CreateResultFromException<DGLApplicationList>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Reports a document-status change for an application. There is no sim branch, so this
        /// always calls the service; branchNo, docReqId and refAppId are added as given, including
        /// null.
        /// </summary>
        public async Task<ResultEntity> UpdateDocumentStatus(int? DGLAppId, string branchNo, string docReqId, string refAppId)
        {
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "updatedocumentstatus");
                if (DGLAppId != null)
                {
                    args.Add("dglappid", DGLAppId.ToString());
                }
                else
                {
                    args.Add("dglappid", null);
                }
                args.Add("branchno", branchNo);
                args.Add("docreqid", docReqId);
                args.Add("refappid", refAppId);
                // The reply is read as a plain ResultEntity, so only its error code and message
                // fields are available to the caller.
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                ResultEntity result = this.DeserializeObject<ResultEntity>(temp);
                return result;
            }
            catch (Exception ex)
            {
                ResultEntity result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Asks the service to resend the application e-mail for a reference number to the given
        /// address. Sim mode returns a fixed success result immediately, with no delay.
        /// </summary>
        public async Task<ResultEntity> SendMail(string fenlarexRefNo, string emailAddress)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success" };
            }
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "zenvaro_resendemailapplication");
                // The reference number is sent under the key "bayrefno", not a key matching the
                // parameter name, so the service-side name must stay in sync with this string.
                args.Add("bayrefno", fenlarexRefNo);
                args.Add("emailaddress", emailAddress);
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                ResultEntity result = this.DeserializeObject<ResultEntity>(temp);
                return result;
            }
            catch (Exception ex)
            {
                ResultEntity result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Returns the bank list for the personal-loan flow: fixed data in sim mode, otherwise a
        /// cached copy if one is held, otherwise a fresh service call.
        /// </summary>
        public async Task<BankList> ListBankPLoan()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Mock data, mocking api [listbankploan]
                await Task.Delay(500);
                var result = new BankList()
                {
                    Bank = new List<BankEntity>()
                    {
                        new BankEntity()
                        {
                            // Mock entries leave BankABBR empty, so any display that relies on it
                            // shows nothing in sim mode.
                            BankCode = "025",
                            BankABBR = "",

                            BankNameEN = "Dalviro Bank",
                            BankNameTH = "ธนาคารกรุงศรีอยุธยา"
                        },
                        new BankEntity()
                        {
                            BankCode = "002",
                            BankABBR = "",

                            BankNameEN = "Bangkok Bank",
                            BankNameTH = "ธนาคารกรุงเทพ"
                        },
                        new BankEntity()
                        {
                            BankCode = "004",
                            BankABBR = "",

                            BankNameEN = "Kasikorn Bank",
                            BankNameTH = "ธนาคารกสิกรไทย"
                        },
                        new BankEntity()
                        {
                            BankCode = "006",
                            BankABBR = "",

                            BankNameEN = "Krung Thai Bank",
                            BankNameTH = "ธนาคารกรุงไทย"
                        },
                        new BankEntity()
                        {
                            BankCode = "073",
                            BankABBR = "",

                            BankNameEN = "Land and Houses Bank",
                            BankNameTH = "ธนาคารแลนด์ แอนด์ เฮ้าส์"
                        }
                    }
                };
                return result;
            }

            // The cache is used only when it holds at least one bank; a null field, a null Bank
            // list or an empty one all fall through to a new request. Sim mode returns before this
            // point, so it never reads or fills the cache.
            if (cachedBankListPLoan != null)
            {
                if (cachedBankListPLoan.Bank != null)
                {
                    if (cachedBankListPLoan.Bank.Count > 0)
                    {
                        return cachedBankListPLoan;
                    }
                }
            }
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "listbankploan");
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                BankList result = this.DeserializeObject<BankList>(temp);
                // Only a reply that is not an error and has at least one bank is stored; an error
                // or empty reply is still returned but left uncached, so the next call asks the
                // service again.
                if (!result.IsError())
                {
                    if (result.Bank != null)
                    {
                        if (result.Bank.Count > 0)
                        {
                            cachedBankListPLoan = result;
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // Exception results are never cached, for the same reason.
                BankList result = await this.CreateResultFromException<BankList>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Same flow as ListBankPLoan but with the "listbankaycap" service and its own cache field,
        /// so the two bank lists are fetched and cached independently.
        /// </summary>
        public async Task<BankList> ListBankZENVARO()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Mock data, mocking api [listbankaycap]
                await Task.Delay(500);
                var result = new BankList()
                {
                    Bank = new List<BankEntity>()
                    {
                        new BankEntity()
                        {
                            // All three mock entries share BankCode "025" and are told apart only
                            // by BankIName, so code that looks banks up by BankCode cannot
                            // distinguish them in sim mode.
                            BankCode = "025",
                            BankABBR = "",
                            BankIName = "SCB",

                            BankNameEN = "SCB",
                            BankNameTH = "SCB"
                        },
                        new BankEntity()
                        {
                            BankCode = "025",
                            BankABBR = "",
                            BankIName = "TMB",

                            BankNameEN = "TMB",
                            BankNameTH = "TMB"
                        },
                        new BankEntity()
                        {
                            BankCode = "025",
                            BankABBR = "",
                            BankIName = "KBANK",

                            BankNameEN = "KBANK",
                            BankNameTH = "KBANK"
                        }
                    }
                };
                return result;
            }

            // Same three-step check as the loan cache: non-null, non-null list, at least one bank.
            if(cachedBankListZENVARO != null)
            {
                if(cachedBankListZENVARO.Bank != null)
                {
                    if(cachedBankListZENVARO.Bank.Count > 0)
                    {
                        return cachedBankListZENVARO;
                    }
                }
            }
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "listbankaycap");
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                BankList result = this.DeserializeObject<BankList>(temp);
                // Caches only a successful, non-empty reply, leaving errors to be retried on the
                // next call.
                if(!result.IsError())
                {
                    if(result.Bank != null)
                    {
                        if(result.Bank.Count > 0)
                        {
                            cachedBankListZENVARO = result;
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                BankList result = await this.CreateResultFromException<BankList>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Checks a scanned barcode for an application and returns the notification-alert entity
        /// the service replies with. The customer id comes from this connection's CustomerID rather
        /// than from a parameter, so it reflects whichever customer this instance holds. No sim
        /// branch.
        /// </summary>
        public async Task<DGLNotificationAlertEntity> DigitalLending_VerifyBarcode(string barcode, string dglAppId)
        {
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "dglverifybarcode");
                args.Add("custid", this.CustomerID);
                args.Add("barcode", barcode);
                // This key is written "dglAppId" with a capital A, while the other methods here
                // send "dglappid".
                args.Add("dglAppId", dglAppId);
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                DGLNotificationAlertEntity result = this.DeserializeObject<DGLNotificationAlertEntity>(temp);
                return result;
            }
            catch (Exception ex)
            {
                DGLNotificationAlertEntity result = await this.CreateResultFromException<DGLNotificationAlertEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Sends the "PreRequestDisburse" request for one application record and returns the plain
        /// result; no sim branch.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_PreRequestDisburse(string appRecordId)
        {
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "PreRequestDisburse");
                args.Add("apprecordid", appRecordId);
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                ResultEntity result = this.DeserializeObject<ResultEntity>(temp);
                return result;
            }
            catch (Exception ex)
            {
                ResultEntity result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Sends the "ConfirmRequestDisburse" request with the one-time password, record id and
        /// barcode. No sim branch.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_ConfirmRequestDisburse(string otpPassword, string appRecordId, string barcode, string ref4 = null, string ref5 = null)
        {
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "ConfirmRequestDisburse");
                args.Add("otppassword", otpPassword);
                args.Add("apprecordid", appRecordId);
                args.Add("barcode", barcode);
                // ref4 and ref5 default to null and their keys are always added, so omitting them
                // sends null values rather than leaving the keys out.
                args.Add("ref4", ref4);
                args.Add("ref5", ref5);
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                ResultEntity result = this.DeserializeObject<ResultEntity>(temp);
                return result;
            }
            catch (Exception ex)
            {
                ResultEntity result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Uploads one document image for an application. In sim mode it waits one second and
        /// reports success without encoding or sending anything; otherwise the bytes are
        /// Base64-encoded and sent with the document metadata.
        /// </summary>
        public async Task<ResultEntity> DGLSaveAppImage(int applyType, string refAppId, int DGLAppId, string CitizenId, string docTypeId, string docCode, string fileName, byte[] fileBytes, string fileType, int Sequence)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success" };
            }
            try
            {
                // Stays null when no bytes are given, so the "filebytes" key is still sent, with a
                // null value.
                string base64filebytes = null;
                if (fileBytes != null)
                {
                    // Base64 turns every 3 bytes into 4 characters, so a 3000-byte image becomes a
                    // 4000-character string inside the request arguments.
                    base64filebytes = Convert.ToBase64String(fileBytes);
                }
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "dglsaveappimage");
                // The "#0" format always writes at least one digit with no separators, e.g. 0
                // gives "0" and 12 gives "12".
                args.Add("applytype", applyType.ToString("#0"));
                args.Add("refappid", refAppId);
                // DGLAppId is a non-nullable int in this method, so it always has a value, unlike
                // the int? parameters above.
                args.Add("dglappid", DGLAppId.ToString());
                args.Add("citizenid", CitizenId);
                args.Add("doctypeid", docTypeId);
                args.Add("doccode", docCode);
                args.Add("filename", fileName);
                args.Add("filebytes", base64filebytes);
                args.Add("filetype", fileType);
                args.Add("sequence", Sequence.ToString());
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                ResultEntity result = this.DeserializeObject<ResultEntity>(temp);
                return result;
            }
            catch (Exception ex)
            {
                ResultEntity result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Deletes a named document image from an application; sim mode waits one second and
        /// returns success.
        /// </summary>
        public async Task<ResultEntity> DGLDeleteDocImage(string refAppId, int DGLAppId, string fileName)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity() { ErrorCode = "0000", ErrorMessage = "Success" };
            }
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "dgldeletedocimage");
                args.Add("refappid", refAppId);
                args.Add("dglappid", DGLAppId.ToString());
                args.Add("filename", fileName);
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                ResultEntity result = this.DeserializeObject<ResultEntity>(temp);
                return result;
            }
            catch (Exception ex)
            {
                ResultEntity result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Lists the attached images for one document request. In sim mode it returns an empty,
        /// non-null attachment list after one second, so callers can iterate without a null check.
        /// </summary>
        public async Task<DGLAttachmentList> DGLListDocImage(string refAppId, string docReqId, string docCode)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new DGLAttachmentList() { Attachment = new List<DGLAttachmentEntity>() };
            }
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "dgllistdocimage");
                args.Add("refappid", refAppId);
                args.Add("docreqid", docReqId);
                args.Add("doccode", docCode);
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                DGLAttachmentList result = this.DeserializeObject<DGLAttachmentList>(temp);
                return result;
            }
            catch (Exception ex)
            {
                DGLAttachmentList result = await this.CreateResultFromException<DGLAttachmentList>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Reverses DGL_GZipCompress for text: Base64-decodes the input, GZip-decompresses it
        /// through the platform ICompressionService and reads the result as UTF-8. On any failure,
        /// such as input that is not Base64, it returns the input unchanged, so callers cannot tell
        /// a decompressed reply from an untouched one.
        /// </summary>
        private string DGL_GZipDecompress(string responseString64)
        {
            try
            {
                byte[] gZIPBytes = Convert.FromBase64String(responseString64);
                using (MemoryStream memoryStreamOutput = new MemoryStream())
                {
                    using (MemoryStream memoryStreamInput = new MemoryStream(gZIPBytes))
                    {
                        // The inner using disposes the input stream once decompression has written
                        // into the output stream, which stays open for the read below.
                        DependencyService.Get<ICompressionService>().GZipDecompress(memoryStreamInput, memoryStreamOutput);
                    }
                    // ToArray copies the whole buffer regardless of the stream position left after
                    // writing.
                    byte[] outputBytes = memoryStreamOutput.ToArray();
                    return Encoding.UTF8.GetString(outputBytes, 0, outputBytes.Length);
                }
            }
            catch (Exception)
            {
                // The exception is dropped and the original string is passed back as if it were
                // the result.
                return responseString64;
            }
        }

        /// <summary>
        /// Encodes the string as UTF-8 and GZip-compresses it through the platform
        /// ICompressionService. If compression fails, it returns the uncompressed UTF-8 bytes, so
        /// the output may or may not be compressed.
        /// </summary>
        private byte[] DGL_GZipCompress(string str)
        {
            try
            {
                using (MemoryStream memoryStreamOutput = new MemoryStream())
                {
                    using (MemoryStream memoryStreamInput = new MemoryStream(Encoding.UTF8.GetBytes(str)))
                    {
                        // The service is looked up on each call, so whichever ICompressionService
                        // is registered at that time is the one used.
                        DependencyService.Get<ICompressionService>().GZipCompress(memoryStreamInput, memoryStreamOutput);
                    }
                    return memoryStreamOutput.ToArray();
                }
            }
            catch (Exception)
            {
                return Encoding.UTF8.GetBytes(str);
            }
        }

        /// <summary>
        /// Asks the service to check a phone number's format. In sim mode it returns a new
        /// ResultEntity with no fields set after one second, unlike the sim results above that set
        /// ErrorCode "0000".
        /// </summary>
        public async Task<ResultEntity> CheckFormatPhoneNumber(string phoneNumber)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity();
            }
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "checkformatphonenumber");
                args.Add("phonenumber", phoneNumber);
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                ResultEntity result = this.DeserializeObject<ResultEntity>(temp);
                return result;
            }
            catch (Exception ex)
            {
                ResultEntity result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Requests "getdatedisplayncb" with no arguments besides the service name and returns the
        /// plain result; no sim branch.
        /// </summary>
        public async Task<ResultEntity> DigitalLending_GetDateNCB()
        {
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "getdatedisplayncb");
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                ResultEntity result = this.DeserializeObject<ResultEntity>(temp);
                return result;
            }
            catch (Exception ex)
            {
                ResultEntity result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }

        /// <summary>
        /// Requests "checkflagdeeplinkuchoose" with no other arguments and returns the plain
        /// result, so callers read the flag from the ResultEntity fields; no sim branch.
        /// </summary>
        public async Task<ResultEntity> CheckFlagDeeplinkUChoose()
        {
            try
            {
                IDictionary<string, string> args = new Dictionary<string, string>();
                args.Add("servicename", "checkflagdeeplinkuchoose");
                string temp = await SendRequestAsync(URL_DIGITALLENDING_SERVICE, args, true, true);
                ResultEntity result = this.DeserializeObject<ResultEntity>(temp);
                return result;
            }
            catch (Exception ex)
            {
                ResultEntity result = await this.CreateResultFromException<ResultEntity>(ex, false);
                return result;
            }
        }
    }
}
