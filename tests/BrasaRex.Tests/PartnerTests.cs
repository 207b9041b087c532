// From the real start through the bank's servers' stand-in: a partner's payment by deep link
// (MakeAPay; Facebook pay's link refused from a caller that is not Facebook), DirectPay registration and e-payment
// consent, identity for partners (D4V deep link, NDID identity provider by push, DVP), the e-wallet application
// from a campaign link, and a cooperative deposit and loan payment.
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    public class PartnerTests : System.IDisposable
    {
        readonly Phone phone = new Phone().WithBank();

        public void Dispose()
        {
            // The phone's notification shade outlives the app, and so does the push the app last read (a
            // process-wide static here, where every test's app runs in one process): this test's go with it.
            if (phone.Host != null)
                foreach (var n in phone.Host.Notifications)
                    Android.App.NotificationManager.FromContext(Android.App.Application.Context).Cancel(n.Key);
            BrasaRex.SAL.PushNotificationInfo.Current = null;
            // The NDID pages switch the app to Thai until the customer leaves them; the language's culture is
            // process-wide here too.
            if (phone.Host != null)
                BrasaRex.Views.NDID.NDIDUtils.ResetLanguage(null);
            phone.Dispose();
        }

        Gateway.Bank Store => phone.Bank.Bank;

        decimal Balance(string accountNo) => (decimal)Store.Account(accountNo)["Balance"];

        static string Res(string cls, string key) => Phone.Res(cls, key) ?? key;

        /// <summary>Types the digits on the number pad whose buttons are named prefix + digit.</summary>
        void Digits(string prefix, string digits)
        {
            phone.Until(() => phone.OnScreen(prefix + "1"));
            foreach (char d in digits)
                phone.Tap(prefix + d);
        }

        /// <summary>Types the code of the SMS the bank sent last, once the pad is on screen.</summary>
        void Otp(string prefix)
        {
            phone.Until(() => phone.OnScreen(prefix + "1"));
            Digits(prefix, phone.Otp());
        }

        /// <summary>The returning customer's PIN sign-in that a partner's deep link asks for (PINPage).</summary>
        void PinSignIn() => Digits("loginPin._pinNumPadCtrl.setPinBtn", "135790");

        /// <summary>Signs in on a new device, then starts the app again with the link (the device is bound).</summary>
        void SignInThenOpen(string link)
        {
            phone.SignIn();
            phone.Start(link);
        }

        /// <summary>Signs in and opens the overview with the coach marks closed, as a customer does.</summary>
        void SignInToOverview()
        {
            phone.SignIn();
            while (PopupNavigation.Instance.PopupStack.Count > 0 && phone.OnScreen("button_ok"))
                phone.Tap("button_ok");
        }

        void Page(string name, int boundMs = 20000) => phone.Until(() => phone.Top.GetType().Name == name, boundMs);

        /// <summary>Taps the terms page's agree button once the page has loaded its terms and enabled it.</summary>
        void Agree()
        {
            phone.Until(() => phone.Host.Screen.Render().Split('\n').Any(l => l.Contains("AgreeButton") && !l.Contains("(disabled)")));
            phone.Tap("AgreeButton");
        }

        /// <summary>Waits for a partner's terms page and for its terms to show (the page loads them after a pause
        /// and agrees to the version it loaded), as a customer reads them before tapping agree.</summary>
        void Terms(string name)
        {
            Page(name);
            phone.Until(() => Phone.All(phone.Top).OfType<BrasaRex.Views.Custom.HybridWebView>().Any(w => !string.IsNullOrEmpty(w.Uri)));
        }

        /// <summary>A result page saves its receipt by itself, three tries over some 3 s; on this phone the storage
        /// permission is not granted, so the last try's alert is answered (else it comes up over the next test's app).</summary>
        void ReceiptNotSaved()
        {
            phone.Until(() => phone.Alerts.OfType<AlertArguments>().Any(a => a.Message == Res("TransferResources", "receipt_message_cannot_save_receipt")));
            phone.Tap(Res("StringResources", "button_ok"));
        }

        // ---- a partner's payment by deep link ----

        [Fact]
        public void MakeAPay_DeepLink_ShowsTheOrder_AndPaysItFromTheAccount_WithTheSmsOtp()
        {
            SignInThenOpen("dalviro-syrorel://map.payment?tokenId=MAP1001");
            Terms("MakeAPayTermAndConditionsPage");
            phone.Tap("btnAgree");
            PinSignIn();
            Page("MakeAPayPreviewTransferPage");
            phone.Until(() => phone.OnScreen("1,250.00") && phone.OnScreen("ORD1001"));

            phone.Tap(Res("MakeAPayResources", "MakeAPay_Paynow_Button"));
            Otp("loginNormal._pinNumPadCtrl.setPinBtn");
            Page("MakeAPayTransferResultPage");

            Assert.Equal(50000m - 1250m, Balance("1231000011"));
            var order = Store.Find("partnerOrders", "TokenId", "MAP1001");
            Assert.Equal("Paid", (string)order["Status"]);
            var record = Store.List("transactions").OfType<JObject>().Single(t => (string)t["TransactionID"] == (string)order["TransactionID"]);
            Assert.Equal(1250m, (decimal)record["Amount"]);
            phone.Until(() => phone.OnScreen((string)record["TransactionID"]));
        }

        [Fact]
        public void MakeAPay_Refusals_WrongOtp_AmountAboveTheBalance_AndAnOrderAlreadyPaid()
        {
            // The terms were accepted before; MAP1003 (75,000) is above the savings account's 50,000.
            Store.List("partnerConsents").Add(new JObject { ["CustomerID"] = "1000000001", ["Partner"] = "MAP", ["TermsVersion"] = "2.1" });
            SignInThenOpen("dalviro-syrorel://map.payment?tokenId=MAP1003");
            PinSignIn();
            Page("MakeAPayPreviewTransferPage");
            phone.Tap(Res("MakeAPayResources", "MakeAPay_Paynow_Button"));
            Page("MakeAPayUnsuccessPage");
            phone.Until(() => phone.OnScreen("is less than the amount (75,000.00 THB)"));

            // MAP1002 from the savings account: a wrong OTP is refused with the bank's message and nothing moves.
            phone.Start("dalviro-syrorel://map.payment?tokenId=MAP1002");
            PinSignIn();
            Page("MakeAPayPreviewTransferPage");
            phone.Tap(Res("MakeAPayResources", "MakeAPay_Paynow_Button"));
            phone.Until(() => phone.OnScreen("loginNormal._pinNumPadCtrl.setPinBtn1"));
            Digits("loginNormal._pinNumPadCtrl.setPinBtn", phone.Otp() == "000000" ? "111111" : "000000");
            phone.Until(() => phone.Alerts.OfType<AlertArguments>().Any(a => a.Message == "The OTP is incorrect."));
            Assert.Equal(50000m, Balance("1231000011"));
            Assert.Equal("Pending", (string)Store.Find("partnerOrders", "TokenId", "MAP1002")["Status"]);

            // An order already paid cannot be paid again: the waiting page shows the bank's refusal.
            Store.Find("partnerOrders", "TokenId", "MAP1002")["Status"] = "Paid";
            phone.Start("dalviro-syrorel://map.payment?tokenId=MAP1002");
            Page("MakeAPayUnsuccessPage");
            phone.Until(() => phone.OnScreen("This payment request has already been paid."));
        }

        [Fact]
        public void FacebookPay_DeepLink_FromACallerNotSignedByFacebook_IsRefused_BeforeTheOrderIsAsked()
        {
            // The link is taken only from the Facebook app (MainActivity checks the caller's signature); started
            // from the launcher, no app called.
            phone.Start("dalviro-syrorel://facebook.payment?tokenId=FB3001");
            Page("UnsuccessPage");
            phone.Until(() => phone.OnScreen("Url wrong format"));
            Assert.DoesNotContain(phone.Bank.Lines, l => l.Contains("checkcustomerfbexists"));
            Assert.Equal("Pending", (string)Store.Find("partnerOrders", "TokenId", "FB3001")["Status"]);
        }

        // ---- DirectPay registration and e-payment consent ----

        [Fact]
        public void DirectPay_DeepLink_BindsTheChosenAccountToThePartner_WithTheSmsOtp()
        {
            SignInThenOpen("dalviro-syrorel://map.register?tokenId=DRP2001");
            PinSignIn();
            Terms("DirectPayTermAndConditionsPage");
            phone.Tap("btnAgree");
            Page("DirectPayRegisterAccount");
            phone.Until(() => phone.OnScreen("123-0-00001-2"));
            phone.Tap("Current 123-0-00001-2");
            Otp("NumpadNewOTP.Button");
            Page("DirectPayResultPage");

            var binding = Assert.Single(Store.List("partnerBindings"));
            Assert.Equal("1230000012", (string)binding["AccountNo"]);
            Assert.Equal("M0001", (string)binding["MerchantID"]);
            Assert.Equal("Registered", (string)Store.Find("partnerOrders", "TokenId", "DRP2001")["Status"]);
        }

        [Fact]
        public void EPayment_DeepLink_AfterTheSignIn_TheTermsAgreed_TheConsentIsAuthorizedWithThePin()
        {
            phone.SignIn();
            phone.Start("dalviro-syrorel://epayment.service?type=1&refid=EP5001");
            phone.Tap("LoginViaPINButton");
            Digits("OTPBox1.numPad.Button", "135790");
            Page("TermandConditionsPage", 30000);
            Agree();
            Digits("OTPBox1.numPad.Button", "135790");
            Page("MainPage");

            Assert.Equal("Authorized", (string)Store.Find("ePaymentRequests", "RefKey", "EP5001")["Status"]);
            Assert.Equal("1000000001", (string)Assert.Single(Store.List("ePaymentConsents"))["CustomerID"]);
        }

        [Fact]
        public void EPayment_DeepLink_OnANewPhone_AfterTheNewDeviceSignIn_TheConsentIsAuthorizedWithThePin()
        {
            phone.Start("dalviro-syrorel://epayment.service?type=2&refid=EP5002").Tap(Res("WalkthroughResources", "walkthrough_button_start"));
            phone.Tap("LoginFrame");
            phone.Type(Res("LoginResources", "login_entry_username_placeholder"), "1000000001");
            phone.Type(Res("LoginResources", "login_entry_password_placeholder"), "Passw0rd1");
            phone.Tap("btnLogin");
            Page("TermandConditionsPage");
            Agree();
            Page("VerifyNewDevicePage");
            phone.Type(Res("LoginResources", "account_no_card_no_placeholder"), "1231000011");
            phone.Type(Res("RegisterResources", "PHD_Citizen_New"), "1100700000019");
            phone.Tap("btnNext");
            phone.Until(() => phone.Bank.Lines.Any(l => l.StartsWith("SMS to")));
            Otp("NumpadNewOTP.Button");
            Digits("OTPBox1.numPad.Button", "135790");
            // The device is bound, then the e-payment's terms come.
            phone.Until(() => Store.Customer("1000000001")["Devices"].Any() && phone.OnScreen(Res("EPayAuthenResources", "tc_header_register")), 30000);
            Agree();
            Digits("OTPBox1.numPad.Button", "135790");
            Page("MainPage");

            Assert.Equal("Authorized", (string)Store.Find("ePaymentRequests", "RefKey", "EP5002")["Status"]);
        }

        // ---- identity for partners ----

        [Fact]
        public void D4V_DeepLink_ConfirmedWithThePin_VerifiesTheCustomer_AnotherCustomersRequestIsRefused()
        {
            SignInThenOpen("dalviro-syrorel://d4v.verify?tokenId=D4V6001");
            Page("D4VConfirmPage");
            phone.Until(() => phone.OnScreen("Nara Shop"));
            phone.Tap(Res("Deeplink4VerifyResources", "D4V_Confirm_Accept"));
            PinSignIn();
            Page("D4VResultPage");
            Assert.Equal("Success", (string)Store.Find("d4vRequests", "TokenId", "D4V6001")["Status"]);

            // D4V6003 was made out for customer 1000000002.
            phone.Start("dalviro-syrorel://d4v.verify?tokenId=D4V6003");
            phone.Tap(Res("Deeplink4VerifyResources", "D4V_Confirm_Accept"));
            PinSignIn();
            Page("D4VUnsuccessPage");
            phone.Until(() => phone.OnScreen("This verification request was made for another customer."));
        }

        [Fact]
        public void IdentityProvider_Push7_OpensTheRequest_ApprovedWithThePin()
        {
            SignInToOverview();
            phone.Host.Push(new System.Collections.Generic.Dictionary<string, string>
            {
                ["title"] = "NDID request", ["body"] = "Lanna Insurance asks to verify you",
                ["noti-type"] = "7", ["ndid-service"] = "{\"is-idp\":\"1\",\"idp-refno\":\"IDP8002\"}"
            });
            phone.Until(() => phone.Host.Notifications.Count > 0);
            phone.Host.TapNotification();
            Page("IDPTermPage");
            phone.Until(() => phone.OnScreen("Lanna Insurance"));
            phone.Tap(Res("NDIDResources", "idp_term_button_agree"));
            Digits("OTPBox1.numPad.Button", "135790");
            Page("IDPSuccessPage");

            Assert.Equal("completed", (string)Store.Find("idpRequests", "ReferenceNo", "IDP8002")["Status"]);
            Assert.Equal("pending", (string)Store.Find("idpRequests", "ReferenceNo", "IDP8001")["Status"]);
        }

        [Fact]
        public void IdentityProvider_Push7_TappedBeforeThePinSignIn_OpensWithTheOverview()
        {
            SignInToOverview();
            phone.Start();   // a later start: the returning user's PIN sign-in
            phone.Host.Push(new System.Collections.Generic.Dictionary<string, string>
            {
                ["title"] = "NDID request", ["noti-type"] = "7", ["ndid-service"] = "{\"is-idp\":\"1\",\"idp-refno\":\"IDP8002\"}"
            });
            phone.Until(() => phone.Host.Notifications.Count > 0);
            phone.Host.TapNotification();
            phone.Tap("LoginViaPINButton");
            Digits("OTPBox1.numPad.Button", "135790");
            // The approval page and the overview are opened by two flows at once: both end up on the stack.
            phone.Until(() => new[] { "IDPTermPage", "MainPage" }.All(n => phone.Top.Navigation.NavigationStack.Any(p => p.GetType().Name == n)));
        }

        [Fact]
        public void Dvp_Push23_AFaceLevelRequest_StopsAtTheSelfie_AndNoDataIsSent()
        {
            // The terms were accepted before; DVP7003 asks for the PIN and the face.
            Store.List("partnerConsents").Add(new JObject { ["CustomerID"] = "1000000001", ["Partner"] = "DVP", ["TermsVersion"] = "1.2" });
            SignInToOverview();
            phone.Host.Push(new System.Collections.Generic.Dictionary<string, string>
            {
                ["title"] = "Identity request", ["body"] = "Siam Books asks to confirm your identity",
                ["noti-type"] = "23", ["dvp-service"] = "{\"DVP-Token\":\"DVP7003\"}"
            });
            phone.Until(() => phone.Host.Notifications.Count > 0);
            phone.Host.TapNotification();
            Page("DVPConsentPage");
            phone.Tap(Res("DVPResources", "dvp_consent_button_accept"));
            Page("DVPReviewDataPage");
            phone.Tap(Res("DVPResources", "dvp_review_data_button_correct"));
            Digits("OTPBox1.numPad.Button", "135790");
            Page("DVPSelfiePage");

            var request = Store.Find("dvpRequests", "Token", "DVP7003");
            Assert.Equal("PinVerified", (string)request["Status"]);
            Assert.False(phone.Bank.Lines.Any(l => l.StartsWith("SendData")));
        }

        // ---- marketplace ----

        [Fact]
        public void Marketplace_AnOrderFromTheMarketplacePage_IsPaidFromTheAccount_WithThePin()
        {
            SignInToOverview();
            phone.Tap("MarketPlaceViewAllButton");
            Page("TermandConditionsPage");
            var first = phone.Top;
            Agree();
            phone.Until(() => phone.Top != first && phone.Top.GetType().Name == "TermandConditionsPage");
            Agree();
            Page("MKPViewAllPage");

            // The marketplace's site lists the customer's orders; the first one's pay link is followed.
            phone.Until(() => phone.OnScreen("#syrorel-payment-order_MKP9001"));
            phone.Host.Web(System.Text.RegularExpressions.Regex.Match(phone.Host.Screen.Render(), @"link: (\S+#syrorel-payment-order_MKP9001)").Groups[1].Value);
            Page("CommonPreviewTransferPage");
            phone.Until(() => phone.OnScreen("890.00") && phone.OnScreen("Doi Chang beans 1 kg"));
            phone.Tap(Res("TransferResources", "marketplace_PreTransfer_Button_payment"));
            Digits("OTPBox1.numPad.Button", "135790");
            Page("CommonNewTransferResultPage");

            Assert.Equal(50000m - 890m, Balance("1231000011"));
            Assert.Equal("Paid", (string)Store.Find("mkpOrders", "TokenId", "MKP9001")["Status"]);
            Assert.Equal("MKP", (string)Store.List("transactions").Last()["Type"]);
        }

        // ---- e-wallet ----

        [Fact]
        public void EWallet_CampaignLink_OpensTheApplication_TheWalletIsOpenedWithTheSmsOtp()
        {
            phone.SignIn();
            using (var browser = new HttpClient())
                browser.GetStringAsync(Gateway.Gateway.Address + "DeepLink.Service/UA/DeepLinkService/Click?page=24&utm=ewallet").Wait();
            phone.Start("dalviro-syrorel://openpage-landing");
            phone.Tap("LoginViaPINButton");
            Digits("OTPBox1.numPad.Button", "135790");
            Page("TermandConditionsPage", 30000);
            Agree();
            Page("ConfirmApplyEWalletPage");

            phone.Type("EntryEmail.txtBoxData", "somchai.mail.example");
            phone.Tap("btnNext");
            phone.Until(() => phone.Alerts.OfType<AlertArguments>().Any(a => a.Message == Res("RegisterResources", "Error_EmailValid")));
            phone.Tap(Res("RegisterResources", "OK"));

            phone.Type("EntryEmail.txtBoxData", "somchai.j@mail.example");
            phone.Tap("btnNext");
            Otp("NumpadNewOTP.Button");
            Page("ResultAppFromPage");
            ReceiptNotSaved();

            var wallet = Store.List("eWallets").OfType<JObject>().Single(w => (string)w["Channel"] == "MOBILE");
            Assert.Equal("somchai.j@mail.example", (string)wallet["Email"]);
            phone.Until(() => phone.OnScreen((string)wallet["Reference"]));
        }

        // ---- cooperative ----

        [Fact]
        public void Coop_DepositFromTheSavingsAccount_ConfirmedWithThePin_RaisesTheCoopBalance()
        {
            SignInToOverview();
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_46");
            Page("TermandConditionsPage");
            Agree();
            Page("CoopMainPage");
            phone.Tap("Deposit");
            Page("TransferPage");
            phone.Until(() => phone.OnScreen("Savings 50,000.00 THB 123-1-00001-1"));
            phone.Tap("Savings 50,000.00 THB 123-1-00001-1");
            phone.Until(() => phone.OnScreen("Teachers' Savings Cooperative"));
            phone.Tap("Teachers' Savings Cooperative");
            Page("AddRefCoopPage");
            phone.Type("txtBillerRef1_new.entry1.txtBoxData", "390012345");
            phone.Tap(Res("UserProfileResources", "UserProfile_button_next"));
            Page("TransferPage");
            Digits("NumPad.Button", "2500");
            phone.Tap("NextButton");
            phone.Tap("NextButton");
            Page("CoopTransferConfirmPage");
            phone.Tap("ConfirmButton");
            Digits("OTPBox1.numPad.Button", "135790");
            Page("TransferResultPage");
            ReceiptNotSaved();

            Assert.Equal(47500m, Balance("1231000011"));
            var member = Store.List("coopMembers").OfType<JObject>().First(m => (string)m["MemberNo"] == "T012345");
            Assert.Equal(22500m, (decimal)member["DepositBalance"]);
        }

        /// <summary>From the cooperative's menu, a loan payment of 12,000 from the current account to that
        /// cooperative account number, up to the confirmation.</summary>
        void CoopLoanPayment(string coopAccountNo)
        {
            phone.Tap("BorrowPayment");
            Page("TransferPage");
            phone.Until(() => phone.OnScreen("Current 120,000.00 THB 123-0-00001-2"));
            phone.Tap("Current 120,000.00 THB 123-0-00001-2");
            phone.Until(() => phone.OnScreen("Teachers' Savings Cooperative"));
            phone.Tap("Teachers' Savings Cooperative");
            Page("AddRefCoopPage");
            phone.Type("txtBillerRef1_new.entry1.txtBoxData", coopAccountNo);
            phone.Tap(Res("UserProfileResources", "UserProfile_button_next"));
            Page("TransferPage");
            Digits("NumPad.Button", "12000");
            phone.Tap("NextButton");
            phone.Tap("NextButton");
        }

        [Fact]
        public void Coop_ALoanPaymentToAnAccountNotTheMembers_IsRefused_ToTheMembersLoan_IsPaidWithThePin()
        {
            SignInToOverview();
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            Store.List("partnerConsents").Add(new JObject { ["CustomerID"] = "1000000001", ["Partner"] = "COOP", ["TermsVersion"] = "1.0" });
            phone.Tap("grid_menu_46");
            Page("CoopMainPage");
            CoopLoanPayment("39L0099999");
            phone.Until(() => phone.Alerts.OfType<AlertArguments>().Any(a => a.Message == "The cooperative account number is not yours."));
            Assert.Equal(120000m, Balance("1230000012"));

            while (phone.Top.GetType().Name != "CoopMainPage")
            {
                phone.Host.Back();
                phone.Host.RunUntilIdle();   // the pop ends after the back button's call, as on a phone
            }
            CoopLoanPayment("39L0012345");
            Page("CoopTransferConfirmPage");
            phone.Tap("ConfirmButton");
            Digits("OTPBox1.numPad.Button", "135790");
            Page("TransferResultPage");
            ReceiptNotSaved();

            Assert.Equal(108000m, Balance("1230000012"));
            Assert.Equal(138000m, (decimal)Store.List("coopMembers").OfType<JObject>().First(m => (string)m["MemberNo"] == "T012345")["LoanOutstanding"]);
        }
    }
}
