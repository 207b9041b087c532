/*
 * Sets up one connection to the bank's servers: two HttpClients over native message handlers and
 * every service endpoint address, built from the server URLs passed in. Both handlers share one
 * certificate-pin list, which is filled only when pinning is on. One client carries cookies
 * through a native cookie handler and the other has cookies turned off. Field initializers run
 * before the constructor body, so the cache, canned question lists, canned JSON, retry settings,
 * customer fields, semaphore and lock objects already hold their values when the endpoints are
 * assigned. The constructor reads PrinoMex.CertificatePinning and several base-path properties
 * such as ServicePath and ServicePathAO, so these must be readable at construction time.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using XamarinScanRuby.DataTransferObject;
using DTO = BrasaRex.DTO;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// mode is stored unchanged. serverUrl becomes URL_HOST, the base of nearly every endpoint,
        /// and serverExtendUrl feeds a single endpoint. A null or relative serverUrl makes new Uri
        /// throw part way through, so construction fails after the HTTP clients are built but
        /// before any endpoint string is set.
        /// </summary>
        public SyrorelConnection(string mode, string serverUrl, string serverExtendUrl)
        {
            // Each instance gets its own new CookieContainer.
            cookieJar = new CookieContainer();

            // This native cookie handler goes only to the main message handler; the no-cookie
            // handler is given null in its place.
            _cookieHandler = new ModernHttpClient.NativeCookieHandler();
            // The same list object is passed to both handlers, so both clients get identical pins.
            // When pinning is off the list stays empty.
            List<ModernHttpClient.Pin> pins = new List<ModernHttpClient.Pin>();
            // The flag is read once here. Changing PrinoMex.CertificatePinning later does not
            // change the pins already handed to this instance's handlers.
            if (PrinoMex.CertificatePinning)
            {
                // Each pin ties one host name to a set of SHA-256 public-key hashes. This first
                // entry lists three hashes.
                pins.Add(new ModernHttpClient.Pin
                {
                    Hostname = "www.mobilebank.example",
                    PublicKeys = new string[] {
                    "sha256/BpUZgZnr5zwNkeR3YM4GeQVGaF3yaEiErS3yMmyhDRQ=",
                    "sha256/Xp8QV08gU/uwAST3kNXYiukvp2GqQZsDj7Mj6LridK4=",
                    "sha256/ch/MgnAvUvP7SJSoGww8u3XpXLgjbhIFy7YS6Qzv9f4="
                    }
                });
                // This second host lists a single key hash, so a key change on that host leaves no
                // other pinned key for it to match.
                pins.Add(new ModernHttpClient.Pin
                {
                    Hostname = "uat.mobilebank.example",
                    PublicKeys = new string[] {
                    "sha256/c5h8Lp1Y+yvXpCiBDjBf2TH24gBvkyyfkbznKYdkj/Q="
                    }
                });
            }

            // This is the main handler. Cookies pass through _cookieHandler, and
            // DangerousAcceptAnyServerCertificateValidator is false, so ordinary certificate
            // validation stays on alongside the pins.
            _nativeMessageHandler = new ModernHttpClient.NativeMessageHandler(false, new ModernHttpClient.TLSConfig
            {
                Pins = pins,
                DangerousAcceptAnyServerCertificateValidator = false
            }, _cookieHandler, null);

            // The client built here replaces the instance created by the field initializer for
            // _httpClient.
            _httpClient = new HttpClient(_nativeMessageHandler);
            // The client allows 300 seconds, while the handler on the next line is given its own
            // 100-second Timeout. Keep both in mind when changing either limit.
            _httpClient.Timeout = TimeSpan.FromSeconds(300);
            _nativeMessageHandler.Timeout = TimeSpan.FromSeconds(100);

            // This handler gets a null cookie handler and UseCookies set to false, so requests
            // through _httpClientNoCookie neither send nor store cookies. It reuses the same pin
            // list.
            ModernHttpClient.NativeMessageHandler noCookieNativeHttpHandler = new ModernHttpClient.NativeMessageHandler(false, new ModernHttpClient.TLSConfig
            {
                Pins = pins,
                DangerousAcceptAnyServerCertificateValidator = false
            }, null, null)

            {
                UseCookies = false,
            };
            // This replaces the field-initialized _httpClientNoCookie. It uses the same 300 and
            // 100 second limits as the main client.
            _httpClientNoCookie = new HttpClient(noCookieNativeHttpHandler);
            _httpClientNoCookie.Timeout = TimeSpan.FromSeconds(300);
            noCookieNativeHttpHandler.Timeout = TimeSpan.FromSeconds(100);

            // The mode string is kept as given and is not checked here.
            _mode = mode;
            URL_HOST = serverUrl;
            URL_HOST_EXTEND = serverExtendUrl;
            // URL_HOST is parsed only to get its scheme and authority for the login and logout
            // addresses below.
            var uri = new Uri(URL_HOST);
            // ServicePath is read once, so every endpoint built with path shares the same prefix.
            string path = ServicePath;
            URL_LOGIN = uri.Scheme + "://" + uri.Authority + "/pkmslogin.form";
            URL_LOGOUT = uri.Scheme + "://" + uri.Authority + "/pkmslogout";
            URL_LOGIN_SERVICE = URL_HOST + path + "/resource/Login.aspx";
            URL_MOBILE_SERVICE = URL_HOST + path + "/MobileService.aspx";
            URL_MOBILE_TOPUP_SERVICE = URL_HOST + path + "/TopupService.aspx";
            URL_LANDINGPAGE_SERVICE = URL_HOST + path + "/LandingPageService.aspx";
            // This is the only endpoint built from serverExtendUrl. It reuses the same ServicePath
            // as the main LandingPage address.
            URL_LANDINGPAGE_EXTEND_SERVICE = URL_HOST_EXTEND + path + "/LandingPageService.aspx";
            URL_CUSTOMER_SERVICE = URL_HOST + path + "/CustomerService.aspx";
            URL_REGISTER_SERVICE = URL_HOST + path + "/RegisterService.aspx";
            URL_ACCOUNT_SERVICE = URL_HOST + path + "/AccountService.aspx";
            URL_INBOX_SERVICE = URL_HOST + path + "/InboxService.aspx";
            URL_PAYMENT_SERVICE = URL_HOST + path + "/PaymentService.aspx";
            URL_MUTUALFUND_SERVICE = URL_HOST + path + "/MutualFundService.aspx";
            URL_EAPP_SERVICE = URL_HOST + path + "/EAppService.aspx";
            URL_REDEEM_SERVICE = URL_HOST + path + "/RedeemService.aspx";
            URL_THREAD_SERVICE = URL_HOST + path + "/SessionThreadService.aspx";
            URL_DIGITALLENDING_SERVICE = URL_HOST + path + "/DigitallendingService.aspx";
            URL_COMMON_THREAD_SERVICE = URL_HOST + path + "/CommonThreadService.aspx";
            URL_RTP_SERVICE = URL_HOST + path + "/RTPService.aspx";
            URL_EWALLETSYSTEM_SERVICE = URL_HOST + path + "/EWalletSystemService.aspx";
            URL_CBS = URL_HOST + path + "/CBSPaymentRequest.aspx";
            URL_ROBO_SERVICE = URL_HOST + path + "/RoboService.aspx";
            // This address comes from ServerRobo plus a resource string, not from URL_HOST, so
            // serverUrl has no effect on it.
            URL_ROBO_SERVICE_API = ServerRobo + Resources.ServerResources.ServiceAPIRobo;
            // This resolves to the same address as URL_CUSTOMER_SERVICE.
            URL_MASK_ACCOUNT_SERVICE = URL_HOST + path + "/CustomerService.aspx";
            // The AO, RSP and Flip endpoints share ServicePathAO instead of ServicePath, each with
            // its own "/service/..." suffix.
            URL_AO_AccountOpening = URL_HOST + ServicePathAO + "/service/AccountOpening";
            URL_Suit_Debenture = URL_HOST + path + "/DebentureService.aspx";
            URL_MKP_PAYMENT = URL_HOST + ServicePathMKP + "/PaymentService.aspx";
            URL_MKP = URL_HOST + ServicePathMKP + "/SessionThreadService.aspx";
            URL_MKP_CBS = URL_HOST + ServicePathMKP + "/MKPCBSPaymentRequest.aspx";
            URL_RSP_MUTUALFUND_SERVICE = URL_HOST + ServicePathAO + "/service/RSPMutualFund";
            URL_AO2_Flip = URL_HOST + ServicePathAO + "/service/FlipFundAccount";
            URL_DGLLOAN_SERVICE = URL_HOST + DGLLoanServicePath + "/service/DGLLoan";
            URL_STATEMENT_SEVICE = URL_HOST + ServicePathStatement + "/api/Statement";
            URL_FSS_SEVICE = URL_HOST + ServicePathFSS + "/api/FSS";
            URL_MANAGE_ACCOUNT_SEVICE = URL_HOST + ServicePathManageAcc + "/api/ManageAcc";
            // Some endpoints, like this one, append a fixed service root straight to URL_HOST and
            // skip every path property.
            URL_EPAYAUTHEN_SERVICE = URL_HOST + "/Authorize.Service/api";
            // The NDID endpoints split between NDIDServicePathUA (Register, CommonService,
            // OpenAccount, Authorize) and NDIDServicePath (NDIDService, DStatementService).
            URL_NDID_UNAUTHEN_SERVICE = URL_HOST + NDIDServicePathUA + "/Register";
            URL_NDID_SERVICE = URL_HOST + NDIDServicePath + "/services/NDIDService";
            URL_NDID_COMMON_SERVICE = URL_HOST + NDIDServicePathUA + "/CommonService";
            URL_NDID_OPENACCOUNT_SERVICE = URL_HOST + NDIDServicePathUA + "/OpenAccount";
            URL_NDID_CLOSEACCOUNT = URL_HOST + NDIDCloseAccountPath + "/service/CloseAccountService";
            URL_NDID_AUTHORIZE_SERVICE = URL_HOST + NDIDServicePathUA + "/Authorize";
            URL_NDID_DSTATEMENT_SERVICE = URL_HOST + NDIDServicePath + "/services/DStatementService";
            URL_KSE_SERVICE = URL_HOST + "/HNW.Service/api/v1";
            URL_DGL_AUTO_SERVICE = URL_HOST + DGLAutoServicePath + "/service/DGLAuto";
            URL_TA_SERVICE = URL_HOST + ServicePathTA + "/services/InsuranceOnline";
            URL_TA = URL_HOST + path + "/TAPaymentRequest.aspx";
            // No fixed suffix is added here, so MAPServicePathUA alone decides the full path. The
            // same holds for the Insurance micro-service, D4V and KYC review addresses.
            URL_MAP_SERVICE = URL_HOST + MAPServicePathUA;
            URL_MAP_MOBILE_SERVICE = URL_HOST + path + "/MAPMobileService.aspx";
            URL_Insurance_SERVICE = URL_HOST + path + "/InsuranceService.aspx";
            URL_Insurance_MICRO_SERVICE = URL_HOST + InsuranceServicePath;
            URL_DSaving_MICRO_SERVICE = URL_HOST + DSavingCardPath + "/api";
            URL_TVC_SERVICE = URL_HOST + TVCServicePath + "/services";
            URL_TVC_UNAUTHEN_SERVICE_UA = URL_HOST + TVCServicePathUA;
            URL_TVC_UNAUTHEN_SERVICE_RESOURCE = URL_HOST + TVCServicePath + "/services";
            URL_CARDFACE_SERVICE = URL_HOST + path + "/ZENVAROService.aspx";
            URL_ESIGNATURE_SERVICE = URL_HOST + DGLLoanServicePath + "/service/ESignature";
            URL_ESIGNATURE_NEWCUSTOMER_SERVICE = URL_HOST + DGLLoanServicePathUA + "/service/NewESignature";
            // The iConfirm endpoints come in pairs: the UA path property for the first two and the
            // non-UA property for the "_AUTHEN" pair, each with "/qrcode" and "/customer".
            URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE = URL_HOST + DGLLoanIConfirmServicePathUA + "/qrcode";
            URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_CUSTOMER_SERVICE = URL_HOST + DGLLoanIConfirmServicePathUA + "/customer";
            URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE_AUTHEN = URL_HOST + DGLLoanIConfirmServicePath + "/qrcode";
            URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_CUSTOMER_SERVICE_AUTHEN = URL_HOST + DGLLoanIConfirmServicePath + "/customer";
            URL_SWIFT_SERVICE = URL_HOST + "/Swift.Service";
            URL_EMAIL_VERIFICATION = URL_HOST + path + "/EmailVerificationService.aspx";
            URL_REGISTER_MICRO_SERVICE = URL_HOST + ServicePathRegister + "/UA/Register";
            URL_REGISTER_AUTHEN_AUTHORIZE_SERVICE = URL_HOST + ServicePathRegister + "/UA/AuthenAuthorize";
            URL_REGISTER_AUTHENTICATED_SERVICE = URL_HOST + ServicePathRegister + "/api/Authenticated";
            URL_REGISTER_GETMSISDN = $"{URL_HOST.Replace("https://", "http://")}{ServicePathRegister}/resource/GetMSISDN.aspx";
            URL_DVP_SERVICE = URL_HOST + DeeplinkServicePath + "/Service/DVPService";
            URL_DEEPLINK_SERVICE = URL_HOST + DeeplinkServicePath + "/UA/DeepLinkService";
            // This is the same address as URL_Suit_Debenture.
            URL_DEBENTURE_SERVICE = URL_HOST + path + "/DebentureService.aspx";
            URL_COOP_SERVICE = URL_HOST + "/COOP.Service/api";
            URL_D4V_SERVICE = URL_HOST + D4VServicePathMobile;
            URL_D4V_UA_SERVICE = URL_HOST + D4VServicePathUA;
            URL_KYC_REVIEW_SERVICE = URL_HOST + KYCReviewServicePath;

            // NewSuit and NewWealth share the ServicePathAO base with the AO endpoints above.
            URL_NEWSUIT_SERVICE = URL_HOST + ServicePathAO + "/service/NewSuit";
            URL_NEWWEALTH_SERVICE = URL_HOST + ServicePathAO + "/service/NewWealth";
            URL_ONE_CONSENT_SERVICE = URL_HOST + path + "/OneConsentService.aspx";
            URL_SMS_BANKING_SERVICE = URL_HOST + "/SMSBanking.Service/api/SMSBanking";
            URL_PRIME_SERVICE = URL_HOST + "/DalviroPrime.Service";
            URL_PRIVILEGE_AUTHORIZE_SERVICE = URL_HOST + path + "/PrivilegeService.aspx";
            URL_PRIVACY_NOTICE_SERVICE = URL_HOST + path + "/PrivacyNoticeService.aspx";
            URL_WITHDRAW_CONSENT_SERVICE = URL_HOST + "/WithdrawConsent.Service/api/WithdrawConsent";
            URL_FB_API = URL_HOST + "/FBApi.Service/api/FB";
            // This global bill-alert address is identical to
            // URL_GET_BLOCKED_BILLER_LIST_BILL_ALERT_SERVICE.
            URL_GET_GLOBAL_BILL_ALERT_SERVICE = URL_HOST + "/BLT.Service/api/billerblockedlist";
            URL_ACTIVAT_BILL_ALERT_SERVICE = URL_HOST + "/BLT.Service/api/ActivateBillAlert";
            URL_DEACTIVAT_BILL_ALERT_SERVICE = URL_HOST + "/BLT.Service/api/DeactivateBillAlert";
            URL_GET_BLOCKED_BILLER_LIST_BILL_ALERT_SERVICE = URL_HOST + "/BLT.Service/api/billerblockedlist";
            URL_BLOCK_BILLER_BILL_ALERT_SERVICE = URL_HOST + "/BLT.Service/api/blockbiller";
            URL_UNBLOCK_BILLER_BILL_ALERT_SERVICE = URL_HOST + "/BLT.Service/api/unblockbiller";
            URL_BILL_ALERT_SERVICE = URL_HOST + path + "/BillAlertService.aspx";
            URL_BLOCKED_BILL_ALERT_SERVICE = URL_HOST + "/BLT.Service/api/blockedbillalert";
            // This is the last endpoint assigned. Every URL_ field is set only after the Uri parse
            // succeeds.
            URL_CONSENT_SERVICE = URL_HOST + path + "/ConsentService.aspx";
        }

        /// <summary>
        /// A per-instance response cache keyed by string. It starts empty with every new
        /// connection.
        /// </summary>
        private IDictionary<string, CacheEntry> _responseCache = new Dictionary<string, CacheEntry>();

        #region mocking response

        /// <summary>
        /// A canned account-opening question list with KycID 1 and nine entries, every Answer
        /// preset to false.
        /// </summary>
        private DTO.NDID.OpenAccountFatcaList MockFatcaList = new DTO.NDID.OpenAccountFatcaList
        {
            KycID = 1,
            Fatcas = new List<DTO.NDID.OpenAccountFatcaEntity>()
            {
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    // QuestionIDs run 1 to 9 in list order. QuestionType is "1" for IDs 1 to 3 and
                    // "2" for IDs 4 to 9.
                    QuestionID = 1,
                    QuestionDesc= "ท่านเป็นพลเมืองอเมริกันใช่หรือไม่",
                    QuestionType = "1",
                    Answer = false
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 2,
                    QuestionDesc= "ท่านเป็นผู้ถือบัตรประจำตัวผู้มีที่อยู่ถาวรอย่างถูกต้องตามกฎหมายในสหรัฐอเมริกา(เช่น กรีนแลนด์) ใช่หรือไม่่หรือไม่",
                    QuestionType = "1",
                    Answer = false
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 3,
                    QuestionDesc= "ท่านมีสถานะเป็นผู้ที่มีถิ่นฐานที่อยู่ในสหรัฐเพื่อวัตถุประสงค์ในการเก็บอากรของสหรัฐอเมริกาใช่หรือไม่",
                    QuestionType = "1",
                    Answer = false
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 4,
                    QuestionDesc= "ท่านเกิดในสหรัฐอเมริกา (หรือดินแดนที่เป็นของสหรัฐอเมริกา) แต่ได้สละความเป็นพลเมืองอเมริกันอย่างสมบูรณ์ตามกฎหมายแล้ว ใช่หรือไม่",
                    QuestionType = "2",
                    Answer = false
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 5,
                    QuestionDesc= "ท่านมีคำสั่งทำรายการโอนเงินเป็นประจำอัตโนมัติจากบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ Dalviro  ไปยังบัญชีในสหรัฐอเมริกา ใช่หรือไม่",
                    QuestionType = "2",
                    Answer = false
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 6,
                    QuestionDesc= "ท่านมีการมอบอำนาจหรือให้อำนาจการลงลายมือชื่อแก่บุคคลที่มีที่อยู่ในสหรัฐอเมริกา เพื่อการใดๆ ที่เกี่ยวข้องกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ Dalviro ใช่หรือไม่",
                    QuestionType = "2",
                    Answer = false
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 7,
                    QuestionDesc= "ท่านมีที่อยู่เพื่อการติดต่อหรือดำเนินการเกี่ยวกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ Dalviro แต่เพียงที่อยู่เดียวซึ่งเป็นที่อยู่สำหรับรับไปรษณีย์แทนหรือที่อยู่สำหรับการส่งต่อ ใช่หรือไม่",
                    QuestionType = "2",
                    Answer = false
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 8,
                    QuestionDesc= "ท่านมีที่อยู่อาศัยในปัจจุบัน หรือที่อยู่เพื่อการติดต่อในสหรัฐอเมริกา สำหรับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ Dalviro ใช่หรือไม่",
                    QuestionType = "2",
                    Answer = false
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 9,
                    QuestionDesc= "ท่านมีหมายเลขโทรศัพท์ในสหรัฐอเมริกา เพื่อการติดต่อท่านหรือบุคคลอื่นๆที่เกี่ยวข้องกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ Dalviro ใช่หรือไม่ ",
                    QuestionType = "2",
                    Answer = false
                }
            }
        };

        /// <summary>
        /// This holds the same nine questions as MockFatcaList, but every Answer is null instead of
        /// false, so no answer is preset.
        /// </summary>
        private DTO.NDID.OpenAccountFatcaList MockNewESigFatcaList = new DTO.NDID.OpenAccountFatcaList
        {
            KycID = 1,
            Fatcas = new List<DTO.NDID.OpenAccountFatcaEntity>()
            {
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 1,
                    QuestionDesc= "ท่านเป็นพลเมืองอเมริกันใช่หรือไม่",
                    QuestionType = "1",
                    Answer = null
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 2,
                    QuestionDesc= "ท่านเป็นผู้ถือบัตรประจำตัวผู้มีที่อยู่ถาวรอย่างถูกต้องตามกฎหมายในสหรัฐอเมริกา(เช่น กรีนแลนด์) ใช่หรือไม่่หรือไม่",
                    QuestionType = "1",
                    Answer = null
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 3,
                    QuestionDesc= "ท่านมีสถานะเป็นผู้ที่มีถิ่นฐานที่อยู่ในสหรัฐเพื่อวัตถุประสงค์ในการเก็บอากรของสหรัฐอเมริกาใช่หรือไม่",
                    QuestionType = "1",
                    Answer = null
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 4,
                    QuestionDesc= "ท่านเกิดในสหรัฐอเมริกา (หรือดินแดนที่เป็นของสหรัฐอเมริกา) แต่ได้สละความเป็นพลเมืองอเมริกันอย่างสมบูรณ์ตามกฎหมายแล้ว ใช่หรือไม่",
                    QuestionType = "2",
                    Answer = null
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 5,
                    QuestionDesc= "ท่านมีคำสั่งทำรายการโอนเงินเป็นประจำอัตโนมัติจากบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ Dalviro  ไปยังบัญชีในสหรัฐอเมริกา ใช่หรือไม่",
                    QuestionType = "2",
                    Answer = null
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 6,
                    QuestionDesc= "ท่านมีการมอบอำนาจหรือให้อำนาจการลงลายมือชื่อแก่บุคคลที่มีที่อยู่ในสหรัฐอเมริกา เพื่อการใดๆ ที่เกี่ยวข้องกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ Dalviro ใช่หรือไม่",
                    QuestionType = "2",
                    Answer = null
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 7,
                    QuestionDesc= "ท่านมีที่อยู่เพื่อการติดต่อหรือดำเนินการเกี่ยวกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ Dalviro แต่เพียงที่อยู่เดียวซึ่งเป็นที่อยู่สำหรับรับไปรษณีย์แทนหรือที่อยู่สำหรับการส่งต่อ ใช่หรือไม่",
                    QuestionType = "2",
                    Answer = null
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 8,
                    QuestionDesc= "ท่านมีที่อยู่อาศัยในปัจจุบัน หรือที่อยู่เพื่อการติดต่อในสหรัฐอเมริกา สำหรับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ Dalviro ใช่หรือไม่",
                    QuestionType = "2",
                    Answer = null
                },
                new DTO.NDID.OpenAccountFatcaEntity
                {
                    QuestionID = 9,
                    QuestionDesc= "ท่านมีหมายเลขโทรศัพท์ในสหรัฐอเมริกา เพื่อการติดต่อท่านหรือบุคคลอื่นๆที่เกี่ยวข้องกับบัญชีที่เปิดไว้หรือมีอยู่กับกลุ่มธุรกิจการเงินของ Dalviro ใช่หรือไม่ ",
                    QuestionType = "2",
                    Answer = null
                }
            }
        };
        #endregion

        /// <summary>
        /// A canned JSON response whose Result array has entries with ResultID 1, 2, 4, 3 and 5 in
        /// that order, so array position does not match ResultID. Entries 4 and 5 carry a nested
        /// JSON object stored as a string in ResultValue, which needs a second parse to read.
        /// </summary>
        private string rawJsonValidate = @"{""Result"":[{""Result"":true,""ResultID"":""1"",""CreatedBy"":"""",""CreatedDate"":""2019-09-20T12:31:44.2674592+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2019-09-20T12:31:44.2674592+07:00"",""IsError"":false,""IsUnsuccessPage"":false},{""Result"":true,""ResultID"":""2"",""CreatedBy"":"""",""CreatedDate"":""2019-09-20T12:31:44.2674592+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2019-09-20T12:31:44.2674592+07:00"",""IsError"":false,""IsUnsuccessPage"":false},{""Result"":true,""ResultID"":""4"",""ResultValue"":""{\""LDAPStatus\"":null,\""LDAPRegisterDate\"":null,\""CustomerID\"":null,\""CustomerIDAYCAP\"":null,\""CIFID\"":\""00000000000001\"",\""CitizenID\"":\""0000000000001\"",\""DeviceToken\"":null,\""Username\"":null,\""CustNickName\"":null,\""MobileNoOTP\"":\""0800000000\"",\""DeviceID\"":null,\""OperCarrier\"":null,\""MacAddress\"":null,\""IMEI\"":null,\""DeviceSerialNo\"":null,\""DeviceModel\"":null,\""DeviceHardware\"":null,\""DeviceOS\"":null,\""DeviceOSVersion\"":null,\""DeviceDetail\"":null,\""AppVersion\"":null,\""PageCode\"":null,\""PageName\"":null,\""Prefix\"":null,\""FirstName\"":null,\""LastName\"":null,\""FirstNameTH\"":\""สมมติ\"",\""LastNameTH\"":\""ทดสอบ\"",\""FirstNameEN\"":\""SAMPLE\"",\""LastNameEN\"":\""TESTER\"",\""GenderSYROREL\"":null,\""Email\"":\""user@mail.example\"",\""ProductCode\"":null,\""Address\"":\""อาคารตัวอย่าง 1/1 หมู่01 ซ.ตัวอย่าง ถ.ตัวอย่าง ต.ตัวอย่าง อ.ตัวอย่าง \"",\""RegisChannel\"":null,\""LDAPDOB\"":null,\""DOB\"":\""1989-01-15T00:00:00\"",\""RegisDate\"":null,\""LastLoginDate\"":null,\""Status\"":null,\""RegisType\"":null,\""RetryCountPwd\"":null,\""RetryCountOTP\"":null,\""CustType\"":null,\""CancelDate\"":null,\""IsVerify\"":false,\""Age\"":30,\""PrefixEN\"":\""MR.\"",\""PrefixTH\"":\""นาย\"",\""RegisterBy\"":null,\""TranRefCode\"":null,\""OTPStatus\"":null,\""FullName\"":null,\""AccountList\"":null,\""ContentID\"":null,\""Password\"":null,\""IsKSE\"":null,\""IPAddress\"":null,\""KeySessionWebSeal\"":null,\""OTPStatusBRABEDEX\"":0,\""MobileCountryID\"":null,\""MobileCountryCode\"":\""M|0800000001 \"",\""Gender\"":\""M\"",\""TempPasswordExpDate\"":null,\""TempCustomerID\"":null,\""UserType\"":null,\""PromoteCustomerID\"":null,\""RegisterByApplicationID\"":null,\""ProfileImage\"":null,\""ProfileImageBytes\"":null,\""ProfileImageBase\"":null,\""IsSetupPIN\"":false,\""MyDeviceGUID\"":null,\""IsTempCustomer\"":null,\""PinErrorCount\"":null,\""ZipCode\"":\""55140\"",\""ProvinceCode\"":null,\""AddressType\"":null,\""BizAddress\"":null,\""BizZipCode\"":null,\""BizProvinceCode\"":null,\""BizProvince\"":null,\""BizAddressType\"":null,\""ProvinceName\"":\""น่าน\"",\""ApplyNewsletter\"":null,\""NewsletterLanguage\"":null,\""PreferLanguage\"":null,\""CitizenCardType\"":null,\""CitizenCardTypeName\"":null,\""UserCustType\"":0,\""Nationality\"":\""THAILAND\"",\""Occupation\"":null,\""SepAddr\"":\""1/1\"",\""Building\"":\""อาคารตัวอย่าง\"",\""Group\"":\""01\"",\""Soi\"":\""ตัวอย่าง\"",\""Road\"":\""ตัวอย่าง\"",\""District\"":\""ตัวอย่าง\"",\""Amphur\"":\""ตัวอย่าง\"",\""MainAccount\"":null,\""CardType\"":\""01\"",\""SessionID\"":null,\""HomeTel\"":null,\""WorkTel\"":null,\""CreatedBy\"":\""\"",\""CreatedDate\"":\""2019-09-20T12:31:46.0614592+07:00\"",\""UpdatedBy\"":\""\"",\""UpdatedDate\"":\""2019-09-20T12:31:46.0614592+07:00\"",\""ConfirmFlow\"":null,\""EAIErrorCode\"":null,\""EAIErrorMessage\"":null,\""ErrorCode\"":null,\""ErrorMessage\"":null,\""IsError\"":false,\""IsUnsuccessPage\"":false}"",""CreatedBy"":"""",""CreatedDate"":""2019-09-20T12:31:44.2674592+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2019-09-20T12:31:44.2674592+07:00"",""IsError"":false,""IsUnsuccessPage"":false},{""Result"":true,""ResultID"":""3"",""CreatedBy"":"""",""CreatedDate"":""2019-09-20T12:31:44.2674592+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2019-09-20T12:31:44.2674592+07:00"",""IsError"":false,""IsUnsuccessPage"":false},{""Result"":true,""ResultID"":""5"",""ResultValue"":""{\""response_code\"":\""000\"",\""response_msg\"":\""SUCCESSFUL\"",\""card_fee\"":10000.0,\""deliver_fee\"":10000.0,\""anual_fee\"":10000.0,\""penalty_fee\"":10000.0,\""total_fee\"":20000.0}"",""CreatedBy"":"""",""CreatedDate"":""2019-09-20T12:31:44.2674592+07:00"",""UpdatedBy"":"""",""UpdatedDate"":""2019-09-20T12:31:44.2674592+07:00"",""IsError"":false,""IsUnsuccessPage"":false}],""TotalRecord"":0,""ErrorCode"":""0000"",""ErrorMessage"":"""",""IsError"":false,""IsUnsuccessPage"":false}";

        /// <summary>
        /// Instance fields, so each connection has its own retry count of 5 and delay of 150.
        /// </summary>
        private int RETRY_MAX = 5;
        private int RETRY_DELAY = 150;
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string _customerID = "";

        /// <summary>
        /// The standard ASP.NET session cookie name. It is readonly and fixed for every instance.
        /// </summary>
        private readonly string SERVER_SESSION_KEY = "ASP.NET_SessionId";
        /// <summary>
        /// Public, so other code can use this client directly. The constructor swaps in the pinned,
        /// cookie-aware client.
        /// </summary>
        public System.Net.Http.HttpClient _httpClient = new System.Net.Http.HttpClient();

        /// <summary>
        /// An initial count of 1 and a maximum of 1 let only one caller hold it at a time, and it
        /// starts free.
        /// </summary>
        private SemaphoreSlim _requestKeySemaphor = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Dates formatted with this use the fixed en-AU pattern, with day before month, whatever
        /// the device culture.
        /// </summary>
        private DateTimeFormatInfo datetimeDefaultCulture = new CultureInfo("en-AU").DateTimeFormat;
        /// <summary>
        /// Public mutable customer fields that start empty.
        /// </summary>
        public string CustomerIDBZB = "";
        public string CustomerType = "";
        private System.Net.Http.HttpClient _httpClientNoCookie = new System.Net.Http.HttpClient();
        /// <summary>
        /// A public cookie name-to-value map that starts empty. The constructor does not fill it.
        /// </summary>
        public Dictionary<string, string> dataCookie = new Dictionary<string, string>();
        private byte[] InitialVector = Encoding.UTF8.GetBytes("dalviromobile000");

        /// <summary>
        /// Two separate lock objects, so code locking the session-timeout dialog and code locking
        /// logging never wait on each other.
        /// </summary>
        private object sessionTimeoutDialogLock = new object();
        private object logLock = new object();

    }
}
