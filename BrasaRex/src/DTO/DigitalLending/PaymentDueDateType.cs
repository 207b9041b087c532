/*
 * Due date rule: EndOfMonth is 0 and the default, and EndOf_X_Month is 1.
 */
namespace BrasaRex.DTO.DigitalLending
{
	public enum PaymentDueDateType
	{
		EndOfMonth = 0,
		EndOf_X_Month,
	}
}
