/*
 * ContentPage subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class DisableDarkModePage : ContentPage
    {
        public DisableDarkModePage()
        {
        }
    }
}
