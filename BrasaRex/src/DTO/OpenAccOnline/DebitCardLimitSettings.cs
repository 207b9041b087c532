/*
 * Card number, current and maximum withdrawal and spending limits, a limit change and an account
 * ID, held as public fields rather than properties.
 */
namespace BrasaRex.DTO.OpenAccOnline
{
    public class DebitCardLimitSettings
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
