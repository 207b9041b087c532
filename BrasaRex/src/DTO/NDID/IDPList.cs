/*
 * Adds to TotalRecords a Result list of IDPEntity that starts empty.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class IDPList : TotalRecords
    {
        public List<IDPEntity> Result { get; set; } = new List<IDPEntity>();
    }
}
