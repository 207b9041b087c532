// The stand-in for the bank's servers: privileges and rewards (PrivilegeService.aspx): the privilege site that the
// app opens in a web view, signed in for the customer, listing the customer's reward points and the privileges the
// store offers (those the points reach marked redeemable), and before sign-in (ServicePrivilege) the privileges with a
// sign-in link; and the PRIME customers' benefits (DalviroPrime.Service):
// the menus, the privileges of a menu with the customer's quota, a redemption (a coupon code, the privilege's stock and
// the customer's quota for the day or month used), the redemption history, and the activities (seminars) with their
// seats, a booking, its cancellation and the booking history; and the exclusive (VIP, UserCustType 2) customers'
// privileges (HNW.Service): the version check, the customer's tiers and menus, the flight upgrade (its content, the
// routes, a request kept within the customer's trips a year), the airport lounges, the redemption history.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Privileges
    {
        /// <summary>The privilege site's page for the signed-in customer (HTML, in the language asked), on the privilege
        /// asked for ("detail": the one the user chose before sign-in) when there is one.</summary>
        [Route("PrivilegeService.aspx", "privilege")]
        static object Site(Call call) => SitePage(call, call.Customer);

        /// <summary>
        /// The public privilege site (the login page's privileges, before sign-in): the privileges in the language asked,
        /// each with a sign-in link to the address the app detects (the settings' BZB DETECT_LOGIN_URL): the app then
        /// closes the site for the sign-in and opens the privilege ("page") after it.
        /// </summary>
        [Route("ServicePrivilege")]
        static object PublicSite(Call call) => SitePage(call, null);

        static string SitePage(Call call, JObject customer)
        {
            int points = customer == null ? 0 : (int?)call.Bank.Find("rewardPoints", "CustomerID", (string)customer["CustomerID"])?["Points"] ?? 0;
            string signIn = (string)call.Bank.Data["systemConfig"]?["BZB"]?["DETECT_LOGIN_URL"];
            bool thai = string.Equals(call["xlg"], "TH", StringComparison.OrdinalIgnoreCase);
            var html = new StringBuilder();
            html.Append("<html><head><meta charset=\"utf-8\"><title>Privileges</title></head><body>");
            if (customer != null)
                html.Append($"<h1>{WebUtility.HtmlEncode(Funds.Name(customer))}</h1><p id=\"points\">{points:N0} points</p>");
            html.Append("<ul>");
            string asked = customer == null ? null : call["detail"];
            foreach (var p in call.Bank.List("privileges").OfType<JObject>().Where(p => DateTime.Parse((string)p["ValidUntil"]) >= DateTime.Today
                && (string.IsNullOrEmpty(asked) || (string)p["PrivilegeID"] == asked)))
            {
                int cost = (int)p["Points"];
                string title = (string)(thai ? p["TitleTH"] : p["TitleEN"]);
                html.Append($"<li id=\"{p["PrivilegeID"]}\"><b>{WebUtility.HtmlEncode(title)}</b> {WebUtility.HtmlEncode((string)p["Partner"])}, {cost:N0} points");
                if (customer == null)
                    html.Append($" <a href=\"{signIn}?page={p["PrivilegeID"]}\">{(thai ? "เข้าสู่ระบบเพื่อแลกสิทธิ์" : "Sign in to redeem")}</a>");
                else
                    html.Append(cost <= points ? " (redeemable)" : " (needs more points)");
                html.Append("</li>");
            }
            html.Append("</ul></body></html>");
            return html.ToString();
        }
    
        // ---------------------------------------------------------------- PRIME benefits

        const string Prime = "/DalviroPrime.Service/service/";

        /// <summary>The signed-in customer, who must be a PRIME customer (UserCustType 3).</summary>
        static JObject PrimeCustomer(Call call)
        {
            var customer = call.Customer;
            if ((int?)customer["UserCustType"] != 3)
                throw new BankError("P0001", "The PRIME benefits are for PRIME customers.");
            return customer;
        }

        /// <summary>An image of the benefits, on the bank's host.</summary>
        static string Image(JObject item) => Gateway.Address + "DalviroPrime.Service/images/" + (string)item["Image"];

        static object Ok(object data) => new JObject { ["StatusCode"] = "200", ["Data"] = data == null ? null : JToken.FromObject(data) };

        static IEnumerable<JObject> Menus(Call call) => call.Bank.List("primeMenus").OfType<JObject>();

        static JObject Menu(Call call, int menuId) =>
            Menus(call).FirstOrDefault(m => (int)m["MenuId"] == menuId) ?? throw new BankError("P0002", "The menu was not found.");

        [Route(Prime + "main/MenuList")]
        static object MenuList(Call call)
        {
            PrimeCustomer(call);
            return Ok(Menus(call).OrderBy(m => (int)m["MenuSeq"]).Select(m => new JObject
            {
                ["MenuId"] = m["MenuId"], ["MenuEN"] = m["MenuEN"], ["MenuTH"] = m["MenuTH"], ["MenuType"] = m["MenuType"],
                ["MenuSeq"] = m["MenuSeq"], ["ImgPathEN"] = Image(m), ["ImgPathTH"] = Image(m)
            }));
        }

        // ------------------------------------------------ privileges and their redemption

        static JObject PrimePrivilege(Call call, string id) =>
            call.Bank.Find("primePrivileges", "PrivilegeId", id) ?? throw new BankError("P0003", "The privilege was not found.");

        static IEnumerable<JObject> Redemptions(Call call, JObject customer) =>
            call.Bank.List("primeRedemptions").OfType<JObject>().Where(r => (string)r["CustomerID"] == (string)customer["CustomerID"]);

        /// <summary>
        /// 0 the customer may redeem, 1 the customer's quota (once a day "D", once a month "M") is used,
        /// 2 the privilege's coupons are all taken.
        /// </summary>
        static int QuotaState(Call call, JObject customer, JObject privilege)
        {
            if ((int)privilege["Stock"] <= 0)
                return 2;
            var now = DateTime.Now;
            bool daily = (string)privilege["QuotaType"] == "D";
            bool used = Redemptions(call, customer).Any(r => (int)r["PrivilegeId"] == (int)privilege["PrivilegeId"]
                && DateTime.Parse((string)r["RedeemDate"]) is var d && d.Year == now.Year && d.Month == now.Month && (!daily || d.Day == now.Day));
            return used ? 1 : 0;
        }

        [Route(Prime + "main/specialforyoulist")]
        static object PrivilegeList(Call call)
        {
            var customer = PrimeCustomer(call);
            int menuId = Menu(call, int.Parse(call["PrimeId"] ?? "0"))["MenuId"].Value<int>();
            return Ok(call.Bank.List("primePrivileges").OfType<JObject>().Where(p => (int)p["MenuId"] == menuId).Select(p => new JObject
            {
                ["PrivilegeId"] = p["PrivilegeId"], ["ProductNameEN"] = p["NameEN"], ["ProductNameTH"] = p["NameTH"], ["ContentType"] = 1,
                ["BannerImgPathEN"] = Image(p), ["BannerImgPathTH"] = Image(p), ["Pin"] = 0, ["QuotaType"] = p["QuotaType"],
                ["OutOfQuota"] = QuotaState(call, customer, p) != 0
            }));
        }

        [Route(Prime + "main/getprivilegebyid")]
        static object PrivilegeById(Call call)
        {
            var customer = PrimeCustomer(call);
            var p = PrimePrivilege(call, call["privilegeId"]);
            return Ok(new JObject
            {
                ["PrivilegeId"] = p["PrivilegeId"], ["BannerImgPathEN"] = Image(p), ["BannerImgPathTH"] = Image(p), ["ContentType"] = 1,
                ["PrivilegeNameEN"] = p["NameEN"], ["PrivilegeNameTH"] = p["NameTH"], ["DetailEN"] = p["DetailEN"], ["DetailTH"] = p["DetailTH"],
                ["ConditionEN"] = p["ConditionEN"], ["ConditionTH"] = p["ConditionTH"], ["QuotaType"] = p["QuotaType"], ["Quota"] = p["Stock"],
                ["OutQuota"] = QuotaState(call, customer, p), ["Reserved"] = false
            });
        }

        /// <summary>A redemption as the coupon page shows it (ConfirmDetail).</summary>
        static JObject Coupon(Call call, JObject r)
        {
            var p = PrimePrivilege(call, (string)r["PrivilegeId"]);
            return new JObject
            {
                ["PrivilegeNameEN"] = p["NameEN"], ["PrivilegeNameTH"] = p["NameTH"], ["IsRedemptionSuccess"] = true,
                ["CouponCode"] = r["CouponCode"], ["RedeemDate"] = r["RedeemDate"], ["CouponExpireDate"] = r["ExpireDate"],
                ["CouponExpireType"] = p["CouponMinutes"] != null ? 1 : 2, ["ContentType"] = 1, ["TransDate"] = r["RedeemDate"], ["OutQuota"] = false
            };
        }

        // A redemption: the privilege's stock and the customer's quota are checked; a coupon code is made, valid for the
        // privilege's minutes (a counter on the page) or days (an expiry date).
        [Route(Prime + "main/confirmredemption")]
        static object ConfirmRedemption(Call call)
        {
            var customer = PrimeCustomer(call);
            var p = PrimePrivilege(call, call["privilegeId"]);
            int state = QuotaState(call, customer, p);
            if (state == 2)
                return Ok(new JObject { ["PrivilegeNameEN"] = p["NameEN"], ["PrivilegeNameTH"] = p["NameTH"], ["IsRedemptionSuccess"] = true, ["OutQuota"] = true });
            if (state == 1)
                return Ok(new JObject
                {
                    ["PrivilegeNameEN"] = p["NameEN"], ["PrivilegeNameTH"] = p["NameTH"], ["IsRedemptionSuccess"] = false,
                    ["ErrorMessage"] = (string)p["QuotaType"] == "D" ? "You have used this privilege today." : "You have used this privilege this month."
                });
            var now = DateTime.Now;
            var redemption = new JObject
            {
                ["HistId"] = call.Bank.List("primeRedemptions").Count + 1,
                ["CustomerID"] = customer["CustomerID"],
                ["PrivilegeId"] = p["PrivilegeId"],
                ["MenuId"] = p["MenuId"],
                ["CouponCode"] = (string)p["Code"] + Gateway.RandomText(6).ToUpperInvariant(),
                ["RedeemDate"] = now.ToString("s"),
                ["ExpireDate"] = (p["CouponMinutes"] != null ? now.AddMinutes((int)p["CouponMinutes"]) : now.Date.AddDays((int)p["CouponValidDays"]).AddSeconds(-1)).ToString("s")
            };
            p["Stock"] = (int)p["Stock"] - 1;
            call.Bank.List("primeRedemptions").Add(redemption);
            call.Bank.Save();
            return Ok(Coupon(call, redemption));
        }

        // The customer's redemptions of the menus of a type, newest first.
        [Route(Prime + "main/gethistoryredemptionlist")]
        static object RedemptionHistory(Call call)
        {
            var customer = PrimeCustomer(call);
            var menus = Menus(call).Where(m => (string)m["MenuType"] == call["menutype"]).ToDictionary(m => (int)m["MenuId"]);
            return Ok(Redemptions(call, customer).Where(r => menus.ContainsKey((int)r["MenuId"])).Reverse().Select(r =>
            {
                var p = PrimePrivilege(call, (string)r["PrivilegeId"]);
                var menu = menus[(int)r["MenuId"]];
                var date = DateTime.Parse((string)r["RedeemDate"]);
                return new JObject
                {
                    ["id"] = r["HistId"], ["PrivilegeId"] = p["PrivilegeId"], ["MenuEN"] = menu["MenuEN"], ["MenuTH"] = menu["MenuTH"],
                    ["PrivilegeNameEN"] = p["NameEN"], ["PrivilegeNameTH"] = p["NameTH"], ["IconImgPathEN"] = Image(p), ["IconImgPathTH"] = Image(p),
                    ["TransDate"] = r["RedeemDate"], ["CodeStatus"] = DateTime.Parse((string)r["ExpireDate"]) < DateTime.Now ? 2 : 1,
                    ["TransMonth"] = date.Month, ["TransYear"] = date.Year, ["ContentType"] = 1
                };
            }));
        }

        [Route(Prime + "main/gethistoryredemptionbyid")]
        static object RedemptionById(Call call)
        {
            var customer = PrimeCustomer(call);
            var r = Redemptions(call, customer).FirstOrDefault(x => (string)x["HistId"] == call["histId"])
                ?? throw new BankError("P0004", "The redemption was not found.");
            return Ok(Coupon(call, r));
        }

        // ------------------------------------------------ activities and their booking

        static JObject Activity(Call call, string id) =>
            call.Bank.Find("primeActivities", "PrivilegeId", id) ?? throw new BankError("P0005", "The activity was not found.");

        static IEnumerable<JObject> Bookings(Call call, JObject activity) =>
            call.Bank.List("primeBookings").OfType<JObject>().Where(b => (int)b["PrivilegeId"] == (int)activity["PrivilegeId"] && (string)b["Status"] == "BOOKED");

        static int SeatsLeft(Call call, JObject activity) => (int)activity["Seats"] - Bookings(call, activity).Sum(b => (int)b["NumOfBook"]);

        static JObject OwnBooking(Call call, JObject customer, JObject activity) =>
            Bookings(call, activity).FirstOrDefault(b => (string)b["CustomerID"] == (string)customer["CustomerID"]);

        static readonly string[] StatusEN = { "Full", "Booked", "Available", "Session has ended" };
        static readonly string[] StatusTH = { "เต็ม", "จองแล้ว", "ว่าง", "กิจกรรมสิ้นสุด" };

        /// <summary>FULL 0, BOOKED 1 (by this customer), AVAILABLE 2, SESSION_HAS_END 3.</summary>
        static int SeminarStatus(Call call, JObject customer, JObject activity) =>
            DateTime.Parse((string)activity["Date"]) < DateTime.Today ? 3
            : OwnBooking(call, customer, activity) != null ? 1
            : SeatsLeft(call, activity) <= 0 ? 0 : 2;

        static JObject ActivityFields(Call call, JObject customer, JObject a)
        {
            int status = SeminarStatus(call, customer, a);
            return new JObject
            {
                ["PrivilegeId"] = a["PrivilegeId"], ["PrivilegeCode"] = a["Code"], ["PrivilegeNameEN"] = a["NameEN"], ["PrivilegeNameTH"] = a["NameTH"],
                ["SeminarDate"] = a["Date"], ["SeminarTime"] = a["Time"], ["SeminarLocation"] = a["Location"],
                ["SeminarStatus"] = status, ["SeminarStatusEN"] = StatusEN[status], ["SeminarStatusTH"] = StatusTH[status], ["ContentType"] = a["ContentType"]
            };
        }

        [Route(Prime + "booking/getactivitybookinglist")]
        static object ActivityList(Call call)
        {
            var customer = PrimeCustomer(call);
            int menuId = Menu(call, int.Parse(call["primeId"] ?? "0"))["MenuId"].Value<int>();
            return Ok(call.Bank.List("primeActivities").OfType<JObject>().Where(a => (int)a["MenuId"] == menuId).Select(a =>
            {
                var item = ActivityFields(call, customer, a);
                item["IconImgPathEN"] = item["IconImgPathTH"] = Image(a);
                item["SpeakerName"] = a["Speaker"];
                return item;
            }));
        }

        // An activity: the seats the customer may book (those left, up to the most a customer books), the customer's booking.
        [Route(Prime + "booking/getactivitybookingdetail")]
        static object ActivityDetail(Call call)
        {
            var customer = PrimeCustomer(call);
            var a = Activity(call, call["privilegeId"]);
            var detail = ActivityFields(call, customer, a);
            detail["HistId"] = OwnBooking(call, customer, a)?["HistId"];
            detail["BannerImgPathEN"] = detail["BannerImgPathTH"] = Image(a);
            detail["SpeakerName1"] = a["Speaker"];
            detail["SpeakerDescription1"] = a["SpeakerDescription"];
            detail["SeminarDateTime"] = $"{DateTime.Parse((string)a["Date"]):d MMM yyyy} {a["Time"]}";
            detail["SeminarLocationDetail"] = a["LocationDetail"];
            detail["DetailEN"] = a["DetailEN"];
            detail["DetailTH"] = a["DetailTH"];
            detail["Quota"] = Math.Max(0, Math.Min(SeatsLeft(call, a), (int)a["MaxPerBooking"]));
            return Ok(detail);
        }

        static JObject BookingDetail(Call call, JObject customer, JObject a, JObject booking)
        {
            var detail = ActivityFields(call, customer, a);
            detail["SpeakerName"] = a["Speaker"];
            detail["SeminarLocationDetail"] = a["LocationDetail"];
            detail["NumOfBook"] = booking["NumOfBook"];
            detail["CouponCode"] = booking["CouponCode"];
            detail["ConditionEN"] = a["ConditionEN"];
            detail["ConditionTH"] = a["ConditionTH"];
            detail["UserName"] = (int)a["ContentType"] == 9 ? customer["Email"] : null;
            return detail;
        }

        // A booking: the seats asked for (1 up to the most a customer books) are taken from those left; a customer books an
        // activity once; when too few are left the reply says the activity is full.
        [Route(Prime + "booking/reserveactivitybooking")]
        static object ReserveActivity(Call call)
        {
            var customer = PrimeCustomer(call);
            var a = Activity(call, call["privilegeId"]);
            int seats = int.TryParse(call["numOfBook"], out int n) ? n : 0;
            if (seats < 1 || seats > (int)a["MaxPerBooking"])
                throw new BankError("P0006", $"A customer books 1 to {a["MaxPerBooking"]} seats.");
            int status = SeminarStatus(call, customer, a);
            if (status == 3)
                throw new BankError("P0007", "The activity has ended.");
            if (status == 1)
                throw new BankError("P0008", "You have booked this activity already.");
            if (SeatsLeft(call, a) < seats)
                return Ok(new JObject { ["PrivilegeId"] = a["PrivilegeId"], ["SeminarStatus"] = 0, ["NumOfBook"] = seats });
            var booking = new JObject
            {
                ["HistId"] = call.Bank.List("primeBookings").Count + 1,
                ["CustomerID"] = customer["CustomerID"],
                ["PrivilegeId"] = a["PrivilegeId"],
                ["NumOfBook"] = seats,
                ["CouponCode"] = (string)a["Code"] + "-" + Gateway.RandomText(6).ToUpperInvariant(),
                ["Date"] = DateTime.Now.ToString("s"),
                ["Status"] = "BOOKED"
            };
            call.Bank.List("primeBookings").Add(booking);
            call.Bank.Save();
            return Ok(BookingDetail(call, customer, a, booking));
        }

        static JObject Booking(Call call, JObject customer) =>
            call.Bank.List("primeBookings").OfType<JObject>().FirstOrDefault(b => (string)b["HistId"] == call["histId"] && (string)b["CustomerID"] == (string)customer["CustomerID"])
            ?? throw new BankError("P0009", "The booking was not found.");

        [Route(Prime + "booking/getactivitybookinghistorylist")]
        static object BookingHistory(Call call)
        {
            var customer = PrimeCustomer(call);
            return Ok(call.Bank.List("primeBookings").OfType<JObject>().Where(b => (string)b["CustomerID"] == (string)customer["CustomerID"]).Reverse().Select(b =>
            {
                var a = Activity(call, (string)b["PrivilegeId"]);
                var date = DateTime.Parse((string)b["Date"]);
                bool cancelled = (string)b["Status"] == "CANCELLED";
                return new JObject
                {
                    ["ID"] = b["HistId"], ["PrivilegeId"] = a["PrivilegeId"], ["IconImgPathEN"] = Image(a), ["IconImgPathTH"] = Image(a),
                    ["PrivilegeNameEN"] = a["NameEN"], ["PrivilegeNameTH"] = a["NameTH"], ["SpeakerName"] = a["Speaker"],
                    ["SeminarDate"] = a["Date"], ["SeminarTime"] = a["Time"], ["SeminarLocation"] = a["Location"],
                    ["CodeStatus"] = cancelled ? 0 : 1, ["SeminarStatusEN"] = cancelled ? "Cancelled" : "Booked", ["SeminarStatusTH"] = cancelled ? "ยกเลิก" : "จองแล้ว",
                    ["TransMonth"] = date.Month, ["TransYear"] = date.Year
                };
            }));
        }

        [Route(Prime + "booking/getactivitybookinghistorybyid")]
        static object BookingById(Call call)
        {
            var customer = PrimeCustomer(call);
            var b = Booking(call, customer);
            return Ok(BookingDetail(call, customer, Activity(call, (string)b["PrivilegeId"]), b));
        }

        // A cancellation gives the seats back.
        [Route(Prime + "booking/cancelreservedactivitybooking")]
        static object CancelBooking(Call call)
        {
            var customer = PrimeCustomer(call);
            var b = Booking(call, customer);
            if ((string)b["Status"] != "BOOKED")
                throw new BankError("P0010", "The booking is cancelled already.");
            b["Status"] = "CANCELLED";
            call.Bank.Save();
            return Ok(true);
        }
    
        // ---------------------------------------------------------------- exclusive (KSE) customers' privileges

        const string Kse = "/HNW.Service/api/v1/";

        /// <summary>The signed-in exclusive customer's privilege record (tiers, menus); a customer who is not one is refused.</summary>
        static JObject KseCustomer(Call call)
        {
            var customer = call.Customer;
            if ((int?)customer["UserCustType"] != 2)
                throw new BankError("K0001", "The exclusive privileges are for BrasaRex Exclusive customers.");
            return call.Bank.Find("kseCustomers", "CustomerID", (string)customer["CustomerID"]) ?? throw new BankError("K0002", "Your privileges are not ready yet.");
        }

        static string KseImage(string file) => Gateway.Address + "HNW.Service/images/" + file;

        // The app's version against the lowest the service takes (the bank's settings' AppVersion).
        [Route(Kse + "checkversion")]
        static object KseCheckVersion(Call call)
        {
            KseCustomer(call);
            static Version V(string v) => Version.TryParse(v, out var x) ? x : new Version(0, 0);
            return new JObject { ["Data"] = V(call["CurrentVersion"]) >= V((string)call.Bank.Data["settings"]?["AppVersion"]) };
        }

        static JObject FlightContent(Call call)
        {
            var flight = (JObject)call.Bank.Data["kseFlight"].DeepClone();
            foreach (string lang in new[] { "en", "th" })
                flight[lang]["banner"] = KseImage((string)flight["Image"]);
            flight.Remove("Image");
            return flight;
        }

        static JArray Airports(Call call) => new JArray(call.Bank.List("kseAirports").OfType<JObject>().Select(a => new JObject
        {
            ["id"] = a["id"], ["name"] = a["name"], ["detail"] = a["detail"], ["image_url"] = KseImage((string)a["Image"]), ["has_sub_content"] = a["has_sub_content"]
        }));

        // The privilege page: the customer's tiers, the flight upgrade's content, the lounges and the menus the tier opens.
        [Route(Kse + "customer/detailAll-v2")]
        static object KseDetailAll(Call call)
        {
            var kse = KseCustomer(call);
            var customer = call.Customer;
            return new JObject
            {
                ["CustomerInfo"] = new JObject
                {
                    ["id"] = kse["Id"], ["nationality"] = kse["Nationality"], ["address"] = customer["Address"], ["annual_tier"] = kse["AnnualTier"],
                    ["flight_tier"] = kse["FlightTier"], ["airport_tier"] = kse["AirportTier"], ["Last4digit"] = kse["Last4digit"]
                },
                ["FlightPrivilege"] = FlightContent(call),
                ["AirportList"] = Airports(call),
                ["PrivilegeMenu"] = new JObject
                {
                    ["id"] = kse["Id"], ["cif_no"] = customer["CustomerID"], ["last4digit"] = kse["Last4digit"],
                    ["airportlounge"] = kse["AirportLounge"], ["flightupgrade"] = kse["FlightUpgrade"], ["Quaterly"] = kse["Quarterly"]
                },
                ["IdentifyCustomerResponse"] = new JObject()
            };
        }

        [Route(Kse + "flight")]
        static object KseFlight(Call call)
        {
            KseCustomer(call);
            return FlightContent(call);
        }

        [Route(Kse + "flight/country")]
        static object KseFlightRoutes(Call call)
        {
            KseCustomer(call);
            return call.Bank.List("kseFlightCountries");
        }

        static IEnumerable<JObject> Upgrades(Call call, JObject customer) =>
            call.Bank.List("kseFlightUpgrades").OfType<JObject>().Where(u => (string)u["CustomerID"] == (string)customer["CustomerID"]);

        // A flight upgrade request: a route the airline flies, departure at least 7 days ahead and return after it, and
        // within the customer's upgrades a calendar year; the reply is the request's reference.
        [Route(Kse + "flights/submit")]
        static object KseFlightUpgrade(Call call)
        {
            var kse = KseCustomer(call);
            var customer = call.Customer;
            var routes = call.Bank.List("kseFlightCountries").OfType<JObject>().Where(c => string.Equals((string)c["airline"], call["airline"], StringComparison.OrdinalIgnoreCase)).ToList();
            bool Flies(string place, string type) => routes.Any(c => (string)c["type"] == type && place != null && place.EndsWith("-" + (string)c["code"]));
            if (routes.Count == 0 || !Flies(call["from"], "FROM") || !Flies(call["to"], "TO"))
                throw new BankError("K0003", "The airline does not upgrade this route.");
            if (!DateTime.TryParse(call["departureDate"], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var departure)
                || !DateTime.TryParse(call["returnDate"], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var back))
                throw new BankError("K0004", "The travel dates are missing.");
            if (departure.Date < DateTime.Today.AddDays(7))
                throw new BankError("K0005", "Please request the upgrade at least 7 days before departure.");
            if (back.Date < departure.Date)
                throw new BankError("K0006", "The return is before the departure.");
            int perYear = (int?)kse["FlightUpgradesPerYear"] ?? 1;
            if (Upgrades(call, customer).Count(u => DateTime.Parse((string)u["Date"]).Year == DateTime.Today.Year) >= perYear)
                throw new BankError("K0007", $"You have used your {perYear} flight upgrades of this year.");
            string reference = "FU" + DateTime.Now.ToString("yyMMdd") + (call.Bank.List("kseFlightUpgrades").Count + 1).ToString("D4");
            call.Bank.List("kseFlightUpgrades").Add(new JObject
            {
                ["Reference"] = reference, ["CustomerID"] = customer["CustomerID"], ["Date"] = DateTime.Now.ToString("s"), ["Airline"] = call["airline"],
                ["From"] = call["from"], ["To"] = call["to"], ["Departure"] = departure.ToString("yyyy-MM-dd"), ["Return"] = back.ToString("yyyy-MM-dd"),
                ["ContactPerson"] = call["contactPerson"], ["ContactNumber"] = call["contactNumber"], ["Name"] = call["name"]
            });
            call.Bank.Save();
            return JsonConvert.SerializeObject(reference);
        }

        [Route(Kse + "airports")]
        static object KseAirports(Call call)
        {
            KseCustomer(call);
            return Airports(call);
        }

        [Route(Kse + "airports/detail")]
        static object KseAirport(Call call)
        {
            KseCustomer(call);
            var a = call.Bank.Find("kseAirports", "id", call["id"]) ?? throw new BankError("K0008", "The lounge was not found.");
            JObject Content(string info) => new JObject
            {
                ["banner"] = KseImage((string)a["Image"]), ["detail_subject"] = a["name"],
                ["details"] = new JArray(new JObject { ["header"] = a["detail"], ["info"] = info }),
                ["con_subject"] = a["name"], ["conditions"] = new JArray(new JObject { ["header"] = null, ["info"] = a["detail"] })
            };
            return new JObject { ["en"] = Content((string)a["InfoEN"]), ["th"] = Content((string)a["InfoTH"]) };
        }

        // The customer's privilege requests (the flight upgrades), newest first.
        [Route(Kse + "history")]
        static object KseHistory(Call call)
        {
            var kse = KseCustomer(call);
            return new JObject
            {
                ["items"] = new JArray(Upgrades(call, call.Customer).Reverse().Select(u => new JObject
                {
                    ["created_date"] = u["Date"], ["tier"] = kse["FlightTier"], ["promotion_partner"] = u["Airline"], ["promotion_code"] = u["Reference"],
                    ["nationality"] = kse["Nationality"], ["address"] = call.Customer["Address"],
                    ["promotion_detail"] = $"{u["From"]} - {u["To"]}, {u["Departure"]} to {u["Return"]}", ["redeem_description"] = "Flight upgrade"
                }))
            };
        }
    }
}
