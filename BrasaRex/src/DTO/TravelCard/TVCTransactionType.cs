/*
 * Travel card transaction codes fixed at 1 to 5, from Apply to TransferOut.
 */
namespace BrasaRex.DTO.TravelCard
{
	public enum TVCTransactionType
	{
        Apply = 1,
        Buy = 2,
        Sell = 3,
        TopUp = 4,
        TransferOut = 5
    }
}
