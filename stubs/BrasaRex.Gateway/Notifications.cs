// The stand-in for the bank's servers: the notification inbox (CustomerService.aspx listnotificationkma, read,
// delete, one notification), the page a promotion notification opens (resource/NotificationDetailPage.aspx) and
// the published content of a product (CommonThreadService.aspx getcontentpublishedbyproductcode).
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Notifications
    {
        static JObject Entity(JObject n)
        {
            var entity = (JObject)n.DeepClone();
            entity["IsRead"] = (bool?)n["IsRead"] ?? false;
            return entity;
        }

        static System.Collections.Generic.IEnumerable<JObject> Own(Call call) =>
            call.Bank.List("notifications").OfType<JObject>().Where(n => (string)n["CustID"] == (string)call.Customer["CustomerID"]);

        static JObject Find(Call call, string id) =>
            Own(call).FirstOrDefault(n => (string)n["NotificationID"] == id)
            ?? throw new BankError("M0050", "This notification is no longer available.");

        // The inbox, newest first, with the unread count (of one menu's notifications when the app asks by menu).
        [Route("CustomerService.aspx", "listnotificationkma")]
        static object List(Call call)
        {
            var list = Own(call).Where(n => call["menuid"] == null || (string)n["MenuID"] == call["menuid"])
                .OrderByDescending(n => (string)n["CreatedDate"]).Select(Entity).ToList();
            return new { MessageList = list, TotalUnreadMessage = list.Count(n => !(bool)n["IsRead"]), TotalRecord = list.Count };
        }

        [Route("CustomerService.aspx", "updatereadnotification")]
        static object Read(Call call)
        {
            Find(call, call["noti_id"])["IsRead"] = true;
            call.Bank.Save();
            return new { Result = true };
        }

        [Route("CustomerService.aspx", "deletenotification")]
        static object Delete(Call call)
        {
            Find(call, call["noti_id"]).Remove();
            call.Bank.Save();
            return new { Result = true };
        }

        // One notification (a push opens it by id).
        [Route("CustomerService.aspx", "getnotificationkma")]
        static object Get(Call call) => Entity(Find(call, call["notiid"]));

        // The page a notification without a link shows in its web view: its subject and page text from the store,
        // in the language asked for (pid the notification, xid the customer's user name, xlg the language).
        [Route("NotificationDetailPage.aspx")]
        static object DetailPage(Call call)
        {
            var n = call.Bank.List("notifications").OfType<JObject>().FirstOrDefault(x => (string)x["NotificationID"] == call["pid"]);
            if (n == null || (!string.IsNullOrEmpty(call["xid"]) && call["xid"] != (string)n["CustID"]))
                return "<html><body><p>This notification is no longer available.</p></body></html>";
            bool thai = string.Equals(call["xlg"], "TH", StringComparison.OrdinalIgnoreCase);
            string Text(string field) => WebUtility.HtmlEncode((string)n[field + (thai ? "TH" : "EN")] ?? (string)n[field + (thai ? "EN" : "TH")] ?? "");
            string image = (string)n[thai ? "LargeImagePathTH" : "LargeImagePathEN"];
            return "<html><head><meta charset=\"utf-8\"></head><body>"
                + (string.IsNullOrEmpty(image) ? "" : $"<img src=\"{WebUtility.HtmlEncode(image)}\"/>")
                + $"<h3>{Text("Subject")}</h3><p>{Text("PageDetail")}</p></body></html>";
        }

        // A promotion notification seen, opened or its button used (kept in the store's "logs").
        [Route("CommonThreadService.aspx", "pushnoti_addlogcampaignbanner")]
        [Route("SessionThreadService.aspx", "goto_addlogcampaignbanner")]
        [Route("SessionThreadService.aspx", "callback_addlogcampaignbanner")]
        static object CampaignLog(Call call)
        {
            var logs = call.Bank.List("logs");
            logs.Add(new JObject { ["Service"] = call.Service, ["Date"] = DateTime.Now.ToString("s"), ["CustomerID"] = call.Session?.CustomerId, ["Data"] = $"noti {call["notiid"]} product {call["productcode"]}" });
            while (logs.Count > 200)
                logs.RemoveAt(0);
            call.Bank.Save();
            return new { Result = true };
        }

        // A product's published content (the content page of a What's-new menu or a product).
        [Route("CommonThreadService.aspx", "getcontentpublishedbyproductcode")]
        static object Content(Call call) =>
            call.Bank.Find("contentPages", "ProductCode", call["productCode"])
            ?? throw new BankError("M0051", "This content is no longer available.");
    }
}
