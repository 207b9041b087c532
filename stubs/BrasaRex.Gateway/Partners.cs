// The stand-in for the bank's servers: partner payments. MakeAPay (MAP.Service and MAPMobileService.aspx): a
// partner's order, held under its token in "partnerOrders", is shown to the customer who opens the deep link,
// confirmed with an SMS OTP and paid from the customer's account; DirectPay (the account a partner may debit,
// bound with an SMS OTP, kept in "partnerBindings"); the partner terms each customer accepted
// ("partnerConsents"); Facebook pay's customer check; e-payment consent (Authorize.Service) and the deep-link
// fingerprint (DeepLink.Service FindMatchingFingerprint).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Partners
    {
        const string Map = "/MAP.Service/UA/MAP/";

        /// <summary>The order of that token, with its merchant; a token unknown, paid or expired is refused.</summary>
        internal static (JObject order, JObject merchant) Order(Call call, string token, string partner)
        {
            var order = call.Bank.Find("partnerOrders", "TokenId", token);
            if (order == null || (string)order["Partner"] != partner)
                throw new BankError("M9987", "This payment request was not found. Please start again from the merchant.");
            if ((string)order["Status"] != "Pending")
                throw new BankError("M9987", "This payment request has already been " + ((string)order["Status"]).ToLowerInvariant() + ".");
            var merchant = call.Bank.Find("partnerMerchants", "MerchantID", (string)order["MerchantID"]);
            return (order, merchant);
        }

        static bool Accepted(Call call, string customerId, string partner) =>
            customerId != null && call.Bank.List("partnerConsents").OfType<JObject>()
                .Any(c => (string)c["CustomerID"] == customerId && (string)c["Partner"] == partner);

        /// <summary>Keeps the customer's acceptance of the partner's terms (once).</summary>
        internal static void Accept(Call call, string customerId, string partner, string version)
        {
            if (Accepted(call, customerId, partner))
                return;
            call.Bank.List("partnerConsents").Add(new JObject
            {
                ["CustomerID"] = customerId,
                ["Partner"] = partner,
                ["TermsVersion"] = version,
                ["Date"] = DateTime.Now.ToString("s")
            });
            call.Bank.Save();
        }

        static JObject Terms(Call call, string partner)
        {
            var terms = call.Bank.Find("partnerTerms", "Partner", partner) ?? throw new BankError("M0010", "The terms and conditions are not available.");
            return new JObject
            {
                ["Version"] = terms["Version"],
                ["KMAHTMLPathEN"] = terms["PathEN"],
                ["KMAHTMLPathTH"] = terms["PathTH"],
                ["HTMLPathEN"] = terms["PathEN"],
                ["HTMLPathTH"] = terms["PathTH"]
            };
        }

        /// <summary>The merchant's display fields as TransMakeAPayEntity and TransactionEntity name them.</summary>
        static void MerchantFields(JObject entity, JObject merchant)
        {
            entity["BillerNameEng"] = merchant?["NameEN"];
            entity["BillerNameThai"] = merchant?["NameTH"];
            entity["BtnBillerEng"] = merchant?["ButtonEN"];
            entity["BtnBillerThai"] = merchant?["ButtonTH"];
            entity["ShopImageUrl"] = merchant?["ShopImageUrl"];
            entity["SyrorelLogoPath"] = merchant?["LogoPath"];
            entity["CallBackPartnerUrl"] = merchant?["CallBackUrl"];
        }

        /// <summary>
        /// An own, open account of the signed-in customer that the app lists as a paying account (savings, current,
        /// e-Savings, D-Saving); the first one when none is named.
        /// </summary>
        internal static JObject PayingAccount(Call call, string accountNo)
        {
            var own = Accounts.Own(call).Where(a => (string)a["AccountType"] is "Saving" or "Current" or "eSaving" or "DSaving");
            var account = string.IsNullOrEmpty(accountNo) ? own.FirstOrDefault()
                : own.FirstOrDefault(a => (string)a["AccountNo"] == accountNo.Replace("-", ""));
            return account ?? throw new BankError("M0105", "This account cannot be used for the payment.");
        }

        static decimal Available(JObject account) => ((decimal?)account["Balance"] ?? 0) - ((decimal?)account["Held"] ?? 0);

        internal static void CheckBalance(JObject account, decimal amount)
        {
            if (amount <= 0)
                throw new BankError("M0102", "Please enter an amount greater than zero.");
            if (amount > Available(account))
                throw new BankError("M0101", $"The available balance of account {account["AccountNo"]} ({Available(account):N2} THB) is less than the amount ({amount:N2} THB).");
        }

        // ---- MakeAPay ----

        // The partner's order for the token, before sign-in: the merchant, and whether this customer (the
        // device's last user) has accepted the MakeAPay terms.
        [Route(Map + "CheckCustomerMAPExists")]
        static object CheckCustomerMap(Call call)
        {
            var (_, merchant) = Order(call, call["tokenId"], "MAP");
            var customer = string.IsNullOrEmpty(call["custId"]) ? null : call.Bank.Customer(call["custId"]);
            var entity = new JObject
            {
                ["MobileNo"] = customer?["MobileNo"],
                ["IsAcceptTC"] = Accepted(call, (string)customer?["CustomerID"], "MAP")
            };
            MerchantFields(entity, merchant);
            return entity;
        }

        [Route(Map + "GetTermsAndConditions")]
        static object MapTerms(Call call) => Terms(call, "MAP");

        // The MakeAPay terms accepted: kept for the customer, or for the session until the customer signs in
        // (AcceptParkedTerms).
        [Route(Map + "AcceptTerm")]
        static object MapAcceptTerms(Call call)
        {
            Order(call, call["tokenId"], "MAP");
            string version = call["termsVersion"];
            if (string.IsNullOrEmpty(version))
                throw new BankError("M0010", "Please read the terms and conditions.");
            var customer = string.IsNullOrEmpty(call["custId"]) ? null : call.Bank.Customer(call["custId"]);
            if (customer != null)
                Accept(call, (string)customer["CustomerID"], "MAP", version);
            else if (call.Session != null)
                call.Session.Pending["mapTerms"] = version;
            return new { Result = true };
        }

        /// <summary>The sign-in binds the session to the customer: the MakeAPay terms the session accepted before it are the customer's.</summary>
        internal static void AcceptParkedTerms(Call call, string customerId)
        {
            if (call.Session.Pending.TryGetValue("mapTerms", out var version))
                Accept(call, customerId, "MAP", (string)version);
        }

        /// <summary>The order as the payment's TransactionEntity, paid from the account.</summary>
        static JObject Payment(Call call, JObject order, JObject merchant, JObject account, string type)
        {
            var customer = call.Customer;
            var entity = new JObject
            {
                ["TransactionType"] = type,
                ["RecurringType"] = "Now",
                ["FrAccNo"] = account["AccountNo"],
                ["FrAccNameEN"] = $"{customer["FirstNameEN"]} {customer["LastNameEN"]}",
                ["FrAccNameTH"] = $"{customer["FirstNameTH"]} {customer["LastNameTH"]}",
                ["FrLedgerBal"] = account["Balance"],
                ["FrAvailBal"] = Available(account),
                ["FrAccType"] = (string)account["AccountType"] == "Current" ? 2 : 1,
                ["ToAccNo"] = merchant?["AccountNo"],
                ["ToAccNameEN"] = merchant?["NameEN"],
                ["ToAccNameTH"] = merchant?["NameTH"],
                ["ToBankCode"] = merchant?["BankCode"],
                ["BillerCode"] = merchant?["BillerCode"],
                ["MerchantID"] = order["MerchantID"],
                ["Amount"] = order["Amount"],
                ["TransferFee"] = 0m,
                ["Ref1"] = order["Ref1"],
                ["Ref2"] = order["Ref2"],
                ["RefNo"] = order["OrderRefNo"],
                ["OrderRefNo"] = order["OrderRefNo"],
                ["OrderDescription"] = order["Description"],
                ["DueDate"] = order["DueDate"],
                ["TranDateTime"] = DateTime.Now.ToString("s"),
                ["CurrencyCode"] = "THB"
            };
            MerchantFields(entity, merchant);
            return entity;
        }

        // The payment prepared: the order, from the account the customer chose (the first savings or current
        // account when none yet); the amount must be within the account's available balance.
        [Route("MAPMobileService.aspx", "PreBillPayment")]
        static object MapPrepare(Call call)
        {
            _ = call.Customer;
            var (order, merchant) = Order(call, call["tokenid"], "MAP");
            var account = PayingAccount(call, call["fraccno"]);
            var entity = Payment(call, order, merchant, account, "TransferMakeAPay");
            entity["Memo"] = call["memo"];
            // The first call (no account chosen yet) shows the order; the check comes when the customer pays.
            if (!string.IsNullOrEmpty(call["fraccno"]))
                CheckBalance(account, (decimal)order["Amount"]);
            call.Session.Pending["map"] = new JObject { ["TokenId"] = order["TokenId"], ["AccountNo"] = account["AccountNo"], ["Memo"] = call["memo"] };
            return entity;
        }

        // The customer confirms: an OTP goes to the customer's mobile (ConfirmFlow 0, the OTP page).
        [Route("MAPMobileService.aspx", "ConfirmBillPayment")]
        static object MapConfirm(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.TryGetValue("map", out var pending))
                throw new BankError("M0013", "Please start the payment again.");
            var p = (JObject)pending;
            var (order, merchant) = Order(call, (string)p["TokenId"], "MAP");
            var entity = Payment(call, order, merchant, PayingAccount(call, (string)p["AccountNo"]), "TransferMakeAPay");
            entity["ConfirmFlow"] = 0;
            entity["OTPRef"] = call.SendOtp((string)customer["MobileNo"]);
            p["OTPRef"] = entity["OTPRef"];
            return entity;
        }

        // The payment: the OTP checked, the amount debited from the account and the order paid.
        [Route("MAPMobileService.aspx", "BillPayment")]
        static object MapPay(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.TryGetValue("map", out var pending))
                throw new BankError("M0013", "Please start the payment again.");
            var p = (JObject)pending;
            if (!call.CheckOtp(call["otprefno"] ?? (string)p["OTPRef"], call["otppassword"]))
                throw new BankError("M0004", "The OTP is incorrect.");
            var (order, merchant) = Order(call, (string)p["TokenId"], "MAP");
            var account = PayingAccount(call, (string)p["AccountNo"]);
            decimal amount = (decimal)order["Amount"];
            CheckBalance(account, amount);
            call.Bank.Post(account, -amount, $"MakeAPay {merchant?["NameEN"]} {order["OrderRefNo"]}");
            var record = call.Bank.Record(new JObject
            {
                ["CustomerID"] = customer["CustomerID"],
                ["Type"] = "128",   // TransactionType.TransferMakeAPay
                ["FromAccountNo"] = account["AccountNo"],
                ["BillerCode"] = merchant?["BillerCode"],
                ["ToAccountNo"] = merchant?["AccountNo"],
                ["ToAccountName"] = merchant?["NameEN"],
                ["Amount"] = amount,
                ["Fee"] = 0m,
                ["Ref1"] = order["Ref1"],
                ["Ref2"] = order["Ref2"],
                ["Note"] = p["Memo"]
            });
            order["Status"] = "Paid";
            order["PaidBy"] = customer["CustomerID"];
            order["PaidFrom"] = account["AccountNo"];
            order["TransactionID"] = record["TransactionID"];
            order["PaidAt"] = record["Date"];
            call.Bank.Save();
            call.Session.Pending.Remove("map");

            var entity = Payment(call, order, merchant, account, "TransferMakeAPay");
            entity["RefNo"] = record["TransactionID"];
            entity["TranDateTime"] = record["Date"];
            entity["Memo"] = p["Memo"];
            entity["PaymentStatusMAP"] = 1;
            return entity;
        }

        // The merchant's picture for the result page.
        [Route("MAPMobileService.aspx", "getmapshopimage")]
        static object ShopImage(Call call)
        {
            var merchant = call.Bank.List("partnerMerchants").OfType<JObject>().FirstOrDefault(m => (string)m["BillerCode"] == call["billerId"] || (string)m["MerchantID"] == call["billerId"]);
            return new JObject { ["ShopImageUrl"] = merchant?["ShopImageUrl"], ["ImageUrl"] = merchant?["ShopImageUrl"] };
        }

        // ---- Facebook pay: the order behind a token from the Facebook app (the deep link is taken only from a caller
        // signed with Facebook's certificate; see MainActivity) ----

        // The order, and whether the device's customer (by the id hash the app keeps) has accepted the terms.
        [Route("CommonThreadService.aspx", "checkcustomerfbexists")]
        static object CheckCustomerFacebook(Call call)
        {
            var (order, merchant) = Order(call, call["tokenid"], "FacebookPay");
            var customer = string.IsNullOrEmpty(call["custidmd5"]) ? null
                : call.Bank.List("customers").OfType<JObject>().FirstOrDefault(c => Login.CustMd5((string)c["CustomerID"]) == call["custidmd5"]);
            return new JObject
            {
                ["TokenID"] = order["TokenId"],
                ["CustID"] = customer?["CustomerID"],
                ["MobileNo"] = customer?["MobileNo"],
                ["IsAcceptTC"] = Accepted(call, (string)customer?["CustomerID"], "FacebookPay"),
                ["OrderID"] = order["OrderRefNo"],
                ["Reference1"] = order["Ref1"],
                ["TotalAmount"] = order["Amount"],
                ["CurrencyCode"] = "THB",
                ["ShopName"] = merchant?["NameEN"],
                ["ShopImageUrl"] = merchant?["ShopImageUrl"],
                ["CallBackAppUrl"] = merchant?["CallBackUrl"]
            };
        }

        // ---- DirectPay: the account a partner may debit, bound with an SMS OTP ----

        static bool Bound(Call call, string customerId, string merchantId, string accountNo) =>
            call.Bank.List("partnerBindings").OfType<JObject>().Any(b => (string)b["CustomerID"] == customerId
                && (string)b["Partner"] == "DirectPay" && (string)b["MerchantID"] == merchantId && (accountNo == null || (string)b["AccountNo"] == accountNo));

        // The partner's registration request (signed in): the merchant, and whether the customer accepted the
        // DirectPay terms.
        [Route(Map + "CheckCustomerDRPExists")]
        static object CheckCustomerDirectPay(Call call)
        {
            var customer = call.Customer;
            var (_, merchant) = Order(call, call["tokenId"], "DirectPay");
            var entity = new JObject
            {
                ["MobileNo"] = customer["MobileNo"],
                ["IsAcceptTC"] = Accepted(call, (string)customer["CustomerID"], "DirectPay")
            };
            MerchantFields(entity, merchant);
            return entity;
        }

        [Route(Map + "GetTermsAndConditionsDirectPay")]
        static object DirectPayTerms(Call call) => Terms(call, "DirectPay");

        [Route(Map + "AcceptTermDirectPay")]
        static object DirectPayAcceptTerms(Call call)
        {
            var customer = call.Customer;
            Order(call, call["tokenId"], "DirectPay");
            if (string.IsNullOrEmpty(call["termsVersion"]))
                throw new BankError("M0010", "Please read the terms and conditions.");
            Accept(call, (string)customer["CustomerID"], "DirectPay", call["termsVersion"]);
            return new { Result = true };
        }

        // The customer's savings and current accounts, each marked when it is already bound to this partner.
        [Route("MAPMobileService.aspx", "listaccountregisterdirectpay")]
        static object DirectPayAccounts(Call call)
        {
            var customer = call.Customer;
            var (order, _) = Order(call, call["tokenid"], "DirectPay");
            var accounts = Accounts.Own(call).Where(a => (string)a["AccountType"] is "Saving" or "Current").Select(a =>
            {
                var e = Accounts.Entity(call, a);
                e["IsRegistered"] = Bound(call, (string)customer["CustomerID"], (string)order["MerchantID"], (string)a["AccountNo"]);
                return e;
            }).ToList();
            return new JObject { ["Account"] = new JArray(accounts), ["TotalRecord"] = accounts.Count };
        }

        // An OTP for the signed-in customer (the DirectPay registration asks for one); its reference comes back.
        [Route("MAPMobileService.aspx", "getotprefbyusername")]
        static object OtpByUser(Call call) =>
            new { Result = true, ResultValue = call.SendOtp((string)call.Customer["MobileNo"]) };

        [Route("MAPMobileService.aspx", "checkotpbyusername")]
        static object CheckOtpByUser(Call call)
        {
            _ = call.Customer;
            if (!call.CheckOtp(call["refno"], call["otppassword"]))
                throw new BankError("M0004", "The OTP is incorrect.");
            return new { Result = true };
        }

        // The registration: the OTP checked, the account bound to the partner's merchant, the request done.
        [Route("MAPMobileService.aspx", "RegisterDirectPay")]
        static object RegisterDirectPay(Call call)
        {
            var customer = call.Customer;
            var (order, merchant) = Order(call, call["tokenid"], "DirectPay");
            var account = PayingAccount(call, call["AccountNo"]);
            if (!call.CheckOtp(null, call["otpPassword"]))
                throw new BankError("M0004", "The OTP is incorrect.");
            if (Bound(call, (string)customer["CustomerID"], (string)order["MerchantID"], (string)account["AccountNo"]))
                throw new BankError("M0106", $"Account {account["AccountNo"]} is already registered with {merchant?["NameEN"]}.");
            call.Bank.List("partnerBindings").Add(new JObject
            {
                ["CustomerID"] = customer["CustomerID"],
                ["Partner"] = "DirectPay",
                ["MerchantID"] = order["MerchantID"],
                ["AccountNo"] = account["AccountNo"],
                ["TokenId"] = order["TokenId"],
                ["Date"] = DateTime.Now.ToString("s")
            });
            order["Status"] = "Registered";
            order["CustomerID"] = customer["CustomerID"];
            order["AccountNo"] = account["AccountNo"];
            call.Bank.Save();
            return new { Result = true };
        }

        // ---- e-payment consent (Authorize.Service): a partner's request that the customer authorizes with the PIN ----

        const string EPay = "/Authorize.Service/api/";

        // The partner's request of that reference and type (from the deep link, a push or a QR), kept for the
        // session's next steps.
        [Route(EPay + "preepayautherize")]
        static object EPayPrepare(Call call)
        {
            _ = call.Customer;
            var request = call.Body?["RequestEPayment"] as JObject;
            var stored = call.Bank.Find("ePaymentRequests", "RefKey", (string)request?["RefKey"]);
            if (stored == null || (int?)stored["RefType"] != (int?)request?["RefType"])
                throw new BankError("M0701", "This e-payment request was not found. Please start again from the partner's website.");
            if ((string)stored["Status"] != "Pending")
                throw new BankError("M0702", "This e-payment request has already been " + ((string)stored["Status"]).ToLowerInvariant() + ".");
            call.Session.Pending["epay"] = (string)stored["RefKey"];
            return new { Result = true, ResultValue = (string)stored["RefKey"] };
        }

        static JObject PendingEPay(Call call)
        {
            if (!call.Session.Pending.TryGetValue("epay", out var refKey))
                throw new BankError("M0013", "Please start the e-payment request again.");
            return call.Bank.Find("ePaymentRequests", "RefKey", (string)refKey);
        }

        // The customer's answer to the terms: agreeing asks for the PIN (Result false); disagreeing or closing
        // ends the request.
        [Route(EPay + "confirmepayautherize")]
        static object EPayConfirm(Call call)
        {
            _ = call.Customer;
            var request = PendingEPay(call);
            string action = call["ActionType"];
            if (action == "agree")
                return new { Result = false };
            request["Status"] = action == "disagree" ? "Declined" : "Cancelled";
            request["Date"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            call.Session.Pending.Remove("epay");
            return new { Result = true };
        }

        // The PIN authorizes the request: the consent is kept for the customer.
        [Route(EPay + "submitepayautherize")]
        static object EPaySubmit(Call call)
        {
            var customer = call.Customer;
            var request = PendingEPay(call);
            if (call["ActionType"] != "agree")
                throw new BankError("M0703", "The e-payment request was not agreed to.");
            Login.CheckPin(call, customer, call["OTPPassword"]);
            request["Status"] = "Authorized";
            request["CustomerID"] = customer["CustomerID"];
            request["Date"] = DateTime.Now.ToString("s");
            call.Bank.List("ePaymentConsents").Add(new JObject
            {
                ["CustomerID"] = customer["CustomerID"],
                ["RefKey"] = request["RefKey"],
                ["RefType"] = request["RefType"],
                ["MerchantID"] = request["MerchantID"],
                ["Date"] = request["Date"]
            });
            call.Bank.Save();
            call.Session.Pending.Remove("epay");
            return new { Result = true };
        }

        // ---- Deferred deep links (DeepLink.Service): a campaign link clicked on the web, found again when the app opens ----

        const string DeepLink = "/DeepLink.Service/UA/DeepLinkService/";

        // The click that this device made on a campaign link before the app opened (openpage-landing): the page it
        // leads to (a menu code) and its transaction id. The bank matches the click by the device's fingerprint,
        // which comes in the request's deviceInfo; the stand-in's handlers see only the request's fields, so it
        // takes the newest click not opened yet. No click: Result false.
        [Route(DeepLink + "FindMatchingFingerprint")]
        static object FindMatchingFingerprint(Call call)
        {
            var click = call.Bank.List("deepLinkClicks").OfType<JObject>().Where(c => (string)c["Status"] == "Clicked")
                .OrderByDescending(c => (string)c["ClickedAt"], StringComparer.Ordinal).FirstOrDefault();
            if (click == null)
                return new { Result = false };
            click["Status"] = "OpenDeeplink";
            click["OpenedAt"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return new { Result = true, TransId = (int)click["TransId"], SyrorelPage = (string)click["SyrorelPage"], UtmTrackId = (string)click["UtmTrackId"], Deeplinked = true };
        }

        // A campaign link tapped in the phone's browser (GET ...DeepLinkService/Click?page=<menu code>&utm=<id>): the
        // click is kept until the app, opened next, finds it. The answer is the page the browser shows.
        [Route(DeepLink + "Click")]
        static object Click(Call call)
        {
            string page = call["page"];
            if (string.IsNullOrEmpty(page))
                throw new BankError("M0951", "The campaign link has no page.");
            var clicks = call.Bank.List("deepLinkClicks");
            int id = 9101 + clicks.Count;
            clicks.Add(new JObject { ["TransId"] = id, ["SyrorelPage"] = page, ["UtmTrackId"] = call["utm"], ["ClickedAt"] = DateTime.Now.ToString("s"), ["Status"] = "Clicked" });
            call.Bank.Save();
            return $"Campaign link {id} kept: open the app (dalviro-syrorel://openpage-landing) to continue to page {page}.";
        }

        // The campaign's progress for a click (OpenDeeplink, Apply, OpenAccount, ... as DeeplinkStatus names them).
        [Route(DeepLink + "UpdateStatusDeepLinkCampaign")]
        [Route(DeepLink + "UpdateStatusDeepLinkCampaignForNDID")]
        static object DeepLinkStatus(Call call)
        {
            var click = call.Bank.Find("deepLinkClicks", "TransId", call["deeplinktranid"]) ?? throw new BankError("M0950", "The campaign link was not found.");
            click["Status"] = call["status"];
            if (call["refno"] != null)
                click["RefNo"] = call["refno"];
            click["UpdatedAt"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return new { Result = true };
        }

        // Whether the bank lets a deep link open its page in the app now (the D-saving links ask): Y or N.
        [Route("/NDID.Service/UA/Register/CheckFlagOpenDeeplink")]
        static object DeepLinkOpenFlag(Call call) =>
            new { Result = true, ResultValue = (string)call.Bank.Data["deepLinkSettings"]?["OpenDeeplink"] ?? "N" };
    }
}
