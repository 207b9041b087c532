using System.Collections.Generic;
using System.Linq;

namespace BrasaRex.DTO.TransferSwift
{
    public class ListLaosChargeRateSwift : BaseEntity
    {
        public List<LaosChargeRateSwiftEntity> LaosChargeRates { get; set; }

        /// <summary>
        /// The rate that applies, the first of the list; null when the list is missing or empty.
        /// </summary>
        public LaosChargeRateSwiftEntity FirstValue => LaosChargeRates?.FirstOrDefault();
    }
}
