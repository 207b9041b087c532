using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.DigitalLending.ESignature;
using BrasaRex.DTO.NDID;
using BrasaRex.Views.RENVILIA.Feature.Model;
using Newtonsoft.Json;
using PDPA = BrasaRex.DTO.PDPA;

namespace BrasaRex.SAL
{
    /// <summary>
    /// Service calls of the fund, open-account, e-signature, consent, insurance and privilege
    /// pages, each on the service its sibling calls use.
    /// </summary>
    public partial class SyrorelConnection
    {
        #region Mutual fund
        /// <summary>
        /// Whether the customer can open a fund account; Result lists the checks.
        /// </summary>
        public Task<ResultList> CheckAccountOpening()
        {
            return PostJsonAsync<ResultList>(URL_AO_AccountOpening, "CheckAccountOpening");
        }

        public Task<ResultEntity> CallServiceMutualFund()
        {
            return PostFormAsync<ResultEntity>(URL_MUTUALFUND_SERVICE, "callservicemutualfund");
        }

        /// <summary>
        /// Funds offered for the flow (buy, sell, switch, RSP ...) of the unit holder accNo.
        /// </summary>
        public Task<MutualFundInfoList> ListMFByMFFlowType(MFFlowType flowType, bool isFundLoaded, string accNo)
        {
            return PostFormAsync<MutualFundInfoList>(URL_MUTUALFUND_SERVICE, "listmfbymfflowtype",
                new Dictionary<string, string>
                {
                    { "flowtype", ((int)flowType).ToString(CultureInfo.InvariantCulture) },
                    { "isfundloaded", isFundLoaded.ToString() },
                    { "accno", accNo },
                });
        }

        /// <summary>
        /// The customer's active RSP plans of the unit holder account.
        /// </summary>
        public Task<DTO.RSPMutualFund.RSPMutualFundList> ListRSPMutualFund(string accountNo)
        {
            return ListActiveRSPMutualFundTransaction(PrinoMex.Current.CustomerProfile?.CIFID, accountNo);
        }

        public Task<MasterDataList> GetMFAOListOfValue()
        {
            return PostJsonAsync<MasterDataList>(URL_AO_AccountOpening, "GetMFAOListOfValue");
        }

        public Task<ResultEntity> SaveTempRegisterConsent(MFAOConsentRequestSaveEntity consentRequest)
        {
            return PostJsonAsync<ResultEntity>(URL_AO_AccountOpening, "SaveTempRegisterConsent",
                new Dictionary<string, object> { { "consentRequest", consentRequest } });
        }

        /// <summary>
        /// The fund account opening consent form of the customer in consentRequest (MFAO flows).
        /// </summary>
        public Task<MFAOConsentResultEntity> GetRegisterConsent(MFAOConsentRequestGetEntity consentRequest)
        {
            return PostJsonAsync<MFAOConsentResultEntity>(URL_AO_AccountOpening, "GetRegisterConsent",
                new Dictionary<string, object> { { "consentRequest", consentRequest } });
        }

        public Task<ResultEntity> SaveRegisterConsent(MFAOConsentRequestSaveEntity consentRequest)
        {
            return PostJsonAsync<ResultEntity>(URL_AO_AccountOpening, "SaveRegisterConsent",
                new Dictionary<string, object> { { "consentRequest", consentRequest } });
        }

        /// <summary>
        /// Scores the new suitability answers held in info.
        /// </summary>
        public Task<TransactionsEntity> CalNewSuit(MFAOInfoEntity info)
        {
            return PostJsonAsync<TransactionsEntity>(URL_NEWSUIT_SERVICE, "CalNewSuit",
                new Dictionary<string, object> { { "MFAOInfo", info } });
        }

        public Task<ResultEntity> UpdateNewSuit(MFAOInfoEntity info)
        {
            return PostJsonAsync<ResultEntity>(URL_NEWSUIT_SERVICE, "UpdateNewSuit",
                new Dictionary<string, object> { { "MFAOInfo", info } });
        }

        /// <summary>
        /// Whether the fund account can be flipped; Result lists the checks.
        /// </summary>
        public Task<ResultList> FlipCheckAccount(string mfAccount)
        {
            return PostJsonAsync<ResultList>(URL_AO2_Flip, "CheckAccount",
                new Dictionary<string, object> { { "mfAccount", mfAccount } });
        }

        public Task<DGLProvinceList> FlipListAddressValue()
        {
            return PostJsonAsync<DGLProvinceList>(URL_AO2_Flip, "ListAddressValue", gzip: true);
        }
        #endregion

