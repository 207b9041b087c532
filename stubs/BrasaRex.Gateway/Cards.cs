// The stand-in for the bank's servers: the signed-in customer's cards. Debit cards of deposit accounts
// ("debitCards": status, on/off, limits, PIN), the travel card with its foreign-currency wallets and the
// rate alerts ("travelCards", "fxRateAlerts", at the rates of "exchangeRates"), and credit cards (the
// "accounts" items of type CreditCard: billed and unbilled items, payment, cash advance, points).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Cards
    {
        /// <summary>A statement line (Date, Description, Amount: positive in, negative out) as the app's StatementEntity.</summary>
        internal static JObject Line(JObject line) => new JObject
        {
            ["TranDateTime"] = line["Date"],
            ["PostDateTime"] = line["PostDate"] ?? line["Date"],
            ["TranDetailEN"] = line["Description"],
            ["TranDetailTH"] = line["Description"],
            ["LongDescriptionEN"] = line["Description"],
            ["LongDescriptionTH"] = line["Description"],
            ["TranChannel"] = line["Channel"],
            ["AmountType"] = (decimal)line["Amount"] < 0 ? "DR" : "CR",
            ["TranAmount"] = Math.Abs((decimal)line["Amount"]),
            ["AvialBal"] = line["Balance"] ?? 0m,
        };

        // ---- Credit cards ----

        static JObject CreditCard(Call call, string number)
        {
            var card = ManageAccounts.Own(call, number);
            if ((string)card["AccountType"] != "CreditCard")
                throw new BankError("M0010", "The account " + number + " is not a credit card.");
            return card;
        }

        // A billed statement of the card: index 0 the latest cycle, then older ones ("creditCardBills").
        [Route("MobileService.aspx", "listbillstatement")]
        static object BillStatement(Call call)
        {
            var card = CreditCard(call, call["accno"]);
            var bills = call.Bank.List("creditCardBills").OfType<JObject>().Where(b => (string)b["AccountNo"] == (string)card["AccountNo"])
                .OrderByDescending(b => (string)b["StmDate"]).ToList();
            int.TryParse(call["index"], out int index);
            if (index >= bills.Count)
                throw new BankError("M0011", "There is no statement for that month.");
            var bill = bills[index];
            return new JObject
            {
                ["AccNo"] = card["AccountNo"],
                ["StmDate"] = bill["StmDate"],
                ["PaymentDueDate"] = bill["DueDate"],
                ["MinimumPayment"] = bill["MinimumPayment"],
                ["Total"] = bill["Total"],
                ["CreditLimit"] = card["CreditLimit"],
                ["HistoryDate"] = new JArray(bills.Select(b => b["StmDate"])),
                ["IsViewPDF"] = false,
                ["Statement"] = new JArray(((JArray)bill["Items"]).OfType<JObject>().Select(Line)),
            };
        }

        /// <summary>The debit card of the account (the latest issued), or null.</summary>
        internal static JObject DebitCardOf(Bank bank, string accountNo) =>
            bank.List("debitCards").OfType<JObject>().LastOrDefault(c => (string)c["AccountNo"] == accountNo.Replace("-", ""));
    }
}
