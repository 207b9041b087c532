/*
 * Holds a list of BankEntity; Bank stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
	public class BankList : TotalRecords
	{
		public List<BankEntity> Bank { set; get; }
	}
}
