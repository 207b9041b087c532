/*
 * Holds one asset-class row that compares a portfolio with a model: an icon, names, a fund code
 * and decimal values. Nothing is derived, so BuySellValue is not computed here from MyportValue
 * and ModelValue.
 */
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    public class MyPortRecommendEntity
    {
        public ImageSource AssetClassImage { get; set; }
        public string AssetClassName { get; set; }
        public decimal MyportValue { get; set; }
        public decimal ModelValue { get; set; }
        public decimal BuySellValue { get; set; }
        public string AssetClassType { get; set; }
        public string FundCode { get; set; }
        public decimal MyPortAssetClassValue { get; set; }
		public decimal ModelAssetClassValue { get; set; }
   
    }
}
