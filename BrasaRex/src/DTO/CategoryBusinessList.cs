/*
 * Category records on TotalRecords, held in a public field rather than a property.
 */
using System.Collections.Generic;
using BrasaRex.DTO;

namespace BrasaRex.DTO
{
    public class CategoryBusinessList : TotalRecords
    {
        public List<CategoryBusinessEntity> Categories;
    }
}
