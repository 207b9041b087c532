// The stand-in for the bank's servers: the PDPA privacy notice and consents of the signed-in customer
// (PrivacyNoticeService.aspx, ConsentService.aspx), asked at the returning sign-in, and the withdrawal of a
// consent (WithdrawConsent.Service). The bank's texts are the store's "privacyNotices", "consentForm" and
// "withdrawConsent"; what each customer has seen, given and withdrawn is in "customerConsents" (by CustomerID;
// a customer without an entry has seen no notice and answered no form).
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Consent
    {
        /// <summary>The privacy notice in force: the last one whose effective date has come.</summary>
        static JObject CurrentNotice(Call call) =>
            call.Bank.List("privacyNotices").OfType<JObject>()
                .Where(n => DateTime.Parse((string)n["EffectiveDate"], CultureInfo.InvariantCulture) <= DateTime.Now)
                .OrderBy(n => (string)n["EffectiveDate"], StringComparer.Ordinal).LastOrDefault();

        static JObject Form(Call call) => call.Bank.Data["consentForm"] as JObject;

        /// <summary>The signed-in customer's consent record (made when <paramref name="create"/> and there is none yet).</summary>
        static JObject Record(Call call, bool create)
        {
            string id = (string)call.Customer["CustomerID"];
            var record = call.Bank.Find("customerConsents", "CustomerID", id);
            if (record == null && create)
                call.Bank.List("customerConsents").Add(record = new JObject { ["CustomerID"] = id, ["Consents"] = new JObject() });
            return record;
        }

        // ShowResultEntity: show the notice in force when the customer has not been shown its version.
        [Route("PrivacyNoticeService.aspx", "checkshowprivacynotice")]
        static object CheckShowPrivacyNotice(Call call)
        {
            var notice = CurrentNotice(call);
            bool show = notice != null && (string)Record(call, false)?["PrivacyNoticeVersion"] != (string)notice["Version"];
            return new JObject { ["ShowStatus"] = show, ["PrivacyNotice"] = show ? notice.DeepClone() : null };
        }

        // The app has shown the notice in force: its version is the customer's from now on.
        [Route("PrivacyNoticeService.aspx", "confirmdisplayprivacynotice")]
        static object ConfirmDisplayPrivacyNotice(Call call)
        {
            var notice = CurrentNotice(call) ?? throw new BankError("PN01", "There is no privacy notice to confirm.");
            var record = Record(call, true);
            record["PrivacyNoticeVersion"] = (string)notice["Version"];
            record["PrivacyNoticeShownAt"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }

        // ConsentResultEntity: the consent form, when the customer has not answered its version (ConsentResult false
        // otherwise); each consent carries the customer's answer so far (Y, N, P pending withdrawal, or none).
        [Route("ConsentService.aspx", "getreturningconsent")]
        static object GetReturningConsent(Call call)
        {
            var form = Form(call);
            var record = Record(call, false);
            if (form == null || (string)record?["ConsentVersion"] == (string)form["Version"])
                return new JObject { ["ConsentResult"] = false };
            var reply = (JObject)form.DeepClone();
            reply["ConsentResult"] = true;
            foreach (var consent in reply["ConsentGroup"].SelectMany(g => g["ConsentList"]).OfType<JObject>())
                consent["ConsentValue"] = record?["Consents"]?[(string)consent["ConsentTypeCode"]];
            return reply;
        }

        // The customer's answers (ConsentList: a JSON list of {ConsentTypeCode, ConsentValue Y/N}) to the form in force.
        [Route("ConsentService.aspx", "savereturningconsent")]
        static object SaveReturningConsent(Call call)
        {
            var form = Form(call) ?? throw new BankError("CS01", "There is no consent form to answer.");
            var answers = JsonConvert.DeserializeObject<JArray>(call["ConsentList"] ?? "null");
            var codes = form["ConsentGroup"].SelectMany(g => g["ConsentList"]).Select(c => (string)c["ConsentTypeCode"]).ToList();
            if (answers == null || answers.Count == 0)
                throw new BankError("CS02", "No consent was answered.");
            foreach (var answer in answers)
            {
                if (!codes.Contains((string)answer["ConsentTypeCode"]) || !new[] { "Y", "N" }.Contains((string)answer["ConsentValue"]))
                    throw new BankError("CS03", "Unknown consent " + answer["ConsentTypeCode"] + " = " + answer["ConsentValue"]);
            }
            var record = Record(call, true);
            foreach (var answer in answers)
                record["Consents"][(string)answer["ConsentTypeCode"]] = (string)answer["ConsentValue"];
            record["ConsentVersion"] = (string)form["Version"];
            record["ConsentAnsweredAt"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }
    }
}
