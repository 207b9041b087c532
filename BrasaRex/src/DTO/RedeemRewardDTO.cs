/*
 * Carries a reward and a redemption transaction in one entity. Catalog fields such as name, points
 * and picture path sit beside transaction fields such as session key, date, amount, points used
 * and delivery details.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class RedeemRewardEntity : BaseEntity
    {
        public string RewardSubCode { get; set; }
        public string RewardName { get; set; }
        public string RewardNameEng { get; set; }
        public int? RewardValued { get; set; }
        public int? RewardPoint { get; set; }
        public string RewardPicPath { get; set; }
        public string RewardCategory { get; set; }
        public string RewardOrder { get; set; }
        public string RewardRefCode { get; set; }
        public string SessionKey { get; set; }
        public DateTime? TranDateTime { get; set; }
        public TransactionType TransactionType { get; set; }
        public decimal? Amount { get; set; }
        public decimal? Point { get; set; }
        public decimal? PointUsed { get; set; }
        public decimal? PointTotal { get; set; }
        public int? TranState { get; set; }
        public string UserReceive { get; set; }
        public string Address { get; set; }
        public string RefNo { get; set; }
    }

    public class RedeemRewardList : TotalRecords
    {
        /// <summary>
        /// No constructor creates this list, unlike RedeemProductList, so Reward is null until
        /// assigned.
        /// </summary>
        public List<RedeemRewardEntity> Reward { get; set; }

    }
}
