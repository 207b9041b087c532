// The stand-in for the bank's servers: debentures and IPO shares (DebentureService.aspx): the customer's investor
// registration (its conditions, the data-disclosure consent and the terms, the investor's details, the ID card's
// laser code against the civil registry, the suitability test or the result the customer has; the details edited
// later), the offerings the store holds (AssetType 1 debenture, 2 IPO), a subscription (amount from a
// deposit account in steps of the offering's multiple, the account that refunds, the delivery broker, PIN
// confirmation that debits the account), and the subscriptions' history.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Debentures
    {
        const string Service = "DebentureService.aspx";

        static JObject Registration(Call call) => call.Bank.Find("debentureCustomers", "CustomerID", (string)call.Customer["CustomerID"]);

        static JObject Registered(Call call) => Registration(call) ?? throw new BankError("D0001", "Please register as a debenture investor first");

        /// <summary>The subscription in progress on this session.</summary>
        static JObject Pending(Call call) =>
            call.Session.Pending.TryGetValue("Debenture", out var p) ? (JObject)p : throw new BankError("D0002", "Please choose the offering again");

        static JObject Asset(Call call, string code) =>
            call.Bank.List("debentureAssets").OfType<JObject>().FirstOrDefault(a => (string)a["SetCode"] == code || (string)a["AssetCode"] == code)
            ?? throw new BankError("D0003", "Unknown offering " + code);

        static bool Open(JObject asset) =>
            DateTime.Today >= DateTime.Parse((string)asset["PeriodDateFrom"], CultureInfo.InvariantCulture)
            && DateTime.Today <= DateTime.Parse((string)asset["PeriodDateTo"], CultureInfo.InvariantCulture);

        static JObject AssetEntity(JObject a)
        {
            var e = (JObject)a.DeepClone();
            e["MinimumValue"] = (double)(decimal)a["MinimumValue"];
            e["DoubleValue"] = (double)(decimal)a["DoubleValue"];
            foreach (var date in new[] { "IssueDate", "MatureDate", "PeriodDateFrom", "PeriodDateTo" })   // the pages read yyyyMMdd
                if (DateTime.TryParse((string)a[date], CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
                    e[date] = day.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            return e;
        }

        /// <summary>The customer's investor registration, or an entity with no CustomerID (not registered).</summary>
        [Route(Service, "getregisterdebenture")]
        static object Register(Call call)
        {
            var customer = call.Customer;
            var reg = Registration(call);
            if (reg == null)
                return new JObject { ["CustomerID"] = null };
            return new JObject
            {
                ["CustomerID"] = customer["CustomerID"], ["Register_ID"] = reg["RegisterID"],
                ["Title_Name_EN"] = customer["TitleEN"], ["First_Name_EN"] = customer["FirstNameEN"], ["Last_Name_EN"] = customer["LastNameEN"],
                ["Title_Name"] = customer["TitleTH"], ["First_Name"] = customer["FirstNameTH"], ["Last_Name"] = customer["LastNameTH"],
            };
        }

        // ---- registration as a debenture investor -------------------------------------------------------------

        /// <summary>The registration in progress on this session.</summary>
        static JObject Registering(Call call) =>
            call.Session.Pending.TryGetValue("DebentureRegistration", out var p) ? (JObject)p : throw new BankError("D0030", "Please start the registration again");

        static string Joined(JObject address) =>
            address == null ? null : string.Join(" ", new[] { "addressNo", "moo", "building", "soi", "road", "subDistrict", "district", "province", "postCode" }
                .Select(k => (string)address[k]).Where(v => !string.IsNullOrEmpty(v)));

        /// <summary>The investor's details: those registered (or last edited), else the customer's KYC record.</summary>
        static JObject Profile(Call call)
        {
            var customer = call.Customer;
            if (Registration(call)?["Profile"] is JObject kept)
                return (JObject)kept.DeepClone();
            var kyc = call.Bank.Find("kyc", "CustomerID", (string)customer["CustomerID"]) ?? new JObject();
            var home = kyc["CurrentAddress"] as JObject ?? new JObject();
            var work = kyc["WorkAddress"] as JObject;
            var occupation = (call.Bank.Data["kycLists"]?["Occupation"] as JArray)?.OfType<JObject>().FirstOrDefault(o => (string)o["ID"] == (string)kyc["Occupation"]);
            return new JObject
            {
                ["CustomerID"] = customer["CustomerID"],
                ["Title_Name"] = customer["TitleTH"], ["First_Name"] = customer["FirstNameTH"], ["Last_Name"] = customer["LastNameTH"],
                ["Title_Name_EN"] = customer["TitleEN"], ["First_Name_EN"] = customer["FirstNameEN"], ["Last_Name_EN"] = customer["LastNameEN"],
                ["Full_Name_TH"] = $"{customer["TitleTH"]}{customer["FirstNameTH"]} {customer["LastNameTH"]}",
                ["Full_Name_EN"] = $"{customer["TitleEN"]} {customer["FirstNameEN"]} {customer["LastNameEN"]}",
                ["Citizen_ID"] = customer["CitizenID"], ["Date_Of_Birth"] = customer["DOB"], ["Gender"] = kyc["Gender"],
                ["Mobile_No"] = customer["MobileNo"], ["Email"] = customer["Email"],
                ["Contact_Address_NO"] = home["addressNo"], ["Contact_Group"] = home["moo"], ["Contact_Building"] = home["building"], ["Contact_Soi"] = home["soi"],
                ["Contact_Road"] = home["road"], ["Contact_Sub_District"] = home["subDistrict"], ["Contact_District"] = home["district"],
                ["Contact_Province_Name"] = home["province"], ["Contact_Zipcode"] = home["postCode"], ["Full_Contact_Address"] = Joined(home),
                ["Occupation"] = kyc["Occupation"], ["Occupation_Name"] = occupation?["NameEN"],
                ["Company_Name"] = kyc["WorkPlace"], ["Company_Address_No"] = work?["addressNo"], ["Company_Road"] = work?["road"],
                ["Company_Sub_District"] = work?["subDistrict"], ["Company_District"] = work?["district"], ["Company_Province_Name"] = work?["province"],
                ["Company_Zipcode"] = work?["postCode"], ["Full_Company_Address"] = Joined(work),
                ["Source_Of_Income"] = "TH", ["Country_Of_Source_Of_Income"] = "THAILAND",
            };
        }

        /// <summary>The investor's details as the form sends them: the contact address, mobile number and the source of income (a
        /// country of the list) are needed, the workplace's name and address both or neither; the citizen ID is the customer's.</summary>
        static JObject CheckedProfile(Call call, string json)
        {
            var form = JObject.Parse(json ?? "{}");
            if ((string)form["Citizen_ID"] != (string)call.Customer["CitizenID"])
                throw new BankError("D0031", "The citizen ID is not the customer's");
            bool Blank(string field) => string.IsNullOrWhiteSpace((string)form[field]);
            if (Blank("Full_Contact_Address") || Blank("Mobile_No") || Blank("Source_Of_Income") || Blank("Country_Of_Source_Of_Income"))
                throw new BankError("D0032", "Please fill in every required field");
            if (Blank("Company_Name") != Blank("Full_Company_Address"))
                throw new BankError("D0033", "Please give both the workplace's name and its address");
            // The income's country comes as its name; the details keep its code as the source of income.
            var country = (call.Bank.Data["debentureLists"]?["DBT_COUNTRY_SOURCE_INCOME"] as JArray)?.OfType<JObject>()
                .FirstOrDefault(c => string.Equals((string)c["Description"], ((string)form["Country_Of_Source_Of_Income"]).Trim(), StringComparison.OrdinalIgnoreCase))
                ?? throw new BankError("D0034", "Please choose the country of your source of income");
            form["Source_Of_Income"] = country["ValueNameEN"];
            return form;
        }

        /// <summary>Whether the customer may register: not yet registered, Thai, 20 or older, with a savings account; ResultID 1 while
        /// the customer has not given the consent to disclose their data (the consent page comes first).</summary>
        [Route(Service, "checkregisterdebenturecondition")]
        static object CheckRegisterCondition(Call call)
        {
            var customer = call.Customer;
            string id = (string)customer["CustomerID"];
            if (Registration(call) != null)
                throw new BankError("D0020", "You are already registered as a debenture investor");
            if ((string)call.Bank.Find("kyc", "CustomerID", id)?["Nationality"] != "THAI")
                throw new BankError("D0021", "Debenture investors are Thai nationals");
            if (DateTime.Parse((string)customer["DOB"], CultureInfo.InvariantCulture).AddYears(20) > DateTime.Today)
                throw new BankError("D0022", "Debenture investors are 20 years old or more");
            if (!call.Bank.AccountsOf(id).Any(a => (string)a["AccountType"] == "Saving"))
                throw new BankError("D0023", "Debenture investors hold a savings account");
            bool consented = call.Bank.List("debentureConsents").OfType<JObject>().Any(c => (string)c["CustomerID"] == id);
            return new JObject { ["Result"] = true, ["ResultID"] = consented ? "0" : "1" };
        }

        /// <summary>The consent to disclose the customer's data to the issuers, kept with its version.</summary>
        [Route(Service, "acceptconsentdebenture")]
        static object AcceptConsent(Call call)
        {
            var customer = call.Customer;
            call.Bank.List("debentureConsents").Add(new JObject { ["CustomerID"] = customer["CustomerID"], ["Version"] = call["termversion"], ["Date"] = DateTime.Now.ToString("s") });
            call.Bank.Save();
            return new JObject { ["CustomerID"] = customer["CustomerID"] };
        }

        /// <summary>The terms accepted: the registration starts, and the reply is the investor's details for the form.</summary>
        [Route(Service, "accepttermandconddebenture")]
        static object AcceptTerms(Call call)
        {
            var profile = Profile(call);
            call.Session.Pending["DebentureRegistration"] = new JObject { ["TermsVersion"] = call["termversion"], ["Profile"] = profile };
            return profile;
        }

        /// <summary>A list of values the forms offer (the countries a source of income may be in).</summary>
        [Route(Service, "getlistlov")]
        static object ListOfValues(Call call)
        {
            var list = call.Bank.Data["debentureLists"]?[call["lovType"] ?? ""] as JArray ?? new JArray();
            return new JObject { ["ListOfValues"] = list.DeepClone(), ["TotalRecord"] = list.Count };
        }

        [Route(Service, "validateregisterdebenture")]
        static object ValidateRegistration(Call call)
        {
            Registering(call)["Profile"] = CheckedProfile(call, call["debenturecustInfoentity"]);
            return new JObject { ["Result"] = true };
        }

        /// <summary>The laser code on the back of the customer's ID card, as the civil registry holds it.</summary>
        static void CheckLaser(Call call, string laser)
        {
            string Plain(string code) => (code ?? "").Replace("-", "").ToLowerInvariant();
            var card = call.Bank.Find("idCards", "CitizenID", (string)call.Customer["CitizenID"]);
            if (card == null || Plain((string)card["LaserID"]) != Plain(laser))
                throw new BankError("D0024", "The laser code does not match your ID card");
        }

        /// <summary>The civil registry's check of the ID card: the customer's citizen ID, date of birth and the card's laser code.</summary>
        [Route(Service, "validatecid")]
        static object ValidateIdCard(Call call)
        {
            var customer = call.Customer;
            var registering = Registering(call);
            if (call["nationalid"] != (string)customer["CitizenID"]
                || call["dateofbirth"] != DateTime.Parse((string)customer["DOB"], CultureInfo.InvariantCulture).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture))
                throw new BankError("D0025", "The ID card's details do not match the civil registry");
            CheckLaser(call, call["laser"]);
            registering["IdCardChecked"] = true;
            return new JObject { ["Result"] = true };
        }

        [Route(Service, "ValidateLaserIDCard")]
        static object ValidateLaser(Call call)
        {
            CheckLaser(call, call["LaserID"]);
            return new JObject { ["Result"] = true };
        }

        /// <summary>A suitability result as RiskProfileEntity names it.</summary>
        static JObject Suitability(Call call, int score)
        {
            var level = Funds.LevelOf(call, score);
            return new JObject
            {
                ["custName"] = Funds.Name(call.Customer), ["score"] = score.ToString(), ["riskLevel"] = level["RiskLevel"].ToString(),
                ["investorTypeEN"] = level["InvestorTypeEN"], ["investorTypeTH"] = level["InvestorTypeTH"],
                ["typeOfInstrumentEN"] = $"Investments of risk level 1 to {level["MaxFundRisk"]}", ["typeOfInstrumentTH"] = $"การลงทุนระดับความเสี่ยง 1 ถึง {level["MaxFundRisk"]}",
            };
        }

        /// <summary>The customer's current suitability result; without one (or an expired one) no name, and the test comes next.</summary>
        [Route(Service, "getcustsuitinfo")]
        static object SuitInfo(Call call)
        {
            var profile = Funds.Profile(call);
            return profile == null || Funds.Expired(profile) ? new JObject() : Suitability(call, (int)profile["Score"]);
        }

        /// <summary>The suitability test's ten questions of four choices (the store's first ten).</summary>
        [Route(Service, "getsuitriskassestment")]
        static object SuitQuestions(Call call)
        {
            _ = call.Customer;
            var questions = new JArray(call.Bank.List("suitQuestions").OfType<JObject>().OrderBy(q => (int)q["QuestionNo"]).Take(10).Select(q => q.DeepClone()));
            return new JObject { ["Assessment"] = questions, ["TotalRecord"] = questions.Count };
        }

        /// <summary>Scores the answers (one choice, 1 to 4, for each of the ten questions, in order): the sum of the choices.</summary>
        [Route(Service, "suitupdateanswer")]
        static object SuitAnswers(Call call)
        {
            var registering = Registering(call);
            string answers = call["suitanswer"] ?? "";
            if (answers.Length != 10 || answers.Any(c => c < '1' || c > '4'))
                throw new BankError("M0130", "Please answer every question");
            int score = answers.Sum(c => c - '0');
            registering["Answers"] = answers;
            registering["Score"] = score;
            return Suitability(call, score);
        }

        /// <summary>Registers the customer as a debenture investor with the details and the ID card check of this registration.</summary>
        static void Register(Call call, JObject registering)
        {
            if (registering["IdCardChecked"] == null)
                throw new BankError("D0030", "Please start the registration again");
            var investors = call.Bank.List("debentureCustomers");
            investors.Add(new JObject
            {
                ["CustomerID"] = call.Customer["CustomerID"], ["RegisterID"] = "DR" + (investors.Count + 1).ToString("D7"),
                ["RegisteredDate"] = DateTime.Today.ToString("yyyy-MM-dd"), ["TermsVersion"] = registering["TermsVersion"], ["Profile"] = registering["Profile"],
            });
            call.Session.Pending.Remove("DebentureRegistration");
            call.Bank.Save();
        }

        /// <summary>The new test's result becomes the customer's suitability (two years), and the customer is registered.</summary>
        [Route(Service, "suitnewscore")]
        static object SuitNewScore(Call call)
        {
            var customer = call.Customer;
            var registering = Registering(call);
            if (registering["Score"] == null)
                throw new BankError("M0130", "Please answer every question");
            int score = (int)registering["Score"];
            var profile = Funds.Profile(call);
            if (profile == null)
                call.Bank.List("fundRiskProfiles").Add(profile = new JObject { ["CustomerID"] = customer["CustomerID"] });
            profile["Score"] = score;
            profile["RiskLevel"] = Funds.LevelOf(call, score)["RiskLevel"];
            profile["AssessedDate"] = DateTime.Today.ToString("yyyy-MM-dd");
            profile["ExpiryDate"] = DateTime.Today.AddYears(2).ToString("yyyy-MM-dd");
            // The ten choices as this test took them; the fund test's own answers (its 16, read back by its page) no longer give this score.
            profile["DebentureAnswers"] = registering["Answers"];
            profile.Remove("Answers");
            Register(call, registering);
            return new JObject { ["Result"] = true };
        }

        /// <summary>With the existing result kept (useexscore True) the customer is registered; otherwise the test is taken anew.</summary>
        [Route(Service, "suitexistingscore")]
        static object SuitExistingScore(Call call)
        {
            var registering = Registering(call);
            if (string.Equals(call["useexscore"], "True", StringComparison.OrdinalIgnoreCase))
                Register(call, registering);
            return new JObject { ["Result"] = true };
        }

        /// <summary>The registered investor's details.</summary>
        [Route(Service, "getdebentureprofile")]
        static object GetProfile(Call call)
        {
            Registered(call);
            return Profile(call);
        }

        /// <summary>An edit of the investor's details, checked as at registration, is kept with the registration.</summary>
        [Route(Service, "updatedebentureprofile")]
        static object UpdateProfile(Call call)
        {
            var registration = Registered(call);
            registration["Profile"] = CheckedProfile(call, call["dataDebenture"]);
            registration["UpdatedDate"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }

        /// <summary>The identity check against the civil registry: the customer's registration is current.</summary>
        [Route(Service, "checkcountdopa")]
        static object CheckDopa(Call call) { Registered(call); return new JObject { ["Result"] = true }; }

        /// <summary>The offerings of the asked type whose subscription period is open today.</summary>
        [Route(Service, "debenturelistasset")]
        static object ListAssets(Call call)
        {
            Registered(call);
            int type = (int?)JObject.Parse(call["assetinfoentity"] ?? "{}")["AssetType"] ?? 1;
            var list = new JArray(call.Bank.List("debentureAssets").OfType<JObject>().Where(a => (int)a["AssetType"] == type && Open(a)).Select(AssetEntity));
            return new JObject { ["Asset"] = list, ["TotalRecord"] = list.Count };
        }

        [Route(Service, "debenturegetassetinfo")]
        static object AssetInfo(Call call)
        {
            Registered(call);
            var asked = JObject.Parse(call["assetinfoentity"] ?? "{}");
            var asset = Asset(call, (string)asked["SetCode"] ?? (string)asked["AssetCode"]);
            call.Session.Pending["Debenture"] = new JObject { ["SetCode"] = asset["SetCode"] };
            return AssetEntity(asset);
        }

        /// <summary>The customer may subscribe while the period is open, when the offering's risk is within their suitability.</summary>
        [Route(Service, "debenturecheckeligible")]
        static object CheckEligible(Call call)
        {
            Registered(call);
            var asset = Asset(call, call["setcode"]);
            if (!Open(asset))
                throw new BankError("D0004", "The subscription period of " + asset["SetCode"] + " is closed");
            int allowed = Funds.SuitLevel(call);
            if (allowed == 0)
                throw new BankError("D0005", "Please take the suitability test first");
            if (int.Parse((string)asset["RiskLevel"]) > allowed)
                return new JObject { ["Result"] = true, ["ResultID"] = "E", ["ErrorMessage"] = $"The risk level of {asset["SetCode"]} ({asset["RiskLevel"]}) is above your suitability ({allowed})" };
            Pending(call)["SetCode"] = asset["SetCode"];
            return new JObject { ["Result"] = true, ["ResultID"] = "" };
        }

        /// <summary>The consent to the factsheet is kept; the reply lists the deposit accounts to pay from.</summary>
        [Route(Service, "debenturesaveassetconsent")]
        static object Consent(Call call)
        {
            var customer = call.Customer;
            var pending = Pending(call);
            pending["Consent"] = DateTime.Now.ToString("s");
            var accounts = call.Bank.AccountsOf((string)customer["CustomerID"]).Where(a => (string)a["AccountType"] == "Saving" || (string)a["AccountType"] == "Current").ToList();
            pending["Accounts"] = new JArray(accounts.Select(a => a["AccountNo"]));
            int id = 0;
            var list = new JArray(accounts.Select(a => Funds.AccountEntity(a, ++id)));
            return new JObject { ["Account"] = list, ["TotalRecord"] = list.Count };
        }

        static JObject AccountOf(Call call, JObject pending, string accId)
        {
            var numbers = (JArray)pending["Accounts"] ?? throw new BankError("D0002", "Please choose the offering again");
            int id = int.TryParse(accId, out int i) ? i : 0;
            if (id < 1 || id > numbers.Count)
                throw new BankError("D0007", "Unknown account");
            return call.Bank.Account((string)numbers[id - 1]);
        }

        /// <summary>The amount: at least the offering's minimum, in its steps, within the paying account's balance.</summary>
        [Route(Service, "debenturecalculateamountvalue")]
        static object Amount(Call call)
        {
            var pending = Pending(call);
            var asset = Asset(call, (string)pending["SetCode"]);
            var account = AccountOf(call, pending, call["accid"]);
            decimal amount = Funds.Amount(call["amount"]);
            decimal min = (decimal)asset["MinimumValue"], step = (decimal)asset["DoubleValue"];
            // An IPO is asked for in shares, paid at the offering price (its ParValue); a debenture in baht.
            decimal price = decimal.Parse((string)asset["ParValue"], CultureInfo.InvariantCulture);
            bool shares = (int)asset["AssetType"] == 2;
            string unit = shares ? "shares" : "THB";
            if (amount < min)
                throw new BankError("D0008", $"The minimum subscription is {min:N2} {unit}");
            if ((amount - min) % step != 0)
                throw new BankError("D0009", $"The amount must be in steps of {step:N2} {unit}");
            decimal baht = shares ? amount * price : amount;
            if (baht > (decimal)account["Balance"])
                throw new BankError("D0010", "Insufficient balance in account " + account["AccountNo"]);
            pending["AccountNo"] = account["AccountNo"];
            pending["Amount"] = baht;
            pending["Unit"] = shares ? amount : Math.Round(amount / price, 4);
            return new JObject { ["Result"] = true, ["ResultValue"] = baht.ToString(CultureInfo.InvariantCulture) };
        }

        [Route(Service, "debenturesavetransfermemo")]
        static object Memo(Call call)
        {
            var pending = Pending(call);
            pending["Memo"] = call["note"];
            return new JObject { ["RiskLowFlag"] = false, ["SuitExpireFlag"] = false, ["CustName"] = Funds.Name(call.Customer) };
        }

        /// <summary>The customer accepts the IPO's suitability terms; the acceptance is kept with the subscription.</summary>
        [Route(Service, "acceptsuittempipo")]
        static object AcceptSuitTerms(Call call)
        {
            Pending(call)["SuitTermsAccepted"] = DateTime.Now.ToString("s");
            return new JObject { ["Result"] = true };
        }

        /// <summary>The account that a refund goes to; the reply lists the brokers that can hold the units.</summary>
        [Route(Service, "debenturesaveredeemaccount")]
        static object RedeemAccount(Call call)
        {
            var pending = Pending(call);
            var account = AccountOf(call, pending, call["accid"]);
            pending["RefundAccountNo"] = account["AccountNo"];
            var brokers = call.Bank.List("debentureBrokers");
            return new JObject { ["CustNameTH"] = (string)call.Customer["FirstNameTH"] + " " + (string)call.Customer["LastNameTH"], ["Broker"] = brokers.DeepClone(), ["TotalRecord"] = brokers.Count };
        }

        /// <summary>Reserves the units: the delivery (a broker's account, or the issuer's registrar when none is named).</summary>
        [Route(Service, "debenturereserve")]
        static object Reserve(Call call)
        {
            var pending = Pending(call);
            if (pending["Amount"] == null || pending["RefundAccountNo"] == null)
                throw new BankError("D0002", "Please choose the offering again");
            string broker = call["brokerno"];
            if (!string.IsNullOrEmpty(broker) && call.Bank.Find("debentureBrokers", "BrokerNo", broker) == null)
                throw new BankError("D0011", "Unknown broker " + broker);
            pending["BrokerNo"] = broker;
            pending["BrokerAccNo"] = call["brokeraccno"];
            pending["BrokerAccName"] = call["accname"];
            pending["ShareOrder"] = call["shareorder"];
            pending["ReserveNo"] = "RS" + DateTime.Now.ToString("yyMMddHHmmss");
            return new JObject { ["Result"] = true, ["ResultValue"] = pending["ReserveNo"] };
        }

        [Route(Service, "debenturereservecancel")]
        static object Cancel(Call call) { _ = call.Customer; call.Session.Pending.Remove("Debenture"); return new JObject { ["Result"] = true }; }

        static JObject Transaction(Call call, JObject pending, JObject asset)
        {
            var account = call.Bank.Account((string)pending["AccountNo"]);
            decimal amount = (decimal)pending["Amount"];
            return new JObject
            {
                ["FrAccNo"] = account["AccountNo"], ["FrAccNameEN"] = account["ProductName"], ["FrAccNameTH"] = account["ProductName"],
                ["ToSetCode"] = asset["SetCode"], ["ToSetDesc"] = asset["SetDesc"],
                ["Amount"] = amount, ["TrasactionFee"] = 0m, ["TransferFee"] = 0m,
                ["Unit"] = pending["Unit"],
                ["RedeemAccNo"] = pending["RefundAccountNo"], ["Memo"] = pending["Memo"], ["ReserveNo"] = pending["ReserveNo"],
                ["RefNo"] = pending["RefNo"], ["TranDateTime"] = pending["Date"],
            };
        }

        [Route(Service, "debentureprebillpayment")]
        static object Preview(Call call)
        {
            var pending = Pending(call);
            if (pending["ReserveNo"] == null)
                throw new BankError("D0002", "Please choose the offering again");
            pending["RefNo"] = "DB" + DateTime.Now.ToString("yyMMddHHmmss") + Gateway.RandomText(3).ToUpperInvariant();
            pending["Date"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
            return Transaction(call, pending, Asset(call, (string)pending["SetCode"]));
        }

        /// <summary>Pays the subscription with the customer's PIN: the account is debited and the subscription recorded.</summary>
        [Route(Service, "debentureconfirmbillpayment")]
        static object Pay(Call call)
        {
            var customer = call.Customer;
            var pending = Pending(call);
            if (pending["RefNo"] == null)
                throw new BankError("D0002", "Please choose the offering again");
            if (call["pin"] != (string)customer["PIN"])
                throw new BankError("D0012", "The PIN is incorrect");
            var asset = Asset(call, (string)pending["SetCode"]);
            var account = call.Bank.Account((string)pending["AccountNo"]);
            decimal amount = (decimal)pending["Amount"];
            if (amount > (decimal)account["Balance"])
                throw new BankError("D0010", "Insufficient balance in account " + account["AccountNo"]);
            call.Bank.Post(account, -amount, "Subscription " + asset["SetCode"]);
            var result = Transaction(call, pending, asset);
            call.Bank.List("debentureSubscriptions").Add(new JObject
            {
                ["RefNo"] = pending["RefNo"], ["CustomerID"] = customer["CustomerID"], ["SetCode"] = asset["SetCode"], ["AssetType"] = asset["AssetType"],
                ["AccountNo"] = account["AccountNo"], ["RefundAccountNo"] = pending["RefundAccountNo"], ["Amount"] = amount, ["Unit"] = result["Unit"],
                ["BrokerNo"] = pending["BrokerNo"], ["BrokerAccNo"] = pending["BrokerAccNo"], ["BrokerAccName"] = pending["BrokerAccName"],
                ["ReserveNo"] = pending["ReserveNo"], ["Memo"] = pending["Memo"], ["SuitTermsAccepted"] = pending["SuitTermsAccepted"], ["Date"] = DateTime.Now.ToString("s"),
            });
            call.Bank.Record(new JObject
            {
                ["CustomerID"] = customer["CustomerID"], ["Type"] = asset["AssetType"].ToString() == "2" ? "IPO" : "Debenture", ["TransactionID"] = pending["RefNo"],
                ["FromAccountNo"] = account["AccountNo"], ["ToAccountNo"] = asset["SetCode"], ["Amount"] = amount, ["Fee"] = 0m,
            });
            call.Session.Pending.Remove("Debenture");
            call.Bank.Save();
            return result;
        }

        /// <summary>The customer's subscriptions of the asked type, newest first.</summary>
        [Route(Service, "listdebenturesubscriptionhistory")]
        static object History(Call call)
        {
            var customer = call.Customer;
            string type = call["AssetType"] ?? "1";
            type = type == "IPO" ? "2" : type == "Debenture" ? "1" : type;
            var list = new JArray();
            foreach (var s in call.Bank.List("debentureSubscriptions").OfType<JObject>().Where(s => (string)s["CustomerID"] == (string)customer["CustomerID"] && s["AssetType"].ToString() == type).Reverse())
            {
                var asset = Asset(call, (string)s["SetCode"]);
                var account = call.Bank.Account((string)s["AccountNo"]);
                list.Add(new JObject
                {
                    ["RefNo"] = s["RefNo"], ["CustID"] = customer["CustomerID"], ["SetCode"] = asset["SetCode"], ["AssetCode"] = asset["AssetCode"],
                    ["AssetName"] = asset["SetDesc"], ["AssetNameEN"] = asset["SetDesc"], ["AssetNameTH"] = asset["SetDesc"],
                    ["RiskLevel"] = int.Parse((string)asset["RiskLevel"]), ["FromAccNo"] = s["AccountNo"], ["FromAccName"] = account?["ProductName"],
                    ["RefundAccNo"] = s["RefundAccountNo"], ["Amount"] = s["Amount"], ["FeeAmount"] = 0m, ["Unit"] = s["Unit"],
                    ["BrokerNo"] = s["BrokerNo"], ["BrokerCustomerAccNo"] = s["BrokerAccNo"], ["BrokerCustomerAccName"] = s["BrokerAccName"],
                    ["ReserveNo"] = s["ReserveNo"], ["Memo"] = s["Memo"], ["State"] = 1, ["CancelFlag"] = false, ["CurrencyCode"] = "THB",
                    ["CreatedDate"] = s["Date"],
                });
            }
            return new JObject { ["Applications"] = list, ["TotalRecord"] = list.Count };
        }
    }
}
