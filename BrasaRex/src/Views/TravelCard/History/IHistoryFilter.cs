/*
 * Reports a changed history filter: two type checkboxes and a from and to date range.
 */
using System;
using System.Linq;

namespace BrasaRex.Views.TravelCard.History
{
    public interface IHistoryFilter
    {
        void OnFilterChanged(bool isFxBuySaleCheck, bool isCardSpendingCheck, DateTime from, DateTime to);
    }
}
