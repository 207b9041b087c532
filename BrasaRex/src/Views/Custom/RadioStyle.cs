/*
 * Same two members as Views.Common.RadioStyle, but a separate type, so the two do not convert
 * implicitly.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public enum RadioStyle
    {
        Style1,
        Style2
    }
}
