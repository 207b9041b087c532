/*
 * StackLayout holding StartColor and EndColor; nothing here paints them.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class GradientStack : StackLayout
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
    }
}
