// The stand-in for the bank's servers: approving a web sign-in by QR (Register.Service api/Authenticated). The
// bank's web site shows a QR code for each sign-in waiting ("webLogins": QRValue, Browser, Status Waiting); the
// signed-in customer scans it in the app, confirms, and approves with the PIN, and the web sign-in is theirs.
using System;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class WebLogin
    {
        const string Authenticated = "/Register.Service/api/Authenticated/";
        const string PinLocked = "M0293";

        /// <summary>
        /// The customer's PIN, as the authenticated services check it: a locked PIN answers with the code these
        /// services' pages know for it (M0293, they then offer to unlock it).
        /// </summary>
        internal static void CheckPin(Call call, JObject customer, string pin)
        {
            try
            {
                Login.CheckPin(call, customer, pin);
            }
            catch (BankError e) when (e.Code == "M0003")
            {
                throw new BankError(PinLocked, e.Message);
            }
        }

        /// <summary>The web sign-in this session scanned, still waiting for this customer.</summary>
        static JObject Scanned(Call call)
        {
            string id = (string)call.Customer["CustomerID"];
            var web = call.Session.Pending.TryGetValue("webLogin", out var qr) ? call.Bank.Find("webLogins", "QRValue", (string)qr) : null;
            if (web == null || (string)web["Status"] != "Scanned" || (string)web["CustomerID"] != id)
                throw new BankError("QL03", "Please scan the sign-in QR code again.");
            return web;
        }

        // The scanned QR code: a web sign-in that waits for a customer.
        [Route(Authenticated + "ScanQRLoginBRABEDEX")]
        static object Scan(Call call)
        {
            var customer = call.Customer;
            var web = call.Bank.Find("webLogins", "QRValue", call["ScanValue"]?.Trim())
                ?? throw new BankError("QL01", "This QR code is not a sign-in code of the bank.");
            if ((string)web["Status"] != "Waiting")
                throw new BankError("QL02", "This sign-in QR code has been used or has expired. Please refresh it on the web page.");
            web["Status"] = "Scanned";
            web["CustomerID"] = customer["CustomerID"];
            web["ScannedAt"] = DateTime.Now.ToString("s");
            call.Session.Pending["webLogin"] = (string)web["QRValue"];
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }

        // The customer confirms the sign-in on the intro page; the PIN comes next.
        [Route(Authenticated + "ConfirmScanQRLoginBRABEDEX")]
        static object Confirm(Call call)
        {
            Scanned(call)["ConfirmedAt"] = DateTime.Now.ToString("s");
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }

        // The PIN approves the web sign-in: the web page is signed in as this customer.
        [Route(Authenticated + "ConfirmPINScanQRLoginBRABEDEX")]
        static object ConfirmPin(Call call)
        {
            var web = Scanned(call);
            CheckPin(call, call.Customer, call["PIN"]);
            web["Status"] = "Approved";
            web["ApprovedAt"] = DateTime.Now.ToString("s");
            call.Session.Pending.Remove("webLogin");
            call.Bank.Save();
            return new JObject { ["Result"] = true };
        }
    }
}
