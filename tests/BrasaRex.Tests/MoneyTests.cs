// The jobs that move money, each from the real start, signed in, through the bank's servers'
// stand-in: transfers (own account, another bank with its fee, PromptPay), top-up, bill payment, the customer's
// own QR that a shop's POS scans, cardless ATM withdrawal; then the refusals the bank's checks give.
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace BrasaRex.Tests
{
    public class MoneyTests : IDisposable
    {
        readonly Phone phone = new Phone().WithBank();

        public void Dispose() => phone.Dispose();

        Gateway.Bank Store => phone.Bank.Bank;

        decimal Balance(string accountNo) => (decimal)Store.Account(accountNo)["Balance"];

        JObject LastRecord => (JObject)Store.List("transactions").Last();

        /// <summary>Signs customer 1 in, closes the overview's first-run hints, and opens a menu of the overview.</summary>
        void Open(string menu)
        {
            phone.SignIn();
            phone.Host.Grant("Camera");   // the user allowed the camera in the phone's settings (the QR pages ask)
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                phone.Tap(Phone.Res("StringResources", "button_ok"));
            phone.Tap(menu);
            Wait(() => phone.Top.GetType().Name == "TransferPage" || phone.Top.GetType().Name == "UniversalQRScanPage");
        }

        /// <summary>Runs the app until the condition holds (the page's own timers may keep it from ever settling).</summary>
        void Wait(Func<bool> done, int boundMs = 20000)
        {
            phone.Host.RunUntil(done, boundMs);
            Assert.True(done(), "the app did not get there; on top: " + phone.Top.GetType().Name + "\n" + phone.Host.Screen.Render());
        }

        /// <summary>Taps a row (or button) once it is on the screen; the pages load their lists in the background.</summary>
        void Pick(string text)
        {
            Wait(() => phone.OnScreen(text));
            phone.Tap(text);
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                phone.Tap(Phone.Res("StringResources", "button_ok"));
        }

        /// <summary>Taps the keys one after the other (as fast as a thumb, without waiting for the app between them).</summary>
        void Keys(string pad, string keys)
        {
            foreach (char c in keys)
                phone.Host.Tap(pad + ".Button" + (c == '.' ? "Dot" : c.ToString()));
            phone.Host.RunUntilIdle();
        }

        void Amount(string digits) => Keys("NumPad", digits);

        bool NextEnabled() => phone.Top.FindByName<Button>("NextButton")?.IsEnabled == true;

        /// <summary>The amount's step and the preview's: the second Next sends the preview to the bank.</summary>
        void NextToConfirm(string confirmPage)
        {
            int alerts = phone.Alerts.Count;
            phone.Tap("NextButton");
            phone.Tap("NextButton");
            Wait(() => phone.Top.GetType().Name == confirmPage || phone.Alerts.Count > alerts);
        }

        /// <summary>Closes the error alerts on the screen (a list that no handler of the stand-in serves yet).</summary>
        void CloseErrors()
        {
            while (phone.Host.Screen.Render().Contains("== alert =="))
                phone.Tap(Phone.Res("StringResources", "error_button_ok"));
        }

        /// <summary>Opens bill payment from account 123-1-00001-1 and its barcode scanner.</summary>
        void OpenBillScanner()
        {
            Open("overview_menu_top_paybills");
            Wait(() => phone.OnScreen("123-1-00001-1"));
            CloseErrors();
            Pick("Savings 50,000.00 THB 123-1-00001-1");
            phone.Tap("payment_action_scan_barcode");
            Wait(() => phone.OnScreen("scanner: camera  [zxing]"));
        }

        void Back()
        {
            phone.Host.Back();
            phone.Host.RunUntilIdle();
        }

        /// <summary>Confirms, types the code of the SMS the bank sends (or the code given), and waits for the result.</summary>
        void ConfirmWithOtp(string code = null)
        {
            int sms = phone.Bank.Lines.Count, alerts = phone.Alerts.Count;
            phone.Tap("ConfirmButton");
            Wait(() => phone.Bank.Lines.Skip(sms).Any(l => l.StartsWith("SMS to")) && phone.OnScreen("NumpadNewOTP.Button1"));
            Keys("NumpadNewOTP", code ?? phone.Otp());
            Wait(() => phone.Top.GetType().Name != "ConfirmOTPNewPage" || phone.Alerts.Count > alerts);
        }

        /// <summary>The text of the QR code that an image view shows. The image is the code alone, and is read as such: read
        /// as a photo, one code in some hundreds is missed.</summary>
        static string ReadQr(Image view)
        {
            using var bitmap = SkiaSharp.SKBitmap.Decode(((StreamImageSource)view.Source).Stream(default).Result);
            var grey = new byte[bitmap.Width * bitmap.Height];
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                    grey[y * bitmap.Width + x] = bitmap.GetPixel(x, y).Red;
            var source = new ZXing.RGBLuminanceSource(grey, bitmap.Width, bitmap.Height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8);
            var pure = new System.Collections.Generic.Dictionary<ZXing.DecodeHintType, object> { { ZXing.DecodeHintType.PURE_BARCODE, true } };
            return new ZXing.QrCode.QRCodeReader().decode(new ZXing.BinaryBitmap(new ZXing.Common.HybridBinarizer(source)), pure)?.Text;
        }

        /// <summary>
        /// From the result page back to the overview, which shows the balance again. The page first keeps the receipt
        /// as an image; where the user has not granted storage, its alert says it cannot and is closed first.
        /// </summary>
        void DoneShows(string balance)
        {
            bool DoneEnabled() => phone.Host.Screen.Render().Contains(Phone.Res("TransferResources", "result_button_done") + "  [DoneButton]");
            bool Alert() => phone.Host.Screen.Render().Contains("== alert ==");
            for (int i = 0; i < 3 && !(DoneEnabled() && !Alert()); i++)
            {
                Wait(() => Alert() || DoneEnabled(), 30000);
                if (Alert())   // its (first) button, whichever alert it is
                    phone.Tap(phone.Host.Screen.Render().Split('\n').SkipWhile(l => l != "== alert ==").First(l => l.StartsWith("  button: ")).Substring(10));
            }
            phone.Tap("DoneButton");
            Wait(() => phone.Top.GetType().Name == "MainPage" || phone.Top.GetType().Name == "KYCReviewLandingPage");
            if (phone.Top.GetType().Name == "KYCReviewLandingPage")   // the bank asks for the yearly review of the customer's data after a transfer
                Back();
            Wait(() => phone.Top.GetType().Name == "MainPage" && phone.OnScreen(balance));
        }

        string LastAlert => phone.Alerts.OfType<AlertArguments>().LastOrDefault()?.Message;

        // The result page also saves the receipt as a PNG in the phone's pictures (the user granted storage).
        [Fact]
        public void OwnAccountTransfer_DebitsTheOneAccount_CreditsTheOther_AndTheOverviewShowsIt()
        {
            Open("overview_menu_top_transfer");
            phone.Host.Grant("Storage");
            Pick("Savings 50,000.00 THB 123-1-00001-1");
            Pick("Current 120,000.00 THB 123-0-00001-2");
            Amount("1250");
            NextToConfirm("TransferConfirmPage");
            phone.Tap("ConfirmButton");
            Wait(() => phone.Top.GetType().Name == "TransferResultPage");

            Assert.Equal(48750m, Balance("1231000011"));
            Assert.Equal(121250m, Balance("1230000012"));
            Assert.Equal("Transfer from 1231000011", (string)Store.Account("1230000012")["Statement"].Last()["Description"]);
            Assert.Equal(1, (int)LastRecord["Type"]);
            Wait(() => phone.OnScreen(Phone.Res("TransferResources", "result_message_saved_receipt")), 30000);
            var receipt = System.IO.Directory.GetFiles(System.IO.Path.Combine(phone.Data, "sdcard", "Pictures", "SampleBank"), "receipt_*.png").Single();
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, System.IO.File.ReadAllBytes(receipt).Take(4));
            DoneShows("123-1-00001-1 48,750.00 THB");
        }

        [Fact]
        public void OtherBankTransfer_ChargesThatBanksFee_AfterTheSmsOtp()
        {
            Open("overview_menu_top_transfer");
            Pick("Current 120,000.00 THB 123-0-00001-2");
            phone.Tap("newtransfer_other");
            Wait(() => phone.OnScreen("BankEntry"));
            CloseErrors();
            phone.Tap("BankEntry");
            Pick("Bangkok Bank");
            phone.Type("payee_placeholder_enter_account_no", "2001234567");
            phone.Tap("NextYellowButton");
            Amount("5000");
            NextToConfirm("TransferConfirmPage");
            Assert.True(phone.OnScreen("PRASERT WONGSA") && phone.OnScreen("+25.00"), phone.Host.Screen.Render());

            ConfirmWithOtp();
            Assert.Equal("TransferResultPage", phone.Top.GetType().Name);
            Assert.Equal(120000m - 5000m - 25m, Balance("1230000012"));
            Assert.Equal(25m, (decimal)LastRecord["Fee"]);
            Assert.Equal("002", (string)LastRecord["ToBankCode"]);
            DoneShows("123-1-00001-1 50,000.00 THB");
        }

        [Fact]
        public void PromptPayTransfer_ToARegisteredMobile_CreditsTheAccountItIsRegisteredTo()
        {
            Open("overview_menu_top_transfer");
            Pick("Savings 50,000.00 THB 123-1-00001-1");
            phone.Tap("newtransfer_promptpay");
            Wait(() => phone.OnScreen("transfer_promptpay_input_transfer"));
            phone.Type("transfer_promptpay_input_transfer", "0822222222");
            phone.Tap("NextYellowButton");
            Wait(() => phone.OnScreen("082-222-2222"));
            Amount("200");
            NextToConfirm("TransferConfirmPage");
            ConfirmWithOtp();

            Assert.Equal("TransferResultPage", phone.Top.GetType().Name);
            Assert.Equal(49800m, Balance("1231000011"));
            Assert.Equal(25200m, Balance("1231000021"));
            Assert.Equal(78, (int)LastRecord["Type"]);
            DoneShows("123-1-00001-1 49,800.00 THB");
        }

        [Fact]
        public void TopUp_OfAMobileNumber_WithAnAmountOfTheOperatorsSteps()
        {
            Open("overview_menu_top_topup");
            Pick("Savings 50,000.00 THB 123-1-00001-1");
            Pick("Zeta Mobile Top-up");
            Wait(() => phone.Top.GetType().Name == "AddBillerPage");
            phone.Type("txtBillerRef1_new", "0899999999");
            phone.Tap("UserProfile_button_next");
            Wait(() => phone.Top.GetType().Name == "TransferPage" && phone.OnScreen("button: 300") && phone.OnScreen("[NextButton]"));
            phone.Host.RunUntilIdle();   // the biller's step is done (it clears the amount) before one is picked
            Pick("300");
            Wait(() => phone.OnScreen("300.00 THB") && NextEnabled());
            NextToConfirm("PaymentConfirmPage");
            ConfirmWithOtp();

            Assert.Equal("TransferResultPage", phone.Top.GetType().Name);
            Assert.Equal(49700m, Balance("1231000011"));
            Assert.Equal("0899999999", (string)LastRecord["Ref1"]);
            Assert.Equal(300m, (decimal)Store.Find("billers", "BillerID", "201")["Collected"]);
            DoneShows("123-1-00001-1 49,700.00 THB");
        }

        // A bill above the daily bill payment limit is refused with the limit's message; one within it is paid.
        [Fact]
        public void BillPayment_WithTypedReferences_PaysTheBillAndItsFee()
        {
            Open("overview_menu_top_paybills");
            Wait(() => phone.OnScreen("123-1-00001-1"));
            CloseErrors();
            Pick("Savings 50,000.00 THB 123-1-00001-1");
            phone.Tap("payment_action_add_a_new_biller");
            Pick("Utilities");
            Pick("Metropolitan Electricity 900-1-00010-1");
            phone.Type("txtBillerRef1_new", "0123456789");
            phone.Type("txtBillerRef2_new", "2612001");
            phone.Tap("UserProfile_button_next");
            Wait(() => phone.Top.GetType().Name == "TransferPage");
            Amount("31000");   // above customer 1's daily bill payment limit
            NextToConfirm("PaymentConfirmPage");
            Assert.Equal("The amount is above your daily bill payment limit of 30,000.00. Change the limit?", LastAlert);
            phone.Tap(Phone.Res("StringResources", "button_Cancel"));
            Back();
            foreach (int _ in Enumerable.Range(0, 5))
                phone.Host.Tap("NumPad.ButtonDelete");
            Amount("1250.5");
            NextToConfirm("PaymentConfirmPage");
            Assert.True(phone.OnScreen("+10.00"), phone.Host.Screen.Render());
            ConfirmWithOtp();

            Assert.Equal("TransferResultPage", phone.Top.GetType().Name);
            Assert.Equal(50000m - 1250.50m - 10m, Balance("1231000011"));
            Assert.Equal("101", (string)LastRecord["BillerCode"]);
            DoneShows("123-1-00001-1 48,739.50 THB");
        }

        [Fact]
        public void CardlessWithdrawal_HoldsTheAmount_SendsTheCodeBySms_AndShowsTheReference()
        {
            Open("grid_menu_9");
            Wait(() => phone.OnScreen("123-1-00001-1"));
            CloseErrors();
            Pick("Savings 50,000.00 THB 123-1-00001-1");
            Pick("2,000");
            NextToConfirm("TransferConfirmPage");
            phone.Tap("ConfirmButton");
            Wait(() => phone.Top.GetType().Name == "MobileAtATMResult");

            var held = (JObject)Store.List("cardlessWithdrawals").Single();
            Assert.True(phone.OnScreen((string)held["Reference"]));
            Assert.Contains(phone.Bank.Lines, l => l.Contains("cardless withdrawal code " + held["Code"]));
            Assert.Equal(48000m, Balance("1231000011"));
        }

        [Fact]
        public void OwnQrForAShop_TheShopsPosScansIt_AndTheCustomerConfirmsWithTheOtp()
        {
            Open("overview_menu_top_qrpay");
            phone.Tap("PaymentActionImage");
            Wait(() => phone.Top.GetType().Name == "TermandConditionsPage");
            phone.Tap("AgreeButton");
            Wait(() => phone.OnScreen("1231000011"));
            phone.Host.Tap("1231000011");   // the code's page counts down every second: the app never settles there
            Wait(() => phone.Top.GetType().Name == "BScanCQRGeneratePage" && phone.Top.FindByName<Image>("QRCView").Source != null);
            string token = (string)Store.List("bscancTokens").Single()["TokenID"];
            Assert.Equal(token, ReadQr(phone.Top.FindByName<Image>("QRCView")));

            using (var pos = new HttpClient())
                pos.GetStringAsync(Gateway.Gateway.Address + "MerchantPOS/ScanCustomerQR?token=" + token + "&billerid=010556000030100&amount=185&ref1=ORD-77").Wait();
            Wait(() => phone.Top.GetType().Name == "TransferPage" && phone.OnScreen("Baan Kafe") && phone.OnScreen("185.00 THB") && NextEnabled());
            phone.Tap("NextButton");
            Wait(() => phone.OnScreen("NumpadNewOTP.Button1"));
            Keys("NumpadNewOTP", phone.Otp());
            Wait(() => phone.Top.GetType().Name == "TransferResultPage");
            Assert.Equal(50000m - 185m, Balance("1231000011"));
            Assert.Equal(3, (int)Store.List("bscancTokens").Single()["PaymentStatus"]);
            DoneShows("123-1-00001-1 49,815.00 THB");
        }

        // A bill's barcode (|<tax id><suffix> CR <ref 1> CR <ref 2> CR <satang>) names the biller, the references and
        // the amount; one of a tax id that no biller has is refused with the bank's message, and the camera goes on.
        [Fact]
        public void BillPayment_ByTheBillsBarcode_PaysTheBarcodesAmount()
        {
            OpenBillScanner();
            phone.Host.Scan("|099999999999901\r11111\r22222\r10000");
            Wait(() => LastAlert != null);
            Assert.Equal("No biller has the tax id 0999999999999 and suffix 01.", LastAlert);
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));

            phone.Host.Scan("|099400016550101\r0123456789\r2612002\r98075");
            Wait(() => phone.Top.GetType().Name == "TransferPage" && phone.OnScreen("980.75 THB"));
            phone.Tap("NextButton");
            Wait(() => phone.Top.GetType().Name == "PaymentConfirmPage");
            ConfirmWithOtp();
            Assert.Equal(50000m - 980.75m - 10m, Balance("1231000011"));
            Assert.Equal("2612002", (string)LastRecord["Ref2"]);
            DoneShows("123-1-00001-1 49,009.25 THB");
        }

        // A barcode whose amount is not a number is refused as an invalid barcode, and the camera goes on.
        [Fact]
        public void BillPayment_ByABarcodeWhoseAmountIsNotANumber_IsRefused_AndTheNextScanIsRead()
        {
            OpenBillScanner();
            phone.Host.Scan("|099400016550101\r0123456789\r2612002\r980.75 THB");
            Wait(() => LastAlert == Phone.Res("TransferResources", "scanbill_invalid_barcode"));
            phone.Tap(Phone.Res("StringResources", "button_ok"));

            phone.Host.Scan("|099400016550101\r0123456789\r2612002\r98075");
            Wait(() => phone.Top.GetType().Name == "TransferPage" && phone.OnScreen("980.75 THB"));
        }

        // A shop's Thai QR (tag 30: its tax id and suffix, the order, the amount): a damaged one (its CRC does not
        // fit) is refused; the shop's is paid with the OTP, and so is one without an amount, for the amount typed.
        [Fact]
        public void ScanAShopsQr_PaysTheShop()
        {
            string qr = Gateway.Payments.MerchantQr("010556000030100", "ORD1001", 120m);
            Open("overview_menu_top_qrpay");
            Wait(() => phone.OnScreen("scanner: camera  [zxing]"));
            phone.Host.Scan(qr.Substring(0, qr.Length - 1) + (qr.EndsWith("0") ? "1" : "0"));
            Wait(() => LastAlert != null);
            Assert.Equal("This QR code is not a Thai QR payment code.", LastAlert);
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));

            phone.Host.Scan(qr);
            Wait(() => phone.Top.GetType().Name == "TransferPage" && phone.OnScreen("Baan Kafe") && phone.OnScreen("120.00 THB"));
            phone.Tap("NextButton");
            Wait(() => phone.OnScreen("NumpadNewOTP.Button1"));
            Keys("NumpadNewOTP", phone.Otp());
            Wait(() => phone.Top.GetType().Name == "TransferResultPage");
            Assert.Equal(49880m, Balance("1231000011"));
            Assert.Equal("ORD1001", (string)LastRecord["Ref1"]);
            DoneShows("123-1-00001-1 49,880.00 THB");

            phone.Tap("overview_menu_top_qrpay");
            Wait(() => phone.OnScreen("scanner: camera  [zxing]"));
            phone.Host.Scan(Gateway.Payments.MerchantQr("010556000030200", "ORD2001", null));
            Wait(() => phone.Top.GetType().Name == "TransferPage" && phone.OnScreen("010-556-0-0003020-0"));   // shop 302
            Amount("88");
            phone.Tap("NextButton");   // the amount, then the preview: the page asks the bank again
            Wait(() => phone.Top.FindByName<Button>("NextButton").Text == Phone.Res("StringResources", "button_CONFIRM") && NextEnabled());
            phone.Tap("NextButton");
            Wait(() => phone.OnScreen("NumpadNewOTP.Button1"));
            Keys("NumpadNewOTP", phone.Otp());
            Wait(() => phone.Top.GetType().Name == "TransferResultPage");
            Assert.Equal("302", (string)LastRecord["BillerCode"]);
            DoneShows("123-1-00001-1 49,792.00 THB");
        }

        // Customer 1's credit card paid from savings through the bank's card biller (the card's BillerCode, the card
        // number its reference): the card owes 5,000 less, on its balance and on its latest statement.
        [Fact]
        public void CreditCardPayment_FromSavings_LowersWhatTheCardOwes()
        {
            phone.SignIn();
            phone.Host.RunUntil(() => BrasaRex.SAL.PrinoMex.Current.CheckTermInsuranceInfo != null, 20000);
            phone.Tap("ShowAllButton");
            if (phone.Top.GetType().Name == "TermandConditionsNotShowAgainPage")
                phone.Tap("CloseNavigationBar.closeImage");
            Wait(() => phone.OnScreen("4784-4510-0000-0015"));
            phone.Tap("4784-4510-0000-0015");
            phone.Host.RunUntil(() => PopupNavigation.Instance.PopupStack.Any(), 3000);
            phone.CloseCoachmarks();
            phone.Tap("detail_quick_payment_zenvaro");
            Wait(() => phone.Top.GetType().Name == "PaymentSelectAmountPage");
            phone.Tap("enterAmount");
            Wait(() => phone.OnScreen("button_NEXT") && !phone.OnScreen("button_NEXT (disabled)"));
            phone.Tap("button_NEXT");
            Wait(() => phone.Top.GetType().Name == "TransferPage" && phone.OnScreen("Dalviro Bank Credit Card"));
            Amount("5000");
            NextToConfirm("PaymentConfirmPage");
            ConfirmWithOtp();

            Assert.Equal("TransferResultPage", phone.Top.GetType().Name);
            Assert.Equal(45000m, Balance("1231000011"));
            Assert.Equal(-18500m + 5000m, Balance("4784451000000015"));
            Assert.Equal(15000m - 5000m, (decimal)Store.List("creditCardBills")[0]["Total"]);
            Wait(() => phone.Host.Screen.Render().Contains("receipt_message_cannot_save_receipt"), 30000);
            phone.Tap(Phone.Res("StringResources", "button_ok"));
        }

        // The customer's own PromptPay QR to be paid: the image the page shows reads as the PromptPay QR of the id.
        [Fact]
        public void MyQr_ShowsThePromptPayQrOfTheCustomersId()
        {
            phone.SignIn("1000000002");
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                phone.Tap(Phone.Res("StringResources", "button_ok"));
            phone.Host.Grant("Camera");
            phone.Tap("overview_menu_top_qrpay");
            Wait(() => phone.Top.GetType().Name == "UniversalQRScanPage");
            phone.Tap("MyQRCodeActionImage");
            Wait(() => phone.Top.GetType().Name == "GenerateQRCPage" && phone.Top.FindByName<Image>("QRCView").Source != null && phone.OnScreen("MALEE SUKSAN"));

            Assert.Equal(Gateway.Payments.PromptPayQr("0822222222", null), ReadQr(phone.Top.FindByName<Image>("QRCView")));
        }

        // A bill alert that the bank pushes: tapped before the sign-in, it opens the bill once signed in; paid with
        // the OTP, the alert is paid, and pushed again it shows as paid.
        [Fact]
        public void BillAlert_Pushed_IsPaidOnceSignedIn()
        {
            phone.SignIn();
            phone.Start();
            var push = new System.Collections.Generic.Dictionary<string, string>
            {
                ["title"] = "Bill alert", ["body"] = "Metropolitan Electricity", ["noti-type"] = "26", ["blt-service"] = "{\"blt-rtpreferenceid\":\"BA26120001\"}"
            };
            phone.Host.Push(push);
            Wait(() => phone.Host.Notifications.Count > 0);
            phone.Host.TapNotification();
            phone.Host.RunUntilIdle();
            phone.Tap("LoginViaPINButton");
            Wait(() => phone.OnScreen("OTPBox1.numPad.Button1"));
            Keys("OTPBox1.numPad", "135790");
            Wait(() => phone.Top.GetType().Name == "TransferPage" && phone.OnScreen("1,250.50 THB"), 30000);
            phone.Tap("NextButton");
            Wait(() => phone.OnScreen("NumpadNewOTP.Button1"));
            Keys("NumpadNewOTP", phone.Otp());
            Wait(() => phone.Top.GetType().Name == "TransferResultPage");
            Assert.Equal(50000m - 1250.50m - 10m, Balance("1231000011"));
            Assert.Equal("Success", (string)Store.Find("billAlerts", "RTPReferenceID", "BA26120001")["Status"]);
            Wait(() => phone.Host.Screen.Render().Contains("receipt_message_cannot_save_receipt"), 30000);
            phone.Tap(Phone.Res("StringResources", "button_ok"));

            phone.Start();
            phone.Host.Push(push);
            Wait(() => phone.Host.Notifications.Count > 0);
            phone.Host.TapNotification();
            phone.Host.RunUntilIdle();
            phone.Tap("LoginViaPINButton");
            Wait(() => phone.OnScreen("OTPBox1.numPad.Button1"));
            Keys("OTPBox1.numPad", "135790");
            Wait(() => phone.Top.GetType().Name == "BillAlertDetailPage", 30000);
            Assert.True(phone.OnScreen("history_page_status_success"));
        }

        // The bank's checks on a transfer answer with their message, which the page shows; nothing moves.
        [Fact]
        public void Transfer_Refusals_UnregisteredPromptPay_AmountAboveTheBalance_WrongOtp()
        {
            Open("overview_menu_top_transfer");
            Pick("Savings 50,000.00 THB 123-1-00001-1");
            phone.Tap("newtransfer_promptpay");
            Wait(() => phone.OnScreen("transfer_promptpay_input_transfer"));
            phone.Type("transfer_promptpay_input_transfer", "0912345678");
            phone.Tap("NextYellowButton");
            Amount("100");
            NextToConfirm("TransferConfirmPage");
            Assert.Equal("PromptPay 0912345678 is not registered.", LastAlert);

            phone.Tap(Phone.Res("StringResources", "error_button_ok"));
            Back();
            Back();
            phone.Type("transfer_promptpay_input_transfer", "0822222222");
            phone.Tap("NextYellowButton");
            Amount("000");   // 100000 THB, more than the 50000 THB the account holds
            NextToConfirm("TransferConfirmPage");
            Assert.StartsWith("The amount and fee (100,000.00 THB) are more than the balance", LastAlert);

            phone.Tap(Phone.Res("StringResources", "error_button_ok"));
            Back();
            foreach (int _ in Enumerable.Range(0, 3))
                phone.Host.Tap("NumPad.ButtonDelete");
            NextToConfirm("TransferConfirmPage");
            ConfirmWithOtp("000000");
            Assert.Equal("The OTP is not correct.", LastAlert);
            Assert.Equal("ConfirmOTPNewPage", phone.Top.GetType().Name);
            Assert.Equal(50000m, Balance("1231000011"));
            Assert.Empty(Store.List("transactions"));
            phone.Tap(Phone.Res("StringResources", "error_button_ok"));
        }
    }
}
