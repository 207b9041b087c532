/*
 * Shows one group's billers in a list and sends each tapped biller either to a web top-up page or
 * back to the caller's callback. The XAML reads the title through PageTitle, because the page is
 * its own BindingContext. While the page is shown, it listens for a "pop-subgroup-page" message
 * and pops itself from the navigation stack when one arrives.
 */
using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using BrasaRex.Services;
using BrasaRex.Views.MarketPlace;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopUpSubGroupPage : ContentPage
    {
        private string _pageTitle;
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                // Raising the notification lets the bound title label pick up a value set after
                // binding.
                OnPropertyChanged("PageTitle");
            }
        }

        private IAccountSelectionViewCallback _callback;

        /// <summary>
        /// InitializeComponent must run before billersList is used; the page binds to itself so the
        /// title label reads PageTitle.
        /// </summary>
        public TopUpSubGroupPage(string pageTitle, List<BillerEntity> billers, IAccountSelectionViewCallback callback)
        {
            _callback = callback;
            InitializeComponent();
            BindingContext = this;
            PageTitle = pageTitle;

            // Each row binds its Biller property to the whole item, so one row shows one
            // BillerEntity.
            billersList.ItemTemplate = new DataTemplate(() =>
            {
                var row = new BillerRow();
                row.SetBinding(BillerRow.BillerProperty, ".");
                return new ViewCell()
                {
                    View = row
                };
            });
            billersList.ItemsSource = billers;
		}

        /// <summary>
        /// Subscribes on every appearance; the handler unsubscribes before popping, so one message
        /// pops this page once.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Removing any earlier subscription first stops repeated appearances from stacking
            // handlers that would pop more than once.
            MessagingCenter.Unsubscribe<Object>(this, "pop-subgroup-page");
            MessagingCenter.Subscribe<Object>(this, "pop-subgroup-page", (sender) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    MessagingCenter.Unsubscribe<Object>(this, "pop-subgroup-page");
                    await Navigation.PopAsync();
                });
            });
        }

        /// <summary>
        /// Billers flagged as new top-up open the web page here; all others, including those with
        /// no flag, go back through the callback.
        /// </summary>
        void billersList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            try
            {
                BillerEntity selectedBiller = e.SelectedItem as BillerEntity;
                // Clearing the selection in finally raises this handler again with no item, and
                // this return ends that second call.
                if (selectedBiller == null)
                {
                    return;
                }
                if (selectedBiller.IsNewTopupBiller.HasValue)
                {
                    if (selectedBiller.IsNewTopupBiller.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new TopUpWebviewPage(selectedBiller));
                        });
                        return;
                    }
                }
                // Any exception the callback throws is swallowed by the empty catch below.
                _callback.OnAccountSelected(selectedBiller);
            }
            catch (Exception) { }
            finally
            {
                // Clearing the selection on every path lets the same biller be tapped again.
                ListView view = sender as ListView;
                if (view.SelectedItem != null)
                {
                    view.SelectedItem = null;
                }
            }
        }
    }
}
