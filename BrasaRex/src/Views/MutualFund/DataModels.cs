/*
 * Turns mutual fund statement entities into an observable list of string-formatted display rows
 * under a group header; items can also be added as rows that are already built.
 */
using BrasaRex.DTO;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrasaRex.Views.MutualFund
{
    public class DataModels : ObservableCollection<DataDetailModels>
    {
        public string GroupHeader { get; set; }
        /// <summary>
        /// Items are added one by one, so each raises its own collection-changed notification.
        /// </summary>
        public void AddRange(IEnumerable<DataDetailModels> collection)
        {
            foreach (var i in collection)
            {
                Add(i);
            }
        }
        /// <summary>
        /// Entries with no StatementDate are skipped. Unit and price values are parsed only when
        /// non-empty, and decimal.Parse throws on non-numeric text.
        /// </summary>
        public void AddRange(IEnumerable<MutualFundStatementEntity> collection)
        {
            foreach (var i in collection)
            {
                if (i.StatementDate.HasValue)
                {
                    var dataDetailModels = new DataDetailModels();
                    if (!ExtentionStaticClass.IsNullOrEmpty(i.UnitIncDec))
                    {
                        dataDetailModels.UnitBalance = ExtentionStaticClass.ToDisplayUnit(decimal.Parse(i.UnitIncDec));
                    }
                    if (!ExtentionStaticClass.IsNullOrEmpty(i.UnitPrice)) dataDetailModels.NAV = ExtentionStaticClass.ToDisplayUnit(decimal.Parse(i.UnitPrice));
                    dataDetailModels.StatementDate = ExtentionStaticClass.ToDateStringFormat(i.StatementDate.Value);
                    Add(dataDetailModels);
                }
            }
        }
    }

    /// <summary>
    /// Properties default to empty strings, so a value that is absent shows as blank instead of
    /// null.
    /// </summary>
    public class DataDetailModels
    {
        public string UnitBalance { get; set; } = "";
        public string NAV { get; set; } = "";
        public string StatementDate { get; set; } = "";
    }
}
