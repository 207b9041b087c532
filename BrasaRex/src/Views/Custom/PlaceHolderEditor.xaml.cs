/*
 * An Editor subclass that adds no behaviour beyond Editor's own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    public class PlaceHolderEditor : Editor
    {
        public PlaceHolderEditor()
        {
        }
    }
}
