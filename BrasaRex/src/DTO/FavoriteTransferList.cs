/*
 * Wraps FavoriteTransferEntity items on TotalRecords, starting with an empty list so
 * FavoriteTransfer is non-null after construction.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class FavoriteTransferList : TotalRecords
    {
        public FavoriteTransferList()
        {
            FavoriteTransfer = new List<FavoriteTransferEntity>();
        }

        public List<FavoriteTransferEntity> FavoriteTransfer { get; set; }
    }
}
