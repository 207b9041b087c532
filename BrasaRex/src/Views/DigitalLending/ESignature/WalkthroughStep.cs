/*
 * Holds the settable values for one walkthrough step: title, description, image, an optional
 * account number, and the description's alignment and layout.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public class WalkthroughStep
    {
        public String TitleText { get; set; }
        public String DescriptionText { get; set; }
        public ImageSource Source { get; set; }
        /// <summary>
        /// Nothing links this flag to AccountNo, so each must be set separately.
        /// </summary>
        public Boolean IsAccountNoShown { get; set; }
        public String AccountNo { get; set; }
        public TextAlignment DescriptionTextAlignment { get; set; }
        public LayoutOptions DescriptionLayoutOptions { get; set; }
    }
}
