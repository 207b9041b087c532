/*
 * Fetches published content, "what's new" and exclusive menus, breaker-menu lists, banner
 * campaigns and a few mutual-fund and update calls, as one part of the SyrorelConnection partial
 * class. Most methods follow one pattern: when PrinoMex.Current.Mode is "sim" they return objects
 * built locally without calling SendRequestAsync. Otherwise they fill a string dictionary whose
 * "servicename" entry picks the remote operation, send it to URL_COMMON_THREAD_SERVICE or
 * URL_THREAD_SERVICE, and parse the reply with DeserializeObject. Exceptions caught in those try
 * blocks go to CreateResultFromException, whose awaited result becomes the return value.
 * PrinoMex.Current is shared state here: Mode is read everywhere, and GetJointBreakerMenu writes
 * IsJoint.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using ModernHttpClient;
using Newtonsoft.Json;
using BrasaRex.DTO;
using System.Net.Http.Formatting;

using System.Dynamic;
namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns the published content items for one page and content type. In sim mode it
        /// returns six fixed entries after a one-second pause. Otherwise it calls the common thread
        /// service with servicename "ListContentPublished" and the two ints sent as decimal
        /// strings.
        /// </summary>
        public async Task<ContentList> ListContentPublished(int contentPage, int contentType)
        {
           // The mode test is an exact, case-sensitive string comparison, so only the lowercase
           // value "sim" selects the local branch; any other value, null included, goes to the
           // remote call below.
           if(PrinoMex.Current.Mode == "sim")
            {
                // Pauses for one second before the list is built, so the method completes
                // asynchronously in sim mode as it does for a real request.
                await Task.Delay(1000);
                // A new ContentList is made on each call, so callers never share one list instance
                // between calls.
                ContentList cl = new ContentList();
                // Contents gets a fresh list here so that the Add calls below have something to
                // append to.
                cl.Contents = new List<ContentEntity>();
                
               
                // Each of the six entries copies contentPage and contentType from the arguments,
                // so every page/type pair yields the same six items. This first entry puts
                // ActionType AppliationForm in all three button slots, with the same short numeric
                // string in ActionURL1 to ActionURL3 and a page address in ActionURLEN1 and
                // ActionURLEN2.
                cl.Contents.Add(new ContentEntity {
                    ContentID = 0,
                    ContentPage = contentPage,
                    ContentType = contentType,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/c570433e-5d2f-43c2-b843-50204c3217aa/kse-mgm-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/c570433e-5d2f-43c2-b843-50204c3217aa/kse-mgm-banner-02.jpg.aspx?resizemode=1",
                    ImageEnglishPath = "https://www.dalviro.example/bank/getmedia/c570433e-5d2f-43c2-b843-50204c3217aa/kse-mgm-banner-02.jpg.aspx?resizemode=1",
                    ImageThaiPath = "https://www.dalviro.example/bank/getmedia/c570433e-5d2f-43c2-b843-50204c3217aa/kse-mgm-banner-02.jpg.aspx?resizemode=1",
                    DetailEnglish = "NEW",
                    DetailThai = "NEW",
                    ActionType1 = (int)Constants.ActionType.AppliationForm,
                    ActionURL1 = "48",
                    ActionURLEN1 = "https://www.dalviro.example/bank/th/lending/personal-loan-i-fin.html?viewmode=0",
                    ActionType2 = (int)Constants.ActionType.AppliationForm,
                    ButtonNameEN1 = "iFIN",
                    ButtonNameTH1 = "iFIN",
                    ButtonNameEN2 = "iFIN",
                    ButtonNameTH2 = "iFIN",
                    ActionURL2 = "48",
                    ActionURLEN2 = "https://www.dalviro.example/bank/th/lending/personal-loan-i-fin.html?viewmode=0",
                    ActionType3 = (int)Constants.ActionType.AppliationForm,
                    ActionURL3 = "48",
                    ButtonNameEN3 = "iFIN",
                    ButtonNameTH3 = "iFIN",

                });


                // ContentID 1 mixes action kinds. Slot 1 is WebPage, where ActionURL1 and
                // ActionURLEN1 hold different addresses for the two languages. Slots 2 and 3 are
                // AppliationForm with numeric ActionURL values and no English URL. DetailEnglish
                // and DetailThai contain <b> tags, so the display side receives HTML markup in
                // these fields.
                cl.Contents.Add(new ContentEntity {
                    ContentID = 1,
                    ContentPage = contentPage,
                    ContentType = contentType,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    ImageEnglishPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    ImageThaiPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    DetailEnglish = "Detail in <b>English</b> welcome to Dalviro",
                    DetailThai = "Detail in <b>Thai</b> welcome to Dalviro",
                    ActionType1 = (int)Constants.ActionType.WebPage,
                    ActionURL1 = "https://www.macthai.com",
                    ActionURLEN1 = "https://www.yahoo.com",
                    ButtonNameEN1 = "Apply Now",
                    ButtonNameTH1 = "สมัครเลย",
                    ActionType2 = (int)Constants.ActionType.AppliationForm,
                    ActionURL2 = "34",
                    ButtonNameEN2 = "OPEN ACCOUNT",
                    ButtonNameTH2 = "เปิดบัญชี",
                    ActionType3 = (int)Constants.ActionType.AppliationForm,
                    ActionURL3 = "1",
                    ButtonNameEN3 = "TRANSFER",
                    ButtonNameTH3 = "โอนเงิน",

                });

                // ContentID 2 sets icon paths but no image paths or detail text. It also leaves
                // ButtonNameEN1 and ButtonNameTH1 unset even though slot 1 has a WebPage action,
                // so only slots 2 and 3 carry button labels.
                cl.Contents.Add(new ContentEntity {
                    ContentID = 2,
                    ContentPage = contentPage,
                    ContentType = contentType,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/c570433e-5d2f-43c2-b843-50204c3217aa/kse-mgm-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/c570433e-5d2f-43c2-b843-50204c3217aa/kse-mgm-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = (int)Constants.ActionType.WebPage,
                    ActionURL1 = "http://www.yahoo.com",
                    ActionURLEN1 = "http://www.yahoo.com",
                    ActionType2 = (int)Constants.ActionType.WebPage,
                    ButtonNameEN2 = "MORE DETAIL",
                    ButtonNameTH2 = "รายละเอิียด",
                    ActionURL2 = "http://www.dalviro.example",
                    ActionURLEN2 = "http://www.dalviro.example",
                    ActionType3 = (int)Constants.ActionType.AppliationForm,
                    ActionURL3 = "35",
                    ButtonNameEN3 = "SETTINGS",
                    ButtonNameTH3 = "ตั้งค่า",

                });
                // Entries 3, 4 and 5 share one shape: a shared icon path and a single
                // AppliationForm action in slot 1, with ActionURL1 set to "1001", "1002" and
                // "1004" in turn. Slots 2 and 3 and every button name keep their defaults.
                cl.Contents.Add(new ContentEntity {
                    ContentID = 3,
                    ContentPage = contentPage,
                    ContentType = contentType,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = (int)Constants.ActionType.AppliationForm,
                    ActionURL1 = "1001",
                });
                // Same shape as ContentID 3, differing only in the ID and in ActionURL1.
                cl.Contents.Add(new ContentEntity {
                    ContentID = 4,
                    ContentPage = contentPage,
                    ContentType = contentType,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = (int)Constants.ActionType.AppliationForm,
                    ActionURL1 = "1002",
                });
                cl.Contents.Add(new ContentEntity {
                    ContentID = 5,
                    ContentPage = contentPage,
                    ContentType = contentType,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = (int)Constants.ActionType.AppliationForm,
                    ActionURL1 = "1004",
                });
                // Returns the six entries in insertion order, ContentID 0 through 5; nothing in
                // this branch filters by the arguments.
                return cl;
            }
            try
            {
                // Each call builds its own parameter dictionary. Dictionary.Add throws on a
                // repeated key, so each parameter name can appear only once.
                IDictionary<string, string> param = new Dictionary<string, string>();
                // The "servicename" value picks the remote operation. It is sent exactly as
                // written here, in mixed case.
                param.Add("servicename", "ListContentPublished");
                // Convert.ToString on an int gives its decimal digits; a contentPage of 3 is sent
                // as "3".
                param.Add("contentPage", Convert.ToString(contentPage));
                param.Add("contentType", Convert.ToString(contentType));
                // Goes to the common thread service with both boolean flags true, the same flags
                // every request in this file passes. The reply is awaited as a raw string before
                // it is parsed.
                string result = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, param, true , true);
                // Any exception thrown by this parse or by the request above is handled by the
                // catch below, not passed to the caller.
                return DeserializeObject<ContentList>(result);
            }
            catch (Exception ex)
            {
                // The exception and the flag false are handed to CreateResultFromException, and
                // the ContentList it produces is what this method returns on failure.
                return await CreateResultFromException<ContentList>(ex,false);
            }
        }

        /// <summary>
        /// Looks up one published content item by product code. In sim mode it first searches the
        /// sim output of ListContentPublished, then has a fixed reply for "435" and a general reply
        /// for every other code. Otherwise it queries the common thread service with
        /// "getcontentpublishedbyproductcode".
        /// </summary>
        public async Task<ContentEntity> GetContentPublishedByProductCode(string productCode)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Reuses the sim list, so this path also waits through that method's one-second
                // delay. The zeros passed in are only copied into the entries' ContentPage and
                // ContentType.
                ContentList cl = await ListContentPublished(0, 0);
                // A linear scan that returns the first entry in list order whose ProductCode
                // matches.
                foreach (var content in cl.Contents)
                {
                    // String == is an ordinal, case-sensitive comparison and treats two nulls as
                    // equal, so "abc" does not match "ABC".
                    if (content.ProductCode == productCode)
                    {
                        return content;
                    }
                }

                // Only the exact string "435" takes this branch; "0435" or " 435" fall through to
                // the general reply below.
                if (productCode == "435")
                {
                   
                    // This reply differs from the list entries in several ways. Its icons use
                    // "~/"-prefixed relative paths. Its text and image fields are empty strings
                    // rather than null. Slot 3 has ActionType ProductCode but empty ActionURL3 and
                    // ActionProductCode3. ContentType 8 and ContentPage 1 are fixed, whatever the
                    // input.
                    return new ContentEntity {
                        ContentID = 3906, 
                        CategoryID = 56, 
                        BusinessUnit = 4, 
                        ContentType = 8, 
                        ContentName = "Register NDID New Login", 
                        ProductStatus = 3, 
                        ProductCode = "435", 
                        NameThai = "", 
                        NameEnglish = "", 
                        HeadlineThai = "", 
                        HeadlineEnglish = "", 
                        DetailThai = "", 
                        DetailEnglish = "", 
                        NotificationMsg = "", 
                        BannerDescription = "", 
                        IconThaiPath = "~/resource/cmsimage/recommendation/20181116_113739496.png", 
                        IconEnglishPath = "~/resource/cmsimage/recommendation/20181116_113744473.png", 
                        ImageThaiPath = "", 
                        ImageEnglishPath = "", 
                        HotImage = "", 
                        HotLevel = null, 
                        HotDescription = "", 
                        ButtonTheme = null, 
                        ActionType1 = (int)Constants.ActionType.WebPage, 
                        IsLead1 = false, 
                        ActionURL1 = "https://www.dalviro.example/bank/th/lending/syrorel-mee-tae-hai.html", 
                        ActionProductCode1 = "", 
                        ActionType2 = (int)Constants.ActionType.AppliationForm, 
                        IsLead2 = false, 
                        ActionURL2 = "53", 
                        ActionProductCode2 = "", 
                        ActionType3 = (int)Constants.ActionType.ProductCode, 
                        IsLead3 = false, 
                        ActionURL3 = "", 
                        ActionProductCode3 = "", 
                        Gender = null, 
                        Age1Begin = null, 
                        Age1End = null, 
                        Age2Begin = null, 
                        Age2End = null, 
                        ContentPage = 1, 
                        OperatingSystem = 1, 
                        ProductCode1 = "", 
                        ProductCode2 = "", 
                        ProductCode3 = "", 
                        ProductCode4 = "", 
                        ButtonNameTH1 = "สมัคร", 
                        ButtonNameEN1 = "Apply Now", 
                        ButtonNameTH2 = "เปิดบัญชี", 
                        ButtonNameEN2 = "Apply Now", 
                        ActionURLEN1 = "https://www.dalviro.example/bank/en/lending/syrorel-mee-tae-hai.html", 
                        IsUnsuccessPage = false
                    };
                }
                // Reply for every other code in sim mode: ContentID 11, with a WebPage action
                // whose ActionURL1 is null and a ProductCode action in slot 3 whose ActionURL3 is
                // "34". The same object shape comes back for any unknown code.
                return new ContentEntity
                {
                    ContentID = 11,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    ImageEnglishPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    ImageThaiPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    DetailEnglish = "Detail in <b>English</b> welcome to Dalviro",
                    DetailThai = "Detail in <b>Thai</b> welcome to Dalviro",
                    ActionType1 = (int)Constants.ActionType.WebPage,
                    ActionURL1 = null,
                    ActionType2 = (int)Constants.ActionType.AppliationForm,
                    ActionURL2 = "http://www.dalviro.example",
                    ActionType3 = (int)Constants.ActionType.ProductCode,
                    ActionURL3 = "34",
                    ButtonNameEN3 = "Apply Now",
                    ButtonNameTH3 = "สมัครเลย",
                };
            }
            try
            {
                // A fresh dictionary per call, as in ListContentPublished.
                IDictionary<string, string> param = new Dictionary<string, string>();
                // This service name is all lowercase, unlike "ListContentPublished" above.
                param.Add("servicename", "getcontentpublishedbyproductcode");
                // The product code is sent exactly as given; no trimming or check for empty input
                // happens here.
                param.Add("productCode", productCode);
                // Same endpoint and flags as the content list request.
                string result = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, param, true , true);
                // The reply is parsed as a single ContentEntity rather than a list.
                return DeserializeObject<ContentEntity>(result);
            }
            catch (Exception ex)
            {
                // On failure the helper builds the ContentEntity that is returned, the same route
                // the list method uses.
                return await CreateResultFromException<ContentEntity>(ex,false);
            }
        }

        /// <summary>
        /// Lists "what's new" menu content for a content type. In sim mode it parses an embedded
        /// JSON document with the same DeserializeObject used for real replies, so the sim path
        /// also maps JSON fields onto ContentList and ContentEntity. Otherwise it calls
        /// "WhatNewMenu" on the common thread service.
        /// </summary>
        public async Task<ContentList> WhatNewMenu(int contentType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // One-second pause before the sim reply, matching ListContentPublished.
                await Task.Delay(1000);

                // A verbatim string in which each doubled quote stands for one quote character. It
                // holds one content item with MenuID1 to MenuID4 and IsnewMenu1 to IsnewMenu4 set
                // and most other fields null, plus the list envelope fields such as ErrorCode,
                // IsError and IsUnsuccessPage.
                string result = @"{
                                    ""Contents"": [
                                        {
                                            ""ContentID"": 2135,
                                            ""CategoryID"": 56,
                                            ""BusinessUnit"": 4,
                                            ""ContentType"": 9,
                                            ""ContentName"": ""DALVIRO What New Menu"",
                                            ""ProductStatus"": 3,
                                            ""ProductCode"": null,
                                            ""NameThai"": null,
                                            ""NameEnglish"": null,
                                            ""HeadlineThai"": null,
                                            ""HeadlineEnglish"": null,
                                            ""DetailThai"": null,
                                            ""DetailEnglish"": null,
                                            ""NotificationMsg"": null,
                                            ""BannerDescription"": null,
                                            ""IconThaiPath"": null,
                                            ""IconEnglishPath"": null,
                                            ""ImageThaiPath"": null,
                                            ""ImageEnglishPath"": null,
                                            ""HotImage"": null,
                                            ""HotLevel"": null,
                                            ""HotDescription"": null,
                                            ""AttachFile1"": null,
                                            ""AttachFile2"": null,
                                            ""AttachFile3"": null,
                                            ""AttachFile4"": null,
                                            ""AttachFile5"": null,
                                            ""AttachURL"": null,
                                            ""SharedFacebook"": false,
                                            ""TagKeyword"": null,
                                            ""Sequence"": null,
                                            ""Pin"": null,
                                            ""DefaultBanner"": false,
                                            ""IsActive"": true,
                                            ""PublishDate"": ""2020-08-05T08:40:33.463"",
                                            ""DisplayPeriods"": null,
                                            ""ButtonTheme"": null,
                                            ""ActionType1"": null,
                                            ""IsLead1"": false,
                                            ""ActionURL1"": null,
                                            ""ActionProductCode1"": null,
                                            ""ActionType2"": null,
                                            ""IsLead2"": false,
                                            ""ActionURL2"": null,
                                            ""ActionProductCode2"": null,
                                            ""ActionType3"": null,
                                            ""IsLead3"": false,
                                            ""ActionURL3"": null,
                                            ""ActionProductCode3"": null,
                                            ""Gender"": null,
                                            ""Age1Begin"": null,
                                            ""Age1End"": null,
                                            ""Age2Begin"": null,
                                            ""Age2End"": null,
                                            ""Age3Begin"": null,
                                            ""Age3End"": null,
                                            ""CustomerType"": null,
                                            ""TransactionType"": null,
                                            ""TransactionAmount"": null,
                                            ""IsDelete"": false,
                                            ""SubCateryName"": null,
                                            ""ParentCategoryName"": null,
                                            ""LastestState"": null,
                                            ""IpadImageThaiPath"": null,
                                            ""IpadImageEnglishPath"": null,
                                            ""ActionPage1"": null,
                                            ""ActionTemplate1"": null,
                                            ""ActionPage2"": null,
                                            ""ActionTemplate2"": null,
                                            ""CreateDate"": ""2020-08-05T08:40:33.463"",
                                            ""CreateBy"": ""System"",
                                            ""UpdateDate"": ""2020-08-05T08:40:33.463"",
                                            ""UpdateBy"": ""System"",
                                            ""ContentPage"": 0,
                                            ""OperatingSystem"": 0,
                                            ""EffectDate"": null,
                                            ""ExpiredDate"": null,
                                            ""MenuID1"": 33,
                                            ""MenuID2"": 8,
                                            ""MenuID3"": 38,
                                            ""MenuID4"": 49,
                                            ""ProductCode1"": null,
                                            ""ProductCode2"": null,
                                            ""ProductCode3"": null,
                                            ""ProductCode4"": null,
                                            ""DisplayBegin"": null,
                                            ""DisplayEnd"": null,
                                            ""ButtonNameTH1"": null,
                                            ""ButtonNameEN1"": null,
                                            ""ButtonNameTH2"": null,
                                            ""ButtonNameEN2"": null,
                                            ""ButtonNameTH3"": null,
                                            ""ButtonNameEN3"": null,
                                            ""IsnewMenu1"": true,
                                            ""IsnewMenu2"": true,
                                            ""IsnewMenu3"": true,
                                            ""IsnewMenu4"": true,
                                            ""ActionURLEN1"": null,
                                            ""ActionURLEN2"": null,
                                            ""ActionURLEN3"": null,
                                            ""CampaignBegin"": null,
                                            ""CampaignEnd"": null,
                                            ""CreatedBy"": """",
                                            ""CreatedDate"": ""2020-08-17T11:47:17.2787471+07:00"",
                                            ""UpdatedBy"": """",
                                            ""UpdatedDate"": ""2020-08-17T11:47:17.2787471+07:00"",
                                            ""ConfirmFlow"": null,
                                            ""EAIErrorCode"": null,
                                            ""EAIErrorMessage"": null,
                                            ""ErrorCode"": null,
                                            ""ErrorMessage"": null,
                                            ""IsError"": false,
                                            ""IsUnsuccessPage"": false
                                        }
                                    ],
                                    ""TotalRecord"": 0,
                                    ""EAIErrorCode"": null,
                                    ""EAIErrorMessage"": null,
                                    ""ErrorCode"": null,
                                    ""ErrorMessage"": null,
                                    ""IsError"": false,
                                    ""IsUnsuccessPage"": false
                                }";
                

                // This parse sits outside the try block further down, so an exception thrown here
                // reaches the caller instead of going to CreateResultFromException. The literal is
                // parsed again on every sim call.
                return DeserializeObject<ContentList>(result);


            }
            try
            {
                // Only servicename and contentType are sent for this request.
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "WhatNewMenu");
                // The content type is sent as its decimal string, for example 9 becomes "9".
                param.Add("contentType", Convert.ToString(contentType));
                // Common thread service with the same flags as the other requests in this file.
                string result = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, param, true , true);
                // The reply has the same ContentList shape the sim JSON above mirrors.
                return DeserializeObject<ContentList>(result);
            }
            catch (Exception ex)
            {
                // Failures are turned into a ContentList by the shared exception helper.
                return await CreateResultFromException<ContentList>(ex,false);
            }
        }

        /// <summary>
        /// Builds the same one-item list on every call, regardless of mode, after a one-second
        /// pause. The single ContentEntity has only MenuID1 set, to 50.
        /// </summary>
        public async Task<ContentList> ExclusiveMenu(int contentType)
        {
            // Here the delay runs unconditionally; the other methods pause only inside their sim
            // branch.
            await Task.Delay(1000);
            ContentList cl = new ContentList();
            // The list is created before the single Add below appends to it.
            cl.Contents = new List<ContentEntity>();

            cl.Contents.Add(new ContentEntity {MenuID1 = 50
            });

            // A new ContentList comes back on each call, so callers may change it without
            // affecting later calls.
            return cl;
        }

        /// <summary>
        /// Requests a mutual-fund statement list for an account number and a year from
        /// URL_THREAD_SERVICE rather than the common service. In sim mode it returns at once, with
        /// no delay, an object carrying only ErrorCode "0000" and ErrorMessage "Success".
        /// </summary>
        public async Task<MutualFundStatementList> ListLTFRMFHistorySubscriptByYear2(string mfaccno, int year)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Only the error fields are set, so any list property on the result keeps its
                // default.
                return new MutualFundStatementList
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                };
            }

            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                // The service name is lowercase and is sent exactly as written.
                param.Add("servicename", "listltfrmfsubscribebyyear");
                // The account number is passed through unchanged; no format check happens here.
                param.Add("mfaccno", mfaccno);
                // The year is sent as its decimal digits, with no range check in this method.
                param.Add("year", Convert.ToString(year));
                // Uses URL_THREAD_SERVICE; the menu and content calls use
                // URL_COMMON_THREAD_SERVICE.
                string result = await SendRequestAsync(URL_THREAD_SERVICE , param, true , true);
                return DeserializeObject<MutualFundStatementList>(result);
            }
            catch (Exception ex)
            {
                // A failure gives whatever MutualFundStatementList the helper builds.
                return await CreateResultFromException<MutualFundStatementList>(ex,false);
            }
        }

        /// <summary>
        /// Asks URL_THREAD_SERVICE for this year's redemption list for one account. In sim mode it
        /// returns only ErrorCode "0000" and ErrorMessage "Success".
        /// </summary>
        public async Task<MutualFundCutomerList> ListLTFRedemptionInThisYear2(string mfaccno)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new MutualFundCutomerList
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",
                };
            }

            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                // Only the account number goes with the service name; no year is sent for this
                // call.
                param.Add("servicename", "listltfredemptionthisyear");
                param.Add("mfaccno", mfaccno);

                // The same thread service and flags as the statement request above.
                string result = await SendRequestAsync(URL_THREAD_SERVICE, param, true , true);
                return DeserializeObject<MutualFundCutomerList>(result);
            }
            catch (Exception ex)
            {
                // Failures are returned through the shared exception helper.
                return await CreateResultFromException<MutualFundCutomerList>(ex,false);
            }
        }


        /// <summary>
        /// Sends "updatenewloantype" with no parameters other than servicename and returns the
        /// parsed ResultEntity. In sim mode it returns a ResultEntity with every property at its
        /// default.
        /// </summary>
        public async Task<ResultEntity> UpdateNewLoanType()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                };
            }

            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                // servicename is the only entry in the dictionary.
                param.Add("servicename", "updatenewloantype");

                string result = await SendRequestAsync(URL_THREAD_SERVICE, param, true , true);
                // The reply is parsed into a ResultEntity as-is.
                return DeserializeObject<ResultEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex,false);
            }
        }


        /// <summary>
        /// Fetches the joint breaker-menu list from the common thread service. In sim mode it also
        /// sets the shared PrinoMex.Current.IsJoint flag to false before returning an empty list.
        /// </summary>
        public async Task<BreakerMenuList> GetJointBreakerMenu()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // This write happens only in sim mode. The remote path below leaves IsJoint as it
                // was, and any other code reading the flag sees the new value.
                PrinoMex.Current.IsJoint = false;
                // The list is empty but not null, so callers can enumerate BreakerMenus without a
                // null check.
                return new BreakerMenuList
                {
                    BreakerMenus = new List<BreakerMenuEntity>()
                };
            }

            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    return new BreakerMenuList
                    {
                        BreakerMenus = new List<BreakerMenuEntity>()
                        
                    };
                }
                IDictionary<string, string> param = new Dictionary<string, string>();
                // Only the service name is sent.
                param.Add("servicename", "getjointbreakermenulist");
                // Common thread service with the same flags as the other calls.
                string result = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, param, true , true);
                // Parsed into the same BreakerMenuList type that GetBreakerMenu returns.
                return DeserializeObject<BreakerMenuList>(result);
            }
            catch (Exception ex)
            {
                // Failures go through the shared exception helper.
                return await CreateResultFromException<BreakerMenuList>(ex,false);
            }
        }


        /// <summary>
        /// Fetches the breaker-menu list from the common thread service. Here the sim check sits
        /// inside the try block, so an exception while building the sim list goes to the same
        /// handler as a request failure.
        /// </summary>
        public async Task<BreakerMenuList> GetBreakerMenu()
        {
            try
            {
                if(PrinoMex.Current.Mode == "sim")
                {
                    // The sim reply has ErrorCode "0000" and three MENU entries with IDs "37",
                    // "43" and "41", in that order. Each has Is_Active 0, and in each the
                    // Alert_msg_EN and Alert_msg_TH values are the same text.
                    return new BreakerMenuList
                    {
                        ErrorCode = "0000",
                        ErrorMessage = "success",
                        BreakerMenus = new List<BreakerMenuEntity>()
                        {                            
                        new BreakerMenuEntity()
                        {
                            // ID is a string here, for example "37", not an int.
                            ID = "37",
                            Category = "MENU",
                            Is_Active = 0,
                            Alert_msg_EN = "37 ไม่สามารถสมัครบริการได้ในขณะนี้",
                            Alert_msg_TH = "37 ไม่สามารถสมัครบริการได้ในขณะนี้"
                        }
                        ,
                        new BreakerMenuEntity()
                        {
                            ID = "43",
                            Category = "MENU",
                            Is_Active = 0,
                            Alert_msg_EN = "43 ไม่สามารถสมัครบริการได้ในขณะนี้",
                            Alert_msg_TH = "43 ไม่สามารถสมัครบริการได้ในขณะนี้"
                        }
                        ,
                                                
                        new BreakerMenuEntity()
                        {
                            ID = "41",
                            Category = "MENU",
                            Is_Active = 0,
                            Alert_msg_EN = "[41] ขออภัย ธนาคารกำลังพัฒนาระบบการขอสินเชื่อส่วนบุคคลให้มีประสิทธิภาพมากขึ้น และจะกลับมาใช้ได้ภายในวันที่ 27 เม.ย. 63 หากต้องการสมัครสินเชื่อส่วนบุคคล กรุณาติดต่อสาขา หรือ โทร 1234",
                            Alert_msg_TH = "[41] ขออภัย ธนาคารกำลังพัฒนาระบบการขอสินเชื่อส่วนบุคคลให้มีประสิทธิภาพมากขึ้น และจะกลับมาใช้ได้ภายในวันที่ 27 เม.ย. 63 หากต้องการสมัครสินเชื่อส่วนบุคคล กรุณาติดต่อสาขา หรือ โทร 1234"
                        }
                            
                        }
                    };
                }
                IDictionary<string, string> param = new Dictionary<string, string>();
                // Only servicename goes in the request body for the breaker list.
                param.Add("servicename", "getbreakermenulist");
                // Common thread service with both flags true.
                string result = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, param, true , true);
                // The parsed list replaces the sim entries when not in sim mode.
                return DeserializeObject<BreakerMenuList>(result);


            }
            catch (Exception ex)
            {
                // The exception is passed to CreateResultFromException with false, like the other
                // methods in this file.
                return await CreateResultFromException<BreakerMenuList>(ex,false);
            }
        }


        /// <summary>
        /// Posts "updatebeforconsent" to URL_THREAD_SERVICE and discards the reply. It returns
        /// void, so a caller carries on as soon as the method reaches its first incomplete await,
        /// and nothing tells the caller when the request finishes.
        /// </summary>
        public async void UpdateBeforConsent()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // In sim mode it returns before any request is built.
                return;
            }

            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                // servicename is the only parameter sent.
                param.Add("servicename", "updatebeforconsent");
                // The reply string is awaited but never read.
                await SendRequestAsync(URL_THREAD_SERVICE, param, true , true);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Lists banner campaigns for a page and a campaign type. In sim mode it returns five fixed
        /// BannerCampaignEntity items after a one-second pause. Otherwise it calls
        /// "listbannercampaignpublished" with both ints as strings.
        /// </summary>
        public async Task<BannerCampaignList> ListBannerCampaignPublished(int campaignPage, int campaignType)
        {
           // Same exact, case-sensitive mode test as the other methods.
           if(PrinoMex.Current.Mode == "sim")
            {
                // The same one-second pause as ListContentPublished.
                await Task.Delay(1000);
                // A new BannerCampaignList is made per call.
                BannerCampaignList cl = new BannerCampaignList();
                // The list is created before the Adds below append to it.
                cl.BannerCampaigns = new List<BannerCampaignEntity>();

                // Unlike the content entries, these items do not copy campaignPage or
                // campaignType; each carries only its CampaignID plus media and action fields.
                // This first one has the same field values as content entry 1.
                cl.BannerCampaigns.Add(new BannerCampaignEntity {
                    CampaignID = 1,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    ImageEnglishPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    ImageThaiPath = "https://www.dalviro.example/bank/getmedia/4220c365-ebe3-4001-bf28-f4beb185403b/homeforcash-banner-02.jpg.aspx?resizemode=1",
                    DetailEnglish = "Detail in <b>English</b> welcome to Dalviro",
                    DetailThai = "Detail in <b>Thai</b> welcome to Dalviro",
                    ActionType1 = (int)Constants.ActionType.WebPage,
                    ActionURL1 = "https://www.macthai.com",
                    ActionURLEN1 = "https://www.yahoo.com",
                    ButtonNameEN1 = "Apply Now",
                    ButtonNameTH1 = "สมัครเลย",
                    ActionType2 = (int)Constants.ActionType.AppliationForm,
                    ActionURL2 = "34",
                    ButtonNameEN2 = "OPEN ACCOUNT",
                    ButtonNameTH2 = "เปิดบัญชี",
                    ActionType3 = (int)Constants.ActionType.AppliationForm,
                    ActionURL3 = "1",
                    ButtonNameEN3 = "TRANSFER",
                    ButtonNameTH3 = "โอนเงิน",

                });


                // CampaignID 2 has the same icon, action and button values as content entry 2.
                cl.BannerCampaigns.Add(new BannerCampaignEntity {
                    CampaignID = 2,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/c570433e-5d2f-43c2-b843-50204c3217aa/kse-mgm-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/c570433e-5d2f-43c2-b843-50204c3217aa/kse-mgm-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = (int)Constants.ActionType.WebPage,
                    ActionURL1 = "http://www.yahoo.com",
                    ActionURLEN1 = "http://www.yahoo.com",
                    ActionType2 = (int)Constants.ActionType.WebPage,
                    ButtonNameEN2 = "MORE DETAIL",
                    ButtonNameTH2 = "รายละเอิียด",
                    ActionURL2 = "http://www.dalviro.example",
                    ActionURLEN2 = "http://www.dalviro.example",
                    ActionType3 = (int)Constants.ActionType.AppliationForm,
                    ActionURL3 = "35",
                    ButtonNameEN3 = "SETTINGS",
                    ButtonNameTH3 = "ตั้งค่า",

                });
                // CampaignIDs 3 to 5 have the same single slot-1 AppliationForm action and
                // ActionURL1 values as content entries 3 to 5.
                cl.BannerCampaigns.Add(new BannerCampaignEntity {
                    CampaignID = 3,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = (int)Constants.ActionType.AppliationForm,
                    ActionURL1 = "1001",
                });
                cl.BannerCampaigns.Add(new BannerCampaignEntity {
                    CampaignID = 4,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = (int)Constants.ActionType.AppliationForm,
                    ActionURL1 = "1002",
                });
                cl.BannerCampaigns.Add(new BannerCampaignEntity {
                    CampaignID = 5,
                    IconEnglishPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    IconThaiPath = "https://www.dalviro.example/bank/getmedia/c9340343-c075-4467-8140-0ca6a4096cd2/dalviro-group-banner-02.jpg.aspx?resizemode=1",
                    ActionType1 = (int)Constants.ActionType.AppliationForm,
                    ActionURL1 = "1004",
                });
                // Returns five campaigns in insertion order, CampaignID 1 through 5.
                return cl;
            }
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                // The service name is lowercase and is sent exactly as written.
                param.Add("servicename", "listbannercampaignpublished");
                // The page is sent as its decimal string, for example 2 becomes "2".
                param.Add("campaignPage", Convert.ToString(campaignPage));
                // The campaign type is converted the same way.
                param.Add("campaignType", Convert.ToString(campaignType));
                // Goes to the common thread service with both flags true.
                string result = await SendRequestAsync(URL_COMMON_THREAD_SERVICE, param, true , true);
                // The reply is parsed into a BannerCampaignList.
                return DeserializeObject<BannerCampaignList>(result);
            }
            catch (Exception ex)
            {
                // On failure the helper's BannerCampaignList is what gets returned.
                return await CreateResultFromException<BannerCampaignList>(ex,false);
            }
        }
    }
}
