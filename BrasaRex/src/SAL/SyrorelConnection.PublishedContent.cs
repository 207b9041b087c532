/*
 * Fetches KYC master data, published landing-page content, exchange rates, ATM and branch
 * locations, banks, deposit terms, scheduler reminders, announcements and app-version settings
 * from remote services, and returns each reply as a typed result object. The KYC calls send a
 * method path and an empty object dictionary to URL_KYC_REVIEW_SERVICE through
 * SendJsonRequestAsync. Every other call puts a "servicename" key and its parameters into a string
 * dictionary for SendRequestAsync, aimed at URL_LANDINGPAGE_SERVICE or, for exception logging,
 * URL_LANDINGPAGE_EXTEND_SERVICE. Most methods check PrinoMex.Current.Mode for "sim" first and
 * return canned or empty objects, sometimes after an artificial delay. Every method catches
 * exceptions and returns an object of its own return type, so callers need to inspect the result
 * rather than catch. ListBank and ListFixedDepType keep non-empty replies in the cachedBankList
 * and cachedFixedDepTypeList fields, and later calls return those without a request.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.DTO.Common;
using BrasaRex.DTO.Firebase;
using System.Globalization;
using BrasaRex.DTO.LandingPage;
using BrasaRex.DTO.KYCReview;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns the occupation list used by KYC review. In "sim" mode it returns an empty
        /// KYCListOfValueList without any request. Otherwise it posts to the
        /// "MasterData/ListOccupation" path and deserializes the reply into the same type.
        /// </summary>
        public async Task<KYCListOfValueList> ListKYCOccupation()
        {
            // This string comparison is case-sensitive, so only the exact value "sim" skips the
            // request.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new KYCListOfValueList();
            }

            try
            {
                // No parameters are sent, so the method path alone decides which list the service
                // returns.
                IDictionary<string, object> queryString = new Dictionary<string, object>();
                string method = "MasterData/ListOccupation";

                var result = await SendJsonRequestAsync(URL_KYC_REVIEW_SERVICE, method, queryString);

                return DeserializeObject<KYCListOfValueList>(result);
            }
            catch (Exception ex)
            {
                // The exception becomes a KYCListOfValueList, so a failed call hands the caller an
                // object instead of throwing.
                return await CreateResultFromException<KYCListOfValueList>(ex, false);
            }
        }

        /// <summary>
        /// Works exactly like ListKYCOccupation. The only difference is the "MasterData/ListIncome"
        /// path, and the reply has the same KYCListOfValueList shape.
        /// </summary>
        public async Task<KYCListOfValueList> ListKYCIncome()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new KYCListOfValueList();
            }

            try
            {
                IDictionary<string, object> queryString = new Dictionary<string, object>();
                string method = "MasterData/ListIncome";

                var result = await SendJsonRequestAsync(URL_KYC_REVIEW_SERVICE, method, queryString);

                return DeserializeObject<KYCListOfValueList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<KYCListOfValueList>(ex, false);
            }
        }
        /// <summary>
        /// Same request and fallback pattern as the other KYC list calls, aimed at the
        /// "MasterData/ListOpenObjective" path.
        /// </summary>
        public async Task<KYCListOfValueList> ListKYCOpenObjective()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new KYCListOfValueList();
            }

            try
            {
                IDictionary<string, object> queryString = new Dictionary<string, object>();
                string method = "MasterData/ListOpenObjective";

                var result = await SendJsonRequestAsync(URL_KYC_REVIEW_SERVICE, method, queryString);

                return DeserializeObject<KYCListOfValueList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<KYCListOfValueList>(ex, false);
            }
        }
        /// <summary>
        /// Same request and fallback pattern as the other KYC list calls, aimed at the
        /// "MasterData/ListSourceOfDeposit" path.
        /// </summary>
        public async Task<KYCListOfValueList> ListKYCSourceOfDeposit()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new KYCListOfValueList();
            }

            try
            {
                IDictionary<string, object> queryString = new Dictionary<string, object>();
                string method = "MasterData/ListSourceOfDeposit";

                var result = await SendJsonRequestAsync(URL_KYC_REVIEW_SERVICE, method, queryString);

                return DeserializeObject<KYCListOfValueList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<KYCListOfValueList>(ex, false);
            }
        }

        /// <summary>
        /// Posts to "KYCReview/UpdateKYCReview" with an empty parameter dictionary. The method
        /// takes no arguments, so nothing from the caller is included in the request.
        /// </summary>
        public async Task<ResultEntity> UpdateKYCReview()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // In "sim" mode the caller gets a result with Result true, code "0000" and message
                // "Successful", and no request is made.
                return new ResultEntity()
                {
                    Result = true,
                    ErrorCode = "0000",
                    ErrorMessage = "Successful"
                };
            }

            try
            {
                IDictionary<string, object> queryString = new Dictionary<string, object>();
                string method = "KYCReview/UpdateKYCReview";

                var result = await SendJsonRequestAsync(URL_KYC_REVIEW_SERVICE, method, queryString);

                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        /// <summary>
        /// There is no "sim" branch here, so this method sends a real request in every mode.
        /// </summary>
        public async Task<ContentPublishedBusinessList> ListContentPublishedByHotProduct()
        {
            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                // The service reads the operation name from the "servicename" key. Each key is
                // added only once, because Dictionary.Add throws on a duplicate key.
                queryString.Add("servicename", "ListContentPublishedByHotProduct");

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ContentPublishedBusinessList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ContentPublishedBusinessList>(ex, false);
            }
        }

        /// <summary>
        /// Fetches a single published content item by its ID. Like
        /// ListContentPublishedByHotProduct, it has no "sim" shortcut.
        /// </summary>
        public async Task<ContentPublishedBusinessEntity> GetContentPublishedByContentID(int contentId)
        {
            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "GetContentPublishedByContentID");
                // The integer ID is sent as text under "contentid". For example, 42 becomes "42".
                queryString.Add("contentid", Convert.ToString(contentId));

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ContentPublishedBusinessEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ContentPublishedBusinessEntity>(ex, false);
            }
        }

        /// <summary>
        /// Returns the hot newsfeed content list. In "sim" mode it returns a one-item list whose
        /// headlines are "mock" and whose CategoryID is 0.
        /// </summary>
        public async Task<ContentPublishedBusinessList> ListContentPublishedByHotNewsfeeds()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                ContentPublishedBusinessEntity fakeOne = new ContentPublishedBusinessEntity()
                {
                    HeadlineEnglish = "mock",
                    HeadlineThai = "mock",
                    CategoryID = 0
                };

                ContentPublishedBusinessList fakeResult = new ContentPublishedBusinessList();
                // The ContentPublished list is created here before the placeholder item is added
                // to it.
                fakeResult.ContentPublished = new List<ContentPublishedBusinessEntity>();
                fakeResult.ContentPublished.Add(fakeOne);

                return fakeResult;
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "ListContentPublishedByHotNewsfeeds");

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ContentPublishedBusinessList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ContentPublishedBusinessList>(ex, false);
            }
        }

        /// <summary>
        /// Returns the investment content categories. In "sim" mode it returns one placeholder
        /// ContentCategory with "mock" titles and CategoryID 0, inside a list created on the spot.
        /// </summary>
        public async Task<ContentCategoryList> ListContentPublishedByInvestmentCategory()
        {
            if(PrinoMex.Current.Mode == "sim")
            {
                ContentCategory fakeOne = new ContentCategory()
                {
                    TitleThai = "mock",
                    TitleEnglish = "mock",
                    CategoryID = 0
                };

                ContentCategoryList fakeResult = new ContentCategoryList();
                fakeResult.Categories = new List<ContentCategory>();
                fakeResult.Categories.Add(fakeOne);

                return fakeResult;
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "ListContentPublishedByInvestmentCategory");

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ContentCategoryList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ContentCategoryList>(ex, false);
            }
        }

        /// <summary>
        /// Lists published content for one investment category. The categoryId is sent as text
        /// under "categoryid", and there is no "sim" branch.
        /// </summary>
        public async Task<ContentPublishedBusinessList> ListContentPublishedByInvestmentCategoryID(int categoryId)
        {
            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "ListContentPublishedByInvestmentCategoryID");
                queryString.Add("categoryid", Convert.ToString(categoryId));

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ContentPublishedBusinessList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ContentPublishedBusinessList>(ex, false);
            }
        }
        /// <summary>
        /// Sends the keyword under "productname", together with pageIndex and pageSize converted to
        /// text. This method does not check their ranges or whether the keyword is null, so the
        /// values reach the request unchanged.
        /// </summary>
        public async Task<ContentPublishedBusinessList> ListContentPublishedByInvestment(string keyword,int pageIndex, int pageSize)
        {
            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "ListContentPublishedByInvestmentCategoryID");
                queryString.Add("productname", keyword);
                queryString.Add("pageindex", Convert.ToString(pageIndex));
                queryString.Add("pagesize", Convert.ToString(pageSize));


                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ContentPublishedBusinessList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ContentPublishedBusinessList>(ex, false);
            }
        }

        /// <summary>
        /// Returns hot event-booking content. In "sim" mode it returns a one-item placeholder list
        /// built the same way as in ListContentPublishedByHotNewsfeeds.
        /// </summary>
        public async Task<ContentPublishedBusinessList> ListContentPublishedByHotEventBooking()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                ContentPublishedBusinessEntity fakeOne = new ContentPublishedBusinessEntity()
                {
                    HeadlineEnglish = "mock",
                    HeadlineThai = "mock",
                    CategoryID = 0,

                };

                ContentPublishedBusinessList fakeResult = new ContentPublishedBusinessList();
                fakeResult.ContentPublished = new List<ContentPublishedBusinessEntity>();
                fakeResult.ContentPublished.Add(fakeOne);

                return fakeResult;
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "ListContentPublishedByHotEventBooking");

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ContentPublishedBusinessList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ContentPublishedBusinessList>(ex, false);
            }
        }

        /// <summary>
        /// In "sim" mode this waits 6000 ms (six seconds) and then continues to the normal request
        /// below, so a canned value is not returned here.
        /// </summary>
        public async Task<ExchangeRateList> ListExchangeRateLastChange()
        {
            if(PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(6000);
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "ListExchangeRateLastChange");

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ExchangeRateList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ExchangeRateList>(ex, false);
            }
        }

        /// <summary>
        /// Requests exchange-rate history for one currency between two dates. Both dates are sent
        /// as day/month/year text.
        /// </summary>
        public async Task<ExchangeRateList> ListExchangeRateHistory(DateTime startDate, DateTime endDate, string currencyCode)
        {
            try
            {
                // A fixed "en" culture makes "/" the separator and keeps the year Gregorian.
                // Without it, a device culture with another separator or calendar would change the
                // date strings sent to the service.
                DateTimeFormatInfo formatter = DateTimeFormatInfo.GetInstance(new CultureInfo("en"));
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "ListExchangeRateHistory");
                // Only the date part is formatted, so the time of day in startDate and endDate is
                // dropped.
                queryString.Add("startdate", startDate.ToString("dd/MM/yyyy", formatter));
                queryString.Add("enddate", endDate.ToString("dd/MM/yyyy", formatter));
                queryString.Add("currencycode", currencyCode);

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ExchangeRateList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ExchangeRateList>(ex, false);
            }
        }

        /// <summary>
        /// Fetches the contact list. There is no "sim" branch, and errors are returned as a
        /// ContactListModel.
        /// </summary>
        public async Task<ContactListModel> ListContactUs()
        {
            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "listcontactus");

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ContactListModel>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ContactListModel>(ex, false);
            }
        }

        /// <summary>
        /// Returns ATM locations. A versionDate can be passed to request data by version date, and
        /// a null value omits that parameter.
        /// </summary>
        public async Task<LocateList> ListLocateATM(DateTime? versionDate)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // In "sim" mode it waits one second and then builds ten placeholder ATM entries
                // without a request.
                await Task.Delay(1000);
                LocateList fakeResult = new LocateList();

                // Each entry moves 0.001 east of the previous one while latitude stays the same.
                // For example, i = 3 gives 100.547210773 + 0.003 = 100.550210773, so the points
                // spread along a line instead of stacking.
                for (int i = 0; i < 10; i++)
                {
                    fakeResult.Location.Add(new LocateEntity()
                    {
                        LocationType = 2,
                        LocationName = "HEAD OFFICE RAMA 3 - KIOSK - ",
                        AddressEN = "100 SAMPLE ROAD SAMPLE DISTRICT",
                        BranchNameEN = "RAMA III OFFICE",
                        BranchNameTH = "พระราม 3",
                        XLongtitude = 100.547210773 + 0.001 * i,
                        YLatitude = 13.6870020762,
                        Province = "Bangkok"

                    });
                }

                return fakeResult;
            }
            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "listatmbyversiondate");
                // The "versiondate" key is added only when a date is given, so a null versionDate
                // sends just the service name.
                if (versionDate.HasValue)
                {
                    queryString.Add("versiondate", versionDate.ToDateTimeStringFormat(true, false, flagFormat: 1));
                }

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<LocateList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<LocateList>(ex, false);
            }
        }

        /// <summary>
        /// Returns branch locations. It follows the same flow as ListLocateATM but uses the
        /// "listbranchbyversiondate" service name.
        /// </summary>
        public async Task<LocateList> ListLocateBranch(DateTime? versionDate)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                LocateList fakeResult = new LocateList();

                for (int i = 0; i < 10; i++)
                {
                    // The placeholder branches have LocationType 1 rather than the ATM value 2,
                    // and they leave LocationName and Province null. Code that reads these entries
                    // must handle those nulls.
                    fakeResult.Location.Add(new LocateEntity()
                    {
                        LocationType = 1,
                        LocationName = null,
                        AddressEN = "10 SAMPLE ROAD SAMPLE DISTRICT BANGKOK 10000\n PHONE: 020000000,  020000001\n OFFICE HOUR: Mon - Fri 8.30-15.30",
                        AddressTH = "10 ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000\n เบอร์ติดต่อ: 020000000,  020000001\n เวลาทำการ: จันทร์ - ศุกร์ 8.30-15.",
                        BranchNameEN = "RAMA III OFFICE",
                        BranchNameTH = "สาขาสำนักเพลินจิต",
                        XLongtitude = 100.547210773 + 0.001 * i,
                        YLatitude = 13.6770020762,
                        Province = null

                    });
                }

                return fakeResult;
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "listbranchbyversiondate");
                if (versionDate.HasValue)
                {
                    queryString.Add("versiondate", versionDate.ToDateTimeStringFormat(true, false, flagFormat: 1));
                }

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<LocateList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<LocateList>(ex, false);
            }
        }

        /// <summary>
        /// Returns the bank list. In "sim" mode it returns a fixed list of five banks. Otherwise a
        /// cached successful reply is returned if one exists, and a network request is made only
        /// when it does not.
        /// </summary>
        public async Task<BankList> ListBank()
        {
            // The "sim" branch comes before the cache check, so simulated data never reads or
            // fills cachedBankList.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                BankList fakeResult = new BankList() { Bank = new List<BankEntity>() };
                fakeResult.Bank.Add(new BankEntity() { BankCode = "025", BankABBR = "", BankNameEN = "Dalviro Bank", BankNameTH = "ธนาคารตัวอย่าง" });
                fakeResult.Bank.Add(new BankEntity() { BankCode = "002", BankABBR = "", BankNameEN = "Bangkok Bank", BankNameTH = "ธนาคารกรุงเทพ" });
                fakeResult.Bank.Add(new BankEntity() { BankCode = "004", BankABBR = "", BankNameEN = "Kasikorn Bank", BankNameTH = "ธนาคารกสิกรไทย" });
                fakeResult.Bank.Add(new BankEntity() { BankCode = "006", BankABBR = "", BankNameEN = "Krung Thai Bank", BankNameTH = "ธนาคารกรุงไทย" });
                fakeResult.Bank.Add(new BankEntity() { BankCode = "073", BankABBR = "", BankNameEN = "Land and Houses Bank", BankNameTH = "ธนาคารแลนด์ แอนด์ เฮ้าส์" });
                return fakeResult;
            }

            // Once cachedBankList is set, later calls return that same object and send no request.
            if (cachedBankList != null)
            {
                return cachedBankList;
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "ListBank");

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);
                var bankList = DeserializeObject<BankList>(result);

                // The reply is cached only when it is not an error and holds at least one bank, so
                // failed or empty replies are fetched again on the next call. If deserialization
                // produced null, the IsError call would throw, and the catch block below would
                // handle it.
                if (!bankList.IsError() && bankList.Bank != null && bankList.Bank.Count > 0)
                {
                    cachedBankList = bankList;
                }

                // The reply is returned whether or not it was cached, so an error or empty list
                // still reaches the caller.
                return bankList;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<BankList>(ex, false);
            }
        }

        /// <summary>
        /// Returns the fixed-deposit term options. It uses a canned list in "sim" mode, and
        /// otherwise a cached non-empty reply or a fresh request.
        /// </summary>
        public async Task<ListOfValueList> ListFixedDepType()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(500);
                // The simulated terms use their month count as ListOfValueID: "3", "6", "12" and
                // "24", each with matching English and Thai names and a short code such as "12M".
                return new ListOfValueList() { new ListOfValueEntity() { ListOfValueID = "3", ListOfValueName = "3 Months", ListOfValueNameTH = "3 เดือน", Description = "3M" },
                    new ListOfValueEntity() { ListOfValueID = "6", ListOfValueName = "6 Months", ListOfValueNameTH = "6 เดือน", Description = "6M" },
                    new ListOfValueEntity() { ListOfValueID = "12", ListOfValueName = "12 Months", ListOfValueNameTH = "12 เดือน", Description = "12M" },
                    new ListOfValueEntity() { ListOfValueID = "24", ListOfValueName = "24 Months", ListOfValueNameTH = "24 เดือน", Description = "24M" } };
            }

            // Like cachedBankList, this cache is used only outside "sim" mode.
            if (cachedFixedDepTypeList != null)
            {
                return cachedFixedDepTypeList;
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "listfixeddeptype");

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                var fixedDepTypeList = DeserializeObject<ListOfValueList>(result);
                // Only a list with one or more entries is cached, so an empty reply causes a new
                // request on the next call.
                if (fixedDepTypeList.Count > 0)
                {
                    cachedFixedDepTypeList = fixedDepTypeList;
                }

                return fixedDepTypeList;
            }
            catch (Exception ex)
            {
                // An empty list is built here and the error code and message are copied onto it,
                // so the caller gets an empty ListOfValueList that still carries the failure
                // details.
                ListOfValueList listOfValueList = new ListOfValueList();
                BaseEntity errorResult = await CreateResultFromException<BaseEntity>(ex, false);
                listOfValueList.ErrorCode = errorResult.ErrorCode;
                listOfValueList.ErrorMessage = errorResult.ErrorMessage;
                return listOfValueList;
            }
        }

        /// <summary>
        /// Requests the greeting background for the overview screen. In "sim" mode it returns an
        /// entity that carries only an error code and message, without an image.
        /// </summary>
        public async Task<BackgroundImageEntity> GetGreetingForOverview()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new BackgroundImageEntity()
                {
                    ErrorCode = "TEST001",
                    ErrorMessage = "no message"
                };
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "getgreetingforoverview");
                // The device's local current time is sent under "now", formatted by
                // ToDateTimeStringFormat. This lets the reply depend on when the call is made.
                queryString.Add("now", DateTime.Now.ToDateTimeStringFormat(true, false, flagFormat: 1));

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<BackgroundImageEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<BackgroundImageEntity>(ex, false);
            }
        }

        /// <summary>
        /// Requests the login background. It follows the same pattern as GetGreetingForOverview:
        /// the same "sim" reply and the same local "now" parameter, but the "getbackgroundlogin"
        /// service name.
        /// </summary>
        public async Task<BackgroundImageEntity> GetBackgroundLogin()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new BackgroundImageEntity()
                {
                    ErrorCode = "TEST001",
                    ErrorMessage = "no message"
                };
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "getbackgroundlogin");
                queryString.Add("now", DateTime.Now.ToDateTimeStringFormat(true, false, flagFormat: 1));


                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<BackgroundImageEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<BackgroundImageEntity>(ex, false);
            }
        }

        /// <summary>
        /// Lists scheduler reminders for the customer ID passed in custIdMd5. In "sim" mode it
        /// returns an empty SchedulerReminderBusinessList.
        /// </summary>
        public async Task<SchedulerReminderBusinessList> ListSchedulerReminderByCustomerID(string custIdMd5, int? scheduleType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new SchedulerReminderBusinessList();
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "listschedulerreminderbycustomerid");
                queryString.Add("custidmd5", custIdMd5);

                // A null scheduleType omits the "scheduletype" key. A value, for example 2, is
                // sent as "2".
                if (scheduleType.HasValue)
                {
                    queryString.Add("scheduletype", scheduleType.Value.ToString());
                }

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<SchedulerReminderBusinessList>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SchedulerReminderBusinessList>(ex, false);
            }
        }

        /// <summary>
        /// Fetches one reminder by its schedule ID. In "sim" mode it returns a new empty
        /// SchedulerReminderBusinessEntity.
        /// </summary>
        public async Task<SchedulerReminderBusinessEntity> GetSchedulerReminderByScheduleID(string scheduleid)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new SchedulerReminderBusinessEntity();
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "getschedulerreminderbyscheduleid");
                queryString.Add("scheduleid", scheduleid);

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<SchedulerReminderBusinessEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SchedulerReminderBusinessEntity>(ex, false);
            }
        }

        /// <summary>
        /// Deletes one reminder by its schedule ID. In "sim" mode it returns a default ResultEntity
        /// with no fields set, unlike the success-shaped reply in UpdateKYCReview.
        /// </summary>
        public async Task<ResultEntity> DeleteSchedulerReminder(string scheduleid)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity();
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "deleteschedulerreminder");
                queryString.Add("scheduleid", scheduleid);

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }


        /// <summary>
        /// Requests the profile image address. In "sim" mode it returns a ResultEntity whose
        /// ResultValue holds a fixed image address.
        /// </summary>
        public async Task<ResultEntity> GetURLImageProfile()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity() { ResultValue = "https://s8.postimg.org/6vhnr4nf9/profile_sample.jpg" };
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "geturlimageprofile");

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the customer, device and rooted-device state to the "getjailbreak" service and
        /// returns the announcement it replies with. The timeout parameter does not appear in the
        /// request.
        /// </summary>
        public async Task<AnnouncementEntity> GetJailBreakDisplay(string custid, string custmd5, string deviceguid, bool isRooting, bool iswarningaccept, bool isgetannounce, bool timeout = false)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // In "sim" mode it returns empty English and Thai announcement text with IsWarning
                // false.
                return new AnnouncementEntity() { AnnouncementEN = "", AnnouncementTH = "", IsWarning = false };
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "getjailbreak");
                queryString.Add("custid", custid);
                queryString.Add("custmd5", custmd5);
                queryString.Add("deviceguid", deviceguid);
                // Each bool is sent through ToString, so the service receives "True" or "False".
                queryString.Add("isjailbroken", isRooting.ToString());
                queryString.Add("iswarningaccept", iswarningaccept.ToString());
                queryString.Add("isgetannounce", isgetannounce.ToString());

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);
                return DeserializeObject<AnnouncementEntity>(result);
            }
            catch (Exception)
            {
                // Unlike the other methods, this one drops the exception and returns a new
                // AnnouncementEntity with no error code or message filled in.
                return new AnnouncementEntity();
            }
        }

        /// <summary>
        /// Fetches the current announcement. There is no "sim" branch, so a request is sent in
        /// every mode.
        /// </summary>
        public async Task<AnnouncementEntity> GetAnnouncement()
        {
            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "getannouncement");

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<AnnouncementEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AnnouncementEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends log text to the extended landing-page service. It returns an empty ResultEntity
        /// without sending when the mode is "sim" or when
        /// MobileLogServiceUtils.IsMobileLogCircuitOn returns false.
        /// </summary>
        public async Task<ResultEntity> MobileLogException(string logData, string submodule = null)
        {
            if (PrinoMex.Current.Mode == "sim" || !BrasaRex.Services.MobileLogServiceUtils.IsMobileLogCircuitOn())
                return new ResultEntity();

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "mobilelogexception");
                queryString.Add("logdata", logData);

                // The "submodule" key is sent only when its value is neither null nor empty, so
                // the default null adds no key.
                if (!String.IsNullOrEmpty(submodule))
                {
                    queryString.Add("submodule", submodule);
                }

                // This call goes to URL_LANDINGPAGE_EXTEND_SERVICE rather than the usual service,
                // and it passes two extra false arguments, as GetConfigVersionApp also does.
                var result = await SendRequestAsync(URL_LANDINGPAGE_EXTEND_SERVICE, queryString, false, false);
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Requests the app version configuration for the running platform. In "sim" mode it
        /// returns an empty ResultEntity.
        /// </summary>
        public async Task<ResultEntity> GetConfigVersionApp()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity();
            }

            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();

                // Only iOS gets "getversionios". Every other runtime platform reported by
                // Device.RuntimePlatform falls into the else branch and asks for
                // "getversionandroid".
                if (Device.RuntimePlatform == Device.iOS)
                {
                    queryString.Add("servicename", "getversionios");
                }
                else
                {
                    queryString.Add("servicename", "getversionandroid");
                }

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString, false, false);

                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }

        }

        /// <summary>
        /// Requests the newer announcement message for a user name. There is no "sim" branch, and
        /// errors become an AnnouncementContentEntity.
        /// </summary>
        public async Task<AnnouncementContentEntity> GetAnnouncementMessageNew(String userName = "")
        {
            try
            {
                IDictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("servicename", "getannouncementmessagenew");
                // With the default argument, "username" is still sent, but with an empty value.
                queryString.Add("username", userName);

                var result = await SendRequestAsync(URL_LANDINGPAGE_SERVICE, queryString);

                return DeserializeObject<AnnouncementContentEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<AnnouncementContentEntity>(ex, false);
            }
        }


    }
}
