/*
 * Update target choice: MobileNo at 0 as the default, and Email at 1.
 */
namespace BrasaRex.DTO
{
	public enum UpdateCustomerBy
	{
		MobileNo,
		Email,
	}
}
