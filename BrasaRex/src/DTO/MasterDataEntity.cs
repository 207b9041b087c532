/*
 * Names a master-data group by ID and name and holds its values as a ListOfValueBusinessList. No
 * constructor runs, so MasterDataValue is null until assigned, unlike the empty list that
 * ListOfValueBusinessList makes for itself.
 */
using BrasaRex.SAL;

namespace BrasaRex.DTO
{
    public class MasterDataEntity
    {
      private string _masterDataID;
        private string _masterDataName;
        private ListOfValueBusinessList _masterDataValue;

        public string MasterDataID
        {
            get { return this._masterDataID; }
            set { this._masterDataID = value; }
        }
        public string MasterDataName
        {
            get { return this._masterDataName; }
            set { this._masterDataName = value; }
        }
        public ListOfValueBusinessList MasterDataValue
        {
            get { return this._masterDataValue; }
            set { this._masterDataValue = value; }
        }
    }
}
