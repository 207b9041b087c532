/*
 * Supplies the account-opening screens with pick-lists, a one-time-password request and check, the
 * customer's data for a transaction, and the list of identity providers with their services. Every
 * public method first checks whether the current mode is the exact string "sim"; if so it waits
 * 300 ms and returns data built in code. Otherwise it fills a parameter dictionary, sends it with
 * an operation name to one of three service URLs, and turns the JSON reply into the return type.
 * Any exception on the live path is caught and turned into a result of the same type, so callers
 * inspect the result instead of catching. In sim mode the OTP request and check share the
 * ndidInvalidOtpCount field on the connection, so a request should come before the checks it is
 * meant to govern.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO.NDID;
using BrasaRex.DTO;
using ListOfValueEntity = BrasaRex.DTO.NDID.ListOfValueEntity;
using ListOfValueList = BrasaRex.DTO.NDID.ListOfValueList;
using System.Collections.Generic;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Returns a pick-list for the given list type. In sim mode it answers from built-in data
        /// after a short delay; otherwise it asks the common service. Failures come back as a
        /// result object built from the exception rather than as a thrown exception.
        /// </summary>
        public async Task<ListOfValueList> GetLOV(string LOVIndex)
        {
            // Only these list types are served. The check is exact and case-sensitive, so "gender"
            // or a null index falls through to the error result at the end of the method instead
            // of reaching the server.
            if (Array.IndexOf(new string[] { "GENDER",
                    "MARITAL_STATUS",
                    "OCCUPATION",
                    "BUSINESS_TYPE",
                    "SOURCE_OF_INCOME",
                    "INCOME",
                    "OPEN_OBJECTIVE",
                    "SOURCE_OF_DEPOSITE",
                    "MARITAL_STATUS_RM",
                    "TITLE_NAME"
                }, LOVIndex
                ) >= 0)
            {
                // Sim mode is chosen by an exact string match on the setting; any other value,
                // including a different letter case, uses the live service.
                if (PrinoMex.Current.Mode == "sim")
                {

                    // The delay stands in for network latency so screens show their loading state
                    // the same way in sim mode as live.
                    await Task.Delay(300);
                    // In sim mode every accepted type must have a case here. A type added to the
                    // list above without a matching case skips the switch and returns the error
                    // result below, not canned data.
                    switch (LOVIndex)
                    {
                        // Gender codes are single letters, and the letter "M" appears again with
                        // another meaning in the marital-status list, so a stored code can only be
                        // read together with its list type.
                        case "GENDER":
                            // Each case builds a new list on every call, so a caller that edits or
                            // sorts the returned entries does not change what later calls receive.
                            return new ListOfValueList()
                            {
                                ListOfValues = new List<ListOfValueEntity>
                            {
                                new ListOfValueEntity
                                {
                                    // Each entry carries an ID plus an English and a Thai label;
                                    // the sim customer record in GetRequestDataFromAS stores IDs
                                    // such as Gender "F", not labels.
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
                        // Marital status codes are single letters for the four named states,
                        // followed by one catch-all entry.
                        case "MARITAL_STATUS":
                            return new ListOfValueList()
                            {
                                ListOfValues = new List<ListOfValueEntity>
                            {
                                new ListOfValueEntity()
                                {
                                    // The lettered codes run in alphabetical order, D, M, S, W,
                                    // with the catch-all entry placed last; nothing sorts them, so
                                    // callers get this order as written.
                                    ListOfValueID = "D",
                                    ListOfValueNameEN = "DIVORCE",
                                    ListOfValueNameTH = "หย่า"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "M",
                                    ListOfValueNameEN = "MARRIED",
                                    ListOfValueNameTH = "สมรส"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "S",
                                    ListOfValueNameEN = "SINGLE",
                                    ListOfValueNameTH = "โสด"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "W",
                                    ListOfValueNameEN = "WIDOW",
                                    ListOfValueNameTH = "คู่สมรสถึงแก่กรรม"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "",
                                    ListOfValueNameEN = "Others",
                                    ListOfValueNameTH = "อื่นๆ"
                                }
                            }
                            };
                        // Occupation IDs are a letter followed by two digits, and they are neither
                        // sorted by letter nor grouped, so a form that wants an order must sort
                        // the entries itself.
                        case "OCCUPATION":
                            return new ListOfValueList()
                            {
                                ListOfValues = new List<ListOfValueEntity>
                            {
                                new ListOfValueEntity()
                                {
                                    // In this list the English and the Thai label hold the same
                                    // Thai text, so a screen that shows the English label still
                                    // shows Thai for occupations.
                                    ListOfValueID = "E41",
                                    ListOfValueNameEN = "พนักงาน(องค์กรเอกชน,บริษัท)",
                                    ListOfValueNameTH = "พนักงาน(องค์กรเอกชน,บริษัท)"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "G02",
                                    ListOfValueNameEN = "รับจ้างทั่วไป",
                                    ListOfValueNameTH = "รับจ้างทั่วไป"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "D01",
                                    ListOfValueNameEN = "อาชีพส่วนตัว",
                                    ListOfValueNameTH = "อาชีพส่วนตัว"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "F01",
                                    ListOfValueNameEN = "นักเรียน/นักศึกษา",
                                    ListOfValueNameTH = "นักเรียน/นักศึกษา"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "C01",
                                    ListOfValueNameEN = "ทำนา",
                                    ListOfValueNameTH = "ทำนา"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "A11",
                                    ListOfValueNameEN = "ข้าราชการพลเรือนระดับ C6 - C11",
                                    ListOfValueNameTH = "ข้าราชการพลเรือนระดับ C6 - C11"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "H31",
                                    ListOfValueNameEN = "แม่บ้าน",
                                    ListOfValueNameTH = "แม่บ้าน"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "M01",
                                    ListOfValueNameEN = "ว่างงาน(กำลังหางาน หรือรองานอยู่)",
                                    ListOfValueNameTH = "ว่างงาน(กำลังหางาน หรือรองานอยู่)"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "B41",
                                    ListOfValueNameEN = "พนักงานรัฐวิสาหกิจ",
                                    ListOfValueNameTH = "พนักงานรัฐวิสาหกิจ"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "I01",
                                    ListOfValueNameEN = "ครู",
                                    ListOfValueNameTH = "ครู"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "",
                                    ListOfValueNameEN = "อื่นๆ",
                                    ListOfValueNameTH = "อื่นๆ"
                                }
                            }
                            };
                        case "BUSINESS_TYPE":
                            return new ListOfValueList()
                            {
                                ListOfValues = new List<ListOfValueEntity>
                            {
                                new ListOfValueEntity()
                                {
                                    // The only sim business type, with ID "0".
                                    ListOfValueID = "0",
                                    ListOfValueNameEN = "minimart",
                                    ListOfValueNameTH = "ร้านสะดวกซื้อ / มินิมาร์ท"
                                }
                            }
                            };
                        // Source-of-income entries are keyed by two-letter country codes such as
                        // "TH" and "GB", followed by a catch-all entry.
                        case "SOURCE_OF_INCOME":
                            return new ListOfValueList()
                            {
                                ListOfValues = new List<ListOfValueEntity>
                            {
                                new ListOfValueEntity()
                                {
                                    // The order is neither by code nor by label: "TH" comes first
                                    // and "FR" is last before the catch-all, so any sorted display
                                    // has to sort on its own.
                                    ListOfValueID = "TH",
                                    ListOfValueNameEN = "THAILAND",
                                    ListOfValueNameTH = "ไทย"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "CN",
                                    ListOfValueNameEN = "CHINA",
                                    ListOfValueNameTH = "จีน"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "GB",
                                    ListOfValueNameEN = "UNITED KINGDOM",
                                    ListOfValueNameTH = "สหราชอาณาจักร"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "LA",
                                    ListOfValueNameEN = "LAO PEOPLE'S DEMOCRATIC REPUBLIC",
                                    ListOfValueNameTH = "สาธารณรัฐประชาธิปไตยประชาชนลาว"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "DE",
                                    ListOfValueNameEN = "GERMANY",
                                    ListOfValueNameTH = "เยอรมัน"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "RU",
                                    ListOfValueNameEN = "RUSSIAN FEDERATION",
                                    ListOfValueNameTH = "สหพันธรัฐรัสเซีย"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "JP",
                                    ListOfValueNameEN = "JAPAN",
                                    ListOfValueNameTH = "ญี่ปุ่น"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "MM",
                                    ListOfValueNameEN = "MYANMAR",
                                    ListOfValueNameTH = "พม่า"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "US",
                                    ListOfValueNameEN = "UNITED STATES",
                                    ListOfValueNameTH = "สหรัฐอเมริกา"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "FR",
                                    ListOfValueNameEN = "FRANCE",
                                    ListOfValueNameTH = "ฝรั่งเศส"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "",
                                    ListOfValueNameEN = "Others",
                                    ListOfValueNameTH = "อื่นๆ"
                                }
                            }
                            };
                        // The bands meet without gaps: each upper bound is one baht below the next
                        // lower bound, for example band "2" ends at 14,999 and band "3" starts at
                        // 15,000, so every whole-baht amount falls into exactly one band.
                        case "INCOME":
                            return new ListOfValueList()
                            {
                                ListOfValues = new List<ListOfValueEntity>
                            {
                                new ListOfValueEntity()
                                {
                                    // Income bands use IDs "1" to "7" in rising order of amount,
                                    // and the sample customer data refers to band "5".
                                    ListOfValueID = "1",
                                    ListOfValueNameEN = "น้อยกว่า 10,000 บาท",
                                    ListOfValueNameTH = "น้อยกว่า 10,000 บาท"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "2",
                                    ListOfValueNameEN = "10,000 -14,999 บาท",
                                    ListOfValueNameTH = "10,000 -14,999 บาท"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "3",
                                    ListOfValueNameEN = "15,000 - 29,999 บาท",
                                    ListOfValueNameTH = "15,000 - 29,999 บาท"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "4",
                                    ListOfValueNameEN = "30,000 - 49,999 บาท",
                                    ListOfValueNameTH = "30,000 - 49,999 บาท"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "5",
                                    ListOfValueNameEN = "50,000 - 99,999 บาท",
                                    ListOfValueNameTH = "50,000 - 99,999 บาท"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "6",
                                    ListOfValueNameEN = "100,000 - 499,999 บาท",
                                    ListOfValueNameTH = "100,000 - 499,999 บาท"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "7",
                                    ListOfValueNameEN = "มากกว่า 499,999 บาทขึ้นไป",
                                    ListOfValueNameTH = "มากกว่า 499,999 บาทขึ้นไป"
                                }
                            }
                            };
                        // Open-objective IDs are two-digit strings with a leading zero, so "01"
                        // and "1" are different keys; they must be compared as strings, not parsed
                        // as numbers.
                        case "OPEN_OBJECTIVE":
                            return new ListOfValueList()
                            {
                                ListOfValues = new List<ListOfValueEntity>
                            {
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "01",
                                    ListOfValueNameEN = "บัญชีเงินเดือน",
                                    ListOfValueNameTH = "บัญชีเงินเดือน"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "02",
                                    ListOfValueNameEN = "ออมเงิน",
                                    ListOfValueNameTH = "ออมเงิน"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "03",
                                    ListOfValueNameEN = "ชำระเงินกู้",
                                    ListOfValueNameTH = "ชำระเงินกู้"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "04",
                                    ListOfValueNameEN = "ลงทุนในธุรกิจ/เงินทุนหมุนเวียนในกิจการ",
                                    ListOfValueNameTH = "ลงทุนในธุรกิจ/เงินทุนหมุนเวียนในกิจการ"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "05",
                                    ListOfValueNameEN = "ลงทุนในตราสาร/กองทุน",
                                    ListOfValueNameTH = "ลงทุนในตราสาร/กองทุน"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "",
                                    ListOfValueNameEN = "อื่นๆ",
                                    ListOfValueNameTH = "อื่นๆ"
                                }
                            }
                            };
                        // Source-of-deposit IDs run from "01" to "06" and use "99" for the
                        // catch-all, unlike the other catch-all entries in this switch, which have
                        // an empty ID.
                        case "SOURCE_OF_DEPOSITE":
                            return new ListOfValueList()
                            {
                                ListOfValues = new List<ListOfValueEntity>
                            {
                                new ListOfValueEntity()
                                {
                                    // The case label must match the spelling in the accepted list
                                    // above letter for letter, including its unusual ending, or
                                    // this case is never reached.
                                    ListOfValueID = "01",
                                    ListOfValueNameEN = "เงินออม",
                                    ListOfValueNameTH = "เงินออม"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "02",
                                    ListOfValueNameEN = "ธุรกิจส่วนตัว",
                                    ListOfValueNameTH = "ธุรกิจส่วนตัว"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "03",
                                    ListOfValueNameEN = "เงินเดือน/ค่าจ้าง",
                                    ListOfValueNameTH = "เงินเดือน/ค่าจ้าง"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "04",
                                    ListOfValueNameEN = "ตราสาร/กองทุน",
                                    ListOfValueNameTH = "ตราสาร/กองทุน"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "05",
                                    ListOfValueNameEN = "มรดก/ของขวัญ",
                                    ListOfValueNameTH = "มรดก/ของขวัญ"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "06",
                                    ListOfValueNameEN = "ผู้ปกครอง",
                                    ListOfValueNameTH = "ผู้ปกครอง"
                                },
                                new ListOfValueEntity()
                                {
                                    ListOfValueID = "99",
                                    ListOfValueNameEN = "อื่นๆ",
                                    ListOfValueNameTH = "อื่นๆ"
                                }
                            }
                            };
                        // Title IDs are the Thai short forms themselves rather than codes, and the
                        // sim customer record's TitleTH holds the Thai label of the MISS entry,
                        // which differs from that entry's ID, so matching that record against this
                        // list has to use the Thai label.
                        case "TITLE_NAME":
                            return new ListOfValueList()
                            {
                                ListOfValues = new List<ListOfValueEntity>
                                {
                                   new ListOfValueEntity()
                                    {
                                        // The first title entry is a placeholder with ID "-1"; a
                                        // form must reject it as a choice rather than save it as a
                                        // title.
                                        ListOfValueID = "-1",
                                        ListOfValueNameEN = "Please Select",
                                        ListOfValueNameTH = "กรุณาเลือก"
                                    },
                                    new ListOfValueEntity()
                                    {
                                        ListOfValueID = "นาย",
                                        ListOfValueNameEN = "MR.",
                                        ListOfValueNameTH = "นาย"
                                    },
                                    new ListOfValueEntity()
                                    {
                                        ListOfValueID = "นส.",
                                        ListOfValueNameEN = "MISS",
                                        ListOfValueNameTH = "นางสาว"
                                    },
                                    new ListOfValueEntity()
                                    {
                                        ListOfValueID = "นาง",
                                        ListOfValueNameEN = "MRS.",
                                        ListOfValueNameTH = "นาง"
                                    }
                                }
                            };
                    }
                }
                else
                {
                    // The try covers both the request and the parsing, so a transport failure and
                    // a reply that cannot be parsed both end in the catch below.
                    try
                    {
                        // The operation is named by this literal and not by the method name, so
                        // renaming the method leaves the request unchanged.
                        string OPERATION_NAME = "GetLOV";
                        // A fresh dictionary on every call keeps the parameters of one request out
                        // of any other.
                        IDictionary<string, object> param = new Dictionary<string, object>();
                        // The server receives the list type under the key "lovType", unchanged
                        // from the caller.
                        param.Add("lovType", LOVIndex);

                        // The two true flags are passed the same way by every live call in this
                        // file.
                        string jsonStr = await SendJsonRequestAsync(
                            URL_NDID_COMMON_SERVICE, OPERATION_NAME, param, true, true);

                        // The reply text is turned into the list object by the connection's
                        // DeserializeObject helper, the same one every live path here uses with
                        // its own target type.
                        return DeserializeObject<ListOfValueList>(jsonStr);
                    }
                    catch (Exception ex)
                    {
                        // The false flag is passed the same way by every exception path in this
                        // file.
                        return await CreateResultFromException<ListOfValueList>(ex, false);
                    }
                }
            }

            // A type outside the accepted list, or a null one, ends here: no request is sent and
            // the caller gets the same error-shaped result as a failed call, built from a blank
            // exception.
            Exception e = new Exception();
            // CreateResultFromException is generic over the return type, so the same helper yields
            // a ListOfValueList here and a ResultEntity, OpenAccountKycEntity or
            // IdentityProvideList in the methods below.
            return await CreateResultFromException<ListOfValueList>(e, false);
        }

        /// <summary>
        /// Asks for a one-time password for the form identified by both transaction IDs. Both are
        /// sent even when the numeric ID is null.
        /// </summary>
        public async Task<ResultEntity> RequestOTPExitingForm(int? transactionID, string guidTransactionID)
        {
            // The mode is read on every call, not cached, so a change to PrinoMex.Current.Mode
            // takes effect on the next call to any method here.
            if (PrinoMex.Current.Mode == "sim")
            {

                // As in GetLOV, the wait only imitates a round trip; nothing is sent to any
                // service in this branch.
                await Task.Delay(300);
                // A fresh OTP request resets the sim failure counter, so the three-strike limit in
                // VerifyOTPExitingForm counts from the latest request, not from the start of the
                // session.
                ndidInvalidOtpCount = 0;
                // The sim answer reports Result false while carrying a ResultID; callers of this
                // path must not treat false alone as a failed request in sim mode.
                return new ResultEntity
                {
                    Result = false,
                    ResultID = "123456"
                };
            }

            // Unlike GetLOV, this method checks no input, so any pair, including a null or empty
            // GUID string, is passed to the service as given.
            try
            {
                string OPERATION_NAME = "RequestOTPExitingForm";
                IDictionary<string, object> param = new Dictionary<string, object>();
                // All three transaction methods in this file send the pair under these same two
                // keys, "transactionID" and "guidTransactionID".
                param.Add("transactionID", transactionID);
                param.Add("guidTransactionID", guidTransactionID);

                // Both OTP calls go to URL_NDID_UNAUTHEN_SERVICE, the same endpoint ListIdp uses,
                // while GetLOV uses the common service and GetRequestDataFromAS the open-account
                // service.
                string jsonStr = await SendJsonRequestAsync(
                    URL_NDID_UNAUTHEN_SERVICE, OPERATION_NAME, param, true, true);

                // Whether an OTP was issued is read from the returned ResultEntity; this method
                // passes it through without looking at it.
                return DeserializeObject<ResultEntity>(jsonStr);
            }
            catch (Exception ex)
            {
                // On failure the caller still receives a ResultEntity, so code after this call
                // checks the result fields instead of catching.
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Checks a one-time password against the same transaction pair used to request it.
        /// </summary>
        public async Task<ResultEntity> VerifyOTPExitingForm(int? transactionID, string guidTransactionID, string otpPassword)
        {
            // The sim check does not depend on a prior RequestOTPExitingForm call: the right code
            // passes even without one, and wrong attempts count from the last reset or from the
            // field's starting value.
            if (PrinoMex.Current.Mode == "sim")
            {

                // The wait comes before the code is compared, so a right and a wrong code take the
                // same time to answer in sim mode.
                await Task.Delay(300);
                // In sim mode the only accepted code is this fixed six-digit value; any other
                // input, including null or empty, counts as a wrong attempt.
                if (otpPassword == "123456")
                {
                    // A correct code sets only Result and leaves the failure counter untouched, so
                    // wrong attempts after a success keep adding to the earlier total until the
                    // next request.
                    return new ResultEntity()
                    {
                        Result = true
                    };
                }

                // The counter is shared state on the connection and only grows here; only
                // RequestOTPExitingForm clears it.
                ndidInvalidOtpCount++;
                // Traced from a fresh request with the counter at 0: the first wrong code makes it
                // 1 and IsUnsuccessPage false, the second makes it 2 and still false, the third
                // makes it 3, and since 3 > 2 IsUnsuccessPage becomes true, as it stays for every
                // further wrong code until the next request.
                return new ResultEntity()
                {
                    Result = false,
                    ErrorCode = "12345",
                    ErrorMessage = "Invalid OTP",
                    IsUnsuccessPage = ndidInvalidOtpCount > 2
                };
            }

            // The live path neither reads nor changes ndidInvalidOtpCount, so the sim attempt
            // limit has no effect outside sim mode.
            try
            {
                string OPERATION_NAME = "VerifyOTPExitingForm";
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("transactionID", transactionID);
                param.Add("guidTransactionID", guidTransactionID);
                // The code is sent exactly as given, with no trimming or length check, so spaces
                // or a wrong length reach the service unchanged.
                param.Add("otpPassword", otpPassword);

                // Same endpoint and flags as the request call, so both OTP steps reach the same
                // service.
                string jsonStr = await SendJsonRequestAsync(
                    URL_NDID_UNAUTHEN_SERVICE, OPERATION_NAME, param, true, true);

                // Whatever ResultEntity the service returns, success or not, is handed back
                // untouched; only exceptions from the request or the parsing reach the catch.
                return DeserializeObject<ResultEntity>(jsonStr);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Fetches the customer's data from the authoritative source for this transaction, to fill
        /// the account form.
        /// </summary>
        public async Task<OpenAccountKycEntity> GetRequestDataFromAS(int? transactionID, string guidTransactionID)
        {
            // The sim record is the same for every transaction, since both IDs are ignored in this
            // branch.
            if (PrinoMex.Current.Mode == "sim")
            {

                await Task.Delay(300);
                // The sim customer uses codes from the sim pick-lists above: occupation "C01",
                // income "5", marital status "S", gender "F". Changing those lists without these
                // values leaves the form with choices it cannot show.
                return new OpenAccountKycEntity()
                {
                    FirstNameEN = "Suda",
                    LastNameEN = "Jaidee",
                    TitleTH = "นางสาว",
                    FirstNameTH = "สุดา",
                    LastNameTH = "ใจดี",
                    SourceOfIncome = "",
                    OpenObjective = "",
                    SourceOfDeposite = "",
                    IDCardAddressBuilding = "99/9",
                    IDCardAddressSoi = "ถนนตัวอย่าง",
                    IDCardAddressSubdistrict = "แขวงตัวอย่าง",
                    IDCardAddressDistrict = "เขตตัวอย่าง",
                    IDCardAddressProvince = "กรุงเทพฯ",
                    IDCardAddressZipCode = "12120",
                    ContactAddressBuilding = "99/9",
                    ContactAddressSoi = "ถนนตัวอย่าง",
                    ContactAddressSubdistrict = "แขวงตัวอย่าง",
                    ContactAddressDistrict = "เขตตัวอย่าง",
                    ContactAddressProvince = "กรุงเทพฯ",
                    ContactAddressZipCode = "12120",
                    Occupation = "C01",
                    OfficeAddressBuilding = "บริษัท ตัวอย่าง จำกัด สำนักงานใหญ่ 99",
                    OfficeAddressSoi = "ถนนตัวอย่าง",
                    OfficeAddressSubdistrict = "แขวงตัวอย่าง",
                    OfficeAddressDistrict = "เขตตัวอย่าง",
                    OfficeAddressProvince = "กรุงเทพฯ",
                    OfficeAddressZipCode = "12120",
                    Email = "",
                    IncomeRange = "5",
                    MaritalStatus = "S",
                    Gender = "F"
                };

            }

            // On the live path the record comes from URL_NDID_OPENACCOUNT_SERVICE, the only call
            // in this file that uses that endpoint.
            try
            {
                string OPERATION_NAME = "GetRequestDataFromAS";
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("transactionID", transactionID);
                param.Add("guidTransactionID", guidTransactionID);

                string jsonStr = await SendJsonRequestAsync(
                    URL_NDID_OPENACCOUNT_SERVICE, OPERATION_NAME, param, true, true);

                // The live reply is parsed into the same OpenAccountKycEntity type the sim branch
                // builds, whose pick-list fields hold IDs from the GetLOV lists.
                return DeserializeObject<OpenAccountKycEntity>(jsonStr);
            }
            catch (Exception ex)
            {
                // The same generic helper builds the failure object, so the caller receives an
                // OpenAccountKycEntity on every path and never a thrown exception.
                return await CreateResultFromException<OpenAccountKycEntity>(ex, false);
            }
        }

        /// <summary>
        /// Lists identity providers, grouped into three lists, plus the services and the
        /// authoritative sources that can answer them.
        /// </summary>
        public async Task<IdentityProvideList> ListIdp()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // The 300 ms wait matches the other sim branches, so every call in this file
                // answers after the same delay in sim mode.
                await Task.Delay(300);
                // Sources under Service link to providers across groups: three of them reference
                // entries in Idps and one references an entry in IdpsByIden.
                return new IdentityProvideList
                {
                    Idps = new List<IdentityProvideEntity>
                    {
                        new IdentityProvideEntity
                        {
                            // Provider IDs here are upper-case GUID strings, and the
                            // ReferenceIdpID values below repeat them character for character, so
                            // an exact string comparison links a source to its provider. Only this
                            // entry sets IsIDPAgent; the others leave it at its default.
                            IdpID = "E8AF34C5-A948-4F5C-AD71-998D097FFAAD",
                            IdpName = "K PLUS",
                            IndustryCode = "001",
                            CompanyCode = "004",
                            MarketingNameTH = "K PLUS",
                            MarketingNameEN= "K PLUS",
                            ProxyOrSubsidiaryNameTH = "K PLUS",
                            ProxyOrSubsidiaryNameEN = "K PLUS",
                            Role = "IDP",
                            Running = "1",
                            MaxIAL = 2.3m,
                            MaxAAL = 2.2m,
                            IsIDPAgent = true,
                            IsUnsuccessPage = false
                        },
                        new IdentityProvideEntity
                        {
                            IdpID = "0F5A378A-FF19-4C00-A549-EA208A1C120A",
                            IdpName = "SCB Easy",
                            IndustryCode = "001",
                            CompanyCode = "014",
                            MarketingNameTH = "SCB Easy",
                            MarketingNameEN= "SCB Easy",
                            ProxyOrSubsidiaryNameTH = "SCB Easy",
                            ProxyOrSubsidiaryNameEN = "SCB Easy",
                            Role = "IDP",
                            Running = "1",
                            MaxIAL = 2.3m,
                            MaxAAL = 2.2m,
                            IsUnsuccessPage = false
                        },
                        new IdentityProvideEntity
                        {
                            IdpID = "771C7E10-0CA6-4CE5-9F95-B91DDCC22000",
                            IdpName = "ttb touch",
                            IndustryCode = "001",
                            CompanyCode = "011",
                            MarketingNameTH = "ttb touch",
                            MarketingNameEN= "ttb touch",
                            ProxyOrSubsidiaryNameTH = "ttb touch",
                            ProxyOrSubsidiaryNameEN = "ttb touch",
                            Role = "IDP",
                            Running = "1",
                            MaxIAL = 2.3m,
                            MaxAAL = 2.2m,
                            IsUnsuccessPage = false
                        },
                        new IdentityProvideEntity
                        {
                            IdpID = "771C7E10-0CA6-4CE5-9F95-B91DDCC22000",
                            IdpName = "ttb touch",
                            IndustryCode = "001",
                            CompanyCode = "011",
                            MarketingNameTH = "ttb touch",
                            MarketingNameEN= "ttb touch",
                            ProxyOrSubsidiaryNameTH = "ttb touch",
                            ProxyOrSubsidiaryNameEN = "ttb touch",
                            Role = "IDP",
                            Running = "1",
                            MaxIAL = 2.3m,
                            MaxAAL = 2.2m,
                            IsUnsuccessPage = false
                        }
                    },
                    IdpsByIden = new List<IdentityProvideEntity>
                    {
                        new IdentityProvideEntity
                        {
                            // A provider can appear in more than one group: this ID appears again
                            // in the agent list below.
                            IdpID = "41D9EF13-115D-47A2-81AA-E1DE1FFD654D",
                            IdpName = "Bualuang mBanking",
                            IndustryCode = "001",
                            CompanyCode = "002",
                            MarketingNameTH = "Bualuang mBanking",
                            MarketingNameEN= "Bualuang mBanking",
                            ProxyOrSubsidiaryNameTH = "Bualuang mBanking",
                            ProxyOrSubsidiaryNameEN = "Bualuang mBanking",
                            Role = "IDP",
                            Running = "1",
                            MaxIAL = 2.3m,
                            MaxAAL = 2.2m,
                            IsUnsuccessPage = false
                        },
                        new IdentityProvideEntity
                        {
                            IdpID = "CB1E05C2-18A7-4857-A94F-CC2CD3AC9E4F",
                            IdpName = "Krungthai NEXT",
                            IndustryCode = "001",
                            CompanyCode = "006",
                            MarketingNameTH = "Krungthai NEXT",
                            MarketingNameEN= "Krungthai NEXT",
                            ProxyOrSubsidiaryNameTH = "Krungthai NEXT",
                            ProxyOrSubsidiaryNameEN = "Krungthai NEXT",
                            Role = "IDP",
                            Running = "1",
                            MaxIAL = 2.3m,
                            MaxAAL = 2.2m,
                            IsUnsuccessPage = false
                        },
                        new IdentityProvideEntity
                        {
                            IdpID = "D1F1532B-19AF-4A88-86AC-79693EC158C1",
                            IdpName = "ทดสอบ 1",
                            IndustryCode = "991",
                            CompanyCode = "991",
                            MarketingNameTH = "ทดสอบ 1",
                            MarketingNameEN= "ทดสอบ 1",
                            ProxyOrSubsidiaryNameTH = "ทดสอบ 1",
                            ProxyOrSubsidiaryNameEN = "ทดสอบ 1",
                            Role = "IDP",
                            Running = "1",
                            MaxIAL = 2.3m,
                            MaxAAL = 2.2m,
                            IsUnsuccessPage = false
                        },
                        new IdentityProvideEntity
                        {
                            IdpID = "41E91C3C-6A09-49EE-A1FA-7249CFF99BE6",
                            IdpName = "CIMB THAI",
                            IndustryCode = "001",
                            CompanyCode = "022",
                            MarketingNameTH = "CIMB THAI",
                            MarketingNameEN= "CIMB THAI",
                            ProxyOrSubsidiaryNameTH = "CIMB THAI",
                            ProxyOrSubsidiaryNameEN = "CIMB THAI",
                            Role = "IDP",
                            Running = "1",
                            MaxIAL = 2.3m,
                            MaxAAL = 2.2m,
                            IsUnsuccessPage = false
                        }
                    },
                    IdpsAgent = new List<IdentityProvideEntity>
                    {
                        new IdentityProvideEntity
                        {
                            // Agent entries may use a short name as their ID instead of a GUID.
                            IdpID = "AIS",
                            IdpName = "AIS",
                            IndustryCode = "001",
                            CompanyCode = "AIS",
                            MarketingNameTH = "AIS",
                            MarketingNameEN= "AIS",
                            ProxyOrSubsidiaryNameTH = "AIS",
                            ProxyOrSubsidiaryNameEN = "AIS",
                            Role = "IDP",
                            Running = "1",
                            MaxIAL = 2.3m,
                            MaxAAL = 2.2m,
                            IsUnsuccessPage = false
                        },
                        new IdentityProvideEntity
                        {
                            IdpID = "DTAC",
                            IdpName = "DTAC",
                            IndustryCode = "001",
                            CompanyCode = "DTAC",
                            MarketingNameTH = "DTAC",
                            MarketingNameEN= "DTAC",
                            ProxyOrSubsidiaryNameTH = "DTAC",
                            ProxyOrSubsidiaryNameEN = "DTAC",
                            Role = "IDP",
                            Running = "1",
                            MaxIAL = 2.3m,
                            MaxAAL = 2.2m,
                            IsUnsuccessPage = false
                        },
                        new IdentityProvideEntity
                        {
                            IdpID = "41E91C3C-6A09-49EE-A1FA-7249CFF99BE6",
                            IdpName = "CIMB THAI",
                            IndustryCode = "001",
                            CompanyCode = "022",
                            MarketingNameTH = "CIMB THAI",
                            MarketingNameEN= "CIMB THAI",
                            ProxyOrSubsidiaryNameTH = "CIMB THAI",
                            ProxyOrSubsidiaryNameEN = "CIMB THAI",
                            Role = "IDP",
                            Running = "1",
                            MaxIAL = 2.3m,
                            MaxAAL = 2.2m,
                            IsUnsuccessPage = false
                        }
                    },
                    Service = new List<ServiceOperationEntity>
                    {
                        new ServiceOperationEntity
                        {
                            // Each source's NodeName holds a JSON object as text, not a plain
                            // name, so a screen that shows it must parse it first; its
                            // industry_code and company_code match the provider named by
                            // ReferenceIdpID, for example the first source refers to the first
                            // Idps entry and both carry industry "001" and company "004".
                            ServiceID = "001.cust_info_001",
                            ServiceName = "Customer Info",
                            ServiceDescription = "Return all customer data set",
                            OperationID = "oper_cust_info",
                            OperationName = "Get Customer Info",
                            OperationDescription = "Get Customer Info",
                            ASList = new AuthoritativeSourceList
                            {
                                AsSource = new List<AuthoritativeSourceEntity>
                                {
                                    new AuthoritativeSourceEntity
                                    {
                                        // Each source points back to a provider through this ID,
                                        // so it must match an IdpID in one of the provider lists.
                                        ReferenceIdpID = "E8AF34C5-A948-4F5C-AD71-998D097FFAAD",
                                        NodeID = "FB3ADF7A-56CB-41DD-98D8-521D1A17A2CD",
                                        NodeName = "{\"industry_code\":\"001\",\"company_code\":\"004\",\"marketing_name_th\":\"ธนาคารกสิกรไทย\",\"marketing_name_en\":\"KBANK\",\"proxy_or_subsidiary_name_th\":\"\",\"proxy_or_subsidiary_name_en\":\"\",\"role\":\"AS\",\"running\":\"1\"}"
                                    },
                                    new AuthoritativeSourceEntity
                                    {
                                        ReferenceIdpID = "0F5A378A-FF19-4C00-A549-EA208A1C120A",
                                        NodeID = "BF3755E6-E246-42BD-9ADB-11F9A8E35CAB",
                                        NodeName = "{\"industry_code\":\"001\",\"company_code\":\"014\",\"marketing_name_th\":\"ธนาคารไทยพาณิชย์\",\"marketing_name_en\":\"Siam Commercial Bank (SCB)\",\"proxy_or_subsidiary_name_th\":\"\",\"proxy_or_subsidiary_name_en\":\"\",\"role\":\"AS\",\"running\":\"1\"}"
                                    },
                                    new AuthoritativeSourceEntity
                                    {
                                        ReferenceIdpID = "771C7E10-0CA6-4CE5-9F95-B91DDCC22000",
                                        NodeID = "ED0CE046-4C47-4B15-911D-A90511E4B176",
                                        NodeName = "{\"industry_code\":\"001\",\"company_code\":\"011\",\"marketing_name_th\":\"ธนาคารทหารไทยธนชาต\",\"marketing_name_en\":\"TMBThanachart Bank\",\"proxy_or_subsidiary_name_th\":\"\",\"proxy_or_subsidiary_name_en\":\"\",\"role\":\"AS\",\"running\":\"1\"}"
                                    },
                                    new AuthoritativeSourceEntity
                                    {
                                        ReferenceIdpID = "D1F1532B-19AF-4A88-86AC-79693EC158C1",
                                        NodeID = "614BC141-6D14-417A-88FD-B314ED149BA5",
                                        NodeName = "{\"industry_code\":\"991\",\"company_code\":\"991\",\"marketing_name_th\":\"ทดสอบ 1\",\"marketing_name_en\":\"Mock 1\",\"proxy_or_subsidiary_name_th\":\"\",\"proxy_or_subsidiary_name_en\":\"\",\"role\":\"AS\",\"running\":\"1\"}"
                                    }
                                }
                            }
                        }
                    }
                };
            }


            // Outside sim mode the whole provider list comes from the service in one reply, and
            // nothing from the sim lists is merged in.
            try
            {
                string OPERATION_NAME = "ListIdp";
                // No parameters are needed; the empty dictionary is still passed so the request
                // has the same shape as the others.
                IDictionary<string, object> param = new Dictionary<string, object>();

                string jsonStr = await SendJsonRequestAsync(
                    URL_NDID_UNAUTHEN_SERVICE, OPERATION_NAME, param, true, true);

                // The reply is parsed into the same IdentityProvideList shape the sim branch
                // builds, with its three provider groups and its services.
                return DeserializeObject<IdentityProvideList>(jsonStr);
            }
            catch (Exception ex)
            {
                // Failures produce an IdentityProvideList from the shared helper, following the
                // same pattern as every other method here.
                return await CreateResultFromException<IdentityProvideList>(ex, false);
            }
        }
    }
}
