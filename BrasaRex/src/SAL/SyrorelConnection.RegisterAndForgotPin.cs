/*
 * Client calls for registration, device management, OTP checks, terms content, card face images
 * and the forgot-PIN flow, each sent to a remote service and each returning a typed result entity.
 * Most methods share one shape: when the app mode reads "sim" they return a canned object, mostly
 * after a one-second wait; otherwise they build a string dictionary keyed by "servicename" and
 * post it with SendRequestAsync, or they pass a component name and an object-valued dictionary to
 * SendJsonRequestAsync. The reply text is then deserialized into the method's return type.
 * RequestNewTempPassword, CheckTermAndCondMKP and CheckMSISDNUrl have no sim branch and reach the
 * server in every mode. Exceptions inside each try go to CreateResultFromException with the same
 * return type.
 */
using BrasaRex.DAL;
using BrasaRex.DTO;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using static BrasaRex.SAL.SyrorelConnection.ModeSimResponseBuilder;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region "CallWebService"

        /// <summary>
        /// Format check of a mobile number given without a country code or country id.
        /// </summary>
        public Task<ResultEntity> CheckMobileNoThaiFormat(string mobileNo)
        {
            // Passes null for both country fields, so the request dictionary still holds those two
            // keys, with null values, instead of leaving them out.
            return CheckMobileNoThaiFormat(mobileNo, null, null);
        }

        /// <summary>
        /// Sends the number and optional country details to the checkmobilenothaiformat service and
        /// returns the server's verdict. Unlike most sim branches in this class, the canned success
        /// here comes back at once, with no one-second delay.
        /// </summary>
        public async Task<ResultEntity> CheckMobileNoThaiFormat(string mobileNo, string mobileCountryCode, int? mobileCountryID)
        {
            try
            {
                // This method tests the _mode field, while most methods in this class read
                // PrinoMex.Current.Mode. Both must say "sim" for every call to take the canned
                // path.
                if (_mode == "sim")
                {
                    return new ResultEntity() { Result = true };
                }

                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "checkmobilenothaiformat");
                param.Add("mobileno", mobileNo);
                param.Add("mobilecountrycode", mobileCountryCode);
                // The null-conditional call yields null when no country id is given, so a missing
                // id does not throw here.
                param.Add("mobilecountryid", mobileCountryID?.ToString());

                // Every form-encoded call in this file except CheckMSISDNUrl posts to
                // URL_REGISTER_SERVICE with both flags set to true.
                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                // If parsing the reply throws, control reaches the same catch as a transport
                // failure, so one handler covers both.
                return DeserializeObject<ResultEntity>(text);
            }
            catch (Exception ex)
            {
                // Every method in this file ends in this same call, with its own result type and
                // false as the second argument.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends the user name and the chosen PIN to the registerpin service. In sim mode it
        /// reports success with error code "00000" after one second, whatever the inputs.
        /// </summary>
        public async Task<ResultEntity> RegisterPin(string username, string pin)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    // The one-second wait makes the sim reply arrive after a real await, as a
                    // network reply would. The same wait appears in most sim branches below.
                    await Task.Delay(1000);
                    return new ResultEntity()
                    {
                        Result = true,
                        ErrorCode = "00000"
                    };
                }

                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("username", username);
                param.Add("servicename", "registerpin");
                param.Add("pin", pin);

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<ResultEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Calls listdevicemanagement with no data beyond the service name. The sim branch returns
        /// a newly built DeviceManagementList with no members set, so callers get whatever defaults
        /// that type has.
        /// </summary>
        public async Task<DeviceManagementList> ListDeviceManagement()
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new DeviceManagementList();
                }

                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "listdevicemanagement");

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<DeviceManagementList>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<DeviceManagementList>(ex, false);
            }
        }

        /// <summary>
        /// Sends a single device id to deletedevicemanagement. In sim mode the reply is a failure
        /// with error code "999999", which has six digits where other sim failures in this file use
        /// four.
        /// </summary>
        public async Task<ResultEntity> DeleteDeviceManagement(string guiddeviceid)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new ResultEntity()
                    {
                        Result = false,
                        ErrorCode = "999999"
                    };
                }

                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "deletedevicemanagement");
                param.Add("guiddeviceid", guiddeviceid);

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<ResultEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Asks for an OTP reference and sends the flow as the integer value of actType under
        /// "stateflow". For example, an ActivityType member with value 3 goes out as "3". Here the
        /// sim check sits before the try rather than inside it.
        /// </summary>
        public async Task<ResultEntity> GetOTPRefByUsername(ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // This ResultValue is the same string as the only password that the sim branch of
                // CheckOTPByUsername accepts, so a sim run can pass the OTP step by entering it.
                return new ResultEntity()
                {
                    Result = true,
                    ErrorCode = "0000",
                    ResultValue = "123456"
                };
            }

            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "getotprefbyusername");
                param.Add("stateflow", ((int)actType).ToString());

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<ResultEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Submits the reference number and the entered OTP to checkotpbyusername, with actType
        /// encoded under "stateflow" the same way as in GetOTPRefByUsername.
        /// </summary>
        public async Task<ResultEntity> CheckOTPByUsername(string otpRefNo, string otppassword, ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                // The sim check looks only at the password. "123456" succeeds, and any other
                // value, null or empty included, gets error "9999". The reference number and
                // actType play no part in the sim outcome.
                if (otppassword == "123456")
                {
                    return new ResultEntity()
                    {
                        Result = true,
                        ErrorCode = "0000",
                    };
                }
                else
                {
                    return new ResultEntity()
                    {
                        Result = false,
                        ErrorCode = "9999",
                        ErrorMessage = "9999 - Invalid OTP"
                    };
                }
            }


            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "checkotpbyusername");
                param.Add("refno", otpRefNo);
                param.Add("otppassword", otppassword);
                param.Add("stateflow", ((int)actType).ToString());

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<ResultEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Returns the SMS packages from listsmspackage. The sim list holds two entries whose
        /// OrderNo values 1 and 2 follow their insertion order.
        /// </summary>
        public async Task<SMSPackageList> ListSMSPackage()
        {
            try
            {
                // This also tests _mode rather than PrinoMex.Current.Mode.
                if (_mode == "sim")
                {
                    await Task.Delay(1000);
                    SMSPackageList resp = new SMSPackageList()
                    {
                        Packages = new List<SMSPackageEntity>()
                    };
                    resp.Packages.Add(new SMSPackageEntity()
                    {
                        PackageID = "1",
                        OrderNo = 1,
                        PackageName = "Package 19 Baht",
                        PackageDescription = "Pay 19 THB/Month"
                    });
                    resp.Packages.Add(new SMSPackageEntity()
                    {
                        PackageID = "2",
                        OrderNo = 2,
                        PackageName = "Package 99 Baht",
                        PackageDescription = "Pay 99 THB/Year"
                    });

                    return resp;
                }

                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "listsmspackage");

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<SMSPackageList>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SMSPackageList>(ex, false);
            }
        }

        /// <summary>
        /// Has no sim branch, so it reaches the server in every mode. userName goes under "custid",
        /// citizenID under "citizenorpassport", and dateOfBirth is passed unchanged as the caller's
        /// string, so its format is the caller's concern.
        /// </summary>
        public async Task<CustInfoEntity> RequestNewTempPassword(string userName, string accNo, string citizenID, string dateOfBirth)
        {
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "requestnewtemppassword");
                param.Add("custid", userName);
                param.Add("accno", accNo);
                param.Add("citizenorpassport", citizenID);
                param.Add("dateofbirth", dateOfBirth);

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<CustInfoEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<CustInfoEntity>(ex, false);
            }
        }

        /// <summary>
        /// Confirms an AnyID registration through the service named "confirmregisanyid", whose
        /// spelling differs from the method name. The sim reply is success with ResultValue "1".
        /// </summary>
        public async Task<ResultEntity> ConfirmRegisterAnyID()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    Result = true,
                    ResultValue = "1"
                };
            }

            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "confirmregisanyid");

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<ResultEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Sends custIdMd5, tempVersion and the integer of _actTypeFlow under "stateflow" to
        /// accepttempandcond. In sim mode it returns success with no other fields set.
        /// </summary>
        public async Task<ResultEntity> AcceptTempAndCond(string custIdMd5, string tempVersion, ActivityType _actTypeFlow)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity()
                {
                    Result = true
                };
            }

            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "accepttempandcond");
                param.Add("custidmd5", custIdMd5);
                param.Add("tempversion", tempVersion);
                param.Add("stateflow", ((int)_actTypeFlow).ToString());

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<ResultEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Submits the OTP to registeranyid and returns separate results for the mobile and
        /// citizen-id registrations. The sim reply is a partial success: the OTP and mobile results
        /// are true and the citizen result is false, with error codes and messages set for both
        /// channels and Trandate taken from the current clock.
        /// </summary>
        public async Task<RegisterAnyIDResultEntity> RegisterAnyID(string OTP)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new RegisterAnyIDResultEntity()
                {
                    OTPResult = true,
                    CitizenResult = false,
                    MobileResult = true,

                    AnyidMobile = "0900000000",
                    AnyidCitizen = "2926677333452",
                    TranCodeMobile = "Fenlarex123",
                    TranCodeCitizen = "Fenlarex222",
                    AccountRegister = "1234567890",
                    TranAccName = "Mr.MockUser Mock",
                    Trandate = DateTime.Now,
                    ErrrorCodeMobile = "84",
                    ErrorMessageMobile = "mobile error message test",
                    ErrrorCodeCitizen = "90",
                    ErrorMessageCitizen = "citizen error message test"
                };
            }

            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "registeranyid");
                param.Add("otppassword", OTP);

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<RegisterAnyIDResultEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RegisterAnyIDResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Returns page locations for a terms-and-conditions subtype. In sim mode, subtypes "47",
        /// "40", "67", "68", "69" and "41" each map to one fixed page, with the same path in all
        /// four language fields. Any other subtype, null included, falls through to the default
        /// entity at the end.
        /// </summary>
        public async Task<WebContentEntity> GetContentTermAndCond(string subtype, string termLang)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The tests are exact string matches, so a subtype carrying padding or leading
                // zeros matches none of them and gets the default page.
                if (subtype == "47")
                    return new WebContentEntity()
                    {
                        KMAHTMLPathEN = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/terms_conds/ConsentNDID_EN.html",
                        KMAHTMLPathTH = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/terms_conds/ConsentNDID_EN.html",
                        HTMLPathTH = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/terms_conds/ConsentNDID_EN.html",
                        HTMLPathEN = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/terms_conds/ConsentNDID_EN.html"
                    };
                else if (subtype == "40")
                    return new WebContentEntity()
                    {
                        KMAHTMLPathEN = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/terms_conds/Esignature_TH.html",
                        KMAHTMLPathTH = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/terms_conds/Esignature_TH.html",
                        HTMLPathTH = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/terms_conds/Esignature_TH.html",
                        HTMLPathEN = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/terms_conds/Esignature_TH.html"
                    };
                else if (subtype == "67")
                    return new WebContentEntity()
                    {
                        KMAHTMLPathEN = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/IFIN_Content_terms_Condition.html",
                        KMAHTMLPathTH = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/IFIN_Content_terms_Condition.html",
                        HTMLPathTH = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/IFIN_Content_terms_Condition.html",
                        HTMLPathEN = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/IFIN_Content_terms_Condition.html"
                    };
                else if (subtype == "68")
                    return new WebContentEntity()
                    {
                        KMAHTMLPathEN = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/IFIN_Content_Interest.html",
                        KMAHTMLPathTH = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/IFIN_Content_Interest.html",
                        HTMLPathTH = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/IFIN_Content_Interest.html",
                        HTMLPathEN = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/IFIN_Content_Interest.html"
                    };
                else if (subtype == "69")
                    return new WebContentEntity()
                    {
                        KMAHTMLPathEN = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/5_Credit_Risk_Models_02.html",
                        KMAHTMLPathTH = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/5_Credit_Risk_Models_02.html",
                        HTMLPathTH = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/5_Credit_Risk_Models_02.html",
                        HTMLPathEN = "https://uat.mobilebank.example/SYROREL.UAT8/Main.Service/resource/cmsattach/terms_conds/5_Credit_Risk_Models_02.html"
                    };
                else if (subtype == "41")
                    return new WebContentEntity()
                    {
                        KMAHTMLPathEN = "https://uat.mobilebank.example/SYROREL.PROD/Main.Service/resource/terms_conds/SYROREL_TH.html",
                        KMAHTMLPathTH = "https://uat.mobilebank.example/SYROREL.PROD/Main.Service/resource/terms_conds/SYROREL_TH.html",
                        HTMLPathTH = "https://uat.mobilebank.example/SYROREL.PROD/Main.Service/resource/terms_conds/SYROREL_TH.html",
                        HTMLPathEN = "https://uat.mobilebank.example/SYROREL.PROD/Main.Service/resource/terms_conds/SYROREL_TH.html",
                    };

                // Reached by any subtype not matched above.
                return new WebContentEntity()
                {
                    
                    KMAHTMLPathEN = "https://www.mobilebank.example/BrasaRex.MobileGateway.Service/resource/cmsattach/terms_conds/4_Credit_Information_Disclosure_Consent_02.html?version=15012020132509",
                    KMAHTMLPathTH = "https://www.mobilebank.example/BrasaRex.MobileGateway.Service/resource/cmsattach/terms_conds/4_Credit_Information_Disclosure_Consent_02.html?version=15012020132509",
                    HTMLPathTH = "https://www.mobilebank.example/BrasaRex.MobileGateway.Service/resource/cmsattach/terms_conds/4_Credit_Information_Disclosure_Consent_02.html?version=15012020132509",
                    HTMLPathEN = "https://www.mobilebank.example/BrasaRex.MobileGateway.Service/resource/cmsattach/terms_conds/4_Credit_Information_Disclosure_Consent_02.html?version=15012020132509"
                };
            }

            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "getcontenttermandcond");
                param.Add("subtype", subtype);

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<WebContentEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<WebContentEntity>(ex, false);
            }
        }

        /// <summary>
        /// Returns card face images for registration through the service "ListBinno", passing
        /// cardfaceno. The sim branch ignores cardfaceno and returns seven fixed entries.
        /// </summary>
        public async Task<CardFaceList> GetCardFaceImageForRegister(string cardfaceno)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                CardFaceList rtnList = new CardFaceList()
                {
                    CardFaceListResult = new List<CardFaceEntity>()
                };
                // Each entry carries a card id, a bin number, a business id and three relative
                // image paths. Their base is the ImageServerPath assigned once the list is filled.
                rtnList.CardFaceListResult.Add(new CardFaceEntity()
                {
                    CardID = 2,
                    BinNo = "525669",
                    BusinessID = "3",
                    CardImage = "central-luxe.png",
                    BigImagePath = "/resource/cc/big/central-luxe.png",
                    SmallImagePath = "/resource/cc/small/central-luxe.png",
                    CircleImagePath = "/resource/cc/circle/central-luxe.png"
                });
                rtnList.CardFaceListResult.Add(new CardFaceEntity()
                {
                    CardID = 22,
                    BinNo = "478447",
                    BusinessID = "6",
                    CardImage = "firstchoice-gold.png",
                    BigImagePath = "/resource/cc/big/firstchoice-gold.png",
                    SmallImagePath = "/resource/cc/small/firstchoice-gold.png",
                    CircleImagePath = "/resource/cc/circle/firstchoice-gold.png"
                });
                rtnList.CardFaceListResult.Add(new CardFaceEntity()
                {
                    CardID = 24,
                    BinNo = "523913",
                    BusinessID = "1",
                    CardImage = "k-biz.png",
                    BigImagePath = "/resource/cc/big/k-biz.png",
                    SmallImagePath = "/resource/cc/small/k-biz.png",
                    CircleImagePath = "/resource/cc/circle/k-biz.png"
                });
                rtnList.CardFaceListResult.Add(new CardFaceEntity()
                {
                    CardID = 26,
                    BinNo = "409338",
                    BusinessID = "2",
                    CardImage = "tesco-platinum.png",
                    BigImagePath = "/resource/cc/big/tesco-platinum.png",
                    SmallImagePath = "/resource/cc/small/tesco-platinum.png",
                    CircleImagePath = "/resource/cc/circle/tesco-platinum.png"
                });
                rtnList.CardFaceListResult.Add(new CardFaceEntity()
                {
                    CardID = 43,
                    BinNo = "450578",
                    BusinessID = "1",
                    CardImage = "aia-platinum.png",
                    BigImagePath = "/resource/cc/big/aia-platinum.png",
                    SmallImagePath = "/resource/cc/small/aia-platinum.png",
                    CircleImagePath = "/resource/cc/circle/aia-platinum.png"
                });
                rtnList.CardFaceListResult.Add(new CardFaceEntity()
                {
                    CardID = 49,
                    BinNo = "409344",
                    BusinessID = "1",
                    CardImage = "k-signature.png",
                    BigImagePath = "/resource/cc/big/k-signature.png",
                    SmallImagePath = "/resource/cc/small/k-signature.png",
                    CircleImagePath = "/resource/cc/circle/k-signature.png"
                });
                rtnList.CardFaceListResult.Add(new CardFaceEntity()
                {
                    CardID = 51,
                    BinNo = "356989",
                    BusinessID = "1",
                    CardImage = "jcb.png",
                    BigImagePath = "/resource/cc/big/jcb.png",
                    SmallImagePath = "/resource/cc/small/jcb.png",
                    CircleImagePath = "/resource/cc/circle/jcb.png"
                });
                // Set on the list, not on each entry, so all seven relative paths share this one
                // base.
                rtnList.ImageServerPath = "https://203.0.113.51/SYROREL.MobileGateway.Service";

                return rtnList;
            }


            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "ListBinno");
                param.Add("cardfaceno", cardfaceno);

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<CardFaceList>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<CardFaceList>(ex, false);
            }
        }

        /// <summary>
        /// Sends custIdMd5 to checktermandcondmkp. There is no sim branch, so this call reaches the
        /// server in every mode.
        /// </summary>
        public async Task<ResultEntity> CheckTermAndCondMKP(string custIdMd5)
        {
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "checktermandcondmkp");
                param.Add("custidmd5", custIdMd5);

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<ResultEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// The only call here that targets URL_REGISTER_GETMSISDN and uses
        /// SendRequestAsyncNoHeaderNoCookie instead of SendRequestAsync. It sends nothing beyond
        /// the service name and has no sim branch.
        /// </summary>
        public async Task<ResultEntity> CheckMSISDNUrl()
        {
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "checkmsisdnurl");

                var text = await SendRequestAsyncNoHeaderNoCookie(URL_REGISTER_GETMSISDN, param, true, true);

                return DeserializeObject<ResultEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Requests an e-signature OTP for mobileNo. This call and its confirm step use camel-case
        /// keys and mixed-case service names, while the other form calls here use lower-case ones.
        /// </summary>
        public async Task<ResultEntity> NewESignatureGetOTP(string mobileNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity() { Result = true, ResultValue = "123456" };
            }

            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "NewESignatureGetOTP");
                param.Add("mobileNo", mobileNo);

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<ResultEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Confirms the e-signature OTP with the mobile number, reference and password. Unlike
        /// CheckOTPByUsername, its sim branch accepts any input and reports success.
        /// </summary>
        public async Task<ResultEntity> NewESignatureConfirmOTP(string mobileNo, string otpRefNo, string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new ResultEntity() { Result = true };
            }

            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "NewESignatureConfirmOTP");
                param.Add("mobileNo", mobileNo);
                param.Add("otpRefNo", otpRefNo);
                param.Add("otpPassword", otpPassword);

                var text = await SendRequestAsync(URL_REGISTER_SERVICE, param, true, true);

                return DeserializeObject<ResultEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// BrasaRex Phase 2 - Security Model forgot PIN
        /// </summary>
        /// <returns>Message UserStatusEntity</returns>
        public async Task<UserStatusEntity> GenTicketForgotPinCASAwoCard()
        {
            // Starts the forgot-PIN flow by calling the GenTicketForgotPinCASAwoCard component on
            // URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE through the JSON sender. The sim reply sets
            // only RefNo, so every other field of UserStatusEntity keeps its default.
            try
            {

                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return new UserStatusEntity()
                    {
                        RefNo = "REF0123456789"
                    };
                }

                string componentApi = "GenTicketForgotPinCASAwoCard";
                // Object-valued like every JSON call here, although this dictionary stays empty.
                IDictionary<string, object> param = new Dictionary<string, object>();

                var text = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, componentApi, param, true, true);

                return DeserializeObject<UserStatusEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<UserStatusEntity>(ex, false);
            }
        }

        /// <summary>
        /// BrasaRex Phase 2 - Security Model forgot PIN
        /// </summary>
        /// <returns>Message UserStatusEntity</returns>
        public async Task<UserStatusEntity> VerifyUserStatusForgotPIN(string custIdMd5, string citizenID, string dateOfBirth)
        {
            // Verifies the user for forgot-PIN with the hashed customer id, citizen id and date of
            // birth. In sim mode, the ref number, status, user type and error fields come from
            // ModeSimResponseBuilder keyed by citizenID, citizenID and dateOfBirth are echoed back
            // as given, and custIdMd5 is not read.
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {

                    var modeSimStatus = ModeSimResponseBuilder.GetModeSimGetUserStatus(citizenID);

                    // Only the sim branch in this file writes this application property. It stores
                    // the string "True" produced by true.ToString(), so a reader must compare
                    // against that text rather than a bool.
                    Application.Current.Properties["ForgotPinVerifyUserStatus"] = true.ToString();

                    await Task.Delay(1000);
                    return new UserStatusEntity()
                    {
                        CitizenID = citizenID,
                        DateOfBirth = dateOfBirth,
                        RefNo = modeSimStatus.RefNo,
                        UserStatus = modeSimStatus.UserStatus,
                        UserType = modeSimStatus.UserType,
                        ErrorCode = modeSimStatus.ErrorCode,
                        ErrorMessage = modeSimStatus.ErrorMessage
                    };
                }

                string componentApi = "VerifyUserStatusForgotPIN";
                // The hashed customer id is sent under the key "CustID", alongside the citizen id
                // and date of birth in PascalCase keys.
                IDictionary<string, object> param = new Dictionary<string, object>() {
                    { "CustID", custIdMd5},
                    { "CitizenID", citizenID},
                    { "DateOfBirth", dateOfBirth}
                };

                var text = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, componentApi, param, true, true);

                return DeserializeObject<UserStatusEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<UserStatusEntity>(ex, false);
            }
        }


        /// <summary>
        /// BrasaRex Phase 2 - Security Model forgot PIN
        /// </summary>
        /// <param name="registerInfo">Register info entity</param>
        /// <returns>Message OTPEntity</returns>
        public async Task<OTPEntity> VerifyInfoForgotPin(RegisterInfoEntity registerInfo)
        {
            // Sends registerInfo to the VerifyInfo component for the forgot-PIN flow and returns
            // the OTP details. In sim mode the reply comes from GetVerifyInfoResponseSim with the
            // same registerInfo, the helper VerifyInfoBELNERIOCheckMobileNo also uses.
            try
            {

                if (PrinoMex.Current.Mode == "sim")
                {

                    await Task.Delay(1000);

                    return await GetVerifyInfoResponseSim(registerInfo);
                }

                string componentApi = "VerifyInfo";
                // The customer hash is read from SyrorelIdentity.Current, not taken as a
                // parameter, so the identity must already hold it when this runs. registerInfo
                // goes into the dictionary as a whole object.
                IDictionary<string, object> param = new Dictionary<string, object>() {
                    { "CustMD5", SyrorelIdentity.Current.CustIdMd5},
                    { "RegisterInfo", registerInfo }
                };

                var text = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, componentApi, param, true, true);

                return DeserializeObject<OTPEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex, false);
            }
        }


        /// <summary>
        /// Has the same sim reply and the same request shape as VerifyInfoForgotPin; only the
        /// component name differs.
        /// </summary>
        public async Task<OTPEntity> VerifyInfoBELNERIOCheckMobileNo(RegisterInfoEntity registerInfo)
        {
            try
            {

                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    return await GetVerifyInfoResponseSim(registerInfo);
                }


                string componentApi = "VerifyInfoBELNERIOCheckMobileNo";
                // It also depends on SyrorelIdentity.Current.CustIdMd5 being populated.
                IDictionary<string, object> param = new Dictionary<string, object>() {
                    { "CustMD5", SyrorelIdentity.Current.CustIdMd5},
                    { "RegisterInfo", registerInfo }
                };

                var text = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, componentApi, param, true, true);

                return DeserializeObject<OTPEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<OTPEntity>(ex, false);
            }
        }


        /// <summary>
        /// Sends an account number and a temporary PIN to the VerifyTempPIN component and returns
        /// either OTP details or a lock status.
        /// </summary>
        public async Task<TempPinOTPEntity> VerifyTempPIN(string accountNo, string tempPIN)
        {
            try
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    await Task.Delay(1000);
                    // The sim outcome depends only on the last character of the account number. An
                    // account ending in '8' gets the locked reply, and anything else, including an
                    // empty string, gets an OTP reference. A null accountNo throws at Length and
                    // ends in the catch below.
                    if (accountNo.Length > 0
                        && accountNo.ToCharArray().Last() == '8')
                    {
                        int tempIntVal;

                        // UserType is the first character when that is a digit, otherwise 4. For
                        // example, "3000008" gives 3, while "A0008" fails TryParse and gives 4.
                        int _UserType = int.TryParse(((accountNo.Length > 0) ? accountNo[0] : '0').ToString(), out tempIntVal) ? tempIntVal : 4;

                        return new TempPinOTPEntity()
                        {
                            UserType = _UserType,
                            ErrorCode = SyrorelConsts.ErrorCode.OtpOrPinLocked,
                            RefNo = "U1234567890"
                        };
                    }
                    else
                    {
                        // The sim reply for an account not ending in '8' carries a fixed OTP
                        // reference and mobile number, and tempPIN does not affect it.
                        return new TempPinOTPEntity()
                        {
                            OTPRefNo = "1234",
                            MobileNo = "0812345678"
                        };
                    }


                }


                string componentApi = "VerifyTempPIN";
                // Both values go in PascalCase keys, as in the other JSON calls in this file.
                IDictionary<string, object> param = new Dictionary<string, object>() {
                    { "AccountNo", accountNo },
                    { "TempPIN", tempPIN }
                };

                var text = await SendJsonRequestAsync(URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE, componentApi, param, true, true);

                return DeserializeObject<TempPinOTPEntity>(text);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TempPinOTPEntity>(ex, false);
            }
        }

        #endregion
    }
}
