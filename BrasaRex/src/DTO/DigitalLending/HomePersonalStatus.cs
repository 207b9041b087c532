/*
 * Three statuses numbered from 0, so BURDEN_FREE is the default value of the type.
 */
namespace BrasaRex.DTO.DigitalLending
{
	public enum HomePersonalStatus
	{
		BURDEN_FREE,
		BETWEEN_INSTALLMENT,
		LOANS_ON_NON_GUARANTEED,
	}
}
