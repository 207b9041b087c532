/*
 * Holds a list of AssetInfoEntity; Asset stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{

    public class AssetInfoList : TotalRecords
    {
        public List<AssetInfoEntity> Asset { set; get; }
    }
}
