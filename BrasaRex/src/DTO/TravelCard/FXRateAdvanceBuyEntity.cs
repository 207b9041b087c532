/*
 * BaseEntity subclass for one advance-buy entry. It holds the card, account, currency, amount,
 * rate, auto-buy and delete flags and a status, alongside Xamarin.Forms LayoutOptions and
 * Thickness values. No property carries JsonProperty, so any JSON keys must match the C# names.
 * BuyRateText is stored separately from BuyRate, and neither is derived from the other.
 */
using Xamarin.Forms;

namespace BrasaRex.DTO.TravelCard
{
    public class FXRateAdvanceBuyEntity : BaseEntity
    {
        public int AdvanceFxId { get; set; }
        public string CustId { get; set; }
        public string CardNumber { get; set; }
        public string CasaAccount { get; set; }
        public string CasaAccountMark { get; set; }
        public string Ccy { get; set; }
        public decimal BuyAmount { get; set; }
        public decimal BuyRate { get; set; }
        public string BuyRateText { get; set; }
        public bool IsAutoBuy { get; set; }
        public bool IsDel { get; set; }
        public AdvanceBuyStatus Status { get; set; }
        public string FlagImgPath { get; set; }
        public string AccNickName { get; set; }

        public LayoutOptions LayoutOptions { get; set; }
        public Thickness Thickness { get; set; }
    }
}
