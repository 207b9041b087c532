// The stand-in for the bank's servers: the marketplace (Main.Service SessionThreadService.aspx and
// PaymentService.aspx, the MKP settings). Its shops ("mkpShops") are the overview's marketplace banners; the
// marketplace itself is a web page in the app's web view (its site, served here), which gets a token for the
// customer; an order that the customer placed there ("mkpOrders", under its token) comes back to the app to be paid:
// the preview, the customer's PIN (the payments' ConfirmBillPayment), and the payment from the customer's account, or
// by card once the card company approved it on its page (MKPCBSPaymentRequest.aspx).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Marketplace
    {
        const string Session = "/Main.Service/SessionThreadService.aspx", Payment = "/Main.Service/PaymentService.aspx";

        // The shops shown on the overview (newest first within the sort order the app applies).
        [Route(Session, "ListPublishBanner")]
        static object Banners(Call call)
        {
            var shops = call.Bank.List("mkpShops").OfType<JObject>().Where(s => s["IsActive"]?.Value<bool>() != false).Select((s, i) => new JObject
            {
                ["ContentId"] = s["ShopID"],
                ["ContentType"] = 1,
                ["ContentName"] = s["NameEN"],
                ["PartnerId"] = s["ShopID"],
                ["CategoryCode"] = s["Category"],
                ["CategoryName"] = s["Category"],
                ["DisplayType"] = 1,
                ["BannerPathEN"] = s["BannerPath"],
                ["BannerPathTH"] = s["BannerPath"],
                ["LinkToPageEN"] = s["Page"],
                ["LinkToPageTH"] = s["Page"],
                ["PublishDate"] = s["PublishedAt"],
                ["SortOrder"] = i + 1,
                ["IsActive"] = true
            }).ToList();
            return new JObject { ["result"] = true, ["banner_List"] = new JArray(shops) };   // MKPBannerList's JSON names
        }

        // The marketplace's site (MKP_URL_EN/TH), in its plainest form: the shops, and the orders of the customer it knows
        // by the newest marketplace token (the one the app has just given its page): an unpaid order links to its
        // payment by its token now, a paid one to its receipt's save and share, as MKPViewAllPage reads them; the close
        // link leaves the site.
        [Route("/Main.Service/resource/mkp/index.html")]
        static object Site(Call call)
        {
            var shops = call.Bank.List("mkpShops").OfType<JObject>().Where(s => s["IsActive"]?.Value<bool>() != false)
                .Select(s => $"<li>{Text(s["NameEN"])} ({Text(s["Category"])})</li>");
            var orders = SiteOrders(call).Select(o => $"<li>{Text(call.Bank.Find("mkpShops", "ShopID", (string)o["ShopID"])?["NameEN"])} {Text(o["OrderId"])} "
                + $"{Text(o["Description"])} {(decimal)o["Amount"]:N2} THB " + ((string)o["Status"] == "Pending"
                    ? $"<a href=\"#syrorel-payment-order_{Text(o["TokenId"])}\">Pay</a>"
                    : $"Paid <a href=\"#syrorel-save-receipt_{Text(o["OrderId"])}\">Save receipt</a> <a href=\"#syrorel-share-receipt_{Text(o["OrderId"])}\">Share receipt</a>") + "</li>");
            return "<html><head><meta charset=\"utf-8\"><meta name=\"version\" content=\"1\"></head><body><a href=\"#close-button\">Close</a>"
                + $"<h3>Shops</h3><ul>{string.Concat(shops)}</ul><h3>My orders</h3><ul>{string.Concat(orders)}</ul></body></html>";
        }

        // A paid order's receipt (MKP_ORDER_DETAIL and the order's number), which the app saves as a picture and shares.
        [Route("/Main.Service/resource/mkp/detail.html")]
        static object Receipt(Call call)
        {
            var order = SiteOrders(call).FirstOrDefault(o => (string)o["OrderId"] == call["id"] && (string)o["Status"] == "Paid")
                ?? throw new BankError("M0491", "This order was not found. Please order again in the marketplace.");
            var shop = call.Bank.Find("mkpShops", "ShopID", (string)order["ShopID"]);
            return $"<html><head><meta charset=\"utf-8\"></head><body><h3>{Text(shop?["NameEN"])}</h3><p>Order No. {Text(order["OrderId"])}</p>"
                + $"<p>{Text(order["Description"])}</p><p>{(decimal)order["Amount"]:N2} THB</p><p>Paid from {Text(order["PaidFrom"])} on {Text(order["PaidAt"])}</p>"
                + $"<p>Ref No. {Text(order["RefNo"])}</p></body></html>";
        }

        static System.Collections.Generic.IEnumerable<JObject> SiteOrders(Call call)
        {
            string customerId = (string)call.Bank.List("mkpSessions").OfType<JObject>().LastOrDefault()?["CustomerID"];
            return call.Bank.List("mkpOrders").OfType<JObject>().Where(o => customerId != null && (string)o["CustomerID"] == customerId);
        }

        static string Text(JToken value) => System.Net.WebUtility.HtmlEncode((string)value ?? "");

        // Whether the customer accepted the marketplace terms and consent (else an error, and the app shows them;
        // the consent page's acceptance, accepttempandcond with ActivityType 4, is kept in "termsAccepted").
        [Route("RegisterService.aspx", "checktermandcondmkp")]
        static object CheckTerms(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"];
            if (!call.Bank.List("termsAccepted").OfType<JObject>().Any(t => (string)t["CustomerID"] == customerId && (string)t["Flow"] == "4"))
                throw new BankError("M0480", "Please accept the marketplace's terms and conditions.");
            return new { Result = true };
        }

        // The token the marketplace's web page knows the signed-in customer by.
        [Route(Session, "generatetokenbycustid")]
        static object Token(Call call)
        {
            var customer = call.Customer;
            string token = "MKS" + Gateway.RandomText(16);
            call.Bank.List("mkpSessions").Add(new JObject { ["Token"] = token, ["CustomerID"] = customer["CustomerID"], ["IssuedAt"] = DateTime.Now.ToString("s") });
            call.Bank.Save();
            return new { Result = true, ResultValue = token };
        }

        // A token renewed: the customer's order (or marketplace session) of that token keeps a new one in its place,
        // which the app then pays the order by (the preview asks again for another paying account).
        [Route(Session, "renewtoken")]
        static object RenewToken(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"], old = call["tokenid"];
            var order = call.Bank.List("mkpOrders").OfType<JObject>().FirstOrDefault(o => (string)o["TokenId"] == old && (string)o["CustomerID"] == customerId);
            var session = call.Bank.List("mkpSessions").OfType<JObject>().FirstOrDefault(o => (string)o["Token"] == old && (string)o["CustomerID"] == customerId);
            if (order == null && session == null)
                throw new BankError("M0491", "This order was not found. Please order again in the marketplace.");
            string token = (order != null ? "MKP" : "MKS") + Gateway.RandomText(16);
            if (order != null)
                order["TokenId"] = token;
            else
                session["Token"] = token;
            call.Bank.Save();
            return new { Result = true, ResultValue = token };
        }

        static JObject Entity(Call call, JObject order, JObject from)
        {
            var customer = call.Customer;
            var shop = call.Bank.Find("mkpShops", "ShopID", (string)order["ShopID"]);
            return new JObject
            {
                ["TransactionType"] = History.Types["MKP"],
                ["RecurringType"] = "Now",
                ["FrAccNo"] = from["AccountNo"],
                ["FrAccNameEN"] = $"{customer["FirstNameEN"]} {customer["LastNameEN"]}",
                ["FrAccNameTH"] = $"{customer["FirstNameTH"]} {customer["LastNameTH"]}",
                ["FrLedgerBal"] = from["Balance"],
                ["FrAvailBal"] = from["Balance"],
                ["ToAccNo"] = shop?["AccountNo"],
                ["ToAccNameEN"] = shop?["NameEN"],
                ["ToAccNameTH"] = shop?["NameTH"],
                ["SYROREL_LOGO_PATH"] = shop?["BannerPath"],
                ["Amount"] = order["Amount"],
                ["TransferFee"] = 0m,
                ["MKPTokenId"] = order["TokenId"],
                ["MKPOrderId"] = order["OrderId"],
                ["OrderRefNo"] = order["OrderId"],
                ["MKPMerchantId"] = shop?["MerchantId"],
                ["RefNo"] = order["RefNo"],
                ["Ref1"] = order["OrderId"],
                ["Ref2"] = order["OrderId"],
                ["OrderDescription"] = order["Description"],
                ["TranDateTime"] = DateTime.Now.ToString("s")
            };
        }

        // The order that the marketplace's page hands back to the app (#syrorel-payment-order_<token>), from the
        // account (premarketplacepaymentcrcard: the credit card) chosen (the first savings or current account when none
        // yet). It waits, as a payment does, for the payments' ConfirmBillPayment (Confirm: the customer's PIN).
        [Route(Payment, "premarketplacepayment")]
        [Route(Payment, "premarketplacepaymentcrcard")]
        static object Prepare(Call call)
        {
            var customer = call.Customer;
            var order = call.Bank.Find("mkpOrders", "TokenId", call["TokenID"]);
            if (order == null || (string)order["CustomerID"] != (string)customer["CustomerID"])
                throw new BankError("M0491", "This order was not found. Please order again in the marketplace.");
            if ((string)order["Status"] != "Pending")
                throw new BankError("M0476", "This order has already been paid.");
            var from = OwnCard(call, call["fraccno"]) ?? Partners.PayingAccount(call, call["fraccno"]);
            order["RefNo"] ??= "MKP" + DateTime.Now.ToString("yyMMddHHmmss");
            var reply = Entity(call, order, from);
            call.Session.Pending["payment"] = new JObject { ["Reply"] = reply, ["From"] = from["AccountNo"], ["MKPToken"] = order["TokenId"] };
            return reply;
        }

        // The order's confirm (the payments' ConfirmBillPayment): every marketplace page asks the customer's PIN for it
        // (ConfirmFlow 1), which Pay checks.
        internal static object Confirm(JObject pending)
        {
            var reply = (JObject)pending["Reply"].DeepClone();
            reply["ConfirmFlow"] = 1;
            return reply;
        }

        /// <summary>The customer's credit card of that number, or null.</summary>
        static JObject OwnCard(Call call, string number)
        {
            var card = call.Bank.Account(number);
            return (string)card?["AccountType"] == "CreditCard" && (string)card["CustomerID"] == (string)call.Customer["CustomerID"] ? card : null;
        }

        // The order paid by card on the card company's page (MKPCBSPaymentRequest.aspx, in clear): the pending order's
        // amount and reference, checked by the card company (Cards.CheckPage), whose page links to MKPPaymentResponse.aspx.
        [Route("MKPCBSPaymentRequest.aspx")]
        static object CardPayment(Call call)
        {
            if (!call.Session.Pending.TryGetValue("payment", out var p) || ((JObject)p)["MKPToken"] == null)
                throw new BankError("M0207", "There is no order waiting to be paid.");
            var reply = (JObject)((JObject)p)["Reply"];
            if (call["refno"] != (string)reply["Ref2"] || Transfer.Amount(call["amount"]) != (decimal)reply["Amount"])
                throw new BankError("M0207", "There is no order " + call["refno"] + " of " + call["amount"] + " THB waiting to be paid.");
            return Cards.CheckPage(call, "MKPPaymentResponse.aspx", (string)reply["ToAccNameEN"], (decimal)reply["Amount"], new JObject { ["MKPToken"] = ((JObject)p)["MKPToken"] });
        }

        // The card company's response: the card is approved for the order, which the app then confirms with the PIN
        // (confirmmarketplacepaymentwithcrcard).
        [Route("MKPPaymentResponse.aspx")]
        static object CardApproved(Call call) =>
            Cards.ResponsePage(Cards.Approve(call) == null ? "This payment is no longer waiting." : "The payment is approved.");

        // The PIN checked, the order paid from the account (or, with the card company's approval, the card): the shop is
        // paid, the order closed and recorded.
        [Route(Payment, "confirmmarketplacepayment")]
        [Route(Payment, "confirmmarketplacepaymentwithcrcard")]
        static object Pay(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.TryGetValue("payment", out var p) || ((JObject)p)["MKPToken"] == null)
                throw new BankError("M0207", "There is no order waiting to be paid.");
            var pending = (JObject)p;
            Login.CheckPin(call, customer, call["otppassword"]);
            var order = call.Bank.Find("mkpOrders", "TokenId", (string)pending["MKPToken"]);
            if ((string)order["Status"] != "Pending")
                throw new BankError("M0476", "This order has already been paid.");
            decimal amount = (decimal)order["Amount"];
            var from = OwnCard(call, (string)pending["From"]);
            if (from == null)
                Partners.CheckBalance(from = Partners.PayingAccount(call, (string)pending["From"]), amount);
            else if (!call.Session.Pending.Remove("cardCheck", out var check) || (bool?)((JObject)check)["Approved"] != true || (string)((JObject)check)["MKPToken"] != (string)order["TokenId"])
                throw new BankError("C0004", "The card company has not approved this payment.");
            var shop = call.Bank.Find("mkpShops", "ShopID", (string)order["ShopID"]);
            call.Bank.Post(from, -amount, $"Marketplace {shop?["NameEN"]} {order["OrderId"]}");
            var record = call.Bank.Record(new JObject
            {
                ["TransactionID"] = order["RefNo"],
                ["CustomerID"] = customer["CustomerID"],
                ["Type"] = "MKP",
                ["FromAccountNo"] = from["AccountNo"],
                ["ToAccountNo"] = shop?["AccountNo"],
                ["ToAccountName"] = shop?["NameEN"],
                ["Amount"] = amount,
                ["Fee"] = 0m,
                ["Ref1"] = order["OrderId"],
                ["Note"] = call["note"]
            });
            order["Status"] = "Paid";
            order["PaidFrom"] = from["AccountNo"];
            order["PaidAt"] = record["Date"];
            call.Bank.Save();
            call.Session.Pending.Remove("payment");
            var reply = Entity(call, order, from);
            reply["TranDateTime"] = record["Date"];
            reply["Memo"] = call["note"];
            return reply;
        }
    }
}