        #region Open account (NDID / JHW) and KYC
        public Task<ResultEntity> CheckExistingOrNewJHW()
        {
            return PostJsonAsync<ResultEntity>(URL_NDID_UNAUTHEN_SERVICE, "CheckExistingOrNewJHW");
        }

        /// <summary>
        /// State of the customer's pending account-opening request (the JHW flow).
        /// </summary>
        public Task<ResultEntity> CheckRequestStateJHW(int? transactionID, string guidTransactionID)
        {
            return PostJsonAsync<ResultEntity>(URL_NDID_UNAUTHEN_SERVICE, "CheckRequestStateJHW",
                new Dictionary<string, object> { { "transactionID", transactionID }, { "guidTransactionID", guidTransactionID } });
        }

        public Task<ResultEntity> SaveApplyExistingCASAJHW()
        {
            return PostJsonAsync<ResultEntity>(URL_NDID_SERVICE, "SaveApplyExistingCASAJHW");
        }

        /// <summary>
        /// QR code and barcode the customer shows at a counter service to prove their identity.
        /// </summary>
        public Task<AlternativeEntity> GetAlttsQRAndBarcode(int? transactionID, string guidTransactionID)
        {
            return PostJsonAsync<AlternativeEntity>(URL_NDID_OPENACCOUNT_SERVICE, "GetAlttsQRAndBarcode",
                new Dictionary<string, object> { { "transactionID", transactionID }, { "guidTransactionID", guidTransactionID } });
        }

        /// <summary>
        /// Provinces, districts and sub-districts for the address forms.
        /// </summary>
        public Task<DGLProvinceList> ListAddressValue()
        {
            return PostJsonAsync<DGLProvinceList>(URL_NDID_COMMON_SERVICE, "ListAddressValue", gzip: true);
        }

        public Task<DGLProvinceList> ListKYCAddress()
        {
            return PostJsonAsync<DGLProvinceList>(URL_KYC_REVIEW_SERVICE, "ListKYCAddress", gzip: true);
        }
        #endregion

        #region E-signature and iFin
        /// <summary>
        /// Asks for the iConfirm QR code and barcode of the draft (authenticated customer).
        /// </summary>
        public async Task<QRCodeBARCodeEntity> ESignatureIConfirmGenQRCode(string draftId, string citizenId, string dateOfBirth, string cardExpiryDate)
        {
            try
            {
                var parameters = new Dictionary<string, object>
                {
                    { "draftId", draftId },
                    { "citizenId", citizenId },
                    { "dateOfBirth", dateOfBirth },
                    { "cardExpiryDate", cardExpiryDate },
                };
                var result = await SendJsonRequestAsync(URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE_AUTHEN, "generate", parameters,
                    sendAuthenHeader: true, sendKeyAes: true);
                return DeserializeObject<QRCodeBARCodeEntity>(result);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<QRCodeBARCodeEntity>(ex, false);
            }
        }

        /// <summary>
        /// Asks for the iConfirm QR code and barcode of the draft (new customer).
        /// </summary>
        public Task<QRCodeBARCodeEntity> NewESignatureIConfirmGenQRCode(string draftId, string citizenId, string dateOfBirth, string cardExpiryDate)
        {
            return PostJsonAsync<QRCodeBARCodeEntity>(URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE, "generate",
                new Dictionary<string, object>
                {
                    { "draftId", draftId },
                    { "citizenId", citizenId },
                    { "dateOfBirth", dateOfBirth },
                    { "cardExpiryDate", cardExpiryDate },
                });
        }

        /// <summary>
        /// Whether the draft's iConfirm code is still valid (new customer).
        /// </summary>
        public Task<QRCodeBARCodeEntity> NewESignatureIConfirmCheckInvalidQRCode(string draftId, string citizenId)
        {
            return PostJsonAsync<QRCodeBARCodeEntity>(URL_ESIGNATURE_NEWCUSTOMER_ICONFIRM_SERVICE, "inquire",
                new Dictionary<string, object> { { "draftId", draftId }, { "citizenId", citizenId } });
        }

        public Task<DGLProvinceList> NewESignatureListAddressValue()
        {
            return PostJsonAsync<DGLProvinceList>(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, "NewESignatureListAddressValue", gzip: true);
        }

        public Task<PDPA.ConsentResultEntity> NewESignatureGetConsent(string version)
        {
            return PostJsonAsync<PDPA.ConsentResultEntity>(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, "NewESignatureGetConsent",
                new Dictionary<string, object> { { "version", version } });
        }

        public Task<ResultEntity> NewESignatureSaveConsent(string draftId, string citizenId)
        {
            return PostJsonAsync<ResultEntity>(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, "NewESignatureSaveConsent",
                new Dictionary<string, object> { { "draftId", draftId }, { "citizenId", citizenId } });
        }

