// The stand-in for the bank's servers: scheduled payments: a transfer or bill payment dated in the future is
// stored as a schedule (Schedules.Add, called by the transfer's confirm), listed and deleted. The store keeps
// them in "schedules".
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

        /// <summary>True when the app's recurringtype (006 RecurringType: 0 none, 1 now) asks for a schedule.</summary>
        public static bool IsScheduled(string recurringType) => int.TryParse(recurringType, out int r) && r > 1;

        /// <summary>
        /// Stores a confirmed transfer (<paramref name="scheduleType"/> Transfer) or bill payment dated in the future
        /// as a schedule instead of moving the money now, and returns it. <paramref name="type"/> is the 006
        /// TransactionType name ("TransferOwner", "BillPayment", ...), <paramref name="recurringType"/> the app's
        /// recurringtype, the dates as the app sends them (dd/MM/yyyy). The first run must not be before tomorrow.
        /// </summary>
        public static JObject Add(Call call, string customerId, int scheduleType, string type, string recurringType, string startDate, string endDate,
            string fromAccNo, string toBankCode, string toAccNo, decimal amount, decimal fee, string memo,
            string billerCode = null, string ref1 = null, string ref2 = null, string ref3 = null)
        {
            var start = Date(startDate) ?? throw new BankError("M0701", "Please choose the date of the payment.");
            var end = Date(endDate) ?? start;
            if (start <= DateTime.Today)
                throw new BankError("M0702", "A scheduled payment must start after today.");
            if (end < start)
                throw new BankError("M0703", "The end date is before the start date.");
            var list = call.Bank.List("schedules");
            var schedule = new JObject
            {
                ["ScheduleID"] = list.OfType<JObject>().Select(s => (int?)s["ScheduleID"] ?? 0).DefaultIfEmpty(0).Max() + 1,
                ["CustomerID"] = customerId,
                ["ScheduleType"] = scheduleType,
                ["Type"] = type,
                ["RecurringType"] = int.TryParse(recurringType, out int r) ? r : 2,
                ["StartDate"] = start.ToString("s"),
                ["EndDate"] = end.ToString("s"),
                ["FromAccountNo"] = fromAccNo?.Replace("-", ""),
                ["ToBankCode"] = toBankCode,
                ["ToAccountNo"] = toAccNo?.Replace("-", ""),
                ["Amount"] = amount,
                ["Fee"] = fee,
                ["Memo"] = memo,
                ["BillerCode"] = billerCode,
                ["Ref1"] = ref1, ["Ref2"] = ref2, ["Ref3"] = ref3,
                ["CreatedDate"] = DateTime.Now.ToString("s")
            };
            list.Add(schedule);
            call.Bank.Save();
            return schedule;
        }

        static DateTime? Date(string text) =>
            DateTime.TryParseExact(text ?? "", new[] { "dd/MM/yyyy", "yyyy-MM-dd", "s" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : (DateTime?)null;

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
            var fromEntity = from != null ? PromptPay.AccountEntity(bank, from) : null;
            var toEntity = to != null ? PromptPay.AccountEntity(bank, to) : null;
            var proxy = to == null ? PromptPay.FindAny(bank, (string)s["ToAccountNo"]) : null;
            var biller = s["BillerCode"] != null ? bank.Find("billers", "BillerCode", (string)s["BillerCode"]) : null;
            return new JObject
            {
                ["ScheduleID"] = s["ScheduleID"],
                ["ScheduleType"] = s["ScheduleType"],
                ["TransactionType"] = History.Types.TryGetValue((string)s["Type"] ?? "", out int t) ? t : 0,
                ["CustomerID"] = s["CustomerID"],
                ["MobileNo"] = customer?["MobileNo"],
                ["FromBankCode"] = PromptPay.OwnBank(bank)["BankCode"],
                ["FromAccountType"] = fromEntity?["AccType"],
                ["FromAccountNo"] = s["FromAccountNo"],
                ["FromAccountNickName"] = from?["ProductName"],
                ["FromAccountName"] = PromptPay.FullName(customer),
                ["ToBankCode"] = s["ToBankCode"],
                ["ToAccountType"] = toEntity?["AccType"],
                ["ToAccountNo"] = s["ToAccountNo"],
                ["ToAccountName"] = to != null ? PromptPay.FullName(bank.Customer((string)to["CustomerID"]))
                    : proxy != null ? PromptPay.FullName(bank.Customer((string)proxy["CustomerID"])) : (string)biller?["BillerNameEN"],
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
