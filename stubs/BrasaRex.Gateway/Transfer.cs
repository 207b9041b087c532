// The stand-in for the bank's servers: transfers (MobileService.aspx PreTransfer, ConfirmTransfer, FundTransfer) to
// the customer's own accounts, to another customer's account, to an account at another bank (the store's "banks",
// with the fee each charges, and "otherBankAccounts" for the name look-up) and by PromptPay (the store's "promptPay"
// registry); the bank list and the fixed-deposit types (LandingPageService.aspx ListBank, listfixeddeptype).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Transfer
    {
        // 006 DTO/TransactionType.cs (sent and read as numbers).
        internal const int TransferOwner = 1, TransferFenlarex3rd = 2, TransferORFT3rd = 3, BillPayment = 4, MobileTopup = 6,
            LoanOwner = 46, LoanOther = 47, TransferP2PMobileOnUs = 78, TransferP2PMobileOffUs = 79, TransferP2PCitizenOnUs = 80,
            TransferP2PCitizenOffUs = 81, TransferP2PMobile = 82, TransferP2PCitizen = 83, MobileAtATM = 85, ScanToPay = 101,
            BScanCPay = 147, BillAlertPayment = 163;

        internal const string OwnBankCode = "025";

        // ---------------------------------------------------------------- lists

        [Route("LandingPageService.aspx", "ListBank")]
        static object ListBank(Call call) =>
            new JObject { ["Bank"] = new JArray(call.Bank.List("banks").OfType<JObject>().Select(b => new JObject
            {
                ["BankCode"] = b["BankCode"], ["BankABBR"] = b["BankABBR"], ["BankNameEN"] = b["BankNameEN"], ["BankNameTH"] = b["BankNameTH"], ["SeqNo"] = b["SeqNo"]
            })) };

        // The accounts that the transfer and payment pages offer (the pages filter them by type): the customer's own
        // open accounts with their balances; the favourite third-party accounts (isfav) are another list's.
        [Route("MobileService.aspx", "ListAccountByCustIDNew")]
        [Route("MobileService.aspx", "ListAccountByCustIDNewV2")]
        static object ListAccounts(Call call)
        {
            var accounts = call["isfav"] == "True" ? new List<JObject>() : Accounts.Own(call).Select((a, i) => { var e = Accounts.Entity(call, a); e["PrimaryAcc"] = i == 0; return e; }).ToList();
            return new JObject { ["Account"] = new JArray(accounts), ["TotalRecord"] = accounts.Count };
        }

        // The accounts a payment may come from (acctype 20, as the QR pages ask: savings and current), or those of
        // one type, or all; the first is the primary one.
        [Route("MobileService.aspx", "listmyaccountV2")]
        static object ListMyAccounts(Call call)
        {
            string type = call["acctype"];
            var accounts = Accounts.Own(call).Where(a => type == "all" || (type == "20" ? (string)a["AccountType"] is "Saving" or "Current"
                : ((int)Enum.Parse<AccountTypeNumber>((string)a["AccountType"])).ToString() == type))
                .Select((a, i) => { var e = Accounts.Entity(call, a); e["PrimaryAcc"] = i == 0; return e; }).ToList();
            return new JObject { ["Account"] = new JArray(accounts), ["TotalRecord"] = accounts.Count };
        }

        // 006 DTO/AccountType.cs, for the types the store's accounts have.
        enum AccountTypeNumber { Saving = 1, Current = 2, Fixed = 3, CreditCard = 4, PersonalLoan = 5, HomeLoan = 6, MutualFund = 7 }

        // ListOfValueList is itself a list: the reply is the array.
        [Route("LandingPageService.aspx", "listfixeddeptype")]
        static object ListFixedDepType(Call call) => new JArray(call.Bank.List("fixedDepositTypes").Select(t => t.DeepClone()));

        // ---------------------------------------------------------------- transfer

        [Route("MobileService.aspx", "PreTransfer")]
        static object PreTransfer(Call call)
        {
            var customer = call.Customer;
            int type = Int(call["transactiontype"]);
            var from = OwnAccount(call, call["fraccno"], call["fraccid"]);
            decimal amount = Amount(call["amount"]);
            string toAccNo = (call["toaccno"] ?? "").Replace("-", "").Trim();
            string toBankCode = string.IsNullOrEmpty(call["tobankcode"]) ? OwnBankCode : call["tobankcode"];

            string toNameEN, toNameTH, toBankName;
            JObject to = null;
            decimal fee = 0;
            switch (type)
            {
                case TransferOwner:
                case LoanOwner:
                    to = OwnAccount(call, toAccNo, call["toaccid"]);
                    if ((string)to["AccountNo"] == (string)from["AccountNo"])
                        throw new BankError("M0201", "The account to transfer to is the account transferred from.");
                    (toNameEN, toNameTH) = Names(customer);
                    toBankCode = OwnBankCode;
                    break;
                case TransferFenlarex3rd:
                case LoanOther:
                case TransferORFT3rd:
                    if (toBankCode == OwnBankCode)
                    {
                        to = call.Bank.Account(toAccNo) ?? throw new BankError("M0202", "Account " + toAccNo + " was not found.");
                        if ((string)to["AccountNo"] == (string)from["AccountNo"])
                            throw new BankError("M0201", "The account to transfer to is the account transferred from.");
                        type = (string)to["CustomerID"] == (string)customer["CustomerID"] ? TransferOwner : TransferFenlarex3rd;
                        (toNameEN, toNameTH) = Names(call.Bank.Customer((string)to["CustomerID"]));
                    }
                    else
                    {
                        var bank = OtherBank(call, toBankCode);
                        var other = call.Bank.List("otherBankAccounts").OfType<JObject>()
                            .FirstOrDefault(a => (string)a["BankCode"] == toBankCode && (string)a["AccountNo"] == toAccNo)
                            ?? throw new BankError("M0202", "Account " + toAccNo + " was not found at " + (string)bank["BankNameEN"] + ".");
                        toNameEN = (string)other["NameEN"];
                        toNameTH = (string)other["NameTH"];
                        fee = (decimal?)bank["TransferFee"] ?? 0;
                        type = TransferORFT3rd;
                    }
                    break;
                case TransferP2PMobileOnUs: case TransferP2PMobileOffUs: case TransferP2PCitizenOnUs:
                case TransferP2PCitizenOffUs: case TransferP2PMobile: case TransferP2PCitizen:
                    var proxy = call.Bank.Find("promptPay", "ProxyID", toAccNo)
                        ?? throw new BankError("M0203", "PromptPay " + toAccNo + " is not registered.");
                    toBankCode = (string)proxy["BankCode"] ?? OwnBankCode;
                    bool mobile = toAccNo.Length == 10;
                    if (toBankCode == OwnBankCode)
                    {
                        to = call.Bank.Account((string)proxy["AccountNo"]) ?? throw new BankError("M0203", "PromptPay " + toAccNo + " is not registered.");
                        if ((string)to["AccountNo"] == (string)from["AccountNo"])
                            throw new BankError("M0201", "The account to transfer to is the account transferred from.");
                        (toNameEN, toNameTH) = Names(call.Bank.Customer((string)to["CustomerID"]));
                        type = mobile ? TransferP2PMobileOnUs : TransferP2PCitizenOnUs;
                    }
                    else
                    {
                        fee = (decimal?)OtherBank(call, toBankCode)["TransferFee"] ?? 0;
                        toNameEN = (string)proxy["NameEN"];
                        toNameTH = (string)proxy["NameTH"];
                        type = mobile ? TransferP2PMobileOffUs : TransferP2PCitizenOffUs;
                    }
                    break;
                default:
                    throw new BankError("9999", "Transaction type " + type + " is not served by the stand-in's transfers.");
            }
            toBankName = toBankCode == OwnBankCode ? null : (string)OtherBank(call, toBankCode)["BankNameEN"];

            CheckAmount(call, from, amount, fee, type);
            Limits.Check(call, (string)customer["CustomerID"], amount, type);

            var (fromNameEN, fromNameTH) = Names(customer);
            var reply = new JObject
            {
                ["TransactionType"] = type,
                ["RefNo"] = NewRefNo(),
                ["Amount"] = amount,
                ["TransferFee"] = fee,
                ["FrBankCode"] = OwnBankCode,
                ["FrAccNo"] = (string)from["AccountNo"],
                ["FrAccNameEN"] = fromNameEN,
                ["FrAccNameTH"] = fromNameTH,
                ["FrLedgerBal"] = (decimal)from["Balance"],
                ["FrAvailBal"] = (decimal)from["Balance"],
                ["ToBankCode"] = toBankCode,
                ["ToBankName"] = toBankName,
                ["ToAccNo"] = toAccNo,
                ["ToAccNameEN"] = toNameEN,
                ["ToAccNameTH"] = toNameTH,
                ["TranDateTime"] = DateTime.Now.ToString("s"),
                ["RecurringType"] = Int(call["recurringtype"]),
                ["Memo"] = call["memo"],
            };
            if (!string.IsNullOrEmpty(call["fixeddeptype"]))
                reply["Ref1"] = call["fixeddeptype"];
            Schedules.Dates(call, reply);
            call.Session.Pending["transfer"] = new JObject
            {
                ["Reply"] = reply,
                ["From"] = (string)from["AccountNo"],
                ["To"] = (string)to?["AccountNo"],
                ["OtpNeeded"] = type != TransferOwner && type != LoanOwner,
            };
            return reply;
        }

        // The OTP step of a transfer to someone else: the code goes by SMS to the customer's mobile number.
        [Route("MobileService.aspx", "ConfirmTransfer")]
        static object ConfirmTransfer(Call call)
        {
            var pending = Pending(call, "transfer", null);
            var reply = (JObject)pending["Reply"].DeepClone();
            reply["ConfirmFlow"] = 0;
            reply["OTPRef"] = call.SendOtp((string)call.Customer["MobileNo"]);
            return reply;
        }

        [Route("MobileService.aspx", "FundTransfer")]
        static object FundTransfer(Call call)
        {
            var pending = Pending(call, "transfer", call["refNo"]);
            if ((bool)pending["OtpNeeded"] && !call.CheckOtp(call["otprefno"], call["otppassword"]))
                throw new BankError("M0105", "The OTP is not correct.");
            var reply = (JObject)pending["Reply"].DeepClone();
            if (Schedules.Store(call, reply, "transfer"))
                return reply;
            var from = call.Bank.Account((string)pending["From"]);
            var to = (string)pending["To"] == null ? null : call.Bank.Account((string)pending["To"]);
            decimal amount = (decimal)reply["Amount"], fee = (decimal)reply["TransferFee"];
            int type = (int)reply["TransactionType"];
            CheckAmount(call, from, amount, fee, type);

            string toNo = (string)reply["ToAccNo"], note = (string)reply["Memo"];
            call.Bank.Post(from, -amount, "Transfer to " + toNo + ((string)reply["ToBankCode"] == OwnBankCode ? "" : " (" + (string)reply["ToBankName"] + ")"));
            if (fee > 0)
                call.Bank.Post(from, -fee, "Transfer fee");
            if (to != null)
            {
                call.Bank.Post(to, amount, "Transfer from " + (string)from["AccountNo"], "TRANSFER");
                Loans.Paid(to, amount, reply);
            }
            Finish(call, reply, from, type, toNo, amount, fee, note, new JObject { ["ToBankCode"] = reply["ToBankCode"], ["ToName"] = reply["ToAccNameEN"], ["FixedDepType"] = reply["Ref1"] });
            call.Session.Pending.Remove("transfer");
            return reply;
        }

        // A PromptPay id as typed: a mobile number (10 digits from 0) or a citizen id (13 digits).
        [Route("MobileService.aspx", "checkpromptpayformat")]
        static object CheckPromptPayFormat(Call call)
        {
            _ = call.Customer;
            string id = call["promptpayId"] ?? "";
            bool digits = id.All(char.IsDigit);
            bool mobile = digits && id.Length == 10 && id[0] == '0';
            bool citizen = digits && id.Length == 13;
            if (!mobile && !citizen)
                throw new BankError("M0208", "PromptPay " + id + " is neither a mobile number nor a citizen id.");
            return new JObject { ["Result"] = true };
        }

        // ---------------------------------------------------------------- shared by the money-moving handlers

        /// <summary>
        /// The bank's check of an amount before it leaves an account: a positive amount, and amount plus fee within
        /// the balance. Every money-moving handler comes here, before it shows the preview and again before it posts.
        /// </summary>
        internal static void CheckAmount(Call call, JObject from, decimal amount, decimal fee, int type)
        {
            if (amount <= 0)
                throw new BankError("M0204", "The amount must be more than zero.");
            if (amount + fee > (decimal)from["Balance"])
                throw new BankError("M0205", "The amount and fee (" + (amount + fee).ToString("N2", CultureInfo.InvariantCulture) + " THB) are more than the balance of account " + (string)from["AccountNo"] + ".");
        }

        /// <summary>Fills the reply of a completed payment, records it in "transactions" and saves the store.</summary>
        internal static void Finish(Call call, JObject reply, JObject from, int type, string to, decimal amount, decimal fee, string note, JObject extra = null)
        {
            reply["TranDateTime"] = DateTime.Now.ToString("s");
            reply["FrLedgerBal"] = (decimal)from["Balance"];
            reply["FrAvailBal"] = (decimal)from["Balance"];
            reply["ErrorCode"] = "0000";
            var record = new JObject
            {
                ["TransactionID"] = reply["RefNo"],
                ["CustomerID"] = call.Customer["CustomerID"],
                ["Type"] = type,
                ["FromAccountNo"] = from["AccountNo"],
                ["ToAccountNo"] = to,
                ["Amount"] = amount,
                ["Fee"] = fee,
                ["Note"] = note,
                ["Balance"] = from["Balance"],
            };
            if (extra != null)
                record.Merge(extra);
            call.Bank.Record(record);
            call.Bank.Save();
        }

        /// <summary>One of the signed-in customer's accounts, by its number (with or without dashes).</summary>
        internal static JObject OwnAccount(Call call, string accNo, string accId = null)
        {
            string customerId = (string)call.Customer["CustomerID"];
            var account = call.Bank.Account(accNo);
            if (account == null || (string)account["CustomerID"] != customerId)
                throw new BankError("M0202", "Account " + accNo + " is not one of your accounts.");
            return account;
        }

        internal static (string, string) Names(JObject customer) =>
            (customer == null ? "" : (string)customer["FirstNameEN"] + " " + (string)customer["LastNameEN"],
             customer == null ? "" : (string)customer["FirstNameTH"] + " " + (string)customer["LastNameTH"]);

        static JObject OtherBank(Call call, string bankCode) =>
            call.Bank.Find("banks", "BankCode", bankCode) ?? throw new BankError("M0206", "Bank " + bankCode + " is not in the bank list.");

        /// <summary>The job's step kept from its first call; with a reference, it must be that job's.</summary>
        internal static JObject Pending(Call call, string job, string refNo)
        {
            if (call.Customer == null || !call.Session.Pending.TryGetValue(job, out object value))
                throw new BankError("M0207", "There is no transaction waiting to be confirmed.");
            var pending = (JObject)value;
            if (!string.IsNullOrEmpty(refNo) && refNo != (string)pending["Reply"]["RefNo"])
                throw new BankError("M0207", "There is no transaction " + refNo + " waiting to be confirmed.");
            return pending;
        }

        internal static string NewRefNo() => DateTime.Now.ToString("yyMMddHHmmss") + Gateway.RandomText(4).ToUpperInvariant();

        internal static decimal Amount(string text) =>
            decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value) ? value
            : throw new BankError("M0204", "The amount '" + text + "' is not a number.");

        internal static int Int(string text) => int.TryParse(text, out int value) ? value : 0;
    }
}
