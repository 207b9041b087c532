// The stand-in for the bank's servers: the mutual fund services (MutualFundService.aspx, the NewWealth, NewSuit,
// AccountOpening and RSPMutualFund JSON services): the store's funds and NAVs, the customer's unit holder
// account (an "accounts" item of AccountType MutualFund) and its holdings, buy/sell/switch orders (a buy by card paid on
// the card company's page, CBSPaymentRequest.aspx), regular
// savings plans (RSP), and the fund account opening with its suitability test.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Funds
    {
        // ---- the store ----------------------------------------------------------------------------------------

        internal static JObject Fund(Call call, string code) =>
            call.Bank.Find("funds", "FundCode", code?.Trim()) ?? throw new BankError("M0101", "Unknown fund: " + code);

        /// <summary>The customer's unit holder account (the first, when there are several), or null.</summary>
        internal static JObject UnitHolder(Call call) =>
            call.Bank.AccountsOf((string)call.Customer["CustomerID"]).FirstOrDefault(a => (string)a["AccountType"] == "MutualFund");

        internal static JObject OwnUnitHolder(Call call, string accountNo)
        {
            var account = call.Bank.Account(accountNo?.Trim());
            if (account == null || (string)account["AccountType"] != "MutualFund" || (string)account["CustomerID"] != (string)call.Customer["CustomerID"])
                throw new BankError("M0102", "Unknown unit holder account: " + accountNo);
            return account;
        }

        /// <summary>A bank account of the signed-in customer (not a fund account), or the bank's error.</summary>
        internal static JObject OwnBankAccount(Call call, string accountNo)
        {
            var account = call.Bank.Account(accountNo?.Trim());
            if (account == null || (string)account["CustomerID"] != (string)call.Customer["CustomerID"] || (string)account["AccountType"] == "MutualFund")
                throw new BankError("M0103", "Unknown account: " + accountNo);
            return account;
        }

        internal static IEnumerable<JObject> Holdings(Call call, string unitHolderNo) =>
            call.Bank.List("fundHoldings").OfType<JObject>().Where(h => (string)h["AccountNo"] == unitHolderNo && (decimal)h["Units"] > 0);

        internal static decimal Nav(JObject fund) => (decimal)fund["NAV"];

        internal static decimal Value(Call call, JObject holding) => Math.Round((decimal)holding["Units"] * Nav(Fund(call, (string)holding["FundCode"])), 2);

        /// <summary>A gain in percent of its cost (0 with no cost), as the fund and robo pages show it.</summary>
        internal static decimal GainPercent(decimal value, decimal cost) => cost == 0 ? 0m : Math.Round((value - cost) * 100 / cost, 2);

        /// <summary>The unit holder account's balance in the store follows its holdings' value at the NAV.</summary>
        internal static void Revalue(Call call, JObject unitHolder)
        {
            unitHolder["Balance"] = Holdings(call, (string)unitHolder["AccountNo"]).Sum(h => Value(call, h));
        }

        internal static decimal Amount(string text)
        {
            if (!decimal.TryParse((text ?? "").Replace(",", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal amount) || amount <= 0)
                throw new BankError("M0104", "Invalid amount");
            return amount;
        }

        static string Ref(string prefix) => prefix + DateTime.Now.ToString("yyMMddHHmmss") + Gateway.RandomText(3).ToUpperInvariant();

        internal static string Name(JObject customer) => (string)customer["FirstNameEN"] + " " + (string)customer["LastNameEN"];

        /// <summary>An "accounts" item as the app's AccountEntity.</summary>
        internal static JObject AccountEntity(JObject a, int id)
        {
            string type = (string)a["AccountType"];
            int accType = type switch { "Saving" => 1, "Current" => 2, "Fixed" => 3, "CreditCard" => 4, "MutualFund" => 7, _ => 0 };
            return new JObject
            {
                ["AccID"] = id,
                ["CustID"] = a["CustomerID"],
                ["AccGroup"] = 1,
                ["PrimaryAcc"] = id == 1,
                ["BankCode"] = "025",
                ["AccNo"] = a["AccountNo"],
                ["AccType"] = accType,
                ["AccNickName"] = a["NickName"] ?? a["ProductName"],
                ["AccName"] = a["ProductName"],
                ["LedgerBal"] = a["Balance"],
                ["AvailBal"] = a["Balance"],
                ["AccStatus"] = (string)a["Status"] == "Active" ? 1 : 0,
                ["DisplayAccountNo"] = a["AccountNo"],
                ["DisplayAccountType"] = a["ProductName"],
            };
        }

        // ---- fund info ----------------------------------------------------------------------------------------

        internal static JObject FundInfo(Call call, JObject fund, JObject unitHolder = null)
        {
            var holding = unitHolder == null ? null : Holdings(call, (string)unitHolder["AccountNo"]).FirstOrDefault(h => (string)h["FundCode"] == (string)fund["FundCode"]);
            return new JObject
            {
                ["AssetCompany"] = fund["AssetCompany"],
                ["FundCode"] = fund["FundCode"],
                ["FundNameTH"] = fund["FundNameTH"],
                ["FundNameEN"] = fund["FundNameEN"],
                ["BuyFromCreditCard"] = fund["BuyFromCreditCard"] ?? false,
                ["FundAccount"] = unitHolder?["AccountNo"],
                ["MFAccountNo"] = unitHolder?["AccountNo"],
                ["MinSub"] = fund["MinSub"],
                ["InfoDate"] = fund["NAVDate"],
                ["FundDate"] = fund["NAVDate"],
                ["FundDateStr"] = fund["NAVDate"],
                ["RiskLevel"] = fund["RiskLevel"],
                ["NAV"] = fund["NAV"],
                ["BID"] = fund["NAV"],
                ["Offer"] = fund["NAV"],
                ["SwitchIn"] = fund["NAV"],
                ["SwitchOut"] = fund["NAV"],
                ["FundGroupCode"] = fund["FundGroupCode"],
                ["FundGroupNameEN"] = fund["FundGroupNameEN"],
                ["FundGroupNameTH"] = fund["FundGroupNameTH"],
                ["NAVChange"] = fund["NAVChange"],
                ["Dec"] = fund["NAVChange"],
                ["Percen"] = fund["NAVChangePercent"],
                ["HasFund"] = holding != null,
                ["UnitBAL"] = holding?["Units"] ?? 0m,
                ["PortfolioVal"] = holding == null ? 0m : Value(call, holding),
                ["AboutEN"] = fund["AboutEN"],
                ["AboutTH"] = fund["AboutEN"],
                ["SortOrder"] = fund["SortOrder"],
                ["IsEnableTransfer"] = true,
                ["ErrorCode"] = "0000",
            };
        }

        // ---- version checks: the store's app is current -------------------------------------------------------

        [Route("MutualFundService.aspx", "CheckVersionMF")]
        [Route("MutualFundService.aspx", "getToggle")]
        static object CheckVersion(Call call) { _ = call.Customer; return new { Result = true }; }

        [Route("CheckVersionMFNewWeal")]
        static object CheckVersionNewWealth(Call call) { _ = call.Customer; return new { Result = true }; }

        // ---- the portfolio graph ------------------------------------------------------------------------------

        internal static readonly string[] AssetClasses = { "Cash_equivalent", "FixedIncome", "Multi_asset", "Equity", "Alternative", "Other" };

        /// <summary>The pie of the holdings (all unit holder accounts, or one) by asset class, in percent of their value, and the
        /// holdings as the portfolio tab lists them (MyPortfolioList).</summary>
        internal static JObject Graph(Call call, IEnumerable<JObject> unitHolders)
        {
            var holdings = unitHolders.SelectMany(u => Holdings(call, (string)u["AccountNo"])).ToList();
            decimal total = holdings.Sum(h => Value(call, h));
            decimal cost = holdings.Sum(h => (decimal)h["Cost"]);
            var pie = new JObject();
            foreach (string asset in AssetClasses)
            {
                decimal part = holdings.Where(h => (string)Fund(call, (string)h["FundCode"])["AssetClass"] == asset).Sum(h => Value(call, h));
                pie[asset] = total == 0 ? 0m : Math.Round(part * 100 / total, 2);
            }
            pie["Amount"] = total;
            pie["GainorLoss"] = total - cost;
            pie["PercentGainorLoss"] = (double)GainPercent(total, cost);
            pie["DateGraph"] = DateTime.Now.ToString("dd MMM yyyy", CultureInfo.InvariantCulture);
            pie["UrlPieGraph"] = "?token=" + string.Join("|", AssetClasses.Select(a => ((decimal)pie[a]).ToString(CultureInfo.InvariantCulture)));
            var rows = new JArray(holdings.Select(h =>
            {
                decimal value = Value(call, h), paid = (decimal)h["Cost"];
                return new JObject
                {
                    ["MyFundName"] = h["FundCode"], ["Account"] = h["AccountNo"], ["Amount"] = value, ["Unit"] = h["Units"],
                    ["NAV"] = Nav(Fund(call, (string)h["FundCode"])), ["GainLossAmount"] = value - paid, ["GainLossPer"] = GainPercent(value, paid),
                };
            }));
            return new JObject { ["Result"] = true, ["PieGraph"] = pie, ["LineGraph"] = new JArray(), ["MyPortfolioList"] = new JObject { ["MyPortfolio"] = rows, ["TotalRecord"] = rows.Count } };
        }

        [Route("MutualFundService.aspx", "getgraphlandingdata")]
        static object GraphLanding(Call call) =>
            Graph(call, call.Bank.AccountsOf((string)call.Customer["CustomerID"]).Where(a => (string)a["AccountType"] == "MutualFund"));

        [Route("MutualFundService.aspx", "getgraphbyunitholder")]
        static object GraphOfUnitHolder(Call call) => Graph(call, new[] { OwnUnitHolder(call, call["unitHolder"]) });

        // ---- accounts -----------------------------------------------------------------------------------------

        /// <summary>The customer's accounts of one type (the app's AccountType number), those a payment may come from (20:
        /// savings and current, as listmyaccountV2 takes it), or all ("all"): listmyaccount
        /// with an acctype (ManageAccounts.ListMyAccount hands it here).</summary>
        internal static object ListMyAccount(Call call)
        {
            string wanted = call["acctype"];
            var list = new JArray();
            int id = 0;
            foreach (var a in call.Bank.AccountsOf((string)call.Customer["CustomerID"]))
            {
                if ((string)a["AccountType"] == "MutualFund")
                    Revalue(call, a);
                var entity = AccountEntity(a, ++id);
                if (wanted == null || wanted == "all" || (string)entity["AccType"] == wanted || wanted == "20" && (int)entity["AccType"] is 1 or 2)
                    list.Add(entity);
            }
            return new JObject { ["Account"] = list, ["TotalRecord"] = list.Count };
        }

        /// <summary>The bank account a sell pays into: the customer's first savings or current account.</summary>
        [Route("MutualFundService.aspx", "getsellaccnobymfaccno")]
        static object SellAccount(Call call)
        {
            var unitHolder = OwnUnitHolder(call, call["mfaccno"]);
            var account = PayoutAccount(call, unitHolder);
            return AccountEntity(account, 1);
        }

        internal static JObject PayoutAccount(Call call, JObject unitHolder) =>
            call.Bank.Account((string)unitHolder["PayoutAccountNo"])
            ?? call.Bank.AccountsOf((string)unitHolder["CustomerID"]).First(a => (string)a["AccountType"] == "Saving" || (string)a["AccountType"] == "Current");

        // ---- funds and holdings -------------------------------------------------------------------------------

        /// <summary>The holdings of a unit holder account, valued at the store's NAVs.</summary>
        [Route("MutualFundService.aspx", "listfundcustomerbyaccno")]
        static object ListHoldings(Call call)
        {
            var unitHolder = OwnUnitHolder(call, call["accountno"] ?? call["accno"]);
            var list = new JArray();
            foreach (var h in Holdings(call, (string)unitHolder["AccountNo"]))
                list.Add(HoldingEntity(call, unitHolder, Fund(call, (string)h["FundCode"]), h));
            return new JObject { ["Fund"] = list, ["TotalRecord"] = list.Count };
        }

        internal static JObject HoldingEntity(Call call, JObject unitHolder, JObject fund, JObject h)
        {
            decimal value = h == null ? 0m : Value(call, h);
            return new JObject
            {
                ["AssetCompany"] = fund["AssetCompany"],
                ["MFAccountNo"] = unitHolder["AccountNo"],
                ["MFAccName"] = Name(call.Customer),
                ["FundCode"] = fund["FundCode"],
                ["FundName"] = fund["FundNameEN"],
                ["FundNameEN"] = fund["FundNameEN"],
                ["FundNameTH"] = fund["FundNameTH"],
                ["FundGroupCode"] = fund["FundGroupCode"],
                ["FundGroupNameEN"] = fund["FundGroupNameEN"],
                ["FundGroupNameTH"] = fund["FundGroupNameTH"],
                ["FundType"] = fund["FundGroupCode"],
                ["FundTypeNameEN"] = fund["FundGroupNameEN"],
                ["FundTypeNameTH"] = fund["FundGroupNameTH"],
                ["AssetClass"] = fund["AssetClass"],
                ["RiskLevel"] = fund["RiskLevel"],
                ["UnitPrice"] = fund["NAV"],
                ["NAV"] = fund["NAV"],
                ["UnitBAL"] = h?["Units"] ?? 0m,
                ["PortfolioVal"] = value,
                ["GainLoss"] = h == null ? 0m : GainPercent(value, (decimal)h["Cost"]),
                ["INQDate"] = fund["NAVDate"],
                ["SellAccNo"] = PayoutAccount(call, unitHolder)["AccountNo"],
                ["HasFund"] = h != null,
                ["ReadyToRedeem"] = h != null,
                ["BalanceRedeem"] = ((decimal?)h?["Units"] ?? 0m).ToString(CultureInfo.InvariantCulture),
                ["Percen"] = fund["NAVChangePercent"],
                ["Dec"] = fund["NAVChange"],
                ["FundInfo"] = FundInfo(call, fund, unitHolder),
            };
        }

        /// <summary>One fund of a unit holder account (no units when the account holds none of it).</summary>
        [Route("MutualFundService.aspx", "getfundcustomerbyaccno")]
        static object Holding(Call call)
        {
            var unitHolder = OwnUnitHolder(call, call["accno"]);
            var fund = Fund(call, call["fundcode"]);
            return HoldingEntity(call, unitHolder, fund, Holdings(call, (string)unitHolder["AccountNo"]).FirstOrDefault(h => (string)h["FundCode"] == (string)fund["FundCode"]));
        }

        /// <summary>
        /// The funds a flow offers: buy, RSP and switch-in offer every fund; sell and switch-out the funds that the
        /// unit holder account holds.
        /// </summary>
        [Route("MutualFundService.aspx", "listmfbymfflowtype")]
        static object ListByFlow(Call call)
        {
            var unitHolder = string.IsNullOrEmpty(call["accno"]) ? UnitHolder(call) : OwnUnitHolder(call, call["accno"]);
            int flow = int.TryParse(call["flowtype"], out int f) ? f : 1;
            var held = unitHolder == null ? new HashSet<string>() : Holdings(call, (string)unitHolder["AccountNo"]).Select(h => (string)h["FundCode"]).ToHashSet();
            var list = new JArray();
            foreach (var fund in call.Bank.List("funds").OfType<JObject>().OrderBy(x => (int)x["SortOrder"]))
                if (!(flow == 2 || flow == 3 || flow == 9 || flow == 10) || held.Contains((string)fund["FundCode"]))
                    list.Add(FundInfo(call, fund, unitHolder));
            return new JObject { ["FundInfo"] = list, ["TotalRecord"] = list.Count };
        }

        [Route("MutualFundService.aspx", "listfundinfobyfundname")]
        static object SearchFunds(Call call)
        {
            string text = (call["fundcode"] ?? "").Trim();
            var unitHolder = UnitHolder(call);
            var list = new JArray();
            foreach (var fund in call.Bank.List("funds").OfType<JObject>().OrderBy(x => (int)x["SortOrder"]))
                if (text.Length == 0 || ((string)fund["FundCode"]).Contains(text, StringComparison.OrdinalIgnoreCase) || ((string)fund["FundNameEN"]).Contains(text, StringComparison.OrdinalIgnoreCase) || ((string)fund["FundNameTH"]).Contains(text))
                    list.Add(FundInfo(call, fund, unitHolder));
            return new JObject { ["FundInfo"] = list, ["TotalRecord"] = list.Count };
        }

        /// <summary>The asset companies' names (the list of values the fund lists head their groups with: "EN|TH").</summary>
        [Route("MutualFundService.aspx", "getlov")]
        static object AssetCompanies(Call call)
        {
            _ = call.Customer;
            return new JArray(call.Bank.List("fundCompanies").OfType<JObject>().Select((c, i) => new JObject
            {
                ["ListOfValueID"] = (i + 1).ToString(),
                ["ListOfValueType"] = "AssetCompany",
                ["ListOfValueName"] = c["AssetCompany"],
                ["ListOfValueNameTH"] = (string)c["NameEN"] + "|" + (string)c["NameTH"],
                ["Order"] = i + 1,
            }));
        }

        [Route("MutualFundService.aspx", "getfundinfobyfundcode")]
        static object FundByCode(Call call) => FundInfo(call, Fund(call, call["fundcode"]), UnitHolder(call));

        /// <summary>
        /// Whether the unit holder account may buy (or switch into) the fund as it is, or must first have its details
        /// upgraded (the flip): an account of the customer (custidmd5) that is active, and, for a fund that only accounts
        /// opened with the fund account opening form may hold (the store's OpenAccountOnly), one opened so (fundOpenings).
        /// </summary>
        [Route("MutualFundService.aspx", "CheckFlipOA")]
        static object CheckFlip(Call call)
        {
            var account = OwnUnitHolder(call, call["mfaccno"]);
            var fund = Fund(call, call["fundcode"]);
            string refusal = !string.Equals(call["custidmd5"], Login.CustMd5((string)account["CustomerID"]), StringComparison.OrdinalIgnoreCase)
                    ? "Unknown unit holder account: " + account["AccountNo"]
                : (string)account["Status"] != "Active" ? $"The unit holder account {account["AccountNo"]} is not active"
                : (bool?)fund["OpenAccountOnly"] == true && call.Bank.Find("fundOpenings", "AccountNo", (string)account["AccountNo"]) == null
                    ? $"{fund["FundCode"]} is for unit holder accounts opened with the fund account form: please update the details of account {account["AccountNo"]} first"
                : null;
            return new JObject { ["Result"] = refusal == null, ["ErrorMessage"] = refusal };
        }

        // ---- the flip: an older unit holder account's details updated to the fund account form's (FlipFundAccount) ----

        const string Flip = "/MF.Service/service/FlipFundAccount/";

        /// <summary>
        /// Whether the unit holder account (mfAccount) may be flipped, as the opening's checks: Thai (1), 20 or older (2), a
        /// savings or current account to pay into (3, with the accounts), no suspicion (4), the customer's details (5); and
        /// the account itself (6: its payout account). An account already flipped or opened with the form is told so.
        /// </summary>
        [Route(Flip + "CheckAccount")]
        static object FlipCheckAccount(Call call)
        {
            var customer = call.Customer;
            var unitHolder = OwnUnitHolder(call, call["mfAccount"]);
            if (call.Bank.Find("fundOpenings", "AccountNo", (string)unitHolder["AccountNo"]) != null)
                return new JObject { ["ErrorCode"] = "M0151", ["ErrorMessage"] = $"The details of account {unitHolder["AccountNo"]} are up to date" };
            var kyc = call.Bank.Find("kyc", "CustomerID", (string)customer["CustomerID"]);
            string nationality = (string)kyc?["Nationality"] ?? "THAI";
            var address = kyc?["Address"] as JObject ?? new JObject();
            var dob = DateTime.Parse((string)customer["DOB"], CultureInfo.InvariantCulture);
            int age = DateTime.Today.Year - dob.Year - (DateTime.Today.DayOfYear < dob.DayOfYear ? 1 : 0);
            var deposits = call.Bank.AccountsOf((string)customer["CustomerID"]).Where(a => (string)a["AccountType"] == "Saving" || (string)a["AccountType"] == "Current").ToList();
            int id = 0;
            var info = new JObject
            {
                ["CustomerID"] = customer["CustomerID"], ["CIFID"] = customer["CustomerID"], ["CitizenID"] = customer["CitizenID"], ["DOB"] = customer["DOB"],
                ["FirstNameEN"] = customer["FirstNameEN"], ["LastNameEN"] = customer["LastNameEN"], ["FirstNameTH"] = customer["FirstNameTH"], ["LastNameTH"] = customer["LastNameTH"],
                ["PrefixEN"] = customer["TitleEN"], ["PrefixTH"] = customer["TitleTH"], ["Nationality"] = nationality, ["Email"] = customer["Email"], ["MobileNoOTP"] = customer["MobileNo"],
                ["SepAddr"] = address["addressNo"], ["Group"] = address["moo"], ["Building"] = address["building"], ["Soi"] = address["soi"], ["Road"] = address["road"],
                ["District"] = address["subDistrict"], ["Amphur"] = address["district"], ["ProvinceName"] = address["province"], ["ZipCode"] = address["postCode"],
            };
            var account = new JObject
            {
                ["MFAccountNo"] = unitHolder["AccountNo"], ["MFAccountName"] = Name(customer), ["AccountNo"] = PayoutAccount(call, unitHolder)["AccountNo"],
            };
            JObject Check(string n, bool ok, JObject value = null) => new JObject { ["ResultID"] = n, ["Result"] = ok, ["ResultValue"] = value?.ToString(Newtonsoft.Json.Formatting.None) };
            return new JObject
            {
                ["ErrorCode"] = "0000",
                ["Result"] = new JArray
                {
                    Check("1", nationality.Equals("THAI", StringComparison.OrdinalIgnoreCase)), Check("2", age >= 20),
                    Check("3", deposits.Count > 0, new JObject { ["Account"] = new JArray(deposits.Select(a => AccountEntity(a, ++id))) }),
                    Check("4", true), Check("5", true, info), Check("6", true, account),
                },
            };
        }

        /// <summary>What the flip's pages keep between their steps (its MFAOInfo), for the session.</summary>
        [Route(Flip + "FlipFundTranSessState")]
        static object FlipKeepInfo(Call call)
        {
            _ = call.Customer;
            if (JToken.Parse(call["MFAOInfo"] ?? "{}") is JObject info)
                call.Session.Pending["FlipInfo"] = info;
            return new JObject { ["Result"] = true, ["ResultValue"] = call["TranStateID"] };
        }

        // The flip's form checks, lists and FATCA questions are the opening's.
        [Route(Flip + "CheckFlipCIDExpire")]
        static object FlipIdCardExpiry(Call call) => CheckIdCardExpiry(call);

        [Route(Flip + "CheckDOPA")]
        static object FlipLaserCode(Call call) => CheckLaserCode(call);

        [Route(Flip + "FATCAStatus")]
        static object FlipFatcaStatus(Call call) => FatcaStatus(call);

        [Route(Flip + "QuestionFATCA")]
        static object FlipFatcaQuestions(Call call) => FatcaQuestions(call);

        [Route(Flip + "CheckActiveAccount")]
        static object FlipPayoutAccount(Call call) => CheckPayoutAccount(call);

        [Route(Flip + "MasterDataList")]
        static object FlipLists(Call call) => Insurance.Gzip(OpeningLists(call));

        [Route(Flip + "ListAddressValue")]
        static object FlipAddressValues(Call call) => AddressValues(call);

        /// <summary>The flip's form is complete: it is kept and an OTP goes to the customer's mobile.</summary>
        [Route(Flip + "GetOTPRefByUsername")]
        static object FlipOtp(Call call) => FormOtp(call, "FlipInfo");

        /// <summary>
        /// The OTP checked (1; a wrong one is that entry alone, false), then the flip from the kept form: FATCA (2: a U.S.
        /// indication stops it, else the declaration is kept), the account converted (3: the form kept as its opening form,
        /// fundOpenings), and updated (4: it pays into the account the form chose).
        /// </summary>
        [Route(Flip + "CheckOTPByUsername")]
        static object FlipAccount(Call call)
        {
            var customer = call.Customer;
            JObject Entry(string n, bool ok, string code = null, string message = null) =>
                new JObject { ["ResultID"] = n, ["Result"] = ok, ["ErrorCode"] = code ?? "0000", ["ErrorMessage"] = message };
            if (!call.CheckOtp(call["otpRefNo"], call["otpPassword"]))
                return new JObject { ["Result"] = new JArray(Entry("1", false, "M0004", "The OTP is incorrect.")) };
            var results = new JArray(Entry("1", true));
            JObject Done(JObject failed) { results.Add(failed); return new JObject { ["Result"] = results }; }
            if (!call.Session.Pending.TryGetValue("FlipInfo", out var kept) || kept is not JObject info)
                return Done(Entry("2", false, "M0148", "The application form was not found; please start again."));
            string[] fatcaFields = { "FatcaAnsA1", "FatcaAnsA2", "FatcaAnsA3", "FatcaAnsB1", "FatcaAnsB2", "FatcaAnsB3", "FatcaAnsB4", "FatcaAnsB5", "FatcaAnsB6" };
            var declared = FatcaDeclaration(call);
            bool fatcaAnswered = fatcaFields.All(f => info[f] != null && info[f].Type != JTokenType.Null);
            if (declared == null && !fatcaAnswered)
                return Done(Entry("2", false, "M0149", "Please answer the FATCA questions."));
            if (fatcaFields.Any(f => (int?)info[f] == 1))
                return Done(Entry("2", false, "M0150", "A U.S. person cannot update a fund account online; please visit a branch."));
            results.Add(Entry("2", true));
            JObject unitHolder, payout;
            try
            {
                unitHolder = OwnUnitHolder(call, (string)info["MFAccount"]);
                payout = CheckPayout(call, (string)info["RedemptAccNo"]);
            }
            catch (BankError e) { return Done(Entry("3", false, e.Code, e.Message)); }
            if (declared == null)
                call.Bank.List("fundFatca").Add(declared = new JObject { ["CustomerID"] = customer["CustomerID"] });
            if (fatcaAnswered)
            {
                declared["Answers"] = new JArray(fatcaFields.Select(f => (int)info[f]));
                declared["Date"] = DateTime.Now.ToString("s");
            }
            call.Bank.List("fundOpenings").Add(new JObject
            {
                ["CustomerID"] = customer["CustomerID"], ["AccountNo"] = unitHolder["AccountNo"], ["Date"] = DateTime.Now.ToString("s"), ["Flipped"] = true, ["Form"] = info.DeepClone(),
            });
            results.Add(Entry("3", true));
            unitHolder["PayoutAccountNo"] = payout["AccountNo"];
            results.Add(Entry("4", true));
            call.Session.Pending.Remove("FlipInfo");
            call.Bank.Save();
            return new JObject { ["Result"] = results };
        }

        /// <summary>The customer's wishlist of funds (the store's fundFavourites).</summary>
        [Route("MutualFundService.aspx", "listfavoritefundbycustid")]
        static object Favourites(Call call)
        {
            string customerId = (string)call.Customer["CustomerID"];
            return new JObject { ["Fevorite"] = new JArray(call.Bank.List("fundFavourites").OfType<JObject>().Where(f => (string)f["CustomerID"] == customerId)) };
        }

        /// <summary>Adds a fund to the customer's wishlist.</summary>
        [Route("MutualFundService.aspx", "addfavoritefund")]
        static object AddFavourite(Call call)
        {
            var fund = Fund(call, call["fundcode"]);
            call.Bank.List("fundFavourites").Add(new JObject { ["CustomerID"] = call.Customer["CustomerID"], ["FundCode"] = fund["FundCode"], ["FundName"] = fund["FundNameEN"] });
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }

        /// <summary>
        /// The order's rule check (trans code 1 buy, 2 sell, 3 switch): the fund's risk against the customer's
        /// suitability level ("os25_risk_conf_flag" Y when the fund is riskier), and the unit holder's own account.
        /// </summary>
        [Route("MutualFundService.aspx", "checkaccountandfundrule")]
        static object FundRule(Call call)
        {
            var unitHolder = OwnUnitHolder(call, call["os25_account_no"]);
            var fund = Fund(call, call["os25_fund_code"]);
            var to = string.IsNullOrEmpty(call["os25_to_fund_code"]) ? null : Fund(call, call["os25_to_fund_code"]);
            int level = SuitLevel(call);
            int risk = int.Parse((string)(to ?? fund)["RiskLevel"]);
            return new JObject
            {
                ["os25_return_code"] = "0000",
                ["os25_cust_name"] = Name(call.Customer),
                ["os25_risk_conf_flag"] = risk > level ? "Y" : "N",
                ["os25_suitability_result_flag"] = level > 0 ? "Y" : "N",
                ["os25_allow_baht_redemption"] = "Y",
                ["os25_allow_baht_switch"] = "Y",
                ["os25_fx_risk"] = "N",
                ["os25_unrated"] = "N",
                ["os25_derivative"] = "N",
                ["os25_ai_fund"] = "N",
                ["os25_account_suspend"] = "N",
                ["os25_account_no"] = unitHolder["AccountNo"],
            };
        }

        internal static DateTime? ParseDate(string text)
        {
            foreach (var culture in new[] { CultureInfo.GetCultureInfo("en-US"), CultureInfo.InvariantCulture, CultureInfo.GetCultureInfo("th-TH") })
                if (DateTime.TryParse(text, culture, DateTimeStyles.None, out var date))
                    return date;
            return null;
        }

        /// <summary>
        /// The statement of one fund in a unit holder account over the dates: its confirmed orders (subscriptions,
        /// redemptions, switches out and in) with the units after each, and the holding now.
        /// </summary>
        [Route("MutualFundService.aspx", "listfundstatementbyaccountno")]
        static object FundStatement(Call call)
        {
            var unitHolder = OwnUnitHolder(call, call["mfaccno"]);
            var fund = Fund(call, call["fundcode"]);
            string code = (string)fund["FundCode"], account = (string)unitHolder["AccountNo"];
            var from = ParseDate(call["startdate"])?.Date ?? DateTime.MinValue;
            var to = (ParseDate(call["enddate"])?.Date ?? DateTime.MaxValue.Date).AddDays(1).AddTicks(-1);
            var lines = new JArray();
            decimal units = 0, total = 0;
            foreach (var o in call.Bank.List("fundOrders").OfType<JObject>().Where(o => (string)o["MFAccountNo"] == account && (string)o["Status"] == "Confirmed"))
            {
                string type = (string)o["Type"];
                bool outOf = (string)o["FundCode"] == code, into = (string)o["ToFundCode"] == code;
                if (!outOf && !into)
                    continue;
                decimal change = type == "Buy" ? (decimal)o["Units"] : outOf ? -(decimal)o["Units"] : Math.Round((decimal)o["Amount"] / (decimal)o["ToNAV"], 4);
                units += change;
                var date = DateTime.Parse((string)o["ConfirmDate"], CultureInfo.InvariantCulture);
                if (date < from || date > to)
                    continue;
                total += (decimal)o["Amount"];
                lines.Add(new JObject
                {
                    ["MfAccountNo"] = account,
                    ["FundCode"] = code,
                    ["FundGroupCode"] = fund["FundGroupCode"],
                    ["FundNameEN"] = fund["FundNameEN"],
                    ["FundNameTH"] = fund["FundNameTH"],
                    ["MNE"] = type == "Buy" ? "SUB" : type == "Sell" ? "RED" : outOf ? "SWO" : "SWI",
                    ["MNECode"] = type == "Buy" ? "Subscription" : type == "Sell" ? "Redemption" : outOf ? "Switch out" : "Switch in",
                    ["StatusFlag"] = "A",
                    ["Amount"] = ((decimal)o["Amount"]).ToString(CultureInfo.InvariantCulture),
                    ["UnitPrice"] = ((decimal)(into && !outOf ? o["ToNAV"] : o["NAV"])).ToString(CultureInfo.InvariantCulture),
                    ["UnitIncDec"] = change.ToString(CultureInfo.InvariantCulture),
                    ["UnitBal"] = units.ToString(CultureInfo.InvariantCulture),
                    ["StatementDate"] = o["ConfirmDate"],
                });
            }
            var holding = Holdings(call, account).FirstOrDefault(h => (string)h["FundCode"] == code);
            return new JObject
            {
                ["FundStatement"] = lines,
                ["TotalRecord"] = lines.Count,
                ["TotalAmount"] = total.ToString(CultureInfo.InvariantCulture),
                ["TotalUnitPrice"] = ((decimal)fund["NAV"]).ToString(CultureInfo.InvariantCulture),
                ["TotalUnitBal"] = ((decimal?)holding?["Units"] ?? 0m).ToString(CultureInfo.InvariantCulture),
                ["TotalStatementDate"] = fund["NAVDate"],
            };
        }

        static readonly string[] TaxSavingGroups = { "LTF", "RMF", "SSF", "SSFX" };

        static bool TaxSaving(JObject fund) => TaxSavingGroups.Contains(((string)fund["FundGroupCode"])?.Trim());

        /// <summary>
        /// The subscriptions of a unit holder account's tax-saving funds (LTF, RMF, SSF) in the year asked for: its
        /// confirmed buys of those funds, with the units each bought at its NAV.
        /// </summary>
        [Route("MutualFundService.aspx", "listltfrmfsubscribebyyear")]
        static object TaxFundSubscriptions(Call call)
        {
            var unitHolder = OwnUnitHolder(call, call["mfaccno"]);
            if (!int.TryParse(call["year"], out int year))
                throw new BankError("M0151", "Invalid year: " + call["year"]);
            var lines = new JArray();
            decimal total = 0;
            foreach (var o in call.Bank.List("fundOrders").OfType<JObject>().Where(o => (string)o["MFAccountNo"] == (string)unitHolder["AccountNo"] && (string)o["Type"] == "Buy" && (string)o["Status"] == "Confirmed"))
            {
                var fund = Fund(call, (string)o["FundCode"]);
                if (!TaxSaving(fund) || DateTime.Parse((string)o["ConfirmDate"], CultureInfo.InvariantCulture).Year != year)
                    continue;
                total += (decimal)o["Amount"];
                lines.Add(new JObject
                {
                    ["MfAccountNo"] = unitHolder["AccountNo"],
                    ["FundCode"] = fund["FundCode"],
                    ["FundGroupCode"] = fund["FundGroupCode"],
                    ["FundNameEN"] = fund["FundNameEN"],
                    ["FundNameTH"] = fund["FundNameTH"],
                    ["MNE"] = "SUB",
                    ["MNECode"] = "Subscription",
                    ["StatusFlag"] = "A",
                    ["Amount"] = ((decimal)o["Amount"]).ToString(CultureInfo.InvariantCulture),
                    ["UnitPrice"] = ((decimal)o["NAV"]).ToString(CultureInfo.InvariantCulture),
                    ["UnitIncDec"] = ((decimal)o["Units"]).ToString(CultureInfo.InvariantCulture),
                    ["StatementDate"] = o["ConfirmDate"],
                    ["AllotSeq"] = o["RefNo"],
                });
            }
            return new JObject
            {
                ["FundStatement"] = lines,
                ["TotalRecord"] = lines.Count,
                ["TotalAmount"] = total.ToString(CultureInfo.InvariantCulture),
            };
        }

        /// <summary>The unit holder account's holdings of tax-saving funds, each with the units that it may redeem (BalanceRedeem).</summary>
        [Route("SessionThreadService.aspx", "listltfredemptionthisyear")]
        static object TaxFundRedemptions(Call call)
        {
            var unitHolder = OwnUnitHolder(call, call["mfaccno"]);
            var list = new JArray();
            foreach (var h in Holdings(call, (string)unitHolder["AccountNo"]))
            {
                var fund = Fund(call, (string)h["FundCode"]);
                if (TaxSaving(fund))
                    list.Add(HoldingEntity(call, unitHolder, fund, h));
            }
            return new JObject { ["Fund"] = list, ["TotalRecord"] = list.Count };
        }

        // ---- orders: buy, sell, switch ------------------------------------------------------------------------

        /// <summary>
        /// Places an order (txntype 9 buy, 10 sell, 11 switch) and keeps it pending until it is confirmed. A buy
        /// debits the bank account at confirmation; a sell's amount is baht (unittype 1) or units.
        /// </summary>
        [Route("MutualFundService.aspx", "transactionmutualfund")]
        static object PlaceOrder(Call call)
        {
            var customer = call.Customer;
            var unitHolder = OwnUnitHolder(call, call["fundholderaccno"] ?? call["mfaccount"]);
            int type = int.Parse(call["txntype"] ?? "9");
            decimal amount = Amount(call["amount"]);
            bool inUnits = call["unittype"] != null && call["unittype"] != "1";
            var order = new JObject
            {
                ["RefNo"] = Ref("MF"),
                ["CustomerID"] = customer["CustomerID"],
                ["MFAccountNo"] = unitHolder["AccountNo"],
                ["Type"] = type == 9 ? "Buy" : type == 10 ? "Sell" : type == 11 ? "Switch" : throw new BankError("M0105", "Unknown order type"),
                ["Status"] = "Pending",
                ["Date"] = DateTime.Now.ToString("s"),
            };
            JObject fund, toFund = null, bankAccount;
            decimal units, baht;
            if (type == 9)
            {
                bankAccount = OwnBankAccount(call, call["fromaccountno"]);
                fund = Fund(call, call["toaccountno"]);
                if (amount < decimal.Parse((string)fund["MinSub"], CultureInfo.InvariantCulture))
                    throw new BankError("M0106", $"The minimum subscription of {fund["FundCode"]} is {fund["MinSub"]} THB");
                if ((string)bankAccount["AccountType"] != "CreditCard" && amount > (decimal)bankAccount["Balance"])
                    throw new BankError("M0107", "Insufficient balance in account " + bankAccount["AccountNo"]);
                baht = amount;
                units = Math.Round(amount / Nav(fund), 4);
            }
            else
            {
                fund = Fund(call, call["fromaccountno"]);
                if (type == 11)
                    toFund = Fund(call, call["toaccountno"]);
                bankAccount = type == 10 ? PayoutAccount(call, unitHolder) : null;
                var holding = Holdings(call, (string)unitHolder["AccountNo"]).FirstOrDefault(h => (string)h["FundCode"] == (string)fund["FundCode"])
                    ?? throw new BankError("M0108", "No units of " + fund["FundCode"] + " in account " + unitHolder["AccountNo"]);
                units = inUnits ? amount : Math.Round(amount / Nav(fund), 4);
                if (units > (decimal)holding["Units"])
                    throw new BankError("M0109", $"The amount is above the {holding["Units"]} units held of {fund["FundCode"]}");
                baht = inUnits ? Math.Round(units * Nav(fund), 2) : amount;
            }
            order["FundCode"] = fund["FundCode"];
            order["ToFundCode"] = toFund?["FundCode"];
            order["BankAccountNo"] = bankAccount?["AccountNo"];
            order["Amount"] = baht;
            order["Units"] = units;
            order["NAV"] = fund["NAV"];
            order["ToNAV"] = toFund?["NAV"];
            call.Bank.List("fundOrders").Add(order);
            call.Bank.Save();
            return OrderEntity(call, order);
        }

        internal static JObject OrderEntity(Call call, JObject order)
        {
            var fund = Fund(call, (string)order["FundCode"]);
            var toFund = order["ToFundCode"]?.Type == JTokenType.String ? Fund(call, (string)order["ToFundCode"]) : null;
            var bank = order["BankAccountNo"]?.Type == JTokenType.String ? call.Bank.Account((string)order["BankAccountNo"]) : null;
            string type = (string)order["Type"];
            var e = new JObject
            {
                ["RefNo"] = order["RefNo"],
                ["TransactionType"] = type == "Buy" ? 9 : type == "Sell" ? 10 : 11,
                ["Amount"] = order["Amount"],
                ["UnitAmount"] = order["Units"],
                ["UnitBAL"] = order["Units"],
                ["TransferFee"] = 0m,
                ["TrasactionFee"] = 0m,
                ["CommissionFee"] = 0m,
                ["FundHolderAccNo"] = order["MFAccountNo"],
                ["FundHolderAccName"] = Name(call.Customer),
                ["TranDateTime"] = order["Date"],
                ["ConfirmDateTime"] = order["ConfirmDate"],
                ["DateOut"] = order["Date"],
                ["DateReceive"] = order["Date"],
                ["RiskHigher"] = int.Parse((string)(toFund ?? fund)["RiskLevel"]) > SuitLevel(call),
            };
            if (type == "Buy")
            {
                e["FrAccNo"] = bank["AccountNo"]; e["FrAccNameEN"] = bank["ProductName"]; e["FrAccNameTH"] = bank["ProductName"]; e["FrAvailBal"] = bank["Balance"];
                e["ToAccNo"] = fund["FundCode"]; e["ToAccNameEN"] = fund["FundNameEN"]; e["ToAccNameTH"] = fund["FundNameTH"];
                e["ToFundAccNo"] = fund["FundCode"]; e["ToFundAccNameEN"] = fund["FundNameEN"]; e["ToFundAccNameTH"] = fund["FundNameTH"]; e["ToFundValue"] = order["Amount"];
            }
            else
            {
                e["FrAccNo"] = fund["FundCode"]; e["FrAccNameEN"] = fund["FundNameEN"]; e["FrAccNameTH"] = fund["FundNameTH"];
                e["FrFundAccNo"] = fund["FundCode"]; e["FrFundAccNameEN"] = fund["FundNameEN"]; e["FrFundAccNameTH"] = fund["FundNameTH"]; e["FrFundValue"] = order["Amount"];
                var to = toFund ?? null;
                e["ToAccNo"] = to != null ? to["FundCode"] : bank["AccountNo"];
                e["ToAccNameEN"] = to != null ? to["FundNameEN"] : bank["ProductName"];
                e["ToAccNameTH"] = to != null ? to["FundNameTH"] : bank["ProductName"];
                if (to != null) { e["ToFundAccNo"] = to["FundCode"]; e["ToFundAccNameEN"] = to["FundNameEN"]; e["ToFundAccNameTH"] = to["FundNameTH"]; e["ToFundValue"] = order["Amount"]; }
            }
            return e;
        }

        /// <summary>Confirms the session's pending order: the money and the units move at the order's NAV.</summary>
        [Route("MutualFundService.aspx", "confirmmutualfund")]
        static object ConfirmOrder(Call call)
        {
            var customer = call.Customer;
            var order = (string.IsNullOrEmpty(call["refno"])
                    ? call.Bank.List("fundOrders").OfType<JObject>().LastOrDefault(o => (string)o["CustomerID"] == (string)customer["CustomerID"] && (string)o["Status"] == "Pending")
                    : call.Bank.Find("fundOrders", "RefNo", call["refno"]))
                ?? throw new BankError("M0110", "No order waits for confirmation");
            if ((string)order["Status"] != "Pending" || (string)order["CustomerID"] != (string)customer["CustomerID"])
                throw new BankError("M0110", "No order waits for confirmation");
            if ((string)call.Bank.Account((string)order["BankAccountNo"])?["AccountType"] == "CreditCard")
            {
                // A buy by card waits for the card's payment, on the card company's page (the bank's toggle, the store's
                // settings FundCardPayment, CYBERSOURCE) or by the card link.
                var entity = OrderEntity(call, order);
                entity["ValueToggle"] = call.Bank.Data["settings"]?["FundCardPayment"];
                return entity;
            }
            Execute(call, order);
            return OrderEntity(call, order);
        }

        static JObject CardOrder(Call call, string refNo)
        {
            var order = call.Bank.Find("fundOrders", "RefNo", refNo);
            if (order == null || (string)order["Status"] != "Pending" || (string)order["CustomerID"] != (string)call.Customer["CustomerID"])
                throw new BankError("M0110", "No order waits for confirmation");
            return order;
        }

        // A buy paid by card on the card company's page (CBSPaymentRequest.aspx, in clear): the order's amount, checked
        // by the card company (Cards.CheckPage), whose page links to CBSPaymentResponse.aspx.
        [Route("CBSPaymentRequest.aspx")]
        static object CardPayment(Call call)
        {
            var order = CardOrder(call, call["refno"]);
            if (Amount(call["amount"]) != (decimal)order["Amount"])
                throw new BankError("M0111", "The amount is not the order's " + ((decimal)order["Amount"]).ToString("N2", CultureInfo.InvariantCulture) + " THB.");
            var fund = Fund(call, (string)order["FundCode"]);
            return Cards.CheckPage(call, "CBSPaymentResponse.aspx", (string)fund["FundNameEN"], (decimal)order["Amount"], new JObject { ["RefNo"] = order["RefNo"] });
        }

        // The card company's response: the order is carried out, the card approved paying it; the payment is recorded
        // against the card (the app then reads it by its reference, gettransactionhistorybyrefno).
        [Route("CBSPaymentResponse.aspx")]
        static object CardPaid(Call call)
        {
            var approved = Cards.Approve(call);
            if (approved == null)
                return Cards.ResponsePage("This payment is no longer waiting.");
            call.Session.Pending.Remove("cardCheck");
            var order = CardOrder(call, (string)approved["RefNo"]);
            Execute(call, order);
            call.Bank.Find("transactions", "TransactionID", (string)order["RefNo"])["Reply"] = OrderEntity(call, order);
            call.Bank.Save();
            return Cards.ResponsePage("The payment of " + ((decimal)order["Amount"]).ToString("N2", CultureInfo.InvariantCulture) + " THB is approved.");
        }

        // A payment by card that the card company approved, by its reference (travel insurance, a fund's buy).
        [Route("MutualFundService.aspx", "gettransactionhistorybyrefno")]
        static object PaymentByRef(Call call)
        {
            var record = call.Bank.Find("transactions", "TransactionID", call["trancode"]);
            if (record?["Reply"] == null || (string)record["CustomerID"] != (string)call.Customer["CustomerID"])
                throw new BankError("M0112", "There is no payment " + call["trancode"] + ".");
            return record["Reply"];
        }

        // The customer's names and e-mail, which the buy's card payment page fills in for the card's owner.
        [Route("MutualFundService.aspx", "getcustomerinfo")]
        static object CustomerInfo(Call call)
        {
            var customer = call.Customer;
            return new JObject
            {
                ["CustomerID"] = customer["CustomerID"], ["Prefix"] = customer["TitleEN"], ["FirstName"] = customer["FirstNameEN"], ["LastName"] = customer["LastNameEN"],
                ["FirstNameEN"] = customer["FirstNameEN"], ["LastNameEN"] = customer["LastNameEN"], ["FirstNameTH"] = customer["FirstNameTH"], ["LastNameTH"] = customer["LastNameTH"],
                ["Email"] = customer["Email"],
            };
        }

        internal static void Execute(Call call, JObject order)
        {
            var unitHolder = call.Bank.Account((string)order["MFAccountNo"]);
            var fund = Fund(call, (string)order["FundCode"]);
            decimal units = (decimal)order["Units"], baht = (decimal)order["Amount"];
            var holdings = call.Bank.List("fundHoldings");
            JObject Holding(string code)
            {
                var h = holdings.OfType<JObject>().FirstOrDefault(x => (string)x["AccountNo"] == (string)unitHolder["AccountNo"] && (string)x["FundCode"] == code);
                if (h == null)
                    holdings.Add(h = new JObject { ["AccountNo"] = unitHolder["AccountNo"], ["FundCode"] = code, ["Units"] = 0m, ["Cost"] = 0m });
                return h;
            }
            switch ((string)order["Type"])
            {
                case "Buy":
                {
                    var bank = call.Bank.Account((string)order["BankAccountNo"]);
                    if ((string)bank["AccountType"] != "CreditCard" && baht > (decimal)bank["Balance"])
                        throw new BankError("M0107", "Insufficient balance in account " + bank["AccountNo"]);
                    call.Bank.Post(bank, -baht, "Buy " + fund["FundCode"]);
                    var h = Holding((string)fund["FundCode"]);
                    h["Units"] = (decimal)h["Units"] + units;
                    h["Cost"] = (decimal)h["Cost"] + baht;
                    break;
                }
                default:
                {
                    var h = Holding((string)fund["FundCode"]);
                    decimal held = (decimal)h["Units"];
                    if (units > held)
                        throw new BankError("M0109", $"The amount is above the {held} units held of {fund["FundCode"]}");
                    decimal cost = held == 0 ? 0 : Math.Round((decimal)h["Cost"] * units / held, 2);
                    h["Units"] = held - units;
                    h["Cost"] = (decimal)h["Cost"] - cost;
                    if ((string)order["Type"] == "Sell")
                    {
                        call.Bank.Post(call.Bank.Account((string)order["BankAccountNo"]), baht, "Sell " + fund["FundCode"]);
                    }
                    else
                    {
                        var to = Fund(call, (string)order["ToFundCode"]);
                        var t = Holding((string)to["FundCode"]);
                        t["Units"] = (decimal)t["Units"] + Math.Round(baht / Nav(to), 4);
                        t["Cost"] = (decimal)t["Cost"] + cost;
                    }
                    break;
                }
            }
            order["Status"] = "Confirmed";
            order["ConfirmDate"] = DateTime.Now.ToString("s");
            Revalue(call, unitHolder);
            call.Bank.Record(new JObject
            {
                ["CustomerID"] = order["CustomerID"], ["Type"] = "Fund" + order["Type"], ["TransactionID"] = order["RefNo"],
                ["FromAccountNo"] = (string)order["Type"] == "Buy" ? order["BankAccountNo"] : order["MFAccountNo"],
                ["ToAccountNo"] = (string)order["Type"] == "Sell" ? order["BankAccountNo"] : order["MFAccountNo"],
                ["Amount"] = baht, ["Fee"] = 0m, ["FundCode"] = order["FundCode"], ["ToFundCode"] = order["ToFundCode"], ["Units"] = units,
            });
            call.Bank.Save();
        }

        // ---- suitability (the risk test) ----------------------------------------------------------------------

        /// <summary>The customer's suitability profile, or null when none was ever made.</summary>
        internal static JObject Profile(Call call) => call.Bank.Find("fundRiskProfiles", "CustomerID", (string)call.Customer["CustomerID"]);

        internal static bool Expired(JObject profile) =>
            profile != null && DateTime.Parse((string)profile["ExpiryDate"], CultureInfo.InvariantCulture) < DateTime.Today;

        /// <summary>The fund risk level (1..8) that the customer's suitability level allows; 0 without a valid profile.</summary>
        internal static int SuitLevel(Call call)
        {
            var profile = Profile(call);
            return profile == null || Expired(profile) ? 0 : (int)LevelOf(call, (int)profile["Score"])["MaxFundRisk"];
        }

        /// <summary>The store's suitability level for a score: the last whose MinScore the score reaches.</summary>
        internal static JObject LevelOf(Call call, int score) =>
            call.Bank.List("suitLevels").OfType<JObject>().OrderBy(l => (int)l["MinScore"]).Last(l => score >= (int)l["MinScore"]);

        const string AO = "/MF.Service/service/AccountOpening/";
        const string NewSuit = "/MF.Service/service/NewSuit/";

        static string[] Answers(JObject info) =>
            Enumerable.Range(1, 16).Select(i => (string)info?["RiskAnsText" + i]).ToArray();

        /// <summary>
        /// Scores the answers ("NNYN" per question, Y on the chosen choices): each of the first ten questions
        /// counts the number of its (highest) chosen choice; the last six are not scored. Every question needs an answer.
        /// </summary>
        internal static int Score(Call call, string[] answers)
        {
            var questions = call.Bank.List("suitQuestions").OfType<JObject>().OrderBy(q => (int)q["QuestionNo"]).ToList();
            if (answers.Length < questions.Count || answers.Take(questions.Count).Any(a => string.IsNullOrEmpty(a) || !a.Contains('Y')))
                throw new BankError("M0130", "Please answer every question");
            return answers.Take(10).Sum(a => a.LastIndexOf('Y') + 1);
        }

        /// <summary>
        /// Whether the customer may open a fund account: Thai nationality (1), 20 or older (2), a savings or current
        /// account to pay from (3, with the accounts), no suspicion (4), and the customer's details (5). A customer who
        /// already holds a unit holder account is told so.
        /// </summary>
        [Route(AO + "CheckAccountOpening")]
        static object CheckOpening(Call call)
        {
            var customer = call.Customer;
            var existing = UnitHolder(call);
            if (existing != null)
                return new JObject { ["ErrorCode"] = "M0140", ["ErrorMessage"] = "You already have the fund account " + existing["AccountNo"] };
            // The nationality and the ID-card address the bank's KYC record holds for the customer (Thai where it has none).
            var kyc = call.Bank.Find("kyc", "CustomerID", (string)customer["CustomerID"]);
            string nationality = (string)kyc?["Nationality"] ?? "THAI";
            var address = kyc?["Address"] as JObject ?? new JObject();
            var dob = DateTime.Parse((string)customer["DOB"], CultureInfo.InvariantCulture);
            int age = DateTime.Today.Year - dob.Year - (DateTime.Today.DayOfYear < dob.DayOfYear ? 1 : 0);
            var deposits = call.Bank.AccountsOf((string)customer["CustomerID"]).Where(a => (string)a["AccountType"] == "Saving" || (string)a["AccountType"] == "Current").ToList();
            int id = 0;
            var accounts = new JObject { ["Account"] = new JArray(deposits.Select(a => AccountEntity(a, ++id))) };
            var info = new JObject
            {
                ["CustomerID"] = customer["CustomerID"], ["CIFID"] = customer["CustomerID"], ["CitizenID"] = customer["CitizenID"],
                ["FirstName"] = customer["FirstNameEN"], ["LastName"] = customer["LastNameEN"], ["FirstNameEN"] = customer["FirstNameEN"], ["LastNameEN"] = customer["LastNameEN"],
                ["FirstNameTH"] = customer["FirstNameTH"], ["LastNameTH"] = customer["LastNameTH"], ["Prefix"] = customer["TitleEN"],
                ["PrefixEN"] = customer["TitleEN"], ["PrefixTH"] = customer["TitleTH"], ["Nationality"] = nationality,
                ["SepAddr"] = address["addressNo"], ["Group"] = address["moo"], ["Building"] = address["building"], ["Soi"] = address["soi"], ["Road"] = address["road"],
                ["District"] = address["subDistrict"], ["Amphur"] = address["district"], ["ProvinceName"] = address["province"], ["ZipCode"] = address["postCode"],
                ["Email"] = customer["Email"], ["MobileNoOTP"] = customer["MobileNo"], ["Address"] = customer["Address"], ["DOB"] = customer["DOB"],
            };
            JObject Check(string id, bool ok, string value = null) => new JObject { ["ResultID"] = id, ["Result"] = ok, ["ResultValue"] = value };
            return new JObject
            {
                ["Result"] = new JArray
                {
                    Check("1", nationality.Equals("THAI", StringComparison.OrdinalIgnoreCase)),
                    Check("2", age >= 20),
                    Check("3", deposits.Count > 0, accounts.ToString(Newtonsoft.Json.Formatting.None)),
                    Check("4", true),
                    Check("5", true, info.ToString(Newtonsoft.Json.Formatting.None)),
                },
            };
        }

        [Route(AO + "GetNewSuitInfo")]
        static object SuitInfo(Call call)
        {
            var customer = call.Customer;
            var profile = Profile(call);
            if (profile == null)
                return new JObject { ["ErrorCode"] = "20000", ["ErrorMessage"] = "No suitability test yet", ["firstName"] = customer["FirstNameEN"], ["lastName"] = customer["LastNameEN"] };
            var level = LevelOf(call, (int)profile["Score"]);
            return new JObject
            {
                ["firstName"] = customer["FirstNameEN"],
                ["lastName"] = customer["LastNameEN"],
                ["custName"] = Name(customer),
                ["score"] = profile["Score"].ToString(),
                ["RiskScore"] = profile["Score"].ToString(),
                ["riskLevel"] = level["RiskLevel"].ToString(),
                ["riskLevelHi"] = level["MaxFundRisk"].ToString(),
                ["investorTypeEN"] = level["InvestorTypeEN"],
                ["investorTypeTH"] = level["InvestorTypeTH"],
                ["riskExpireDate"] = Expired(profile) ? "0" : DateTime.Parse((string)profile["ExpiryDate"], CultureInfo.InvariantCulture).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
                ["AccountNo"] = UnitHolder(call)?["AccountNo"],
                ["Result"] = true,
            };
        }

        /// <summary>The test's questions, with the customer's last answers.</summary>
        [Route(AO + "NewSuitQuestionRisk")]
        static object SuitQuestions(Call call)
        {
            _ = call.Customer;
            var answers = new JObject();
            var last = Profile(call)?["Answers"] as JArray;
            for (int i = 0; last != null && i < last.Count; i++)
                answers["RiskAnsText" + (i + 1)] = last[i];
            var questions = call.Bank.List("suitQuestions");
            return new JObject { ["Questions"] = questions.DeepClone(), ["TotalRecord"] = questions.Count, ["Answers"] = answers };
        }

        /// <summary>What the app keeps between the steps of a form (its MFAOInfo), for the session.</summary>
        [Route(AO + "MFAOTranSessState")]
        static object KeepInfo(Call call)
        {
            _ = call.Customer;
            if (JToken.Parse(call["MFAOInfo"] ?? "{}") is JObject info)
                call.Session.Pending["MFAOInfo"] = info;
            return new JObject { ["Result"] = true, ["ResultValue"] = call["TranStateID"] };
        }

        /// <summary>Scores the answers into a level: Ref1 the score, Ref2 the level, Ref3/Ref4 the investor type, IPAddress the documents.</summary>
        [Route(NewSuit + "CalNewSuit")]
        static object CalculateSuit(Call call)
        {
            _ = call.Customer;
            var info = JObject.Parse(call["MFAOInfo"] ?? "{}");
            int score = Score(call, Answers(info));
            var level = LevelOf(call, score);
            call.Session.Pending["SuitScore"] = score;
            return new JObject
            {
                ["Ref1"] = score.ToString(),
                ["Ref2"] = level["RiskLevel"].ToString(),
                ["Ref3"] = level["InvestorTypeEN"],
                ["Ref4"] = level["InvestorTypeTH"],
                ["TranDateTime"] = DateTime.Now.ToString("s"),
                ["IPAddress"] = $"/Suitability/RiskDocument.pdf?level={level["RiskLevel"]}|/Suitability/RiskDocument.pdf?level={level["RiskLevel"]}",
            };
        }

        /// <summary>The risk document of a suitability level, which CalNewSuit's IPAddress names for either language: a PDF (in English, as the stand-in's PDFs are).</summary>
        [Route("RiskDocument.pdf")]
        static object RiskDocument(Call call)
        {
            var level = call.Bank.List("suitLevels").OfType<JObject>().FirstOrDefault(l => (string)l["RiskLevel"] == call["level"])
                ?? throw new BankError("M0131", "No such suitability level");
            return TaxCertificate.Pdf(new[]
            {
                $"Suitability test result: risk level {level["RiskLevel"]}, {level["InvestorTypeEN"]} investor",
                $"You may invest in funds of risk level 1 to {level["MaxFundRisk"]}.",
                "A fund of a higher risk level than this needs your acknowledgement of its risk before each investment.",
                "Your result is valid for two years; take the test again when your situation changes.",
            });
        }

        /// <summary>Saves the scored test as the customer's suitability profile, valid for two years.</summary>
        [Route(NewSuit + "UpdateNewSuit")]
        static object UpdateSuit(Call call)
        {
            SaveProfile(call, JObject.Parse(call["MFAOInfo"] ?? "{}"));
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }

        internal static JObject SaveProfile(Call call, JObject info)
        {
            var customer = call.Customer;
            var answers = Answers(info);
            int score = Score(call, answers);
            var profile = Profile(call);
            if (profile == null)
                call.Bank.List("fundRiskProfiles").Add(profile = new JObject { ["CustomerID"] = customer["CustomerID"] });
            profile["Score"] = score;
            profile["RiskLevel"] = LevelOf(call, score)["RiskLevel"];
            profile["AssessedDate"] = DateTime.Today.ToString("yyyy-MM-dd");
            profile["ExpiryDate"] = DateTime.Today.AddYears(2).ToString("yyyy-MM-dd");
            profile["Answers"] = new JArray(answers);
            return profile;
        }

        /// <summary>M0144 (with the customer's names) when the suitability test has expired, else ok.</summary>
        [Route("/MF.Service/service/NewSuit/CheckNewSuitExpire")]
        static object CheckSuitExpiry(Call call)
        {
            var customer = call.Customer;
            var profile = Profile(call);
            if (profile != null && Expired(profile))
                return new JObject { ["Result"] = false, ["ErrorCode"] = "M0144", ["ErrorMessage"] = "Your suitability test has expired", ["ResultID"] = customer["FirstNameEN"], ["ResultValue"] = customer["LastNameEN"] };
            return new JObject { ["Result"] = true };
        }

        // ---- regular savings plans (RSP) ----------------------------------------------------------------------

        /// <summary>The RSP window the store sets, "hh:mm:ss-hh:mm:ss", when plans can't be made (the app reads no other form).</summary>
        static string DownTime(Call call) => (string)call.Bank.Data["rspSettings"]?["DownTime"] ?? "";

        static bool InDownTime(Call call)
        {
            var parts = DownTime(call).Split('-');
            if (parts.Length != 2)
                return false;
            var now = DateTime.Now.TimeOfDay;
            var start = TimeSpan.Parse(parts[0], CultureInfo.InvariantCulture);
            var end = TimeSpan.Parse(parts[1], CultureInfo.InvariantCulture);
            return start <= end ? now >= start && now <= end : now >= start || now <= end;
        }

        // Monday to Sunday, numbered from 1 (Order and ListOfValueID): the app takes Order 0 for no day chosen and the
        // picker's index for Order - 1.
        static readonly string[] WeekDays = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };

        /// <summary>The RSP master data: days of the month (m), days of the week (w), credit card payment (c), downtime (d).</summary>
        [Route("/MF.Service/service/RSPMutualFund/GetMasterData")]
        static object RspMasterData(Call call)
        {
            _ = call.Customer;
            var month = new JArray(Enumerable.Range(1, 28).Select(d => new JObject { ["ListOfValueID"] = d.ToString(), ["Order"] = d, ["ValueNameEN"] = d.ToString(), ["ValueNameTH"] = d.ToString() }));
            var week = new JArray(WeekDays.Select((d, i) => new JObject { ["ListOfValueID"] = (i + 1).ToString(), ["Order"] = i + 1, ["ValueNameEN"] = d, ["ValueNameTH"] = d }));
            string allowCard = (string)call.Bank.Data["rspSettings"]?["AllowCreditCard"] ?? "N";
            return new JObject
            {
                ["Result"] = new JArray
                {
                    new JObject { ["ResultID"] = "m", ["ResultValue"] = new JObject { ["ListOfValues"] = month }.ToString() },
                    new JObject { ["ResultID"] = "w", ["ResultValue"] = new JObject { ["ListOfValues"] = week }.ToString() },
                    new JObject { ["ResultID"] = "c", ["ResultValue"] = new JObject { ["ConfigName"] = "RSP_ALLOW_CREDITCARD", ["ConfigValue"] = allowCard }.ToString() },
                    new JObject { ["ResultID"] = "d", ["ResultValue"] = new JObject { ["ConfigName"] = "RSP_DOWNTIME", ["ConfigValue"] = DownTime(call) }.ToString() },
                },
            };
        }

        [Route("/MF.Service/service/RSPMutualFund/CheckRSPDownTime")]
        static object RspDownTime(Call call)
        {
            _ = call.Customer;
            if (InDownTime(call))
                throw new BankError("M0120", "Regular savings plans can't be set between " + DownTime(call).Replace("-", " and "));
            return new JObject { ["Result"] = true };
        }

        [Route("/MF.Service/service/RSPMutualFund/GetRSPDownTime")]
        static object RspDownTimeConfig(Call call) { _ = call.Customer; return new JObject { ["ConfigName"] = "RSP_DOWNTIME", ["ConfigValue"] = DownTime(call) }; }

        static JObject PlanEntity(Call call, JObject plan)
        {
            var fund = Fund(call, (string)plan["FundCode"]);
            var to = plan["ToFundCode"]?.Type == JTokenType.String ? Fund(call, (string)plan["ToFundCode"]) : null;
            return new JObject
            {
                ["MainCisNo"] = plan["CustomerID"],
                ["MFAccountNo"] = plan["MFAccountNo"],
                ["RSPRefNo"] = plan["RSPRefNo"],
                ["TranCode"] = plan["TranCode"],
                ["RSPState"] = (string)plan["Status"] == "Active" ? 2 : 1,
                ["WithdrawAcct"] = plan["WithdrawAcct"],
                ["Amount"] = plan["Amount"],
                ["Unit"] = plan["Unit"],
                ["FundCode"] = fund["FundCode"],
                ["FundNameEN"] = fund["FundNameEN"],
                ["FundNameTH"] = fund["FundNameTH"],
                ["AMCCode"] = fund["AssetCompany"],
                ["ToFundCode"] = to?["FundCode"],
                ["ToFundNameEN"] = to?["FundNameEN"],
                ["ToFundNameTH"] = to?["FundNameTH"],
                ["ScheduleType"] = plan["ScheduleType"],
                ["DayOfMonth"] = plan["DayOfMonth"],
                ["DayOfWeek"] = plan["DayOfWeek"],
                ["PaymentType"] = plan["PaymentType"],
                ["RedeemSwitchType"] = plan["RedeemSwitchType"],
                ["StartDate"] = plan["StartDate"],
                ["EndDate"] = plan["EndDate"],
                ["EffectiveDate"] = plan["StartDate"],
                ["AddDate"] = plan["AddDate"],
            };
        }

        /// <summary>The unit holder account's active regular savings plans.</summary>
        [Route("/MF.Service/service/RSPMutualFund/GetRSPTransaction")]
        static object ListPlans(Call call)
        {
            var unitHolder = OwnUnitHolder(call, call["accountno"]);
            var list = new JArray(call.Bank.List("rspPlans").OfType<JObject>()
                .Where(p => (string)p["MFAccountNo"] == (string)unitHolder["AccountNo"] && (string)p["Status"] == "Active")
                .Select(p => PlanEntity(call, p)));
            return new JObject { ["RSPMutualFund"] = list, ["TotalRecord"] = list.Count, ["MFAccountReturn"] = unitHolder["AccountNo"] };
        }

        /// <summary>
        /// Checks a new (or changed) plan and keeps it pending: the unit holder and the paying account are the
        /// customer's own, the amount is at least the fund's minimum, the schedule has its day and its dates.
        /// Replies with the plan's transaction (RT) and the fund rule check (CF).
        /// </summary>
        [Route("/MF.Service/service/RSPMutualFund/RequestRSPMutualFundTransaction")]
        static object RequestPlan(Call call)
        {
            // The reply is a ResultList (its Result a list): a refusal is the transaction's (RT) code and message, with
            // the rule check (CF) passed, as the page reads them.
            try { return CheckPlan(call); }
            catch (BankError e)
            {
                return new JObject { ["Result"] = new JArray(
                    new JObject { ["ResultID"] = "RT", ["ResultValue"] = new JObject { ["ErrorCode"] = e.Code, ["ErrorMessage"] = e.Message }.ToString(Newtonsoft.Json.Formatting.None) },
                    new JObject { ["ResultID"] = "CF", ["ResultValue"] = new JObject { ["ErrorCode"] = "0000" }.ToString(Newtonsoft.Json.Formatting.None) }) };
            }
        }

        static object CheckPlan(Call call)
        {
            var customer = call.Customer;
            var info = JObject.Parse(call["rspinfo"] ?? "{}");
            var unitHolder = OwnUnitHolder(call, (string)info["MFAccountNo"]);
            var fund = Fund(call, (string)info["FundCode"]);
            int tranCode = (int?)info["TranCode"] ?? 2;
            JObject bank = null;
            if (tranCode != 72)
                bank = OwnBankAccount(call, (string)info["WithdrawAcct"]);
            var to = string.IsNullOrEmpty((string)info["ToFundCode"]) ? null : Fund(call, (string)info["ToFundCode"]);
            string scheduleType = (string)info["ScheduleType"];
            if (scheduleType == "M" && !int.TryParse((string)info["DayOfMonth"], out _) || scheduleType == "W" && !int.TryParse((string)info["DayOfWeek"], out _) || scheduleType == null)
                throw new BankError("M0121", "Choose when the plan runs");
            string start = (string)info["StartDate"], end = (string)info["EndDate"];
            if (string.IsNullOrEmpty(start) || string.IsNullOrEmpty(end) || string.CompareOrdinal(end, start) < 0)
                throw new BankError("M0122", "The plan's end date is before its start date");
            decimal amount = tranCode == 2 || tranCode == 6 || (string)info["RedeemSwitchType"] == "B" ? Amount((string)info["Amount"]) : 0m;
            if (tranCode == 2 && amount < decimal.Parse((string)fund["MinSub"], CultureInfo.InvariantCulture))
                throw new BankError("M0106", $"The minimum subscription of {fund["FundCode"]} is {fund["MinSub"]} THB");
            string function = (string)info["Function"] ?? "1";
            var plans = call.Bank.List("rspPlans");
            var plan = function == "1" ? null : call.Bank.Find("rspPlans", "RSPRefNo", (string)info["RSPRefNo"]);
            var pending = new JObject
            {
                ["RefNo"] = Ref("RT"),
                ["RSPRefNo"] = plan?["RSPRefNo"] ?? Ref("RSP"),
                ["CustomerID"] = customer["CustomerID"],
                ["MFAccountNo"] = unitHolder["AccountNo"],
                ["Function"] = function,
                ["TranCode"] = tranCode,
                ["FundCode"] = fund["FundCode"],
                ["ToFundCode"] = to?["FundCode"],
                ["WithdrawAcct"] = bank?["AccountNo"],
                ["PaymentType"] = info["PaymentType"],
                ["RedeemSwitchType"] = info["RedeemSwitchType"],
                ["Amount"] = tranCode == 2 ? amount.ToString(CultureInfo.InvariantCulture) : (string)info["Amount"],
                ["Unit"] = info["Unit"],
                ["ScheduleType"] = scheduleType,
                ["DayOfMonth"] = info["DayOfMonth"],
                ["DayOfWeek"] = info["DayOfWeek"],
                ["StartDate"] = start,
                ["EndDate"] = end,
                ["AddDate"] = DateTime.Now.ToString("yyyyMMdd"),
                ["Status"] = "Pending",
            };
            plans.Add(pending);
            call.Bank.Save();
            var transaction = new JObject
            {
                ["RefNo"] = pending["RefNo"],
                ["RSPRefNo"] = pending["RSPRefNo"],
                ["TransactionType"] = tranCode == 51 ? 10 : tranCode == 72 ? 11 : 9,
                ["Amount"] = amount,
                ["TransferFee"] = 0m,
                ["FrAccNo"] = tranCode == 2 ? bank["AccountNo"] : fund["FundCode"],
                ["FrAccNameEN"] = tranCode == 2 ? bank["ProductName"] : fund["FundNameEN"],
                ["FrAccNameTH"] = tranCode == 2 ? bank["ProductName"] : fund["FundNameTH"],
                ["ToAccNo"] = tranCode == 2 ? fund["FundCode"] : to != null ? to["FundCode"] : bank["AccountNo"],
                ["ToAccNameEN"] = tranCode == 2 ? fund["FundNameEN"] : to != null ? to["FundNameEN"] : bank["ProductName"],
                ["ToAccNameTH"] = tranCode == 2 ? fund["FundNameTH"] : to != null ? to["FundNameTH"] : bank["ProductName"],
                ["UnitAmount"] = decimal.TryParse((string)info["Unit"], NumberStyles.Number, CultureInfo.InvariantCulture, out decimal units) ? units : 0m,
                ["FundHolderAccNo"] = unitHolder["AccountNo"],
                ["FundHolderAccName"] = Name(customer),
                ["TranDateTime"] = DateTime.Now.ToString("s"),
                ["FirstEffectiveDate"] = start,
                ["RecurringType"] = scheduleType == "M" ? 6 : scheduleType == "W" ? 4 : 2,
                ["subRecurring"] = scheduleType == "M" ? info["DayOfMonth"] : info["DayOfWeek"],
                ["StartDate"] = DateTime.ParseExact(start, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("s"),
                ["EndDate"] = DateTime.ParseExact(end, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("s"),
                ["ErrorCode"] = "0000",
            };
            transaction["ToAccNum"] = transaction["ToAccNo"];   // a plan's pages read the destination here
            int level = SuitLevel(call);
            var rule = new JObject
            {
                ["os25_return_code"] = "0", ["os25_suitability_result_flag"] = level > 0 ? "Y" : "X",
                ["os25_risk_conf_flag"] = int.Parse((string)(to ?? fund)["RiskLevel"]) > level ? "Y" : "N",
                ["os25_unrated"] = "N", ["os25_fx_risk"] = "N", ["os25_ai_fund"] = "N", ["os25_derivative"] = "N", ["ErrorCode"] = "0000",
            };
            return new JObject
            {
                ["Result"] = new JArray
                {
                    new JObject { ["ResultID"] = "RT", ["ResultValue"] = transaction.ToString(Newtonsoft.Json.Formatting.None) },
                    new JObject { ["ResultID"] = "CF", ["ResultValue"] = rule.ToString(Newtonsoft.Json.Formatting.None) },
                },
            };
        }

        /// <summary>Confirms the pending plan: an insert or update becomes the account's active plan, a delete ends it.</summary>
        [Route("/MF.Service/service/RSPMutualFund/ConfirmRSPMutualFundTransaction")]
        static object ConfirmPlan(Call call)
        {
            var customer = call.Customer;
            var pending = call.Bank.Find("rspPlans", "RefNo", call["refno"]);
            if (pending == null || (string)pending["Status"] != "Pending" || (string)pending["CustomerID"] != (string)customer["CustomerID"])
                throw new BankError("M0110", "No plan waits for confirmation");
            foreach (var old in call.Bank.List("rspPlans").OfType<JObject>().Where(p => p != pending && (string)p["RSPRefNo"] == (string)pending["RSPRefNo"] && (string)p["Status"] == "Active"))
                old["Status"] = "Replaced";
            pending["Status"] = (string)pending["Function"] == "3" ? "Deleted" : "Active";
            pending["ConfirmDate"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            var fund = Fund(call, (string)pending["FundCode"]);
            var bank = pending["WithdrawAcct"]?.Type == JTokenType.String ? call.Bank.Account((string)pending["WithdrawAcct"]) : null;
            return new JObject
            {
                ["RefNo"] = pending["RefNo"],
                ["RSPRefNo"] = pending["RSPRefNo"],
                ["TransactionType"] = (int)pending["TranCode"] == 51 ? 10 : (int)pending["TranCode"] == 72 ? 11 : 9,
                ["Amount"] = decimal.TryParse((string)pending["Amount"], NumberStyles.Number, CultureInfo.InvariantCulture, out var a) ? a : 0m,
                ["TransferFee"] = 0m,
                ["FrAccNo"] = bank?["AccountNo"] ?? fund["FundCode"],
                ["FrAccNameEN"] = bank?["ProductName"] ?? fund["FundNameEN"],
                ["ToAccNo"] = fund["FundCode"],
                ["ToAccNameEN"] = fund["FundNameEN"],
                ["ToAccNameTH"] = fund["FundNameTH"],
                ["ToAccNum"] = (int)pending["TranCode"] == 51 ? (string)bank?["AccountNo"] : (string)pending["ToFundCode"] ?? (string)fund["FundCode"],
                ["UnitAmount"] = decimal.TryParse((string)pending["Unit"], NumberStyles.Number, CultureInfo.InvariantCulture, out var u) ? u : 0m,
                ["FundHolderAccNo"] = pending["MFAccountNo"],
                ["TranDateTime"] = pending["ConfirmDate"],
                ["ConfirmDateTime"] = pending["ConfirmDate"],
                ["FirstEffectiveDate"] = pending["StartDate"],
                ["StartDate"] = DateTime.ParseExact((string)pending["StartDate"], "yyyyMMdd", CultureInfo.InvariantCulture).ToString("s"),
                ["EndDate"] = DateTime.ParseExact((string)pending["EndDate"], "yyyyMMdd", CultureInfo.InvariantCulture).ToString("s"),
            };
        }
    
        // ---- opening a fund account: the form's lists, the address areas, the consents (as far as the app's pages go) ----

        /// <summary>The form's reference lists (marital status, occupation, incomes, titles, ...), by MasterDataID.</summary>
        [Route(AO + "GetMFAOListOfValue")]
        static object OpeningLists(Call call)
        {
            _ = call.Customer;
            return new JObject
            {
                ["MasterData"] = new JArray(call.Bank.List("fundOpeningLists").OfType<JObject>().Select(m => new JObject
                {
                    ["MasterDataID"] = m["MasterDataID"], ["MasterDataName"] = m["MasterDataName"],
                    ["MasterDataValue"] = new JObject { ["ListOfValues"] = new JArray(m["Values"].OfType<JObject>().Select(v => { var x = (JObject)v.DeepClone(); x["ListOfValueType"] = m["MasterDataName"]; return x; })) }
                }))
            };
        }

        // The address forms' provinces, districts, sub-districts and post codes (the store's address areas), gzip-compressed.
        [Route("/NDID.Service/UA/CommonService/ListAddressValue")]
        static object AddressValues(Call call)
        {
            var areas = call.Bank.List("addressAreas").OfType<JObject>().ToList();
            // Each list carries its TotalRecord: the app's address lookups read no entries from a list that counts none.
            JObject List(string name, IEnumerable<JObject> items) { var a = new JArray(items); return new JObject { [name] = a, ["TotalRecord"] = a.Count }; }
            return Insurance.Gzip(List("Provinces", areas.GroupBy(a => (string)a["ProvinceId"]).Select(p => new JObject
            {
                ["ProvinceId"] = p.Key, ["ProvinceDescEn"] = p.First()["ProvinceEN"], ["ProvinceDescTh"] = p.First()["ProvinceTH"], ["ActiveStatus"] = 1,
                ["District"] = List("Districts", p.GroupBy(a => (string)a["DistrictId"]).Select(d => new JObject
                {
                    ["DistrictId"] = d.Key, ["ProvinceId"] = p.Key, ["DistrictDescEn"] = d.First()["DistrictEN"], ["DistrictDescTh"] = d.First()["DistrictTH"], ["ActiveStatus"] = 1,
                    ["SubDistrict"] = List("SubDistricts", d.Select(s => new JObject
                    {
                        ["SubDistrictId"] = s["SubDistrictId"], ["DistrictId"] = d.Key, ["SubDistrictDescEn"] = s["SubDistrictEN"], ["SubDistrictDescTh"] = s["SubDistrictTH"], ["ActiveStatus"] = 1,
                        ["ZipCode"] = List("ZipCode", new[] { new JObject
                        {
                            ["ZipcodeId"] = s["PostCode"], ["Zipcode"] = s["PostCode"], ["ProvinceId"] = p.Key, ["DistrictId"] = d.Key, ["SubDistrictId"] = s["SubDistrictId"], ["ActiveStatus"] = 1,
                        } })
                    }))
                }))
            })));
        }

        /// <summary>The customer's consents to the bank's form (the store's "consentForm"), given once for fund accounts.</summary>
        static JObject OpeningConsent(Call call) => call.Bank.Find("fundOpeningConsents", "CustomerID", (string)call.Customer["CustomerID"]);

        // The consent form of the opening, until the customer has answered it (C003: answered, not asked again).
        [Route(AO + "GetRegisterConsent")]
        static object OpeningConsentForm(Call call)
        {
            var form = call.Bank.Data["consentForm"] as JObject;
            if (form == null || OpeningConsent(call) != null)
                return new JObject { ["ConsentResult"] = false, ["ErrorCode"] = "C003", ["ErrorMessage"] = "The consents are given." };
            var reply = new JObject { ["ConsentResult"] = true, ["ErrorCode"] = "0000", ["ErrorMessage"] = "" };
            foreach (var (name, field) in new[] { ("ConsentHeader", "ConsentHeader"), ("ConsentBody", "ConsentBody"), ("ConsentFooter", "ConsentFooter") })
            {
                reply[name + "EN"] = form[field];
                reply[name + "TH"] = form[field];
            }
            reply["ConsentFooterLinkUrlEN"] = reply["ConsentFooterLinkUrlTH"] = form["ConsentFooterLinkUrl"];
            reply["ConsentGroup"] = form["ConsentGroup"]?.DeepClone();
            return reply;
        }

        // The answers, kept for the customer until the account is opened: the form is not asked again (C003).
        [Route(AO + "SaveTempRegisterConsent")]
        static object KeepOpeningConsent(Call call)
        {
            var actions = (call.Body["consentRequest"] as JObject)?["ConsentAction"] as JArray;
            if (actions == null || actions.Count == 0)
                throw new BankError("M0141", "No consent was answered.");
            var kept = OpeningConsent(call);
            if (kept == null)
                call.Bank.List("fundOpeningConsents").Add(kept = new JObject { ["CustomerID"] = call.Customer["CustomerID"] });
            kept["Consents"] = new JArray(actions.OfType<JObject>().Select(a => new JObject { ["ConsentTypeCode"] = a["ConsentTypeCode"], ["Action"] = a["Action"] }));
            kept["Date"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }

        // ---- opening a fund account: the form's checks, the FATCA form, the OTP and the opening itself ----------

        /// <summary>The ID card's expiry as the civil registry has it (the store's "idCardExpiry"; none: a lifetime card).</summary>
        [Route(AO + "CheckCIDExpire")]
        static object CheckIdCardExpiry(Call call)
        {
            var card = call.Bank.Find("idCardExpiry", "CitizenID", (string)call.Customer["CitizenID"]);
            if (card == null)
                return new JObject { ["ScheduledDate"] = null };
            var expiry = DateTime.Parse((string)card["ExpiryDate"], CultureInfo.InvariantCulture);
            if (expiry < DateTime.Today)
                throw new BankError("M0145", "Your ID card expired on " + expiry.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "; please renew it first.");
            return new JObject { ["ScheduledDate"] = expiry.ToString("s") };
        }

        /// <summary>The laser code on the back of the ID card against the civil registry's (the store's "idCards").</summary>
        [Route(AO + "CheckDOPA")]
        static object CheckLaserCode(Call call)
        {
            var card = call.Bank.Find("idCards", "CitizenID", (string)call.Customer["CitizenID"]);
            string typed = (call["laserCode"] ?? "").Replace("-", "").Trim().ToUpperInvariant();
            if (card == null || typed != ((string)card["LaserID"]).Replace("-", "").ToUpperInvariant())
                throw new BankError("M0146", "The laser code does not match your ID card.");
            return new JObject { ["Result"] = true };
        }

        static JObject FatcaDeclaration(Call call) => call.Bank.Find("fundFatca", "CustomerID", (string)call.Customer["CustomerID"]);

        /// <summary>"0": no FATCA declaration on file yet (the form asks it), "1": declared (the form skips it).</summary>
        [Route(AO + "FATCAStatus")]
        static object FatcaStatus(Call call) =>
            new JObject { ["Result"] = true, ["ResultValue"] = FatcaDeclaration(call) == null ? "0" : "1" };

        /// <summary>The FATCA questions of the fund account form (the store's "fundFatcaQuestions").</summary>
        [Route(AO + "QuestionFATCA")]
        static object FatcaQuestions(Call call)
        {
            _ = call.Customer;
            var questions = call.Bank.List("fundFatcaQuestions");
            return new JObject { ["QuestionsFATCA"] = questions.DeepClone(), ["TotalRecord"] = questions.Count };
        }

        /// <summary>The account the fund account pays into: the customer's own open savings or current account; its holder's name.</summary>
        [Route(AO + "CheckActiveAccount")]
        static object CheckPayoutAccount(Call call)
        {
            CheckPayout(call, call["AccountNo"]);
            return new JObject { ["Result"] = true, ["ResultValue"] = Name(call.Customer) };
        }

        /// <summary>The form is complete: it is kept (as MFAOTranSessState does) and an OTP goes to the customer's mobile.</summary>
        [Route(AO + "GetOTPRefByUsername")]
        static object OpeningOtp(Call call) => FormOtp(call, "MFAOInfo");

        /// <summary>The form the app sends (MFAOInfo) kept in the session under <paramref name="key"/>, and the SMS OTP.</summary>
        static object FormOtp(Call call, string key)
        {
            var customer = call.Customer;
            if (JToken.Parse(call["MFAOInfo"] ?? "null") is JObject info)
                call.Session.Pending[key] = info;
            if (!call.Session.Pending.ContainsKey(key))
                throw new BankError("M0148", "The application form was not found; please start again.");
            return new JObject { ["Result"] = true, ["ResultValue"] = call.SendOtp((string)customer["MobileNo"]) };
        }

        /// <summary>
        /// The OTP checked (entry 1; a wrong one is that entry alone, false, with the message), then the fund account
        /// opened from the kept form: FATCA (4: a U.S. indication stops it, else the declaration is kept), the account (2:
        /// a new unit holder account paying into the chosen account, its number), the suitability (3: the form's answers
        /// saved as the profile, or the valid one on file).
        /// </summary>
        [Route(AO + "CheckOTPByUsername")]
        static object OpenFundAccount(Call call)
        {
            var customer = call.Customer;
            JObject Entry(string id, bool ok, string value = null, string code = null, string message = null) =>
                new JObject { ["ResultID"] = id, ["Result"] = ok, ["ResultValue"] = value, ["ErrorCode"] = code ?? "0000", ["ErrorMessage"] = message };
            if (!call.CheckOtp(call["otpRefNo"], call["otpPassword"]))
                return new JObject { ["Result"] = new JArray(Entry("1", false, null, "M0004", "The OTP is incorrect.")) };
            var results = new JArray(Entry("1", true));
            JObject Done(JObject failed) { results.Add(failed); return new JObject { ["Result"] = results }; }

            if (!call.Session.Pending.TryGetValue("MFAOInfo", out var kept) || kept is not JObject info)
                return Done(Entry("2", false, null, "M0148", "The application form was not found; please start again."));
            string[] fatcaFields = { "FatcaAnsA1", "FatcaAnsA2", "FatcaAnsA3", "FatcaAnsB1", "FatcaAnsB2", "FatcaAnsB3", "FatcaAnsB4", "FatcaAnsB5", "FatcaAnsB6" };
            var declared = FatcaDeclaration(call);
            bool fatcaAnswered = fatcaFields.All(f => info[f] != null && info[f].Type != JTokenType.Null);
            if (declared == null && !fatcaAnswered)
                return Done(Entry("4", false, null, "M0149", "Please answer the FATCA questions."));
            if (fatcaFields.Any(f => (int?)info[f] == 1))
                return Done(Entry("4", false, null, "M0150", "A U.S. person cannot open a fund account online; please visit a branch."));
            results.Add(Entry("4", true));

            var existing = UnitHolder(call);
            if (existing != null)
                return Done(Entry("2", false, null, "M0140", "You already have the fund account " + existing["AccountNo"]));
            JObject payout;
            var answers = Answers(info);
            var profile = Profile(call);
            bool answered = answers.Any(a => !string.IsNullOrEmpty(a));
            try
            {
                payout = CheckPayout(call, (string)info["RedemptAccNo"]);
                if (answered)
                    Score(call, answers);
                else if (profile == null || Expired(profile))
                    throw new BankError("M0130", "Please take the suitability test first.");
            }
            catch (BankError e) { return Done(Entry("2", false, null, e.Code, e.Message)); }

            if (declared == null)
                call.Bank.List("fundFatca").Add(declared = new JObject { ["CustomerID"] = customer["CustomerID"] });
            if (fatcaAnswered)
            {
                declared["Answers"] = new JArray(fatcaFields.Select(f => (int)info[f]));
                declared["Date"] = DateTime.Now.ToString("s");
            }
            string number = (call.Bank.List("accounts").OfType<JObject>().Where(a => (string)a["AccountType"] == "MutualFund")
                .Select(a => long.TryParse((string)a["AccountNo"], out long n) ? n : 0).DefaultIfEmpty(7000000000).Max() + 1).ToString();
            var account = new JObject
            {
                ["AccountNo"] = number, ["CustomerID"] = customer["CustomerID"], ["AccountType"] = "MutualFund", ["ProductName"] = "Mutual fund",
                ["Currency"] = "THB", ["Balance"] = 0m, ["Status"] = "Active", ["OpenDate"] = DateTime.Today.ToString("yyyy-MM-dd"),
                ["PayoutAccountNo"] = payout["AccountNo"], ["Statement"] = new JArray(),
            };
            call.Bank.List("accounts").Add(account);
            call.Bank.List("fundOpenings").Add(new JObject
            {
                ["CustomerID"] = customer["CustomerID"], ["AccountNo"] = number, ["Date"] = DateTime.Now.ToString("s"), ["Form"] = info.DeepClone(),
            });
            results.Add(Entry("2", true, number));

            if (answered)
                profile = SaveProfile(call, info);
            var level = LevelOf(call, (int)profile["Score"]);
            var risk = new JObject
            {
                ["Ref1"] = profile["Score"].ToString(), ["Ref2"] = level["RiskLevel"].ToString(), ["Ref3"] = level["InvestorTypeEN"], ["Ref4"] = level["InvestorTypeTH"],
                ["TranDateTime"] = DateTime.Now.ToString("s"), ["ErrorCode"] = "0000",
            };
            results.Add(Entry("3", true, risk.ToString(Newtonsoft.Json.Formatting.None)));
            call.Session.Pending.Remove("MFAOInfo");
            call.Session.Pending.Remove("SuitScore");
            call.Bank.Save();
            return new JObject { ["Result"] = results };
        }

        static JObject CheckPayout(Call call, string accountNo)
        {
            var account = OwnBankAccount(call, accountNo);
            if ((string)account["AccountType"] != "Saving" && (string)account["AccountType"] != "Current" || (string)account["Status"] != "Active")
                throw new BankError("M0147", "The account " + account["AccountNo"] + " is not an open savings or current account.");
            return account;
        }

        /// <summary>The consents kept during the opening (SaveTempRegisterConsent) become the customer's given consents.</summary>
        [Route(AO + "SaveRegisterConsent")]
        static object SaveOpeningConsent(Call call)
        {
            var customer = call.Customer;
            var request = call.Body?["consentRequest"] as JObject;
            string citizenId = (string)request?["CitizenId"];
            if (!string.IsNullOrEmpty(citizenId) && citizenId != (string)customer["CitizenID"])
                throw new BankError("M0142", "The consents are not this customer's.");
            var kept = OpeningConsent(call) ?? throw new BankError("M0141", "No consent was answered.");
            kept["Saved"] = request?["ActionDateTime"] ?? DateTime.Now.ToString("s");
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }
    }
}
