/*
 * Display categories numbered 1 to 12, from Buy_Sell to Fast_Fund; the four fee kinds hold 6 to 9,
 * and 0 is unnamed.
 */
namespace BrasaRex.DTO.TravelCard
{
	public enum TransactionDisplayType
    {
        Buy_Sell = 1,
        Spending_Withdrawal,
        Both,
        Credit_Adjustment,
        Debit_Adjustment,
        Withdrawal_Fee,
        Sell_Fee,
        Credit_Adjustment_Fee,
        Debit_Adjustment_Fee,
        ECommerce,
        Refund,
        Fast_Fund
    }
}
