/*
 * Response wrapper holding the list of vostro bank entries.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.TransferSwift
{
    public class ListVostroBank : BaseEntity
    {
        public List<VostroBankEntity> VostroBanks { get; set; }
    }
}
