/*
 * Card status codes from 10 to 99, including RETAINED_CARD at 41 between HOT_CARD and
 * REPLACED_CARD.
 */
namespace BrasaRex.DTO.TravelCard
{
	public enum CardStatus
	{
        NEW_CARD = 10,
        TRACKING = 11,
        OPEN_CARD = 20,
	    LOST_CARD = 30,
	    HOT_CARD = 40,
	    RETAINED_CARD = 41,
	    REPLACED_CARD = 42,
        CLOSE = 99
    }
}
