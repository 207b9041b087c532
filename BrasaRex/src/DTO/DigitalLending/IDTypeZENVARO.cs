/*
 * ID document kinds: None is 0 and Passport_Foreigner is 7. Other is pinned to 9, which leaves 8
 * without a member.
 */
namespace BrasaRex.DTO.DigitalLending
{
	public enum IDTypeZENVARO
	{
		None = 0,
		ID_Card,
		Government_Official_Card,
		Government,
		Trade_register,
		Foreigner,
		Passport_Thai,
		Passport_Foreigner,
		Other = 9,
	}
}
