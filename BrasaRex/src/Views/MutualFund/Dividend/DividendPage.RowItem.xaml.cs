/*
 * Plain data holder for one dividend row: fund code, name, an optional amount, and the
 * RSPDividendEntity it came from.
 */
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.ViewModels.MutualFund.Dividend;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund.Dividend
{
    public class DividendRowItem
    {
        public string FundCode { get; set; }
        public string FundName { get; set; }
        public decimal? Amount { get; set; }
        public RSPDividendEntity Entity { get; set; }
    }
}
