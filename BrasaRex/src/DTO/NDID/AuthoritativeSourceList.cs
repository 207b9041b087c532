/*
 * Adds to TotalRecords an AsSource list that stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.NDID
{
    public class AuthoritativeSourceList : TotalRecords
    {
        public List<AuthoritativeSourceEntity> AsSource { get; set; }
    }
}
