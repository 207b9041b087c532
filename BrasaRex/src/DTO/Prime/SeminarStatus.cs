/*
 * Seminar states numbered 0 to 3; a default value reads as FULL, not AVAILABLE.
 */
namespace BrasaRex.DTO.Prime
{
	public enum SeminarStatus
	{
		FULL = 0,
		BOOKED,
		AVAILABLE,
		SESSION_HAS_END
	}
}
