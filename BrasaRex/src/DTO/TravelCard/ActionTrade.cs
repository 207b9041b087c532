/*
 * Trade direction with BUY at 1 and SELL at 2; 0 is unnamed.
 */
namespace BrasaRex.DTO.TravelCard
{
	public enum ActionTrade
	{
		BUY = 1,
		SELL,
	}
}
