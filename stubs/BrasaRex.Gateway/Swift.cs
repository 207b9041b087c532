// The stand-in for the bank's servers: SWIFT transfers abroad (Swift.Service): the countries, currencies,
// correspondent banks, charge types and purposes of the store's "swift", the rate and fees quoted for the amount,
// the check of the sender and the amount, the transfer confirmed by PIN (the account is debited by the converted
// amount and the fees), its history and detail, the sender's SWIFT address and the SWIFT favourites.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    /// <summary>
    /// Every route reads the store's "swift" object or the shared bank lists. A transfer takes
    /// three calls in order. Prepare checks the beneficiary, prices the transfer with Fees and
    /// keeps the reply in Pending["swift"]. CheckPin marks that reply PinChecked. Confirm takes it
    /// out, re-checks the balance, debits NetAmount, records the transaction and leaves the record
    /// in Pending["swiftDone"]. CheckFavourite reads the pending transfer and AddFavourite the
    /// finished one, and both match payees by account, branch code and currency. Fees converts at
    /// the selling rate over its denomination and adds the commission, foreign, in-lieu,
    /// baht-transfer and withdrawal fees.
    /// </summary>
    static class Swift
    {
        const string Base = "/Swift.Service/";
        const int ChargeOur = 1;   // 006 BankChargeTypeID.Charge: the sender pays the foreign bank's charge
        const string Laos = "VTE"; // the bank country that 006 treats as Laos

        static JObject Store(Bank bank) => bank.Data["swift"] as JObject ?? new JObject();

        static JArray Of(Bank bank, string name) => Store(bank)[name] as JArray ?? new JArray();

        static string CustomerId(Call call) => (string)call.Customer["CustomerID"];

        // ----- master data -----

        [Route(Base + "MasterData/ListCountrySwift")]
        static object Countries(Call call) { _ = call.Customer; return new JObject { ["countries"] = Of(call.Bank, "countries") }; }

        [Route(Base + "MasterData/ListCurrencyOfSwift")]
        static object Currencies(Call call) { _ = call.Customer; return new JObject { ["currency"] = Of(call.Bank, "currencies") }; }

        [Route(Base + "VostroBank/ListVostroBank")]
        static object VostroBanks(Call call) { _ = call.Customer; return new JObject { ["VostroBanks"] = Of(call.Bank, "vostroBanks") }; }

        [Route(Base + "MasterData/ListBankChargeTypeSwift")]
        static object ChargeTypes(Call call) { _ = call.Customer; return new JObject { ["bankChargesTypes"] = Of(call.Bank, "bankChargeTypes") }; }

        [Route(Base + "TransferObject/ListTransferObjective")]
        static object Purposes(Call call) { _ = call.Customer; return new JObject { ["TransferObject"] = Of(call.Bank, "purposes") }; }

        // ----- rate and fees -----

        static JObject RateOf(Bank bank, string currency) =>
            Of(bank, "rates").OfType<JObject>().FirstOrDefault(r => (string)r["currencyCode"] == currency)
            ?? throw new BankError("M0501", $"There is no exchange rate for {currency}.");

        /// <summary>THB for one unit of the currency: the selling rate over its denomination (JPY is quoted per 100).</summary>
        static decimal Rate(Bank bank, string currency)
        {
            var rate = RateOf(bank, currency);
            return (decimal)rate["XrateSell2"] / decimal.Parse((string)rate["rateDenom"] ?? "1", CultureInfo.InvariantCulture);
        }

        [Route(Base + "ExchangeRate/GetExchangeRateByRateCode")]
        static object ExchangeRate(Call call)
        {
            _ = call.Customer;
            var rate = (JObject)RateOf(call.Bank, call["rateCode"]).DeepClone();
            rate["XrateSell2DivRateDenom"] = Rate(call.Bank, call["rateCode"]);
            return rate;
        }

        static JObject ChargeOf(Bank bank, string currency) =>
            Of(bank, "charges").OfType<JObject>().FirstOrDefault(c => (string)c["currencyCode"] == currency)
            ?? throw new BankError("M0502", $"There is no fee for transfers in {currency}.");

        [Route(Base + "GetFee/GetFee")]
        static object Fee(Call call) { _ = call.Customer; return ChargeOf(call.Bank, call["currencyCode"]); }

        /// <summary>The THB fee of a transfer in baht to Laos, through a correspondent bank, or to another bank, for its amount.</summary>
        static JObject ThbFeeOf(Bank bank, bool laos, bool vostro, decimal amount) =>
            Of(bank, "thbCharges").OfType<JObject>().FirstOrDefault(c => (bool)c["IsLaos"] == laos && (bool)c["IsVostroBank"] == vostro
                && amount >= ((decimal?)c["AmountFrom"] ?? 0) && (c["AmountTo"] == null || c["AmountTo"].Type == JTokenType.Null || amount <= (decimal)c["AmountTo"]))
            ?? throw new BankError("M0503", "There is no fee for this transfer in baht.");

        [Route(Base + "VostroBank/GetTHBFeeRate")]
        static object ThbFee(Call call)
        {
            _ = call.Customer;
            var request = (JObject)call.Body["getTHBFeeRateRequest"];
            var fee = ThbFeeOf(call.Bank, (bool)request["IsLaos"], (bool)request["IsVostro"], (decimal?)request["AmountTransfer"] ?? 0);
            return new JObject { ["LaosChargeRates"] = new JArray(fee) };
        }

        /// <summary>
        /// The fees of a transfer as the amount page computes them from the same quotes: the commission, the
        /// foreign bank's charge when the sender pays it (percent of the THB amount, at least the minimum), and for
        /// a transfer in baht the commission in lieu of exchange and the BAHTNET fee.
        /// </summary>
        static JObject Fees(Bank bank, string currency, decimal amountCcy, int chargeType, string bankCountry, int? vostroBankId)
        {
            decimal rate = Rate(bank, currency);
            decimal thb = amountCcy * rate;
            decimal commission, foreignMinimum, foreignPercent, inLieuMinimum = 0, inLieuPercent = 0;
            decimal? bahtnet = null;
            if (currency == "THB")
            {
                var fee = ThbFeeOf(bank, bankCountry == Laos, bankCountry != Laos && vostroBankId != null, thb);
                commission = (decimal)fee["CommissionCharge"];
                foreignMinimum = (decimal)fee["ForeignBankCharge"];
                foreignPercent = 0;
                inLieuMinimum = (decimal?)fee["MinimumCommissionExchange"] ?? 0;
                inLieuPercent = (decimal?)fee["CommissionExchangeRateByPercent"] ?? 0;
                bahtnet = (decimal?)fee["BahtNetFee"];
            }
            else
            {
                var charge = ChargeOf(bank, currency);
                commission = (decimal?)charge["commissionCharge"] ?? 0;
                if ((bool?)charge["isCommonBankCharge"] ?? false)
                {
                    foreignPercent = (decimal?)charge["foreignBankChargeByPercent"] ?? 0;
                    foreignMinimum = ((decimal?)charge["foreignBankChargeMinimum"] ?? 0) * (((bool?)charge["isChargeTHB"] ?? false) ? 1 : rate);
                }
                else
                {
                    foreignPercent = (decimal?)charge["commonBankChargeRatePercent"] ?? 0;
                    foreignMinimum = (decimal?)charge["commonBankChargeRate"] ?? 0;
                }
            }
            decimal foreign = chargeType == ChargeOur ? Math.Max(thb * foreignPercent / 100, foreignMinimum) : 0;
            decimal inLieu = currency == "THB" ? Math.Max(thb * inLieuPercent / 100, inLieuMinimum) : 0;
            decimal withdraw = (decimal?)Store(bank)["settings"]?["WithdrawFee"] ?? 0;
            decimal total = commission + inLieu + (bahtnet ?? 0) + foreign + withdraw;
            return new JObject
            {
                ["ExchangeRate"] = rate.ToString(CultureInfo.InvariantCulture),
                ["Amount"] = thb,
                ["AmountByCurrency"] = amountCcy,
                ["TransactionFee"] = commission,
                ["CommissionFee"] = inLieu,
                ["ForeignFee"] = foreign,
                ["BahtnetFee"] = bahtnet,
                ["WithdrawFee"] = withdraw,
                ["TransferFee"] = total,
                ["NetAmount"] = thb + total
            };
        }

        // The fee of the account the money leaves (a special account's withdrawal fee; none here but what the store says).
        [Route(Base + "InterTransfer/InterTransferFee")]
        static object AccountFee(Call call)
        {
            var entity = (JObject)call.Body["transactionEntity"];
            OwnAccount(call, (string)entity["FrAccNo"]);
            return new JObject { ["WithdrawFee"] = (decimal?)Store(call.Bank)["settings"]?["WithdrawFee"] ?? 0 };
        }

        // ----- the sender and the amount -----

        static string SwiftAddress(Call call) =>
            (string)call.Bank.Find("swiftSenders", "CustomerID", CustomerId(call))?["SwiftAddress"] ?? (string)call.Customer["Address"];

        [Route(Base + "Validation/ValidateTransferLimit")]
        static object Validate(Call call)
        {
            var customer = call.Customer;
            var request = (JObject)call.Body["validateTransferRequest"];
            string currency = (string)request["CurrencyCode"];
            decimal amount = (decimal?)request["Amount"] ?? 0;
            if (amount <= 0)
                throw new BankError("M0504", "Please enter the amount to transfer.");
            decimal thb = amount * Rate(call.Bank, currency);
            decimal highest = (decimal?)Store(call.Bank)["settings"]?["MaxAmountTHB"] ?? decimal.MaxValue;
            if (thb > highest)
                throw new BankError("M0531", $"A SWIFT transfer can be at most {highest.ToString("N2", CultureInfo.InvariantCulture)} THB; {amount.ToString("N2", CultureInfo.InvariantCulture)} {currency} is {thb.ToString("N2", CultureInfo.InvariantCulture)} THB.");
            return new { FirstName = (string)customer["FirstNameEN"], LastName = (string)customer["LastNameEN"], Email = (string)customer["Email"], SwiftAddress = SwiftAddress(call) };
        }

        [Route(Base + "Customer/UpdateSwiftAddress")]
        static object UpdateAddress(Call call)
        {
            string customerId = CustomerId(call);
            string address = call["swiftAddress"];
            if (string.IsNullOrWhiteSpace(address))
                throw new BankError("M0505", "Please enter your address.");
            var sender = call.Bank.Find("swiftSenders", "CustomerID", customerId);
            if (sender == null)
                call.Bank.List("swiftSenders").Add(sender = new JObject { ["CustomerID"] = customerId });
            sender["SwiftAddress"] = address.Trim();
            call.Bank.Save();
            return new { Result = true };
        }

        static JObject OwnAccount(Call call, string accNo)
        {
            var account = call.Bank.Account(accNo);
            if (account == null || (string)account["CustomerID"] != CustomerId(call))
                throw new BankError("M0506", "The account is not one of yours.");
            return account;
        }

        // ----- the transfer -----

        // The details are checked and priced; the transfer waits in the session for the PIN.
        [Route(Base + "InterTransfer/PreInterTransfer")]
        static object Prepare(Call call)
        {
            var customer = call.Customer;
            var entity = (JObject)call.Body["transactionEntity"];
            var account = OwnAccount(call, (string)entity["FrAccNo"]);
            string currency = (string)entity["ToCurrencyCode"];
            decimal amountCcy = (decimal?)entity["AmountByCurrency"] ?? 0;
            if (amountCcy <= 0)
                throw new BankError("M0504", "Please enter the amount to transfer.");
            foreach (var field in new[] { "ToAccNo", "ToAccNameEN", "ToBankName", "ToBankBranchCode", "ToCountry", "BeneficiaryCountry" })
                if (string.IsNullOrWhiteSpace((string)entity[field]))
                    throw new BankError("M0507", "The beneficiary's details are not complete.");
            if (!Of(call.Bank, "countries").OfType<JObject>().Any(c => (string)c["countryCode"] == (string)entity["ToCountry"]))
                throw new BankError("M0508", "Transfers to that country are not served.");
            int purpose = (int?)entity["TransferObjective"] ?? 0;
            if (!Of(call.Bank, "purposes").OfType<JObject>().Any(p => (int)p["ObjID"] == purpose))
                throw new BankError("M0509", "Please choose the purpose of the transfer.");

            var fees = Fees(call.Bank, currency, amountCcy, (int?)entity["ForeignChargeType"] ?? ChargeOur, (string)entity["ToCountry"], (int?)entity["VostroBankID"]);
            if ((decimal)fees["NetAmount"] > (decimal)account["Balance"])
                throw new BankError("M0510", $"The balance of the account is not enough: {((decimal)fees["NetAmount"]).ToString("N2", CultureInfo.InvariantCulture)} THB is needed.");

            var reply = (JObject)entity.DeepClone();
            reply.Merge(fees);
            reply["FrAccNameEN"] = PromptPay.FullName(customer);
            reply["SwiftAddress"] = (string)entity["SwiftAddress"] ?? SwiftAddress(call);
            reply["RefNo"] = "SW" + DateTime.Now.ToString("yyMMddHHmmss");
            reply["TranDateTime"] = DateTime.Now.ToString("s");
            reply["ConfirmFlow"] = 1;   // confirmed by the customer's PIN
            reply["ErrorCode"] = "0000";
            call.Session.Pending["swift"] = reply;
            return reply;
        }

        [Route(Base + "CheckOTP/CheckPin")]
        static object CheckPin(Call call)
        {
            var customer = call.Customer;
            var request = (JObject)call.Body["checkPinRequest"];
            try
            {
                Login.CheckPin(call, customer, (string)request?["otpPass"]);
            }
            catch (BankError e) when (e.Code == "M0002")
            {
                // the code the SWIFT PIN page answers by clearing the PIN and showing the message
                throw new BankError("M0043", e.Message);
            }
            if (call.Session.Pending.TryGetValue("swift", out var pending))
                ((JObject)pending)["PinChecked"] = true;
            return new { Result = true };
        }

        [Route(Base + "InterTransfer/ConfirmInterTransfer")]
        static object Confirm(Call call)
        {
            string customerId = CustomerId(call);
            if (!call.Session.Pending.TryGetValue("swift", out var pendingObject) || !((bool?)((JObject)pendingObject)["PinChecked"] ?? false))
                throw new BankError("M0511", "The transfer has expired. Please start again.");
            var transfer = (JObject)pendingObject;
            call.Session.Pending.Remove("swift");
            var account = OwnAccount(call, (string)transfer["FrAccNo"]);
            decimal net = (decimal)transfer["NetAmount"];
            if (net > (decimal)account["Balance"])
                throw new BankError("M0510", "The balance of the account is not enough.");
            call.Bank.Post(account, -net, $"SWIFT {transfer["AmountByCurrency"]} {transfer["ToCurrencyCode"]} to {transfer["ToAccNameEN"]}");
            var record = call.Bank.Record(new JObject
            {
                ["TransactionID"] = transfer["RefNo"],
                ["CustomerID"] = customerId,
                ["Type"] = "TransferSwift",
                ["LimitKind"] = "swift",
                ["FromAccountNo"] = account["AccountNo"],
                ["ToAccountNo"] = transfer["ToAccNo"],
                ["ToAccountName"] = transfer["ToAccNameEN"],
                ["ToBankName"] = transfer["ToBankName"],
                ["Amount"] = transfer["Amount"],
                ["Fee"] = transfer["TransferFee"],
                ["Currency"] = "THB",
                ["Memo"] = transfer["Memo"],
                ["Date"] = transfer["TranDateTime"],
                ["SwiftStatus"] = 2,   // 006 TransactionSwiftStatus.WaitingForProcess: sent on to the correspondent bank
                ["Swift"] = transfer
            });
            call.Session.Pending["swiftDone"] = record;
            call.Bank.Save();
            var reply = (JObject)transfer.DeepClone();
            reply.Remove("PinChecked");
            return reply;
        }

        // ----- history -----

        static JObject CountryOf(Bank bank, string code) => Of(bank, "countries").OfType<JObject>().FirstOrDefault(c => (string)c["countryCode"] == code);

        [Route(Base + "History/ListInterTransferHistory")]
        static object History(Call call)
        {
            string customerId = CustomerId(call);
            int.TryParse(call["pageIndex"], out int pageIndex);
            int pageSize = int.TryParse(call["pageSize"], out int size) && size > 0 ? size : 10;
            var records = call.Bank.List("transactions").OfType<JObject>()
                .Where(t => (string)t["CustomerID"] == customerId && (string)t["Type"] == "TransferSwift")
                .OrderByDescending(t => (string)t["Date"], StringComparer.Ordinal).ToList();
            int skip = Math.Max(pageIndex, 0) * pageSize;
            return new JObject
            {
                ["History"] = new JArray(records.Skip(skip).Take(pageSize).Select(t =>
                {
                    var s = (JObject)t["Swift"];
                    return new JObject
                    {
                        ["TransactionCode"] = t["TransactionID"],
                        ["TransactionDate"] = t["Date"],
                        ["TransactionStatus"] = t["SwiftStatus"],
                        ["ToAccNo"] = s["ToAccNo"],
                        ["ToAccName"] = s["ToAccNameEN"],
                        ["ToBankName"] = s["ToBankName"],
                        ["CountryName"] = CountryOf(call.Bank, (string)s["BeneficiaryCountry"])?["countryName"],
                        ["ToCurrencyCode"] = s["ToCurrencyCode"],
                        ["Amount"] = s["Amount"],
                        ["AmountByCurrency"] = s["AmountByCurrency"]
                    };
                }))
            };
        }

        [Route(Base + "History/TransactionLogByTranId")]
        static object Detail(Call call)
        {
            string customerId = CustomerId(call);
            var record = call.Bank.List("transactions").OfType<JObject>()
                .FirstOrDefault(t => (string)t["CustomerID"] == customerId && (string)t["Type"] == "TransferSwift" && (string)t["TransactionID"] == call["tranCode"])
                ?? throw new BankError("M0512", "The transfer is not found.");
            var s = (JObject)record["Swift"];
            var purpose = Of(call.Bank, "purposes").OfType<JObject>().FirstOrDefault(p => (int)p["ObjID"] == ((int?)s["TransferObjective"] ?? 0));
            return new JObject
            {
                ["TranCode"] = record["TransactionID"],
                ["TranDateTime"] = record["Date"],
                ["Status"] = record["SwiftStatus"],
                ["Channel"] = 1,
                ["Memo"] = s["Memo"],
                ["FrAccNo"] = s["FrAccNo"],
                ["FrAccName"] = s["FrAccNameEN"],
                ["SenderEmail"] = s["ReceiptSendDetail"] ?? s["ToEmail"],
                ["SenderAddress"] = s["SwiftAddress"],
                ["TransferObjective"] = s["TransferObjective"],
                ["ObjectiveEN"] = purpose?["ObjEN"],
                ["TransferObjectiveOther"] = s["TransferObjectiveOther"],
                ["ToAccNo"] = s["ToAccNo"],
                ["ToAccName"] = s["ToAccNameEN"],
                ["BeneficiaryAddress"] = s["BeneficiaryAddress"],
                ["BeneficiaryCity"] = s["BeneficiaryCity"],
                ["BeneficiaryCountry"] = s["BeneficiaryCountry"],
                ["BeneficiaryCountryName"] = CountryOf(call.Bank, (string)s["BeneficiaryCountry"])?["countryName"],
                ["ToBankName"] = s["ToBankName"],
                ["ToBankBranchCode"] = s["ToBankBranchCode"],
                ["ToBankAddress"] = s["ToBankAddress"],
                ["ToIBANCode"] = s["ToIBANCode"],
                ["BankCountry"] = s["ToCountry"],
                ["BankCountryName"] = CountryOf(call.Bank, (string)s["ToCountry"])?["countryName"],
                ["ToCurrencyCode"] = s["ToCurrencyCode"],
                ["ExchangeRate"] = s["ExchangeRate"],
                ["ChargeType"] = s["ForeignChargeType"],
                ["AmountByCurrency"] = s["AmountByCurrency"],
                ["Amount"] = s["Amount"],
                ["NetAmount"] = s["NetAmount"],
                ["TransactionFee"] = s["TransactionFee"],
                ["TransferFee"] = s["TransferFee"],
                ["CommissionCharge"] = s["CommissionFee"],
                ["ForeignChargeFee"] = s["ForeignFee"],
                ["WithdrawFee"] = s["WithdrawFee"],
                ["BahtnetFee"] = s["BahtnetFee"]
            };
        }

        // ----- favourites -----

        static JObject FavouriteOf(JObject s, string customerId, int id) => new JObject
        {
            ["AccID"] = id,
            ["CustID"] = customerId,
            ["FavType"] = 5,   // 006 TranFavType.SWIFT
            ["Currency"] = s["ToCurrencyCode"],
            ["TransferObjective"] = s["TransferObjective"],
            ["TransferObjectiveOther"] = s["TransferObjectiveOther"],
            ["ToName"] = s["ToAccNameEN"],
            ["ToAcc"] = s["ToAccNo"],
            ["CountryCode"] = s["ToCountry"],
            ["Country"] = s["BeneficiaryCountry"],
            ["ToBank"] = s["ToBankName"],
            ["BankAddress"] = s["ToBankAddress"],
            ["InterBankCode"] = s["ToBankBranchCode"],
            ["IbanCode"] = s["ToIBANCode"],
            ["Channel"] = 1,
            ["Status"] = 1
        };

        static bool SamePayee(JObject f, JObject s) =>
            (string)f["ToAcc"] == (string)s["ToAccNo"] && (string)f["InterBankCode"] == (string)s["ToBankBranchCode"] && (string)f["Currency"] == (string)s["ToCurrencyCode"];

        static JObject[] FavouritesOf(Call call, string customerId) =>
            call.Bank.List("swiftFavourites").OfType<JObject>().Where(f => (string)f["CustID"] == customerId).ToArray();

        // M0196: the payee of the transfer being confirmed is a favourite already.
        [Route(Base + "Favorite/CheckExistingFavorite")]
        static object CheckFavourite(Call call)
        {
            string customerId = CustomerId(call);
            if (call.Session.Pending.TryGetValue("swift", out var pending) && FavouritesOf(call, customerId).Any(f => SamePayee(f, (JObject)pending)))
                throw new BankError("M0196", "The beneficiary is in your favourites.");
            return new { Result = true };
        }

        // The payee of the transfer just confirmed becomes a favourite.
        [Route(Base + "Favorite/AddFavorite")]
        static object AddFavourite(Call call)
        {
            string customerId = CustomerId(call);
            if (!call.Session.Pending.TryGetValue("swiftDone", out var done))
                throw new BankError("M0513", "There is no transfer to add.");
            var s = (JObject)((JObject)done)["Swift"];
            if (FavouritesOf(call, customerId).Any(f => SamePayee(f, s)))
                throw new BankError("M0196", "The beneficiary is in your favourites.");
            var list = call.Bank.List("swiftFavourites");
            var favourite = FavouriteOf(s, customerId, list.OfType<JObject>().Select(f => (int?)f["AccID"] ?? 0).DefaultIfEmpty(0).Max() + 1);
            list.Add(favourite);
            call.Bank.Save();
            return favourite;
        }

        [Route(Base + "Favorite/ListFavorite")]
        static object ListFavourites(Call call) => new JObject { ["FavoriteTransferSwift"] = new JArray(FavouritesOf(call, CustomerId(call))) };

        static JObject Favourite(Call call, string id) =>
            FavouritesOf(call, CustomerId(call)).FirstOrDefault(f => (string)f["AccID"] == id) ?? throw new BankError("M0514", "The favourite is not found.");

        [Route(Base + "Favorite/UpdateFavorite")]
        static object UpdateFavourite(Call call)
        {
            var favourite = Favourite(call, call["favAccID"]);
            favourite["AccNickName"] = call["accNickName"];
            call.Bank.Save();
            return new { Result = true };
        }

        [Route(Base + "Favorite/DeleteFavorite")]
        static object DeleteFavourite(Call call)
        {
            call.Bank.List("swiftFavourites").Remove(Favourite(call, call["favAccId"]));
            call.Bank.Save();
            return new { Result = true };
        }
    }
}
