/*
 * Holds published content items in a public field that the empty constructor leaves null.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class ContentPublishedList : BaseEntity
    {

        public List<ContentPublished> ContentPublished;
        public ContentPublishedList()
        {

        }

    }
}
