/*
 * Lists DocumentEntity rows; Document stays null until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.DigitalLending
{
    public class DocumentList : TotalRecords
    {
        public List<DocumentEntity> Document { get; set; }
    }
}
