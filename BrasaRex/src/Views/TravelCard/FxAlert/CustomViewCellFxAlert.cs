/*
 * An empty ViewCell subclass with no content, layout or behaviour of its own.
 */
using System.Runtime.ConstrainedExecution;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard.FxAlert
{
    public class CustomViewCellFxAlert : ViewCell
    {
        public CustomViewCellFxAlert()
        {
        }
    }

}
