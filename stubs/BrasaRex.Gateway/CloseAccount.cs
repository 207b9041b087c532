// The stand-in for the bank's servers: closing an account opened online (/NDID.CloseAccount.Service/service/
// CloseAccountService): the account checked, the customer's other accounts to take its balance, the transfer
// previewed, the PIN, the selfie, then the balance moved and the account closed (Status "Closed").
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class CloseAccount
    {
        const string Service = "/NDID.CloseAccount.Service/service/CloseAccountService/";

        // Only an account opened online (e-Saving, D-Saving) closes here, and only an active one.
        static readonly string[] OnlineTypes = { "eSaving", "DSaving" };

        static JObject Closing(Call call) =>
            call.Session.Pending.TryGetValue("closeAccount", out var pending) ? (JObject)pending : throw new BankError("M0080", "Choose the account to close again.");

        // ResultValue 1: the customer's identity is known, no ID card is scanned.
        [Route(Service + "CheckForCloseAccount")]
        static object Check(Call call)
        {
            var account = ManageAccounts.Own(call, call["Accountno"]);
            if (!OnlineTypes.Contains((string)account["AccountType"]))
                throw new BankError("M0081", "Only an account opened online can be closed in the app.");
            if ((string)account["Status"] != "Active")
                throw new BankError("M0082", "The account is not active; it cannot be closed in the app.");
            call.Session.Pending["closeAccount"] = new JObject { ["AccountNo"] = account["AccountNo"] };
            return new { Result = true, ResultValue = "1" };
        }

        // The privacy notice and the consent form in force that the customer has not seen or answered, and what their
        // pages send back (the notice shown; ConsentAction: {ConsentTypeCode, Action Y/N}), as in Consent.cs.
        [Route(Service + "GetPrivacyNotice")]
        static object PrivacyNotice(Call call) => Consent.Bilingual(Consent.CheckShowPrivacyNotice(call));

        [Route(Service + "GetConsent")]
        static object ConsentForm(Call call) => Consent.Bilingual(Consent.GetReturningConsent(call));

        [Route(Service + "ConfirmDisplayPrivacyNotice")]
        static object PrivacyNoticeShown(Call call) => Consent.ConfirmDisplayPrivacyNotice(call);

        [Route(Service + "SaveConsent")]
        static object SaveConsent(Call call) => Consent.Answer(call, call.Body?["ConsentAction"] as JArray, "Action");

        // The balance goes to another of the customer's own open deposit accounts (the app reads the two lists as
        // JSON texts); no PromptPay id is offered (PromptPays null: the app then shows the own accounts alone).
        [Route(Service + "GetListTransferAccount")]
        static object TransferAccounts(Call call)
        {
            string closing = (string)Closing(call)["AccountNo"];
            var own = ManageAccounts.Ordered(call).Where(a => (string)a["AccountNo"] != closing && (string)a["Status"] == "Active"
                && new[] { "Saving", "Current", "eSaving", "DSaving" }.Contains((string)a["AccountType"]));
            var accounts = new JObject { ["Account"] = new JArray(own.Select(a => ManageAccounts.Entity(call, a))) };
            return new JObject { ["Item1"] = accounts.ToString(Newtonsoft.Json.Formatting.None), ["Item2"] = "{\"PromptPays\":null}" };
        }

        [Route(Service + "PreTransferCloseAccount")]
        static object Preview(Call call)
        {
            var closing = Closing(call);
            var from = ManageAccounts.Own(call, call["AccNo"]);
            if ((string)from["AccountNo"] != (string)closing["AccountNo"])
                throw new BankError("M0080", "Choose the account to close again.");
            var to = ManageAccounts.Own(call, call["ToAccNo"]);
            if ((string)to["AccountNo"] == (string)from["AccountNo"] || (string)to["Status"] != "Active")
                throw new BankError("M0083", "Choose another open account of yours to take the balance.");
            closing["ToAccountNo"] = to["AccountNo"];
            closing["TransactionType"] = call["TransactionType"];
            closing["Ref5"] = "1";
            closing["RefNo"] = "CL" + DateTime.Now.ToString("yyMMddHHmmss");
            return Transaction(call, closing);
        }

        static JObject Transaction(Call call, JObject closing)
        {
            var from = call.Bank.Account((string)closing["AccountNo"]);
            var to = call.Bank.Account((string)closing["ToAccountNo"]);
            var customer = call.Customer;
            string name = customer["FirstNameEN"] + " " + customer["LastNameEN"];
            return new JObject
            {
                ["TransactionType"] = closing["TransactionType"],
                ["FrAccNo"] = from["AccountNo"], ["FrAccNameEN"] = name, ["FrAccNameTH"] = customer["FirstNameTH"] + " " + customer["LastNameTH"], ["FrBankCode"] = "025",
                ["FrLedgerBal"] = from["Balance"], ["FrAvailBal"] = from["Balance"],
                ["ToAccNo"] = to["AccountNo"], ["ToAccNameEN"] = name, ["ToAccNameTH"] = customer["FirstNameTH"] + " " + customer["LastNameTH"], ["ToBankCode"] = "025",
                ["Amount"] = from["Balance"], ["TrasactionFee"] = 0m, ["TransferFee"] = 0m,
                ["ConfirmFlow"] = 0,    // the PIN, then the selfie
                ["Ref5"] = closing["Ref5"], ["RefNo"] = closing["RefNo"], ["TranDateTime"] = DateTime.Now.ToString("s"),
            };
        }

        [Route(Service + "RequestPinCloseAccount")]
        static object Pin(Call call)
        {
            var closing = Closing(call);
            if (closing["ToAccountNo"] == null)
                throw new BankError("M0080", "Choose the account to close again.");
            if (call["Pin"] != (string)call.Customer["PIN"])
                throw new BankError("M0084", "The PIN is not correct.");
            closing["PinChecked"] = true;
            return new { Result = true };
        }

        // The selfie taken by the face-liveness camera; the bank keeps that one was given.
        [Route(Service + "SaveRequestSelfieCloseAccount")]
        static object Selfie(Call call)
        {
            var closing = Closing(call);
            if (!((bool?)closing["PinChecked"] ?? false))
                throw new BankError("M0085", "Give your PIN first.");
            if (string.IsNullOrEmpty(call["selfieFaceImage2"]))
                throw new BankError("M0086", "Take the selfie again.");
            closing["Selfie"] = true;
            return new { Result = true };
        }

        // The whole balance moves to the account chosen and the account is closed.
        [Route(Service + "TranferFundAndCloseAccount")]
        static object TransferAndClose(Call call)
        {
            var closing = Closing(call);
            if (!((bool?)closing["Selfie"] ?? false))
                throw new BankError("M0087", "Take the selfie first.");
            var from = ManageAccounts.Own(call, (string)closing["AccountNo"]);
            var to = ManageAccounts.Own(call, (string)closing["ToAccountNo"]);
            decimal balance = (decimal)from["Balance"];
            var entity = Transaction(call, closing);
            if (balance > 0)
            {
                call.Bank.Post(from, -balance, "Account closed: balance to " + to["AccountNo"]);
                call.Bank.Post(to, balance, "Balance of closed account " + from["AccountNo"]);
            }
            from["Status"] = "Closed";
            from["ClosedDate"] = DateTime.Now.ToString("s");
            var record = call.Bank.Record(new JObject
            {
                ["CustomerID"] = call.Customer["CustomerID"], ["Type"] = "CloseAccount", ["FromAccountNo"] = from["AccountNo"],
                ["ToAccountNo"] = to["AccountNo"], ["Amount"] = balance, ["Fee"] = 0m,
            });
            call.Session.Pending.Remove("closeAccount");
            call.Bank.Save();
            entity["RefNo"] = record["TransactionID"];
            entity["TranDateTime"] = record["Date"];
            return entity;
        }

        [Route(Service + "TranferFundAndCloseAccountInterval")]
        static object Interval(Call call) => new { IntervalCode = "9" };
    }
}
