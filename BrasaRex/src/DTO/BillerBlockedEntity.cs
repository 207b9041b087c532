/*
 * Holds one blocked biller's proxy, Thai and other-language names, dates, channel, reason and
 * flags, and picks a display name by the current app language.
 */
using BrasaRex.SAL;
using System;
using BrasaRex.Views.DigitalLending;

namespace BrasaRex.DTO
{
    public class BillerBlockedEntity : BaseEntity
    {
        public string BlockedProxy { get; set; }
        public string BlockedName { get; set; }
        public string BlockedNameTh { get; set; }
        public DateTime? BlockedDate { get; set; }
        public string Channel { get; set; }
        public string Reason { get; set; }
        public bool IsPayAlert { get; set; }
        public bool IsBillAlert { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public bool IsBlock { get; set; }

        public string BlockedNameDisplay
        {
            get
            {
                // Exact, case-sensitive "th" check; no fallback applies, so an empty Thai name is
                // returned as it is.
                if (PrinoMex.Current.Language == "th")
                {
                    return BlockedNameTh;
                }
                return BlockedName;
            }
        }
    }
}
