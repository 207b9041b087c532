/*
 * Holds CustFavBillerEntity items and a BillerIDEWallet string on top of TotalRecords; the
 * constructor starts the list empty, not null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class CustFavBillerList : TotalRecords
    {
        public CustFavBillerList()
        {
            CustFavBiller = new List<CustFavBillerEntity>();
        }
        public List<CustFavBillerEntity> CustFavBiller { get; set; }
        public string BillerIDEWallet { get; set; }
        
    }
}
