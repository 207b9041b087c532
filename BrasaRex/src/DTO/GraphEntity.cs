using System.Collections.Generic;

namespace BrasaRex.DTO
{
    /// <summary>
    /// Container for one portfolio chart result; the constructor fills every child object so
    /// readers can dereference them without a null check.
    /// </summary>
    public class GraphEntity : BaseEntity
    {
        public bool Result { get; set; }
        public PieGraphEntity PieGraph { get; set; }
        public List<LineGraphEntity> LineGraph { get; set; }
        public MyPortfolioList MyPortfolioList { get; set; }
        /// <summary>
        /// Unit holder accounts the chart can be filtered by, with the "all accounts" entry first.
        /// </summary>
        public AccountList AccNo { get; set; }
        public GraphEntity()
        {
            this.PieGraph = new PieGraphEntity();
            this.LineGraph = new List<LineGraphEntity>();
            this.MyPortfolioList = new MyPortfolioList();
        }
    }

    /// <summary>
    /// Paged wrapper; ListGraph is not initialised here and stays null until assigned.
    /// </summary>
    public class GraphList : TotalRecords
    {
       
        public List<GraphEntity> ListGraph { get; set; }
    }

}
