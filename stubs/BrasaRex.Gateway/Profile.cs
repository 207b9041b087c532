// The stand-in for the bank's servers: the signed-in customer's profile. The profile pages' reads and edits
// (EmailVerificationService.aspx getprofile/updateprofile, CustomerService.aspx UpdateProfileAccount), the email
// verification with its OTP, the mobile number change with its OTP (Register.Service api/Authenticated), and the
// OTP lock that three wrong codes in these steps set (Settings' unlock OTP lifts it).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Profile
    {
        const string Authenticated = "/Register.Service/api/Authenticated/";
        const int OtpTries = 3;
        static readonly Regex EmailFormat = new Regex(@"^[A-Za-z0-9._%+-]+@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)*\.[A-Za-z]{2,}$");

        /// <summary>What the store keeps of the customer's profile beside the customer item ("profiles", by CustomerID).</summary>
        internal static JObject State(Call call)
        {
            string id = (string)call.Customer["CustomerID"];
            var state = call.Bank.Find("profiles", "CustomerID", id);
            if (state == null)
                call.Bank.List("profiles").Add(state = new JObject { ["CustomerID"] = id, ["VerEmail"] = false });
            return state;
        }

        /// <summary>The customer's profile as CustInfoBusEntity names it (no secrets).</summary>
        static JObject Info(Call call)
        {
            var c = call.Customer;
            var state = State(call);
            return new JObject
            {
                ["CustomerID"] = c["CustomerID"],
                ["Username"] = c["CustomerID"],
                ["CitizenID"] = c["CitizenID"],
                ["PrefixEN"] = c["TitleEN"],
                ["PrefixTH"] = c["TitleTH"],
                ["FirstName"] = c["FirstNameEN"],
                ["LastName"] = c["LastNameEN"],
                ["FirstNameEN"] = c["FirstNameEN"],
                ["LastNameEN"] = c["LastNameEN"],
                ["FirstNameTH"] = c["FirstNameTH"],
                ["LastNameTH"] = c["LastNameTH"],
                ["FullName"] = $"{c["TitleEN"]} {c["FirstNameEN"]} {c["LastNameEN"]}",
                ["DOB"] = c["DOB"],
                ["Email"] = c["Email"],
                ["Address"] = c["Address"],
                ["MobileNoOTP"] = c["MobileNo"],
                ["MobileCountryID"] = state["MobileCountryID"] ?? ThaiCountryId(call),
                ["CustNickName"] = state["NickName"],
                ["ProfileImageBase"] = state["ProfileImage"],
                ["VerEmail"] = (bool?)state["VerEmail"] ?? false,
                ["IsSetupPIN"] = true
            };
        }

        static int? ThaiCountryId(Call call) =>
            (int?)call.Bank.List("mobileCountries").OfType<JObject>().FirstOrDefault(m => (string)m["CountryCode"] == "TH")?["MobileCountryID"];

        /// <summary>The bank's email check: the address the customer typed must be one.</summary>
        static string CheckedEmail(string email)
        {
            email = email?.Trim();
            if (string.IsNullOrEmpty(email) || !EmailFormat.IsMatch(email))
                throw new BankError("M0025", "The email address is not valid.");
            return email;
        }

        /// <summary>Writes the edits of both profile pages: email (unverified again when it changes), address, nickname, picture.</summary>
        static object Update(Call call)
        {
            var customer = call.Customer;
            var state = State(call);
            string email = CheckedEmail(call["email"]);
            string address = call["address"]?.Trim();
            if (string.IsNullOrEmpty(address))
                throw new BankError("M0026", "Please enter your address.");
            if (!string.Equals(email, (string)customer["Email"], StringComparison.OrdinalIgnoreCase))
                state["VerEmail"] = false;
            customer["Email"] = email;
            customer["Address"] = address;
            if (!string.IsNullOrEmpty(call["nickname"]))
                state["NickName"] = call["nickname"];
            // imageaction: ActionType (1 edit, 2 delete); the picture is kept as the app sent it.
            if (call["imageaction"] == "1" && !string.IsNullOrEmpty(call["profileimage64"]))
                state["ProfileImage"] = call["profileimage64"];
            else if (call["imageaction"] == "2")
                state.Remove("ProfileImage");
            call.Bank.Save();
            return new { Result = true, ResultValue = (string)state["ProfileImage"] };
        }

        // The settings' edit-profile page (EmailVerificationEditInfoPage) reads and writes here.
        [Route("EmailVerificationService.aspx", "getprofile")]
        static object GetProfile(Call call) => Info(call);

        [Route("EmailVerificationService.aspx", "updateprofile")]
        static object UpdateProfile(Call call) => Update(call);

        // The edit-profile page of menu 1001 (EditProfilePage).
        [Route("CustomerService.aspx", "UpdateProfileAccount")]
        static object UpdateProfileAccount(Call call) => Update(call);

        // ---- OTP: sent for the customer's own steps; three wrong codes lock it --------------------

        /// <summary>Sends an OTP to <paramref name="to"/> unless the customer's OTP is locked; the reference is returned.</summary>
        internal static string SendOtp(Call call, string to)
        {
            if ((bool?)State(call)["OtpLocked"] == true)
                throw new BankError("M0293", "Your OTP is locked. Please unlock it in Settings.");
            return call.SendOtp(to);
        }

        /// <summary>Checks an OTP of the customer's own steps; a wrong one counts, the third locks the OTP.</summary>
        internal static void CheckOtp(Call call, string reference, string code)
        {
            var state = State(call);
            if ((bool?)state["OtpLocked"] == true)
                throw new BankError("M0293", "Your OTP is locked. Please unlock it in Settings.");
            if (call.CheckOtp(reference, code))
            {
                state["OtpErrors"] = 0;
                call.Bank.Save();
                return;
            }
            int errors = ((int?)state["OtpErrors"] ?? 0) + 1;
            state["OtpErrors"] = errors;
            if (errors >= OtpTries)
                state["OtpLocked"] = true;
            call.Bank.Save();
            throw errors >= OtpTries ? new BankError("M0293", "Your OTP is locked. Please unlock it in Settings.")
                : new BankError("M0004", $"The OTP is incorrect ({OtpTries - errors} tries left).");
        }

        // ---- Email verification -------------------------------------------------------------------

        // The verify-email page sends the address to verify: the OTP goes to it, and the address waits in the session.
        [Route("EmailVerificationService.aspx", "checkemailstate")]
        static object CheckEmailState(Call call)
        {
            var customer = call.Customer;
            JObject result;
            try
            {
                string email = CheckedEmail(call["EMAIL"]);
                call.Session.Pending["email"] = email;
                result = new JObject { ["Result"] = true, ["ResultValue"] = SendOtp(call, email), ["ErrorCode"] = "0000" };
            }
            catch (BankError e)
            {
                result = new JObject { ["Result"] = false, ["ErrorCode"] = e.Code, ["ErrorMessage"] = e.Message };
            }
            return new
            {
                IsSuccess = (bool)result["Result"],
                Email = call["EMAIL"],
                MainEmail = (string)customer["Email"],
                RetrunEmail = call["EMAIL"],
                IsFlowAppform = call["IsFlowAppform"] == "True",
                ResultEmail = result
            };
        }

        // The OTP page's "send again".
        [Route("EmailVerificationService.aspx", "verifyemailrequestotp")]
        static object ResendEmailOtp(Call call)
        {
            string email = CheckedEmail(call["email"]);
            call.Session.Pending["email"] = email;
            return new { Result = true, ResultValue = SendOtp(call, email) };
        }

        [Route("EmailVerificationService.aspx", "confirmotpemail")]
        static object ConfirmEmailOtp(Call call)
        {
            if (!call.Session.Pending.TryGetValue("email", out var email))
                throw new BankError("M0013", "Please enter the email address to verify first.");
            // The OTP page reads ResultID: 0 verified, 1-2 the wrong codes so far (try again), 3 locked.
            try
            {
                CheckOtp(call, call["otprefno"], call["otppassword"]);
            }
            catch (BankError e) when (e.Code == "M0004" || e.Code == "M0293")
            {
                return new { Result = true, ResultID = e.Code == "M0293" ? "3" : (string)State(call)["OtpErrors"], ErrorMessage = e.Message };
            }
            call.Customer["Email"] = (string)email;
            State(call)["VerEmail"] = true;
            call.Session.Pending.Remove("email");
            call.Bank.Save();
            return new { Result = true, ResultID = "0" };
        }

        // The overview's email popup: asked for while the customer's email is not verified, once a day.
        [Route("EmailVerificationService.aspx", "getflagbycustid")]
        static object EmailFlag(Call call)
        {
            var state = State(call);
            bool verified = (bool?)state["VerEmail"] ?? false;
            bool shownToday = (string)state["EmailPopupShown"] == DateTime.Now.ToString("yyyy-MM-dd");
            return new
            {
                Result = true,
                CustID = (string)call.Customer["CustomerID"],
                Email = (string)call.Customer["Email"],
                VerEmail = verified,
                VerificationEmail = !verified && !shownToday
            };
        }

        [Route("EmailVerificationService.aspx", "updatepopupemailver")]
        static object EmailPopupShown(Call call)
        {
            State(call)["EmailPopupShown"] = DateTime.Now.ToString("yyyy-MM-dd");
            call.Bank.Save();
            return new { Result = true };
        }

        // ---- Mobile number change -----------------------------------------------------------------

        [Route("CustomerService.aspx", "listmobilecountry")]
        static object MobileCountries(Call call)
        {
            var countries = call.Bank.List("mobileCountries").OfType<JObject>()
                .Select(m => new JObject(m) { ["MobileCountryFull"] = $"{m["CountryName"]} (+{m["MobileCountryCode"]})" }).ToList();
            return new { Countries = countries, TotalRecord = countries.Count, MobileCountryDefaultID = ThaiCountryId(call) };
        }

        // Which way the change goes: the customer's user type (7, a deposit customer).
        [Route(Authenticated + "GetUserType")]
        static object UserType(Call call) =>
            new { UserStatus = true, UserType = (int?)call.Customer["UserType"] ?? 7 };

        [Route(Authenticated + "PreChangeMobileNoAuthen")]
        static object PreChangeMobile(Call call)
        {
            var country = call.Bank.Find("mobileCountries", "MobileCountryID", call["MobileCountryID"])
                ?? throw new BankError("M0030", "Please choose the country of the mobile number.");
            string mobile = call["MobileNo"]?.Trim() ?? "";
            string pattern = (string)country["NumberPattern"] ?? @"^\d{6,15}$";
            if (!Regex.IsMatch(mobile, pattern))
                throw new BankError("M0031", "The mobile number is not valid.");
            if (mobile == (string)call.Customer["MobileNo"])
                throw new BankError("M0032", "This is already your mobile number.");
            call.Session.Pending["mobile"] = new JObject { ["MobileNo"] = mobile, ["MobileCountryID"] = country["MobileCountryID"] };
            return new { Result = true, ResultValue = mobile, ResultID = $"{country["CountryName"]} (+{country["MobileCountryCode"]})" };
        }

        // The change is confirmed with an OTP sent to the new number.
        [Route(Authenticated + "ConfirmChangeMobileNoAuthen")]
        static object ConfirmChangeMobile(Call call)
        {
            if (!call.Session.Pending.TryGetValue("mobile", out var pending))
                throw new BankError("M0013", "Please enter the new mobile number first.");
            string mobile = (string)((JObject)pending)["MobileNo"];
            return new { OTPRefNo = SendOtp(call, mobile), MobileNo = mobile };
        }

        [Route(Authenticated + "CheckOTPChangeMobileNoAuthen")]
        static object CheckChangeMobileOtp(Call call)
        {
            if (!call.Session.Pending.TryGetValue("mobile", out var pending))
                throw new BankError("M0013", "Please enter the new mobile number first.");
            var otp = call.Body["OTP"] as JArray;
            CheckOtp(call, (string)otp?.ElementAtOrDefault(0), (string)otp?.ElementAtOrDefault(1));
            call.Customer["MobileNo"] = ((JObject)pending)["MobileNo"];
            State(call)["MobileCountryID"] = ((JObject)pending)["MobileCountryID"];
            call.Session.Pending.Remove("mobile");
            call.Bank.Save();
            return new { Result = true };
        }

        // Read again after the change (the app keeps the number it shows).
        [Route("CustomerService.aspx", "GetProfileAccountForChangeMobile")]
        static object ProfileForChangeMobile(Call call)
        {
            var country = call.Bank.Find("mobileCountries", "MobileCountryID", (string)Info(call)["MobileCountryID"]);
            return new { MobileNoOTP = (string)call.Customer["MobileNo"], MobileCountryID = (int?)country?["MobileCountryID"], MobileCountryCode = (string)country?["MobileCountryCode"] };
        }
    }
}
