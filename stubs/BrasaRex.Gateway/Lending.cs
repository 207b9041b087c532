// The stand-in for the bank's servers: applying for a loan or a credit card (menu 8, DigitalLendingHomePage).
// The Cash Plus loan (the store's "lendingProducts" item of company IFIN) runs on /DGLLoan.Service: its checks, the
// loan calculator, the e-signature steps (the customer's details, address, work, accounts, FATCA, review, the NCB
// consent) and its identity steps; the application is kept in "loanApplications" from its start (a transaction of
// the e-signature service) and each step is recorded on it. A credit card (company ZENVARO) runs on
// DigitallendingService.aspx: the products, the customer's profile checks, the form's lists, the NCB consent with
// its OTP, and the application itself, kept in "loanApplications" too. Both are listed back in the applications.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Lending
    {
        const string Loan = "/DGLLoan.Service/service/DGLLoan/";
        const string ESign = "/DGLLoan.Service/service/ESignature/";
        const string NewESign = "/DGLLoan.Service/UA/service/NewESignature/";
        const string Dgl = "DigitallendingService.aspx";

        static JObject Product(Call call, string company) =>
            call.Bank.Find("lendingProducts", "CompanyCode", company) ?? throw new BankError("M0700", "The product is not offered now.");

        static string Id(Call call) => (string)call.Customer["CustomerID"];

        static JObject Kyc(Call call) => call.Bank.Find("kyc", "CustomerID", Id(call)) ?? new JObject();

        static JArray Settings(Call call) => call.Bank.Data["lendingSettings"] as JArray ?? new JArray();

        static string Setting(Call call, string name) =>
            (string)Settings(call).OfType<JObject>().FirstOrDefault(c => (string)c["ConfigName"] == name)?["ConfigValue"];

        /// <summary>The customer's loan applications of a company (IFIN: the store's older ones of apply type 1 too).</summary>
        static System.Collections.Generic.IEnumerable<JObject> Applications(Call call, string company) =>
            call.Bank.List("loanApplications").OfType<JObject>().Where(a => (string)a["CustomerID"] == Id(call)
                && ((string)a["CompanyCode"] ?? ((int?)a["ApplyType"] == 1 ? "IFIN" : "ZENVARO")) == company);

        /// <summary>A new application of the product, kept in "loanApplications" as being filled in.</summary>
        static JObject Start(Call call, JObject product)
        {
            var list = call.Bank.List("loanApplications");
            int next = list.OfType<JObject>().Select(a => int.TryParse((string)a["AppID"], out int n) ? n : 0).DefaultIfEmpty(5000).Max() + 1;
            var application = new JObject
            {
                ["AppID"] = next.ToString(CultureInfo.InvariantCulture), ["CustomerID"] = Id(call), ["CompanyCode"] = product["CompanyCode"],
                ["ApplyType"] = int.Parse((string)product["ApplyType"], CultureInfo.InvariantCulture),
                ["ProductNameEN"] = product["NameEN"], ["ProductNameTH"] = product["NameTH"],
                ["Status"] = "Draft", ["StatusEN"] = "Being filled in", ["StatusTH"] = "กำลังกรอกใบสมัคร",
                ["ApplyDate"] = DateTime.Now.ToString("s"), ["UpdatedDate"] = DateTime.Now.ToString("s"), ["Steps"] = new JArray(),
            };
            list.Add(application);
            return application;
        }

        /// <summary>Records a step of the application (its code and time) and keeps the store.</summary>
        static void Step(Call call, JObject application, string step)
        {
            ((JArray)(application["Steps"] ??= new JArray())).Add(new JObject { ["Step"] = step, ["Date"] = DateTime.Now.ToString("s") });
            application["UpdatedDate"] = DateTime.Now.ToString("s");
            call.Bank.Save();
        }

        // ---- The loan service (/DGLLoan.Service) ------------------------------------------------------------------

        // The service answers (the app asks both parts before the loan's pages).
        [Route("/DGLLoan.Service")]
        [Route("/DGLLoan.Service/UA")]
        static object Up(Call call) => new { Result = true };

        // This app's version takes the loan application (no update needed).
        [Route(Loan + "IFinCheckAppReady")]
        static object AppReady(Call call)
        {
            _ = call.Customer;
            return new { Result = true };
        }

        [Route(NewESign + "CheckServiceDowntime")]
        static object Downtime(Call call) => new { Result = true };

        /// <summary>The Cash Plus application being filled in (the customer's newest draft), or null.</summary>
        static JObject Draft(Call call) => Applications(call, "IFIN").LastOrDefault(a => (string)a["Status"] == "Draft" && a["ProductId"] == null);

        static JObject LoanDraft(Call call) => Draft(call) ?? throw new BankError("M0701", "The application is not found; please start again.");

        // The customer's Cash Plus applications and what the menu offers: 1 apply, 2 go on with the draft, 3 apply or
        // follow the sent ones, 4 the draft or the sent ones, 5 follow the one the bank is considering. Before sign-in
        // (the dgl.ifin link opens the menu under the sign-in) no customer's: 1.
        [Route(Loan + "IFinListApplication")]
        static object LoanApplications(Call call)
        {
            var apps = (call.Session?.CustomerId == null ? Enumerable.Empty<JObject>() : Applications(call, "IFIN")).Where(a => a["ProductId"] == null).ToList();   // the e-signature's (one of a product is applied for on the product pages)
            bool draft = apps.Any(a => (string)a["Status"] == "Draft");
            bool sent = apps.Any(a => (string)a["Status"] != "Draft");
            bool considered = apps.Any(a => (string)a["Status"] == "Submitted");
            int flag = draft ? (sent ? 4 : 2) : considered ? 5 : sent ? 3 : 1;
            return new JObject
            {
                ["flag"] = flag,
                ["ListApplication"] = new JArray(apps.Select(a => new JObject
                {
                    ["fenlarexRefNo"] = a["RefNo"], ["draftID"] = a["AppID"], ["updatedDate"] = a["UpdatedDate"] ?? a["ApplyDate"],
                    ["appState"] = a["Status"], ["appStatus"] = a["StatusEN"],
                    ["flagCase"] = (string)a["Status"] == "Draft" ? "Draft" : (string)a["Status"] == "Submitted" ? "SubmitAppOnProcess" : "SubmitApp",
                })),
            };
        }

        // The loan's settings: the product page's address, the least income by kind of work, the terms' pages.
        [Route(Loan + "IFinSystemConfig")]
        static object LoanSettings(Call call) =>
            new JObject { ["Configs"] = new JArray(Settings(call).OfType<JObject>().Where(c => (string)c["ModuleCode"] == "IFIN").Select(c => c.DeepClone())) };

        /// <summary>The store's area (province, district, sub-district ids and names) of an address of the KYC record.</summary>
        static JObject Area(Call call, JToken address) =>
            call.Bank.List("addressAreas").OfType<JObject>().FirstOrDefault(a => (string)a["SubDistrictEN"] == (string)address?["subDistrict"]
                && (string)a["DistrictEN"] == (string)address?["district"]) ?? new JObject();

        static string Line(JToken address) =>
            string.Join(" ", new[] { "addressNo", "moo", "soi", "road" }.Select(k => (string)address?[k]).Where(v => !string.IsNullOrEmpty(v)));

        /// <summary>Fills the e-signature model's address fields of a prefix (IDCard, Current, Office) from a KYC address.</summary>
        static void Address(Call call, JObject model, string prefix, JToken address)
        {
            var area = Area(call, address);
            model[prefix + "_Address"] = prefix == "Office" ? (string)address?["addressNo"] : Line(address);
            if (prefix == "Office")
                model["Office_Road"] = address?["road"];
            model[prefix + "_Province"] = area["ProvinceId"]; model[prefix + "_Province_Des"] = area["ProvinceTH"];
            model[prefix + "_District"] = area["DistrictId"]; model[prefix + "_District_Des"] = area["DistrictTH"];
            model[prefix + "_Sub_District"] = area["SubDistrictId"]; model[prefix + "_Sub_District_Des"] = area["SubDistrictTH"];
            model[prefix + "_Zipcode"] = area["SubDistrictId"]; model[prefix + "_Zipcode_Des"] = area["PostCode"];
        }

        static int Age(DateTime birth) => DateTime.Today.Year - birth.Year - (DateTime.Today < birth.AddYears(DateTime.Today.Year - birth.Year) ? 1 : 0);

        // The customer as the bank knows them (the customer and KYC records), for the application's pages; the
        // product takes Thai nationals of its ages only. A draft being filled in is taken up again (its transaction).
        [Route(ESign + "ValidationUser")]
        static object ValidationUser(Call call)
        {
            var customer = call.Customer;
            var kyc = Kyc(call);
            var product = Product(call, "IFIN");
            var birth = DateTime.Parse((string)customer["DOB"], CultureInfo.InvariantCulture);
            int age = Age(birth);
            if (age < (int)product["MinAge"] || age > (int)product["MaxAge"])
                return new JObject { ["ErrorCode"] = "M0560", ["ErrorMessage"] = $"The loan is for applicants aged {product["MinAge"]} to {product["MaxAge"]}.", ["IsUnsuccessPage"] = true };
            if ((string)kyc["Nationality"] != "THAI")
                return new JObject { ["ErrorCode"] = "M0568", ["ErrorMessage"] = "The loan is for Thai nationals.", ["IsUnsuccessPage"] = true };
            var draft = Draft(call);
            var expiry = call.Bank.Find("idCardExpiry", "CitizenID", (string)customer["CitizenID"]);
            var model = new JObject
            {
                ["Transaction_ID"] = draft?["TransactionID"], ["GUID"] = draft?["GUID"], ["Customer_Status"] = "AC", ["CIF_NO"] = customer["CustomerID"],
                ["RM_TH_Title_Name"] = customer["TitleTH"], ["RM_TH_First_Name"] = customer["FirstNameTH"], ["RM_TH_Last_Name"] = customer["LastNameTH"],
                ["RM_EN_Title_Name"] = customer["TitleEN"], ["RM_EN_First_Name"] = customer["FirstNameEN"], ["RM_EN_Last_Name"] = customer["LastNameEN"],
                ["Th_Title_Code"] = customer["TitleTH"], ["Th_Title_Name"] = customer["TitleTH"], ["Th_First_Name"] = customer["FirstNameTH"], ["Th_Last_Name"] = customer["LastNameTH"],
                ["En_Title_Code"] = customer["TitleEN"], ["En_Title_Name"] = customer["TitleEN"], ["En_First_Name"] = customer["FirstNameEN"], ["En_Last_Name"] = customer["LastNameEN"],
                ["Gender"] = kyc["Gender"], ["Nationality"] = "TH", ["Birth_Date"] = birth.ToString("s"), ["Age"] = age,
                ["ID_Card_Expire_Date"] = expiry?["ExpiryDate"], ["Id_Type"] = "CI", ["Id_No"] = customer["CitizenID"],
                ["Phone"] = customer["MobileNo"], ["Email"] = customer["Email"], ["Office_Name"] = kyc["WorkPlace"],
                ["Mailing_Address"] = "01", ["Mailing_Address_Des"] = "ที่อยู่อาศัยปัจจุบัน",
            };
            Address(call, model, "IDCard", kyc["Address"]);
            Address(call, model, "Current", kyc["CurrentAddress"]);
            Address(call, model, "Office", kyc["WorkAddress"]);
            return model;
        }

        // The application starts: its transaction with the e-signature service, kept in "loanApplications".
        [Route(ESign + "GetTransactionID")]
        static object TransactionId(Call call)
        {
            var application = Draft(call) ?? Start(call, Product(call, "IFIN"));
            application["TransactionID"] ??= long.Parse((string)application["AppID"], CultureInfo.InvariantCulture);
            Step(call, application, "Started");
            return new { Result = true, ResultValue = (string)application["TransactionID"] };
        }

        /// <summary>The draft of the transaction the call names (tranID or transactionID), its GUID kept the first time.</summary>
        static JObject Transaction(Call call)
        {
            var draft = LoanDraft(call);
            string id = call["transactionID"] ?? call["tranID"];
            if (id != null && id != (string)draft["TransactionID"])
                throw new BankError("M0701", "The application is not found; please start again.");
            if (draft["GUID"] == null && !string.IsNullOrEmpty(call["guidTransactionID"]))
                draft["GUID"] = call["guidTransactionID"];
            return draft;
        }

        // The pages' checkpoints (EIFIN001 the product read, ...), each kept on the application.
        [Route(ESign + "InsertLogSummary")]
        [Route(NewESign + "NewESignatureInsertLogSummary")]
        static object LogSummary(Call call)
        {
            Step(call, Transaction(call), call["logSummaryCode"]);
            return new { Result = true };
        }

        // The lists of the application's pickers (the store's "lendingValues").
        [Route(Loan + "IFinListOfValue")]
        static object LoanValues(Call call) => new JArray(call.Bank.List("lendingValues").OfType<JObject>().Select(v => new JObject
        {
            ["ListOfValueID"] = v["ID"], ["ListOfValueType"] = v["Type"], ["Order"] = v["Order"], ["Description"] = v["Description"],
            ["ListOfValueName"] = v["Name"], ["ListOfValueNameTH"] = v["NameTH"],
        }));

        // What the customer may borrow: up to a multiple of the monthly income (larger above a threshold), from the
        // product's least amount, each amount band at its yearly rate, for each term of the list; InterestRate is the
        // monthly installment per baht borrowed.
        [Route(Loan + "IFinLoanCalculation")]
        static object Calculation(Call call)
        {
            var product = Product(call, "IFIN");
            double income = double.Parse(call["income"] ?? "0", CultureInfo.InvariantCulture);
            var multiple = product["IncomeMultiples"].First(m => m["UpTo"] == null || income <= (double)m["UpTo"]);
            int max = (int)(income * (double)multiple["Multiple"]);
            int min = (int)product["MinAmount"];
            if (max < min)
                throw new BankError("M0702", $"With this income the loan is below the least amount of {min:N0} baht.");
            var terms = call.Bank.List("lendingValues").OfType<JObject>().Where(v => (string)v["Type"] == "REQUEST_TERM" && (string)v["ID"] != "-1")
                .Select(v => int.Parse((string)v["ID"], CultureInfo.InvariantCulture));
            return new JObject
            {
                ["Calculation"] = new JArray(product["Rates"].Where(r => (int)r["From"] <= max).SelectMany(r => terms.Select(n =>
                {
                    double monthly = (double)r["Percent"] / 100 / 12;
                    return new JObject
                    {
                        ["JobCategory"] = call["jobCategory"], ["Income"] = income, ["MinimumLoanAmount"] = min, ["MaximumLoadAmount"] = max, ["Term"] = n,
                        ["LoanAmountFrom"] = r["From"], ["LoanAmountTo"] = r["To"], ["InterestPercent"] = r["Percent"],
                        ["InterestRate"] = Math.Round(monthly / (1 - Math.Pow(1 + monthly, -n)), 6),
                    };
                }))),
            };
        }

        // The civil registry's check that the customer may be checked online today (the name on the card is theirs).
        [Route(ESign + "CheckDOPALimit")]
        static object DopaLimit(Call call)
        {
            var customer = call.Customer;
            if (call["citizenID"] != (string)customer["CitizenID"] || call["firstnameTH"] != (string)customer["FirstNameTH"] || call["lastnameTH"] != (string)customer["LastNameTH"])
                throw new BankError("M0703", "The name or citizen ID does not match the civil registry.");
            return new { Result = true };
        }

        // How the customer confirms the application: "2", with the PIN they sign in with.
        [Route(ESign + "ESignatureCheckCustomerLoginPIN")]
        static object LoginPin(Call call)
        {
            Transaction(call);
            return new { Result = true, ResultValue = "2" };
        }

        [Route(Dgl, "ESignatureConfirmPIN")]
        static object ConfirmPin(Call call)
        {
            var draft = Transaction(call);
            if (call["PIN"] != (string)call.Customer["PIN"])
                throw new BankError("M0704", "The PIN is not correct.");
            Step(call, draft, "PinConfirmed");
            return new { Result = true };
        }

        // The page of a term the customer accepts (the store's "terms" of that subtype, else the default ones), at its
        // full address (the store's "~" is Main.Service, as the app reads it).
        [Route(ESign + "GetContentTermAndCond")]
        static object TermPage(Call call)
        {
            var terms = call.Bank.Find("terms", "SubType", call["subtype"]) ?? call.Bank.Find("terms", "SubType", "default");
            string service = Gateway.Address + "Main.Service";
            return new JObject { ["SubType"] = call["subtype"], ["Version"] = terms["Version"], ["HTMLPathEN"] = service + ((string)terms["PathEN"]).TrimStart('~'), ["HTMLPathTH"] = service + ((string)terms["PathTH"]).TrimStart('~') };
        }

        // The application's save point (the page reached) and, when given, the loan asked for.
        [Route(Loan + "IFinSaveDraft")]
        static object SaveDraft(Call call)
        {
            var draft = LoanDraft(call);
            if (!string.IsNullOrEmpty(call["draftID"]) && call["draftID"] != (string)draft["AppID"])
                throw new BankError("M0701", "The application is not found; please start again.");
            draft["SavePoint"] = int.Parse(call["lastSavePoint"] ?? "0", CultureInfo.InvariantCulture);
            if (call["loanRequestAmt"] != null)
            {
                draft["Amount"] = decimal.Parse(call["loanRequestAmt"], CultureInfo.InvariantCulture);
                draft["Term"] = int.Parse(call["loanTerm"], CultureInfo.InvariantCulture);
                draft["Installment"] = decimal.Parse(call["loanInstallment"], CultureInfo.InvariantCulture);
                draft["InterestRate"] = decimal.Parse(call["loanInterestRate"], CultureInfo.InvariantCulture);
            }
            Step(call, draft, "SavePoint " + draft["SavePoint"]);
            return new { Result = true };
        }

        static bool Flag(Call call, string name) => bool.TryParse(call[name], out bool yes) && yes;

        // The terms the customer accepted; the loan's own, its interest and fees and the e-signature must be.
        [Route(ESign + "SubmitConsent")]
        static object Consents(Call call)
        {
            var draft = Transaction(call);
            var consents = (JObject)(draft["Consents"] ??= new JObject());
            foreach (string name in new[] { "applyPloanTerm", "interestAndFeeTerm", "esignatureTerm", "creditScoringTerm", "crossSellingTerm", "NCBTerm", "NDIDTerm" })
                if (call[name] != null)
                    consents[name] = Flag(call, name);
            if (consents["applyPloanTerm"] != null && !(Flag(call, "applyPloanTerm") && Flag(call, "interestAndFeeTerm") && Flag(call, "esignatureTerm")))
                throw new BankError("M0705", "Accept the loan's terms, its interest and fees and the e-signature terms to apply.");
            Step(call, draft, "Consents");
            return new { Result = true };
        }

        // ---- Credit cards (DigitallendingService.aspx) ---------------------------------------------------------------

        /// <summary>A card of the store's card company (or a loan of a loan company), as the app's DGLProductEntity.</summary>
        static JObject Card(JObject company, JObject card) => new JObject
        {
            ["ApplyType"] = int.Parse((string)company["ApplyType"], CultureInfo.InvariantCulture), ["ProductId"] = card["ProductId"], ["ProductNameEN"] = card["NameEN"], ["ProductNameTH"] = card["NameTH"],
            ["ProductImg"] = card["Image"], ["CompanyCode"] = company["CompanyCode"], ["CardOrg"] = card["CardOrg"], ["CardType"] = card["CardType"],
            ["CardFaceId"] = card["CardFaceId"], ["Binno"] = card["Binno"], ["BusClassId"] = card["BusClassId"], ["SubCardFlag"] = card["SubCardFlag"],
            ["NCBEconsentEn"] = company["NcbConsentPath"], ["NCBEconsentTh"] = company["NcbConsentPath"],
            ["ApplicationConsentEn"] = company["ApplicationConsentPath"], ["ApplicationConsentTh"] = company["ApplicationConsentPath"],
            ["CreditScoringConsentEn"] = company["CreditScoringConsentPath"], ["CreditScoringConsentTh"] = company["CreditScoringConsentPath"],
            ["CanApply"] = card["CanApply"] ?? true,
        };

        static JObject Company(JObject company, bool withCards) => new JObject
        {
            ["ApplyType"] = int.Parse((string)company["ApplyType"], CultureInfo.InvariantCulture), ["DGLCompanyCode"] = company["CompanyCode"],
            ["DGLDisplayNameEN"] = company["NameEN"], ["DGLDisplayNameTH"] = company["NameTH"],
            ["DGLCompanyNameEN"] = company["CompanyNameEN"] ?? company["NameEN"], ["DGLCompanyNameTH"] = company["CompanyNameTH"] ?? company["NameTH"],
            ["DGLCompanyImg"] = company["Image"], ["CanApply"] = true,
            ["Account"] = new JObject { ["CallCenterContact"] = company["CallCenter"] },
            ["Products"] = withCards ? new JObject { ["Product"] = new JArray(Offers(company).Select(c => Card(company, c))) } : null,
        };

        /// <summary>The store's companies whose products are applied for here, of an apply type (loans 1: their "Loans",
        /// credit cards 2: their "Cards").</summary>
        static System.Collections.Generic.IEnumerable<JObject> Companies(Call call, string applyType) =>
            call.Bank.List("lendingProducts").OfType<JObject>().Where(p => (string)p["ApplyType"] == applyType && (p["Cards"] ?? p["Loans"]) != null);

        static System.Collections.Generic.IEnumerable<JObject> Offers(JObject company) => (company["Cards"] ?? company["Loans"] ?? new JArray()).OfType<JObject>();

        // The products on offer, by company (a gzipped reply).
        [Route(Dgl, "listallproduct")]
        static object AllProducts(Call call)
        {
            _ = call.Customer;
            return Insurance.Gzip(new JObject { ["ProductCompany"] = new JArray(Companies(call, call["applytype"]).Select(c => Company(c, true))) });
        }

        // The lists of the card application's pickers (the store's "lendingCardValues"), or of a loan's (the loan's own
        // "lendingValues", without their "please choose" entries: the pages add their own).
        [Route(Dgl, "listdgllistofvalue")]
        static object CardValues(Call call) =>
            Insurance.Gzip(new JObject { ["Lov"] = call["applytype"] == "1"
                ? new JArray(call.Bank.List("lendingValues").OfType<JObject>().Where(v => (string)v["ID"] != "-1").Select(v => new JObject
                {
                    ["DglLovType"] = v["Type"], ["DglLovId"] = v["ID"], ["DglApplyType"] = 1, ["DglLovOrder"] = v["Order"],
                    ["DglLovNameEn"] = v["Name"], ["DglLovNameTh"] = v["NameTH"],
                }))
                : new JArray(call.Bank.List("lendingCardValues").OfType<JObject>().Select(v => new JObject
                {
                    ["DglLovType"] = v["Type"], ["DglLovId"] = v["ID"], ["DglApplyType"] = 2, ["DglLovOrder"] = v["Order"],
                    ["DglLovNameEn"] = v["NameEN"], ["DglLovNameTh"] = v["NameTH"],
                })) });

        // The customer's profile for the card company, after the bank's checks: a savings or current account of
        // their own, of age, a citizen ID; the card not one they hold already.
        [Route(Dgl, "validateuserprofile_all")]
        static object CardProfile(Call call)
        {
            var customer = call.Customer;
            var kyc = Kyc(call);
            var company = Companies(call, call["applytype"] ?? "2").FirstOrDefault() ?? throw new BankError("M0700", "The product is not offered now.");
            var birth = DateTime.Parse((string)customer["DOB"], CultureInfo.InvariantCulture);
            if (!call.Bank.AccountsOf(Id(call)).Any(a => ((string)a["AccountType"] == "Saving" || (string)a["AccountType"] == "Current") && (string)a["Status"] != "Closed"))
                throw new BankError("DGL006", "A card is applied for with a savings or current account of the bank.");
            if (Age(birth) < (int)company["MinAge"])
                throw new BankError("DGL004", $"Card applicants are {company["MinAge"]} or older.");
            bool thai = (string)kyc["Nationality"] == "THAI";
            return Insurance.Gzip(new JObject
            {
                ["CustInfoBus"] = new JObject
                {
                    ["CustomerID"] = customer["CustomerID"], ["CIFID"] = customer["CustomerID"], ["CitizenID"] = customer["CitizenID"],
                    ["PrefixTH"] = customer["TitleTH"], ["PrefixEN"] = customer["TitleEN"], ["FirstNameTH"] = customer["FirstNameTH"], ["LastNameTH"] = customer["LastNameTH"],
                    ["FirstNameEN"] = customer["FirstNameEN"], ["LastNameEN"] = customer["LastNameEN"], ["Email"] = customer["Email"], ["MobileNoOTP"] = customer["MobileNo"],
                    ["DOB"] = birth.ToString("s"),
                },
                ["Extra_FullNameTH"] = $"{customer["TitleTH"]}{customer["FirstNameTH"]} {customer["LastNameTH"]}",
                ["Extra_FullNameEN"] = $"{customer["TitleEN"]} {customer["FirstNameEN"]} {customer["LastNameEN"]}",
                ["Extra_DateOfBirth"] = birth.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), ["Extra_IdNo"] = customer["CitizenID"],
                ["Extra_IdType"] = new JObject { ["DglLovType"] = "ID_TYPE", ["DglLovId"] = "01", ["DglLovNameEn"] = "Citizen ID", ["DglLovNameTh"] = "บัตรประชาชน" },
                ["Extra_Gender"] = new JObject { ["DglLovType"] = "GENDER", ["DglLovId"] = kyc["Gender"], ["DglLovNameEn"] = (string)kyc["Gender"] == "F" ? "Female" : "Male", ["DglLovNameTh"] = (string)kyc["Gender"] == "F" ? "หญิง" : "ชาย" },
                ["Extra_Nationality"] = new JObject { ["NationalityCode"] = thai ? "THAI" : kyc["Nationality"], ["CountryCode"] = thai ? "TH" : "", ["NationalityNameEN"] = thai ? "Thai" : kyc["Nationality"], ["NationalityNameTH"] = thai ? "ไทย" : kyc["Nationality"] },
                ["ZENVARO_Mobile_No"] = customer["MobileNo"],
                ["KycCompanyEntity"] = Company(company, true), ["ApplyCompanyEntity"] = Company(company, true), ["CrossCompanyFlag"] = false,
                ["KycCustomer"] = CardHolder(call, company, birth, kyc),
            });
        }

        /// <summary>The card company's record of a customer who holds one of its cards (a credit card account of one of its
        /// cards' BINs): names, birth date, ID, e-mail and the ID-card (H), current (C) and office (O) addresses of the KYC
        /// record, mail to the current address; null for a customer new to the company.</summary>
        static JObject CardHolder(Call call, JObject company, DateTime birth, JObject kyc)
        {
            var customer = call.Customer;
            var bins = Offers(company).Select(c => (string)c["Binno"]).Where(b => b != null).ToList();
            if (!call.Bank.AccountsOf(Id(call)).Any(a => (string)a["AccountType"] == "CreditCard" && bins.Any(b => ((string)a["AccountNo"]).StartsWith(b, StringComparison.Ordinal))))
                return null;
            JObject Address(string type, JToken address)
            {
                var area = Area(call, address);
                return new JObject
                {
                    ["AddressType"] = type, ["CompanyName"] = type == "O" ? kyc["WorkPlace"] : null, ["AddressLine1"] = Line(address),
                    ["AddressLine2"] = $"{area["SubDistrictTH"]} {area["DistrictTH"]}", ["AddressLine3"] = area["ProvinceTH"], ["ZipCode"] = address?["postCode"],
                };
            }
            var addresses = new JArray(Address("H", kyc["Address"]), Address("C", kyc["CurrentAddress"]), Address("O", kyc["WorkAddress"]));
            return new JObject
            {
                ["TitleName"] = customer["TitleTH"], ["FirstNameTH"] = customer["FirstNameTH"], ["LastNameTH"] = customer["LastNameTH"],
                ["FirstNameEN"] = customer["FirstNameEN"], ["LastNameEN"] = customer["LastNameEN"], ["BirthDate"] = birth.ToString("s"),
                ["Gender"] = (string)kyc["Gender"] == "F" ? 2 : 1, ["Nationality"] = kyc["Nationality"], ["CitizenID"] = customer["CitizenID"], ["IDType"] = 1,
                ["Addresses"] = new JObject { ["Address"] = addresses, ["TotalRecord"] = addresses.Count }, ["MailingAddress"] = 2, ["EmailAddress"] = customer["Email"],
            };
        }

        // The card company's data consent: C003 once the customer has answered the bank's consent form in force.
        [Route(Dgl, "getconsentpdpa")]
        static object CardConsent(Call call)
        {
            var form = call.Bank.Data["consentForm"] as JObject;
            var record = call.Bank.Find("customerConsents", "CustomerID", Id(call));
            if (form == null || (string)record?["ConsentVersion"] == (string)form["Version"])
                return new JObject { ["ConsentResult"] = false, ["ErrorCode"] = "C003", ["ErrorMessage"] = "The customer has answered the consent form." };
            throw new BankError("C001", "Please answer the bank's consent form (Settings) before applying.");
        }

        // The documents an applicant sends: for the kind of work, a card paid from a bank account from day one, a Thai
        // customer, the document set, the supplementary card (the store's "cardDocuments").
        [Route(Dgl, "listdglrequiredoc")]
        static object CardDocuments(Call call) =>
            Insurance.Gzip(new JObject { ["Documents"] = new JArray(call.Bank.List(call["applytype"] == "1" ? "loanDocuments" : "cardDocuments").OfType<JObject>().Select(d => new JObject
            {
                ["DocMapId"] = d["DocMapId"], ["ApplyType"] = int.Parse(call["applytype"] ?? "2", CultureInfo.InvariantCulture), ["ApplicantType"] = d["ApplicantType"], ["ReqDocType"] = d["ReqDocType"] ?? "ALL",
                ["DocCode"] = d["DocCode"], ["DisplayNameEn"] = d["NameEN"], ["DisplayNameTh"] = d["NameTH"], ["MaxNo"] = d["MaxNo"] ?? 3,
                ["GetBankDay1Flag"] = d["GetBankDay1Flag"] ?? false, ["IsThaiCustomerFlag"] = d["IsThaiCustomerFlag"] ?? true, ["ForSupCardFlag"] = d["ForSupCardFlag"] ?? false,
            })) });

        // The provinces with their districts, sub-districts and post codes (the store's "addressAreas"), or one province.
        [Route(Dgl, "listdgladdressvalue")]
        static object AddressValues(Call call)
        {
            static JObject Counted(string name, System.Collections.Generic.IEnumerable<JObject> items)
            {
                var list = new JArray(items);
                return new JObject { [name] = list, ["TotalRecord"] = list.Count };
            }
            var areas = call.Bank.List("addressAreas").OfType<JObject>().Where(a => string.IsNullOrEmpty(call["provinceid"]) || (string)a["ProvinceId"] == call["provinceid"]);
            return Insurance.Gzip(Counted("Provinces", areas.GroupBy(a => (string)a["ProvinceId"]).Select(p => new JObject
            {
                ["ProvinceId"] = p.Key, ["ProvinceDescTh"] = p.First()["ProvinceTH"], ["ProvinceDescEn"] = p.First()["ProvinceEN"], ["ActiveStatus"] = 1,
                ["District"] = Counted("Districts", p.GroupBy(a => (string)a["DistrictId"]).Select(d => new JObject
                {
                    ["DistrictId"] = d.Key, ["DistrictDescTh"] = d.First()["DistrictTH"], ["DistrictDescEn"] = d.First()["DistrictEN"], ["ProvinceId"] = p.Key, ["ActiveStatus"] = 1,
                    ["SubDistrict"] = Counted("SubDistricts", d.Select(a => new JObject
                    {
                        ["SubDistrictId"] = a["SubDistrictId"], ["SubDistrictDescTh"] = a["SubDistrictTH"], ["SubDistrictDescEn"] = a["SubDistrictEN"], ["DistrictId"] = d.Key, ["ActiveStatus"] = 1,
                        ["ZipCode"] = Counted("ZipCode", new[] { new JObject
                        {
                            ["ZipcodeId"] = a["SubDistrictId"], ["Zipcode"] = a["PostCode"], ["ProvinceId"] = p.Key, ["DistrictId"] = d.Key, ["SubDistrictId"] = a["SubDistrictId"], ["ActiveStatus"] = 1,
                            ["ProvinceDescTh"] = a["ProvinceTH"], ["ProvinceDescEn"] = a["ProvinceEN"], ["DistrictDescTh"] = a["DistrictTH"], ["DistrictDescEn"] = a["DistrictEN"],
                            ["SubDistrictDescTh"] = a["SubDistrictTH"], ["SubDistrictDescEn"] = a["SubDistrictEN"],
                        } }),
                    })),
                })),
            })));
        }

        // The application forms' check of a phone number: a Thai fixed line (9 digits from 02 to 07) or mobile (10 digits
        // from 06, 08 or 09).
        [Route(Dgl, "checkformatphonenumber")]
        static object CheckPhoneNumber(Call call)
        {
            string number = (call["phonenumber"] ?? "").Replace("-", "").Trim();
            if (!System.Text.RegularExpressions.Regex.IsMatch(number, "^(0[2-7][0-9]{7}|0[689][0-9]{8})$"))
                throw new BankError("M0402", "The phone number " + number + " is not a Thai phone number.");
            return new { Result = true };
        }

        // The bank's branches where a loan's contract may be signed (the store's "locations" of branches, type 1), each
        // with its province (the store's "addressAreas" of its Province) and whether it is a sub-branch.
        [Route(Dgl, "listdglbranch")]
        static object Branches(Call call) =>
            Insurance.Gzip(new JObject { ["Branch"] = new JArray(call.Bank.List("locations").OfType<JObject>().Where(l => (int)l["LocationType"] == 1 && (int?)l["Status"] != 0).Select(l =>
            {
                var area = call.Bank.Find("addressAreas", "ProvinceEN", (string)l["Province"]) ?? new JObject();
                return new JObject
                {
                    ["BookBranchId"] = l["ID"], ["BookBranchCode"] = l["BranchCode"], ["BookBranchNameTh"] = l["BranchNameTH"], ["BookBranchNameEn"] = l["BranchNameEN"],
                    ["ProvinceId"] = area["ProvinceId"], ["ProvinceDescTh"] = area["ProvinceTH"], ["ProvinceDescEn"] = area["ProvinceEN"], ["IsSub"] = l["IsSub"],
                };
            })) });

        // The billing cycles a card of a business class takes (the card company's "Cycles").
        [Route(Dgl, "listdglcyclecut")]
        static object CycleCuts(Call call) =>
            Insurance.Gzip(new JObject { ["CycleCut"] = new JArray(Companies(call, "2").SelectMany(c => (c["Cycles"] ?? new JArray()).OfType<JObject>())
                .Where(c => (string)c["BusClassId"] == call["busclassid"]).Select(c => c.DeepClone())) });

        // The card company's promotions running today (its "Promotions").
        [Route(Dgl, "listpromotiondgl")]
        static object Promotions(Call call) =>
            Insurance.Gzip(new JObject { ["Promotions"] = new JArray(Companies(call, "2").SelectMany(c => (c["Promotions"] ?? new JArray()).OfType<JObject>())
                .Where(p => (DateTime)p["StartDate"] <= DateTime.Now && DateTime.Now <= (DateTime)p["EndDate"]).Select(p => p.DeepClone())) });

        // The banks whose account may pay the card or receive the loan (the store's "banks").
        [Route(Dgl, "listbankaycap")]
        [Route(Dgl, "listbankploan")]
        static object CardBanks(Call call) => new JObject
        {
            ["Bank"] = new JArray(call.Bank.List("banks").OfType<JObject>().Select(b => new JObject
            {
                ["BankCode"] = b["BankCode"], ["BankABBR"] = b["BankABBR"], ["BankNameEN"] = b["BankNameEN"], ["BankNameTH"] = b["BankNameTH"], ["SeqNo"] = b["SeqNo"],
            })),
        };

        // The card company's consent pages the app shows and keeps, and the Cash Plus loan's product page (the store's
        // "lendingPages", by the page's path).
        [Route("ncb_consent.html")]
        [Route("ifin_ncb_consent.html")]
        [Route("card_application_consent.html")]
        [Route("credit_scoring_consent.html")]
        [Route("cash_plus.html")]
        static object LendingPage(Call call) => Common.Page(call, "lendingPages");

        /// <summary>The card (or loan) the call names (productid) and its company.</summary>
        static (JObject company, JObject card) CardOf(Call call, string productId = null)
        {
            foreach (var company in Companies(call, "2").Concat(Companies(call, "1")))
                foreach (var card in Offers(company))
                    if ((string)card["ProductId"] == (productId ?? call["productid"]))
                        return (company, card);
            throw new BankError("M0700", "The product is not offered now.");
        }

        /// <summary>The customer's application being filled in here that the call names (draftid), or, with none named,
        /// a new one of the card or loan the call names.</summary>
        static JObject CardDraft(Call call)
        {
            string draftId = call["draftid"];
            if (!string.IsNullOrEmpty(draftId))
                return DglApplication(call, draftId);
            var (company, card) = CardOf(call);
            var draft = Start(call, new JObject { ["CompanyCode"] = company["CompanyCode"], ["ApplyType"] = company["ApplyType"], ["NameEN"] = card["NameEN"], ["NameTH"] = card["NameTH"] });
            draft["ProductId"] = card["ProductId"];
            return draft;
        }

        // The card application's save point (the page reached) and, with a photo, a document's photo (its code and
        // number), its file kept under the store's documents/<application>/; the first starts the application.
        // Answers "<application>|<file>".
        [Route(Dgl, "dglsavedraftimage")]
        static object SaveDraftImage(Call call)
        {
            var draft = CardDraft(call);
            draft["SavePoint"] = int.Parse(call["latestsavepoint"] ?? "0", CultureInfo.InvariantCulture);
            string file = null;
            if (!string.IsNullOrEmpty(call["file64"]))
            {
                int sequence = int.Parse(call["sequence"] ?? "1", CultureInfo.InvariantCulture);
                file = $"{draft["AppID"]}_{System.Text.RegularExpressions.Regex.Replace(call["doccode"] ?? "", "[^A-Za-z0-9]+", "-")}_{sequence}.jpg";
                string folder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(call.Bank.File), "documents", (string)draft["AppID"]);
                System.IO.Directory.CreateDirectory(folder);
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(folder, file), Convert.FromBase64String(call["file64"]));
                var documents = (JArray)(draft["Documents"] ??= new JArray());
                documents.OfType<JObject>().FirstOrDefault(d => (string)d["DocCode"] == call["doccode"] && (int)d["Sequence"] == sequence)?.Remove();
                documents.Add(new JObject { ["DocCode"] = call["doccode"], ["Sequence"] = sequence, ["FileName"] = file });
            }
            Step(call, draft, file == null ? "SavePoint " + draft["SavePoint"] : "Document " + file);
            return new { Result = true, ResultValue = $"{draft["AppID"]}|{file}" };
        }

        /// <summary>The application data the app sends (data64: its JSON, gzip-compressed, in base64).</summary>
        static JObject Data64(Call call)
        {
            using var gzip = new System.IO.Compression.GZipStream(new System.IO.MemoryStream(Convert.FromBase64String(call["data64"] ?? "")), System.IO.Compression.CompressionMode.Decompress);
            using var reader = new System.IO.StreamReader(gzip);
            return JObject.Parse(reader.ReadToEnd());
        }

        /// <summary>The customer's application being filled in here (a card or a loan of a product) with this id.</summary>
        static JObject DglApplication(Call call, string appId) =>
            call.Bank.List("loanApplications").OfType<JObject>().FirstOrDefault(a => (string)a["CustomerID"] == Id(call) && (string)a["AppID"] == appId
                && a["ProductId"] != null && (string)a["Status"] == "Draft") ?? throw new BankError("DGL010", "The application is not found; please start again.");

        /// <summary>The application being filled in that the sent data names (a card's DraftSendFileID, a loan's
        /// FileImages.DraftReferenceID).</summary>
        static JObject SentDraft(Call call, JObject data) => DglApplication(call, (string)data["DraftSendFileID"] ?? (string)data.SelectToken("FileImages.DraftReferenceID"));

        // A reference for the customer's NCB (credit bureau) consent and the consent's page (the card company's, or the
        // loan company's).
        [Route(Dgl, "dglgetncbaycapdata")]
        [Route(Dgl, "dglgetncbdata")]
        static object NcbData(Call call)
        {
            _ = call.Customer;
            var company = Companies(call, call.Service == "dglgetncbdata" ? "1" : "2").First();
            string reference = "NCB" + DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture) + Gateway.RandomText(3).ToUpperInvariant();
            string page = Gateway.Address.TrimEnd('/') + company["NcbConsentPath"];
            return new { NCBRunningID = reference, NCBTermsTH = page, NCBTermsEN = page };
        }

        // The consent's time when the app has none yet.
        [Route(Dgl, "getdatedisplayncb")]
        static object NcbDate(Call call) => new { Result = true, CreatedDate = DateTime.Now };

        // An OTP to the customer's mobile for the consent; the reference is the answer.
        [Route(Dgl, "dglgetotp")]
        static object CardOtp(Call call) => new { Result = true, ResultValue = call.SendOtp((string)call.Customer["MobileNo"]) };

        // The NCB consent given (or refused) with the OTP: kept on the application with its reference and time.
        [Route(Dgl, "dglapplyaycapconfirmotp")]
        [Route(Dgl, "dglapplyloanconfirmotp")]
        static object ConfirmNcb(Call call)
        {
            var data = Data64(call);
            var draft = SentDraft(call, data);
            if (!call.CheckOtp(call["otprefno"], call["otppassword"]))
                throw new BankError("DGL011", "The OTP is not correct.");
            var now = DateTime.Now;
            draft["NcbConsent"] = new JObject { ["Accepted"] = call["ncbaccepted"] == "true", ["Reference"] = data["NCBEconsentRef"], ["OtpReference"] = call["otprefno"], ["Date"] = now.ToString("s") };
            Step(call, draft, call["ncbaccepted"] == "true" ? "NcbConsent" : "NcbRefused");
            return new { Result = true, CreatedDate = now, UpdatedDate = now };
        }

        // The card application sent to the card company once its NCB consent is given: kept with the form, its
        // reference the answer (ResultID). The card company's first check (the income the card asks for) is its status.
        [Route(Dgl, "dglapplyaycap")]
        static object ApplyCard(Call call)
        {
            var data = Data64(call);
            var draft = SentDraft(call, data);
            if (draft["NcbConsent"]?["Accepted"]?.Value<bool>() != true || (string)draft["NcbConsent"]["OtpReference"] != call["otprefno"])
                throw new BankError("DGL012", "Please give the NCB consent with its OTP first.");
            var (_, card) = CardOf(call, (string)data["DGLProductID"]);
            decimal income = decimal.Parse((string)data.SelectToken("SubmitApp.CCApplication.PersonalInfo.TotalIncome") ?? "0", CultureInfo.InvariantCulture);
            draft["Form"] = data["SubmitApp"];
            draft["RefNo"] = "DGL" + DateTime.Now.ToString("yyMMdd", CultureInfo.InvariantCulture) + ((string)draft["AppID"]).PadLeft(5, '0');
            draft["CompanyStatus"] = income >= (decimal)card["MinIncome"] ? "NEW" : "REJECTED";
            draft["Status"] = "Submitted";
            draft["StatusEN"] = "Received; being considered";
            draft["StatusTH"] = "ได้รับใบสมัครแล้ว อยู่ระหว่างพิจารณา";
            draft["ApplyDate"] = DateTime.Now.ToString("s");
            Step(call, draft, "Submitted");
            return new { Result = true, ResultID = (string)draft["RefNo"] };
        }

        // The loan application sent once its NCB consent is given: the amount asked (or, with none, the full line) is
        // within what the product lends on the income (its income multiples, from its least amount); kept with the form
        // and the branch chosen, its reference the answer.
        [Route(Dgl, "dglapplyloan")]
        static object ApplyLoan(Call call)
        {
            var data = Data64(call);
            var draft = SentDraft(call, data);
            if (draft["NcbConsent"]?["Accepted"]?.Value<bool>() != true || (string)draft["NcbConsent"]["Reference"] != (string)data["NCBEconsentRef"])
                throw new BankError("DGL012", "Please give the NCB consent with its OTP first.");
            var (company, _) = CardOf(call, (string)data["DGLProductID"]);
            decimal amount = decimal.Parse((string)data.SelectToken("CreateApp.Loan[0].RequestAmount") ?? "0", CultureInfo.InvariantCulture);
            decimal income = (decimal?)data.SelectToken("CreateApp.Personal[0].Income") ?? 0;
            var multiple = company["IncomeMultiples"].First(m => m["UpTo"] == null || income <= (decimal)m["UpTo"]);
            decimal most = income * (decimal)multiple["Multiple"];
            if (amount == 0)
                amount = most;   // the full line asked for (no amount named): the most the income allows
            if (amount < (decimal)company["MinAmount"] || amount > most)
                throw new BankError("DGL013", $"The loan is from {(decimal)company["MinAmount"]:N0} baht up to {most:N0} baht on this income.");
            draft["Form"] = data["CreateApp"];
            draft["BranchNo"] = data["BranchNo"];   // where the contract is signed ("0": by messenger)
            draft["Amount"] = amount;
            draft["Term"] = data.SelectToken("CreateApp.Loan[0].RequestLoanTerm");
            draft["RefNo"] = "DGL" + DateTime.Now.ToString("yyMMdd", CultureInfo.InvariantCulture) + ((string)draft["AppID"]).PadLeft(5, '0');
            draft["Status"] = "Submitted";
            draft["StatusEN"] = "Received; being considered";
            draft["StatusTH"] = "ได้รับใบสมัครแล้ว อยู่ระหว่างพิจารณา";
            draft["ApplyDate"] = DateTime.Now.ToString("s");
            Step(call, draft, "Submitted");
            return new { Result = true, ResultID = (string)draft["RefNo"] };
        }

        // The card company's status of an application sent (NEW: pre-approved, REJECTED).
        [Route(Dgl, "checkappstatus")]
        static object CardStatus(Call call) =>
            new { Result = true, ResultValue = (string)(Applications(call, "ZENVARO").FirstOrDefault(a => (string)a["RefNo"] == call["bayrefid"])
                ?? throw new BankError("DGL010", "The application is not found."))["CompanyStatus"] };

        // The customer has seen an application's status (its status page opened): kept on the application.
        [Route(Dgl, "updatealertstatus")]
        static object StatusSeen(Call call)
        {
            var application = call.Bank.List("loanApplications").OfType<JObject>().FirstOrDefault(a => (string)a["CustomerID"] == Id(call) && (string)a["AppID"] == call["dglappid"])
                ?? throw new BankError("DGL010", "The application is not found.");
            application["StatusSeen"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return new { Result = true };
        }

        // A card application given up (or done with) as a draft: the draft is dropped; one sent stays.
        [Route(Dgl, "dgldeletedraft")]
        static object DeleteDraft(Call call)
        {
            var draft = Applications(call, "ZENVARO").FirstOrDefault(a => (string)a["AppID"] == call["draftid"]);
            if (draft != null && (string)draft["Status"] == "Draft")
            {
                draft.Remove();
                call.Bank.Save();
            }
            return new { Result = true };
        }
    }
}
