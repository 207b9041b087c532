/*
 * Card status codes from 10 to 99; unlike TravelCard.CardStatus, it has no member at 41.
 */
namespace BrasaRex.DTO.OpenAccOnline
{
	public enum JHWCardStatus
	{
		NEW_CARD = 10,
        TRACKING = 11,
        OPEN_CARD = 20,
        LOST_CARD = 30,
        HOT_CARD = 40,
        REPLACED_CARD = 42,
        CLOSE = 99
    }
}
