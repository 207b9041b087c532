// The stand-in for the bank's servers: what the landing-page service (LandingPageService.aspx) tells anyone
// before sign-in: exchange rates (the latest of each currency, and a currency's history), branches and ATMs
// (the full lists, or what changed since a version date) and the contact list, from the store's
// "exchangeRates", "locations" and "contacts".
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Info
    {
        // ExchangeRateList: the latest rates of each currency (its last date, then its last period of that day).
        [Route("LandingPageService.aspx", "listexchangeratelastchange")]
        static object LatestRates(Call call)
        {
            var latest = call.Bank.List("exchangeRates").OfType<JObject>()
                .GroupBy(r => (string)r["CurrencyCode"])
                .Select(g => g.OrderByDescending(r => (string)r["XrateDate"], StringComparer.Ordinal).ThenByDescending(r => (int?)r["XratePeriod"] ?? 0).First())
                .OrderBy(r => (int?)r["XrateID"] ?? 0);
            var rates = new JArray(latest.Select(r => r.DeepClone()));
            return new JObject { ["ExchangeRate"] = rates, ["TotalRecords"] = rates.Count };
        }

        // ExchangeRateList: one currency's rates from startdate to enddate (dd/MM/yyyy, both days included), newest
        // first. The app names the currency by the text its rate list shows (CurrencyDetail, e.g. "USD : 50-100");
        // a bare code names every rate of that currency.
        [Route("LandingPageService.aspx", "listexchangeratehistory")]
        static object RateHistory(Call call)
        {
            DateTime start = ServiceDate(call["startdate"], "startdate"), end = ServiceDate(call["enddate"], "enddate");
            if (start > end)
                throw new BankError("FX01", "The start date is after the end date.");
            string currency = (call["currencycode"] ?? "").Trim();
            var rates = call.Bank.List("exchangeRates").OfType<JObject>()
                .Where(r => string.Equals(((string)r["CurrencyDetail"] ?? "").Trim(), currency, StringComparison.OrdinalIgnoreCase)
                         || string.Equals((string)r["CurrencyCode"], currency, StringComparison.OrdinalIgnoreCase))
                .Where(r =>
                {
                    var day = DateTime.Parse((string)r["XrateDate"], CultureInfo.InvariantCulture).Date;
                    return day >= start && day <= end;
                })
                .OrderByDescending(r => (string)r["XrateDate"], StringComparer.Ordinal).ThenByDescending(r => (int?)r["XratePeriod"] ?? 0);
            var list = new JArray(rates.Select(r => r.DeepClone()));
            return new JObject { ["ExchangeRate"] = list, ["TotalRecords"] = list.Count };
        }

        [Route("LandingPageService.aspx", "listatmbyversiondate")]
        static object Atms(Call call) => Locations(call, atm: true);

        [Route("LandingPageService.aspx", "listbranchbyversiondate")]
        static object Branches(Call call) => Locations(call, atm: false);

        // LocateList: the ATMs (LocationType 2) or branches (1, and 3 for centres) whose record changed after the
        // version date (dd/MM/yyyy HH:mm[:ss]); all of them when the app sends none.
        static object Locations(Call call, bool atm)
        {
            string version = call["versiondate"];
            DateTime? since = string.IsNullOrEmpty(version) ? null
                : DateTime.ParseExact(version, new[] { "dd/MM/yyyy HH:mm:ss", "dd/MM/yyyy HH:mm", "dd/MM/yyyy HH:mm:ss.fff" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
            var list = call.Bank.List("locations").OfType<JObject>()
                .Where(l => ((int?)l["LocationType"] == 2) == atm)
                .Where(l => since == null || DateTime.Parse((string)l["UpdatedDate"], CultureInfo.InvariantCulture) > since)
                .Select(l => l.DeepClone());
            return new JObject { ["Location"] = new JArray(list) };
        }

        // ContactListModel: the bank's contact groups, each with its sub-contacts.
        [Route("LandingPageService.aspx", "listcontactus")]
        static object Contacts(Call call)
        {
            var list = new JArray(call.Bank.List("contacts").Select(c => c.DeepClone()));
            return new JObject { ["ContactList"] = list, ["TotalRecords"] = list.Count };
        }

        static DateTime ServiceDate(string text, string field) =>
            DateTime.TryParseExact(text, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                ? date : throw new BankError("FX02", "Invalid " + field + ": " + text);
    }
}
