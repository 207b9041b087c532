/*
 * Two states where Closed is 0, so an unset value reads as Closed.
 */
namespace BrasaRex.DTO
{
	public enum SystemStatus
	{
		Closed,
		Open,
	}
}
