/*
 * Holds the AutomationId strings for SyrorelResultView's labels; each one defaults to empty.
 */
namespace BrasaRex.Views.Custom
{
    public class SyrorelResultViewAutomationId
    {
        public string IconAutomationId { get; set; } = "";
        public string LabelHeaderAutomationId { get; set; } = "";
        public string LabelDataAutomationId { get; set; } = "";
        public string LabelOrdinaryAutomationId { get; set; } = "";
        public string[] LabelDetailAutomationId { get; set; } = { };

        /// <summary>
        /// Returns an empty id when the array is null or too short, for example with two ids and
        /// index 2, so extra detail lines get an empty id.
        /// </summary>
        public string SafeGetLabelDetailAutomationId(int index)
        {
            if (LabelDetailAutomationId == null || LabelDetailAutomationId.Length <= index)
                return "";
            return LabelDetailAutomationId[index];
        }
    }
}
