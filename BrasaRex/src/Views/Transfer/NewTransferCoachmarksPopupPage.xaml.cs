/*
 * Shows a coachmark popup over the new-transfer screen, with a three-tab strip built in code for
 * own, other and PromptPay transfers. The constructor lays the strip onto FocusLayout, then starts
 * with the middle, other-account tab highlighted by calling SetOtherAccountMode. Each Set*Mode
 * method sets one public flag true and the other two false, then calls UpdateTabDisplay.
 * UpdateTabDisplay turns those flags into underline visibility and label opacity.
 * CloseButton_Clicked records the coachmark as shown and pops the popup once.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTransferCoachmarksPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// These labels and underlines are kept as fields so UpdateTabDisplay can restyle them
        /// after construction.
        /// </summary>
        private Label ownLabel;
        private Label promptPayLabel;
        private Label otherLabel;
        private BoxView ownLine;
        private BoxView promptPayLine;
        private BoxView otherLine;
        /// <summary>
        /// Set on the first close, so repeated taps don't pop the popup stack again.
        /// </summary>
        private bool _closed;

        /// <summary>
        /// Setting these flags directly changes nothing on screen. The display follows them only
        /// when a Set*Mode method runs UpdateTabDisplay.
        /// </summary>
        public bool IsOwnAccount { get; set; }
        public bool IsPromptPay { get; set; }
        public bool IsOtherAccount { get; set; }

        /// <summary>
        /// Used both for the grid row and for the grid's absolute height in FocusLayout, which
        /// keeps the two equal.
        /// </summary>
        private double tabHeight = 46;

        public NewTransferCoachmarksPopupPage(ImageSource toAccountImageSource)
        {
            InitializeComponent();

            ToAccountImage.Source = toAccountImageSource;
            ToAccountLabel.Text = TransferResources.transfer_placeholder_to_own_account;

            // One row and three equal star columns give each tab a third of the width.
            Grid tabGrid = new Grid()
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                RowDefinitions =    {
                                        new RowDefinition()
                                        {
                                            Height = tabHeight
                                        }
                                    },
                ColumnDefinitions = {
                                        new ColumnDefinition()
                                        {
                                            Width = GridLength.Star
                                        },
                                        new ColumnDefinition()
                                        {
                                            Width = GridLength.Star
                                        },
                                        new ColumnDefinition()
                                        {
                                            Width = GridLength.Star
                                        }
                                    }
            };

            // Column order is own (0), other (1), PromptPay (2), so the other-account tab selected
            // at startup sits in the middle.
            AbsoluteLayout ownAccountItem = new AbsoluteLayout();
            tabGrid.Children.Add(ownAccountItem, 0, 0);

            AbsoluteLayout otherAccountItem = new AbsoluteLayout();
            tabGrid.Children.Add(otherAccountItem, 1, 0);

            AbsoluteLayout promptPayItem = new AbsoluteLayout();
            tabGrid.Children.Add(promptPayItem, 2, 0);

            // All labels start at half opacity, and UpdateTabDisplay raises the selected one to 1.
            ownLabel = new Label()
            {
                Text = TransferResources.newtransfer_own,
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-Action"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Opacity = 0.5
            };
            // Proportional width and height of 1 make the label fill its cell, so the centered
            // text sits in the middle of the tab.
            ownAccountItem.Children.Add(ownLabel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);

            otherLabel = new Label()
            {
                Text = TransferResources.newtransfer_other,
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-Action"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Opacity = 0.5
            };
            otherAccountItem.Children.Add(otherLabel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);

            promptPayLabel = new Label()
            {
                Text = TransferResources.newtransfer_promptpay,
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-Action"],
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Opacity = 0.5
            };
            promptPayItem.Children.Add(promptPayLabel, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);

            // Underlines start hidden and are shown only for the selected tab.
            ownLine = new BoxView()
            {
                Color = (Color)Xamarin.Forms.Application.Current.Resources["ReddishGrayColor"],
                IsVisible = false
            };
            // Proportional X of 0.5 and Y of 1 center the line at the bottom of the cell. Its size
            // stays a fixed 80 by 2 units.
            ownAccountItem.Children.Add(ownLine, new Rectangle(0.5, 1, 80, 2), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

            otherLine = new BoxView()
            {
                Color = (Color)Xamarin.Forms.Application.Current.Resources["ReddishGrayColor"],
                IsVisible = false
            };
            otherAccountItem.Children.Add(otherLine, new Rectangle(0.5, 1, 80, 2), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

            promptPayLine = new BoxView()
            {
                Color = (Color)Xamarin.Forms.Application.Current.Resources["ReddishGrayColor"],
                IsVisible = false
            };
            promptPayItem.Children.Add(promptPayLine, new Rectangle(0.5, 1, 80, 2), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

            // Only the width is proportional, so the strip spans FocusLayout's full width at the
            // top while its height stays an absolute 46.
            FocusLayout.Children.Add(tabGrid, new Rectangle(0, 0, 1, tabHeight), AbsoluteLayoutFlags.WidthProportional);

            // This call comes last because UpdateTabDisplay needs all six controls to exist.
            SetOtherAccountMode();
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            if (_closed)
            {
                return;
            }

            _closed = true;

            // Marks the "newtransfer" coachmarks as shown through PrinoMex.Current before the
            // popup is removed.
            PrinoMex.Current.SetShownCoachmarks("newtransfer", true);

            // The pop is animated only when the animation service reports that animations are
            // enabled.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled());
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back button as handled, so it does not dismiss the popup
            // and only the close button closes it.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Shifts Pointer right by a quarter of the width from DeviceInfo.Current. For example,
            // a 360-wide screen moves it 90 units. This runs on every appearance.
            Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
        }

        public void SetOwnAccountMode()
        {
            IsOwnAccount = true;
            IsOtherAccount = false;
            IsPromptPay = false;
            UpdateTabDisplay();
        }

        public void SetOtherAccountMode()
        {
            IsOwnAccount = false;
            IsOtherAccount = true;
            IsPromptPay = false;
            UpdateTabDisplay();
        }

        public void SetPromptPayMode()
        {
            IsOwnAccount = false;
            IsOtherAccount = false;
            IsPromptPay = true;
            UpdateTabDisplay();
        }

        private void UpdateTabDisplay()
        {
            // Visibility and opacity come straight from the flags, so if more than one flag were
            // true, more than one tab would look selected.
            ownLine.IsVisible = IsOwnAccount;
            otherLine.IsVisible = IsOtherAccount;
            promptPayLine.IsVisible = IsPromptPay;

            ownLabel.Opacity = IsOwnAccount ? 1 : 0.5;
            otherLabel.Opacity = IsOtherAccount ? 1 : 0.5;
            promptPayLabel.Opacity = IsPromptPay ? 1 : 0.5;
        }
    }
}
