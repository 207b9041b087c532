/*
 * Two font size choices: size17 at 0 as the default, and size20 at 1.
 */
using Xamarin.Forms;
using BrasaRex.Services;
using BrasaRex.ViewModels.BELNERIO;
using BrasaRex.ViewModels;
using BrasaRex.DTO.DigitalLending;

namespace BrasaRex.Views.BELNERIO
{
    public enum SubTextFontSize
    {
        size17,
        size20
    }
}
