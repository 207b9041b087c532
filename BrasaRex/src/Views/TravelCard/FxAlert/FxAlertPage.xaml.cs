/*
 * Shows the FX alert screen for one card, bound to a detail view model built from the card number.
 * The constructor keeps the card number and currency list so that tapping a list entry with no
 * card number can open the main FX alert page with them.
 */
using System;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.ViewModels.TravelCard.FxAlert;
using System.Collections.ObjectModel;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.TravelCard.FxAlert
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FxAlertPage : DisableDarkModePage
    {
        FxAlertDetailViewModel vm;
        string _cardNo;
        ObservableCollection<CurrencyEntity> _currency;

        public FxAlertPage(string cardNo,
            ObservableCollection<CurrencyEntity> Currency)
        {
            vm = new FxAlertDetailViewModel(cardNo);
            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Kept only to be passed on to FxAlertMainPage when an item is tapped.
            _currency = Currency;
            _cardNo = cardNo;
        }

        public async void Handle_ItemSelected(object sender, ItemTappedEventArgs e)
        {
            try
            {
                FXRateAdvanceBuyEntity selectItem = e.Item as FXRateAdvanceBuyEntity;

                // Only an entry with a null card number opens the main page; tapping any other
                // entry does nothing here.
                if (selectItem.CardNumber == null)
                {
                    await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new FxAlertMainPage(_cardNo, _currency));
                }
            }
            catch (Exception)
            {
                ;
            }
        }
    }
}
