/*
 * Builds a three-tab strip for choosing a transfer destination type, and shows one
 * account-selection view below it for each tab. A tap first runs
 * PrinoMex.Current.isCircuitBreaker, and only when that returns true does it call the matching
 * Set…Mode method. That method marks exactly one mode as active on both this view and the page
 * callback, then calls UpdateTabDisplay. UpdateTabDisplay creates each selection view on its first
 * selection, keeps it afterwards, and toggles visibility so only the active one shows. The source
 * account is cached in fromAccount so that views created later still receive it.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    /// <summary>
    /// View สำหรับจัดการการโอนแยกตามบัญชีต่างๆ
    /// </summary>
    public class NewTransferSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        /// <summary>
        /// _callback is handed unchanged to every child selection view built in UpdateTabDisplay,
        /// while _newTransferPageCallback only receives the mode flags.
        /// </summary>
        private IAccountSelectionViewCallback _callback;
        private NewTransferPageCallback _newTransferPageCallback;

        /// <summary>
        /// These stay null until their tab is first selected; once created they are reused and
        /// never rebuilt, so their loaded contents survive switching between tabs.
        /// </summary>
        private OwnAccountSelectionView ownAccountSelectionView = null;
        private PromptPaySelectionView promptPaySelectionView = null;
        private OtherAccountSelectionView otherAccountSelectionView = null;

        private Label ownLabel;
        private Label promptPayLabel;
        private Label otherLabel;

        private BoxView ownLine;
        private BoxView promptPayLine;
        private BoxView otherLine;

        /// <summary>
        /// This value is used as the grid row height, as the strip's absolute height and as the top
        /// margin of each child view, which places the content directly under the tabs.
        /// </summary>
        double tabHeight = 46;

        /// <summary>
        /// Each Set…Mode method sets exactly one of these to true. Until one of those methods is
        /// first called, all three are false, no tab is highlighted and no content view exists.
        /// </summary>
        public bool IsOwnAccount { get; set; }
        public bool IsPromptPay { get; set; }
        public bool IsOtherAccount { get; set; }

        /// <summary>
        /// Cached so that a selection view created after SetFromAccount still gets the account; it
        /// stays null if SetFromAccount is never called.
        /// </summary>
        private AccountEntity fromAccount;

        public NewTransferSelectionView(IAccountSelectionViewCallback callback, NewTransferPageCallback newTransferPageCallback)
        {
            _callback = callback;
            _newTransferPageCallback = newTransferPageCallback;

            BackgroundColor = Color.White;

            // The three star columns split the width equally, so on a 360-wide view each tab is
            // 120 wide.
            var mainGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition{ Height = tabHeight }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) }
                }
            };

            var ownTab = new AbsoluteLayout();
            var ownTapGesture = new TapGestureRecognizer();
            ownTapGesture.Tapped += OwnTab_Tapped;
            ownTab.GestureRecognizers.Add(ownTapGesture);
            mainGrid.Children.Add(ownTab, 0, 0);

            // On screen the columns run own, other, PromptPay, which is not the order the fields
            // are declared in.
            var otherTab = new AbsoluteLayout();
            var otherTapGesture = new TapGestureRecognizer();
            otherTapGesture.Tapped += OtherTab_Tapped;
            otherTab.GestureRecognizers.Add(otherTapGesture);
            mainGrid.Children.Add(otherTab, 1, 0);

            var promptPayTab = new AbsoluteLayout();
            var promptPayTapGesture = new TapGestureRecognizer();
            promptPayTapGesture.Tapped += PromptPayTab_Tapped;
            promptPayTab.GestureRecognizers.Add(promptPayTapGesture);
            mainGrid.Children.Add(promptPayTab, 2, 0);

            ownLabel = new Label
            {
                Text = BrasaRex.Resources.TransferResources.newtransfer_own,
                Style = (Style)Application.Current.Resources["Style-Label-Action"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Opacity = 0.5
            };
            // SizeProportional with width and height 1 makes the label fill its whole tab, so the
            // centred text sits in the middle of the cell.
            ownTab.Children.Add(ownLabel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            otherLabel = new Label
            {
                Text = BrasaRex.Resources.TransferResources.newtransfer_other,
                Style = (Style)Application.Current.Resources["Style-Label-Action"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Opacity = 0.5
            };
            otherTab.Children.Add(otherLabel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            promptPayLabel = new Label
            {
                Text = BrasaRex.Resources.TransferResources.newtransfer_promptpay,
                Style = (Style)Application.Current.Resources["Style-Label-Action"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Opacity = 0.5
            };
            promptPayTab.Children.Add(promptPayLabel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            ownLine = new BoxView
            {
                Color = (Color)Application.Current.Resources["ReddishGrayColor"],
                IsVisible = false
            };
            // PositionProportional puts the 80 by 2 underline horizontally centred (x 0.5) and
            // against the tab's bottom edge (y 1), while its size stays absolute.
            ownTab.Children.Add(ownLine, new Rectangle(0.5, 1, 80, 2), AbsoluteLayoutFlags.PositionProportional);

            otherLine = new BoxView
            {
                Color = (Color)Application.Current.Resources["ReddishGrayColor"],
                IsVisible = false
            };
            otherTab.Children.Add(otherLine, new Rectangle(0.5, 1, 80, 2), AbsoluteLayoutFlags.PositionProportional);

            promptPayLine = new BoxView
            {
                Color = (Color)Application.Current.Resources["ReddishGrayColor"],
                IsVisible = false
            };
            promptPayTab.Children.Add(promptPayLine, new Rectangle(0.5, 1, 80, 2), AbsoluteLayoutFlags.PositionProportional);

            // The width is proportional (1 means full width) but the height is absolute at
            // tabHeight, so the strip stays 46 high at the top of this view.
            Children.Add(mainGrid, new Rectangle(0, 0, 1, tabHeight), AbsoluteLayoutFlags.WidthProportional);
        }

        private void OwnTab_Tapped(object sender, EventArgs e)
        {
            ContentPage contentPage = NavigationUtils.GetContentPage(this);

            // The mode changes only when this check returns true; otherwise the tap has no effect
            // here. Each tab passes its own first string.
            if (PrinoMex.Current.isCircuitBreaker("1", contentPage, true, "MENU"))
            {
                SetOwnAccountMode();
            }
        }

        private void OtherTab_Tapped(object sender, EventArgs e)
        {
            ContentPage contentPage = NavigationUtils.GetContentPage(this);

            if (PrinoMex.Current.isCircuitBreaker("2", contentPage, true, "MENU"))
            {
                SetOtherAccountMode();
            }
        }

        private void PromptPayTab_Tapped(object sender, EventArgs e)
        {
            ContentPage contentPage = NavigationUtils.GetContentPage(this);

            if (PrinoMex.Current.isCircuitBreaker("3", contentPage, true, "MENU"))
            {
                SetPromptPayMode();
            }
        }

        public void SetOwnAccountMode()
        {
            PrinoMex.Current.IsListV2 = true;
            // The same three flags are written to the page callback as to this view, so both agree
            // before UpdateTabDisplay redraws.
            IsOwnAccount = true;
            IsOtherAccount = false;
            IsPromptPay = false;
            _newTransferPageCallback.IsOwnAccount = true;
            _newTransferPageCallback.IsOtherAccount = false;
            _newTransferPageCallback.IsPromptPay = false;
            UpdateTabDisplay();
        }

        public void SetOtherAccountMode()
        {
            PrinoMex.Current.IsListV2 = true;
            // Only the other-account mode sets IsMaskV2, and the other two modes do not reset it
            // afterwards.
            PrinoMex.Current.IsMaskV2 = true;
            IsOwnAccount = false;
            IsOtherAccount = true;
            IsPromptPay = false;
            _newTransferPageCallback.IsOwnAccount = false;
            _newTransferPageCallback.IsOtherAccount = true;
            _newTransferPageCallback.IsPromptPay = false;
            UpdateTabDisplay();
        }

        public void SetPromptPayMode()
        {
            PrinoMex.Current.IsListV2 = true;
            IsOwnAccount = false;
            IsOtherAccount = false;
            IsPromptPay = true;
            _newTransferPageCallback.IsOwnAccount = false;
            _newTransferPageCallback.IsOtherAccount = false;
            _newTransferPageCallback.IsPromptPay = true;
            UpdateTabDisplay();
        }

        private void UpdateTabDisplay()
        {
            // The active tab shows its underline at full opacity 1, while inactive tabs drop to
            // 0.5, the same opacity the labels start with.
            ownLine.IsVisible = IsOwnAccount;
            otherLine.IsVisible = IsOtherAccount;
            promptPayLine.IsVisible = IsPromptPay;

            ownLabel.Opacity = IsOwnAccount ? 1 : 0.5;
            otherLabel.Opacity = IsOtherAccount ? 1 : 0.5;
            promptPayLabel.Opacity = IsPromptPay ? 1 : 0.5;

            // On the first selection only, the view is built, offset down by tabHeight, sized to
            // fill this layout, given the cached account and told to start loading.
            if (IsOwnAccount && ownAccountSelectionView == null)
            {
                ownAccountSelectionView = new OwnAccountSelectionView(_callback, false, false, true, true);
                ownAccountSelectionView.Margin = new Thickness(0, tabHeight, 0, 0);
                Children.Add(ownAccountSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                ownAccountSelectionView.SetFromAccount(fromAccount);
                ownAccountSelectionView.OnAccountSelectionLoading();
            }

            if (IsOtherAccount && otherAccountSelectionView == null)
            {
                otherAccountSelectionView = new OtherAccountSelectionView(_callback);
                otherAccountSelectionView.Margin = new Thickness(0, tabHeight, 0, 0);
                Children.Add(otherAccountSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                otherAccountSelectionView.SetFromAccount(fromAccount);
                otherAccountSelectionView.OnAccountSelectionLoading();
            }

            if (IsPromptPay && promptPaySelectionView == null)
            {
                // The PromptPay view never receives fromAccount, neither here nor in
                // SetFromAccount.
                promptPaySelectionView = new PromptPaySelectionView(_callback, null, false);
                promptPaySelectionView.Margin = new Thickness(0, tabHeight, 0, 0);
                Children.Add(promptPaySelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                promptPaySelectionView.OnAccountSelectionLoading();
            }

            // This runs for every view already created and hides the unselected ones, so a tab
            // visited earlier keeps its contents but is not shown.
            if (ownAccountSelectionView != null)
            {
                ownAccountSelectionView.IsVisible = IsOwnAccount;
            }

            if (otherAccountSelectionView != null)
            {
                otherAccountSelectionView.IsVisible = IsOtherAccount;
            }

            if (promptPaySelectionView != null)
            {
                promptPaySelectionView.IsVisible = IsPromptPay;
            }
        }

        /// <summary>
        /// Calling this has no effect; a child view starts loading only when UpdateTabDisplay first
        /// creates it.
        /// </summary>
        public void OnAccountSelectionLoading()
        {
            // ไม่จำเป็นต้อง implement ที่นี่ เพราะ mode selection จะทำผ่าน SetMode methods
        }

        public void OnPageDisappearing()
        {
            // The call is forwarded only to views that were created; tabs never opened are skipped
            // by the null-conditional calls.
            ownAccountSelectionView?.OnPageDisappearing();
            promptPaySelectionView?.OnPageDisappearing();
            otherAccountSelectionView?.OnPageDisappearing();
        }

        public void SetFromAccount(AccountEntity account)
        {
            // Updating the cache covers views created later, and the calls below cover the own and
            // other views that already exist.
            this.fromAccount = account;
            ownAccountSelectionView?.SetFromAccount(account);
            otherAccountSelectionView?.SetFromAccount(account);
        }
    }
}
