/*
 * Names fourteen colour choices numbered by position, so inserting a member anywhere but the end
 * shifts every later value.
 */
namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Gray is 0, the default colour.
    /// </summary>
    public enum ColorLineEntry
    {
        Gray,
        KSEGray,
        Yellow,
        Red,
        RedBlack,
        None,
        Green,
        Blue,
        DarkBlue,
        GreenModeLine,
        ErrorModeLine,
        DontSetColor,
        SelectionRed,
        /// <summary>
        /// SelectionGreen is 13, the highest value.
        /// </summary>
        SelectionGreen
    }
}
