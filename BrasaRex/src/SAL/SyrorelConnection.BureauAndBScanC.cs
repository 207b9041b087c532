/*
 * Wraps remote service calls for credit bureau report requests, scan-to-pay, B Scan C token QR
 * payments and privilege menus, each as an async method on the partial SyrorelConnection class.
 * Every method first checks PrinoMex.Current.Mode, and when it equals "sim" it returns hand-built
 * sample objects, usually after a fixed delay, without sending anything. Otherwise the payment
 * methods build a string dictionary whose "servicename" entry selects the operation, post it with
 * SendRequestAsync to URL_PAYMENT_SERVICE, and deserialize the reply text into the method's DTO
 * type. The two privilege methods instead send a dictionary keyed by "citizenId" with
 * SendJsonRequestAsync to a path under URL_PRIME_SERVICE. Any exception on the live path is caught
 * and passed to CreateResultFromException, and its result of the same type is returned, so callers
 * get a value rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using Newtonsoft.Json;
using BrasaRex.DTO.Prime;
using ContentType = BrasaRex.DTO.Prime.ContentType;
using System.Net.Http;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Fetches the list of credit report packages. The live request carries only the "listncb"
        /// service name, and the reply is deserialized into an NCBList.
        /// </summary>
        public async Task<NCBList> ListNCB()
        {
            // The comparison is an exact, case-sensitive string match, so any other mode value,
            // including null or "Sim", takes the live path.
            if (PrinoMex.Current.Mode == "sim")
            {
                // This branch waits 300 ms, shorter than the 500 ms used by most other sample
                // branches in this class.
                await Task.Delay(300);
                NCBList res = new NCBList
                {
                    Data = new List<NCBEntity>()
                };

                // The sample NCBID values 1 to 4 stand for 1, 2, 4 and 6 reports with fees 150,
                // 250, 400 and 550. From NCBID 3 on, the ID no longer equals the report count; for
                // example, NCBID 3 is the 4-report package at 400.
                res.Data.Add(new NCBEntity { NCBID = 1, NCBEnglish = "1 Report", NCBThai = "ข้อมูลเครดิต 1 ฉบับ", NCBDescriptionEnglish = "1 Report", NCBDescriptionThai = "รายงานข้อมูลเครดิต 1 ฉบับ ครั้งเดียว", NCBFee = 150 });
                res.Data.Add(new NCBEntity { NCBID = 2, NCBEnglish = "2 Report", NCBThai = "ข้อมูลเครดิต 2 ฉบับ", NCBDescriptionEnglish = "2 Report", NCBDescriptionThai = "รายงานข้อมูลเครดิต 2 ฉบับ รายครึ่งปี", NCBFee = 250 });
                res.Data.Add(new NCBEntity { NCBID = 3, NCBEnglish = "4 Report", NCBThai = "ข้อมูลเครดิต 4 ฉบับ", NCBDescriptionEnglish = "4 Report", NCBDescriptionThai = "รายงานข้อมูลเครดิต 4 ฉบับ รายไตรมาส", NCBFee = 400 });
                res.Data.Add(new NCBEntity { NCBID = 4, NCBEnglish = "6 Report", NCBThai = "ข้อมูลเครดิต 6 ฉบับ", NCBDescriptionEnglish = "6 Report", NCBDescriptionThai = "รายงานข้อมูลเครดิต 6 ฉบับ ราย 2 เดือน", NCBFee = 550 });

                return res;
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "listncb");

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                // DeserializeObject is this class's own helper, shared by every method here, and
                // turns the raw reply text into the requested type.
                var data = this.DeserializeObject<NCBList>(result);

                // A null deserialization result is swapped for a fresh NCBList, so this path never
                // returns null. This code does not fill the Data list of that replacement.
                if (data == null)
                {
                    data = new NCBList();
                }

                return data;
            }
            catch (Exception ex)
            {
                // The exception is handed to CreateResultFromException with false, and the awaited
                // object is returned in place of a list. This is the same pattern every method in
                // this file uses.
                return await CreateResultFromException<NCBList>(ex, false);
            }
        }

        /// <summary>
        /// Sends the payer account, amount, two references, recipient details and memo in one
        /// "prerequestbureau" request. It returns the TransactionEntity built from the reply.
        /// </summary>
        public async Task<TransactionEntity> PreRequestBureau(string fromAccNo, decimal amount, string ref1, string ref2, string recipientName, string addressType, string address, string mobileNo, string memo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                // The sample echoes the caller's amount, ref1, ref2 and memo back, with a fixed
                // RefNo and the local current time. The recipient arguments are not reflected in
                // this sample.
                return new TransactionEntity
                {
                    RefNo = "1234567890",
                    Amount = amount,
                    Ref1 = ref1,
                    Ref2 = ref2,
                    Memo = memo,
                    TranDateTime = DateTime.Now
                };
            }

            try
            {
                // Each argument is added under its own lowercase key even when it is null, because
                // Dictionary.Add accepts null values. Add would throw on a repeated key, so every
                // key in one request must be distinct.
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "prerequestbureau");
                request.Add("fraccno", fromAccNo);
                // The decimal is turned to text with Convert.ToString in the invariant culture,
                // whatever the thread culture.
                request.Add("amount", Convert.ToString(amount, System.Globalization.CultureInfo.InvariantCulture));
                request.Add("ref1", ref1);
                request.Add("ref2", ref2);
                request.Add("recipientname", recipientName);
                request.Add("recipientaddrtype", addressType);
                request.Add("recipientaddress", address);
                request.Add("recipientmobileno", mobileNo);
                request.Add("memo", memo);

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<TransactionEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Posts only the "confirmotprequestbureau" service name, so this request carries no
        /// account, amount or reference of its own.
        /// </summary>
        public async Task<TransactionEntity> ConfirmOTPRequestBureau()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                // The sample gives an RefNo starting with "A" and an OTPRef of "123456" that a
                // caller can show next to the OTP prompt.
                return new TransactionEntity
                {
                    RefNo = "A1234567890",
                    TranDateTime = DateTime.Now,
                    OTPRef = "123456",
                };
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "confirmotprequestbureau");

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<TransactionEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the caller's OTP under "otppassword" with the "confirmrequestbureau" service name
        /// and returns the resulting transaction.
        /// </summary>
        public async Task<TransactionEntity> ConfirmRequestBureau(string otpPassword)
        {
            // Fee is read only by the sample branch below. Its 150 matches the fee of the 1-report
            // package in the ListNCB sample.
            int Fee = 150;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                // The sample is tagged TransactionType.RequestCreditBureau and carries fixed payer
                // account, English and Thai payer names, memo and Amount 150 from Fee.
                return new TransactionEntity
                {
                    TransactionType = TransactionType.RequestCreditBureau,
                    RefNo = "A1234567890",
                    TranDateTime = DateTime.Now,
                    FrAccNo = "1234567890",
                    FrAccNameEN = "Somchai Jaidee",
                    FrAccNameTH = "สมชาย ใจดี",
                    Memo = "This is a sample note",
                    Amount = Fee,
                };
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "confirmrequestbureau");
                request.Add("otppassword", otpPassword);

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<TransactionEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }
        /* ========================= Scan To Pay =============================*/
        public async Task<TransactionEntity> ScanToPay(string frAccNoPay, string toAccNoPay, decimal amount,
                                                            string ref1, string ref2, string ref3, string EdonationCate,
                                                            string localCurrencyCode = null, string localAmount = null,
                                                            int frAccID = 0, string OrigininstId = null, string OriginEndToEndId = null)
        {
            // ScanToPay sends the payer and payee accounts, amount, three references, donation
            // category, optional local currency data, the payer account ID and the origin
            // identifiers in one "scantopay" request.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                // The sample sets EAIBillerServiceType to the string "10" alongside the echoed
                // amount and references.
                return new TransactionEntity
                {
                    RefNo = "1234567890",
                    Amount = amount,
                    Ref1 = ref1,
                    Ref2 = ref2,
                    TranDateTime = DateTime.Now,
                    EAIBillerServiceType = "10",
                };
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "scantopay");
                request.Add("fraccno", frAccNoPay);
                request.Add("toaccno", toAccNoPay);
                // The amount uses the invariant culture, the same as PreRequestBureau. For
                // example, 1500.5m is sent as "1500.5" even on a thread whose culture writes a
                // decimal comma.
                request.Add("amount", Convert.ToString(amount, System.Globalization.CultureInfo.InvariantCulture));
                request.Add("ref1", ref1);
                request.Add("ref2", ref2);
                request.Add("ref3", ref3);
                // The optional localcurrencycode, localamount, origininstid and originendtoendid
                // keys are always added, with a null value when the caller leaves them out.
                // BScanCPayment instead leaves out its optional keys entirely.
                request.Add("localcurrencycode", localCurrencyCode);
                request.Add("localamount", localAmount);
                request.Add("edonationcate", EdonationCate);
                // Convert.ToString of an int uses the current culture. With the default frAccID of
                // 0, the value sent is "0" rather than being omitted.
                request.Add("fraccid", Convert.ToString(frAccID));
                request.Add("origininstid", OrigininstId);
                request.Add("originendtoendid", OriginEndToEndId);

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<TransactionEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Posts the termversion value under the "addaccepttermbscanc" service name and returns the
        /// service's ResultEntity.
        /// </summary>
        public async Task<ResultEntity> AddAcceptTermBScanC(string termversion, string language)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                // In sample mode the accept call always reports Result true.
                return new ResultEntity
                {
                    Result = true,
                };
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "addaccepttermbscanc");
                request.Add("termversion", termversion);

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Asks the service about term acceptance for the given subtype. In sample mode Result is
        /// always true, so every check passes.
        /// </summary>
        public async Task<ResultEntity> CheckAcceptTermBScanC(string subtype)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                return new ResultEntity
                {
                    Result = true,
                };
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "checkaccepttermbscanc");
                request.Add("subtype", subtype);

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Requests a QR image for the given account under "generateqrbscancimage". The reply's
        /// QRImageValue carries the image value.
        /// </summary>
        public async Task<TranB2CEntity> GenerateQRBScanCImage(string accountid)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                // The sample QR value is a fixed string that is passed through as is.
                return new TranB2CEntity
                {
                    QRImageValue = "hQVDUFYwMWE5TxBBMDAwMDAwNjc3MDEyMDA1YyVBAzkyNUISS01BMDAwMDAwMDAwMDAwMDAyQwowMDAwMDAwMDAy",
                };
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "generateqrbscancimage");
                request.Add("accountid", accountid);

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<TranB2CEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TranB2CEntity>(ex, false);
            }
        }

        /// <summary>
        /// Cancels a QR token identified by the tokenid and keyverify pair. The same pair is the
        /// only input to CheckTokenStatusVerify, BScanCPrePayment and BScanCConfirmPayment, and it
        /// opens BScanCPayment.
        /// </summary>
        public async Task<ResultEntity> CancelTokenQR(string tokenid, string keyverify)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                return new ResultEntity
                {
                    Result = true,
                };
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "canceltokenqr");
                request.Add("tokenid", tokenid);
                request.Add("keyverify", keyverify);

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Asks for the status of a token using tokenid and keyverify under
        /// "checktokenstatusverify", deserializing into TranB2CEntity.
        /// </summary>
        public async Task<TranB2CEntity> CheckTokenStatusVerify(string tokenid, string keyverify)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                // The sample sets no properties, so every field keeps its type default.
                return new TranB2CEntity
                {
                };
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "checktokenstatusverify");
                request.Add("tokenid", tokenid);
                request.Add("keyverify", keyverify);

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<TranB2CEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TranB2CEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the token pair under "bscancprepayment" and returns a TransactionEntity. The
        /// sample branch returns one with nothing set.
        /// </summary>
        public async Task<TransactionEntity> BScanCPrePayment(string tokenid, string keyverify)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                return new TransactionEntity
                {
                };
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "bscancprepayment");
                request.Add("tokenid", tokenid);
                request.Add("keyverify", keyverify);

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<TransactionEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the token pair under "bscancconfirmpayment". Unlike the term and cancel samples,
        /// this sample leaves Result unset.
        /// </summary>
        public async Task<ResultEntity> BScanCConfirmPayment(string tokenid, string keyverify)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                return new ResultEntity
                {
                };
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "bscancconfirmpayment");
                request.Add("tokenid", tokenid);
                request.Add("keyverify", keyverify);

                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Pays with the token pair and, when supplied, an OTP reference and password under
        /// "bscancpayment".
        /// </summary>
        public async Task<TransactionEntity> BScanCPayment(string tokenid, string keyverify, string otpRefNo = null, string otpPassword = null)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);

                return new TransactionEntity
                {
                };
            }

            try
            {
                IDictionary<string, string> request = new Dictionary<string, string>();
                request.Add("servicename", "bscancpayment");
                request.Add("tokenid", tokenid);
                request.Add("keyverify", keyverify);
                // The OTP keys are added only when their argument is not null, while an empty
                // string is still sent. For example, otpRefNo "" with otpPassword null yields
                // tokenid, keyverify and otprefno.
                if (otpRefNo != null)
                {
                    request.Add("otprefno", otpRefNo);
                }
                if (otpPassword != null)
                {
                    request.Add("otppassword", otpPassword);
                }
                string result = await SendRequestAsync(URL_PAYMENT_SERVICE, request, true, true);
                return this.DeserializeObject<TransactionEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex, false);
            }
        }
        /*=============================Privilege=================================*/

        public async Task<ListPrimeMenu> GetPrimeMenuList(string citizenID)
        {
            // The sample returns at once with no delay. It gives six menus whose MenuSeq equals
            // MenuId, using the same image path for both languages.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ListPrimeMenu
                {
                    Menus = new System.Collections.ObjectModel.ObservableCollection<PrimeMenuEntity>()
                    {
                        new PrimeMenuEntity { MenuId = 1, MenuEN = "Special For You", MenuTH = "สิทธิพิเศษสำหรับคุณ", ImgPathEN = "https://media.example/bank/getmedia/banner-01.aspx", ImgPathTH = "https://media.example/bank/getmedia/banner-01.aspx", MenuType = MenuType.PRIVILEGE_SPECIAL_FOR_YOU, MenuSeq = 1 },
                        new PrimeMenuEntity { MenuId = 2, MenuEN = "Monthly Privilege", MenuTH = "สิทธิพิเศษประจำเดือน", ImgPathEN = "https://media.example/bank/getmedia/banner-02.jpg.aspx?resizemode=1", ImgPathTH = "https://media.example/bank/getmedia/banner-02.jpg.aspx?resizemode=1", MenuType = MenuType.PRIVILEGE_MONTHLY, MenuSeq = 2 },
                        new PrimeMenuEntity { MenuId = 3, MenuEN = "Financial Privileges", MenuTH = "สิทธิพิเศษด้านการเงิน", ImgPathEN = "https://media.example/bank/getmedia/banner-03.aspx", ImgPathTH = "https://media.example/bank/getmedia/banner-03.aspx", MenuType = MenuType.PRIVILEGE_FINANCIAL, MenuSeq = 3 },
                        new PrimeMenuEntity { MenuId = 4, MenuEN = "News", MenuTH = "ข่าวสาร", ImgPathEN = "https://media.example/bank/getmedia/banner-04.jpg.aspx?resizemode=1", ImgPathTH = "https://media.example/bank/getmedia/banner-04.jpg.aspx?resizemode=1", MenuType = MenuType.PRIVILEGE_NEWS, MenuSeq = 4 },
                        new PrimeMenuEntity { MenuId = 5, MenuEN = "บริการที่ปรึกษาทางการเงิน", MenuTH = "บริการที่ปรึกษาทางการเงิน", ImgPathEN = "https://media.example/bank/getmedia/banner-05.jpg.aspx?resizemode=1", ImgPathTH = "https://media.example/bank/getmedia/banner-05.jpg.aspx?resizemode=1", MenuType = MenuType.PRIVILEGE_ADVISORY, MenuSeq = 5 },
                        new PrimeMenuEntity { MenuId = 6, MenuEN = "Activity", MenuTH = "กิจกรรม", ImgPathEN = "https://media.example/bank/getmedia/banner-06.aspx?resizemode=1", ImgPathTH = "https://media.example/bank/getmedia/banner-06.aspx?resizemode=1", MenuType = MenuType.PRIVILEGE_ACTIVITY, MenuSeq = 6 },
                    },
                };
            }

            try
            {
                // This request uses the camel-case key "citizenId", not the lowercase keys of the
                // payment service. It is sent through SendJsonRequestAsync with the path
                // "service/main/MenuList" instead of a service name.
                var request = new Dictionary<string, string>();
                request.Add("citizenId", citizenID);
                var path = $"service/main/MenuList";
                var result = await SendJsonRequestAsync(URL_PRIME_SERVICE, path, request, true, true);
                return this.DeserializeObject<ListPrimeMenu>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ListPrimeMenu>(ex, false);
            }
        }

        public async Task<ListPivilege> GetPrivilegeList(int menuId, string citizenID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                ListPivilege list = new ListPivilege();
                // Only menuId 1 and 2 get sample privileges. Any other menuId returns the plain
                // new ListPivilege() from above, whose Privileges this code leaves unset.
                if (menuId == 1)
                {
                    list = new ListPivilege()
                    {
                        Privileges = new System.Collections.ObjectModel.ObservableCollection<PivilegeEntity>()
                        {
                            new PivilegeEntity { PrivilegeId = 0, ProductNameEN="Birthday Gift", ProductNameTH="ของขวัญในเดือนเกิด", ContentType=ContentType.REDEEM, BannerImgPathTH="https://media.example/bank/getmedia/banner-06.aspx?resizemode=1", BannerImgPathEN="https://media.example/bank/getmedia/banner-06.aspx?resizemode=1", Pin=1, QuotaType="D", OutOfQuota = false },
                            new PivilegeEntity { PrivilegeId = 1, ProductNameEN="Birthday Gift", ProductNameTH="ของขวัญในเดือนเกิด", ContentType=ContentType.REDEEM, BannerImgPathTH="https://media.example/bank/getmedia/banner-06.aspx?resizemode=1", BannerImgPathEN="https://media.example/bank/getmedia/banner-06.aspx?resizemode=1", Pin=1, QuotaType="D", OutOfQuota = false },
                            new PivilegeEntity { PrivilegeId = 2, ProductNameEN="Shopee Code", ProductNameTH="ส่วนลดพิเศษสำหรับ Shopee", ContentType=ContentType.REDEEM, BannerImgPathTH="https://media.example/bank/getmedia/banner-01.aspx", BannerImgPathEN="https://media.example/bank/getmedia/banner-01.aspx", Pin=2, QuotaType="D", OutOfQuota = false },
                            new PivilegeEntity { PrivilegeId = 3, ProductNameEN="Shopee Code", ProductNameTH="ส่วนลดพิเศษสำหรับ Shopee", ContentType=ContentType.REDEEM, BannerImgPathTH="https://media.example/bank/getmedia/banner-01.aspx", BannerImgPathEN="https://media.example/bank/getmedia/banner-01.aspx", Pin=2, QuotaType="D", OutOfQuota = true },
                        },
                    };
                }
                else if (menuId == 2)
                {
                    list = new ListPivilege()
                    {
                        Privileges = new System.Collections.ObjectModel.ObservableCollection<PivilegeEntity>()
                        {
                            new PivilegeEntity { PrivilegeId = 2, ProductNameEN="LET'S RELAX SPA", ProductNameTH="ผ่อนคลายความเมื่อยล้า", ContentType=ContentType.REDEEM_RESERVE, BannerImgPathTH="https://media.example/bank/getmedia/banner-02.jpg.aspx?resizemode=1", BannerImgPathEN="https://media.example/bank/getmedia/banner-02.jpg.aspx?resizemode=1", Pin=3, QuotaType="D", OutOfQuota = false },
                            new PivilegeEntity { PrivilegeId = 3, ProductNameEN="LET'S RELAX SPA", ProductNameTH="ผ่อนคลายความเมื่อยล้า", ContentType=ContentType.REDEEM_RESERVE, BannerImgPathTH="https://media.example/bank/getmedia/banner-02.jpg.aspx?resizemode=1", BannerImgPathEN="https://media.example/bank/getmedia/banner-02.jpg.aspx?resizemode=1", Pin=3, QuotaType="D", OutOfQuota = false },
                            new PivilegeEntity { PrivilegeId = 4, ProductNameEN="LET'S RELAX SPA", ProductNameTH="ผ่อนคลายความเมื่อยล้า", ContentType=ContentType.REDEEM_RESERVE, BannerImgPathTH="https://media.example/bank/getmedia/banner-02.jpg.aspx?resizemode=1", BannerImgPathEN="https://media.example/bank/getmedia/banner-02.jpg.aspx?resizemode=1", Pin=3, QuotaType="D", OutOfQuota = false },
                            new PivilegeEntity { PrivilegeId = 5, ProductNameEN="LET'S RELAX SPA", ProductNameTH="ผ่อนคลายความเมื่อยล้า", ContentType=ContentType.REDEEM_RESERVE, BannerImgPathTH="https://media.example/bank/getmedia/banner-02.jpg.aspx?resizemode=1", BannerImgPathEN="https://media.example/bank/getmedia/banner-02.jpg.aspx?resizemode=1", Pin=3, QuotaType="D", OutOfQuota = true },
                        },
                    };
                }
                return list;
            }

            try
            {
                var request = new Dictionary<string, string>();
                request.Add("citizenId", citizenID);
                // menuId goes out as text under "PrimeId", for example 2 becomes "2". The same
                // "specialforyoulist" path serves every menuId.
                request.Add("PrimeId", menuId.ToString());
                var path = $"service/main/specialforyoulist";
                var result = await SendJsonRequestAsync(URL_PRIME_SERVICE, path, request, true, true);
                return this.DeserializeObject<ListPivilege>(result);
            }
            catch (Exception ex)
            {
                // Failures fall back to CreateResultFromException, the same as the menu list call.
                return await CreateResultFromException<ListPivilege>(ex, false);
            }
        }
    }
}
