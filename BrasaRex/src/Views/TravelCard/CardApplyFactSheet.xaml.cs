/*
 * Shows the travel card fact sheet and keeps the customer info it was created with. Closing it
 * opens the travel card terms page, handing that info to the terms callback, and then drops this
 * page from the main navigation stack. A load-finished event stops the busy indicator.
 */
#pragma warning disable CS0105
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#pragma warning restore CS0105

namespace BrasaRex.Views.TravelCard {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardApplyFactSheet : ContentPage {
        /// <summary>
        /// Used only in OnCloseButtonClicked, where it is given to the terms callback.
        /// </summary>
        private BrasaRex.DTO.TravelCard.ValidateCustomerInfoEntity _customerInfo;
        
        public CardApplyFactSheet(BrasaRex.DTO.TravelCard.ValidateCustomerInfoEntity validateCustomerInfo) {
            _customerInfo = validateCustomerInfo;
            // Hides the platform bar because the layout draws its own SyrorelBackNavigationBar in
            // row 0.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        public async void OnCloseButtonClicked(object sender, System.EventArgs args) {
            await NavigationUtils.PushPageWithoutTabBar(this, new BrasaRex.Views.TermandConditions.TermandConditionsPage(BrasaRex.DTO.SubTypeTermandConditions.TravelCard, new BrasaRex.Views.TravelCard.TravelCardTermCallback.TravelCardTermCallback(_customerInfo), true, null, null, BrasaRex.Views.TermandConditions.TermandConditionsPage.NavigationBarMode.Close, false, false));
            // The page is removed only after the terms page push has been awaited, and only when
            // the main page is a NavigationPage; otherwise it stays on the stack.
            if (Application.Current.MainPage is NavigationPage mainnavigationPage) mainnavigationPage.Navigation.RemovePage(this);
        }

        public void OnLoadFinished(object sender, System.EventArgs args)
        {
            // Stops the busy indicator once the load-finished event fires.
            Indicator.IsRunning = false;
        }
    }
}
