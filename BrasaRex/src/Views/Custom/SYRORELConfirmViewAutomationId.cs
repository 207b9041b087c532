/*
 * Holds UI automation ID strings for an icon, a header label, a data label and a list of detail
 * labels, each starting out empty.
 */
namespace BrasaRex.Views.Custom
{
    public class SYRORELConfirmViewAutomationId
    {
        public string IconAutomationId { get; set; } = "";
        public string LabelHeaderAutomationId { get; set; } = "";
        public string LabelDataAutomationId { get; set; } = "";
        public string[] LabelDetailAutomationId { get; set; } = new string[] {};

        public string SafeGetLabelDetailAutomationId(int index)
        {
            // A null array or an index at or past the end yields an empty string; with two IDs,
            // index 2 returns empty.
            if (LabelDetailAutomationId == null ||
                LabelDetailAutomationId.Length <= index)
            {
                return "";
            }
            return LabelDetailAutomationId[index];
        }
    }
}
