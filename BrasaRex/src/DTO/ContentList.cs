/*
 * Pairs a list of ContentEntity items with TotalRecords; Contents stays null until a caller
 * assigns it.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class ContentList : TotalRecords
    {
        public List<ContentEntity> Contents { get; set; }

        public ContentList()
        {

        }

    }

    
    
    
}
