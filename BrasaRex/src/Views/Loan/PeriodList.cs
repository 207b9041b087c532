/*
 * Holds a period's display name paired with its integer index.
 */
namespace BrasaRex.Views.Loan
{
    public class PeriodList
    {
        public string PeriodName { get; set; }
        public int PeriodIndex { get; set; }
    }
}
