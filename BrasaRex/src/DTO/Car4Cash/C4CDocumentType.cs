/*
 * Lists document types, each with a code, a type name and an integer limit. The wrapper starts
 * with an empty list, so DocType is non-null until a caller sets it.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.Car4Cash
{
    public class C4CDocumentTypeEntity
    {
        public string docCode { get; set; }
        public string docType { get; set; }
        /// <summary>
        /// Nothing here checks or enforces this limit.
        /// </summary>
        public int max { get; set; }
    }

    public class C4CDocumentTypeList
    {
        private List<C4CDocumentTypeEntity> _docTypeList;
        public C4CDocumentTypeList()
        {
            _docTypeList = new List<C4CDocumentTypeEntity>();
        }

        public List<C4CDocumentTypeEntity> DocType
        {
            get { return _docTypeList; }
            set { _docTypeList = value; }
        }
    }
}
