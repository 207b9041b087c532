// Applying for a loan or a credit card (menu 8), from the real start through the bank's servers'
// stand-in: the Cash Plus loan from its product to the application the bank keeps, as far as this host goes.
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Launcher;
using BrasaRex.SAL;
using BrasaRex.Views.DigitalLending.IFin;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BrasaRex.Tests
{
    public class LendingTests : IDisposable
    {
        readonly Phone phone = new Phone().WithBank();

        public void Dispose() => phone.Dispose();

        void Until(string pageOrText) =>
            phone.Until(() => phone.Top.GetType().Name == pageOrText || phone.OnScreen(pageOrText));

        /// <summary>The app's own call, as its pages make it, waited for on the main loop.</summary>
        T Call<T>(Func<SyrorelConnection, Task<T>> call)
        {
            var task = call(PrinoMex.Current.Connection);
            phone.Host.RunUntil(() => task.IsCompleted, 20000);
            return task.Result;
        }

        /// <summary>The stand-in's routes, which a test swaps one of for the bank's slow or refusing answer.</summary>
        static System.Collections.Generic.IDictionary<(string, string), Func<Gateway.Call, object>> Routes =>
            (System.Collections.Generic.IDictionary<(string, string), Func<Gateway.Call, object>>)typeof(Gateway.Call).Assembly
                .GetType("BrasaRex.Gateway.Routes").GetField("Table", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);

        /// <summary>Signed in, from the menu's Personal loans to the Cash Plus loan's product page.</summary>
        void ToTheCashPlusProduct()
        {
            phone.SignIn();
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_8");
            Until("Cash Plus personal loan");
            phone.Tap("Cash Plus personal loan");
            Until("IFinProductDetailPage");
        }

        /// <summary>
        /// From the product through the calculator (held there while the income is empty), the loan asked for (lowered
        /// by the minus button), the PIN and the terms (one read, its waiting sign gone): the bank keeps the application
        /// with the loan, the consents and each step, and the app's list of applications offers it as the draft to go on with.
        /// </summary>
        [Fact]
        public void CashPlusLoan_FromTheProduct_IsStoredWithItsConsents_AnEmptyIncomeHeldOnTheCalculator()
        {
            ToTheCashPlusProduct();
            phone.Tap("btn_next");
            Until("IFinLoanCalculate1Page");

            phone.Host.Pick("PickerJobCatagory.ctrPicker", "พนักงานเอกชน");
            Assert.Throws<NotOnScreenException>(() => phone.Tap("NextButton"));   // the income is required
            Assert.Equal("IFinLoanCalculate1Page", phone.Top.GetType().Name);

            phone.Type("EntryIncome.txtBoxData", "40000");
            phone.Tap("NextButton");
            Until("ESignatureLoanCalculate2Page");
            phone.Tap("36");
            phone.Tap("(image) #2");   // the minus button: 1,000 less, not snapped back
            Assert.True(phone.OnScreen("199,000"));
            phone.Host.Scroll();   // the apply button waits until the page is scrolled to its end
            phone.Tap("ApplyButton");
            Until("ESignatureApplyLoanStepsPage");
            phone.Tap("NextButton");
            Until("OTPBox1.numPad.Button1");
            phone.Keys("OTPBox1.numPad.Button", "135790");
            Until("ESignatureTermPage");
            phone.Tap("Term1.TermIOS");
            Until("ESignatureReviewTermPage");
            phone.Tap("closeImage");
            Until("ESignatureTermPage");
            Assert.Empty(Phone.All(phone.Top).OfType<BrasaRex.Views.Custom.FullWaitingSign>());
            for (int i = 1; i <= 3; i++)
                phone.Tap("stack_TermCheck #" + i);
            phone.Tap("NextButton");

            JObject Stored() => phone.Bank.Bank.List("loanApplications").OfType<JObject>()
                .LastOrDefault(a => (string)a["CustomerID"] == "1000000001" && (string)a["CompanyCode"] == "IFIN");
            phone.Until(() => Stored()?["Consents"] != null);
            var application = Stored();
            Assert.Equal("Draft", (string)application["Status"]);
            Assert.Equal(199000m, (decimal)application["Amount"]);
            Assert.Equal(36, (int)application["Term"]);
            Assert.True((bool)application["Consents"]["esignatureTerm"]);
            Assert.Contains(application["Steps"], s => (string)s["Step"] == "PinConfirmed");

            var listed = Call(c => c.IFinListApplication(null));
            Assert.Equal(2, listed.flag);   // the draft to go on with
            Assert.Equal((string)application["AppID"], listed.ListApplication.Single().draftID);
        }

        /// <summary>
        /// The calculator's list of values slow to come from the bank: the app is not frozen meanwhile, the calculator
        /// is on screen under its waiting sign, and its occupations are there once the list is in.
        /// </summary>
        [Fact]
        public void CashPlusLoan_CalculatorWaitsForItsListOfValues_WithoutFreezingTheApp()
        {
            ToTheCashPlusProduct();
            var table = Routes;
            var route = table.Keys.Single(k => k.Item1.EndsWith("/ifinlistofvalue"));
            var values = table[route];
            var answer = new System.Threading.ManualResetEventSlim();
            table[route] = call => { answer.Wait(10000); return values(call); };
            try
            {
                phone.Host.Tap("btn_next");
                phone.Host.RunUntil(() => phone.Top.GetType().Name == "IFinLoanCalculate1Page", 5000);
                Assert.NotEmpty(Phone.All(phone.Top).OfType<BrasaRex.Views.Custom.FullWaitingSign>());
            }
            finally
            {
                answer.Set();
                table[route] = values;
            }
            phone.Until(() => !Phone.All(phone.Top).OfType<BrasaRex.Views.Custom.FullWaitingSign>().Any());
            phone.Host.Pick("PickerJobCatagory.ctrPicker", "พนักงานเอกชน");
        }

        /// <summary>
        /// The bank refusing the calculator's loan calculation: its error is shown on the main thread, over the calculator.
        /// </summary>
        [Fact]
        public void CashPlusLoan_CalculationTheBankRefuses_IsShownOnTheMainThread()
        {
            ToTheCashPlusProduct();
            phone.Tap("btn_next");
            Until("IFinLoanCalculate1Page");
            phone.Host.Pick("PickerJobCatagory.ctrPicker", "พนักงานเอกชน");
            phone.Type("EntryIncome.txtBoxData", "40000");
            var table = Routes;
            var route = table.Keys.Single(k => k.Item1.EndsWith("/ifinloancalculation"));
            var calculation = table[route];
            table[route] = call => throw new Gateway.BankError("M0702", "The loan cannot be calculated now.");
            var threads = new System.Collections.Generic.List<int>();
            Xamarin.Forms.MessagingCenter.Subscribe<Xamarin.Forms.Page, Xamarin.Forms.Internals.AlertArguments>(this, Xamarin.Forms.Page.AlertSignalName,
                (p, a) => threads.Add(Environment.CurrentManagedThreadId));
            try
            {
                phone.Tap("NextButton");
                phone.Until(() => threads.Any());
            }
            finally
            {
                table[route] = calculation;
                Xamarin.Forms.MessagingCenter.Unsubscribe<Xamarin.Forms.Page, Xamarin.Forms.Internals.AlertArguments>(this, Xamarin.Forms.Page.AlertSignalName);
            }
            Assert.All(threads, t => Assert.Equal(Environment.CurrentManagedThreadId, t));
            Assert.Equal("IFinLoanCalculate1Page", phone.Top.GetType().Name);
        }

        /// <summary>
        /// The Cash Plus loan on the product pages (Personal loans): held on the documents page while the account the
        /// loan is paid into is empty; its documents photographed, the form, the summary and the NCB consent given with
        /// its OTP: the bank keeps the application with its documents and consent, and the waiting page sends it.
        /// </summary>
        [Fact]
        public void CashPlusLoan_OnTheProductPages_IsSentWithItsNcbConsent_AnEmptyAccountHeldOnTheDocumentsPage()
        {
            phone.SignIn();
            phone.Host.Grant("Camera");
            phone.Host.Grant("Storage");
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_8");
            Until("Personal loans");
            phone.Tap("Personal loans");
            Until("DigitalLendingOfProductPage");
            phone.Tap("Cash Plus personal loan");
            Until("BtnSubmit");
            phone.Tap("BtnSubmit");
            Until("CheckboxTerm");
            phone.Tap("CheckboxTerm");
            phone.Tap("AgreeButton");
            Until("DigitalLendingOfRequestDocumentPage");
            phone.Tap("photo_document_status_1");
            phone.Tap("NextButton");   // the account the loan is paid into is required
            Until("accept");
            phone.Tap("accept");
            Assert.Equal("DigitalLendingOfRequestDocumentPage", phone.Top.GetType().Name);
            phone.Tap("photo_document_pay_method_1");
            phone.Host.Pick("picker_telnetroAccount.ctrPicker", "123-1-00001-1");
            foreach (var document in phone.Bank.Bank.List("loanDocuments").Take(2))
            {
                phone.Tap((string)document["NameTH"]);
                Until("TakePhotoBtn");
                phone.Tap("TakePhotoBtn");
                Until("SaveBtn");
                phone.Tap("SaveBtn");
                Until("DigitalLendingOfListPhotoPage");
                phone.Tap("NextButton");
                Until("DigitalLendingOfRequestDocumentPage");
            }
            phone.Tap("NextButton");
            Until("DigitalLendingOfRegisterDetailPage1");
            phone.Host.Pick("picker_education_degree.ctrPicker", "ปริญญาตรี");
            phone.Host.Pick("picker_status.ctrPicker", "โสด");
            phone.Tap("NextButton");
            Until("DigitalLendingOfRegisterDetailPage2");
            void Address()
            {
                phone.Type("entry_address_number.txtBoxData", "99/1");
                phone.Type("entry_address_road.txtBoxData", "Silom");
                phone.Host.Pick("picker_address_province.ctrPicker", "กรุงเทพมหานคร");
                phone.Host.Pick("picker_address_district.ctrPicker", "บางรัก");
                phone.Host.Pick("picker_address_canton.ctrPicker", "สุริยวงศ์");
                phone.Host.Pick("picker_address_postcode.ctrPicker", "10500");
            }
            Address();
            phone.Host.Pick("picker_address_status.ctrPicker", "บ้านตนเอง");
            phone.Tap("register_detail_free_title");
            phone.Type("entry_current_home_duration_time.txtBoxData", "5");
            phone.Type("entry_current_home_duration_month_time.txtBoxData", "0");
            phone.Tap("NextButton");
            Until("DigitalLendingOfRegisterDetailPage3");
            phone.Host.Pick("picker_current_work_job_type.ctrPicker", "พนักงานทั่วไป");
            phone.Host.Pick("picker_current_work_business_type.ctrPicker", "ค้าขาย");
            phone.Type("entry_current_work_place_name.txtBoxData", "Dalviro Trading");
            phone.Type("entry_current_work_position.txtBoxData", "Officer");
            phone.Type("entry_current_work_department.txtBoxData", "Sales");
            Address();
            phone.Type("entry_address_phone_number.txtBoxData", "021234567");
            phone.Type("entry_current_work_address_salary.txtBoxData", "40000");
            phone.Type("entry_current_work_address_other_income.txtBoxData", "0");
            phone.Type("entry_current_work_duration_work_time.txtBoxData", "6");
            phone.Type("entry_current_work_duration_month_work_time.txtBoxData", "0");
            phone.Type("entry_asset_value_of_real_estate.txtBoxData", "0");
            phone.Type("entry_asset_value_of_movable_property.txtBoxData", "0");
            phone.Tap("register_detail_document_location_current_address_title");
            phone.Tap("NextButton");
            Until("DigitalLendingOfRegisterDetailPage4");
            phone.Tap("register_detail_loan_information_credit_full_title");
            phone.Host.Pick("picker_duration_installment.ctrPicker", "36");
            phone.Tap("textbranchbangkok");
            phone.Tap("NextButton");
            Until("DigitalLendingOfRegisterDetailPage5");
            phone.Host.Pick("picker_reference_person_name_title.ctrPicker", "นาง");
            phone.Type("entry_reference_person_fullname.txtBoxData", "Somsri");
            phone.Type("entry_reference_person_surname.txtBoxData", "Jaidee");
            phone.Host.Pick("picker_reference_person_relative.ctrPicker", "พี่-น้อง");
            phone.Type("entry_reference_person_phone_number.txtBoxData", "0812345678");
            phone.Host.Pick("picker_person_accept_to_debt_name_title.ctrPicker", "นาย");
            phone.Type("entry_person_accept_to_debt_fullname.txtBoxData", "Somsak");
            phone.Type("entry_person_accept_to_debt_surname.txtBoxData", "Jaidee");
            phone.Host.Pick("picker_person_accept_to_debt_relative.ctrPicker", "พี่-น้อง");
            phone.Type("entry_person_accept_to_debt_phone_number.txtBoxData", "0898765432");
            phone.Tap("register_detail_person_accept_to_debt_address_current_title");
            phone.Tap("register_detail_accept_relative_dalviro_denied_title");
            phone.Tap("NextButton");
            Until("DigitalLendingOfRegisterDetailConfirmPage");
            phone.Tap("BtnCheckBox1");
            phone.Tap("AgreeButton");
            Until("AgreeButtonswap");
            Until("accept");
            phone.Tap("accept");
            phone.Tap("AgreeButtonswap");
            Until("NumpadNewOTP.Button1");
            phone.Keys("NumpadNewOTP.Button", phone.Otp());

            JObject Stored() => phone.Bank.Bank.List("loanApplications").OfType<JObject>()
                .LastOrDefault(a => (string)a["CustomerID"] == "1000000001" && (int?)a["ProductId"] == 101);
            phone.Until(() => Stored()?["NcbConsent"] != null, 40000);
            Until("DigitalLendingOfWaitingPage");
            var application = Stored();
            Assert.True((bool)application["NcbConsent"]["Accepted"]);
            Assert.Equal(new[] { "PLOAN01", "PLOAN02" }, application["Documents"].Select(d => (string)d["DocCode"]).Take(2));
            phone.Until(() => (string)Stored()["Status"] == "Submitted", 40000);
            Assert.Equal("Submitted", (string)Stored()["Status"]);
            // The person accepting the debt at the applicant's address gets the home address (01), not the office's (02).
            var debtor = Stored()["Form"]["Personal"].First(p => (string)p["PersonalType"] == "T");
            Assert.Equal("01", (string)debtor["Address"].Single()["AddressType"]);
        }

        /// <summary>
        /// A loan draft kept on the phone with its photographed documents: picking the loan on the product pages brings
        /// the draft's documents back.
        /// </summary>
        [Fact]
        public void CashPlusLoan_OnTheProductPages_BringsBackTheDraftsDocuments()
        {
            phone.SignIn();
            var draft = IFinSaveDraftModel.Instance;
            draft.IFinDetailsModel.TakePhotoDocList.RequestDocumentMapIdList = new System.Collections.Generic.List<int> { 7 };
            string json = IFinHelper.IFinSerialize(draft);
            new IFinDataAccess().ConnectDBSaveItem(new IFinModel.IFinDraftDatabase
                { DraftID = "D1", SaveData = json, LastSavePoint = 3, SaveDraftDate = DateTime.Now, Code = IFinHelper.IFinCalculateChecksum(json) });
            draft.IFinDetailsModel.TakePhotoDocList = new Car4CashDetailModelTakePhotoDocList();
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_8");
            Until("Personal loans");
            phone.Tap("Personal loans");
            Until("DigitalLendingOfProductPage");
            phone.Tap("Cash Plus personal loan");
            Until("BtnSubmit");
            Assert.Equal(new[] { 7 }, IFinDraftModel.Current.TakePhotoDocList.RequestDocumentMapIdList);
        }

        /// <summary>
        /// A card from the product: the documents photographed (the camera's picture), the form (held on the address
        /// page while its status is empty), the summary with the credit scoring consent, the NCB consent given with its
        /// OTP: the card company has the application with its documents and consents, and the app lists it among the
        /// applications.
        /// </summary>
        [Fact]
        public void CreditCard_FromTheProduct_IsSentWithItsNcbConsent_AnEmptyAddressStatusHeldOnItsPage()
        {
            phone.SignIn();
            phone.Host.Grant("Camera");
            phone.Host.Grant("Storage");
            phone.Tap("grid_menu_all");
            phone.CloseCoachmarks();
            phone.Tap("grid_menu_8");
            Until("Credit cards");
            phone.Tap("Credit cards");
            Until("DigitalLendingPage");
            phone.Tap("digital_lending_for_creditcard_product");
            Until("DigitalLendingOfCompanyGroupPage");
            phone.Tap("Credit cards");
            Until("Cashback card");
            phone.Tap("Cashback card");
            Until("BtnSubmit");
            phone.Tap("BtnSubmit");
            Until("CheckboxTerm");
            phone.Tap("CheckboxTerm");
            phone.Tap("AgreeButton");
            Until("DigitalLendingOfCreditCardRequestDocumentPage");
            foreach (var document in phone.Bank.Bank.List("cardDocuments").Where(d => (int)d["DocMapId"] <= 2))
            {
                phone.Tap((string)document["NameTH"]);
                Until("TakePhotoBtn");
                phone.Tap("TakePhotoBtn");
                Until("SaveBtn");
                phone.Tap("SaveBtn");
                Until("DigitalLendingOfListPhotoPage");
                phone.Tap("NextButton");
                Until("DigitalLendingOfCreditCardRequestDocumentPage");
            }
            phone.Tap("NextButton");
            Until("DigitalLendingOfCreditCardRegisterDetailPage1_New");
            phone.Tap("StatusGenderMaleLabel");
            phone.Tap("StatusSingleLabel");
            phone.Tap("NextButton");
            Until("DigitalLendingOfCreditCardRegisterDetailPage2");
            phone.Tap("registerdetail_page2_according_house_registration");
            phone.Tap("NextButton");   // the address status is required
            Until("registerdetail_page2_current_address_status_thaionly");
            phone.Tap("accept_thaionly");
            Assert.Equal("DigitalLendingOfCreditCardRegisterDetailPage2", phone.Top.GetType().Name);
            phone.Host.Pick("PickerAddressStatus.ctrPicker", "บ้านตนเอง");
            phone.Type("EntryCurrentAddressDurationYearTime.txtBoxData", "5");
            phone.Tap("NextButton");
            Until("DigitalLendingOfCreditCardRegisterDetailPage3");
            phone.Type("EntryWorkPhoneNumber.txtBoxData", "021234567");
            phone.Host.Pick("PickerSinceTime.ctrPicker", "09:00");
            phone.Host.Pick("PickerToTime.ctrPicker", "18:00");
            phone.Host.Pick("PickerWorkType.ctrPicker", "พนักงานบริษัท");
            phone.Host.Pick("PickerBuisnessType.ctrPicker", "ค้าขาย");
            phone.Host.Pick("PickerWorkPosition.ctrPicker", "พนักงาน");
            phone.Type("EntryDepartment.txtBoxData", "Sales");
            phone.Type("EntryCurrentWorkDurationYearTime.txtBoxData", "6");
            phone.Type("EntryCurrentWorkSalary.txtBoxData", "40000");
            phone.Host.Pick("PickerCurrentWorkOtherSource.ctrPicker", "ไม่มี");
            phone.Tap("registerdetail_page3_address_doc_sent_current");
            phone.Tap("NextButton");
            Until("DigitalLendingOfCreditCardRegisterDetailConfirmPage");
            phone.Tap("BtnCheckBox2");
            phone.Tap("BtnCheckBox3");   // the credit scoring consent
            phone.Tap("AgreeButton");
            Until("accept_thaionly");
            phone.Tap("accept_thaionly");
            Until("agree_thaionly");
            phone.Tap("agree_thaionly");
            Until("NumpadNewOTP.Button1");
            phone.Keys("NumpadNewOTP.Button", phone.Otp());

            JObject Stored() => phone.Bank.Bank.List("loanApplications").OfType<JObject>()
                .LastOrDefault(a => (string)a["CustomerID"] == "1000000001" && (string)a["CompanyCode"] == "ZENVARO");
            phone.Until(() => (string)Stored()?["Status"] == "Submitted", 40000);
            var application = Stored();
            Assert.Equal(202, (int)application["ProductId"]);
            Assert.True((bool)application["NcbConsent"]["Accepted"]);
            Assert.Equal(new[] { "ID", "SAL" }, application["Documents"].Select(d => (string)d["DocCode"]).Take(2));
            Assert.Contains(application["Documents"], d => (string)d["DocCode"] == "CSC|3 Credit Scoring");   // kept as what it is
            Assert.Equal("NEW", (string)application["CompanyStatus"]);   // the income the card asks for

            var listed = Call(c => c.ListUserApplication(null));
            Assert.Contains(listed.Application, a => a.DGLAppId == (string)application["AppID"]);
        }
    }
}
