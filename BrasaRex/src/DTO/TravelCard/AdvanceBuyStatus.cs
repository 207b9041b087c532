/*
 * Advance-buy states spaced by tens, from NEW at 10 to CANCEL at 50.
 */
namespace BrasaRex.DTO.TravelCard
{
	public enum AdvanceBuyStatus
    {
		NEW = 10,
		PENDING = 20,
		MATCH = 30,
		EXPIRED = 40,
		CANCEL = 50,
	}
}
