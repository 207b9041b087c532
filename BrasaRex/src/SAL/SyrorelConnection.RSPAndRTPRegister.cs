/*
 * Wraps three groups of remote calls: robo-advisory (customer investor type, recommended
 * solutions, wealth paths and fund recommendations), recurring mutual fund plans (creating and
 * confirming plans, fund rule checks, plan, history and dividend listings, master data and down
 * time), and request-to-pay registration and deregistration. Every method follows the same
 * pattern: build the request, send it with SendJsonRequestAsyncRobo, SendJsonRequestAsync or
 * SendRequestAsync, pass the reply string to DeserializeObject, and turn any exception into a
 * typed result through CreateResultFromException. Most methods first check PrinoMex.Current.Mode
 * for "sim" and return a stub without touching the network. The shared inputs are PrinoMex.Current
 * (mode and customer profile) and the service URL constants.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using ModernHttpClient;
using Newtonsoft.Json;
using Xamarin.Essentials;
using BrasaRex.DTO;
using BrasaRex.DTO.RSPMutualFund;
using System.Threading.Tasks;
using BrasaRex.Views.MutualFund;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Updates the current customer's investor type and chosen solution on the robo service.
        /// The customer ID always comes from PrinoMex.Current.CustomerProfile, not from the caller,
        /// so a profile must be loaded before this call.
        /// </summary>
        public async Task<RoboCustomerEntity> UpdateCustomer( string _investorType, string _solutionID)
        {

            // In "sim" mode the call waits one second and returns a new, empty entity, so callers
            // get a non-null object whose fields are all defaults. The other robo and RSP methods
            // repeat this branch.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboCustomerEntity();
            }

            try
            {
                RequestInvestorTypeSolution request = new RequestInvestorTypeSolution();
                request.custid = PrinoMex.Current.CustomerProfile.CustomerID;
                request.investorType = _investorType;
                request.solutionID = _solutionID;
                var function = "UpdateCustomer";
                // The request is serialized twice. The first pass gives JSON text, and the second
                // wraps that text as a quoted, escaped JSON string, so {"custid":"1"} is sent as
                // "{\"custid\":\"1\"}". The robo calls in this file all send their parameter in
                // this doubly encoded form.
                string param = JsonConvert.SerializeObject(JsonConvert.SerializeObject(request));
                // The robo calls pass a single string parameter and the function name to
                // SendJsonRequestAsyncRobo, with checkON set to true.
                string result = await this.SendJsonRequestAsyncRobo(URL_ROBO_SERVICE_API, function, param, checkON: true);
                return this.DeserializeObject<RoboCustomerEntity>(result);
            }
            catch(Exception ex)
            {
                // Any exception thrown while building, sending or deserializing ends up here and
                // becomes a RoboCustomerEntity built by CreateResultFromException, so callers get
                // a result object instead of an exception.
                return await CreateResultFromException<RoboCustomerEntity>(ex);
            }
            
        }

        /// <summary>
        /// Asks the robo service for an investor type from the caller's answers. Unlike the other
        /// robo calls, no customer ID is added here: Ans is sent exactly as the caller filled it.
        /// </summary>
        public async Task<RoboInvestorTypeEntity> GetSMAInvestorType(RequestSMASolutionData Ans)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboInvestorTypeEntity();
            }
            try {
                var function = "GetSMAInvestorType";

                string param = JsonConvert.SerializeObject(JsonConvert.SerializeObject(Ans));
                string result = await this.SendJsonRequestAsyncRobo(URL_ROBO_SERVICE_API, function, param, checkON: true);
                return this.DeserializeObject<RoboInvestorTypeEntity>(result);
            } catch (Exception ex)
            {
                return await CreateResultFromException<RoboInvestorTypeEntity>(ex);
            }
           
        }
        /// <summary>
        /// Gets the wealth path list for an investor type ID, sent together with the current
        /// customer's ID.
        /// </summary>
        public async Task<RoboWealthPathList> GetPossibility( string investortypeID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboWealthPathList();
            }
            try { 
                var function = "GetPossibility";

                RequestPossibility request = new RequestPossibility();
                request.custid = PrinoMex.Current.CustomerProfile.CustomerID;
                request.InvestortypeID = investortypeID;
                string param = JsonConvert.SerializeObject(JsonConvert.SerializeObject(request));

                string result = await this.SendJsonRequestAsyncRobo(URL_ROBO_SERVICE_API, function, param, checkON: true);
                return this.DeserializeObject<RoboWealthPathList>(result);
            } catch (Exception ex)
            {
                return await CreateResultFromException<RoboWealthPathList>(ex);
            } 
        }

        /// <summary>
        /// Gets recommended solutions from the questionnaire answers and optional goal, year, PV
        /// and PMT figures. The nullable values are copied unchanged, so a null one reaches the
        /// JSON as null rather than zero, with Newtonsoft's default settings.
        /// </summary>
        public async Task<RoboSolutionList> GetRecommendOption(AnswerChoiceList answerChoice, int? goal, int? year, int? pv, int? pmt)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboSolutionList();
            }
            try
            {
                var function = "GetRecommendOption";

                RequestRecommendOptionData request = new RequestRecommendOptionData();
                request.custid = PrinoMex.Current.CustomerProfile.CustomerID;
                request.ans = answerChoice;
                request.goal = goal;
                request.year = year;
                request.PV = pv;
                request.PMT = pmt;
                string param = JsonConvert.SerializeObject(JsonConvert.SerializeObject(request));

                string result = await this.SendJsonRequestAsyncRobo(URL_ROBO_SERVICE_API, function, param, checkON: true);
                return this.DeserializeObject<RoboSolutionList>(result);
            } catch(Exception ex)
            {
                return await CreateResultFromException<RoboSolutionList>(ex);
            }  
        }

        /// <summary>
        /// Gets the current customer's record from the robo service. The remote function name is
        /// "GetCustomerNewWealth", which differs from this method's name.
        /// </summary>
        public async Task<RoboCustomerEntity> GetCustomerDataNewWealth()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboCustomerEntity();
            }
            try
            {
                RequestSMAData request = new RequestSMAData();
                request.custid = PrinoMex.Current.CustomerProfile.CustomerID;
                var function = "GetCustomerNewWealth";
                string param = JsonConvert.SerializeObject(JsonConvert.SerializeObject(request));
                string result = await this.SendJsonRequestAsyncRobo(URL_ROBO_SERVICE_API, function, param, checkON: true);
                return this.DeserializeObject<RoboCustomerEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RoboCustomerEntity>(ex);
            }

        }

        /// <summary>
        /// Gets recommended fund subscriptions for the current customer, with the same request
        /// shape as GetCustomerDataNewWealth.
        /// </summary>
        public async Task<RoboFundList> GetRecommendSubscriptionNewWealth()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RoboFundList();
            }
            try
            {
                RequestSMAData request = new RequestSMAData();
                request.custid = PrinoMex.Current.CustomerProfile.CustomerID;
                var function = "GetRecommendSubscriptionNewWealth";
                string param = JsonConvert.SerializeObject(JsonConvert.SerializeObject(request));
                string result = await this.SendJsonRequestAsyncRobo(URL_ROBO_SERVICE_API, function, param, checkON: true);
                return this.DeserializeObject<RoboFundList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RoboFundList>(ex);
            }
        }



        #region RSP Mutual Fund

        /// <summary>
        /// Builds an RSPMutualFundEntity from the fund info and schedule inputs and submits it as a
        /// new recurring transaction. The fields that get filled depend on rspEntity.tranType (buy,
        /// sell or switch), and a fixed set of flags is copied for every type. For a sell with no
        /// account number set, the method also replaces rspEntity.accEntity on the caller's object.
        /// </summary>
        public async Task<ResultList> RequestRSPMutualFundTransaction(MutualFundInfoEntity rspEntity, string amount, RecurringType recurringType, string startDate, string endDate, int monthlyDate, int weeklyDate, RSPTranFunction function)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultList();
            }
            try
            {
                RSPMutualFundEntity rspEntityRequest = new RSPMutualFundEntity();
                // RSPRefNo is set before the branches, so it is sent whatever the transaction
                // type.
                rspEntityRequest.RSPRefNo = rspEntity.RSPRef.GetValueOrDefault("").Trim();
                // Only BuyFund, SellFund and SwitchFund fill in fund, account and schedule fields.
                // Any other tranType sends just the RSP reference and the flags copied after the
                // branches.
                if (rspEntity.tranType.Equals(TransactionType.BuyFund))
                {
                    rspEntityRequest.MFAccountNo = rspEntity.MFAccountNo.Trim();
                    rspEntityRequest.WithdrawAcct = rspEntity.accEntity.AccNo.Trim();
                    rspEntityRequest.FundCode = rspEntity.FundCode.Trim();
                    rspEntityRequest.ToFundCode = "";
                    rspEntityRequest.AMCCode = rspEntity.AssetCompany.Trim();
                    // On an enum, GetHashCode returns the hash of its underlying value, which for
                    // an int-based enum is the number itself. A member with value 2 therefore
                    // becomes "2".
                    rspEntityRequest.Function = function.GetHashCode().ToString();
                    rspEntityRequest.TranCode = RSPTranCode.SubsTR;
                    // The schedule maps Monthly to "M" with DayOfMonth, Weekly to "W" with
                    // DayOfWeek, and OneTimeSchedule to "O". Only the day that matches the chosen
                    // schedule is sent. Any other RecurringType leaves ScheduleType unset, and the
                    // same mapping appears in all three branches.
                    if (recurringType.Equals(RecurringType.Monthly))
                    {
                        rspEntityRequest.ScheduleType = "M";
                        rspEntityRequest.DayOfMonth = monthlyDate.ToString();
                    }
                    else if (recurringType.Equals(RecurringType.Weekly))
                    {
                        rspEntityRequest.ScheduleType = "W";
                        rspEntityRequest.DayOfWeek = weeklyDate.ToString();
                    }
                    else if (recurringType.Equals(RecurringType.OneTimeSchedule))
                    {
                        rspEntityRequest.ScheduleType = "O";
                    }

                    // For a credit card, the account number goes into both WithdrawAcct and
                    // CreditCard and PaymentType is "C". Every other account type is sent as "B"
                    // with no CreditCard value.
                    if (rspEntity.accEntity.AccType.Equals(AccountType.CreditCard))
                    {
                        rspEntityRequest.PaymentType = "C";
                        rspEntityRequest.CreditCard = rspEntity.accEntity.AccNo.Trim();
                    }
                    else
                    {
                        rspEntityRequest.PaymentType = "B";
                    }
                    // Thousands separators are removed but the decimal point is kept, so
                    // "1,500.00" becomes "1500.00".
                    rspEntityRequest.Amount = amount.Replace(",", string.Empty);
                    rspEntityRequest.StartDate = startDate;
                    rspEntityRequest.EndDate = endDate;
                }
                else if (rspEntity.tranType.Equals(TransactionType.SellFund))
                {
                    rspEntityRequest.MFAccountNo = rspEntity.MFAccountNo.Trim();
                    // When no account number is on the entity, one is fetched for the fund account
                    // and written back into rspEntity.accEntity, so the caller's object changes.
                    // If the lookup also yields no usable account, the Trim on the next line
                    // throws, and the catch block returns an error result.
                    if (rspEntity.accEntity.AccNo.IsNullOrEmpty())
                    {
                        rspEntity.accEntity = await MutualFundExtension.GetSellAccNoByMFAccNo(rspEntity.MFAccountNo);
                    }
                    rspEntityRequest.WithdrawAcct = rspEntity.accEntity.AccNo.Trim();
                    rspEntityRequest.FundCode = rspEntity.FundCode.Trim();
                    rspEntityRequest.ToFundCode = "";
                    // Here AMCCode is copied as is, without the Trim used in the buy branch. The
                    // switch branch copies it the same way.
                    rspEntityRequest.AMCCode = rspEntity.AssetCompany;
                    rspEntityRequest.Function = function.GetHashCode().ToString();
                    rspEntityRequest.TranCode = RSPTranCode.Redeem;
                    if (recurringType.Equals(RecurringType.Monthly))
                    {
                        rspEntityRequest.ScheduleType = "M";
                        rspEntityRequest.DayOfMonth = monthlyDate.ToString();
                    }
                    else if (recurringType.Equals(RecurringType.Weekly))
                    {
                        rspEntityRequest.ScheduleType = "W";
                        rspEntityRequest.DayOfWeek = weeklyDate.ToString();
                    }
                    else if (recurringType.Equals(RecurringType.OneTimeSchedule))
                    {
                        rspEntityRequest.ScheduleType = "O";
                    }
                    // AmountType 1 sends the value as an amount ("B" in Amount). Any other value,
                    // zero included, sends it as units ("U" in Unit). The switch branch uses the
                    // same rule.
                    if (rspEntity.AmountType == 1)
                    {
                        rspEntityRequest.RedeemSwitchType = "B";
                        rspEntityRequest.Amount = amount.Replace(",", string.Empty);
                    }
                    else
                    {
                        rspEntityRequest.RedeemSwitchType = "U";
                        rspEntityRequest.Unit = amount.Replace(",", string.Empty);
                    }
                    rspEntityRequest.StartDate = startDate;
                    rspEntityRequest.EndDate = endDate;
                }
                else if (rspEntity.tranType.Equals(TransactionType.SwitchFund))
                {
                    rspEntityRequest.MFAccountNo = rspEntity.MFAccountNo.Trim();
                    // A switch moves money between funds, so no withdrawal account is sent, and
                    // the target fund comes from mutualFundInfoEntityTo.
                    rspEntityRequest.WithdrawAcct = "";
                    rspEntityRequest.FundCode = rspEntity.FundCode.Trim();
                    // mutualFundInfoEntityTo must be set for a switch; if it is null, this line
                    // throws and the catch block returns an error result.
                    rspEntityRequest.ToFundCode = rspEntity.mutualFundInfoEntityTo.FundCode.Trim();
                    rspEntityRequest.AMCCode = rspEntity.AssetCompany;
                    rspEntityRequest.Function = function.GetHashCode().ToString();
                    rspEntityRequest.TranCode = RSPTranCode.Switch;
                    if (recurringType.Equals(RecurringType.Monthly))
                    {
                        rspEntityRequest.ScheduleType = "M";
                        rspEntityRequest.DayOfMonth = monthlyDate.ToString();
                    }
                    else if (recurringType.Equals(RecurringType.Weekly))
                    {
                        rspEntityRequest.ScheduleType = "W";
                        rspEntityRequest.DayOfWeek = weeklyDate.ToString();
                    }
                    else if (recurringType.Equals(RecurringType.OneTimeSchedule))
                    {
                        rspEntityRequest.ScheduleType = "O";
                    }
                    if (rspEntity.AmountType == 1)
                    {
                        rspEntityRequest.RedeemSwitchType = "B";
                        rspEntityRequest.Amount = amount.Replace(",", string.Empty);
                    }
                    else
                    {
                        rspEntityRequest.RedeemSwitchType = "U";
                        rspEntityRequest.Unit = amount.Replace(",", string.Empty);
                    }
                    rspEntityRequest.StartDate = startDate;
                    rspEntityRequest.EndDate = endDate;
                }

                // These owner, bank, main-reference, risk-confirmation and channel values are
                // copied for every transaction type, including types that match none of the
                // branches.
                rspEntityRequest.OwnerFlag = rspEntity.OwnerFlag;
                rspEntityRequest.WithdrawBank = rspEntity.WithdrawBank;
                rspEntityRequest.MainRSPRef = rspEntity.MainRSPRef;
                rspEntityRequest.HigherRiskConfirm = rspEntity.HigherRiskConfirm;
                rspEntityRequest.FxRiskConfirm = rspEntity.FxRiskConfirm;
                rspEntityRequest.AiRiskConfirm = rspEntity.AiRiskConfirm;
                rspEntityRequest.UnratedConfirm = rspEntity.UnratedConfirm;
                rspEntityRequest.DerivertConfirm = rspEntity.DerivertConfirm;
                rspEntityRequest.AddChannel = rspEntity.AddChannel;

                var functionRSP = "RequestRSPMutualFundTransaction";
                IDictionary<string, Object> _params = new Dictionary<string, Object>();
                // Unlike the robo calls, the entity is serialized only once and sent under the
                // "rspinfo" key of a parameter dictionary.
                _params.Add("rspinfo", JsonConvert.SerializeObject(rspEntityRequest));


                // The RSP service calls use SendJsonRequestAsync with a named-parameter dictionary
                // and the function name, against URL_RSP_MUTUALFUND_SERVICE.
                string result = await this.SendJsonRequestAsync(URL_RSP_MUTUALFUND_SERVICE, functionRSP, _params, checkON: true);
                return this.DeserializeObject<ResultList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultList>(ex);
            }
        }

        /// <summary>
        /// Confirms an RSP transaction already submitted, identified by the reference number and
        /// RSP reference number. The risk confirmation is optional.
        /// </summary>
        public async Task<TransactionFundEntity> ConfirmRSPMutualFundTransaction(string username, string accountNo, string refNo, RSPTranFunction function, RSPTranCode trancode, string rspRefNo, RiskConfirmEntity riskConfirm = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new TransactionFundEntity();
            }
            try { 
                var functionConfirm = "ConfirmRSPMutualFundTransaction";
                IDictionary<string, Object> _params = new Dictionary<string, Object>();
                _params.Add("username", username);
                _params.Add("accountno", accountNo);
                _params.Add("refno", refNo);
                // The function and trancode enums go into the dictionary as enum values, not as
                // the GetHashCode strings used in RequestRSPMutualFundTransaction and
                // CheckFundRule. How they reach the wire depends on SendJsonRequestAsync.
                _params.Add("function", function);
                _params.Add("trancode", trancode);
                _params.Add("rsprefno", rspRefNo);
                // When riskConfirm is left at its default of null, Newtonsoft serializes it as the
                // text "null", so the key is always present.
                _params.Add("RiskConfirmEntity", JsonConvert.SerializeObject(riskConfirm));

                string result = await this.SendJsonRequestAsync(URL_RSP_MUTUALFUND_SERVICE, functionConfirm, _params, checkON: true);
                return this.DeserializeObject<TransactionFundEntity>(result);
            } catch (Exception ex)
            {
                return await CreateResultFromException<TransactionFundEntity>(ex);
            }  
        }

        /// <summary>
        /// Asks the service for the rules on a fund account, source fund and target fund for the
        /// given transaction code. Only four fields of the entity are read.
        /// </summary>
        public async Task<MutualFundRuleEntity> CheckFundRule(RSPMutualFundEntity rspParamRequest)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new MutualFundRuleEntity();
            }
            try
            {
                // The transaction code is turned into its numeric text in the same way as Function
                // in RequestRSPMutualFundTransaction.
                string tranCode = rspParamRequest.TranCode.GetHashCode().ToString();
                var function = "CheckFundRule";
                IDictionary<string, Object> _params = new Dictionary<string, Object>();
                _params.Add("mfaccount", rspParamRequest.MFAccountNo);
                _params.Add("fundcode", rspParamRequest.FundCode);
                _params.Add("tofundcode", rspParamRequest.ToFundCode);
                _params.Add("trancode", tranCode);

                string result = await this.SendJsonRequestAsync(URL_RSP_MUTUALFUND_SERVICE, function, _params, checkON: true);
                return this.DeserializeObject<MutualFundRuleEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<MutualFundRuleEntity>(ex);
            }
        }

        /// <summary>
        /// Lists the active RSP transactions for a customer number and account.
        /// </summary>
        public async Task<RSPMutualFundList> ListActiveRSPMutualFundTransaction(string cisno, string accountNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RSPMutualFundList();
            }
            try
            {
                var function = "GetRSPTransaction";
                IDictionary<string, Object> _params = new Dictionary<string, Object>();
                _params.Add("cisno", cisno);
                _params.Add("accountno", accountNo);
                string result = await this.SendJsonRequestAsync(URL_RSP_MUTUALFUND_SERVICE, function, _params, checkON: true);
                // This reply is passed through DGL_GZipDecompress before it is deserialized, as
                // are the history, master data and dividend replies. The down time and other RSP
                // replies in this file are deserialized directly.
                string resultUncompress = DGL_GZipDecompress(result);
                return this.DeserializeObject<RSPMutualFundList>(resultUncompress);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RSPMutualFundList>(ex);
            }
        }

        /// <summary>
        /// Lists RSP transaction log entries for an account between two dates. The summery argument
        /// is sent under the key "summary", and fromdate and todate under "startdate" and
        /// "enddate".
        /// </summary>
        public async Task<RSPMutualFundList> ListRSPTransactionHistory(string accountno, string summery, string fromdate, string todate)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RSPMutualFundList();
            }
            try
            {
                var function = "ListRSPTransactionLog";
                IDictionary<string, Object> _params = new Dictionary<string, Object>();
                _params.Add("accountno", accountno);
                _params.Add("summary", summery);
                _params.Add("startdate", fromdate);
                _params.Add("enddate", todate);
                string result = await this.SendJsonRequestAsync(URL_RSP_MUTUALFUND_SERVICE, function, _params, checkON: true);
                string resultUncompress = DGL_GZipDecompress(result);
                return this.DeserializeObject<RSPMutualFundList>(resultUncompress);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RSPMutualFundList>(ex);
            }
        }

        /// <summary>
        /// Has no simulation branch, so it always calls the service even in "sim" mode.
        /// </summary>
        public async Task<ResultList> GetMasterData()
        {
            try
            {
                var function = "GetMasterData";
                IDictionary<string, Object> _params = new Dictionary<string, Object>();
                string result = await this.SendJsonRequestAsync(URL_RSP_MUTUALFUND_SERVICE, function, _params, checkON: true);
                string resultUncompress = DGL_GZipDecompress(result);
                return this.DeserializeObject<ResultList>(resultUncompress);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultList>(ex);
            }
        }

        /// <summary>
        /// Like GetMasterData, this has no "sim" branch and sends an empty parameter dictionary.
        /// Unlike GetMasterData, its reply is not passed through DGL_GZipDecompress.
        /// </summary>
        public async Task<SystemConfigEntity> GetRSPDownTime()
        {

            try
            {
                var function = "GetRSPDownTime";
                IDictionary<string, Object> _params = new Dictionary<string, Object>();
                string result = await this.SendJsonRequestAsync(URL_RSP_MUTUALFUND_SERVICE, function, _params, checkON: true);
                return this.DeserializeObject<SystemConfigEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SystemConfigEntity>(ex);
            }
        }

        /// <summary>
        /// Lists dividend records for one fund account, from a reply passed through
        /// DGL_GZipDecompress.
        /// </summary>
        public async Task<RSPDividendList> ListRSPDividendByMFAccount(string MFAccount)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RSPDividendList();
            }
            try
            {
                var function = "ListRSPDividendByMFAccount";
                IDictionary<string, Object> _params = new Dictionary<string, Object>();
                _params.Add("mfaccount", MFAccount);
                string result = await this.SendJsonRequestAsync(URL_RSP_MUTUALFUND_SERVICE, function, _params, checkON: true);
                string resultUncompress = DGL_GZipDecompress(result);
                return this.DeserializeObject<RSPDividendList>(resultUncompress);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RSPDividendList>(ex);
            }
        }

        /// <summary>
        /// Gets dividend details for one fund account and fund code. The Years argument is sent
        /// under the singular key "year".
        /// </summary>
        public async Task<RSPDividendList> GetRSPDividendInfo(string MFAccount, string FundCode, string Years)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RSPDividendList();
            }

            try
            {
                var function = "GetRSPDividendInfo";
                IDictionary<string, Object> _params = new Dictionary<string, Object>();
                _params.Add("mfaccount", MFAccount);
                _params.Add("fundcode", FundCode);
                _params.Add("year", Years);
                string result = await this.SendJsonRequestAsync(URL_RSP_MUTUALFUND_SERVICE, function, _params, checkON: true);
                string resultUncompress = DGL_GZipDecompress(result);
                return this.DeserializeObject<RSPDividendList>(resultUncompress);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RSPDividendList>(ex);
            }
        }

        #endregion


        #region RTP

        /// <summary>
        /// Asks the request-to-pay service for registration info. The three flags are sent as
        /// filters, and all are false by default.
        /// </summary>
        public async Task<RTPRegisterInfoList> RTPInquiryRegisterInfo(bool hasregisonly = false, bool hasRequesterOnly = false, bool hasreceiveronly = false)
        {
            try
            {
                // Unlike the other simulation branches, this one sits inside the try, has no
                // delay, and returns a list with one entry that has only ProxyID set.
                if (PrinoMex.Current.Mode == "sim")
                {
                    RTPRegisterInfoList _sim = new RTPRegisterInfoList();
                    _sim.RegisterInfo = new List<RTPRegisterInfoEntity>();
                    _sim.RegisterInfo.Add(new RTPRegisterInfoEntity {  ProxyID = "11111111111111" });
                    return _sim;
                }

                var _params = new Dictionary<string, string>();
                _params.Add("servicename", "inquiryregisterinfo");
                // bool.ToString gives "True" or "False", with a capital first letter, so those
                // exact strings are sent.
                _params.Add("hasregisonly", hasregisonly.ToString());
                _params.Add("hasRequesterOnly", hasRequesterOnly.ToString());
                _params.Add("hasreceiveronly", hasreceiveronly.ToString());
                // The request-to-pay calls use SendRequestAsync with a string dictionary and no
                // separate function name; the "servicename" entry picks the operation on
                // URL_RTP_SERVICE.
                string result = await this.SendRequestAsync(URL_RTP_SERVICE, _params, checkON: true);
                return this.DeserializeObject<RTPRegisterInfoList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RTPRegisterInfoList>(ex);
            }
        }
        /// <summary>
        /// Lists the PromptPay accounts that can be used for request-to-pay. None of the
        /// request-to-pay methods below this one has a "sim" branch.
        /// </summary>
        public async Task<PromptPayList> ListPromptPayAccountForRTP()
        {
            try
            {
                var _params = new Dictionary<string, string>();
                _params.Add("servicename", "listpromptpayaccountforrtp");
                string result = await this.SendRequestAsync(URL_RTP_SERVICE, _params, checkON: true);
                return this.DeserializeObject<PromptPayList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<PromptPayList>(ex);
            }
        }
        /// <summary>
        /// Sends the registration list the caller built for the pre-registration step.
        /// </summary>
        public async Task<RTPRegisterInfoList> PreRegisterRTP(RTPRegisterInfoList rtp)
        {
            try
            {
                var _params = new Dictionary<string, string>();
                _params.Add("servicename", "preregisterrtp");
                string _register = JsonConvert.SerializeObject(rtp);
                // The list is serialized to JSON, encoded as UTF-8 and then Base64, so an empty
                // object "{}" would travel as "e30=".
                _params.Add("registerlist", Convert.ToBase64String(Encoding.UTF8.GetBytes(_register)));
                string result = await this.SendRequestAsync(URL_RTP_SERVICE, _params, checkON: true);
                return this.DeserializeObject<RTPRegisterInfoList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RTPRegisterInfoList>(ex);
            }
        }
        /// <summary>
        /// Sends only the service name; no registration list or OTP is part of this request.
        /// </summary>
        public async Task<RTPRegisterInfoList> ConfirmRegisterRTP()
        {
            try
            {
                var _params = new Dictionary<string, string>();
                _params.Add("servicename", "confirmregisterrtp");
                string result = await this.SendRequestAsync(URL_RTP_SERVICE, _params, checkON: true);
                return this.DeserializeObject<RTPRegisterInfoList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RTPRegisterInfoList>(ex);
            }
        }
        /// <summary>
        /// Sends the caller's one-time password under "otppassword" together with the service name.
        /// </summary>
        public async Task<RTPRegisterInfoList> RequestRegisterRTP(string otpPassword)
        {
            try
            {
                var _params = new Dictionary<string, string>();
                _params.Add("servicename", "requestregisterrtp");
                _params.Add("otppassword", otpPassword);
                string result = await this.SendRequestAsync(URL_RTP_SERVICE, _params, checkON: true);
                return this.DeserializeObject<RTPRegisterInfoList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RTPRegisterInfoList>(ex);
            }
        }
        /// <summary>
        /// Mirrors PreRegisterRTP for deregistration, with the same JSON, UTF-8 and Base64 encoding
        /// of the list under "registerlist".
        /// </summary>
        public async Task<RTPRegisterInfoList> PreDeRegisterRTP(RTPRegisterInfoList rtp)
        {
            try
            {
                var _params = new Dictionary<string, string>();
                _params.Add("servicename", "prederegisterrtp");
                string _register = JsonConvert.SerializeObject(rtp);
                _params.Add("registerlist", Convert.ToBase64String(Encoding.UTF8.GetBytes(_register)));
                string result = await this.SendRequestAsync(URL_RTP_SERVICE, _params, checkON: true);
                return this.DeserializeObject<RTPRegisterInfoList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RTPRegisterInfoList>(ex);
            }
        }
        /// <summary>
        /// Like ConfirmRegisterRTP, this sends only the service name.
        /// </summary>
        public async Task<RTPRegisterInfoList> ConfirmDeRegisterRTP()
        {
            try
            {
                var _params = new Dictionary<string, string>();
                _params.Add("servicename", "confirmderegisterrtp");
                string result = await this.SendRequestAsync(URL_RTP_SERVICE, _params, checkON: true);
                return this.DeserializeObject<RTPRegisterInfoList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RTPRegisterInfoList>(ex);
            }
        }
        /// <summary>
        /// Like RequestRegisterRTP, this sends the one-time password under "otppassword" with the
        /// deregistration service name.
        /// </summary>
        public async Task<RTPRegisterInfoList> RequestDeRegisterRTP(string otpPassword)
        {
            try
            {
                var _params = new Dictionary<string, string>();
                _params.Add("servicename", "requestderegisterrtp");
                _params.Add("otppassword", otpPassword);
                string result = await this.SendRequestAsync(URL_RTP_SERVICE, _params, checkON: true);
                return this.DeserializeObject<RTPRegisterInfoList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RTPRegisterInfoList>(ex);
            }
        }
        #endregion
    }
}
