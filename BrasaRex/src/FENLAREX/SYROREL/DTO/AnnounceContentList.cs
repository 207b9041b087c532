/*
 * Wraps a list of announcement content records. The constructor starts it as an empty list, so a
 * new instance never yields null, though the setter can still assign null.
 */
using System.Collections.Generic;

namespace FENLAREX.SYROREL.DTO
{
    public class AnnounceContentList : BrasaRex.DTO.BaseEntity
    {
        private List<AnnounceContentEntity> _announceContent;
        private string _errorCode;
        private string _errorMessage;
        public AnnounceContentList()
        {
            _announceContent = new List<AnnounceContentEntity>();
        }
        public List<AnnounceContentEntity> AnnounceContent
        {
            get { return _announceContent; }
            set { _announceContent = value; }
        }
    }
}
