// More of the wealth jobs, from the real start through the bank's servers' stand-in: travel insurance bought
// and paid from an account, the PRIME benefits (a redemption, a booking); then the bank's checks these jobs rest on.
// Also the registration as a debenture investor, the tax certificate and the privileges from the login page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    /// <summary>
    /// Drives the app's wealth, insurance and privilege journeys end to end through a Phone whose
    /// bank runs in the same process, then checks both the screen and the bank's JSON data. xUnit
    /// builds a new instance for each test, so every test gets a new phone and bank, and Dispose
    /// tears them down once the test ends. Helpers such as TravelInsuranceToTraveller and
    /// FlightUpgradeForm walk the shared opening pages and stop on a form, which leaves each test
    /// free to finish it its own way. Tests that need earlier history write it into Store before
    /// the first tap, then poll with Wait, Until and LastAlert instead of assuming that a page has
    /// arrived.
    /// </summary>
    public class WealthMoreTests : IDisposable
    {
        readonly Phone phone = new Phone().WithBank();

        public void Dispose() => phone.Dispose();

        /// <summary>
        /// Store is the bank's JSON data. Tests write seed records into it before a journey and
        /// read what the journey left there afterwards.
        /// </summary>
        JObject Store => phone.Bank.Bank.Data;

        /// <summary>
        /// Looks the account up by its bare digits and casts its Balance token to decimal, so a row
        /// labelled 123-1-00002-1 is read as 1231000021.
        /// </summary>
        decimal Balance(string accountNo) => (decimal)phone.Bank.Bank.Account(accountNo)["Balance"];

        /// <summary>
        /// Polls until the type name of the page on top equals pageName, for up to ms milliseconds.
        /// The default is 20 s, and slow steps pass a longer limit. The type name is the only way
        /// these tests tell which page they are on.
        /// </summary>
        void Wait(string pageName, int ms = 20000) => phone.Until(() => phone.Top.GetType().Name == pageName, ms);

        /// <summary>
        /// Message of the newest AlertArguments the phone has recorded, or null if there has been
        /// none. Waiting for it to become non-null therefore waits for the test's first alert.
        /// </summary>
        string LastAlert => phone.Alerts.OfType<AlertArguments>().LastOrDefault()?.Message;

        /// <summary>Signs the customer in (Phone.SignIn puts off the overview's prompt to verify an unverified email).</summary>
        void SignIn(string customer)
        {
            phone.SignIn(customer);
            // The menu grid appearing shows that the overview has loaded, which every caller needs
            // before its first tap.
            phone.Until(() => phone.OnScreen("grid_menu_all"));
        }

        // ---------------------------------------------------------------- travel insurance (menu 38)

        /// <summary>From the overview to the first traveller's page of a single trip to Japan, 10 to 16 January 2027, on the Gold plan.</summary>
        void TravelInsuranceToTraveller(string travellers = "1")
        {
            // The whole travel journey runs as customer 1000000002, whose savings account
            // 1231000021 later pays the premium in the three-traveller test.
            SignIn("1000000002");
            phone.Tap("grid_menu_all");
            // Coachmarks are closed before any grid menu is tapped, as in every journey through
            // grid_menu_all.
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_38");
            Wait("InsuranceSelectionPage");
            phone.Tap("(image) #2");   // the travel insurance banner
            Wait("TravelInsuranceProductDetail");
            phone.Tap("btnApply");
            Wait("TravelInsuranceProductTravelDetail");
            // The trip details are typed only once a destination's name has reached the screen,
            // which shows that the page has loaded its lists.
            phone.Until(() => phone.OnScreen("Japan"));
            phone.Type("DateStart.DateDialog", "10/01/2027");
            phone.Type("DateEnd.DateDialog", "16/01/2027");
            // The second picker on the page sets the number of travellers. Callers pass "3" to get
            // traveller pages 2 and 3, and otherwise get a single traveller page.
            phone.Host.Pick("ctrPicker #2", travellers);
            phone.Tap("btnNext");
            Wait("TravelInsuranceSelectPlan");
            phone.Tap("Gold 720 THB");   // (250 + 60 a day x 7 days) x 1.0 for Asia, with 0.4% stamp and 7% VAT
            phone.Tap("btnNext");
            Wait("TravelInsuranceTravellerInformaiton1");
            // The address pickers are set only once the province text is on screen, so every Pick
            // below finds its item loaded.
            phone.Until(() => phone.OnScreen("เชียงใหม่"));
            // Traveller 1's own name is never typed here. The page keeps whatever it shows, and
            // the watch-list test overwrites it before Next.
            phone.Host.Pick("Title.ctrPicker", "MISS");
            phone.Host.Pick("PickerAddressProvince.ctrPicker", "เชียงใหม่");
            phone.Host.Pick("PickerAddressAmphur.ctrPicker", "Mueang Chiang Mai");
            phone.Host.Pick("PickerAddressDistrict.ctrPicker", "Si Phum");
            phone.Host.Pick("PickerAddressZipCode.ctrPicker", "50200");
            phone.Type("EntryBenefitName", "SOMSAK");
            phone.Type("EntryBenefitLastName", "SUKSAN");
            phone.Type("EntryBenefitRelation", "Father");
            // The helper stops on the first traveller's page without tapping Next, so each caller
            // can change a field or move on.
            phone.Type("EntryCitizenId", "1100700000027");
        }

        [Fact]
        public void TravelInsurance_PremiumQuotedForTheTrip_PaidFromTheAccount_MakesThePolicyTheCustomerHolds()
        {
            TravelInsuranceToTraveller("3");
            // Page 1 was filled by the helper. Pages 2 and 3 follow because three travellers were
            // picked, and each asks for that person's own details.
            phone.Tap("btnNext");
            Wait("TravelInsuranceTravellerInformaiton2");
            phone.Host.Pick("Title.ctrPicker", "MR.");
            phone.Type("EntryName", "SOMSAK");
            phone.Type("EntryLastName", "SUKSAN");
            phone.Type("EntryCitizenId", "1100700000116");
            phone.Type("BOD.DateDialog", "01/02/1960");
            phone.Type("EntryMobile", "0822222223");
            phone.Type("EntryEmail", "somsak@mail.example");
            phone.Host.Pick("PickerAddressProvince.ctrPicker", "เชียงใหม่");
            phone.Host.Pick("PickerAddressAmphur.ctrPicker", "Mueang Chiang Mai");
            phone.Host.Pick("PickerAddressDistrict.ctrPicker", "Si Phum");
            phone.Host.Pick("PickerAddressZipCode.ctrPicker", "50200");
            phone.Type("EntryBenefitName", "MALEE");
            phone.Type("EntryBenefitLastName", "SUKSAN");
            phone.Type("EntryBenefitRelation", "Wife");
            // Next from page 2 goes straight to page 3; the beneficiary typed above belongs to the
            // second traveller alone.
            phone.Tap("btnNext");
            Wait("TravelInsuranceTravellerInformaiton3");   // the address is traveller 1's
            phone.Until(() => phone.OnScreen("50200"));
            phone.Host.Pick("Title.ctrPicker", "Miss");
            phone.Type("Name.txtBoxData", "SOMSRI");
            phone.Type("LastName.txtBoxData", "SUKSAN");
            phone.Type("BOD.DateDialog", "03/04/1995");
            phone.Type("CitizenId.txtBoxData", "1100700000124");
            phone.Type("Tel.txtBoxData", "0822222224");
            phone.Type("Email.txtBoxData", "somsri@mail.example");
            phone.Tap("( )");   // the legal heirs
            phone.Tap("btnNext");
            Wait("TravelInsuranceApplyConfirmation");
            // 720.11 per traveller equals (250 + 60 x 7 + 3) x 1.07, that is 673 x 1.07. Three
            // travellers come to 2,160.33.
            Assert.True(phone.OnScreen("720.11 THB x 3"));
            Assert.True(phone.OnScreen("2,160.33 THB"));
            phone.Tap("btnNext");
            Wait("TravelInsuranceApplyTermAndCon");
            // AgreeButton moves on only after the condition box has been ticked.
            phone.Tap("Condition1.uncheckbox");
            phone.Tap("AgreeButton");
            Wait("JHWPDPAConsentPage");
            // The consent page is scrolled to its end before SubmitButton is tapped.
            phone.Host.Scroll();
            phone.Tap("SubmitButton");
            Wait("TransferPage");
            // The row is found by its whole label: type, balance and dashed number. A different
            // seed balance would therefore make this tap miss.
            phone.Tap("Savings 25,000.00 THB 123-1-00002-1");
            phone.Tap("NextButton");
            Wait("PaymentConfirmPage");
            phone.Tap("ConfirmButton");
            Wait("ConfirmOTPNewPage");
            // Keys types each digit of phone.Otp() on the NumpadNewOTP buttons. Reaching TAResult
            // shows the payment went through.
            phone.Keys("NumpadNewOTP.Button", phone.Otp());
            Wait("TAResult");

            // The chosen row showed 25,000.00. Less the 2,160.33 premium, that leaves 22,839.67.
            Assert.Equal(22839.67m, Balance("1231000021"));
            // Assert.Single shows that one policy covers all three travellers. The policy's
            // Insured array holds one entry for each of them.
            var policy = Assert.Single(Store["insurancePolicies"].OfType<JObject>());
            Assert.Equal("1000000002", (string)policy["CustomerID"]);
            // The plan tapped on screen is stored under its code, TA2.
            Assert.Equal("TA2", (string)policy["Plan"]);
            Assert.Equal(2160.33m, (decimal)policy["Premium"]);
            Assert.Equal(3, policy["Insured"].Count());
            // The consent given before payment is kept as exactly one record.
            Assert.Single(Store["insuranceConsents"]);
        }

        [Fact]
        public void TravelInsurance_PaidByCard_OnTheCardCompanysPage_ChargesTheCard_AndMakesThePolicy()
        {
            TravelInsuranceToTraveller();
            phone.Tap("btnNext");
            Wait("TravelInsuranceApplyConfirmation");
            phone.Tap("btnNext");
            Wait("TravelInsuranceApplyTermAndCon");
            phone.Tap("Condition1.uncheckbox");
            phone.Tap("AgreeButton");
            Wait("JHWPDPAConsentPage");
            phone.Host.Scroll();
            phone.Tap("SubmitButton");
            Wait("TransferPage");
            // Choosing the card row turns this into a card payment. After ConfirmButton the app
            // shows TAPaymentDetail where the account payment showed an OTP page.
            phone.Tap("Gold Card 4784-4520-0000-0026");
            phone.Tap("NextButton");
            Wait("PaymentConfirmPage");
            phone.Tap("ConfirmButton");
            Wait("TAPaymentDetail");
            // The card owner's name, email, expiry and CVV are typed on the app's own page before
            // the card company's web page opens.
            phone.Type("OwnerFirstName", "MALEE");
            phone.Type("OwnerLastName", "SUKSAN");
            phone.Type("OwnerEmail", "malee@mail.example");
            phone.Type("CardExpireMonth", "05");
            phone.Type("CardExpireYear", "2028");
            phone.Type("CVV", "926");
            phone.Tap("Next");
            phone.Tap("Pay");
            Wait("TACreditCardWebViewPage");
            phone.Until(() => phone.OnScreen("TAPaymentResponse.aspx"));
            // The rendered screen lists the web view's links. The regex takes the first
            // TAPaymentResponse.aspx link, and Host.Web follows it as if the card company's page
            // had sent the customer back to the app.
            phone.Host.Web(System.Text.RegularExpressions.Regex.Match(phone.Host.Screen.Render(), @"link: (\S+TAPaymentResponse\.aspx\S*)").Groups[1].Value);
            // This wait allows 40 s, double the default, because the result arrives only after the
            // return link has been followed.
            Wait("TAResult", 40000);

            // The charge lands on the card's own account, keyed by the card number without dashes.
            // The policy records that same number as FromAccountNo.
            Assert.Equal(-7920.11m, Balance("4784452000000026"));
            var policy = Assert.Single(Store["insurancePolicies"].OfType<JObject>());
            Assert.Equal("4784452000000026", (string)policy["FromAccountNo"]);
            // One traveller, so the policy's premium is the single 720.11 the plan quoted.
            Assert.Equal(720.11m, (decimal)policy["Premium"]);
        }

        [Fact]
        public void TravelInsurance_ATravellerOnTheInsurersWatchList_IsRefused_WithThePagesMessage()
        {
            TravelInsuranceToTraveller();
            // Only the traveller's name differs from the paid journeys. The test's name says the
            // insurer has it on a watch list.
            phone.Type("EntryName", "SOMCHAI");
            phone.Type("EntryLastName", "BLOCKED");
            phone.Tap("btnNext");
            // Next raises an alert instead of moving on, and the test waits for it.
            phone.Until(() => LastAlert != null);

            // The expected text is the app's own TAResources string, read through Phone.Res, so
            // the assertion follows the app's resources.
            Assert.Equal(Phone.Res("TAResources", "error_travel_condition"), LastAlert);
            // The first traveller's page is still on top, so the refusal stopped the journey at
            // this page.
            Assert.Equal("TravelInsuranceTravellerInformaiton1", phone.Top.GetType().Name);
        }

        // ---------------------------------------------------------------- PRIME benefits (the prime tab, menus 72-77)

        [Fact]
        public void Prime_Redemption_GivesACouponCode_TakesOneFromTheStock_AndIsInTheHistory()
        {
            // The PRIME tests all run as customer 1000000002 and start from the prime tab rather
            // than the menu grid.
            SignIn("1000000002");
            phone.Tap("tabbar_prime");
            phone.Until(() => phone.OnScreen("Special for you"));
            phone.Tap("Special for you");
            Wait("PrimePrivilegeListPage");
            phone.Tap("(row) #1");   // the birthday cake, once a month
            Wait("RedemptionDetailpage");
            phone.Tap("DoneButton");
            // The redemption starts only after the popup is confirmed following Done.
            phone.Tap("confirm_popup");
            Wait("RedeemPage");

            var redemption = Assert.Single(Store["primeRedemptions"].OfType<JObject>());
            // 201 is the privilege that the first row of the list opened.
            Assert.Equal(201, (int)redemption["PrivilegeId"]);
            // The coupon code the bank generated must be the one the redeem page shows.
            Assert.True(phone.OnScreen((string)redemption["CouponCode"]));
            // After this single redemption, the store's stock for privilege 201 reads 39.
            Assert.Equal(39, (int)Store["primePrivileges"].First(p => (int)p["PrivilegeId"] == 201)["Stock"]);
            phone.Tap("DoneButton");
            Wait("PrimePrivilegeListPage");
            // The history tab lists the redeemed privilege by name and section.
            phone.Tap("privilege_history_tab");
            Assert.True(phone.OnScreen("Birthday cake Special for you"));
        }

        [Fact]
        public void Prime_Booking_TakesTheSeatsAskedFor_AndTheActivityShowsBooked()
        {
            SignIn("1000000002");
            phone.Tap("tabbar_prime");
            phone.Until(() => phone.OnScreen("Activities"));
            phone.Tap("Activities");
            Wait("ActivityListPage");
            phone.Tap("Wealth planning seminar");
            Wait("ActivityDetailPage");
            // One tap on the counter's increase button sets the 2 seats that NumOfBook later
            // records.
            phone.Tap("ParticipantsCouter.increaseImageButton");
            phone.Tap("BookButton");
            Wait("ActivityComfirmPage");
            phone.Tap("ConfirmButton");
            Wait("ActivityBookingSuccessPage");

            var booking = Assert.Single(Store["primeBookings"].OfType<JObject>());
            Assert.Equal(2, (int)booking["NumOfBook"]);
            Assert.True(phone.OnScreen((string)booking["CouponCode"]));
            phone.Tap("DoneButton");
            Wait("ActivityListPage");
            // The whole text of the row must match, including the raw activity_status key, and the
            // activity now reads Booked.
            Assert.True(phone.OnScreen("Wealth planning seminar Dr. Anan Chaiyo Thursday 14 Mar 2030 13:30 - 16:00 BrasaRex Tower, 20th floor activity_status Booked"));
        }

        [Fact]
        public void Prime_APrivilegeUsedThisMonth_CannotBeRedeemedAgain_AndAnActivityWithFewSeatsOffersNoMore()
        {
            // The birthday cake was redeemed this month; two of the online seminar's three seats are booked.
            Store["primeRedemptions"] = new JArray(new JObject
            {
                ["HistId"] = 1, ["CustomerID"] = "1000000002", ["PrivilegeId"] = 201, ["MenuId"] = 1, ["CouponCode"] = "BDAY000001",
                ["RedeemDate"] = DateTime.Now.ToString("s"), ["ExpireDate"] = DateTime.Now.AddMinutes(15).ToString("s")
            });
            // Both seeds are stamped with DateTime.Now, so they always fall in the current month
            // whatever day the test runs. The booking belongs to customer 1000000001, which shows
            // that seats taken by any customer count against this one.
            Store["primeBookings"] = new JArray(new JObject
            {
                ["HistId"] = 1, ["CustomerID"] = "1000000001", ["PrivilegeId"] = 602, ["NumOfBook"] = 2, ["CouponCode"] = "WEB02-X", ["Date"] = DateTime.Now.ToString("s"), ["Status"] = "BOOKED"
            });
            // Signing in comes after the seeding, so the prime pages find both records from their
            // first load.
            SignIn("1000000002");
            phone.Tap("tabbar_prime");
            phone.Until(() => phone.OnScreen("Special for you"));
            phone.Tap("Special for you");
            Wait("PrimePrivilegeListPage");
            phone.Tap("redemption_out_of_stock");   // the list marks the cake as out of the customer's quota
            Wait("RedemptionDetailpage");
            // The detail page shows the privilege_used button disabled, so no second redemption
            // can begin.
            Assert.True(phone.OnScreen("privilege_used (disabled)"));

            // buttonLayout is tapped twice: once to go back to the privilege list, then again to
            // leave the list for the prime tab where Activities sits.
            phone.Tap("buttonLayout");
            Wait("PrimePrivilegeListPage");
            phone.Tap("buttonLayout");
            phone.Until(() => phone.OnScreen("Activities"));
            phone.Tap("Activities");
            Wait("ActivityListPage");
            phone.Tap("Online market outlook");
            Wait("ActivityDetailPage");
            Assert.True(phone.OnScreen("activity_max 1 "));   // 3 seats, 2 booked: one left of the 4 a customer may book
        }

        // ---------------------------------------------------------------- exclusive privileges (menu 50: the exclusive tab)

        /// <summary>Signs customer 1000000001 in as an exclusive (VIP) customer and opens the flight upgrade form.</summary>
        void FlightUpgradeForm()
        {
            // UserCustType is set to 2 before sign-in, which makes customer 1000000001 the
            // exclusive customer the exclusive tab needs.
            Store["customers"].OfType<JObject>().First(c => (string)c["CustomerID"] == "1000000001")["UserCustType"] = 2;
            SignIn("1000000001");
            phone.Tap("tabbar_exclusive");
            phone.Until(() => phone.OnScreen("kse_privilegePage_privilege"));
            phone.Tap("kse_privilegePage_privilege");
            Wait("PrivilegePage");
            phone.Until(() => phone.OnScreen("Flight upgrade"));
            // Tapping "Flight" once "Flight upgrade" is on screen opens that privilege's detail
            // page.
            phone.Tap("Flight");
            Wait("FlightDetailPage");
            phone.Tap("kse_flightupgrade_fill_data");
            Wait("FlightUpgradeForm");
            // The form opens with a default origin. Waiting for its text shows the pickers are
            // ready before the destination is picked.
            phone.Until(() => phone.OnScreen("Tokyo Narita-NRT"));
            phone.Host.Pick("To.picker.ctrPicker", "London Heathrow-LHR");
            phone.Type("Return.datePicker.DateDialog", "02/04/2027");
            // Destination, return date, contact name and a 10-digit number are filled in.
            // Departure is left for each test to type.
            phone.Type("Contact.entry", "Somchai Jaidee");
            phone.Type("Number.entry", "0811111111");
        }

        [Fact]
        public void ExclusivePrivileges_FlightUpgrade_RequestForTheChosenRouteAndDates_IsKept()
        {
            FlightUpgradeForm();
            phone.Type("Departure.datePicker.DateDialog", "20/03/2027");
            phone.Tap("ConfirmButton");
            // KSEFinalScreen is the final page for both outcomes; only its header tells success
            // from refusal.
            Wait("KSEFinalScreen");

            Assert.True(phone.OnScreen("kse_flightupgradesuccesspage_success_header"));
            var request = Assert.Single(Store["kseFlightUpgrades"].OfType<JObject>());
            // The route is kept as the picker's own text.
            Assert.Equal("London Heathrow-LHR", (string)request["To"]);
            // The departure typed day-first is stored in year-month-day form.
            Assert.Equal("2027-03-20", (string)request["Departure"]);
        }

        [Fact]
        public void ExclusivePrivileges_FlightUpgrade_AShortPhoneNumberIsNotSent_AndBeyondTheYearsUpgradesIsRefused()
        {
            // The customer has used the two flight upgrades of this year.
            Store["kseFlightUpgrades"] = new JArray(
                new JObject { ["Reference"] = "FU1", ["CustomerID"] = "1000000001", ["Date"] = DateTime.Now.ToString("s"), ["Airline"] = "Thai" },
                new JObject { ["Reference"] = "FU2", ["CustomerID"] = "1000000001", ["Date"] = DateTime.Now.ToString("s"), ["Airline"] = "Cathay" });
            // The two seeded upgrades, both stamped now, always fall in the current year. Together
            // they use up the year's upgrades before the form opens.
            FlightUpgradeForm();
            phone.Type("Departure.datePicker.DateDialog", "20/03/2027");
            // Typing a short number over the helper's full one is enough to disable confirmation.
            phone.Type("Number.entry", "08111");
            Assert.True(phone.OnScreen("kse_confirm_information (disabled)"));   // the page wants a 10-digit number from 0

            phone.Type("Number.entry", "0811111111");
            phone.Tap("ConfirmButton");
            Wait("KSEFinalScreen");
            // The same final page now shows the not-ready header instead of the success one.
            Assert.True(phone.OnScreen("kse_finalpage_information_not_ready_header"));
            // The bank's log lines must include K0007, the code raised for the refused request.
            Assert.Contains(phone.Bank.Lines, l => l.Contains("K0007"));
            // The count is still 2, so the refused request was not stored.
            Assert.Equal(2, Store["kseFlightUpgrades"].Count());
        }

        [Fact]
        public void ExclusivePrivileges_FlightUpgrade_ALetterTypedInThePhoneNumber_IsDropped()
        {
            FlightUpgradeForm();
            phone.Type("Number.entry", "081a1111111");
            // The typed letter is dropped and the mask groups the ten digits as 08-1111-1111.
            Assert.True(phone.OnScreen("= \"08-1111-1111\""));   // the mask keeps the digits, with its dashes
        }

        // ---------------------------------------------------------------- privileges from the login page

        [Fact]
        public void Privileges_FromTheLoginPage_TheSignInLinkFollowed_OpensThatPrivilegeSignedIn()
        {
            SignIn("1000000001");
            // Signing in first and then calling Start puts the app back at its login page as a
            // returning customer, which is why LoginReturningPage appears after the link is
            // followed.
            phone.Start();
            phone.Tap("login_button_privileges");
            Wait("PrivilegePage");
            phone.Until(() => phone.OnScreen("page=P102"));
            // The regex takes the link ending in ?page=P102 from the rendered screen. That link is
            // the one privilege whose sign-in link is followed.
            string link = System.Text.RegularExpressions.Regex.Match(phone.Host.Screen.Render(), @"link: (\S+\?page=P102)").Groups[1].Value;
            phone.Host.Web(link);   // the privilege's sign-in link, tapped
            Wait("LoginReturningPage");
            phone.Tap("LoginViaPINButton");
            phone.Until(() => phone.OnScreen("OTPBox1.numPad.Button1"));
            // 135790 is keyed as the PIN, the same keys the debenture payment uses.
            phone.Keys("OTPBox1.numPad.Button", "135790");
            // This wait allows 30 s, because sign-in and the privilege page's load both come
            // before AuthenPrivilegePage appears.
            Wait("AuthenPrivilegePage", 30000);
            phone.Until(() => phone.OnScreen("Two movie tickets"));
            Assert.True(phone.OnScreen("12,500 points"));   // signed in: the customer's points
            // The signed-in privilege page does not show this item.
            Assert.False(phone.OnScreen("A free drink"));
        }

        // ---------------------------------------------------------------- debenture investor registration (menu 49)

        [Fact]
        public void DebentureRegistration_ConsentTermsDetailsIdCardAndSuitability_RegistersTheInvestor_AWrongLaserCodeRefused()
        {
            SignIn("1000000002");
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_49");
            Wait("CheckRegisterDebenturePage");
            phone.Tap("NextButton");
            Wait("DebentureConsentPage");
            // The consent page is scrolled to its end before the box is ticked and Agree is
            // tapped.
            phone.Host.Scroll();
            phone.Tap("BtnCheckBox");
            phone.Tap("AgreeButton");
            Wait("TermandConditionsPage");
            phone.Host.Scroll();
            phone.Tap("AgreeButton");
            Wait("DebentureRegisterFormPage");
            // The form shows the customer's name from the bank. The test waits for it before
            // confirming.
            phone.Until(() => phone.OnScreen("MS. MALEE SUKSAN"));
            phone.Tap("lblConfirm_debenture");
            phone.Tap("NextButton");
            Wait("DebentureRegisterLaserIDPage");
            phone.Type("txtLaser.txtBoxData", "ME1765432199");   // the card's is ME1-7654321-09
            phone.Tap("btnNext");
            phone.Until(() => LastAlert != null);
            // The wrong code raises only this alert. error_button_ok dismisses it and leaves the
            // laser page open for another try.
            Assert.Equal("The laser code does not match your ID card", LastAlert);

            phone.Tap("error_button_ok");
            // The field is emptied before the right code is typed, so it holds only the new code.
            phone.Type("txtLaser.txtBoxData", "");
            phone.Type("txtLaser.txtBoxData", "ME1765432109");
            phone.Tap("btnNext");
            Wait("DebentureRegistrationSuitAssessmentPage");
            // Each of the first ten stored questions is answered by tapping its Choice3EN text.
            foreach (var question in Store["suitQuestions"].Take(10))
                phone.Tap((string)question["Choice3EN"]);
            phone.Tap("chk_agreeSuitAssessment_Debenture");
            phone.Tap((string)Store["suitQuestions"][0]["Choice4EN"]);   // the first answer changed after the tick
            phone.Tap("Confirm");
            Wait("DebentureRegistrationSuitResultPage");
            phone.Tap("btnPrimary");
            Wait("DebentureRegisterResultPage");

            var investor = Store["debentureCustomers"].OfType<JObject>().Single(c => (string)c["CustomerID"] == "1000000002");
            Assert.Equal("Lanna Clinic", (string)investor["Profile"]["Company_Name"]);
            // 31 is nine answers of choice 3 (27) plus the first question's choice 4 (4). The
            // answer changed after the tick is therefore the one that counts.
            Assert.Equal(31, (int)Store["fundRiskProfiles"].OfType<JObject>().Single(p => (string)p["CustomerID"] == "1000000002")["Score"]);
        }

        // ---------------------------------------------------------------- tax certificate (menu 21)

        /// <summary>Opens the signed-in customer's tax certificate from all menus; the text of the PDF the phone's viewer is given.</summary>
        static string TaxCertificate(Phone on)
        {
            // Every notice the host raises is collected, so the PDF hand-off can be spotted among
            // them.
            var opened = new List<string>();
            on.Host.Notice += opened.Add;
            on.Tap("grid_menu_all");
            on.CloseCoachmarks();
            on.Tap("grid_menu_21");
            // Polls until a notice carries the PDF content type, which marks the moment the
            // certificate was handed to the viewer.
            on.Until(() => opened.Any(n => n.Contains("typ=application/pdf")));
            // Single throws unless exactly one statement.pdf exists anywhere under the phone's
            // data folder.
            string file = Directory.GetFiles(on.Data, "statement.pdf", SearchOption.AllDirectories).Single();
            // The file is read as text, so the assertions check the raw PDF text as written.
            return File.ReadAllText(file);
        }

        [Fact]
        public void TaxCertificate_OpensInThePdfViewer_WithTheCustomersOwnInterestAndTaxWithheld()
        {
            SignIn("1000000001");
            string first = TaxCertificate(phone);
            Assert.Contains("MR. SOMCHAI JAIDEE", first);
            // 15% of 461.25 is 69.1875, shown as 69.19. The parentheses carry backslashes because
            // PDF text strings escape them that way.
            Assert.Contains("Total interest 461.25 THB, total tax withheld \\(15%\\) 69.19 THB", first);

            // The first phone leaves before a second phone signs in to the same bank.
            phone.Leave();
            // The second phone shares the first one's bank, so the certificate is built from the
            // same data for another customer.
            var second = new Phone { Bank = phone.Bank };
            try
            {
                second.SignIn("1000000002");
                second.Until(() => second.OnScreen("grid_menu_all"));
                string other = TaxCertificate(second);
                Assert.Contains("MS. MALEE SUKSAN", other);
                // 15% of 172.05 is 25.8075, shown as 25.81.
                Assert.Contains("Total interest 172.05 THB, total tax withheld \\(15%\\) 25.81 THB", other);
                // 1231000011 is customer 1000000001's savings account, and it must not appear on
                // the other customer's certificate.
                Assert.DoesNotContain("1231000011", other);
            }
            finally
            {
                // Bank is cleared before Dispose, so the second phone's teardown has no bank to
                // act on. The shared bank stays with the class's phone, which the class's Dispose
                // handles.
                second.Bank = null;
                second.Dispose();
            }
        }
    }
}
