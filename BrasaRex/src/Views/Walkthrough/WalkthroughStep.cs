/*
 * Plain data for one walkthrough step: a title, a description and an image source.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BrasaRex.Views.Walkthrough
{
    public class WalkthroughStep
    {
        public string TitleText { get; set; }
        public string DescriptionText { get; set; }
        public ImageSource Source { get; set; }
    }
}
