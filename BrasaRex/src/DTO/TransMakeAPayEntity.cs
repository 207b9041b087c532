/*
 * Holds the data for a payment screen and turns some of it into display values. The logo path is
 * resolved against a server base address. The biller name and button text are picked by the
 * current language. The shop image URL is normalized. The display getters read the shared
 * SAL.PrinoMex.Current on every call, but the base address is captured once. Any failure while
 * building a URL is swallowed and yields an empty string instead of an exception.
 */
using System;

namespace BrasaRex.DTO
{
    public class TransMakeAPayEntity : BaseEntity
    {
        public string MobileNo { get; set; }
        public bool IsAcceptTC { get; set; }
        public string ShopImageUrl { get; set; }
        public string SyrorelLogoPath { get; set; }
        public string CallBackPartnerUrl { get; set; }

        public string BillerNameEng { get; set; }
        public string BillerNameThai { get; set; }
        public string BtnBillerThai { get; set; }
        public string BtnBillerEng { get; set; }
        /// <summary>
        /// Built once, when the instance is created, by joining ServerUrl and ServicePath with no
        /// separator. Later changes to the connection don't reach this instance.
        /// </summary>
        string full_path = SAL.PrinoMex.Current.Connection.ServerUrl + SAL.PrinoMex.Current.Connection.ServicePath;

        /// <summary>
        /// Example: with full_path "P" and SyrorelLogoPath "~/img/a%20b.png", the tilde is dropped
        /// and %20 becomes a space. That gives P + "/img/a b.png", which then goes through Uri.
        /// </summary>
        public string SyrorelLogoPathDIsplay
        {
            get
            {
                string _syrorelLogoPath = "";
                try
                {
                    if (!SyrorelLogoPath.IsNullOrEmptyOrWhiteSpace())
                    {
                        _syrorelLogoPath = SyrorelLogoPath.StartsWith("~", StringComparison.Ordinal) ? SyrorelLogoPath.Substring(1) : SyrorelLogoPath;
                        // Only %20 is decoded here; any other escape sequence stays as it is.
                        _syrorelLogoPath = _syrorelLogoPath.Replace("%20", " ");
                        _syrorelLogoPath = full_path + _syrorelLogoPath;
                        // The Uri constructor throws if the joined text isn't a valid absolute
                        // URI. The empty catch then leaves the result as "".
                        _syrorelLogoPath = new Uri(_syrorelLogoPath).ToString();

                    }

                }
                catch (Exception)
                {

                }


                return _syrorelLogoPath;
            }
        }

        public string BillerNameDisplay
        {
            get
            {
                // The comparison is exact and case-sensitive, so "TH", null or any other value
                // selects the English name.
                if (SAL.PrinoMex.Current.Language == "th")
                {
                    return BillerNameThai;
                }
                else
                {
                    return BillerNameEng;
                }
            }
        }

        /// <summary>
        /// Uses the same language rule as BillerNameDisplay, here for the button caption.
        /// </summary>
        public string BtnBillerDisplay
        {
            get
            {
                if (SAL.PrinoMex.Current.Language == "th")
                {
                    return BtnBillerThai;
                }
                else
                {
                    return BtnBillerEng;
                }
            }
        }

        /// <summary>
        /// Returns "" when ShopImageUrl is null or blank, or when it can't be parsed as an absolute
        /// URI.
        /// </summary>
        public string ShopImage
        {
            get
            {
                string _shopImage = "";
                try
                {
                    if (!ShopImageUrl.IsNullOrEmptyOrWhiteSpace())
                    {
                        _shopImage = new Uri(ShopImageUrl).ToString();
                    }

                }
                catch (Exception)
                {

                }


                return _shopImage;
            }
        }
    }
}
