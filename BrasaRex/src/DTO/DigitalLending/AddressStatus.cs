/*
 * Address ownership statuses; HOME_PERSONAL is pinned to 1, so the members run 1 to 4 and 0 has no
 * name.
 */
namespace BrasaRex.DTO.DigitalLending
{
	public enum AddressStatus
	{
		HOME_PERSONAL = 1,
		HOME_FAMILY,
		RENTAL,
		HOME_BENEFIT,
	}
}
