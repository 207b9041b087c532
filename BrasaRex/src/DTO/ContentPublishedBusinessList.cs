/*
 * Wraps ContentPublishedBusinessEntity items with TotalRecords; with no constructor, the list
 * starts null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class ContentPublishedBusinessList:TotalRecords
    {
        public List<ContentPublishedBusinessEntity> ContentPublished { get; set; }
    }
}
