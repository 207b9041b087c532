/*
 * Two styles with Style1 at 0; Views.Custom declares a separate enum with the same name and
 * members.
 */
namespace BrasaRex.Views.Common
{
    public enum RadioStyle
    {
        Style1,
        Style2
    }
}
