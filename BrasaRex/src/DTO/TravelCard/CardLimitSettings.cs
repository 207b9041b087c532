/*
 * Plain holder of public fields: current withdrawal and spending limits, their maximums, a limit
 * change and an account id, with no logic.
 */
namespace BrasaRex.DTO.TravelCard
{
    public class CardLimitSettings
    {
        public string CardNumber;
        public decimal Withdrawal;
        public decimal Spending;
        public decimal MaxWithdrawal;
        public decimal MaxSpending;
        public decimal LimitChange;
        public int AccID;
    }
}
