/*
 * An Entry subclass that adds no behaviour beyond Entry's own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    public class RefEntry : Entry
    {
        public RefEntry()
        {
        }
    }
}
