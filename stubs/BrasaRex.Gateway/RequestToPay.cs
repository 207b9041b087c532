// The stand-in for the bank's servers: request to pay (RTPService.aspx): a customer registers PromptPay ids to send
// or to receive requests (with an SMS OTP), asks another customer's PromptPay id for an amount, and the other sees
// the request after signing in and pays it from the account the id is registered to. The store keeps the
// registrations in "rtpRegistrations" and the requests in "requestsToPay".
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class RequestToPay
    {
        // 006's ProxyType, RTPTxnType, RTPType and RTPSendStatus values.
        const int Msisdn = 1, NatId = 2;
        const int Requester = 1, Receiver = 2;
        const int CreditTransfer = 2;
        const int Sent = 2, NewIncoming = 3, Viewed = 4, Overdue = 6, Paid = 7;

        static string CustomerId(Call call) => (string)call.Customer["CustomerID"];

        static int ProxyTypeOf(JObject promptPay) => (string)promptPay["ProxyType"] == PromptPay.Mobile ? Msisdn : NatId;

        /// <summary>An id as the app shows it: 081-111-1111, 1-1007-00000-01-1.</summary>
        static string Format(string id) =>
            id.Length == 10 ? $"{id.Substring(0, 3)}-{id.Substring(3, 3)}-{id.Substring(6)}"
            : id.Length == 13 ? $"{id.Substring(0, 1)}-{id.Substring(1, 4)}-{id.Substring(5, 5)}-{id.Substring(10, 2)}-{id.Substring(12)}" : id;

        static JObject Registration(Bank bank, string proxyId) => bank.Find("rtpRegistrations", "ProxyID", PromptPay.Digits(proxyId));

        static decimal Amount(string text) =>
            decimal.TryParse((text ?? "").Replace(",", ""), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d) ? d : 0;

        // ----- registration -----

        // The customer's PromptPay ids (request to pay needs at least one; M0302 offers to register PromptPay).
        [Route("RTPService.aspx", "listpromptpayaccountforrtp")]
        static object PromptPayIds(Call call)
        {
            string customerId = CustomerId(call);
            var ids = call.Bank.List("promptPay").OfType<JObject>().Where(p => (string)p["CustomerID"] == customerId).ToList();
            if (ids.Count == 0)
                throw new BankError("M0302", "Please register PromptPay before you use request to pay.");
            return new
            {
                PromptPays = ids.Select(p => new JObject
                {
                    ["PromptPayID"] = p["ProxyID"], ["PromptPayType"] = ProxyTypeOf(p) == Msisdn ? 2 : 1, ["Channel"] = 1,
                    ["RegisterDate"] = p["RegisterDate"], ["AccountNo"] = p["AccountNo"], ["BankCode"] = PromptPay.OwnBank(call.Bank)["BankCode"]
                }).ToList()
            };
        }

        static JObject Info(Bank bank, JObject promptPay)
        {
            var registration = Registration(bank, (string)promptPay["ProxyID"]);
            return new JObject
            {
                ["ProxyID"] = promptPay["ProxyID"],
                ["ProxyType"] = ProxyTypeOf(promptPay),
                ["ProxyIDFormat"] = Format((string)promptPay["ProxyID"]),
                ["Channel"] = "MOBILE",
                ["Requester"] = (bool?)registration?["Requester"] ?? false,
                ["Receiver"] = (bool?)registration?["Receiver"] ?? false,
                ["HasRegis"] = registration != null,
                ["MobileNo"] = bank.Customer((string)promptPay["CustomerID"])?["MobileNo"],
                ["UpdateTime"] = registration?["UpdateTime"]
            };
        }

        [Route("RTPService.aspx", "inquiryregisterinfo")]
        static object Inquiry(Call call)
        {
            string customerId = CustomerId(call);
            bool registered = bool.TryParse(call["hasregisonly"], out bool r) && r;
            bool requesterOnly = bool.TryParse(call["hasRequesterOnly"], out bool q) && q;
            bool receiverOnly = bool.TryParse(call["hasreceiveronly"], out bool v) && v;
            var infos = call.Bank.List("promptPay").OfType<JObject>().Where(p => (string)p["CustomerID"] == customerId)
                .Select(p => Info(call.Bank, p))
                .Where(i => (!registered || (bool)i["Requester"] || (bool)i["Receiver"]) && (!requesterOnly || (bool)i["Requester"]) && (!receiverOnly || (bool)i["Receiver"]))
                .ToList();
            return new { RegisterInfo = infos };
        }

        // The ids with the sending and receiving they should have (register) or lose (deregister); kept until the OTP.
        [Route("RTPService.aspx", "preregisterrtp")]
        [Route("RTPService.aspx", "prederegisterrtp")]
        static object PreRegister(Call call)
        {
            string customerId = CustomerId(call);
            var list = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(call["registerlist"] ?? "")));
            var chosen = new JArray();
            foreach (var item in (list["RegisterInfo"] as JArray ?? new JArray()).OfType<JObject>())
            {
                if (!((bool?)item["selectSend"] ?? false) && !((bool?)item["selectReceiver"] ?? false))
                    continue;
                var promptPay = PromptPay.FindAny(call.Bank, (string)item["ProxyID"]);
                if (promptPay == null || (string)promptPay["CustomerID"] != customerId)
                    throw new BankError("M0311", $"The PromptPay ID {item["ProxyID"]} is not registered to your accounts.");
                var info = Info(call.Bank, promptPay);
                if ((bool?)item["selectSend"] ?? false)
                    info["Requester"] = (bool?)item["Requester"] ?? false;
                if ((bool?)item["selectReceiver"] ?? false)
                    info["Receiver"] = (bool?)item["Receiver"] ?? false;
                info["ReferenceNo"] = "RTPR" + DateTime.Now.ToString("yyMMddHHmmss") + chosen.Count;
                chosen.Add(info);
            }
            if (chosen.Count == 0)
                throw new BankError("M0312", "Please choose a PromptPay ID.");
            call.Session.Pending["rtpregister"] = chosen;
            return new JObject { ["RegisterInfo"] = chosen, ["CreatedDate"] = DateTime.Now.ToString("s") };
        }

        [Route("RTPService.aspx", "confirmregisterrtp")]
        [Route("RTPService.aspx", "confirmderegisterrtp")]
        static object ConfirmRegister(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.ContainsKey("rtpregister"))
                throw new BankError("M0313", "The registration has expired. Please start again.");
            return new { OTPReferenceNo = call.SendOtp((string)customer["MobileNo"]) };
        }

        [Route("RTPService.aspx", "requestregisterrtp")]
        [Route("RTPService.aspx", "requestderegisterrtp")]
        static object Register(Call call)
        {
            string customerId = CustomerId(call);
            if (!call.Session.Pending.TryGetValue("rtpregister", out var pending))
                throw new BankError("M0313", "The registration has expired. Please start again.");
            if (!call.CheckOtp(null, call["otppassword"]))
                throw new BankError("M0292", "The OTP is not correct. Please try again.");
            call.Session.Pending.Remove("rtpregister");
            foreach (var info in ((JArray)pending).OfType<JObject>())
            {
                var registration = Registration(call.Bank, (string)info["ProxyID"]);
                if (registration == null)
                    call.Bank.List("rtpRegistrations").Add(registration = new JObject { ["CustomerID"] = customerId, ["ProxyID"] = info["ProxyID"], ["ProxyType"] = info["ProxyType"] });
                registration["Requester"] = info["Requester"];
                registration["Receiver"] = info["Receiver"];
                registration["UpdateTime"] = DateTime.Now.ToString("s");
                info["HasRegis"] = true;
            }
            call.Bank.Save();
            return new JObject { ["RegisterInfo"] = (JArray)pending, ["CreatedDate"] = DateTime.Now.ToString("s") };
        }

        // ----- sending a request -----

        [Route("RTPService.aspx", "presendrtp")]
        static object PreSend(Call call)
        {
            var customer = call.Customer;
            string customerId = (string)customer["CustomerID"];
            var request = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(call["requestdata"] ?? "")));
            string from = PromptPay.Digits((string)request["SendingProxyId"]), to = PromptPay.Digits((string)request["ReceivingProxyId"]);
            var sender = Registration(call.Bank, from);
            if (sender == null || (string)sender["CustomerID"] != customerId || !((bool?)sender["Requester"] ?? false))
                throw new BankError("M0314", "The PromptPay ID is not registered to send requests to pay.");
            var payerId = PromptPay.FindAny(call.Bank, to);
            var payer = Registration(call.Bank, to);
            if (payerId == null)
                throw new BankError("M0315", $"The PromptPay ID {to} is not registered.");
            if ((string)payerId["CustomerID"] == customerId)
                throw new BankError("M0316", "You cannot ask yourself to pay.");
            if (payer == null || !((bool?)payer["Receiver"] ?? false))
                throw new BankError("M0317", $"The PromptPay ID {to} does not receive requests to pay.");
            decimal amount = (decimal?)request["RequestAmount"] ?? 0;
            if (amount <= 0)
                throw new BankError("M0318", "Please enter the amount.");
            var expiry = (DateTime?)request["ExpiryDate"] ?? DateTime.Today;
            if (expiry.Date < DateTime.Today)
                throw new BankError("M0319", "The due date has passed.");

            var payerCustomer = call.Bank.Customer((string)payerId["CustomerID"]);
            var pending = new JObject
            {
                ["RTPreferenceid"] = "RTP" + DateTime.Now.ToString("yyMMddHHmmss"),
                ["TransCode"] = "RTP" + DateTime.Now.ToString("yyMMddHHmmss"),
                ["Txntype"] = Requester,
                ["RTPType"] = CreditTransfer,
                ["SenderFee"] = 0,
                ["SendingBank"] = PromptPay.OwnBank(call.Bank)["BankCode"],
                ["SendingProxyType"] = request["SendingProxyType"],
                ["SendingProxyId"] = from,
                ["SendingAccountNo"] = PromptPay.FindAny(call.Bank, from)?["AccountNo"],
                ["SendingAccountName"] = PromptPay.FullName(customer),
                ["ReceivingBank"] = PromptPay.OwnBank(call.Bank)["BankCode"],
                ["ReceivingProxyType"] = ProxyTypeOf(payerId),
                ["ReceivingProxyId"] = to,
                ["ReceivingAccountNo"] = payerId["AccountNo"],
                ["ReceivingAccountName"] = PromptPay.FullName(payerCustomer),
                ["AdditionNote"] = request["AdditionNote"],
                ["RequestAmount"] = amount,
                ["SubmitDate"] = DateTime.Now.ToString("s"),
                ["InstructionDate"] = DateTime.Now.ToString("s"),
                ["ExpiryDate"] = expiry.Date.ToString("s"),
                ["Channel"] = "MOBILE"
            };
            call.Session.Pending["rtpsend"] = pending;
            return pending;
        }

        [Route("RTPService.aspx", "confirmsendrtp")]
        static object ConfirmSend(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.TryGetValue("rtpsend", out var pending))
                throw new BankError("M0320", "The request has expired. Please start again.");
            var reply = (JObject)((JObject)pending).DeepClone();
            reply["OTPReference"] = call.SendOtp((string)customer["MobileNo"]);
            reply["ConfirmFlow"] = 0;
            return reply;
        }

        [Route("RTPService.aspx", "requestsendrtp")]
        static object Send(Call call)
        {
            string customerId = CustomerId(call);
            if (!call.Session.Pending.TryGetValue("rtpsend", out var pendingObject))
                throw new BankError("M0320", "The request has expired. Please start again.");
            if (!call.CheckOtp(call["otpreference"], call["otppassword"]))
                throw new BankError("M0292", "The OTP is not correct. Please try again.");
            call.Session.Pending.Remove("rtpsend");
            var request = (JObject)((JObject)pendingObject).DeepClone();
            request["RequesterCustomerID"] = customerId;
            request["ReceiverCustomerID"] = PromptPay.FindAny(call.Bank, (string)request["ReceivingProxyId"])?["CustomerID"];
            request["RTPStatus"] = Sent;
            call.Bank.List("requestsToPay").Add(request);
            call.Bank.Save();
            return View(request, customerId);
        }

        /// <summary>A request as the customer sees it: its side (requester or payer) and its status for that side.</summary>
        static JObject View(JObject request, string customerId)
        {
            var view = (JObject)request.DeepClone();
            bool requester = (string)request["RequesterCustomerID"] == customerId;
            view["Txntype"] = requester ? Requester : Receiver;
            int status = (int)request["RTPStatus"];
            if (status != Paid && DateTime.TryParse((string)request["ExpiryDate"], out var expiry) && expiry.Date < DateTime.Today)
                status = Overdue;
            else if (!requester && status == Sent)
                status = NewIncoming;
            view["RTPStatus"] = status;
            view.Remove("RequesterCustomerID");
            view.Remove("ReceiverCustomerID");
            return view;
        }

        [Route("RTPService.aspx", "listtransaction")]
        static object List(Call call)
        {
            string customerId = CustomerId(call);
            int.TryParse(call["rtptransactiontype"], out int side);
            int.TryParse(call["rtptype"], out int type);
            var requests = call.Bank.List("requestsToPay").OfType<JObject>()
                .Where(r => side == Requester ? (string)r["RequesterCustomerID"] == customerId : (string)r["ReceiverCustomerID"] == customerId)
                .Where(r => type == 0 || (int)r["RTPType"] == type)
                .OrderByDescending(r => (string)r["SubmitDate"], StringComparer.Ordinal)
                .Select(r => View(r, customerId)).ToList();
            return new { TotalRecord = requests.Count, Transactions = requests };
        }

        static JObject Find(Call call, string reference)
        {
            string customerId = CustomerId(call);
            return call.Bank.List("requestsToPay").OfType<JObject>().FirstOrDefault(r => (string)r["RTPreferenceid"] == reference
                       && ((string)r["RequesterCustomerID"] == customerId || (string)r["ReceiverCustomerID"] == customerId))
                   ?? throw new BankError("M0321", "The request to pay is not found.");
        }

        // Opening a request the customer was asked to pay marks it viewed.
        [Route("RTPService.aspx", "gettransaction")]
        static object Get(Call call)
        {
            string customerId = CustomerId(call);
            var request = Find(call, call["rtpreferenceid"]);
            if ((string)request["ReceiverCustomerID"] == customerId && (int)request["RTPStatus"] == Sent)
            {
                request["RTPStatus"] = Viewed;
                call.Bank.Save();
            }
            return View(request, customerId);
        }

        // ----- paying a request -----

        [Route("RTPService.aspx", "prepaymentrtp")]
        static object PrePay(Call call)
        {
            var customer = call.Customer;
            string customerId = (string)customer["CustomerID"];
            var request = Find(call, call["rtpreferenceid"]);
            if ((string)request["ReceiverCustomerID"] != customerId)
                throw new BankError("M0322", "The request to pay was not sent to you.");
            var view = View(request, customerId);
            if ((int)view["RTPStatus"] == Paid)
                throw new BankError("M0323", "The request has been paid already.");
            if ((int)view["RTPStatus"] == Overdue)
                throw new BankError("M0324", "The request has expired.");
            decimal amount = Amount(call["amount"]);
            if (amount <= 0)
                throw new BankError("M0318", "Please enter the amount.");
            var from = call.Bank.Account((string)PromptPay.FindAny(call.Bank, (string)request["ReceivingProxyId"])?["AccountNo"])
                       ?? throw new BankError("M0325", "Your PromptPay ID is no longer registered to an account.");
            var to = call.Bank.Account((string)PromptPay.FindAny(call.Bank, (string)request["SendingProxyId"])?["AccountNo"])
                     ?? throw new BankError("M0326", "The requester's PromptPay ID is no longer registered.");
            Limits.Check(call, customerId, amount, Limits.Transfer);
            if (amount > (decimal)from["Balance"])
                throw new BankError("M0327", "The balance of your account is not enough.");
            var requester = call.Bank.Customer((string)request["RequesterCustomerID"]);
            var payment = new JObject
            {
                ["TransactionType"] = History.Types.TryGetValue(call["transactiontype"] ?? "", out int t) ? t : History.Types["TransferRequestRTP"],
                ["RTPReferenceID"] = request["RTPreferenceid"],
                ["FrBankCode"] = PromptPay.OwnBank(call.Bank)["BankCode"],
                ["FrAccNo"] = from["AccountNo"],
                ["FrAccNameEN"] = PromptPay.FullName(customer),
                ["FrAccNameTH"] = PromptPay.FullName(customer, true),
                ["FrAvailBal"] = from["Balance"],
                ["ToBankCode"] = PromptPay.OwnBank(call.Bank)["BankCode"],
                ["ToAccNo"] = request["SendingProxyId"],
                ["ToAccNameEN"] = PromptPay.FullName(requester),
                ["ToAccNameTH"] = PromptPay.FullName(requester, true),
                ["Amount"] = amount,
                ["RequestAmount"] = request["RequestAmount"],
                ["TransferFee"] = 0,
                ["Memo"] = request["AdditionNote"],
                ["TranDateTime"] = DateTime.Now.ToString("s"),
                ["EndDate"] = request["ExpiryDate"],
                ["RefNo"] = "RTPP" + DateTime.Now.ToString("yyMMddHHmmss"),
                ["ToAccountNo"] = to["AccountNo"]
            };
            call.Session.Pending["rtppay"] = payment;
            return Reply(payment);
        }

        static JObject Reply(JObject payment)
        {
            var reply = (JObject)payment.DeepClone();
            reply.Remove("ToAccountNo");
            return reply;
        }

        [Route("RTPService.aspx", "confirmpaymentrtp")]
        static object ConfirmPay(Call call)
        {
            var customer = call.Customer;
            if (!call.Session.Pending.TryGetValue("rtppay", out var pending))
                throw new BankError("M0320", "The payment has expired. Please start again.");
            var reply = Reply((JObject)pending);
            reply["OTPRef"] = call.SendOtp((string)customer["MobileNo"]);
            reply["ConfirmFlow"] = 0;
            return reply;
        }

        [Route("RTPService.aspx", "requestpaymentrtp")]
        static object Pay(Call call)
        {
            string customerId = CustomerId(call);
            if (!call.Session.Pending.TryGetValue("rtppay", out var pendingObject))
                throw new BankError("M0320", "The payment has expired. Please start again.");
            if (!call.CheckOtp(call["otprefernecno"], call["otppassword"]))
                throw new BankError("M0292", "The OTP is not correct. Please try again.");
            var payment = (JObject)pendingObject;
            call.Session.Pending.Remove("rtppay");
            var request = Find(call, (string)payment["RTPReferenceID"]);
            decimal amount = (decimal)payment["Amount"];
            Limits.Check(call, customerId, amount, Limits.Transfer);
            var from = call.Bank.Account((string)payment["FrAccNo"]);
            var to = call.Bank.Account((string)payment["ToAccountNo"]);
            if (amount > (decimal)from["Balance"])
                throw new BankError("M0327", "The balance of your account is not enough.");
            call.Bank.Post(from, -amount, $"Request to pay {request["RTPreferenceid"]} to {payment["ToAccNameEN"]}");
            call.Bank.Post(to, amount, $"Request to pay {request["RTPreferenceid"]} from {payment["FrAccNameEN"]}");
            call.Bank.Record(new JObject
            {
                ["TransactionID"] = payment["RefNo"],
                ["CustomerID"] = customerId,
                ["Type"] = "TransferRequestRTP",
                ["LimitKind"] = Limits.Transfer,
                ["FromAccountNo"] = from["AccountNo"],
                ["ToAccountNo"] = to["AccountNo"],
                ["ToAccountName"] = payment["ToAccNameEN"],
                ["Amount"] = amount,
                ["Fee"] = 0,
                ["Memo"] = payment["Memo"],
                ["Date"] = payment["TranDateTime"]
            });
            request["RTPStatus"] = Paid;
            request["PaymentDate"] = DateTime.Now.ToString("s");
            request["PaymentAmount"] = amount;
            call.Bank.Save();
            var reply = Reply(payment);
            reply["FrAvailBal"] = from["Balance"];
            reply["FrLedgerBal"] = from["Balance"];
            return reply;
        }
    }
}
