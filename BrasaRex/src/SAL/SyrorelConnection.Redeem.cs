/*
 * Wraps the reward-redemption calls: cash redemption, listing rewards by category or sub-code, and
 * redeeming a reward. Each method works in one of two ways. When PrinoMex.Current.Mode is exactly
 * "sim", it waits one second and returns a canned object. Otherwise it builds a form dictionary
 * whose "servicename" entry picks the operation, sends it to URL_REDEEM_SERVICE through
 * SendRequestAsync and deserializes the reply. Exceptions raised inside the try are caught, and
 * the method returns whatever CreateResultFromException builds for the expected type.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms;
using System.Collections.Generic;

using Xamarin.Essentials;
using BrasaRex.DTO;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {
        /// <summary>
        /// The single endpoint shared by all six methods; they differ only in the "servicename"
        /// value and the extra fields they post.
        /// </summary>
        string URL_REDEEM_SERVICE = "https://redeem.example/cbws/service";



        #region Redeem   //----------------------------------------------------- Redeem

        public async Task<TransactionEntity> PreredeemCash(string accNo,int lovid)
        {

            // Used only to fill the simulated result; the live request sends no amount.
            int mAmount = 200;



            // The comparison is exact and case-sensitive, so any other mode value, including null,
            // takes the live path below.
            if (PrinoMex.Current.Mode == "sim")
            {
                // Simulates network latency so callers see an awaited delay even without a server.
                await Task.Delay(1000);
                // The canned result is marked TransactionState.PreTran, unlike the one from
                // RedeemCash, which leaves TranState unset.
                var result = new TransactionEntity
                {
                    TranDateTime = DateTime.Now,
                    ToAccNameEN = "Savings",
                    ToAccNameTH = "Savings",
                    ToAccNo = "0123456789",
                    Amount = mAmount,
                    PointUsed = 2000,
                    PointTotal = 1000000,
                    RefNo = "A123456789",
                    TransactionType = TransactionType.RedeemCash     ,TranState =TransactionState.PreTran
                };
                return result;
            }

            try
            {

                var data = new Dictionary<string, string>();
                data.Add("servicename", "preredeemcash");

                data.Add("accno", accNo);
                data.Add("lovid", lovid.ToString());
               
                var value = await SendRequestAsync(URL_REDEEM_SERVICE, data, true, true);
                return DeserializeObject<TransactionEntity>(value);
            }
            catch (Exception ex)
            {
                // The catch hands back a TransactionEntity instead of rethrowing, so callers must
                // inspect the returned object rather than rely on an exception.
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }




        /// <summary>
        /// The live request carries only the service name, with no account or option id, so this
        /// method itself makes no link to a preceding PreredeemCash call.
        /// </summary>
        public async Task<TransactionEntity> RedeemCash()
        {

            int mAmount = 200;
         

           

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var result = new TransactionEntity
                {
                    TranDateTime = DateTime.Now,
                    ToAccNameEN = "Savings",
                    ToAccNameTH = "Savings",
                    ToAccNo = "0123456789",
                    Amount = mAmount,
                    PointUsed = 2000,
                    PointTotal = 1000000,
                    RefNo = "A123456789",
                    TransactionType = TransactionType.RedeemCash
                };
                return result;
            }

            try
            {

                var data = new Dictionary<string, string>();
                data.Add("servicename", "redeemcash");
                // Called with the same URL and flag arguments as every other method here.
                var value = await SendRequestAsync(URL_REDEEM_SERVICE, data, true, true);
                return DeserializeObject<TransactionEntity>(value);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<TransactionEntity>(ex);
            }
        }

        public async Task<RedeemRewardList> ListRewardByCategory(int categoryid)
        {

            // The simulated list is built without regard to categoryid.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var result = new RedeemRewardList
                {
                    Reward = new List<RedeemRewardEntity>()  ,
                   
                };

                var sub = new RedeemRewardEntity
                        {
                            RewardName = "KFC Gift Voucher 100 Baht",
                            RewardPoint=2000,
                            RewardPicPath="",
                            RewardSubCode="gift"
                        };
                // The same instance is added five times, so the list holds five references to one
                // object, and changing one entry changes all five.
                result.Reward.Add(sub);
                result.Reward.Add(sub);
                result.Reward.Add(sub);
                result.Reward.Add(sub);
                result.Reward.Add(sub);
                

                return result;
            }
            try
            {
                var data = new Dictionary<string, string>();
                data.Add("servicename", "listrewardbycategory");
                // The "00" format pads to at least two digits, so 5 becomes "05", while 12 stays
                // "12", 123 stays "123" and -3 becomes "-03".
                data.Add("categoryid",categoryid.ToString("00"));

                var value = await SendRequestAsync(URL_REDEEM_SERVICE, data, true, true);
                return DeserializeObject<RedeemRewardList>(value);
            }
            catch (Exception ex)
            {
                // On failure the caller gets whatever CreateResultFromException produces for a
                // RedeemRewardList, not an exception.
                return await CreateResultFromException<RedeemRewardList>(ex);
            }



        }

        //Reward SubCode===>donation,gift
        public async Task<RedeemRewardList> ListRewardByRewardSubCode(string RewardSubCode)
        {

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                var result1 = new RedeemRewardList();
                result1.Reward = new List<RedeemRewardEntity>();
                // Only the exact strings "gift" and "donation" add items. Any other code,
                // including null, returns a list that exists but is empty.
                if (RewardSubCode == "gift")
                {
                   
                    result1.Reward.Add(new RedeemRewardEntity
                        {
                            RewardName = "KFC Gift Voucher 100 Baht",
                            RewardPicPath = "",
                            RewardPoint = 1440
                        }
                    );
                    result1.Reward.Add(new RedeemRewardEntity
                        {
                            RewardName = "McDonald's Gift Voucher 200 Baht",
                            RewardPicPath = "",
                            RewardPoint = 2880
                        }
                    );
                    result1.Reward.Add(new RedeemRewardEntity
                        {
                            RewardName = "Subway Gift Voucher 200 Baht",
                            RewardPicPath = "",
                            RewardPoint = 1060
                        }
                    );


                }
                else if (RewardSubCode == "donation")
                { 
                   
                    result1.Reward.Add(new RedeemRewardEntity
                        {
                            RewardName = "Unicef Protect Children's Right 50 Baht",
                            RewardPicPath = "",
                            RewardPoint = 1440
                        }
                    );
                    result1.Reward.Add(new RedeemRewardEntity
                        {
                            RewardName = "Thailand RedCross Society 100 Baht",
                            RewardPicPath = "",
                            RewardPoint = 2880
                        }
                    );
                    result1.Reward.Add(new RedeemRewardEntity
                        {
                            RewardName = "Dalviro Children Foundation 200 Baht",
                            RewardPicPath = "",
                            RewardPoint = 1060
                        }
                    );
                }

                return result1;
            }

            try
            {
                var data = new Dictionary<string, string>();
                data.Add("servicename", "listrewardbyrewardsubcode");
                // The sub-code is passed through unchanged, without trimming or lower-casing.
                data.Add("rewardsubcode", RewardSubCode);

                var value = await SendRequestAsync(URL_REDEEM_SERVICE, data, true, true);
                return DeserializeObject<RedeemRewardList>(value);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RedeemRewardList>(ex);
            }



        }


        public async Task<RedeemRewardEntity> PreredeemReward(string rewardRefCode ,string amount)
        {

            // Only the simulated result uses this value.
            int mPointTotal = 12345678;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // These conversions sit outside the try, so in sim mode a non-integer amount such
                // as "12.5" throws from Convert.ToInt32 straight to the caller. A null amount
                // converts to 0.
                var result = new RedeemRewardEntity
                {
                    TranDateTime = DateTime.Now,
                    TransactionType = TransactionType.RedeemGift,
                    Amount = Convert.ToDecimal(amount),
                    PointUsed = Convert.ToInt32(amount) * 220,
                    PointTotal = mPointTotal,
                    TranState = 1,
                    UserReceive = "Sample Receiver",
                    Address = "1 Example Road Sample City 10000",
                    RefNo = "A1234567890",
                    RewardName = "KFC Gift Voucher 100 Baht",
                };
                return result;
            }

            try
            {

                var data = new Dictionary<string, string>();
                data.Add("servicename", "preredeemreward");
                data.Add("rewardrefcode", rewardRefCode);

                // Round-tripping through int normalizes the text ("0100" is sent as "100"). A
                // value that is not an integer, or that overflows Int32, throws here inside the
                // try and ends in CreateResultFromException.
                data.Add("amount", Convert.ToInt32(amount).ToString());
                var value = await SendRequestAsync(URL_REDEEM_SERVICE, data, true, true);
                return DeserializeObject<RedeemRewardEntity>(value);
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<RedeemRewardEntity>(ex);
            }
        }

        /// <summary>
        /// The live request sends only the recipient name and address, with no reward code or
        /// amount, so this method relies on nothing from PreredeemReward.
        /// </summary>
        public async Task<RedeemRewardEntity> RedeemReward(string accountName, string address)
        {

            int mAmount = 100;
            // Matches 100 units at PreredeemReward's simulated rate of 220 points per unit.
            int mPointUsed = 22000;
            int mPointTotal = 12345678;

            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                // The simulation echoes the caller's accountName and address back as UserReceive
                // and Address, so the confirmation can be displayed.
                var result = new RedeemRewardEntity
                {
                    TranDateTime = DateTime.Now,
                    TransactionType = TransactionType.RedeemGift,
                    Amount = mAmount,
                    PointUsed = mPointUsed,
                    PointTotal = mPointTotal,
                    TranState = 1,
                    UserReceive = accountName,
                    Address = address,
                    RefNo = "A1234567890",
                    RewardName = "KFC Gift Voucher 100 Baht",
                };
                return result;
            }

            try
            {

                var data = new Dictionary<string, string>();
                data.Add("servicename", "redeemreward");
                // Both values are added as given. Dictionary accepts null values, so a null name
                // or address still reaches SendRequestAsync.
                data.Add("accountname", accountName);

                data.Add("address", address);
                var value = await SendRequestAsync(URL_REDEEM_SERVICE, data, true, true);
                return DeserializeObject<RedeemRewardEntity>(value);
            }
            catch (Exception ex)
            {
                // As in the other methods, failures come back as a constructed RedeemRewardEntity
                // rather than being thrown.
                return await CreateResultFromException<RedeemRewardEntity>(ex);
            }
        }

        #endregion



    }
}
