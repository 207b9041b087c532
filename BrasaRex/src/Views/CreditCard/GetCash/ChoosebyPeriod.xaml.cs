/*
 * Plain data holder pairing a period's name and string value with an integer index.
 */
namespace BrasaRex.Views.CreditCard.GetCash
{
    public class ConditionEnttiy
    {
        public string PeriodName { get; set; }
        public int PeriodIndex { get; set; }
        public string PeriodValue { get; set; }
    }
}
