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
    public static class Payments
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

        // Whether the biller of that tax id and suffix takes e-donation (the store's billers say so, with the consent the
        // app asks): the donor's citizen id is the donation's Ref2 when the customer agrees.
        [Route("MobileService.aspx", "getedonationtransaction")]
        static object GetEdonationTransaction(Call call)
        {
            var biller = Billers(call).FirstOrDefault(b => (string)b["TaxId"] + (string)b["Suffix"] == call["taxid"]);
            if ((bool?)biller?["EDonation"] != true)
                return new JObject { ["EDonation"] = false, ["EDonationCate"] = 0 };
            return new JObject
            {
                ["EDonation"] = true, ["EDonationCate"] = biller["EDonationCate"], ["EDonationAlertMsg"] = biller["EDonationAlertMsg"],
                ["Ref2"] = call.Customer["CitizenID"], ["EAIBillerServiceType"] = biller["EAIBillerServiceType"],
            };
        }

        // ---------------------------------------------------------------- bill payment and top-up

        [Route("MobileService.aspx", "PreBillPayment")]
        static object PreBillPayment(Call call)
        {
            if (Transfer.Int(call["transactiontype"]) == Insurance.TravelInsurance)
                return Insurance.PreBillPayment(call);   // a travel insurance premium, paid to the insurer
            if (!string.IsNullOrEmpty(call["tokenid"]))
                throw new BankError("9999", "A payment by token is not served by the stand-in.");
            var biller = Biller(call, call["billercode"]);
            int type = Transfer.Int(call["transactiontype"]);
            var from = Transfer.OwnAccount(call, call["fraccno"]);
            decimal amount = Transfer.Amount(call["amount"]);
            string ref1 = call["ref1"], ref2 = call["ref2"];
            if (string.IsNullOrWhiteSpace(ref1))
                throw new BankError("M0302", "The " + ((string)biller["Ref1Eng"] ?? "reference 1") + " is missing.");
            if ((bool?)biller["Ref1UseMobileFormat"] == true && !System.Text.RegularExpressions.Regex.IsMatch(ref1 = ref1.Replace("-", ""), "^0[0-9]{9}$"))
                throw new BankError("M0302", "The " + (string)biller["Ref1Eng"] + " " + ref1 + " is not a mobile number.");
            if (biller["Ref2Eng"] != null && !string.IsNullOrEmpty((string)biller["Ref2Eng"]) && string.IsNullOrWhiteSpace(ref2))
                throw new BankError("M0302", "The " + (string)biller["Ref2Eng"] + " is missing.");
            if (biller["AmtMin"] != null && amount < (decimal)biller["AmtMin"] || biller["AmtMax"] != null && amount > (decimal)biller["AmtMax"])
                throw new BankError("M0303", "The amount must be from " + (decimal)biller["AmtMin"] + " to " + (decimal)biller["AmtMax"] + " THB.");
            if ((bool?)biller["CreditCard"] == true)
                Card(call, ref1);
            return Prepare(call, type, from, biller, amount, ref1, ref2, call["ref3"], call["memo"]);
        }

        /// <summary>
        /// The preview of a payment to a biller (bill, top-up, merchant, the bank's card), within the balance and the
        /// customer's daily bill payment limit: kept for ConfirmBillPayment and BillPayment.
        /// </summary>
        static JObject Prepare(Call call, int type, JObject from, JObject biller, decimal amount, string ref1, string ref2, string ref3, string memo, JObject pendingExtra = null)
        {
            decimal fee = (decimal?)biller["Fee"] ?? 0;
            Transfer.CheckAmount(call, from, amount, fee, type);
            if (LimitKind(call, biller, ref1) == Limits.BillPay)
                Limits.Check(call, (string)call.Customer["CustomerID"], amount, Limits.BillPay);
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
                ["EAIBillerServiceType"] = biller["EAIBillerServiceType"],
                ["TranDateTime"] = DateTime.Now.ToString("s"),
                ["RecurringType"] = 1,
                ["Memo"] = memo,
            };
            Schedules.Dates(call, reply);
            var pending = new JObject { ["Reply"] = reply, ["From"] = from["AccountNo"], ["Biller"] = biller["BillerID"] };
            if (pendingExtra != null)
                pending.Merge(pendingExtra);
            call.Session.Pending["payment"] = pending;
            return reply;
        }

        // The OTP step of a payment: the code goes by SMS to the customer's mobile number (a marketplace order's: the PIN).
        [Route("MobileService.aspx", "ConfirmBillPayment")]
        static object ConfirmBillPayment(Call call)
        {
            var pending = Transfer.Pending(call, "payment", null);
            return pending["MKPToken"] != null ? Marketplace.Confirm(pending) : SendOtp(call, "payment");
        }

        static object SendOtp(Call call, string job)
        {
            var reply = (JObject)Transfer.Pending(call, job, null)["Reply"].DeepClone();
            reply["ConfirmFlow"] = 0;
            reply["OTPRef"] = call.SendOtp((string)call.Customer["MobileNo"]);
            return reply;
        }

        [Route("MobileService.aspx", "BillPayment")]
        static object BillPayment(Call call) =>
            call.Session != null && call.Session.Pending.TryGetValue("payment", out var p) && ((JObject)p)["TravelInsurance"] != null ? Insurance.Pay(call) : Pay(call, "payment", call["refno"]);

        /// <summary>
        /// Checks the OTP, the balance and the limit again, debits the amount and the fee, credits the biller (and the
        /// card paid to the bank's card biller) and records the payment with the limit it counts against.
        /// </summary>
        static JObject Pay(Call call, string job, string refNo)
        {
            var pending = Transfer.Pending(call, job, refNo);
            if (!call.CheckOtp(call["otprefno"], call["otppassword"]))
                throw new BankError("M0105", "The OTP is not correct.");
            var reply = (JObject)pending["Reply"].DeepClone();
            if (Schedules.Store(call, reply, job))
                return reply;
            var from = call.Bank.Account((string)pending["From"]);
            var biller = Biller(call, (string)pending["Biller"]);
            decimal amount = (decimal)reply["Amount"], fee = (decimal)reply["TransferFee"];
            int type = (int)reply["TransactionType"];
            Transfer.CheckAmount(call, from, amount, fee, type);
            string limit = LimitKind(call, biller, (string)reply["Ref1"]);
            if (limit == Limits.BillPay)
                Limits.Check(call, (string)call.Customer["CustomerID"], amount, Limits.BillPay);

            string what = type == Transfer.MobileTopup ? "Top-up " : "Payment to ";
            call.Bank.Post(from, -amount, what + (string)biller["NameEN"] + " ref " + (string)reply["Ref1"]);
            if (fee > 0)
                call.Bank.Post(from, -fee, "Payment fee");
            biller["Collected"] = ((decimal?)biller["Collected"] ?? 0) + amount;
            if ((bool?)biller["CreditCard"] == true)
                PayCard(call, Card(call, (string)reply["Ref1"]), amount, (string)from["AccountNo"]);
            reply["ReceiptNo"] = reply["RefNo"];
            var record = new JObject
            {
                ["BillerCode"] = biller["BillerID"], ["ToName"] = biller["NameEN"], ["Ref1"] = reply["Ref1"], ["Ref2"] = reply["Ref2"], ["LimitKind"] = limit
            };
            if ((bool?)biller["EDonation"] == true)
                record["EDonation"] = true;   // the e-donation history lists it
            Transfer.Finish(call, reply, from, type, null, amount, fee, (string)reply["Memo"], record);
            call.Session.Pending.Remove(job);
            return reply;
        }

        /// <summary>
        /// The daily limit a payment to the biller counts against: the bill payment limit, but none for the customer's
        /// own card paid through the bank's card biller (money between the customer's own accounts).
        /// </summary>
        static string LimitKind(Call call, JObject biller, string ref1) =>
            (bool?)biller["CreditCard"] == true && (string)call.Bank.Account(ref1)?["CustomerID"] == (string)call.Customer["CustomerID"] ? "own" : Limits.BillPay;

        /// <summary>A credit card of the bank, by the number a payment to the bank's card biller names as its Ref1.</summary>
        static JObject Card(Call call, string cardNo)
        {
            var card = call.Bank.Account(cardNo);
            return (string)card?["AccountType"] == "CreditCard" ? card : throw new BankError("M0302", "The card " + cardNo + " is not a credit card of the bank.");
        }

        /// <summary>
        /// The card side of a payment to the bank's card biller: the card owes that much less (its balance, and the
        /// latest statement's total and minimum payment, as far as they go).
        /// </summary>
        static void PayCard(Call call, JObject card, decimal amount, string fromAccNo)
        {
            call.Bank.Post(card, amount, "Payment from " + fromAccNo);
            var bill = call.Bank.List("creditCardBills").OfType<JObject>().Where(b => (string)b["AccountNo"] == (string)card["AccountNo"])
                .OrderByDescending(b => (string)b["StmDate"], StringComparer.Ordinal).FirstOrDefault();
            foreach (var owed in new[] { bill, card })
                foreach (string name in new[] { "Total", "MinimumPayment" })
                    if (owed?[name] != null)
                        owed[name] = Math.Max(0m, (decimal)owed[name] - amount);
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

        // ---------------------------------------------------------------- own QR for a shop to scan (B scan C)

        static JObject Token(Call call, string tokenId, string keyVerify) =>
            call.Bank.List("bscancTokens").OfType<JObject>().FirstOrDefault(t => (string)t["TokenID"] == tokenId && (keyVerify == null || (string)t["KeyVerify"] == keyVerify))
            ?? throw new BankError("M0502", "The payment code " + tokenId + " was not found.");

        [Route("PaymentService.aspx", "checkaccepttermbscanc")]
        static object CheckAcceptTermBScanC(Call call) =>
            new JObject { ["Result"] = call.Bank.List("bscancTerms").Any(c => (string)c == (string)call.Customer["CustomerID"]) };

        [Route("PaymentService.aspx", "addaccepttermbscanc")]
        static object AddAcceptTermBScanC(Call call)
        {
            call.Bank.List("bscancTerms").Add((string)call.Customer["CustomerID"]);
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }

        // A one-time payment code for the account: the QR and the barcode that the page shows, valid three minutes.
        [Route("PaymentService.aspx", "generateqrbscancimage")]
        static object GenerateQRBScanCImage(Call call)
        {
            var account = AccountById(call, call["accountid"]);
            string token = "20" + string.Concat(Enumerable.Range(0, 16).Select(_ => System.Security.Cryptography.RandomNumberGenerator.GetInt32(10)));
            var entry = new JObject
            {
                ["TokenID"] = token, ["KeyVerify"] = Gateway.RandomText(16), ["CustID"] = call.Customer["CustomerID"], ["FrAccountNo"] = account["AccountNo"],
                ["ExpiryDate"] = DateTime.Now.AddMinutes(3).ToString("s"), ["PaymentStatus"] = 1,
            };
            call.Bank.List("bscancTokens").Add(entry);
            call.Bank.Save();
            call.Print($"payment code {token} for account {account["AccountNo"]} (a shop's POS: {Gateway.Address}MerchantPOS/ScanCustomerQR?token={token}&billerid=<tax id+suffix>&amount=<THB>&ref1=<order>)");
            var reply = (JObject)entry.DeepClone();
            reply["RequestGenerate"] = DateTime.Now.ToString("s");
            reply["QRImageValue"] = Png(token);
            reply["BarCodeImageValue"] = Png(token, ZXing.BarcodeFormat.CODE_128, 480, 120);
            reply["QrBarcodeExpiredMsg"] = "The payment code has expired.";
            return reply;
        }

        /// <summary>
        /// The shop's POS scans the customer's payment code: a plain call from the shop's side (no session), naming
        /// the shop (its tax id and suffix), the amount and its order reference. The app then sees the code as scanned.
        /// </summary>
        [Route("/MerchantPOS/ScanCustomerQR")]
        static object MerchantScansCustomer(Call call)
        {
            var token = Token(call, call["token"], null);
            string billerId = call["billerid"];
            var shop = Billers(call).FirstOrDefault(b => (string)b["TaxId"] + (string)b["Suffix"] == billerId)
                ?? throw new BankError("M0301", "Shop " + billerId + " was not found.");
            if ((int)token["PaymentStatus"] != 1 || DateTime.Parse((string)token["ExpiryDate"], CultureInfo.InvariantCulture) < DateTime.Now)
                throw new BankError("M0503", "The payment code " + (string)token["TokenID"] + " can no longer be used.");
            token["PaymentStatus"] = 2;
            token["MerchantBillerID"] = billerId;
            token["BillerNameEN"] = shop["NameEN"];
            token["BillerNameTH"] = shop["NameTH"];
            token["TotalAmount"] = Transfer.Amount(call["amount"]);
            token["Reference1"] = call["ref1"];
            call.Bank.Save();
            return new JObject { ["Result"] = true, ["ResultValue"] = token["TokenID"] };
        }

        [Route("PaymentService.aspx", "checktokenstatusverify")]
        static object CheckTokenStatusVerify(Call call)
        {
            _ = call.Customer;
            var reply = (JObject)Token(call, call["tokenid"], call["keyverify"]).DeepClone();
            reply.Remove("Paid");
            return reply;
        }

        [Route("PaymentService.aspx", "bscancprepayment")]
        static object BScanCPrePayment(Call call)
        {
            var token = Token(call, call["tokenid"], call["keyverify"]);
            if ((int)token["PaymentStatus"] != 2)
                throw new BankError("M0503", "No shop has scanned the payment code " + (string)token["TokenID"] + ".");
            var shop = Billers(call).First(b => (string)b["TaxId"] + (string)b["Suffix"] == (string)token["MerchantBillerID"]);
            var from = Transfer.OwnAccount(call, (string)token["FrAccountNo"]);
            var reply = Prepare(call, Transfer.BScanCPay, from, shop, (decimal)token["TotalAmount"], (string)token["Reference1"], null, null, null,
                new JObject { ["Token"] = token["TokenID"] });
            reply["ToAccNo"] = token["MerchantBillerID"];
            reply["RTPReferenceID"] = token["TokenID"];
            reply["TokenIDFBPay"] = token["KeyVerify"];
            return reply;
        }

        [Route("PaymentService.aspx", "bscancconfirmpayment")]
        static object BScanCConfirmPayment(Call call)
        {
            var pending = Transfer.Pending(call, "payment", null);
            if ((string)pending["Token"] != call["tokenid"])
                throw new BankError("M0207", "There is no payment of the code " + call["tokenid"] + " waiting to be confirmed.");
            return new JObject { ["Result"] = true, ["ConfirmFlow"] = 0, ["ResultID"] = call.SendOtp((string)call.Customer["MobileNo"]), ["ResultValue"] = call["keyverify"] };
        }

        [Route("PaymentService.aspx", "bscancpayment")]
        static object BScanCPayment(Call call)
        {
            var token = Token(call, call["tokenid"], call["keyverify"]);
            var reply = Pay(call, "payment", null);
            token["PaymentStatus"] = 3;
            call.Bank.Save();
            return reply;
        }

        [Route("PaymentService.aspx", "canceltokenqr")]
        static object CancelTokenQR(Call call)
        {
            _ = call.Customer;
            var token = Token(call, call["tokenid"], call["keyverify"]);
            if ((int)token["PaymentStatus"] < 3)
                token["PaymentStatus"] = 4;
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }

        /// <summary>One of the customer's accounts by the AccID that the account lists gave it (Accounts.Entity: its place in the store).</summary>
        static JObject AccountById(Call call, string accId)
        {
            var mine = Accounts.Own(call).ToList();
            return mine.FirstOrDefault(a => (call.Bank.List("accounts").IndexOf(a) + 1).ToString() == accId) ?? mine.FirstOrDefault(a => (string)a["AccountNo"] == accId)
                ?? throw new BankError("M0202", "Account " + accId + " is not one of your accounts.");
        }

        // ---------------------------------------------------------------- bill alerts

        static JObject BillAlert(Call call, string reference)
        {
            var alert = call.Bank.Find("billAlerts", "RTPReferenceID", reference);
            if (alert == null || (string)alert["CustomerID"] != (string)call.Customer["CustomerID"])
                throw new BankError("M0601", "Bill alert " + reference + " was not found.");
            return alert;
        }

        static readonly string[] AlertStatuses = { "Pending", "Success", "Cancelled", "Expire" };

        /// <summary>
        /// A bill alert: first (no amount) its bill, as the app reads it (the customer's account that pays on the From
        /// side, the biller on the To side); then, with the amount the customer pays, the preview kept for the OTP and
        /// the payment. A paid, cancelled or expired alert answers with its status.
        /// </summary>
        [Route("BillAlertService.aspx", "prepaymentbillalert")]
        static object PrePaymentBillAlert(Call call)
        {
            var alert = BillAlert(call, call["rtpreferenceid"]);
            var biller = Biller(call, (string)alert["BillerID"]);
            var account = Transfer.OwnAccount(call, (string)alert["AccountNo"]);
            int status = Array.IndexOf(AlertStatuses, (string)alert["Status"]);
            var (nameEN, nameTH) = Transfer.Names(call.Customer);
            decimal requested = (decimal)alert["Amount"];
            var bill = new JObject
            {
                ["TransactionType"] = Transfer.BillAlertPayment, ["RTPReferenceID"] = alert["RTPReferenceID"], ["BillAlertStatus"] = status,
                ["FrAccNo"] = account["AccountNo"], ["FrAccNameEN"] = nameEN, ["FrAccNameTH"] = nameTH, ["FrLedgerBal"] = account["Balance"],
                ["ToAccNo"] = biller["AccountNo"], ["ToAccNameEN"] = biller["NameEN"], ["ToAccNameTH"] = biller["NameTH"],
                ["Amount"] = alert["PaidAmount"] ?? requested, ["RequestAmount"] = requested, ["TransferFee"] = (decimal?)biller["Fee"] ?? 0, ["IsFixAmount"] = (bool?)alert["IsFixAmount"] ?? true,
                ["DueDate"] = alert["DueDate"], ["Ref1"] = alert["Ref1"], ["Ref2"] = alert["Ref2"], ["RefNo"] = alert["RefNo"],
                ["BillerCode"] = biller["BillerID"], ["TranDateTime"] = alert["PaidDate"] ?? DateTime.Now.ToString("s"), ["RecurringType"] = 1,
            };
            if (status != 0)
            {
                bill["ErrorCode"] = "M0602";
                bill["ErrorMessage"] = "This bill alert is " + new[] { "", "paid", "cancelled", "expired" }[status] + ".";
                return bill;
            }
            if (string.IsNullOrEmpty(call["amount"]))
                return bill;
            decimal amount = Transfer.Amount(call["amount"].Replace(",", ""));
            if (bill["IsFixAmount"].Value<bool>() && amount != requested)
                throw new BankError("M0603", "This bill is paid in full: " + requested.ToString("N2", CultureInfo.InvariantCulture) + " THB.");
            var reply = Prepare(call, Transfer.BillAlertPayment, account, biller, amount, (string)alert["Ref1"], (string)alert["Ref2"], null, call["memo"],
                new JObject { ["Alert"] = alert["RTPReferenceID"] });
            foreach (string name in new[] { "RTPReferenceID", "RequestAmount", "DueDate", "IsFixAmount" })
                reply[name] = bill[name];
            reply["BillAlertStatus"] = 0;
            return reply;
        }

        [Route("BillAlertService.aspx", "confirmpaymentbillalert")]
        static object ConfirmPaymentBillAlert(Call call) => SendOtp(call, "payment");

        [Route("BillAlertService.aspx", "paymentbillalert")]
        static object PaymentBillAlert(Call call)
        {
            var pending = Transfer.Pending(call, "payment", call["refno"]);
            var alert = BillAlert(call, (string)pending["Alert"]);
            var reply = Pay(call, "payment", call["refno"]);
            alert["Status"] = "Success";
            alert["PaidAmount"] = reply["Amount"];
            alert["PaidDate"] = reply["TranDateTime"];
            alert["RefNo"] = reply["RefNo"];
            reply["BillAlertStatus"] = 1;
            call.Bank.Save();
            return reply;
        }

        // ---------------------------------------------------------------- QR: scan to pay, own QR

        /// <summary>
        /// Reads a Thai QR payment code (EMVCo: id, two-digit length, value; tag 63 the CRC-16/CCITT of all that
        /// comes before it, "6304" included): tag 29 a PromptPay transfer (01 mobile as 0066..., 02 citizen id),
        /// tag 30 a payment to a biller (01 its tax id and suffix, 02/03 the references), tag 54 the amount.
        /// </summary>
        [Route("SessionThreadService.aspx", "verifyqrc")]
        static object VerifyQRC(Call call)
        {
            string qr = (call["qrcvalue"] ?? "").Trim();
            var tags = Tlv(qr);
            if (tags == null || !tags.TryGetValue("63", out string crc) || !qr.EndsWith(crc) || Crc(qr.Substring(0, qr.Length - 4)) != crc)
                throw new BankError("M0501", "This QR code is not a Thai QR payment code.");
            decimal? amount = tags.TryGetValue("54", out string a) ? Transfer.Amount(a) : null;
            var reply = new JObject
            {
                ["QRCScanValue"] = qr,
                ["Amount"] = amount,
                ["IsFixAmount"] = amount != null,
                ["TranDateTime"] = DateTime.Now.ToString("s"),
            };
            if (tags.TryGetValue("30", out string bill))
            {
                var sub = Tlv(bill) ?? new Dictionary<string, string>();
                string billerId = sub.GetValueOrDefault("01", "");
                var biller = Billers(call).FirstOrDefault(b => (string)b["TaxId"] + (string)b["Suffix"] == billerId)
                    ?? throw new BankError("M0301", "The shop of this QR code (" + billerId + ") was not found.");
                reply["TransactionType"] = Transfer.ScanToPay;
                reply["ToAccNo"] = billerId;
                reply["ToAccNameEN"] = biller["NameEN"];
                reply["ToAccNameTH"] = biller["NameTH"];
                reply["BillerCode"] = biller["BillerID"];
                reply["Ref1"] = sub.GetValueOrDefault("02");
                reply["Ref2"] = sub.GetValueOrDefault("03");
            }
            else if (tags.TryGetValue("29", out string transfer))
            {
                var sub = Tlv(transfer) ?? new Dictionary<string, string>();
                bool mobile = sub.ContainsKey("01");
                string id = mobile ? "0" + sub["01"].Substring(Math.Min(4, sub["01"].Length)) : sub.GetValueOrDefault("02", "");
                var proxy = call.Bank.Find("promptPay", "ProxyID", id) ?? throw new BankError("M0203", "PromptPay " + id + " is not registered.");
                var (nameEN, nameTH) = Transfer.Names(call.Bank.Customer((string)proxy["CustomerID"]));
                reply["TransactionType"] = mobile ? Transfer.TransferP2PMobile : Transfer.TransferP2PCitizen;
                reply["ToAccNo"] = id;
                reply["ToAccNameEN"] = (string)proxy["NameEN"] ?? nameEN;
                reply["ToAccNameTH"] = (string)proxy["NameTH"] ?? nameTH;
            }
            else
                throw new BankError("M0501", "This QR code is not a Thai QR payment code.");
            return reply;
        }

        [Route("PaymentService.aspx", "scantopay")]
        static object ScanToPayment(Call call)
        {
            string billerId = call["toaccno"];
            var biller = Billers(call).FirstOrDefault(b => (string)b["TaxId"] + (string)b["Suffix"] == billerId)
                ?? throw new BankError("M0301", "The shop " + billerId + " was not found.");
            var from = Transfer.OwnAccount(call, call["fraccno"]);
            var reply = Prepare(call, Transfer.ScanToPay, from, biller, Transfer.Amount(call["amount"]), call["ref1"], call["ref2"], call["ref3"], null);
            reply["ToAccNo"] = billerId;   // the shop as the QR names it (the page sends it back when it asks again)
            return reply;
        }

        // The customer's PromptPay ids (the store's "promptPay" registry), for the QR that others scan to pay them.
        [Route("MobileService.aspx", "listpromptpayaccountforgenerateqrc")]
        static object ListMyPromptPay(Call call)
        {
            var mine = call.Bank.List("promptPay").OfType<JObject>().Where(p => (string)p["CustomerID"] == (string)call.Customer["CustomerID"]).ToList();
            if (mine.Count == 0)
                throw new BankError("M0302", "You have no PromptPay registered yet.");
            return new JObject { ["PromptPays"] = new JArray(mine.Select(p => new JObject
            {
                ["PromptPayID"] = p["ProxyID"], ["PromptPayType"] = (string)p["ProxyType"] == "MSISDN" ? 2 : 1,
                ["AccountNo"] = p["AccountNo"], ["BankCode"] = (string)p["BankCode"] ?? Transfer.OwnBankCode,
            })) };
        }

        [Route("MobileService.aspx", "generateqrcvaluestring")]
        static object GenerateQRCValueString(Call call)
        {
            string id = (call["promptpayid"] ?? "").Replace("-", "").Replace(" ", "");
            var proxy = call.Bank.Find("promptPay", "ProxyID", id);
            if (proxy == null || (string)proxy["CustomerID"] != (string)call.Customer["CustomerID"])
                throw new BankError("M0203", "PromptPay " + id + " is not registered to you.");
            decimal? amount = string.IsNullOrEmpty(call["amount"]) ? null : Transfer.Amount(call["amount"]);
            string qr = PromptPayQr(id, amount);
            call.Session.Pending["myqr"] = qr;
            var (nameEN, nameTH) = Transfer.Names(call.Customer);
            return new JObject
            {
                ["FrAccNo"] = proxy["AccountNo"], ["FrAccNameEN"] = nameEN, ["FrAccNameTH"] = nameTH, ["ToAccNo"] = id,
                ["QRCScanValue"] = qr, ["Amount"] = amount, ["IsFixAmount"] = amount != null,
            };
        }

        [Route("MobileService.aspx", "generateqrcimage")]
        static object GenerateQRCImage(Call call) =>
            call.Customer != null && call.Session.Pending.TryGetValue("myqr", out object qr) ? new JObject { ["QRCimagevalue"] = Png((string)qr) }
            : throw new BankError("M0207", "There is no QR code to draw.");

        /// <summary>A PromptPay transfer QR (tag 29) to a mobile number or citizen id, with the amount when one is given.</summary>
        public static string PromptPayQr(string proxyId, decimal? amount)
        {
            string proxy = proxyId.Length == 10 ? Tag("01", "0066" + proxyId.Substring(1)) : Tag("02", proxyId);
            string qr = Tag("00", "01") + Tag("01", amount == null ? "11" : "12") + Tag("29", Tag("00", "A000000677010111") + proxy)
                + Tag("53", "764") + (amount == null ? "" : Tag("54", amount.Value.ToString("0.00", CultureInfo.InvariantCulture))) + Tag("58", "TH") + "6304";
            return qr + Crc(qr);
        }

        /// <summary>A merchant's bill-payment QR (tag 30) with its tax id and suffix, a reference and the amount.</summary>
        public static string MerchantQr(string billerId, string ref1, decimal? amount)
        {
            string qr = Tag("00", "01") + Tag("01", amount == null ? "11" : "12") + Tag("30", Tag("00", "A000000677010112") + Tag("01", billerId) + Tag("02", ref1))
                + Tag("53", "764") + (amount == null ? "" : Tag("54", amount.Value.ToString("0.00", CultureInfo.InvariantCulture))) + Tag("58", "TH") + "6304";
            return qr + Crc(qr);
        }

        static string Tag(string id, string value) => id + value.Length.ToString("D2") + value;

        static Dictionary<string, string> Tlv(string text)
        {
            var tags = new Dictionary<string, string>();
            for (int i = 0; i < text.Length;)
            {
                if (i + 4 > text.Length || !int.TryParse(text.Substring(i + 2, 2), out int length) || i + 4 + length > text.Length)
                    return null;
                tags[text.Substring(i, 2)] = text.Substring(i + 4, length);
                i += 4 + length;
            }
            return tags;
        }

        /// <summary>CRC-16/CCITT-FALSE (polynomial 0x1021, start 0xFFFF) as four upper-case hex digits.</summary>
        internal static string Crc(string text)
        {
            int crc = 0xFFFF;
            foreach (byte b in Encoding.ASCII.GetBytes(text))
            {
                crc ^= b << 8;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 0x8000) != 0 ? (crc << 1) ^ 0x1021 : crc << 1;
                crc &= 0xFFFF;
            }
            return crc.ToString("X4");
        }

        /// <summary>The QR code (or barcode) of the text as a PNG image (8-bit grey), in base64 as the app decodes it.</summary>
        static string Png(string text, ZXing.BarcodeFormat format = ZXing.BarcodeFormat.QR_CODE, int width = 240, int height = 240)
        {
            var matrix = new ZXing.MultiFormatWriter().encode(text, format, width, height);
            width = matrix.Width;
            height = matrix.Height;
            var raw = new System.IO.MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                    raw.WriteByte(matrix[x, y] ? (byte)0 : (byte)255);
            }
            var idat = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(idat, System.IO.Compression.CompressionLevel.Optimal, true))
                raw.WriteTo(z);
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;   // bit depth; colour type 0 (grey), deflate, no filter method, no interlace
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return Convert.ToBase64String(png.ToArray());
        }

        static void BigEndian(byte[] bytes, int at, int value)
        {
            for (int i = 0; i < 4; i++)
                bytes[at + i] = (byte)(value >> (24 - 8 * i));
        }

        static void Chunk(System.IO.Stream png, string type, byte[] data)
        {
            var length = new byte[4];
            BigEndian(length, 0, data.Length);
            png.Write(length);
            byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(typed);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            var sum = new byte[4];
            BigEndian(sum, 0, (int)~crc);
            png.Write(sum);
        }
    }
}
