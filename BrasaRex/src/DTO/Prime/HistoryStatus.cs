/*
 * History statuses from CANCEL at 0 to UNKNOW at 4, so a default value reads as CANCEL.
 */
namespace BrasaRex.DTO.Prime
{
    public enum HistoryStatus
	{
		CANCEL,
		VIEW_CODE,
		EXPIRE,
		REDEEM,
		UNKNOW,
	}
}
