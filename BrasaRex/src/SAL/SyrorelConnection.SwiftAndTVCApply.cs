/*
 * Wraps the SWIFT transfer and travel card service calls as async methods on SyrorelConnection,
 * each returning a typed entity. Every method first checks PrinoMex.Current.Mode: when it equals
 * "sim", it builds and returns a fixed entity without sending anything. Otherwise it fills a
 * parameter dictionary, sends it through SendJsonRequestAsync to URL_SWIFT_SERVICE or
 * URL_TVC_SERVICE, and turns the JSON reply into the return type with DeserializeObject. An
 * exception on that path is not rethrown; it goes to CreateResultFromException, and that result is
 * returned instead. Callers therefore receive an entity in both cases and must inspect it rather
 * than rely on a catch block of their own.
 */
using System;
using System.Threading.Tasks;
using System.Web;
using ModernHttpClient;
using BrasaRex.DTO;
using Newtonsoft.Json;
using BrasaRex.DTO.TransferSwift;
using System.Collections.Generic;
using DTOKMA = BrasaRex.DTO.SYROREL;
using Xamarin.Essentials;
using BrasaRex.DTO.TravelCard;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region TransferSwift

        /// <summary>
        /// Returns the sell rate for one currency code, either from the
        /// "ExchangeRate/GetExchangeRateByRateCode" call or from the sim table below.
        /// </summary>
        public async Task<ExchangeRateSwiftEntity>
            GetExchangeRateSwift(string currencyCode)
        {
            // The mode test is an exact, case-sensitive string comparison, so any other value,
            // null included, takes the live path. The same test opens every method in this file.
            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new ExchangeRateSwiftEntity();
                // In sim mode only "AUD" and "JPY" have entries of their own. Any other code,
                // including a lower-case one or null, falls through to the THB entry with RateSell
                // 1, so the CurrencyCode returned can differ from the one asked for.
                if (currencyCode == "AUD")
                {
                    simRet = new ExchangeRateSwiftEntity
                    {
                        RateSell = 31.765m,
                        RateDenom = "1",
                        CurrencyCode = "AUD"
                    };
                }
                else if (currencyCode == "JPY")
                {
                    // JPY is the only sim entry whose RateDenom is "100" rather than "1".
                    // RateDenom is a string, so code that calculates with it has to parse it
                    // first.
                    simRet = new ExchangeRateSwiftEntity
                    {
                        RateSell = 28.685m,
                        RateDenom = "100",
                        CurrencyCode = "JPY"
                    };
                }
                else
                {
                    simRet = new ExchangeRateSwiftEntity
                    {
                        RateSell = 1,
                        RateDenom = "1",
                        CurrencyCode = "THB"
                    };
                }
                return simRet;
            }
            var endPoint = "ExchangeRate/GetExchangeRateByRateCode";
            try
            {
                // The code is sent under the key rateCode. A null currencyCode is still added,
                // because Dictionary accepts null values.
                IDictionary<string, string> oParam = new Dictionary<string, string>();
                oParam.Add("rateCode", currencyCode);

                // call service
                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<ExchangeRateSwiftEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. CreateResultFromException builds the entity that
                // the caller receives in place of a service reply.
                return await CreateResultFromException<ExchangeRateSwiftEntity>(ex);
            }
        }

        /// <summary>
        /// Returns the THB fee rows for a transfer, chosen by the request's IsLaos, IsVostro and
        /// AmountTransfer. The three local ints below feed only the sim entries; the live path
        /// ignores them and sends the whole request.
        /// </summary>
        public async Task<ListLaosChargeRateSwift>
            GetLaosChargeRateSwift(LaosChargeRateSwiftRequestEntity request)
        {
            // Sim-only values. 1000 becomes MinimumCommissionExchange in the default and Vostro
            // rows, 150 becomes BahtNetFee in the default row, and 300 is the minimum in the
            // middle Laos tier.
            int LAO_FOREIGN_BANK_FEE = 1000;
            int LAO_TELLER_CHARGE = 150;
            int VOSTRO_BANK_FEE = 300;

            if (PrinoMex.Current.Mode == "sim")
            {
                // Default sim row, kept when neither IsLaos nor IsVostro is set: commission 350,
                // foreign bank charge 800, 0.25 percent with a 1000 minimum, and BahtNetFee 150. A
                // null request throws on the IsLaos read below, outside the try, so that exception
                // reaches the caller directly.
                var simRet = new ListLaosChargeRateSwift
                {
                    LaosChargeRates = new List<LaosChargeRateSwiftEntity>
                    {
                        new LaosChargeRateSwiftEntity
                        {
                            FeeID = 1,
                            CurrencyCode = "THB",
                            IsLaos = false,
                            IsVostroBank = false,
                            CommissionCharge = 350,
                            ForeignBankCharge = 800,
                            MinimumCommissionExchange = LAO_FOREIGN_BANK_FEE,
                            CommissionExchangeRateByPercent = 0.25m,
                            BahtNetFee = LAO_TELLER_CHARGE
                        }
                    }
                };
                // The Laos tiers use a strict greater-than. AmountTransfer 400001 gets 0.25 with
                // no minimum. Both 400000 and 30001 get 0.125 with a minimum of 300. An amount of
                // 30000 or less gets neither a percent nor a minimum, so those fields stay at
                // their type defaults.
                if (request.IsLaos)
                {
                    // Each tier replaces simRet with a new list, so only one row is ever returned
                    // in sim mode.
                    if (request.AmountTransfer > 400000)
                    {
                        simRet = new ListLaosChargeRateSwift
                        {
                            LaosChargeRates = new List<LaosChargeRateSwiftEntity>
                            {
                                new LaosChargeRateSwiftEntity {
                                    FeeID = 1,
                                    CurrencyCode = "THB",
                                    IsLaos = true,
                                    IsVostroBank = false,
                                    CommissionCharge = 350,
                                    ForeignBankCharge = 800,
                                    CommissionExchangeRateByPercent = 0.25m
                                }
                            }
                        };
                    }
                    else if(request.AmountTransfer > 30000)
                    {
                        simRet = new ListLaosChargeRateSwift
                        {
                            LaosChargeRates = new List<LaosChargeRateSwiftEntity>
                            {
                                new LaosChargeRateSwiftEntity {
                                    FeeID = 1,
                                    CurrencyCode = "THB",
                                    IsLaos = true,
                                    IsVostroBank = false,
                                    CommissionCharge = 350,
                                    ForeignBankCharge = 800,
                                    MinimumCommissionExchange = VOSTRO_BANK_FEE,
                                    CommissionExchangeRateByPercent = 0.125m
                                }
                            }
                        };
                    }
                    else
                    {
                        simRet = new ListLaosChargeRateSwift
                        {
                            LaosChargeRates = new List<LaosChargeRateSwiftEntity>
                            {
                                new LaosChargeRateSwiftEntity {
                                    FeeID = 1,
                                    CurrencyCode = "THB",
                                    IsLaos = true,
                                    IsVostroBank = false,
                                    CommissionCharge = 350,
                                    ForeignBankCharge = 800
                                }
                            }
                        };
                    }
                }
                // This check runs after the Laos tiers and replaces simRet outright. A request
                // with both IsLaos and IsVostro set therefore gets this Vostro row: 0.25 with a
                // 1000 minimum and no BahtNetFee.
                if (request.IsVostro)
                {
                    simRet = new ListLaosChargeRateSwift
                    {
                        LaosChargeRates = new List<LaosChargeRateSwiftEntity>
                        {
                            new LaosChargeRateSwiftEntity {
                                FeeID = 1,
                                CurrencyCode = "THB",
                                IsLaos = false,
                                IsVostroBank = true,
                                CommissionCharge = 350,
                                ForeignBankCharge = 800,
                                MinimumCommissionExchange = LAO_FOREIGN_BANK_FEE,
                                CommissionExchangeRateByPercent = 0.25m
                            }
                        }
                    };
                }
                return simRet;
            }
            var endPoint = "VostroBank/GetTHBFeeRate";
            try
            {
                // The whole request object goes under getTHBFeeRateRequest, which is why this
                // dictionary is typed to object rather than string.
                IDictionary<string, object> oParam = new Dictionary<string, object>();
                oParam.Add("getTHBFeeRateRequest", request);

                // call service
                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                // The reply is expected as a ListLaosChargeRateSwift wrapping LaosChargeRates, the
                // same shape as the sim rows above.
                var ret = DeserializeObject<ListLaosChargeRateSwift>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ListLaosChargeRateSwift>(ex);
            }
        }

        /// <summary>
        /// Returns the fee schedule for a currency from "GetFee/GetFee", or a sim row. In sim mode
        /// both rows share commission 350, a special commission of 0.25 or 500 in THB, and zero
        /// stamp duty and postage.
        /// </summary>
        public async Task<ChargeRateSwiftEntity>
            GetChargeRateSwift(string currencyCode)
        {
            // Sim-only values. 800 becomes CommonBankChargeRate in both sim rows, and 5000 becomes
            // ForeignBankChargeMinimum in the JPY row only.
            int COMMON_BANK_CHARGE_RATE = 800;
            int BANK_CHARGE_MINIMUM = 5000;

            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new ChargeRateSwiftEntity();
                // Only JPY gets its own sim row, which sets CurrencyCode, a
                // ForeignBankChargeByPercent of 0.05 with the 5000 minimum, and IsChargeTHB false.
                if (currencyCode == "JPY")
                {
                    simRet = new ChargeRateSwiftEntity
                    {
                        Id = 3,
                        Type = 1,
                        CommissionCharge = 350,
                        CommonBankChargeRatePercent = 0,
                        CommonBankChargeRate = COMMON_BANK_CHARGE_RATE,
                        SpecialCommissionChargeCurrency = "THB",
                        SpecialCommissionByPercent = 0.25m,
                        SpecialCommissionCharge = 500,
                        StampDuty = 0,
                        PostageCharge = 0,
                        Memo = null,
                        CurrencyCode = "JPY",
                        ForeignBankChargeByPercent = 0.05m,
                        ForeignBankChargeMinimum = BANK_CHARGE_MINIMUM,
                        IsChargeTHB = false
                    };
                }
                else
                {
                    // Every other code, null included, gets this row. It sets IsCommonBankCharge
                    // true and leaves CurrencyCode and the foreign bank charge fields unset.
                    simRet = new ChargeRateSwiftEntity
                    {
                        Id = 3,
                        Type = 1,
                        CommissionCharge = 350,
                        CommonBankChargeRatePercent = 0,
                        CommonBankChargeRate = COMMON_BANK_CHARGE_RATE,
                        SpecialCommissionChargeCurrency = "THB",
                        SpecialCommissionByPercent = 0.25m,
                        SpecialCommissionCharge = 500,
                        StampDuty = 0,
                        PostageCharge = 0,
                        Memo = null,
                        IsCommonBankCharge = true
                    };
                }
                return simRet;
            }
            var endPoint = "GetFee/GetFee";
            try
            {
                IDictionary<string, string> oParam = new Dictionary<string, string>();
                oParam.Add("currencyCode", currencyCode);

                // call service
                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<ChargeRateSwiftEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ChargeRateSwiftEntity>(ex);
            }
        }

        /// <summary>
        /// Sends one address string under swiftAddress and returns the service's ResultEntity. In
        /// sim mode it returns a ResultEntity with Result true without sending anything.
        /// </summary>
        public async Task<ResultEntity> UpdateSwiftAddress(string addressData)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity
                {
                    Result = true,
                    ErrorMessage = "Data Invalid"
                };
            }
            var endPoint = "Customer/UpdateSwiftAddress";
            try
            {
                IDictionary<string, string> oParam = new Dictionary<string, string>();
                oParam.Add("swiftAddress", addressData);

                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<ResultEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Lists the transfer objectives for the objType passed in. Sim mode ignores the argument
        /// and returns three fixed objectives with ObjID 1 to 3.
        /// </summary>
        public async Task<ListTransferObjectSwift>
            GetTransferObject(string transferObj)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // All three sim objectives carry ObjOrder "1", so sorting by ObjOrder alone leaves
                // them in list order.
                var simRet = new ListTransferObjectSwift
                {
                    TransferObject = new List<TransferObjectiveSwiftEntity> {
                        new TransferObjectiveSwiftEntity {
                            ObjID = 1,
                            ObjTH = "วัตถุประสงค์อื่น ๆ นอกเหนือจากที่กำหนด",
                            ObjEN = "Transfer of money for purposes Other than listed above",
                            ObjOrder = "1"
                        },
                        new TransferObjectiveSwiftEntity {
                            ObjID = 2,
                            ObjTH = "ชำระค่าสินค้าเข้า หรือที่สั่งจากประเทศหนึ่งส่งไปอีกประเทศหนึ่ง",
                            ObjEN = "Payment of Goods",
                            ObjOrder = "1"
                        },
                        new TransferObjectiveSwiftEntity {
                            ObjID = 3,
                            ObjTH = "ชำระค่าขนส่งสินค้า เช่น ค่าระวางสินค้า",
                            ObjEN = "Freight Charges",
                            ObjOrder = "1"
                        }
                    }
                };
                return simRet;
            }
            var endPoint = "TransferObject/ListTransferObjective";
            try {
                IDictionary<string, string> oParam = new Dictionary<string, string>();
                // The argument goes under objType as it is; no check for null or empty is made
                // here.
                oParam.Add("objType", transferObj);

                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<ListTransferObjectSwift>(json);
                return ret;
            }
            catch(Exception ex)
            {
                return await CreateResultFromException<ListTransferObjectSwift>(ex);
            }
        }

        /// <summary>
        /// Posts an empty parameter dictionary to "Favorite/AddFavorite" and returns the
        /// deserialized entity. Sim mode returns a default-constructed entity with nothing set.
        /// </summary>
        public async Task<FavoriteTransferSwiftEntity>
            AddFavoriteSwift()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new FavoriteTransferSwiftEntity();
                return simRet;
            }
            var endPoint = "Favorite/AddFavorite";
            try
            {
                IDictionary<string, object> oParam = new Dictionary<string, object>();

                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<FavoriteTransferSwiftEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<FavoriteTransferSwiftEntity>(ex);
            }
        }

        /// <summary>
        /// Posts an empty parameter dictionary and returns the favorite list. Sim mode returns a
        /// default-constructed list entity with no rows set here.
        /// </summary>
        public async Task<FavoriteTransferSwiftList>
            ListFavoriteSwift()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new FavoriteTransferSwiftList();
                return simRet;
            }
            var endPoint = "Favorite/ListFavorite";
            try
            {
                IDictionary<string, object> oParam = new Dictionary<string, object>();
                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<FavoriteTransferSwiftList>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<FavoriteTransferSwiftList>(ex);
            }
        }

        /// <summary>
        /// Removes one favorite, identified by the string sent under favAccId. Sim mode returns a
        /// default ResultEntity without sending anything.
        /// </summary>
        public async Task<ResultEntity>
            DeleteFavoriteSwift(string favAccID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new ResultEntity();
                return simRet;
            }
            var endPoint = "Favorite/DeleteFavorite";
            try
            {
                IDictionary<string, string> oParam = new Dictionary<string, string>();
                oParam.Add("favAccId", favAccID);

                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<ResultEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Posts an empty parameter dictionary to "Favorite/CheckExistingFavorite". Sim mode
        /// returns a default ResultEntity rather than a fixed answer.
        /// </summary>
        public async Task<ResultEntity>
            CheckExistingFavoriteSwift()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new ResultEntity();
                return simRet;
            }
            var endPoint = "Favorite/CheckExistingFavorite";
            try
            {
                IDictionary<string, string> oParam = new Dictionary<string, string>();
                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<ResultEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the favorite's ID and its new nickname under favAccID and accNickName. Sim mode
        /// returns a default ResultEntity.
        /// </summary>
        public async Task<ResultEntity>
            UpdateFavoriteSwift(string favAccID, string accNickName)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new ResultEntity();
                return simRet;
            }
            var endPoint = "Favorite/UpdateFavorite";
            try
            {
                IDictionary<string, string> oParam = new Dictionary<string, string>();
                oParam.Add("favAccID", favAccID);
                oParam.Add("accNickName", accNickName);

                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<ResultEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Fetches one page of international transfer history. Sim mode ignores the paging
        /// arguments and always returns one approved entry.
        /// </summary>
        public async Task<ListInterTransferHistoryEntity>
            ListTransactionHistorySwift(int pageIndex, int pageSize)
        {
            // Sim-only values: Amount 200 and AmountByCurrency 100 for the single dummy entry.
            int DUMMY_SWIFT_AMOUNT_TRANSFER = 200;
            int DUMMY_SWIFT_AMOUNT_BY_CURRENCY = 100;

            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new ListInterTransferHistoryEntity
                {
                    History = new List<InterTransferHistoryEntity>
                    {
                        new InterTransferHistoryEntity
                        {
                            ToAccName = "Test Name",
                            ToAccNo = "1234567890",
                            ToBankName = "Bank Name",
                            Amount = DUMMY_SWIFT_AMOUNT_TRANSFER,
                            AmountByCurrency = DUMMY_SWIFT_AMOUNT_BY_CURRENCY,
                            TransactionStatus = TransactionSwiftStatus.Approved,
                            CountryName = "U.S.A"
                        }
                    }
                };
                return simRet;
            }
            var endPoint = "History/ListInterTransferHistory";
            try
            {
                IDictionary<string, string> oParam = new Dictionary<string, string>();
                // Paging values are sent as strings made with int.ToString. No range check is made
                // here, so zero or negative values go to the service unchanged.
                oParam.Add("pageIndex", pageIndex.ToString());
                oParam.Add("pageSize", pageSize.ToString());

                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<ListInterTransferHistoryEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ListInterTransferHistoryEntity>(ex);
            }
        }

        /// <summary>
        /// Fetches the detail of one transaction, identified by its code and an int status. Sim
        /// mode ignores both arguments.
        /// </summary>
        public async Task<HistoryDetailEntity>
            GetTransactionHistorySwiftDetail(string transactionCode, int status)
        {
            // Sim-only values. TransferFee and ForeignChargeFee both take the same 100, BahtnetFee
            // is 150 and AmountByCurrency is 2000.
            int DUMMY_SWIFT_AMOUNT_BY_CURRENCY = 2000;
            int DUMMY_SWIFT_TRANSFER_FEE = 100;
            int DUMMY_SWIFT_BAHTNET_FEE = 150;

            if (PrinoMex.Current.Mode == "sim")
            {
                // The sim TranDateTime is DateTime.Now, so it changes with every call.
                var simRet = new HistoryDetailEntity
                {
                    FrAccNo = "1234567890",
                    ToBankName = "Bank Name",
                    ToAccNo = "9876543210",
                    AmountByCurrency = DUMMY_SWIFT_AMOUNT_BY_CURRENCY,
                    ToCurrencyCode = "AUD",
                    TransferFee = DUMMY_SWIFT_TRANSFER_FEE,
                    ForeignChargeFee = DUMMY_SWIFT_TRANSFER_FEE,
                    BahtnetFee = DUMMY_SWIFT_BAHTNET_FEE,
                    ToIBANCode = "IBAN",
                    ToBankBranchCode = "BankBranch",
                    ToBankAddress = "Address",
                    ToAccName = "ToName",
                    BeneficiaryCountry = "Country",
                    BeneficiaryCity = "City",
                    BeneficiaryAddress = "Address",
                    TransferObjective = 11,
                    FrAccName = "Name",
                    TranCode = "Name",
                    TranDateTime = DateTime.Now,
                    TransferObjectiveOther = "Other"
                };
                return simRet;
            }
            var endPoint = "History/TransactionLogByTranId";
            try
            {
                IDictionary<string, string> oParam = new Dictionary<string, string>();
                // ToString on a string returns the same string. A null transactionCode throws
                // NullReferenceException here, inside the try, and so comes back through
                // CreateResultFromException.
                oParam.Add("tranCode", transactionCode.ToString());
                oParam.Add("tranStatus", status.ToString());

                // call service
                var json = await SendJsonRequestAsync(URL_SWIFT_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<HistoryDetailEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<HistoryDetailEntity>(ex);
            }
        }
        #endregion

        #region TravelCard

        /// <summary>
        /// Asks the travel card service for the fees of a card application. In sim mode TotalFee
        /// 300 equals CardFee 200 plus AnnualFee 0 plus DeliveryFee 100.
        /// </summary>
        public async Task<ApplyCardInquiryResponseEntity>
            GetCostFee(ApplyCardInquiryRequestEntity applyCardInquiryInfo)
        {

            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new ApplyCardInquiryResponseEntity
                {
                    CardFee = 200,
                    AnnualFee = 0,
                    DeliveryFee = 100,
                    TotalFee = 300,
                    ErrorCode = "0000",
                    ErrorMessage = "Successful"
                };

                return simRet;
            }

            var endPoint = "CardApply/ApplyCardInquiry";
            try
            {
                IDictionary<string, object> oParam = new Dictionary<string, object>();
                // The inquiry object is sent whole under applyCardInquiry, so the dictionary holds
                // object values.
                oParam.Add("applyCardInquiry", applyCardInquiryInfo);

                // call service
                var json = await SendJsonRequestAsync(URL_TVC_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<ApplyCardInquiryResponseEntity>(json);

                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ApplyCardInquiryResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Sends the same inquiry entity as GetCostFee, but to "CardApply/PreTransfer". Its sim
        /// reply adds PenaltyFee 50, FrAccName and SyrorelReferenceCode "1234", and sets no
        /// TotalFee.
        /// </summary>
        public async Task<ApplyCardInquiryResponseEntity>
            PreTransfer(ApplyCardInquiryRequestEntity applyCardInquiryInfo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new ApplyCardInquiryResponseEntity
                {
                    CardFee = 200,
                    AnnualFee = 0,
                    DeliveryFee = 100,
                    PenaltyFee = 50,
                    ErrorCode = "0000",
                    ErrorMessage = "Successful",
                    FrAccName = "test",
                    SyrorelReferenceCode = "1234"
                };

                return simRet;
            }

            var endPoint = "CardApply/PreTransfer";
            try
            {
                IDictionary<string, object> oParam = new Dictionary<string, object>();
                oParam.Add("applyCardInquiry", applyCardInquiryInfo);

                // PreTransfer and ApplyCard are the only calls in this file that pass a fourth
                // argument, false, to SendJsonRequestAsync.
                var json = await SendJsonRequestAsync(URL_TVC_SERVICE, endPoint, oParam, false);
                var ret = DeserializeObject<ApplyCardInquiryResponseEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ApplyCardInquiryResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Submits the card application with OTP values. validateCustomerInfoEntity has the type
        /// that ValidateCustomerInfo returns, and tranCode and activityType are the same kinds of
        /// values GetOTPRefTVC takes.
        /// </summary>
        public async Task<ApplyCardResponseEntity>
            ApplyCard(ValidateCustomerInfoEntity validateCustomerInfoEntity,
                string tranCode, string otpRef,
                string otpPassword, ActivityType activityType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // In sim mode CardStatus is the enum name as a string, "NEW_CARD", made by
                // ToString. GetBalanceAndStatus sets its CardStatus from the enum directly.
                var simRet = new ApplyCardResponseEntity
                {
                    CardNumber = "1234567890123456",
                    CardStatus = CardStatus.NEW_CARD.ToString(),
                    ErrorCode = "0000",
                    ErrorMessage = "Successful"
                };
                return simRet;
            }
            var endPoint = "CardApply/ApplyCardCheckOTP";
            try
            {
                IDictionary<string, object> oParam = new Dictionary<string, object>();
                // The customer entity is sent as an object alongside string values, which is why
                // this dictionary is typed to object.
                oParam.Add("validateCustomerInfoEntity", validateCustomerInfoEntity);
                oParam.Add("otpRefNo", otpRef);
                oParam.Add("otpPassword", otpPassword);
                oParam.Add("tranCode", tranCode);
                // The enum's numeric value is sent as a string, not its name, so renumbering
                // ActivityType changes what goes to the service.
                oParam.Add("activityType", ((int)activityType).ToString());

                var json = await SendJsonRequestAsync(URL_TVC_SERVICE, endPoint, oParam, false);
                var ret = DeserializeObject<ApplyCardResponseEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ApplyCardResponseEntity>(ex);
            }
        }

        /// <summary>
        /// Requests an OTP reference for a transaction code and activity type. Sim mode returns
        /// Result true, ConfirmFlow 1 and ResultValue "123456".
        /// </summary>
        public async Task<ResultEntity>
            GetOTPRefTVC(string tranCode, ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new ResultEntity
                {
                    Result = true,
                    ConfirmFlow = 1,
                    ResultValue = "123456"
                };

                return simRet;
            }
            var endPoint = "CardApply/GetOTPRefByUserName";
            try
            {
                IDictionary<string, string> oParam = new Dictionary<string, string>();
                // The activity type is converted the same way as in ApplyCard, as its int value
                // turned into a string.
                oParam.Add("activityType", ((int)actType).ToString());
                oParam.Add("tranCode", tranCode);

                // call service
                var json = await SendJsonRequestAsync(URL_TVC_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<ResultEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Posts an empty dictionary to "CardApply/CheckAccount" and returns the customer's name
        /// and address details. In sim mode these are fixed values, with Thai placeholder text for
        /// the district fields and ZipCode "00000".
        /// </summary>
        public async Task<ValidateCustomerInfoEntity>
            ValidateCustomerInfo()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                var simRet = new ValidateCustomerInfoEntity
                {
                    FirstNameEn = "test",
                    LastNameEn = "user",
                    AddressNo = "1",
                    District = "ตำบล",
                    Amphur = "อำเภอ",
                    ProvinceName = "จังหวัด",
                    ZipCode = "00000"
                };

                return simRet;
            }
            var endPoint = "CardApply/CheckAccount";
            try
            {
                var json = await SendJsonRequestAsync(URL_TVC_SERVICE, endPoint, new Dictionary<string, string>());
                var ret = DeserializeObject<ValidateCustomerInfoEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ValidateCustomerInfoEntity>(ex);
            }
        }

        /// <summary>
        /// Fetches all exchange rates for the travel card. Sim mode returns four entries stamped
        /// with the current time and RefNo "123456789".
        /// </summary>
        public async Task<GetAllRateResponseEntity> 
            GetAllRate()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Only the JPY sim entry has nonzero ask and bid rates, 45.6 and 45.5. THB, USD
                // and MNY have both rates and RateDPS set to 0, and CcyPair is "USD" and "MNY"
                // rather than a pair with THB.
                var simRet = new GetAllRateResponseEntity
                {
                    GetRateTime = DateTime.Now,
                    RefNo = "123456789",
                    FXRates = new List<FXRate>
                    {
                        new FXRate {  Ccy = "JPY",
                            CcyPair = "JPYTHB",
                            AmountDPS = 2,
                            AskRate = 45.6m,
                            BidRate = 45.5m,
                            RateDPS = 2,
                            FlagPath = "https://purepng.com/public/uploads/large/purepng.com-falling-moneyfalling-moneydollareuroexchange-1421526532965kz31d.png",
                            FlagTransferPath = "https://purepng.com/public/uploads/large/purepng.com-falling-moneyfalling-moneydollareuroexchange-1421526532965kz31d.png"
                        },
                        new FXRate {
                            Ccy = "THB",
                            CcyPair = "THBTHB",
                            AmountDPS = 2,
                            AskRate = 0,
                            BidRate = 0,
                            RateDPS = 0,
                            FlagPath = "https://exchangerate-euro.com/graphics/states/thb.png",
                            FlagTransferPath = "https://exchangerate-euro.com/graphics/states/thb.png"
                        },
                        new FXRate {
                            Ccy = "USD",
                            CcyPair = "USD",
                            AmountDPS = 2,
                            AskRate = 0,
                            BidRate = 0,
                            RateDPS = 0,
                            FlagPath = "https://exchangerate-euro.com/graphics/states/thb.png",
                            FlagTransferPath = "https://exchangerate-euro.com/graphics/states/thb.png"
                        },
                        new FXRate {
                            Ccy = "MNY",
                            CcyPair = "MNY",
                            AmountDPS = 2,
                            AskRate = 0,
                            BidRate = 0,
                            RateDPS = 0,
                            FlagPath = "https://exchangerate-euro.com/graphics/states/thb.png",
                            FlagTransferPath = "https://exchangerate-euro.com/graphics/states/thb.png"
                        },
                    }
                };

                return simRet;
            }
            var endPoint = "CardApply/GetRateAll";
            try
            {
                var json = await SendJsonRequestAsync(URL_TVC_SERVICE, endPoint, new Dictionary<string, string>());
                var ret = DeserializeObject<GetAllRateResponseEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<GetAllRateResponseEntity>(ex);
            }
        }

		/// <summary>
		/// Returns a card's status, limits and per-currency balances, looking the card up by the
		/// number sent under cardNo.
		/// </summary>
		public async Task<GetBalanceAndStatusResponseEntity> GetBalanceAndStatus(string cardNumber)
		{
			if (PrinoMex.Current.Mode == "sim")
			{
                // Sim reply: OPEN_CARD with spending limit 20000 and withdrawal limit 30000, and
                // the three flags all true. Only JPY has a balance, 2000. The THB row has CcyPair
                // null, so callers reading CcyPair must handle null.
                var simRet = new GetBalanceAndStatusResponseEntity
                {
                    CardStatus = CardStatus.OPEN_CARD,
                    SpendingLimit = 20000,
                    WithdrawalLimit = 30000,
                    OnOffFlag = true,
                    InactiveCardFlag = true,
                    CardExpireFlag = true,
                    CcyBalances = new List<CcyBalance>
                    {
                        new CcyBalance
                        {
                            Balance = 2000,
                            Ccy = "JPY",
                            CcyPair = "JPYTHB",
                            FlagPath = "https://purepng.com/public/uploads/large/purepng.com-falling-moneyfalling-moneydollareuroexchange-1421526532965kz31d.png",
                            FlagTransferPath = "https://purepng.com/public/uploads/large/purepng.com-falling-moneyfalling-moneydollareuroexchange-1421526532965kz31d.png"
                        },
                        new CcyBalance
                        {
                            Balance = 0,
                            Ccy = "THB",
                            CcyPair = null,
                            FlagPath = "https://exchangerate-euro.com/graphics/states/thb.png",
                            FlagTransferPath = "https://exchangerate-euro.com/graphics/states/thb.png"
                        },
                        new CcyBalance
                        {
                            Balance = 0,
                            Ccy = "USD",
                            CcyPair = "USDTHB",
                            FlagPath = "https://exchangerate-euro.com/graphics/states/thb.png",
                            FlagTransferPath = "https://exchangerate-euro.com/graphics/states/thb.png"
                        }
                    }
                };

                return simRet;
            }
            var endPoint = "CardApply/GetBalanceAndStatus";
            try
            {
                // The card number is sent as given under cardNo. A null number is still added,
                // because Dictionary accepts null values.
                var oParam = new Dictionary<string, string>
                {
                    {"cardNo", cardNumber }
                };
                var json = await SendJsonRequestAsync(URL_TVC_SERVICE, endPoint, oParam);
                var ret = DeserializeObject<GetBalanceAndStatusResponseEntity>(json);
                return ret;
            }
            catch (Exception ex)
            {
                // As in every method here, a failure comes back as the entity built by
                // CreateResultFromException, not as a thrown exception.
                return await CreateResultFromException<GetBalanceAndStatusResponseEntity>(ex);
            }
        }

        #endregion
    }
}
