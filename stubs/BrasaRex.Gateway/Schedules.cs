// The stand-in for the bank's servers: scheduled payments: a transfer or bill payment dated in the future is
// stored as a schedule (Schedules.Dates on its preview, Schedules.Store on its confirm), listed and deleted. The
// store keeps them in "schedules".
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Schedules
    {
        /// <summary>006's SchedulerType: a transfer, a bill payment.</summary>
        public const int Transfer = 1, BillPayment = 2;

        /// <summary>
        /// For the preview of a transfer or payment (PreTransfer, PreBillPayment): when the app's recurringtype asks
        /// for a schedule (006 RecurringType above Now), checks its dates (startdate, enddate: dd/MM/yyyy) and puts
        /// RecurringType, StartDate and EndDate on the reply, so the confirm can store it with Schedules.Store.
        /// </summary>
        public static void Dates(Call call, JObject reply)
        {
            if (!int.TryParse(call["recurringtype"], out int recurring) || recurring <= 1)
                return;
            var start = Date(call["startdate"]) ?? throw new BankError("M0701", "Please choose the date of the payment.");
            var end = Date(call["enddate"]) ?? start;
            if (start <= DateTime.Today)
                throw new BankError("M0702", "A scheduled payment must start after today.");
            if (end < start)
                throw new BankError("M0703", "The end date is before the start date.");
            reply["RecurringType"] = recurring;
            reply["StartDate"] = start.ToString("s");
            reply["EndDate"] = end.ToString("s");
            reply["ScheduledDate"] = start.ToString("s");
        }

        /// <summary>
        /// For the confirm of a transfer or payment (FundTransfer, BillPayment), after its OTP: when the previewed
        /// <paramref name="reply"/> (006 TransactionEntity) is dated in the future, stores it in "schedules" instead
        /// of moving the money, ends the session's <paramref name="job"/> and returns true (the reply then carries its
        /// ScheduledID); else false, and the confirm goes on.
        /// </summary>
        public static bool Store(Call call, JObject reply, string job)
        {
            if (((int?)reply["RecurringType"] ?? 0) <= 1 || reply["StartDate"] == null)
                return false;
            int type = (int?)reply["TransactionType"] ?? 0;
            var list = call.Bank.List("schedules");
            var schedule = new JObject
            {
                ["ScheduleID"] = list.OfType<JObject>().Select(s => (int?)s["ScheduleID"] ?? 0).DefaultIfEmpty(0).Max() + 1,
                ["CustomerID"] = call.Customer["CustomerID"],
                ["ScheduleType"] = History.InChannel(type, 2) ? BillPayment : Transfer,
                ["Type"] = type,
                ["RecurringType"] = reply["RecurringType"],
                ["StartDate"] = reply["StartDate"],
                ["EndDate"] = reply["EndDate"],
                ["FromAccountNo"] = ((string)reply["FrAccNo"])?.Replace("-", ""),
                ["ToBankCode"] = reply["ToBankCode"],
                ["ToAccountNo"] = ((string)reply["ToAccNo"])?.Replace("-", ""),
                ["ToAccountName"] = reply["ToAccNameEN"],
                ["Amount"] = reply["Amount"],
                ["Fee"] = reply["TransferFee"] ?? 0,
                ["Memo"] = reply["Memo"],
                ["BillerCode"] = reply["BillerCode"],
                ["Ref1"] = reply["Ref1"], ["Ref2"] = reply["Ref2"], ["Ref3"] = reply["Ref3"],
                ["CreatedDate"] = DateTime.Now.ToString("s")
            };
            list.Add(schedule);
            call.Session.Pending.Remove(job);
            call.Bank.Save();
            reply["ScheduledID"] = schedule["ScheduleID"];
            reply["ErrorCode"] = "0000";
            return true;
        }

        static DateTime? Date(string text) =>
            DateTime.TryParseExact(text ?? "", new[] { "dd/MM/yyyy", "yyyy-MM-dd", "s" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;

        [Route("LandingPageService.aspx", "listschedulerreminderbycustomerid")]
        static object List(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"];
            int.TryParse(call["scheduletype"], out int type);
            return new
            {
                SchedulerReminder = call.Bank.List("schedules").OfType<JObject>()
                    .Where(s => (string)s["CustomerID"] == customerId && (type == 0 || (int)s["ScheduleType"] == type))
                    .OrderBy(s => (string)s["StartDate"], StringComparer.Ordinal)
                    .Select(s => Entity(call.Bank, s)).ToList()
            };
        }

        [Route("LandingPageService.aspx", "getschedulerreminderbyscheduleid")]
        static object Get(Call call) => Entity(call.Bank, Find(call));

        [Route("LandingPageService.aspx", "deleteschedulerreminder")]
        static object Delete(Call call)
        {
            call.Bank.List("schedules").Remove(Find(call));
            call.Bank.Save();
            return new { Result = true };
        }

        static JObject Find(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"];
            return call.Bank.List("schedules").OfType<JObject>()
                       .FirstOrDefault(s => (string)s["CustomerID"] == customerId && (string)s["ScheduleID"] == call["scheduleid"])
                   ?? throw new BankError("M0704", "The scheduled payment is not found.");
        }

        /// <summary>A schedule in the shape of 006's SchedulerReminderBusinessEntity.</summary>
        static JObject Entity(Bank bank, JObject s)
        {
            var customer = bank.Customer((string)s["CustomerID"]);
            var from = bank.Account((string)s["FromAccountNo"]);
            var to = bank.Account((string)s["ToAccountNo"]);
            var proxy = to == null ? PromptPay.FindAny(bank, (string)s["ToAccountNo"]) : null;
            var biller = s["BillerCode"] != null ? bank.Find("billers", "BillerID", (string)s["BillerCode"]) : null;
            return new JObject
            {
                ["ScheduleID"] = s["ScheduleID"],
                ["ScheduleType"] = s["ScheduleType"],
                ["TransactionType"] = History.TypeOf(s),
                ["CustomerID"] = s["CustomerID"],
                ["MobileNo"] = customer?["MobileNo"],
                ["FromBankCode"] = PromptPay.OwnBank(bank)["BankCode"],
                ["FromAccountType"] = PromptPay.AccTypeOf(from),
                ["FromAccountNo"] = s["FromAccountNo"],
                ["FromAccountNickName"] = from?["ProductName"],
                ["FromAccountName"] = PromptPay.FullName(customer),
                ["ToBankCode"] = s["ToBankCode"],
                ["ToAccountType"] = PromptPay.AccTypeOf(to),
                ["ToAccountNo"] = s["ToAccountNo"],
                ["ToAccountName"] = to != null ? PromptPay.FullName(bank.Customer((string)to["CustomerID"]))
                    : proxy != null ? PromptPay.FullName(bank.Customer((string)proxy["CustomerID"])) : (string)s["ToAccountName"] ?? (string)biller?["NameEN"],
                ["BillerCode"] = s["BillerCode"],
                ["Reference1"] = s["Ref1"], ["Reference2"] = s["Ref2"], ["Reference3"] = s["Ref3"],
                ["TransferFee"] = s["Fee"],
                ["Fee1"] = s["Fee"],
                ["AmountType"] = 1,
                ["Amount"] = s["Amount"],
                ["StartDate"] = s["StartDate"],
                ["EndDate"] = s["EndDate"],
                ["NextDateProcess"] = s["StartDate"],
                ["RecurringType"] = s["RecurringType"],
                ["NotifyText"] = s["Memo"],
                ["IsPromptPay"] = proxy != null
            };
        }
    }
}
