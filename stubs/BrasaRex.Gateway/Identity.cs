// The stand-in for the bank's servers: identity. A partner's request that the bank confirm who the customer is
// (D4V.Service, deep link d4v.verify), the partners' identity checks through the DVP service (deep link
// dalviro-ndid://dvp and push type 23: terms, consent, the customer's data reviewed, confirmed with the PIN or,
// where the partner asks for a face, the face-liveness camera), and the bank as NDID identity provider (the
// requests that relying parties sent for the customer, approved or refused with the PIN).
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
    }
}
