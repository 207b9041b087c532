/*
 * These methods call backend services. Each one builds a string dictionary with a "servicename"
 * entry and its arguments, sends it through SendRequestAsync to URL_THREAD_SERVICE or
 * URL_COMMON_THREAD_SERVICE, and deserializes the returned string into the DTO type it returns.
 * Before any request, each method checks PrinoMex.Current.Mode for "sim" and, in that mode,
 * returns fixed local data without calling out. An exception thrown while sending or deserializing
 * is turned by CreateResultFromException into a result of the same type, so callers inspect the
 * result instead of catching. Only ListPortfolioDetailKSE keeps state: it stores its last
 * non-error result in lastPortfolioDetailKSE and reuses it until asked to reload.
 */
using BrasaRex.DTO;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {

        /// <summary>
        /// Returns the account portfolio. Without forceReload, a cached earlier success is returned
        /// at once. In sim mode a fixed list is built instead. Otherwise the
        /// "listportfoliodetailkse" service is called, and a non-error answer replaces the cache.
        /// </summary>
        public async Task<AccountList> ListPortfolioDetailKSE(bool forceReload = false)
        {
            if (!forceReload)
            {
                // The field is read once into a local, so the null check and the return see the
                // same reference. A null cache (nothing fetched yet, or only failures so far)
                // falls through to a real fetch.
                var lastResult = lastPortfolioDetailKSE;
                if (lastResult != null) { return lastResult; }
            }
            // Sim mode waits one second before building the list. The branch is outside the try,
            // and its list is never written to lastPortfolioDetailKSE, so every sim call rebuilds
            // it. acc1 through acc1_7 all share AccID 1 and one AccNo; acc3 has null balances; the
            // credit card and loan entries fill CreditUse and OutstandingBalance. The fund list
            // holds repeated identical KFCASH entries.
            if (PrinoMex.Current.Mode == "sim") { await Task.Delay(1000); var simAccounts = new AccountList { Account = new List<AccountEntity>() }; var acc1 = new AccountEntity { AccID = 1, AccGroup = AccountGroup.Owner, AccType = AccountType.Saving, AccNo = "1234567891", AvailBal = 1000000000000000000, LedgerBal = 100000000000000000, AccNickName = "Big Account", AccountManageType = AccountManageType.INCOME }; var acc1_1 = new AccountEntity { AccID = 1, AccGroup = AccountGroup.Owner, AccType = AccountType.Saving, AccNo = "1234567891", AvailBal = 9999999999.99m, LedgerBal = 9999999999.99m, AccNickName = "Big Account", AccountManageType = AccountManageType.INCOME }; var acc1_2 = new AccountEntity { AccID = 1, AccGroup = AccountGroup.Owner, AccType = AccountType.Saving, AccNo = "1234567891", AvailBal = 9999999999.99m, LedgerBal = 9999999999.99m, AccNickName = "Big Account", AccountManageType = AccountManageType.INCOME }; var acc1_3 = new AccountEntity { AccID = 1, AccGroup = AccountGroup.Owner, AccType = AccountType.Saving, AccNo = "1234567891", AvailBal = 9999999999.99m, LedgerBal = 9999999999.99m, AccNickName = "Big Account", AccountManageType = AccountManageType.INCOME }; var acc1_4 = new AccountEntity { AccID = 1, AccGroup = AccountGroup.Owner, AccType = AccountType.Saving, AccNo = "1234567891", AvailBal = 9999999999.99m, LedgerBal = 9999999999.99m, AccNickName = "Big Account", AccountManageType = AccountManageType.INCOME }; var acc1_5 = new AccountEntity { AccID = 1, AccGroup = AccountGroup.Owner, AccType = AccountType.Saving, AccNo = "1234567891", AvailBal = 9999999999.99m, LedgerBal = 9999999999.99m, AccNickName = "Big Account", AccountManageType = AccountManageType.INCOME }; var acc1_6 = new AccountEntity { AccID = 1, AccGroup = AccountGroup.Owner, AccType = AccountType.Saving, AccNo = "1234567891", AvailBal = 9999999999.99m, LedgerBal = 9999999999.99m, AccNickName = "Big Account", AccountManageType = AccountManageType.INCOME }; var acc1_7 = new AccountEntity { AccID = 1, AccGroup = AccountGroup.Owner, AccType = AccountType.Saving, AccNo = "1234567891", AvailBal = 9999999999.99m, LedgerBal = 9999999999.99m, AccNickName = "Big Account", AccountManageType = AccountManageType.INCOME }; var acc2 = new AccountEntity { AccID = 2, AccGroup = AccountGroup.Owner, AccType = AccountType.Saving, AccNo = "1234567892", AvailBal = 200000000, LedgerBal = 200000000, BranchName = "Phahonyotin", AccountManageType = AccountManageType.INCOME }; var acc3 = new AccountEntity { AccID = 3, AccGroup = AccountGroup.Owner, AccType = AccountType.Current, AccNo = "1234567893", AvailBal = null, LedgerBal = null, BranchName = "Phahonyotin", AccountManageType = AccountManageType.INCOME }; var acc4 = new AccountEntity { AccID = 4, AccGroup = AccountGroup.Owner, AccType = AccountType.Current, AccNo = "1234567894", AvailBal = 40000000, LedgerBal = 40000000, BranchName = "Phahonyotin", AccountManageType = AccountManageType.INCOME }; var acc5 = new AccountEntity { AccID = 5, AccGroup = AccountGroup.Owner, AccType = AccountType.Fixed, AccNo = "1234567895", AvailBal = 5000000, LedgerBal = 5000000, BranchName = "Phahonyotin", AccountManageType = AccountManageType.INCOME }; var acc6 = new AccountEntity { AccID = 6, AccGroup = AccountGroup.Owner, AccType = AccountType.Fixed, AccNo = "1234567896", AvailBal = 600000, LedgerBal = 600000, AccountManageType = AccountManageType.INCOME }; var acc7 = new AccountEntity { AccID = 7, AccGroup = AccountGroup.Owner, AccType = AccountType.CreditCard, AccNo = "4784450000000000", CreditUse = 45000, OutstandingBalance = 45000, AvailCreditLimit = 1000, AccountManageType = AccountManageType.EXPENSE }; var acc8 = new AccountEntity { AccID = 8, AccGroup = AccountGroup.Owner, AccType = AccountType.HomeLoan, AccNo = "1234567897", CreditUse = 450000, OutstandingBalance = 450000, OutstandingPrincipal = 125245, AccountManageType = AccountManageType.EXPENSE }; var acc9 = new AccountEntity { AccID = 9, AccGroup = AccountGroup.Owner, AccType = AccountType.PersonalLoan, AccNo = "1234567898", CreditUse = 250000, OutstandingBalance = 250000, AvailBal = 1000, AccountManageType = AccountManageType.EXPENSE }; var fund = new MutualFundCutomerList { Fund = new List<MutualFundCutomerEntity>() }; fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m }); fund.Fund.Add(new MutualFundCutomerEntity { FundCode = "KFCASH", MFAccountNo = "7778017500", UnitBAL = 000.0m, PortfolioVal = 12.0m });
                // acc10 sets no AccID or AccGroup, so both keep their default values. The same
                // fund list object is assigned to both mutualFundCustList and MutualFundList, so a
                // change through one property is seen through the other.
                var acc10 = new AccountEntity { AccType = AccountType.MutualFund, AccNo = "9999999999", AvailBal = 6000000, LedgerBal = 6000000, BranchName = "สาขาเพลินจิตเพลินจิต", AccountManageType = AccountManageType.INCOME, mutualFundCustList = fund, MutualFundList = fund };
                // acc11 and acc12 share AccNo and owner name and differ only in AccID. acc11 gets
                // a SecuritiesList on the next line; acc12 keeps its default.
                var acc11 = new AccountEntity { AccID = 10, AccGroup = AccountGroup.Owner, AccType = AccountType.Securities, AccNo = "4784450", AccName = "firstname lastname", UserID = "firstname lastname", AccountManageType = AccountManageType.INCOME }; var acc12 = new AccountEntity { AccID = 11, AccGroup = AccountGroup.Owner, AccType = AccountType.Securities, AccNo = "4784450", AccName = "firstname lastname", UserID = "firstname lastname", AccountManageType = AccountManageType.INCOME };
                // Like acc10, the two auto loans set no AccID or AccGroup, and their AccNo values
                // differ by one. acc11's securities list gets one sub-account with credit line,
                // purchasing power, market value and realized figures.
                var autoLoan1 = new AccountEntity { AccType = AccountType.AutoLoan, AccNo = "245452", AvailBal = 143414, LedgerBal = 144115, AccountManageType = AccountManageType.EXPENSE }; var autoLoan2 = new AccountEntity { AccType = AccountType.AutoLoan, AccNo = "245453", AvailBal = 143415, LedgerBal = 144116, AccountManageType = AccountManageType.EXPENSE }; acc11.SecuritiesList = new SecuritiesList { Securities = new List<SecuritiesEntity>() }; acc11.SecuritiesList.Securities.Add(new SecuritiesEntity { CreditLine = 10000, PowerPurchasing = 1000, MarketValue = 1000, Realized = 10, SubAccNo = "1333245" });
                // The list keeps insertion order, so the eight AccID 1 duplicates come first, and
                // a consumer that keys on AccID or AccNo will see repeats.
                simAccounts.Account.Add(acc1);
                simAccounts.Account.Add(acc1_1);
                simAccounts.Account.Add(acc1_2);
                simAccounts.Account.Add(acc1_3);
                simAccounts.Account.Add(acc1_4);
                simAccounts.Account.Add(acc1_5);
                simAccounts.Account.Add(acc1_6);
                simAccounts.Account.Add(acc1_7);
                simAccounts.Account.Add(acc2);
                simAccounts.Account.Add(acc3);
                simAccounts.Account.Add(acc4);
                simAccounts.Account.Add(acc5);
                simAccounts.Account.Add(acc6);
                simAccounts.Account.Add(acc7);
                simAccounts.Account.Add(acc8);
                simAccounts.Account.Add(acc9);
                // acc10 and the auto loans are added among the owner entries even though their
                // AccGroup was never set.
                simAccounts.Account.Add(acc10);
                simAccounts.Account.Add(acc11);
                simAccounts.Account.Add(acc12);
                simAccounts.Account.Add(autoLoan1);
                simAccounts.Account.Add(autoLoan2);
                // Accounts in the FENLAREX3rd group are added after every Owner account, and acc102 has
                // no nickname, so it covers the missing-nickname case.
                var acc101 = new AccountEntity { AccID = 1001, AccGroup = AccountGroup.FENLAREX3rd, AccType = AccountType.Saving, AccNo = "1112223334", AccNickName = "Mom's account" };
                var acc102 = new AccountEntity { AccID = 1002, AccGroup = AccountGroup.FENLAREX3rd, AccType = AccountType.Saving, AccNo = "1112223335" };
                // acc103 reuses acc102's account number "1112223335" with a different AccType, so
                // AccNo alone does not identify an entry in this list.
                var acc103 = new AccountEntity { AccID = 1003, AccGroup = AccountGroup.FENLAREX3rd, AccType = AccountType.Fixed, AccNo = "1112223335", AccNickName = "Test Fixed Account" };
                simAccounts.Account.Add(acc101);
                simAccounts.Account.Add(acc102);
                simAccounts.Account.Add(acc103);
                // The ORFT3rd entries are the only ones that set a BankCode.
                var acc201 = new AccountEntity { AccID = 2001, AccGroup = AccountGroup.ORFT3rd, AccType = AccountType.Saving, BankCode = "002", AccNo = "9112223334", AccNickName = "Seller's account" };
                // acc202 repeats acc201's AccID 2001 and has no nickname, so it covers the
                // missing-nickname case for this group too.
                var acc202 = new AccountEntity { AccID = 2001, AccGroup = AccountGroup.ORFT3rd, AccType = AccountType.Saving, BankCode = "002", AccNo = "9112223335" };
                simAccounts.Account.Add(acc201);
                simAccounts.Account.Add(acc202);
                // CustInfo is set so that callers reading the customer's name have data in sim
                // mode as well.
                simAccounts.CustInfo = new CustInfoBusEntity { FirstName = "Anna", LastName = "Sample", FullName = "Anna Sample" };
                // The sim list is returned directly and not cached, so a later forceReload=false
                // call in sim mode also rebuilds it.
                return simAccounts;
            }


            try
            {

                IDictionary<string, string> ServiceParam = new Dictionary<string, string>();
                ServiceParam.Add("servicename", "listportfoliodetailkse");
                // The reply is read as a raw string and converted here rather than inside
                // SendRequestAsync.
                string strReturn = await SendRequestAsync(URL_THREAD_SERVICE, ServiceParam, true, true);
                var result = this.DeserializeObject<AccountList>(strReturn);
                // Only non-error results are cached. A failed fetch leaves any earlier success in
                // place, so the next non-forced call returns that older list. If nothing was
                // cached before, the next call fetches again.
                if (!result.IsError()) { lastPortfolioDetailKSE = result; }
                return result;
            }
            catch (Exception ex)
            {
                // The exception becomes an AccountList result and is not cached, so a later call
                // retries the service.
                return await CreateResultFromException<AccountList>(ex, false);
            }
        }
        /// <summary>
        /// Asks the service for a payment barcode for an account, with an optional amount. In sim
        /// mode it returns ErrorCode "0000" with "Success" without sending anything.
        /// </summary>
        public async Task<ResultEntity> GenerateBarcodePaymentIFin(string accountNo, decimal? amount = null)
        {
            if (PrinoMex.Current.Mode == "sim") { return new ResultEntity { ErrorCode = "0000", ErrorMessage = "Success" }; }
            try
            {

                IDictionary<string, string> ServiceParam = new Dictionary<string, string>();
                ServiceParam.Add("servicename", "generatebarcodepaymentifin");
                ServiceParam.Add("accno", accountNo);
                // The amount is sent only when it is given. It is formatted with the invariant
                // culture, so 1234.5m always goes out as "1234.5" whatever the device culture is.
                if (amount.HasValue) { ServiceParam.Add("amount", amount.Value.ToString(CultureInfo.InvariantCulture)); }
                string strReturn = await SendRequestAsync(URL_THREAD_SERVICE, ServiceParam, true, true);
                return this.DeserializeObject<ResultEntity>(strReturn);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Reads one configuration value identified by module and name. Sim mode answers from a
        /// fixed two-level table, and a real call goes to the "getsystemconfigbyname" service on
        /// the common URL.
        /// </summary>
        public async Task<SystemConfigEntity> GetConfigByConfigName(string moduleCode, string configName)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The outer key is the module code and the inner key is the config name. Both
                // lookups use the default ordinal, case-sensitive string comparison.
                var simConfig = new Dictionary<string, Dictionary<string, string>> {
                    { "NDID", new Dictionary<string, string> { { "IDP_REQUEST_TIME", "900" } } },
                    { "MKP", new Dictionary<string, string> { { "MKP_URL_EN", "https://test.example/testjs/test.html" }, { "MKP_URL_TH", "https://test.example/testjs/test.html" } } }, { "SYROREL", new Dictionary<string, string> { { "USER_PREFIX", "@RMU" } } }, { "KOLQR", new Dictionary<string, string> { { "PREFIX_QR_LOGIN", "999999999" } } } };
                // Both keys must match. For example ("NDID", "IDP_REQUEST_TIME") gives ConfigValue
                // "900", while ("NDID", "OTHER") or ("ndid", "IDP_REQUEST_TIME") falls to the
                // empty entity below. ContainsKey throws on a null moduleCode, and this branch is
                // outside the try, so the caller would receive that exception.
                if (simConfig.ContainsKey(moduleCode) && simConfig[moduleCode].ContainsKey(configName)) { return new SystemConfigEntity { ConfigValue = simConfig[moduleCode][configName] }; }
                // An unknown module or name yields a SystemConfigEntity with no ConfigValue set,
                // not null, so callers must check the value itself.
                return new SystemConfigEntity();
            }
            try
            {

                IDictionary<string, string> ServiceParam = new Dictionary<string, string>();
                ServiceParam.Add("servicename", "getsystemconfigbyname");
                ServiceParam.Add("modulecode", moduleCode);
                ServiceParam.Add("configname", configName);
                string strReturn = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, ServiceParam, true, true);
                return this.DeserializeObject<SystemConfigEntity>(strReturn);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SystemConfigEntity>(ex, false);
            }
        }
        /// <summary>
        /// Lists all configuration entries of one module. It sends the same service name as
        /// GetConfigByConfigName but leaves out configname and deserializes into SystemConfigList.
        /// </summary>
        public async Task<SystemConfigList> ListConfigByConfigName(string moduleCode)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Sim mode ignores moduleCode and always returns the same two entries, each with
                // value "0".
                var simConfig = new SystemConfigList { Configs = new List<SystemConfigEntity> { new SystemConfigEntity { ConfigName = "MKP_CLOSE_MODE", ConfigValue = "0" }, new SystemConfigEntity { ConfigName = "MKP_DISPLAY_MAX", ConfigValue = "0" } } };

                return simConfig;
            }
            try
            {

                IDictionary<string, string> ServiceParam = new Dictionary<string, string>();
                // Apart from the service URL, only the missing "configname" parameter and the
                // result type separate this request from GetConfigByConfigName.
                ServiceParam.Add("servicename", "getsystemconfigbyname");
                ServiceParam.Add("modulecode", moduleCode);
                string strReturn = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, ServiceParam, true, true);
                return this.DeserializeObject<SystemConfigList>(strReturn);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SystemConfigList>(ex, false);
            }
        }
        /// <summary>
        /// Registers the device with the backend. The request carries only the service name.
        /// </summary>
        public async Task<ResultEntity> AddDeviceNotLogin()
        {
            // Unlike most sim branches in this class, this one returns a ResultEntity with no
            // ErrorCode or ErrorMessage set, so a caller that expects "0000" will not find it
            // here.
            if (PrinoMex.Current.Mode == "sim") { return new ResultEntity(); }
            try
            {

                IDictionary<string, string> ServiceParam = new Dictionary<string, string>();
                ServiceParam.Add("servicename", "adddevicenotlogin");
                string strReturn = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, ServiceParam, true, true);
                return this.DeserializeObject<ResultEntity>(strReturn);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Asks the service whether a customer exists, passing the hashed customer id, mobile
        /// number and token id unchanged. Sim mode reports success.
        /// </summary>
        public async Task<TransFacebookPayEntity> CheckCustomerFBExists(string custIdMd5, string mobileno, string tokenid)
        {
            if (PrinoMex.Current.Mode == "sim") { return new TransFacebookPayEntity { ErrorCode = "0000", ErrorMessage = "Success" }; }
            try
            {

                IDictionary<string, string> ServiceParam = new Dictionary<string, string>();
                ServiceParam.Add("servicename", "checkcustomerfbexists");
                ServiceParam.Add("custidmd5", custIdMd5);
                ServiceParam.Add("mobileno", mobileno);
                ServiceParam.Add("tokenid", tokenid);
                string strReturn = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, ServiceParam, true, true);
                return this.DeserializeObject<TransFacebookPayEntity>(strReturn);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransFacebookPayEntity>(ex, false);
            }
        }
        /// <summary>
        /// Logs a campaign banner event from a push notification. contenttype is always "2" in all
        /// three banner log methods, and this one alone posts to URL_COMMON_THREAD_SERVICE.
        /// </summary>
        public async Task<ResultEntity> PushNoti_AddLogCampaignBanner(string productCode, string leadRefNo, string notiID)
        {
            if (PrinoMex.Current.Mode == "sim") { return new ResultEntity { ErrorCode = "0000", ErrorMessage = "Success" }; }
            try
            {

                IDictionary<string, string> ServiceParam = new Dictionary<string, string>();
                ServiceParam.Add("servicename", "pushnoti_addlogcampaignbanner");
                ServiceParam.Add("contenttype", "2");
                ServiceParam.Add("productcode", productCode);
                ServiceParam.Add("leadrefno", leadRefNo);
                ServiceParam.Add("notiid", notiID);
                string strReturn = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, ServiceParam, true, true);
                return this.DeserializeObject<ResultEntity>(strReturn);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Logs a campaign banner callback. gotoPage is sent under the key "callback" together with
        /// callBackType, and the request goes to URL_THREAD_SERVICE.
        /// </summary>
        public async Task<ResultEntity> CallBack_AddLogCampaignBanner(string productCode, string leadRefNo, string notiID, string gotoPage, string callBackType)
        {
            if (PrinoMex.Current.Mode == "sim") { return new ResultEntity { ErrorCode = "0000", ErrorMessage = "Success" }; }
            try
            {

                IDictionary<string, string> ServiceParam = new Dictionary<string, string>();
                ServiceParam.Add("servicename", "callback_addlogcampaignbanner");
                ServiceParam.Add("contenttype", "2");
                ServiceParam.Add("productcode", productCode);
                ServiceParam.Add("leadrefno", leadRefNo);
                ServiceParam.Add("notiid", notiID);
                ServiceParam.Add("callback", gotoPage);
                ServiceParam.Add("callbacktype", callBackType);
                // Dictionary.Add throws on a repeated key. Every key here is added once, so adding
                // another parameter needs a key name not used above.
                string strReturn = await SendRequestAsync(URL_THREAD_SERVICE, ServiceParam, true, true);
                return this.DeserializeObject<ResultEntity>(strReturn);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// Logs a campaign banner navigation. It sends the same product, lead and notification
        /// fields as the other banner logs, with the target page under "gotopage", to
        /// URL_THREAD_SERVICE.
        /// </summary>
        public async Task<ResultEntity> Goto_AddLogCampaignBanner(string productCode, string leadRefNo, string notiID, string gotoPage)
        {
            if (PrinoMex.Current.Mode == "sim") { return new ResultEntity { ErrorCode = "0000", ErrorMessage = "Success" }; }
            try
            {

                IDictionary<string, string> ServiceParam = new Dictionary<string, string>();
                ServiceParam.Add("servicename", "goto_addlogcampaignbanner");
                ServiceParam.Add("contenttype", "2");
                ServiceParam.Add("productcode", productCode);
                ServiceParam.Add("leadrefno", leadRefNo);
                ServiceParam.Add("notiid", notiID);
                ServiceParam.Add("gotopage", gotoPage);
                string strReturn = await SendRequestAsync(URL_THREAD_SERVICE, ServiceParam, true, true);
                return this.DeserializeObject<ResultEntity>(strReturn);
            }
            catch (Exception ex)
            {
                // As in every method of this class, a failure reaches the caller as a ResultEntity
                // built from the exception, so callers check the result rather than catch.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
    }
}
