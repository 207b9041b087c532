// The stand-in for the bank's servers: the signed-in customer's profile and settings, the overview (greeting,
// account list with balances, banners) and each account's detail and statement.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Accounts
    {
        static readonly string[] Secrets = { "Password", "PIN", "PinErrors", "Devices" };

        // The profile: the customer's own data from the store, as CustInfoBusEntity names it.
        [Route("CustomerService.aspx", "GetProfileAccount")]
        static object Profile(Call call)
        {
            var customer = call.Customer;
            var profile = (JObject)customer.DeepClone();
            foreach (string secret in Secrets)
                profile.Remove(secret);
            profile["PrefixEN"] = customer["TitleEN"];
            profile["PrefixTH"] = customer["TitleTH"];
            profile["FirstName"] = customer["FirstNameEN"];
            profile["LastName"] = customer["LastNameEN"];
            profile["FullName"] = $"{customer["TitleEN"]} {customer["FirstNameEN"]} {customer["LastNameEN"]}";
            profile["MobileNoOTP"] = customer["MobileNo"];
            profile["IsSetupPIN"] = true;
            return profile;
        }

        /// <summary>
        /// An account of the store as the app's AccountEntity names it: the store's own fields (an area may keep
        /// DTO fields there, e.g. a card's CreditLimit) with the common ones mapped, a card's or loan's owed figures
        /// (ManageAccounts.OwedFigures) and its state: a held account is not Active (AccountStatus has no hold; the
        /// app pays only from Active ones). Closed accounts are not listed.
        /// </summary>
        internal static JObject Entity(Call call, JObject account)
        {
            var entity = (JObject)account.DeepClone();
            entity.Remove("Statement");
            var owner = call.Bank.Customer((string)account["CustomerID"]);
            decimal balance = (decimal?)account["Balance"] ?? 0, held = (decimal?)account["Held"] ?? 0;
            entity["AccID"] = call.Bank.List("accounts").IndexOf(account) + 1;
            entity["CustID"] = account["CustomerID"];
            entity["AccNo"] = account["AccountNo"];
            entity["AccType"] = account["AccountType"];
            entity["AccGroup"] = "Owner";
            entity["AccNickName"] = account["Nickname"] ?? account["ProductName"];
            entity["AccName"] = $"{owner?["FirstNameEN"]} {owner?["LastNameEN"]}";
            entity["AccNameEN"] = entity["AccName"];
            if (account["SubAccounts"] is JArray subs)
                balance = subs.OfType<JObject>().Sum(sub => Holdings(sub).Sum(h => h.value));   // a securities account: its market value
            entity["LedgerBal"] = balance;
            entity["AvailBal"] = balance - held;
            entity["CurrencyCode"] = account["Currency"] ?? "THB";
            entity["AccStatus"] = (string)account["Status"] == "Hold" ? "Temporary" : "Active";
            entity["BankCode"] = call.Bank.Data["settings"]?["BankCode"];
            if (account["SubAccounts"] is JArray subAccounts)
            {
                entity.Remove("SubAccounts");
                entity["SecuritiesList"] = new JObject
                {
                    ["Securities"] = new JArray(subAccounts.OfType<JObject>().Select(sub => new JObject
                    {
                        ["SubAccNo"] = sub["SubAccNo"],
                        ["CreditLine"] = sub["CreditLine"],
                        ["PowerPurchasing"] = (decimal)sub["CreditLine"] + (decimal)sub["CashBalance"],
                        ["MarketValue"] = Holdings(sub).Sum(h => h.value),
                        ["Realized"] = sub["Realized"],
                        ["IsViewPort"] = true
                    }))
                };
            }
            ManageAccounts.OwedFigures(entity, account);
            return entity;
        }

        /// <summary>The signed-in customer's open accounts that the app shows (not hidden), in the customer's order.</summary>
        internal static System.Collections.Generic.IEnumerable<JObject> Own(Call call) =>
            call.Bank.AccountsOf((string)call.Customer["CustomerID"])
                .Where(a => (string)a["Status"] != "Closed" && !((bool?)a["Hidden"] ?? false))
                .OrderBy(a => (int?)a["Order"] ?? int.MaxValue);

        // The overview's account list: every open account with its balance (ListAccountByCustIDNew: Transfer.cs).
        [Route("MobileService.aspx", "listportfoliosingleaccbycustid")]
        static object AccountList(Call call)
        {
            var accounts = Own(call).Select((a, i) => { var e = Entity(call, a); e["PrimaryAcc"] = i == 0; return e; }).ToList();
            return new { Account = accounts, TotalRecord = accounts.Count };
        }

        /// <summary>The signed-in customer's account of that number; another's or an unknown one is refused.</summary>
        internal static JObject OwnAccount(Call call, string accountNo)
        {
            var account = call.Bank.Account(accountNo);
            if (account == null || (string)account["CustomerID"] != (string)call.Customer["CustomerID"])
                throw new BankError("M0030", "The account number is not one of yours.");
            return account;
        }

        [Route("MobileService.aspx", "getaccinfobyaccno")]
        static object AccountInfo(Call call) => Entity(call, OwnAccount(call, call["accno"]));

        // An account's statement lines in the dates asked, newest first, a page at a time: the statement service
        // (dates yyyyMMdd) and the mobile service's ListStatement (dates dd/MM/yyyy).
        [Route("/Statement.Service/api/Statement/ListAPIFactoryStatement")]
        static object ApiFactoryStatement(Call call) =>
            Statement(call, call["ReqAccountNo"], Day(call["InquiryDateFrom"], "yyyyMMdd"), Day(call["InquiryDateTo"], "yyyyMMdd"), call["PageIndex"], call["PageSize"]);

        [Route("MobileService.aspx", "ListStatement")]
        static object ListStatement(Call call) =>
            Statement(call, call["accno"], Day(call["startdate"], "dd/MM/yyyy"), Day(call["enddate"], "dd/MM/yyyy"), call["pageindex"], call["pagesize"]);

        static DateTime? Day(string text, string format) =>
            DateTime.TryParseExact(text, format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var day) ? day : null;

        static object Statement(Call call, string accountNo, DateTime? from, DateTime? to, string pageIndex, string pageSize)
        {
            var account = OwnAccount(call, accountNo);
            var lines = (account["Statement"] as JArray ?? new JArray()).OfType<JObject>()
                .Select(l => (line: l, time: DateTime.Parse((string)l["Date"])))
                .Where(l => (from == null || l.time.Date >= from) && (to == null || l.time.Date <= to))
                .Reverse().ToList();
            int size = int.TryParse(pageSize, out int s) && s > 0 ? s : 20;
            int page = int.TryParse(pageIndex, out int p) && p > 0 ? p : 1;
            var shown = lines.Skip((page - 1) * size).Take(size).ToList();
            return new
            {
                AccNo = (string)account["AccountNo"],
                LedgerBal = (decimal)account["Balance"],
                AvailBal = (decimal)account["Balance"] - ((decimal?)account["Held"] ?? 0),
                Statement = shown.Select(l =>
                {
                    decimal amount = (decimal)l.line["Amount"];
                    return new
                    {
                        TranDateTime = l.time,
                        PostDateTime = l.time,
                        TranDetailEN = (string)l.line["Description"],
                        TranDetailTH = (string)l.line["Description"],
                        TranChannel = (string)l.line["Channel"],
                        TranAmount = Math.Abs(amount),
                        AmountType = amount < 0 ? "DR" : "CR",
                        Debit = amount < 0 ? -amount : 0,
                        Credit = amount > 0 ? amount : 0,
                        AvialBal = (decimal)l.line["Balance"],
                        StatementGroup = (string)account["AccountType"] == "iFinLoan" ? (amount > 0 ? 1 : 2) : (int?)null   // a loan's payments 1, its drawdowns 2
                    };
                }),
                TotalCount = lines.Count,
                CheckFinalData = page * size >= lines.Count
            };
        }

        /// <summary>A securities sub-account's holdings with their market value and unrealized profit.</summary>
        static System.Collections.Generic.IEnumerable<(JObject holding, decimal value, decimal unrealized)> Holdings(JObject sub) =>
            (sub["Holdings"] as JArray ?? new JArray()).OfType<JObject>().Select(h =>
                (h, (decimal)h["Volume"] * (decimal)h["MarketPrice"], (decimal)h["Volume"] * ((decimal)h["MarketPrice"] - (decimal)h["AvgPrice"])));

        // A securities sub-account's portfolio: each symbol with its unrealized profit and share of the value.
        [Route("MobileService.aspx", "listportfolio")]
        static object Portfolio(Call call)
        {
            var account = OwnAccount(call, call["accno"]);
            var sub = (account["SubAccounts"] as JArray)?.OfType<JObject>().FirstOrDefault(s => (string)s["SubAccNo"] == call["subaccno"])
                ?? throw new BankError("M0031", "The sub-account is not in this securities account.");
            var holdings = Holdings(sub).ToList();
            decimal total = holdings.Sum(h => h.value);
            return new
            {
                SubAccNo = (string)sub["SubAccNo"],
                SubAccName = (string)sub["Name"],
                LineAvailable = (decimal)sub["CreditLine"],
                CashBalance = (decimal)sub["CashBalance"],
                SecuritiesPort = holdings.Select(h => new
                {
                    Symbol = (string)h.holding["Symbol"],
                    AvailVol = (int)h.holding["Volume"],
                    AvgPrice = (decimal)h.holding["AvgPrice"],
                    MarketPrice = (decimal)h.holding["MarketPrice"],
                    Unrealized = h.unrealized,
                    GraphPercentage = total == 0 ? 0 : Math.Round(h.value * 100 / total, 2),
                    AvaiVol_X_MarketPrice = h.value
                })
            };
        }

        // Balance masking and the notification switches, as the customer last set them.
        [Route("CustomerService.aspx", "getmarkaccountandallownotientity")]
        static object MaskAndNotifications(Call call)
        {
            var customer = call.Customer;
            return new
            {
                CustID = (string)customer["CustomerID"],
                MarkAcc = (int?)customer["MarkAcc"] ?? 0,
                NotiAll = (int?)customer["NotiAll"] ?? 1,
                NotiLogin = (int?)customer["NotiLogin"] ?? 1,
                NotiTransaction = (int?)customer["NotiTransaction"] ?? 1,
                NotiSetting = (int?)customer["NotiSetting"] ?? 1
            };
        }

        // The overview's greeting and background for the time of day the app sends.
        [Route("LandingPageService.aspx", "getgreetingforoverview")]
        static object Greeting(Call call)
        {
            var greetings = call.Bank.List("greetings").OfType<JObject>().ToList();
            int hour = DateTime.TryParse(call["now"], out var now) ? now.Hour : DateTime.Now.Hour;
            var greeting = greetings.LastOrDefault(g => (int)g["FromHour"] <= hour) ?? greetings.FirstOrDefault();
            if (greeting == null)
                throw new BankError("M0020", "No greeting.");
            return new { GreetingEN = (string)greeting["EN"], GreetingTH = (string)greeting["TH"], ImagePath = (string)greeting["ImagePath"], IsActive = true, IsDefault = true };
        }
    }
}
