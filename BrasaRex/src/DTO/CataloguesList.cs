/*
 * Catalogue list on TotalRecords; the constructor starts Catalogues as an empty list, so it is not
 * null unless reassigned.
 */
using System.Collections.Generic;
using BrasaRex.DTO;

namespace BrasaRex.DTO
{
    public class CataloguesList : TotalRecords
    {
        public CataloguesList()
        {
            Catalogues = new List<CataloguesEntity>();
        }

        public List<CataloguesEntity> Catalogues { get; set; }
    }
}
