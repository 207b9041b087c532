/*
 * Carries one notification message with paired TH/EN text, icon, image and action fields, and
 * exposes helpers that choose text by PrinoMex.Current.Language. GetSubject and GetDetail try the
 * current language first and hand the other language's trimmed text to GetValueOrDefault as the
 * default; IconUrlForCurrentLanguage chooses without any such default. IsFirstRow, IsLastRow and
 * the numbered icon and text pairs are plain settable values with no logic here.
 */
using BrasaRex.SAL;
using System;

namespace BrasaRex.DTO
{
    public class NotificationMessageEntity : BaseEntity
    {
        public int NotificationID { get; set; }
        public string CustID { get; set; }
        public string DetailTH { get; set; }
        public string DetailEN { get; set; }
        public string SubjectTH { get; set; }
        public string SubjectEN { get; set; }
        public int? MenuID { get; set; }
        public string LinkURL { get; set; }
        public bool? IsRead { get; set; }
        public int? NotificationType { get; set; }
        public string IconUrl { get; set; }
        public string IconUrlEN { get; set; }
        public string PageDetailTH { get; set; }
        public string PageDetailEN { get; set; }
        public int? ActionType1 { get; set; }
        public int? ActionType2 { get; set; }
        public string ActionDetail1 { get; set; }
        public string ActionDetail2 { get; set; }
        public string LargeImagePathTH { get; set; }
        public string LargeImagePathEN { get; set; }
        public ListItemType ItemType { get; set; }
        public string TokenId { get; set; }
        public string EPayAuthenType { get; set; }
        public string EPayQrRefKey { get; set; }
        public string ReservedData { get; set; }
        public bool FlagEmail { get; set; }


        /// <summary>
        /// For Language "th" the TH subject is tried first; any other value, including null, tries
        /// SubjectEN first. Each side passes through GetValueOrDefault("") before Trim, and the
        /// trimmed other-language text is the default of the outer GetValueOrDefault.
        /// </summary>
        public string GetSubject()
        {
            if (PrinoMex.Current.Language != "th") {
                return SubjectEN.GetValueOrDefault("").Trim().GetValueOrDefault(SubjectTH.GetValueOrDefault("").Trim());
            } else {
                return SubjectTH.GetValueOrDefault("").Trim().GetValueOrDefault(SubjectEN.GetValueOrDefault("").Trim());
            }
        }

        /// <summary>
        /// Mirrors GetSubject exactly on the Detail fields, so a change to one selection rule
        /// should be made to both.
        /// </summary>
        public string GetDetail()
        {
            if (PrinoMex.Current.Language != "th") {
                return DetailEN.GetValueOrDefault("").Trim().GetValueOrDefault(DetailTH.GetValueOrDefault("").Trim());
            } else {
                return DetailTH.GetValueOrDefault("").Trim().GetValueOrDefault(DetailEN.GetValueOrDefault("").Trim());
            }
        }

        /// <summary>
        /// Trimming first means a URL of only spaces, such as "   ", counts as no link and returns
        /// false.
        /// </summary>
        public bool HasLinkRedirect()
        {
            return !string.IsNullOrEmpty(LinkURL.GetValueOrDefault("").Trim());
        }

        /// <summary>
        /// Non-"th" languages get IconUrlEN and "th" gets IconUrl; unlike GetSubject there is no
        /// fallback, so a null IconUrlEN yields null for English.
        /// </summary>
        public string IconUrlForCurrentLanguage {
            get { return (SAL.PrinoMex.Current.Language != "th" ? IconUrlEN : this.IconUrl); }
        }


        public bool IsFirstRow { get; set; }

        public bool IsLastRow { get; set; }

        public string IconName1 { get; set; }
        public string TxtTH1 { get; set; }
        public string TxtEN1 { get; set; }

        public string IconName2 { get; set; }
        public string TxtTH2 { get; set; }
        public string TxtEN2 { get; set; }


    }
}
