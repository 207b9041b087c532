/*
 * Wraps the redeem and register web services as async calls: each method fills a string dictionary
 * whose servicename entry selects the operation, posts it through SendRequestAsync, and
 * deserializes the JSON reply into the expected entity. Any exception is turned into a result of
 * that same entity type by CreateResultFromException, so callers get an object back rather than a
 * thrown error. In simulation mode no request is sent. The redemption methods share
 * _savedTransactionEntity, which PreZENVARORedemption creates and the confirm and accept-terms
 * steps return, so Pre must run first in that mode. The two account checks read the mode from
 * PrinoMex.Current instead of _mode.
 */
using BrasaRex.DTO;
using Newtonsoft.Json;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Landavex.Bll;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrasaRex.SAL
{
   public partial class SyrorelConnection
    {
        #region Redeem Service
        /// <summary>
        /// Asks the redeem service about one product for one account; both arguments are sent
        /// unchanged as accno and productcode.
        /// </summary>
        public async Task<RedeemProductEntity> GetProductRedemption(string accNo, string productCode)
        {
            try
            {
                // Each key is added only once, because Dictionary.Add throws on a duplicate key
                // and that exception would be caught below.
                IDictionary<string, string> dicInput = new Dictionary<string, string>();
                dicInput.Add("servicename", "getproductredemption");
                dicInput.Add("accno", accNo);
                dicInput.Add("productcode", productCode);

                string json = await this.SendRequestAsync(URL_REDEEM_SERVICE, dicInput, true, true);

                return this.DeserializeObject<RedeemProductEntity>(json);
            }
            catch (Exception ex)
            {
                // The caught exception becomes the returned RedeemProductEntity, so this method
                // does not throw to its caller; every method here passes false.
                return await this.CreateResultFromException<RedeemProductEntity>(ex, false);
            }
        }

        /// <summary>
        /// First step of a redemption. A null pointTotal or cashtotal is sent as the string "0", so
        /// the service always receives both fields.
        /// </summary>
        public async Task<TransactionEntity> PreZENVARORedemption(string accNo, string productCode, int amount, string paymentType, int? pointTotal, decimal? cashtotal)
        {
            if (_mode == "sim")
            {
                // Builds a simulated result from the arguments plus fixed names and a fixed
                // PointTotal of 1200. Convert.ToDecimal of a null nullable gives 0, so a null
                // pointTotal yields PointUsed 0 while CardPoint stays null, and amount 500 becomes
                // Amount 500m. The entity is stored so that later sim calls can return it.
                _savedTransactionEntity = new TransactionEntity
                {
                    CardPoint = pointTotal,
                    PointUsed = Convert.ToDecimal(pointTotal),
                    CashTotal = Convert.ToDecimal(cashtotal),
                    Amount = Convert.ToDecimal(amount),
                    FrAccNo = accNo,
                    FrCardNo = accNo,
                    FrAccNameEN = "Credit Card #1",
                    FrAccNameTH = "บัตรเครดิต #1",
                    PointTotal = 1200,
                    TranDateTime = DateTime.Now
                };

                return _savedTransactionEntity;
            }


            try
            {
                IDictionary<string, string> dicInput = new Dictionary<string, string>();
                dicInput.Add("servicename", "preaycapredemption");
                dicInput.Add("accno", accNo);
                dicInput.Add("productcode", productCode);
                dicInput.Add("amount", amount.ToString());
                dicInput.Add("paymenttype", paymentType);

                if (pointTotal.HasValue)
                {
                    dicInput.Add("pointtotal", pointTotal.Value.ToString());
                }
                else
                {
                    dicInput.Add("pointtotal", "0");
                }

                if (cashtotal.HasValue)
                {
                    // The decimal is formatted with the invariant culture, so the decimal
                    // separator does not vary by locale.
                    dicInput.Add("cashtotal", cashtotal.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    dicInput.Add("cashtotal", "0");
                }



                string json = await this.SendRequestAsync(URL_REDEEM_SERVICE, dicInput, true, true);

                return this.DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// Second step, which sends only delivery details and no account or product code. In sim
        /// mode it writes them into Ref2, Ref3 and Ref5 of the entity stored by
        /// PreZENVARORedemption, so that entity must already exist, and it returns the same
        /// instance.
        /// </summary>
        public async Task<TransactionEntity> ConfirmZENVARORedemption(string userreceive, string address, string contactmobileno)
        {

            if (_mode == "sim")
            {
                _savedTransactionEntity.Ref2 = userreceive;
                _savedTransactionEntity.Ref3 = address;
                _savedTransactionEntity.Ref5 = contactmobileno;

                return _savedTransactionEntity;
            }


            try
            {
                IDictionary<string, string> dicInput = new Dictionary<string, string>();
                dicInput.Add("servicename", "confirmaycapredemption");
                dicInput.Add("userreceive", userreceive);
                dicInput.Add("address", address);
                dicInput.Add("contactmobileno", contactmobileno);

                string json = await this.SendRequestAsync(URL_REDEEM_SERVICE, dicInput, true, true);

                return this.DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<TransactionEntity>(ex, false);
            }
        }

        /// <summary>
        /// In sim mode this returns the saved entity unchanged. Otherwise the request carries only
        /// the service name.
        /// </summary>
        public async Task<TransactionEntity> AcceptTermsZENVARORedemption(string custId)
        {
            if (_mode == "sim")
            {
                return _savedTransactionEntity;
            }

            try
            {
                IDictionary<string, string> dicInput = new Dictionary<string, string>();
                dicInput.Add("servicename", "accepttermsaycapredemption");

                string json = await this.SendRequestAsync(URL_REDEEM_SERVICE, dicInput, true, true);

                return this.DeserializeObject<TransactionEntity>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<TransactionEntity>(ex, false);
            }

        }
        #endregion

        #region Checking Forgot Username
        /// <summary>
        /// Sends a caller-supplied custidmd5 value to the register service. In simulation it waits
        /// one second and always reports Result true.
        /// </summary>
        public async Task<ResultEntity> CheckExistCasa(string custIdMd5)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                return new ResultEntity { Result = true };
            }

            try
            {
                IDictionary<string, string> dicInput = new Dictionary<string, string>();
                // This service name is mixed case, unlike the lower-case names in the other calls,
                // and it is sent exactly as written.
                dicInput.Add("servicename", "CheckExistCasa");
                dicInput.Add("custidmd5", custIdMd5);

                string json = await this.SendRequestAsync(URL_REGISTER_SERVICE, dicInput, true, true);

                return this.DeserializeObject<ResultEntity>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex, false);
            }
        }

        /// <summary>
        /// Works like CheckExistCasa but also sends citizenid and uses a lower-case service name.
        /// The simulation branch is the same, with a one-second wait and Result true.
        /// </summary>
        public async Task<ResultEntity> CheckExistCasaForgot(string custIdMd5, string citizenid)
        {
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);

                return new ResultEntity { Result = true };
            }
            try
            {
                IDictionary<string, string> dicInput = new Dictionary<string, string>();
                dicInput.Add("servicename", "checkexistcasaforgot");
                dicInput.Add("custidmd5", custIdMd5);
                dicInput.Add("citizenid", citizenid);

                string json = await this.SendRequestAsync(URL_REGISTER_SERVICE, dicInput, true, true);

                return this.DeserializeObject<ResultEntity>(json);
            }
            catch (Exception ex)
            {
                return await this.CreateResultFromException<ResultEntity>(ex, false);
            }
        }
        #endregion
    }
}
