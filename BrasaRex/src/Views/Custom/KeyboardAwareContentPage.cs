/*
 * ContentPage subclass adding no members; it behaves exactly as ContentPage.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class KeyboardAwareContentPage : ContentPage
    {
    }
}
