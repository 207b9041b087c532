/*
 * Wraps remote calls for auto-loan statements, auto-debit enrolment, biller categories, ATM
 * withdrawal by mobile, QR code checks and generation, e-donation, diagnostics and fund orders.
 * Most methods build a string dictionary whose "servicename" entry picks the operation, send it
 * through SendRequestAsync to one of the class's service URLs, and deserialize the returned JSON
 * into the result type. Exceptions raised on that path come back as a result built by
 * CreateResultFromException, not as a throw. When PrinoMex.Current.Mode is "sim", many methods
 * skip the network, wait briefly and return values built here. In that mode the confirm steps read
 * and change _savedTransactionEntity, so PreApplyAutoDebit or PreMobileAtATM must run first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.DTO;
using Xamarin.Essentials;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection 
    {
        /// <summary>
        /// Returns one auto-loan statement. In "sim" mode it fills a StatementAutoEntity from the
        /// local values below, and which fields get set depends on whether accno is exactly "AL".
        /// Otherwise it sends accno, subaccno and autoregistration to the mobile service and
        /// deserializes the reply.
        /// </summary>
        public async Task<StatementAutoEntity> ListAutoLoanStatement(string accno, string subaccno, string autoregistration)
        {
            #region Mock
            // These locals are read only by the "sim" branch. They are matched to properties by
            // position, not by name. For example, ret.BillingAmt10 receives the local BillingAmt1
            // (1000), and ret.BalanceAmt1 receives PPIInstallment (10).
            int PPIInstallment = 10;
            int TransferFeeOutRef = 20;
            int CompulsoryRef = 3;
            int CollectionFee = 4;
            int CollectionFee2 = 5;
            int CompulsoryAmt = 100;
            int BillingAmt1 = 1000;
            int BillingAmt10 = 2000;
            int BillingAmt2 = 2100;
            int BillingAmt21 = 3000;
            int BillingAmt3 = 4000;
            int BillingAmt4 = 5000;
            int BillingAmt5 = 6000;
            int BillingAmt6 = 7000;
            int BillingAmt7 = 8000;
            int BillingAmt8 = 9000;
            int BillingAmt9 = 200;
            int ChequeReturnFee = 300;

            #endregion

            // The mode check is a case-sensitive string comparison, so any value other than
            // exactly "sim" takes the service path.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Simulated latency. The sim branch sits outside the try block, so an exception
                // thrown here reaches the caller instead of going to CreateResultFromException.
                await Task.Delay(1000);

                StatementAutoEntity ret = new StatementAutoEntity();
                ret = new StatementAutoEntity();
                ret.BalanceAmt1 = PPIInstallment;
                ret.BalanceAmt2 = TransferFeeOutRef;
                // For accno "AL" this and the other "!= AL" lines are skipped, and those
                // properties keep their defaults. With any other accno, for example "123",
                // BalancePeriod becomes 3 and BankCharge becomes 4.
                if (accno != "AL") ret.BalancePeriod = CompulsoryRef;
                if (accno != "AL") ret.BankCharge = CollectionFee;
                ret.BankCharge2 = CollectionFee2;
                ret.BillingAmt1 = CompulsoryAmt;
                // BillingAmt10 gets 1000 and BillingAmt2 gets 2000 (the latter only when accno is
                // not "AL"). The values come from the locals with the swapped names.
                ret.BillingAmt10 = BillingAmt1;
                if (accno != "AL") ret.BillingAmt2 = BillingAmt10;
                ret.BillingAmt21 = BillingAmt2;
                ret.BillingAmt3 = BillingAmt21;
                ret.BillingAmt4 = BillingAmt3;
                if (accno != "AL") ret.BillingAmt5 = BillingAmt4;
                ret.BillingAmt6 = BillingAmt5;
                ret.BillingAmt7 = BillingAmt6;
                ret.BillingAmt8 = BillingAmt7;
                ret.BillingAmt9 = BillingAmt8;
                // BillingBalancePeriod, OverduePeriod and PeriodBalance take literal numbers
                // instead of the locals above.
                if (accno != "AL") ret.BillingBalancePeriod = 1;
                ret.BillingPeriod = "period -mock";
                if (accno != "AL") ret.ChequeReturnFee = PPIInstallment;
                ret.ChequeReturnFee2 = TransferFeeOutRef;
                if (accno != "AL") ret.CollectionFee = PPIInstallment;
                ret.CollectionFee2 = TransferFeeOutRef;
                ret.CompulsoryAmt = CompulsoryAmt;
                ret.CompulsoryRef = "compulsoryref-mock";
                // DataDate, DueDate, InvoiceDate, LastPaymentDate and PostDateTime all use the
                // current clock time, while TranDateTime uses DateTime.Today, which has a midnight
                // time part.
                ret.DataDate = DateTime.Now;
                ret.DocCopyRef = "DocCopy Ref";
                ret.DueDate = DateTime.Now;
                // The early-settlement pair is the only data set just for "AL". With accno "AL",
                // EarlySettlement is 100 and EarlySettlement2 is 200. Any other accno leaves both
                // unset but fills the follow-up, penalty and rebate fields.
                if (accno == "AL") ret.EarlySettlement = CompulsoryAmt;
                if (accno == "AL") ret.EarlySettlement2 = BillingAmt9;
                if (accno != "AL") ret.FollowupFeeExpenseOs = CompulsoryAmt;
                ret.FollowupFeeExpenseOs2 = BillingAmt9;
                if (accno != "AL") ret.FollowupFeeLtd = CompulsoryAmt;
                if (accno != "AL") ret.FollowupFeeLtd2 = BillingAmt9;
                ret.InstallmentAmt = CompulsoryAmt;
                ret.InstallmentRef = "installment ref-mock";
                ret.InstallmentRef01 = "installment ref1-mock";
                if (accno != "AL") ret.InsufficientFund = BillingAmt1;
                ret.InsufficientFund2 = BillingAmt10;
                ret.InsurePaymentAmt = CompulsoryAmt;
                ret.InsurePaymentRef = "insurepayment ref-mock";
                ret.InvoiceDate = DateTime.Now;
                ret.IsOverDue = false;
                ret.LastPaidAmount = BillingAmt1;
                ret.LastPaymentDate = DateTime.Now;
                ret.NetEarlySettlement = PPIInstallment;
                if (accno != "AL") ret.NoPeriodReceipt = TransferFeeOutRef;
                if (accno != "AL") ret.OSBalanceIncVat = PPIInstallment;
                ret.OSBalanceIncVat2 = TransferFeeOutRef;
                if (accno != "AL") ret.OverduePeriod = 1;
                if (accno != "AL") ret.PenaltyFee = PPIInstallment;
                if (accno != "AL") ret.PenaltyFee2 = TransferFeeOutRef;
                ret.PeriodBalance = 2;
                ret.PostDateTime = DateTime.Now;
                if (accno != "AL") ret.PPIInstallment = CompulsoryAmt;
                ret.PPIInstallment2 = BillingAmt9;
                if (accno != "AL") ret.RebateAmt = ChequeReturnFee;
                ret.RoadTaxRef = "road tax ref-mock";
                // TotalAmtDue is 10 and NetEarlySettlement is 10 for every accno, because neither
                // line is guarded by the "AL" check.
                ret.TotalAmtDue = PPIInstallment;
                ret.TranDateTime = DateTime.Today;
                ret.TransferFeeOutRef = "transfer fee out ref-mock";


                return ret;
            }
            else
            {

                try
                {

                    // The service reads the operation name and its arguments from this key/value
                    // map. The keys are lower-case strings that must match what the server
                    // expects.
                    IDictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters.Add("servicename", "listautoloanstatement");
                    parameters.Add("accno", accno);
                    parameters.Add("subaccno", subaccno);
                    parameters.Add("autoregistration", autoregistration);

                    // SendRequestAsync returns the raw response text. DeserializeObject maps it
                    // onto the result type.
                    string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                    return DeserializeObject<StatementAutoEntity>(json);
                }
                catch (Exception ex)
                {
                    // Any failure while sending or deserializing, such as a network error or
                    // malformed JSON, is turned into a StatementAutoEntity by
                    // CreateResultFromException. The caller gets an object back instead of an
                    // exception.
                    return await CreateResultFromException<StatementAutoEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// First step of auto-debit enrolment. It returns a TransactionEntity that carries an OTP
        /// reference. In "sim" mode that entity is also kept in _savedTransactionEntity for
        /// ConfirmOTPApplyAutoDebit and ConfirmApplyAutoDebit to change later. billerId is used
        /// only on the service path.
        /// </summary>
        public async Task<TransactionEntity> PreApplyAutoDebit(string fromAccNo, string billerId, decimal? amount, string ref1, string ref2, string ref3)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                TransactionEntity ret = new TransactionEntity();
                ret.TransactionType = TransactionType.ApplyAutoDebit;
                ret.RefNo = "1234567890";
                ret.Amount = amount;
                // The simulated fee is a fixed 20, whatever the amount. amount is copied as given,
                // including null.
                ret.TransferFee = (decimal)20;
                ret.FrAccNo = fromAccNo;
                ret.FrAccNameEN = "Test Account Name 1";
                ret.FrAccNameTH = "ชื่อบัญชี 1";
                ret.ToAccNo = "1234567891";
                ret.ToAccNameEN = "Central Card";
                ret.ToAccNameTH = "เซ็นทรัลการ์ด";
                ret.TranDateTime = DateTime.Now;
                ret.RecurringType = RecurringType.None;
                ret.StartDate = DateTime.Today;
                ret.EndDate = DateTime.Today;
                ret.Ref1 = ref1;
                ret.Ref2 = ref2;
                ret.Ref3 = ref3;
                ret.OTPRef = "123456";

                // Storing the entity is what lets the later sim confirm calls work. Without this
                // assignment they would act on whatever entity an earlier Pre call left there.
                _savedTransactionEntity = ret;
                return ret;
            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "preapplyautodebit");
                parameters.Add("fraccno", fromAccNo);
                parameters.Add("billerid", billerId);
                // A null amount becomes an empty string here. A value is formatted with the
                // invariant culture.
                parameters.Add("amount", Convert.ToString(amount, System.Globalization.CultureInfo.InvariantCulture));
                parameters.Add("ref1", ref1);
                parameters.Add("ref2", ref2);
                parameters.Add("ref3", ref3);

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Takes no arguments. On the service path it sends only the service name. In "sim" mode it
        /// marks the saved entity successful with ErrorCode "000000".
        /// </summary>
        public async Task<TransactionEntity> ConfirmOTPApplyAutoDebit()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                // The saved entity is changed in place, so the object earlier returned by
                // PreApplyAutoDebit sees the new ErrorCode too. If no Pre call has set
                // _savedTransactionEntity and it is null, this throws NullReferenceException
                // outside the try block.
                _savedTransactionEntity.ErrorCode = "000000";
                _savedTransactionEntity.ErrorMessage = null;

                return _savedTransactionEntity;
            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "confirmotpapplyautodebit");

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Completes auto-debit enrolment with the OTP the user entered. In "sim" mode only the
        /// password decides the result. On the service path the OTP is sent as "otppassword".
        /// </summary>
        public async Task<TransactionEntity> ConfirmApplyAutoDebit(string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // The simulated check accepts exactly "123456" or "121212". Any other value,
                // including null or an empty string, sets ErrorCode "TEST001" with the "Invalid
                // OTP" message on the shared saved entity.
                if (otpPassword != "123456" && otpPassword != "121212")
                {
                    _savedTransactionEntity.ErrorCode = "TEST001";
                    _savedTransactionEntity.ErrorMessage = "Invalid OTP";
                }
                else
                {
                    _savedTransactionEntity.ErrorCode = "000000";
                    _savedTransactionEntity.ErrorMessage = null;
                }

                return _savedTransactionEntity;
            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "confirmapplyautodebit");
                parameters.Add("otppassword", otpPassword);

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Lists biller categories with their member billers, filtered on the service side by
        /// categoryType, which is sent as "cattype". The "sim" branch ignores categoryType.
        /// </summary>
        public async Task<BillerCategoryList> ListBillerCategoryWithMember(string categoryType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                BillerCategoryList ret = new BillerCategoryList();
                ret.BillerCategory = new List<BillerCategoryEntity>();

                // One biller is built from an inline JSON literal through the same
                // DeserializeObject used for service replies. A change to that JSON must still
                // match BillerEntity's properties.
                BillerEntity BillerEntity = DeserializeObject<BillerEntity>("{\"BillerID\":\"148\",\"BillerCateE\":null,\"BillerCateT\":null,\"OID\":14488,\"MerchantId\":\"09002\",\"BillerCode\":\"09002\",\"BinNumber\":null,\"StoreId\":91,\"CreationTime\":null,\"Status\":1,\"Deleted\":0,\"LastModTime\":null,\"NameEN\":\"AEON Credit Card\",\"NameTH\":\"บัตรเครดิต AEON\",\"AccountNo\":\"0010118848\",\"Address\":\"\",\"Phone\":\"\",\"CorporateName\":\"AEON\",\"CommFee\":\"-79228162514264337593543950335\",\"TranFee\":\"-79228162514264337593543950335\",\"PaymentType\":\"000\",\"Ref1Thai\":\"หมายเลขบัตรเครดิต\",\"Ref1Eng\":\"Credit Card Number\",\"Ref2Thai\":\"วิธีการชำระ\",\"Ref2Eng\":\"Payment Method\",\"ImgPath\":null,\"LogoPath\":null,\"LogoAlign\":0,\"TDescription1\":\"\",\"TDescription2\":\"\",\"TDescription3\":\"\",\"TDescription4\":\"\",\"TDescription5\":\"\",\"TDescription6\":\"\",\"EDescription1\":\"\",\"EDescription2\":\"\",\"EDescription3\":\"\",\"EDescription4\":\"\",\"EDescription5\":\"\",\"EDescription6\":\"\",\"TInfo\":null,\"EInfo\":null,\"OrderNo\":-2147483648,\"MobileFlag\":0,\"UpdateBy\":\"0000249961\",\"UpdateDate\":\"2017-02-28T17:44:06.437\",\"BillerName\":null,\"BillerNickName\":null,\"Ref1\":null,\"Ref2\":null,\"Ref3\":null,\"Ref4\":null,\"Ref5\":null,\"Amount\":null,\"IsOtherInfo\":null,\"CustAmount\":null,\"CustRef1\":null,\"CustRef2\":null,\"IsEditAmount\":null,\"GoToBillPaymentFlow\":null,\"ErrorCode\":null,\"ErrorMessage\":null,\"Ref3Thai\":\"\",\"Ref3Eng\":\"\",\"Ref1SelectionList\":\"\",\"Ref2SelectionList\":\"ชำระขั้นต่ำ|Minimum Amount|0;ชำระเต็มจำนวน|Total Amount|1;\",\"Ref3SelectionList\":\"\",\"SpFLDConfirmTH1\":\"\",\"SpFLDConfirmTH2\":\"\",\"SpFLDConfirmTH3\":\"\",\"SpFLDConfirmTH4\":\"\",\"SpFLDConfirmTH5\":\"\",\"SpFLDConfirmTH6\":\"\",\"SpFLDConfirmEN1\":\"\",\"SpFLDConfirmEN2\":\"\",\"SpFLDConfirmEN3\":\"\",\"SpFLDConfirmEN4\":\"\",\"SpFLDConfirmEN5\":\"\",\"SpFLDConfirmEN6\":\"\",\"SpFLDCompleteTH1\":\"\",\"SpFLDCompleteTH2\":\"\",\"SpFLDCompleteTH3\":\"\",\"SpFLDCompleteTH4\":\"\",\"SpFLDCompleteTH5\":\"\",\"SpFLDCompleteTH6\":\"\",\"SpFLDCompleteEN1\":\"\",\"SpFLDCompleteEN2\":\"\",\"SpFLDCompleteEN3\":\"\",\"SpFLDCompleteEN4\":\"\",\"SpFLDCompleteEN5\":\"\",\"SpFLDCompleteEN6\":\"\",\"IsQUAVARIA\":false,\"Ref1ValidateType\":null,\"Ref1MinLength\":null,\"Ref1MaxLength\":null,\"Ref1AllowChar\":\"\",\"Ref1UseMobileFormat\":null,\"Ref2InputType\":1,\"Ref2ValidateType\":2,\"Ref2MinLength\":null,\"Ref2MaxLength\":null,\"Ref2AllowChar\":\"\",\"Ref2UseMobileFormat\":null,\"Ref3InputType\":3,\"Ref3ValidateType\":null,\"Ref3MinLength\":null,\"Ref3MaxLength\":null,\"Ref3AllowChar\":\"\",\"Ref3UseMobileFormat\":null,\"AmtType\":1,\"AmtStep\":\"\",\"AmtMin\":null,\"AmtMax\":null,\"AmtEditTable\":false,\"PaymentTemplate\":1,\"AutoDebitCode\":\"0000000015\",\"BillerCateId\":18}");

                // The two simulated categories share the same Thai name. The second has an empty
                // English name, so code that shows this list sees one entry with a blank English
                // label.
                ret.BillerCategory.Add(new BillerCategoryEntity { BillerCateEN = "Mobile Topup & Other", BillerCateTH = "เติมเงินมือถือ เติมเงินอื่นๆ", BillerMember = new BillerList() });
                ret.BillerCategory.Add(new BillerCategoryEntity { BillerCateEN = "", BillerCateTH = "เติมเงินมือถือ เติมเงินอื่นๆ", BillerMember = new BillerList() });
                // The same BillerEntity instance is added to both categories, so changing the
                // biller through one category also changes it in the other.
                foreach (var item in ret.BillerCategory)
                {
                    item.BillerMember.Biller.Add(BillerEntity);
                }
                return ret;
            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "listbillercategorywithmember");
                parameters.Add("cattype", categoryType);

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<BillerCategoryList>(json);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<BillerCategoryList>(ex, false);
            }
        }


        /// <summary>
        /// Asks the service whether promptpayId is in a valid format. The parameter key is the
        /// mixed-case "promptpayId", unlike the lower-case keys used elsewhere.
        /// </summary>
        public async Task<ResultEntity> CheckPrompayFormat(string promptpayId)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // The simulated check reports Result true for any input, including null, with a
                // fixed ResultID.
                return new ResultEntity
                {
                    ResultID = "123",
                    Result = true
                };
            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "checkpromptpayformat");
                parameters.Add("promptpayId", promptpayId);

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Fetches the preset withdrawal amounts offered for ATM withdrawal by mobile.
        /// </summary>
        public async Task<ResultEntity> GetSelectAmountMobileAtATM()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // The amounts come as one pipe-separated string, so a caller has to split on '|'
                // and parse each part. The simulated value splits into six amounts, from 500 to
                // 10000.
                return new ResultEntity
                {
                    ResultValue = "500|1000|2000|3000|5000|10000",
                    Result = true
                };
            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "getselectamountmobileatatm");

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        

        /// <summary>
        /// Fetches the upper withdrawal limit. Like the preset amounts, it comes back as text in
        /// ResultValue, here "30000" in "sim" mode, and the caller must parse it.
        /// </summary>
        public async Task<ResultEntity> GetMaxAmountMobileAtATM()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                return new ResultEntity
                {
                    ResultValue = "30000",
                    Result = true
                };
            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "getmaxamountmobileatatm");

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        
        /// <summary>
        /// First step of ATM withdrawal by mobile. It returns an entity with an OTP reference, and
        /// in "sim" mode it also stores that entity for ConfirmMobileAtATM and MobileAtATM. The
        /// simulated entity does not use toAccNo.
        /// </summary>
        public async Task<TransactionEntity> PreMobileAtATM(TransactionType transactionType, string fromAccNo, string toAccNo, decimal amount,string memo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                TransactionEntity ret = new TransactionEntity();
                ret.TransactionType = transactionType;
                ret.RefNo = "1234567890";
                ret.Amount = amount;
                // The simulated fee is a flat 25, independent of amount.
                ret.TransferFee = 25m;
                ret.FrAccNo = fromAccNo;
                ret.FrAccNameEN = "Test Account Name 1";
                ret.FrAccNameTH = "ชื่อบัญชี 1";
                ret.TranDateTime = DateTime.Now;
                ret.Memo = memo;
                ret.OTPRef = "123456";
                

                // Replaces any entity saved by an earlier Pre call, including one from
                // PreApplyAutoDebit, so the later sim steps act on this withdrawal.
                _savedTransactionEntity = ret;
                return ret;
            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "premobileatatm");
                // The enum goes over the wire as its integer value in decimal text, not as its
                // name, so renumbering TransactionType members changes what the server receives.
                parameters.Add("transactiontype", Convert.ToString((int)transactionType));
                parameters.Add("fraccno", fromAccNo);
                parameters.Add("toaccno", toAccNo);
                // The invariant culture keeps '.' as the decimal separator whatever the device
                // locale. For example, 1500.5m is sent as "1500.5", not "1500,5".
                parameters.Add("amount", Convert.ToString(amount, System.Globalization.CultureInfo.InvariantCulture));
                parameters.Add("memo", memo);

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Middle step of ATM withdrawal by mobile. The request sends only the service name. In
        /// "sim" mode it marks the saved entity successful and needs PreMobileAtATM to have run
        /// first.
        /// </summary>
        public async Task<TransactionEntity> ConfirmMobileAtATM()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                _savedTransactionEntity.ErrorCode = "000000";
                _savedTransactionEntity.ErrorMessage = null;

                return _savedTransactionEntity;
            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "confirmmobileatatm");

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Final withdrawal step. It can be called with an OTP pair, with a scanned QR value, or
        /// both, and every argument defaults to null except the scan flag, which defaults to true.
        /// </summary>
        public async Task<TransactionEntity> MobileAtATM(string otpRefNo = null, string otpPassword = null, string qrvalue = null, bool isScanQRMobileATM = true)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // The OTP is checked only when otpRefNo is given. Without a reference number the
                // simulated call succeeds whatever otpPassword holds. With a reference number,
                // only "123456" and "121212" pass.
                if (otpRefNo != null && otpPassword != "123456" && otpPassword != "121212")
                {
                    _savedTransactionEntity.ErrorCode = "TEST001";
                    _savedTransactionEntity.ErrorMessage = "TEST001 - Invalid OTP";
                    // "000000" is a rejected password that also sets IsUnsuccessPage. Nothing in
                    // this method clears that flag on a later success, so it stays true on the
                    // shared entity until something else resets it.
                    if (otpPassword == "000000")
                    {
                        _savedTransactionEntity.IsUnsuccessPage = true;
                    }
                }
                else
                {
                    // A successful sim call writes a fixed Ref1 over the saved entity's existing
                    // Ref1.
                    _savedTransactionEntity.Ref1 = "987654";
                    _savedTransactionEntity.ErrorCode = "000000";
                    _savedTransactionEntity.ErrorMessage = null;
                }

                return _savedTransactionEntity;
            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "mobileatatm");
                // bool.ToString gives "True" or "False" with a capital first letter, which is the
                // text the service receives.
                parameters.Add("isscanqrmobileatm", isScanQRMobileATM.ToString());
                // The OTP keys are added only when their values are non-null, so a QR-only call
                // sends no OTP entries at all.
                if (otpRefNo != null)
                {
                    parameters.Add("otprefno", otpRefNo);
                }
                if (otpPassword != null)
                {
                    parameters.Add("otppassword", otpPassword);
                }
                // qrvalue is always added, even when null, so the key is present in every request.
                // How a null value is encoded is up to SendRequestAsync.
                parameters.Add("qrvalue", qrvalue);

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Validates a scanned QR code string and returns the payment details it describes. Unlike
        /// the calls above, the service path goes to URL_THREAD_SERVICE.
        /// </summary>
        public async Task<TransactionEntity> VerifyQRC(string qrcvalue)
        {
            if (PrinoMex.Current.Mode == "sim")
            {

                await Task.Delay(500);
                // The simulated reply is a complete fixed scan-to-pay transaction with a fixed
                // amount, ErrorCode "0000", and a foreign local amount and currency. It ignores
                // qrcvalue.
                return new TransactionEntity
                {
                    TransactionType = TransactionType.ScanToPay,
                    FrBankCode = "025",
                    FrAccNo = "7771614127",
                    FrAccNameEN = "TEST",
                    FrAccNameTH = "TEST",
                    FrLedgerBal = Convert.ToDecimal(486973.43),
                    FrAvailBal = Convert.ToDecimal(486973.43),
                    ToBankCode = "011",
                    ToAccNo = "126583674765996",
                    ToAccNameTH = "ร้านตัวอย่าง",
                    ToAccNameEN = "ร้านตัวอย่าง",
                    Amount = Convert.ToDecimal("150"),
                    TransferFee = Convert.ToDecimal("0"),
                    Ref1 = "QRCODE2",
                    Ref2 = "Hello",
                    Ref3 = "Q0765900000396000313",
                    RefNo = "BAYM19227",
                    FunctionName = "Pre - ScanToPay - Now",
                    IsFixAmount = true,
                    QRCScanValue = "QR Static,BillPay,Fix Amount|00020101021130500016A00000067701200601151265836747659960207QRCODE253037645405150.05802TH626501151265836747659960720Q076590000039600031308183920000003000.00JP6304AE5D",
                    LocalAmount = Convert.ToDecimal("3000"),
                    LocalCurrencyCode = "JPY",
                    CreatedBy = "",
                    CreatedDate = Convert.ToDateTime("2019-03-04T13:44:29.0536995+07:00"),
                    UpdatedBy = "",
                    UpdatedDate = Convert.ToDateTime("2019-03-04T13:44:29.0536995+07:00"),
                    ConfirmFlow = null,
                    ErrorCode = "0000",
                    ErrorMessage = "",
                    IsUnsuccessPage = false

                };

            }

            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "verifyqrc");
                parameters.Add("qrcvalue", qrcvalue);

                string json = "";
                // The empty-string start value is overwritten at once. If SendRequestAsync throws,
                // control goes to the catch block and the empty json is never used.
                json = await SendRequestAsync(URL_THREAD_SERVICE, parameters);
                return DeserializeObject<TransactionEntity>(json);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }
        #region Modify RequestToPay

        /// <summary>
        /// Lists the accounts that can be used to generate a receiving QR code. There is no "sim"
        /// branch, so this always calls the mobile service, whatever the mode.
        /// </summary>
        public async Task<PromptPayList> ListPromptPayAccountForGenerateQRC()
        {
            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "listpromptpayaccountforgenerateqrc");

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<PromptPayList>(json);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<PromptPayList>(ex, false);
            }
        }


        /// <summary>
        /// Asks the service to build a QR payload string for the given ID. The bank code and
        /// fixed-amount flag are sent as text, and there is no "sim" branch.
        /// </summary>
        public async Task<TransactionEntity> GenerateQRCValueString(string promptpayID, bool isfixdeamount, decimal? amount, string bankcode)
        {
            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "generateqrcvaluestring");
                parameters.Add("promptpayid", promptpayID);
                // Sent as "True" or "False". The parameter name spelling isfixdeamount does not
                // affect the wire key "isfixedamount".
                parameters.Add("isfixedamount", isfixdeamount.ToString());
                // A null amount is sent as an empty string, and a value is formatted with the
                // invariant culture. For example, 99.00m becomes "99.00".
                parameters.Add("amount", amount.HasValue ? amount.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "");
                parameters.Add("bankcode", bankcode);

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<TransactionEntity>(json);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Requests a QR code image by service name alone. The reply is read as a
        /// TransactionEntity, and this method has no "sim" branch.
        /// </summary>
        public async Task<TransactionEntity> GenerateQRCImage()
        {
            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "generateqrcimage");

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<TransactionEntity>(json);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        #endregion
        
        /// <summary>
        /// Fetches e-donation transaction data for an account and tax ID. The category is always
        /// sent as the fixed text "26", and the account IDs default to 0, which is sent as "0".
        /// </summary>
        public async Task<TransactionEntity> GetEdonationTransaction(string fromAccNo, string taxID, int frAccID = 0, int toAccID = 0)
        {
            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "getedonationtransaction");
                parameters.Add("fraccno", fromAccNo);
                parameters.Add("taxid", taxID);
                parameters.Add("edonationcate", "26");
                parameters.Add("fraccid", frAccID.ToString());
                parameters.Add("toaccid", toAccID.ToString());

                string json = await SendRequestAsync(URL_MOBILE_SERVICE, parameters);

                return DeserializeObject<TransactionEntity>(json);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Reports diagnostic details to the mobile service. It returns nothing, and in "sim" mode
        /// it returns at once without sending.
        /// </summary>
        public async Task SendDiagnosticInformation(string exception, string methodName, ActivityType activityType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return;
            }

            // Any exception, including a failed send, is caught and discarded, so reporting a
            // diagnostic can never raise an error in the code that calls it. The response body is
            // not read.
            try
            {

                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "senddiagnosticinformation");
                parameters.Add("exception", exception);
                parameters.Add("methodname", methodName);
                parameters.Add("activitytype", Convert.ToString((int)activityType));

                await SendRequestAsync(URL_MOBILE_SERVICE, parameters);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lists today's fund orders from URL_MUTUALFUND_SERVICE, not the mobile service. The
        /// request carries only the service name, and there is no "sim" branch.
        /// </summary>
        public async Task<TranMutualFundList> ListFundTodayOrderByCustID()
        {
            try
            {
                IDictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("servicename", "listfundtodayorderbycustid");

                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, parameters);

                return DeserializeObject<TranMutualFundList>(json);

            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TranMutualFundList>(ex, false);
            }
        }
    }
}
