using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.TransferSwift
{
    /// <summary>
    /// One expandable section of the SWIFT history detail page: an icon and header over key/value
    /// rows. (Written for this build from its uses in SwiftHistoryDetailPage and
    /// SwiftDetailExpandsionView.)
    /// </summary>
    public class SwiftHistoryDetail
    {
        public ImageSource HeaderIcon { get; set; }
        public string Header { get; set; }
        public bool isExpandable { get; set; }
        public double TopMargin { get; set; } = 0;
        public double BottomMargin { get; set; } = 0;
        public Dictionary<string, string> Details { get; set; } = new Dictionary<string, string>();
    }
}
