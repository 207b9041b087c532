/*
 * Wraps calls to a remote e-signature service for a lending flow and returns typed results to the
 * caller. Most methods follow one pattern: in "sim" mode they wait briefly and return built-in
 * data, and otherwise they build a dictionary of named parameters, post it through
 * SendJsonRequestAsync with an operation name, and deserialize the reply with DeserializeObject.
 * Exceptions raised inside each method's try block are turned into a result object by
 * CreateResultFromException, so callers check error fields instead of catching. The bank list and
 * account list lookups keep their first successful, non-empty reply in instance fields and reuse
 * it on later calls. Application creation adds a draft identifier and a CRC16 checksum and posts
 * to a different service URL.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.SAL.Models;
using BrasaRex.SAL.Exceptions;
using Xamarin.Essentials;
using BrasaRex.Views.DigitalLending.IKYC;
using BrasaRex.Utilities;
using System.Net.Http.Headers;
using System.Web;
using NDID = BrasaRex.DTO.NDID;
using BrasaRex.DTO;
using BrasaRex.DTO.DLOT;
using BrasaRex.DTO.NDID;

namespace BrasaRex.SAL {
    public partial class SyrorelConnection
    {

        #region IFinESignature

        /// <summary>
        /// Returns the list of banks, serving it from cachedIFinESigBankList once a good reply has
        /// been stored. A reply is only cached when it has no error and at least one bank, so an
        /// empty or failed reply is retried on the next call.
        /// </summary>
        public async Task<BankList> IFinESigBankList()
        {
            string responseString;
            BankList result;
            // The sim branch comes before the cache check, so in sim mode the cache is never read
            // or written.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The delay imitates network latency so loading states can be seen in sim mode.
                await Task.Delay(1000);
                var responseData = "{\"Bank\":[{\"BankCode\":\"025\",\"BankIName\":\"FENLAREX\",\"BankNameTh\":\"ธนาคารกรุงศรีอยุธยาจำกัด\",\"BankNameEn\":\"ธนาคารกรุงศรีอยุธยาจำกัด\"},{\"BankCode\":\"002\",\"BankIName\":\"BBL\",\"BankNameTh\":\"ธนาคารกรุงเทพจำกัด\",\"BankNameEn\":\"ธนาคารกรุงเทพจำกัด\"},{\"BankCode\":\"000\",\"BankIName\":\"BTB\",\"BankNameTh\":\"ธนาคารไทยธนาคารจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารไทยธนาคารจำกัด(มหาชน)\"},{\"BankCode\":\"004\",\"BankIName\":\"KBANK\",\"BankNameTh\":\"ธนาคารกสิกรไทยจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารกสิกรไทยจำกัด(มหาชน)\"},{\"BankCode\":\"006\",\"BankIName\":\"KTB\",\"BankNameTh\":\"ธนาคารกรุงไทยจำกัด\",\"BankNameEn\":\"ธนาคารกรุงไทยจำกัด\"},{\"BankCode\":\"014\",\"BankIName\":\"SCB\",\"BankNameTh\":\"ธนาคารไทยพาณิชย์จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารไทยพาณิชย์จำกัด(มหาชน)\"},{\"BankCode\":\"011\",\"BankIName\":\"TMB\",\"BankNameTh\":\"ธนาคารทหารไทยจำกัด\",\"BankNameEn\":\"ธนาคารทหารไทยจำกัด\"},{\"BankCode\":\"000\",\"BankIName\":\"UOB\",\"BankNameTh\":\"ธนาคารยูไนเต็ดโอเวอร์ซีส์(ไทย)จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารยูไนเต็ดโอเวอร์ซีส์(ไทย)จำกัด(มหาชน)\"},{\"BankCode\":\"065\",\"BankIName\":\"TBANK\",\"BankNameTh\":\"ธนาคารธนชาตจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารธนชาตจำกัด(มหาชน)\"},{\"BankCode\":\"033\",\"BankIName\":\"GHB\",\"BankNameTh\":\"ธนาคารอาคารสงเคราะห์\",\"BankNameEn\":\"ธนาคารอาคารสงเคราะห์\"},{\"BankCode\":\"030\",\"BankIName\":\"GSB\",\"BankNameTh\":\"ธนาคารออมสิน\",\"BankNameEn\":\"ธนาคารออมสิน\"},{\"BankCode\":\"022\",\"BankIName\":\"CIMB\",\"BankNameTh\":\"ธนาคารซีไอเอ็มบีไทยจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารซีไอเอ็มบีไทยจำกัด(มหาชน)\"},{\"BankCode\":\"069\",\"BankIName\":\"KK\",\"BankNameTh\":\"ธนาคารเกียรตินาคินจำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารเกียรตินาคินจำกัด(มหาชน)\"},{\"BankCode\":\"017\",\"BankIName\":\"CITI\",\"BankNameTh\":\"ซิตี้แบงค์\",\"BankNameEn\":\"ซิตี้แบงค์\"},{\"BankCode\":\"067\",\"BankIName\":\"TISCO\",\"BankNameTh\":\"ธนาคารทิสโก้จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารทิสโก้จำกัด(มหาชน)\"},{\"BankCode\":\"031\",\"BankIName\":\"HSBC\",\"BankNameTh\":\"ธนาคารฮ่องกงและเซี่ยงไฮ้แบงกิ้งคอร์ปอเรชั่นจำกัด\",\"BankNameEn\":\"ธนาคารฮ่องกงและเซี่ยงไฮ้แบงกิ้งคอร์ปอเรชั่นจำกัด\"},{\"BankCode\":\"070\",\"BankIName\":\"ICBC\",\"BankNameTh\":\"ธนาคารไอซีบีซี(ไทย)จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารไอซีบีซี(ไทย)จำกัด(มหาชน)\"},{\"BankCode\":\"073\",\"BankIName\":\"LHBAN\",\"BankNameTh\":\"ธนาคารแลนด์แอนด์เฮ้าส์จำกัด(มหาชน)\",\"BankNameEn\":\"ธนาคารแลนด์แอนด์เฮ้าส์จำกัด(มหาชน)\"}],\"TotalRecord\":25,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}";
                result = DeserializeObject<BankList>(responseData);
                return result;
            }
            
            // This cache check sits outside the try block, unlike in IFinESigListAccByCustID. A
            // cached result is handed back as the same object on every call, so a caller that
            // changes it changes what later callers get.
            if(cachedIFinESigBankList != null)
            {
                return cachedIFinESigBankList;
            }

            try
            {                
                // Both branches of the mode test give the same operation name, so the mode does
                // not change which operation is called here.
                var _postData = PrinoMex.Current.Mode == "pro" ? "IFinBankList" : "IFinBankList";
                // The bank list operation takes no parameters, so an empty dictionary is sent as
                // the body.
                IDictionary<string, object> reqBody = new Dictionary<string, object>();
                // The same URL and the same two trailing flags are used by every call in this file
                // except application creation, which posts to URL_DGLLOAN_SERVICE and passes false
                // as the first flag.
                responseString = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, _postData, reqBody, true, true);

                // If DeserializeObject returned null, the IsError call below would throw inside
                // the try, and the catch would turn that into an error result rather than letting
                // it escape.
                result = DeserializeObject<BankList>(responseString);

                // All three conditions must hold before caching. A reply with IsError set, a null
                // Bank list, or Count of 0 is still returned to the caller but is not stored.
                if (!result.IsError() && result.Bank != null && result.Bank.Count > 0)
                {
                    cachedIFinESigBankList = result;
                }
                
                return result;
            }
            catch (Exception ex)
            {
                // Any failure in sending, deserializing or checking the reply ends up here, so
                // this method does not surface exceptions from the live path.
                return await CreateResultFromException<BankList>(ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns the customer's account list, using cachedIFinESigAccountList the same way the
        /// bank list uses its cache. No customer identifier is passed in the body, so the service
        /// has to work out the customer from the request itself.
        /// </summary>
        public async Task<AccountList> IFinESigListAccByCustID()
        {
            string responseString;
            AccountList result;
            // The sim reply takes longer than the bank list's one second, and it bypasses the
            // cache entirely, as in IFinESigBankList.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                var responseData = "{\"Account\":[{\"AccID\":649071,\"CustID\":\"demouser01\",\"AccountManageType\":1,\"AccGroup\":1,\"PrimaryAcc\":true,\"BankCode\":\"025\",\"AccNo\":\"0011111022\",\"AccType\":1,\"AccNickName\":null,\"AccName\":\"NAME LINE 1 00011111022000\",\"AccNameEN\":null,\"LedgerBal\":0.00,\"AvailBal\":0.00,\"AccDetail\":null,\"ToSMS\":null,\"ToEmail\":null,\"AccStatus\":1,\"VipCode\":null,\"OrgID\":null,\"BusinessID\":null,\"StatementList\":null,\"MutualFundList\":null,\"AutoLoanList\":null,\"SecuritiesList\":null,\"EmbossedName\":null,\"CardExpiredDate\":null,\"CreditLimit\":0.00,\"AvailCreditLimit\":0.00,\"IsLoanCard\":null,\"CardLoanAvaiLimit\":null,\"CardLoanBalance\":null,\"BillerCode\":null,\"CreditUse\":0.00,\"MinimumPayment\":0.00,\"AmountLastPayment\":0.00,\"CardNameEN\":null,\"CardNameTH\":null,\"CardRank\":null,\"IssueDate\":null,\"StmDate\":null,\"DueDate\":null,\"IsOverDue\":null,\"CardPoint\":null,\"CardCash\":null,\"BlockCode\":null,\"BlockCode1\":null,\"BlockCode2\":null,\"OutstandingPrincipal\":0.00,\"LoanLimit\":0.00,\"Interest\":0.00,\"Reserve\":0.00,\"Reserve2\":0.00,\"LoanPeriod\":0,\"ScheduledDate\":null,\"NextPaymentDate\":null,\"TranRefCode\":null,\"RequestID\":null,\"OTP\":null,\"IsVerify\":false,\"CorpAccount\":null,\"UserID\":null,\"AccSubType\":null,\"CashLimit\":null,\"PaymentDateStr\":null,\"DateLastPayment\":null,\"OutstandingBalance\":null,\"MinimumAmountDue\":null,\"CardCreditLimit\":null,\"CashCreditLimit\":null,\"CardCurrentBalance\":null,\"CashCurrentBalance\":null,\"CardCreditLeft\":null,\"CashCreditLeft\":null,\"CardCitizenID\":null,\"SellAccNo\":null,\"SellAccName\":null,\"SellAccAvailBal\":0.00,\"ShareFlagBill\":null,\"ShareFlagUnBill\":null,\"ShareBalanceBill\":null,\"ShareBalanceUnBill\":null,\"isOaAcc\":null,\"CurrencyCode\":null,\"ImagePath\":null,\"IsJointAccount\":null,\"IsFCD\":null,\"ZENVAROTranfers\":null,\"CardNumber\":null,\"AvailExchangeBal\":0.00,\"DerivativesBal\":0.00,\"EquityBal\":0.00,\"AccTypeNameTH\":null,\"AccTypeNameEN\":null,\"AccTypeDesc\":null,\"BranchCode\":null,\"BranchNameEN\":null,\"BranchName\":null,\"LoanType\":0,\"IsHeLocAccount\":null,\"BankABBR\":null,\"TheOneCardNumber\":null,\"TheOneBalancePoints\":null,\"TheOneExpiringDate\":null,\"TheOneExpiringPoints\":null,\"TheOneTotalPoint\":null,\"ShareFlagKFC\":null,\"IsPromptPay\":false,\"Channel\":1,\"ListCardZENVARO\":null,\"MF_ACC_STATUS\":1,\"MFStatusMessageTH\":null,\"MFStatusMessageEN\":null,\"StatementDate\":null,\"PreviousBillDate\":null,\"ContractDate\":null,\"CurrentMaturity\":null,\"ServiceCode\":null,\"ACRef1\":null,\"TotalBalanceDue\":null,\"PrevTotalBalanceDue\":null,\"PayOff\":null,\"CollectionFee\":null,\"FeesDue\":null,\"FlagLoadDataLoan\":\"00\",\"CreatedBy\":\"0011111022\",\"CreatedDate\":\"2018-08-20T13:57:36.39\",\"UpdatedBy\":\"demouser01\",\"UpdatedDate\":\"2019-07-18T18:35:41.15\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"AccID\":649072,\"CustID\":\"demouser01\",\"AccountManageType\":1,\"AccGroup\":1,\"PrimaryAcc\":false,\"BankCode\":null,\"AccNo\":\"2991974580\",\"AccType\":1,\"AccNickName\":\"บช มีแต่ได้\",\"AccName\":null,\"AccNameEN\":null,\"LedgerBal\":0.00,\"AvailBal\":0.00,\"AccDetail\":null,\"ToSMS\":null,\"ToEmail\":null,\"AccStatus\":1,\"VipCode\":null,\"OrgID\":null,\"BusinessID\":null,\"StatementList\":null,\"MutualFundList\":null,\"AutoLoanList\":null,\"SecuritiesList\":null,\"EmbossedName\":null,\"CardExpiredDate\":null,\"CreditLimit\":0.00,\"AvailCreditLimit\":0.00,\"IsLoanCard\":null,\"CardLoanAvaiLimit\":null,\"CardLoanBalance\":null,\"BillerCode\":null,\"CreditUse\":0.00,\"MinimumPayment\":0.00,\"AmountLastPayment\":0.00,\"CardNameEN\":null,\"CardNameTH\":null,\"CardRank\":null,\"IssueDate\":null,\"StmDate\":null,\"DueDate\":null,\"IsOverDue\":null,\"CardPoint\":null,\"CardCash\":null,\"BlockCode\":null,\"BlockCode1\":null,\"BlockCode2\":null,\"OutstandingPrincipal\":0.00,\"LoanLimit\":0.00,\"Interest\":0.00,\"Reserve\":0.00,\"Reserve2\":0.00,\"LoanPeriod\":0,\"ScheduledDate\":null,\"NextPaymentDate\":null,\"TranRefCode\":null,\"RequestID\":null,\"OTP\":null,\"IsVerify\":false,\"CorpAccount\":null,\"UserID\":null,\"AccSubType\":null,\"CashLimit\":null,\"PaymentDateStr\":null,\"DateLastPayment\":null,\"OutstandingBalance\":null,\"MinimumAmountDue\":null,\"CardCreditLimit\":null,\"CashCreditLimit\":null,\"CardCurrentBalance\":null,\"CashCurrentBalance\":null,\"CardCreditLeft\":null,\"CashCreditLeft\":null,\"CardCitizenID\":null,\"SellAccNo\":null,\"SellAccName\":null,\"SellAccAvailBal\":0.00,\"ShareFlagBill\":null,\"ShareFlagUnBill\":null,\"ShareBalanceBill\":null,\"ShareBalanceUnBill\":null,\"isOaAcc\":null,\"CurrencyCode\":null,\"ImagePath\":null,\"IsJointAccount\":false,\"IsFCD\":false,\"ZENVAROTranfers\":null,\"CardNumber\":null,\"AvailExchangeBal\":0.00,\"DerivativesBal\":0.00,\"EquityBal\":0.00,\"AccTypeNameTH\":null,\"AccTypeNameEN\":null,\"AccTypeDesc\":null,\"BranchCode\":null,\"BranchNameEN\":null,\"BranchName\":null,\"LoanType\":0,\"IsHeLocAccount\":null,\"BankABBR\":null,\"TheOneCardNumber\":null,\"TheOneBalancePoints\":null,\"TheOneExpiringDate\":null,\"TheOneExpiringPoints\":null,\"TheOneTotalPoint\":null,\"ShareFlagKFC\":null,\"IsPromptPay\":false,\"Channel\":1,\"ListCardZENVARO\":null,\"MF_ACC_STATUS\":1,\"MFStatusMessageTH\":null,\"MFStatusMessageEN\":null,\"StatementDate\":null,\"PreviousBillDate\":null,\"ContractDate\":null,\"CurrentMaturity\":null,\"ServiceCode\":null,\"ACRef1\":null,\"TotalBalanceDue\":null,\"PrevTotalBalanceDue\":null,\"PayOff\":null,\"CollectionFee\":null,\"FeesDue\":null,\"FlagLoadDataLoan\":\"00\",\"CreatedBy\":\"sa_keyin\",\"CreatedDate\":\"2019-02-26T16:18:39.31\",\"UpdatedBy\":\"sa_keyin\",\"UpdatedDate\":\"2019-02-26T16:18:39.31\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false},{\"AccID\":648646,\"CustID\":\"demouser01\",\"AccountManageType\":1,\"AccGroup\":1,\"PrimaryAcc\":false,\"BankCode\":\"025\",\"AccNo\":\"7771654190\",\"AccType\":1,\"AccNickName\":null,\"AccName\":null,\"AccNameEN\":null,\"LedgerBal\":0.00,\"AvailBal\":0.00,\"AccDetail\":null,\"ToSMS\":null,\"ToEmail\":null,\"AccStatus\":1,\"VipCode\":null,\"OrgID\":null,\"BusinessID\":null,\"StatementList\":null,\"MutualFundList\":null,\"AutoLoanList\":null,\"SecuritiesList\":null,\"EmbossedName\":null,\"CardExpiredDate\":null,\"CreditLimit\":0.00,\"AvailCreditLimit\":0.00,\"IsLoanCard\":null,\"CardLoanAvaiLimit\":null,\"CardLoanBalance\":null,\"BillerCode\":null,\"CreditUse\":0.00,\"MinimumPayment\":0.00,\"AmountLastPayment\":0.00,\"CardNameEN\":null,\"CardNameTH\":null,\"CardRank\":null,\"IssueDate\":null,\"StmDate\":null,\"DueDate\":null,\"IsOverDue\":null,\"CardPoint\":null,\"CardCash\":null,\"BlockCode\":null,\"BlockCode1\":null,\"BlockCode2\":null,\"OutstandingPrincipal\":0.00,\"LoanLimit\":0.00,\"Interest\":0.00,\"Reserve\":0.00,\"Reserve2\":0.00,\"LoanPeriod\":0,\"ScheduledDate\":null,\"NextPaymentDate\":null,\"TranRefCode\":null,\"RequestID\":null,\"OTP\":null,\"IsVerify\":false,\"CorpAccount\":null,\"UserID\":null,\"AccSubType\":null,\"CashLimit\":null,\"PaymentDateStr\":null,\"DateLastPayment\":null,\"OutstandingBalance\":null,\"MinimumAmountDue\":null,\"CardCreditLimit\":null,\"CashCreditLimit\":null,\"CardCurrentBalance\":null,\"CashCurrentBalance\":null,\"CardCreditLeft\":null,\"CashCreditLeft\":null,\"CardCitizenID\":null,\"SellAccNo\":null,\"SellAccName\":null,\"SellAccAvailBal\":0.00,\"ShareFlagBill\":null,\"ShareFlagUnBill\":null,\"ShareBalanceBill\":null,\"ShareBalanceUnBill\":null,\"isOaAcc\":null,\"CurrencyCode\":null,\"ImagePath\":null,\"IsJointAccount\":null,\"IsFCD\":null,\"ZENVAROTranfers\":null,\"CardNumber\":null,\"AvailExchangeBal\":0.00,\"DerivativesBal\":0.00,\"EquityBal\":0.00,\"AccTypeNameTH\":null,\"AccTypeNameEN\":null,\"AccTypeDesc\":null,\"BranchCode\":null,\"BranchNameEN\":null,\"BranchName\":null,\"LoanType\":0,\"IsHeLocAccount\":null,\"BankABBR\":null,\"TheOneCardNumber\":null,\"TheOneBalancePoints\":null,\"TheOneExpiringDate\":null,\"TheOneExpiringPoints\":null,\"TheOneTotalPoint\":null,\"ShareFlagKFC\":null,\"IsPromptPay\":false,\"Channel\":1,\"ListCardZENVARO\":null,\"MF_ACC_STATUS\":1,\"MFStatusMessageTH\":null,\"MFStatusMessageEN\":null,\"StatementDate\":null,\"PreviousBillDate\":null,\"ContractDate\":null,\"CurrentMaturity\":null,\"ServiceCode\":null,\"ACRef1\":null,\"TotalBalanceDue\":null,\"PrevTotalBalanceDue\":null,\"PayOff\":null,\"CollectionFee\":null,\"FeesDue\":null,\"FlagLoadDataLoan\":\"00\",\"CreatedBy\":\"Script\",\"CreatedDate\":\"2019-01-09T13:03:21.357\",\"UpdatedBy\":\"demouser01\",\"UpdatedDate\":\"2019-02-22T13:15:57.403\",\"ConfirmFlow\":null,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}],\"CustInfo\":null,\"IsLoadPortfolio\":false,\"IsChangeDisplayAccount\":false,\"TotalRecord\":0,\"EAIErrorCode\":null,\"EAIErrorMessage\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"IsError\":false,\"IsUnsuccessPage\":false}";
                result = DeserializeObject<AccountList>(responseData);
                return result;
            }

            try
            {
                // Here the cache check is inside the try block, but it cannot throw, so the
                // behaviour matches the bank list's check.
                if (cachedIFinESigAccountList != null)
                {
                    return cachedIFinESigAccountList;
                }

                var _postData = PrinoMex.Current.Mode == "pro" ? "IFinListAccByCustID" : "IFinListAccByCustID";
                IDictionary<string, object> reqBody = new Dictionary<string, object>();
                responseString = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, _postData, reqBody, true, true);

                result = DeserializeObject<AccountList>(responseString);

                // Only a reply with no error and at least one account is cached. An empty list is
                // returned but fetched again next time.
                if (!result.IsError() && result.Account != null && result.Account.Count > 0)
                {
                    cachedIFinESigAccountList = result;
                }

                return result;
            }
            catch (Exception ex)
            {
                // Errors become an AccountList built from the exception, so the caller sees one
                // return type whether the call succeeded or failed.
                return await CreateResultFromException<AccountList>(ex);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Asks the service whether the receiving and deducting accounts are active, and returns
        /// the answer in ResultValue. Unlike the two list calls above, this result is never cached,
        /// so each call reaches the service.
        /// </summary>
        public async Task<ResultEntity> IFinESigCheckActiveAccount(string receiveAccount, string deductAccount)
        {
            string responseString;
            ResultEntity result;
            // In sim mode the answer is made by comparing each account number with one fixed
            // literal. The first character of ResultValue is for the receiving account and the
            // second for the deducting one, and a position holds "0" when that account equals the
            // literal and "1" otherwise.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                
                // Worked case: with receiveAccount equal to the literal and deductAccount
                // different, the result is "01". With them swapped, the result is "10".
                if (receiveAccount == "2991974580" && deductAccount != "2991974580")
                {
                    return new ResultEntity { ErrorCode = "0000", ErrorMessage = "Success", ResultValue = "01" };
                }
                else if (receiveAccount != "2991974580" && deductAccount == "2991974580")
                {
                    return new ResultEntity { ErrorCode = "0000", ErrorMessage = "Success", ResultValue = "10" };
                }
                else if (receiveAccount == "2991974580" && deductAccount == "2991974580")
                {
                    return new ResultEntity { ErrorCode = "0000", ErrorMessage = "Success", ResultValue = "00" };
                }
                else 
                {
                    // Reached when neither account equals the literal, including when either
                    // argument is null, which gives "11". Every sim outcome reports ErrorCode
                    // "0000".
                    return new ResultEntity { ErrorCode = "0000", ErrorMessage = "Success", ResultValue = "11" };
                }
            }

            try
            {
                // The parameter names added below are the keys the service reads, so renaming them
                // changes the request contract.
                var _postData = PrinoMex.Current.Mode == "pro" ? "IFinCheckActiveAccount" : "IFinCheckActiveAccount";
                IDictionary<string, object> reqBody = new Dictionary<string, object>();
                // Both account numbers are sent exactly as given. A null value is still added
                // under its key.
                reqBody.Add("receiveAccount", receiveAccount);
                reqBody.Add("deductAccount", deductAccount);
                responseString = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, _postData, reqBody, true, true);

                result = DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
            finally
            {
            }
        }



        /// <summary>
        /// Fetches the FATCA question list tied to a transaction, identified by both a numeric ID
        /// and a GUID string. Sim mode returns MockFatcaList instead of calling the service.
        /// </summary>
        public async Task<NDID.OpenAccountFatcaList> IFinESigGetFATCA(long? transactionID, string guidTransactionID)
        {
            // The sim delay here and in the next few methods is 300 ms, shorter than for the list
            // calls.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return this.MockFatcaList;
            }

            try
            {    
                var _postData = PrinoMex.Current.Mode == "pro" ? "GetFATCA"
                    : "GetFATCA";
                IDictionary<string, object> reqBody = new Dictionary<string, object>();
                // transactionID is nullable and is added even when it is null, so the key is
                // always present in the body. The service is left to resolve the transaction from
                // whichever identifier it uses.
                reqBody.Add("transactionID", transactionID);
                reqBody.Add("guidTransactionID", guidTransactionID);
                
                string responseString = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, _postData, reqBody, true, true);

                var result = DeserializeObject<NDID.OpenAccountFatcaList>(responseString);
                
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<NDID.OpenAccountFatcaList>(ex);
            }
        }

        /// <summary>
        /// Requests a new transaction identifier from the service. The identifier comes back as a
        /// string in ResultValue, not as a number.
        /// </summary>
        public async Task<ResultEntity> IFinESigGetTransactionID()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The sim identifier is the fixed string "123456", so every sim flow shares the
                // same transaction ID.
                return new ResultEntity { Result = true, ErrorCode = "0000", ErrorMessage = "success", ResultValue = "123456" };
            }

            try
            {              
                var _postData = PrinoMex.Current.Mode == "pro" ? "GetTransactionID"
                    : "GetTransactionID";
                IDictionary<string, object> reqBody = new Dictionary<string, object>();
                
                string responseString = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, _postData, reqBody, true, true);

                var result = DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }


        /// <summary>
        /// Saves the user's FATCA answers for a transaction under the operation
        /// SaveFatcaExistingCASA. The answer object is passed whole, as a dictionary value, for the
        /// sender to serialize.
        /// </summary>
        public async Task<ResultEntity> IFinESigSaveFATCA(long? transactionID, string guidTransactionID, NDID.OpenAccountFatcaList fatcaData)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // In sim mode, Result is true only when guidTransactionID is neither null nor
                // empty. This lets a sim flow exercise the failure path by leaving out the GUID,
                // while ErrorCode stays "0000" in both cases.
                return new ResultEntity { Result = !string.IsNullOrEmpty(guidTransactionID), ResultID = "123456", ErrorCode = "0000", ErrorMessage = "Hello Error" };
            }

            try
            {
                
                IDictionary<string, object> reqBody = new Dictionary<string, object>();
                reqBody.Add("transactionID", transactionID);
                reqBody.Add("guidTransactionID", guidTransactionID);
                // fatcaData is put into the body as is and is not copied here, so changing it
                // before the await finishes could affect what is sent.
                reqBody.Add("fatcaAnswer", fatcaData);
                string _postData = PrinoMex.Current.Mode == "pro" ? "SaveFatcaExistingCASA"
                    : "SaveFatcaExistingCASA";

                string responseString = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, _postData, reqBody, true, true);

                var result = DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }
        
        /// <summary>
        /// Queries FATCA status by customer identifier, account number and account type. All three
        /// are sent as strings with no checks in this method.
        /// </summary>
        public async Task<ResultEntity> IFinESigInquiryFATCAStatus(string cifID, string accountNo, string accType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                // The sim reply sets no Result or ResultValue, so callers reading those fields in
                // sim mode get the ResultEntity defaults.
                return new ResultEntity { ResultID = "123456", ErrorCode = "0000", ErrorMessage = "Hello Error" };
            }

            try
            {  
                IDictionary<string, object> reqBody = new Dictionary<string, object>();
                reqBody.Add("cifID", cifID);
                reqBody.Add("accountNo", accountNo);
                reqBody.Add("accType", accType);
                // Here the operation name is chosen after the body is built. The order has no
                // effect, because nothing is sent until the call below.
                var _postData = PrinoMex.Current.Mode == "pro" ? "InquiryFATCAStatus"
                    : "InquiryFATCAStatus";

                string responseString = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, _postData, reqBody, true, true);

                var result = DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Submits the assembled e-signature application. Before anything else, this overwrites the
        /// caller's DraftId with the draft held by the IFinModel singleton, so the passed object is
        /// changed even in sim mode.
        /// </summary>
        public async Task<ResultEntity> IFinESigCreateApplication(Views.DigitalLending.ESignature.ESignAllPageDataModel requestApplication)
        {
            // This line is outside the try block, so a null requestApplication throws here
            // straight to the caller instead of becoming an error result.
            requestApplication.DraftId = Views.DigitalLending.IFin.IFinModel.Instance.DraftId;

            string responseString;
            ResultEntity result;

            // The sim path waits ten seconds, the longest delay in this file, and builds its reply
            // by deserializing a fixed JSON string. That way it goes through the same
            // DeserializeObject path as a live reply.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(10 * 1000);
                var responseData = "{\"Result\":\"True\",\"ResultID\":\"\",\"ResultValue\":\"\",\"IsUserAndOTPLock\":\"True\",\"CreatedBy\":\"\",\"CreatedDate\":\"2019-08-14T16:01:37.8822058+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2019-08-14T16:01:37.8822058+07:00\",\"ConfirmFlow\":\"\",\"EAIErrorCode\":\"\",\"EAIErrorMessage\":\"\",\"ErrorCode\":\"0000\",\"ErrorMessage\":\"Success\",\"IsError\":false,\"IsUnsuccessPage\":false}";
                result = DeserializeObject<ResultEntity>(responseData);

                return result;
            }

            try
            {
                var _postData = PrinoMex.Current.Mode == "pro" ? "IFinCreateApplication" : "IFinCreateApplication";
                
                // The checksum is computed after DraftId is set and before the object is added to
                // the body. Any change to requestApplication after this line would make the sent
                // checksum stop matching the sent data.
                string checkSum = Views.DigitalLending.IFin.IFinHelper.CheckSumCRC16(requestApplication);

                IDictionary<string, object> reqBody = new Dictionary<string, object>();
                reqBody.Add("requestApplication", requestApplication);
                reqBody.Add("checkSum", checkSum);
                
                // This is the only call in the file that targets URL_DGLLOAN_SERVICE and passes
                // false as the fourth argument. The body carries both the application and its
                // checksum.
                responseString = await SendJsonRequestAsync(URL_DGLLOAN_SERVICE, _postData, reqBody
                    , false, true);

                result = DeserializeObject<ResultEntity>(responseString);

                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
            finally
            {
                
            }
        }

        /// <summary>
        /// Records the user's answers to each consent term for a transaction. Each term is an
        /// optional nullable bool, so a caller can set only the terms shown on a given screen.
        /// </summary>
        public async Task<ResultEntity> IFinESigSubmitConsent(long? transactionID, string guidTransactionID
            , bool? applyPloanTerm = null, bool? interestAndFeeTerm = null, bool? esignatureTerm = null
            , bool? creditScoringTerm = null, bool? jadHaiWowTerm = null, bool? autoDebitTerm = null
            , bool? crossSellingTerm = null, bool? NCBTerm = null, bool? NDIDTerm = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(3000);
                return new ResultEntity { ErrorCode = "0000", ErrorMessage = "Success" };
            }

            try
            {
                string _postData = PrinoMex.Current.Mode == "pro" ? "SubmitConsent"
                    : "SubmitConsent";

                // Every term key is added even when its value is null, so the body always has all
                // eleven entries. Whether a null answer means "not asked" or "declined" is up to
                // the service.
                IDictionary<string, object> reqBody = new Dictionary<string, object>();
                reqBody.Add("transactionID", transactionID);
                reqBody.Add("guidTransactionID", guidTransactionID);
                reqBody.Add("applyPloanTerm", applyPloanTerm);
                reqBody.Add("interestAndFeeTerm", interestAndFeeTerm);
                reqBody.Add("esignatureTerm", esignatureTerm);
                reqBody.Add("creditScoringTerm", creditScoringTerm);
                reqBody.Add("jadHaiWowTerm", jadHaiWowTerm);
                reqBody.Add("autoDebitTerm", autoDebitTerm);
                reqBody.Add("crossSellingTerm", crossSellingTerm);
                reqBody.Add("NCBTerm", NCBTerm);
                reqBody.Add("NDIDTerm", NDIDTerm);

                string responseString = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, _postData, reqBody, true, true);

                var result = DeserializeObject<ResultEntity>(responseString);
                return result;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Fetches terms-and-conditions content for a given subtype and language, and returns the
        /// HTML locations in a WebContentEntity. The language defaults to "TH".
        /// </summary>
        public async Task<WebContentEntity> IFinESigGetContentTermAndCond(string subtype
            , string termLang = "TH")
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new WebContentEntity
                {
                    HTMLPathEN = "https://www.mobilebank.example/SYROREL/Main.Service/resource/cmsattach/terms_conds/4_Credit_Information_Disclosure_Consent_02.html",
                    HTMLPathTH = "https://www.mobilebank.example/SYROREL/Main.Service/resource/cmsattach/terms_conds/4_Credit_Information_Disclosure_Consent_02.html"
                };
            }

            try
            {              
                var _postData = PrinoMex.Current.Mode == "pro" ? "GetContentTermAndCond"
                    : "GetContentTermAndCond";
                IDictionary<string, object> reqBody = new Dictionary<string, object>();
                reqBody.Add("subtype", subtype);
                // termLang is upper-cased before it is sent, so "th" and "TH" give the same
                // request. A null termLang makes ToUpper throw inside the try, so the caller gets
                // an error result instead of an exception.
                reqBody.Add("language", termLang.ToUpper());

                string responseString = await SendJsonRequestAsync(URL_ESIGNATURE_SERVICE, _postData, reqBody, true, true);

                var result = DeserializeObject<WebContentEntity>(responseString);
                return result;
            }
            catch (Exception ex)
            {
                // As in the other methods, failures come back as a WebContentEntity built from the
                // exception. Callers must check its error fields before using the HTML paths.
                return await CreateResultFromException<WebContentEntity>(ex);
            }
        }

        #endregion
    }
}
