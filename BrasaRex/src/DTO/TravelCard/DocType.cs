/*
 * Document kinds with CitizenId at 1, Passport at 6 and None as the 0 default, the same values as
 * JHWDocType.
 */
namespace BrasaRex.DTO.TravelCard
{
	public enum DocType
	{
        CitizenId = 1,
        Passport = 6,
        None = 0
    }
}
