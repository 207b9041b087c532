/*
 * Carries a list of content categories in a public field that the empty constructor leaves null,
 * so readers must check it.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class ContentCategoryList : BaseEntity
    {

        public List<ContentCategory> Categories;

        public ContentCategoryList()
        {

        }

    }


}
