// The stand-in for the bank's servers: the services every page may ask for: system settings by module (or all
// of them), a product's content as a web page, pages that the app's web views load (and My accounts' portfolio
// graphs and its portfolio page's, built from their token), the banners of each page, the login background and
// what's-new content, and the logs the app sends (banner views, devices not signed in, app errors and
// diagnostics, app events), which it keeps in the store's "logs".
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Common
    {
        // A module's settings: one by name, or the whole module as a list (an address on the bank's host whole, as
        // listsystemconfig gives it: the marketplace's site and its order detail).
        [Route("CommonThreadService.aspx", "getsystemconfigbyname")]
        static object SystemConfig(Call call)
        {
            string module = call["modulecode"] ?? "";
            var settings = call.Bank.Data["systemConfig"]?[module] as JObject ?? new JObject();
            JObject Entry(JProperty p) => new JObject { ["ModuleCode"] = module, ["ConfigName"] = p.Name, ["ConfigValue"] = Whole(p.Value) };
            string name = call["configname"];
            if (name == null)
                return new { Configs = settings.Properties().Select(Entry) };
            var setting = settings.Property(name, System.StringComparison.OrdinalIgnoreCase);
            return setting == null ? new JObject { ["ModuleCode"] = module, ["ConfigName"] = name } : Entry(setting);
        }

        // Every module's settings in one list; a setting that is an address on the bank's own host ("/...") is given
        // whole, as the app opens it as it comes (the charge-bill sticker page).
        [Route("LandingPageService.aspx", "listsystemconfig")]
        static object SystemConfigs(Call call) =>
            new
            {
                Configs = (call.Bank.Data["systemConfig"] as JObject ?? new JObject()).Properties().SelectMany(module => ((JObject)module.Value).Properties().Select(p => new JObject
                {
                    ["ModuleCode"] = module.Name, ["ConfigName"] = p.Name,
                    ["ConfigValue"] = Whole(p.Value),
                }))
            };

        static JToken Whole(JToken value) => value is JValue { Value: string text } && text.StartsWith("/") ? Gateway.Address + text.Substring(1) : value;

        // A product's published content as a web page (its headline and detail in the language asked for).
        [Route("ContentPage.aspx")]
        static object ContentPage(Call call)
        {
            var content = call.Bank.Find("contentPages", "ProductCode", call["productCode"]);
            if (content == null)
                return "<html><body><p>This content is no longer available.</p></body></html>";
            bool thai = string.Equals(call["lg"], "TH", System.StringComparison.OrdinalIgnoreCase);
            string Text(string field) => System.Net.WebUtility.HtmlEncode((string)content[field + (thai ? "Thai" : "English")] ?? "");
            return $"<html><head><meta charset=\"utf-8\"></head><body><h3>{Text("Headline")}</h3><p>{Text("Detail")}</p></body></html>";
        }

        // Pages on the bank's host that the app's web views load (the NDID uplift suggestion, the close-account how-to,
        // PromptPay's registration terms, the cards' detail and fact-sheet pages, the funds' disclaimer before a buy, sell or
        // switch): the store's "webPages", by the page's path.
        [Route("Uplift_EN.html")]
        [Route("Uplift_TH.html")]
        [Route("CLACC_HowTo_EN.html")]
        [Route("CLACC_HowTo_TH.html")]
        [Route("TC_REGISTER_ANYID_EN.html")]
        [Route("TC_REGISTER_ANYID_TH.html")]
        [Route("card_apply_detail_page_url")]
        [Route("card_apply_fact_sheet_url")]
        [Route("card_apply_more_detail_page_url")]
        [Route("WebView_Disclaimer")]
        static object WebPage(Call call) => Page(call, "webPages");

        // My accounts' portfolio graphs (MyPortfolioRow), plain pages of each group's amount and share, from the token the
        // app sends: ServiceKSEOverviewGraph's is True (assets: savings, current, mutual funds, fixed, securities, e-wallet)
        // or False (liabilities: credit cards, personal loans, home loans, auto loans, two unused), six amounts and the
        // account type picked (0 none); InsuranceOverviewGraph's is the life, non-life and unit-linked amounts. The
        // portfolio page's (PieGraphView, AccountRow) are alike: ServiceKSEMainGraph's has only the first five amounts,
        // ServiceKSESubGraph's all six and the row's account type; InsuranceSubGraph's starts with the row's group.
        [Route("ServiceKSEOverviewGraph")]
        [Route("ServiceKSESubGraph")]
        [Route("ServiceKSEMainGraph")]
        static object OverviewGraph(Call call)
        {
            var token = (call["token"] ?? "").Split('|');
            int n = call.Path.EndsWith("ServiceKSEMainGraph", System.StringComparison.OrdinalIgnoreCase) ? 5 : 6;
            if (token.Length != n + 2 || !bool.TryParse(token[0], out bool assets) || !int.TryParse(token[n + 1], out _))
                throw new BankError("K0010", "The graph's token is not valid.");
            return Graph((assets ? new[] { "Savings", "Current", "Mutual funds", "Fixed deposits", "Securities", "e-Wallet" }
                : new[] { "Credit cards", "Personal loans", "Home loans", "Auto loans", "", "" }).Take(n).ToArray(), token.Skip(1).Take(n).ToArray());
        }

        [Route("InsuranceOverviewGraph")]
        [Route("InsuranceMainGraph")]
        static object InsuranceGraph(Call call) => Graph(new[] { "Life", "Non-life", "Unit-linked" }, (call["token"] ?? "").Split('|'));

        [Route("InsuranceSubGraph")]
        static object InsuranceSubGraph(Call call)
        {
            var token = (call["token"] ?? "").Split('|');
            if (!new[] { "Life", "NonLife", "UnitLink" }.Contains(token[0]))
                throw new BankError("K0010", "The graph's token is not valid.");
            return Graph(new[] { "Life", "Non-life", "Unit-linked" }, token.Skip(1).ToArray());
        }

        // The fund pages' pie (MutualFundNewOverviewMenu, MyPortfolio, the robo pages), from the token: the six asset classes'
        // shares in percent, as getgraphlandingdata's UrlPieGraph gives them (all 0 when nothing is held).
        [Route("ServiceNewWealth")]
        static object FundsGraph(Call call) =>
            Graph(new[] { "Cash equivalent", "Fixed income", "Multi-asset", "Equity", "Alternative", "Other" }, (call["token"] ?? "").Split('|'));

        // The robo pages' pies (SMAGraphRecommed, SMAYourInvestment, the investment model, solution and fund pages), from the
        // token: the five allocation classes' shares in percent, the investor type's model or the customer's own holdings.
        [Route("ServiceRobo")]
        static object RoboGraph(Call call) =>
            Graph(new[] { "Local fixed income", "Foreign fixed income", "Local equity", "Foreign equity", "Alternative" }, (call["token"] ?? "").Split('|'));

        // A fund's NAV graph (MutualFundDetail), from the token: the account type (7, funds), the fund's code, the months shown
        // (1, 3, 6 or 12) and the app's mode; a plain page of the fund's NAVs in those months to its latest (the store's
        // funds' NAVHistory, by date, and NAV at NAVDate).
        [Route("ServiceGraph")]
        static object FundNavGraph(Call call)
        {
            var token = (call["token"] ?? "").Split('|');
            if (token.Length != 4 || token[0] != "7" || !new[] { "1", "3", "6", "12" }.Contains(token[2]))
                throw new BankError("K0010", "The graph's token is not valid.");
            var fund = Funds.Fund(call, token[1]);
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            var latest = System.DateTime.Parse((string)fund["NAVDate"], inv);
            var navs = (fund["NAVHistory"] as JObject ?? new JObject()).Properties().Select(p => (date: System.DateTime.Parse(p.Name, inv), nav: (decimal)p.Value))
                .Append((date: latest, nav: Funds.Nav(fund))).Where(n => n.date >= latest.AddMonths(-int.Parse(token[2]))).OrderBy(n => n.date);
            var rows = navs.Select(n => string.Format(inv, "<tr><td>{0:dd MMM yyyy}</td><td>{1:N4}</td></tr>", n.date, n.nav));
            return $"<html><head><meta charset=\"utf-8\"></head><body><h3>{System.Net.WebUtility.HtmlEncode((string)fund["FundNameEN"])}: NAV, {token[2]} month{(token[2] == "1" ? "" : "s")}</h3><table>{string.Concat(rows)}</table></body></html>";
        }

        static string Graph(string[] groups, string[] figures)
        {
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            var amounts = figures.Select(f => decimal.TryParse(f, System.Globalization.NumberStyles.Number, inv, out var a) ? a : (decimal?)null).ToArray();
            if (amounts.Length != groups.Length || amounts.Contains(null))
                throw new BankError("K0010", "The graph's token is not valid.");
            decimal total = amounts.Where(a => a > 0).Sum(a => a.Value);
            var rows = groups.Zip(amounts, (name, a) => (name, amount: a.Value)).Where(g => g.amount > 0)
                .Select(g => string.Format(inv, "<tr><td>{0}</td><td>{1:N2}</td><td>{2:0.0}%</td></tr>", g.name, g.amount, 100 * g.amount / total));
            return $"<html><head><meta charset=\"utf-8\"></head><body><table>{string.Concat(rows)}</table></body></html>";
        }

        /// <summary>The HTML of the entry of that store list whose Path the call's path ends with.</summary>
        internal static string Page(Call call, string list) =>
            (string)call.Bank.List(list).OfType<JObject>().FirstOrDefault(p => call.Path.EndsWith((string)p["Path"], System.StringComparison.OrdinalIgnoreCase))?["Html"]
                ?? throw new BankError("9999", "No such page: " + call.Path);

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
        [Route("MobileService.aspx", "senddiagnosticinformation")]
        static object Log(Call call)
        {
            var logs = call.Bank.List("logs");
            logs.Add(new JObject { ["Service"] = call.Service.Length > 0 ? call.Service : call.Endpoint, ["Date"] = System.DateTime.Now.ToString("s"), ["CustomerID"] = call.Session?.CustomerId, ["Data"] = call["logdata"] ?? call["exception"] });
            while (logs.Count > 200)
                logs.RemoveAt(0);
            call.Bank.Save();
            return new { Result = true };
        }
    }
}
