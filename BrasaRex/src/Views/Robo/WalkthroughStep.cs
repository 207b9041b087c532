/*
 * Plain data holder for one walkthrough step's texts, image and second-title visibility flag.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Robo
{
    public class WalkthroughStep
    {
        public string TitleText { get; set; }

        public string Title2Text { get; set; }

        public string DescriptionText { get; set; }

        /// <summary>
        /// Set independently of Title2Text; nothing here checks whether that text is present.
        /// </summary>
        public bool isVisibleTitle2 { get; set; }

        public ImageSource Source { get; set; }
    }
}
