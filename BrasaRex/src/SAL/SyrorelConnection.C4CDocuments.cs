/*
 * Calls a remote JSON service for digital lending steps: listing accounts, checking whether an
 * account is active, listing required documents, uploading and deleting document images, deleting
 * a draft, and getting and checking reference and OTP values. Each public method either returns a
 * hard-coded JSON payload in a simulation mode or builds a dictionary of named parameters. It then
 * sends that dictionary to URL_DGL_AUTO_SERVICE through SendJsonRequestAsync, using an operation
 * name as the accept type, and deserializes the reply into a DTO. Exceptions in the live path are
 * turned into a result by CreateResultFromException rather than thrown. The account list is also
 * kept in the shared field cashedC4CAccountList so later calls can reuse it.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Net.Http.Headers;
using BrasaRex.DTO;
using BrasaRex.UIDialog;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.AplsBreNTB;
using BrasaRex.DTO.KECEmail;
using BrasaRex.DTO.KoneksiImage;
using BrasaRex.DTO.AplsBreTCG;
using System.Dynamic;
using BrasaRex.DTO.OperatorPayment;
using BrasaRex.DTO.AutoLoan;
using BrasaRex.DTO.AplsBreCFS;
using BrasaRex.Model;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns the user's account list by checking three sources in order: the simulated
        /// payload, then the cached list, then the service. Because the mode check comes first,
        /// simulation mode neither reads nor fills the cache.
        /// </summary>
        public async Task<AccountList> C4CListAccount()
        {
            // The mode is compared with the exact text "sim" using ordinary string equality, which
            // is case-sensitive, so a mode such as "Sim" falls through to the cache and the live
            // service.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The canned result arrives only after a one-second pause, so the caller waits the
                // way it would for a network reply.
                await Task.Delay(1000);
                // The canned reply is a full AccountList JSON document holding three entries in
                // the Account array, with IsError false at both the list and entry level.
                string accountListSimResult =
            @"{""Account"":[{""AccID"":649071,""CustID"":""demo_user01"",""AccountManageType"":1,""AccGroup"":1,""PrimaryAcc"":true,""BankCode"":""025"",""AccNo"":""0011111022"",""AccType"":1,""AccNickName"":null,""AccName"":""NAME LINE 1 00011111022000"",""AccNameEN"":null,""LedgerBal"":0.00,""AvailBal"":0.00,""AccDetail"":null,""ToSMS"":null,""ToEmail"":null,""AccStatus"":1,""VipCode"":null,""OrgID"":null,""BusinessID"":null,""StatementList"":null,""MutualFundList"":null,""AutoLoanList"":null,""SecuritiesList"":null,""EmbossedName"":null,""CardExpiredDate"":null,""CreditLimit"":0.00,""AvailCreditLimit"":0.00,""IsLoanCard"":null,""CardLoanAvaiLimit"":null,""CardLoanBalance"":null,""BillerCode"":null,""CreditUse"":0.00,""MinimumPayment"":0.00,""AmountLastPayment"":0.00,""CardNameEN"":null,""CardNameTH"":null,""CardRank"":null,""IssueDate"":null,""StmDate"":null,""DueDate"":null,""IsOverDue"":null,""CardPoint"":null,""CardCash"":null,""BlockCode"":null,""BlockCode1"":null,""BlockCode2"":null,""OutstandingPrincipal"":0.00,""LoanLimit"":0.00,""Interest"":0.00,""Reserve"":0.00,""Reserve2"":0.00,""LoanPeriod"":0,""ScheduledDate"":null,""NextPaymentDate"":null,""TranRefCode"":null,""RequestID"":null,""OTP"":null,""IsVerify"":false,""CorpAccount"":null,""UserID"":null,""AccSubType"":null,""CashLimit"":null,""PaymentDateStr"":null,""DateLastPayment"":null,""OutstandingBalance"":null,""MinimumAmountDue"":null,""CardCreditLimit"":null,""CashCreditLimit"":null,""CardCurrentBalance"":null,""CashCurrentBalance"":null,""CardCreditLeft"":null,""CashCreditLeft"":null,""CardCitizenID"":null,""SellAccNo"":null,""SellAccName"":null,""SellAccAvailBal"":0.00,""ShareFlagBill"":null,""ShareFlagUnBill"":null,""ShareBalanceBill"":null,""ShareBalanceUnBill"":null,""isOaAcc"":null,""CurrencyCode"":null,""ImagePath"":null,""IsJointAccount"":null,""IsFCD"":null,""ZENVAROTranfers"":null,""CardNumber"":null,""AvailExchangeBal"":0.00,""DerivativesBal"":0.00,""EquityBal"":0.00,""AccTypeNameTH"":null,""AccTypeNameEN"":null,""AccTypeDesc"":null,""BranchCode"":null,""BranchNameEN"":null,""BranchName"":null,""LoanType"":0,""IsHeLocAccount"":null,""BankABBR"":null,""TheOneCardNumber"":null,""TheOneBalancePoints"":null,""TheOneExpiringDate"":null,""TheOneExpiringPoints"":null,""TheOneTotalPoint"":null,""ShareFlagKFC"":null,""IsPromptPay"":false,""Channel"":1,""ListCardZENVARO"":null,""MF_ACC_STATUS"":1,""MFStatusMessageTH"":null,""MFStatusMessageEN"":null,""StatementDate"":null,""PreviousBillDate"":null,""ContractDate"":null,""CurrentMaturity"":null,""ServiceCode"":null,""ACRef1"":null,""TotalBalanceDue"":null,""PrevTotalBalanceDue"":null,""PayOff"":null,""CollectionFee"":null,""FeesDue"":null,""FlagLoadDataLoan"":""00"",""CreatedBy"":""0011111022"",""CreatedDate"":""2018-08-20T13:57:36.39"",""UpdatedBy"":""demo_user01"",""UpdatedDate"":""2019-07-18T18:35:41.15"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""AccID"":649072,""CustID"":""demo_user01"",""AccountManageType"":1,""AccGroup"":1,""PrimaryAcc"":false,""BankCode"":null,""AccNo"":""2991974580"",""AccType"":1,""AccNickName"":""บช มีแต่ได้"",""AccName"":null,""AccNameEN"":null,""LedgerBal"":0.00,""AvailBal"":0.00,""AccDetail"":null,""ToSMS"":null,""ToEmail"":null,""AccStatus"":1,""VipCode"":null,""OrgID"":null,""BusinessID"":null,""StatementList"":null,""MutualFundList"":null,""AutoLoanList"":null,""SecuritiesList"":null,""EmbossedName"":null,""CardExpiredDate"":null,""CreditLimit"":0.00,""AvailCreditLimit"":0.00,""IsLoanCard"":null,""CardLoanAvaiLimit"":null,""CardLoanBalance"":null,""BillerCode"":null,""CreditUse"":0.00,""MinimumPayment"":0.00,""AmountLastPayment"":0.00,""CardNameEN"":null,""CardNameTH"":null,""CardRank"":null,""IssueDate"":null,""StmDate"":null,""DueDate"":null,""IsOverDue"":null,""CardPoint"":null,""CardCash"":null,""BlockCode"":null,""BlockCode1"":null,""BlockCode2"":null,""OutstandingPrincipal"":0.00,""LoanLimit"":0.00,""Interest"":0.00,""Reserve"":0.00,""Reserve2"":0.00,""LoanPeriod"":0,""ScheduledDate"":null,""NextPaymentDate"":null,""TranRefCode"":null,""RequestID"":null,""OTP"":null,""IsVerify"":false,""CorpAccount"":null,""UserID"":null,""AccSubType"":null,""CashLimit"":null,""PaymentDateStr"":null,""DateLastPayment"":null,""OutstandingBalance"":null,""MinimumAmountDue"":null,""CardCreditLimit"":null,""CashCreditLimit"":null,""CardCurrentBalance"":null,""CashCurrentBalance"":null,""CardCreditLeft"":null,""CashCreditLeft"":null,""CardCitizenID"":null,""SellAccNo"":null,""SellAccName"":null,""SellAccAvailBal"":0.00,""ShareFlagBill"":null,""ShareFlagUnBill"":null,""ShareBalanceBill"":null,""ShareBalanceUnBill"":null,""isOaAcc"":null,""CurrencyCode"":null,""ImagePath"":null,""IsJointAccount"":false,""IsFCD"":false,""ZENVAROTranfers"":null,""CardNumber"":null,""AvailExchangeBal"":0.00,""DerivativesBal"":0.00,""EquityBal"":0.00,""AccTypeNameTH"":null,""AccTypeNameEN"":null,""AccTypeDesc"":null,""BranchCode"":null,""BranchNameEN"":null,""BranchName"":null,""LoanType"":0,""IsHeLocAccount"":null,""BankABBR"":null,""TheOneCardNumber"":null,""TheOneBalancePoints"":null,""TheOneExpiringDate"":null,""TheOneExpiringPoints"":null,""TheOneTotalPoint"":null,""ShareFlagKFC"":null,""IsPromptPay"":false,""Channel"":1,""ListCardZENVARO"":null,""MF_ACC_STATUS"":1,""MFStatusMessageTH"":null,""MFStatusMessageEN"":null,""StatementDate"":null,""PreviousBillDate"":null,""ContractDate"":null,""CurrentMaturity"":null,""ServiceCode"":null,""ACRef1"":null,""TotalBalanceDue"":null,""PrevTotalBalanceDue"":null,""PayOff"":null,""CollectionFee"":null,""FeesDue"":null,""FlagLoadDataLoan"":""00"",""CreatedBy"":""sa_keyin"",""CreatedDate"":""2019-02-26T16:18:39.31"",""UpdatedBy"":""sa_keyin"",""UpdatedDate"":""2019-02-26T16:18:39.31"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""AccID"":648646,""CustID"":""demo_user01"",""AccountManageType"":1,""AccGroup"":1,""PrimaryAcc"":false,""BankCode"":""025"",""AccNo"":""7771654190"",""AccType"":1,""AccNickName"":null,""AccName"":null,""AccNameEN"":null,""LedgerBal"":0.00,""AvailBal"":0.00,""AccDetail"":null,""ToSMS"":null,""ToEmail"":null,""AccStatus"":1,""VipCode"":null,""OrgID"":null,""BusinessID"":null,""StatementList"":null,""MutualFundList"":null,""AutoLoanList"":null,""SecuritiesList"":null,""EmbossedName"":null,""CardExpiredDate"":null,""CreditLimit"":0.00,""AvailCreditLimit"":0.00,""IsLoanCard"":null,""CardLoanAvaiLimit"":null,""CardLoanBalance"":null,""BillerCode"":null,""CreditUse"":0.00,""MinimumPayment"":0.00,""AmountLastPayment"":0.00,""CardNameEN"":null,""CardNameTH"":null,""CardRank"":null,""IssueDate"":null,""StmDate"":null,""DueDate"":null,""IsOverDue"":null,""CardPoint"":null,""CardCash"":null,""BlockCode"":null,""BlockCode1"":null,""BlockCode2"":null,""OutstandingPrincipal"":0.00,""LoanLimit"":0.00,""Interest"":0.00,""Reserve"":0.00,""Reserve2"":0.00,""LoanPeriod"":0,""ScheduledDate"":null,""NextPaymentDate"":null,""TranRefCode"":null,""RequestID"":null,""OTP"":null,""IsVerify"":false,""CorpAccount"":null,""UserID"":null,""AccSubType"":null,""CashLimit"":null,""PaymentDateStr"":null,""DateLastPayment"":null,""OutstandingBalance"":null,""MinimumAmountDue"":null,""CardCreditLimit"":null,""CashCreditLimit"":null,""CardCurrentBalance"":null,""CashCurrentBalance"":null,""CardCreditLeft"":null,""CashCreditLeft"":null,""CardCitizenID"":null,""SellAccNo"":null,""SellAccName"":null,""SellAccAvailBal"":0.00,""ShareFlagBill"":null,""ShareFlagUnBill"":null,""ShareBalanceBill"":null,""ShareBalanceUnBill"":null,""isOaAcc"":null,""CurrencyCode"":null,""ImagePath"":null,""IsJointAccount"":null,""IsFCD"":null,""ZENVAROTranfers"":null,""CardNumber"":null,""AvailExchangeBal"":0.00,""DerivativesBal"":0.00,""EquityBal"":0.00,""AccTypeNameTH"":null,""AccTypeNameEN"":null,""AccTypeDesc"":null,""BranchCode"":null,""BranchNameEN"":null,""BranchName"":null,""LoanType"":0,""IsHeLocAccount"":null,""BankABBR"":null,""TheOneCardNumber"":null,""TheOneBalancePoints"":null,""TheOneExpiringDate"":null,""TheOneExpiringPoints"":null,""TheOneTotalPoint"":null,""ShareFlagKFC"":null,""IsPromptPay"":false,""Channel"":1,""ListCardZENVARO"":null,""MF_ACC_STATUS"":1,""MFStatusMessageTH"":null,""MFStatusMessageEN"":null,""StatementDate"":null,""PreviousBillDate"":null,""ContractDate"":null,""CurrentMaturity"":null,""ServiceCode"":null,""ACRef1"":null,""TotalBalanceDue"":null,""PrevTotalBalanceDue"":null,""PayOff"":null,""CollectionFee"":null,""FeesDue"":null,""FlagLoadDataLoan"":""00"",""CreatedBy"":""Script"",""CreatedDate"":""2019-01-09T13:03:21.357"",""UpdatedBy"":""demo_user01"",""UpdatedDate"":""2019-02-22T13:15:57.403"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}],""CustInfo"":null,""IsLoadPortfolio"":false,""IsChangeDisplayAccount"":false,""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}";
                // The canned text goes through the same DeserializeObject call as a live reply, so
                // a change to the AccountList shape affects both paths alike.
                return DeserializeObject<AccountList>(accountListSimResult);
            }

            // Any non-null cached list is returned at once with no request. This method holds no
            // expiry or refresh logic, so the cached accounts stay as they were when first stored.
            if (this.cashedC4CAccountList != null)
            {
                return cashedC4CAccountList;
            }

            try
            {
                // The accept type names the service operation. The text must match what the
                // service expects exactly.
                string acceptType = "ListAccount";
                // The dictionary is left empty, so the request carries no parameters of its own.
                var data = new System.Collections.Generic.Dictionary<string, object>();
                // Every call in this file passes true for both trailing flags of
                // SendJsonRequestAsync.
                var result = await this.SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, acceptType, data, true, true);
                var obj = this.DeserializeObject<AccountList>(result);
                // A result is cached only if it is not an error and its Account list is present
                // and non-empty. For example, a reply with IsError true, or one with an Account
                // count of 0, is returned but not stored, so the next call asks the service again.
                if (!obj.IsError() && obj.Account != null && obj.Account.Count > 0)
                {
                    this.cashedC4CAccountList = obj;
                }


                // The deserialized object is returned even when it reports an error, so callers
                // must check its error state themselves.
                return obj;
            }
            catch (Exception e)
            {
                // An exception from sending or deserializing is caught here and converted into an
                // AccountList result. Since the cache assignment sits earlier in the try block, a
                // failed call never replaces a cached list.
                return await this.CreateResultFromException<AccountList>(e, false);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Asks the service whether one account number is active and returns a ResultEntity.
        /// Nothing is cached, so each live call makes a request.
        /// </summary>
        public async Task<ResultEntity> C4CCheckActiveAccount(string AccountNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // In the canned reply, Result is the JSON text "True" rather than a JSON boolean,
                // matching the shape the other ResultEntity methods here deserialize.
                string checkActiveAccountSimResult =
            @"{""Result"":""True"",""CreatedBy"":"""",""CreatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""EAIErrorCode"":""NF"",""ErrorCode"":"""",""IsError"":false,""IsUnsuccessPage"":false}";
                return DeserializeObject<ResultEntity>(checkActiveAccountSimResult);
            }

            try
            {
                string acceptType = "CheckActiveAccount";
                var data = new System.Collections.Generic.Dictionary<string, object>();
                // The key is spelled "AccountNo" with capitals. Dictionary.Add accepts a null
                // value, so a null account number is not rejected before the request is sent.
                data.Add("AccountNo", AccountNo);
                var result = await this.SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, acceptType, data, true, true);

                // The reply is deserialized directly with no success or emptiness check; callers
                // decide what the Result and error fields mean.
                return this.DeserializeObject<ResultEntity>(result);
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Fetches the list of documents needed for an application type.
        /// </summary>
        public async Task<DGLRequireDocumentList> C4CRequestDocumentList(string applicationType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The canned list holds four document entries, each with a DocCode and a MaxNo.
                // The applicationType argument is not used on this path, so every type gets the
                // same list in simulation mode.
                string ListPreviewDocumentSimResult =
            @"{""Documents"":[{""DocMapId"":1,""ApplyType"":1,""ApplicantType"":""Employee"",""ReqDocType"":null,""DocCode"":""CID"",""DisplayNameTh"":""บัตรประจำตัวประชาชน"",""DisplayNameEn"":""บัตรประจำตัวประชาชน"",""MaxNo"":1,""GetBankDay1Flag"":true,""IsThaiCustomerFlag"":false,""DocStatus"":1,""ForSupCardFlag"":null,""CreatedBy"":"""",""CreatedDate"":""2019-08-13T10:22:25.2786232+07:00"",""UpdatedBy"":""demo_editor"",""UpdatedDate"":""2019-08-06T16:18:03.55"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""DocMapId"":2,""ApplyType"":1,""ApplicantType"":""Employee"",""ReqDocType"":null,""DocCode"":""PSL"",""DisplayNameTh"":""สลิปเงินเดือนฉบับล่าสุด"",""DisplayNameEn"":""สลิปเงินเดือนฉบับล่าสุด"",""MaxNo"":6,""GetBankDay1Flag"":true,""IsThaiCustomerFlag"":false,""DocStatus"":1,""ForSupCardFlag"":null,""CreatedBy"":"""",""CreatedDate"":""2019-08-13T10:22:25.2786232+07:00"",""UpdatedBy"":""demo_editor"",""UpdatedDate"":""2019-08-06T16:18:03.55"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""DocMapId"":3,""ApplyType"":1,""ApplicantType"":""Employee"",""ReqDocType"":null,""DocCode"":""BS3"",""DisplayNameTh"":""บัตรพนักงาน หรือรายการเดินบัญชีธนาคาร"",""DisplayNameEn"":""บัตรพนักงาน หรือรายการเดินบัญชีธนาคาร"",""MaxNo"":6,""GetBankDay1Flag"":true,""IsThaiCustomerFlag"":false,""DocStatus"":1,""ForSupCardFlag"":null,""CreatedBy"":"""",""CreatedDate"":""2019-08-13T10:22:25.2786232+07:00"",""UpdatedBy"":""demo_editor"",""UpdatedDate"":""2019-08-06T16:18:03.55"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""DocMapId"":4,""ApplyType"":1,""ApplicantType"":""Employee"",""ReqDocType"":null,""DocCode"":""BBP"",""DisplayNameTh"":""สำเนาทะเบียนรถยนต์"",""DisplayNameEn"":""สำเนาทะเบียนรถยนต์"",""MaxNo"":6,""GetBankDay1Flag"":true,""IsThaiCustomerFlag"":false,""DocStatus"":1,""ForSupCardFlag"":null,""CreatedBy"":"""",""CreatedDate"":""2019-08-13T10:22:25.2786232+07:00"",""UpdatedBy"":""demo_editor"",""UpdatedDate"":""2019-08-06T16:18:03.55"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}";
                return DeserializeObject<DGLRequireDocumentList>(ListPreviewDocumentSimResult);
            }

            try
            {
                string acceptType = "ListPreviewDocument";
                var data = new System.Collections.Generic.Dictionary<string, object>();
                // The parameter key is written in lower camel case, unlike keys such as
                // "AccountNo" and "DraftID" elsewhere in this file; each key is sent exactly as
                // written.
                data.Add("applicationType", applicationType);
                var result = await this.SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, acceptType, data, true, true);
                // Unlike C4CListAccount, this result is not cached, even when it succeeds.
                var obj = this.DeserializeObject<DGLRequireDocumentList>(result);
                return obj;
            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<DGLRequireDocumentList>(e, false);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Uploads one document image for a draft by sending the file's bytes as Base64 text along
        /// with its sequence number, document code and name.
        /// </summary>
        public async Task<ResultEntity> C4CSaveImageToFileServer(string draftID, int sequence, byte[] fileBytes, string docCode, string docName)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The canned success reply ignores all arguments, so in simulation mode no bytes
                // are encoded or checked.
                string UploadDocumentToDestinationSimResult =
            @"{""Result"":""True"",""CreatedBy"":"""",""CreatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""EAIErrorCode"":""NF"",""ErrorCode"":"""",""IsError"":false,""IsUnsuccessPage"":false}";
                return DeserializeObject<ResultEntity>(UploadDocumentToDestinationSimResult);
            }

            try
            {
                // Base64 turns every 3 input bytes into 4 characters, padding the last group. For
                // example, 1,000 bytes become 4 × 334 = 1,336 characters, and the whole file is
                // held in memory as this string. A null fileBytes makes Convert.ToBase64String
                // throw ArgumentNullException, which the catch below turns into a result.
                string b64String = Convert.ToBase64String(fileBytes);

                string acceptType = "UploadDocumentToDestination";
                var data = new System.Collections.Generic.Dictionary<string, object>();
                // The five keys DraftID, Sequence, DocFile, DocCode and DocName are sent exactly
                // as spelled here. DraftID and DocName use the same spelling in the delete call.
                data.Add("DraftID", draftID);
                // Sequence is added as an int, so it is serialized as a JSON number rather than
                // text.
                data.Add("Sequence", sequence);
                data.Add("DocFile", b64String);
                data.Add("DocCode", docCode);
                data.Add("DocName", docName);
                var result = await this.SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, acceptType, data, true, true);
                // The upload result is returned as deserialized. Whether the file was stored is
                // shown only by its Result and error fields.
                return DeserializeObject<ResultEntity>(result);

            }
            catch (Exception e)
            {
                // A failed encode, send or parse ends up here, so this method does not throw for
                // those failures.
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Asks the service to delete one uploaded document, identified by the draft ID and the
        /// document name under which it was uploaded.
        /// </summary>
        public async Task<ResultEntity> C4CDeleteImageAtFileServer(string draftID, string docName)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                string DeleteSimResult =
            @"{""Result"":""True"",""CreatedBy"":"""",""CreatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""EAIErrorCode"":""NF"",""ErrorCode"":"""",""IsError"":false,""IsUnsuccessPage"":false}";
                return DeserializeObject<ResultEntity>(DeleteSimResult);
            }

            try
            {
                string acceptType = "DeleteDocument";
                var data = new System.Collections.Generic.Dictionary<string, object>();
                // These key spellings match the ones used by C4CSaveImageToFileServer, which is
                // how the service can refer to the same draft and document name.
                data.Add("DraftID", draftID);
                data.Add("DocName", docName);
                var result = await this.SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, acceptType, data, true, true);
                return DeserializeObject<ResultEntity>(result);

            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Deletes a saved draft, sending the draft ID together with the last save point reached.
        /// </summary>
        public async Task<ResultEntity> C4CDeleteDraftData(string draftID, int lastSavePoint)
        {
            // This method returns its canned result only when Mode equals one of these two values;
            // in "sim" mode it goes on to call the service like the live path.
            if (PrinoMex.Current.Mode == "MicroUAT8" || PrinoMex.Current.Mode == "MicroSIT8")
            {
                // The pause matches the one-second delay used by the other canned branches in this
                // file.
                await Task.Delay(1000);
                string DeleteDraftSimResult =
            @"{""Result"":""True"",""CreatedBy"":"""",""CreatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2018-10-10T11:26:29.0172944+07:00"",""EAIErrorCode"":""NF"",""ErrorCode"":"""",""IsError"":false,""IsUnsuccessPage"":false}";
                return DeserializeObject<ResultEntity>(DeleteDraftSimResult);
            }

            try
            {
                string acceptType = "DeleteDraft";
                var data = new System.Collections.Generic.Dictionary<string, object>();
                // These keys start with a lower-case letter ("draftID", "lastSavePoint"), unlike
                // the "DraftID" key sent by the upload and delete calls; each is sent exactly as
                // written.
                data.Add("draftID", draftID);
                // lastSavePoint is added as an int and so is serialized as a JSON number.
                data.Add("lastSavePoint", lastSavePoint);
                var result = await this.SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, acceptType, data, true, true);
                return DeserializeObject<ResultEntity>(result);

            }
            catch (Exception e)
            {
                return await this.CreateResultFromException<ResultEntity>(e, false);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Gets a reference value from the service with no parameters and returns it inside a
        /// ResultEntity.
        /// </summary>
        public async Task<ResultEntity> C4CGetNCBReference()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The canned reply places its value in ResultValue as one string and reports
                // ErrorCode "0000" with IsError false.
                string ncbReferenceSimResult =
            @"{""Result"":""True"",""ResultID"":"""",""ResultValue"":""A0001 | 13 ส.ค. 2562 11:38:42"",""IsUserAndOTPLock"":"""",""CreatedBy"":"""",""CreatedDate"":""2019-08-09T14:23:22.7581804+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2019-08-09T14:23:22.7581804+07:00"",""ConfirmFlow"":"""",""EAIErrorCode"":"""",""EAIErrorMessage"":"""",""ErrorCode"":""0000"",""ErrorMessage"":"""",""IsError"":false,""IsUnsuccessPage"":false}";
                return DeserializeObject<ResultEntity>(ncbReferenceSimResult);
            }

            try
            {
                // The operation name must match the service character for character, so its
                // spelling is kept exactly as it is.
                string acceptType = "GetNCBEConcentRefNo";
                var data = new System.Collections.Generic.Dictionary<string, object>();
                var result = await this.SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, acceptType, data, true, true);
                // The reference is read by callers from the ResultValue of the returned entity,
                // since this method does not extract it.
                return this.DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex, false);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Requests an OTP reference for the current user with an empty parameter dictionary and
        /// returns the service reply as a ResultEntity.
        /// </summary>
        public async Task<ResultEntity> C4CGetOTPRefByUsername()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The canned reply carries its reference in ResultValue and sets ErrorMessage to
                // "Success".
                string otpRefSimResult =
            @"{""Result"":""True"",""ResultID"":"""",""ResultValue"":""2215"",""IsUserAndOTPLock"":"""",""CreatedBy"":"""",""CreatedDate"":""2019-08-14T16:01:37.8822058+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2019-08-14T16:01:37.8822058+07:00"",""ConfirmFlow"":"""",""EAIErrorCode"":"""",""EAIErrorMessage"":"""",""ErrorCode"":""0000"",""ErrorMessage"":""Success"",""IsError"":false,""IsUnsuccessPage"":false}";
                return DeserializeObject<ResultEntity>(otpRefSimResult);
            }

            try
            {
                string acceptType = "GetOTPRefByUsername";
                var data = new System.Collections.Generic.Dictionary<string, object>();
                var result = await this.SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, acceptType, data, true, true);
                // No state is kept here between this call and the OTP check, so callers must keep
                // the returned reference themselves and pass it on.
                return this.DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex, false);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Sends an OTP reference and the OTP the user entered to the service for checking, and
        /// returns the service reply.
        /// </summary>
        public async Task<ResultEntity> C4CCheckOTPByUsername(string otpRefNo,string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The canned reply sets IsUserAndOTPLock to the text "False" and accepts any
                // reference and OTP, since the arguments are not read on this path.
                string checkOtpSimResult =
            @"{""Result"":""True"",""ResultID"":"""",""ResultValue"":"""",""IsUserAndOTPLock"":""False"",""CreatedBy"":"""",""CreatedDate"":""2019-08-14T16:01:37.8822058+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2019-08-14T16:01:37.8822058+07:00"",""ConfirmFlow"":"""",""EAIErrorCode"":"""",""EAIErrorMessage"":"""",""ErrorCode"":""0000"",""ErrorMessage"":""Success"",""IsError"":false,""IsUnsuccessPage"":false}";
                return DeserializeObject<ResultEntity>(checkOtpSimResult);
            }

            try
            {
                string acceptType = "CheckOTPByUsername";
                var data = new System.Collections.Generic.Dictionary<string, object>();
                // Both values are added under lower camel case keys. Dictionary.Add accepts null
                // values, so empty input is not caught before the request.
                data.Add("otpRefNo", otpRefNo);
                data.Add("otpPassword", otpPassword);
                var result = await this.SendJsonRequestAsync(URL_DGL_AUTO_SERVICE, acceptType, data, true, true);
                // Whether the OTP matched is reported only through the fields of the returned
                // entity; this method does not throw on a wrong OTP.
                return this.DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                // Exceptions from sending or parsing become a ResultEntity here, so callers see
                // failures in the same form as a rejected OTP reply.
                return await this.CreateResultFromException<ResultEntity>(ex, false);
            }
            finally
            {
            }
        }
    }
}
