using Xamarin.Forms;
using BrasaRex.Models.TravelCard;
using BrasaRex.Services.TravelCard;
using Rg.Plugins.Popup.Services;
using BrasaRex.Utils;

namespace BrasaRex.Views.TravelCard.TravelCardCustInfoandAddr
{
    public partial class CustomerNameandInfo : ContentPage
    {
        bool allowBack = false;
        public CustomerNameandInfo()
        {

            InitializeComponent();
            ToggleFirstItem(true, false);
            // Must follow InitializeComponent, which creates CardImage; this direct assignment
            // replaces the page's ImageSource binding.
            CardImage.Source = Switches.currentSource;
        }
    }
}
