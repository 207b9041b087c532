/*
 * Plain data for a history list: a row item holds image references in string and ImageSource form,
 * an arrow flag and a list of detail items.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.DTO
{
    public class HistoryDetailItem
    {
        public string Header { get; set; }
        public string DetailText { get; set; }
        public List<string> Details { get; set; }
    }

    public class HistoryRowItem
    {
        public string ImagePathDefault { get; set; }
        public string ImagePath { get; set; }
        public ImageSource ImagePathSource { get; set; }
        public string ImagePathUrl { get; set; }
        public bool AddRowArrow { get; set; }
        public List<HistoryDetailItem> Details { get; set; }
    }
}
