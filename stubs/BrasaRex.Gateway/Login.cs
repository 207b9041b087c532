// The stand-in for the bank's servers: sign-in. The customer id and password sign-in (Login.aspx AuthenUserNew,
// PASS), the new-device steps that bind a device to the customer (terms, identity check, OTP, the customer's PIN),
// the returning PIN sign-in on a bound device (a new dynamic token, the binding's Token, when the app asks for one)
// and the fingerprint sign-in (AuthenUserSignature, BIO): the device's signature checked against the public key
// that the device registered (Settings' SetUpTouchID, or a PIN sign-in that updates it); sign-out.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Login
    {
        const string AuthenAuthorize = "/Register.Service/UA/AuthenAuthorize/";
        const int PinTries = 3;

        /// <summary>The customer id as the app keeps it on a bound device: MD5 of the upper-case id, in hex.</summary>
        internal static string CustMd5(string customerId) =>
            Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(customerId.ToUpperInvariant())));

        static JObject ByMd5(Call call, string md5) =>
            call.Bank.List("customers").OfType<JObject>().FirstOrDefault(c => CustMd5((string)c["CustomerID"]) == md5);

        [Route("Login.aspx", "AuthenUserNew")]
        [Route("Login.aspx", "AuthenUserSignature")]
        static object AuthenUser(Call call)
        {
            JObject customer, device;
            string token = null;
            if (call["logintype"] == "PASS")
            {
                customer = call.Bank.Customer(call["custmd5"]?.Trim());
                if (customer == null || customer["MobileBanking"]?.Value<bool>() != true || (string)customer["Password"] != call["password"])
                    throw new BankError("M0001", "The customer ID or password is incorrect.");
            }
            else
            {
                customer = ByMd5(call, call["custmd5"]);
                device = customer?["Devices"]?.OfType<JObject>().FirstOrDefault(d => (string)d["Guid"] == call["mydeviceguid"]);
                if (device == null)
                    throw new BankError("M0298", "This device is no longer registered for mobile banking. Please sign in again.");
                if (call["logintype"] == "BIO")
                    CheckSignature(device, call);
                else
                    CheckPin(call, customer, call["password"]);
                if (call["isUpdatePersonalAuth"] == "True")
                    device["PublicKey"] = call["PersonalAuth"];
                if (call["isUpdateDynamicToken"] == "True")
                    device["Token"] = token = Gateway.RandomText(32);
                call.Bank.Save();
            }
            call.Session.CustomerId = (string)customer["CustomerID"];
            Partners.AcceptParkedTerms(call, (string)customer["CustomerID"]);
            call.Session.Pending.Clear();
            if (call["logintype"] == "PASS")
                call.Session.Pending["passwordSignIn"] = DateTime.Now;   // a new device's sign-in, until the device is bound
            return new { Result = true, UserType = (int?)customer["UserType"] ?? 7, DynamicToken = token };
        }

        /// <summary>A fingerprint sign-in: the device's dynamic token, and its signature of the data it sent (SHA-512 with
        /// RSA) made with the key pair whose public key the device registered.</summary>
        static void CheckSignature(JObject device, Call call)
        {
            string key = (string)device["PublicKey"];
            if (string.IsNullOrEmpty(key) || (string)device["Token"] != call["dynamictoken"])
                throw new BankError("M0290", "Fingerprint sign-in is not set up on this device. Please sign in with your PIN.");
            using var rsa = RSA.Create();
            bool valid;
            try
            {
                rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(key), out _);
                valid = rsa.VerifyData(Convert.FromBase64String(call["signatureData"] ?? ""), Convert.FromBase64String(call["signature"] ?? ""), HashAlgorithmName.SHA512, RSASignaturePadding.Pkcs1);
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException)
            {
                valid = false;
            }
            if (!valid)
                throw new BankError("M0291", "The fingerprint could not be verified. Please sign in with your PIN.");
        }

        /// <summary>The customer's PIN; three wrong ones in a row lock it (the app then offers its forgot-PIN steps).</summary>
        internal static void CheckPin(Call call, JObject customer, string pin)
        {
            int errors = (int?)customer["PinErrors"] ?? 0;
            if (errors >= PinTries)
                throw new BankError("M0003", "Your PIN is locked. Please reset your PIN.");
            if ((string)customer["PIN"] != pin)
            {
                customer["PinErrors"] = ++errors;
                call.Bank.Save();
                throw errors >= PinTries ? new BankError("M0003", "Your PIN is locked. Please reset your PIN.")
                    : new BankError("M0002", $"The PIN is incorrect ({PinTries - errors} tries left).");
            }
            if (errors > 0)
            {
                customer["PinErrors"] = 0;
                call.Bank.Save();
            }
        }

        // Sign-out: the session's sign-in ends (the web gateway's logout page, then the landing-page service's).
        [Route("/pkmslogout")]
        static object LogOut(Call call)
        {
            if (call.Session != null)
                call.Session.CustomerId = null;
            return "HPMMM0255W: you have signed out.";
        }

        [Route("LandingPageService.aspx", "logout")]
        static object LandingLogOut(Call call)
        {
            if (call.Session != null)
                call.Session.CustomerId = null;
            return new { Result = true };
        }

        // The terms and conditions of each subtype (TermandConditionsPage asks by subtype number).
        [Route("RegisterService.aspx", "getcontenttermandcond")]
        static object Terms(Call call)
        {
            var terms = call.Bank.Find("terms", "SubType", call["subtype"]) ?? call.Bank.Find("terms", "SubType", "default");
            return new { SubType = call["subtype"], Version = (string)terms["Version"], KMAHTMLPathEN = (string)terms["PathEN"], KMAHTMLPathTH = (string)terms["PathTH"],
                HTMLPathEN = (string)terms["PathEN"], HTMLPathTH = (string)terms["PathTH"] };
        }

        // The terms' page itself (the address getcontenttermandcond gives), or a partner's (the address its terms give),
        // "~/" being the bank's Main.Service, as the app's web view loads it.
        [Route("Terms_EN.html")]
        [Route("Terms_TH.html")]
        [Route("MakeAPay_EN.html")]
        [Route("MakeAPay_TH.html")]
        [Route("COOP_EN.html")]
        [Route("COOP_TH.html")]
        [Route("DirectPay_EN.html")]
        [Route("DirectPay_TH.html")]
        [Route("DVP_EN.html")]
        [Route("DVP_TH.html")]
        [Route("FacebookPay_EN.html")]
        [Route("FacebookPay_TH.html")]
        [Route("Crosssell_EN.html")]
        [Route("Crosssell_TH.html")]
        [Route("CreditScoring_EN.html")]
        [Route("CreditScoring_TH.html")]
        [Route("InterestFees_EN.html")]
        [Route("InterestFees_TH.html")]
        [Route("ESignature_EN.html")]
        [Route("ESignature_TH.html")]
        [Route("Insurance_EN.html")]
        [Route("Insurance_TH.html")]
        [Route("ApplyLoan_EN.html")]
        [Route("ApplyLoan_TH.html")]
        [Route("LoanInterestFees_EN.html")]
        [Route("LoanInterestFees_TH.html")]
        [Route("LoanCreditScoring_EN.html")]
        [Route("LoanCreditScoring_TH.html")]
        static object TermsPage(Call call) =>
            (string)call.Bank.List("terms").Concat(call.Bank.List("partnerTerms")).OfType<JObject>()
                .FirstOrDefault(t => call.Path.EndsWith(((string)t["PathEN"]).TrimStart('~')) || call.Path.EndsWith(((string)t["PathTH"]).TrimStart('~')))?["Html"]
                ?? throw new BankError("9999", "No such page: " + call.Path);

        // The mobile operator's number check (GetMSISDN), which the app makes with no session: the operator names the
        // phone's number, here the mobile in the store of the customer whose new-device sign-in is the newest (the
        // phone that asks); before any sign-in (the new-device terms of a partner's deep link) it names none, as on a
        // network that gives no number. The app sends it on with the accepted terms.
        [Route("GetMSISDN.aspx", "checkmsisdnurl")]
        static object CheckMsisdn(Call call)
        {
            var signIn = call.Gateway.Sessions.Where(s => s.Pending.ContainsKey("passwordSignIn"))
                .OrderByDescending(s => (DateTime)s.Pending["passwordSignIn"]).FirstOrDefault();
            string mobile = (string)call.Bank.Customer(signIn?.CustomerId)?["MobileNo"];
            return new { Result = true, ResultID = string.IsNullOrEmpty(mobile) ? null : "66" + mobile.Substring(1) };
        }

        // The new-device terms: the version accepted is kept for the session's sign-in.
        [Route("/Register.Service/UA/Register/AcceptTermAndCond")]
        static object AcceptTerms(Call call)
        {
            if (string.IsNullOrEmpty(call["Version"]))
                throw new BankError("M0010", "Please read the terms and conditions.");
            call.Session.Pending["terms"] = call["Version"];
            return new { Result = true };
        }

        // The new device's identity check: an account (or card) of the customer's and the citizen id; the
        // OTP goes to the customer's mobile.
        [Route(AuthenAuthorize + "VerifyUserStatusForNewDevice")]
        static object VerifyNewDevice(Call call)
        {
            var account = call.Bank.Account(call["AccInfo"]);
            var customer = account == null ? null : call.Bank.Customer((string)account["CustomerID"]);
            if (customer == null || (string)customer["CitizenID"] != call["CitizenID"])
                throw new BankError("M0011", "The account number or citizen ID is incorrect.");
            if (customer["MobileBanking"]?.Value<bool>() != true)
                throw new BankError("M0012", "This customer has no mobile banking yet. Please register.");
            if (call.Session.CustomerId != null && call.Session.CustomerId != (string)customer["CustomerID"])
                throw new BankError("M0011", "The account number or citizen ID is incorrect.");
            call.Session.Pending["newDevice"] = (string)customer["CustomerID"];
            string mobile = (string)customer["MobileNo"];
            return new
            {
                UserType = (int?)customer["UserType"] ?? 7,
                UserStatus = true,
                AccInfo = call["AccInfo"],
                CitizenID = call["CitizenID"],
                MobileNo = mobile,
                OTPRefNo = call.SendOtp(mobile)
            };
        }

        [Route(AuthenAuthorize + "CheckOTP")]
        static object CheckOtp(Call call)
        {
            var otp = call.Body["OTP"] as JArray;
            if (otp == null || otp.Count < 2 || !call.CheckOtp((string)otp[0], (string)otp[1]))
                throw new BankError("M0004", "The OTP is incorrect.");
            call.Session.Pending["otp"] = true;
            return new { Result = true };
        }

        // The last new-device step: the customer's own PIN binds this device (a new guid and token; a device
        // bound before is no longer).
        [Route(AuthenAuthorize + "CheckPinNewDevice")]
        static object CheckPinNewDevice(Call call)
        {
            if (!call.Session.Pending.TryGetValue("newDevice", out var id) || !call.Session.Pending.ContainsKey("otp"))
                throw new BankError("M0013", "Please verify your identity first.");
            var customer = call.Bank.Customer((string)id);
            CheckPin(call, customer, call["PIN"]);
            var device = new JObject { ["Guid"] = Guid.NewGuid().ToString(), ["Token"] = Gateway.RandomText(32), ["BoundAt"] = DateTime.Now.ToString("s") };
            customer["Devices"] = new JArray(device);
            call.Bank.Save();
            Partners.AcceptParkedTerms(call, (string)customer["CustomerID"]);
            call.Session.Pending.Clear();
            return new
            {
                Result = true,
                Guid = (string)device["Guid"],
                Token = (string)device["Token"],
                CustID = (string)customer["CustomerID"],
                CustMD5 = CustMd5((string)customer["CustomerID"])
            };
        }
    }
}
