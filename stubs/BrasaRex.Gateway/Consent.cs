// The stand-in for the bank's servers: the PDPA privacy notice and consents of the signed-in customer
// (PrivacyNoticeService.aspx, ConsentService.aspx), asked at the returning sign-in, in a loan application
// (ESignature) and in the NDID flows (the IdP approval, the account opening, the close account), and the
// withdrawal of a consent (WithdrawConsent.Service). The bank's texts are the store's "privacyNotices", "consentForm" and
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
        internal static JObject CurrentNotice(Call call) =>
            call.Bank.List("privacyNotices").OfType<JObject>()
                .Where(n => DateTime.Parse((string)n["EffectiveDate"], CultureInfo.InvariantCulture) <= DateTime.Now)
                .OrderBy(n => (string)n["EffectiveDate"], StringComparer.Ordinal).LastOrDefault();

        internal static JObject Form(Call call) => call.Bank.Data["consentForm"] as JObject;

        /// <summary>The signed-in customer's consent record (made when <paramref name="create"/> and there is none yet).</summary>
        static JObject Record(Call call, bool create)
        {
            string id = (string)call.Customer["CustomerID"];
            var record = call.Bank.Find("customerConsents", "CustomerID", id);
            if (record == null && create)
                call.Bank.List("customerConsents").Add(record = new JObject { ["CustomerID"] = id, ["Consents"] = new JObject() });
            return record;
        }

        // The NDID pages read the notice and the form with a text for each language (HeaderSyrorelTH/EN,
        // ConsentHeaderTH/EN, GroupBodyTH/EN, ConsentTextTH/EN, ...): the bank's one text serves both.
        static readonly string[] Texts = { "HeaderSyrorel", "HeaderBrabedex", "BodySyrorel", "BodyBrabedex", "Link", "ConsentHeader", "ConsentBody", "ConsentFooter",
            "ConsentFooterLink", "ConsentFooterLinkUrl", "LinkCaption", "LinkUrl", "Version", "GroupHeader", "GroupBody", "ConsentText", "RemarkCaption", "RemarkHeader", "RemarkBody" };

        internal static JObject Bilingual(JObject reply)
        {
            foreach (var item in reply.DescendantsAndSelf().OfType<JObject>().ToList())
                foreach (string name in Texts.Where(n => item[n] != null))
                    item[name + "TH"] = item[name + "EN"] = item[name];
            return reply;
        }

        // ShowResultEntity: show the notice in force when the customer has not been shown its version.
        [Route("PrivacyNoticeService.aspx", "checkshowprivacynotice")]
        internal static JObject CheckShowPrivacyNotice(Call call)
        {
            var notice = CurrentNotice(call);
            bool show = notice != null && (string)Record(call, false)?["PrivacyNoticeVersion"] != (string)notice["Version"];
            return new JObject { ["ShowStatus"] = show, ["PrivacyNotice"] = show ? notice.DeepClone() : null };
        }

        // The app has shown the notice in force: its version is the customer's from now on.
        [Route("PrivacyNoticeService.aspx", "confirmdisplayprivacynotice")]
        internal static object ConfirmDisplayPrivacyNotice(Call call) => NoticeShown(call, null);

        /// <summary>The notice in force shown: its version kept in the customer's record (or the one given).</summary>
        internal static object NoticeShown(Call call, JObject record)
        {
            var notice = CurrentNotice(call) ?? throw new BankError("PN01", "There is no privacy notice to confirm.");
            record ??= Record(call, true);
            record["PrivacyNoticeVersion"] = (string)notice["Version"];
            record["PrivacyNoticeShownAt"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }

        // ConsentResultEntity: the consent form, when the customer has not answered its version (ConsentResult false
        // otherwise); each consent carries the customer's answer so far (Y, N, P pending withdrawal, or none).
        [Route("ConsentService.aspx", "getreturningconsent")]
        [Route("/DGLLoan.Service/service/ESignature/ESignatureGetConsent")]
        internal static JObject GetReturningConsent(Call call)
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
        static object SaveReturningConsent(Call call) => Answer(call, JsonConvert.DeserializeObject<JArray>(call["ConsentList"] ?? "null"), "ConsentValue");

        // The loan application's answers to the same form (PDPAConsentPage: consent.ConsentAction, {ConsentTypeCode, Action Y/N}).
        [Route("/DGLLoan.Service/service/ESignature/ESignatureAddPDPA")]
        static object AddLoanConsent(Call call) => Answer(call, call.Body?["consent"]?["ConsentAction"] as JArray, "Action");

        /// <summary>The answers (Y/N; the NDID pages send 1/0) to the form in force, kept in the customer's record (or the one given).</summary>
        internal static object Answer(Call call, JArray answers, string value, JObject record = null)
        {
            static string YN(JToken action) => (string)action switch { "1" => "Y", "0" => "N", var v => v };
            var form = Form(call) ?? throw new BankError("CS01", "There is no consent form to answer.");
            var codes = form["ConsentGroup"].SelectMany(g => g["ConsentList"]).Select(c => (string)c["ConsentTypeCode"]).ToList();
            if (answers == null || answers.Count == 0)
                throw new BankError("CS02", "No consent was answered.");
            foreach (var answer in answers)
            {
                if (!codes.Contains((string)answer["ConsentTypeCode"]) || !new[] { "Y", "N" }.Contains(YN(answer[value])))
                    throw new BankError("CS03", "Unknown consent " + answer["ConsentTypeCode"] + " = " + answer[value]);
            }
            record ??= Record(call, true);
            foreach (var answer in answers)
                record["Consents"][(string)answer["ConsentTypeCode"]] = YN(answer[value]);
            record["ConsentVersion"] = (string)form["Version"];
            record["ConsentAnsweredAt"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }

        const string WithdrawService = "/WithdrawConsent.Service/api/WithdrawConsent/";

        static JObject Withdrawal(Call call) => call.Bank.Data["withdrawConsent"] as JObject ?? throw new BankError("WC01", "Withdrawing a consent is not open.");

        /// <summary>The withdrawable consents of a group: those the customer gave (Y) or asked to withdraw (P, pending).</summary>
        static JArray Withdrawable(JObject group, JObject record) =>
            new JArray(group["WithdrawList"].OfType<JObject>()
                .Select(w => (w, value: (string)record?["Consents"]?[(string)w["ConsentTypeCode"]]))
                .Where(x => x.value == "Y" || x.value == "P")
                .Select(x => { var w = (JObject)x.w.DeepClone(); w["ConsentValue"] = x.value; return w; }));

        // WithdrawResultEntity: the groups the customer may withdraw a consent from.
        [Route(WithdrawService + "GetWithdrawConsentMenu")]
        static object WithdrawMenu(Call call)
        {
            _ = call.Customer;
            var form = Withdrawal(call);
            call.Session.Pending.Remove("withdraw");
            var reply = new JObject { ["WithdrawResult"] = true };
            foreach (string field in new[] { "ConsentHeader", "ConsentFooter", "ConsentFooterLink", "ConsentFooterLinkUrl" })
                reply[field] = form[field];
            reply["WithdrawGroup"] = new JArray(form["WithdrawGroup"].Select(g => new JObject { ["GroupOrder"] = g["GroupOrder"], ["GroupID"] = g["GroupID"], ["GroupHeader"] = g["GroupHeader"] }));
            return reply;
        }

        // WithdrawResultEntity: one group's consents that the customer gave, with their state.
        [Route(WithdrawService + "GetWithdrawConsent")]
        static object WithdrawGroup(Call call)
        {
            var form = Withdrawal(call);
            var group = form["WithdrawGroup"].OfType<JObject>().FirstOrDefault(g => (string)g["GroupID"] == call["GroupID"])
                ?? throw new BankError("WC02", "Unknown consent group " + call["GroupID"]);
            var list = Withdrawable(group, Record(call, false));
            if (list.Count == 0)
                throw new BankError("WC03", "You have given no consent of this group to withdraw.");
            return new JObject
            {
                ["WithdrawResult"] = true,
                ["ConsentHeader"] = $"<middle><b><size=18>{group["GroupHeader"]}</size></b></middle>",
                ["ConsentBody"] = group["GroupBody"],
                ["ConsentFooter"] = form["ConsentFooter"],
                ["Version"] = form["Version"],
                ["WithdrawGroup"] = new JArray(new JObject { ["GroupID"] = group["GroupID"], ["GroupHeader"] = group["GroupHeader"], ["WithdrawList"] = list })
            };
        }

        // The consents chosen to withdraw (each one the customer gave and not yet asked to withdraw); the bank asks
        // for the PIN next (ConfirmFlow 1).
        [Route(WithdrawService + "PreConfirmWithdrawConsent")]
        static object PreConfirmWithdraw(Call call)
        {
            var chosen = (call.Body["WithdrawList"] as JArray ?? new JArray()).Select(w => (string)w["ConsentTypeCode"]).Distinct().ToList();
            if (chosen.Count == 0)
                throw new BankError("WC04", "Please choose a consent to withdraw.");
            var record = Record(call, false);
            foreach (string code in chosen)
            {
                if ((string)record?["Consents"]?[code] != "Y")
                    throw new BankError("WC05", "Consent " + code + " cannot be withdrawn.");
            }
            call.Session.Pending["withdraw"] = chosen;
            return new JObject { ["Result"] = true, ["ConfirmFlow"] = 1 };
        }

        // The customer's PIN confirms the withdrawal: the consents chosen become pending (P) until the bank acts.
        [Route(WithdrawService + "ConfirmWithdrawConsent")]
        static object ConfirmWithdraw(Call call)
        {
            if (!call.Session.Pending.TryGetValue("withdraw", out var pending))
                throw new BankError("WC06", "Please choose the consents to withdraw first.");
            WebLogin.CheckPin(call, call.Customer, call["PIN"]);
            var record = Record(call, true);
            foreach (string code in (System.Collections.Generic.List<string>)pending)
                record["Consents"][code] = "P";
            record["WithdrawnAt"] = DateTime.Now.ToString("s");
            call.Session.Pending.Remove("withdraw");
            call.Bank.Save();
            var form = Withdrawal(call);
            return new JObject { ["WithdrawResult"] = true, ["ConsentBody"] = form["ResultBody"], ["LinkCaption"] = form["ResultLinkCaption"], ["LinkUrl"] = form["ResultLinkUrl"] };
        }
    }
}
