/*
 * Groups list-of-values entries under a master-data id and name. Both collections are initialised
 * on construction, so new instances expose empty lists rather than null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.Car4Cash
{
    public class C4CMasterDataEntity
    {
        public string C4CMasterDataID { get; set; }
        public string C4CMasterDataName { get; set; }
        public C4CListOfValueList C4CMasterDataValue { get; set; } = new C4CListOfValueList();
    }

    public class C4CMasterDataList : TotalRecords
    {
        public List<C4CMasterDataEntity> C4CMasterData { get; set; } = new List<C4CMasterDataEntity>();
    }
}
