/*
 * Builds the settings screen in code: a hidden back bar over a scrolling stack of menu groups and
 * switches whose texts and toggles bind to view-model properties.
 */
using System;
using Xamarin.Forms;
using static BrasaRex.Views.Overview.MainPage;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.UserProfile
{
    public partial class SettingContentView : ContentView, OnTabBarItemAppearing
    {
        // Switches created in InitializeComponent below and used by the toggle handlers.
        private Switch SwitchIsMask;
        private Switch EnableBioToggle;

        /// <summary>
        /// Builds the settings tree in code; every text binds to a view-model property by name.
        /// </summary>
        private void InitializeComponent()
        {
            Color Resource(string key) => (Color)Application.Current.Resources[key];

            Label CreateLabel(string textPath, string styleKey)
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, textPath);
                label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
                return label;
            }

            BoxView CreateSeparator(Thickness margin)
            {
                return new BoxView
                {
                    Color = Color.FromHex("#E0E0E0"),
                    HeightRequest = 1,
                    WidthRequest = 375,
                    Margin = margin
                };
            }

            StackLayout CreateCategoryHeader(string textPath, Thickness labelMargin)
            {
                var header = new StackLayout
                {
                    WidthRequest = 376,
                    HeightRequest = 37,
                    BackgroundColor = Color.FromHex("#F8F8F8")
                };

                var label = CreateLabel(textPath, "Style-Label-SubBodyRoboBold");
                label.Margin = labelMargin;
                label.Opacity = 0.4;
                header.Children.Add(label);

                return header;
            }

            StackLayout CreateMenuGroup()
            {
                return new StackLayout
                {
                    Margin = new Thickness(20, 0, 0, 0),
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Vertical,
                    Spacing = 1
                };
            }

            ListItemMenu CreateMenu(string textPath, EventHandler clicked)
            {
                var menu = new ListItemMenu();
                menu.SetBinding(ListItemMenu.TextProperty, textPath);
                menu.Clicked += clicked;
                return menu;
            }

            Grid CreateItemGrid(params GridLength[] rowHeights)
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Margin = new Thickness(0, 14, 0, 0),
                    Padding = new Thickness(0)
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                foreach (var height in rowHeights)
                    grid.RowDefinitions.Add(new RowDefinition { Height = height });
                return grid;
            }

            Switch CreateSwitch(string isToggledPath)
            {
                var toggle = new Switch
                {
                    Margin = new Thickness(20, 0),
                    WidthRequest = 51
                };
                toggle.SetBinding(Switch.IsToggledProperty, isToggledPath);
                return toggle;
            }

            void Place(Grid grid, View view, int row, int column, int columnSpan = 1)
            {
                Grid.SetRow(view, row);
                Grid.SetColumn(view, column);
                if (columnSpan > 1)
                    Grid.SetColumnSpan(view, columnSpan);
                grid.Children.Add(view);
            }

            BackgroundColor = Resource("WhiteBackgroundColor");

            var rootGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Back navigation bar (hidden)
            var backNavigationBar = new SyrorelBackNavigationBar { IsVisible = false };
            backNavigationBar.SetBinding(SyrorelBackNavigationBar.TextProperty, "BackPage_More");
            backNavigationBar.Clicked += BackButton_Clicked;
            Place(rootGrid, backNavigationBar, 0, 0);

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var mainStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };

            // Page title, triple tap opens the test actions
            var titleStack = new StackLayout
            {
                Padding = new Thickness(20, 46, 20, 0),
                Margin = new Thickness(0),
                HeightRequest = 64
            };
            var titleLabel = CreateLabel("Page_Setting", "Style-Label-SubMain");
            titleLabel.Margin = new Thickness(0, 0, 0, 0);
            var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 3 };
            titleTap.Tapped += TapGestureRecognizer_Tapped;
            titleLabel.GestureRecognizers.Add(titleTap);
            titleStack.Children.Add(titleLabel);
            mainStack.Children.Add(titleStack);

            // Profile menus
            var profileMenus = CreateMenuGroup();
            var editProfileMenu = CreateMenu("Menu_EditProfile", EditProfile_OnClicked);
            editProfileMenu.AutomationId = "lbl_editProfileSetting_VerEmail";
            profileMenus.Children.Add(editProfileMenu);
            profileMenus.Children.Add(CreateMenu("Menu_ChangePIN", ChangePIN_OnClicked));
            profileMenus.Children.Add(CreateMenu("Menu_ChangeMobile", ChangeMobile_OnClicked));
            var changeLanguageMenu = new ListItemMenuWithoutUnderLine();
            changeLanguageMenu.SetBinding(ListItemMenuWithoutUnderLine.TextProperty, "Menu_ChangeLanguage");
            changeLanguageMenu.Clicked += ChangeLanguage_OnClicked;
            profileMenus.Children.Add(changeLanguageMenu);
            mainStack.Children.Add(profileMenus);

            mainStack.Children.Add(CreateSeparator(new Thickness(0)));

            // Account settings
            mainStack.Children.Add(CreateCategoryHeader("Category_AccountSetting", new Thickness(20, 8, 0, 0)));
            mainStack.Children.Add(CreateSeparator(new Thickness(0)));

            var accountMenus = CreateMenuGroup();
            accountMenus.Children.Add(CreateMenu("Menu_ManageAccount", ManageAccount_OnClicked));

            var transactionLimitStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 14, 0, 0),
                Spacing = 0,
                Padding = new Thickness(0)
            };
            var transactionLimitTap = new TapGestureRecognizer();
            transactionLimitTap.Tapped += TransactionLimit_OnClicked;
            transactionLimitStack.GestureRecognizers.Add(transactionLimitTap);
            transactionLimitStack.Children.Add(CreateLabel("Menu_TransactionLimit", "Style-Label-MainBodyMedium"));
            var transactionLimitDescription = CreateLabel("SubMenu_TransactionLimit", "Style-Label-SubBody");
            transactionLimitDescription.TextColor = Resource("BrownishGrayColor");
            transactionLimitDescription.Margin = new Thickness(0, 0, 0, 0);
            transactionLimitStack.Children.Add(transactionLimitDescription);
            transactionLimitStack.Children.Add(CreateSeparator(new Thickness(0, 10, 0, 0)));
            accountMenus.Children.Add(transactionLimitStack);

            var maskGrid = CreateItemGrid(GridLength.Auto, GridLength.Auto, GridLength.Auto);
            Place(maskGrid, CreateLabel("Mask_Account", "Style-Label-MainBodyMedium"), 0, 0);
            SwitchIsMask = CreateSwitch("Is_mask");
            Place(maskGrid, SwitchIsMask, 0, 1);
            SwitchIsMask.Toggled += Mask_Account_OnToggled;
            var maskDescription = CreateLabel("Mask_L", "Style-Label-SubBody");
            maskDescription.TextColor = Resource("BrownishGrayColor");
            Place(maskGrid, maskDescription, 1, 0);
            accountMenus.Children.Add(maskGrid);
            mainStack.Children.Add(accountMenus);

            mainStack.Children.Add(CreateSeparator(new Thickness(0, 10, 0, 0)));

            // App settings
            mainStack.Children.Add(CreateCategoryHeader("Category_AppSetting", new Thickness(20, 7, 0, 0)));
            mainStack.Children.Add(CreateSeparator(new Thickness(0)));

            var appMenus = CreateMenuGroup();
            appMenus.Children.Add(CreateMenu("Menu_Notification_email", NotificationEmail_OnClicked));
            appMenus.Children.Add(CreateMenu("Menu_Bill_alert", BillAlert_OnClicked));
            var unlockPinMenu = CreateMenu("Menu_UnlockPIN", UnlockPIN_OnClicked);
            unlockPinMenu.IsVisible = false;
            appMenus.Children.Add(unlockPinMenu);
            appMenus.Children.Add(CreateMenu("Menu_UnlockOTP", UnlockOTP_OnClicked));

            var touchIdGrid = CreateItemGrid(GridLength.Auto, GridLength.Auto, GridLength.Auto);
            touchIdGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSupportTouchID");
            Place(touchIdGrid, CreateLabel("Menu_EnableTouchID", "Style-Label-MainBodyMedium"), 0, 0);
            var touchIdSwitch = CreateSwitch("IsEnableTouchID");
            touchIdSwitch.Toggled += EnableTouchID_OnToggled;
            Place(touchIdGrid, touchIdSwitch, 0, 1);
            var touchIdDescription = CreateLabel("Menu_Desc_EnableTouchID", "Style-Label-SubBody");
            touchIdDescription.TextColor = Resource("BrownishGrayColor");
            touchIdDescription.Margin = new Thickness(0, 17, 20, 0);
            Place(touchIdGrid, touchIdDescription, 1, 0, 2);
            var touchIdLine = new BoxView
            {
                Color = Resource("LightGrayColor"),
                HeightRequest = 1,
                Margin = new Thickness(0, 21, 0, 0)
            };
            Place(touchIdGrid, touchIdLine, 2, 0, 2);
            appMenus.Children.Add(touchIdGrid);

            var enlargeFontGrid = CreateItemGrid(GridLength.Auto, GridLength.Auto);
            Place(enlargeFontGrid, CreateLabel("Menu_EnlargeFont", "Style-Label-MainBodyMedium"), 0, 0);
            var enlargeFontSwitch = CreateSwitch("IsEnlargeFont");
            enlargeFontSwitch.Toggled += IsEnlargeFont_OnToggled;
            Place(enlargeFontGrid, enlargeFontSwitch, 0, 1);
            appMenus.Children.Add(enlargeFontGrid);
            mainStack.Children.Add(appMenus);

            mainStack.Children.Add(CreateSeparator(new Thickness(0, 10, 0, 0)));

            // Other
            mainStack.Children.Add(CreateCategoryHeader("Category_Other", new Thickness(20, 7, 0, 0)));
            mainStack.Children.Add(CreateSeparator(new Thickness(0)));

            var otherMenus = CreateMenuGroup();
            otherMenus.Children.Add(CreateMenu("Menu_Help", Helps_OnClicked));
            var withdrawConsentMenu = CreateMenu("Menu_WithdrawConsent", WithdrawConsent_OnClicked);
            withdrawConsentMenu.SetValue(ListItemMenu.LabelAutomationIdProperty, "lblWithdrawConsent");
            otherMenus.Children.Add(withdrawConsentMenu);

            var versionGrid = CreateItemGrid(GridLength.Auto, new GridLength(1, GridUnitType.Star));
            Place(versionGrid, CreateLabel("Menu_Version", "Style-Label-MainBodyMedium"), 0, 0);
            var versionValue = CreateLabel("Version_Value", "Style-Label-MainBody");
            versionValue.HorizontalTextAlignment = TextAlignment.End;
            versionValue.VerticalTextAlignment = TextAlignment.Center;
            versionValue.Margin = new Thickness(0, 0, 33, 0);
            Place(versionGrid, versionValue, 0, 1);
            var versionLine = new BoxView
            {
                Color = Resource("LineSeparatorColor"),
                HeightRequest = 1,
                Margin = new Thickness(0, 10, 0, 0)
            };
            Place(versionGrid, versionLine, 1, 0, 2);
            otherMenus.Children.Add(versionGrid);

            var biometricGrid = CreateItemGrid(GridLength.Auto, GridLength.Auto, GridLength.Auto);
            Place(biometricGrid, CreateLabel("Menu_RevokeBio", "Style-Label-MainBodyMedium"), 0, 0);
            EnableBioToggle = CreateSwitch("IsEnableBiometric");
            EnableBioToggle.Toggled += IsEnableBiometric_OnToggled;
            Place(biometricGrid, EnableBioToggle, 0, 1);
            var biometricDescription = CreateLabel("Menu_Desc_RevokeBio", "Style-Label-SubBody");
            biometricDescription.TextColor = Resource("BrownishGrayColor");
            biometricDescription.Margin = new Thickness(0, 17, 20, 0);
            Place(biometricGrid, biometricDescription, 1, 0, 2);
            var biometricLine = new BoxView
            {
                Color = Resource("LineSeparatorColor"),
                HeightRequest = 1,
                Margin = new Thickness(0, 10, 0, 0)
            };
            Place(biometricGrid, biometricLine, 2, 0, 2);
            otherMenus.Children.Add(biometricGrid);

            var cancelUserMenu = new ListItemMenuWithoutUnderLine();
            cancelUserMenu.SetBinding(ListItemMenuWithoutUnderLine.TextProperty, "Menu_CancelUser");
            cancelUserMenu.Clicked += CancelUser_OnClicked;
            otherMenus.Children.Add(cancelUserMenu);
            mainStack.Children.Add(otherMenus);

            scrollView.Content = mainStack;
            Place(rootGrid, scrollView, 1, 0);

            Content = rootGrid;
        }
    }
}