        /// <summary>
        /// Sends the PDPA consents the new customer gave, for the draft.
        /// </summary>
        public Task<ResultEntity> NewESignatureAddPDPA(string draftId, PDPA.SaveConsentEntity saveConsent)
        {
            return PostJsonAsync<ResultEntity>(URL_ESIGNATURE_NEWCUSTOMER_SERVICE, "NewESignatureAddPDPA",
                new Dictionary<string, object> { { "draftId", draftId }, { "saveConsent", saveConsent } });
        }

        /// <summary>
        /// Sends the OTP that confirms the credit bureau (NCB) check to the customer's mobile.
        /// </summary>
        public Task<ResultEntity> GenerateOTPSendNCBOTPSendToSMS(int? productId, string firstName, string ncbReferenceNo, DateTime ncbTimeStamp, string mobileNo)
        {
            return PostJsonAsync<ResultEntity>(URL_DGLLOAN_SERVICE, "GenerateOTPSendNCBOTPSendToSMS",
                new Dictionary<string, object>
                {
                    { "productId", productId },
                    { "firstName", firstName },
                    { "ncbReferenceNo", ncbReferenceNo },
                    { "ncbTimeStamp", ncbTimeStamp },
                    { "mobileNo", mobileNo },
                });
        }

        public Task<ResultEntity> IFinRequestEnhancementOTP()
        {
            return PostJsonAsync<ResultEntity>(URL_DGLLOAN_SERVICE, "IFinRequestEnhancementOTP",
                new Dictionary<string, object> { { "custid", CustomerID } });
        }

        /// <summary>
        /// Uploads the photo of the signed loan documents with the barcode that was scanned;
        /// VerifyStatus tells whether the service accepted them.
        /// </summary>
        public Task<DGLNotificationAlertEntity> IFinApplicationSign_Signing(Attachment attachment, string dglAppId, string barcode)
        {
            return PostJsonAsync<DGLNotificationAlertEntity>(URL_DGLLOAN_SERVICE, "IFinSigning",
                new Dictionary<string, object>
                {
                    { "custid", CustomerID },
                    { "dglAppId", dglAppId },
                    { "barcode", barcode },
                    { "fileName", attachment?.FileName },
                    { "file", attachment?.Data == null ? null : Convert.ToBase64String(attachment.Data) },
                });
        }
        #endregion

        #region Other services
        public Task<RedeemProductList> ListProductRedemption(string accNo, string catalogueID, int fromPoint, int toPoint, int pageIndex, int pageSize, string keyword)
        {
            return PostFormAsync<RedeemProductList>(URL_REDEEM_SERVICE, "listproductredemption",
                new Dictionary<string, string>
                {
                    { "accno", accNo },
                    { "catalogueid", catalogueID },
                    { "frompoint", fromPoint.ToString(CultureInfo.InvariantCulture) },
                    { "topoint", toPoint.ToString(CultureInfo.InvariantCulture) },
                    { "pageindex", pageIndex.ToString(CultureInfo.InvariantCulture) },
                    { "pagesize", pageSize.ToString(CultureInfo.InvariantCulture) },
                    { "keyword", keyword },
                });
        }

        /// <summary>
        /// Countries a mobile number can belong to, before log-in (register service) and after
        /// (customer service).
        /// </summary>
        public Task<MobileCountryList> ListMobileCountryUnauthen()
        {
            return PostFormAsync<MobileCountryList>(URL_REGISTER_SERVICE, "listmobilecountry");
        }

        public Task<MobileCountryList> ListMobileCountryAuthen()
        {
            return PostFormAsync<MobileCountryList>(URL_CUSTOMER_SERVICE, "listmobilecountry");
        }

        public Task<SystemConfigList> GetSystemConfig()
        {
            return PostFormAsync<SystemConfigList>(URL_LANDINGPAGE_SERVICE, "listsystemconfig");
        }

        /// <summary>
        /// The value of an auto-approve setting (for example "TURNONLIGHT"); null when it cannot
        /// be read.
        /// </summary>
        public async Task<string> GetAutoApproveVer3ByKey(string key)
        {
            var result = await PostFormAsync<ResultEntity>(URL_LANDINGPAGE_SERVICE, "getautoapprovever3bykey",
                new Dictionary<string, string> { { "key", key } });
            return result.IsError() ? null : result.ResultValue;
        }

        /// <summary>
        /// The customer's tax certificate, as a file (UrlFile) the way the bill statement comes.
        /// </summary>
        public Task<StatementList> GetTaxCertificate()
        {
            return PostFormAsync<StatementList>(URL_MOBILE_SERVICE, "gettaxcertificate");
        }

