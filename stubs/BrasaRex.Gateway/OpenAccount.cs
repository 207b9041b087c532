// The stand-in for the bank's servers: opening an account online (the e-Saving and D-Saving products of
// "openAccountProducts"): which products are open, the customer's application in progress for each
// ("accountApplications"), the application's steps on /NDID.Service and /DSavingCard.Service (the D-Saving
// application, the app's JHW flow, takes the same steps as the e-Saving one), its continuing (an SMS OTP, then
// where it goes on) and its cancelling; a new customer's e-Saving application (code "34", on /NDID.Service/UA, with no
// one signed in) as far as the ID card: the product page, the terms, the privacy notice and consents, the mobile's
// OTP, and its continuing or cancelling on a later start. Where the app needs the face-liveness or ID-card camera,
// the job stops there on this host; the account it would open is added to "accounts" when the application completes.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class OpenAccount
    {
        const string NdidRegister = "/NDID.Service/UA/Register/";
        const string DSaving = "/DSavingCard.Service/api/";
        const string Ndid = "/NDID.Service/services/NDIDService/";
        const string NdidOpenAccount = "/NDID.Service/UA/OpenAccount/";

        /// <summary>The customer's application in progress for a product of that account type; with no one signed in, a new
        /// customer's that the call's guid names and whose mobile is verified (before that, the product page takes it up).</summary>
        static JObject Application(Call call, string accountType)
        {
            string product = (string)call.Bank.Find("openAccountProducts", "AccountType", accountType)?["ProductCode"];
            string customer = call.Session?.CustomerId;
            return call.Bank.List("accountApplications").OfType<JObject>().LastOrDefault(a => (string)a["CustomerID"] == customer
                && (customer != null || ((string)a["GuidTransactionID"] == call["guidTransactionID"] && (string)a["Step"] == "MobileVerified"))
                && (string)a["Status"] == "Pending" && (string)a["ProductCode"] == product);
        }

        // The online products are open when the store lists them.
        [Route(DSaving + "CircuitProduct/CheckAvaibleProduct")]
        static object ProductsOpen(Call call) => new { Result = call.Bank.List("openAccountProducts").Count > 0 };

        // Whether the customer (with no one signed in, the new customer the app's ids name) has an e-Saving (or, JHW,
        // D-Saving) application in progress (ResultValue "true"/"false").
        [Route(NdidRegister + "CheckRequestState")]
        static object RequestState(Call call) => RequestState(call, "eSaving");

        [Route(NdidRegister + "CheckRequestStateJHW")]
        static object RequestStateJhw(Call call) => RequestState(call, "DSaving");

        static object RequestState(Call call, string accountType)
        {
            bool pending = Application(call, accountType) != null;
            return new { Result = pending, ResultValue = pending ? "true" : "false" };
        }

        // An existing customer applies for an e-Saving (or, JHW, a D-Saving) account: the application starts (its
        // id and guid), unless one is already in progress.
        [Route(Ndid + "SaveApplyExistingCASA")]
        static object Apply(Call call) => Apply(call, "eSaving");

        [Route(Ndid + "SaveApplyExistingCASAJHW")]
        static object ApplyJhw(Call call) => Apply(call, "DSaving");

        static object Apply(Call call, string accountType)
        {
            var application = Application(call, accountType) ?? Start(call, call.Bank.Find("openAccountProducts", "AccountType", accountType)
                ?? throw new BankError("M0090", "The product is not offered now."), (string)call.Customer["CustomerID"]);
            return Ids(application);
        }

        /// <summary>A new application for the product, in progress, of that customer (null: a person not yet the bank's).</summary>
        static JObject Start(Call call, JObject product, string customer)
        {
            var list = call.Bank.List("accountApplications");
            var application = new JObject
            {
                ["TransactionID"] = list.Count + 1, ["GuidTransactionID"] = Guid.NewGuid().ToString(), ["CustomerID"] = customer,
                ["ProductCode"] = product["ProductCode"], ["Status"] = "Pending", ["Step"] = "Applied", ["Date"] = DateTime.Now.ToString("s"),
            };
            list.Add(application);
            call.Bank.Save();
            return application;
        }

        /// <summary>The application's id (ResultID) and guid (ResultValue), as the app keeps them.</summary>
        static object Ids(JObject application) =>
            new { Result = true, ResultID = (string)application["TransactionID"], ResultValue = (string)application["GuidTransactionID"] };

        /// <summary>The application the call names (transactionID and guid), the customer's own and in progress; with no one
        /// signed in, a new customer's (no CustomerID), which the guid must name.</summary>
        static JObject Named(Call call)
        {
            string customer = call.Session?.CustomerId;
            var application = call.Bank.List("accountApplications").OfType<JObject>().LastOrDefault(a => (string)a["CustomerID"] == customer
                && (string)a["Status"] == "Pending" && (call["transactionID"] == null || call["transactionID"] == (string)a["TransactionID"]));
            if (application == null || (customer == null && call["guidTransactionID"] == null)
                || (call["guidTransactionID"] != null && call["guidTransactionID"] != (string)application["GuidTransactionID"]))
                throw new BankError("M0091", "The application is not found; start again.");
            return application;
        }

        // The customer cancels the application: it is no longer in progress (the products page offers a new one).
        [Route(NdidRegister + "InActiveRequestRegister")]
        static object Cancel(Call call)
        {
            var application = Named(call);
            application["Status"] = "Cancelled";
            call.Bank.Save();
            return new { Result = true };
        }

        // The customer comes back to an application in progress (the existing-application page's Continue, e-Saving
        // and D-Saving alike): an OTP to the customer's mobile (a new customer's, the application's; ResultID its
        // reference, ResultValue the mobile), then its check.
        [Route(NdidRegister + "RequestOTPExitingForm")]
        static object ContinueOtp(Call call)
        {
            string mobile = (string)(Named(call)["MobileNo"] ?? call.Customer["MobileNo"]);
            return new { Result = true, ResultID = call.SendOtp(mobile), ResultValue = mobile };
        }

        [Route(NdidRegister + "VerifyOTPExitingForm")]
        static object ContinueOtpCheck(Call call)
        {
            Named(call);
            if (!call.CheckOtp(null, call["otpPassword"]))
                throw new BankError("M0006", "The OTP is not correct.");
            return new { Result = true };
        }

        // Where the application goes on, from its stored step: before the ID card (the terms and consents; a new
        // customer's verified mobile) none of the identity steps has begun, so no states (the app opens the steps page,
        // whose first step is the ID-card camera). The steps after the ID card are not reached on this host.
        [Route(NdidRegister + "GetPendingState")]
        static object PendingState(Call call)
        {
            string step = (string)Named(call)["Step"];
            if (step != "Applied" && step != "Consented" && step != "MobileVerified")
                throw new BankError("9999", "not served by the stand-in: GetPendingState after " + step);
            return new { States = new object[0] };
        }

        // The data consents of the D-Saving application: the consent form in force while the customer has not answered
        // it (Consent.cs, as the returning sign-in asks it); the page's answers (ConsentList: {ConsentTypeCode, Action
        // 1/0}) are kept in the customer's record.
        [Route(NdidRegister + "GetConsentJHW")]
        static object ConsentJhw(Call call)
        {
            Named(call);
            return Consent.Bilingual(Consent.GetReturningConsent(call));
        }

        [Route(NdidRegister + "SubmitConsentPDPAJHW")]
        static object ConsentJhwAnswers(Call call)
        {
            Named(call);
            return Consent.Answer(call, call.Body?["ConsentList"] as JArray, "Action");
        }

        static object Step(Call call, string step)
        {
            var application = Named(call);
            application["Step"] = step;
            call.Bank.Save();
            return Ids(application);
        }

        // The terms and consents the customer gave; the e-signature and the opening terms must be accepted.
        [Route(Ndid + "SubmitConsent")]
        [Route(NdidOpenAccount + "SubmitConsent")]
        static object Consents(Call call)
        {
            var application = Named(call);
            bool Flag(string name) => bool.TryParse(call[name], out bool yes) && yes;
            if (!Flag("consentEsignature") || !Flag("consentOpenTerm"))
                throw new BankError("M0092", "Accept the terms to open the account.");
            application["Consents"] = new JObject
            {
                ["CrossSell"] = Flag("consentCrossSell"), ["NDID"] = Flag("consentNDID"), ["Privacy"] = Flag("consentPrivacy"),
            };
            return Step(call, "Consented");
        }

        // (GetPrivacyNoticePDPA, GetConsentPDPA and SaveConsentPDPA: Identity.cs.) The notice shown is the customer's.
        [Route(Ndid + "ConfirmDisplayPrivacyNoticePDPA")]
        static object PrivacyNoticeSeen(Call call) => Consent.ConfirmDisplayPrivacyNotice(call);

        [Route(Ndid + "VerifyPINExistingCasaForm")]
        static object Pin(Call call)
        {
            Named(call);
            if (call["pinPassword"] != (string)call.Customer["PIN"])
                throw new BankError("M0093", "The PIN is not correct.");
            return Step(call, "PinVerified");
        }

        // The laser code on the back of the ID card, checked with the civil registry (the store's "idCards").
        [Route(Ndid + "SaveLaserIDAndCheckDOPA")]
        static object LaserId(Call call)
        {
            Named(call);
            var card = call.Bank.Find("idCards", "CitizenID", (string)call.Customer["CitizenID"]);
            string typed = (call["laserID"] ?? "").Replace("-", "").ToUpperInvariant();
            if (card == null || typed != ((string)card["LaserID"]).Replace("-", "").ToUpperInvariant())
                throw new BankError("M0094", "The laser code does not match your ID card.");
            return Step(call, "LaserChecked");
        }

        // The FATCA questions (the store's "fatcaQuestions"), answered no by default.
        [Route(Ndid + "GetFatcaExistingCASA")]
        static object Fatca(Call call)
        {
            var application = Named(call);
            return new JObject
            {
                ["KycID"] = application["TransactionID"],
                ["Fatcas"] = new JArray(call.Bank.List("fatcaQuestions").OfType<JObject>().Select(q => new JObject
                {
                    ["FatcaID"] = q["QuestionID"], ["KycID"] = application["TransactionID"], ["QuestionID"] = q["QuestionID"],
                    ["QuestionDesc"] = q["QuestionEN"], ["QuestionType"] = "1", ["Answer"] = false,
                })),
            };
        }

        // A US person opens no account online.
        [Route(Ndid + "SaveFatcaExistingCASA")]
        static object FatcaAnswers(Call call)
        {
            var application = Named(call);
            var answers = JToken.Parse(call["fatcaData"] ?? "{}")["Fatcas"] as JArray ?? new JArray();
            if (answers.Any(a => (bool?)a["Answer"] == true))
                throw new BankError("M0095", "A US person cannot open this account online; please visit a branch.");
            application["Fatca"] = "No";
            return Step(call, "FatcaSaved");
        }

        // The ID card's picture from the ID-card camera.
        [Route(Ndid + "SaveRequestIDCardExisting")]
        static object IdCard(Call call)
        {
            Named(call);
            if (call["citizenID"] != (string)call.Customer["CitizenID"])
                throw new BankError("M0096", "The ID card is not yours.");
            return Step(call, "IdCardSaved");
        }

        // The selfie from the face-liveness camera.
        [Route(Ndid + "SaveRequestSelfieExisting")]
        static object Selfie(Call call)
        {
            Named(call);
            if (string.IsNullOrEmpty(call["selfieFaceImage2"]))
                throw new BankError("M0086", "Take the selfie again.");
            return Step(call, "SelfieSaved");
        }

        // Every step done: the account is opened and added to the customer's accounts (the overview lists it).
        [Route(Ndid + "CheckKYCLevelAndOpenAccount")]
        static object Open(Call call)
        {
            var application = Named(call);
            if ((string)application["Step"] != "SelfieSaved")
                throw new BankError("M0097", "The application is not complete.");
            var product = call.Bank.Find("openAccountProducts", "ProductCode", (string)application["ProductCode"]);
            string number;
            do
                number = "123" + "3" + System.Security.Cryptography.RandomNumberGenerator.GetInt32(100000, 999999);
            while (call.Bank.Account(number) != null);
            var account = new JObject
            {
                ["AccountNo"] = number, ["CustomerID"] = call.Customer["CustomerID"], ["AccountType"] = product["AccountType"],
                ["ProductName"] = product["NameEN"], ["Currency"] = "THB", ["Balance"] = 0m, ["Status"] = "Active",
                ["OpenDate"] = DateTime.Now.ToString("yyyy-MM-dd"), ["InterestRate"] = product["InterestRate"], ["Statement"] = new JArray(),
            };
            call.Bank.List("accounts").Add(account);
            application["Status"] = "Opened";
            application["AccountNo"] = number;
            call.Bank.Save();
            return ManageAccounts.Entity(call, account);
        }

        // ---------------------------------------------------------------- a new customer's application (code "34")

        // The product page's detail (its published content, as a web page), for the product's content id.
        [Route(NdidRegister + "GetProduct")]
        static object Product(Call call)
        {
            var product = call.Bank.Find("openAccountProducts", "ContentID", call["productID"])
                ?? throw new BankError("M0090", "The product is not offered now.");
            return new
            {
                ProductID = (int)product["ContentID"], ProductNameEN = (string)product["NameEN"], ProductNameTH = (string)product["NameTH"],
                ProductDetailUrlEN = (string)product["DetailPathEN"], ProductDetailUrlTH = (string)product["DetailPathTH"], ActiveStatus = true,
            };
        }

        // A person applies for the product (the login page's banner, without signing in; or a signed-in customer through
        // code "34"): the application starts (ResultID its numeric id, ResultValue its guid), or the one the app already
        // holds goes on. A product no longer offered is the unsuccess page (M0612).
        [Route(NdidRegister + "SaveRequestApply")]
        static object ApplyNew(Call call)
        {
            var product = call.Bank.Find("openAccountProducts", "ContentID", call["productID"]);
            if (product == null)
                return new JObject { ["ErrorCode"] = "M0612", ["ErrorMessage"] = "This product cannot be opened online now.", ["IsUnsuccessPage"] = true };
            string customer = call.Session?.CustomerId;
            var application = call.Bank.List("accountApplications").OfType<JObject>().LastOrDefault(a => call["transactionID"] != null && (string)a["TransactionID"] == call["transactionID"]
                && (string)a["CustomerID"] == customer && (string)a["Status"] == "Pending" && (string)a["ProductCode"] == (string)product["ProductCode"]);
            return Ids(application ?? Start(call, product, customer));
        }

        /// <summary>The applicant's privacy and consent record (as a customer's in "customerConsents"), kept on the application.</summary>
        static JObject Pdpa(JObject application) => (JObject)(application["Pdpa"] ??= new JObject { ["Consents"] = new JObject() });

        // The privacy notice in force (the one the sign-in shows, Consent.cs), shown to a person who is not the bank's
        // customer yet: no one has been shown it.
        [Route(NdidRegister + "GetPrivacyNoticePDPA")]
        static object NewPrivacyNotice(Call call)
        {
            var notice = Consent.CurrentNotice(call);
            return new JObject { ["ShowStatus"] = notice != null, ["PrivacyNotice"] = notice == null ? null : Consent.Bilingual((JObject)notice.DeepClone()) };
        }

        // The notice has been shown: its version is kept on the application.
        [Route(NdidRegister + "ConfirmDisplayPrivacyNoticePDPA")]
        static object NewPrivacyNoticeSeen(Call call) => Consent.NoticeShown(call, Pdpa(Named(call)));

        // The consent form in force (the store's "consentForm"), to be answered by the applicant.
        [Route(NdidRegister + "GetConsentPDPA")]
        static object NewConsentForm(Call call)
        {
            if (Consent.Form(call) is not JObject form)
                return new JObject { ["ConsentResult"] = false };
            var reply = Consent.Bilingual((JObject)form.DeepClone());
            reply["ConsentResult"] = true;
            return reply;
        }

        // The applicant's answers (ConsentAction: {ConsentTypeCode, Action Y/N}) to the form in force, kept on the application.
        [Route(NdidRegister + "SaveConsentPDPA")]
        static object NewConsentAnswers(Call call) => Consent.Answer(call, call.Body?["ConsentAction"] as JArray, "Action", Pdpa(Named(call)));

        // Whether the bank knows the applicant: a signed-in customer's application (ResultID the customer, "AC") skips
        // the mobile number; a new person's (no id, "New") gives it next.
        [Route(NdidRegister + "GetCustomerFlag")]
        static object CustomerFlag(Call call)
        {
            string customer = (string)Named(call)["CustomerID"];
            return new { Result = true, ResultID = customer, ResultValue = customer == null ? "New" : "AC" };
        }

        // The applicant's mobile number: one of a customer of the bank is refused (sign in instead, M0379); else an SMS
        // OTP goes to it (ResultID its reference) and the number is kept on the application.
        [Route(NdidRegister + "CheckExistingSYRORELUser")]
        static object NewMobile(Call call)
        {
            var application = Named(call);
            string mobile = call["mobileNo"];
            if (call.Bank.Find("customers", "MobileNo", mobile) != null)
                throw new BankError("M0379", "This mobile number is already registered with the bank's app. Please sign in to continue.");
            application["MobileNo"] = mobile;
            application["Step"] = "MobileGiven";
            call.Bank.Save();
            return new { Result = false, ResultID = call.SendOtp(mobile) };
        }

        // The OTP sent to the application's mobile number: the number is verified, and the ID card comes next.
        [Route(NdidRegister + "VerifyOTPRegister")]
        static object NewMobileOtp(Call call)
        {
            var application = Named(call);
            if (call["mobileNo"] != (string)application["MobileNo"])
                throw new BankError("M0091", "The application is not found; start again.");
            if (!call.CheckOtp(null, call["otpPassword"]))
                throw new BankError("M0006", "The OTP is not correct.");
            return Step(call, "MobileVerified");
        }
    }
}
