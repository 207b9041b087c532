// The stand-in for the bank's servers: identity. A partner's request that the bank confirm who the customer is
// (D4V.Service, deep link d4v.verify), the partners' identity checks through the DVP service (deep link
// dalviro-ndid://dvp and push type 23: terms, consent, the customer's data reviewed, confirmed with the PIN or,
// where the partner asks for a face, the face-liveness camera), and the bank as NDID identity provider (the
// requests that relying parties sent for the customer, approved or refused with the PIN; the lists that name
// the codes of the customer's data, NDID CommonService GetLOV).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Identity
    {
        const string D4VUA = "/D4V.Service/UA/Mobile/", D4V = "/D4V.Service/api/Mobile/";

        // D4VStatus (006 DTO/EcrmEnum.cs).
        enum D4VStatus { Pending = 0, Success = 1, Unsuccess = 2, Expired = 3 }

        static JObject D4VRequest(Call call, string token)
        {
            var request = call.Bank.Find("d4vRequests", "TokenId", token);
            if (request == null)
                throw new BankError("M0801", "This verification request was not found. Please start again from the partner's app.");
            if ((string)request["Status"] != "Pending")
                throw new BankError("M0802", "This verification request has already been " + ((string)request["Status"] == "Success" ? "verified." : (string)request["Status"] == "Expired" ? "closed: it expired." : "refused."));
            return request;
        }

        static JObject D4VEntity(Call call, JObject request)
        {
            var partner = call.Bank.Find("partnerMerchants", "MerchantID", (string)request["MerchantID"]);
            return new JObject
            {
                ["PartnerImageUrl"] = partner?["ShopImageUrl"],
                ["callBackAppPartner"] = partner?["CallBackUrl"],
                ["BillerNameEng"] = partner?["NameEN"],
                ["BillerNameThai"] = partner?["NameTH"],
                ["BtnBillerEng"] = partner?["ButtonEN"],
                ["BtnBillerThai"] = partner?["ButtonTH"],
                ["VerifyStatus"] = (int)Enum.Parse<D4VStatus>((string)request["Status"])
            };
        }

        // The partner's request, before sign-in: who asks.
        [Route(D4VUA + "RetrieveVerifyAsync")]
        static object D4VRetrieve(Call call) => D4VEntity(call, D4VRequest(call, call["tokenId"]));

        // The signed-in customer confirms: the request is verified for the customer (a request made out for
        // another customer is refused).
        [Route(D4V + "VerifyD4VAsync")]
        static object D4VVerify(Call call)
        {
            var customer = call.Customer;
            var request = D4VRequest(call, call["tokenId"]);
            if (request["CitizenID"] != null && (string)request["CitizenID"] != (string)customer["CitizenID"])
            {
                request["Status"] = "Unsuccess";
                call.Bank.Save();
                throw new BankError("M0803", "This verification request was made for another customer.");
            }
            request["Status"] = "Success";
            request["CustomerID"] = customer["CustomerID"];
            request["Date"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return D4VEntity(call, request);
        }

        // ---- DVP: a partner's identity check through the bank (deep link dalviro-ndid://dvp, push type 23) ----

        const string Dvp = "/DeepLink.Service/Service/DVPService/";

        static JObject DvpRequest(Call call)
        {
            var request = call.Bank.Find("dvpRequests", "Token", call["Token"]);
            if (request == null)
                throw new BankError("M0811", "This identity request was not found. Please start again from the partner's app.");
            if ((string)request["Status"] is not ("Pending" or "Consented" or "Reviewed" or "PinVerified"))
                throw new BankError("M0812", "This identity request has already been " + ((string)request["Status"]).ToLowerInvariant() + ".");
            return request;
        }

        static void Status(Call call, JObject request, string status)
        {
            request["Status"] = status;
            request["CustomerID"] = call.Customer["CustomerID"];
            request["Date"] = DateTime.Now.ToString("s");
            call.Bank.Save();
        }

        // Whether the DVP terms are still to be accepted (Result true, with the partner's code: KB001 has terms of
        // its own).
        [Route(Dvp + "CheckAcceptTerm")]
        static object DvpCheckTerms(Call call)
        {
            var customer = call.Customer;
            var request = DvpRequest(call);
            bool accepted = call.Bank.List("partnerConsents").OfType<JObject>().Any(c => (string)c["CustomerID"] == (string)customer["CustomerID"] && (string)c["Partner"] == "DVP");
            return new { Result = !accepted, ResultValue = (string)request["PartnerCode"] };
        }

        [Route(Dvp + "AcceptTerm")]
        static object DvpAcceptTerms(Call call)
        {
            var customer = call.Customer;
            var request = DvpRequest(call);
            if (call.Body?["ConsentDVP"]?.Value<bool>() == true)
                Partners.Accept(call, (string)customer["CustomerID"], "DVP", (string)call.Bank.Find("partnerTerms", "Partner", "DVP")?["Version"]);
            else
                Status(call, request, "Declined");
            return new { Result = true };
        }

        // Who asks, what for, and the customer the data is about.
        [Route(Dvp + "CheckValidToken")]
        static object DvpRequestData(Call call)
        {
            var customer = call.Customer;
            var request = DvpRequest(call);
            return new JObject
            {
                ["DVPFullName"] = $"{customer["TitleEN"]} {customer["FirstNameEN"]} {customer["LastNameEN"]}",
                ["DVPCitizenID"] = customer["CitizenID"],
                ["DVPDateTime"] = request["RequestedAt"],
                ["DVPServiceDetail"] = request["ServiceDetail"],
                ["DVPPartnerName"] = request["PartnerName"],
                ["DVPPartnerMessage"] = request["PartnerMessage"],
                ["DVPPartnerID"] = request["PartnerCode"]
            };
        }

        // The customer's consent (ACCEPT or REJECT); an accepted request shows the data the partner will get.
        [Route(Dvp + "UpdateConsentStatus")]
        static object DvpConsent(Call call)
        {
            var customer = call.Customer;
            var request = DvpRequest(call);
            string consent = call["ConsentStatus"];
            if (consent is not ("ACCEPT" or "REJECT"))
                throw new BankError("M0813", "Please accept or reject the request.");
            request["Consent"] = consent;
            Status(call, request, "Consented");
            if (consent == "REJECT")
                return new { IsReviewDataFlag = false };
            var account = Accounts.Own(call).FirstOrDefault();
            return new JObject
            {
                ["IsReviewDataFlag"] = true,
                ["AccountNo"] = account?["AccountNo"],
                ["FullName"] = $"{customer["TitleEN"]} {customer["FirstNameEN"]} {customer["LastNameEN"]}",
                ["DateOfBirth"] = customer["DOB"],
                ["IDNumber"] = customer["CitizenID"],
                ["Nationality"] = customer["Nationality"] ?? "THAI",
                ["PhoneNumber"] = customer["MobileNo"],
                ["RegisteredAddress"] = customer["Address"],
                ["ContactAddress"] = customer["Address"]
            };
        }

        // The reviewed data confirmed (or not): the next step is what the partner asked for, the PIN ("1"),
        // the face ("2") or both ("3"); a rejected request goes straight to the answer ("0").
        [Route(Dvp + "ConfirmReviewData")]
        static object DvpReview(Call call)
        {
            var request = DvpRequest(call);
            if (call.Body?["IsConfirm"]?.Type != Newtonsoft.Json.Linq.JTokenType.Boolean || !(bool)call.Body["IsConfirm"])
            {
                Status(call, request, "DataIncorrect");
                return new { Result = false };
            }
            Status(call, request, "Reviewed");
            string next = (string)request["Consent"] == "REJECT" ? "0" : (string)request["Level"] switch { "FACE" => "2", "PIN+FACE" => "3", _ => "1" };
            return new { Result = true, ResultID = next };
        }

        [Route(Dvp + "VerifyPIN")]
        static object DvpPin(Call call)
        {
            var customer = call.Customer;
            var request = DvpRequest(call);
            Login.CheckPin(call, customer, call["PIN"]);
            Status(call, request, "PinVerified");
            return new { Result = true };
        }

        // The answer goes to the partner: the data when the customer accepted and proved who they are, else
        // the refusal. ResultID 0010 is an accepted request; ResultValue the partner's return address.
        [Route(Dvp + "SendData")]
        static object DvpSend(Call call)
        {
            var request = DvpRequest(call);
            var partner = call.Bank.Find("partnerMerchants", "MerchantID", (string)request["MerchantID"]);
            bool accepted = (string)request["Consent"] == "ACCEPT";
            // A partner that asks for the face gets the data only after the face-liveness check (FaceCompareImage),
            // which needs the phone's camera.
            string proof = (string)request["Level"] is "FACE" or "PIN+FACE" ? "FaceVerified" : "PinVerified";
            if (accepted && (string)request["Status"] != proof)
                throw new BankError("M0814", "Please confirm your identity first.");
            Status(call, request, accepted ? "Sent" : "Rejected");
            return new { Result = true, ResultID = accepted ? "0010" : "0020", ResultValue = (string)partner?["CallBackUrl"] };
        }

        // ---- NDID identity provider: relying parties' requests for the customer (menu 35, push types 7/37) ----

        const string Ndid = "/NDID.Service/services/NDIDService/";

        /// <summary>The customer's NDID identity at the bank (IAL and its level), or M0612 when not enrolled.</summary>
        static JObject NdidIdentity(Call call)
        {
            var identity = call.Bank.Find("ndidIdentities", "CustomerID", (string)call.Customer["CustomerID"]);
            return identity ?? throw new BankError("M0612", "You have not verified your identity with the bank for NDID yet. Please visit a branch.");
        }

        static System.Collections.Generic.IEnumerable<JObject> IdpRequests(Call call, string status) =>
            call.Bank.List("idpRequests").OfType<JObject>().Where(r => (string)r["CustomerID"] == (string)call.Customer["CustomerID"]
                && (status == null || (string)r["Status"] == status));

        static JObject IdpRequest(Call call, string referenceNo)
        {
            var request = IdpRequests(call, null).FirstOrDefault(r => (string)r["ReferenceNo"] == referenceNo);
            if (request == null)
                throw new BankError("M0751", "This identity request was not found.");
            if ((string)request["Status"] != "pending")
                throw new BankError("M0752", "This identity request has already been " + ((string)request["Status"] == "completed" ? "approved." : "refused or has expired."));
            return request;
        }

        // The customer's NDID level (ResultValue 1-4 for the menu's wording).
        [Route(Ndid + "CheckIALLevel")]
        static object IalLevel(Call call) => new { Result = true, ResultValue = (string)NdidIdentity(call)["Level"] };

        [Route(Ndid + "RequestStatusCount")]
        static object IdpCount(Call call) => new { Result = true, ResultValue = IdpRequests(call, "pending").Count().ToString() };

        // The pending list may be opened when the customer's IAL is at least 2.3 (else the uplift page).
        [Route(Ndid + "CheckApproveIDPMenu")]
        static object IdpMenu(Call call) => new { Result = (double)NdidIdentity(call)["IAL"] >= 2.3 };

        [Route(Ndid + "RequestStatusListV5")]
        static object IdpList(Call call)
        {
            var customer = call.Customer;
            double ial = (double)NdidIdentity(call)["IAL"];
            var list = IdpRequests(call, call["status"]).OrderByDescending(r => (string)r["RequestedAt"]).Select(r => new JObject
            {
                ["BankCode"] = r["RPCode"],
                ["BankName"] = r["RPName"],
                ["request_identifier"] = customer["CitizenID"],
                ["customer_ial"] = ial,
                ["request_name"] = $"{customer["TitleEN"]} {customer["FirstNameEN"]} {customer["LastNameEN"]}",
                ["request_message"] = r["Message"],
                ["request_ial"] = r["IAL"],
                ["request_aAl"] = r["AAL"],
                ["reference_number"] = r["ReferenceNo"],
                ["Objective"] = r["Objective"],
                ["RequestDate"] = r["RequestedAt"],
                ["ServiceMessageList"] = r["Services"]?.DeepClone() ?? new JArray(),
                ["DataCustInfo"] = new JObject
                {
                    ["TitleEN"] = customer["TitleEN"], ["FirstNameEN"] = customer["FirstNameEN"], ["LastNameEN"] = customer["LastNameEN"],
                    ["TitleTH"] = customer["TitleTH"], ["FirstNameTH"] = customer["FirstNameTH"], ["LastNameTH"] = customer["LastNameTH"],
                    ["CitizenID"] = customer["CitizenID"], ["DOB"] = customer["DOB"], ["MobileNo"] = customer["MobileNo"],
                    ["Nationality"] = customer["Nationality"] ?? "THAI", ["IDCardAddressFull"] = customer["Address"], ["ContactAddressFull"] = customer["Address"]
                }
            });
            return new JObject { ["Result"] = new JArray(list) };
        }

        /// <summary>Whether the customer may answer the request: Result false with ResultValue 1 when the request
        /// asks for a higher IAL than the customer has (the uplift suggestion).</summary>
        static object IdpCheck(Call call, string referenceNo)
        {
            double ial = (double)NdidIdentity(call)["IAL"];
            var request = IdpRequest(call, referenceNo);
            return (double)request["IAL"] > ial ? new { Result = false, ResultValue = "1" } : new { Result = false, ResultValue = "0" };
        }

        [Route(Ndid + "SelectApproveIDP")]
        static object IdpSelect(Call call) => IdpCheck(call, call["idpRefNo"]);

        [Route(Ndid + "CheckAcceptTermPushNotiV5")]
        static object IdpFromPush(Call call) => IdpCheck(call, call["idpRefNo"]);

        // The lists whose codes the request's data shows by name (gender, marital status, occupation, income), from
        // the store's "kycLists".
        [Route("/NDID.Service/UA/CommonService/GetLOV")]
        static object Lov(Call call)
        {
            string list = call["lovType"] switch
            {
                "GENDER" => "Gender", "MARITAL_STATUS" or "MARITAL_STATUS_RM" => "MaritalStatus", "OCCUPATION" => "Occupation",
                "INCOME" => "Income", "SOURCE_OF_DEPOSITE" => "SourceOfDeposit", "OPEN_OBJECTIVE" => "OpenObjective", _ => ""
            };
            var values = (call.Bank.Data["kycLists"]?[list] as JArray ?? new JArray()).OfType<JObject>().Select((v, i) => new JObject
            {
                ["ListOfValueType"] = call["lovType"], ["ListOfValueID"] = v["ID"], ["ListOfValueOrder"] = i + 1,
                ["ListOfValueNameEN"] = v["NameEN"], ["ListOfValueNameTH"] = v["NameTH"]
            });
            return new JObject { ["ListOfValues"] = new JArray(values) };
        }

        // The IdP and D-Statement terms pages tell the bank, on each appearance, that the signed-in customer is at
        // the consent step: the app reads nothing back.
        [Route("SessionThreadService.aspx", "updatebeforconsent")]
        static object BeforeConsent(Call call) { _ = call.Customer; return new { Result = true }; }

        // The privacy notice and the consent form the IdP flow (and the e-Saving opening) shows first: those in force
        // that the customer has not seen or answered (Consent.cs, as at the returning sign-in).
        [Route(Ndid + "GetPrivacyNoticePDPA")]
        static object IdpPrivacyNotice(Call call) => Consent.Bilingual(Consent.CheckShowPrivacyNotice(call));

        [Route(Ndid + "GetConsentPDPA")]
        static object IdpConsent(Call call) => Consent.Bilingual(Consent.GetReturningConsent(call));

        // The consent page's answers (ConsentAction: {ConsentTypeCode, Action 1/0}), kept in the customer's record.
        [Route(Ndid + "SaveConsentPDPA")]
        static object IdpSaveConsent(Call call) => Consent.Answer(call, call.Body?["ConsentAction"] as JArray, "Action");

        // The customer's answer (accept or denied) to the request, kept until it is confirmed with the PIN.
        [Route(Ndid + "AcceptConsentIDPV5")]
        static object IdpAnswer(Call call)
        {
            var request = IdpRequest(call, call["termsVersion"]);
            if (call["status"] is not ("accept" or "denied"))
                throw new BankError("M0753", "Please accept or refuse the request.");
            request["Answer"] = call["status"];
            call.Bank.Save();
            return new { Result = true };
        }

        // The answer is confirmed with the customer's PIN (ConfirmFlow 1).
        [Route(Ndid + "IDPRequestOTPV5")]
        static object IdpConfirmStep(Call call)
        {
            var request = IdpRequest(call, call["idpReferenceNo"]);
            if (request["Answer"] == null)
                throw new BankError("M0753", "Please accept or refuse the request.");
            return new { Result = true, ConfirmFlow = 1, ResultID = (string)request["ReferenceNo"] };
        }

        [Route(Ndid + "CheckLogin")]
        static object IdpLoginCheck(Call call) { _ = call.Customer; return new { Result = true, ConfirmFlow = 1 }; }

        [Route(Ndid + "IDPVerifyOTPV5")]
        static object IdpPin(Call call)
        {
            var customer = call.Customer;
            var request = IdpRequest(call, call["idpReferenceNo"]);
            Login.CheckPin(call, customer, call["otpPassword"]);
            request["PinVerified"] = true;
            call.Bank.Save();
            return new { Result = true };
        }

        // The answer goes to NDID: approved (completed) or refused (rejected). An approval at AAL 2.2 needs the
        // face check (CompareImageV5, the phone's camera) besides the PIN.
        [Route(Ndid + "UpdateStatus")]
        static object IdpUpdate(Call call)
        {
            var request = IdpRequest(call, call["refNo"]);
            string answer = call["statusPage"];
            if (answer != (string)request["Answer"])
                throw new BankError("M0753", "Please accept or refuse the request.");
            if (request["PinVerified"]?.Value<bool>() != true || (answer == "accept" && (double)request["AAL"] >= 2.2 && request["FaceVerified"]?.Value<bool>() != true))
                throw new BankError("M0755", "Please confirm your identity first.");
            request["Status"] = answer == "accept" ? "completed" : "rejected";
            request["AnsweredAt"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return new { Result = true };
        }
    }
}
