/*
 * Fetches biller records and biller category lists for the payment flow, answering from in-memory
 * samples when PrinoMex.Current.Mode is "sim" and otherwise sending a named service request to
 * URL_PAYMENT_SERVICE. Every live call has the same shape: a dictionary of form values whose
 * "servicename" entry picks the operation, SendRequestAsync, then DeserializeObject into the DTO;
 * any exception is passed to CreateResultFromException and that result is returned instead of
 * being thrown. GetBillerMKPByBillerCode has no simulation branch. The sample billers of
 * GetBillerByBillerCode also feed ListBiller and, through it, ListBillerByCategory.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using SkiaSharp;
using ModernHttpClient;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Pages;
using BrasaRex.DTO;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region "Payment service"
        /// <summary>
        /// Looks a biller up by its code alone, with no account or sub-account.
        /// </summary>
        public Task<BillerEntity> GetBillerByBillerCode(string billerId)
        {
            // Passes null for both account values, so the live request carries null "accno" and
            // "subaccno" entries rather than empty strings.
            return GetBillerByBillerCode(billerId, null, null);
        }

        /// <summary>
        /// Resolves one biller either from the hard-coded samples below (simulation) or from the
        /// "getbillerbybillercode" service; accNo and subaccno only reach the live request and play
        /// no part in choosing a sample.
        /// </summary>
        public async Task<BillerEntity> GetBillerByBillerCode(string billerId, string accNo, string subaccno)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Every simulated lookup waits half a second first, so callers that loop over
                // samples, such as ListBiller, add this delay once per code.
                await Task.Delay(500);
                
                // Sample codes are matched by exact, case-sensitive string equality; a code with
                // extra spaces or leading zeros falls through to the default record at the end.
                if (billerId == "1001")
                {
                    BillerEntity b = new BillerEntity();
                    b.BillerID = "1001";
                    b.BillerName = "AIS 3G One-2-Call";
                    b.NameEN = "AIS 3G One-2-Call";
                    b.NameTH = "เอไอเอส 3G วัน-ทู-คอล";
                    b.BillerCateE = "Mobile Topup & Other";
                    b.BillerCateT = "เติมเงินมือถือ เติมเงินอื่นๆ";
			        b.BillerCode = "00001";
			        b.AccountNo = "1112223331";
			        b.Ref1Thai  = @"หมายเลขโทรศัพท์มือถือ";
			        b.Ref1Eng  = @"Mobile No.";
			        b.Ref1ValidateType = 1;
			        b.Ref1MinLength = 10;
			        b.Ref1MaxLength = 10;
			        b.Ref1AllowChar = "01";
			        b.IsEditAmount = false;
			        b.ImgPath = "https://www.bank.example/resource/cmsimage/biller/20160831_171021399.jpg";
			        b.PaymentType = "111";
		            b.AmtType = 2;
		            // AmtStep holds six amounts separated by semicolons, and AmtType is set to 2
		            // alongside it; the same pair is repeated on the two samples after this one.
		            b.AmtStep = "100;200;300;400;500;1000";
                    return b;
                }
                else if (billerId == "1002")
                {
                    BillerEntity b = new BillerEntity();
                    b.BillerID = "1002";
                    b.BillerName = "Happy";
                    b.NameEN = "Happy";
                    b.NameTH = "แฮปปี้ [Happy]";
                    b.BillerCateE = "Mobile Topup & Other";
                    b.BillerCateT = "เติมเงินมือถือ เติมเงินอื่นๆ";
                    b.BillerCode = "00001";
                    b.AccountNo = "1112223332";
			        b.Ref1Thai  = @"หมายเลขโทรศัพท์มือถือ";
			        b.Ref1Eng  = @"Mobile No.";
			        b.Ref1ValidateType = 1;
			        b.Ref1MinLength = 10;
			        b.Ref1MaxLength = 10;
			        b.Ref1AllowChar = "01";
			        b.IsEditAmount = false;
			        b.ImgPath = "https://www.bank.example/resource/cmsimage/biller/Logo_dtac_happy.jpg";
			        b.PaymentType = "111";
		            b.AmtType = 2;
		            b.AmtStep = "100;200;300;400;500;1000";
                    return b;
                }
                else if (billerId == "1003")
                {
                    // This sample sets only the labels for Ref1, leaving the validate type, length
                    // limits and allowed characters at their defaults, unlike the two samples
                    // above.
                    BillerEntity b = new BillerEntity();
                    b.BillerID = "1003";
                    b.BillerName = "Easy Pass";
                    b.NameEN = "Easy Pass";
                    b.NameTH = "เติมเงิน Easy Pass";
                    b.BillerCateE = "Mobile Topup & Other";
                    b.BillerCateT = "เติมเงินมือถือ เติมเงินอื่นๆ";
                    b.BillerCode = "00001";
                    b.AccountNo = "1112223332";
			        b.Ref1Thai  = @"หมายเลขอ้างอิง";
			        b.Ref1Eng  = @"Reference No.";
			        b.IsEditAmount = false;
			        b.ImgPath = "https://www.bank.example/resource/cmsimage/biller/20151105_153601809.jpg";
			        b.PaymentType = "111";
		            b.AmtType = 2;
		            b.AmtStep = "100;200;300;400;500;1000";
                    return b;
                }
                else if (billerId == "101")
                {
                    // Sets PaymentTemplate to 3 and PaymentType to "100", with an empty ImgPath;
                    // the default branch at the end builds an equivalent record.
                    BillerEntity b = new BillerEntity();
                    b.BillerID = "101";
                    b.BillerName = "Provincial Electricity";
                    b.NameEN = "Provincial Electricity";
                    b.NameTH = "การไฟฟ้าส่วนภูมิภาค";
                    b.BillerCode = "00001";
                    b.AccountNo = "1112223331";
                    b.Ref1Thai = @"เลขที่บัญชี";
                    b.Ref1Eng = @"Account No.";
                    b.IsEditAmount = false;
                    b.ImgPath = "";
                    b.PaymentType = "100";
                    b.PaymentTemplate = 3;
                    return b;
                }
                else if (billerId == "102")
                {
                    // This sample is the only one filling all three reference labels, and it sets
                    // no PaymentType, PaymentTemplate or IsEditAmount, so those stay at their
                    // defaults.
                    BillerEntity b = new BillerEntity();
                    b.BillerID = "102";
                    b.BillerName = "Test Biller";
                    b.NameEN = "Test Biller";
                    b.NameTH = "ทดสอบ Biller";
                    b.BillerCode = "00002";
                    b.AccountNo = "1112223332";
                    b.Ref1Thai = @"เลขที่บัญชี";
                    b.Ref1Eng = @"Account No.";
                    b.Ref2Thai = @"เลขอ้างอิง";
                    b.Ref2Eng = @"Ref No.";
                    b.Ref3Thai = @"รหัสสมาชิก";
                    b.Ref3Eng = @"Member No.";
                    b.ImgPath = "";
                    return b;
                }
                else if (billerId == "148" || billerId == "09002")
                {
                    //Biller CreditCard
                    return DeserializeObject<BillerEntity>(@"{""BillerID"":""148"",""BillerCateE"":null,""BillerCateT"":null,""OID"":14488,""MerchantId"":""09002"",""BillerCode"":""09002"",""BinNumber"":null,""StoreId"":91,""CreationTime"":null,""Status"":1,""Deleted"":0,""LastModTime"":null,""NameEN"":""AEON Credit Card"",""NameTH"":""บัตรเครดิต AEON"",""AccountNo"":""0010118848"",""Address"":"""",""Phone"":"""",""CorporateName"":""AEON"",""CommFee"":""-79228162514264337593543950335"",""TranFee"":""-79228162514264337593543950335"",""PaymentType"":""000"",""Ref1Thai"":""หมายเลขบัตรเครดิต"",""Ref1Eng"":""Credit Card Number"",""Ref2Thai"":""วิธีการชำระ"",""Ref2Eng"":""Payment Method"",""ImgPath"":null,""LogoPath"":null,""LogoAlign"":0,""TDescription1"":"""",""TDescription2"":"""",""TDescription3"":"""",""TDescription4"":"""",""TDescription5"":"""",""TDescription6"":"""",""EDescription1"":"""",""EDescription2"":"""",""EDescription3"":"""",""EDescription4"":"""",""EDescription5"":"""",""EDescription6"":"""",""TInfo"":null,""EInfo"":null,""OrderNo"":-2147483648,""MobileFlag"":0,""UpdateBy"":""0000123456"",""UpdateDate"":""2017-02-28T17:44:06.437"",""BillerName"":null,""BillerNickName"":null,""Ref1"":null,""Ref2"":null,""Ref3"":null,""Ref4"":null,""Ref5"":null,""Amount"":null,""IsOtherInfo"":null,""CustAmount"":null,""CustRef1"":null,""CustRef2"":null,""IsEditAmount"":null,""GoToBillPaymentFlow"":null,""ErrorCode"":null,""ErrorMessage"":null,""Ref3Thai"":"""",""Ref3Eng"":"""",""Ref1SelectionList"":"""",""Ref2SelectionList"":""ชำระขั้นต่ำ|Minimum Amount|0;ชำระเต็มจำนวน|Total Amount|1;"",""Ref3SelectionList"":"""",""SpFLDConfirmTH1"":"""",""SpFLDConfirmTH2"":"""",""SpFLDConfirmTH3"":"""",""SpFLDConfirmTH4"":"""",""SpFLDConfirmTH5"":"""",""SpFLDConfirmTH6"":"""",""SpFLDConfirmEN1"":"""",""SpFLDConfirmEN2"":"""",""SpFLDConfirmEN3"":"""",""SpFLDConfirmEN4"":"""",""SpFLDConfirmEN5"":"""",""SpFLDConfirmEN6"":"""",""SpFLDCompleteTH1"":"""",""SpFLDCompleteTH2"":"""",""SpFLDCompleteTH3"":"""",""SpFLDCompleteTH4"":"""",""SpFLDCompleteTH5"":"""",""SpFLDCompleteTH6"":"""",""SpFLDCompleteEN1"":"""",""SpFLDCompleteEN2"":"""",""SpFLDCompleteEN3"":"""",""SpFLDCompleteEN4"":"""",""SpFLDCompleteEN5"":"""",""SpFLDCompleteEN6"":"""",""IsQUAVARIA"":false,""Ref1ValidateType"":null,""Ref1MinLength"":null,""Ref1MaxLength"":null,""Ref1AllowChar"":"""",""Ref1UseMobileFormat"":null,""Ref2InputType"":1,""Ref2ValidateType"":2,""Ref2MinLength"":null,""Ref2MaxLength"":null,""Ref2AllowChar"":"""",""Ref2UseMobileFormat"":null,""Ref3InputType"":3,""Ref3ValidateType"":null,""Ref3MinLength"":null,""Ref3MaxLength"":null,""Ref3AllowChar"":"""",""Ref3UseMobileFormat"":null,""AmtType"":1,""AmtStep"":"""",""AmtMin"":null,""AmtMax"":null,""AmtEditTable"":false,""PaymentTemplate"":1,""AutoDebitCode"":""0000000015"",""BillerCateId"":18}");
                }
                else
                {
                    // Reached for any code not matched above, including the codes "148" and
                    // "09002", which both return the same credit-card record parsed from inline
                    // JSON. The fallback's BillerID is "101" whatever was asked for, so a caller
                    // comparing the returned ID with the requested one will see a mismatch; for
                    // example, asking for "999" yields BillerID "101".
                    return new BillerEntity()
                    {
                        BillerID = "101",
                        BillerName = "Provincial Electricity",
                        BillerCode = "00001",
                        NameEN = "Provincial Electricity",
                        NameTH = "การไฟฟ้าส่วนภูมิภาค",
                        AccountNo = "1112223331",
                        Ref1Thai = @"เลขที่บัญชี",
                        Ref1Eng = @"Account No.",
                        Amount = null,
                        ImgPath = "",
                        PaymentType = "100",
                        PaymentTemplate = 3
                    };
                }
            }
            // The live path runs only when the mode is not "sim", since each simulated branch
            // returns before this point.
            try
            {
                IDictionary<string, string> values = new Dictionary<string, string>();
                values.Add("servicename", "getbillerbybillercode");
                values.Add("billercode", billerId);
                values.Add("accno", accNo);
                values.Add("subaccno", subaccno);
                // The request goes through SendRequestAsync with both flags set to true, as in
                // every other live call of this class; the raw string it returns is parsed as a
                // single BillerEntity.
                string r = await SendRequestAsync(URL_PAYMENT_SERVICE, values, true, true);
                return DeserializeObject<BillerEntity>(r);
            }
            catch (Exception Exc)
            {
                // A failure in sending or in parsing lands here, and the method still completes
                // with whatever BillerEntity CreateResultFromException builds, so callers must
                // inspect the result rather than catch.
                var r = await CreateResultFromException<BillerEntity>(Exc, false);
                return r;
            }
        }

        /// <summary>
        /// Differs from GetBillerByBillerCode only in the "getbillermkpbybillercode" service name
        /// and in having no simulation branch, so it reaches the service even in "sim" mode.
        /// </summary>
        public async Task<BillerEntity> GetBillerMKPByBillerCode(string billerId, string accNo = null, string subaccno = null)
        {

            try
            {
                IDictionary<string, string> values = new Dictionary<string, string>();
                values.Add("servicename", "getbillermkpbybillercode");
                values.Add("billercode", billerId);
                values.Add("accno", accNo);
                values.Add("subaccno", subaccno);
                string r = await SendRequestAsync(URL_PAYMENT_SERVICE, values, true, true);
                return DeserializeObject<BillerEntity>(r);
            }
            catch (Exception Exc)
            {
                var r = await CreateResultFromException<BillerEntity>(Exc, false);
                return r;
            }
        }

        /// <summary>
        /// Looks a biller up from barcode fields; amount is sent as the caller's string, with no
        /// parsing or validation here.
        /// </summary>
        public async Task<BillerEntity> GetBillerByBarCode(string taxId, string suffix, string ref1, string ref2, string amount)
        {
            // Used only in simulation, where it becomes CustAmount of the sample; the live path
            // ignores it.
            int custAmount = 1500;

            // In simulation every barcode gives the same electricity sample with CustRef1 and
            // CustAmount preset, whatever the five arguments hold.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                return new BillerEntity()
                {
                    BillerID = "101",
                    BillerName = "Provincial Electricity",
                    NameEN = "Provincial Electricity",
                    NameTH = "การไฟฟ้าส่วนภูมิภาค",
                    BillerCode = "00001",
                    AccountNo = "1112223331",
                    Ref1Thai = @"เลขที่บัญชี",
                    Ref1Eng = @"Account No.",
                    CustRef1 = "1112223334",
                    CustAmount = custAmount,
                    IsEditAmount = false,
                    ImgPath = "",
                    PaymentType = "100",
                    PaymentTemplate = 3
                };
            }

            try
            {
                IDictionary<string, string> values = new Dictionary<string, string>();
                values.Add("servicename", "getbillerbybarcode");
                values.Add("taxId", taxId);
                values.Add("suffix", suffix);
                values.Add("ref1", ref1);
                values.Add("ref2", ref2);
                values.Add("amount", amount);
                // The five barcode arguments are added as given, so a null one is sent as a null
                // value; ListBiller, by contrast, replaces nulls with empty strings.
                string r = await SendRequestAsync(URL_PAYMENT_SERVICE, values, true, true);
                return DeserializeObject<BillerEntity>(r);
            }
            catch (Exception Exc)
            {
                var r = await CreateResultFromException<BillerEntity>(Exc, false);
                return r;
            }
        }

        /// <summary>
        /// ListBillerCategory and ListBillerCategoryAll return the same two simulated categories
        /// and differ only in the service name they send live.
        /// </summary>
        public async Task<BillerCategoryList> ListBillerCategory()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                BillerCategoryList r = new BillerCategoryList();
                r.BillerCategory = new List<BillerCategoryEntity>();
                r.BillerCategory.Add(new BillerCategoryEntity()
                {
                    BillerCateEN = "Mobile Topup & Other",
                    BillerCateTH = "เติมเงินมือถือ เติมเงินอื่นๆ",
                });
                // The second sample category has an empty English name but the same Thai name as
                // the first, so screens built on these samples get two entries.
                r.BillerCategory.Add(new BillerCategoryEntity()
                {
                    BillerCateEN = "",
                    BillerCateTH = "เติมเงินมือถือ เติมเงินอื่นๆ",
                });
                return r;
            }
            // Unlike the biller lookups, this request sends "servicename" alone, with no account
            // values.
            try
            {
                IDictionary<string, string> values = new Dictionary<string, string>();
                values.Add("servicename", "listbillercategory");
                string r = await SendRequestAsync(URL_PAYMENT_SERVICE, values, true, true);
                return DeserializeObject<BillerCategoryList>(r);
            }
            catch (Exception Exc)
            {
                var r = await CreateResultFromException<BillerCategoryList>(Exc, false);
                return r;
            }
        }

        /// <summary>
        /// Mirrors ListBillerCategory step by step; only the "listbillercategoryall" service name
        /// differs.
        /// </summary>
        public async Task<BillerCategoryList> ListBillerCategoryAll()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                BillerCategoryList r = new BillerCategoryList();
                r.BillerCategory = new List<BillerCategoryEntity>();
                r.BillerCategory.Add(new BillerCategoryEntity()
                {
                    BillerCateEN = "Mobile Topup & Other",
                    BillerCateTH = "เติมเงินมือถือ เติมเงินอื่นๆ",
                });
                r.BillerCategory.Add(new BillerCategoryEntity()
                {
                    BillerCateEN = "",
                    BillerCateTH = "เติมเงินมือถือ เติมเงินอื่นๆ",
                });
                return r;
            }
            try
            {
                IDictionary<string, string> values = new Dictionary<string, string>();
                // The only difference from ListBillerCategory's live request is this service name.
                values.Add("servicename", "listbillercategoryall");
                string r = await SendRequestAsync(URL_PAYMENT_SERVICE, values, true, true);
                return DeserializeObject<BillerCategoryList>(r);
            }
            catch (Exception Exc)
            {
                var r = await CreateResultFromException<BillerCategoryList>(Exc, false);
                return r;
            }
        }

        /// <summary>
        /// Lists billers found by name (billerName) or, with no name, those of a category
        /// (billerCateE) that the account can pay. Simulation answers with the sample billers of
        /// GetBillerByBillerCode, narrowed to the names that contain billerName when one is given.
        /// </summary>
        public async Task<BillerList> ListBiller(string billerName, string billerCateE = null, string accNo = null, string subAccNo = null)
        {
            // Simulation filters by name only; billerCateE is not consulted, so a category call
            // gets every sample whose names match.
            if (PrinoMex.Current.Mode == "sim")
            {
                var simList = new BillerList();
                // Builds the list by calling GetBillerByBillerCode for each sample code in turn,
                // which costs six half-second delays, about three seconds, and "148" yields the
                // record parsed from inline JSON.
                foreach (var id in new[] { "1001", "1002", "1003", "101", "102", "148" })
                {
                    var biller = await GetBillerByBillerCode(id, accNo, subAccNo);
                    // An empty or null billerName keeps every sample; otherwise a case-insensitive
                    // ordinal substring test on either name decides. For example, "pass" matches
                    // "Easy Pass" in NameEN, and "Happy" matches both names of the 1002 sample;
                    // the ?? "" guards keep a null name from throwing.
                    if (biller != null && (string.IsNullOrEmpty(billerName)
                        || (biller.NameEN ?? "").IndexOf(billerName, StringComparison.OrdinalIgnoreCase) >= 0
                        || (biller.NameTH ?? "").IndexOf(billerName, StringComparison.OrdinalIgnoreCase) >= 0))
                    {
                        simList.Biller.Add(biller);
                    }
                }
                return simList;
            }

            try
            {
                IDictionary<string, string> values = new Dictionary<string, string>();
                values.Add("servicename", "listbiller");
                // Null arguments are sent as empty strings, so the service always receives all
                // four keys with a non-null value.
                values.Add("billername", billerName ?? "");
                values.Add("billercate", billerCateE ?? "");
                values.Add("accno", accNo ?? "");
                values.Add("subaccno", subAccNo ?? "");
                string r = await SendRequestAsync(URL_PAYMENT_SERVICE, values, true, true);
                return DeserializeObject<BillerList>(r);
            }
            catch (Exception Exc)
            {
                // Returns the CreateResultFromException result directly, the same outcome as the
                // other methods' two-step form.
                return await CreateResultFromException<BillerList>(Exc, false);
            }
        }

        /// <summary>
        /// Lists billers of one category for an account; in simulation it simply reuses ListBiller.
        /// </summary>
        public async Task<BillerList> ListBillerByCategory(string billerCateE, string accNo, string subAccNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Passing null as the name turns ListBiller's name filter off, so simulation
                // returns all six samples regardless of billerCateE.
                return await ListBiller(null, billerCateE, accNo, subAccNo);
            }

            try
            {
                IDictionary<string, string> values = new Dictionary<string, string>();
                values.Add("servicename", "listbillerbycategory");
                // Unlike ListBiller, these three values are added as given, so nulls are sent as
                // null rather than as empty strings.
                values.Add("billercate", billerCateE);
                values.Add("accno", accNo);
                values.Add("subaccno", subAccNo);
                string r = await SendRequestAsync(URL_PAYMENT_SERVICE, values, true, true);
                return DeserializeObject<BillerList>(r);
            }
            catch (Exception Exc)
            {
                var r = await CreateResultFromException<BillerList>(Exc, false);
                return r;
            }
        }        
        #endregion
    }
}
