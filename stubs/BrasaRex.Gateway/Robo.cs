// The stand-in for the bank's servers: the robo advisor's API (/ServiceAPIRobo/<operation>, plain JSON: the app posts
// its request as a JSON string that holds the request's JSON, with no session cookie, and names its customer in
// "custid"). It serves the welcome content, the questionnaire, the investor type that the answers score into, the
// solutions recommended for it, the customer's chosen recommendation, and the subscription to its funds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Robo
    {
        const string Api = "/ServiceAPIRobo/";

        /// <summary>
        /// The request's JSON. The app sends a JSON string literal (its request serialized twice); the gateway reads a
        /// body that does not start with "{" as a form, so the text is put back together from the form's one field.
        /// </summary>
        static JObject Request(Call call)
        {
            if (call.Body != null)
                return call.Body;
            string raw = string.Join("&", call.Form.Select(f => f.Value.Length == 0 ? f.Key : f.Key + "=" + f.Value));
            var token = JToken.Parse(raw);
            return token.Type == JTokenType.String ? JObject.Parse((string)token) : (JObject)token;
        }

        /// <summary>The customer the request names ("custid" or "custId"), who must be a mobile banking customer.</summary>
        static JObject Customer(Call call, JObject request)
        {
            string id = (string)(request.GetValue("custid", StringComparison.OrdinalIgnoreCase));
            var customer = call.Bank.Customer(id);
            if (customer == null || customer["MobileBanking"]?.Value<bool>() != true)
                throw new BankError("R0001", "Unknown customer");
            return customer;
        }

        static JObject RoboCustomer(Call call, JObject customer) =>
            call.Bank.Find("roboCustomers", "CustomerID", (string)customer["CustomerID"]);

        /// <summary>The welcome case: 0 for a customer who has not had a recommendation, 3 for one who has.</summary>
        [Route(Api + "CheckNotiRobo")]
        static object CheckNoti(Call call)
        {
            var customer = Customer(call, Request(call));
            return new JObject { ["caseId"] = RoboCustomer(call, customer) == null ? 0 : 3, ["notiShow"] = false };
        }

        [Route(Api + "GetContentWelcome")]
        static object Welcome(Call call)
        {
            var request = Request(call);
            Customer(call, request);
            int caseId = (int?)request["caseId"] ?? 0;
            var content = new JArray(call.Bank.List("roboWelcome").OfType<JObject>().Where(c => (int)c["CONTENT_CASE"] == caseId).Select(c => c.DeepClone()));
            return new JObject { ["ContentWelcome"] = content, ["caseNo"] = caseId, ["TotalRecord"] = content.Count };
        }

        /// <summary>The questionnaire: one question a page, each with its choices (the customer's last answers chosen).</summary>
        [Route(Api + "GetSMAQuestion")]
        static object Questions(Call call)
        {
            var customer = Customer(call, Request(call));
            var last = (RoboCustomer(call, customer)?["Answers"] as JArray)?.Select(a => (int)a).ToHashSet() ?? new HashSet<int>();
            var questions = new JArray();
            foreach (var q in call.Bank.List("roboQuestions").OfType<JObject>())
            {
                var question = (JObject)q.DeepClone();
                var choices = (JArray)question["Choices"];
                question.Remove("Choices");
                foreach (JObject c in choices)
                {
                    c["QUESTIONNAIR_ID"] = question["QUESTIONNAIR_ID"];
                    c["QUESTIONNAIR_VERSION_ID"] = 1;
                    c["QUESTIONNAIR_CODE"] = question["QUESTIONNAIR_CODE"];
                    c["IsChoose"] = last.Contains((int)c["ANSWER_ID"]);
                }
                question["QUESTIONNAIR_VERSION_ID"] = 1;
                question["ANSWER_TYPE"] = "C";
                question["answerChoiceList"] = new JObject { ["AnswerChoices"] = choices, ["TotalRecord"] = choices.Count };
                questions.Add(question);
            }
            return new JObject { ["Questions"] = questions, ["TotalRecord"] = questions.Count, ["QUESTIONNAIR_VERSION_ID"] = 1, ["IsStart"] = last.Count == 0 };
        }

        static JObject InvestorType(Call call, string id) =>
            call.Bank.Find("roboInvestorTypes", "InvestortypeID", id) ?? throw new BankError("R0002", "Unknown investor type " + id);

        /// <summary>The chosen answers' ids (the choices marked IsChoose), one for each question.</summary>
        static List<int> ChosenAnswers(Call call, JObject answers)
        {
            var chosen = (answers?["AnswerChoices"] as JArray ?? new JArray()).OfType<JObject>()
                .Where(c => (bool?)c["IsChoose"] ?? true).Select(c => (int)c["ANSWER_ID"]).ToList();
            var questions = call.Bank.List("roboQuestions").OfType<JObject>().ToList();
            foreach (var q in questions)
                if (!((JArray)q["Choices"]).Any(c => chosen.Contains((int)c["ANSWER_ID"])))
                    throw new BankError("R0003", "Please answer every question");
            return chosen;
        }

        /// <summary>The investor type the answers score into: the sum of the chosen choices' scores, against the types' MinScore.</summary>
        internal static JObject TypeOf(Call call, IEnumerable<int> answers)
        {
            var choices = call.Bank.List("roboQuestions").OfType<JObject>().SelectMany(q => ((JArray)q["Choices"]).OfType<JObject>());
            int score = choices.Where(c => answers.Contains((int)c["ANSWER_ID"])).Sum(c => (int)c["SCORE01"]);
            return call.Bank.List("roboInvestorTypes").OfType<JObject>().OrderBy(t => (int)t["MinScore"]).Last(t => score >= (int)t["MinScore"]);
        }

        static JObject TypeEntity(JObject type)
        {
            var e = new JObject { ["OptionId"] = int.Parse((string)type["InvestortypeID"]), ["HasGoalBase"] = false, ["HasWealthPath"] = (bool?)type["HasWealthPath"] ?? false };
            foreach (var name in new[] { "InvestortypeID", "InvestorTypeDescTH", "InvestorTypeDescLongTH", "InvestorTypeRecommendTH", "InvestorTypeDescEN", "InvestorTypeDescLongEN", "InvestorTypeRecommendEN", "ExpectReturnDescTH", "ExpectReturnDescEN" })
                e[name] = type[name];
            return e;
        }

        static readonly string[] Classes = { "FixedIncomeLocal", "FixedIncomeForeign", "EquityLocal", "EquityForeign", "Alternative" };
        static readonly string[] ClassNames = { "Local fixed income", "Foreign fixed income", "Local equity", "Foreign equity", "Alternative" };

        static void Allocation(JObject target, JObject type)
        {
            for (int i = 0; i < Classes.Length; i++)
            {
                target[Classes[i]] = type[Classes[i]];
                target[Classes[i] + "EN"] = ClassNames[i];
                target[Classes[i] + "TH"] = ClassNames[i];
            }
        }

        /// <summary>Scores the answers into the investor type, and keeps them as the customer's draft.</summary>
        [Route(Api + "GetSMAInvestorType")]
        static object ScoreAnswers(Call call)
        {
            var request = Request(call);
            var customer = Customer(call, request);
            var answers = ChosenAnswers(call, request["ans"] as JObject);
            var type = TypeOf(call, answers);
            var draft = call.Bank.Find("roboDrafts", "CustomerID", (string)customer["CustomerID"]);
            if (draft == null)
                call.Bank.List("roboDrafts").Add(draft = new JObject { ["CustomerID"] = customer["CustomerID"] });
            draft["Answers"] = new JArray(answers);
            draft["InvestortypeID"] = type["InvestortypeID"];
            call.Bank.Save();
            return TypeEntity(type);
        }

        /// <summary>
        /// The wealth path of the investor type: the customer's deposits now (PV) and a monthly saving (PMT, a tenth
        /// of the deposits over a year) grown at the type's expected return over its years, with a band around it.
        /// </summary>
        [Route(Api + "GetPossibility")]
        static object Possibility(Call call)
        {
            var request = Request(call);
            var customer = Customer(call, request);
            var type = InvestorType(call, (string)request.GetValue("InvestortypeID", StringComparison.OrdinalIgnoreCase));
            decimal pv = call.Bank.AccountsOf((string)customer["CustomerID"]).Where(a => (string)a["AccountType"] == "Saving" || (string)a["AccountType"] == "Current").Sum(a => (decimal)a["Balance"]);
            decimal pmt = Math.Round(pv / 120, 0);
            int years = (int?)type["Years"] ?? 10;
            double r = (double)type["ExpectReturn"];
            long Value(double rate, int n) => (long)Math.Round((double)pv * Math.Pow(1 + rate, n) + (double)pmt * 12 * (rate == 0 ? n : (Math.Pow(1 + rate, n) - 1) / rate));
            var path = new JArray(Enumerable.Range(1, years).Select(n => new JObject
            {
                ["INVESTOR_TYPE_ID"] = type["InvestortypeID"], ["ITERATION"] = n,
                ["PERCENTILE_95"] = Value(r + 0.03, n), ["PERCENTILE_80"] = Value(r + 0.015, n), ["PERCENTILE_50"] = Value(r, n),
                ["PERCENTILE_20"] = Value(r - 0.015, n), ["PERCENTILE_5"] = Value(r - 0.03, n),
            }));
            return new JObject
            {
                ["RoboWealthPath"] = path, ["TotalRecord"] = path.Count,
                ["wealthPathVal"] = Value(r, years), ["wealthPathYear"] = years, ["wealthPathPV"] = pv, ["wealthPathPMT"] = pmt,
                ["markerYear"] = years, ["markerVal"] = Value(r, years), ["goalVal"] = Value(r, years), ["expRate"] = r,
            };
        }

        /// <summary>The allocation class (Classes) that a fund's asset class counts in.</summary>
        static string ClassOf(JObject fund) => (string)fund["AssetClass"] switch
        {
            "Cash_equivalent" or "FixedIncome" => "FixedIncomeLocal", "Equity" => "EquityLocal", "Multi_asset" => "EquityLocal", _ => "Alternative"
        };

        /// <summary>The asset class codes the portfolio's recommend pages read, in the order of Funds.AssetClasses.</summary>
        static readonly string[] ClassCodes = { "MM", "FI", "MIX", "EQ", "AI", "OTH" };

        static JObject FundEntity(Call call, JObject fundShare, JObject type)
        {
            var fund = Funds.Fund(call, (string)fundShare["FundCode"]);
            int group = Array.IndexOf(Classes, ClassOf(fund));
            return new JObject
            {
                ["FundCode"] = fund["FundCode"],
                ["FundLevelPercentage"] = fundShare["Percent"].ToString(),
                ["AllocGroupID"] = (group + 1).ToString(),
                ["AllocNameEN"] = ClassNames[group],
                ["AllocNameTH"] = ClassNames[group],
                ["AssetCompany"] = fund["AssetCompany"],
                ["assetClass"] = ClassCodes[Array.IndexOf(Funds.AssetClasses, (string)fund["AssetClass"])],
                ["MinSub"] = decimal.Parse((string)fund["MinSub"], CultureInfo.InvariantCulture),
                ["RecMinSub"] = decimal.Parse((string)fund["MinSub"], CultureInfo.InvariantCulture),
                ["IsFundRecommend"] = true,
                ["IsRecommend"] = true,
            };
        }

        /// <summary>The investor type's solution of that id (SF one fund, MF several), or null.</summary>
        static JObject Solution(Call call, JObject type, string id) =>
            call.Bank.List("roboSolutions").OfType<JObject>().FirstOrDefault(x => (string)x["InvestortypeID"] == (string)type["InvestortypeID"] && (string)x["SolutionID"] == id);

        static JObject SolutionEntity(Call call, JObject solution, JObject type) => new JObject
        {
            ["SolutionID"] = solution["SolutionID"],
            ["SolutionDescEN"] = solution["SolutionDescEN"],
            ["SolutionDescTH"] = solution["SolutionDescTH"],
            ["SolutionRecommendEN"] = type["InvestorTypeRecommendEN"],
            ["SolutionRecommendTH"] = type["InvestorTypeRecommendTH"],
            ["ExpectReturnDescEN"] = type["ExpectReturnDescEN"],
            ["ExpectReturnDescTH"] = type["ExpectReturnDescTH"],
            ["IsExpand"] = solution["IsExpand"],
            ["FundList"] = new JArray(((JArray)solution["Funds"]).OfType<JObject>().Select(f => FundEntity(call, f, type))),
            ["PastPerformance1YList"] = new JArray(),
        };

        /// <summary>The solutions recommended for the investor type that the answers score into.</summary>
        [Route(Api + "GetRecommendOption")]
        static object RecommendOption(Call call)
        {
            var request = Request(call);
            Customer(call, request);
            var type = TypeOf(call, ChosenAnswers(call, request["ans"] as JObject));
            var list = TypeEntity(type);
            list.Remove("HasGoalBase");
            list.Remove("HasWealthPath");
            Allocation(list, type);
            list["RoboSolution"] = new JArray(call.Bank.List("roboSolutions").OfType<JObject>()
                .Where(x => (string)x["InvestortypeID"] == (string)type["InvestortypeID"]).Select(x => SolutionEntity(call, x, type)));
            list["PastPerformanceList"] = new JArray();
            return list;
        }

        /// <summary>The customer's recommendation (RoboCustomerEntity): their investor type and solution, against their own holdings.</summary>
        static JObject CustomerEntity(Call call, JObject customer)
        {
            var robo = RoboCustomer(call, customer);
            var entity = new JObject { ["CUST_ID"] = customer["CustomerID"], ["CIF_ID"] = customer["CustomerID"], ["USERNAME"] = customer["CustomerID"] };
            var unitHolders = call.Bank.AccountsOf((string)customer["CustomerID"]).Where(a => (string)a["AccountType"] == "MutualFund").ToList();
            entity["OpenAO"] = unitHolders.Count == 0;
            if (robo == null)
                return entity;
            var type = InvestorType(call, (string)robo["InvestortypeID"]);
            var solution = Solution(call, type, (string)robo["SolutionID"]);
            entity["INVESTOR_TYPE_ID"] = robo["InvestortypeID"];
            entity["SOLUTION_ID"] = robo["SolutionID"];
            entity["FIRST_SMA_USED_DATE"] = robo["Date"];
            entity["LAST_SMA_USED_DATE"] = robo["Date"];
            entity["DASHBOARD_FLAG"] = true;
            var investor = new JObject
            {
                ["InvestortypeID"] = type["InvestortypeID"], ["SolutionID"] = robo["SolutionID"],
                ["InvestorTypeDesc"] = type["InvestorTypeDescEN"], ["InvestorTypeDescLongEN"] = type["InvestorTypeDescLongEN"], ["InvestorTypeDescLongTH"] = type["InvestorTypeDescLongTH"],
                ["InvestorTypeRecommendEN"] = type["InvestorTypeRecommendEN"], ["InvestorTypeRecommendTH"] = type["InvestorTypeRecommendTH"],
                ["ExpectReturnDescEN"] = type["ExpectReturnDescEN"], ["ExpectReturnDescTH"] = type["ExpectReturnDescTH"],
                ["SolutionDescEN"] = solution?["SolutionDescEN"], ["SolutionDescTH"] = solution?["SolutionDescTH"],
                ["DASHBOARD_FLAG"] = true, ["CustHasAccount"] = unitHolders.Count > 0, ["IsTransaction"] = unitHolders.Count > 0,
                ["UnitHolderList"] = new JArray(unitHolders.Select(u => (string)u["AccountNo"])),
                ["EMAIL"] = customer["Email"], ["MOBILE_NO"] = customer["MobileNo"],
            };
            Allocation(investor, type);
            // The customer's own holdings by the same classes (in percent of their value).
            var holdings = unitHolders.SelectMany(u => Funds.Holdings(call, (string)u["AccountNo"])).ToList();
            decimal total = holdings.Sum(h => Funds.Value(call, h));
            foreach (var c in Classes)
                investor["Cust_" + c] = total == 0 ? 0m : Math.Round(holdings.Where(h => ClassOf(Funds.Fund(call, (string)h["FundCode"])) == c).Sum(h => Funds.Value(call, h)) * 100 / total, 2);
            investor["Cust_PortfolioVal"] = total;
            investor["PortfolioValue"] = total;
            var funds = solution == null ? new JArray() : new JArray(((JArray)solution["Funds"]).OfType<JObject>().Select(f => FundEntity(call, f, type)));
            investor["FundRecommendList"] = new JObject { ["RoboFundRecommends"] = funds, ["TotalRecord"] = funds.Count, ["UnitHolderList"] = investor["UnitHolderList"].DeepClone() };
            // The customer's robo investment: the recommended funds bought under their subscription, as held now (their value and
            // gain in percent of their cost, as Funds.cs gives a holding's).
            var bought = new JArray(funds.OfType<JObject>().Where(f => BoughtSince(call, customer, robo["Subscription"] as JObject, (string)f["FundCode"])
                && holdings.Any(h => (string)h["FundCode"] == (string)f["FundCode"])).Select(f =>
            {
                var held = holdings.Where(h => (string)h["FundCode"] == (string)f["FundCode"]).ToList();
                decimal value = held.Sum(h => Funds.Value(call, h)), cost = held.Sum(h => (decimal)h["Cost"]);
                var e = (JObject)f.DeepClone();
                e["PortfolioVal"] = value;
                e["GainLoss"] = Funds.GainPercent(value, cost);
                e["IsSubscription"] = true;
                return e;
            }));
            investor["FundCustomerList"] = new JObject { ["RoboFundRecommends"] = bought, ["TotalRecord"] = bought.Count };
            entity["Investor"] = investor;
            return entity;
        }

        [Route(Api + "GetCustomerData")]
        [Route(Api + "GetCustomerNewWealth")]
        static object CustomerData(Call call) => CustomerEntity(call, Customer(call, Request(call)));

        /// <summary>Keeps the chosen solution (of the customer's scored investor type) as the customer's recommendation.</summary>
        [Route(Api + "UpdateCustomer")]
        static object SaveChoice(Call call)
        {
            var request = Request(call);
            var customer = Customer(call, request);
            var type = InvestorType(call, (string)request["investorType"]);
            var solution = Solution(call, type, (string)request["solutionID"]) ?? throw new BankError("R0004", "Please choose one of the solutions offered");
            var draft = call.Bank.Find("roboDrafts", "CustomerID", (string)customer["CustomerID"]);
            var robo = RoboCustomer(call, customer);
            if (robo == null)
                call.Bank.List("roboCustomers").Add(robo = new JObject { ["CustomerID"] = customer["CustomerID"] });
            robo["InvestortypeID"] = type["InvestortypeID"];
            robo["SolutionID"] = solution["SolutionID"];
            robo["Answers"] = draft?["Answers"]?.DeepClone() ?? robo["Answers"];
            robo["Date"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return CustomerEntity(call, customer);
        }

        static decimal Percent(JObject fund) => decimal.Parse((string)fund["FundLevelPercentage"], CultureInfo.InvariantCulture);

        /// <summary>The smallest whole amount whose shares meet every recommended fund's minimum subscription.</summary>
        static decimal Minimum(List<JObject> funds) =>
            funds.Count == 0 ? 0m : Math.Ceiling(funds.Max(f => (decimal)f["MinSub"] * 100 / Percent(f)));

        /// <summary>
        /// The recommended funds of the customer's solution, to subscribe to: with the customer's subscription (the
        /// amount shared across the funds by their percentages) each fund's share (RecMinSub), whether it was bought
        /// since (IsSubscription) and the amount (sumMinSub); without one, each fund's share of the minimum
        /// (sumMinSub), the smallest amount whose shares meet every fund's minimum subscription.
        /// </summary>
        static JObject SubscriptionList(Call call, JObject customer)
        {
            var investor = CustomerEntity(call, customer)["Investor"] as JObject;
            var list = investor?["FundRecommendList"] as JObject ?? new JObject { ["RoboFundRecommends"] = new JArray(), ["TotalRecord"] = 0 };
            var funds = ((JArray)list["RoboFundRecommends"]).OfType<JObject>().ToList();
            var subscription = RoboCustomer(call, customer)?["Subscription"] as JObject;
            decimal? amount = subscription == null ? Minimum(funds) : (decimal?)subscription["Amount"];
            decimal left = amount ?? 0m;
            foreach (var f in funds)
            {
                decimal share = f == funds.Last() ? left : Math.Round((amount ?? 0m) * Percent(f) / 100, 2);
                left -= share;
                f["RecMinSub"] = amount == null ? f["MinSub"] : share;
                f["IsSubscription"] = BoughtSince(call, customer, subscription, (string)f["FundCode"]);
            }
            list["HasTrnRecSub"] = subscription != null;
            list["sumMinSub"] = amount;
            return list;
        }

        /// <summary>Whether the customer has a confirmed buy of the fund since their subscription (none without one).</summary>
        static bool BoughtSince(Call call, JObject customer, JObject subscription, string fundCode) =>
            subscription != null && call.Bank.List("fundOrders").OfType<JObject>().Any(o => (string)o["CustomerID"] == (string)customer["CustomerID"]
                && (string)o["Type"] == "Buy" && (string)o["Status"] == "Confirmed" && (string)o["FundCode"] == fundCode
                && string.CompareOrdinal((string)o["ConfirmDate"], (string)subscription["Date"]) >= 0);

        [Route(Api + "GetRecommendSubscription")]
        [Route(Api + "GetRecommendSubscriptionNewWealth")]
        static object RecommendedFunds(Call call) => SubscriptionList(call, Customer(call, Request(call)));

        /// <summary>
        /// The customer's subscription to the recommended funds: an amount ("value", at least the minimum) shared across
        /// them by their percentages, or none (each fund bought on its own, from its minimum subscription).
        /// </summary>
        [Route(Api + "ProportionInvestment")]
        static object Proportion(Call call)
        {
            var request = Request(call);
            var customer = Customer(call, request);
            var robo = RoboCustomer(call, customer) ?? throw new BankError("R0005", "Please answer the questions for a recommendation first");
            decimal? amount = (decimal?)request["value"];
            robo.Remove("Subscription");
            decimal minimum = (decimal)SubscriptionList(call, customer)["sumMinSub"];
            if (amount < minimum)
                throw new BankError("R0006", $"The minimum investment in the recommended funds is {minimum:N0} THB");
            robo["Subscription"] = new JObject { ["Amount"] = amount, ["Date"] = DateTime.Now.ToString("s") };
            call.Bank.Save();
            return SubscriptionList(call, customer);
        }

        /// <summary>Drops the customer's subscription: the recommended funds again from their minimum.</summary>
        [Route(Api + "ClearRecommendSubscription")]
        static object ClearSubscription(Call call)
        {
            var customer = Customer(call, Request(call));
            RoboCustomer(call, customer)?.Remove("Subscription");
            call.Bank.Save();
            return SubscriptionList(call, customer);
        }

        /// <summary>
        /// A buy of one of the recommended funds, reported once it is paid (its fund, amount and reference): the customer's
        /// confirmed buy; it answers the recommended funds, that one bought since the subscription (IsSubscription).
        /// </summary>
        [Route(Api + "UpdateSubscriptionStatus")]
        static object SubscriptionBought(Call call)
        {
            var request = Request(call);
            var customer = Customer(call, request);
            var order = call.Bank.Find("fundOrders", "RefNo", (string)request["trancode"]);
            if (order == null || (string)order["CustomerID"] != (string)customer["CustomerID"] || (string)order["Type"] != "Buy" || (string)order["Status"] != "Confirmed"
                || (string)order["FundCode"] != (string)request["fundCode"] || (decimal)order["Amount"] != (decimal?)request["amount"])
                throw new BankError("R0007", $"There is no paid buy {request["trancode"]} of {request["amount"]} THB in {request["fundCode"]}");
            return SubscriptionList(call, customer);
        }

        [Route(Api + "AddLogActivity")]
        [Route(Api + "UpdateCustAcknowledge")]
        [Route(Api + "UpdateCustomerData")]
        static object Acknowledge(Call call) { Customer(call, Request(call)); return new JObject { ["Result"] = true }; }
    }
}
