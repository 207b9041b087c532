/*
 * Authorities a statement can be addressed to, each with an ID and Thai and English names.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.Statement.FSS
{
    public class OfficialAuthEntity: BaseEntity
    {
        public string OfficialAuthID { get; set; }
        public string OfficialAuthTH { get; set; }
        public string OfficialAuthEN { get; set; }


    }

    public class OfficialAuthList:TotalRecords
    {
        public List<OfficialAuthEntity> OfficialAuth { get; set; } = new List<OfficialAuthEntity>();

        /// <summary>
        /// Shared by every reference to Empty, so its list must not be modified.
        /// </summary>
        public static readonly OfficialAuthList Empty = new OfficialAuthList();

    }
}
