/*
 * Defines redemption history in two forms. HistoryItem and HistoryItemList are in-memory display
 * items with a heading. HistoryRedemption and HistoryRedemptionList are records read by Json.NET,
 * and the list type adds an "items" array to TotalRecords.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using Newtonsoft.Json;

namespace BrasaRex.Views.RENVILIA.Feature.Model
{
    #region HistoryItem


    public class HistoryItem
    {
        public string PrivilegeName { get; set; }
        public string PartnerName { get; set; }
        public DateTime IssueDateTime { get; set; }

        /// <summary>
        /// Formats as a two-digit day, the full month name from the current culture and a
        /// four-digit year, then a bar and 24-hour hours and minutes joined by a dot.
        /// </summary>
        public string IssueDateTimeString => IssueDateTime.ToString("dd MMMM yyyy | HH.mm");

        public bool IsExpired()
        {
            // True when the issue time is at or before now: an item issued one second ago gives a
            // difference of -1 second and counts as expired, while a future issue time does not.
            return (this.IssueDateTime - DateTime.Now).TotalSeconds <= 0;
        }
    }

    public class HistoryItemList : List<HistoryItem>
    {
        public string Heading { get; set; }
        /// <summary>
        /// Returns this same list instance, so its items can be reached through a named property
        /// beside Heading.
        /// </summary>
        public List<HistoryItem> HistoryItems => this;
    }
    #endregion

    public class HistoryRedemption:  BaseEntity
    {
        [JsonProperty("created_date")]
        public DateTime HistoryCreatedDate;

        [JsonProperty ("tier")]
        public string Tier;

        [JsonProperty("promotion_partner")]
        public string PromotionPartner;

        [JsonProperty("promotion_code")]
        public string PromotionCode;

        [JsonProperty("nationality")]
        public string Nationality;

        [JsonProperty("address")]
        public string Address;

        [JsonProperty("promotion_detail")]
        public string PromotionDetail;

        [JsonProperty("redeem_description")]
        public string RedeemDescription {get; set;}
    }

    public class HistoryRedemptionList : TotalRecords
    {
        [JsonProperty("items")]
        public List<HistoryRedemption> HistoryRedemptions { get; set; }
    }
}
