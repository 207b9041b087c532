/*
 * Groups fund records under an asset company and group name, with expand, show and asset flags and
 * an image for the expand state.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using BrasaRex.Services;


namespace BrasaRex.DTO
{
    public class MutualFundGroupName : ObservableCollection<MutualFundInfoEntity>
    {
        public string AssetCompanyName { get; set; }
        public string FundGroupName { get; set; }
        public ImageSource UriImageSource { get; set; }
        /// <summary>
        /// Computed on every read by calling MutualFundUtils.GetAssetCompImage with "iconDefault";
        /// nothing is cached, so each read asks for the image again.
        /// </summary>
        public ImageSource UriImageSourceDefault
        {
            get
            {
                return MutualFundUtils.GetAssetCompImage("iconDefault");
            }
        }
        public bool IsExpand { get; set; }
        public bool IsAsset { get; set; }
        public bool IsShow { get; set; }
        public ImageSource StateExpand { get; set; }

        public string AssetCompanyNameEN { get; set; }
        public string AssetCompanyNameTH { get; set; }
    }




}
