// The stand-in for the bank's servers: insurance. The insurance proxy (InsuranceProxy: whether the terms are due, the
// customer's policies, the product banners, a policy added to them by hand), the partner products' watch-list check,
// and travel insurance (InsuranceOnline): the customer's data for the application, the reference lists, the plans
// with the premium quoted for the trip's continent and days, the traveller watch-list check, the application kept
// step by step, the consents, the check before payment, and the premium paid from the customer's account as a bill to
// the insurer (PreBillPayment, ConfirmBillPayment, BillPayment of transaction type 126) or by card on the card
// company's page (TAPaymentRequest.aspx), which makes the policy that the customer's list then shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Insurance
    {
        const string Proxy = "InsuranceProxy";
        const string Online = "/services/InsuranceOnline/";
        /// <summary>The app's transaction type of a travel insurance payment.</summary>
        internal const int TravelInsurance = 126;

        static JObject Travel(Call call) => call.Bank.Data["travelInsurance"] as JObject ?? new JObject();

        static string Name(JObject o, string en, string th, Call call) => (string)o[en];

        /// <summary>A reply that the app reads through DGL_GZipDecompress: the JSON, gzip-compressed, in base64.</summary>
        internal static string Gzip(object reply)
        {
            var token = reply as JToken ?? JToken.FromObject(reply);
            if (token is JObject o && o["ErrorCode"] == null)
                o["ErrorCode"] = "0000";
            using var output = new MemoryStream();
            using (var gzip = new GZipStream(output, CompressionLevel.Optimal))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(token.ToString(Formatting.None));
                gzip.Write(bytes, 0, bytes.Length);
            }
            return Convert.ToBase64String(output.ToArray());
        }

        static JObject Results(params (string id, object value)[] results) => new JObject
        {
            ["Result"] = new JArray(results.Select(r => new JObject
            {
                ["Result"] = true,
                ["ResultID"] = r.id,
                ["ResultValue"] = r.value is string s ? s : JToken.FromObject(r.value).ToString(Formatting.None)
            }))
        };

        // ---------------------------------------------------------------- the insurance proxy

        static JObject Terms(Call call) => call.Bank.Find("insuranceTerms", "CustomerID", (string)call.Customer["CustomerID"]);

        // The terms of showing the customer's policies in the app are asked until the customer accepts them (with an
        // OTP) or declines them for good (NotShowAgain).
        [Route(Proxy, "ShouldDisplayTC")]
        static object ShouldDisplayTerms(Call call) => new { shouldDisplayTC = Terms(call) == null ? "Yes" : "No" };

        static void AnswerTerms(Call call, bool accepted)
        {
            var terms = Terms(call);
            if (terms == null)
                call.Bank.List("insuranceTerms").Add(terms = new JObject { ["CustomerID"] = call.Customer["CustomerID"] });
            terms["Accepted"] = accepted;
            terms["Date"] = DateTime.Now.ToString("s");
            call.Bank.Save();
        }

        [Route(Proxy, "NotShowAgain")]
        static object DeclineTerms(Call call)
        {
            AnswerTerms(call, false);
            return new { Result = true };
        }

        [Route(Proxy, "UpdateTC")]
        static object UpdateTerms(Call call)
        {
            AnswerTerms(call, call["consentStatus"] == "Y" || call["consentStatus"] == "1" || string.Equals(call["consentStatus"], "true", StringComparison.OrdinalIgnoreCase));
            return new { Result = true };
        }

        // Accepting the terms: an OTP to the customer's mobile (its reference is the ResultValue), then the code.
        [Route("InsuranceService.aspx", "GetOtpDisplayInsurance")]
        static object TermsOtp(Call call) => new { Result = true, ResultValue = call.SendOtp((string)call.Customer["MobileNo"]) };

        [Route("InsuranceService.aspx", "confirmotpdisplayinsurance")]
        static object ConfirmTermsOtp(Call call)
        {
            if (!call.CheckOtp(null, call["otpPassword"]))
                throw new BankError("M0105", "The OTP is not correct.");
            AnswerTerms(call, true);
            return new { Result = true };
        }

        /// <summary>The customer's policies as the overview's insurance cards show them (once the terms are accepted).</summary>
        [Route(Proxy, "InsuranceList")]
        static object PolicyList(Call call)
        {
            string id = (string)call.Customer["CustomerID"];
            if ((bool?)Terms(call)?["Accepted"] != true)
                return new JObject { ["count"] = 0, ["InsuranceList"] = new JArray() };
            var policies = call.Bank.List("insurancePolicies").OfType<JObject>().Where(p => (string)p["CustomerID"] == id).Select(Policy).ToList();
            return new JObject { ["count"] = policies.Count, ["InsuranceList"] = new JArray(policies) };
        }

        static JObject Policy(JObject p) => new JObject
        {
            ["policyNo"] = p["PolicyNo"], ["policyNameEN"] = p["NameEN"], ["policyNameTH"] = p["NameTH"], ["coverage"] = p["Coverage"],
            ["companyNameEN"] = p["CompanyEN"], ["companyNameTH"] = p["CompanyTH"], ["companyCode"] = p["CompanyCode"],
            ["startDate"] = p["StartDate"], ["endDate"] = p["EndDate"], ["premium"] = p["Premium"],
            ["category"] = p["Category"] ?? "NONLIFE", ["categoryEN"] = p["Category"] ?? "Non-life insurance",
            ["categoryTH"] = p["CategoryTH"] ?? "ประกันวินาศภัย", ["hasPolicy"] = true
        };

        // Adding a policy to My accounts by hand: the companies by insurance group, the policy the chosen company holds
        // for the customer (its number and category, which the page matches to the group), then an SMS OTP, and the
        // policy joins the customer's list.
        [Route(Proxy, "CompanyManualAdd")]
        static object Companies(Call call) => new JObject { ["insuranceCompanyList"] = new JArray(call.Bank.List("insuranceCompanies")) };

        static JObject HeldPolicy(Call call) => call.Bank.List("insurerPolicies").OfType<JObject>().FirstOrDefault(p =>
            (string)p["CompanyCode"] == call["companyCode"] && (string)p["PolicyNo"] == call["policyNo"]?.Trim()
            && (string)p["CustomerID"] == (string)call.Customer["CustomerID"]);

        [Route(Proxy, "CheckPolicyNo")]
        static object CheckPolicyNo(Call call)
        {
            var p = HeldPolicy(call);
            return p == null ? new JObject { ["hasPolicy"] = false } : Policy(p);
        }

        [Route("InsuranceService.aspx", "getotpmanualaddinsurance")]
        static object AddPolicyOtp(Call call) => new { Result = true, ResultValue = call.SendOtp((string)call.Customer["MobileNo"]) };

        [Route("InsuranceService.aspx", "confirmotpmanualaddinsurance")]
        static object AddPolicy(Call call)
        {
            if (!call.CheckOtp(null, call["otpPassword"]))
                throw new BankError("M0105", "The OTP is not correct.");
            var p = HeldPolicy(call) ?? throw new BankError("T0013", "The policy " + call["policyNo"] + " was not found.");
            var policies = call.Bank.List("insurancePolicies");
            if (!policies.Any(x => (string)x["PolicyNo"] == (string)p["PolicyNo"] && (string)x["CustomerID"] == (string)p["CustomerID"]))
                policies.Add(p.DeepClone());
            call.Bank.Save();
            return new { Result = true };
        }

        // A policy's detail: its cover, dates and the premium paid, as the policy card's detail shows them.
        [Route(Proxy, "PolicyDetail")]
        static object PolicyDetail(Call call)
        {
            string id = (string)call.Customer["CustomerID"];
            var p = call.Bank.List("insurancePolicies").OfType<JObject>().FirstOrDefault(x => (string)x["PolicyNo"] == call["policyNo"] && (string)x["CustomerID"] == id)
                ?? throw new BankError("T0013", "The policy " + call["policyNo"] + " was not found.");
            var start = DateTime.Parse((string)p["StartDate"], CultureInfo.InvariantCulture);
            var end = DateTime.Parse((string)p["EndDate"], CultureInfo.InvariantCulture);
            bool active = end.Date >= DateTime.Today;
            string Day(DateTime d) => d.ToString("dd MMM yyyy", CultureInfo.InvariantCulture);
            string Money(JToken v) => ((decimal)v).ToString("0.00", CultureInfo.InvariantCulture);
            return new JObject
            {
                ["companyCode"] = p["CompanyCode"], ["companyNameEN"] = p["CompanyEN"], ["companyNameTH"] = p["CompanyTH"],
                ["policyNo"] = p["PolicyNo"], ["policyNameEn"] = p["NameEN"], ["policyNameTh"] = p["NameTH"],
                ["policyStatusEn"] = active ? "Active" : "Expired", ["policyStatusTh"] = active ? "คุ้มครอง" : "หมดอายุ",
                ["asOfDateEN"] = Day(DateTime.Today), ["asOfDateTH"] = Day(DateTime.Today),
                ["startDateEN"] = Day(start), ["startDateTH"] = Day(start), ["endDateEN"] = Day(end), ["endDateTH"] = Day(end),
                ["coverage"] = Money(p["Coverage"]), ["premium"] = Money(p["Premium"]), ["lastTotalPremium"] = Money(p["Premium"]),
                ["paymentModeEN"] = "Single premium", ["paymentModeTH"] = "ชำระครั้งเดียว",
                ["paymentMethodDescEN"] = "Account " + p["FromAccountNo"], ["paymentMethodDescTH"] = "บัญชี " + p["FromAccountNo"],
                ["riderList"] = new JArray()
            };
        }

        // The product banners of the insurance page, in their order.
        [Route(Proxy, "ListInsuranceBanner")]
        static object Banners(Call call) =>
            new JObject { ["InsuranceBannerList"] = new JArray(call.Bank.List("insuranceBanners").OfType<JObject>().Where(b => (bool?)b["activeStatus"] != false)) };

        // The partner products' check before the marketplace opens: a customer on the insurers' watch list is refused.
        [Route("SessionThreadService.aspx", "checkblacklist")]
        static object CheckBlackList(Call call)
        {
            if (OnWatchList(call, call["firstname"], call["lastname"], call["citizenid"]))
                throw new BankError("T0101", "The insurer cannot offer this product to you. Please contact the bank.");
            return new { Result = true };
        }

        static bool OnWatchList(Call call, string firstName, string lastName, string citizenId) =>
            (Travel(call)["WatchList"] as JArray ?? new JArray()).OfType<JObject>().Any(w =>
                string.Equals((string)w["FirstName"], firstName?.Trim(), StringComparison.OrdinalIgnoreCase) && string.Equals((string)w["LastName"], lastName?.Trim(), StringComparison.OrdinalIgnoreCase)
                || !string.IsNullOrEmpty(citizenId) && (string)w["CitizenID"] == citizenId);
    
        // ---------------------------------------------------------------- travel insurance

        const string Ta = "/TA.Service" + Online;

        /// <summary>The travel application of this session (what the steps kept), made at CheckAccount.</summary>
        static JObject Application(Call call) =>
            call.Session.Pending.TryGetValue("travelInsurance", out var a) ? (JObject)a : throw new BankError("T0001", "The application has timed out. Please start again.");

        // The customer's data for the application (2), the accounts that may pay (1) and the application's reference (4).
        [Route(Ta + "CheckAccount")]
        static object CheckAccount(Call call)
        {
            var c = call.Customer;
            string refNo = "TA" + DateTime.Now.ToString("yyMMddHHmmss") + Gateway.RandomText(3).ToUpperInvariant();
            call.Session.Pending["travelInsurance"] = new JObject { ["RefNo"] = refNo, ["CustomerID"] = c["CustomerID"] };
            var profile = new JObject
            {
                ["CustomerID"] = c["CustomerID"], ["CitizenID"] = c["CitizenID"], ["PrefixEN"] = c["TitleEN"], ["PrefixTH"] = c["TitleTH"],
                ["FirstNameEN"] = c["FirstNameEN"], ["LastNameEN"] = c["LastNameEN"], ["FirstNameTH"] = c["FirstNameTH"], ["LastNameTH"] = c["LastNameTH"],
                ["DOB"] = c["DOB"], ["Nationality"] = "THAI", ["Email"] = c["Email"], ["MobileNoOTP"] = c["MobileNo"], ["SepAddr"] = c["Address"]
            };
            var accounts = new JObject { ["Account"] = new JArray(Accounts.Own(call).Where(a => (string)a["AccountType"] != "FD").Select(a => Accounts.Entity(call, a))) };
            return Results(("1", accounts), ("2", profile), ("4", refNo));
        }

        static JObject Lov(JObject v) => new JObject
        {
            ["ListOfValueID"] = v["ListOfValueID"], ["ListOfValueType"] = v["ListOfValueType"], ["ListOfValueName"] = v["ListOfValueName"],
            ["ValueNameEN"] = v["ValueNameEN"], ["ValueNameTH"] = v["ValueNameTH"], ["Order"] = v["Order"]
        };

        // The reference lists of the application (titles, trip types, travellers, beneficiary, tax address) and the countries.
        [Route(Ta + "MasterData")]
        static object MasterData(Call call)
        {
            var travel = Travel(call);
            var master = new JObject
            {
                ["title"] = travel["Titles"],
                ["MasterData"] = new JArray((travel["MasterData"] as JArray ?? new JArray()).OfType<JObject>().Select(m => new JObject
                {
                    ["MasterDataID"] = m["MasterDataID"], ["MasterDataName"] = m["MasterDataName"],
                    ["MasterDataValue"] = new JObject { ["ListOfValues"] = new JArray(m["Values"].OfType<JObject>().Select(Lov)) }
                }))
            };
            var countries = new JObject
            {
                ["Countrys"] = new JArray((travel["Countries"] as JArray ?? new JArray()).OfType<JObject>().Select((c, i) => new JObject
                {
                    ["CountryCode"] = c["CountryCode"], ["CountryNameEN"] = c["CountryNameEN"], ["CountryNameTH"] = c["CountryNameTH"],
                    ["CountryOrderEN"] = (i + 1).ToString("D3"), ["CountryOrderTH"] = (i + 1).ToString("D3"), ["Continent"] = c["Continent"],
                    ["FlagImgPath"] = Gateway.Address + "TA.Service/flags/" + ((string)c["CountryCode"]).ToLowerInvariant() + ".png"
                }))
            };
            return Gzip(Results(("1", master), ("2", countries)));
        }

        // Each step of the application keeps what was typed so far (the trip, the plan, each traveller, the consents).
        [Route(Ta + "TATranSessState")]
        static object KeepStep(Call call)
        {
            var application = Application(call);
            var info = call.Body["TAInfoEntity"] as JObject ?? throw new BankError("T0002", "The application is empty.");
            application["Info"] = info;
            application["Step"] = call["TranStateID"];
            return new { Result = true };
        }

        /// <summary>The days of the trip, first and last day included.</summary>
        static int Days(DateTime from, DateTime to) => (int)(to.Date - from.Date).TotalDays + 1;

        /// <summary>
        /// A plan's premium for one traveller on a trip of these days to this continent: the plan's base and its rate a
        /// day, times the continent's factor, is the net premium; the stamp duty is 0.4% of it (rounded up to the baht)
        /// and the VAT 7% of the net and the stamp; the gross is what the traveller pays.
        /// </summary>
        internal static (decimal net, decimal stamp, decimal vat, decimal gross) Premium(JObject plan, decimal factor, int days)
        {
            decimal net = Math.Round(((decimal)plan["Base"] + (decimal)plan["PerDay"] * days) * factor, 2);
            decimal stamp = Math.Ceiling(net * 0.004m);
            decimal vat = Math.Round((net + stamp) * 0.07m, 2);
            return (net, stamp, vat, net + stamp + vat);
        }

        static decimal Factor(Call call, string continent) =>
            (decimal?)Travel(call)["ContinentFactor"]?[(continent ?? "").ToUpperInvariant()] ?? throw new BankError("T0003", "Travel insurance does not cover " + continent + ".");

        // The plans with their premium for the trip asked (the continent and the days typed).
        [Route(Ta + "ListPackage")]
        static object ListPackage(Call call)
        {
            decimal factor = Factor(call, call["continent"]);
            if (!int.TryParse(call["travelDays"], out int days) || days < 1 || days > 365)
                throw new BankError("T0004", "A trip is 1 to 365 days.");
            if (call.Session.Pending.TryGetValue("travelInsurance", out var a))
                ((JObject)a)["Quote"] = new JObject { ["Continent"] = call["continent"], ["Days"] = days };
            return new JObject
            {
                ["Plans"] = new JArray((Travel(call)["Plans"] as JArray ?? new JArray()).OfType<JObject>().Select(p =>
                {
                    var (net, stamp, vat, gross) = Premium(p, factor, days);
                    return new JObject
                    {
                        ["PlanCode"] = p["PlanCode"], ["PlanName"] = p["PlanName"], ["PlanNameEng"] = p["PlanNameEng"],
                        ["Net"] = net, ["Stamp"] = stamp, ["Vat"] = vat, ["Gross"] = gross,
                        ["Coverages"] = new JArray(p["Coverages"].OfType<JObject>().Select((c, i) => new JObject
                        {
                            ["CoverageNo"] = i + 1, ["CoverageName"] = c["Name"], ["CoverageNameEng"] = c["NameEng"],
                            ["CoverageDetails"] = new JArray(new JObject
                            {
                                ["No"] = i + 1, ["Description"] = c["Name"], ["DescriptionEng"] = c["NameEng"], ["Benefit"] = c["Benefit"], ["Unit"] = "THB", ["checkedFlag"] = true
                            })
                        }))
                    };
                }))
            };
        }

        // The provinces, districts and sub-districts of the travellers' addresses.
        [Route(Ta + "ListAlvavikAddressValue")]
        static object AddressValues(Call call) =>
            Gzip(new JObject
            {
                ["Provinces"] = new JArray((Travel(call)["Provinces"] as JArray ?? new JArray()).OfType<JObject>().Select(p => new JObject
                {
                    ["ProvinceCode"] = p["ProvinceCode"], ["ProvinceName"] = p["ProvinceName"], ["ProvinceNameEng"] = p["ProvinceNameEng"],
                    ["NameDisplay"] = p["ProvinceName"], ["ProvinceCodeRM"] = p["ProvinceCode"],
                    ["District"] = new JObject
                    {
                        ["TotalRecord"] = p["Districts"].Count(),
                        ["Districts"] = new JArray(p["Districts"].OfType<JObject>().Select(d => new JObject
                        {
                            ["ProvinceCode"] = p["ProvinceCode"], ["DistrictCode"] = d["DistrictCode"], ["DistrictName"] = d["DistrictName"], ["DistrictNameEng"] = d["DistrictNameEng"], ["NameDisplay"] = d["DistrictName"],
                            ["SubDistrict"] = new JObject
                            {
                                ["TotalRecord"] = d["SubDistricts"].Count(),
                                ["SubDistricts"] = new JArray(d["SubDistricts"].OfType<JObject>().Select(sd => new JObject
                                {
                                    ["ProvinceCode"] = p["ProvinceCode"], ["DistrictCode"] = d["DistrictCode"], ["TumbolCode"] = sd["Code"], ["TumbolName"] = sd["Name"], ["TumbolNameEng"] = sd["NameEng"],
                                    ["NameDisplay"] = sd["Name"], ["Postal_Code"] = sd["ZipCode"]
                                }))
                            }
                        }))
                    }
                }))
            });

        // A traveller (or beneficiary) on the insurer's watch list cannot be insured: Result false.
        [Route(Ta + "CheckWatchList")]
        static object CheckWatchList(Call call)
        {
            bool listed = OnWatchList(call, call["FirstName"], call["LastName"], call["CitizenID"]);
            var reply = new JObject { ["Result"] = new JArray(new JObject { ["Result"] = !listed, ["ResultID"] = "1", ["ErrorMessage"] = listed ? "The insurer cannot cover this person." : null }) };
            return Gzip(reply);
        }

        // The application forms' check of a mobile number: a Thai mobile number is 10 digits from 06, 08 or 09 (the
        // country code 66, when sent, is Thailand's).
        [Route("RegisterService.aspx", "checkmobilenothaiformat")]
        static object CheckMobileNumber(Call call)
        {
            string number = (call["mobileno"] ?? "").Replace("-", "").Trim();
            bool thai = string.IsNullOrEmpty(call["mobilecountrycode"]) || call["mobilecountrycode"] == "66";
            if (!thai || !System.Text.RegularExpressions.Regex.IsMatch(number, "^0[689][0-9]{8}$"))
                throw new BankError("M0401", "The mobile number " + number + " is not a Thai mobile number.");
            return new { Result = true };
        }

        // A product banner's detail.
        [Route("/Insurance.Service/GetInsuranceBannerDetail")]
        static object BannerDetail(Call call) =>
            call.Bank.Find("insuranceBanners", "insuranceID", call["id"]) ?? throw new BankError("T0005", "The product was not found.");
    
        // ---------------------------------------------------------------- consents, the check before payment, the payment

        static JArray Consents(Call call) => call.Bank.List("insuranceConsents");

        // The bank's consent form (the store's "consentForm", the one the returning sign-in asks), shown in the application
        // until the customer has answered it once for travel insurance.
        [Route(Ta + "GetConsentPDPA")]
        static object GetConsent(Call call)
        {
            string id = (string)call.Customer["CustomerID"];
            var form = call.Bank.Data["consentForm"] as JObject;
            if (form == null || Consents(call).Any(c => (string)c["CustomerID"] == id))
                return new JObject { ["ConsentResult"] = false };
            return new JObject
            {
                ["ConsentResult"] = true,
                ["ConsentHeaderEN"] = form["ConsentHeader"], ["ConsentHeaderTH"] = form["ConsentHeader"],
                ["ConsentBodyEN"] = form["ConsentBody"], ["ConsentBodyTH"] = form["ConsentBody"],
                ["ConsentFooterEN"] = form["ConsentFooter"], ["ConsentFooterTH"] = form["ConsentFooter"],
                ["ConsentFooterLinkEN"] = form["ConsentFooterLink"], ["ConsentFooterLinkTH"] = form["ConsentFooterLink"],
                ["ConsentFooterLinkUrlEN"] = form["ConsentFooterLinkUrl"], ["ConsentFooterLinkUrlTH"] = form["ConsentFooterLinkUrl"],
                ["VersionEN"] = form["Version"], ["VersionTH"] = form["Version"],
                ["ConsentGroup"] = form["ConsentGroup"]?.DeepClone(),
                ["RequireConsent"] = new JArray()
            };
        }

        // The answers are kept with the application and stored when the premium is paid (SubmitConsentPDPA).
        [Route(Ta + "PreSubmitConsentPDPA")]
        static object PreSubmitConsent(Call call)
        {
            var answers = call.Body["ConsentList"] as JArray;
            if (answers == null || answers.Count == 0)
                throw new BankError("T0006", "No consent was answered.");
            Application(call)["Consents"] = new JObject(answers.OfType<JObject>().Select(a => new JProperty((string)a["ConsentTypeCode"], (string)a["Action"])));
            return new { Result = true };
        }

        [Route(Ta + "SubmitConsentPDPA")]
        static object SubmitConsent(Call call)
        {
            string id = (string)call.Customer["CustomerID"];
            if (call.Session.Pending.TryGetValue("travelInsurance", out var a) && ((JObject)a)["Consents"] is JObject answers
                && !Consents(call).Any(c => (string)c["CustomerID"] == id))
            {
                Consents(call).Add(new JObject { ["CustomerID"] = id, ["Date"] = DateTime.Now.ToString("s"), ["Consents"] = answers });
                call.Bank.Save();
            }
            return new { Result = true };
        }

        static JObject Plan(Call call, string planCode) =>
            (Travel(call)["Plans"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(p => (string)p["PlanCode"] == planCode)
            ?? throw new BankError("T0007", "The plan " + planCode + " is not offered.");

        /// <summary>
        /// The premium the bank computes for the application: the plan's gross for the quoted continent and the trip's days
        /// (from the dates the application keeps), times the travellers.
        /// </summary>
        static (decimal each, int travellers, decimal total) Quote(Call call, string planCode)
        {
            var application = Application(call);
            var info = application["Info"] as JObject ?? throw new BankError("T0002", "The application is empty.");
            var quote = application["Quote"] as JObject ?? throw new BankError("T0002", "The trip has not been quoted.");
            var from = DateTime.Parse((string)info["EffectiveTravelDate"], CultureInfo.InvariantCulture);
            var to = DateTime.Parse((string)info["ExpirationTravelDate"], CultureInfo.InvariantCulture);
            int travellers = int.TryParse((string)info["NumOfTraveler"], out int n) ? n : 0;
            if (travellers < 1 || travellers > 5)
                throw new BankError("T0008", "An application covers 1 to 5 travellers.");
            decimal each = Premium(Plan(call, planCode), Factor(call, (string)quote["Continent"]), Days(from, to)).gross;
            return (each, travellers, each * travellers);
        }

        /// <summary>A traveller's age in whole years on the first day of the trip.</summary>
        static int Age(DateTime birth, DateTime on) => on.Year - birth.Year - (on.DayOfYear < birth.DayOfYear ? 1 : 0);

        // The insurer's check before payment: one result for the application (ResultID "") and one for each traveller
        // (ResultID 1..5): the premium the app shows must be the plan's for this trip, and each traveller 1 to 75 years old
        // on departure and not on the watch list.
        [Route(Ta + "PreValidation")]
        static object PreValidation(Call call)
        {
            var application = Application(call);
            var alvavik = call.Body["alvavik"] as JObject ?? new JObject();
            string planCode = call["planCode"];
            var (each, travellers, _) = Quote(call, planCode);
            var insured = (alvavik["Insured"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            var results = new JArray();
            decimal shown = decimal.TryParse((string)insured.FirstOrDefault()?["Total"], NumberStyles.Number, CultureInfo.InvariantCulture, out decimal t) ? t : -1;
            bool premiumRight = Math.Round(shown, 2) == Math.Round(each, 2);
            results.Add(new JObject { ["Result"] = premiumRight, ["ResultID"] = "", ["ErrorCode"] = premiumRight ? "0000" : "T0009", ["ErrorMessage"] = premiumRight ? null : "The premium has changed. Please quote the trip again." });
            var departure = DateTime.Parse((string)((JObject)application["Info"])["EffectiveTravelDate"], CultureInfo.InvariantCulture);
            for (int i = 0; i < travellers; i++)
            {
                var person = i < insured.Count ? insured[i] : new JObject();
                string error = null;
                if (!DateTime.TryParse((string)person["BirthDate"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var birth) || Age(birth, departure) < 1 || Age(birth, departure) > 75)
                    error = "Traveller " + (i + 1) + " must be 1 to 75 years old on departure.";
                else if (OnWatchList(call, ((string)person["Name"] ?? "").Split(' ').FirstOrDefault(), ((string)person["Name"] ?? "").Split(' ').LastOrDefault(), (string)person["IdCardNo"]))
                    error = "The insurer cannot cover traveller " + (i + 1) + ".";
                results.Add(new JObject { ["Result"] = error == null, ["ResultID"] = (i + 1).ToString(), ["ErrorCode"] = error == null ? "0000" : "T0010", ["ErrorMessage"] = error });
            }
            application["Plan"] = planCode;
            application["Insured"] = new JArray(insured);
            application["Alvavik"] = alvavik;
            return new JObject { ["Result"] = results };
        }

        /// <summary>
        /// The payment of the premium, as a bill to the insurer (PreBillPayment of transaction type 126, which
        /// Payments.PreBillPayment hands on): the amount must be the bank's quote for the application's plan, trip and
        /// travellers, from one of the customer's accounts with the balance for it. The pending payment is the one that
        /// ConfirmBillPayment sends the OTP for, and BillPayment (handed on to <see cref="Pay"/>) completes.
        /// </summary>
        internal static object PreBillPayment(Call call)
        {
            var application = Application(call);
            if (call["RefNoTA"] != (string)application["RefNo"])
                throw new BankError("T0011", "The application " + call["RefNoTA"] + " is not the one in progress.");
            var (each, travellers, total) = Quote(call, call["plan"]);
            decimal amount = Transfer.Amount(call["amount"]);
            if (amount != Math.Round(total, 2))
                throw new BankError("T0012", "The premium for this trip is " + total.ToString("N2", CultureInfo.InvariantCulture) + " THB (" + travellers + " x " + each.ToString("N2", CultureInfo.InvariantCulture) + ").");
            var from = Transfer.OwnAccount(call, call["fraccno"]);
            Transfer.CheckAmount(call, from, amount, 0, TravelInsurance);
            var reply = Premium(call, application, from, amount);
            reply["Memo"] = call["memo"];
            call.Session.Pending["payment"] = new JObject { ["Reply"] = reply, ["From"] = from["AccountNo"], ["TravelInsurance"] = true };
            return reply;
        }

        /// <summary>The premium's payment to the insurer from the account (or card), as the app's TransactionEntity.</summary>
        static JObject Premium(Call call, JObject application, JObject from, decimal amount)
        {
            var insurer = Travel(call)["Insurer"] as JObject;
            var (nameEN, nameTH) = Transfer.Names(call.Customer);
            return new JObject
            {
                ["TransactionType"] = TravelInsurance,
                ["RefNo"] = application["RefNo"],
                ["Amount"] = amount,
                ["TransferFee"] = 0m,
                ["FrAccNo"] = from["AccountNo"],
                ["FrAccNameEN"] = nameEN,
                ["FrAccNameTH"] = nameTH,
                ["FrLedgerBal"] = from["Balance"],
                ["ToAccNo"] = insurer?["AccountNo"],
                ["ToAccNameEN"] = insurer?["NameEN"],
                ["ToAccNameTH"] = insurer?["NameTH"],
                ["BillerNameEng"] = insurer?["NameEN"],
                ["BillerNameThai"] = insurer?["NameTH"],
                ["Ref1"] = application["RefNo"],
                ["Ref2"] = application["Plan"],
                ["TranDateTime"] = DateTime.Now.ToString("s"),
                ["RecurringType"] = 1,
            };
        }

        /// <summary>
        /// The premium paid (BillPayment of a pending travel insurance payment, handed on by Payments.BillPayment): the
        /// OTP is checked, the account debited, the payment recorded, and the policy made for the customer, which the
        /// insurance list then shows.
        /// </summary>
        internal static object Pay(Call call)
        {
            var pending = Transfer.Pending(call, "payment", call["refno"]);
            if (!call.CheckOtp(call["otprefno"], call["otppassword"]))
                throw new BankError("M0105", "The OTP is not correct.");
            var application = Application(call);
            var reply = (JObject)pending["Reply"].DeepClone();
            var from = call.Bank.Account((string)pending["From"]);
            decimal amount = (decimal)reply["Amount"];
            Transfer.CheckAmount(call, from, amount, 0, TravelInsurance);
            call.Bank.Post(from, -amount, "Travel insurance premium " + (string)application["RefNo"]);
            Insure(call, reply, from, amount);
            call.Session.Pending.Remove("payment");
            return reply;
        }

        /// <summary>The paid premium's policy made for the customer (which the insurance list then shows), and the payment recorded.</summary>
        static void Insure(Call call, JObject reply, JObject from, decimal amount)
        {
            var application = Application(call);
            var insurer = Travel(call)["Insurer"] as JObject ?? new JObject();
            var info = (JObject)application["Info"];
            var plan = Plan(call, (string)application["Plan"]);
            string policyNo = "TA" + DateTime.Now.ToString("yyMMdd") + (call.Bank.List("insurancePolicies").Count + 1).ToString("D4");
            call.Bank.List("insurancePolicies").Add(new JObject
            {
                ["PolicyNo"] = policyNo,
                ["CustomerID"] = call.Customer["CustomerID"],
                ["RefNo"] = application["RefNo"],
                ["NameEN"] = "Travel insurance " + plan["PlanNameEng"] + ", " + info["Arrival"],
                ["NameTH"] = "ประกันการเดินทาง " + plan["PlanName"] + ", " + info["Arrival"],
                ["CompanyEN"] = insurer["NameEN"], ["CompanyTH"] = insurer["NameTH"], ["CompanyCode"] = insurer["CompanyCode"],
                ["Plan"] = plan["PlanCode"],
                ["Travellers"] = int.Parse((string)info["NumOfTraveler"]),
                ["Coverage"] = decimal.Parse(((string)plan["Coverages"][0]["Benefit"]).Replace(",", ""), CultureInfo.InvariantCulture),
                ["StartDate"] = DateTime.Parse((string)info["EffectiveTravelDate"], CultureInfo.InvariantCulture).ToString("s"),
                ["EndDate"] = DateTime.Parse((string)info["ExpirationTravelDate"], CultureInfo.InvariantCulture).ToString("s"),
                ["Premium"] = amount,
                ["FromAccountNo"] = from["AccountNo"],
                ["Insured"] = application["Insured"]
            });
            reply["ReceiptNo"] = policyNo;
            reply["Ref3"] = policyNo;
            Transfer.Finish(call, reply, from, TravelInsurance, (string)insurer["AccountNo"], amount, 0, (string)reply["Memo"], new JObject
            {
                ["ToName"] = insurer["NameEN"], ["Ref1"] = reply["Ref1"], ["PolicyNo"] = policyNo, ["Reply"] = reply
            });
        }

        // The premium paid by card on the card company's page (TAPaymentRequest.aspx, in clear): the bank's quote for the
        // application's plan, trip and travellers, checked by the card company (Cards.CheckPage), whose page links to
        // TAPaymentResponse.aspx.
        [Route("TAPaymentRequest.aspx")]
        static object CardPayment(Call call)
        {
            var application = Application(call);
            if (call["refno"] != (string)application["RefNo"])
                throw new BankError("T0011", "The application " + call["refno"] + " is not the one in progress.");
            var (_, _, total) = Quote(call, (string)application["Plan"]);
            decimal amount = Transfer.Amount(call["amount"]);
            if (amount != Math.Round(total, 2))
                throw new BankError("T0012", "The premium for this trip is " + total.ToString("N2", CultureInfo.InvariantCulture) + " THB.");
            return Cards.CheckPage(call, "TAPaymentResponse.aspx", (string)Travel(call)["Insurer"]?["NameEN"], amount, new JObject { ["RefNo"] = application["RefNo"] });
        }

        // The card company's response: the card approved is charged the premium, the policy made, the payment recorded
        // against the card (the app then reads it by its reference, gettransactionhistorybyrefno).
        [Route("TAPaymentResponse.aspx")]
        static object CardPaid(Call call)
        {
            var approved = Cards.Approve(call);
            if (approved == null)
                return Cards.ResponsePage("This payment is no longer waiting.");
            call.Session.Pending.Remove("cardCheck");
            var card = call.Bank.Account((string)approved["CardNo"]);
            decimal amount = (decimal)approved["Amount"];
            var reply = Premium(call, Application(call), card, amount);
            call.Bank.Post(card, -amount, "Travel insurance premium " + (string)approved["RefNo"], "ONLINE");
            Insure(call, reply, card, amount);
            return Cards.ResponsePage("The payment of " + amount.ToString("N2", CultureInfo.InvariantCulture) + " THB is approved.");
        }
    }
}
