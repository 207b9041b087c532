/*
 * Response wrapper holding a list of international transfer history entries.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.TransferSwift
{
    public class ListInterTransferHistoryEntity : BaseEntity
    {
        public List<InterTransferHistoryEntity> History { get; set; }
    }
}
