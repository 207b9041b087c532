// The stand-in for the bank's servers: cooperatives (COOP.Service). The cooperatives the bank serves ("coops")
// and the customer's memberships in them ("coopMembers": member no, coop deposit account and balance, loan
// account and outstanding balance); the coop terms; a deposit into the coop account or a loan payment, from a
// bank account of the customer's, confirmed with the customer's PIN.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Coop
    {
        const string Api = "/COOP.Service/api/";

        // 006 TransactionType: the coop transactions.
        const int LoanPayment = 31, Deposit = 32, OrdinaryLoanPayment = 166;

        static System.Collections.Generic.List<JObject> Memberships(Call call) =>
            call.Bank.List("coopMembers").OfType<JObject>().Where(m => (string)m["CustomerID"] == (string)call.Customer["CustomerID"]).ToList();

        static JObject CoopOf(Call call, JObject member) => call.Bank.Find("coops", "BillerID", (string)member["BillerID"]);

        // The customer's coop memberships as accounts: which services each offers (deposit, loan).
        [Route(Api + "getcoopaccount")]
        static object Accounts(Call call)
        {
            var members = Memberships(call);
            if (members.Count == 0)
                throw new BankError("M0557", "You are not a member of a cooperative that the bank serves.");
            var accounts = members.Select(m =>
            {
                var coop = CoopOf(call, m);
                return new JObject
                {
                    ["AccNo"] = m["DepositAccountNo"] ?? m["LoanAccountNo"],
                    ["AccNickName"] = coop?["NameEN"],
                    ["AccName"] = coop?["NameEN"],
                    ["AccType"] = "Saving",
                    ["AccGroup"] = "Owner",
                    ["AccStatus"] = "Active",
                    ["CurrencyCode"] = "THB",
                    ["IsCoop"] = true,
                    ["IsCoopDeposit"] = m["DepositAccountNo"] != null,
                    ["IsCoopLoan"] = m["LoanAccountNo"] != null,
                    ["IsCoopOrdinaryLoan"] = false,
                    ["BillerId"] = int.Parse((string)m["BillerID"]),
                    ["BillerCode"] = coop?["BillerCode"],
                    ["CoopCode"] = m["MemberNo"],
                    ["DepositBalance"] = m["DepositBalance"],
                    ["DepositAvail"] = m["DepositBalance"],
                    ["OutstandingBalance"] = m["LoanOutstanding"],
                    ["LoanLimit"] = m["LoanLimit"],
                    ["Biller_Name_TH"] = coop?["NameTH"],
                    ["Biller_Name_Eng"] = coop?["NameEN"]
                };
            }).ToList();
            return new JObject { ["Account"] = new JArray(accounts), ["TotalRecord"] = accounts.Count };
        }

        [Route(Api + "checkcooptermandcondition")]
        static object CheckTerms(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"];
            return new { Result = call.Bank.List("partnerConsents").OfType<JObject>().Any(c => (string)c["CustomerID"] == customerId && (string)c["Partner"] == "COOP") };
        }

        [Route(Api + "addcooptermandcondition")]
        static object AcceptTerms(Call call)
        {
            var customer = call.Customer;
            if (string.Equals(call["actionType"], "Accept", StringComparison.OrdinalIgnoreCase))
                Partners.Accept(call, (string)customer["CustomerID"], "COOP", (string)call.Bank.Find("partnerTerms", "Partner", "COOP")?["Version"]);
            return new { Result = true };
        }

        /// <summary>The member's coop account that a transaction of this type goes to (deposit or loan account).</summary>
        static string TargetAccount(JObject member, int tranType) =>
            tranType == Deposit ? (string)member["DepositAccountNo"] : (string)member["LoanAccountNo"];

        // The member's coops that serve the transaction (deposit: those with a deposit account; loan payment:
        // those with a loan), by name: each as a biller with the member's references filled in.
        [Route(Api + "getcoopaccountbykeyword")]
        static object Coops(Call call)
        {
            var search = call.Body?["searchkey"] as JObject;
            int tranType = (int?)search?["TranType"] ?? Deposit;
            string text = (string)search?["SearchText"] ?? "";
            var billers = Memberships(call).Where(m => TargetAccount(m, tranType) != null).Select(m =>
            {
                var coop = (JObject)CoopOf(call, m).DeepClone();
                coop["AccountNo"] = coop["SettlementAccountNo"];
                coop["Ref1"] = TargetAccount(m, tranType);
                coop["Ref2"] = m["MemberNo"];
                coop["PaymentTemplate"] = 3;
                coop["IsEditAmount"] = true;
                return coop;
            }).Where(b => text.Length == 0 || ((string)b["NameEN"]).Contains(text, StringComparison.OrdinalIgnoreCase) || ((string)b["NameTH"]).Contains(text)).ToList();
            return new JObject { ["Biller"] = new JArray(billers), ["TotalRecord"] = billers.Count, ["BillerKey"] = text };
        }

        // One coop (the references the customer enters for it), by its biller id.
        [Route(Api + "getcoopaccountbyid")]
        static object CoopById(Call call)
        {
            _ = call.Customer;
            string id = (string)(call.Body?["billercode"] as JObject)?["BillerId"];
            var coop = call.Bank.Find("coops", "BillerID", id) ?? throw new BankError("M0561", "The cooperative was not found.");
            var biller = (JObject)coop.DeepClone();
            biller["AccountNo"] = coop["SettlementAccountNo"];
            biller["PaymentTemplate"] = 3;
            biller["IsEditAmount"] = true;
            return biller;
        }

        /// <summary>The transaction as TransactionEntity names it.</summary>
        static JObject Entity(Call call, JObject pending)
        {
            var customer = call.Customer;
            var from = call.Bank.Account((string)pending["FromAccountNo"]);
            var coop = call.Bank.Find("coops", "BillerID", (string)pending["BillerID"]);
            return new JObject
            {
                ["TransactionType"] = (int)pending["TranType"],
                ["RecurringType"] = "Now",
                ["FrAccNo"] = pending["FromAccountNo"],
                ["FrAccNameEN"] = $"{customer["FirstNameEN"]} {customer["LastNameEN"]}",
                ["FrAccNameTH"] = $"{customer["FirstNameTH"]} {customer["LastNameTH"]}",
                ["FrLedgerBal"] = from["Balance"],
                ["FrAvailBal"] = from["Balance"],
                ["ToAccNo"] = pending["ToAccountNo"],
                ["ToAccNameEN"] = coop?["NameEN"],
                ["ToAccNameTH"] = coop?["NameTH"],
                ["BillerCode"] = coop?["BillerCode"],
                ["Ref1"] = pending["Ref1"],
                ["Ref2"] = pending["Ref2"],
                ["Ref3"] = pending["Ref3"],
                ["Amount"] = pending["Amount"],
                ["TransferFee"] = 0m,
                ["Memo"] = pending["Memo"],
                ["RefNo"] = pending["RefNo"],
                ["TranDateTime"] = DateTime.Now.ToString("s")
            };
        }

        // A deposit or loan payment prepared: the bank account is the customer's, the member no and coop account
        // are the member's own, the amount is within the bank account's balance (and, for a loan, the outstanding
        // balance).
        [Route(Api + "precoopdeposit")]
        [Route(Api + "precooppayment")]
        [Route(Api + "precoopordinarypayment")]
        static object Prepare(Call call)
        {
            var customer = call.Customer;
            int tranType = call.Endpoint.Equals("precoopdeposit", StringComparison.OrdinalIgnoreCase) ? Deposit
                : call.Endpoint.Equals("precoopordinarypayment", StringComparison.OrdinalIgnoreCase) ? OrdinaryLoanPayment : LoanPayment;
            var from = Partners.PayingAccount(call, call["FrAccno"]);
            // Ref1 is the coop account (the deposit account, or the loan account), Ref2 the member no.
            var member = Memberships(call).FirstOrDefault(m => (string)m["BillerID"] == call["BillerId"]);
            if (member == null)
                throw new BankError("M0557", "You are not a member of this cooperative.");
            string target = TargetAccount(member, tranType);
            if (target == null || (call["ref1"] ?? "").Replace("-", "") != target)
                throw new BankError("M0559", "The cooperative account number is not yours.");
            if (!string.IsNullOrEmpty(call["ref2"]) && call["ref2"] != (string)member["MemberNo"])
                throw new BankError("M0558", "The member number is not yours at this cooperative.");
            if (!decimal.TryParse(call["Amount"], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal amount))
                throw new BankError("M0102", "Please enter an amount greater than zero.");
            Partners.CheckBalance(from, amount);
            if (tranType != Deposit && amount > (decimal)member["LoanOutstanding"])
                throw new BankError("M0560", $"The amount is more than the loan's outstanding balance ({(decimal)member["LoanOutstanding"]:N2} THB).");
            var pending = new JObject
            {
                ["TranType"] = tranType,
                ["FromAccountNo"] = from["AccountNo"],
                ["BillerID"] = member["BillerID"],
                ["ToAccountNo"] = target,
                ["Ref1"] = target,
                ["Ref2"] = member["MemberNo"],
                ["Ref3"] = call["ref3"],
                ["Amount"] = amount,
                ["Memo"] = call["Memo"],
                ["RefNo"] = "CP" + DateTime.Now.ToString("yyMMddHHmmss")
            };
            call.Session.Pending["coop"] = pending;
            return Entity(call, pending);
        }

        // Confirmed: the customer's PIN is asked next (ConfirmFlow 1; the confirm page asks for the PIN).
        [Route(Api + "ConfirmCoop")]
        [Route(Api + "confirmcoopdeposit")]
        static object Confirm(Call call)
        {
            _ = call.Customer;
            if (!call.Session.Pending.TryGetValue("coop", out var pending))
                throw new BankError("M0013", "Please start the transaction again.");
            var entity = Entity(call, (JObject)pending);
            entity["ConfirmFlow"] = 1;
            return entity;
        }

        // The PIN checked: the bank account debited, the coop's deposit balance raised or the loan's outstanding
        // balance lowered, and the record kept.
        [Route(Api + "CoopLoanDeposit")]
        [Route(Api + "CoopLoanPayment")]
        static object Execute(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.TryGetValue("coop", out var p))
                throw new BankError("M0013", "Please start the transaction again.");
            var pending = (JObject)p;
            bool deposit = (int)pending["TranType"] == Deposit;
            if (deposit != call.Endpoint.Equals("CoopLoanDeposit", StringComparison.OrdinalIgnoreCase))
                throw new BankError("M0013", "Please start the transaction again.");
            Login.CheckPin(call, customer, call["OTPPassword"]);
            var from = Partners.PayingAccount(call, (string)pending["FromAccountNo"]);
            decimal amount = (decimal)pending["Amount"];
            Partners.CheckBalance(from, amount);
            var member = Memberships(call).First(m => (string)m["BillerID"] == (string)pending["BillerID"]);
            var coop = CoopOf(call, member);
            call.Bank.Post(from, -amount, (deposit ? "Coop deposit " : "Coop loan payment ") + coop?["NameEN"]);
            if (deposit)
                member["DepositBalance"] = (decimal)member["DepositBalance"] + amount;
            else
                member["LoanOutstanding"] = (decimal)member["LoanOutstanding"] - amount;
            var record = call.Bank.Record(new JObject
            {
                ["TransactionID"] = pending["RefNo"],
                ["CustomerID"] = customer["CustomerID"],
                ["Type"] = ((int)pending["TranType"]).ToString(),
                ["FromAccountNo"] = from["AccountNo"],
                ["ToAccountNo"] = pending["ToAccountNo"],
                ["ToAccountName"] = coop?["NameEN"],
                ["BillerCode"] = coop?["BillerCode"],
                ["Amount"] = amount,
                ["Fee"] = 0m,
                ["Ref1"] = pending["Ref1"],
                ["Ref2"] = pending["Ref2"],
                ["Note"] = pending["Memo"]
            });
            call.Bank.Save();
            call.Session.Pending.Remove("coop");
            var entity = Entity(call, pending);
            entity["RefNo"] = record["TransactionID"];
            entity["TranDateTime"] = record["Date"];
            entity["FrAvailBal"] = from["Balance"];
            entity["ToAvailBal"] = deposit ? member["DepositBalance"] : member["LoanOutstanding"];
            return entity;
        }

        // The coop transactions of one type (deposit, loan payment, ...), newest first, a page at a time.
        [Route(Api + "coophistorylist")]
        static object HistoryList(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"];
            var request = call.Body?["RequestHistoryModel"] as JObject;
            int type = (int?)request?["TranType"] ?? 0, pageIndex = (int?)request?["PageIndex"] ?? 0;
            int pageSize = (int?)request?["PageSize"] is int n && n > 0 ? n : 15;
            var records = call.Bank.List("transactions").OfType<JObject>()
                .Where(t => (string)t["CustomerID"] == customerId && History.TypeOf(t) == type)
                .OrderByDescending(t => (string)t["Date"], StringComparer.Ordinal).ToList();
            return new
            {
                TotalRecord = records.Count,
                TransactionLog = records.Skip(pageIndex * pageSize).Take(pageSize).Select(t => History.Entity(call.Bank, t)).ToList()
            };
        }
    }
}
