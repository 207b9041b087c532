/*
 * Wraps the digital-lending back-end operations as async calls on the shared connection class:
 * deleting a key-in loan draft, listing banks, listing the customer's accounts, checking a
 * receive/deduct account pair, and listing documents required for upload. Every method first
 * checks PrinoMex.Current.Mode, and in "sim" it waits a fixed delay and returns canned data
 * without any network call. Otherwise it packs its arguments into a name/value dictionary and
 * posts them with a token through SendJsonRequestAsync to URL_DGLLOAN_SERVICE under an operation
 * name. It then deserializes the JSON reply into the expected DTO. Exceptions on that path become
 * error-shaped DTOs via CreateResultFromException, so callers check the returned object's error
 * fields instead of catching. The bank and account lists are kept in instance fields after the
 * first non-empty, non-error reply and are served from there afterwards.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// <para>ใช้สำหรับ Delete data หน้า Confirmation.</para>
        /// <para>ใช้เฉพาะกรณี Keyin Loan เท่านั้น ไม่ใช่ Flash & Spot loan.</para>
        /// <para>method: POST</para>
        /// <para>URL: ~/api/DigitalLending/Loan/IFinDeleteDraft</para>
        /// JSON Request:
        /// <code>
        ///  <para>{
        ///  <para>     "draftID": "draft001"</para>
        ///  <para>     "lastSavePoint": Integer</para>
        ///  <para>}</para>
        /// </code>
        /// JSON Response:
        /// <code>
        /// <para>{</para>
        /// <para>  "EAIErrorCode" = string (Nullable).</para>
        /// <para>  "EAIErrorMessage" = string (Nullable).</para>
        /// <para>  "ErrorCode" = string. (For C# client, we recommend to check this error code first)</para>
        /// <para>  "ErrorMessage" = string (Nullable). (If "ErrorCode" not success, the client can show this error message in field text.)</para>
        /// <para>  "Result" = Boolean.</para>
        /// <para>  "ResultValue" = string (Nullable).</para>
        /// <para>}</para>
        /// </code>
        /// </summary>
        /// <param name="draftID"></param>
        /// <param name="lastSavePoint"></param>
        /// <returns></returns>
        public async Task<ResultEntity> IFinDeleteDraft(string draftID, int lastSavePoint)
        {
            // Simulation mode short-circuits the whole call: no draft is deleted, no request is
            // sent, and the caller always sees a success code after one second.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The fixed delay imitates network latency so loading states can be exercised in
                // simulation; it is 1000 ms here and 3000 ms in two of the other methods.
                await Task.Delay(1000);
                // Only ErrorCode, ErrorMessage and Result are set; every other ResultEntity member
                // keeps whatever value the type initializes it to.
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    Result = true
                };
            }

            // All operations in this file go to the same service URL, and the operation name on
            // the next line selects which back-end call is made.
            string url = URL_DGLLOAN_SERVICE;
            string operationName = "IFinDeleteDraft";
            // The keys match the property names in the documented JSON request ("draftID",
            // "lastSavePoint"), so they must keep that exact spelling and case.
            IDictionary<string, object> reqVals = new Dictionary<string, object>();
            reqVals.Add("draftID", draftID);
            reqVals.Add("lastSavePoint", lastSavePoint);
            // isPost and useToken are passed straight to SendJsonRequestAsync; every operation in
            // this file sets both to true.
            bool isPost = true;

            bool useToken = true;

            // Both the send and the deserialization sit inside the try, so a transport failure and
            // an unparseable reply both end in the catch below.
            try
            {
                // Send JSON request message.
                string responseJSON = await SendJsonRequestAsync(url, operationName, reqVals, isPost, useToken);

                // Deserialize to known type.
                ResultEntity response = DeserializeObject<ResultEntity>(responseJSON);

                // The reply is returned unchanged; a service-side failure arrives as a normal
                // object whose ErrorCode the caller has to check.
                return response;
            }
            catch (Exception ex)
            {
                // The exception becomes a ResultEntity built by CreateResultFromException with
                // false as its second argument, so failures raised in the try do not propagate to
                // the caller.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Returns the bank list. After one good reply it keeps returning that same object for the
        /// life of this connection instance, because nothing in these methods clears
        /// cachedIFinBankList.
        /// </summary>
        public async Task<BankList> IFinBankList()
        {
            // Simulation is checked before the cache, so in "sim" mode the cache is neither read
            // nor filled, and each call parses the canned JSON into a new object.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The canned reply uses the service's JSON shape and goes through the same
                // DeserializeObject path as live data, so the DTO mapping is exercised even in
                // simulation.
                string strBankList = @"{""Bank"":[{""BankCode"":""025"",""BankIName"":""FENLAREX"",""BankNameTh"":""ธนาคารกรุงศรีอยุธยาจำกัด"",""BankNameEn"":""ธนาคารกรุงศรีอยุธยาจำกัด""},{""BankCode"":""002"",""BankIName"":""BBL"",""BankNameTh"":""ธนาคารกรุงเทพจำกัด"",""BankNameEn"":""ธนาคารกรุงเทพจำกัด""},{""BankCode"":""000"",""BankIName"":""BTB"",""BankNameTh"":""ธนาคารไทยธนาคารจำกัด(มหาชน)"",""BankNameEn"":""ธนาคารไทยธนาคารจำกัด(มหาชน)""},{""BankCode"":""004"",""BankIName"":""KBANK"",""BankNameTh"":""ธนาคารกสิกรไทยจำกัด(มหาชน)"",""BankNameEn"":""ธนาคารกสิกรไทยจำกัด(มหาชน)""},{""BankCode"":""006"",""BankIName"":""KTB"",""BankNameTh"":""ธนาคารกรุงไทยจำกัด"",""BankNameEn"":""ธนาคารกรุงไทยจำกัด""},{""BankCode"":""014"",""BankIName"":""SCB"",""BankNameTh"":""ธนาคารไทยพาณิชย์จำกัด(มหาชน)"",""BankNameEn"":""ธนาคารไทยพาณิชย์จำกัด(มหาชน)""},{""BankCode"":""011"",""BankIName"":""TMB"",""BankNameTh"":""ธนาคารทหารไทยจำกัด"",""BankNameEn"":""ธนาคารทหารไทยจำกัด""},{""BankCode"":""000"",""BankIName"":""UOB"",""BankNameTh"":""ธนาคารยูไนเต็ดโอเวอร์ซีส์(ไทย)จำกัด(มหาชน)"",""BankNameEn"":""ธนาคารยูไนเต็ดโอเวอร์ซีส์(ไทย)จำกัด(มหาชน)""},{""BankCode"":""065"",""BankIName"":""TBANK"",""BankNameTh"":""ธนาคารธนชาตจำกัด(มหาชน)"",""BankNameEn"":""ธนาคารธนชาตจำกัด(มหาชน)""},{""BankCode"":""033"",""BankIName"":""GHB"",""BankNameTh"":""ธนาคารอาคารสงเคราะห์"",""BankNameEn"":""ธนาคารอาคารสงเคราะห์""},{""BankCode"":""030"",""BankIName"":""GSB"",""BankNameTh"":""ธนาคารออมสิน"",""BankNameEn"":""ธนาคารออมสิน""},{""BankCode"":""022"",""BankIName"":""CIMB"",""BankNameTh"":""ธนาคารซีไอเอ็มบีไทยจำกัด(มหาชน)"",""BankNameEn"":""ธนาคารซีไอเอ็มบีไทยจำกัด(มหาชน)""},{""BankCode"":""069"",""BankIName"":""KK"",""BankNameTh"":""ธนาคารเกียรตินาคินจำกัด(มหาชน)"",""BankNameEn"":""ธนาคารเกียรตินาคินจำกัด(มหาชน)""},{""BankCode"":""017"",""BankIName"":""CITI"",""BankNameTh"":""ซิตี้แบงค์"",""BankNameEn"":""ซิตี้แบงค์""},{""BankCode"":""067"",""BankIName"":""TISCO"",""BankNameTh"":""ธนาคารทิสโก้จำกัด(มหาชน)"",""BankNameEn"":""ธนาคารทิสโก้จำกัด(มหาชน)""},{""BankCode"":""031"",""BankIName"":""HSBC"",""BankNameTh"":""ธนาคารฮ่องกงและเซี่ยงไฮ้แบงกิ้งคอร์ปอเรชั่นจำกัด"",""BankNameEn"":""ธนาคารฮ่องกงและเซี่ยงไฮ้แบงกิ้งคอร์ปอเรชั่นจำกัด""},{""BankCode"":""070"",""BankIName"":""ICBC"",""BankNameTh"":""ธนาคารไอซีบีซี(ไทย)จำกัด(มหาชน)"",""BankNameEn"":""ธนาคารไอซีบีซี(ไทย)จำกัด(มหาชน)""},{""BankCode"":""073"",""BankIName"":""LHBAN"",""BankNameTh"":""ธนาคารแลนด์แอนด์เฮ้าส์จำกัด(มหาชน)"",""BankNameEn"":""ธนาคารแลนด์แอนด์เฮ้าส์จำกัด(มหาชน)""}],""TotalRecord"":25,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}";
                return DeserializeObject<BankList>(strBankList);
            }

            // A cached list is returned before any request is built. This check sits outside the
            // try because reading a field cannot fail.
            if (cachedIFinBankList != null)
            {
                return cachedIFinBankList;
            }

            string url = URL_DGLLOAN_SERVICE;
            string operationName = "IFinBankList";
            // The operation takes no parameters, so an empty dictionary is sent.
            IDictionary<string, object> reqVals = new Dictionary<string, object>();
            bool isPost = true;

            bool useToken = true;

            try
            {
                // Send JSON request message.
                string responseJSON = await SendJsonRequestAsync(url, operationName, reqVals, isPost, useToken);

                // Deserialize to known type.
                BankList response = DeserializeObject<BankList>(responseJSON);

                // Only a reply that is not an error and holds at least one bank is cached. An
                // error reply or an empty list is still returned, but the cache stays empty and
                // the next call asks the service again. For example, a reply with an empty Bank
                // list and IsError() false is returned but not kept.
                if (!response.IsError() && response.Bank != null && response.Bank.Count > 0)
                {
                    // The deserialized object itself is stored, so later callers receive the same
                    // instance; a caller that modifies it changes what every later call returns.
                    cachedIFinBankList = response;
                }

                // Returned whether or not it was cached, so an error reply reaches the caller
                // exactly as deserialized.
                return response;
            }
            catch (Exception ex)
            {
                // Exception results are never cached, because the catch returns directly without
                // touching cachedIFinBankList.
                return await CreateResultFromException<BankList>(ex, false);
            }
        }

        /// <summary>
        /// Returns the current customer's accounts, with the same cache-after-first-good-reply rule
        /// as the bank list. The request dictionary is empty, so no customer is named by this
        /// method's arguments.
        /// </summary>
        public async Task<AccountList> IFinListAccByCustID()
        {
            // Simulation returns a fixed account list after three seconds and neither reads nor
            // fills cachedIFinAccountList.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                // The canned reply follows the AccountList JSON shape, so the full account DTO
                // mapping is exercised in simulation.
                string strAccList = @"{""Account"":[{""AccID"":649071,""CustID"":""demo_user01"",""AccountManageType"":1,""AccGroup"":1,""PrimaryAcc"":true,""BankCode"":""025"",""AccNo"":""0011111022"",""AccType"":1,""AccNickName"":null,""AccName"":""NAME LINE 1 00011111022000"",""AccNameEN"":null,""LedgerBal"":0.00,""AvailBal"":0.00,""AccDetail"":null,""ToSMS"":null,""ToEmail"":null,""AccStatus"":1,""VipCode"":null,""OrgID"":null,""BusinessID"":null,""StatementList"":null,""MutualFundList"":null,""AutoLoanList"":null,""SecuritiesList"":null,""EmbossedName"":null,""CardExpiredDate"":null,""CreditLimit"":0.00,""AvailCreditLimit"":0.00,""IsLoanCard"":null,""CardLoanAvaiLimit"":null,""CardLoanBalance"":null,""BillerCode"":null,""CreditUse"":0.00,""MinimumPayment"":0.00,""AmountLastPayment"":0.00,""CardNameEN"":null,""CardNameTH"":null,""CardRank"":null,""IssueDate"":null,""StmDate"":null,""DueDate"":null,""IsOverDue"":null,""CardPoint"":null,""CardCash"":null,""BlockCode"":null,""BlockCode1"":null,""BlockCode2"":null,""OutstandingPrincipal"":0.00,""LoanLimit"":0.00,""Interest"":0.00,""Reserve"":0.00,""Reserve2"":0.00,""LoanPeriod"":0,""ScheduledDate"":null,""NextPaymentDate"":null,""TranRefCode"":null,""RequestID"":null,""OTP"":null,""IsVerify"":false,""CorpAccount"":null,""UserID"":null,""AccSubType"":null,""CashLimit"":null,""PaymentDateStr"":null,""DateLastPayment"":null,""OutstandingBalance"":null,""MinimumAmountDue"":null,""CardCreditLimit"":null,""CashCreditLimit"":null,""CardCurrentBalance"":null,""CashCurrentBalance"":null,""CardCreditLeft"":null,""CashCreditLeft"":null,""CardCitizenID"":null,""SellAccNo"":null,""SellAccName"":null,""SellAccAvailBal"":0.00,""ShareFlagBill"":null,""ShareFlagUnBill"":null,""ShareBalanceBill"":null,""ShareBalanceUnBill"":null,""isOaAcc"":null,""CurrencyCode"":null,""ImagePath"":null,""IsJointAccount"":null,""IsFCD"":null,""ZENVAROTranfers"":null,""CardNumber"":null,""AvailExchangeBal"":0.00,""DerivativesBal"":0.00,""EquityBal"":0.00,""AccTypeNameTH"":null,""AccTypeNameEN"":null,""AccTypeDesc"":null,""BranchCode"":null,""BranchNameEN"":null,""BranchName"":null,""LoanType"":0,""IsHeLocAccount"":null,""BankABBR"":null,""TheOneCardNumber"":null,""TheOneBalancePoints"":null,""TheOneExpiringDate"":null,""TheOneExpiringPoints"":null,""TheOneTotalPoint"":null,""ShareFlagKFC"":null,""IsPromptPay"":false,""Channel"":1,""ListCardZENVARO"":null,""MF_ACC_STATUS"":1,""MFStatusMessageTH"":null,""MFStatusMessageEN"":null,""StatementDate"":null,""PreviousBillDate"":null,""ContractDate"":null,""CurrentMaturity"":null,""ServiceCode"":null,""ACRef1"":null,""TotalBalanceDue"":null,""PrevTotalBalanceDue"":null,""PayOff"":null,""CollectionFee"":null,""FeesDue"":null,""FlagLoadDataLoan"":""00"",""CreatedBy"":""0011111022"",""CreatedDate"":""2018-08-20T13:57:36.39"",""UpdatedBy"":""demo_user01"",""UpdatedDate"":""2019-07-18T18:35:41.15"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""AccID"":649072,""CustID"":""demo_user01"",""AccountManageType"":1,""AccGroup"":1,""PrimaryAcc"":false,""BankCode"":null,""AccNo"":""2991974580"",""AccType"":1,""AccNickName"":""บช มีแต่ได้"",""AccName"":null,""AccNameEN"":null,""LedgerBal"":0.00,""AvailBal"":0.00,""AccDetail"":null,""ToSMS"":null,""ToEmail"":null,""AccStatus"":1,""VipCode"":null,""OrgID"":null,""BusinessID"":null,""StatementList"":null,""MutualFundList"":null,""AutoLoanList"":null,""SecuritiesList"":null,""EmbossedName"":null,""CardExpiredDate"":null,""CreditLimit"":0.00,""AvailCreditLimit"":0.00,""IsLoanCard"":null,""CardLoanAvaiLimit"":null,""CardLoanBalance"":null,""BillerCode"":null,""CreditUse"":0.00,""MinimumPayment"":0.00,""AmountLastPayment"":0.00,""CardNameEN"":null,""CardNameTH"":null,""CardRank"":null,""IssueDate"":null,""StmDate"":null,""DueDate"":null,""IsOverDue"":null,""CardPoint"":null,""CardCash"":null,""BlockCode"":null,""BlockCode1"":null,""BlockCode2"":null,""OutstandingPrincipal"":0.00,""LoanLimit"":0.00,""Interest"":0.00,""Reserve"":0.00,""Reserve2"":0.00,""LoanPeriod"":0,""ScheduledDate"":null,""NextPaymentDate"":null,""TranRefCode"":null,""RequestID"":null,""OTP"":null,""IsVerify"":false,""CorpAccount"":null,""UserID"":null,""AccSubType"":null,""CashLimit"":null,""PaymentDateStr"":null,""DateLastPayment"":null,""OutstandingBalance"":null,""MinimumAmountDue"":null,""CardCreditLimit"":null,""CashCreditLimit"":null,""CardCurrentBalance"":null,""CashCurrentBalance"":null,""CardCreditLeft"":null,""CashCreditLeft"":null,""CardCitizenID"":null,""SellAccNo"":null,""SellAccName"":null,""SellAccAvailBal"":0.00,""ShareFlagBill"":null,""ShareFlagUnBill"":null,""ShareBalanceBill"":null,""ShareBalanceUnBill"":null,""isOaAcc"":null,""CurrencyCode"":null,""ImagePath"":null,""IsJointAccount"":false,""IsFCD"":false,""ZENVAROTranfers"":null,""CardNumber"":null,""AvailExchangeBal"":0.00,""DerivativesBal"":0.00,""EquityBal"":0.00,""AccTypeNameTH"":null,""AccTypeNameEN"":null,""AccTypeDesc"":null,""BranchCode"":null,""BranchNameEN"":null,""BranchName"":null,""LoanType"":0,""IsHeLocAccount"":null,""BankABBR"":null,""TheOneCardNumber"":null,""TheOneBalancePoints"":null,""TheOneExpiringDate"":null,""TheOneExpiringPoints"":null,""TheOneTotalPoint"":null,""ShareFlagKFC"":null,""IsPromptPay"":false,""Channel"":1,""ListCardZENVARO"":null,""MF_ACC_STATUS"":1,""MFStatusMessageTH"":null,""MFStatusMessageEN"":null,""StatementDate"":null,""PreviousBillDate"":null,""ContractDate"":null,""CurrentMaturity"":null,""ServiceCode"":null,""ACRef1"":null,""TotalBalanceDue"":null,""PrevTotalBalanceDue"":null,""PayOff"":null,""CollectionFee"":null,""FeesDue"":null,""FlagLoadDataLoan"":""00"",""CreatedBy"":""sa_keyin"",""CreatedDate"":""2019-02-26T16:18:39.31"",""UpdatedBy"":""sa_keyin"",""UpdatedDate"":""2019-02-26T16:18:39.31"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""AccID"":648646,""CustID"":""demo_user01"",""AccountManageType"":1,""AccGroup"":1,""PrimaryAcc"":false,""BankCode"":""025"",""AccNo"":""7771654190"",""AccType"":1,""AccNickName"":null,""AccName"":null,""AccNameEN"":null,""LedgerBal"":0.00,""AvailBal"":0.00,""AccDetail"":null,""ToSMS"":null,""ToEmail"":null,""AccStatus"":1,""VipCode"":null,""OrgID"":null,""BusinessID"":null,""StatementList"":null,""MutualFundList"":null,""AutoLoanList"":null,""SecuritiesList"":null,""EmbossedName"":null,""CardExpiredDate"":null,""CreditLimit"":0.00,""AvailCreditLimit"":0.00,""IsLoanCard"":null,""CardLoanAvaiLimit"":null,""CardLoanBalance"":null,""BillerCode"":null,""CreditUse"":0.00,""MinimumPayment"":0.00,""AmountLastPayment"":0.00,""CardNameEN"":null,""CardNameTH"":null,""CardRank"":null,""IssueDate"":null,""StmDate"":null,""DueDate"":null,""IsOverDue"":null,""CardPoint"":null,""CardCash"":null,""BlockCode"":null,""BlockCode1"":null,""BlockCode2"":null,""OutstandingPrincipal"":0.00,""LoanLimit"":0.00,""Interest"":0.00,""Reserve"":0.00,""Reserve2"":0.00,""LoanPeriod"":0,""ScheduledDate"":null,""NextPaymentDate"":null,""TranRefCode"":null,""RequestID"":null,""OTP"":null,""IsVerify"":false,""CorpAccount"":null,""UserID"":null,""AccSubType"":null,""CashLimit"":null,""PaymentDateStr"":null,""DateLastPayment"":null,""OutstandingBalance"":null,""MinimumAmountDue"":null,""CardCreditLimit"":null,""CashCreditLimit"":null,""CardCurrentBalance"":null,""CashCurrentBalance"":null,""CardCreditLeft"":null,""CashCreditLeft"":null,""CardCitizenID"":null,""SellAccNo"":null,""SellAccName"":null,""SellAccAvailBal"":0.00,""ShareFlagBill"":null,""ShareFlagUnBill"":null,""ShareBalanceBill"":null,""ShareBalanceUnBill"":null,""isOaAcc"":null,""CurrencyCode"":null,""ImagePath"":null,""IsJointAccount"":null,""IsFCD"":null,""ZENVAROTranfers"":null,""CardNumber"":null,""AvailExchangeBal"":0.00,""DerivativesBal"":0.00,""EquityBal"":0.00,""AccTypeNameTH"":null,""AccTypeNameEN"":null,""AccTypeDesc"":null,""BranchCode"":null,""BranchNameEN"":null,""BranchName"":null,""LoanType"":0,""IsHeLocAccount"":null,""BankABBR"":null,""TheOneCardNumber"":null,""TheOneBalancePoints"":null,""TheOneExpiringDate"":null,""TheOneExpiringPoints"":null,""TheOneTotalPoint"":null,""ShareFlagKFC"":null,""IsPromptPay"":false,""Channel"":1,""ListCardZENVARO"":null,""MF_ACC_STATUS"":1,""MFStatusMessageTH"":null,""MFStatusMessageEN"":null,""StatementDate"":null,""PreviousBillDate"":null,""ContractDate"":null,""CurrentMaturity"":null,""ServiceCode"":null,""ACRef1"":null,""TotalBalanceDue"":null,""PrevTotalBalanceDue"":null,""PayOff"":null,""CollectionFee"":null,""FeesDue"":null,""FlagLoadDataLoan"":""00"",""CreatedBy"":""Script"",""CreatedDate"":""2019-01-09T13:03:21.357"",""UpdatedBy"":""demo_user01"",""UpdatedDate"":""2019-02-22T13:15:57.403"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}],""CustInfo"":null,""IsLoadPortfolio"":false,""IsChangeDisplayAccount"":false,""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}";
                return DeserializeObject<AccountList>(strAccList);
            }

            // Unlike IFinBankList, the cache check sits inside the try; the effect is the same
            // because returning a field cannot throw.
            try
            {
                // A stored list is returned before any request, so accounts that change after the
                // first successful call are not seen here unless the field is cleared.
                if (cachedIFinAccountList != null)
                    return cachedIFinAccountList;

                string url = URL_DGLLOAN_SERVICE;
                string operationName = "IFinListAccByCustID";
                // No parameters are sent for this operation.
                IDictionary<string, object> reqVals = new Dictionary<string, object>();
                bool isPost = true;
                bool useToken = true;

                // Send JSON request message.
                string responseJSON = await SendJsonRequestAsync(url, operationName, reqVals, isPost, useToken);

                // Deserialize to known type.
                AccountList response = DeserializeObject<AccountList>(responseJSON);

                // This is the same caching rule as for banks: only a non-error reply with at least
                // one account is stored. Any other reply is returned, and the next call queries
                // again.
                if (!response.IsError() && response.Account != null && response.Account.Count > 0)
                {
                    // The stored object is shared with every later caller on this instance.
                    cachedIFinAccountList = response;
                }

                return response;
            }
            catch (Exception ex)
            {
                // Failures come back as an AccountList built from the exception, and nothing is
                // cached for them.
                return await CreateResultFromException<AccountList>(ex, false);
            }
        }

        /// <summary>
        /// <para>ใช้สำหรับ Keyin Loan และ Flash Loan และ Spot Loan</para>
        /// <para>method POST</para>
        /// <para>URL: ~/api/DigitalLending/Common/IFinCheckActiveAccount</para>
        /// JSON Request:
        /// <code>
        ///<para> {</para>
        ///<para>  "receiveAccount" = string</para>
        ///<para>  "deductAccount" = string</para>
        ///<para>}</para>
        /// </code>
        /// JSON Response:
        /// <code>
        /// <para>{</para>
        /// <para>  "EAIErrorCode" = string (Nullable).</para>
        /// <para>  "EAIErrorMessage" = string (Nullable).</para>
        /// <para>  "ErrorCode" = string. (For C# client, we recommend to check this error code first)</para>
        /// <para>  "ErrorMessage" = string (Nullable). (If "ErrorCode" not success, the client can show this error message in field text..)</para>
        /// <para>  "Result" = Boolean</para>
        /// <para>  "ResultValue" = 11 หรือ 13 หมายถึง บัญชีสามารถโอนเงินได้, 14 หมายถึง บัญชีไม่สามารถทำรายการได้</para>
        /// <para>}</para>
        /// </code>
        /// </summary>
        /// <param name="receiveAccount"></param>
        /// <param name="deductAccount"></param>
        /// <returns></returns>
        public async Task<ResultEntity> IFinCheckActiveAccount(string receiveAccount, string deductAccount)
        {
            // In simulation the pair is reported as usable: the canned ResultValue "11" is one of
            // the codes the summary lists as able to transfer. Neither account number is examined.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                // Result is left unset here, unlike the simulated delete reply, so only ErrorCode,
                // ErrorMessage and ResultValue carry the simulated outcome.
                return new ResultEntity()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                    ResultValue = "11"
                };
            }

            // The live call sends both account numbers in one request, and the verdict comes back
            // in the reply's ResultValue.
            string url = URL_DGLLOAN_SERVICE;
            string operationName = "IFinCheckActiveAccount";
            // Both keys are always added, even when an argument is null; Dictionary accepts null
            // values, so a null account number is passed on to SendJsonRequestAsync rather than
            // rejected here.
            IDictionary<string, object> reqVals = new Dictionary<string, object>();
            reqVals.Add("receiveAccount", receiveAccount);
            reqVals.Add("deductAccount", deductAccount);
            bool isPost = true;

            bool useToken = true;

            try
            {
                // Send JSON request message.
                string responseJSON = await SendJsonRequestAsync(url, operationName, reqVals, isPost, useToken);

                // Deserialize to known type.
                ResultEntity response = DeserializeObject<ResultEntity>(responseJSON);

                // The reply is not interpreted here; turning ResultValue codes such as 11, 13 or
                // 14 into a decision is left to the caller.
                return response;
            }
            catch (Exception ex)
            {
                // As in the other methods, a failure returns a ResultEntity built from the
                // exception instead of throwing.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// <para>ใช้สำหรับ Spot Loan และ Keyin Loan หน้า Doc Upload</para>
        /// <para>method: POST</para>
        /// <para>URL: ~/api/DigitalLending/Common/IFinListPreviewDocument</para>
        /// JSON Request:
        /// <code>
        ///<para> {</para>
        ///<para>  "applicationType" = string,</para>
        ///<para>  "getBank" = string,</para>
        ///<para>  "officeTitle" = string, (officeTitle parameter เป็น non mandatory parameter ไม่ใส่ไม่เป็นไร)</para>
        ///<para>}</para>
        /// </code>
        /// JSON Response:
        /// <code>
        /// <para>{</para>
        ///<para>  "Documents": [</para>
        ///<para>    {</para>
        ///<para>      "DocMapId": Integer,</para>
        ///<para>      "ApplyType": Integer,</para>
        ///<para>      "ApplicantType": string,</para>
        ///<para>      "ReqDocType": string,</para>
        ///<para>      "DocCode": string,</para>
        ///<para>      "DisplayNameTh": string,</para>
        ///<para>      "DisplayNameEn": string,</para>
        ///<para>      "MaxNo": Integer,</para>
        ///<para>      "GetBankDay1Flag": Boolean,</para>
        ///<para>      "IsThaiCustomerFlag": Boolean = false(ใช้ในกรณีที่ ลูกค้าถือสัญชาติไทย, มี Upload Docs และ Get Bank Day สองตัวตรงนี้....),</para>
        ///<para>      "DocStatus": 0 หรือ 1(0 = deactivate, 1 = active),</para>
        ///<para>      "ForSupCardFlag": Boolean</para>
        ///<para>    }</para>
        ///<para>  ],</para>
        ///<para>  "TotalRecord": Integer,</para>
        ///<para>  "EAIErrorCode" = string (Nullable).</para>
        ///<para>  "EAIErrorMessage" = string (Nullable).</para>
        ///<para>  "ErrorCode" = string. (For C# client, we recommend to check this error code first)</para>
        ///<para>  "ErrorMessage" = string. (If "ErrorCode" not success, the client can show this error message in field text.)</para>
        ///<para>}</para>
        /// </code>
        /// </summary>
        /// <param name="applicationType"></param>
        /// <param name="getBank"></param>
        /// <param name="officeTitle"></param>
        /// <returns></returns>
        public async Task<DGLRequireDocumentList> IFinRequestDocumentList(string applicationType, int getBank, string officeTitle)
        {
            // Simulation picks one of two canned document lists by getBank. It then alters the
            // last document so its code is unexpected, giving the upload screen a case outside the
            // normal codes.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // Starts empty and is always replaced by one of the two branches below before
                // parsing.
                string strDocList = string.Empty;
                // Only getBank == 0 selects the first list, which has four documents; any other
                // value, negatives included, selects the second list with three.
                if (getBank == 0)
                {
                    strDocList = @"{""Documents"":[{""DocMapId"":1,""ApplyType"":1,""ApplicantType"":""Employee"",""ReqDocType"":null,""DocCode"":""PLNECDG001D0002"",""DisplayNameTh"":""บัตรประจำตัวประชาชน"",""DisplayNameEn"":""บัตรประจำตัวประชาชน"",""MaxNo"":1,""GetBankDay1Flag"":true,""IsThaiCustomerFlag"":false,""DocStatus"":1,""ForSupCardFlag"":null,""CreatedBy"":"""",""CreatedDate"":""2019-08-13T10:22:25.2786232+07:00"",""UpdatedBy"":""Tester"",""UpdatedDate"":""2019-08-06T16:18:03.55"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""DocMapId"":2,""ApplyType"":1,""ApplicantType"":""Employee"",""ReqDocType"":null,""DocCode"":""PSL"",""DisplayNameTh"":""สลิปเงินเดือนฉบับล่าสุด"",""DisplayNameEn"":""สลิปเงินเดือนฉบับล่าสุด"",""MaxNo"":6,""GetBankDay1Flag"":true,""IsThaiCustomerFlag"":false,""DocStatus"":1,""ForSupCardFlag"":null,""CreatedBy"":"""",""CreatedDate"":""2019-08-13T10:22:25.2786232+07:00"",""UpdatedBy"":""Tester"",""UpdatedDate"":""2019-08-06T16:18:03.55"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""DocMapId"":3,""ApplyType"":1,""ApplicantType"":""Employee"",""ReqDocType"":null,""DocCode"":""BS3"",""DisplayNameTh"":""บัตรพนักงาน หรือรายการเดินบัญชีธนาคาร"",""DisplayNameEn"":""บัตรพนักงาน หรือรายการเดินบัญชีธนาคาร"",""MaxNo"":6,""GetBankDay1Flag"":true,""IsThaiCustomerFlag"":false,""DocStatus"":1,""ForSupCardFlag"":null,""CreatedBy"":"""",""CreatedDate"":""2019-08-13T10:22:25.2786232+07:00"",""UpdatedBy"":""Tester"",""UpdatedDate"":""2019-08-06T16:18:03.55"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false},{""DocMapId"":4,""ApplyType"":1,""ApplicantType"":""Employee"",""ReqDocType"":null,""DocCode"":""BBP"",""DisplayNameTh"":""สำเนาทะเบียนรถยนต์"",""DisplayNameEn"":""สำเนาทะเบียนรถยนต์"",""MaxNo"":6,""GetBankDay1Flag"":true,""IsThaiCustomerFlag"":false,""DocStatus"":1,""ForSupCardFlag"":null,""CreatedBy"":"""",""CreatedDate"":""2019-08-13T10:22:25.2786232+07:00"",""UpdatedBy"":""Tester"",""UpdatedDate"":""2019-08-06T16:18:03.55"",""ConfirmFlow"":null,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":null,""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}";
                }
                else
                {
                    // This list differs from the first in applicant type, codes and page limits
                    // (MaxNo up to 25), so a non-zero getBank shows a different document set in
                    // simulation.
                    strDocList = @"{""Documents"":[{""DocMapId"":1,""ApplyType"":1,""ApplicantType"":""Individual"",""ReqDocType"":""CID"",""DocCode"":""PLNECDG001D0002"",""DisplayNameTh"":""บัตรประชาชน"",""DisplayNameEn"":""บัตรประชาชน"",""MaxNo"":1,""GetBankDay1Flag"":false,""IsThaiCustomerFlag"":false,""DocStatus"":1,""ForSupCardFlag"":null,""NameDisplay"":null,""CreatedBy"":"""",""CreatedDate"":""2019-12-11T15:54:18.4853828+07:00"",""UpdatedBy"":""ScriptDB"",""UpdatedDate"":""2019-12-03T18:20:49.187"",""ConfirmFlow"":null,""IsUnsuccessPage"":false,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":""0000"",""ErrorMessage"":null,""IsError"":false},{""DocMapId"":2,""ApplyType"":1,""ApplicantType"":""Individual"",""ReqDocType"":""PSL"",""DocCode"":""PLOAN02"",""DisplayNameTh"":""สลิปเงินเดือนฉบับล่าสุด"",""DisplayNameEn"":""สลิปเงินเดือนฉบับล่าสุด"",""MaxNo"":1,""GetBankDay1Flag"":false,""IsThaiCustomerFlag"":false,""DocStatus"":1,""ForSupCardFlag"":null,""NameDisplay"":null,""CreatedBy"":"""",""CreatedDate"":""2019-12-11T15:54:18.488449+07:00"",""UpdatedBy"":""ScriptDB"",""UpdatedDate"":""2019-12-03T18:20:49.187"",""ConfirmFlow"":null,""IsUnsuccessPage"":false,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":""0000"",""ErrorMessage"":null,""IsError"":false},{""DocMapId"":3,""ApplyType"":1,""ApplicantType"":""Individual"",""ReqDocType"":""STM"",""DocCode"":""PLOAN04"",""DisplayNameTh"":""เดินบัญชีย้อนหลัง 6 เดือน (Statement) หรือ ภ.พ.30 และสำเนาใบเสร็จในการเสียภาษี"",""DisplayNameEn"":""เดินบัญชีย้อนหลัง 6 เดือน (Statement) หรือ ภ.พ.30 และสำเนาใบเสร็จในการเสียภาษี"",""MaxNo"":25,""GetBankDay1Flag"":false,""IsThaiCustomerFlag"":false,""DocStatus"":1,""ForSupCardFlag"":null,""NameDisplay"":null,""CreatedBy"":"""",""CreatedDate"":""2019-12-11T15:54:18.4915995+07:00"",""UpdatedBy"":""ScriptDB"",""UpdatedDate"":""2019-12-03T18:20:49.187"",""ConfirmFlow"":null,""IsUnsuccessPage"":false,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":""0000"",""ErrorMessage"":null,""IsError"":false}],""TotalRecord"":0,""EAIErrorCode"":null,""EAIErrorMessage"":null,""ErrorCode"":""0000"",""ErrorMessage"":null,""IsError"":false,""IsUnsuccessPage"":false}";
                }
                // Parsed through the same path as live data, then edited in place before being
                // returned.
                var resultList = DeserializeObject<DGLRequireDocumentList>(strDocList);
                // Count - 1 addresses the last document, which needs at least one entry; both
                // canned lists have some. With getBank 0 the document with DocMapId 4 gets code
                // "DOC-UNKNOWN"; with getBank 1 it is the one with DocMapId 3.
                resultList.Documents[resultList.Documents.Count-1].DocCode = "DOC-UNKNOWN";
                // The suffix is appended rather than replacing the name, so the original text
                // stays visible before " (UNKNOWN)"; the next line does the same for NameEn.
                resultList.Documents[resultList.Documents.Count-1].NameTh = resultList.Documents[resultList.Documents.Count - 1].NameTh + " (UNKNOWN)";
                resultList.Documents[resultList.Documents.Count-1].NameEn = resultList.Documents[resultList.Documents.Count - 1].NameEn + " (UNKNOWN)";
                return resultList;
            }

            // The live path applies no unknown-document edit; the service's list is returned as
            // sent.
            string url = URL_DGLLOAN_SERVICE;
            string operationName = "IFinListPreviewDocument";
            IDictionary<string, object> reqVals = new Dictionary<string, object>();
            reqVals.Add("applicationType", applicationType);
            // getBank is an int here but is sent as its decimal string, matching the string type
            // in the documented request; for example, 1 is sent as "1".
            reqVals.Add("getBank", getBank.ToString());
            // officeTitle is added even when null or empty, so the key is always present; the
            // summary marks it as optional for the service.
            reqVals.Add("officeTitle", officeTitle);
            bool isPost = true;

            bool useToken = true;

            try
            {
                // Send JSON request message.
                string responseJSON = await SendJsonRequestAsync(url, operationName, reqVals, isPost, useToken);

                // Deserialize to known type.
                DGLRequireDocumentList response = DeserializeObject<DGLRequireDocumentList>(responseJSON);

                // Nothing is cached for this operation, so each call queries the service again
                // with its three arguments.
                return response;
            }
            catch (Exception ex)
            {
                // Any failure in the try becomes a DGLRequireDocumentList built from the
                // exception, so the caller still gets an object to inspect.
                return await CreateResultFromException<DGLRequireDocumentList>(ex, false);
            }
        }
    }
}
