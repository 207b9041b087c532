// The stand-in for the bank's servers: the signed-in customer's cards. Debit cards of deposit accounts
// ("debitCards": status, on/off, limits, PIN), the travel card with its foreign-currency wallets and the
// rate alerts ("travelCards", "fxRateAlerts", at the rates of "exchangeRates"), and credit cards (the
// "accounts" items of type CreditCard: billed and unbilled items, payment, cash advance, points).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Cards
    {
        /// <summary>The debit card of the account (the latest issued), or null.</summary>
        internal static JObject DebitCardOf(Bank bank, string accountNo) =>
            bank.List("debitCards").OfType<JObject>().LastOrDefault(c => (string)c["AccountNo"] == accountNo.Replace("-", ""));
    }
}
