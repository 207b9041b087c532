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
        /// DTO fields there, e.g. a card's CreditLimit) with the common ones mapped. Closed accounts are not listed.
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
            entity["LedgerBal"] = balance;
            entity["AvailBal"] = balance - held;
            entity["CurrencyCode"] = account["Currency"] ?? "THB";
            entity["AccStatus"] = "Active";
            entity["BankCode"] = call.Bank.Data["settings"]?["BankCode"];
            return entity;
        }

        /// <summary>The signed-in customer's open accounts, in the customer's order.</summary>
        internal static System.Collections.Generic.IEnumerable<JObject> Own(Call call) =>
            call.Bank.AccountsOf((string)call.Customer["CustomerID"])
                .Where(a => (string)a["Status"] != "Closed")
                .OrderBy(a => (int?)a["Order"] ?? int.MaxValue);

        // The overview's account list: every open account with its balance.
        [Route("MobileService.aspx", "listportfoliosingleaccbycustid")]
        static object AccountList(Call call)
        {
            var accounts = Own(call).Select((a, i) => { var e = Entity(call, a); e["PrimaryAcc"] = i == 0; return e; }).ToList();
            return new { Account = accounts, TotalRecord = accounts.Count };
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
