/*
 * Holds the display data for one row in a favourites list: up to three text lines, each with its
 * own visibility, style, colour and height, plus the source item, image and account number. The
 * constructor takes its default colours and styles from Application.Current.Resources, so those
 * keys must exist when a row is built. FavoriteFlow then decides the separator colour and whether
 * a local image name is produced.
 */
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Services;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Favorite
{
    public class TransactionFavoriteList
    {
        public TransactionFavoriteList()
        {
            // By default the first two lines are shown and the third is hidden; callers fill
            // FavoriteLine_1 to FavoriteLine_3 and may override these settings.
            IsShowLine_1 = true;
            IsShowLine_2 = true;
            IsShowLine_3 = false;
            FavoriteLineColor_1 = (Color)Application.Current.Resources["BrownishGrayColor"];
            FavoriteLineColor_2 = (Color)Application.Current.Resources["BlackColor"];
            FavoriteLineColor_3 = (Color)Application.Current.Resources["BrownishGrayColor"];
            StyleLine_1 = (Style)Application.Current.Resources["Style-Label-SubBody"];
            StyleLine_2 = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
            StyleLine_3 = (Style)Application.Current.Resources["Style-Label-SubBody"];
        }
        public int FavoriteID { get; set; }
        public FavoriteFlow FavoriteFlow { get; set; }
        public Boolean IsPromptPay { get; set; }

        public bool IsFavoriteTransfer
        {
            get
            {
                if (FavoriteFlow == Common.FavoriteFlow.Transfer)
                    return true;
                return false;
            }
        }
        public bool IsFavoriteBillPayment
        {
            get
            {
                if (FavoriteFlow == Common.FavoriteFlow.Billpay)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Bill payment rows get WhiteFiveColor; transfer rows and any other flow get
        /// WhiteFourColor.
        /// </summary>
        public Color SeparatorColorLine
        {
            get
            {
                if (IsFavoriteTransfer)
                {
                    return (Color)Application.Current.Resources["WhiteFourColor"];
                }
                else if (IsFavoriteBillPayment)
                {
                    return (Color)Application.Current.Resources["WhiteFiveColor"];
                }
                return (Color)Application.Current.Resources["WhiteFourColor"];
            }
        }
        public bool IsShowLine_1 { get; set; }
        public bool IsShowLine_2 { get; set; }
        public bool IsShowLine_3 { get; set; }

        public Style StyleLine_1 { get; set; }
        public Style StyleLine_2 { get; set; }
        public Style StyleLine_3 { get; set; }

        public Color FavoriteLineColor_1 { get; set; }
        public Color FavoriteLineColor_2 { get; set; }
        public Color FavoriteLineColor_3 { get; set; }
        public String FavoriteLine_1 { get; set; }
        public String FavoriteLine_2 { get; set; }
        public String FavoriteLine_3 { get; set; }
        public double HeightLine_1 { get; set; }
        public double HeightLine_2 { get; set; }
        public double HeightLine_3 { get; set; }
        /// <summary>
        /// Holds the source object behind the row; nothing in this class reads it.
        /// </summary>
        public Object Item { get; set; }
        public ImageSource ImageFavorite { get; set; }
        public String ToAccno { get; set; }
        /// <summary>
        /// Only transfer favourites get an image name, built from FavoriteID; every other flow
        /// returns an empty string.
        /// </summary>
        public String LocalFilePath
        {
            get
            {
                if (IsFavoriteTransfer)
                {
                    return AccountUtils.GetImageNameFavoriteTransfer(FavoriteID.ToString());
                }
                return "";
            }
        }
    }
}
