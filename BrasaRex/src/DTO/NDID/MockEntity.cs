/*
 * A minimal id and nickname item and a TotalRecords-based list whose MockList starts empty.
 */
using BrasaRex.DTO.Expense.Common;
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class MockEntity
    {
        public int id { get; set; }
        public string nickname { get; set; }
    }

    public class MockDataList : TotalRecords
    {
        public List<MockEntity> MockList { get; set; } = new List<MockEntity>();
    }
}
