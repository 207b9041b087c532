// The stand-in for the bank's servers: documents the signed-in customer asks for. An e-statement of an account
// (Statement.Service: the period the bank allows, then the request; the bank e-mails the account's statement lines
// of the period, which the gateway prints) and a financial status certificate (FSS.Service: the customer's data,
// the accounts it covers, the fee for the copies, paid from an account of theirs). The bank's terms are the
// store's "statementSettings" and "fssSettings"; requests are kept in "statementRequests" and "fssRequests".
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    /// <summary>
    /// Each routed method answers one gateway path from the JSON store in call.Bank and throws
    /// BankError with a code when a check fails. SubmitRequest checks ownership and the period on
    /// its own, so it does not depend on CheckCondition having run. The certificate routes share
    /// one session slot. PreValidation empties Pending["fss"]. Price stores the request and its
    /// priced reply there as text. Confirm requires that slot, re-checks the fee account's balance,
    /// posts the fee, records the transaction and the request, and clears the slot before saving.
    /// Missing settings fall back to six months, ten copies and 100 per copy.
    /// </summary>
    static class Statements
    {
        const string Statement = "/Statement.Service/api/Statement/";
        const string Fss = "/FSS.Service/api/FSS/";
        const string Stamp = "yyyyMMdd HHmmss";

        static JObject Settings(Call call, string name) => call.Bank.Data[name] as JObject ?? new JObject();

        static JObject OwnAccount(Call call, string accountNo)
        {
            var account = call.Bank.Account(accountNo);
            if (account == null || (string)account["CustomerID"] != (string)call.Customer["CustomerID"] || (string)account["Status"] == "Closed")
                throw new BankError("ST01", "This account is not yours.");
            return account;
        }

        static string Name(JObject customer) => $"{customer["FirstNameEN"]} {customer["LastNameEN"]}";

        static string RefNo(string prefix) => prefix + DateTime.Now.ToString("yyMMddHHmmss") + Gateway.RandomText(3).ToUpperInvariant();

        // ---- E-statement ---------------------------------------------------------------------------------------

        // ResultEntity: may this account's statement be asked for; the customer's e-mail (ResultValue), the longest
        // period in months (ResultID), whether today may be in it (ResultFlag) and the periods offered (ResultObjectValue).
        [Route(Statement + "CheckReqStmtCustCondition")]
        static object CheckCondition(Call call)
        {
            var account = OwnAccount(call, call["ReqAccountNo"]);
            var settings = Settings(call, "statementSettings");
            if (!(settings["AccountTypes"] as JArray ?? new JArray()).Any(t => (string)t == (string)account["AccountType"]))
                throw new BankError("ST02", "A statement of this account cannot be requested here.");
            return new JObject
            {
                ["Result"] = true,
                ["ResultValue"] = call.Customer["Email"],
                ["ResultID"] = ((int?)settings["MaxMonths"] ?? 6).ToString(CultureInfo.InvariantCulture),
                ["ResultFlag"] = (bool?)settings["IncludeToday"] ?? false,
                ["ResultObjectValue"] = (string)settings["Periods"] ?? "1,3,6"
            };
        }

        // RequestStatementResultEntity: the request is taken; the bank e-mails the account's statement of the period.
        [Route(Statement + "SubmitRequestStatement")]
        static object SubmitRequest(Call call)
        {
            var customer = call.Customer;
            var account = OwnAccount(call, call["ReqAccountNo"]);
            var settings = Settings(call, "statementSettings");
            if (!DateTime.TryParseExact(call["ReqDateFrom"], Stamp, CultureInfo.InvariantCulture, DateTimeStyles.None, out var from)
                || !DateTime.TryParseExact(call["ReqDateTo"], Stamp, CultureInfo.InvariantCulture, DateTimeStyles.None, out var to) || from.Date > to.Date)
                throw new BankError("ST03", "The statement period is not valid.");
            var latest = (bool?)settings["IncludeToday"] == true ? DateTime.Today : DateTime.Today.AddDays(-1);
            if (to.Date > latest || from.Date < DateTime.Today.AddMonths(-((int?)settings["MaxMonths"] ?? 6)))
                throw new BankError("ST04", "The statement period is outside the months the bank keeps.");
            string email = call["ReqEmail"]?.Trim();
            if (string.IsNullOrEmpty(email) || !email.Contains('@'))
                throw new BankError("ST05", "The e-mail address is not valid.");

            var lines = (account["Statement"] as JArray ?? new JArray()).OfType<JObject>()
                .Where(l => { var d = DateTime.Parse((string)l["Date"], CultureInfo.InvariantCulture).Date; return d >= from.Date && d <= to.Date; }).ToList();
            string refNo = RefNo("ST");
            var request = new JObject
            {
                ["RefNo"] = refNo, ["CustomerID"] = customer["CustomerID"], ["AccountNo"] = account["AccountNo"],
                ["DateFrom"] = from.ToString("yyyy-MM-dd"), ["DateTo"] = to.ToString("yyyy-MM-dd"), ["Language"] = call["ReqLanguage"],
                ["Email"] = email, ["Lines"] = lines.Count, ["RequestedAt"] = DateTime.Now.ToString("s")
            };
            call.Bank.List("statementRequests").Add(request);
            call.Bank.Save();
            call.Print($"E-mail to {email}: statement of {account["AccountNo"]}, {from:dd/MM/yyyy} - {to:dd/MM/yyyy}, {lines.Count} line(s), "
                + $"closing balance {(lines.Count > 0 ? (decimal)lines.Last()["Balance"] : (decimal)account["Balance"]):N2} (ref {refNo})");
            return new JObject
            {
                ["RequestAccount"] = new JObject { ["AccountNo"] = account["AccountNo"], ["AccountName"] = Name(customer) },
                ["RequestDateFrom"] = call["ReqDateFrom"], ["RequestDateTo"] = call["ReqDateTo"],
                ["RequestLanguage"] = call["ReqLanguage"], ["RequestEmail"] = email,
                ["RequestRefNo"] = refNo, ["RequestTrnDateTime"] = DateTime.Now.ToString(Stamp, CultureInfo.InvariantCulture)
            };
        }

        // ---- Financial status certificate ------------------------------------------------------------------------

        /// <summary>The customer's deposit accounts the certificate may cover (savings, current, fixed).</summary>
        static JArray DepositAccounts(Call call) =>
            new JArray(Accounts.Own(call).Where(a => new[] { "Saving", "Current", "Fixed" }.Contains((string)a["AccountType"])).Select(a => Accounts.Entity(call, a)));

        // ResultEntity: the customer may ask for a certificate (an open deposit account of theirs).
        [Route(Fss + "FSSPreValidationCheck")]
        static object PreValidation(Call call)
        {
            if (DepositAccounts(call).Count == 0)
                throw new BankError("FS01", "A certificate needs a deposit account with the bank.");
            call.Session.Pending.Remove("fss");
            return new JObject { ["Result"] = true };
        }

        // FSSPreFillEntity: the customer's name and citizen id, the authorities and currencies a certificate is for.
        [Route(Fss + "GetFSSPreFill")]
        static object PreFill(Call call)
        {
            var customer = call.Customer;
            var settings = Settings(call, "fssSettings");
            return new JObject
            {
                ["NameEN"] = $"{customer["TitleEN"]} {customer["FirstNameEN"]} {customer["LastNameEN"]}",
                ["NameTH"] = $"{customer["TitleTH"]} {customer["FirstNameTH"]} {customer["LastNameTH"]}",
                ["CitizenID"] = customer["CitizenID"],
                ["OfficialAuthList"] = new JObject { ["OfficialAuth"] = settings["OfficialAuths"]?.DeepClone() ?? new JArray() },
                ["CurrencyList"] = new JObject { ["Currency"] = new JArray((settings["Currencies"] ?? new JArray()).Select(c => new JObject { ["CurrencyCode"] = c })) }
            };
        }

        // AccountList: the accounts the certificate may cover.
        [Route(Fss + "GetFSSAccountCASATD")]
        static object CertificateAccounts(Call call)
        {
            var list = DepositAccounts(call);
            return new JObject { ["Account"] = list, ["TotalRecord"] = list.Count };
        }

        // AccountList: the accounts the fee may be paid from (savings and current, with their balances).
        [Route(Fss + "FSSConfirmConsent")]
        static object FeeAccounts(Call call)
        {
            var list = new JArray(DepositAccounts(call).Where(a => (string)a["AccType"] != "Fixed"));
            return new JObject { ["Account"] = list, ["TotalRecord"] = list.Count };
        }

        // FSSResultEntity: the request (ReqConfirm) checked and priced: the fee is the price of a copy times the copies.
        [Route(Fss + "GetFSSConfirm")]
        static object Price(Call call)
        {
            var customer = call.Customer;
            var request = call.Body["ReqConfirm"] as JObject ?? throw new BankError("FS02", "The request is empty.");
            var settings = Settings(call, "fssSettings");
            int copies = (int?)request["Copy"] ?? 0;
            if (copies < 1 || copies > ((int?)settings["MaxCopies"] ?? 10))
                throw new BankError("FS03", "The number of copies is not valid.");
            if (!(settings["OfficialAuths"] as JArray ?? new JArray()).Any(a => (string)a["OfficialAuthID"] == (string)request["OfficialAuthID"]))
                throw new BankError("FS04", "Please choose whom the certificate is for.");
            var covered = (request["RequestAccountList"]?["RequestAccount"] as JArray ?? new JArray()).Select(a => (string)a["AccountNumber"]).ToList();
            if (covered.Count == 0)
                throw new BankError("FS05", "Please choose the accounts the certificate covers.");
            foreach (string no in covered)
                OwnAccount(call, no);
            var feeAccount = OwnAccount(call, (string)request["FeeAccount"]?["AccountNumber"]);
            decimal fee = ((decimal?)settings["FeePerCopy"] ?? 100m) * copies;
            if ((decimal)feeAccount["Balance"] < fee)
                throw new BankError("M0101", "The balance of the fee account is not enough.");
            var priced = new JObject
            {
                ["FeeAccount"] = new JObject { ["AccountNumber"] = feeAccount["AccountNo"], ["AccountName"] = Name(customer) },
                ["ToAccount"] = (string)settings["ServiceName"] ?? "Request Certificate of Finance",
                ["Copy"] = copies, ["FeeAmount"] = fee
            };
            call.Session.Pending["fss"] = new JObject { ["Request"] = request.DeepClone(), ["Priced"] = priced.DeepClone() }.ToString();
            return priced;
        }

        // FSSResultEntity: the request is taken; the fee leaves the fee account.
        [Route(Fss + "ConfirmRequestFSS")]
        static object Confirm(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.TryGetValue("fss", out var pending))
                throw new BankError("FS06", "Please check the request first.");
            var held = JObject.Parse((string)pending);
            var priced = (JObject)held["Priced"];
            var feeAccount = OwnAccount(call, (string)priced["FeeAccount"]["AccountNumber"]);
            decimal fee = (decimal)priced["FeeAmount"];
            if ((decimal)feeAccount["Balance"] < fee)
                throw new BankError("M0101", "The balance of the fee account is not enough.");
            string refNo = RefNo("FS");
            call.Bank.Post(feeAccount, -fee, $"Certificate fee {refNo}");
            var now = DateTime.Now;
            call.Bank.Record(new JObject
            {
                ["TransactionID"] = refNo, ["CustomerID"] = customer["CustomerID"], ["Type"] = "FSS", ["FromAccountNo"] = feeAccount["AccountNo"],
                ["ToAccountNo"] = null, ["Amount"] = fee, ["Fee"] = 0, ["Description"] = priced["ToAccount"]
            });
            var request = (JObject)held["Request"];
            call.Bank.List("fssRequests").Add(new JObject
            {
                ["RefNo"] = refNo, ["CustomerID"] = customer["CustomerID"], ["OfficialAuthID"] = request["OfficialAuthID"], ["Copy"] = priced["Copy"],
                ["CurrencyCode"] = request["CurrencyCode"], ["Language"] = request["ReqLanguage"],
                ["Accounts"] = new JArray((request["RequestAccountList"]?["RequestAccount"] as JArray ?? new JArray()).Select(a => a["AccountNumber"])),
                ["FeeAccount"] = feeAccount["AccountNo"], ["FeeAmount"] = fee, ["RequestedAt"] = now.ToString("s")
            });
            call.Session.Pending.Remove("fss");
            call.Bank.Save();
            priced["RefNo"] = refNo;
            priced["TransDate"] = now.ToString(Stamp, CultureInfo.InvariantCulture);
            return priced;
        }
    }
}
