/*
 * Holds SaveStateLogEntity rows in States, null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class SaveStateLogList : TotalRecords
    {
        public List<SaveStateLogEntity> States { get; set; }
    }
}
