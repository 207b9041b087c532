// The stand-in for the bank's servers: opening an account online (the e-Saving and D-Saving products of
// "openAccountProducts"): which products are open, the customer's application in progress
// ("accountApplications"), and the application's steps on /NDID.Service and /DSavingCard.Service. Where the app
// needs the face-liveness or ID-card camera, the job stops there on this host; the account it would open is
// added to "accounts" when the application completes.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class OpenAccount
    {
        const string NdidRegister = "/NDID.Service/UA/Register/";
        const string DSaving = "/DSavingCard.Service/api/";

        static JObject Application(Call call) =>
            call.Bank.List("accountApplications").OfType<JObject>().LastOrDefault(a => (string)a["CustomerID"] == (string)call.Customer["CustomerID"] && (string)a["Status"] == "Pending");

        // The online products are open when the store lists them.
        [Route(DSaving + "CircuitProduct/CheckAvaibleProduct")]
        static object ProductsOpen(Call call) => new { Result = call.Bank.List("openAccountProducts").Count > 0 };

        // Whether the customer has an application in progress (ResultValue "true"/"false").
        [Route(NdidRegister + "CheckRequestState")]
        static object RequestState(Call call)
        {
            bool pending = call.Session?.CustomerId != null && Application(call) != null;
            return new { Result = pending, ResultValue = pending ? "true" : "false" };
        }
    }
}