        /// <summary>
        /// The customer's accounts that hold enough to pay (the e-wallet top-up), or to cash out
        /// to when cashoutPage is set.
        /// </summary>
        public Task<AccountList> ListAccountInquiryByEwaEnoughCondition(bool cashoutPage)
        {
            return PostFormAsync<AccountList>(URL_MOBILE_SERVICE, "listaccountinquirybyewaenoughcondition",
                new Dictionary<string, string> { { "cashoutpage", cashoutPage.ToString() } });
        }

        /// <summary>
        /// Checks the travel insurance application before payment.
        /// </summary>
        public Task<ResultList> PreValidation(PreValidationAlvavikEntity alvavik, TAInfoEntity taInfo, string planCode, string numOfTraveler)
        {
            return PostJsonAsync<ResultList>(URL_TA_SERVICE, "PreValidation",
                new Dictionary<string, object>
                {
                    { "alvavik", alvavik },
                    { "taInfo", taInfo },
                    { "planCode", planCode },
                    { "numOfTraveler", numOfTraveler },
                });
        }

        /// <summary>
        /// The customer's information and the accounts that can pay for travel insurance.
        /// </summary>
        public Task<ResultList> TACheckAccount()
        {
            return PostJsonAsync<ResultList>(URL_TA_SERVICE, "CheckAccount");
        }

        /// <summary>
        /// Market-conduct consent pop-up: whether to show it, that it was shown, and the answer.
        /// </summary>
        public Task<ResultEntity> ShowPopupConsent()
        {
            return PostFormAsync<ResultEntity>(URL_ONE_CONSENT_SERVICE, "showpopupconsent");
        }

        public Task<ResultEntity> StampShowPopupConsent()
        {
            return PostFormAsync<ResultEntity>(URL_ONE_CONSENT_SERVICE, "stampshowpopupconsent");
        }

        public Task<ResultEntity> ConfirmPopupConsent(string answers)
        {
            return PostFormAsync<ResultEntity>(URL_ONE_CONSENT_SERVICE, "confirmpopupconsent",
                new Dictionary<string, string> { { "answers", answers } });
        }

        /// <summary>
        /// Detail of an insurance banner product (by menu id when isMenu, else by product id).
        /// </summary>
        public Task<InsuranceBannerEntity> GetInsuranceBannerDetail(int id, bool isMenu)
        {
            return PostJsonAsync<InsuranceBannerEntity>(URL_Insurance_MICRO_SERVICE, "GetInsuranceBannerDetail",
                new Dictionary<string, object> { { "id", id }, { "isMenu", isMenu } });
        }

        /// <summary>
        /// Records that the customer went on to the insurer's page.
        /// </summary>
        public Task<ResultEntity> SubmitInsuranceBanner(string redirectUrl)
        {
            return PostJsonAsync<ResultEntity>(URL_Insurance_MICRO_SERVICE, "SubmitInsuranceBanner",
                new Dictionary<string, object> { { "redirectUrl", redirectUrl } });
        }
        #endregion

        #region Privileges (annual)
        /// <summary>
        /// The annual privileges in their four groups (health, dining, travel, gift voucher), in
        /// the app language; an empty list when they cannot be read.
        /// </summary>
        public async Task<List<List<PrivilegeBanner>>> GetAnnualPrivilegeListAsync()
        {
            try
            {
                var form = new Dictionary<string, string> { { "culture", PrinoMex.Current.Language } };
                string json = await SendJsonRequestAsync(URL_KSE_SERVICE, "annual-privileges", form, true, true);
                return DeserializeObject<List<List<PrivilegeBanner>>>(json);
            }
            catch (Exception)
            {
                return new List<List<PrivilegeBanner>>();
            }
        }

        public Task<AnnualPrivilegeDetail> GetAnnualPrivilegeDetailsByIdAsync(int id)
        {
            return PostJsonAsync<AnnualPrivilegeDetail>(URL_KSE_SERVICE, "annual-privileges/" + id.ToString(CultureInfo.InvariantCulture),
                new Dictionary<string, object> { { "culture", PrinoMex.Current.Language } });
        }

        /// <summary>
        /// Redeems an annual privilege; the reply is the code to show. Null when it fails.
        /// </summary>
        public async Task<RedeemCode> RedeemAnnual(int id)
        {
            try
            {
                var form = new Dictionary<string, object> { { "id", id } };
                string json = await SendJsonRequestAsync(URL_KSE_SERVICE, "annual-privileges/redeem", form, true, true);
                return DeserializeObject<RedeemCode>(json);
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
