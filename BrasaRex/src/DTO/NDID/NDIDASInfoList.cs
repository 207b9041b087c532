/*
 * Carries NDIDASInfoEntity records in ASInfoEntity, which stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class NDIDASInfoList: TotalRecords
    {
        public List<NDIDASInfoEntity> ASInfoEntity { get; set; }
    }
}
