/*
 * Wraps the travel-card service calls of SyrorelConnection: balance and status lookup, card
 * verification and PIN setup, system configuration values, buy and sell inquiries and transfers,
 * advance-buy and rate-alert orders, card on/off switching and transaction history. Every method
 * except ConfirmSetAdvanceBuy first checks whether PrinoMex.Current.Mode equals "sim" and, if so,
 * returns a fixed response built in memory without touching the network. Otherwise it packs its
 * arguments into a dictionary and sends it with SendJsonRequestAsync to URL_TVC_SERVICE under a
 * "Controller/Action" command string. The reply is deserialized into the method's result type. Any
 * exception in that sequence is turned into a result of the same type by
 * CreateResultFromException, so callers inspect the returned entity rather than catching. Several
 * flows pair a pre-set or inquiry call with a confirm or transfer call that takes a reference
 * number or OTP values as input.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using ModernHttpClient;
using System.Net.Http;
using System.Threading.Tasks;
using ZXing;
using System.Net.Http.Headers;
using BrasaRex.DTO.QRCode;
using BrasaRex.DTO.TravelCard;
using BrasaRex.DTO.AccountManagement;
using TransactionHistoryEntity = BrasaRex.DTO.TravelCard.TransactionHistoryEntity;
using Xamarin.Essentials;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region "Travel Card"

        /// <summary>
        /// Fetches card status, spending and withdrawal limits and per-currency balances for one
        /// account. In sim mode it returns three currency rows (JPY, THB, USD) where only JPY has a
        /// non-zero balance; otherwise it posts the account id to CardApply/GetBalanceAndStatusNew.
        /// </summary>
        public async Task<GetBalanceAndStatusResponseEntity> GetBalanceAndStatusNew(int accID)
        {
            // This is an exact, case-sensitive string comparison, so a mode of "Sim" or "SIM"
            // falls through to the live request below.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new GetBalanceAndStatusResponseEntity
                {
                    CardStatus = CardStatus.OPEN_CARD,
                    SpendingLimit = 20000,
                    WithdrawalLimit = 30000,
                    OnOffFlag = true,
                    InactiveCardFlag = true,
                    CardExpireFlag = true,
                    CcyBalances = new System.Collections.Generic.List<CcyBalance>()
                    {
                        new CcyBalance()
                        {
                            // The JPY row holds a balance of 2000 and the other two hold 0. The
                            // THB row has CcyPair null, so code that reads CcyPair on every row
                            // has to handle null.
                            Balance = 2000,
                            Ccy = "JPY",
                            CcyPair = "JPYTHB",
                            FlagPath = "https://purepng.com/public/uploads/large/purepng.com-falling-moneyfalling-moneydollareuroexchange-1421526532965kz31d.png",
                            FlagTransferPath = "https://purepng.com/public/uploads/large/purepng.com-falling-moneyfalling-moneydollareuroexchange-1421526532965kz31d.png"
                        },
                        new CcyBalance()
                        {
                            Balance = 0,
                            Ccy = "THB",
                            CcyPair = null,
                            FlagPath = "https://exchangerate-euro.com/graphics/states/thb.png",
                            FlagTransferPath = "https://exchangerate-euro.com/graphics/states/thb.png"
                        },
                        new CcyBalance()
                        {
                            Balance = 0,
                            Ccy = "USD",
                            CcyPair = "USDTHB",
                            FlagPath = "https://exchangerate-euro.com/graphics/states/thb.png",
                            FlagTransferPath = "https://exchangerate-euro.com/graphics/states/thb.png"
                        }
                    }
                };
            }

            // Serialization, network and deserialization failures all land in the catch below, so
            // they come back as a result object instead of being thrown.
            try
            {
                #region "build json body"
                // The body is string-to-string, so the account id is sent as its decimal text:
                // accID 42 produces key "accID" (from nameof) with value "42".
                IDictionary<string, string> model = new Dictionary<string, string>();
                model.Add(nameof(accID), accID.ToString());
                #endregion

                string command = "CardApply/GetBalanceAndStatusNew";
                // The fourth argument is true here, as in most calls. Only BuyInquiry,
                // BuyTransfer, SellInquiry and SellTransfer pass false.
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                // The deserialized entity is returned as is; no error code or status in it is
                // checked at this level.
                return DeserializeObject<GetBalanceAndStatusResponseEntity>(resp);
            }
            catch (Exception ex)
            {
                // The helper is awaited so the caller receives a GetBalanceAndStatusResponseEntity
                // built from the exception rather than a faulted task.
                return await CreateResultFromException<GetBalanceAndStatusResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Reads the DEFAULT_REFRESH_RATE setting of the APP module. The value arrives as a string
        /// inside SystemConfigList.Configs, so callers must parse it; the sim branch answers "2".
        /// </summary>
        public async Task<SystemConfigList> GetRefreshRateTime()
        { 
            if (PrinoMex.Current.Mode == "sim")
            {
                return new SystemConfigList
                {
                    Configs = new System.Collections.Generic.List<SystemConfigEntity>()
                    {
                        new SystemConfigEntity()
                        {
                            // The sim list holds a single entry, so a caller that looks the
                            // setting up by ConfigName finds exactly one match.
                            ConfigName = "DEFAULT_REFRESH_RATE",
                            ConfigValue = "2"
                        }
                    }
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, string> model = new Dictionary<string, string>();
                // The pair modulecode and configname selects one system setting. GetLimitBalance
                // and GetMaximumWithdrawalLimit send the same keys with a different configname.
                model.Add("modulecode", "APP");
                model.Add("configname", "DEFAULT_REFRESH_RATE");
                #endregion

                // This configuration endpoint is shared with GetLimitBalance and
                // GetMaximumWithdrawalLimit; only the configname value changes between them.
                string command = "CardApply/GetSystemTVCConfig";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<SystemConfigList>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SystemConfigList>(ex);
            }
        }

        /// <summary>
        /// Sends the OTP reference, OTP password, a transaction code and the activity type to
        /// CardApply/VerifyCardCheckOTP, and returns the card number and status from the reply. In
        /// sim mode it returns an open card immediately, whatever OTP was given.
        /// </summary>
        public async Task<ApplyCardResponseEntity> VerifyCardConfirmOTP(string otpRef, string otpPassword, string tranCode, ActivityType activityType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ApplyCardResponseEntity
                {
                    CardNumber = "1234567890123456",
                    CardStatus = "OPEN_CARD"
                };
            }
            try
            {
                #region "build json body"
                // The dictionary is object-valued, but every value added to it here is a string;
                // the enum goes in as its numeric text.
                IDictionary<string, object> model = new Dictionary<string, object>();
                model.Add("otpRefNo", otpRef);
                model.Add("otpPassword", otpPassword);
                // nameof yields the key "tranCode", so renaming the parameter changes the key the
                // service receives.
                model.Add(nameof(tranCode), tranCode);
                // The enum is cast to int before ToString, so a member whose value is 2 is sent as
                // "2" rather than as its name.
                model.Add("activityType", ((int)activityType).ToString());
                #endregion

                string command = "CardApply/VerifyCardCheckOTP";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<ApplyCardResponseEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ApplyCardResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the whole VerifyCardEntity, nested under the key "verifyCardEntity", together with
        /// the activity type to CardApply/VerifyCard. The sim reply pairs ErrorCode "0000" with an
        /// open card status.
        /// </summary>
        public async Task<ApplyCardResponseEntity> VerifyCardAndActiveCard(VerifyCardEntity verifyCardEntity, ActivityType activityType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ApplyCardResponseEntity
                {
                    CardNumber = "1234567890123456",
                    CardStatus = "OPEN_CARD",
                    ErrorCode = "0000",
                    ErrorMessage = "Sorry the service is unavailable at this moment.Please Try Again."
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                // The entity is added as an object, so its fields are serialized as a nested
                // structure by the request layer, not flattened into this dictionary.
                model.Add(nameof(verifyCardEntity), verifyCardEntity);
                model.Add("activityType", ((int)activityType).ToString());
                #endregion

                string command = "CardApply/VerifyCard";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<ApplyCardResponseEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ApplyCardResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Posts the PIN request, nested under the key "setResetPinRequest", to ManageCard/SetPin.
        /// In sim mode it returns ErrorCode "0000".
        /// </summary>
        public async Task<ResultEntity> SetPIN(SetResetPinRequestEntity request)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Sorry the service is unavailable at this moment. please try again later."
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                // SetPIN and ResetPIN use the same key and request type, so a
                // SetResetPinRequestEntity built for one can be passed to either.
                model.Add("setResetPinRequest", request);
                #endregion

                string command = "ManageCard/SetPin";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Uses the same body shape as SetPIN but sends it to ManageCard/ResetPin. In sim mode it
        /// returns ErrorCode "M0492" rather than SetPIN's "0000".
        /// </summary>
        public async Task<ResultEntity> ResetPIN(SetResetPinRequestEntity request)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    ErrorCode = "M0492",
                    ErrorMessage = "Sorry the service is unavailable at this moment. please try again later."
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                model.Add("setResetPinRequest", request);
                #endregion

                string command = "ManageCard/ResetPin";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Reads DEFAULT_CARD_BALANCE_LIMIT through the shared configuration endpoint. The sim
        /// value is the text "500000", which callers must parse like the live value.
        /// </summary>
        public async Task<SystemConfigList> GetLimitBalance()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new SystemConfigList
                {
                    Configs = new System.Collections.Generic.List<SystemConfigEntity>()
                    {
                        new SystemConfigEntity()
                        {
                            ConfigName = "DEFAULT_CARD_BALANCE_LIMIT",
                            ConfigValue = "500000"
                        }
                    }
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, string> model = new Dictionary<string, string>();
                model.Add("modulecode", "APP");
                model.Add("configname", "DEFAULT_CARD_BALANCE_LIMIT");
                #endregion

                string command = "CardApply/GetSystemTVCConfig";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<SystemConfigList>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SystemConfigList>(ex);
            }
        }

        // buy and sell api
        public async Task<LogBuySellResponseEntity> GetBuySellRefNo(LogBuySellRequestEntity logBuySellRequestEntity)
        {
            // GetBuySellRefNo logs a buy or sell request through CardApply/AddLogBuySell and
            // returns the response holding a reference number. In sim mode it returns RefNo
            // "123456789" without sending anything.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new LogBuySellResponseEntity
                {
                    RefNo = "123456789"
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                // The request entity is nested under "logBuySellRequest"; its own property names
                // are decided by the serializer, not here.
                model.Add("logBuySellRequest", logBuySellRequestEntity);
                #endregion

                string command = "CardApply/AddLogBuySell";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<LogBuySellResponseEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<LogBuySellResponseEntity>(ex);
            }
        }

        // buy and sell api
        public async Task<LogBuySellResponseEntity> CheckBuyRate(decimal rate, string ccy)
        {
            // CheckBuyRate sends a rate and a currency code to CardApply/CheckBuyRate. It shares
            // LogBuySellResponseEntity with GetBuySellRefNo, and its sim reply is the same fixed
            // RefNo.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new LogBuySellResponseEntity
                {
                    RefNo = "123456789"
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                // The decimal rate is boxed into the object dictionary, so its wire format is
                // whatever the serializer produces for a decimal. The keys are "rate" and "ccy",
                // via nameof.
                model.Add(nameof(rate), rate);
                model.Add(nameof(ccy), ccy);
                #endregion

                string command = "CardApply/CheckBuyRate";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<LogBuySellResponseEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<LogBuySellResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Mirror of CheckBuyRate for the sell side. The body and the sim reply are identical; only
        /// the command name differs.
        /// </summary>
        public async Task<LogBuySellResponseEntity> CheckSellRate(decimal rate, string ccy)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new LogBuySellResponseEntity
                {
                    RefNo = "123456789"
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                model.Add(nameof(rate), rate);
                model.Add(nameof(ccy), ccy);
                #endregion

                string command = "CardApply/CheckSellRate";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<LogBuySellResponseEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<LogBuySellResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Sends a buy request, nested under "buyInquiryRequest", to CardApply/BuyInquiry; the
        /// response carries amounts, fee, reference code and rate precision. In sim mode the
        /// response echoes back the request's rate exponent, currency, card number, THB and
        /// currency amounts and note. It adds a penalty fee of 200, the current time and ErrorCode
        /// "M0538".
        /// </summary>
        public async Task<BuyInquiryResponse> BuyInquiry(BuyInquiryRequest buyInquiryRequest)
        {
            // The sim branch sits outside the try. A null buyInquiryRequest therefore throws
            // NullReferenceException here instead of becoming an error result.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new BuyInquiryResponse
                {
                    RateDPS = buyInquiryRequest.BuyRateExponent,
                    Ccy = buyInquiryRequest.BuyCcy,
                    CardNumber = buyInquiryRequest.CardNumber,
                    SyrorelRefCode = "TVC0000000",
                    PenaltyFee = 200,
                    TransactionDateTime = DateTime.Now,
                    TotalTHBAmount = buyInquiryRequest.BuyTHBAmount,
                    TotalCcyAmount = buyInquiryRequest.BuyCcyAmount,
                    Note = buyInquiryRequest.Note,
                    ErrorCode = "M0538"
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                model.Add(nameof(buyInquiryRequest), buyInquiryRequest);
                #endregion

                string command = "CardApply/BuyInquiry";
                // False is passed as the fourth argument here, as in BuyTransfer, SellInquiry and
                // SellTransfer, unlike the other calls in this file.
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, false);
                return DeserializeObject<BuyInquiryResponse>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<BuyInquiryResponse>(ex);
            }
        }

        /// <summary>
        /// Sends the activity type and a reference number to CardApply/BuySellCheckPinStatus. The
        /// sim reply is Result true with ConfirmFlow 0, whereas SellTransfer's sim reply uses
        /// ConfirmFlow 1.
        /// </summary>
        public async Task<ResultEntity> BuySellCheckPinStatus(string syrorelRefNo, ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity()
                {
                    Result = true,
                    ConfirmFlow = 0,
                    ResultValue = "123456"
                };
            }
            try
            {
                #region "build json body"
                // The values are strings, so the activity type travels as numeric text, for
                // example "2" for a member whose value is 2.
                IDictionary<string, string> model = new Dictionary<string, string>();
                model.Add("activityType", ((int)actType).ToString());
                // The key is "syrorelRefNo", derived by nameof from the parameter.
                model.Add(nameof(syrorelRefNo), syrorelRefNo);
                #endregion

                string command = "CardApply/BuySellCheckPinStatus";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the PIN, a reference number and the activity type to CardApply/BuyTransfer. The
        /// sim reply sets only ErrorCode "123" and no other field.
        /// </summary>
        public async Task<ResultEntity> BuyTransfer(string password, string refNo, ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity()
                {
                    ErrorCode = "123"
                }; ;
            }
            try
            {
                #region "build json body"
                IDictionary<string, string> model = new Dictionary<string, string>();
                model.Add("activityType", ((int)actType).ToString());
                model.Add("refNo", refNo);
                // The password parameter is sent under the key "pin", not under its own name, so
                // the parameter name has no effect on the body.
                model.Add("pin", password);
                #endregion

                string command = "CardApply/BuyTransfer";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, false);
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sell-side counterpart of BuyInquiry: it posts the request under "sellInquiryRequest" to
        /// CardApply/SellInquiry. In sim mode it sets TransactionFeeCcy to 50 and TransactionFeeTHB
        /// to 50 times SellRate, so a SellRate of 3.5 gives 175.
        /// </summary>
        public async Task<SellInquiryResponse> SellInquiry(SellInquiryRequest sellInquiryRequest)
        {
            // As in BuyInquiry, this branch runs before the try, so a null sellInquiryRequest
            // throws here instead of being converted into an error result.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new SellInquiryResponse
                {
                    RateDPS = sellInquiryRequest.SellRateExponent,
                    Ccy = sellInquiryRequest.SellCcy,
                    CardNumber = sellInquiryRequest.CardNumber,
                    SyrorelRefCode = "TVC0000000",
                    TransactionFeeCcy = 50,
                    TransactionFeeTHB = 50 * sellInquiryRequest.SellRate,
                    TransactionDateTime = System.DateTime.Now,
                    TotalTHBAmount = sellInquiryRequest.SellTHBAmount,
                    TotalCcyAmount = sellInquiryRequest.SellCcyAmount,
                    Note = sellInquiryRequest.Note,
                    ErrorCode = "M0538"
                };
            }

            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                model.Add(nameof(sellInquiryRequest), sellInquiryRequest);
                #endregion

                string command = "CardApply/SellInquiry";
                // False is passed as the fourth argument, matching BuyInquiry.
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, false);
                return DeserializeObject<SellInquiryResponse>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SellInquiryResponse>(ex);
            }
        }

        /// <summary>
        /// Builds the same body as BuyTransfer (activityType, refNo, and the password as "pin") and
        /// sends it to CardApply/SellTransfer. The sim reply is Result true with ConfirmFlow 1 and
        /// ResultValue "123456".
        /// </summary>
        public async Task<ResultEntity> SellTransfer(string password, string refNo, ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity()
                {
                    Result = true,
                    ConfirmFlow = 1,
                    ResultValue = "123456"
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, string> model = new Dictionary<string, string>();
                model.Add("activityType", ((int)actType).ToString());
                model.Add("refNo", refNo);
                model.Add("pin", password);
                #endregion

                string command = "CardApply/SellTransfer";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, false);
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Fx_Rate_AdvanceBuy api
        /// </summary>
        public async Task<ResultEntity> ConfirmSetAdvanceBuy(ActivityType activityType, string otpRefNo, string otpPassword)
        {
            // No sim check precedes this try, so this call reaches the service in every mode,
            // including "sim". It is also the only call in the file that passes a fifth argument,
            // true, to SendJsonRequestAsync.
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                // activityType is added as the enum value itself, not as numeric text as in the
                // card and buy/sell calls, so its wire form is whatever the serializer makes of
                // the enum.
                model.Add(nameof(activityType), activityType);
                model.Add(nameof(otpRefNo), otpRefNo);
                model.Add(nameof(otpPassword), otpPassword);
                #endregion

                string command = "CardApply/ConfirmSetAdvanceBuy";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true, true);
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Fx_Rate_AdvanceBuy api
        /// </summary>
        public async Task<ResultEntity> PreSetAdvanceBuy(FXRateAdvanceBuyEntity fXRateAdvanceBuy, ActivityType activityType)
        {
            // Sends the advance-buy entity under "fxRateAdvanceBuyEntity", with the activity type,
            // to CardApply/PreSetAdvanceBuy. The sim reply is Result true, ConfirmFlow 1 and
            // ResultValue "123456".
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    Result = true,
                    ConfirmFlow = 1,
                    ResultValue = "123456"
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                // nameof would give "fXRateAdvanceBuy", so the key is written as a literal. The
                // same key is used by PreSetAlertFxRate and DelAdvanceBuyingOrder.
                model.Add("fxRateAdvanceBuyEntity", fXRateAdvanceBuy);
                // Unlike the earlier calls, the enum is not converted to text, as in
                // ConfirmSetAdvanceBuy.
                model.Add(nameof(activityType), activityType);
                #endregion

                string command = "CardApply/PreSetAdvanceBuy";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// FX_Rate_Alert Api
        /// </summary>
        public async Task<ResultEntity> PreSetAlertFxRate(FXRateAdvanceBuyEntity fXRateAdvanceBuy, ActivityType activityType)
        {
            // Builds the same body as PreSetAdvanceBuy, with the same FXRateAdvanceBuyEntity type
            // and keys, and sends it to CardApply/PreSetAlertFxRate. Only the command differs.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    Result = true,
                    ConfirmFlow = 1,
                    ResultValue = "123456"
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                model.Add("fxRateAdvanceBuyEntity", fXRateAdvanceBuy);
                model.Add(nameof(activityType), activityType);
                #endregion

                string command = "CardApply/PreSetAlertFxRate";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Alert-side counterpart of ConfirmSetAdvanceBuy with the same three keys. Unlike that
        /// method, it has a sim branch and calls SendJsonRequestAsync with four arguments.
        /// </summary>
        public async Task<ResultEntity> ConfirmSetAlertFxRate(ActivityType activityType, string otpRefNo, string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    Result = true,
                    ConfirmFlow = 1,
                    ResultValue = "123456"
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                // The enum is added unconverted and the OTP values as given; null strings are not
                // rejected and go into the body as null.
                model.Add(nameof(activityType), activityType);
                model.Add(nameof(otpRefNo), otpRefNo);
                model.Add(nameof(otpPassword), otpPassword);
                #endregion

                string command = "CardApply/ConfirmSetAlertFxRate";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Lists the stored advance orders for one card number via CardApply/GetListAdvance, with
        /// the number under the key "cardNo". In sim mode it returns three FXRateAdvanceBuyEntity
        /// rows, for JPY, HKD and USD.
        /// </summary>
        public async Task<FxAlertDisplayResponseEntity> GetListAdvanceBuyingOrder(string cardNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new FxAlertDisplayResponseEntity
                {
                    FxRateList = new System.Collections.Generic.List<FXRateAdvanceBuyEntity>()
                    {
                        new FXRateAdvanceBuyEntity
                        {
                            // All three sim rows share one card and one account number, with
                            // BuyAmount 0.00, BuyRate 1, IsAutoBuy false and IsDel false; only the
                            // currency and image path vary.
                            AccNickName = null,
                            AdvanceFxId = 1570,
                            BuyAmount = 0.00M,
                            BuyRate = 1M,
                            BuyRateText = null,
                            CardNumber = "4082000000001241",
                            CasaAccount = "7771713050",
                            CasaAccountMark = null,
                            Ccy = "JPY",
                            CustId = "testcust01",
                            FlagImgPath = "https://uat.example/SYROREL.UAT10/TVC.Service/resource/TVC/Currency/JPY.png",
                            IsAutoBuy = false,
                            IsDel = false
                        },
                        new FXRateAdvanceBuyEntity
                        {
                            AccNickName = null,
                            AdvanceFxId = 1571,
                            BuyAmount = 0.00M,
                            BuyRate = 1M,
                            BuyRateText = null,
                            CardNumber = "4082000000001241",
                            CasaAccount = "7771713050",
                            CasaAccountMark = null,
                            Ccy = "HKD",
                            CustId = "testcust01",
                            FlagImgPath = "https://uat.example/SYROREL.UAT10/TVC.Service/resource/TVC/Currency/HKD.png",
                            IsAutoBuy = false,
                            IsDel = false
                        },
                        new FXRateAdvanceBuyEntity
                        {
                            AccNickName = null,
                            AdvanceFxId = 1571,
                            BuyAmount = 0.00M,
                            BuyRate = 1M,
                            BuyRateText = null,
                            CardNumber = "4082000000001241",
                            CasaAccount = "7771713050",
                            CasaAccountMark = null,
                            Ccy = "USD",
                            CustId = "testcust01",
                            FlagImgPath = "https://uat.example/SYROREL.UAT10/TVC.Service/resource/TVC/Currency/H.png",
                            IsAutoBuy = false,
                            IsDel = false
                        }
                    }
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, string> model = new Dictionary<string, string>();
                // The dictionary is string-to-string, so the card number goes in unchanged; no
                // formatting or masking is applied here.
                model.Add(nameof(cardNo), cardNo);
                #endregion

                string command = "CardApply/GetListAdvance";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<FxAlertDisplayResponseEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<FxAlertDisplayResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the whole order entity under "fxRateAdvanceBuyEntity" to CardApply/DeleteFxRate
        /// rather than an id alone. The sim reply is Result true.
        /// </summary>
        public async Task<ResultEntity> DelAdvanceBuyingOrder(FXRateAdvanceBuyEntity fXRateAdvanceBuy)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    Result = true,
                    ConfirmFlow = 1,
                    ResultValue = "123456"
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                model.Add("fxRateAdvanceBuyEntity", fXRateAdvanceBuy);
                #endregion

                string command = "CardApply/DeleteFxRate";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }
        /// <summary>
        /// Posts the OnOffFlagCardRequest under "onOffFlagCardRequest" to ManageCard/OnOffFlagCard.
        /// Unlike the other ResultEntity sim replies with ConfirmFlow 1, this one reports Result
        /// false.
        /// </summary>
        public async Task<ResultEntity> OnOffFlag(OnOffFlagCardRequest onOffInfo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    Result = false,
                    ConfirmFlow = 1,
                    ResultValue = "123456"
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                model.Add("onOffFlagCardRequest", onOffInfo);
                #endregion

                string command = "ManageCard/OnOffFlagCard";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<ResultEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Fetches card transaction history for a HistoryInquiryRequest via
        /// Transaction/GetTransaction, with the request nested under "historyInquiry".
        /// </summary>
        public async Task<TransactionDisplayResponseEntity> GetTransactionTVC(HistoryInquiryRequest request)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Sim mode waits one second (1000 ms) before returning. Every other sim branch in
                // this file returns at once.
                await Task.Delay(1000);
                return new TransactionDisplayResponseEntity()
                {
                    TransactionList = new System.Collections.Generic.List<TransactionHistoryEntity>()
                    {
                        new TransactionHistoryEntity()
                        {
                            // The sample dates are relative to DateTime.Today: one row is today,
                            // two are one month back and one is three months back. The second row
                            // sets only TranType and TranCCYAmount, leaving all other fields at
                            // their defaults.
                            TranCCY = "MNY",
                            TranCCYAmount = 7000,
                            TranChannel = TVCChannelEnum.SYROREL,
                            TranDate = DateTime.Today,
                            TranRate = 10,
                            TranTHBAmount = 10000,
                            TranTime = DateTime.Now.TimeOfDay,
                            TranType = TransactionDisplayType.Spending_Withdrawal,
                            MerchantCity = "TEST",
                            MerchantName = "WITHDRAW"
                        },
                        new TransactionHistoryEntity()
                        {
                            TranType = TransactionDisplayType.Credit_Adjustment,
                            TranCCYAmount =10000000
                        },
                        new TransactionHistoryEntity()
                        {
                            TranCCY = "JPY",
                            TranCCYAmount = 1370,
                            TranChannel = TVCChannelEnum.ONL,
                            TranDate = DateTime.Today.AddMonths(-1),
                            TranRate = 10,
                            TranTHBAmount = -10000,
                            TranTime = DateTime.Now.TimeOfDay,
                            TranType = TransactionDisplayType.Refund,
                            MerchantCity = "AA",
                            MerchantName = "BB"
                        },
                        new TransactionHistoryEntity()
                        {
                            TranCCY = "JPY",
                            TranCCYAmount = 2270,
                            TranChannel = TVCChannelEnum.ONL,
                            TranDate = DateTime.Today.AddMonths(-1),
                            TranRate = 10,
                            TranTHBAmount = -10000,
                            TranTime = DateTime.Now.TimeOfDay,
                            TranType = TransactionDisplayType.ECommerce,
                            MerchantCity = "AA",
                            MerchantName = "BB"
                        },
                        new TransactionHistoryEntity()
                        {
                            TranCCY = "JPY",
                            TranCCYAmount = 2370,
                            TranChannel = TVCChannelEnum.ONL,
                            TranDate = DateTime.Today.AddMonths(-3),
                            TranRate = 10,
                            TranTHBAmount = -10000,
                            TranTime = DateTime.Now.TimeOfDay,
                            TranType = TransactionDisplayType.Fast_Fund,
                            MerchantCity = "AA",
                            MerchantName = "CC"
                        }
                    }
                };
            }
            // This try is reached only outside sim mode; the delay above does not apply to live
            // requests.
            try
            {
                #region "build json body"
                IDictionary<string, object> model = new Dictionary<string, object>();
                model.Add("historyInquiry", request);
                #endregion

                string command = "Transaction/GetTransaction";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                return DeserializeObject<TransactionDisplayResponseEntity>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionDisplayResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Reads DEFAULT_WITHDRAWAL_LIMIT through the shared configuration endpoint. The sim value
        /// is the text "100000".
        /// </summary>
        public async Task<SystemConfigList> GetMaximumWithdrawalLimit()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new SystemConfigList
                {
                    Configs = new System.Collections.Generic.List<SystemConfigEntity>()
                    {
                        new SystemConfigEntity()
                        {
                            ConfigName = "DEFAULT_WITHDRAWAL_LIMIT",
                            ConfigValue = "100000"
                        }
                    }
                };
            }
            try
            {
                #region "build json body"
                IDictionary<string, string> model = new Dictionary<string, string>();
                model.Add("modulecode", "APP");
                model.Add("configname", "DEFAULT_WITHDRAWAL_LIMIT");
                #endregion

                string command = "CardApply/GetSystemTVCConfig";
                var resp = await SendJsonRequestAsync(URL_TVC_SERVICE, command, model, true);
                // As with the other configuration reads, any parsing of ConfigValue is left to the
                // caller.
                return DeserializeObject<SystemConfigList>(resp);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<SystemConfigList>(ex);
            }
        }

        #endregion
    }
}
