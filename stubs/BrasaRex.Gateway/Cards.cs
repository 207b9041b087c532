// The stand-in for the bank's servers: the signed-in customer's cards. Debit cards of deposit accounts
// ("debitCards": status, on/off, limits, PIN), the travel card with its foreign-currency wallets and the
// rate alerts ("travelCards", "fxRateAlerts", at the rates of "exchangeRates"), and credit cards (the
// "accounts" items of type CreditCard: billed and unbilled items, payment, cash advance, points; the card company's
// check of a payment by card on its web page).
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    /// <summary>
    /// Answers the app's card requests by reading and changing the store's lists (accounts,
    /// creditCardBills, debitCards, travelCards, exchangeRates, fxRateAlerts, redeemCatalogues) and
    /// its rule objects. Each multi-step flow keeps its state in the session's Pending map under
    /// one key, such as cashAdvance, redemption, debitLimit, cardPin, cardCancel, fx, cardApply or
    /// fxAlert. An early step checks the input and stores the entry, and later steps read it back
    /// or throw. The last step checks the OTP or PIN, posts the amounts, records the transaction,
    /// removes the key and saves. A card's balance is negative while money is owed on it.
    /// </summary>
    static class Cards
    {
        /// <summary>A statement line (Date, Description, Amount: positive in, negative out) as the app's StatementEntity.</summary>
        internal static JObject Line(JObject line) => new JObject
        {
            ["TranDateTime"] = line["Date"],
            ["PostDateTime"] = line["PostDate"] ?? line["Date"],
            ["TranDetailEN"] = line["Description"],
            ["TranDetailTH"] = line["Description"],
            ["LongDescriptionEN"] = line["Description"],
            ["LongDescriptionTH"] = line["Description"],
            ["TranChannel"] = line["Channel"],
            ["AmountType"] = (decimal)line["Amount"] < 0 ? "DR" : "CR",
            ["TranAmount"] = Math.Abs((decimal)line["Amount"]),
            ["AvialBal"] = line["Balance"] ?? 0m,
        };

        // ---- Credit cards ----

        static JObject CreditCard(Call call, string number)
        {
            var card = ManageAccounts.Own(call, number);
            if ((string)card["AccountType"] != "CreditCard")
                throw new BankError("M0010", "The account " + number + " is not a credit card.");
            return card;
        }

        // The card's items not billed yet: its statement lines after the latest bill's date.
        [Route("MobileService.aspx", "ListUnBillStatement")]
        static object Unbilled(Call call)
        {
            var card = CreditCard(call, call["accno"]);
            string billed = call.Bank.List("creditCardBills").OfType<JObject>().Where(b => (string)b["AccountNo"] == (string)card["AccountNo"])
                .Select(b => (string)b["StmDate"]).DefaultIfEmpty("").Max();
            var lines = (card["Statement"] as JArray ?? new JArray()).OfType<JObject>().Where(l => string.CompareOrdinal((string)l["Date"], billed) > 0).Reverse();
            return new JObject
            {
                ["AccNo"] = card["AccountNo"],
                ["CreditLimit"] = card["CreditLimit"],
                ["Total"] = -(decimal)card["Balance"],
                ["Statement"] = new JArray(lines.Select(Line)),
            };
        }

        // The customer accepts a version of a service's terms (the card's cash advance or redemption, the debit or
        // travel card's application, ...): kept in "termsAccepted".
        [Route("RegisterService.aspx", "accepttempandcond")]
        static object AcceptTerms(Call call)
        {
            call.Bank.List("termsAccepted").Add(new JObject
            {
                ["CustomerID"] = call.Customer["CustomerID"], ["Version"] = call["tempversion"], ["Flow"] = call["stateflow"], ["Date"] = DateTime.Now.ToString("s"),
            });
            call.Bank.Save();
            return new { Result = true };
        }

        // A billed statement of the card: index 0 the latest cycle, then older ones ("creditCardBills").
        [Route("MobileService.aspx", "listbillstatement")]
        static object BillStatement(Call call)
        {
            var card = CreditCard(call, call["accno"]);
            var bills = call.Bank.List("creditCardBills").OfType<JObject>().Where(b => (string)b["AccountNo"] == (string)card["AccountNo"])
                .OrderByDescending(b => (string)b["StmDate"]).ToList();
            int.TryParse(call["index"], out int index);
            if (index >= bills.Count)
                throw new BankError("M0011", "There is no statement for that month.");
            var bill = bills[index];
            return new JObject
            {
                ["AccNo"] = card["AccountNo"],
                ["StmDate"] = bill["StmDate"],
                ["PaymentDueDate"] = bill["DueDate"],
                ["MinimumPayment"] = bill["MinimumPayment"],
                ["Total"] = bill["Total"],
                ["CreditLimit"] = card["CreditLimit"],
                ["HistoryDate"] = new JArray(bills.Select(b => b["StmDate"])),
                ["IsViewPDF"] = false,
                ["Statement"] = new JArray(((JArray)bill["Items"]).OfType<JObject>().Select(Line)),
            };
        }

        static JToken Rule(Call call, string name) => call.Bank.Data["cardRules"]?[name];

        // A cash advance from the card into the customer's own account, kept in the session from the first step
        // to the last: the card, the account paid into, the amount, the rate.
        static JObject CashAdvance(Call call, bool started = true)
        {
            if (call.Session.Pending.TryGetValue("cashAdvance", out var pending))
                return (JObject)pending;
            if (started)
                throw new BankError("M0012", "Start the cash advance again.");
            return null;
        }

        static JObject CashEntity(Call call, JObject cash)
        {
            var card = CreditCard(call, (string)cash["CardNo"]);
            var to = ManageAccounts.Own(call, (string)cash["ToAccNo"]);
            var customer = call.Customer;
            return new JObject
            {
                ["FrCardNo"] = card["AccountNo"],
                ["FrAccNo"] = card["AccountNo"],
                ["FrAccNameEN"] = card["CardNameEN"],
                ["FrAccNameTH"] = card["CardNameTH"],
                ["FrBankCode"] = "025",
                ["FixedDepType"] = 1,
                ["CashTotal"] = AvailableCash(card),
                ["CardTotal"] = ((decimal?)card["CreditLimit"] ?? 0m) + (decimal)card["Balance"],
                ["ToAccNo"] = to["AccountNo"],
                ["ToAccNameEN"] = customer["FirstNameEN"] + " " + customer["LastNameEN"],
                ["ToAccNameTH"] = customer["FirstNameTH"] + " " + customer["LastNameTH"],
                ["ToBankCode"] = "025",
                ["ToBankName"] = call.Bank.Data["cardRules"]?["BankName"],
                ["Amount"] = cash["Amount"],
                ["ToInterest"] = cash["Interest"],
                ["TransactionType"] = 20,
            };
        }

        // What the card can still give in cash: its cash limit, no more than the credit left.
        static decimal AvailableCash(JObject card)
        {
            decimal owed = -(decimal)card["Balance"];
            return Math.Max(0m, Math.Min((decimal?)card["CashLimit"] ?? 0m, ((decimal?)card["CreditLimit"] ?? 0m) - owed));
        }

        // The cash goes into the customer's first open savings or current account (the book bank on file).
        [Route("MobileService.aspx", "checkbookbankandconsent")]
        static object CashStart(Call call)
        {
            var card = CreditCard(call, call["accno"]);
            var to = ManageAccounts.Ordered(call).FirstOrDefault(a => ((string)a["AccountType"] == "Saving" || (string)a["AccountType"] == "Current") && (string)a["Status"] == "Active")
                ?? throw new BankError("M0013", "You have no account to receive the cash.");
            var cash = new JObject { ["CardNo"] = card["AccountNo"], ["ToAccNo"] = to["AccountNo"], ["Interest"] = Rule(call, "CashAdvanceInterestPercent") };
            call.Session.Pending["cashAdvance"] = cash;
            return CashEntity(call, cash);
        }

        [Route("MobileService.aspx", "selectgetcash")]
        static object CashAmount(Call call)
        {
            var cash = CashAdvance(call);
            var card = CreditCard(call, (string)cash["CardNo"]);
            if (!decimal.TryParse(call["amount"], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal amount) || amount <= 0)
                throw new BankError("M0014", "Enter the amount of cash.");
            decimal step = (decimal?)Rule(call, "CashAdvanceMultiple") ?? 1m;
            if (amount % step != 0)
                throw new BankError("M0015", $"The amount must be a multiple of {step:N0} THB.");
            if (amount > AvailableCash(card))
                throw new BankError("M0016", $"The amount is above the cash you can get ({AvailableCash(card):N2} THB).");
            cash["Amount"] = amount;
            return CashEntity(call, cash);
        }

        [Route("MobileService.aspx", "accepttermsgetcash")]
        static object CashTerms(Call call)
        {
            var entity = CashEntity(call, CashAdvance(call));
            entity["ListInterest"] = new JArray(new JArray("12 months", "12"), new JArray("24 months", "24"));
            return entity;
        }

        [Route("MobileService.aspx", "pregetcash")]
        static object CashPreview(Call call) => CashEntity(call, CashAdvance(call));

        [Route("MobileService.aspx", "confirmgetcash")]
        static object CashConfirm(Call call)
        {
            var entity = CashEntity(call, CashAdvance(call));
            entity["OTPRef"] = call.SendOtp((string)call.Customer["MobileNo"]);
            entity["ConfirmFlow"] = 0;
            return entity;
        }

        // The OTP checked, the cash leaves the card (it is owed) and arrives in the account.
        [Route("MobileService.aspx", "getcash")]
        static object Cash(Call call)
        {
            var cash = CashAdvance(call);
            if (!call.CheckOtp(null, call["otppassword"]))
                throw new BankError("M0006", "The OTP is not correct.");
            var card = CreditCard(call, (string)cash["CardNo"]);
            var to = ManageAccounts.Own(call, (string)cash["ToAccNo"]);
            decimal amount = (decimal?)cash["Amount"] ?? throw new BankError("M0014", "Enter the amount of cash.");
            if (amount > AvailableCash(card))
                throw new BankError("M0016", $"The amount is above the cash you can get ({AvailableCash(card):N2} THB).");
            call.Bank.Post(card, -amount, "CASH ADVANCE");
            call.Bank.Post(to, amount, "Cash advance from card " + card["AccountNo"]);
            var record = call.Bank.Record(new JObject
            {
                ["CustomerID"] = call.Customer["CustomerID"], ["Type"] = "CashAdvance", ["FromAccountNo"] = card["AccountNo"],
                ["ToAccountNo"] = to["AccountNo"], ["Amount"] = amount, ["Fee"] = 0m,
            });
            call.Session.Pending.Remove("cashAdvance");
            call.Bank.Save();
            var entity = CashEntity(call, cash);
            entity["TranDateTime"] = entity["StartDate"] = record["Date"];
            entity["DueDate"] = card["DueDate"];
            entity["RefNo"] = record["TransactionID"];
            entity["TranID"] = call.Bank.List("transactions").Count;
            return entity;
        }

        // ---- The card company's check of a payment by card on its own web page (travel insurance, funds, the marketplace) ----

        /// <summary>
        /// The card company's check of a payment by card (the app posts cardno, expirydate MM-yyyy and cvv in clear): a
        /// credit card the store holds, its expiry and CVV, its available credit for the amount. The answer is its check
        /// page, which the app's web view shows, with the link to the job's response address; the job waits in the session
        /// (with the card and the token of that link) until the response address is followed.
        /// </summary>
        internal static string CheckPage(Call call, string response, string payee, decimal amount, JObject job)
        {
            var card = call.Bank.Account(call["cardno"]);
            if ((string)card?["AccountType"] != "CreditCard")
                throw new BankError("C0001", "The card number is not one of a card the card company holds.");
            if (call["expirydate"] != DateTime.Parse((string)card["CardExpiredDate"], CultureInfo.InvariantCulture).ToString("MM-yyyy") || call["cvv"] != (string)card["CVV"])
                throw new BankError("C0002", "The card's expiry date or CVV is not correct.");
            if (amount > (decimal)card["CreditLimit"] + (decimal)card["Balance"])
                throw new BankError("C0003", "The amount is above the card's available credit.");
            job["Token"] = Gateway.RandomText(24);
            job["CardNo"] = card["AccountNo"];
            job["Amount"] = amount;
            call.Session.Pending["cardCheck"] = job;
            string link = Gateway.Address + call.Path.Substring(1, call.Path.LastIndexOf('/')) + response + "?token=" + job["Token"];
            string number = (string)card["AccountNo"];
            return "<html><head><meta charset=\"utf-8\"></head><body><h3>Card payment check</h3><p>" + System.Net.WebUtility.HtmlEncode(payee)
                + "</p><p>Card xxxx-xxxx-xxxx-" + number.Substring(number.Length - 4) + "</p><p>" + amount.ToString("N2", CultureInfo.InvariantCulture)
                + " THB</p><p><a href=\"" + link + "\">Confirm the payment</a></p></body></html>";
        }

        /// <summary>
        /// The card company's answer at the response address: the job waiting for that link's token, now approved, with its
        /// session (and customer) given to the call; null when no job waits for it.
        /// </summary>
        internal static JObject Approve(Call call)
        {
            var session = call.Gateway.Sessions.FirstOrDefault(s => s.Pending.TryGetValue("cardCheck", out var job) && (string)((JObject)job)["Token"] == call["token"]);
            if (session == null)
                return null;
            call.Session = session;
            var approved = (JObject)session.Pending["cardCheck"];
            approved["Approved"] = true;
            return approved;
        }

        /// <summary>The card company's page at the response address.</summary>
        internal static string ResponsePage(string text) =>
            "<html><head><meta charset=\"utf-8\"></head><body><h3>Card payment</h3><p>" + System.Net.WebUtility.HtmlEncode(text) + "</p></body></html>";

        // ---- Points redemption: the card's CardPoint for the gifts of "redeemCatalogues" ----

        static System.Collections.Generic.IEnumerable<JObject> Catalogues(Call call) => call.Bank.List("redeemCatalogues").OfType<JObject>();

        static JObject Product(Call call, string code) =>
            Catalogues(call).SelectMany(c => c["Products"].OfType<JObject>()).FirstOrDefault(p => (string)p["ProductCode"] == code)
            ?? throw new BankError("M0020", "The gift " + code + " is not in the catalogue.");

        [Route("RedeemService.aspx", "getcardpointbyaccno")]
        static object CardPoints(Call call)
        {
            var card = CreditCard(call, call["accno"]);
            return new JObject { ["AccNo"] = card["AccountNo"], ["AccType"] = "CreditCard", ["CardPoint"] = card["CardPoint"] ?? 0 };
        }

        [Route("RedeemService.aspx", "listcataloguesredemption")]
        static object CatalogueList(Call call)
        {
            CreditCard(call, call["accno"]);
            return new JObject { ["Catalogues"] = new JArray(Catalogues(call).Select(c => new JObject { ["CatalogueID"] = c["CatalogueID"], ["CatalogueName"] = c["CatalogueName"], ["ProductType"] = c["ProductType"] })) };
        }

        [Route("RedeemService.aspx", "listproductredemption")]
        static object ProductList(Call call)
        {
            CreditCard(call, call["accno"]);
            int.TryParse(call["frompoint"], out int from);
            if (!int.TryParse(call["topoint"], out int to)) to = int.MaxValue;
            var catalogue = Catalogues(call).FirstOrDefault(c => (string)c["CatalogueID"] == call["catalogueid"]) ?? throw new BankError("M0021", "There is no such catalogue.");
            var products = catalogue["Products"].OfType<JObject>().Where(p => (int?)p["PointOnly"] >= from && (int?)p["PointOnly"] <= to
                && (string.IsNullOrEmpty(call["keyword"]) || ((string)p["ProductName"]).IndexOf(call["keyword"], StringComparison.OrdinalIgnoreCase) >= 0));
            return new JObject { ["RedeemProduct"] = new JArray(products.Select(p => (JObject)p.DeepClone())) };
        }

        static JObject Redemption(Call call) =>
            call.Session.Pending.TryGetValue("redemption", out var r) ? (JObject)r : throw new BankError("M0022", "Choose the gift again.");

        static JObject RedemptionEntity(Call call, JObject r, bool done = false)
        {
            var card = CreditCard(call, (string)r["CardNo"]);
            var product = Product(call, (string)r["ProductCode"]);
            return new JObject
            {
                ["FrAccNo"] = card["AccountNo"], ["FrCardNo"] = card["AccountNo"], ["FrAccNameEN"] = card["CardNameEN"], ["FrAccNameTH"] = card["CardNameTH"],
                ["ProductCode"] = product["ProductCode"], ["OrderDescription"] = product["ProductName"], ["Amount"] = r["Units"],
                ["PointUsed"] = r["Points"], ["Point"] = r["Points"], ["CashTotal"] = r["Cash"],
                ["PointTotal"] = ((int?)card["CardPoint"] ?? 0) - (done ? 0 : (int)r["Points"]),   // the points left after the redemption
                ["CardPoint"] = card["CardPoint"], ["UserReceive"] = r["UserReceive"], ["Address"] = r["Address"], ["ToMobileNo"] = r["Mobile"],
                ["Ref2"] = r["UserReceive"], ["Ref3"] = r["Address"], ["Ref5"] = r["Mobile"], ["TranDateTime"] = DateTime.Now.ToString("s"),
            };
        }

        // The gift and how many: the points (and cash, for a points-and-cash gift) are what the catalogue asks, times
        // the units; the card must hold the points and the catalogue the units.
        [Route("RedeemService.aspx", "preaycapredemption")]
        static object RedeemPreview(Call call)
        {
            var card = CreditCard(call, call["accno"]);
            var product = Product(call, call["productcode"]);
            if (!int.TryParse(call["amount"], out int units) || units <= 0)
                throw new BankError("M0023", "Enter how many to redeem.");
            bool withCash = call["paymenttype"] == "2";
            int points = units * ((int?)(withCash ? product["PointRequired"] : product["PointOnly"]) ?? 0);
            decimal cash = withCash ? units * ((decimal?)product["CashRequired"] ?? 0m) : 0m;
            if ((int?)product["RemainQuantity"] is int left && units > left)
                throw new BankError("M0024", $"Only {left} of this gift are left.");
            if (points > ((int?)card["CardPoint"] ?? 0))
                throw new BankError("M0025", $"Your card has {(int?)card["CardPoint"] ?? 0:N0} points; this needs {points:N0}.");
            var r = new JObject { ["CardNo"] = card["AccountNo"], ["ProductCode"] = product["ProductCode"], ["Units"] = units, ["Points"] = points, ["Cash"] = cash };
            call.Session.Pending["redemption"] = r;
            return RedemptionEntity(call, r);
        }

        [Route("RedeemService.aspx", "confirmaycapredemption")]
        static object RedeemDelivery(Call call)
        {
            var r = Redemption(call);
            if (string.IsNullOrWhiteSpace(call["userreceive"]) || string.IsNullOrWhiteSpace(call["address"]))
                throw new BankError("M0026", "Give the name and the address to send the gift to.");
            r["UserReceive"] = call["userreceive"];
            r["Address"] = call["address"];
            r["Mobile"] = call["contactmobileno"];
            return RedemptionEntity(call, r);
        }

        // The customer accepted the terms: the points leave the card and the gift is ordered.
        [Route("RedeemService.aspx", "accepttermsaycapredemption")]
        static object Redeem(Call call)
        {
            var r = Redemption(call);
            var card = CreditCard(call, (string)r["CardNo"]);
            var product = Product(call, (string)r["ProductCode"]);
            int points = (int)r["Points"];
            if (points > ((int?)card["CardPoint"] ?? 0))
                throw new BankError("M0025", $"Your card has {(int?)card["CardPoint"] ?? 0:N0} points; this needs {points:N0}.");
            card["CardPoint"] = ((int?)card["CardPoint"] ?? 0) - points;
            if (product["RemainQuantity"] != null)
                product["RemainQuantity"] = (int)product["RemainQuantity"] - (int)r["Units"];
            if ((decimal)r["Cash"] > 0)
                call.Bank.Post(card, -(decimal)r["Cash"], "REDEEM " + product["ProductName"]);
            var record = call.Bank.Record(new JObject
            {
                ["CustomerID"] = call.Customer["CustomerID"], ["Type"] = "Redemption", ["FromAccountNo"] = card["AccountNo"], ["ProductCode"] = product["ProductCode"],
                ["Units"] = r["Units"], ["Points"] = points, ["Amount"] = r["Cash"], ["UserReceive"] = r["UserReceive"], ["Address"] = r["Address"],
            });
            call.Session.Pending.Remove("redemption");
            call.Bank.Save();
            var entity = RedemptionEntity(call, r, true);
            entity["RewardRefCode"] = entity["RefNo"] = record["TransactionID"];
            entity["TranDateTime"] = record["Date"];
            return entity;
        }

        // ---- Debit cards of D-Saving accounts (/DSavingCard.Service/api) ----

        const string DCard = "/DSavingCard.Service/api/";

        // The store's card status words as the app's JHWCardStatus numbers.
        static readonly System.Collections.Generic.Dictionary<string, int> CardStatuses = new System.Collections.Generic.Dictionary<string, int>
        {
            ["New"] = 10, ["Tracking"] = 11, ["Active"] = 20, ["Lost"] = 30, ["Hold"] = 40, ["Replaced"] = 42, ["Closed"] = 99,
        };

        /// <summary>The signed-in customer's D-Saving debit card (the latest issued), else the bank's error.</summary>
        static JObject DSavingCard(Call call)
        {
            var account = ManageAccounts.Ordered(call).FirstOrDefault(a => (string)a["AccountType"] == "DSaving")
                ?? throw new BankError("M0040", "You have no D-Saving account.");
            return DebitCardOf(call.Bank, (string)account["AccountNo"]) ?? throw new BankError("M0041", "Your D-Saving account has no debit card.");
        }

        static JObject CardStatus(Call call, JObject card) => new JObject
        {
            ["cardNo"] = card["CardNo"],
            ["AccID"] = ManageAccounts.AccId(call.Bank, call.Bank.Account((string)card["AccountNo"])),
            ["CardStatus"] = CardStatuses.TryGetValue((string)card["Status"] ?? "", out int status) ? status : 10,
            ["WithdrawalLimit"] = ((decimal)card["WithdrawalLimit"]).ToString(System.Globalization.CultureInfo.InvariantCulture),
            ["SpendingLimit"] = ((decimal)card["SpendingLimit"]).ToString(System.Globalization.CultureInfo.InvariantCulture),
            ["OnOffFlag"] = (bool?)card["OnOff"] ?? true,
        };

        // Whether the customer may apply for a D-Saving debit card: none issued yet, or the last one closed or replaced.
        [Route(DCard + "ApplyDebitCard/CheckHaveDebitCard")]
        [Route(DCard + "ApplyDebitCard/CheckHaveDebitCardV2")]
        static object MayApply(Call call)
        {
            var account = ManageAccounts.Ordered(call).FirstOrDefault(a => (string)a["AccountType"] == "DSaving")
                ?? throw new BankError("M0040", "You have no D-Saving account.");
            return new { Result = Cardless(call.Bank, account) };
        }

        static bool Cardless(Bank bank, JObject account) =>
            DebitCardOf(bank, (string)account["AccountNo"]) is not JObject card || (string)card["Status"] == "Closed" || (string)card["Status"] == "Replaced";

        [Route(DCard + "ManageCard/CheckCardStatus")]
        static object DebitCardStatus(Call call) => CardStatus(call, DSavingCard(call));

        // No menu of the debit card is closed.
        [Route(DCard + "CircuitBreaker/CircuitBreaker")]
        static object DebitCardBreakers(Call call) => new JObject { ["CircuitBreakers"] = new JArray() };

        [Route(DCard + "ManageCard/GetConfigLimitAdjust")]
        static object LimitConfig(Call call) => call.Bank.Data["debitCardRules"] ?? throw new BankError("M0042", "Limits cannot be changed now.");

        /// <summary>A field of a request object, its name compared without case (the DTOs name some in camel case).</summary>
        static JToken Field(JObject request, string name) => request.GetValue(name, StringComparison.OrdinalIgnoreCase);

        static JObject OwnDebitCard(Call call, string cardNo)
        {
            var card = call.Bank.List("debitCards").OfType<JObject>().FirstOrDefault(c => (string)c["CardNo"] == cardNo && (string)c["CustomerID"] == (string)call.Customer["CustomerID"]);
            return card ?? throw new BankError("M0043", "The card " + cardNo + " is not one of yours.");
        }

        // Turning the card off stops its use until it is turned on; only an active card turns.
        [Route(DCard + "ManageCard/OnOffCard")]
        static object OnOff(Call call)
        {
            var request = JObject.Parse(call["OnOffFlagCardRequest"] ?? "{}");
            var card = OwnDebitCard(call, (string)Field(request, "CardNumber"));
            if ((string)card["Status"] != "Active")
                throw new BankError("M0044", "Only an active card can be turned on or off.");
            card["OnOff"] = (bool)Field(request, "OnOffFlag");
            call.Bank.Save();
            return new { Result = true };
        }

        // A new withdrawal or spending limit: within the bank's maximum and in its steps, confirmed with an SMS OTP.
        static object LimitInquiry(Call call, string limit, string maximum)
        {
            var request = JObject.Parse(call["adjustLimitRequest"] ?? "{}");
            var card = OwnDebitCard(call, (string)Field(request, "CardNo"));
            if ((string)card["Status"] != "Active")
                throw new BankError("M0044", "Only an active card's limits can be changed.");
            decimal amount = (decimal)Field(request, "AdjustLimit");
            var rules = call.Bank.Data["debitCardRules"];
            decimal max = (decimal)rules[maximum], step = (decimal)rules["LimitChange"];
            if (amount <= 0 || amount > max)
                throw new BankError("M0045", $"The limit must be above 0 and at most {max:N0} THB.");
            if (amount % step != 0)
                throw new BankError("M0046", $"The limit changes in steps of {step:N0} THB.");
            call.Session.Pending["debitLimit"] = new JObject { ["CardNo"] = card["CardNo"], ["Limit"] = limit, ["Amount"] = amount };
            return new JObject { ["Result"] = true, ["ResultValue"] = call.SendOtp((string)call.Customer["MobileNo"]), ["ResultID"] = call.Customer["MobileNo"] };
        }

        static object LimitChange(Call call, string limit)
        {
            if (!call.Session.Pending.TryGetValue("debitLimit", out var pending) || (string)((JObject)pending)["Limit"] != limit)
                throw new BankError("M0047", "Ask for the new limit again.");
            if (!call.CheckOtp(null, call["otpPassword"]))
                throw new BankError("M0006", "The OTP is not correct.");
            var change = (JObject)pending;
            var card = OwnDebitCard(call, (string)change["CardNo"]);
            card[limit] = change["Amount"];
            call.Session.Pending.Remove("debitLimit");
            call.Bank.Save();
            return new { Result = true };
        }

        [Route(DCard + "ManageCard/AdjustLimitWithdrawalInquiry")]
        static object WithdrawalInquiry(Call call) => LimitInquiry(call, "WithdrawalLimit", "MaximumWithdrawal");

        [Route(DCard + "ManageCard/AdjustLimitSpendingInquiry")]
        static object SpendingInquiry(Call call) => LimitInquiry(call, "SpendingLimit", "MaximumSpending");

        [Route(DCard + "ManageCard/AdjustLimitWithdrawal")]
        static object Withdrawal(Call call) => LimitChange(call, "WithdrawalLimit");

        [Route(DCard + "ManageCard/AdjustLimitSpending")]
        static object Spending(Call call) => LimitChange(call, "SpendingLimit");

        // Activating a card that reached the customer: an SMS OTP, the card's number, CVV and expiry checked, then a PIN.
        [Route(DCard + "ActivateDebitCard/GetOTPRefActivateDSaving")]
        static object ActivationOtp(Call call) =>
            new JObject { ["Result"] = true, ["ResultValue"] = call.SendOtp((string)call.Customer["MobileNo"]), ["ResultID"] = call.Customer["MobileNo"] };

        [Route(DCard + "ActivateDebitCard/VerifyDSavingCardCheckOTP")]
        static object VerifyCard(Call call)
        {
            if (!call.CheckOtp(call["otpRefNo"], call["otpPassword"]))
                throw new BankError("M0006", "The OTP is not correct.");
            var typed = JObject.Parse(call["verifyDSavingsCardEntity"] ?? "{}");
            var card = OwnDebitCard(call, ((string)Field(typed, "cardNumber") ?? "").Replace("-", ""));
            string expiry = (string)card["ExpiryDate"] ?? "";   // MM/YY
            if ((string)Field(typed, "cvv") != (string)card["CVV"] || expiry.Length != 5
                || (string)Field(typed, "expiryDateMM") != expiry.Substring(0, 2) || (string)Field(typed, "expiryDateYY") != expiry.Substring(3, 2))
                throw new BankError("M0048", "The card number, CVV or expiry date does not match the card.");
            if ((string)card["Status"] != "Tracking" && (string)card["Status"] != "New" && (string)card["Status"] != "Active")
                throw new BankError("M0049", "This card cannot be activated.");
            call.Session.Pending["cardPin"] = (string)card["CardNo"];
            return new JObject { ["cardNumber"] = card["CardNo"], ["cardStatus"] = card["Status"] };
        }

        [Route(DCard + "ActivateDebitCard/SetPin")]
        [Route(DCard + "ManageCard/ResetPin")]
        static object SetPin(Call call)
        {
            var request = JObject.Parse(call["setResetPinRequest"] ?? "{}");
            if (!call.Session.Pending.TryGetValue("cardPin", out var verified) || (string)verified != ((string)Field(request, "cardNumber") ?? "").Replace("-", ""))
                throw new BankError("M0050", "Verify the card first.");
            string pin = (string)Field(request, "pin") ?? "";
            if (pin.Length != 6 || !pin.All(char.IsDigit))
                throw new BankError("M0051", "The PIN must be 6 digits.");
            var card = OwnDebitCard(call, (string)verified);
            card["PIN"] = pin;
            card["Status"] = "Active";
            call.Session.Pending.Remove("cardPin");
            call.Bank.Save();
            return new { Result = true };
        }

        // Cancelling the debit card (as closing its D-Saving account asks first): the card of the listed card account
        // (accID), the refund of its fees (debitCardRules) into the D-Saving account, confirmed with the PIN.
        [Route(DCard + "ManageCard/CancelCardInquiry")]
        static object CancelInquiry(Call call)
        {
            var accounts = call.Bank.List("accounts");
            var listed = int.TryParse(call["accID"], out int id) && id >= 1 && id <= accounts.Count ? (JObject)accounts[id - 1] : null;
            if (listed == null || (string)listed["AccountType"] != "DSavingDebitCard")
                throw new BankError("M0043", "The card is not one of yours.");
            var card = OwnDebitCard(call, (string)listed["AccountNo"]);
            if ((string)card["Status"] == "Closed")
                throw new BankError("M0052", "The card is already cancelled.");
            var account = ManageAccounts.Own(call, (string)card["AccountNo"]);
            decimal refund = (decimal?)call.Bank.Data["debitCardRules"]?["CancelRefund"] ?? 0m;
            string refNo = "CC" + DateTime.Now.ToString("yyMMddHHmmss");
            call.Session.Pending["cardCancel"] = new JObject { ["CardNo"] = card["CardNo"], ["Listed"] = listed["AccountNo"], ["RefNo"] = refNo, ["Refund"] = refund };
            return new JObject
            {
                ["Account"] = Accounts.Entity(call, account), ["RefundFee"] = refund.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                ["CustomerEmbossName"] = card["NameOnCard"] ?? $"{call.Customer["FirstNameEN"]} {call.Customer["LastNameEN"]}", ["RefNo"] = refNo, ["TranDateTime"] = DateTime.Now.ToString("s"),
            };
        }

        [Route(DCard + "ManageCard/ConfirmPin")]
        static object CancelCard(Call call)
        {
            if (!call.Session.Pending.TryGetValue("cardCancel", out var value))
                throw new BankError("M0053", "Start the card's cancelling again.");
            if (call["pin"] != (string)call.Customer["PIN"])
                throw new BankError("M0043", "The PIN is not correct.");
            var pending = (JObject)value;
            var card = OwnDebitCard(call, (string)pending["CardNo"]);
            card["Status"] = "Closed";
            call.Bank.Account((string)pending["Listed"])["Status"] = "Closed";
            decimal refund = (decimal)pending["Refund"];
            if (refund > 0)
                call.Bank.Post(ManageAccounts.Own(call, (string)card["AccountNo"]), refund, "Card fees refunded");
            call.Session.Pending.Remove("cardCancel");
            call.Bank.Save();
            return new { Result = true };
        }

        // ---- The travel card (/TVC.Service/services): foreign-currency wallets bought and sold at the store's rates ----

        const string Tvc = "/TVC.Service/services/";

        static JObject TravelCard(Call call, string cardNo = null)
        {
            if (string.IsNullOrWhiteSpace(cardNo))
                cardNo = null;   // the app leaves it to the bank to know the customer's card
            var card = call.Bank.List("travelCards").OfType<JObject>().LastOrDefault(c => (string)c["CustomerID"] == (string)call.Customer["CustomerID"]
                && (cardNo == null || (string)c["CardNo"] == cardNo.Replace("-", "")));
            return card ?? throw new BankError("M0060", "You have no travel card" + (cardNo == null ? "." : " " + cardNo + "."));
        }

        /// <summary>The latest rate of each currency the travel card holds (exchangeRates): the bank sells at XrateSell
        /// and buys back at XrateBuyTT, in baht for RateDenom units.</summary>
        static System.Collections.Generic.List<JObject> Rates(Call call)
        {
            var currencies = (call.Bank.Data["travelCardRules"]?["Currencies"] as JArray ?? new JArray()).Select(c => (string)c).ToList();
            return call.Bank.List("exchangeRates").OfType<JObject>().Where(r => currencies.Contains((string)r["CurrencyCode"]))
                .GroupBy(r => (string)r["CurrencyCode"]).Select(g => g.OrderBy(r => (string)r["XrateDate"]).Last()).ToList();
        }

        static JObject Rate(Call call, string ccy) =>
            Rates(call).FirstOrDefault(r => (string)r["CurrencyCode"] == ccy) ?? throw new BankError("M0061", "The card does not hold " + ccy + ".");

        static decimal Ask(JObject rate) => (decimal)rate["XrateSell"] / ((decimal?)rate["RateDenom"] ?? 1m);
        static decimal Bid(JObject rate) => ((decimal?)rate["XrateBuyTT"] ?? (decimal)rate["XrateBuy"]) / ((decimal?)rate["RateDenom"] ?? 1m);

        [Route(Tvc + "CircuitBreaker/CircuitBreaker")]
        static object TravelBreakers(Call call) => new JObject { ["circuitBreakers"] = new JArray() };

        [Route(Tvc + "CardApply/GetBalanceAndStatusNew")]
        static object TravelBalances(Call call)
        {
            var card = TravelCard(call);
            var wallets = card["Wallets"] as JObject ?? new JObject();
            var balances = new JArray(new JObject { ["ccy"] = "THB", ["ccyPair"] = "THBTHB", ["balance"] = (decimal?)wallets["THB"] ?? 0m });
            foreach (var rate in Rates(call))
                balances.Add(new JObject { ["ccy"] = rate["CurrencyCode"], ["ccyPair"] = rate["CurrencyCode"] + "THB", ["balance"] = (decimal?)wallets[(string)rate["CurrencyCode"]] ?? 0m });
            return new JObject
            {
                ["onOffFlag"] = (bool?)card["OnOff"] ?? true,
                ["inactiveCardFlag"] = false,
                ["cardExpireFlag"] = false,
                ["withdrawalLimit"] = card["WithdrawalLimit"],
                ["spendingLimit"] = card["SpendingLimit"],
                ["cardStatus"] = CardStatuses.TryGetValue((string)card["Status"] ?? "", out int status) ? status : 10,
                ["ccyBalances"] = balances,
            };
        }

        [Route(Tvc + "CardApply/GetRateAll")]
        static object TravelRates(Call call)
        {
            var rates = Rates(call).Select(r => new JObject
            {
                ["ccy"] = r["CurrencyCode"], ["ccyPair"] = r["CurrencyCode"] + "THB",
                ["bidRate"] = Bid(r), ["askRate"] = Ask(r), ["rateDPS"] = 4, ["amountDPS"] = (string)r["CurrencyCode"] == "JPY" ? 0 : 2,
            });
            string refNo = "R" + DateTime.Now.ToString("yyMMddHHmmss");
            call.Session.Pending["rateRef"] = refNo;
            return new JObject { ["getRateTime"] = DateTime.Now.ToString("s"), ["refNo"] = refNo, ["fxRates"] = new JArray(rates) };
        }

        // The card's settings the app reads (refresh time, limits' maximums and step, the most a card may hold).
        [Route(Tvc + "CardApply/GetSystemTVCConfig")]
        static object TravelConfig(Call call)
        {
            var rules = call.Bank.Data["travelCardRules"];
            string value = call["configname"] switch
            {
                "DEFAULT_REFRESH_RATE" => (string)rules?["RefreshRateSeconds"],
                "DEFAULT_WITHDRAWAL_LIMIT" => (string)rules?["MaximumWithdrawal"],
                "DEFAULT_SPENDING_LIMIT" => (string)rules?["MaximumSpending"],
                "DEFAULT_LIMIT_CHANGE_PER_CLICK" => (string)rules?["LimitChange"],
                "DEFAULT_CARD_BALANCE_LIMIT" => (string)rules?["CardBalanceLimit"],
                _ => null,
            };
            if (value == null)
                throw new BankError("M0062", "The setting " + call["configname"] + " is not kept.");
            return new JObject { ["Configs"] = new JArray(new JObject { ["ModuleCode"] = call["modulecode"], ["ConfigName"] = call["configname"], ["ConfigValue"] = value }) };
        }

        // The rate the page shows must still be the bank's rate when the customer starts to buy or sell.
        static object CheckRate(Call call, Func<JObject, decimal> side)
        {
            var rate = Rate(call, call["ccy"]);
            decimal shown = decimal.Parse(call["rate"], System.Globalization.CultureInfo.InvariantCulture);
            if (Math.Round(side(rate), 4) != Math.Round(shown, 4))
                throw new BankError("M0063", "The rate has changed; look at the new rate.");
            return new JObject { ["refNo"] = "L" + DateTime.Now.ToString("yyMMddHHmmssfff") };
        }

        [Route(Tvc + "CardApply/CheckBuyRate")]
        static object CheckBuyRate(Call call) => CheckRate(call, Ask);

        [Route(Tvc + "CardApply/CheckSellRate")]
        static object CheckSellRate(Call call) => CheckRate(call, Bid);

        // Buying a currency onto the card from the customer's baht account: the baht is the amount at the bank's
        // selling rate, taken from the account once the card's PIN is given.
        [Route(Tvc + "CardApply/BuyInquiry")]
        static object BuyInquiry(Call call)
        {
            var request = JObject.Parse(call["buyInquiryRequest"] ?? "{}");
            var card = TravelCard(call, (string)Field(request, "cardNumber"));
            string ccy = (string)Field(request, "buyCcy");
            decimal amount = Math.Round((decimal)Field(request, "buyCcyAmount"), ccy == "JPY" ? 0 : 2, MidpointRounding.AwayFromZero);   // as the screen shows it (AmountDPS)
            var from = ManageAccounts.Own(call, (string)Field(request, "casaAccount"));
            if (amount <= 0)
                throw new BankError("M0064", "Enter the amount to buy.");
            decimal baht = Math.Round(amount * Ask(Rate(call, ccy)), 2);
            if (baht > (decimal)from["Balance"])
                throw new BankError("M0065", $"The amount {baht:N2} THB is above the account's balance.");
            string refNo = "TB" + DateTime.Now.ToString("yyMMddHHmmss");
            call.Session.Pending["fx"] = new JObject { ["Side"] = "Buy", ["CardNo"] = card["CardNo"], ["Ccy"] = ccy, ["Amount"] = amount, ["Baht"] = baht, ["Account"] = from["AccountNo"], ["RefNo"] = refNo, ["Note"] = Field(request, "note") };
            return new JObject
            {
                ["ccy"] = ccy, ["rateDPS"] = 4, ["cardNumber"] = card["CardNo"], ["syrorelRefCode"] = refNo, ["note"] = Field(request, "note"),
                ["penaltyFee"] = 0m, ["transactionDateTime"] = DateTime.Now.ToString("s"), ["totalTHBAmount"] = baht, ["totalCcyAmount"] = amount,
                ["frAccName"] = from["Nickname"] ?? from["ProductName"], ["FromAccNo"] = from["AccountNo"], ["AmountDPS"] = ccy == "JPY" ? 0 : 2,
            };
        }

        // Selling a currency from the card back into the baht account at the bank's buying rate.
        [Route(Tvc + "CardApply/SellInquiry")]
        static object SellInquiry(Call call)
        {
            var request = JObject.Parse(call["sellInquiryRequest"] ?? "{}");
            var card = TravelCard(call, (string)Field(request, "cardNumber"));
            string ccy = (string)Field(request, "sellCcy");
            decimal amount = (decimal)Field(request, "sellCcyAmount");
            var to = ManageAccounts.Own(call, (string)Field(request, "casaAccount"));
            decimal held = (decimal?)card["Wallets"]?[ccy] ?? 0m;
            if (amount <= 0)
                throw new BankError("M0064", "Enter the amount to sell.");
            if (amount > held)
                throw new BankError("M0066", $"The card holds {held:N2} {ccy}.");
            decimal baht = Math.Round(amount * Bid(Rate(call, ccy)), 2);
            string refNo = "TS" + DateTime.Now.ToString("yyMMddHHmmss");
            call.Session.Pending["fx"] = new JObject { ["Side"] = "Sell", ["CardNo"] = card["CardNo"], ["Ccy"] = ccy, ["Amount"] = amount, ["Baht"] = baht, ["Account"] = to["AccountNo"], ["RefNo"] = refNo, ["Note"] = Field(request, "note") };
            return new JObject
            {
                ["ccy"] = ccy, ["RateDPS"] = 4, ["cardNumber"] = card["CardNo"], ["AmountDPS"] = ccy == "JPY" ? 0 : 2, ["ToAccNo"] = to["AccountNo"],
                ["syrorelRefCode"] = refNo, ["note"] = Field(request, "note"), ["transactionFeeCcy"] = 0m, ["transactionFeeTHB"] = 0m,
                ["transactionDateTime"] = DateTime.Now.ToString("s"), ["totalTHBAmount"] = baht, ["totalCcyAmount"] = amount,
                ["totalNetTHBAmount"] = baht, ["totalNetCcyAmount"] = amount, ["frAccName"] = to["Nickname"] ?? to["ProductName"],
            };
        }

        // The app asks how the customer confirms a buy or sell: with the mobile banking PIN (ConfirmFlow 1).
        [Route(Tvc + "CardApply/BuySellCheckPinStatus")]
        static object PinStatus(Call call) => new { Result = true, ConfirmFlow = 1 };

        static object FxTransfer(Call call, string side)
        {
            if (!call.Session.Pending.TryGetValue("fx", out var pending) || (string)((JObject)pending)["Side"] != side)
                throw new BankError("M0067", "Start the " + side.ToLowerInvariant() + " again.");
            var fx = (JObject)pending;
            var card = TravelCard(call, (string)fx["CardNo"]);
            if (call["pin"] != (string)call.Customer["PIN"])
                throw new BankError("M0068", "The PIN is not correct.");
            var account = ManageAccounts.Own(call, (string)fx["Account"]);
            string ccy = (string)fx["Ccy"];
            decimal amount = (decimal)fx["Amount"], baht = (decimal)fx["Baht"];
            var wallets = card["Wallets"] as JObject ?? (JObject)(card["Wallets"] = new JObject());
            decimal held = (decimal?)wallets[ccy] ?? 0m;
            if (side == "Buy")
            {
                if (baht > (decimal)account["Balance"])
                    throw new BankError("M0065", $"The amount {baht:N2} THB is above the account's balance.");
                call.Bank.Post(account, -baht, $"Buy {amount:N2} {ccy} for travel card");
                wallets[ccy] = held + amount;
            }
            else
            {
                if (amount > held)
                    throw new BankError("M0066", $"The card holds {held:N2} {ccy}.");
                call.Bank.Post(account, baht, $"Sell {amount:N2} {ccy} from travel card");
                wallets[ccy] = held - amount;
            }
            call.Bank.Record(new JObject
            {
                ["CustomerID"] = call.Customer["CustomerID"], ["Type"] = "TravelCard" + side, ["FromAccountNo"] = side == "Buy" ? account["AccountNo"] : card["CardNo"],
                ["ToAccountNo"] = side == "Buy" ? card["CardNo"] : account["AccountNo"], ["Amount"] = baht, ["Currency"] = ccy, ["CurrencyAmount"] = amount, ["TransactionID"] = fx["RefNo"],
            });
            call.Session.Pending.Remove("fx");
            call.Bank.Save();
            return new { Result = true, ResultValue = (string)fx["RefNo"] };
        }

        [Route(Tvc + "CardApply/BuyTransfer")]
        static object BuyTransfer(Call call) => FxTransfer(call, "Buy");

        [Route(Tvc + "CardApply/SellTransfer")]
        static object SellTransfer(Call call) => FxTransfer(call, "Sell");

        // ---- Applying for a card (a travel card; a debit card of the D-Saving account): the customer's details for
        // delivery, the fees (travelCardRules, debitCardRules) paid from an account, then an SMS OTP (travel card) or
        // the PIN (debit card); the card is issued (New) into "travelCards" or "debitCards" and the overview lists it ----

        // A customer who holds a travel card in use does not apply for another.
        [Route(Tvc + "CardReplacement/CheckCard")]
        static object CheckApply(Call call)
        {
            var card = call.Bank.List("travelCards").OfType<JObject>().LastOrDefault(c => (string)c["CustomerID"] == (string)call.Customer["CustomerID"] && (string)c["Status"] != "Closed");
            if (card != null)
                throw new BankError("M0070", "You already hold travel card " + (string)card["CardNo"] + ".");
            return new JObject { ["isReplace"] = false };
        }

        /// <summary>The customer's details the card is issued to and delivered with: the KYC record's current address.</summary>
        static JObject Applicant(Call call)
        {
            var customer = call.Customer;
            var address = call.Bank.Find("kyc", "CustomerID", (string)customer["CustomerID"])?["CurrentAddress"] as JObject
                ?? throw new BankError("M0529", "Your address is not on record; please update it at a branch.");
            return new JObject
            {
                ["docId"] = customer["CitizenID"], ["docType"] = 1, ["mobileNoOtp"] = customer["MobileNo"], ["email"] = customer["Email"],
                ["firstNameEn"] = customer["FirstNameEN"], ["lastNameEn"] = customer["LastNameEN"], ["customerName"] = $"{customer["FirstNameEN"]} {customer["LastNameEN"]}",
                ["dateOfBirth"] = customer["DOB"], ["addressNo"] = address["addressNo"], ["group"] = address["moo"], ["soi"] = address["soi"], ["road"] = address["road"],
                ["district"] = address["subDistrict"], ["amphur"] = address["district"], ["provinceName"] = address["province"], ["zipCode"] = address["postCode"],
                ["address"] = string.Join(" ", new[] { "addressNo", "moo", "soi", "road", "subDistrict", "district", "province", "postCode" }.Select(f => (string)address[f]).Where(v => !string.IsNullOrEmpty(v))),
            };
        }

        [Route(Tvc + "CardApply/CheckAccount")]
        static object TravelApplicant(Call call) => Applicant(call);

        // The debit card's applicant, and whether one of the customer's accounts can pay its fees ("have").
        [Route(DCard + "ApplyDebitCard/CheckAvaibleAccount")]
        static object DebitApplicant(Call call)
        {
            var reply = Applicant(call);
            decimal fee = (decimal)ApplyFees(call, "debitCardRules")["totalFee"];
            bool can = ManageAccounts.Ordered(call).Any(a => (string)a["AccountType"] is "Saving" or "Current" or "DSaving" && (decimal)a["Balance"] >= fee);
            reply["cardFee"] = fee;
            reply["checkavilable"] = can ? "have" : "nothave";
            return reply;
        }

        // The card's data consents: none outstanding (C003; the returning sign-in asks the consent form in force: Consent.cs).
        [Route(Tvc + "PDPA/GetConsent")]
        [Route(DCard + "ApplyDebitCard/GetConsentPDPA")]
        static object ApplyConsent(Call call)
        {
            _ = call.Customer;
            return new JObject { ["ConsentResult"] = false, ["ErrorCode"] = "C003", ["ErrorMessage"] = "The consents are given." };
        }

        /// <summary>The card's fees (the store's rules of that name), as ApplyCardInquiryResponseEntity names them.</summary>
        static JObject ApplyFees(Call call, string rules)
        {
            var rule = call.Bank.Data[rules];
            decimal card = (decimal?)rule?["CardFee"] ?? 0m, delivery = (decimal?)rule?["DeliveryFee"] ?? 0m, annual = (decimal?)rule?["AnnualFee"] ?? 0m;
            return new JObject { ["cardFee"] = card, ["deliveryFee"] = delivery, ["annualFee"] = annual, ["penaltyFee"] = 0m, ["totalFee"] = card + delivery + annual };
        }

        [Route(Tvc + "CardApply/ApplyCardInquiry")]
        static object TravelFees(Call call) { _ = call.Customer; return ApplyFees(call, "travelCardRules"); }

        [Route(DCard + "ApplyDebitCard/ApplyCardInquiry")]
        static object DebitFees(Call call) { _ = call.Customer; return ApplyFees(call, "debitCardRules"); }

        // The fees come from the account chosen; the application waits for its confirmation under its reference.
        static JObject ApplyPreTransfer(Call call, string rules)
        {
            var request = JObject.Parse(call["applyCardInquiry"] ?? "{}");
            var from = ManageAccounts.Own(call, (string)Field(request, "casaAccount"));
            var reply = ApplyFees(call, rules);
            if ((decimal)reply["totalFee"] > (decimal)from["Balance"])
                throw new BankError("M0065", $"The fees {(decimal)reply["totalFee"]:N2} THB are above the account's balance.");
            reply["syrorelRefCode"] = "CA" + DateTime.Now.ToString("yyMMddHHmmss");
            reply["frAccName"] = from["Nickname"] ?? from["ProductName"];
            call.Session.Pending["cardApply"] = new JObject { ["Rules"] = rules, ["RefNo"] = reply["syrorelRefCode"], ["Account"] = from["AccountNo"], ["Fee"] = reply["totalFee"] };
            return reply;
        }

        [Route(Tvc + "CardApply/PreTransfer")]
        static object TravelPreTransfer(Call call) => ApplyPreTransfer(call, "travelCardRules");

        [Route(DCard + "ApplyDebitCard/PreTransfer")]
        static object DebitPreTransfer(Call call) => ApplyPreTransfer(call, "debitCardRules");

        static JObject ApplyPending(Call call, string rules, string refNo)
        {
            if (!call.Session.Pending.TryGetValue("cardApply", out var pending) || (string)((JObject)pending)["Rules"] != rules || (string)((JObject)pending)["RefNo"] != refNo)
                throw new BankError("M0071", "Start the application again.");
            return (JObject)pending;
        }

        [Route(Tvc + "CardApply/GetOTPRefByUserName")]
        static object TravelApplyOtp(Call call)
        {
            ApplyPending(call, "travelCardRules", call["tranCode"]);
            return new { Result = true, ResultValue = call.SendOtp((string)call.Customer["MobileNo"]) };
        }

        /// <summary>The fees paid from the account and a card number given (a number no account has), with the application's record.</summary>
        static string Issue(Call call, JObject pending, string prefix, string type)
        {
            var account = ManageAccounts.Own(call, (string)pending["Account"]);
            decimal fee = (decimal)pending["Fee"];
            if (fee > (decimal)account["Balance"])
                throw new BankError("M0065", $"The fees {fee:N2} THB are above the account's balance.");
            string cardNo;
            do
                cardNo = prefix + System.Security.Cryptography.RandomNumberGenerator.GetInt32(10000000, 99999999);
            while (call.Bank.Account(cardNo) != null);
            call.Bank.Post(account, -fee, "Card fees");
            call.Bank.Record(new JObject
            {
                ["CustomerID"] = call.Customer["CustomerID"], ["Type"] = type, ["FromAccountNo"] = account["AccountNo"], ["ToAccountNo"] = cardNo, ["Amount"] = fee, ["TransactionID"] = pending["RefNo"],
            });
            call.Session.Pending.Remove("cardApply");
            return cardNo;
        }

        // The OTP checked, the travel card is issued in the name chosen, to be delivered to the customer's address.
        [Route(Tvc + "CardApply/ApplyCardCheckOTP")]
        static object TravelApply(Call call)
        {
            var pending = ApplyPending(call, "travelCardRules", call["tranCode"]);
            if (!call.CheckOtp(call["otpRefNo"], call["otpPassword"]))
                throw new BankError("M0043", "The OTP is not correct.");
            var info = JObject.Parse(call["validateCustomerInfoEntity"] ?? "{}");
            string cardNo = Issue(call, pending, "48901234", "TravelCardApply");
            var rules = call.Bank.Data["travelCardRules"];
            call.Bank.List("travelCards").Add(new JObject
            {
                ["CardNo"] = cardNo, ["CustomerID"] = call.Customer["CustomerID"], ["Status"] = "New", ["OnOff"] = true, ["WithdrawalLimit"] = rules?["MaximumWithdrawal"],
                ["SpendingLimit"] = rules?["MaximumSpending"], ["Wallets"] = new JObject(), ["NameOnCard"] = Field(info, "customerName"), ["DeliveryAddress"] = Field(info, "address"),
            });
            call.Bank.List("accounts").Add(new JObject
            {
                ["AccountNo"] = cardNo, ["CustomerID"] = call.Customer["CustomerID"], ["AccountType"] = "PrepaidCard", ["ProductName"] = "Travel card", ["Currency"] = "THB",
                ["Balance"] = 0m, ["Status"] = "Active", ["OpenDate"] = DateTime.Now.ToString("yyyy-MM-dd"), ["CardStatus"] = CardStatuses["New"],
            });
            call.Bank.Save();
            return new { cardNumber = cardNo, cardStatus = "NEW_CARD" };
        }

        // The PIN checked, the debit card of the customer's D-Saving account (one without a card) is issued.
        [Route(DCard + "ApplyDebitCard/ApplyCard")]
        static object DebitApply(Call call)
        {
            var pending = ApplyPending(call, "debitCardRules", call["tranCode"]);
            if (call["pin"] != (string)call.Customer["PIN"])
                throw new BankError("M0043", "The PIN is not correct.");   // the page clears the PIN for another try
            var dsaving = ManageAccounts.Ordered(call).FirstOrDefault(a => (string)a["AccountType"] == "DSaving" && Cardless(call.Bank, a))
                ?? throw new BankError("M0040", "You have no D-Saving account without a debit card.");
            var info = JObject.Parse(call["validateCustomerInfoEntity"] ?? "{}");
            string cardNo = Issue(call, pending, "51234500", "DebitCardApply");
            var rules = call.Bank.Data["debitCardRules"];
            call.Bank.List("debitCards").Add(new JObject
            {
                ["CardNo"] = cardNo, ["AccountNo"] = dsaving["AccountNo"], ["CustomerID"] = call.Customer["CustomerID"], ["Status"] = "New", ["OnOff"] = true,
                ["WithdrawalLimit"] = rules?["MaximumWithdrawal"], ["SpendingLimit"] = rules?["MaximumSpending"], ["NameOnCard"] = Field(info, "customerName"), ["DeliveryAddress"] = Field(info, "address"),
            });
            call.Bank.List("accounts").Add(new JObject
            {
                ["AccountNo"] = cardNo, ["CustomerID"] = call.Customer["CustomerID"], ["AccountType"] = "DSavingDebitCard", ["ProductName"] = "D-Saving debit card", ["Currency"] = "THB",
                ["Balance"] = 0m, ["Status"] = "Active", ["OpenDate"] = DateTime.Now.ToString("yyyy-MM-dd"),
            });
            call.Bank.Save();
            return new { cardNumber = cardNo, cardStatus = "NEW_CARD" };
        }

        // ---- Rate alerts and advance buying orders of the travel card ("fxRateAlerts") ----

        static JObject AlertEntity(JObject alert) => new JObject
        {
            ["AdvanceFxId"] = alert["AdvanceFxId"], ["CustId"] = alert["CustomerID"], ["CardNumber"] = alert["CardNo"], ["CasaAccount"] = alert["CasaAccount"],
            ["Ccy"] = alert["Ccy"], ["BuyAmount"] = alert["BuyAmount"] ?? 0m, ["BuyRate"] = alert["BuyRate"], ["IsAutoBuy"] = alert["IsAutoBuy"] ?? false,
            ["IsDel"] = false, ["Status"] = alert["Status"] ?? 10,
        };

        [Route(Tvc + "CardApply/GetListAdvance")]
        static object Alerts(Call call)
        {
            var card = TravelCard(call, call["cardNo"]);
            var alerts = call.Bank.List("fxRateAlerts").OfType<JObject>().Where(a => (string)a["CardNo"] == (string)card["CardNo"]);
            return new JObject { ["FxRateList"] = new JArray(alerts.Select(AlertEntity)) };
        }

        // A rate alert (the bank tells the customer when its selling rate reaches the rate asked) or an advance
        // buying order (it then buys the amount from the account): checked, then confirmed with an SMS OTP.
        static object PreSetAlert(Call call, bool autoBuy)
        {
            var request = JObject.Parse(call["fxRateAdvanceBuyEntity"] ?? "{}");
            var card = TravelCard(call, (string)Field(request, "CardNumber"));
            string ccy = (string)Field(request, "Ccy");
            decimal rate = (decimal?)Field(request, "BuyRate") ?? 0m;
            decimal now = Ask(Rate(call, ccy));
            if (rate <= 0)
                throw new BankError("M0069", "Enter the rate for the alert.");
            if (rate >= now)
                throw new BankError("M0070", $"The rate must be below today's rate of {now:N4} THB per {ccy}.");
            decimal amount = (decimal?)Field(request, "BuyAmount") ?? 0m;
            string casa = (string)Field(request, "CasaAccount");
            if (autoBuy)
            {
                if (amount <= 0)
                    throw new BankError("M0064", "Enter the amount to buy.");
                ManageAccounts.Own(call, casa);
            }
            var alert = new JObject
            {
                ["AdvanceFxId"] = call.Bank.List("fxRateAlerts").OfType<JObject>().Select(a => (int)a["AdvanceFxId"]).DefaultIfEmpty(0).Max() + 1,
                ["CustomerID"] = call.Customer["CustomerID"], ["CardNo"] = card["CardNo"], ["Ccy"] = ccy, ["BuyRate"] = rate,
                ["IsAutoBuy"] = autoBuy, ["BuyAmount"] = autoBuy ? amount : 0m, ["CasaAccount"] = autoBuy ? casa : null, ["Status"] = 10,
                ["Date"] = DateTime.Now.ToString("s"),
            };
            call.Session.Pending["fxAlert"] = alert;
            return new JObject { ["Result"] = true, ["ResultValue"] = call.SendOtp((string)call.Customer["MobileNo"]), ["ResultID"] = call.Customer["MobileNo"] };
        }

        static object ConfirmAlert(Call call)
        {
            if (!call.Session.Pending.TryGetValue("fxAlert", out var pending))
                throw new BankError("M0071", "Set the alert again.");
            if (!call.CheckOtp(call["otpRefNo"], call["otpPassword"]))
                throw new BankError("M0006", "The OTP is not correct.");
            call.Bank.List("fxRateAlerts").Add((JObject)pending);
            call.Session.Pending.Remove("fxAlert");
            call.Bank.Save();
            return new { Result = true };
        }

        [Route(Tvc + "CardApply/PreSetAlertFxRate")]
        static object PreSetRateAlert(Call call) => PreSetAlert(call, false);

        [Route(Tvc + "CardApply/PreSetAdvanceBuy")]
        static object PreSetAdvanceBuy(Call call) => PreSetAlert(call, true);

        [Route(Tvc + "CardApply/ConfirmSetAlertFxRate")]
        [Route(Tvc + "CardApply/ConfirmSetAdvanceBuy")]
        static object ConfirmSetAlert(Call call) => ConfirmAlert(call);

        [Route(Tvc + "CardApply/DeleteFxRate")]
        static object DeleteAlert(Call call)
        {
            var request = JObject.Parse(call["fxRateAdvanceBuyEntity"] ?? "{}");
            int id = (int?)Field(request, "AdvanceFxId") ?? 0;
            var alert = call.Bank.List("fxRateAlerts").OfType<JObject>().FirstOrDefault(a => (int)a["AdvanceFxId"] == id && (string)a["CustomerID"] == (string)call.Customer["CustomerID"])
                ?? throw new BankError("M0072", "There is no such alert.");
            alert.Remove();
            call.Bank.Save();
            return new { Result = true };
        }

        /// <summary>The debit card of the account (the latest issued), or null.</summary>
        internal static JObject DebitCardOf(Bank bank, string accountNo) =>
            bank.List("debitCards").OfType<JObject>().LastOrDefault(c => (string)c["AccountNo"] == accountNo.Replace("-", ""));
    }
}
