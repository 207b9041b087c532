// The stand-in for the bank's servers: the services every page may ask for: system settings by module, the
// banners of each page, the login background and what's-new content, and the logs the app sends (banner
// views, devices not signed in, app errors, app events), which it keeps in the store's "logs".
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Common
    {
        // A module's settings: one by name, or the whole module as a list.
        [Route("CommonThreadService.aspx", "getsystemconfigbyname")]
        static object SystemConfig(Call call)
        {
            string module = call["modulecode"] ?? "";
            var settings = call.Bank.Data["systemConfig"]?[module] as JObject ?? new JObject();
            JObject Entry(JProperty p) => new JObject { ["ModuleCode"] = module, ["ConfigName"] = p.Name, ["ConfigValue"] = p.Value };
            string name = call["configname"];
            if (name == null)
                return new { Configs = settings.Properties().Select(Entry) };
            var setting = settings.Property(name, System.StringComparison.OrdinalIgnoreCase);
            return setting == null ? new JObject { ["ModuleCode"] = module, ["ConfigName"] = name } : Entry(setting);
        }

        // The banners published for a page (1 the login page, 2 the returning login, 3 the overview).
        [Route("CommonThreadService.aspx", "listbannercampaignpublishgenericandpersonal")]
        static object Banners(Call call) =>
            new { BannerCampaigns = call.Bank.List("banners").OfType<JObject>().Where(b => (string)b["CampaignPage"] == call["campaignPage"]).OrderBy(b => (int?)b["Sequence"]) };

        [Route("LandingPageService.aspx", "getbackgroundlogin")]
        static object LoginBackground(Call call)
        {
            var background = call.Bank.Data["loginBackground"] as JObject;
            return background ?? throw new BankError("M0020", "No background.");
        }

        // The security parameters the login page reads in the background.
        [Route("MobileService.aspx", "GetSecurityBGParams")]
        static object SecurityParameters(Call call) =>
            new { Result = true, ResultValue = call.Bank.Data["securityParameters"]?.ToString(Newtonsoft.Json.Formatting.None) };

        // What's new (content of the type asked for).
        [Route("CommonThreadService.aspx", "WhatNewMenu")]
        static object WhatsNew(Call call) =>
            new { Contents = call.Bank.List("contents").OfType<JObject>().Where(c => (string)c["ContentType"] == call["contentType"]) };

        [Route("CommonThreadService.aspx", "crm_addlogbannercampaign")]
        [Route("CommonThreadService.aspx", "adddevicenotlogin")]
        [Route("LandingPageService.aspx", "mobilelogexception")]
        [Route("CustomerService.aspx", "addlogtouchid")]
        [Route("/FBApi.Service/api/FB/PostEventFB")]
        static object Log(Call call)
        {
            var logs = call.Bank.List("logs");
            logs.Add(new JObject { ["Service"] = call.Service.Length > 0 ? call.Service : call.Endpoint, ["Date"] = System.DateTime.Now.ToString("s"), ["CustomerID"] = call.Session?.CustomerId, ["Data"] = call["logdata"] });
            while (logs.Count > 200)
                logs.RemoveAt(0);
            call.Bank.Save();
            return new { Result = true };
        }
    }
}
