// The stand-in for the bank's servers: the settings tab. Balance masking (confirmed with the PIN) and the
// notification switches (CustomerService.aspx), the PIN change (current PIN, new PIN, OTP), the OTP unlock
// (account check, then the ATM card, its PIN, the account's passbook, the citizen id and date of birth) and the
// biometric sign-in status (NDIDService UpdateStatusBiometric) and the fingerprint sign-in's key (SetUpTouchID:
// the public key that the device's keystore made, kept on the device's binding; Login checks signatures with it).
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Settings
    {
        // ---- Balance masking and notification switches (read back by Accounts' getmarkaccountandallownotientity) ----

        // The switch asks first; the change waits in the session until the customer's PIN confirms it (ConfirmFlow 1).
        [Route("CustomerService.aspx", "preupdatemarkaccountentity")]
        static object PreMask(Call call)
        {
            if (call["markacc"] != "0" && call["markacc"] != "1")
                throw new BankError("M0040", "The masking setting is not valid.");
            call.Session.Pending["markacc"] = int.Parse(call["markacc"]);
            return new { Result = false, ConfirmFlow = 1 };
        }

        [Route("CustomerService.aspx", "updatemarkaccountentity")]
        static object Mask(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.TryGetValue("markacc", out var mask))
                throw new BankError("M0013", "Please choose the masking setting first.");
            Login.CheckPin(call, customer, call["otppassword"]);
            customer["MarkAcc"] = (int)mask;
            call.Session.Pending.Remove("markacc");
            call.Bank.Save();
            return new { Result = true };
        }

        // notiall -1: the customer set one switch; "all" is on when the three are.
        [Route("CustomerService.aspx", "updatenotientity")]
        static object Notifications(Call call)
        {
            var customer = call.Customer;
            int Flag(string name) => call[name] == "1" ? 1 : call[name] == "0" ? 0 : throw new BankError("M0041", "The notification setting is not valid.");
            int login = Flag("notilogin"), transaction = Flag("notitransaction"), setting = Flag("notisetting");
            customer["NotiLogin"] = login;
            customer["NotiTransaction"] = transaction;
            customer["NotiSetting"] = setting;
            customer["NotiAll"] = call["notiall"] == "-1" ? login & transaction & setting : Flag("notiall");
            call.Bank.Save();
            return new { Result = true };
        }

        // ---- PIN change ---------------------------------------------------------------------------

        [Route("CustomerService.aspx", "verifycurrentpin")]
        static object VerifyCurrentPin(Call call)
        {
            Login.CheckPin(call, call.Customer, call["oldpin"]);
            return new { CustId = (string)call.Customer["CustomerID"] };
        }

        // The new PIN (typed twice) waits in the session; the OTP to the customer's mobile confirms it.
        [Route("CustomerService.aspx", "prechangepin")]
        static object PreChangePin(Call call)
        {
            var customer = call.Customer;
            Login.CheckPin(call, customer, call["oldpin"]);
            string pin = call["newpin"] ?? "";
            if (!Regex.IsMatch(pin, @"^\d{6}$"))
                throw new BankError("M0042", "The new PIN must be 6 digits.");
            if (pin != call["confirmpin"])
                throw new BankError("M0043", "The new PINs do not match.");
            if (pin == (string)customer["PIN"])
                throw new BankError("M0044", "The new PIN must differ from the current one.");
            if (pin.Distinct().Count() == 1 || "01234567890".Contains(pin) || "09876543210".Contains(pin))
                throw new BankError("M0045", "The new PIN is too easy to guess.");
            call.Session.Pending["pin"] = pin;
            string mobile = (string)customer["MobileNo"];
            return new { RefNo = Profile.SendOtp(call, mobile), MobileNoOTP = mobile };
        }

        [Route("CustomerService.aspx", "confirmotpchangepin")]
        static object ConfirmChangePin(Call call)
        {
            if (!call.Session.Pending.TryGetValue("pin", out var pin))
                throw new BankError("M0013", "Please enter the new PIN first.");
            Profile.CheckOtp(call, call["refno"], call["otppassword"]);
            call.Customer["PIN"] = (string)pin;
            call.Customer["PinErrors"] = 0;
            call.Session.Pending.Remove("pin");
            call.Bank.Save();
            return new { CustId = (string)call.Customer["CustomerID"] };
        }

        // ---- OTP unlock ---------------------------------------------------------------------------

        // Whether the customer has a deposit account (the unlock then asks for its ATM card and passbook).
        [Route("RegisterService.aspx", "CheckExistCasa")]
        static object CheckExistCasa(Call call) =>
            new { Result = Accounts.Own(call).Any(a => (string)a["AccountType"] == "Saving" || (string)a["AccountType"] == "Current") };

        [Route("CustomerService.aspx", "VerifyUnlockOTP")]
        static object UnlockOtp(Call call)
        {
            var customer = call.Customer;
            string id = (string)customer["CustomerID"];
            var card = call.Bank.Find("debitCards", "CardNo", call["cardno"]);
            if (card == null || (string)card["CustomerID"] != id || (string)card["ATMPIN"] != call["atmpin"])
                throw new BankError("M0015", "The ATM card number or its PIN is incorrect.");
            var account = call.Bank.Account(call["accno"]);
            if (account == null || (string)account["CustomerID"] != id)
                throw new BankError("M0018", "The account number is incorrect.");
            if (call["citizenorpassport"] != (string)customer["CitizenID"])
                throw new BankError("M0016", "The citizen ID is incorrect.");
            if (!DateTime.TryParseExact(call["dateofbirth"], "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dob)
                || dob.ToString("yyyy-MM-dd") != (string)customer["DOB"])
                throw new BankError("M0019", "The date of birth is incorrect.");
            if (call["passbookorodlimit"] != (string)call.Bank.Find("passbooks", "AccountNo", (string)account["AccountNo"])?["PassbookNo"])
                throw new BankError("M0017", "The passbook number is incorrect.");
            var state = Profile.State(call);
            state["OtpLocked"] = false;
            state["OtpErrors"] = 0;
            call.Bank.Save();
            return new { CustId = id, MobileNoOTP = (string)customer["MobileNo"] };
        }

        // Unlock by request at a branch: the request is kept with its reference (the OTP stays locked until then).
        [Route("CustomerService.aspx", "requesrefnounlockotp")]
        static object UnlockOtpRequest(Call call)
        {
            var request = new JObject
            {
                ["RefNo"] = "UO" + DateTime.Now.ToString("yyMMddHHmmss") + Gateway.RandomText(3).ToUpperInvariant(),
                ["CustomerID"] = call.Customer["CustomerID"],
                ["Date"] = DateTime.Now.ToString("s")
            };
            call.Bank.List("unlockOtpRequests").Add(request);
            call.Bank.Save();
            return new { RefNo = (string)request["RefNo"] };
        }

        // ---- Biometric sign-in -----------------------------------------------------------------------

        [Route("/NDID.Service/services/NDIDService/UpdateStatusBiometric")]
        static object Biometric(Call call)
        {
            if (call.Body?["isEnable"]?.Type != JTokenType.Boolean)
                throw new BankError("M0046", "The biometric setting is not valid.");
            bool enable = (bool)call.Body["isEnable"];
            Profile.State(call)["Biometric"] = enable;
            call.Bank.Save();
            return new { Result = enable };
        }

        // On: the device's public key (X.509, Base64) is kept for its fingerprint sign-ins; off: it is dropped.
        [Route("/Register.Service/api/Authenticated/SetUpTouchID")]
        static object SetUpTouchId(Call call)
        {
            var device = call.Customer["Devices"]?.OfType<JObject>().LastOrDefault()
                ?? throw new BankError("M0298", "This device is no longer registered for mobile banking. Please sign in again.");
            bool enable = call.Body?["IsEnable"]?.Type == JTokenType.Boolean && (bool)call.Body["IsEnable"];
            if (enable)
            {
                try
                {
                    using var rsa = System.Security.Cryptography.RSA.Create();
                    rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(call["PersonalAuth"] ?? ""), out _);
                }
                catch (Exception e) when (e is FormatException || e is System.Security.Cryptography.CryptographicException)
                {
                    throw new BankError("M0296", "Fingerprint sign-in could not be set up on this device.");
                }
                device["PublicKey"] = call["PersonalAuth"];
            }
            else
            {
                device.Remove("PublicKey");
            }
            call.Bank.Save();
            return new { Result = true };
        }
    }
}
