/*
 * Editor subclass that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class NoPaddingEditor : Editor
    {
        public NoPaddingEditor()
        {
        }
    }
}
