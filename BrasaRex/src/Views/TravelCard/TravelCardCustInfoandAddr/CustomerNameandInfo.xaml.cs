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
        /// <summary>
        /// The page binds to the view model; the view model starts with the first name case
        /// selected and sets the card image. (The earlier parameterless body called
        /// ToggleFirstItem and Switches.currentSource, which exist nowhere; both callers pass a
        /// view model.)
        /// </summary>
        public CustomerNameandInfo(global::BrasaRex.ViewModels.TravelCard.TravelCardCustInfoandAddr.CustomerNameAndInfoViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }
    }
}
