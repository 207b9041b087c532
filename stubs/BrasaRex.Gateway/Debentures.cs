// The stand-in for the bank's servers: debentures and IPO shares (DebentureService.aspx): the customer's investor
// registration, the offerings the store holds (AssetType 1 debenture, 2 IPO), a subscription (amount from a
// deposit account in steps of the offering's multiple, the account that refunds, the delivery broker, PIN
// confirmation that debits the account), and the subscriptions' history.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Debentures
    {
        const string Service = "DebentureService.aspx";

        static JObject Registration(Call call) => call.Bank.Find("debentureCustomers", "CustomerID", (string)call.Customer["CustomerID"]);

        static JObject Registered(Call call) => Registration(call) ?? throw new BankError("D0001", "Please register as a debenture investor first");

        /// <summary>The subscription in progress on this session.</summary>
        static JObject Pending(Call call) =>
            call.Session.Pending.TryGetValue("Debenture", out var p) ? (JObject)p : throw new BankError("D0002", "Please choose the offering again");

        static JObject Asset(Call call, string code) =>
            call.Bank.List("debentureAssets").OfType<JObject>().FirstOrDefault(a => (string)a["SetCode"] == code || (string)a["AssetCode"] == code)
            ?? throw new BankError("D0003", "Unknown offering " + code);

        static bool Open(JObject asset) =>
            DateTime.Today >= DateTime.Parse((string)asset["PeriodDateFrom"], CultureInfo.InvariantCulture)
            && DateTime.Today <= DateTime.Parse((string)asset["PeriodDateTo"], CultureInfo.InvariantCulture);

        static JObject AssetEntity(JObject a)
        {
            var e = (JObject)a.DeepClone();
            e["MinimumValue"] = (double)(decimal)a["MinimumValue"];
            e["DoubleValue"] = (double)(decimal)a["DoubleValue"];
            return e;
        }

        /// <summary>The customer's investor registration, or an entity with no CustomerID (not registered).</summary>
        [Route(Service, "getregisterdebenture")]
        static object Register(Call call)
        {
            var customer = call.Customer;
            var reg = Registration(call);
            if (reg == null)
                return new JObject { ["CustomerID"] = null };
            return new JObject
            {
                ["CustomerID"] = customer["CustomerID"], ["Register_ID"] = reg["RegisterID"],
                ["Title_Name_EN"] = customer["TitleEN"], ["First_Name_EN"] = customer["FirstNameEN"], ["Last_Name_EN"] = customer["LastNameEN"],
                ["Title_Name"] = customer["TitleTH"], ["First_Name"] = customer["FirstNameTH"], ["Last_Name"] = customer["LastNameTH"],
            };
        }

        /// <summary>The identity check against the civil registry: the customer's registration is current.</summary>
        [Route(Service, "checkcountdopa")]
        static object CheckDopa(Call call) { Registered(call); return new JObject { ["Result"] = true }; }

        /// <summary>The offerings of the asked type whose subscription period is open today.</summary>
        [Route(Service, "debenturelistasset")]
        static object ListAssets(Call call)
        {
            Registered(call);
            int type = (int?)JObject.Parse(call["assetinfoentity"] ?? "{}")["AssetType"] ?? 1;
            var list = new JArray(call.Bank.List("debentureAssets").OfType<JObject>().Where(a => (int)a["AssetType"] == type && Open(a)).Select(AssetEntity));
            return new JObject { ["Asset"] = list, ["TotalRecord"] = list.Count };
        }

        [Route(Service, "debenturegetassetinfo")]
        static object AssetInfo(Call call)
        {
            Registered(call);
            var asked = JObject.Parse(call["assetinfoentity"] ?? "{}");
            var asset = Asset(call, (string)asked["SetCode"] ?? (string)asked["AssetCode"]);
            call.Session.Pending["Debenture"] = new JObject { ["SetCode"] = asset["SetCode"] };
            return AssetEntity(asset);
        }

        /// <summary>The customer may subscribe while the period is open, when the offering's risk is within their suitability.</summary>
        [Route(Service, "debenturecheckeligible")]
        static object CheckEligible(Call call)
        {
            Registered(call);
            var asset = Asset(call, call["setcode"]);
            if (!Open(asset))
                throw new BankError("D0004", "The subscription period of " + asset["SetCode"] + " is closed");
            int allowed = Funds.SuitLevel(call);
            if (allowed == 0)
                throw new BankError("D0005", "Please take the suitability test first");
            if (int.Parse((string)asset["RiskLevel"]) > allowed)
                return new JObject { ["Result"] = true, ["ResultID"] = "E", ["ErrorMessage"] = $"The risk level of {asset["SetCode"]} ({asset["RiskLevel"]}) is above your suitability ({allowed})" };
            Pending(call)["SetCode"] = asset["SetCode"];
            return new JObject { ["Result"] = true, ["ResultID"] = "" };
        }

        /// <summary>The consent to the factsheet is kept; the reply lists the deposit accounts to pay from.</summary>
        [Route(Service, "debenturesaveassetconsent")]
        static object Consent(Call call)
        {
            var customer = call.Customer;
            var pending = Pending(call);
            pending["Consent"] = DateTime.Now.ToString("s");
            var accounts = call.Bank.AccountsOf((string)customer["CustomerID"]).Where(a => (string)a["AccountType"] == "Saving" || (string)a["AccountType"] == "Current").ToList();
            pending["Accounts"] = new JArray(accounts.Select(a => a["AccountNo"]));
            int id = 0;
            var list = new JArray(accounts.Select(a => Funds.AccountEntity(a, ++id)));
            return new JObject { ["Account"] = list, ["TotalRecord"] = list.Count };
        }

        static JObject AccountOf(Call call, JObject pending, string accId)
        {
            var numbers = (JArray)pending["Accounts"] ?? throw new BankError("D0002", "Please choose the offering again");
            int id = int.TryParse(accId, out int i) ? i : 0;
            if (id < 1 || id > numbers.Count)
                throw new BankError("D0007", "Unknown account");
            return call.Bank.Account((string)numbers[id - 1]);
        }

        /// <summary>The amount: at least the offering's minimum, in its steps, within the paying account's balance.</summary>
        [Route(Service, "debenturecalculateamountvalue")]
        static object Amount(Call call)
        {
            var pending = Pending(call);
            var asset = Asset(call, (string)pending["SetCode"]);
            var account = AccountOf(call, pending, call["accid"]);
            decimal amount = Funds.Amount(call["amount"]);
            decimal min = (decimal)asset["MinimumValue"], step = (decimal)asset["DoubleValue"];
            // An IPO is asked for in shares, paid at the offering price (its ParValue); a debenture in baht.
            decimal price = decimal.Parse((string)asset["ParValue"], CultureInfo.InvariantCulture);
            bool shares = (int)asset["AssetType"] == 2;
            string unit = shares ? "shares" : "THB";
            if (amount < min)
                throw new BankError("D0008", $"The minimum subscription is {min:N2} {unit}");
            if ((amount - min) % step != 0)
                throw new BankError("D0009", $"The amount must be in steps of {step:N2} {unit}");
            decimal baht = shares ? amount * price : amount;
            if (baht > (decimal)account["Balance"])
                throw new BankError("D0010", "Insufficient balance in account " + account["AccountNo"]);
            pending["AccountNo"] = account["AccountNo"];
            pending["Amount"] = baht;
            pending["Unit"] = shares ? amount : Math.Round(amount / price, 4);
            return new JObject { ["Result"] = true, ["ResultValue"] = baht.ToString(CultureInfo.InvariantCulture) };
        }

        [Route(Service, "debenturesavetransfermemo")]
        static object Memo(Call call)
        {
            var pending = Pending(call);
            pending["Memo"] = call["note"];
            return new JObject { ["RiskLowFlag"] = false, ["SuitExpireFlag"] = false, ["CustName"] = Funds.Name(call.Customer) };
        }

        /// <summary>The customer accepts the IPO's suitability terms; the acceptance is kept with the subscription.</summary>
        [Route(Service, "acceptsuittempipo")]
        static object AcceptSuitTerms(Call call)
        {
            Pending(call)["SuitTermsAccepted"] = DateTime.Now.ToString("s");
            return new JObject { ["Result"] = true };
        }

        /// <summary>The account that a refund goes to; the reply lists the brokers that can hold the units.</summary>
        [Route(Service, "debenturesaveredeemaccount")]
        static object RedeemAccount(Call call)
        {
            var pending = Pending(call);
            var account = AccountOf(call, pending, call["accid"]);
            pending["RefundAccountNo"] = account["AccountNo"];
            var brokers = call.Bank.List("debentureBrokers");
            return new JObject { ["CustNameTH"] = (string)call.Customer["FirstNameTH"] + " " + (string)call.Customer["LastNameTH"], ["Broker"] = brokers.DeepClone(), ["TotalRecord"] = brokers.Count };
        }

        /// <summary>Reserves the units: the delivery (a broker's account, or the issuer's registrar when none is named).</summary>
        [Route(Service, "debenturereserve")]
        static object Reserve(Call call)
        {
            var pending = Pending(call);
            if (pending["Amount"] == null || pending["RefundAccountNo"] == null)
                throw new BankError("D0002", "Please choose the offering again");
            string broker = call["brokerno"];
            if (!string.IsNullOrEmpty(broker) && call.Bank.Find("debentureBrokers", "BrokerNo", broker) == null)
                throw new BankError("D0011", "Unknown broker " + broker);
            pending["BrokerNo"] = broker;
            pending["BrokerAccNo"] = call["brokeraccno"];
            pending["BrokerAccName"] = call["accname"];
            pending["ShareOrder"] = call["shareorder"];
            pending["ReserveNo"] = "RS" + DateTime.Now.ToString("yyMMddHHmmss");
            return new JObject { ["Result"] = true, ["ResultValue"] = pending["ReserveNo"] };
        }

        [Route(Service, "debenturereservecancel")]
        static object Cancel(Call call) { _ = call.Customer; call.Session.Pending.Remove("Debenture"); return new JObject { ["Result"] = true }; }

        static JObject Transaction(Call call, JObject pending, JObject asset)
        {
            var account = call.Bank.Account((string)pending["AccountNo"]);
            decimal amount = (decimal)pending["Amount"];
            return new JObject
            {
                ["FrAccNo"] = account["AccountNo"], ["FrAccNameEN"] = account["ProductName"], ["FrAccNameTH"] = account["ProductName"],
                ["ToSetCode"] = asset["SetCode"], ["ToSetDesc"] = asset["SetDesc"],
                ["Amount"] = amount, ["TrasactionFee"] = 0m, ["TransferFee"] = 0m,
                ["Unit"] = pending["Unit"],
                ["RedeemAccNo"] = pending["RefundAccountNo"], ["Memo"] = pending["Memo"], ["ReserveNo"] = pending["ReserveNo"],
                ["RefNo"] = pending["RefNo"], ["TranDateTime"] = pending["Date"],
            };
        }

        [Route(Service, "debentureprebillpayment")]
        static object Preview(Call call)
        {
            var pending = Pending(call);
            if (pending["ReserveNo"] == null)
                throw new BankError("D0002", "Please choose the offering again");
            pending["RefNo"] = "DB" + DateTime.Now.ToString("yyMMddHHmmss") + Gateway.RandomText(3).ToUpperInvariant();
            pending["Date"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
            return Transaction(call, pending, Asset(call, (string)pending["SetCode"]));
        }

        /// <summary>Pays the subscription with the customer's PIN: the account is debited and the subscription recorded.</summary>
        [Route(Service, "debentureconfirmbillpayment")]
        static object Pay(Call call)
        {
            var customer = call.Customer;
            var pending = Pending(call);
            if (pending["RefNo"] == null)
                throw new BankError("D0002", "Please choose the offering again");
            if (call["pin"] != (string)customer["PIN"])
                throw new BankError("D0012", "The PIN is incorrect");
            var asset = Asset(call, (string)pending["SetCode"]);
            var account = call.Bank.Account((string)pending["AccountNo"]);
            decimal amount = (decimal)pending["Amount"];
            if (amount > (decimal)account["Balance"])
                throw new BankError("D0010", "Insufficient balance in account " + account["AccountNo"]);
            call.Bank.Post(account, -amount, "Subscription " + asset["SetCode"]);
            var result = Transaction(call, pending, asset);
            call.Bank.List("debentureSubscriptions").Add(new JObject
            {
                ["RefNo"] = pending["RefNo"], ["CustomerID"] = customer["CustomerID"], ["SetCode"] = asset["SetCode"], ["AssetType"] = asset["AssetType"],
                ["AccountNo"] = account["AccountNo"], ["RefundAccountNo"] = pending["RefundAccountNo"], ["Amount"] = amount, ["Unit"] = result["Unit"],
                ["BrokerNo"] = pending["BrokerNo"], ["BrokerAccNo"] = pending["BrokerAccNo"], ["BrokerAccName"] = pending["BrokerAccName"],
                ["ReserveNo"] = pending["ReserveNo"], ["Memo"] = pending["Memo"], ["SuitTermsAccepted"] = pending["SuitTermsAccepted"], ["Date"] = DateTime.Now.ToString("s"),
            });
            call.Bank.Record(new JObject
            {
                ["CustomerID"] = customer["CustomerID"], ["Type"] = asset["AssetType"].ToString() == "2" ? "IPO" : "Debenture", ["TransactionID"] = pending["RefNo"],
                ["FromAccountNo"] = account["AccountNo"], ["ToAccountNo"] = asset["SetCode"], ["Amount"] = amount, ["Fee"] = 0m,
            });
            call.Session.Pending.Remove("Debenture");
            call.Bank.Save();
            return result;
        }

        /// <summary>The customer's subscriptions of the asked type, newest first.</summary>
        [Route(Service, "listdebenturesubscriptionhistory")]
        static object History(Call call)
        {
            var customer = call.Customer;
            string type = call["AssetType"] ?? "1";
            type = type == "IPO" ? "2" : type == "Debenture" ? "1" : type;
            var list = new JArray();
            foreach (var s in call.Bank.List("debentureSubscriptions").OfType<JObject>().Where(s => (string)s["CustomerID"] == (string)customer["CustomerID"] && s["AssetType"].ToString() == type).Reverse())
            {
                var asset = Asset(call, (string)s["SetCode"]);
                var account = call.Bank.Account((string)s["AccountNo"]);
                list.Add(new JObject
                {
                    ["RefNo"] = s["RefNo"], ["CustID"] = customer["CustomerID"], ["SetCode"] = asset["SetCode"], ["AssetCode"] = asset["AssetCode"],
                    ["AssetName"] = asset["SetDesc"], ["AssetNameEN"] = asset["SetDesc"], ["AssetNameTH"] = asset["SetDesc"],
                    ["RiskLevel"] = int.Parse((string)asset["RiskLevel"]), ["FromAccNo"] = s["AccountNo"], ["FromAccName"] = account?["ProductName"],
                    ["RefundAccNo"] = s["RefundAccountNo"], ["Amount"] = s["Amount"], ["FeeAmount"] = 0m, ["Unit"] = s["Unit"],
                    ["BrokerNo"] = s["BrokerNo"], ["BrokerCustomerAccNo"] = s["BrokerAccNo"], ["BrokerCustomerAccName"] = s["BrokerAccName"],
                    ["ReserveNo"] = s["ReserveNo"], ["Memo"] = s["Memo"], ["State"] = 1, ["CancelFlag"] = false, ["CurrencyCode"] = "THB",
                    ["CreatedDate"] = s["Date"],
                });
            }
            return new JObject { ["Applications"] = list, ["TotalRecord"] = list.Count };
        }
    }
}
