/*
 * Response wrapper holding a list of SWIFT transfer objective entries.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.TransferSwift
{
    public class ListTransferObjectSwift : BaseEntity
    {
        public List<TransferObjectiveSwiftEntity> TransferObject { get; set; }
    }
}
