/*
 * Carries partner and biller data for a verification screen, along with its status. The Display
 * properties pick Thai or English text by reading PrinoMex.Current.Language on every get. The
 * result therefore follows the language at the time the property is read, not at construction.
 */
using System;
using System.Net.Mime;
using BrasaRex.SAL;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.D4V;

namespace BrasaRex.DTO.D4V
{
    public class D4VEntity : BaseEntity
    {
        #region << Request >>
        public string PartnerImageUrl { get; set; }
        public string callBackAppPartner { get; set; }
        public string BillerNameEng { get; set; }
        public string BillerNameThai { get; set; }
        public string BtnBillerThai { get; set; }
        public string BtnBillerEng { get; set; }
        public D4VStatus VerifyStatus { get; set; }
        #endregion
        public D4VEntity()
        {
        }
        public string BillerNameDisplay
        {
            get
            {
                #region << Translate >>
                // The comparison is exact and case-sensitive. Only "th" gives the Thai text, so
                // any other value, such as "TH" or "en", gives the English text.
                if (PrinoMex.Current.Language == "th")
                {
                    return BillerNameThai;
                }
                else
                {
                    return BillerNameEng;
                }
                #endregion

            }
        }

        public string BtnBillerDisplay
        {
            get
            {
                #region << Translate >>
                // Same rule as BillerNameDisplay, applied to the button text.
                if (PrinoMex.Current.Language == "th")
                {
                    return BtnBillerThai;
                }
                else
                {
                    return BtnBillerEng;
                }
                #endregion
            }
        }
        /// <summary>
        /// Returns the URL text after parsing it with Uri. An empty or blank URL, or a string the
        /// Uri constructor rejects, yields an empty string instead of an exception.
        /// </summary>
        public string PartnerImage
        {
            get
            {
                string _partnerImage = "";
                try
                {
                    if (!PartnerImageUrl.IsNullOrEmptyOrWhiteSpace())
                    {
                        Uri uri = new Uri(PartnerImageUrl);
                        _partnerImage = uri.ToString();
                    }

                }
                catch (Exception)
                {
                }
                return _partnerImage;
            }
        }


    };
}
