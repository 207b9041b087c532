/*
 * Wraps master-data groups in a list that the constructor sets empty, so MasterData is non-null
 * until something assigns null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class MasterDataLists : TotalRecords
    {
        private List<MasterDataEntity> _masterDataEntity;

        public MasterDataLists()
        {
            this._masterDataEntity = new List<MasterDataEntity>();
        }

        public List<MasterDataEntity> MasterData
        {
            get { return this._masterDataEntity; }
            set { this._masterDataEntity = value; }
        }
    }
}
