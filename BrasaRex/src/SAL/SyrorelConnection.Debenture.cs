using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using BrasaRex.DTO;
using Newtonsoft.Json;

namespace BrasaRex.SAL
{
    /// <summary>
    /// Debenture and IPO subscription and the suitability test they need, on the debenture
    /// service (form requests, like GetDebentureProfile).
    /// </summary>
    public partial class SyrorelConnection
    {
        #region Debenture / IPO
        /// <summary>
        /// Assets open for subscription of the kind (AssetType) set on asset.
        /// </summary>
        public Task<AssetInfoList> DebentureListAsset(AssetInfoEntity asset)
        {
            return PostFormAsync<AssetInfoList>(URL_DEBENTURE_SERVICE, "debenturelistasset",
                new Dictionary<string, string> { { "assetinfoentity", JsonConvert.SerializeObject(asset) } });
        }

        public Task<AssetInfoEntity> DebentureGetAssetInfo(AssetInfoEntity asset)
        {
            return PostFormAsync<AssetInfoEntity>(URL_DEBENTURE_SERVICE, "debenturegetassetinfo",
                new Dictionary<string, string> { { "assetinfoentity", JsonConvert.SerializeObject(asset) } });
        }

        /// <summary>
        /// Whether the customer may subscribe to the asset with this SET code.
        /// </summary>
        public Task<ResultEntity> DebentureCheckEligible(string setCode)
        {
            return PostFormAsync<ResultEntity>(URL_DEBENTURE_SERVICE, "debenturecheckeligible",
                new Dictionary<string, string> { { "setcode", setCode } });
        }

        /// <summary>
        /// Records the asset disclaimer consent; the reply lists the accounts that can pay.
        /// </summary>
        public Task<AccountList> DebentureSaveAssetConsent()
        {
            return PostFormAsync<AccountList>(URL_DEBENTURE_SERVICE, "debenturesaveassetconsent");
        }

        /// <summary>
        /// Records the account that receives redemptions; the reply lists the brokers.
        /// </summary>
        public Task<BrokerList> DebentureSaveRedeemAccount(int accID)
        {
            return PostFormAsync<BrokerList>(URL_DEBENTURE_SERVICE, "debenturesaveredeemaccount",
                new Dictionary<string, string> { { "accid", accID.ToString(CultureInfo.InvariantCulture) } });
        }

        /// <summary>
        /// Checks the amount against the paying account and the asset's units.
        /// </summary>
        public Task<ResultEntity> DebentureCalculateAmountValue(int accID, double amount)
        {
            return PostFormAsync<ResultEntity>(URL_DEBENTURE_SERVICE, "debenturecalculateamountvalue",
                new Dictionary<string, string>
                {
                    { "accid", accID.ToString(CultureInfo.InvariantCulture) },
                    { "amount", amount.ToString(CultureInfo.InvariantCulture) },
                });
        }

        public Task<SubscriptionSuitEntity> DebentureSaveTransferMemo(string note)
        {
            return PostFormAsync<SubscriptionSuitEntity>(URL_DEBENTURE_SERVICE, "debenturesavetransfermemo",
                new Dictionary<string, string> { { "note", note } });
        }

        /// <summary>
        /// Reserves the shares ordered, with the broker account that will hold them.
        /// </summary>
        public Task<ResultEntity> DebentureReserve(string shareOrder, string brokerNo, string brokerAccNo, string accName)
        {
            return PostFormAsync<ResultEntity>(URL_DEBENTURE_SERVICE, "debenturereserve",
                new Dictionary<string, string>
                {
                    { "shareorder", shareOrder },
                    { "brokerno", brokerNo },
                    { "brokeraccno", brokerAccNo },
                    { "accname", accName },
                });
        }

        public Task<ResultEntity> DebentureReserveCancel()
        {
            return PostFormAsync<ResultEntity>(URL_DEBENTURE_SERVICE, "debenturereservecancel");
        }

        /// <summary>
        /// Builds the payment of the reserved subscription for the confirm page.
        /// </summary>
        public Task<TransactionAssetEntity> DebenturePreBillPayment()
        {
            return PostFormAsync<TransactionAssetEntity>(URL_DEBENTURE_SERVICE, "debentureprebillpayment");
        }

        /// <summary>
        /// Pays the subscription, confirmed with the customer's PIN.
        /// </summary>
        public Task<TransactionAssetEntity> DebentureConfirmBillPayment(string pin)
        {
            return PostFormAsync<TransactionAssetEntity>(URL_DEBENTURE_SERVICE, "debentureconfirmbillpayment",
                new Dictionary<string, string> { { "pin", pin } });
        }

        /// <summary>
        /// Saves the answers of a suitability test taken because the last one expired.
        /// </summary>
        public Task<SubscriptionRiskProfileEntity> DebentureSaveNewSuitabilityExpired(string riskAnswer)
        {
            return PostFormAsync<SubscriptionRiskProfileEntity>(URL_DEBENTURE_SERVICE, "debenturesavenewsuitabilityexpired",
                new Dictionary<string, string> { { "suitanswer", riskAnswer } });
        }

        /// <summary>
        /// Records that the customer accepts an asset riskier than their suitability level.
        /// </summary>
        public Task<ResultEntity> DebentureSaveSuitabilityRiskLowConsent()
        {
            return PostFormAsync<ResultEntity>(URL_DEBENTURE_SERVICE, "debenturesavesuitabilityrisklowconsent");
        }

        /// <summary>
        /// The PDF of a subscription, in File.
        /// </summary>
        public Task<DebentureHistoryEntity> GetDebenturePDF(string refNo)
        {
            return PostFormAsync<DebentureHistoryEntity>(URL_DEBENTURE_SERVICE, "getdebenturepdf",
                new Dictionary<string, string> { { "refno", refNo } });
        }
        #endregion

        #region Suitability
        public Task<RiskProfileEntity> GetCustSuitEnquiry()
        {
            return PostFormAsync<RiskProfileEntity>(URL_Suit_Debenture, "getcustsuitenquiry");
        }

        public Task<DebentureQuestionRiskList> GetSuitRiskAssestment()
        {
            return PostFormAsync<DebentureQuestionRiskList>(URL_Suit_Debenture, "getsuitriskassestment");
        }

        /// <summary>
        /// Scores the suitability answers and returns the resulting risk profile.
        /// </summary>
        public Task<RiskProfileEntity> SuitRiskAnswer(string suitAnswer)
        {
            return PostFormAsync<RiskProfileEntity>(URL_Suit_Debenture, "suitriskanswer",
                new Dictionary<string, string> { { "suitanswer", suitAnswer } });
        }

        /// <summary>
        /// Accepts the suitability terms of an IPO subscription.
        /// </summary>
        public Task<ResultEntity> AcceptSuitTempIPO()
        {
            return PostFormAsync<ResultEntity>(URL_Suit_Debenture, "acceptsuittempipo");
        }
        #endregion
    }
}
