/*
 * Two radio styles; Style1 is the default value 0.
 */
namespace BrasaRex.Views.TravelCard
{
    public enum RadioStyle
    {
        Style1,Style2
    }
}
