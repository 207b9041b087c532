// The stand-in for the bank's servers: the customer's favourites: transfer favourites (an account of this bank
// or another, or a PromptPay id) and biller favourites with their references, added, listed, renamed and deleted.
// They are kept in the store's "favouriteTransfers" and "favouriteBillers"; the SWIFT favourites are in Swift.cs.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Favourites
    {
        // 006's TranFavType: a payee of this bank, of another bank (ORFT), a PromptPay id.
        const int OnUs = 1, Orft = 2, P2P = 7;

        /// <summary>A bank of the store's "banks" list (the other banks a transfer may go to), or null.</summary>
        public static JObject BankOf(Bank bank, string bankCode) => bankCode == null ? null : bank.Find("banks", "BankCode", bankCode);

        // A favourite is a customer account at the bank too: its id follows the bank's own accounts' (1 to 1000).
        static int NextId(JArray list, string field) => list.OfType<JObject>().Select(f => (int?)f[field] ?? 0).DefaultIfEmpty(1000).Max() + 1;

        static string CustomerId(Call call) => (string)call.Customer["CustomerID"];

        // ----- transfer favourites (MobileService.aspx) -----

        [Route("MobileService.aspx", "listfavtransfer")]
        static object ListTransfers(Call call)
        {
            string customerId = CustomerId(call);
            return new
            {
                FavoriteTransfer = call.Bank.List("favouriteTransfers").OfType<JObject>()
                    .Where(f => (string)f["CustomerID"] == customerId).Select(f => TransferEntity(call.Bank, f)).ToList()
            };
        }

        [Route("MobileService.aspx", "addfavtransfer")]
        static object AddTransfer(Call call)
        {
            string customerId = CustomerId(call);
            string accNo = PromptPay.Digits(call["accNo"]);
            bool promptPay = string.Equals(call["ispromptpay"], "true", StringComparison.OrdinalIgnoreCase);
            string bankCode = call["bankcode"];
            string own = (string)PromptPay.OwnBank(call.Bank)["BankCode"];
            if (accNo.Length == 0)
                throw new BankError("M0601", "Please enter the account number.");
            if (promptPay ? PromptPay.FindAny(call.Bank, accNo) == null
                          : (string.IsNullOrEmpty(bankCode) || bankCode == own) ? call.Bank.Account(accNo) == null : BankOf(call.Bank, bankCode) == null)
                throw new BankError("M0602", "The account is not found.");
            var list = call.Bank.List("favouriteTransfers");
            if (list.OfType<JObject>().Any(f => (string)f["CustomerID"] == customerId && (string)f["AccountNo"] == accNo))
                throw new BankError("M0603", "The account is already in your favourites.");

            var favourite = new JObject
            {
                ["FavoriteID"] = NextId(list, "FavoriteID"),
                ["CustomerID"] = customerId,
                ["BankCode"] = promptPay || string.IsNullOrEmpty(bankCode) ? own : bankCode,
                ["AccountNo"] = accNo,
                ["NickName"] = call["nickname"],
                ["ToSMS"] = call["tosmsnumber"],
                ["ToEmail"] = call["toemail"],
                ["PromptPay"] = promptPay
            };
            list.Add(favourite);
            call.Bank.Save();
            return TransferEntity(call.Bank, favourite);
        }

        // The app keeps a favourite as a customer account: updatetype 2 is a favourite's nickname and notices.
        // (ManageAccounts.UpdateNickname hands updatetype 2 here.)
        internal static object UpdateTransfer(Call call)
        {
            if (call["updatetype"] != "2")
                throw new BankError("9999", "not served by the stand-in: updatecustaccount updatetype " + call["updatetype"]);
            var favourite = Transfer(call, call["accid"]);
            if (string.IsNullOrWhiteSpace(call["nickname"]))
                throw new BankError("M0604", "Please enter a nickname.");
            favourite["NickName"] = call["nickname"];
            favourite["ToSMS"] = call["tosmsnumber"];
            favourite["ToEmail"] = call["toemail"];
            call.Bank.Save();
            return new { Result = true, ResultID = favourite["FavoriteID"].ToString() };
        }

        // (ManageAccounts.Hide hands a favourite's id here.)
        internal static object DeleteTransfer(Call call)
        {
            var favourite = Transfer(call, call["accid"]);
            call.Bank.List("favouriteTransfers").Remove(favourite);
            call.Bank.Save();
            return new { Result = true };
        }

        static JObject Transfer(Call call, string id)
        {
            string customerId = CustomerId(call);
            return call.Bank.List("favouriteTransfers").OfType<JObject>()
                       .FirstOrDefault(f => (string)f["CustomerID"] == customerId && (string)f["FavoriteID"] == id)
                   ?? throw new BankError("M0605", "The favourite is not found.");
        }

        /// <summary>A transfer favourite in the shape of 006's FavoriteTransferEntity.</summary>
        static JObject TransferEntity(Bank bank, JObject f)
        {
            string accNo = (string)f["AccountNo"];
            bool promptPay = (bool?)f["PromptPay"] ?? false;
            string own = (string)PromptPay.OwnBank(bank)["BankCode"];
            bool onUs = (string)f["BankCode"] == own;
            var account = promptPay ? bank.Account((string)PromptPay.FindAny(bank, accNo)?["AccountNo"]) : onUs ? bank.Account(accNo) : null;
            var otherBank = onUs ? null : BankOf(bank, (string)f["BankCode"]);
            var ownBank = PromptPay.OwnBank(bank);
            return new JObject
            {
                ["AccID"] = f["FavoriteID"],
                ["FavType"] = promptPay ? P2P : onUs ? OnUs : Orft,
                ["AccType"] = promptPay ? 0 : account != null ? PromptPay.AccTypeOf(account) : 1,
                ["BankCode"] = f["BankCode"],
                ["BankNameEN"] = (string)(otherBank?["BankNameEN"] ?? ownBank["BankNameEN"] ?? ownBank["BankABBR"]),
                ["BankNameTH"] = (string)(otherBank?["BankNameTH"] ?? ownBank["BankNameTH"] ?? ownBank["BankABBR"]),
                ["AccNo"] = accNo,
                ["AccName"] = account != null ? PromptPay.FullName(bank.Customer((string)account["CustomerID"])) : (string)f["AccountName"],
                ["AccNickName"] = f["NickName"],
                ["ToSMS"] = f["ToSMS"],
                ["ToEmail"] = f["ToEmail"]
            };
        }

        // ----- biller favourites (PaymentService.aspx) -----

        [Route("PaymentService.aspx", "listfavbiller")]
        static object ListBillers(Call call)
        {
            string customerId = CustomerId(call);
            string type = call["favbilltype"];
            return new
            {
                CustFavBiller = call.Bank.List("favouriteBillers").OfType<JObject>()
                    .Where(f => (string)f["CustomerID"] == customerId && (string.IsNullOrEmpty(type) || (string)f["FavBillType"] == type))
                    .Select(f => BillerEntity(call.Bank, f)).ToList()
            };
        }

        [Route("PaymentService.aspx", "getfavbiller")]
        static object GetBiller(Call call) => BillerEntity(call.Bank, Biller(call, call["billerid"]));

        [Route("PaymentService.aspx", "addfavbiller")]
        static object AddBiller(Call call)
        {
            string customerId = CustomerId(call);
            string code = call["billercode"];
            if (string.IsNullOrEmpty(code))
                throw new BankError("M0611", "Please choose a biller.");
            if (string.IsNullOrWhiteSpace(call["ref1"]))
                throw new BankError("M0612", "Please enter the reference.");
            var list = call.Bank.List("favouriteBillers");
            if (list.OfType<JObject>().Any(f => (string)f["CustomerID"] == customerId && (string)f["BillerCode"] == code && (string)f["Ref1"] == call["ref1"]))
                throw new BankError("M0613", "The bill is already in your favourites.");
            var biller = Biller(call.Bank, code);
            var favourite = new JObject
            {
                ["FavoriteID"] = NextId(list, "FavoriteID"),
                ["CustomerID"] = customerId,
                ["BillerType"] = call["billertype"],
                ["BillerCode"] = code,
                ["BillerName"] = (string)biller?["NameEN"] ?? call["billername"],
                ["NickName"] = call["billernickname"],
                ["Ref1"] = call["ref1"], ["Ref2"] = call["ref2"], ["Ref3"] = call["ref3"]
            };
            list.Add(favourite);
            call.Bank.Save();
            return new { Result = true, ResultID = favourite["FavoriteID"].ToString() };
        }

        [Route("PaymentService.aspx", "updatefavbiller")]
        static object UpdateBiller(Call call)
        {
            var favourite = Biller(call, call["billerid"]);
            if (string.IsNullOrWhiteSpace(call["ref1"]))
                throw new BankError("M0612", "Please enter the reference.");
            favourite["NickName"] = call["billernickname"];
            favourite["Ref1"] = call["ref1"];
            favourite["Ref2"] = call["ref2"];
            favourite["Ref3"] = call["ref3"];
            call.Bank.Save();
            return new { Result = true };
        }

        [Route("PaymentService.aspx", "deletefavbiller")]
        static object DeleteBiller(Call call)
        {
            call.Bank.List("favouriteBillers").Remove(Biller(call, call["billerid"]));
            call.Bank.Save();
            return new { Result = true };
        }

        static JObject Biller(Call call, string id)
        {
            string customerId = CustomerId(call);
            return call.Bank.List("favouriteBillers").OfType<JObject>()
                       .FirstOrDefault(f => (string)f["CustomerID"] == customerId && (string)f["FavoriteID"] == id)
                   ?? throw new BankError("M0605", "The favourite is not found.");
        }

        /// <summary>A biller of the store's "billers" (by its BillerID, the code the app sends), or null.</summary>
        static JObject Biller(Bank bank, string code) => code == null ? null : bank.Find("billers", "BillerID", code);

        /// <summary>A biller favourite in the shape of 006's CustFavBillerEntity (names from the store's "billers").</summary>
        static JObject BillerEntity(Bank bank, JObject f)
        {
            var biller = Biller(bank, (string)f["BillerCode"]);
            string nameEN = (string)biller?["NameEN"] ?? (string)f["BillerName"];
            string code = (string)f["BillerCode"];
            return new JObject
            {
                ["BillerId"] = f["FavoriteID"],
                ["CustId"] = f["CustomerID"],
                ["BillerType"] = f["BillerType"],
                ["BillerCode"] = code,
                ["BillerName"] = nameEN,
                ["BillerNameEN"] = nameEN,
                ["BillerNameTH"] = (string)biller?["NameTH"] ?? nameEN,
                ["BillerNickName"] = f["NickName"],
                ["Ref1"] = f["Ref1"], ["Ref2"] = f["Ref2"], ["Ref3"] = f["Ref3"],
                ["Status"] = 1,
                ["BRABEDEXBillerId"] = int.TryParse(code, out int n) ? n : (int?)null,
                ["CategoryNameEN"] = biller?["BillerCateE"] ?? f["BillerType"],
                ["CategoryNameTH"] = biller?["BillerCateT"] ?? f["BillerType"]
            };
        }
    }
}
