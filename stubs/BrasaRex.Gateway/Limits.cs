// The stand-in for the bank's servers: the customer's daily transaction limits (transfer and bill payment), read
// and set with an SMS OTP, and the check that the money-moving calls make against them (Limits.Check).
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Limits
    {
        public const string Transfer = "transfer", BillPay = "billpay";

        /// <summary>The highest limit the bank lets a customer set (the limit page says the same).</summary>
        const decimal Highest = 2000000;

        /// <summary>
        /// The bank's limit check: refuses (M0520, "message:amount the limit would have to cover", which the
        /// transfer pages split at the colon and hand to the limit page) when today's <paramref name="kind"/>
        /// (Limits.Transfer or Limits.BillPay) plus <paramref name="amount"/> is above the customer's daily limit.
        /// </summary>
        public static void Check(Call call, string customerId, decimal amount, string kind)
        {
            decimal limit = Of(call.Bank, customerId, kind);
            decimal needed = UsedToday(call.Bank, customerId, kind) + amount;
            if (needed > limit)
                throw new BankError("M0520", $"The amount is above your daily {(kind == BillPay ? "bill payment" : "transfer")} limit of {limit.ToString("N2", CultureInfo.InvariantCulture)}. Change the limit?:{needed.ToString("N2", CultureInfo.InvariantCulture)}");
        }

        /// <summary>
        /// The same check for a transaction of 006's TransactionType <paramref name="transactionType"/>: transfers to
        /// someone else count against the transfer limit, bill payments and top-ups against the bill payment limit;
        /// a transfer between the customer's own accounts against neither.
        /// </summary>
        public static void Check(Call call, string customerId, decimal amount, int transactionType)
        {
            string kind = KindOf(transactionType);
            if (kind == Transfer || kind == BillPay)
                Check(call, customerId, amount, kind);
        }

        /// <summary>The customer's daily limit of that kind (the store's "limits", else "limitDefaults").</summary>
        public static decimal Of(Bank bank, string customerId, string kind)
        {
            string field = kind == BillPay ? "BillPayLimit" : "TransferLimit";
            return (decimal?)Entry(bank, customerId)?[field] ?? (decimal?)bank.Data["limitDefaults"]?[field] ?? 0;
        }

        /// <summary>
        /// What the customer has moved today that counts against the limit of that kind: the records of
        /// "transactions" that say their LimitKind, else by their type (bill payments and top-ups, transfers to an
        /// account that is not the customer's own).
        /// </summary>
        public static decimal UsedToday(Bank bank, string customerId, string kind) =>
            bank.List("transactions").OfType<JObject>()
                .Where(t => (string)t["CustomerID"] == customerId && DateTime.TryParse((string)t["Date"], out var d) && d.Date == DateTime.Today
                            && KindOf(bank, t) == kind && (string)t["Status"] != "Failed")
                .Sum(t => (decimal?)t["Amount"] ?? 0);

        static string KindOf(Bank bank, JObject t)
        {
            if (t["LimitKind"] != null)
                return (string)t["LimitKind"];
            var to = bank.Account((string)t["ToAccountNo"]);
            return to != null && (string)to["CustomerID"] == (string)t["CustomerID"] ? "own" : KindOf(History.TypeOf(t));
        }

        static string KindOf(int transactionType) =>
            transactionType == 1 || transactionType == 46 ? "own"
            : History.InChannel(transactionType, 1) ? Transfer
            : History.InChannel(transactionType, 2) ? BillPay : "other";

        static JObject Entry(Bank bank, string customerId) => bank.Find("limits", "CustomerID", customerId);

        [Route("MobileService.aspx", "getpersonnellimit")]
        static object Read(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"];
            return new { CustID = customerId, TransferLimit = (int)Of(call.Bank, customerId, Transfer), BillPayLimit = (int)Of(call.Bank, customerId, BillPay) };
        }

        // The new limit (one of the two; the other comes empty) is checked and kept until its OTP comes back.
        [Route("MobileService.aspx", "getotpreftosetpersonnellimit")]
        static object RequestOtp(Call call)
        {
            var customer = call.Customer;
            var (transfer, billpay) = (Amount(call["transferlimit"]), Amount(call["billpaylimit"]));
            if (transfer == null && billpay == null)
                throw new BankError("M0511", "Please enter the new limit.");
            if ((transfer ?? 0) > Highest || (billpay ?? 0) > Highest)
                throw new BankError("M0510", $"The limit cannot be above {Highest.ToString("N2", CultureInfo.InvariantCulture)}.");
            call.Session.Pending["limit"] = new JObject { ["TransferLimit"] = transfer, ["BillPayLimit"] = billpay };
            return new { Result = true, ResultValue = call.SendOtp((string)customer["MobileNo"]) };
        }

        [Route("MobileService.aspx", "confirmotptosetpersonnellimit")]
        static object Confirm(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"];
            if (!call.Session.Pending.TryGetValue("limit", out var pending))
                throw new BankError("M0511", "Please request a new OTP.");
            var (transfer, billpay) = (Amount(call["transferlimit"]), Amount(call["billpaylimit"]));
            var asked = (JObject)pending;
            if (transfer != (decimal?)asked["TransferLimit"] || billpay != (decimal?)asked["BillPayLimit"])
                throw new BankError("M0511", "The limit is not the one the OTP was sent for.");
            if (!call.CheckOtp(null, call["otppassword"]))
                return new { Result = false, ResultValue = "FAILED", ErrorCode = "M0292", ErrorMessage = "The OTP is not correct. Please try again." };
            call.Session.Pending.Remove("limit");

            var entry = Entry(call.Bank, customerId);
            if (entry == null)
            {
                entry = new JObject { ["CustomerID"] = customerId, ["TransferLimit"] = Of(call.Bank, customerId, Transfer), ["BillPayLimit"] = Of(call.Bank, customerId, BillPay) };
                call.Bank.List("limits").Add(entry);
            }
            if (transfer != null)
                entry["TransferLimit"] = transfer;
            if (billpay != null)
                entry["BillPayLimit"] = billpay;
            call.Bank.Save();
            return new { Result = true, ResultValue = "SUCCESS", ErrorMessage = "The limit is set." };
        }

        static decimal? Amount(string text) =>
            decimal.TryParse((text ?? "").Replace(",", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d) ? d : null;
    }
}
