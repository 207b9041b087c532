/*
 * Apply at 0 as the default, and Cancel at 1.
 */
namespace BrasaRex.Views.Common
{
    public enum SmsBankingFlow
    {
        Apply,
        Cancel
    }
}
