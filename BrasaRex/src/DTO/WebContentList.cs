/*
 * TotalRecords subclass holding a list of WebContentEntity.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class WebContentList : TotalRecords
    {
        /// <summary>
        /// Starts the list empty so Contents is not null on a new object; the public setter can
        /// still replace it, including with null.
        /// </summary>
        public WebContentList()
        {
            _contents = new List<WebContentEntity>();
        }
        private List<WebContentEntity> _contents;
        public List<WebContentEntity> Contents
        {
            get { return _contents; }
            set { _contents = value; }
        }

    }
}
