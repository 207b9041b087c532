/*
 * Wraps fund news items in a TotalRecords type.
 */
using System.Collections.Generic;


namespace BrasaRex.DTO
{
    public class MutualFundRelatedNewsList : TotalRecords
    {
        private List<MutualFundRelatedNewsEntity> _related;
        /// <summary>
        /// Related is created empty here, so it is never null unless the setter assigns null.
        /// </summary>
        public MutualFundRelatedNewsList()
        {
            _related = new List<MutualFundRelatedNewsEntity>();
        }
        public List<MutualFundRelatedNewsEntity> Related
        {
            get { return _related; }
            set { _related = value; }
        }
    }
}
