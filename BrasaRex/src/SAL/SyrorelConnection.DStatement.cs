/*
 * Wraps the dStatement and new-customer e-signature backend commands as async methods on the
 * partial SyrorelConnection class. Each method first checks PrinoMex.Current.Mode: in "sim" mode
 * it waits 300 ms and returns canned data without touching the network. Otherwise it puts its
 * arguments into a string-keyed dictionary and passes it, with a command name and a service URL,
 * to SendJsonRequestAsync. It then turns the JSON reply into the expected type with
 * DeserializeObject. Any exception in that path is handed to CreateResultFromException, which
 * supplies the return value instead of letting the exception reach the caller.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region NDID DSTATEMENT

        /// <summary>
        /// Asks the dStatement service, with the ListAccountDStatement command, for the accounts
        /// linked to idpRefNo and returns them as an AccountList.
        /// </summary>
        public async Task<AccountList> DStatementAccountList(string idpRefNo)
        {
            // Simulation mode makes no request. The 300 ms delay keeps the awaited task truly
            // asynchronous, so callers run the same continuation path they would against the
            // server.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The canned list repeats account number 7771777779 three times and leaves AccType
                // at its default for four of the six entries.
                return new AccountList()
                {
                    Account = new List<AccountEntity>(){
                        new AccountEntity(){AccNickName="",AccNo="7771777778",AccType=AccountType.eSaving},
                        new AccountEntity(){AccNickName="",AccNo="7771777779",AccType=AccountType.EWallet},
                        new AccountEntity(){AccNickName="ทดสอบ3",AccNo="7771777779"},
                        new AccountEntity(){AccNickName="ทดสอบ4",AccNo="7771777779"},
                        new AccountEntity(){AccNickName="ทดสอบ5",AccNo="7771777780"},
                        new AccountEntity(){AccNickName="ทดสอบ6",AccNo="7771777781"}                 
                        }
                };
            }

            try
            {
                string Command = "ListAccountDStatement";
                // The dictionary keys are passed unchanged to SendJsonRequestAsync together with
                // the command name.
                IDictionary<string, object> obj = new Dictionary<string, object>();
                obj.Add("reference_id", idpRefNo);
                string requestResult = await SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, Command, obj, true, true);
                // If the reply cannot be turned into an AccountList and DeserializeObject throws,
                // that exception is caught by the handler below like a network failure.
                return DeserializeObject<AccountList>(requestResult);
            }
            catch (Exception ex)
            {
                // Failures come back as an AccountList built by CreateResultFromException, not as
                // an exception. Callers must therefore inspect the returned object rather than
                // wrap the call in try/catch.
                return await CreateResultFromException<AccountList>(ex, false);
            }
        }

        /// <summary>
        /// Submits the selected accounts together with the user's accept or decline decision for
        /// referenceID, using the ValidateStatementAndSubmit command.
        /// </summary>
        public async Task<ResultEntity> DStatementRequestAccount(string referenceID, List<DstatementAccountEntity> dstatementAccounts, bool acceptRequest)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The simulated result has Result set to false, so in sim mode callers follow
                // whatever branch they take for an unsuccessful ResultEntity.
                return new ResultEntity() { Result = false, ResultID = "123456" };
            }

            try
            {
                string Command = "ValidateStatementAndSubmit";
                IDictionary<string, object> obj = new Dictionary<string, object>();
                obj.Add("reference_id", referenceID);
                // The list goes into the dictionary as an object, so how it is serialized is left
                // to SendJsonRequestAsync.
                obj.Add("dstatementAccounts", dstatementAccounts);
                obj.Add("acceptRequest", acceptRequest);
                string requestResult = await SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, Command, obj, true, true);
                return DeserializeObject<ResultEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Loads the pending request details for a dStatement reference with the
        /// SelectBankStatement command and returns them as an IDPEntity.
        /// </summary>
        public async Task<IDPEntity> SelectApproveStatement(string dStatementRefNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // Sample request: the RequestParams booking window spans the last 15 minutes, and
                // the customer data fills both the Thai and English name fields.
                return new IDPEntity()
                {
                    BankCode = "002",
                    BankName = "ธนาคารกรุงเทพ",
                    request_name = "นายสมชาย ใจดี",
                    request_identifier = "1234567891011",
                    request_message = "ท่านได้รับคำขอเพื่อยืนยันตัวตน และขอ dStatement จาก ธนาคาร SCB โปรดทำรายการภายใน 60 นาที หมายเลขอ้างอิง Ref : ABCMK1234689789",
                    request_ial = 2.3,
                    reference_number = "ABCMK1213456789",
                    RequestDate = DateTime.Now,
                    ServiceMessageList = new List<string>() { "ชื่อ-นามสกุล", "วันเดือนปีเกิด", "หมายเลขบัตรประชาชน" },
                    TotalPayment = "45 บาท/บัญชี",
                    RequestParams = new RequestParamsEntity()
                    {
                        request_name = "นายสมชาย ใจดี",
                        request_message = "",
                        fromBookingDateTime = DateTime.Now.AddMinutes(-15),
                        toBookingDateTime = DateTime.Now,
                        language = "th",
                        auxiliaryReferenceId = "RP11111111111111111111"
                    },
                    DataCustInfo = new OpenAccountKycEntity()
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
                        IDCardAddressFull = "เลขที่ 1 อาคารตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                        ContactAddressFull = "เลขที่ 1 อาคารตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                        OfficeAddressFull = "เลขที่ 1 อาคารตัวอย่าง ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพ 10000",
                        GenderText = "ชาย",
                        MaritalStatusText = "โสด",
                        IncomeRangeText = "1,000,000-3,000,000",
                        OccupationText = "นักแสดง",
                        OptionText = "Y"
                    }
                };
            }

            try
            {
                string Command = "SelectBankStatement";
                IDictionary<string, object> obj = new Dictionary<string, object>();
                obj.Add("reference_id", dStatementRefNo);
                // The status is fixed to "pending", so this call only ever asks for pending
                // requests. page_index and page_size are sent as the strings "-1", not as numbers.
                obj.Add("status", "pending");
                obj.Add("page_index", "-1");
                obj.Add("page_size", "-1");
                string requestResult = await SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, Command, obj, true, true);
                return DeserializeObject<IDPEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<IDPEntity>(ex, false);
            }
        }

        /// <summary>
        /// Fetches the transfer details for RefID with the PreTranferDStatement command and returns
        /// them as a PreTranferDStatementEntity.
        /// </summary>
        public async Task<PreTranferDStatementEntity> PreTranferDStatement(string RefID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The canned booking window runs from two days before now to two days after now.
                // Both marketing names hold the same Thai text.
                return new PreTranferDStatementEntity()
                {
                    company_code = "014",
                    fromAccountNM = "นายสมชาย ใจดี",
                    marketing_name_th = "ธนาคารตัวอย่าง จำกัด",
                    marketing_name_en = "ธนาคารตัวอย่าง จำกัด",
                    language = "TH",
                    CreatedDate = DateTime.Now,
                    request_message = null,
                    toBookingDateTime = DateTime.Now.AddDays(2),
                    fromBookingDateTime = DateTime.Now.AddDays(-2),
                    Service_Request_Id = "EEEEEEEEEEEEE12345678",
                    statementId = "ABCMK123456789",
                    service_Id = "12345789556",
                    account = new List<PreTranferDStatementAcc>()
                    {
                        new PreTranferDStatementAcc()
                        {
                            // The two sample accounts are identical, so any code that keys on
                            // accNo sees a duplicate.
                            accName="นายสมชาย ใจดี",
                            accNo="1234567890",
                            accType=AccountType.eSaving
                        },
                        new PreTranferDStatementAcc()
                        {
                            accName="นายสมชาย ใจดี",
                            accNo="1234567890",
                            accType=AccountType.eSaving
                        },
                    }
                };
            }

            try
            {
                string Command = "PreTranferDStatement";
                IDictionary<string, object> obj = new Dictionary<string, object>();
                obj.Add("reference_id", RefID);
                string requestResult = await SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, Command, obj, true, true);
                return DeserializeObject<PreTranferDStatementEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<PreTranferDStatementEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends only acceptFlag with the ActionConsentDStatement command. No reference is put into
        /// this request.
        /// </summary>
        public async Task<ResultEntity> ActionConsentDStatement(bool acceptFlag)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // This is the only simulated ResultEntity here that sets ConfirmFlow, in this case
                // to 1. Result is still false.
                return new ResultEntity() { Result = false, ResultID = "123456", ConfirmFlow = 1 };
            }

            try
            {
                string Command = "ActionConsentDStatement";
                IDictionary<string, object> obj = new Dictionary<string, object>();
                obj.Add("acceptFlag", acceptFlag);
                string requestResult = await SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, Command, obj, true, true);
                return DeserializeObject<ResultEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Cancels the dStatement request identified by RefNo. It differs from ConfirmDStatement
        /// below only in the command name it sends.
        /// </summary>
        public async Task<ResultEntity> CancelDStatement(string RefNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity() { Result = false, ResultID = "123456" };
            }

            try
            {
                string Command = "CancelDStatement";
                IDictionary<string, object> obj = new Dictionary<string, object>();
                // The key is reference_id, the same name the other dStatement commands use for
                // their reference.
                obj.Add("reference_id", RefNo);
                string requestResult = await SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, Command, obj, true, true);
                return DeserializeObject<ResultEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Confirms the dStatement request identified by RefNo, using the same request shape as
        /// CancelDStatement.
        /// </summary>
        public async Task<ResultEntity> ConfirmDStatement(string RefNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The simulated confirmation reports Result false, the same as the simulated
                // cancellation.
                return new ResultEntity() { Result = false, ResultID = "123456" };
            }

            try
            {
                string Command = "ConfirmDStatement";
                IDictionary<string, object> obj = new Dictionary<string, object>();
                obj.Add("reference_id", RefNo);
                string requestResult = await SendJsonRequestAsync(URL_NDID_DSTATEMENT_SERVICE, Command, obj, true, true);
                return DeserializeObject<ResultEntity>(requestResult);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        #endregion

        #region E-SIGNATURE NEWCUSTOMER

        /// <summary>
        /// Requests a transaction ID from the new-customer e-signature service, which is a separate
        /// URL from the dStatement commands above.
        /// </summary>
        public async Task<ResultEntity> NewESignatureGetTransactionID()
        {

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // Unlike the dStatement simulations, this canned result reports success: Result is
                // true and ErrorCode is "0000".
                return new ResultEntity() { Result = true, ResultID = "123456", ErrorCode = "0000" };
            }

            try
            {
                string Command = "NewESignatureGetTransactionID";

                // This command takes no parameters, but an empty dictionary is still passed so the
                // call has the same shape as the others.
                IDictionary<string, object> obj = new Dictionary<string, object>();

                string requestResult = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, Command, obj, true, true);
                return DeserializeObject<ResultEntity>(requestResult);
            }
            catch (Exception ex)
            {
                // Failures are converted to a ResultEntity here in the same way as in the
                // dStatement methods.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
            finally
            {
            }
        }
        #endregion
    }
}
