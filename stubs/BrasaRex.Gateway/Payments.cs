// The stand-in for the bank's servers: payments. The store's "billers" (utilities, top-up operators, merchants)
// and their categories; paying a bill or a top-up by typed references or by the bill's barcode (PreBillPayment,
// ConfirmBillPayment, BillPayment); scanning a merchant's or a PromptPay QR (verifyqrc, scantopay); the
// customer's own QR (generateqrcvaluestring / generateqrcimage, and the B-scan-C token a merchant's POS scans);
// cardless ATM withdrawal (premobileatatm, mobileatatm: the code by SMS, the reference, the amount held); and
// paying a bill alert (BillAlertService.aspx, the store's "billAlerts").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Payments
    {
        // ---------------------------------------------------------------- billers

        static IEnumerable<JObject> Billers(Call call) => call.Bank.List("billers").OfType<JObject>();

        /// <summary>A biller as the app's BillerEntity has it (the store keeps its fee and collected total beside).</summary>
        static JObject BillerEntity(JObject biller)
        {
            var entity = (JObject)biller.DeepClone();
            foreach (string name in new[] { "Fee", "Collected", "BillerCate", "Merchant" })
                entity.Remove(name);
            entity["BillerCode"] ??= biller["BillerID"];
            entity["TranFee"] = ((decimal?)biller["Fee"] ?? 0).ToString(CultureInfo.InvariantCulture);
            return entity;
        }

        static bool InCategory(JObject biller, string category) =>
            string.IsNullOrEmpty(category) || string.Equals((string)biller["BillerCate"], category, StringComparison.OrdinalIgnoreCase)
            || string.Equals((string)biller["BillerCateE"], category, StringComparison.OrdinalIgnoreCase);

        static JObject BillerList(IEnumerable<JObject> billers) => new JObject { ["Biller"] = new JArray(billers.Select(BillerEntity)) };

        // Categories in the order the store first names them; a merchant is paid by its QR, not listed.
        static object Categories(Call call, bool withMembers) =>
            new JObject { ["BillerCategory"] = new JArray(Billers(call).Where(b => b["Merchant"] == null).GroupBy(b => (string)b["BillerCate"]).Select(g => new JObject
            {
                ["BillerCateEN"] = g.First()["BillerCateE"],
                ["BillerCateTH"] = g.First()["BillerCateT"],
                ["BillerMember"] = withMembers ? BillerList(g) : null,
            })) };

        [Route("PaymentService.aspx", "listbillercategory")]
        [Route("PaymentService.aspx", "listbillercategoryall")]
        static object ListBillerCategory(Call call) => Categories(call, false);

        [Route("MobileService.aspx", "listbillercategorywithmember")]
        static object ListBillerCategoryWithMember(Call call) => Categories(call, true);

        [Route("PaymentService.aspx", "listbiller")]
        [Route("PaymentService.aspx", "listbillerbycategory")]
        static object ListBiller(Call call)
        {
            string name = call["billername"];
            return BillerList(Billers(call).Where(b => b["Merchant"] == null && InCategory(b, call["billercate"])
                && (string.IsNullOrEmpty(name) || ((string)b["NameEN"] + " " + (string)b["NameTH"]).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)));
        }

        [Route("PaymentService.aspx", "getbillerbybillercode")]
        static object GetBillerByBillerCode(Call call) =>
            BillerEntity(Biller(call, call["billercode"]));

        static JObject Biller(Call call, string billerId) =>
            Billers(call).FirstOrDefault(b => (string)b["BillerID"] == billerId || (string)b["BillerCode"] == billerId)
            ?? throw new BankError("M0301", "Biller " + billerId + " was not found.");

        // A bill's barcode: |<tax id><suffix> CR <ref 1> CR <ref 2> CR <amount in satang>; the app splits it and sends
        // the biller's tax id and suffix, the two references and the amount in baht.
        [Route("PaymentService.aspx", "getbillerbybarcode")]
        static object GetBillerByBarCode(Call call)
        {
            var biller = Billers(call).FirstOrDefault(b => (string)b["TaxId"] == call["taxId"] && (string)b["Suffix"] == call["suffix"])
                ?? throw new BankError("M0301", "No biller has the tax id " + call["taxId"] + " and suffix " + call["suffix"] + ".");
            var entity = BillerEntity(biller);
            entity["CustRef1"] = call["ref1"];
            entity["CustRef2"] = call["ref2"];
            decimal amount = Transfer.Amount(call["amount"]);
            entity["CustAmount"] = amount > 0 ? amount : null;
            entity["IsEditAmount"] = amount <= 0;
            return entity;
        }

        // No biller of the store takes e-donation: the reply says so.
        [Route("MobileService.aspx", "getedonationtransaction")]
        static object GetEdonationTransaction(Call call) => new JObject { ["EDonation"] = false, ["EDonationCate"] = 0 };

        // ---------------------------------------------------------------- bill payment and top-up

        [Route("MobileService.aspx", "PreBillPayment")]
        static object PreBillPayment(Call call)
        {
            if (!string.IsNullOrEmpty(call["tokenid"]))
                throw new BankError("9999", "A payment by token is not served by the stand-in.");
            var biller = Biller(call, call["billercode"]);
            int type = Transfer.Int(call["transactiontype"]);
            var from = Transfer.OwnAccount(call, call["fraccno"]);
            decimal amount = Transfer.Amount(call["amount"]);
            string ref1 = call["ref1"], ref2 = call["ref2"];
            if (string.IsNullOrWhiteSpace(ref1))
                throw new BankError("M0302", "The " + ((string)biller["Ref1Eng"] ?? "reference 1") + " is missing.");
            if (biller["Ref2Eng"] != null && !string.IsNullOrEmpty((string)biller["Ref2Eng"]) && string.IsNullOrWhiteSpace(ref2))
                throw new BankError("M0302", "The " + (string)biller["Ref2Eng"] + " is missing.");
            if (biller["AmtMin"] != null && amount < (decimal)biller["AmtMin"] || biller["AmtMax"] != null && amount > (decimal)biller["AmtMax"])
                throw new BankError("M0303", "The amount must be from " + (decimal)biller["AmtMin"] + " to " + (decimal)biller["AmtMax"] + " THB.");
            return Prepare(call, type, from, biller, amount, ref1, ref2, call["ref3"], call["memo"]);
        }

        /// <summary>The preview of a payment to a biller (bill, top-up, merchant): kept for ConfirmBillPayment and BillPayment.</summary>
        static JObject Prepare(Call call, int type, JObject from, JObject biller, decimal amount, string ref1, string ref2, string ref3, string memo, JObject pendingExtra = null)
        {
            decimal fee = (decimal?)biller["Fee"] ?? 0;
            Transfer.CheckAmount(call, from, amount, fee, type);
            var (fromNameEN, fromNameTH) = Transfer.Names(call.Customer);
            var reply = new JObject
            {
                ["TransactionType"] = type,
                ["RefNo"] = Transfer.NewRefNo(),
                ["Amount"] = amount,
                ["TransferFee"] = fee,
                ["FrAccNo"] = from["AccountNo"],
                ["FrAccNameEN"] = fromNameEN,
                ["FrAccNameTH"] = fromNameTH,
                ["FrLedgerBal"] = from["Balance"],
                ["ToAccNo"] = biller["AccountNo"],
                ["ToAccNameEN"] = biller["NameEN"],
                ["ToAccNameTH"] = biller["NameTH"],
                ["BillerCode"] = biller["BillerID"],
                ["BillerNameEng"] = biller["NameEN"],
                ["BillerNameThai"] = biller["NameTH"],
                ["Ref1"] = ref1,
                ["Ref2"] = ref2,
                ["Ref3"] = ref3,
                ["Ref1Text"] = biller["Ref1Eng"],
                ["Ref2Text"] = biller["Ref2Eng"],
                ["TaxID"] = biller["TaxId"],
                ["TranDateTime"] = DateTime.Now.ToString("s"),
                ["RecurringType"] = 1,
                ["Memo"] = memo,
            };
            var pending = new JObject { ["Reply"] = reply, ["From"] = from["AccountNo"], ["Biller"] = biller["BillerID"] };
            if (pendingExtra != null)
                pending.Merge(pendingExtra);
            call.Session.Pending["payment"] = pending;
            return reply;
        }

        // The OTP step of a payment: the code goes by SMS to the customer's mobile number.
        [Route("MobileService.aspx", "ConfirmBillPayment")]
        static object ConfirmBillPayment(Call call) => SendOtp(call, "payment");

        static object SendOtp(Call call, string job)
        {
            var reply = (JObject)Transfer.Pending(call, job, null)["Reply"].DeepClone();
            reply["ConfirmFlow"] = 0;
            reply["OTPRef"] = call.SendOtp((string)call.Customer["MobileNo"]);
            return reply;
        }

        [Route("MobileService.aspx", "BillPayment")]
        static object BillPayment(Call call) => Pay(call, "payment", call["refno"]);

        /// <summary>Checks the OTP, debits the amount and the fee, credits the biller and records the payment.</summary>
        static JObject Pay(Call call, string job, string refNo)
        {
            var pending = Transfer.Pending(call, job, refNo);
            if (!call.CheckOtp(call["otprefno"], call["otppassword"]))
                throw new BankError("M0105", "The OTP is not correct.");
            var reply = (JObject)pending["Reply"].DeepClone();
            var from = call.Bank.Account((string)pending["From"]);
            var biller = Biller(call, (string)pending["Biller"]);
            decimal amount = (decimal)reply["Amount"], fee = (decimal)reply["TransferFee"];
            int type = (int)reply["TransactionType"];
            Transfer.CheckAmount(call, from, amount, fee, type);

            string what = type == Transfer.MobileTopup ? "Top-up " : "Payment to ";
            call.Bank.Post(from, -amount, what + (string)biller["NameEN"] + " ref " + (string)reply["Ref1"]);
            if (fee > 0)
                call.Bank.Post(from, -fee, "Payment fee");
            biller["Collected"] = ((decimal?)biller["Collected"] ?? 0) + amount;
            reply["ReceiptNo"] = reply["RefNo"];
            Transfer.Finish(call, reply, from, type, null, amount, fee, (string)reply["Memo"], new JObject
            {
                ["BillerCode"] = biller["BillerID"], ["ToName"] = biller["NameEN"], ["Ref1"] = reply["Ref1"], ["Ref2"] = reply["Ref2"]
            });
            call.Session.Pending.Remove(job);
            return reply;
        }

        // ---------------------------------------------------------------- cardless ATM withdrawal

        static JObject Atm(Call call) => call.Bank.Data["mobileAtATM"] as JObject ?? new JObject();

        [Route("MobileService.aspx", "getselectamountmobileatatm")]
        static object AtmAmounts(Call call) => new JObject { ["Result"] = true, ["ResultValue"] = Atm(call)["Amounts"] };

        [Route("MobileService.aspx", "getmaxamountmobileatatm")]
        static object AtmMaxAmount(Call call) => new JObject { ["Result"] = true, ["ResultValue"] = ((decimal?)Atm(call)["MaxAmount"])?.ToString("0", CultureInfo.InvariantCulture) };

        [Route("MobileService.aspx", "premobileatatm")]
        static object PreMobileAtATM(Call call)
        {
            var from = Transfer.OwnAccount(call, call["fraccno"]);
            decimal amount = Transfer.Amount(call["amount"]), max = (decimal?)Atm(call)["MaxAmount"] ?? 0, fee = (decimal?)Atm(call)["Fee"] ?? 0;
            if (amount % 100 != 0 || amount > max)
                throw new BankError("M0401", "A cardless withdrawal is in hundreds of baht, up to " + max.ToString("N0", CultureInfo.InvariantCulture) + " THB.");
            Transfer.CheckAmount(call, from, amount, fee, Transfer.MobileAtATM);
            var (nameEN, nameTH) = Transfer.Names(call.Customer);
            var reply = new JObject
            {
                ["TransactionType"] = Transfer.MobileAtATM,
                ["RefNo"] = Transfer.NewRefNo(),
                ["Amount"] = amount,
                ["TransferFee"] = fee,
                ["FrAccNo"] = from["AccountNo"],
                ["FrAccNameEN"] = nameEN,
                ["FrAccNameTH"] = nameTH,
                ["FrLedgerBal"] = from["Balance"],
                ["ToAccNo"] = "",
                ["TranDateTime"] = DateTime.Now.ToString("s"),
                ["RecurringType"] = 1,
                ["Memo"] = call["memo"],
            };
            call.Session.Pending["atm"] = new JObject { ["Reply"] = reply, ["From"] = from["AccountNo"] };
            return reply;
        }

        [Route("MobileService.aspx", "confirmmobileatatm")]
        static object ConfirmMobileAtATM(Call call) => SendOtp(call, "atm");

        // The withdrawal: the amount (and fee) is held from the balance, the code goes to the customer's mobile by
        // SMS, the reference and the time it is valid come back for the result page (Ref2, Ref4 minutes, Ref5 seconds).
        [Route("MobileService.aspx", "mobileatatm")]
        static object MobileAtATM(Call call)
        {
            var pending = Transfer.Pending(call, "atm", null);
            if (!string.IsNullOrEmpty(call["otppassword"]) && !call.CheckOtp(call["otprefno"], call["otppassword"]))
                throw new BankError("M0105", "The OTP is not correct.");
            var reply = (JObject)pending["Reply"].DeepClone();
            var from = call.Bank.Account((string)pending["From"]);
            decimal amount = (decimal)reply["Amount"], fee = (decimal)reply["TransferFee"];
            Transfer.CheckAmount(call, from, amount, fee, Transfer.MobileAtATM);

            int minutes = (int?)Atm(call)["ValidMinutes"] ?? 15;
            string code = System.Security.Cryptography.RandomNumberGenerator.GetInt32(1000000).ToString("D6");
            string reference = Gateway.RandomText(6).ToUpperInvariant();
            call.Bank.Post(from, -amount, "Cardless withdrawal held, ref " + reference);
            if (fee > 0)
                call.Bank.Post(from, -fee, "Cardless withdrawal fee");
            call.Bank.List("cardlessWithdrawals").Add(new JObject
            {
                ["CustomerID"] = call.Customer["CustomerID"], ["AccountNo"] = from["AccountNo"], ["Amount"] = amount, ["Code"] = code,
                ["Reference"] = reference, ["Expires"] = DateTime.Now.AddMinutes(minutes).ToString("s"), ["Status"] = "Held",
            });
            call.Print($"SMS to {call.Customer["MobileNo"]}: cardless withdrawal code {code} (ref {reference}), {amount:N2} THB, valid {minutes} min");
            reply["Ref1"] = reference;
            reply["Ref2"] = reference;
            reply["Ref4"] = minutes.ToString(CultureInfo.InvariantCulture);
            reply["Ref5"] = (minutes * 60).ToString(CultureInfo.InvariantCulture);
            Transfer.Finish(call, reply, from, Transfer.MobileAtATM, null, amount, fee, (string)reply["Memo"], new JObject { ["Reference"] = reference, ["Status"] = "Held" });
            call.Session.Pending.Remove("atm");
            return reply;
        }
    }
}
