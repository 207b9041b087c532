/*
 * Carries master-data lookup values: each MFAOMasterDataValueEntity names one set and holds its
 * values. MasterDataList collects these sets together with a list of title strings.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class MFAOMasterDataValueEntity : BaseEntity
    {
        
        public string MasterDataID { get; set; }
        public string MasterDataName { get; set; }
        /// <summary>
        /// Starts as a new instance for every entity, so reading MasterDataValue is never null
        /// unless someone assigns null.
        /// </summary>
        public ListOfValueBusinessList MasterDataValue { get; set; } = new ListOfValueBusinessList();
    }
    public class MasterDataList : TotalRecords
    {


        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them or iterate without a
        /// null check.
        /// </summary>
        public List<MFAOMasterDataValueEntity> MasterData { get; set; } = new List<MFAOMasterDataValueEntity>();

        /// <summary>
        /// Title (name prefix) choices.
        /// </summary>
        public List<string> title { get; set; } = new List<string>();
    }
}
