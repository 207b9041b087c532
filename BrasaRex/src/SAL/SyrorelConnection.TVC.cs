/*
 * Calls the travel-card backend at URL_TVC_SERVICE for card and VBV (Verified by Visa) operations:
 * limit configuration, withdrawal and spending limit changes, card cancellation, card replacement
 * checks, circuit breakers, VBV unlock and VBV enrolment. Each async method first checks whether
 * PrinoMex.Current.Mode is exactly "sim"; if so it returns a fixed in-memory result and makes no
 * network call. Otherwise it builds a key/value payload, posts it with SendJsonRequestAsync and
 * deserializes the response into the return type. Any exception on that path is turned by
 * CreateResultFromException into a result of the same type rather than thrown. CheckCircuitBreaker
 * is the one synchronous member: it decides, from a list that GetTVCCircuitBreaker fetches,
 * whether a menu is blocked now.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Reads the DEFAULT_SPENDING_LIMIT setting of module APP through the shared
        /// CardApply/GetSystemTVCConfig endpoint; GetLimitChangePerClick uses the same endpoint and
        /// differs only in the config name. The value comes back as a string inside Configs, so
        /// callers must parse it themselves.
        /// </summary>
        public async Task<SystemConfigList> GetMaximumSpendingLimit()
        {
            // The mode comparison is an ordinal, case-sensitive string match, so "Sim", "SIM" or
            // null all take the network branch.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new SystemConfigList
                {
                    Configs = new List<SystemConfigEntity>()
                    {
                        new SystemConfigEntity() { ConfigName = "DEFAULT_SPENDING_LIMIT", ConfigValue = "500000" }
                    }
                };
            }
            else
            {
                try
                {
                    // Both values are plain strings, so a string-typed dictionary is enough here;
                    // methods that send a nested request entity use an object-typed dictionary
                    // instead.
                    IDictionary<string, string> data = new Dictionary<string, string> { { "modulecode", "APP" }, { "configname", "DEFAULT_SPENDING_LIMIT" } };
                    string serviceMethodName = "CardApply/GetSystemTVCConfig";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<SystemConfigList>(responseString);
                }
                catch (Exception ex)
                {
                    // Callers never see the exception itself and must inspect the returned object
                    // to tell a failure from a success.
                    return await CreateResultFromException<SystemConfigList>(ex, false);
                }
            }
        }

        /// <summary>
        /// Reads DEFAULT_LIMIT_CHANGE_PER_CLICK of module APP the same way as the spending limit
        /// above; in sim mode the step value is the string "1000".
        /// </summary>
        public async Task<SystemConfigList> GetLimitChangePerClick()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new SystemConfigList
                {
                    Configs = new List<SystemConfigEntity>()
                    {
                        new SystemConfigEntity() { ConfigName = "DEFAULT_LIMIT_CHANGE_PER_CLICK", ConfigValue = "1000" }
                    }
                };
            }
            else
            {
                try
                {
                    IDictionary<string, string> data = new Dictionary<string, string> { { "modulecode", "APP" }, { "configname", "DEFAULT_LIMIT_CHANGE_PER_CLICK" } };
                    string serviceMethodName = "CardApply/GetSystemTVCConfig";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<SystemConfigList>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<SystemConfigList>(ex, false);
                }
            }
        }

        /// <summary>
        /// Sends the whole AdjustLimitRequestEntity, nested under the single key
        /// adjustLimitRequest, to the withdrawal-limit inquiry endpoint. Unlike
        /// AdjustWithdrawalLimit, it carries no PIN or reference number.
        /// </summary>
        public async Task<ResultEntity> PreAdjustWithdrawalLimit(AdjustLimitRequestEntity request)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity() { Result = true, ConfirmFlow = 1, ResultValue = "123456" };
            }
            else
            {
                try
                {
                    // The request object is stored as a value so that the serializer inside
                    // SendJsonRequestAsync emits it as a nested JSON object instead of a flat
                    // string.
                    IDictionary<string, object> data = new Dictionary<string, object>
                    {
                        { "adjustLimitRequest", request }
                    };
                    string serviceMethodName = "ManageCard/AdjustLimitWithdrawalInquiry";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<ResultEntity>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Posts activityType, refNo and pin to ManageCard/AdjustLimitWithdrawal. The refNo and PIN
        /// come from the caller; nothing in this method links them to an earlier inquiry result.
        /// </summary>
        public async Task<ResultEntity> AdjustWithdrawalLimit(string password, string refNo, ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity() { Result = true, ConfirmFlow = 1, ResultValue = "123456" };
            }
            else
            {
                try
                {
                    // The enum is sent as its numeric value in text, so a member whose underlying
                    // value is 3 is posted as "3" and never as its name. Renumbering ActivityType
                    // therefore changes what the server receives.
                    IDictionary<string, string> data = new Dictionary<string, string>
                    {
                        { "activityType", ((int)actType).ToString() },
                        { "refNo", refNo },
                        { "pin", password }
                    };
                    string serviceMethodName = "ManageCard/AdjustLimitWithdrawal";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<ResultEntity>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// The spending-limit counterpart of PreAdjustWithdrawalLimit: the same payload shape under
        /// adjustLimitRequest, but posted to ManageCard/AdjustLimitSpendingInquiry.
        /// </summary>
        public async Task<ResultEntity> PreAdjustSpendingLimit(AdjustLimitRequestEntity request)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity() { Result = true, ConfirmFlow = 1, ResultValue = "123456" };
            }
            else
            {
                try
                {
                    // Same key name as in the withdrawal inquiry; only the endpoint tells the two
                    // apart on the wire.
                    IDictionary<string, object> data = new Dictionary<string, object>
                    {
                        { "adjustLimitRequest", request }
                    };
                    string serviceMethodName = "ManageCard/AdjustLimitSpendingInquiry";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<ResultEntity>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// The spending-limit counterpart of AdjustWithdrawalLimit: the same three string fields,
        /// posted to ManageCard/AdjustLimitSpending.
        /// </summary>
        public async Task<ResultEntity> AdjustSpendingLimit(string password, string refNo, ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity() { Result = true, ConfirmFlow = 1, ResultValue = "123456" };
            }
            else
            {
                try
                {
                    IDictionary<string, string> data = new Dictionary<string, string>
                    {
                        { "activityType", ((int)actType).ToString() },
                        { "refNo", refNo },
                        { "pin", password }
                    };
                    string serviceMethodName = "ManageCard/AdjustLimitSpending";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<ResultEntity>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Cancels a card by sending only its CardNumber to ManageCard/CancelCard. In sim mode it
        /// reports success without reading cardInfo at all.
        /// </summary>
        public async Task<ResultEntity> CancelCardRequest(CardCancelEntity cardInfo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity() { Result = true };
            }
            else
            {
                try
                {
                    // cardInfo is dereferenced inside the try block, so a null argument raises a
                    // NullReferenceException that the catch turns into a returned result.
                    IDictionary<string, object> data = new Dictionary<string, object>
                    {
                        { "cardNo", cardInfo.CardNumber },
                    };
                    string serviceMethodName = "ManageCard/CancelCard";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<ResultEntity>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Posts to the same ManageCard/CancelCard endpoint as CancelCardRequest, but with a
        /// string-typed payload whose single key is CardCancelRequest holding the raw card number.
        /// In sim mode it returns ConfirmFlow 0, where the limit methods return 1.
        /// </summary>
        public async Task<ResultEntity> CardCancelCheckPinStatus(string cardNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity() { Result = true, ConfirmFlow = 0, ResultValue = "123456" };
            }
            else
            {
                try
                {
                    IDictionary<string, string> data = new Dictionary<string, string>
                    {
                        { "CardCancelRequest", cardNo },
                    };
                    string serviceMethodName = "ManageCard/CancelCard";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<ResultEntity>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Asks CardReplacement/CheckCard about the caller's card-application status. No card
        /// number or other parameter is sent, so whatever identifies the customer has to travel
        /// with the request through SendJsonRequestAsync. In sim mode it returns IsReplace set to
        /// true together with a fixed OldCard number.
        /// </summary>
        public async Task<CheckStatusApplyCardResponse> CheckStatusApplyCard()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new CheckStatusApplyCardResponse() { IsReplace = true, OldCard = "1234567890123456" };
            }
            else
            {
                try
                {
                    // An empty dictionary is still passed so the request goes out with a body; the
                    // endpoint name alone selects the operation.
                    IDictionary<string, string> data = new Dictionary<string, string>
                    {
                    };
                    string serviceMethodName = "CardReplacement/CheckCard";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<CheckStatusApplyCardResponse>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<CheckStatusApplyCardResponse>(ex, false);
                }
            }
        }


        /// <summary>
        /// Looks up the customer's name and address for a card through
        /// CardReplacement/CheckAccount. The sim record fills in only the English name, the address
        /// parts and the zip code, so other fields of ValidateCustomerInfoEntity keep their
        /// defaults.
        /// </summary>
        public async Task<ValidateCustomerInfoEntity> ValidateCustomerInfo(string cardNo)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ValidateCustomerInfoEntity
                {
                    FirstNameEn = "test",
                    LastNameEn = "user",
                    AddressNo = "1",
                    District = "ตำบล",
                    Amphur = "อำเภอ",
                    ProvinceName = "99",
                    ZipCode = "12345"
                };
            }
            else
            {
                try
                {
                    // Only the card number is sent; every other field of the result comes from the
                    // server response.
                    IDictionary<string, string> data = new Dictionary<string, string>
                    {
                        { "cardNo", cardNo }
                    };
                    string serviceMethodName = "CardReplacement/CheckAccount";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<ValidateCustomerInfoEntity>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ValidateCustomerInfoEntity>(ex, false);
                }
            }

        }

        /// <summary>
        /// Fetches the list of per-menu blackout windows that CheckCircuitBreaker evaluates.
        /// </summary>
        public async Task<CircuitBreakerListEntity> GetTVCCircuitBreaker()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The sim list covers two cases. The Activate_Card entry has IsNextDay with both
                // times at 00:00, which CheckCircuitBreaker treats as blocked for the whole day.
                // The Apply_Card entry spans 23:30 to 01:00 across midnight.
                return new CircuitBreakerListEntity
                {
                    CircuitBreakers = {
                        new CircuitBreaker
                        {
                            // CircuitBreakers is filled by a collection initializer, with no new
                            // list, so these Add calls rely on the CircuitBreakerListEntity
                            // constructor having already created the collection.
                            TravelCardMenu = TravelCardMenu.Activate_Card,
                            IsNextDay = true,
                            TimeStart = new TimeSpan(00,00,00),
                            TimeStop = new TimeSpan(00,00,00),
                            IsActive = true,
                            ErrorMsgEn = "Sorry",
                            ErrorMsgTh = "ขออภัย",
                        },
                        new CircuitBreaker
                        {
                            TravelCardMenu = TravelCardMenu.Apply_Card,
                            IsNextDay = true,
                            TimeStart = new TimeSpan(23,30,00),
                            TimeStop = new TimeSpan(01,00,00),
                            IsActive = true,
                            ErrorMsgEn = "Sorry",
                            ErrorMsgTh = "ขออภัย",
                        }
                    }
                };
            }
            else
            {
                try
                {
                    // No filter is sent: the server returns breakers for every menu, and the
                    // filtering by menu happens later in CheckCircuitBreaker.
                    IDictionary<string, string> data = new Dictionary<string, string>
                    {
                    };
                    string serviceMethodName = "CircuitBreaker/CircuitBreaker";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<CircuitBreakerListEntity>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<CircuitBreakerListEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Returns true when any active breaker for the given menu covers the current server time,
        /// and false when the list or its CircuitBreakers is null, when no entry matches, or when
        /// every match is inactive. It stops at the first matching window, so at most one alert is
        /// shown even if several windows overlap.
        /// </summary>
        public bool CheckCircuitBreaker(CircuitBreakerListEntity circuitBreakerList, TravelCardMenu menu, Xamarin.Forms.Page page, bool isShowError = false)
        {
            bool result = false;
            if (circuitBreakerList != null && circuitBreakerList.CircuitBreakers != null)
            {
                // Several entries may share a menu, so all of them are collected and checked in
                // order instead of taking only the first one.
                var item = circuitBreakerList.CircuitBreakers.Where(cb => cb.TravelCardMenu == menu).ToList();
                if (item != null)
                {
                    foreach (CircuitBreaker cb in item)
                    {
                        if (cb.IsActive)
                        {
                            // All window bounds are built on the date of this converted time, so
                            // the comparison uses server time and not the device's local clock.
                            DateTime now = DateTime.Now.ToServerDateTime();
                            DateTime dateNow = now.Date;
                            DateTime timeStart = dateNow.Add(cb.TimeStart);
                            // With IsNextDay set, the stop time is placed on the following day.
                            // For a 23:30 start and a 01:00 stop, the window runs from today 23:30
                            // to tomorrow 01:00.
                            DateTime timeEnd = (cb.IsNextDay ? dateNow.AddDays(1) : dateNow).Add(cb.TimeStop);

                            // The first clause covers the tail of yesterday's window that spills
                            // past midnight. Traced with the 23:30 to 01:00 entry: at 00:30, now
                            // is earlier than today 01:00, so the menu is blocked. At 23:45, now
                            // lies between today 23:30 and tomorrow 01:00, so it is blocked. At
                            // 12:00 neither clause holds. With both times at 00:00 and IsNextDay
                            // set, the second clause covers the whole day.
                            if ((cb.IsNextDay && now < dateNow.Add(cb.TimeStop)) || (now >= timeStart && now <= timeEnd))
                            {
                                if (isShowError)
                                {
                                    // Only the exact language code "th" selects the Thai message;
                                    // any other value, including null, falls back to English. The
                                    // page argument is dereferenced only on this branch, so it may
                                    // be null when isShowError is false.
                                    page.DisplayAlert(null, PrinoMex.Current.Language == "th" ? cb.ErrorMsgTh : cb.ErrorMsgEn, BrasaRex.Resources.StringResources.button_ok);
                                }
                                result = true;
                                // The break keeps a second overlapping window from producing a
                                // second alert.
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fetches the VBV card details from UnlockVBV/VBVCardInfo with an empty payload. The sim
        /// response holds only an error code and message, so card fields keep their defaults.
        /// </summary>
        public async Task<VBVCardInfoResponse> GetVBVInfo()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new VBVCardInfoResponse()
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }
            else
            {
                try
                {
                    IDictionary<string, object> data = new Dictionary<string, object>
                    {
                    };
                    string serviceMethodName = "UnlockVBV/VBVCardInfo";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<VBVCardInfoResponse>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<VBVCardInfoResponse>(ex, false);
                }
            }
        }

        /// <summary>
        /// Starts a VBV unlock by sending the request and activityType to UnlockVBV/PreUnlockVBV.
        /// The response type carries a RefNo, but ConfirmUnlockOTP below does not send one.
        /// </summary>
        public async Task<VBVUnlockOTPResponse> PreSetVBVUnlockOTP(VBVUnlockOTPRequest request, ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new VBVUnlockOTPResponse()
                {
                    RefNo = "123456789",
                    ErrorCode = "00000",
                    ErrorMessage = "Sorry"
                };
            }
            else
            {
                try
                {
                    // Here the activity type is a string inside an object-typed dictionary, so it
                    // is serialized as a JSON string, the same as in the string-typed payloads
                    // elsewhere.
                    IDictionary<string, object> data = new Dictionary<string, object>
                    {
                        { "unlockVBVRequest", request },
                        { "activityType", ((int)actType).ToString() }
                    };
                    string serviceMethodName = "UnlockVBV/PreUnlockVBV";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<VBVUnlockOTPResponse>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<VBVUnlockOTPResponse>(ex, false);
                }
            }
        }

        /// <summary>
        /// Completes a VBV unlock by sending only the OTP and activityType to
        /// UnlockVBV/ConfirmUnlockVBV.
        /// </summary>
        public async Task<ResultEntity> ConfirmUnlockOTP(string otpPassword, ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Unlike the other sim confirm paths, this one returns Result false with an error
                // code, so in sim mode the unlock flow always takes its failure branch.
                return new ResultEntity() { Result = false, ConfirmFlow = 1, ResultValue = "123456", ErrorCode = "M0293", ErrorMessage = "Sorry" };
            }
            else
            {
                try
                {
                    IDictionary<string, object> data = new Dictionary<string, object>
                    {
                        { "otpPassword", otpPassword },
                        { "activityType", ((int)actType).ToString() }
                    };
                    string serviceMethodName = "UnlockVBV/ConfirmUnlockVBV";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<ResultEntity>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }

        /// <summary>
        /// Starts VBV enrolment by posting the request under enrollRequest plus activityType to
        /// EnrollVBV/PreEnroll. In sim mode it returns a fixed RefNo.
        /// </summary>
        public async Task<VBVEnrollResponse> PreEnrollVBV(VBVEnrollRequest request, ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new VBVEnrollResponse() { RefNo = "123456789", ErrorCode = "00000", ErrorMessage = "Sorry" };
            }
            else
            {
                try
                {
                    IDictionary<string, object> data = new Dictionary<string, object>
                    {
                        { "enrollRequest", request },
                        { "activityType", ((int)actType).ToString() }
                    };
                    string serviceMethodName = "EnrollVBV/PreEnroll";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<VBVEnrollResponse>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<VBVEnrollResponse>(ex, false);
                }
            }
        }

        /// <summary>
        /// Completes enrolment by sending refNo and the OTP, the latter posted under the key
        /// otpPassword even though the parameter is called password. The sim result sets Result
        /// true while also carrying an error code and message, so callers that check only Result
        /// treat it as success.
        /// </summary>
        public async Task<ResultEntity> ConfirmEnrollVBV(string password, string refNo, ActivityType actType)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity() { Result = true, ConfirmFlow = 1, ResultValue = "123456", ErrorCode = "11111", ErrorMessage = "Sorry" };
            }
            else
            {
                try
                {
                    // All three values are strings, so this payload uses a string-typed
                    // dictionary, unlike ConfirmUnlockOTP, which builds an object-typed one for
                    // the same kind of data.
                    IDictionary<string, string> data = new Dictionary<string, string>
                    {
                        { "activityType", ((int)actType).ToString() },
                        { "refNo", refNo },
                        { "otpPassword", password }
                    };
                    string serviceMethodName = "EnrollVBV/ConfirmEnroll";
                    string responseString = await SendJsonRequestAsync(URL_TVC_SERVICE, serviceMethodName, data, true, true);
                    return DeserializeObject<ResultEntity>(responseString);
                }
                catch (Exception ex)
                {
                    return await CreateResultFromException<ResultEntity>(ex, false);
                }
            }
        }
    }
}
