/*
 * Account states from ACTIVE at 1 to CANCEL at 4; 0 has no member.
 */
namespace BrasaRex.DTO
{
	public enum UserStatus
	{
		ACTIVE = 1,
		SUSPEND,
		LOCKED,
		CANCEL,
	}
}
