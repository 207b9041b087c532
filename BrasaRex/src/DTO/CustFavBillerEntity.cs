/*
 * Record of one favourite biller for a customer, with names in several languages, up to five
 * references, category names and optional PromptPay data. GetBillerName and GetCategoryName pick
 * display text by language and pass the result through ExtentionStaticClass helpers. Both wrap
 * their work in try and catch and swallow any exception, returning whatever value they had
 * reached.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class CustFavBillerEntity : BaseEntity
    {
        public int BillerId { get; set; }
        public string CustId { get; set; }
        public string BillerType { get; set; }
        public string BillerCode { get; set; }
        public string BillerName { get; set; }
        public string BillerNameEN { get; set; }
        public string BillerNameTH { get; set; }
        public string BillerDesc { get; set; }
        public string BillerNickName { get; set; }
        public string Ref1 { get; set; }
        public string Ref2 { get; set; }
        public string Ref3 { get; set; }
        public string Ref4 { get; set; }
        public string Ref5 { get; set; }
        public int? Status { get; set; }
        public DateTime? UPdatedDate { get; set; }
        public int? BRABEDEXBillerId { get; set; }
        public int? Channel { get; set; }
        public ActionType? ActionType { get; set; }
        public BillerEntity BillerInfo { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// SYRORELLogoPath and SyrorelLogoPath differ only in case and are separate properties, so
        /// a value set on one is not seen on the other.
        /// </summary>
        public string SYRORELLogoPath { get; set; }
        public string CategoryNameTH { get; set; }
        public string CategoryNameEN { get; set; }
        public string PromptPayNo { get; set; }
        public string SyrorelLogoPath { get; set; }

        /// <summary>
        /// Starts from BillerNameEN. When both PromptPayNo and BillerName are non-empty, it uses
        /// the text before the first '|', so "Water|123" gives "Water". Only if that result is
        /// empty does the language decide: "en" in any case gives BillerNameEN, anything else gives
        /// BillerNameTH. The result then goes through GetValueOrDefault with BillerName as the
        /// fallback. Example: BillerNameEN "Power", no PromptPayNo, language "th" returns "Power",
        /// because a non-empty English name skips the language check.
        /// </summary>
        public string GetBillerName(string language)
        {
            string billerName = BillerNameEN;
            try
            {
                if (!ExtentionStaticClass.IsNullOrEmpty(PromptPayNo) && !ExtentionStaticClass.IsNullOrEmpty(BillerName))
                {
                    billerName = BillerName.Split('|')[0];
                }

                if (ExtentionStaticClass.IsNullOrEmpty(billerName))
                {
                    if (ExtentionStaticClass.GetValueOrDefault(language, "").Equals("en", StringComparison.OrdinalIgnoreCase))
                    {
                        billerName = BillerNameEN;
                    }
                    else
                    {
                        billerName = BillerNameTH;
                    }
                }
            }
            catch { }
            return ExtentionStaticClass.GetValueOrDefault(billerName, BillerName);
        }

        /// <summary>
        /// The language check picks CategoryNameEN for "en" in any case and CategoryNameTH
        /// otherwise, overwriting the initial English value in both branches; the result goes
        /// through GetValueOrDefault with an empty-string fallback.
        /// </summary>
        public string GetCategoryName(string language)
        {
            string categoryName = CategoryNameEN;
            try
            {
                if (ExtentionStaticClass.GetValueOrDefault(language, "").Equals("en", StringComparison.OrdinalIgnoreCase))
                {
                    categoryName = CategoryNameEN;
                }
                else
                {
                    categoryName = CategoryNameTH;
                }
            }
            catch { }
            return ExtentionStaticClass.GetValueOrDefault(categoryName, "");
        }
    }
}
