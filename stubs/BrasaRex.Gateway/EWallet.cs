// The stand-in for the bank's servers: e-wallets (EWalletSystemService.aspx). A customer applies for an e-wallet
// (the customer's own data, an e-mail, an SMS OTP): the wallet is opened in "eWallets"; the customer then adds
// (links) the e-wallets registered under the customer's citizen id to the app's account list.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class EWallet
    {
        const string Service = "EWalletSystemService.aspx";

        static System.Collections.Generic.IEnumerable<JObject> Wallets(Call call, string customerId) =>
            call.Bank.List("eWallets").OfType<JObject>().Where(w => (string)w["CustomerID"] == customerId && (string)w["Status"] == "Active");

        // Whether the customer may apply: one e-wallet opened through the app.
        [Route(Service, "verifyapplyewallet")]
        static object Verify(Call call)
        {
            var customer = call.Customer;
            if (Wallets(call, (string)customer["CustomerID"]).Any(w => (string)w["Channel"] == "MOBILE"))
                throw new BankError("M0901", "You already have an e-wallet opened through the app.");
            return new { Result = true };
        }

        // The customer's data for the application (from the terms page; the citizen id and birth date, when
        // given, must be the customer's).
        [Route(Service, "preapplyewallet")]
        static object Prepare(Call call)
        {
            var customer = call.Customer;
            if (!string.IsNullOrEmpty(call["citizen"]) && call["citizen"] != (string)customer["CitizenID"])
                throw new BankError("M0902", "The citizen ID does not match your profile.");
            call.Session.Pending["eWallet"] = new JObject();
            return new JObject
            {
                ["CustomerID"] = 0,
                ["PersonalInfo"] = new JObject
                {
                    ["PersonalID"] = customer["CitizenID"],
                    ["TitleEN"] = customer["TitleEN"], ["TitleTH"] = customer["TitleTH"],
                    ["FirstNameEN"] = customer["FirstNameEN"], ["LastNameEN"] = customer["LastNameEN"],
                    ["FirstNameTH"] = customer["FirstNameTH"], ["LastNameTH"] = customer["LastNameTH"],
                    ["FirstNameSplit"] = customer["FirstNameEN"], ["LastNameSplit"] = customer["LastNameEN"],
                    ["DateOfBirth"] = customer["DOB"],
                    ["Address"] = customer["Address"],
                    ["Email"] = customer["Email"],
                    ["Phone1"] = customer["MobileNo"],
                    ["OccupationName"] = customer["Occupation"]
                }
            };
        }

        // The application confirmed with the e-mail; the OTP goes to the customer's mobile (its reference back).
        [Route(Service, "confirmapplyewallet")]
        static object Confirm(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.TryGetValue("eWallet", out var pending))
                throw new BankError("M0013", "Please start the application again.");
            string email = call["email"];
            if (string.IsNullOrEmpty(email) || !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                throw new BankError("M0903", "Please enter a valid e-mail address.");
            ((JObject)pending)["Email"] = email;
            return new { Result = true, ResultValue = call.SendOtp((string)customer["MobileNo"]) };
        }

        // The OTP checked, the e-wallet opened; its number and the application's reference come back.
        [Route(Service, "applyewallet")]
        static object Apply(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.TryGetValue("eWallet", out var pending) || ((JObject)pending)["Email"] == null)
                throw new BankError("M0013", "Please start the application again.");
            if (!call.CheckOtp(null, call["otppassword"]))
                throw new BankError("M0004", "The OTP is incorrect.");
            var wallets = call.Bank.List("eWallets");
            string number = "888" + (int.Parse(((string)customer["CustomerID"]).Substring(2)) * 10 + wallets.Count).ToString("D7");
            var wallet = new JObject
            {
                ["WalletNo"] = number,
                ["CustomerID"] = customer["CustomerID"],
                ["CitizenID"] = customer["CitizenID"],
                ["Email"] = ((JObject)pending)["Email"],
                ["Channel"] = "MOBILE",
                ["Balance"] = 0m,
                ["Status"] = "Active",
                ["Linked"] = false,
                ["Reference"] = "EW" + DateTime.Now.ToString("yyMMddHHmmss"),
                ["OpenedAt"] = DateTime.Now.ToString("s")
            };
            wallets.Add(wallet);
            call.Bank.Save();
            call.Session.Pending.Remove("eWallet");
            return new { Result = true, ResultValue = number, ResultID = (string)wallet["Reference"] };
        }

        // The e-wallets registered under the citizen id (the customer's own) not yet in the app's account list.
        [Route(Service, "preaddaccountewallet")]
        static object PrepareLink(Call call)
        {
            var customer = call.Customer;
            if (call["citizen"] != (string)customer["CitizenID"])
                throw new BankError("M0902", "The citizen ID does not match your profile.");
            var wallets = Wallets(call, (string)customer["CustomerID"]).Where(w => w["Linked"]?.Value<bool>() != true).ToList();
            if (wallets.Count == 0)
                throw new BankError("M0904", "There is no e-wallet to add under this citizen ID.");
            call.Session.Pending["eWalletLink"] = new JArray(wallets.Select(w => w["WalletNo"]));
            var accounts = wallets.Select(w => new JObject
            {
                ["AccNo"] = w["WalletNo"],
                ["AccType"] = "EWallet",
                ["AccName"] = $"{customer["FirstNameEN"]} {customer["LastNameEN"]}",
                ["AccNickName"] = "E-Wallet",
                ["LedgerBal"] = w["Balance"],
                ["AvailBal"] = w["Balance"],
                ["CurrencyCode"] = "THB"
            });
            return new JObject { ["Account"] = new JArray(accounts), ["TotalRecord"] = wallets.Count };
        }

        [Route(Service, "confirmaddaccountewallet")]
        static object ConfirmLink(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.ContainsKey("eWalletLink"))
                throw new BankError("M0013", "Please start again.");
            return new { Result = true, ResultValue = call.SendOtp((string)customer["MobileNo"]) };
        }

        // The OTP checked, the chosen e-wallets (numbers separated by |) join the customer's accounts.
        [Route(Service, "addaccountewallet")]
        static object Link(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.TryGetValue("eWalletLink", out var offered))
                throw new BankError("M0013", "Please start again.");
            if (!call.CheckOtp(null, call["otppassword"]))
                throw new BankError("M0004", "The OTP is incorrect.");
            var chosen = (call["accountList"] ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries);
            if (chosen.Length == 0 || chosen.Any(no => !((JArray)offered).Any(o => (string)o == no)))
                throw new BankError("M0905", "Please choose the e-wallets to add.");
            foreach (string no in chosen)
            {
                var wallet = call.Bank.Find("eWallets", "WalletNo", no);
                wallet["Linked"] = true;
                call.Bank.List("accounts").Add(new JObject
                {
                    ["AccountNo"] = no,
                    ["CustomerID"] = customer["CustomerID"],
                    ["AccountType"] = "EWallet",
                    ["ProductName"] = "E-Wallet",
                    ["Currency"] = "THB",
                    ["Balance"] = wallet["Balance"],
                    ["Status"] = "Active",
                    ["OpenDate"] = ((string)wallet["OpenedAt"])?.Substring(0, 10),
                    ["Statement"] = new JArray()
                });
            }
            call.Bank.Save();
            call.Session.Pending.Remove("eWalletLink");
            return new { Result = true };
        }
    }
}
