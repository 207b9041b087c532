/*
 * Shows a page for choosing the source account of a card application transfer, and hands the
 * account list view, the display updates and the handling of a chosen account to a
 * CardApplyTransferPageCallback. The constructor stores its inputs, removes the curtain overlay,
 * queues UpdateDisplay and subscribes to "getcash-completed" so the page can take itself off the
 * navigation stack. UpdateDisplay builds the selection view once through the callback and lays it
 * over the page. The nested callback class sends each pick back to OnFromAccountSelected on the
 * main thread, which records FromAccount and passes the account on to the page callback.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardApplyTransferPage : ContentPage
    {
        /// <summary>
        /// Adapter given to the selection view: every account is selectable, and picks are sent
        /// back to the owning page.
        /// </summary>
        private class FromAccountSelectionViewCallback : IAccountSelectionViewCallback
        {
            CardApplyTransferPage transferPage;

            public FromAccountSelectionViewCallback(CardApplyTransferPage transferPage)
            {
                this.transferPage = transferPage;
            }

            public bool IsAccountSelectable(object account)
            {
                return true;
            }

            public void OnAccountSelected(object account)
            {
                // When an AccountEntity has a non-empty Ref_CR038, that value is moved into AccNo
                // and Ref_CR038 is cleared, so the same object passed on carries it in AccNo.
                if (account is DTO.AccountEntity acc &&
                    ExtentionStaticClass.IsNullOrEmpty(acc.Ref_CR038) == false)
                {
                    acc.AccNo = acc.Ref_CR038;
                    acc.Ref_CR038 = null;
                }

                // The forwarding is posted to the main thread and is not awaited here, so this
                // method returns before the page has handled the pick.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await transferPage.OnFromAccountSelected(account);
                });
            }

            public Page GetPage()
            {
                return transferPage;
            }
        }

        private CardApplyTransferPageCallback _callback;
        private View FromAccountSelectionView;

        public EventHandler AmountHeaderLabelTapped;

        public string BackButtonLabel { get; set; }
        public string PageTitle { get; set; }

        /// <summary>
        /// 出金帳號另外宣告object保存以適應各種型別的值
        /// CardApplyAccountSelectorPage所回傳的出\入金帳號型別為AccountEntity
        /// </summary>
        public object FromAccount { get; set; }
        public bool FixedFromAccount { get; set; }
        public bool ForceAllowChangeFromAccount { get; set; }

        private bool _curtainRemoved = false;

        public CardApplyTransferPage(
            string pageTitle,
            string backButtonLabel,
            object fromAccount,
            CardApplyTransferPageCallback callback)
        {
            PageTitle = pageTitle;

            BackButtonLabel = backButtonLabel;

            FromAccount = fromAccount;

            _callback = callback;

            InitializeComponent();

            // The curtain is removed straight after InitializeComponent, so the _curtainRemoved
            // check in PrepareFromAccountSelectionView finds it already true.
            PageLayout.Children.Remove(CurtainView);
            _curtainRemoved = true;

            NavigationPage.SetHasNavigationBar(this, false);

            TapGestureRecognizer fromAccountSelectionTapGesture = new TapGestureRecognizer();
            FromAccountImage.GestureRecognizers.Add(fromAccountSelectionTapGesture);
            FromAccountLabel.GestureRecognizers.Add(fromAccountSelectionTapGesture);
            FromAccountSmallLabel.GestureRecognizers.Add(fromAccountSelectionTapGesture);

            // Posted to the main thread instead of run inline, so the display setup is queued
            // rather than done during construction.
            Device.BeginInvokeOnMainThread(UpdateDisplay);

            FixedFromAccount = false;

            //綁定取現成功訊息
            MessagingCenter.Subscribe<object>(this, "getcash-completed", obj =>
            {
                // The message handler may run off the UI thread, so removing the page is
                // marshalled to the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.RemovePage(this);
                });
            });

            //取得未模糊的overview背景作為模糊化背景
            BackgroundImageView.Source = CoverImageUtils.GetImageCoverTransaction();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // FromAccountSelectionView stays null until UpdateDisplay has built it, so no reload
            // happens before the view exists.
            if (FromAccountSelectionView != null)
            {
                await ReloadData();
            }
        }

        private void UpdateFromAccountDisplay()
        {
            _callback?.UpdateFromAccountDisplay(
                FromAccountImage, 
                FromAccountLabel, 
                FromAccountSmallLabel, 
                AvailableLabel,
                FromAccount);
        }

        private void UpdateBackNavigationBar()
        {
            BackNavigationBar.Text = BrasaRex.Resources.StringResources.button_back;
        }

        private void PrepareFromAccountSelectionView()
        {
            // The view is built only once; later calls leave the existing view and its position in
            // the layout as they are.
            if (FromAccountSelectionView == null)
            {
                FromAccountSelectionView = _callback?.CreateFromAccountSelectionView(
                    new FromAccountSelectionViewCallback(this),
                    FromAccount);

                // Moves the list 240 units down from the top of its full-page rectangle, leaving
                // the area above it visible.
                FromAccountSelectionView.Margin = new Thickness(0, 240, 0, 0);

                if (_curtainRemoved == false)
                {
                    PageLayout.Children.Remove(CurtainView);
                    _curtainRemoved = true;
                }

                // Rectangle (0,0,1,1) with SizeProportional places the view at the origin, filling
                // the layout's full width and height.
                PageLayout.Children.Add(FromAccountSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

                // Only views that implement IAccountSelectionView are told that loading has
                // started.
                if (FromAccountSelectionView is IAccountSelectionView)
                {
                    ((IAccountSelectionView)FromAccountSelectionView).OnAccountSelectionLoading();
                }
            }
        }

        private async void UpdateDisplay()
        {
            UpdateBackNavigationBar();

            UpdateFromAccountDisplay();

            // Resets the offsets and the title opacity so the panel and the title show in their
            // resting positions.
            BackgroundView.TranslationY = 0;
            AccountSelectionPanel.TranslationY = 0;

            PageTitleLabel.Opacity = 1;

            PrepareFromAccountSelectionView();

            if (FromAccountSelectionView != null)
            {
                FromAccountSelectionView.IsVisible = true;
                FromAccountSelectionView.TranslationX = 0;
            }
        }

        public async Task OnFromAccountSelected(object account)
        {
            // FromAccount is set before the callback runs, so the callback reads the new value
            // through the page.
            FromAccount = account;

            await _callback?.OnFromAccountSelected(this, account);
        }

        public void BackButtonTapped(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }

        protected override bool OnBackButtonPressed()
        {
            // Both branches return true, so the back press is always handled here and never passed
            // on.
            if (SAL.PrinoMex.Current.IsNewOverviewGridPage)
            {
                NavigationUtils.GoToOverviewPage();
            }
            else
            {
                Navigation.PopAsync();
            }
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public async Task ReloadData()
        {
            // Only the concrete Transfer FromAccountSelectionView is refreshed; views of other
            // types are left as they are. The new token is never cancelled.
            BrasaRex.Views.Transfer.FromAccountSelectionView accountSelectionView = FromAccountSelectionView as BrasaRex.Views.Transfer.FromAccountSelectionView;
            if (accountSelectionView != null)
            {
                var cts = new CancellationTokenSource();
                await accountSelectionView.Refresh(cts.Token);
            }
        }
    }
}
