// The stand-in for the bank's servers: PromptPay (AnyID) registration and its check page: which ids the customer
// may register (and the invitation card on My accounts), the accounts they may go to, the registration with its SMS
// OTP, and the list of ids registered.
// It writes the shared "promptPay" list ({ProxyType, ProxyID, CustomerID, AccountNo}), which the PromptPay
// transfer and the request to pay read.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class PromptPay
    {
        public const string Mobile = "MSISDN", Citizen = "NATID";

        /// <summary>The registration of that id, or null.</summary>
        public static JObject Find(Bank bank, string proxyType, string proxyId) =>
            bank.List("promptPay").OfType<JObject>().FirstOrDefault(p => (string)p["ProxyType"] == proxyType && (string)p["ProxyID"] == proxyId);

        /// <summary>The registration of an id typed in any form (mobile or citizen id, with or without dashes).</summary>
        public static JObject FindAny(Bank bank, string proxyId)
        {
            string id = Digits(proxyId);
            return bank.List("promptPay").OfType<JObject>().FirstOrDefault(p => Digits((string)p["ProxyID"]) == id);
        }

        public static string Digits(string text) => new string((text ?? "").Where(char.IsDigit).ToArray());

        /// <summary>The customer's name as the app shows it on an account ("MR. SOMCHAI JAIDEE").</summary>
        public static string FullName(JObject customer, bool thai = false) => customer == null ? "" : thai
            ? $"{customer["TitleTH"]}{customer["FirstNameTH"]} {customer["LastNameTH"]}"
            : $"{customer["TitleEN"]} {customer["FirstNameEN"]} {customer["LastNameEN"]}";

        static readonly Dictionary<string, int> AccountTypes = new Dictionary<string, int> { ["Saving"] = 1, ["Current"] = 2, ["Fixed"] = 3 };

        /// <summary>006's AccountType number of a store account (0 when there is none).</summary>
        public static int AccTypeOf(JObject account) =>
            account != null && AccountTypes.TryGetValue((string)account["AccountType"] ?? "", out int type) ? type : 0;

        /// <summary>This bank's code (006 takes "025" as its own) and its names from the store's "banks".</summary>
        public static JObject OwnBank(Bank bank) => bank.Find("banks", "BankCode", "025") ?? new JObject { ["BankCode"] = "025" };

        /// <summary>The customer's savings and current accounts (those an id or a transfer can go to).</summary>
        public static IEnumerable<JObject> DepositAccounts(Bank bank, string customerId) =>
            bank.AccountsOf(customerId).Where(a => ((string)a["AccountType"] == "Saving" || (string)a["AccountType"] == "Current") && (string)a["Status"] == "Active");

        // Which ids the customer may register: "1" mobile and citizen id, "2" citizen id (the mobile is taken), "3"
        // mobile (the citizen id is taken), "4" neither is free (the page asks for another mobile).
        [Route("CustomerService.aspx", "checkmenuanyid")]
        static object CheckMenu(Call call)
        {
            var customer = call.Customer;
            bool mobileFree = Find(call.Bank, Mobile, (string)customer["MobileNo"]) == null;
            bool citizenFree = Find(call.Bank, Citizen, (string)customer["CitizenID"]) == null;
            string value = mobileFree && citizenFree ? "1" : citizenFree ? "2" : mobileFree ? "3" : "4";
            return new { Result = true, IsUserAndOTPLock = false, ResultValue = value };
        }

        // The PromptPay invitation card on My accounts: offered (Result true) while the customer has no id registered for
        // PromptPay; ResultValue which ids it offers, as checkmenuanyid.
        [Route("CustomerService.aspx", "checkdisplaypopupanyid")]
        static object CheckPopup(Call call)
        {
            var reply = JObject.FromObject(CheckMenu(call));
            reply["Result"] = !call.Bank.List("promptPay").OfType<JObject>().Any(p => (string)p["CustomerID"] == (string)call.Customer["CustomerID"]);
            return reply;
        }

        [Route("CustomerService.aspx", "listaccountanyid")]
        static object AnyIdAccounts(Call call) =>
            new { Account = DepositAccounts(call.Bank, (string)call.Customer["CustomerID"]).Select(a => Accounts.Entity(call, a)).ToList() };

        // The ids to register and the account: checked, kept in the session until the OTP confirms them.
        [Route("CustomerService.aspx", "preregisanyid")]
        static object PreRegister(Call call)
        {
            var customer = call.Customer;
            string customerId = (string)customer["CustomerID"];
            var account = call.Bank.Account(call["fromaccno"]);
            if (account == null || (string)account["CustomerID"] != customerId)
                throw new BankError("M0301", "The account is not one of yours.");
            string citizen = Digits(call["citizenid"]), mobile = Digits(call["mobileno"]);
            if (citizen.Length == 0 && mobile.Length == 0)
                throw new BankError("M0303", "Choose a mobile number or citizen ID to register.");
            if (citizen.Length > 0 && citizen != (string)customer["CitizenID"])
                throw new BankError("M0304", "The citizen ID is not the one the bank holds for you.");
            foreach (var (type, id) in new[] { (Citizen, citizen), (Mobile, mobile) })
                if (id.Length > 0 && Find(call.Bank, type, id) != null)
                    throw new BankError("M0305", $"{(type == Mobile ? "The mobile number" : "The citizen ID")} {id} is already registered for PromptPay.");

            var lines = new JArray();
            var pending = new JObject { ["AccountNo"] = account["AccountNo"], ["Citizen"] = citizen, ["Mobile"] = mobile };
            foreach (var (type, id) in new[] { (Citizen, citizen), (Mobile, mobile) })
                if (id.Length > 0)
                {
                    string refNo = "PP" + DateTime.Now.ToString("yyMMddHHmmss") + lines.Count;
                    pending[type + "Ref"] = refNo;
                    lines.Add(new JObject { ["TranDateTime"] = DateTime.Now.ToString("s"), ["Ref1"] = id, ["RefNo"] = refNo, ["FrAccNo"] = account["AccountNo"] });
                }
            call.Session.Pending["promptpay"] = pending;
            return new JObject { ["Transaction"] = lines };
        }

        // A mobile number is confirmed by an OTP sent to it; ResultID is the OTP's reference.
        [Route("RegisterService.aspx", "confirmregisanyid")]
        static object Confirm(Call call)
        {
            _ = call.Customer;
            var pending = Pending(call);
            string reference = ((string)pending["Mobile"]).Length > 0 ? call.SendOtp((string)pending["Mobile"]) : "";
            return new { Result = true, ResultID = reference, ResultValue = "1" };
        }

        [Route("RegisterService.aspx", "registeranyid")]
        static object Register(Call call)
        {
            var customer = call.Customer;
            var pending = Pending(call);
            string mobile = (string)pending["Mobile"], citizen = (string)pending["Citizen"];
            if (mobile.Length > 0 && !call.CheckOtp(null, call["otppassword"]))
                throw new BankError("M0292", "The OTP is not correct. Please try again.");
            call.Session.Pending.Remove("promptpay");

            var result = new JObject
            {
                ["OTPResult"] = true,
                ["AccountRegister"] = pending["AccountNo"],
                ["TranAccName"] = FullName(customer),
                ["Trandate"] = DateTime.Now.ToString("s")
            };
            foreach (var (type, id, name) in new[] { (Citizen, citizen, "Citizen"), (Mobile, mobile, "Mobile") })
            {
                if (id.Length == 0)
                    continue;
                bool free = Find(call.Bank, type, id) == null;
                if (free)
                    call.Bank.List("promptPay").Add(new JObject
                    {
                        ["ProxyType"] = type, ["ProxyID"] = id, ["CustomerID"] = customer["CustomerID"], ["AccountNo"] = pending["AccountNo"],
                        ["RegisterDate"] = DateTime.Now.ToString("s")
                    });
                result[name + "Result"] = free;
                result["Anyid" + name] = id;
                result["TranCode" + name] = pending[type + "Ref"];
                if (!free)
                {
                    string message = "The id is already registered for PromptPay.";
                    result["ErrrorCode" + name] = "M0305";
                    result["ErrorMessage" + name] = result["ErrorMessage" + name + "EN"] = result["ErrorMessage" + name + "TH"] = message;
                }
            }
            call.Bank.Save();
            return result;
        }

        // The check page: the ids registered to the customer's accounts.
        [Route("AccountService.aspx", "listpromptpayaccount")]
        static object List(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"];
            var own = OwnBank(call.Bank);
            return new
            {
                PromptPays = call.Bank.List("promptPay").OfType<JObject>().Where(p => (string)p["CustomerID"] == customerId).Select(p => new JObject
                {
                    ["PromptPayID"] = p["ProxyID"],
                    ["PromptPayType"] = (string)p["ProxyType"] == Mobile ? 2 : 1,
                    ["Channel"] = 1,
                    ["RegisterDate"] = p["RegisterDate"],
                    ["AccountNo"] = p["AccountNo"],
                    ["BankCode"] = own["BankCode"],
                    ["BankABBR"] = own["BankABBR"]
                }).ToList()
            };
        }

        static JObject Pending(Call call) =>
            call.Session.Pending.TryGetValue("promptpay", out var p) ? (JObject)p : throw new BankError("M0306", "The registration has expired. Please start again.");
    }
}
