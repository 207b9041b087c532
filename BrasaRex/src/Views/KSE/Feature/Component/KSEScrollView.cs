/*
 * A ScrollView subclass that adds nothing beyond the base control's behavior.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.KSE.Feature.Component
{
    public class KSEScrollView : ScrollView
    {
        public KSEScrollView()
        {
        }
    }
}
