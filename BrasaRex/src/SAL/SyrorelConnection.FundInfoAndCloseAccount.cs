/*
 * Wraps remote calls for mutual fund data, graphs, version checks and closing an account. Each
 * method builds a parameter dictionary, sends it and deserializes the reply into a result entity.
 * There are two transports: SendRequestAsync takes string pairs and names the operation under a
 * "servicename" key, while SendJsonRequestAsync takes the service name as its own argument along
 * with object-valued parameters. Many methods first compare PrinoMex.Current.Mode with "sim" and,
 * on a match, return built or parsed sample objects without sending anything. Exceptions inside
 * each try go to CreateResultFromException, whose result is returned in place of a reply.
 * SaveRequestIDCardCloseAccount is the only method here that changes connection state, by raising
 * the timeout and restoring it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.DW;
using Xamarin.Forms;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// Loads the caller's mutual fund portfolio through the form-style transport. In sim mode
        /// it returns a freshly constructed RoboEntity and makes no request.
        /// </summary>
        public async Task<RoboEntity> GetMutualFundPortfolio()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new RoboEntity();
            }
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                // Every form-style call in this class posts to URL_MUTUALFUND_SERVICE, so this
                // "servicename" entry alone picks the operation. Dictionary.Add throws on a
                // repeated key, and the catch below would turn that into an error result.
                param.Add("servicename", "GetMutualFundRobo");

                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, param, true);


                return DeserializeObject<RoboEntity>(json);
            }
            catch (Exception e)
            {
                // Any exception from building the request, sending it or deserializing is
                // converted here into a RoboEntity, so the caller receives the declared type
                // whether or not the call worked.
                return await CreateResultFromException<RoboEntity>(e);
            }
        }

        /// <summary>
        /// Posts the fund account number, the custIdMd5 value and the fund code to the CheckFlipOA
        /// operation. In sim mode it skips the request and answers with Result set to true.
        /// </summary>
        public async Task<ResultEntity> CheckFlipOA(string accno, string custIdMd5, string fundCode)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity{Result = true};
            }
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "CheckFlipOA");
                param.Add("mfaccno", accno);
                param.Add("custidmd5", custIdMd5);
                param.Add("fundcode", fundCode);

                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, param, true);


                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }


        /// <summary>
        /// Submits risk profile answers together with the unit holder account number and name.
        /// There is no sim branch, so this method always sends a request, whatever the mode.
        /// </summary>
        public async Task<TransactionEntity> CheckRiskProfileAssessment(List<string[]> answers, string unitHolderAccNo, string unitHolderAccName)
        {
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "checkriskprofileassessment");
                // The whole answer list travels as one form value holding a JSON array of arrays.
                // For example, two answers {"1","a"} and {"2","b"} become the text
                // [["1","a"],["2","b"]].
                param.Add("answers", Newtonsoft.Json.JsonConvert.SerializeObject(answers));
                param.Add("unitholderaccno", unitHolderAccNo);
                param.Add("unitholderaccname", unitHolderAccName);

                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, param, true);


                return DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransactionEntity>(e);
            }
        }

        /// <summary>
        /// Looks up one transaction by reference number. There is no sim branch.
        /// </summary>
        public async Task<TransactionEntity> GetTransactionHistoryByRefNo(string refNo, int transactionType)
        {
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "gettransactionhistorybyrefno");
                param.Add("trancode", refNo);
                // The key is spelled "transctiontype" as written, and the reply depends on it
                // matching what the service reads. The int is sent as decimal text, so 3 goes out
                // as "3".
                param.Add("transctiontype", transactionType.ToString());
                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, param, true);
                return DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransactionEntity>(e);
            }
        }

        /// <summary>
        /// Requests customer information with only the operation name as a parameter. There is no
        /// sim branch, so a request is always sent.
        /// </summary>
        public async Task<CustInfoBusEntity> GetCustomerInfo()
        {
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "getcustomerinfo");
                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, param, true);
                return DeserializeObject<CustInfoBusEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<CustInfoBusEntity>(e);
            }
        }

        /// <summary>
        /// Sends the OTP reference and password, along with the card link object, to the
        /// CreditCardOnUsResponseOTP operation. The reply is read as a TransactionFundEntity.
        /// </summary>
        public async Task<TransactionFundEntity> CreditCardOnUsResponseOTP(string otpRefNo, string otpPassword, CardlinkEntity cardlink)
        {
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "CreditCardOnUsResponseOTP");
                param.Add("otpRefNo", otpRefNo);
                param.Add("otpPassword", otpPassword);
                // The card link is serialized into a single JSON string value. If cardlink is
                // null, Newtonsoft writes the text null rather than throwing.
                param.Add("cardlink", Newtonsoft.Json.JsonConvert.SerializeObject(cardlink));

                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, param, true);
                return DeserializeObject<TransactionFundEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransactionFundEntity>(e);
            }
        }

        /// <summary>
        /// Calls the getToggle operation with no parameters other than its name and returns the
        /// service's ResultEntity unchanged.
        /// </summary>
        public async Task<ResultEntity> getToggle()
        {
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "getToggle");
                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, param, true);
                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Form-style version check against the mutual fund service. Compare CheckVersionMFNewWeal
        /// below, which uses the JSON transport and a different URL.
        /// </summary>
        public async Task<ResultEntity> CheckVersionMF()
        {
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "CheckVersionMF");
                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, param, true);
                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Version check through the JSON transport on URL_NEWWEALTH_SERVICE. FlowName defaults to
        /// CheckVersionMFNW.OA when the caller omits it.
        /// </summary>
        public async Task<ResultEntity> CheckVersionMFNewWeal(CheckVersionMFNW FlowName = CheckVersionMFNW.OA)
        {
            try
            {
                var ServiceName = "CheckVersionMFNewWeal";
                IDictionary<string, object> param = new Dictionary<string, object>();
                // The enum is sent as the decimal digits of its underlying integer, not as its
                // member name. An enum member backed by 2 would go out as "2".
                param.Add("flowname", Convert.ToInt32(FlowName).ToString());
                string json = await SendJsonRequestAsync(URL_NEWWEALTH_SERVICE, ServiceName, param, true);
                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Fetches suitability information from URL_AO_AccountOpening with an empty parameter
        /// dictionary. The reply is read as a RiskProfileEntity.
        /// </summary>
        public async Task<RiskProfileEntity> GetInfoNewSuit()
        {
            try
            {
                var ServiceName = "GetNewSuitInfo";
                IDictionary<string, object> param = new Dictionary<string, object>();
                string json = await SendJsonRequestAsync(URL_AO_AccountOpening, ServiceName, param, true);
                return DeserializeObject<RiskProfileEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<RiskProfileEntity>(e);
            }
        }

        /// <summary>
        /// Asks the suitability service whether the caller's assessment has expired. The bypass
        /// flag is passed through unchanged.
        /// </summary>
        public async Task<ResultEntity> CheckNewSuitExpire(bool bypass)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // Sim mode waits one second and then parses a fixed reply, with Result true and
                // ErrorCode "0000", through the same DeserializeObject path that real replies
                // take.
                return DeserializeObject<ResultEntity>("{\"Result\":true,\"ResultValue\":\"\",\"CreatedBy\":\"\",\"CreatedDate\":\"2018-10-10T11:26:29.0172944+07:00\",\"UpdatedBy\":\"\",\"UpdatedDate\":\"2018-10-10T11:26:29.0172944+07:00\",\"EAIErrorCode\":\"\",\"ErrorCode\":\"0000\",\"IsError\":false,\"IsUnsuccessPage\":false}\r\n");
            }
            try
            {
                var ServiceName = "CheckNewSuitExpire";
                IDictionary<string, object> param = new Dictionary<string, object>();
                // The JSON transport takes object values, so bypass goes in as a boolean rather
                // than as the text "true" or "false".
                param.Add("bypass", bypass);
                string json = await SendJsonRequestAsync(URL_NEWSUIT_SERVICE, ServiceName, param, true);
                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Graph data from URL_NEWWEALTH_SERVICE over the JSON transport. GetGraphLandingDataMain
        /// below returns the same type from the mutual fund form service instead.
        /// </summary>
        public async Task<GraphEntity> GetGraphLandingData()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return DeserializeObject<GraphEntity>("");
            }
            try
            {
                var ServiceName = "GetGraphLandingData";
                IDictionary<string, string> param = new Dictionary<string, string>();
                // The operation name is given twice: as the ServiceName argument and again as a
                // "servicename" entry in the parameters.
                param.Add("servicename", "GetGraphLandingData");
                string json = await SendJsonRequestAsync(URL_NEWWEALTH_SERVICE, ServiceName, param, true);
                return DeserializeObject<GraphEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<GraphEntity>(e);
            }
        }

        /// <summary>
        /// Landing graph data fetched over the form-style transport, using the lowercase operation
        /// name "getgraphlandingdata".
        /// </summary>
        public async Task<GraphEntity> GetGraphLandingDataMain()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The sample reply holds a PieGraph with five allocation values and a GainorLoss
                // figure, plus a UrlPieGraph token. Result is false, and both LineGraph and
                // MyPortfolioList are null, so in this mode callers only get pie data.
                string json = "{\"errorCode\": null,\"errorMessage\": null,\"Result\": false,\"PieGraph\": {\"LocalFixedIncome\": 55.360283341733928176763123950,\"ForeignFixedIncome\": 0.0094247453631804755321183300,\"LocalEquity\": 34.091600418063511051032209870,\"ForeignEquity\": 2.1643501619524285358165576700,\"Alternative\": 8.374341332886951760855990170,\"DataValue1\": null,\"DataValue2\": null,\"DataValue3\": null,\"DataValue4\": null,\"DataValue5\": null,\"TextDataValue1\": null,\"TextDataValue2\": null,\"TextDataValue3\": null,\"TextDataValue4\": null,\"TextDataValue5\": null,\"LocalFixedIncomeText\": null,\"LocalFixedIncomeTH\": null,\"LocalFixedIncomeEN\": null,\"ForeignFixedIncomeText\": null,\"ForeignFixedIncomeTH\": null,\"ForeignFixedIncomeEN\": null,\"LocalEquityText\": null,\"LocalEquityTH\": null,\"LocalEquityEN\": null,\"ForeignEquityText\": null,\"ForeignEquityTH\": null,\"ForeignEquityEN\": null,\"AlternativeText\": null,\"AlternativeTH\": null,\"AlternativeEN\": null,\"Amount\": null,\"GainorLoss\": 43759707.9100,\"PercentGainorLoss\": null,\"DateGraph\": null,\"UrlPieGraph\": \"?token=55.360283341733928176763123950|0.0094247453631804755321183300|34.091600418063511051032209870|2.1643501619524285358165576700|8.374341332886951760855990170\",\"CreatedBy\": \"\",\"CreatedDate\": \"2021-09-27T13:57:05.2730586+07:00\",\"UpdatedBy\": \"\",\"UpdatedDate\": \"2021-09-27T13:57:05.274053+07:00\",\"ConfirmFlow\": null,\"EAIErrorCode\": null,\"EAIErrorMessage\": null,\"ErrorCode\": null,\"ErrorMessage\": null,\"IsError\": false,\"IsUnsuccessPage\": false},\"LineGraph\": null,\"MyPortfolioList\": null,\"CreatedBy\": \"\",\"CreatedDate\": \"2021-09-27T13:57:02.756968+07:00\",\"UpdatedBy\": \"\",\"UpdatedDate\": \"2021-09-27T13:57:02.756968+07:00\",\"ConfirmFlow\": null,\"EAIErrorCode\": null,\"EAIErrorMessage\": null,\"ErrorCode\": null,\"ErrorMessage\": null,\"IsError\": false,\"IsUnsuccessPage\": false }";
                return DeserializeObject<GraphEntity>(json);
            }
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "getgraphlandingdata");

                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, param, true);

                return DeserializeObject<GraphEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<GraphEntity>(e);
            }
        }

        /// <summary>
        /// Requests graph data for one unit holder. In sim mode it waits one second and then
        /// returns only Result set to true, with no graph content.
        /// </summary>
        public async Task<GraphEntity> GetGraphByUnitHolder(string unitHolder)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new GraphEntity{Result = true};
            }
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("unitHolder", unitHolder);
                param.Add("servicename", "getgraphbyunitholder");
                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, param, true);
                return DeserializeObject<GraphEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<GraphEntity>(e);
            }
        }

        /// <summary>
        /// Lists funds across all of the caller's unit holders.
        /// </summary>
        public async Task<MutualFundCutomerList> GetFundAllUnitHolder()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // Fund is set to an empty list instead of being left null, so code that iterates
                // it in sim mode sees zero items.
                return new MutualFundCutomerList{Fund = new List<MutualFundCutomerEntity>()};
            }
            try
            {
                IDictionary<string, string> param = new Dictionary<string, string>();
                param.Add("servicename", "getfundallunitholder");

                string json = await SendRequestAsync(URL_MUTUALFUND_SERVICE, param, true);

                return DeserializeObject<MutualFundCutomerList>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<MutualFundCutomerList>(e);
            }
        }

        /// <summary>
        /// Checks for scheduled downtime on the RSP mutual fund service. There is no sim branch, so
        /// this method always sends a request.
        /// </summary>
        public async Task<ResultEntity> CheckRSPDownTime()
        {
            try
            {
                var ServiceName = "CheckRSPDownTime";
                IDictionary<string, object> param = new Dictionary<string, object>();
                string json = await SendJsonRequestAsync(URL_RSP_MUTUALFUND_SERVICE, ServiceName, param, true);
                // This service's reply is run through DGL_GZipDecompress, and only the
                // decompressed text is deserialized. The other methods here parse replies
                // directly.
                string jsonResult = DGL_GZipDecompress(json);
                return DeserializeObject<ResultEntity>(jsonResult);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// The first check in the close-account group, keyed by account number. Sim mode answers
        /// with Result true, ResultValue "1" and ErrorCode "0000".
        /// </summary>
        public async Task<ResultEntity> CheckForCloseAccount(string accountno)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity{Result = true, ResultValue = "1", ErrorCode = "0000"};
            }
            try
            {
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("Accountno", accountno);
                string json = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, "CheckForCloseAccount", param, true);
                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Uploads ID card data and images for closing an account. The image arguments are strings
        /// and are added to the parameters exactly as received.
        /// </summary>
        public async Task<ResultEntity> SaveRequestIDCardCloseAccount(string citizenID, string dateOfBirthEN, string dateOfBirthTH, string idCardImage, string idCardFaceImage, string firstNameEN, string lastNameEN, string fullNameEN)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(300);
                return new ResultEntity{Result = true, ErrorCode = "0000"};
            }
            try
            {
                // The timeout is raised only for this upload. The sim branch returns before this
                // point, so it never changes the timeout.
                SetTimeOut(300);
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("CitizenID", citizenID);
                param.Add("DateOfBirthEN", dateOfBirthEN);
                param.Add("DateOfBirthTH", dateOfBirthTH);
                param.Add("IdCardImage", idCardImage);
                param.Add("IdCardFaceImage", idCardFaceImage);
                param.Add("FirstNameEN", firstNameEN);
                param.Add("LastNameEN", lastNameEN);
                param.Add("FullNameEN", fullNameEN);
                string json = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, "SaveRequestIDCardCloseAccount", param, true);
                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
            finally
            {
                // Runs on every exit from the try, whether it returns a reply or a caught error
                // result, so later requests on this connection go back to the default timeout.
                SetDefaultTimeOut();
            }
        }

        /// <summary>
        /// Fetches the accounts and PromptPay entries that the closed account's funds can be moved
        /// to. Item1 holds the account list and Item2 holds the PromptPay list.
        /// </summary>
        public async Task<CloseAccountListDataEntity> GetListTransferAccount()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                CloseAccountListDataEntity model = new CloseAccountListDataEntity();

                model.Item1 = new AccountList();
                model.Item1.Account = new List<AccountEntity>();
                // The two sample accounts set different balance fields: one sets LedgerBal and the
                // other sets AvailBal. Screens that read these fields will show each sample
                // differently.
                AccountEntity acc1 = new AccountEntity
                {
                    AccID = 1,
                    AccGroup = AccountGroup.Owner,
                    AccType = AccountType.Saving,
                    AccNo = "0019561829",
                    LedgerBal = 4997588.54M,
                    AccNickName = "Big Account"
                };
                AccountEntity acc2 = new AccountEntity
                {
                    AccID = 1,
                    AccGroup = AccountGroup.Owner,
                    AccType = AccountType.Saving,
                    AccNo = "9999999999",
                    AvailBal = 99999.99M,
                    AccNickName = "99 Account"
                };
                model.Item1.Account.Add(acc1);
                model.Item1.Account.Add(acc2);
                model.Item2 = new PromptPayList();
                PromptPayEntity prompt1 = new PromptPayEntity
                {
                    PromptPayID = "1234567890123",
                    BankABBR = "สุดสวย สวยสุด",
                    BankCode = "025"
                };
                // PromptPays is never assigned here, so this Add relies on the PromptPayList
                // constructor creating the list. AccountList.Account, by contrast, is assigned
                // explicitly above.
                model.Item2.PromptPays.Add(prompt1);
                return model;
            }

            try
            {
                var ServiceName = "GetListTransferAccount";
                IDictionary<string, object> param = new Dictionary<string, object>();
                string json = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, ServiceName, param, true);
                // The outer reply is first read into CloseAccountListDataEntityMock. Its Item1 and
                // Item2 are then passed to DeserializeObject a second time, so each one arrives as
                // serialized text nested inside the outer reply.
                var obj = DeserializeObject<CloseAccountListDataEntityMock>(json);
                var result = new CloseAccountListDataEntity();
                result.Item1 = DeserializeObject<AccountList>(obj.Item1);
                result.Item2 = DeserializeObject<PromptPayList>(obj.Item2);
                return result;
            }
            catch (Exception e)
            {
                return await CreateResultFromException<CloseAccountListDataEntity>(e);
            }
        }

        /// <summary>
        /// Prepares the transfer that empties an account being closed, giving the source account,
        /// the destination bank and account, and the transaction type. It returns the fee and
        /// amount details in a TransactionEntity.
        /// </summary>
        public async Task<TransactionEntity> PreTransferCloseAccount(string AccNo, string ToBankCode, string ToAccNo, TransactionType TransactionType)
        {
            // This amount is read only by the sim branch below. The real path takes the amount
            // from the service reply.
            var amount = 55555;
            if (PrinoMex.Current.Mode == "sim")
            {
                return new TransactionEntity {
                    FrAccNo = AccNo,
                    ToBankCode = ToBankCode,
                    ToAccNo = ToAccNo,
                    Amount = amount,
                    CommissionFee = 100.00M,
                    TransferFee = 25.00M,
                    TrasactionFee = 50.00M,
                    RefNo = "1234567890",
                    TranDateTime = DateTime.Now,
                    TransactionType = TransactionType,
                    ConfirmFlow = 0,
                    Ref5 = "3",
                };
            }

            try
            {
                var ServiceName = "PreTransferCloseAccount";
                IDictionary<string, object> param = new Dictionary<string, object>();
                // The TransactionType enum is placed in the parameters as an object, so its form
                // on the wire is decided by SendJsonRequestAsync's serializer.
                param.Add("TransactionType", TransactionType);
                param.Add("AccNo", AccNo);
                param.Add("ToBankCode", ToBankCode);
                param.Add("ToAccNo", ToAccNo);

                string json = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, ServiceName, param, true);
                return DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransactionEntity>(e);
            }
        }

        /// <summary>
        /// Sends the PIN for the close-account flow to RequestPinCloseAccount. In sim mode it
        /// returns Result true and ErrorCode "0000" without a request.
        /// </summary>
        public async Task<ResultEntity> RequestPinCloseAccount(string pin)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity{Result = true, ErrorCode = "0000"};
            }
            try
            {
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("Pin", pin);
                string json = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, "RequestPinCloseAccount", param, true);
                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Uploads the selfie image string under the key "selfieFaceImage2". It returns the
        /// service's ResultEntity, or a fixed success in sim mode.
        /// </summary>
        public async Task<ResultEntity> SaveRequestSelfieCloseAccount(string selfieFaceImage2)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                return new ResultEntity{Result = true, ErrorCode = "0000"};
            }
            try
            {
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("selfieFaceImage2", selfieFaceImage2);
                string json = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, "SaveRequestSelfieCloseAccount", param, true);
                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Carries out the transfer and the account closure. It takes no arguments and sends an
        /// empty parameter dictionary, so the request names only the operation.
        /// </summary>
        public async Task<TransactionEntity> TranferFundAndCloseAccount()
        {
            // These three values feed only the sim result. In it, Amount equals FrLedgerBal plus
            // ToInterest: 100000 + 50000 = 150000.
            var amount = 150000;
            var ledger = 100000;
            var interest = 50000;
            if (PrinoMex.Current.Mode == "sim")
            {
                return new TransactionEntity { 
                    FrAccNo = "7771702888",
                    FrAccNameEN = "Close Account",
                    FrAccNameTH = "Close Account",
                    ToAccNo = "9999999999",
                    ToAccNameEN = "99 Account",
                    ToAccNameTH = "99 Account",
                    TransactionType = TransactionType.TransferCloseAccOwnCASA,
                    Amount = amount,
                    FrLedgerBal = ledger,
                    ToInterest = interest,
                    TaxAmount = 25.00M,
                    CommissionFee = 50.00M,
                    TranDateTime = DateTime.Now,
                    ErrorCode = "0000"
                };
            }
            try
            {
                var ServiceName = "TranferFundAndCloseAccount";
                IDictionary<string, object> param = new Dictionary<string, object>();

                string json = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, ServiceName, param, true);
                return DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransactionEntity>(e);
            }
        }

        /// <summary>
        /// Queries the close status of an account by number and AccountType. There is no sim
        /// branch, so this method always sends a request.
        /// </summary>
        public async Task<ResultEntity> CheckCloseAccountStatus(string accountno, AccountType accountType)
        {
            try
            {
                IDictionary<string, object> param = new Dictionary<string, object>();
                param.Add("AccountNo", accountno);
                // AccountType goes in as an enum object. Its form on the wire depends on the
                // serializer that SendJsonRequestAsync uses.
                param.Add("AccountType", accountType);
                string json = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, "CheckCloseAccountStatus", param, true);
                return DeserializeObject<ResultEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ResultEntity>(e);
            }
        }

        /// <summary>
        /// Same sim output and request shape as TranferFundAndCloseAccount. Only the service name
        /// differs, which is "TranferFundAndCloseAccountInterval".
        /// </summary>
        public async Task<TransactionEntity> TranferFundAndCloseAccountInterval()
        {
            var amount = 150000;
            var ledger = 100000;
            var interest = 50000;
            if (PrinoMex.Current.Mode == "sim")
            {
                return new TransactionEntity
                {
                    FrAccNo = "7771702888",
                    FrAccNameEN = "Close Account",
                    FrAccNameTH = "Close Account",
                    ToAccNo = "9999999999",
                    ToAccNameEN = "99 Account",
                    ToAccNameTH = "99 Account",
                    TransactionType = TransactionType.TransferCloseAccOwnCASA,
                    Amount = amount,
                    FrLedgerBal = ledger,
                    ToInterest = interest,
                    TaxAmount = 25.00M,
                    CommissionFee = 50.00M,
                    TranDateTime = DateTime.Now,
                    ErrorCode = "0000"
                };
            }
            try
            {
                var ServiceName = "TranferFundAndCloseAccountInterval";
                IDictionary<string, object> param = new Dictionary<string, object>();

                string json = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, ServiceName, param, true);
                return DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<TransactionEntity>(e);
            }
        }

        /// <summary>
        /// Fetches the privacy notice shown during the close-account flow. The service name sent is
        /// "GetPrivacyNotice", not the method's own name.
        /// </summary>
        public async Task<ShowResultEntity> NDIDCloseAccountGetPrivacyNotice()
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                // Sim mode waits two seconds and then returns a notice with ShowStatus true. Its
                // header and body strings carry inline layout tags such as <middle>, <b>,
                // <size=...> and <n>, which the display code is expected to interpret.
                await Task.Delay(2000);
                return new ShowResultEntity()
                {
                    ShowStatus = true,
                    ErrorCode = "0000",
                    PrivacyNotice = new PrivacyNoticeEntity()
                    {
                        PrivacyNoticeID = 1,
                        Version = "2.0.0",
                        HeaderSyrorelTH = "<middle><b><size=28>การจัดการข้อมูลส่วนบุคคล</size></b></middle>",
                        HeaderSyrorelEN = "<middle><b><size=28>Privacy Notice</size></b></middle>",
                        BodySyrorelTH = "<middle><size=14>ธนาคารตระหนักถึงความสำคัญของข้อมูลส่วนบุคคลของท่าน และธนาคารจะมุ่งมั่นรักษาความเป็นส่วนตัว ความปลอดภัยของข้อมูลส่วนบุคคลของท่านไว้เป็นอย่างดี เพื่อให้มั่นใจได้ว่าข้อมูลดังกล่าวจะถูกเก็บรวบรวม ใช้หรือเปิดเผยอย่างถูกต้องตามกฎหมายสามารถอ่านประกาศการคุ้มครองข้อมูลส่วนบุคคลของธนาคารได้ที่เว็บไซต์<n><b>www.dalviro.com/pdpa/privacy-notice-th</b></size></middle>",
                        BodySyrorelEN = "<middle><size=14>Bank...<n><b>www.dalviro.com/...</b></size></middle>",
                        LinkTH = "www.dalviro.com/pdpa/privacy-notice-th",
                        LinkEN = "www.dalviro.com/pdpa/privacy-notice-th"
                    }
                };
            }
            try
            {
                var ServiceName = "GetPrivacyNotice";
                IDictionary<string, object> param = new Dictionary<string, object>();
                string json = await SendJsonRequestAsync(URL_NDID_CLOSEACCOUNT, ServiceName, param, true);
                return DeserializeObject<ShowResultEntity>(json);
            }
            catch (Exception e)
            {
                return await CreateResultFromException<ShowResultEntity>(e);
            }
        }
    }
}
