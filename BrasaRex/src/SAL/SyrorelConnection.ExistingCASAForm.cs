/*
 * Wraps a set of service calls for an account-opening flow: consent, starting account opening and
 * polling its progress, OTP and PIN checks, saving ID card data, list-of-value lookups, customer
 * flags and biometric revocation checks. Every public method first tests PrinoMex.Current.Mode;
 * for "sim" it waits a fixed delay and returns a canned entity, and otherwise it fills a
 * name-keyed dictionary, posts it with SendJsonRequestAsync to one of three service URLs under a
 * method-name string, and deserializes the reply. Exceptions never reach the caller: each catch
 * turns them into a result through CreateResultFromException, so callers read ErrorCode and the
 * other result fields instead of catching. Simulation keeps state in fields of this partial class
 * that all calls on one instance share: a polling counter read by the interval call, and
 * ndidInvalidOtpCount, which RequestOTPExistingCasaForm resets and the OTP and PIN checks
 * increase.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using ListOfValueEntity = BrasaRex.DTO.NDID.ListOfValueEntity;
using ListOfValueList = BrasaRex.DTO.NDID.ListOfValueList;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        #region NDID

        /// <summary>
        /// All eight consent flags are sent as they are, apart from consentOpenSYROREL. Any failure
        /// comes back as a ResultEntity built from the exception and is never thrown to the caller.
        /// </summary>
        public async Task<ResultEntity> SubmitConsent(int transactionID, string guidTransactionID, bool consentEsignature, bool consentOpenSYROREL, bool consentOpenTerm, bool consentCrossSell, bool consentNDID, bool consentPrivacy)
        {
            // The mode string is compared exactly and case-sensitively, so only "sim" selects the
            // canned path; any other value, including "Sim" or an empty string, goes to the live
            // service.
            if (PrinoMex.Current.Mode == "sim")
            {
                // The ten second simulated delay is much longer than the 300 ms used by the other
                // simulated calls, so waiting screens stay visible here.
                await Task.Delay(10000);

                // The simulated reply sets only ErrorCode and ErrorMessage and leaves Result at
                // its default, so a caller that tests ErrorCode "0000" sees success while one that
                // tests Result does not.
                return new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }
            // The try block covers building the request, the send and the deserialization, so a
            // failure at any of these steps ends in the catch below and becomes a returned result.
            try
            {
                // The string literal, not the C# method name, picks the server operation, so
                // renaming the C# method leaves the call unchanged, while editing this string
                // changes which operation is called.
                string methodName = "SubmitConsent";

                // The caller's consentOpenSYROREL value is discarded here, so the request always
                // carries consentOpenSYROREL as false whatever the caller passed in.
                consentOpenSYROREL = false;

                // Each key is added once with Add; a repeated key would make Dictionary.Add throw
                // ArgumentException, which the catch below would return as an error result before
                // anything is sent.
                IDictionary<string, object> request = new Dictionary<string, object>();
                // transactionID is a plain int here, unlike the int? taken by most later calls, so
                // this request can never carry a null transaction ID.
                request.Add("transactionID", transactionID);
                request.Add("guidTransactionID", guidTransactionID);
                request.Add("consentEsignature", consentEsignature);
                request.Add("consentOpenSYROREL", consentOpenSYROREL);
                request.Add("consentOpenTerm", consentOpenTerm);
                request.Add("consentCrossSell", consentCrossSell);
                request.Add("consentNDID", consentNDID);
                request.Add("consentPrivacy", consentPrivacy);
                // Every live call in this region follows the same pattern: the parameters go into
                // a name-keyed dictionary, the dictionary is posted under the method name, and the
                // reply is deserialized. A dictionary key that does not match the server's field
                // name is not caught here.
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_SERVICE, methodName, request, true, true);
                // DeserializeObject maps the reply JSON onto ResultEntity; the server's ErrorCode
                // and ErrorMessage are returned as they arrive and are not checked here.
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                // CreateResultFromException is awaited and builds a result of the requested type
                // from the exception; every catch in this file passes false as its second
                // argument.
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        /// <summary>
        /// This starts account opening for a transaction; the caller then follows progress through
        /// CheckKYCLevelAndOpenAccountInterval.
        /// </summary>
        public async Task<AccountEntity> CheckKYCLevelAndOpenAccount(int transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The three second delay sits between the 300 ms of most simulated calls and the
                // ten seconds of SubmitConsent.
                await Task.Delay(3000);

                //reset polling counter
                openAccountPollingCounter = 0;

                // The canned account has a fixed number, name and type. CreatedDate comes from
                // Convert.ToDateTime on a string, which parses with the current culture, so this
                // line depends on the device's culture settings.
                return new AccountEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",

                    CreatedDate = Convert.ToDateTime("27 Jul 2016 19:23:12"),
                    AccName = "Mrs. Jane Sample",
                    AccNo = "3041018372",
                    AccType = AccountType.eSaving
                };
            }
            try
            {
                string methodName = "CheckKYCLevelAndOpenAccount";

                IDictionary<string, object> request = new Dictionary<string, object>();
                request.Add("transactionID", transactionID);
                request.Add("guidTransactionID", guidTransactionID);
                // Unlike the interval call, this start request carries both the numeric and the
                // GUID transaction identifiers.
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_SERVICE, methodName, request, true, true);
                // The start reply and every poll reply share the AccountEntity type, so a caller
                // reads account fields from this reply and progress from
                // CheckKYCLevelAndOpenAccountInterval.
                return this.DeserializeObject<AccountEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<AccountEntity>(exception, false);
            }
        }

        /// <summary>
        /// Poll target after account opening starts; the caller repeats this call until
        /// IntervalCode shows the work has finished or failed.
        /// </summary>
        public async Task<AccountEntity> CheckKYCLevelAndOpenAccountInterval(int? transactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Each simulated poll waits 300 ms, so the five polls needed to reach the final
                // answer take about 1.5 seconds plus whatever wait the caller adds between polls.
                await Task.Delay(300);

                // The simulation counter is a field of this partial class, so it lives as long as
                // this connection instance and is shared by every caller of the method.
                openAccountExistingPollingCounter++;
                // With the counter starting at zero, calls one to four answer IntervalCode "1" and
                // the fifth and later calls answer "9" with ErrorCode "0000". Nothing in this
                // method resets the counter, so after the first run every later simulated poll
                // finishes at once.
                if (openAccountExistingPollingCounter < 5)
                {
                    // A running poll sets ErrorMessage to empty and leaves ErrorCode unset;
                    // IntervalCode "1" is the only field telling the caller to poll again.
                    return new AccountEntity
                    {
                        ErrorMessage = "",

                        IntervalCode = "1"
                    };
                }

                // The finished simulated reply carries no account fields, so account details shown
                // after polling come from the earlier CheckKYCLevelAndOpenAccount result.
                return new AccountEntity
                {
                    ErrorMessage = "",
                    ErrorCode = "0000",

                    IntervalCode = "9"
                };
            }
            try
            {
                string methodName = "CheckKYCLevelAndOpenAccountInterval";

                IDictionary<string, object> request = new Dictionary<string, object>();
                // transactionID is nullable; a null value is still added under its key and sent in
                // the request.
                request.Add("transactionID", transactionID);
                // Only the transaction ID is sent; guidTransactionID is not a parameter of this
                // method and is not part of the request.
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<AccountEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<AccountEntity>(exception, false);
            }
        }

        /// <summary>
        /// Requests an OTP for the transaction and returns the service reply. In simulation the
        /// returned ResultID equals the one value that VerifyOTPExistingCasaForm accepts, and the
        /// shared failure count starts again.
        /// </summary>
        public async Task<ResultEntity> RequestOTPExistingCasaForm(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // Requesting a new OTP in simulation starts the shared failure count again at
                // zero, and this is the only place where that count is reset.
                ndidInvalidOtpCount = 0;

                // Result is false on this successful simulated request, so success here is
                // signalled by ErrorCode "0000", not by Result.
                return new ResultEntity
                {
                    Result = false,
                    ErrorCode = "0000",
                    ErrorMessage = "Success",

                    ResultID = "123456"
                };
            }
            try
            {
                string methodName = "RequestOTPExistingCasaForm";

                IDictionary<string, object> request = new Dictionary<string, object>();
                // transactionID is int? and is added even when null, so a missing ID reaches the
                // server instead of being stopped here.
                request.Add("transactionID", transactionID);
                request.Add("guidTransactionID", guidTransactionID);
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        /// <summary>
        /// Sends an OTP for checking and returns the service reply. In simulation a wrong value
        /// returns ErrorCode "12345" and sets IsUnsuccessPage once the shared failure count passes
        /// two.
        /// </summary>
        public async Task<ResultEntity> VerifyOTPExistingCasaForm(int? transactionID, string guidTransactionID, string otpPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // The simulated OTP accepts only this value; any other input, including null,
                // counts as a failure.
                if (otpPassword == "123456")
                {
                    // A correct simulated OTP sets only Result and leaves the failure count as it
                    // was, so earlier misses still count toward the limit until a new OTP is
                    // requested.
                    return new ResultEntity
                    {
                        Result = true,
                    };
                }

                // VerifyOTPExistingCasaForm, VerifyPINExistingCasaForm and VerifyPIN all add to
                // the same ndidInvalidOtpCount, so failed OTP and PIN tries together use one
                // shared allowance.
                ndidInvalidOtpCount++;

                // IsUnsuccessPage turns true on the third miss: after RequestOTPExistingCasaForm
                // resets the count to 0, misses bring it to 1, 2 and then 3, and only 3 > 2 holds.
                // A fourth or later miss keeps it true.
                return new ResultEntity
                {
                    Result = false,
                    ErrorCode = "12345",
                    ErrorMessage = "Invalid OTP",

                    IsUnsuccessPage = (ndidInvalidOtpCount > 2)
                };
            }
            try
            {
                string methodName = "VerifyOTPExistingCasaForm";

                IDictionary<string, object> request = new Dictionary<string, object>();
                request.Add("transactionID", transactionID);
                request.Add("guidTransactionID", guidTransactionID);
                // The OTP string is sent exactly as given, with no trimming, length or digit check
                // in this method.
                request.Add("otpPassword", otpPassword);
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        /// <summary>
        /// Works like VerifyOTPExistingCasaForm but for a PIN, with the same simulated accepted
        /// value, the same error code and the same failure rule.
        /// </summary>
        public async Task<ResultEntity> VerifyPINExistingCasaForm(int? transactionID, string guidTransactionID, string pinPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // The simulated PIN that passes is the same string as the simulated OTP, so one
                // test value covers both steps.
                if (pinPassword == "123456")
                {
                    return new ResultEntity
                    {
                        Result = true,
                    };
                }

                // A PIN miss counts toward the same limit as an OTP miss: one failed OTP followed
                // by two failed PINs gives a count of 3 and sets IsUnsuccessPage on the second PIN
                // reply.
                ndidInvalidOtpCount++;

                return new ResultEntity
                {
                    Result = false,
                    ErrorCode = "12345",
                    ErrorMessage = "Invalid PIN",

                    IsUnsuccessPage = (ndidInvalidOtpCount > 2)
                };
            }
            try
            {
                string methodName = "VerifyPINExistingCasaForm";

                IDictionary<string, object> request = new Dictionary<string, object>();
                request.Add("transactionID", transactionID);
                request.Add("guidTransactionID", guidTransactionID);
                // The PIN goes under the key "pinPassword", the same key VerifyPIN uses, while
                // only the target URL differs between the two methods.
                request.Add("pinPassword", pinPassword);
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        /// <summary>
        /// This sends the ID card fields together with both images in a single request. Any field
        /// that is null is still added under its key.
        /// </summary>
        public async Task<ResultEntity> SaveRequestIDCardExisting(int? transactionID, string guidTransactionID,
            string citizenID, string dateOfBirthEN, string dateOfBirthTH,
            string idCardImage, string idCardFaceImage, string firstNameEN, string lastNameEN, string fullNameEN)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // The simulated save reports success with an empty ResultID and ignores every
                // argument, so no field format or image size is exercised in simulation.
                return new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",

                    Result = true,
                    ResultID = ""
                };
            }
            try
            {
                string methodName = "SaveRequestIDCardExisting";

                IDictionary<string, object> request = new Dictionary<string, object>();
                request.Add("transactionID", transactionID);
                request.Add("guidTransactionID", guidTransactionID);
                // citizenID and both date-of-birth strings go out exactly as given; no format or
                // consistency between them is checked in this method.
                request.Add("citizenID", citizenID);
                request.Add("dateOfBirthEN", dateOfBirthEN);
                request.Add("dateOfBirthTH", dateOfBirthTH);
                // Both images are strings placed in the same request body as the text fields, so
                // the request grows with the size of the two images.
                request.Add("idCardImage", idCardImage);
                request.Add("idCardFaceImage", idCardFaceImage);
                request.Add("firstNameEN", firstNameEN);
                request.Add("lastNameEN", lastNameEN);
                request.Add("fullNameEN", fullNameEN);
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        /// <summary>
        /// Returns a list of values for one of eight fixed list names, from canned lists in
        /// simulation or from the service otherwise; any other name gives an error result built
        /// from an empty exception without calling the service.
        /// </summary>
        public async Task<ListOfValueList> GetLOVExisting(string LOVIndex)
        {
            // Only these eight list names are served, in simulation or live. Any other name,
            // including null, skips both branches and ends at the generic exception result at the
            // end of the method.
            if (Array.IndexOf(new string[] { "GENDER", "MARITAL_STATUS", "OCCUPATION", "BUSINESS_TYPE", "SOURCE_OF_INCOME", "INCOME", "OPEN_OBJECTIVE", "SOURCE_OF_DEPOSITE" }, LOVIndex) >= 0)
            {
                // In simulation each known name returns its fixed list; if the switch matches no
                // case, control falls through to the live request below.
                if (PrinoMex.Current.Mode == "sim")
                {
                    // The delay runs once for any accepted name, before the switch picks the list.
                    await Task.Delay(300);

                    // Names are matched exactly and case-sensitively, so "gender" is rejected by
                    // the IndexOf check above before it reaches this switch.
                    switch (LOVIndex)
                    {
                        // Each case builds a new list on every call, so a caller can change the
                        // returned list without affecting what later calls return.
                        case "GENDER":
                            return new ListOfValueList
                            {
                                ListOfValues = new List<ListOfValueEntity>
                                {
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "M",
                                        ListOfValueNameEN = "Male",
                                        ListOfValueNameTH = "ชาย"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "F",
                                        ListOfValueNameEN = "Female",
                                        ListOfValueNameTH = "หญิง"
                                    }

                                }
                            };
                        // The last entry has an empty ID and the name "Others", the same shape
                        // used for "Others" in most of these lists.
                        case "MARITAL_STATUS":
                            return new ListOfValueList
                            {
                                ListOfValues = new List<ListOfValueEntity>
                                {
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "D",
                                        ListOfValueNameEN = "DIVORCE",
                                        ListOfValueNameTH = "หย่า"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "M",
                                        ListOfValueNameEN = "MARRIED",
                                        ListOfValueNameTH = "สมรส"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "S",
                                        ListOfValueNameEN = "SINGLE",
                                        ListOfValueNameTH = "โสด"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "W",
                                        ListOfValueNameEN = "WIDOW",
                                        ListOfValueNameTH = "คู่สมรสถึงแก่กรรม"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "",
                                        ListOfValueNameEN = "Others",
                                        ListOfValueNameTH = "อื่นๆ"
                                    }
                                }
                            };
                        // Both name fields hold the same text in this list, so English and Thai
                        // displays show the same labels; IDs are a letter followed by two digits,
                        // except the last entry, whose ID is empty.
                        case "OCCUPATION":
                            return new ListOfValueList
                            {
                                ListOfValues = new List<ListOfValueEntity>
                                {
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "E41",
                                        ListOfValueNameEN = "พนักงาน(องค์กรเอกชน,บริษัท)",
                                        ListOfValueNameTH = "พนักงาน(องค์กรเอกชน,บริษัท)"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "G02",
                                        ListOfValueNameEN = "รับจ้างทั่วไป",
                                        ListOfValueNameTH = "รับจ้างทั่วไป"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "D01",
                                        ListOfValueNameEN = "อาชีพส่วนตัว",
                                        ListOfValueNameTH = "อาชีพส่วนตัว"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "F01",
                                        ListOfValueNameEN = "นักเรียน/นักศึกษา",
                                        ListOfValueNameTH = "นักเรียน/นักศึกษา"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "C01",
                                        ListOfValueNameEN = "ทำนา",
                                        ListOfValueNameTH = "ทำนา"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "A11",
                                        ListOfValueNameEN = "ข้าราชการพลเรือนระดับ C6 - C11",
                                        ListOfValueNameTH = "ข้าราชการพลเรือนระดับ C6 - C11"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "H31",
                                        ListOfValueNameEN = "แม่บ้าน",
                                        ListOfValueNameTH = "แม่บ้าน"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "M01",
                                        ListOfValueNameEN = "ว่างงาน(กำลังหางาน หรือรองานอยู่)",
                                        ListOfValueNameTH = "ว่างงาน(กำลังหางาน หรือรองานอยู่)"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "B41",
                                        ListOfValueNameEN = "พนักงานรัฐวิสาหกิจ",
                                        ListOfValueNameTH = "พนักงานรัฐวิสาหกิจ"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "I01",
                                        ListOfValueNameEN = "ครู",
                                        ListOfValueNameTH = "ครู"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "",
                                        ListOfValueNameEN = "อื่นๆ",
                                        ListOfValueNameTH = "อื่นๆ"
                                    }

                                }
                            };
                        case "BUSINESS_TYPE":
                            return new ListOfValueList
                            {
                                ListOfValues = new List<ListOfValueEntity>
                                {
                                    new ListOfValueEntity
                                    {
                                        // The simulated business-type list has a single entry with
                                        // every field empty, so a screen bound to it shows one
                                        // blank choice.
                                        ListOfValueID = "",
                                        ListOfValueNameEN = "",
                                        ListOfValueNameTH = ""
                                    }

                                }
                            };
                        // This list pairs two-letter country codes with country names and ends
                        // with an empty-ID "Others" entry.
                        case "SOURCE_OF_INCOME":
                            return new ListOfValueList
                            {
                                ListOfValues = new List<ListOfValueEntity>
                                {
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "TH",
                                        ListOfValueNameEN = "THAILAND",
                                        ListOfValueNameTH = "ไทย"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "CN",
                                        ListOfValueNameEN = "CHINA",
                                        ListOfValueNameTH = "จีน"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "GB",
                                        ListOfValueNameEN = "UNITED KINGDOM",
                                        ListOfValueNameTH = "สหราชอาณาจักร"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "LA",
                                        ListOfValueNameEN = "LAO PEOPLE'S DEMOCRATIC REPUBLIC",
                                        ListOfValueNameTH = "สาธารณรัฐประชาธิปไตยประชาชนลาว"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "DE",
                                        ListOfValueNameEN = "GERMANY",
                                        ListOfValueNameTH = "เยอรมัน"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "RU",
                                        ListOfValueNameEN = "RUSSIAN FEDERATION",
                                        ListOfValueNameTH = "สหพันธรัฐรัสเซีย"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "JP",
                                        ListOfValueNameEN = "JAPAN",
                                        ListOfValueNameTH = "ญี่ปุ่น"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "MM",
                                        ListOfValueNameEN = "MYANMAR",
                                        ListOfValueNameTH = "พม่า"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "US",
                                        ListOfValueNameEN = "UNITED STATES",
                                        ListOfValueNameTH = "สหรัฐอเมริกา"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "FR",
                                        ListOfValueNameEN = "FRANCE",
                                        ListOfValueNameTH = "ฝรั่งเศส"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "",
                                        ListOfValueNameEN = "Others",
                                        ListOfValueNameTH = "อื่นๆ"
                                    }

                                }
                            };
                        // INCOME IDs run from "1" to "7" as strings, one per band in ascending
                        // order, and this list has no "Others" entry.
                        case "INCOME":
                            return new ListOfValueList
                            {
                                ListOfValues = new List<ListOfValueEntity>
                                {
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "1",
                                        ListOfValueNameEN = "น้อยกว่า 10,000 บาท",
                                        ListOfValueNameTH = "น้อยกว่า 10,000 บาท"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "2",
                                        ListOfValueNameEN = "10,000 -14,999 บาท",
                                        ListOfValueNameTH = "10,000 -14,999 บาท"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "3",
                                        ListOfValueNameEN = "15,000 - 29,999 บาท",
                                        ListOfValueNameTH = "15,000 - 29,999 บาท"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "4",
                                        ListOfValueNameEN = "30,000 - 49,999 บาท",
                                        ListOfValueNameTH = "30,000 - 49,999 บาท"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "5",
                                        ListOfValueNameEN = "50,000 - 99,999 บาท",
                                        ListOfValueNameTH = "50,000 - 99,999 บาท"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "6",
                                        ListOfValueNameEN = "100,000 - 499,999 บาท",
                                        ListOfValueNameTH = "100,000 - 499,999 บาท"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "7",
                                        ListOfValueNameEN = "มากกว่า 499,999 บาทขึ้นไป",
                                        ListOfValueNameTH = "มากกว่า 499,999 บาทขึ้นไป"
                                    }
                                }
                            };
                        // OPEN_OBJECTIVE IDs are two-digit strings "01" to "05" followed by an
                        // empty-ID entry; the trailing comma after that entry is allowed in a C#
                        // collection initializer.
                        case "OPEN_OBJECTIVE":
                            return new ListOfValueList
                            {
                                ListOfValues = new List<ListOfValueEntity>
                                {
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "01",
                                        ListOfValueNameEN = "บัญชีเงินเดือน",
                                        ListOfValueNameTH = "บัญชีเงินเดือน"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "02",
                                        ListOfValueNameEN = "ออมเงิน",
                                        ListOfValueNameTH = "ออมเงิน"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "03",
                                        ListOfValueNameEN = "ชำระเงินกู้",
                                        ListOfValueNameTH = "ชำระเงินกู้"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "04",
                                        ListOfValueNameEN = "ลงทุนในธุรกิจ/เงินทุนหมุนเวียนในกิจการ",
                                        ListOfValueNameTH = "ลงทุนในธุรกิจ/เงินทุนหมุนเวียนในกิจการ"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "05",
                                        ListOfValueNameEN = "ลงทุนในตราสาร/กองทุน",
                                        ListOfValueNameTH = "ลงทุนในตราสาร/กองทุน"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "",
                                        ListOfValueNameEN = "อื่นๆ",
                                        ListOfValueNameTH = "อื่นๆ"
                                    },

                                }
                            };
                        // This list gives "Others" the ID "99" instead of an empty ID, so code
                        // matching the "Others" choice cannot rely on one ID across lists.
                        case "SOURCE_OF_DEPOSITE":
                            // IDs "01" to "06" are strings and keep their leading zero, so
                            // comparing against "1" or an int does not match.
                            return new ListOfValueList
                            {
                                ListOfValues = new List<ListOfValueEntity>
                                {
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "01",
                                        ListOfValueNameEN = "เงินออม",
                                        ListOfValueNameTH = "เงินออม"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "02",
                                        ListOfValueNameEN = "ธุรกิจส่วนตัว",
                                        ListOfValueNameTH = "ธุรกิจส่วนตัว"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "03",
                                        ListOfValueNameEN = "เงินเดือน/ค่าจ้าง",
                                        ListOfValueNameTH = "เงินเดือน/ค่าจ้าง"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "04",
                                        ListOfValueNameEN = "ตราสาร/กองทุน",
                                        ListOfValueNameTH = "ตราสาร/กองทุน"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "05",
                                        ListOfValueNameEN = "มรดก/ของขวัญ",
                                        ListOfValueNameTH = "มรดก/ของขวัญ"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "06",
                                        ListOfValueNameEN = "ผู้ปกครอง",
                                        ListOfValueNameTH = "ผู้ปกครอง"
                                    },
                                    new ListOfValueEntity
                                    {
                                        ListOfValueID = "99",
                                        ListOfValueNameEN = "อื่นๆ",
                                        ListOfValueNameTH = "อื่นๆ"
                                    }
                                }
                            };
                    }
                }

                // This request is reached in live mode, and in simulation for any name that is in
                // the array above but has no case in the switch.
                try
                {
                    string methodName = "GetLOVExisting";

                    IDictionary<string, object> request = new Dictionary<string, object>();
                    // The server expects the list name under the key "lovType", not under the
                    // parameter name.
                    request.Add("lovType", LOVIndex);
                    // The list is requested from the service on every call; nothing here caches
                    // earlier results.
                    string responseJson = await this.SendJsonRequestAsync(URL_NDID_SERVICE, methodName, request, true, true);
                    return this.DeserializeObject<ListOfValueList>(responseJson);
                }
                catch (Exception exception)
                {
                    return await this.CreateResultFromException<ListOfValueList>(exception, false);
                }
            }

            // This exception carries no message, so the returned error is built from the default
            // text of Exception.
            var ex = new Exception();
            // The catch above covers only the live request; an unknown name comes straight here
            // and never reaches the service.
            return await this.CreateResultFromException<ListOfValueList>(ex, false);
        }

        /// <summary>
        /// This method and the customer flag and VerifyPIN calls below go to
        /// URL_NDID_UNAUTHEN_SERVICE, while the other calls here use URL_NDID_SERVICE or
        /// URL_NDID_OPENACCOUNT_SERVICE.
        /// </summary>
        public async Task<ResultEntity> CheckExistingOrNew()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // The simulated answer always reports ResultID "existing" with Result true,
                // whatever state the caller is in.
                return new ResultEntity
                {
                    ResultID = "existing",
                    ResultValue = "Exising",

                    Result = true,
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }
            try
            {
                string methodName = "CheckExistingOrNew";

                // The request body is an empty dictionary, so nothing passed in by this method
                // affects the answer.
                IDictionary<string, object> request = new Dictionary<string, object>();
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        /// <summary>
        /// Sends customerFlag with the transaction identifiers to URL_NDID_UNAUTHEN_SERVICE, the
        /// same URL that GetCustomerFlag reads from.
        /// </summary>
        public async Task<ResultEntity> UpdateCustomerFlag(int? transactionID, string guidTransactionID, string customerFlag)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // The simulated reply ignores customerFlag, so a following GetCustomerFlag in
                // simulation still answers "New" whatever flag was set.
                return new ResultEntity
                {
                    ResultID = "123456",
                    ResultValue = "123456",

                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }
            try
            {
                string methodName = "UpdateCustomerFlag";

                IDictionary<string, object> request = new Dictionary<string, object>();
                request.Add("transactionID", transactionID);
                request.Add("guidTransactionID", guidTransactionID);
                request.Add("customerFlag", customerFlag);
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        public async Task<ResultEntity> GetCustomerFlag(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // The flag comes back in ResultValue, and in simulation it is always "New".
                return new ResultEntity
                {
                    ResultID = "123456",
                    ResultValue = "New",

                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }
            try
            {
                string methodName = "GetCustomerFlag";

                IDictionary<string, object> request = new Dictionary<string, object>();
                request.Add("transactionID", transactionID);
                request.Add("guidTransactionID", guidTransactionID);
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        /// <summary>
        /// Same as VerifyPINExistingCasaForm except that it posts to URL_NDID_UNAUTHEN_SERVICE; its
        /// simulated branch also adds to ndidInvalidOtpCount.
        /// </summary>
        public async Task<ResultEntity> VerifyPIN(int? transactionID, string guidTransactionID, string pinPassword)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                if (pinPassword == "123456")
                {
                    return new ResultEntity
                    {
                        Result = true,
                    };
                }

                // Only RequestOTPExistingCasaForm resets the count, so misses carry over from
                // earlier OTP or PIN checks on this connection: two earlier misses plus this one
                // give 3, and this reply sets IsUnsuccessPage.
                ndidInvalidOtpCount++;

                return new ResultEntity
                {
                    Result = false,
                    ErrorCode = "12345",
                    ErrorMessage = "Invalid PIN",

                    IsUnsuccessPage = (ndidInvalidOtpCount > 2)
                };
            }
            try
            {
                string methodName = "VerifyPIN";

                IDictionary<string, object> request = new Dictionary<string, object>();
                request.Add("transactionID", transactionID);
                request.Add("guidTransactionID", guidTransactionID);
                request.Add("pinPassword", pinPassword);
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_UNAUTHEN_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        public async Task<AccountEntity> CheckSkipSetupUser(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // Besides the account fields also returned by the simulated
                // CheckKYCLevelAndOpenAccount, this simulated reply sets CustID and
                // IsUnsuccessPage.
                return new AccountEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success",

                    IsUnsuccessPage = true,

                    CustID = "sampleuser01",
                    CreatedDate = Convert.ToDateTime("27 Jul 2016 19:23:12"),
                    AccName = "Mrs. Jane Sample",
                    AccNo = "3041018372",
                    AccType = AccountType.eSaving
                };
            }
            try
            {
                string methodName = "CheckSkipSetupUser";

                IDictionary<string, object> request = new Dictionary<string, object>();
                request.Add("transactionID", transactionID);
                request.Add("guidTransactionID", guidTransactionID);
                // This call and UpdateStateSelfie are the only ones posted to
                // URL_NDID_OPENACCOUNT_SERVICE.
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<AccountEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<AccountEntity>(exception, false);
            }
        }

        /// <summary>
        /// Posts the transaction identifiers under the UpdateStateSelfie method name and returns
        /// the service reply; in simulation it only waits and reports ErrorCode "0000".
        /// </summary>
        public async Task<ResultEntity> UpdateStateSelfie(int? transactionID, string guidTransactionID)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                return new ResultEntity
                {
                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }
            try
            {
                string methodName = "UpdateStateSelfie";

                IDictionary<string, object> request = new Dictionary<string, object>();
                request.Add("transactionID", transactionID);
                request.Add("guidTransactionID", guidTransactionID);
                // The reply is deserialized as ResultEntity, not AccountEntity, although it goes
                // to the same URL as CheckSkipSetupUser.
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_OPENACCOUNT_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        public async Task<ResultEntity> CheckRevokeBiometric()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                // The simulated revocation checks always return Result true, so only the
                // revocation flow is exercised in simulation.
                return new ResultEntity
                {
                    Result = true,

                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }
            try
            {
                string methodName = "CheckRevokeBiometric";

                IDictionary<string, object> request = new Dictionary<string, object>();
                // The request body is an empty dictionary; any identification has to come from
                // SendJsonRequestAsync and is not added here.
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        /// <summary>
        /// Mirrors CheckRevokeBiometric: same URL, empty request body and the same simulated reply,
        /// with only the method-name string different.
        /// </summary>
        public async Task<ResultEntity> CheckConfirmFlowRevokeBiometric()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);

                return new ResultEntity
                {
                    Result = true,

                    ErrorCode = "0000",
                    ErrorMessage = "Success"
                };
            }
            try
            {
                string methodName = "CheckConfirmFlowRevokeBiometric";

                IDictionary<string, object> request = new Dictionary<string, object>();
                // Like CheckRevokeBiometric, this sends an empty dictionary, so the server sees no
                // identifiers from this method.
                string responseJson = await this.SendJsonRequestAsync(URL_NDID_SERVICE, methodName, request, true, true);
                return this.DeserializeObject<ResultEntity>(responseJson);
            }
            catch (Exception exception)
            {
                return await this.CreateResultFromException<ResultEntity>(exception, false);
            }
        }

        #endregion
    }
}
