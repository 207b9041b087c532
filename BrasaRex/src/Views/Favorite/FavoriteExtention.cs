/*
 * Chooses the embedded image shown for a favorite: a bank logo built from a bank code, a PromptPay
 * image, or a default transfer or bill image. ExistBankCode tests a code against a fixed list of
 * fifteen codes, while GetImageFromBankCode does no such check and builds a resource name from any
 * string. The methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using BrasaRex.Resource;
using System.Net.Http;
using Xamarin.Forms.Xaml;
using System.Net.Http.Headers;
using BrasaRex.Models.ModelsJson;
using BrasaRex.Services;
using BrasaRex.Models.Requests;
using BrasaRex.Models.DataContracts;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.components.Models;
using BrasaRex.SAL;
using System.Transactions;
using BrasaRex.Views.Payment;

namespace BrasaRex.Views.Favorite
{
    public static class FavoriteExtention
    {
        public static bool ExistBankCode(string bankCode)
        {
            bool value = false;
            // Matching is an exact string comparison, so leading zeros matter: "011" is found,
            // "11" is not, and null gives false.
            List<string> arrChecker = new string[]
            {
                                "002",
                                "004",
                                "006",
                                "011",
                                "014",
                                "020",
                                "022",
                                "024",
                                "025",
                                "030",
                                "065",
                                "067",
                                "069",
                                "070",
                                "073"
            }.ToList();

            try
            {

                value = arrChecker.Contains(bankCode);
            }
            catch
            {
                value = false;
            }
            return value;
        }

        public static ImageSource GetImageFromBankCode(this string bankCode)
        {
            // Code 011 gets bank_011_New.png while PrinoMex.Current.isTTB is true; every other
            // code maps to bank_<code>.png, so "014" gives BrasaRex.Images.Bank.bank_014.png.
            if (bankCode == "011" && PrinoMex.Current.isTTB)
            {
                return ImageSource.FromResource("BrasaRex.Images.Bank.bank_" + bankCode + "_New.png");
            }
            return ImageSource.FromResource("BrasaRex.Images.Bank.bank_" + bankCode + ".png");
        }
        public static ImageSource DefaultImage_FavoriteTransfer(bool isPromptPay = false, int cid_Or_MOB = 0, string accno = null, int mode = 0, string favID = null)
        {
            if (isPromptPay)
            {
                // With an account number, the choice passes to AccountUtils.GetImagePromptPay
                // along with mode and favID; without one, cid_Or_MOB equal to 1 picks the mobile
                // default and any other value the ID default.
                if (!accno.IsNullOrEmpty())
                {
                    return AccountUtils.GetImagePromptPay(accno, mode, false, false,favID);
                }
                else
                {
                    if (cid_Or_MOB == 1)
                        return ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_MOB.png");
                    else
                        return ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_PromptPay_CID.png");
                }
            }
            else
            {
                // Only an account number of exactly 15 characters selects the e-wallet image; any
                // other length gets the default transfer image.
                if (accno.GetValueOrDefault("").Length == 15)
                    return ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_ewallet.png");
                else
                    return ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Transfer.png");
            }

        }

        /// <summary>
        /// Bill favorites have one fixed default image that takes no inputs.
        /// </summary>
        public static ImageSource DefaultImage_FavoriteBillPayment()
        {
            return ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png");
        }

    }
}
