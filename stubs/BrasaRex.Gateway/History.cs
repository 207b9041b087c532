// The stand-in for the bank's servers: the transaction history (transfers, payments, ... by the history menu's
// channel), read from the shared "transactions" list that the money-moving jobs fill through Bank.Record, and
// the count of e-slips saved for a transaction.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class History
    {
        /// <summary>006's TransactionType values of the money-moving kinds, by name (a record's Type).</summary>
        public static readonly Dictionary<string, int> Types = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            ["TransferOwner"] = 1, ["TransferFenlarex3rd"] = 2, ["TransferORFT3rd"] = 3, ["BillPayment"] = 4, ["TransferCardless"] = 5,
            ["MobileTopup"] = 6, ["TopUp"] = 6, ["TransferSwift"] = 27, ["LoanOwner"] = 46, ["LoanOther"] = 47,
            ["TransferP2PMobileOnUs"] = 78, ["TransferP2PMobileOffUs"] = 79, ["TransferP2PCitizenOnUs"] = 80, ["TransferP2PCitizenOffUs"] = 81,
            ["TransferP2PMobile"] = 82, ["TransferP2PCitizen"] = 83, ["MobileAtATM"] = 85, ["TopupeWallet"] = 96, ["ScanToTransfer"] = 97,
            ["ScanToEWallet"] = 98, ["ScanToPay"] = 101, ["TransferRequestRTP"] = 107, ["PaymentRequestRTP"] = 108, ["MKP"] = 122,
            ["BScanCPay"] = 147, ["BillAlertPayment"] = 163, ["MobileTopupPackage"] = 169
        };

        /// <summary>The history menu's channels (HistoryListPage's serviceChannelId) and the types each lists; channel 10
        /// lists the e-donations (the payments to a biller that takes e-donation, of any type).</summary>
        static readonly Dictionary<int, int[]> Channels = new Dictionary<int, int[]>
        {
            [1] = new[] { 1, 2, 3, 78, 79, 80, 81, 82, 83, 97, 107 },
            [2] = new[] { 4, 6, 108, 163, 169 },
            [3] = new[] { 46, 47 },
            [4] = new[] { 5, 85 },
            [5] = new[] { 96, 98 },
            [6] = new[] { 101, 147 },
            [10] = new[] { 4 },   // e-donation: the bill payments given as donations (a record's EDonation)
            [11] = new[] { 122 }
        };

        /// <summary>True when the history menu's channel lists transactions of that type.</summary>
        public static bool InChannel(int transactionType, int channel) => Channels.TryGetValue(channel, out var types) && types.Contains(transactionType);

        /// <summary>The TransactionType number of a record's Type (a name of the table above, or a number).</summary>
        public static int TypeOf(JObject record)
        {
            string type = (string)record["Type"] ?? "";
            if (int.TryParse(type, out int n))
                return n;
            return Types.TryGetValue(type, out n) ? n : 0;
        }

        [Route("MobileService.aspx", "listtransactionhistoryv2")]
        [Route("MobileService.aspx", "listtransactionhistory")]
        static object List(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"];
            int.TryParse(call["tranhistorytype"], out int channel);
            int.TryParse(call["pageindex"], out int pageIndex);
            int pageSize = int.TryParse(call["pagesize"], out int size) && size > 0 ? size : 15;
            string accNo = call["accno"]?.Replace("-", "");

            var records = call.Bank.List("transactions").OfType<JObject>()
                .Where(t => (string)t["CustomerID"] == customerId && (string)t["Status"] != "Failed")
                .Where(t => channel == 0 || (channel == 10 ? (bool?)t["EDonation"] == true : Channels.TryGetValue(channel, out var types) && types.Contains(TypeOf(t))))
                .Where(t => string.IsNullOrEmpty(accNo) || (string)t["FromAccountNo"] == accNo)
                .OrderByDescending(t => (string)t["Date"], StringComparer.Ordinal)
                .ToList();
            return new
            {
                TotalRecord = records.Count,
                TransactionLog = records.Skip(pageIndex * pageSize).Take(pageSize).Select(t => Entity(call.Bank, t)).ToList()
            };
        }

        // Saving the e-slip of a transaction: the count is kept on its record.
        [Route("MobileService.aspx", "updateeslipcount")]
        static object ESlip(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"];
            var record = call.Bank.List("transactions").OfType<JObject>()
                .FirstOrDefault(t => (string)t["TransactionID"] == call["trancode"] && (string)t["CustomerID"] == customerId)
                ?? throw new BankError("M0401", "The transaction is not found.");
            record["ESlipCount"] = ((int?)record["ESlipCount"] ?? 0) + 1;
            call.Bank.Save();
            return new { Result = true, ResultValue = record["ESlipCount"].ToString() };
        }

        /// <summary>A record in the shape of 006's TransactionHisEntity.</summary>
        public static JObject Entity(Bank bank, JObject t)
        {
            var from = bank.Account((string)t["FromAccountNo"]);
            var to = bank.Account((string)t["ToAccountNo"]);
            var own = PromptPay.OwnBank(bank);
            var entity = new JObject
            {
                ["TranID"] = bank.List("transactions").IndexOf(t) + 1,
                ["TranCode"] = t["TransactionID"],
                ["TransactionType"] = TypeOf(t),
                ["RecurringType"] = 0,
                ["TranDateTime"] = t["Date"],
                ["CustID"] = t["CustomerID"],
                ["FrBankCode"] = own["BankCode"],
                ["FrAccType"] = PromptPay.AccTypeOf(from),
                ["FrAccName"] = t["FromAccountName"] ?? PromptPay.FullName(bank.Customer((string)from?["CustomerID"])),
                ["FrAccNo"] = t["FromAccountNo"],
                ["FrAccNickName"] = from?["ProductName"],
                ["ToBankCode"] = t["ToBankCode"] ?? (to != null ? own["BankCode"] : null),
                ["ToAccType"] = PromptPay.AccTypeOf(to),
                ["ToAccNo"] = t["ToAccountNo"],
                ["ToAccName"] = t["ToAccountName"] ?? t["ToName"] ?? (to != null ? PromptPay.FullName(bank.Customer((string)to["CustomerID"])) : null),
                ["BillerCode"] = t["BillerCode"],
                ["BRABEDEXBillerID"] = int.TryParse((string)t["BillerCode"], out int billerId) ? billerId : null,   // the repeat looks the biller up by it
                ["Ref1"] = t["Ref1"], ["Ref2"] = t["Ref2"], ["Ref3"] = t["Ref3"],
                ["Fee"] = t["Fee"] ?? 0,
                ["Amount"] = t["Amount"],
                ["CurrencyCode"] = t["Currency"] ?? "THB",
                ["TranStatus"] = 4,
                ["Memo"] = t["Memo"] ?? t["Note"],
                ["Channel"] = "MOBILE",
                ["ToBankNameEN"] = t["ToBankName"],
                ["ToBankNameTH"] = t["ToBankName"]
            };
            return entity;
        }
    }
}
