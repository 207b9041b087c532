/*
 * Adds three pairs of plain string properties to the page, a title and a card type for each of
 * child slots one to three.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public partial class FlipRegisterPage4Child : ContentPage
    {
        /// <summary>
        /// Nothing here sets defaults or validates, so each value is null until assigned.
        /// </summary>
        public string TxtChildTitle1 { get; set; }
        public string TxtChildTypeCard1 { get; set; }


        public string TxtChildTitle2 { get; set; }
        public string TxtChildTypeCard2 { get; set; }

        public string TxtChildTitle3 { get; set; }
        public string TxtChildTypeCard3 { get; set; }

    }
}
