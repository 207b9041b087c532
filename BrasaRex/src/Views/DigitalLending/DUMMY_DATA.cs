/*
 * Builds embedded-resource image sources for account screens from an account type code and, for
 * credit cards, a card code name. The two string lists hold account type codes and card code
 * names. GetAccountImage picks a small or big icon, and GetBlurredAccountImage picks a background.
 * Both methods splice these strings into resource names under "BrasaRex.Images.Account" and check
 * PrinoMex.Current.IsKSE to choose between the KSE and default files.
 */
using Newtonsoft.Json;
using BrasaRex.LIB;
using BrasaRex.Models;
using BrasaRex.DTO;
using Rg.Plugins.Popup.Pages;
using BrasaRex.SAL;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending
{
    public static class DUMMY_DATA
    {
        /// <summary>
        /// Account type codes of the kind the methods below compare against, such as "creditcard"
        /// and "autoloan".
        /// </summary>
        public static string[] AccountTypeCodeList =
        {
            "savings",
            "current",
            "fixed",
            "mutualfund",
            "securities",
            "creditcard",
            "personalloan",
            "homeloan",
            "autoloan"
        };

        /// <summary>
        /// Card code names. Some entries repeat, such as "the1_kfc" twice and "central_the1_redz"
        /// three times, so the entry count is larger than the number of distinct names.
        /// </summary>
        public static string[] CreditCardCodeNameList =
        {
            "homepro_visa",
            "homepro_visa_platinum",
            "doctor_visa",
            "kse_visa_platinum",
            "manchester_visa",
            "kse_visa_signature",
            "dalviro_visa_signature",
            "tesco_visa_platinum",
            "tesco_visa_gold",
            "aia_visa_platinum",
            "central_the1_redz",
            "aia_visa",
            "dalviro_visa",
            "dalviro_mastercard",
            "dalviro_mastercard_platinum",
            "dalviro_visa",
            "dalviro_visa_platinum",
            "dalviro_lady_mastercard_titanium",
            "tesco_visa",
            "tesco_premier",
            "central_the1_luxe",
            "central_the1_redz",
            "central_the1_redz",
            "central",
            "central_the1_black",
            "central_the1_the_black",
            "simple_visa",
            "firstchoice",
            "firstchoice_visa",
            "firstchoice_visa_gold",
            "firstchoice_visa_platinum",
            "the1_kfc",
            "default",
            "the1_kfc",
            "corporate_mastercard",
            "dalviro_jcb_platinum"
        };

        /// <summary>
        /// Example: isSmall true, "savings", non-KSE gives
        /// "BrasaRex.Images.Account.acc_small_savings.png"; credit cards give "card_small_" plus
        /// the card code name.
        /// </summary>
        public static ImageSource GetAccountImage(bool isSmall, string accountTypeCode, string creditCardCodeName)
        {
            // In KSE mode, icons other than credit cards use the "kse" prefix instead of "acc".
            string imagePathPrefix = PrinoMex.Current.IsKSE ? "kse" : "acc";
            // Auto loans keep the "acc" prefix even in KSE mode, so a small "autoloan" icon is
            // always acc_small_autoloan.png.
            if (accountTypeCode == "autoloan")
            {
                imagePathPrefix = "acc";
            }

            var imageSuffix = isSmall ? "_small_" : "_big_";
            // Credit cards ignore the prefix and the account type code. The card code name fills
            // the name instead, so a big "doctor_visa" gives card_big_doctor_visa.png.
            if (accountTypeCode == "creditcard")
            {
                return ImageSource.FromResource($"BrasaRex.Images.Account.card{imageSuffix}{creditCardCodeName}.png");
            }
            else
            {
                return ImageSource.FromResource($"BrasaRex.Images.Account.{imagePathPrefix}{imageSuffix}{accountTypeCode}.png");
            }
        }


        /// <summary>
        /// Checks cases in a fixed order: a credit card background by card name, then a local cover
        /// image if one exists, then the auto loan background, then the default detail background
        /// (KSE variant when IsKSE). A credit card therefore takes precedence over a cover image.
        /// </summary>
        public static ImageSource GetBlurredAccountImage(string accountTypeCode, string creditCardCodeName)
        {

            var hasImageCover = CoverImageUtils.HasImageCover;

            if (accountTypeCode == "creditcard")
            {
                return ImageSource.FromResource($"BrasaRex.Images.Account.card_bg_{creditCardCodeName}.jpg");
            }
            else if (hasImageCover)
            {
                return CoverImageUtils.GetImageCoverLocal;
            }
            else if (accountTypeCode == "autoloan")
            {
                return ImageSource.FromResource("BrasaRex.Images.Account.autoloan_bg_accounts.png");
            }
            else
            {
                return ImageSource.FromResource(PrinoMex.Current.IsKSE ? "BrasaRex.Images.Account.detail_bg_accounts_kse.jpg" : "BrasaRex.Images.Account.detail_bg_accounts.jpg");
            }
        }
    }
}
