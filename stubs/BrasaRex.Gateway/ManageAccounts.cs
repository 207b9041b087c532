// The stand-in for the bank's servers: managing the signed-in customer's accounts (MobileService.aspx
// listmyaccount, UpdateCustAccount, DeleteCustAccount; AccountService.aspx main display account, adding an
// account back; /ManageAcc.Service/api/ManageAcc hold of an account or its debit card with an SMS OTP). It
// writes on the "accounts" items the fields the overview honours: Nickname, Hidden, Order, Status.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class ManageAccounts
    {
        const string ManageAcc = "/ManageAcc.Service/api/ManageAcc/";

        /// <summary>The account's AccID: its place in the store's "accounts" list, from 1 (items are only ever appended).</summary>
        internal static int AccId(Bank bank, JObject account) => bank.List("accounts").IndexOf(account) + 1;

        /// <summary>The signed-in customer's account of that number (with or without dashes), else the bank's error.</summary>
        internal static JObject Own(Call call, string accountNo)
        {
            var account = call.Bank.Account(accountNo);
            if (account == null || (string)account["CustomerID"] != (string)call.Customer["CustomerID"])
                throw new BankError("M0001", "The account " + accountNo + " is not one of yours.");
            return account;
        }

        static JObject ByAccId(Call call, string accId)
        {
            var accounts = call.Bank.List("accounts");
            if (!int.TryParse(accId, out int id) || id < 1 || id > accounts.Count
                || (string)accounts[id - 1]["CustomerID"] != (string)call.Customer["CustomerID"])
                throw new BankError("M0001", "Unknown account.");
            return (JObject)accounts[id - 1];
        }

        internal static bool IsClosed(JObject account) => (string)account["Status"] == "Closed";

        /// <summary>The customer's accounts in the order they are shown: by Order (where set), then as stored.</summary>
        internal static List<JObject> Ordered(Call call) =>
            call.Bank.AccountsOf((string)call.Customer["CustomerID"]).Where(a => !IsClosed(a))
                .Select((a, i) => (a, i)).OrderBy(t => (int?)t.a["Order"] ?? int.MaxValue).ThenBy(t => t.i).Select(t => t.a).ToList();

        /// <summary>The store's account as the app's AccountEntity: as the overview gives it, with a card's or loan's figures.</summary>
        internal static JObject Entity(Call call, JObject account) => Accounts.Entity(call, account);

        /// <summary>
        /// A card's or loan's figures on its AccountEntity. Their Balance is what the customer owes, negative (a payment
        /// in raises it toward 0); the app shows the amount owed as the balance, as the card's use and as the loan's
        /// principal, and what is left of the card's limit or the revolving loan's line (Accounts.Entity calls this).
        /// </summary>
        internal static void OwedFigures(JObject entity, JObject account)
        {
            if (!IsOwed(account))
                return;
            decimal owed = -((decimal?)account["Balance"] ?? 0m);
            entity["LedgerBal"] = entity["AvailBal"] = entity["OutstandingBalance"] = owed;
            if ((string)account["AccountType"] == "CreditCard")
            {
                entity["CreditUse"] = owed;
                entity["AvailCreditLimit"] = (decimal?)account["CreditLimit"] - owed;
            }
            else
            {
                entity["OutstandingPrincipal"] = owed;
                Loans.Bill(entity, account);
                if (account["LoanLimit"] != null && (string)account["AccountType"] == "iFinLoan")
                {
                    entity["Reserve2"] = account["LoanLimit"];
                    entity["AvailBal"] = (decimal)account["LoanLimit"] - owed;
                }
            }
        }

        /// <summary>Cards and loans: their Balance is the amount owed, as a negative number.</summary>
        internal static bool IsOwed(JObject account) =>
            new[] { "CreditCard", "PersonalLoan", "HomeLoan", "AutoLoan", "iFinLoan", "KPCLoan", "SMELoan", "LoanOther" }.Contains((string)account["AccountType"]);


        // The accounts that manage-accounts lists: all the customer's open accounts that are not hidden, the
        // first in order as the main one.
        [Route("MobileService.aspx", "listmyaccount")]
        static object ListMyAccount(Call call)
        {
            if (call["acctype"] != null)
                return Funds.ListMyAccount(call);
            var shown = Ordered(call).Where(a => !((bool?)a["Hidden"] ?? false)).ToList();
            var list = new JArray(shown.Select(a => Entity(call, a)));
            if (list.Count > 0 && shown.Any(a => a["Order"] != null))
                list[0]["PrimaryAcc"] = true;
            return new JObject { ["Account"] = list, ["IsChangeDisplayAccount"] = true, ["TotalRecord"] = list.Count };
        }

        [Route("AccountService.aspx", "getchangedisplayaccount")]
        static object CanChangeDisplay(Call call) => new { Result = call.Customer != null };

        // The accounts that may be the main one shown first: deposit accounts not hidden.
        [Route("AccountService.aspx", "prechangeaccountdisplay")]
        static object PreChangeDisplay(Call call)
        {
            var list = (JArray)((JObject)ListMyAccount(call))["Account"];
            var deposits = new JArray(list.Where(a => new[] { "Saving", "Current", "Fixed", "eSaving", "DSaving" }.Contains((string)a["AccType"])));
            return new JObject { ["Account"] = deposits, ["IsChangeDisplayAccount"] = deposits.Count > 1 };
        }

        // The account chosen becomes the first (Order 1), the others follow in their order.
        [Route("AccountService.aspx", "changeaccountdisplay")]
        static object ChangeDisplay(Call call)
        {
            var chosen = ByAccId(call, call["accid"]);
            int order = 2;
            foreach (var account in Ordered(call))
                account["Order"] = account == chosen ? 1 : order++;
            call.Bank.Save();
            return new { Result = true };
        }

        // The nickname (updatetype 1); an empty one clears it.
        [Route("MobileService.aspx", "UpdateCustAccount")]
        static object UpdateNickname(Call call)
        {
            if (call["updatetype"] == "2")
                return Favourites.UpdateTransfer(call);
            var account = ByAccId(call, call["accid"]);
            string nickname = (call["nickname"] ?? "").Trim();
            if (nickname.Length > 32)
                throw new BankError("M0002", "The nickname is longer than 32 characters.");
            if (nickname.Length == 0)
                account.Remove("Nickname");
            else
                account["Nickname"] = nickname;
            call.Bank.Save();
            return new { Result = true };
        }

        // Removing an account from the app hides it (the account itself stays open at the bank).
        [Route("MobileService.aspx", "DeleteCustAccount")]
        static object Hide(Call call)
        {
            if (int.TryParse(call["accid"], out int id) && id > 1000)
                return Favourites.DeleteTransfer(call);
            var account = ByAccId(call, call["accid"]);
            account["Hidden"] = true;
            call.Bank.Save();
            return new { Result = true };
        }

        // Adding an account: it must be one of the customer's own accounts at the bank, hidden from the app.
        [Route("AccountService.aspx", "verifyaccount")]
        static object VerifyAccount(Call call)
        {
            string number = (call["accountno"] ?? call["cardno"] ?? "").Replace("-", "");
            var account = call.Bank.Account(number);
            if (account == null || (string)account["CustomerID"] != (string)call.Customer["CustomerID"] || IsClosed(account))
                throw new BankError("M0003", "The account " + number + " is not found under your name.");
            if (!((bool?)account["Hidden"] ?? false))
                throw new BankError("M0004", "The account " + number + " is already in the app.");
            call.Session.Pending["addAccount"] = number;
            return Entity(call, account);
        }

        [Route("AccountService.aspx", "ConfirmAccount")]
        static object ConfirmAccount(Call call)
        {
            if (!call.Session.Pending.TryGetValue("addAccount", out var number))
                throw new BankError("M0005", "Verify the account first.");
            var entity = Entity(call, call.Bank.Account((string)number));
            entity["otpRefNo"] = call.SendOtp((string)call.Customer["MobileNo"]);
            entity["ConfirmFlow"] = 0;
            return entity;
        }

        [Route("AccountService.aspx", "ConfirmOTP")]
        static object ConfirmAddAccount(Call call)
        {
            if (!call.Session.Pending.TryGetValue("addAccount", out var number))
                throw new BankError("M0005", "Verify the account first.");
            if (!call.CheckOtp(call["otprefno"], call["otppassword"]))
                throw new BankError("M0006", "The OTP is not correct.");
            call.Session.Pending.Remove("addAccount");
            call.Bank.Account((string)number).Remove("Hidden");
            call.Bank.Save();
            return new { Result = true };
        }

        // The menus of an account: hold of the account where it is open, hold of its debit card where it has an
        // active one. The account checked is the one the hold calls that follow act on.
        [Route(ManageAcc + "MngAccCheckAccStatus")]
        static object CheckAccStatus(Call call)
        {
            var account = Own(call, call["ReqAccountNo"]);
            call.Session.Pending["holdAccount"] = (string)account["AccountNo"];
            return new { Result = (string)account["Status"] == "Active" };
        }

        [Route(ManageAcc + "MngAccCheckCardNo")]
        static object CheckCardNo(Call call)
        {
            var account = Own(call, call["ReqAccountNo"]);
            return new { Result = Cards.DebitCardOf(call.Bank, (string)account["AccountNo"]) is JObject card && (string)card["Status"] == "Active" };
        }

        static JObject HeldAccount(Call call)
        {
            if (!call.Session.Pending.TryGetValue("holdAccount", out var number))
                throw new BankError("M0007", "Choose the account first.");
            return Own(call, (string)number);
        }

        static JObject HeldCard(Call call)
        {
            var card = Cards.DebitCardOf(call.Bank, (string)HeldAccount(call)["AccountNo"]);
            if (card == null || (string)card["Status"] != "Active")
                throw new BankError("M0008", "The account has no active debit card.");
            return card;
        }

        static string Now() => DateTime.Now.ToString("yyyyMMdd HHmmss", CultureInfo.InvariantCulture);

        // The hold's reference, made when the hold is asked for and kept until it is confirmed.
        static string HoldReference(Call call, string prefix)
        {
            string reference = prefix + DateTime.Now.ToString("yyMMddHHmmss");
            call.Session.Pending["holdReference"] = reference;
            return reference;
        }

        [Route(ManageAcc + "MngAccHoldAccount")]
        static object HoldAccount(Call call) =>
            new JObject { ["Account"] = Entity(call, HeldAccount(call)), ["RefNo"] = HoldReference(call, "HLA"), ["TransDate"] = Now() };

        [Route(ManageAcc + "MngAccHoldCard")]
        static object HoldCard(Call call)
        {
            var account = HeldAccount(call);
            return new JObject { ["Account"] = Entity(call, account), ["CardNo"] = HeldCard(call)["CardNo"], ["RefNo"] = HoldReference(call, "HLC"), ["TransDate"] = Now() };
        }

        [Route(ManageAcc + "MngAccHoldAccountOTP")]
        [Route(ManageAcc + "MngAccHoldCardOTP")]
        static object HoldOtp(Call call)
        {
            HeldAccount(call);
            string mobile = (string)call.Customer["MobileNo"];
            return new { OTPRefNo = call.SendOtp(mobile), MobileNo = mobile };
        }

        static string[] Otp(Call call) => JArray.Parse(call["OTP"] ?? "[]").Select(t => (string)t).ToArray();

        [Route(ManageAcc + "MngAccHoldAccountConfirm")]
        static object HoldAccountConfirm(Call call)
        {
            var account = HeldAccount(call);
            var otp = Otp(call);
            if (otp.Length < 2 || !call.CheckOtp(otp[0], otp[1]))
                throw new BankError("M0006", "The OTP is not correct.");
            account["Status"] = "Hold";
            call.Bank.Save();
            return new JObject { ["Account"] = Entity(call, account), ["RefNo"] = (string)call.Session.Pending["holdReference"], ["TransDate"] = Now() };
        }

        [Route(ManageAcc + "MngAccHoldCardConfirm")]
        static object HoldCardConfirm(Call call)
        {
            var account = HeldAccount(call);
            var card = HeldCard(call);
            var otp = Otp(call);
            if (otp.Length < 2 || !call.CheckOtp(otp[0], otp[1]))
                throw new BankError("M0006", "The OTP is not correct.");
            card["Status"] = "Hold";
            call.Bank.Save();
            return new JObject { ["Account"] = Entity(call, account), ["CardNo"] = card["CardNo"], ["RefNo"] = (string)call.Session.Pending["holdReference"], ["TransDate"] = Now() };
        }
    }
}
