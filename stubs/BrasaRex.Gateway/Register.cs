// The stand-in for the bank's servers: registering for mobile banking (Register.Service UA/Register: the privacy
// notice and consent of a new user, the identity check by debit card, OTP, the accounts, the new PIN that binds
// this device), forgot PIN (UA/AuthenAuthorize: identity by citizen id and birth date, then by debit card, OTP,
// a new PIN) and the temporary PIN (requested with account, citizen id and birth date; sent by SMS; verified,
// then OTP and a new PIN; or, as the temporary password, verified, then the account's passbook number and a
// new PIN). The cards that prove a customer's identity are the store's "debitCards" (CardNo, AccountNo,
// CustomerID, ATMPIN). The OTP check between is Login.cs's (AuthenAuthorize CheckOTP).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Register
    {
        const string UaRegister = "/Register.Service/UA/Register/";
        const string AuthenAuthorize = "/Register.Service/UA/AuthenAuthorize/";
        const int CasaUser = 7;   // RegisterType.CASA: a customer with a savings/current account and its debit card

        static string Digits(string text) => new string((text ?? "").Where(char.IsLetterOrDigit).ToArray());

        /// <summary>The store's birth date (yyyy-MM-dd) as the app sends it (yyyyMMdd).</summary>
        static string BirthDate(JObject customer) =>
            DateTime.ParseExact((string)customer["DOB"], "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("yyyyMMdd", CultureInfo.InvariantCulture);

        /// <summary>
        /// The customer whose debit card, its ATM PIN, the card's account, citizen id and birth date the app sent
        /// (RegisterInfoEntity); the bank's error otherwise.
        /// </summary>
        static JObject ByDebitCard(Call call, JToken info)
        {
            if (info == null || string.IsNullOrEmpty((string)info["CardNo"]))
                throw new BankError("M0021", "Please enter your debit card details.");
            var card = call.Bank.Find("debitCards", "CardNo", Digits((string)info["CardNo"]));
            var customer = card == null ? null : call.Bank.Customer((string)card["CustomerID"]);
            if (customer == null || (string)card["ATMPIN"] != (string)info["ATMPIN"] || (string)card["AccountNo"] != Digits((string)info["AccountNo"])
                || (string)customer["CitizenID"] != Digits((string)info["CitizenID"]) || BirthDate(customer) != (string)info["DateOfBirth"])
                throw new BankError("M0022", "The card, ATM PIN, account, citizen ID or date of birth does not match the bank's records.");
            if ((string)card["Status"] != "Active")
                throw new BankError("M0023", "This debit card cannot be used. Please contact the bank.");
            return customer;
        }

        /// <summary>The device binding that a new PIN makes (as Login.cs's new-device PIN does): a new guid and token.</summary>
        static JObject Bind(Call call, JObject customer, string pin)
        {
            if (string.IsNullOrEmpty(pin) || pin.Length != 6 || !pin.All(char.IsDigit))
                throw new BankError("M0024", "The PIN must be 6 digits.");
            var device = new JObject { ["Guid"] = Guid.NewGuid().ToString(), ["Token"] = Gateway.RandomText(32), ["BoundAt"] = DateTime.Now.ToString("s") };
            customer["PIN"] = pin;
            customer["PinErrors"] = 0;
            customer["Devices"] = new JArray(device);
            string id = (string)customer["CustomerID"];
            return new JObject { ["Result"] = true, ["Guid"] = device["Guid"], ["Token"] = device["Token"], ["CustID"] = id, ["CustMD5"] = Login.CustMd5(id) };
        }

        static string Pending(Call call, string key, string message) =>
            call.Session.Pending.TryGetValue(key, out var value) ? (string)value : throw new BankError("M0025", message);

        // ---- Registration -----------------------------------------------------------------------------------

        // The privacy notice a new user is shown (PrivacyNoticeEntity).
        [Route(UaRegister + "GetRegisterPrivacyNotice")]
        static object RegisterPrivacyNotice(Call call)
        {
            var notice = call.Bank.List("privacyNotices").OfType<JObject>()
                .Where(n => DateTime.Parse((string)n["EffectiveDate"], CultureInfo.InvariantCulture) <= DateTime.Now)
                .OrderBy(n => (string)n["EffectiveDate"], StringComparer.Ordinal).LastOrDefault()
                ?? throw new BankError("PN01", "There is no privacy notice.");
            return notice.DeepClone();
        }

        [Route(UaRegister + "ConfirmDisplayRegisterPrivacyNotice")]
        static object RegisterPrivacyNoticeShown(Call call)
        {
            var notice = (JObject)RegisterPrivacyNotice(call);
            call.Session.Pending["registerNotice"] = (string)notice["Version"];
            return new JObject { ["Result"] = true };
        }

        // The consent form for a new user: nothing is answered yet.
        [Route(UaRegister + "GetRegisterConsent")]
        static object RegisterConsent(Call call)
        {
            var form = call.Bank.Data["consentForm"] as JObject;
            if (form == null)
                return new JObject { ["ConsentResult"] = false };
            var reply = (JObject)form.DeepClone();
            reply["ConsentResult"] = true;
            return reply;
        }

        // The new user's answers, kept until the registration ends (RegisterPin).
        [Route(UaRegister + "SaveRegisterConsent")]
        static object SaveRegisterConsent(Call call)
        {
            var form = call.Bank.Data["consentForm"] as JObject ?? throw new BankError("CS01", "There is no consent form to answer.");
            var codes = form["ConsentGroup"].SelectMany(g => g["ConsentList"]).Select(c => (string)c["ConsentTypeCode"]).ToList();
            var answers = call.Body["ConsentList"] as JArray;
            if (answers == null || answers.Count == 0)
                throw new BankError("CS02", "No consent was answered.");
            var consents = new JObject();
            foreach (var answer in answers)
            {
                string code = (string)answer["ConsentTypeCode"], value = (string)answer["ConsentValue"];
                if (!codes.Contains(code) || (value != "Y" && value != "N"))
                    throw new BankError("CS03", "Unknown consent " + code + " = " + value);
                consents[code] = value;
            }
            call.Session.Pending["registerConsents"] = consents.ToString();
            call.Session.Pending["registerConsentVersion"] = (string)form["Version"];
            return new JObject { ["Result"] = true };
        }

        // The identity check (CustInfoBusEntity): a customer of the bank, by debit card, who has no mobile banking yet.
        [Route(UaRegister + "VerifyInfoRegister")]
        static object VerifyInfoRegister(Call call)
        {
            var info = call.Body["RegisterInfo"];
            if ((int?)info?["RegisterType"] != CasaUser)
                throw new BankError("M0026", "Please register with your debit card.");
            var customer = ByDebitCard(call, info);
            if (customer["MobileBanking"]?.Value<bool>() == true)
                throw new BankError("M0027", "You are already registered for mobile banking. Please sign in.");
            call.Session.Pending["register"] = (string)customer["CustomerID"];
            call.Session.Pending.Remove("registerOtp");
            return new JObject
            {
                ["FirstNameTH"] = customer["FirstNameTH"], ["LastNameTH"] = customer["LastNameTH"],
                ["FirstNameEN"] = customer["FirstNameEN"], ["LastNameEN"] = customer["LastNameEN"],
                ["Email"] = customer["Email"], ["MobileNoOTP"] = customer["MobileNo"], ["MobileCountryID"] = 231
            };
        }

        // The personal page's e-mail; the OTP goes to the customer's mobile (MngAccOTPEntity).
        [Route(UaRegister + "GetOTPRefRegister")]
        static object RegisterOtp(Call call)
        {
            var customer = call.Bank.Customer(Pending(call, "register", "Please verify your identity first."));
            string email = call["Email"];
            if (!string.IsNullOrEmpty(email) && !email.Contains('@'))
                throw new BankError("M0028", "The e-mail address is not valid.");
            call.Session.Pending["registerEmail"] = string.IsNullOrEmpty(email) ? (string)customer["Email"] : email;
            string mobile = (string)customer["MobileNo"];
            return new JObject { ["OTPRefNo"] = call.SendOtp(mobile), ["MobileNo"] = mobile };
        }

        // The OTP; the reply lists the customer's accounts that mobile banking will show (AccountList).
        [Route(UaRegister + "CheckOTPRegister")]
        static object CheckOtpRegister(Call call)
        {
            string id = Pending(call, "register", "Please verify your identity first.");
            var otp = call.Body["OTP"] as JArray;
            if (otp == null || otp.Count < 2 || !call.CheckOtp((string)otp[0], (string)otp[1]))
                throw new BankError("M0004", "The OTP is incorrect.");
            call.Session.Pending["registerOtp"] = id;
            var accounts = call.Bank.AccountsOf(id).Where(a => (string)a["Status"] != "Closed")
                .Select((a, i) => { var e = Accounts.Entity(call, a); e["PrimaryAcc"] = i == 0; return e; });
            var list = new JArray(accounts);
            return new JObject { ["Account"] = list, ["TotalRecord"] = list.Count };
        }

        // The accounts the customer confirms (all of theirs, as the page sends them).
        [Route(UaRegister + "SelectProduct")]
        static object SelectProduct(Call call)
        {
            string id = Pending(call, "registerOtp", "Please confirm the OTP first.");
            var chosen = (call["SelectAccountList"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var own = call.Bank.AccountsOf(id).Select(a => (string)a["AccountNo"]).ToList();
            if (chosen.Length == 0 || chosen.Any(no => !own.Contains(Digits(no))))
                throw new BankError("M0029", "Please choose your own accounts.");
            call.Session.Pending["registerAccounts"] = string.Join(",", chosen.Select(Digits));
            return new JObject { ["Result"] = true };
        }

        // The new PIN ends the registration: the customer has mobile banking, this device is bound, and the
        // notice and consents of the registration are theirs (RegisterResultEntity).
        [Route(UaRegister + "RegisterPin")]
        static object RegisterPin(Call call)
        {
            if (call.Session.Pending.TryGetValue("tempPasswordUser", out var tempUser))
                return NewPin(call, (string)tempUser);
            string id = Pending(call, "registerOtp", "Please confirm the OTP first.");
            var customer = call.Bank.Customer(id);
            var reply = Bind(call, customer, call["PIN"]);
            customer["MobileBanking"] = true;
            customer["UserType"] = CasaUser;
            customer["Email"] = (string)call.Session.Pending.GetValueOrDefault("registerEmail") ?? (string)customer["Email"];
            customer["RegisteredAt"] = DateTime.Now.ToString("s");
            if (call.Session.Pending.TryGetValue("registerNotice", out var notice) || call.Session.Pending.ContainsKey("registerConsents"))
            {
                var record = call.Bank.Find("customerConsents", "CustomerID", id);
                if (record == null)
                    call.Bank.List("customerConsents").Add(record = new JObject { ["CustomerID"] = id, ["Consents"] = new JObject() });
                if (notice != null)
                    record["PrivacyNoticeVersion"] = (string)notice;
                if (call.Session.Pending.TryGetValue("registerConsents", out var consents))
                {
                    record["Consents"] = JObject.Parse((string)consents);
                    record["ConsentVersion"] = (string)call.Session.Pending["registerConsentVersion"];
                }
            }
            call.Bank.Save();
            call.Session.Pending.Clear();
            return reply;
        }

        // ---- Forgot PIN ---------------------------------------------------------------------------------------

        // The device's customer (CustID: the id's MD5) confirms citizen id and birth date (UserStatusEntity).
        [Route(AuthenAuthorize + "VerifyUserStatusForgotPIN")]
        static object VerifyUserStatusForgotPin(Call call)
        {
            var customer = call.Bank.List("customers").OfType<JObject>().FirstOrDefault(c => Login.CustMd5((string)c["CustomerID"]) == call["CustID"]);
            if (customer == null || customer["MobileBanking"]?.Value<bool>() != true
                || (string)customer["CitizenID"] != Digits(call["CitizenID"]) || BirthDate(customer) != call["DateOfBirth"])
                throw new BankError("M0030", "The citizen ID or date of birth does not match the bank's records.");
            call.Session.Pending["forgotPinUser"] = (string)customer["CustomerID"];
            return new JObject
            {
                ["UserStatus"] = true, ["UserType"] = (int?)customer["UserType"] ?? CasaUser,
                ["CitizenID"] = customer["CitizenID"], ["DateOfBirth"] = BirthDate(customer)
            };
        }

        // The same customer's debit card (RegisterInfo); the OTP goes to their mobile (OTPEntity).
        [Route(AuthenAuthorize + "VerifyInfo")]
        static object VerifyInfoForgotPin(Call call)
        {
            string id = Pending(call, "forgotPinUser", "Please enter your citizen ID and date of birth first.");
            var customer = ByDebitCard(call, call.Body["RegisterInfo"]);
            if ((string)customer["CustomerID"] != id || Login.CustMd5(id) != call["CustMD5"])
                throw new BankError("M0022", "The card, ATM PIN, account, citizen ID or date of birth does not match the bank's records.");
            return SendResetOtp(call, customer);
        }

        static JObject SendResetOtp(Call call, JObject customer)
        {
            call.Session.Pending["resetPin"] = (string)customer["CustomerID"];
            call.Session.Pending.Remove("otp");
            string mobile = (string)customer["MobileNo"];
            return new JObject { ["OTPRefNo"] = call.SendOtp(mobile), ["MobileNo"] = mobile, ["UserType"] = (int?)customer["UserType"] ?? CasaUser };
        }

        // The new PIN after the OTP (Login.cs's CheckOTP): it replaces the old one and binds this device.
        [Route(AuthenAuthorize + "ResetPin")]
        static object ResetPin(Call call)
        {
            string id = Pending(call, "resetPin", "Please verify your identity first.");
            if (!call.Session.Pending.ContainsKey("otp"))
                throw new BankError("M0025", "Please confirm the OTP first.");
            return NewPin(call, id);
        }

        // A new PIN in place of the forgotten or temporary one: it binds this device, the temporary PIN is spent.
        static object NewPin(Call call, string id)
        {
            var customer = call.Bank.Customer(id);
            var reply = Bind(call, customer, call["PIN"]);
            customer.Remove("TempPIN");
            customer["PinResetAt"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            call.Session.Pending.Clear();
            return reply;
        }

        // ---- Temporary PIN ------------------------------------------------------------------------------------

        // The bank sends a temporary PIN by SMS to the customer whose account, citizen id and birth date these are
        // (CustInfoEntity).
        [Route("RegisterService.aspx", "requestnewtemppassword")]
        static object RequestTempPin(Call call)
        {
            var account = call.Bank.Account(Digits(call["accno"]));
            var customer = account == null ? null : call.Bank.Customer((string)account["CustomerID"]);
            if (customer == null || (string)customer["CitizenID"] != call["citizenorpassport"]?.Trim()
                || DateTime.ParseExact((string)customer["DOB"], "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) != call["dateofbirth"])
                throw new BankError("M0031", "The account number, citizen ID or date of birth does not match the bank's records.");
            if (customer["MobileBanking"]?.Value<bool>() != true)
                throw new BankError("M0012", "This customer has no mobile banking yet. Please register.");
            string pin = System.Security.Cryptography.RandomNumberGenerator.GetInt32(1000000).ToString("D6");
            customer["TempPIN"] = new JObject { ["PIN"] = pin, ["AccountNo"] = account["AccountNo"], ["IssuedAt"] = DateTime.Now.ToString("s") };
            call.Bank.Save();
            call.Print($"SMS to {customer["MobileNo"]}: temporary PIN {pin}");
            return new JObject { ["CustId"] = customer["CustomerID"], ["MobileNoOTP"] = customer["MobileNo"], ["AccountNo"] = account["AccountNo"] };
        }

        // The temporary PIN with its account: the OTP goes to the customer's mobile (TempPinOTPEntity).
        [Route(AuthenAuthorize + "VerifyTempPIN")]
        static object VerifyTempPin(Call call) =>
            SendResetOtp(call, TempPinHolder(call, call["TempPIN"], "temporary PIN"));

        // The customer whose temporary PIN, given with its account, is this one (else M0032).
        static JObject TempPinHolder(Call call, string pin, string what)
        {
            var account = call.Bank.Account(Digits(call["AccountNo"]));
            var customer = account == null ? null : call.Bank.Customer((string)account["CustomerID"]);
            var temp = customer?["TempPIN"] as JObject;
            if (temp == null || (string)temp["AccountNo"] != (string)account["AccountNo"] || (string)temp["PIN"] != pin)
                throw new BankError("M0032", $"The account number or {what} is incorrect.");
            return customer;
        }

        // The same temporary PIN as the temporary password, with its account (ResultEntity); the app then asks for
        // the passbook or overdraft figure.
        [Route(UaRegister + "VerifyTempPassword")]
        static object VerifyTempPassword(Call call)
        {
            var customer = TempPinHolder(call, call["TempPassword"], "temporary password");
            call.Session.Pending["tempPassword"] = (string)customer["TempPIN"]["AccountNo"];
            return new JObject { ["Result"] = true };
        }

        // The passbook number of the temporary password's account (PassbookDetailsPage, ResultEntity); then the new
        // PIN (RegisterPin) binds this device.
        [Route(UaRegister + "ValidatePassbookODTempPassword")]
        static object ValidatePassbookOd(Call call)
        {
            string accountNo = Pending(call, "tempPassword", "Please enter your temporary password first.");
            if (call["PassbookOD"] != (string)call.Bank.Find("passbooks", "AccountNo", accountNo)?["PassbookNo"])
                throw new BankError("M0017", "The passbook number is incorrect.");
            call.Session.Pending["tempPasswordUser"] = (string)call.Bank.Account(accountNo)["CustomerID"];
            return new JObject { ["Result"] = true };
        }
    }
}
