// The stand-in for the bank's servers: applications (PaymentService.aspx, MobileService.aspx, the SMS banking
// JSON service): a credit bureau (NCB) report requested and its fee debited, an auto-debit of a biller's bills from
// an account, and SMS banking alerts for an account (its monthly package fee debited on apply) and their cancelling.
// Each application takes an OTP sent to the customer's mobile; each is kept under the store's "applications".
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Applications
    {
        const string Sms = "/SMSBanking.Service/api/SMSBanking/";

        static JObject Pending(Call call, string key) =>
            call.Session.Pending.TryGetValue(key, out var p) ? (JObject)p : throw new BankError("A0001", "Please start the application again");

        static JObject OwnAccount(Call call, string accountNo)
        {
            var account = call.Bank.Account(accountNo?.Replace("-", ""));
            if (account == null || (string)account["CustomerID"] != (string)call.Customer["CustomerID"] || !((string)account["AccountType"] == "Saving" || (string)account["AccountType"] == "Current"))
                throw new BankError("A0002", "Unknown account " + accountNo);
            return account;
        }

        static JObject Apply(Call call, JObject application)
        {
            application["ApplicationID"] = application["Type"] + DateTime.Now.ToString("yyMMddHHmmss") + Gateway.RandomText(3).ToUpperInvariant();
            application["CustomerID"] = call.Customer["CustomerID"];
            application["Date"] = DateTime.Now.ToString("s");
            application["Status"] ??= "Applied";
            call.Bank.List("applications").Add(application);
            return application;
        }

        static JObject Transaction(JObject account, decimal amount, decimal fee) => new JObject
        {
            ["FrAccNo"] = account["AccountNo"], ["FrAccNameEN"] = account["ProductName"], ["FrAccNameTH"] = account["ProductName"], ["FrAvailBal"] = account["Balance"],
            ["Amount"] = amount, ["TransferFee"] = fee, ["TranDateTime"] = DateTime.Now.ToString("s"),
        };

        // ---- NCB credit bureau report ------------------------------------------------------------------------------

        [Route("PaymentService.aspx", "listncb")]
        static object NcbPackages(Call call)
        {
            _ = call.Customer;
            var list = new JArray(call.Bank.List("ncbPackages").OfType<JObject>().Select(p => new JObject
            {
                ["NCBID"] = p["NCBID"], ["NCBEnglish"] = p["NameEN"], ["NCBThai"] = p["NameTH"], ["NCBDescriptionEnglish"] = p["DescriptionEN"], ["NCBDescriptionThai"] = p["DescriptionTH"],
                ["NCBFee"] = (int)(decimal)p["Fee"], ["NCBForNCB"] = p["Reports"], ["ActiveStatus"] = true,
            }));
            return new JObject { ["Data"] = list, ["TotalRecord"] = list.Count };
        }

        /// <summary>The provinces of the store's address areas (the document address form picks one).</summary>
        [Route("CustomerService.aspx", "listprovince")]
        static object Provinces(Call call)
        {
            _ = call.Customer;
            var list = new JArray(call.Bank.List("addressAreas").OfType<JObject>().GroupBy(a => (string)a["ProvinceId"]).Select(g => new JObject
            {
                ["ProvinceCode"] = g.Key, ["ProvinceName"] = g.First()["ProvinceTH"], ["ProvinceNameEnglish"] = g.First()["ProvinceEN"], ["Status"] = 1,
            }));
            return new JObject { ["Provinces"] = list, ["TotalRecord"] = list.Count };
        }

        /// <summary>The request's check: the package (ref1, its fee the amount), the paying account and its balance, the recipient.</summary>
        [Route("PaymentService.aspx", "prerequestbureau")]
        static object PreNcb(Call call)
        {
            var account = OwnAccount(call, call["fraccno"]);
            var package = call.Bank.Find("ncbPackages", "NCBID", call["ref1"]) ?? throw new BankError("A0003", "Unknown report package " + call["ref1"]);
            decimal fee = (decimal)package["Fee"];
            if (Funds.Amount(call["amount"]) != fee)
                throw new BankError("A0004", $"The fee of this package is {fee:N2} THB");
            if (fee > (decimal)account["Balance"])
                throw new BankError("A0005", "Insufficient balance in account " + account["AccountNo"]);
            if (string.IsNullOrWhiteSpace(call["recipientname"]) || string.IsNullOrWhiteSpace(call["recipientaddress"]))
                throw new BankError("A0006", "Please give the report's recipient and address");
            call.Session.Pending["NCB"] = new JObject
            {
                ["Type"] = "NCB", ["AccountNo"] = account["AccountNo"], ["Package"] = package["NCBID"], ["Fee"] = fee, ["Reports"] = package["Reports"],
                ["RecipientName"] = call["recipientname"], ["AddressType"] = call["recipientaddrtype"], ["Address"] = call["recipientaddress"],
                ["MobileNo"] = call["recipientmobileno"], ["Memo"] = call["memo"],
            };
            var t = Transaction(account, fee, 0m);
            t["TransactionType"] = "RequestCreditBureau"; t["ToAccNameEN"] = package["NameEN"]; t["ToAccNameTH"] = package["NameTH"]; t["Ref1"] = package["NCBID"].ToString(); t["Memo"] = call["memo"];
            return t;
        }

        [Route("PaymentService.aspx", "confirmotprequestbureau")]
        static object NcbOtp(Call call)
        {
            Pending(call, "NCB");
            return new JObject { ["OTPRef"] = call.SendOtp((string)call.Customer["MobileNo"]), ["MobileOTP"] = call.Customer["MobileNo"] };
        }

        /// <summary>The OTP confirms the request: the fee is debited and the request kept.</summary>
        [Route("PaymentService.aspx", "confirmrequestbureau")]
        static object ConfirmNcb(Call call)
        {
            var pending = Pending(call, "NCB");
            if (!call.CheckOtp(null, call["otppassword"]))
                throw new BankError("A0007", "The OTP is incorrect");
            var account = OwnAccount(call, (string)pending["AccountNo"]);
            decimal fee = (decimal)pending["Fee"];
            if (fee > (decimal)account["Balance"])
                throw new BankError("A0005", "Insufficient balance in account " + account["AccountNo"]);
            call.Bank.Post(account, -fee, "NCB report fee");
            var application = Apply(call, (JObject)pending.DeepClone());
            call.Bank.Record(new JObject { ["CustomerID"] = call.Customer["CustomerID"], ["Type"] = "NCB", ["TransactionID"] = application["ApplicationID"], ["FromAccountNo"] = account["AccountNo"], ["Amount"] = fee, ["Fee"] = 0m });
            call.Session.Pending.Remove("NCB");
            call.Bank.Save();
            var t = Transaction(account, fee, 0m);
            t["TransactionType"] = "RequestCreditBureau"; t["RefNo"] = application["ApplicationID"]; t["Ref1"] = pending["Package"].ToString(); t["Memo"] = pending["Memo"];
            return t;
        }

        // ---- auto-debit --------------------------------------------------------------------------------------------

        /// <summary>An auto-debit of a biller's bills: the biller, its references, the customer's account (not already set up).</summary>
        [Route("MobileService.aspx", "preapplyautodebit")]
        static object PreAutoDebit(Call call)
        {
            var account = OwnAccount(call, call["fraccno"]);
            var biller = call.Bank.Find("billers", "BillerID", call["billerid"]) ?? throw new BankError("A0008", "Unknown biller " + call["billerid"]);
            if (string.IsNullOrWhiteSpace(call["ref1"]))
                throw new BankError("A0009", "Please give the reference of your bill");
            if (call.Bank.List("applications").OfType<JObject>().Any(a => (string)a["Type"] == "AutoDebit" && (string)a["Status"] == "Applied" && (string)a["BillerID"] == (string)biller["BillerID"] && (string)a["Ref1"] == call["ref1"]))
                throw new BankError("A0010", "This bill is already paid by auto-debit");
            call.Session.Pending["AutoDebit"] = new JObject
            {
                ["Type"] = "AutoDebit", ["AccountNo"] = account["AccountNo"], ["BillerID"] = biller["BillerID"], ["BillerName"] = biller["NameEN"],
                ["Ref1"] = call["ref1"], ["Ref2"] = call["ref2"], ["Ref3"] = call["ref3"], ["Limit"] = decimal.TryParse(call["amount"], NumberStyles.Number, CultureInfo.InvariantCulture, out var l) ? l : (decimal?)null,
            };
            var t = Transaction(account, l, 0m);
            t["TransactionType"] = "ApplyAutoDebit"; t["BillerCode"] = biller["BillerID"]; t["ToAccNo"] = biller["AccountNo"]; t["ToAccNameEN"] = biller["NameEN"]; t["ToAccNameTH"] = biller["NameTH"]; t["BillerNameEng"] = biller["NameEN"]; t["BillerNameThai"] = biller["NameTH"];
            t["Ref1"] = call["ref1"]; t["Ref2"] = call["ref2"]; t["Ref3"] = call["ref3"];
            return t;
        }

        [Route("MobileService.aspx", "confirmotpapplyautodebit")]
        static object AutoDebitOtp(Call call)
        {
            Pending(call, "AutoDebit");
            return new JObject { ["OTPRef"] = call.SendOtp((string)call.Customer["MobileNo"]), ["MobileOTP"] = call.Customer["MobileNo"] };
        }

        [Route("MobileService.aspx", "confirmapplyautodebit")]
        static object ConfirmAutoDebit(Call call)
        {
            var pending = Pending(call, "AutoDebit");
            if (!call.CheckOtp(null, call["otppassword"]))
                throw new BankError("A0007", "The OTP is incorrect");
            var account = OwnAccount(call, (string)pending["AccountNo"]);
            var application = Apply(call, (JObject)pending.DeepClone());
            call.Session.Pending.Remove("AutoDebit");
            call.Bank.Save();
            var t = Transaction(account, (decimal?)pending["Limit"] ?? 0m, 0m);
            var biller = call.Bank.Find("billers", "BillerID", (string)pending["BillerID"]);
            t["TransactionType"] = "ApplyAutoDebit"; t["RefNo"] = application["ApplicationID"]; t["BillerCode"] = pending["BillerID"];
            t["ToAccNo"] = biller["AccountNo"]; t["ToAccNameEN"] = biller["NameEN"]; t["ToAccNameTH"] = biller["NameTH"]; t["BillerNameEng"] = biller["NameEN"]; t["BillerNameThai"] = biller["NameTH"];
            t["Ref1"] = pending["Ref1"]; t["Ref2"] = pending["Ref2"]; t["Ref3"] = pending["Ref3"];
            return t;
        }

        // ---- SMS banking -------------------------------------------------------------------------------------------

        static System.Collections.Generic.List<JObject> SmsAccounts(Call call) =>
            call.Bank.AccountsOf((string)call.Customer["CustomerID"]).Where(a => (string)a["AccountType"] == "Saving" || (string)a["AccountType"] == "Current").ToList();

        static JObject SmsAccount(Call call, JToken accId)
        {
            var accounts = SmsAccounts(call);
            int id = (int?)accId ?? 0;
            if (id < 1 || id > accounts.Count)
                throw new BankError("A0002", "Unknown account");
            return accounts[id - 1];
        }

        static JObject Subscription(Call call, JObject account) =>
            call.Bank.List("applications").OfType<JObject>().LastOrDefault(a => (string)a["Type"] == "SMS" && (string)a["Status"] == "Applied" && (string)a["AccountNo"] == (string)account["AccountNo"]);

        /// <summary>The package an account gets: the first of the store's SMS packages.</summary>
        static JObject Package(Call call) => call.Bank.List("smsPackages").OfType<JObject>().First();

        static JObject SmsEntity(Call call, JObject account, string mobile, JObject package) => new JObject
        {
            ["AccountName"] = Funds.Name(call.Customer), ["AccountNo"] = account["AccountNo"],
            ["PackageName"] = package["NameEN"], ["PackageDesc"] = $"{package["DescriptionEN"]}; {(decimal)package["MonthlyFee"]:N2} THB a month",
            ["MobileNo"] = mobile, ["TransactionDate"] = DateTime.Now.ToString("s"),
        };

        [Route(Sms + "GetContentTermAndCond")]
        static object SmsTerms(Call call)
        {
            _ = call.Customer;
            var terms = call.Bank.Find("terms", "SubType", "SmsBanking" + call["FlagType"]) ?? call.Bank.Find("terms", "SubType", "default");
            return new JObject { ["Version"] = terms["Version"], ["KMAHTMLPathEN"] = terms["PathEN"], ["KMAHTMLPathTH"] = terms["PathTH"] };
        }

        [Route(Sms + "ListAccount")]
        static object SmsListAccounts(Call call)
        {
            int id = 0;
            var list = new JArray(SmsAccounts(call).Select(a =>
            {
                var e = Funds.AccountEntity(a, ++id);
                e["ToSMS"] = Subscription(call, a)?["MobileNo"];
                return e;
            }));
            return new JObject { ["Account"] = list, ["TotalRecord"] = list.Count };
        }

        /// <summary>SMS alerts for an account not yet subscribed, to a Thai mobile number (10 digits starting 0).</summary>
        [Route(Sms + "PreApplySMSBanking")]
        static object SmsPreApply(Call call)
        {
            var account = SmsAccount(call, call.Body?["AccID"]);
            string mobile = (call["MobileNo"] ?? "").Replace("-", "");
            if (mobile.Length != 10 || !mobile.StartsWith("0") || !mobile.All(char.IsDigit))
                throw new BankError("A0011", "Please give a 10-digit mobile number");
            if (Subscription(call, account) != null)
                throw new BankError("A0012", "SMS banking is already on for account " + account["AccountNo"]);
            var package = Package(call);
            call.Session.Pending["SMS"] = new JObject { ["Type"] = "SMS", ["Flow"] = "Apply", ["AccountNo"] = account["AccountNo"], ["MobileNo"] = mobile, ["Package"] = package["Code"], ["Fee"] = package["MonthlyFee"] };
            return SmsEntity(call, account, mobile, package);
        }

        [Route(Sms + "PreCancelSMSBanking")]
        static object SmsPreCancel(Call call)
        {
            var account = SmsAccount(call, call.Body?["AccID"]);
            var subscription = Subscription(call, account) ?? throw new BankError("A0013", "SMS banking is not on for account " + account["AccountNo"]);
            call.Session.Pending["SMS"] = new JObject { ["Type"] = "SMS", ["Flow"] = "Cancel", ["AccountNo"] = account["AccountNo"], ["ApplicationID"] = subscription["ApplicationID"] };
            return SmsEntity(call, account, (string)subscription["MobileNo"], call.Bank.Find("smsPackages", "Code", (string)subscription["Package"]) ?? Package(call));
        }

        [Route(Sms + "GetOTPApplySMSBanking")]
        [Route(Sms + "GetOTPCancelSMSBanking")]
        static object SmsOtp(Call call)
        {
            Pending(call, "SMS");
            string mobile = (string)call.Customer["MobileNo"];
            return new JObject { ["OTPRefNo"] = call.SendOtp(mobile), ["MobileNo"] = mobile };
        }

        static void CheckSmsOtp(Call call)
        {
            var otp = call.Body?["OTP"] as JArray;
            if (otp == null || otp.Count < 2 || !call.CheckOtp((string)otp[0], (string)otp[1]))
                throw new BankError("A0007", "The OTP is incorrect");
        }

        /// <summary>The OTP confirms the apply: the package's first month is debited and the subscription kept.</summary>
        [Route(Sms + "ConfirmApplySMSBanking")]
        static object SmsConfirmApply(Call call)
        {
            var pending = Pending(call, "SMS");
            if ((string)pending["Flow"] != "Apply")
                throw new BankError("A0001", "Please start the application again");
            CheckSmsOtp(call);
            var account = OwnAccount(call, (string)pending["AccountNo"]);
            decimal fee = (decimal)pending["Fee"];
            if (fee > (decimal)account["Balance"])
                throw new BankError("A0005", "Insufficient balance in account " + account["AccountNo"]);
            call.Bank.Post(account, -fee, "SMS banking monthly fee");
            var application = Apply(call, (JObject)pending.DeepClone());
            call.Session.Pending.Remove("SMS");
            call.Bank.Save();
            var e = SmsEntity(call, account, (string)pending["MobileNo"], call.Bank.Find("smsPackages", "Code", (string)pending["Package"]));
            e["RefNo"] = application["ApplicationID"];
            return e;
        }

        [Route(Sms + "ConfirmCancelSMSBanking")]
        static object SmsConfirmCancel(Call call)
        {
            var pending = Pending(call, "SMS");
            if ((string)pending["Flow"] != "Cancel")
                throw new BankError("A0001", "Please start the application again");
            CheckSmsOtp(call);
            var subscription = call.Bank.Find("applications", "ApplicationID", (string)pending["ApplicationID"]);
            subscription["Status"] = "Cancelled";
            subscription["CancelDate"] = DateTime.Now.ToString("s");
            call.Session.Pending.Remove("SMS");
            call.Bank.Save();
            var account = OwnAccount(call, (string)pending["AccountNo"]);
            var e = SmsEntity(call, account, (string)subscription["MobileNo"], call.Bank.Find("smsPackages", "Code", (string)subscription["Package"]));
            e["RefNo"] = subscription["ApplicationID"];
            return e;
        }
    }
}
