/*
 * Redemption modes declared out of order but pinned: None is 0, BathAmount 1, UnitsAmount 2 and
 * AllOfUnits 3.
 */
namespace BrasaRex.DTO
{
	public enum TypeMutualFundRedemptionBy
	{
		AllOfUnits = 3,
		BathAmount = 1,
		UnitsAmount = 2,
		None = 0,
	}
}
