/*
 * Shows a mutual fund recommendation screen built entirely from data the caller passes in: a
 * banner carousel and two stacks of fund cards, one from the general list and one from the tax
 * list, each capped at five cards. The constructor stores the account and the three content lists,
 * loads the XAML, then fills the views. Tapping a card opens a detail page for that card's
 * content, together with the stored account. The page hides the navigation bar, so its own back
 * button pops it off the stack.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Views.MutualFund.RecommendFund;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundRecommendPage : ContentPage
    {
        /// <summary>
        /// These empty defaults are always replaced by the constructor arguments before BindData
        /// reads them.
        /// </summary>
        private ContentList resBanner = new ContentList();
        private ContentList resRecommendFund = new ContentList();
        private ContentList resRecommendTaxFund = new ContentList();
        AccountList _mfAcc = new AccountList();
        public MutualFundRecommendPage(AccountList MFAcc, ContentList BannerList, ContentList RecommendFundList,
            ContentList RecommendFundTaxList)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            _mfAcc = MFAcc;
            resBanner = BannerList;
            resRecommendFund = RecommendFundList;
            resRecommendTaxFund = RecommendFundTaxList;

            // Must run before BindData, because BindData writes to the named XAML elements, which
            // do not exist until the XAML is loaded.
            InitializeComponent();
            BindData();
            this.BindingContext = this;
        }
        private void BindData()
        {
            try
            {
                // The view filling is queued on the UI thread, so it runs after the constructor
                // has returned.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    CarouselHeader.ItemsSource = resBanner.Contents;
                    if (resRecommendFund.Contents != null)
                    {
                        // Clearing first means that binding again replaces the cards instead of
                        // adding a second set.
                        RecFundLayout.Children.Clear();
                        // One recognizer is shared by every card in this section, and the handler
                        // tells the cards apart by the sender.
                        TapGestureRecognizer gesture = new TapGestureRecognizer();
                        gesture.Tapped += RecFund_Tapped;
                        // With 3 funds, all 3 cards are shown; with 8 funds, the else branch shows
                        // only indexes 0 to 4.
                        if (resRecommendFund.Contents.Count <= 5)
                        {
                            foreach (var item in resRecommendFund.Contents)
                            {
                                RecommendFundView view = new RecommendFundView(item, true);
                                view.GestureRecognizers.Add(gesture);
                                RecFundLayout.Children.Add(view);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 5; i++)
                            {
                                RecommendFundView view = new RecommendFundView(resRecommendFund.Contents[i], true);
                                view.GestureRecognizers.Add(gesture);
                                RecFundLayout.Children.Add(view);
                            }
                        }

                    }

                    // Does the same as the general section, with its own recognizer, the same tap
                    // handler and the same limit of five.
                    if (resRecommendTaxFund.Contents != null)
                    {
                        RecFundTaxLayout.Children.Clear();
                        TapGestureRecognizer gesture = new TapGestureRecognizer();
                        gesture.Tapped += RecFund_Tapped;
                        if (resRecommendTaxFund.Contents.Count <= 5)
                        {
                            foreach (var item in resRecommendTaxFund.Contents)
                            {
                                RecommendFundView view = new RecommendFundView(item, true);
                                view.GestureRecognizers.Add(gesture);
                                RecFundTaxLayout.Children.Add(view);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 5; i++)
                            {
                                RecommendFundView view = new RecommendFundView(resRecommendTaxFund.Contents[i], true);
                                view.GestureRecognizers.Add(gesture);
                                RecFundTaxLayout.Children.Add(view);
                            }
                        }

                    }

                });
            }
            catch (Exception)
            {
            }
        }
        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        private async void RecFund_Tapped(object sender, EventArgs eventArgs)
        {
            // The sender is the card the recognizer is attached to; any other sender type gives
            // null and is ignored.
            RecommendFundView view = sender as RecommendFundView;
            if (view != null)
            {
                ContentEntity data = view.Content;
                // The stored account is passed along so the detail page receives it with the
                // tapped fund.
                await Navigation.PushAsync(new MutualFundRecommendDetail(data, _mfAcc));
            }
        }
    }
}
