/*
 * Registration steps numbered 0 to 5 in declared order, starting with None.
 */
namespace BrasaRex.DTO
{
	public enum SubscriptionRegistrationState
	{
		None,
		AcceptTerm,
        ValidateCustInfo,
		CheckDOPA,
		CheckSUIT,
        CheckSensitive,
	}
}
