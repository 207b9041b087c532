// The stand-in for the bank's servers: privileges and rewards (PrivilegeService.aspx): the privilege site that the
// app opens in a web view, signed in for the customer, listing the customer's reward points and the privileges the
// store offers (those the points reach marked redeemable).
using System;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Privileges
    {
        /// <summary>The privilege site's page for the signed-in customer (HTML, in the language asked).</summary>
        [Route("PrivilegeService.aspx", "privilege")]
        static object Site(Call call)
        {
            var customer = call.Customer;
            int points = (int?)call.Bank.Find("rewardPoints", "CustomerID", (string)customer["CustomerID"])?["Points"] ?? 0;
            bool thai = string.Equals(call["xlg"], "TH", StringComparison.OrdinalIgnoreCase);
            var html = new StringBuilder();
            html.Append("<html><head><meta charset=\"utf-8\"><title>Privileges</title></head><body>");
            html.Append($"<h1>{WebUtility.HtmlEncode(Funds.Name(customer))}</h1><p id=\"points\">{points:N0} points</p><ul>");
            foreach (var p in call.Bank.List("privileges").OfType<JObject>().Where(p => DateTime.Parse((string)p["ValidUntil"]) >= DateTime.Today))
            {
                int cost = (int)p["Points"];
                string title = (string)(thai ? p["TitleTH"] : p["TitleEN"]);
                html.Append($"<li id=\"{p["PrivilegeID"]}\"><b>{WebUtility.HtmlEncode(title)}</b> {WebUtility.HtmlEncode((string)p["Partner"])}, {cost:N0} points");
                html.Append(cost <= points ? " <a href=\"redeem?id=" + p["PrivilegeID"] + "\">Redeem</a>" : " (needs more points)");
                html.Append("</li>");
            }
            html.Append("</ul></body></html>");
            return html.ToString();
        }
    }
}
