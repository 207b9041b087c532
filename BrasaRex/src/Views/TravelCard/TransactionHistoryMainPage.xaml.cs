/*
 * Shows a travel card's transaction history: a view model built from the currency list and FX rate
 * is bound to the page, and only one of two containers is shown. On iOS a scroll view holds the
 * content and is handed to TransactionContent; on other platforms a list view is used. Either way,
 * the view model's InitializeTask is called to load more once the user nears the end. A coach-mark
 * popup is pushed on appearing if it has not been shown yet.
 */
using BrasaRex.SAL;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.TravelCard.TransactionHistory;
using Rg.Plugins.Popup.Services;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransactionHistoryMainPage : ContentPage
    {
        private NewTransactionHistoryMainPageViewModel vm;

        public TransactionHistoryMainPage(string cardNumber, ObservableCollection<DTO.TravelCard.CurrencyEntity> currency, DTO.TravelCard.FXRate thb)
        {
            vm = new NewTransactionHistoryMainPageViewModel(currency, thb);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            if (Device.RuntimePlatform != "iOS")
            {
                // On iOS the scroll view is shown instead, and TransactionContent is also given a
                // reference to it.
                MainScrollView.IsVisible = false;
                MainListView.IsVisible = true;
            }
            else
            {
                MainScrollView.IsVisible = true;
                MainListView.IsVisible = false;
                TransactionContent.MainScrollView = MainScrollView;
            }
            BindingContext = vm;
        }

        protected override async void OnAppearing()
        {
            if (!PrinoMex.Current.HasShownCoachmarks("TVCHistory"))
            {
                TransactionHistoryCoachMarkPage coachmarks = new TransactionHistoryCoachMarkPage();

                await PopupNavigation.Instance.PushAsync(coachmarks, false);
            }
        }

        private void MainListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // CheckIndex decides from the appearing item's index whether the next batch should be
            // fetched.
            if (vm.CheckIndex(e.ItemIndex))
            {
                vm.InitializeTask();
            }
        }

        void ScrollToItem(object item, Point point)
        {
            // Scrolls only when half of the point's Y plus 120 reaches the page height. For
            // example, Y 1500 on an 800-high page gives 810, which scrolls.
            if (((point.Y + 120) / 2) >= Bounds.Height)
            {
                NewTransactionItem t = item as NewTransactionItem;
                MainListView.ScrollTo(t.Transaction, ScrollToPosition.MakeVisible, true);
            }
        }

        public async void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Snaps overscroll at the top back to zero and skips the load check.
            if (MainScrollView.ScrollY <= 0)
            {
                await MainScrollView.ScrollToAsync(0, 0, false);
                return;
            }

            // diff is the furthest scroll offset. Within 10 units of it, and while CheckIsLoaded
            // is false, loading starts and the view is pinned at that offset.
            var diff = MainScrollView.ContentSize.Height - MainScrollView.Height;

            if (diff <= e.ScrollY + 10 && vm.CheckIsLoaded() == false)
            {
                vm.InitializeTask();
                await MainScrollView.ScrollToAsync(0, diff, false);
            }
        }
    }
}
