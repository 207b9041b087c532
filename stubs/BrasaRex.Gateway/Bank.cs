// The stand-in for the bank's servers: its store, bank.json, in its plainest form. It is copied to
// <data>/bank.json on the first start and written back after each change, so a later start finds what an
// earlier one did. Customers and their accounts are shared by every area; an area keeps what it alone
// reads under a list of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    public sealed class Bank
    {
        readonly string file;

        public Bank(string dataDir)
        {
            Directory.CreateDirectory(dataDir);
            file = Path.Combine(dataDir, "bank.json");
            if (!System.IO.File.Exists(file))
                System.IO.File.Copy(Path.Combine(AppContext.BaseDirectory, "bank.json"), file);
            using (var reader = new JsonTextReader(new StreamReader(file)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Decimal })
                Data = JObject.Load(reader);
        }

        public JObject Data { get; }

        public string File => file;

        public void Save() => System.IO.File.WriteAllText(file, Data.ToString(Formatting.Indented));

        /// <summary>The store's list of that name (made empty when the store has none yet).</summary>
        public JArray List(string name) => Data[name] as JArray ?? (JArray)(Data[name] = new JArray());

        /// <summary>The first item of the list whose field has the value (compared as text), or null.</summary>
        public JObject Find(string list, string field, string value) =>
            List(list).OfType<JObject>().FirstOrDefault(o => string.Equals((string)o[field], value, StringComparison.OrdinalIgnoreCase));

        public JObject Customer(string customerId) => Find("customers", "CustomerID", customerId);

        public IEnumerable<JObject> AccountsOf(string customerId) =>
            List("accounts").OfType<JObject>().Where(a => (string)a["CustomerID"] == customerId);

        /// <summary>The account of that number, with or without its dashes, or null.</summary>
        public JObject Account(string accountNo) =>
            accountNo == null ? null : Find("accounts", "AccountNo", accountNo.Replace("-", ""));

        /// <summary>
        /// Moves <paramref name="amount"/> into (positive) or out of (negative) the account and adds the line to
        /// its statement; the new balance is returned.
        /// </summary>
        public decimal Post(JObject account, decimal amount, string description, string channel = "MOBILE")
        {
            decimal balance = (decimal)account["Balance"] + amount;
            account["Balance"] = balance;
            if (account["Statement"] is not JArray lines)
                account["Statement"] = lines = new JArray();
            lines.Add(new JObject
            {
                ["Date"] = DateTime.Now.ToString("s"),
                ["Description"] = description,
                ["Channel"] = channel,
                ["Amount"] = amount,
                ["Balance"] = balance
            });
            return balance;
        }

        /// <summary>
        /// Keeps a money-moving job's record in "transactions" (the history lists read it back): the fields
        /// the job gives (CustomerID, Type, FromAccountNo, ToAccountNo, Amount, Fee, ...) with its reference
        /// and date. The record is returned.
        /// </summary>
        public JObject Record(JObject transaction)
        {
            transaction["TransactionID"] ??= DateTime.Now.ToString("yyMMddHHmmss") + Gateway.RandomText(4).ToUpperInvariant();
            transaction["Date"] ??= DateTime.Now.ToString("s");
            List("transactions").Add(transaction);
            return transaction;
        }
    }
}
