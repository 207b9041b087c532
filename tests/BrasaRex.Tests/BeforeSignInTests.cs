// The jobs a customer does before (or besides) signing in, each from the program's real start against the
// bank's servers' stand-in: exchange rates, branches and ATMs, contacts; then the rules they rest on.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using BrasaRex.SAL;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    public class BeforeSignInTests : IDisposable
    {
        readonly Phone phone = new Phone();

        public void Dispose() => phone.Dispose();

        JObject Store => phone.Bank.Bank.Data;

        /// <summary>The app started on a store of its own, past the walkthrough, on the login page.</summary>
        void StartOnLoginPage()
        {
            if (phone.Bank == null)
                phone.WithBank();
            phone.Start().Tap(Phone.Res("WalkthroughResources", "walkthrough_button_start"));
        }

        void Until(Func<bool> done, string what, int ms = 20000)
        {
            phone.Host.RunUntil(done, ms);
            Assert.True(done(), "waited in vain for " + what + " on " + phone.Top.GetType().Name);
            phone.Host.RunUntilIdle();
        }

        static string[] Texts(Element root) =>
            root.LogicalChildren.SelectMany(c => c is Label l ? new[] { l.Text } : Texts(c)).Where(t => !string.IsNullOrEmpty(t)).ToArray();

        static T[] Items<T>(ItemsView<Cell> list) => ((IEnumerable)list.ItemsSource ?? new T[0]).Cast<T>().ToArray();

        // The store's rates are moved by the days since it was written, so the history page's default range
        // (the last 30 days) still holds them.
        void RatesOfTheLastDays()
        {
            var days = DateTime.Today - new DateTime(2026, 12, 13);
            foreach (var rate in Store["exchangeRates"])
                rate["XrateDate"] = (DateTime.Parse((string)rate["XrateDate"]) + days).ToString("s");
        }

        bool LocationsLoaded() => (bool)phone.Top.GetType().GetField("IsMapDataLoaded", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(phone.Top);

        [Fact]
        public void ExchangeRates_LatestOfEachCurrency_CalculatorAndHistory()
        {
            phone.WithBank();
            RatesOfTheLastDays();
            StartOnLoginPage();
            phone.Tap(Phone.Res("LoginResources", "login_button_fxrates"));
            var list = phone.Top.FindByName<ListView>("listView");
            Until(() => Items<DTO.ExchangeRateEntity>(list).Length > 0, "the rates");

            var rates = Items<DTO.ExchangeRateEntity>(list);
            Assert.Equal(new[] { "USD", "EUR", "JPY", "MYR" }, rates.Select(r => r.CurrencyCode));
            var usd = Store["exchangeRates"].Where(r => (string)r["CurrencyCode"] == "USD").OrderBy(r => (string)r["XrateDate"]).Last();
            Assert.Equal(((decimal)usd["XrateBuy"]).ToString("0.00"), rates[0].XRateBuyCustom);

            // 2,500 JPY at 22.40 THB a 100 JPY is 560.00 THB.
            phone.Tap("JPY");
            foreach (var key in "2500")
                phone.Tap("Button" + key);
            Assert.Equal("ExchangeRateCalculatorPage", phone.Top.GetType().Name);
            Assert.Contains("560.00", Texts(phone.Top));

            // The EUR row's info area opens its history: every EUR rate of the store, newest first.
            phone.Host.Back();
            phone.Host.RunUntilIdle();
            phone.Tap("(area) #3");
            var history = phone.Top.FindByName<ListView>("listView");
            Until(() => Items<DTO.ExchangeRateEntity>(history).Length > 0, "the EUR history");
            var expected = Store["exchangeRates"].Where(r => (string)r["CurrencyCode"] == "EUR").Select(r => DateTime.Parse((string)r["XrateDate"])).OrderByDescending(d => d);
            Assert.Equal(expected, Items<DTO.ExchangeRateEntity>(history).Select(r => r.XrateDate));
        }

        [Fact]
        public void BranchesAndAtms_SearchedByAddress_OpenTheirDetail()
        {
            StartOnLoginPage();
            phone.Tap(Phone.Res("LoginResources", "login_button_location"));
            Until(LocationsLoaded, "the locations");

            Assert.False((bool)phone.Top.GetType().GetProperty("IsIndicatorRunning").GetValue(phone.Top));

            phone.Type("SearchEntry", "Chiang Mai");
            var rows = phone.Top.FindByName<ListView>("listViewFilter").TemplatedItems.Select(c => string.Join(" ", Texts(((ViewCell)c).View)));
            Assert.Equal(new[] { "MAYA CHIANG MAI ATM", "NIMMAN CHIANG MAI" }, rows.OrderBy(n => n));

            phone.Tap("NIMMAN CHIANG MAI");
            Assert.Equal("LocateUsDetailPage", phone.Top.GetType().Name);
            var texts = Texts(phone.Top);
            Assert.Contains("20 Nimman Rd, Suthep, Chiang Mai 50200", texts);
            Assert.Contains("053100003", texts);
        }

        [Fact]
        public void ContactUs_CreditCardPage_ListsTheBanksContactsAndFiltersAGroup()
        {
            StartOnLoginPage();
            phone.Tap(Phone.Res("LoginResources", "login_button_contact"));
            phone.Tap("Credit card");
            var list = phone.Top.FindByName<ListView>("listView");
            Until(() => Items<Views.Contact.GroupContactModel>(list).Length > 0, "the contacts");

            var all = Items<Views.Contact.GroupContactModel>(list);
            Assert.Equal(new[] { "CREDIT CARD", "PERSONAL LOAN" }, all.Select(g => g.GroupHeader));
            Assert.Equal(new[] { "02-100-0100", "02-100-0199" }, all[0].Select(c => c.TelNO));
            phone.Tap("Filter");
            phone.Tap("PERSONAL LOAN");
            var groups = Items<Views.Contact.GroupContactModel>(list);
            Assert.Equal("PERSONAL LOAN", Assert.Single(groups).GroupHeader);
            Assert.Equal("02-100-0200", Assert.Single(groups[0]).TelNO);
        }

        // A zero rate is shown as UNQ. and the calculator refuses it with the page's own message.
        [Fact]
        public void ExchangeRates_AZeroRate_IsNotCalculated()
        {
            StartOnLoginPage();
            phone.Tap(Phone.Res("LoginResources", "login_button_fxrates"));
            var list = phone.Top.FindByName<ListView>("listView");
            Until(() => Items<DTO.ExchangeRateEntity>(list).Length > 0, "the rates");
            Assert.Equal("UNQ.", Items<DTO.ExchangeRateEntity>(list).Single(r => r.CurrencyCode == "MYR").XRateSellCustom);

            phone.Tap("MYR");
            var alert = Assert.IsType<AlertArguments>(phone.Alerts.Last());
            Assert.Equal(Phone.Res("LandingResources", "fx_rate_sorry_can_not_calculate"), alert.Message);
            Assert.Equal("ExchangeRatePage", phone.Top.GetType().Name);
        }

        // The history answers the asked range only (both days in), by the currency the rate list shows.
        [Fact]
        public void ExchangeRateHistory_KeepsToTheAskedDaysAndCurrency()
        {
            StartOnLoginPage();
            var connection = PrinoMex.Current.Connection;
            var task = connection.ListExchangeRateHistory(new DateTime(2026, 12, 1), new DateTime(2026, 12, 8), "USD 50-100");
            Until(() => task.IsCompleted, "the history");
            Assert.Equal(new[] { new DateTime(2026, 12, 8, 9, 0, 0), new DateTime(2026, 12, 1, 9, 0, 0) }, task.Result.ExchangeRate.Select(r => r.XrateDate));

            var reversed = connection.ListExchangeRateHistory(new DateTime(2026, 12, 8), new DateTime(2026, 12, 1), "USD 50-100");
            Until(() => reversed.IsCompleted, "the reversed range");
            Assert.True(reversed.Result.IsError());
        }

        // A second visit asks only for what changed since the last one: a new ATM comes, a closed branch goes.
        [Fact]
        public void Locations_ASecondVisit_TakesOnlyTheChangesSinceTheFirst()
        {
            StartOnLoginPage();
            phone.Tap(Phone.Res("LoginResources", "login_button_location"));
            Until(LocationsLoaded, "the locations");
            phone.Host.Back();
            phone.Host.RunUntilIdle();

            string later = DateTime.Now.ToString("s");
            var locations = (JArray)Store["locations"];
            locations.Add(new JObject { ["ID"] = 6, ["BranchCode"] = "004", ["LocationType"] = 2, ["LocationName"] = "CHIANG MAI AIRPORT ATM", ["BranchNameEN"] = "AIRPORT", ["BranchNameTH"] = "AIRPORT", ["AddressEN"] = "60 Mahidol Rd, Chiang Mai 50200", ["XLongtitude"] = "98.9626", ["YLatitude"] = "18.7668", ["ActionType"] = "INSERT", ["UpdatedDate"] = later });
            var nimman = (JObject)locations.Single(l => (string)l["BranchNameEN"] == "NIMMAN CHIANG MAI" && (int)l["LocationType"] == 1);
            nimman["ActionType"] = "DELETE";
            nimman["UpdatedDate"] = later;

            phone.Tap(Phone.Res("LoginResources", "login_button_location"));
            Until(LocationsLoaded, "the changes");
            phone.Type("SearchEntry", "Chiang Mai");
            var found = Items<DTO.LocateEntity>(phone.Top.FindByName<ListView>("listViewFilter"));
            Assert.Equal(new[] { "CHIANG MAI AIRPORT ATM", "MAYA CHIANG MAI ATM" }, found.Select(l => l.CustomName).OrderBy(n => n));
        }
    }
}
