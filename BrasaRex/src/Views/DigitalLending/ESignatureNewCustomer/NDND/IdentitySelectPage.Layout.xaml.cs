/*
 * Builds the identity-provider selection page in code and keeps the named views in fields for the
 * page's handlers. Tapping the picker's entry, logo or label all go to Bank_Tapped, and choosing a
 * list row goes to Bank_Selected. Bindings to SelectedBank, IsNdidAgent and IsNextButtonEnabled
 * drive the picked provider's logo and name, the service-point row and the Next button.
 */
using BrasaRex.Helpers;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND
{
    public partial class IdentitySelectPage : ContentPage
    {
        private IdentitySelectPage _page;
        /// <summary>
        /// Row of the identity-provider list: the provider's circle logo and name, bound to a
        /// BankEntity built from the provider.
        /// </summary>
        private sealed class BankItemTemplate
        {
            public IdentitySelectPage root;
            public object[] parentValues;

            /// <summary>
            /// Called by the DataTemplate once per row. Each row binds to its own item, so every
            /// item must expose CircleImageSource and BankName.
            /// </summary>
            public object LoadDataTemplate()
            {
                var logo = new Image { WidthRequest = 30, HeightRequest = 30, VerticalOptions = LayoutOptions.Center };
                logo.SetBinding(Image.SourceProperty, "CircleImageSource");
                var name = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
                name.SetBinding(Label.TextProperty, "BankName");
                // A dynamic resource restyles the label if the application's style resource
                // changes later.
                name.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                return new ViewCell
                {
                    View = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(20, 0, 20, 0),
                        Spacing = 15,
                        Children = { logo, name }
                    }
                };
            }
        }

        /// <summary>
        /// Every view field below is assigned only in InitializeComponent, so it is null until that
        /// runs.
        /// </summary>
        private SyrorelEntryLineColor BankEntry;
        /// <summary>
        /// Starts hidden at 50 units tall; its rows use BankItemTemplate.
        /// </summary>
        private ListView BankListView;
        private SyrorelCheckBox CheckBoxConsent;
        private CircleImage ImageBank;
        private CustomLabel LabelBank;
        private Label LbCheckBox;
        private Label LbDetails;
        private ScrollView ScrollViewPage;
        private StackLayout StackStatusBar;
        /// <summary>
        /// Consent box tagged with ID "47"; it starts hidden.
        /// </summary>
        private TermCheckedBox Term47;
        private StackLayout dataview;
        private StackLayout stackBullet;
        /// <summary>
        /// Builds the page in code; every x:Name element is registered in the NameScope, and
        /// BindingContext is the page itself, so the bindings resolve against its own properties.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) =>
                (string)new TranslateExtension { ClassName = "IFinResources", Text = key }.ProvideValue(null);
            ImageSource EmbeddedImage(string source) =>
                (ImageSource)new ImageResourceExtension { Source = source }.ProvideValue(null);
            Color ResourceColor(string key) => (Color)Application.Current.Resources[key];

            var rootLayout = new AbsoluteLayout();
            var rootGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            AbsoluteLayout.SetLayoutBounds(rootGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(rootGrid, AbsoluteLayoutFlags.SizeProportional);
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Navigation bar
            var backBar = new SyrorelBackNavigationBar { AutomationId = "btn_Back" };
            Grid.SetRow(backBar, 0);
            backBar.Clicked += BackButton_Clicked;
            rootGrid.Children.Add(backBar);

            StackStatusBar = new StackLayout { Spacing = 0 };
            Grid.SetRow(StackStatusBar, 1);
            rootGrid.Children.Add(StackStatusBar);

            // Scrollable content
            ScrollViewPage = new ScrollView { Margin = new Thickness(0), HeightRequest = 200 };
            Grid.SetRow(ScrollViewPage, 2);
            Grid.SetColumn(ScrollViewPage, 0);

            dataview = new StackLayout { Margin = new Thickness(13, 0, 0, 0) };

            var titleLabel = new Label { Text = Translate("esig_identitybank"), Margin = new Thickness(7, 0, 0, 0) };
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            dataview.Children.Add(titleLabel);

            var normalSpan = new Span
            {
                Text = Translate("esig_pleaseselectidentitybank"),
                ForegroundColor = ResourceColor("BlackColor"),
                FontSize = 17
            };
            normalSpan.SetBinding(Span.FontFamilyProperty, "SubtitleFontFamilyNormal");
            var boldSpan = new Span
            {
                Text = Translate("esig_pleaseselectidentitybank_bold"),
                ForegroundColor = ResourceColor("BlackColor"),
                FontSize = 17
            };
            boldSpan.SetBinding(Span.FontFamilyProperty, "SubtitleFontFamilyBold");
            var subtitleText = new FormattedString();
            subtitleText.Spans.Add(normalSpan);
            subtitleText.Spans.Add(boldSpan);
            var subtitleLabel = new Label
            {
                AutomationId = "lbl_subtitle",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = true,
                Margin = new Thickness(7, 8, 13, 0),
                FormattedText = subtitleText
            };
            dataview.Children.Add(subtitleLabel);

            stackBullet = new StackLayout { Margin = new Thickness(10, 8, 0, 0) };
            dataview.Children.Add(stackBullet);

            var purposeLabel = new Label { Text = Translate("esig_identity_select_purpose") };
            purposeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            dataview.Children.Add(purposeLabel);

            dataview.Children.Add(new BoxView { HeightRequest = 16 });

            var selectBankLabel = new Label
            {
                Margin = new Thickness(7, 0, 20, -10),
                Text = Translate("esig_selectidentitybank"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = ResourceColor("WarmGrayColor")
            };
            selectBankLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-RSP");
            dataview.Children.Add(selectBankLabel);

            // Bank picker
            var bankLayout = new AbsoluteLayout { HeightRequest = 58, Margin = new Thickness(7, 0, 0, 0) };

            BankEntry = new SyrorelEntryLineColor { AutomationId = "entry_Bank" };
            AbsoluteLayout.SetLayoutBounds(BankEntry, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(BankEntry, AbsoluteLayoutFlags.SizeProportional);
            BankEntry.SetValue(SyrorelEntryLineColor.IsEnableEntryProperty, false);
            BankEntry.SetValue(SyrorelEntryLineColor.TextProperty, "เลือกผู้ให้บริการ");
            BankEntry.SetValue(SyrorelEntryLineColor.HeightRequestEntryProperty, 57d);
            BankEntry.IconImage = EmbeddedImage("BrasaRex.Images.Common.utility_dropdown.png");
            var bankEntryTap = new TapGestureRecognizer();
            bankEntryTap.Tapped += Bank_Tapped;
            BankEntry.GestureRecognizers.Add(bankEntryTap);
            bankLayout.Children.Add(BankEntry);

            ImageBank = new CircleImage { AutomationId = "img_Bank" };
            AbsoluteLayout.SetLayoutBounds(ImageBank, new Rectangle(0, 14, 30, 30));
            ImageBank.SetBinding(Image.SourceProperty, "SelectedBank.CircleImageSource");
            var bankImageTap = new TapGestureRecognizer();
            bankImageTap.Tapped += Bank_Tapped;
            ImageBank.GestureRecognizers.Add(bankImageTap);
            bankLayout.Children.Add(ImageBank);

            LabelBank = new CustomLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(50, 0, 40, 0),
                AutomationId = "lst_baybankaccountbank_c4c"
            };
            AbsoluteLayout.SetLayoutBounds(LabelBank, new Rectangle(0, 0, 1, 57));
            AbsoluteLayout.SetLayoutFlags(LabelBank, AbsoluteLayoutFlags.WidthProportional);
            LabelBank.IsEllipsize = true;
            LabelBank.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyMedium");
            LabelBank.SetBinding(Label.TextProperty, "SelectedBank.BankName");
            var bankLabelTap = new TapGestureRecognizer();
            bankLabelTap.Tapped += Bank_Tapped;
            LabelBank.GestureRecognizers.Add(bankLabelTap);
            bankLayout.Children.Add(LabelBank);

            dataview.Children.Add(bankLayout);

            BankListView = new ListView
            {
                IsVisible = false,
                HeightRequest = 50,
                RowHeight = 50,
                BackgroundColor = ResourceColor("WhiteGrayColor"),
                SeparatorVisibility = SeparatorVisibility.None,
                AutomationId = "listView_Bank",
                Margin = new Thickness(7, 0, 0, 0)
            };
            BankListView.ItemSelected += Bank_Selected;
            var bankTemplateLoader = new BankItemTemplate
            {
                root = this,
                parentValues = new object[] { BankListView, dataview, ScrollViewPage, rootGrid, rootLayout, this }
            };
            BankListView.ItemTemplate = new DataTemplate(bankTemplateLoader.LoadDataTemplate);
            dataview.Children.Add(BankListView);

            dataview.Children.Add(new BoxView { HeightRequest = 24 });

            // Service point search
            var servicePointGrid = new Grid();
            servicePointGrid.SetBinding(VisualElement.IsVisibleProperty, "IsNdidAgent");
            servicePointGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            servicePointGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
            servicePointGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var servicePointImage = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Source = EmbeddedImage("BrasaRex.Images.Common.utility_search.png"),
                AutomationId = "img_FindServicePoint"
            };
            Grid.SetRow(servicePointImage, 0);
            Grid.SetColumn(servicePointImage, 0);
            var servicePointImageTap = new TapGestureRecognizer();
            servicePointImageTap.Tapped += FindNdidServicePointTapped;
            servicePointImage.GestureRecognizers.Add(servicePointImageTap);
            servicePointGrid.Children.Add(servicePointImage);

            var servicePointLabel = new Label
            {
                Text = Translate("esig_iconfirm_part2"),
                TextColor = ResourceColor("ReddishGrayColor"),
                AutomationId = "lbl_FindServicePoint"
            };
            Grid.SetRow(servicePointLabel, 0);
            Grid.SetColumn(servicePointLabel, 1);
            servicePointLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-LabelMainBodyRobo");
            var servicePointLabelTap = new TapGestureRecognizer();
            servicePointLabelTap.Tapped += FindNdidServicePointTapped;
            servicePointLabel.GestureRecognizers.Add(servicePointLabelTap);
            servicePointGrid.Children.Add(servicePointLabel);

            dataview.Children.Add(servicePointGrid);

            var servicePointSpacer = new BoxView { HeightRequest = 10 };
            servicePointSpacer.SetBinding(VisualElement.IsVisibleProperty, "IsNdidAgent");
            dataview.Children.Add(servicePointSpacer);

            // Consent
            Term47 = new TermCheckedBox { Margin = new Thickness(0, 0, 20, 0), IsVisible = false };
            Term47.ID = "47";
            Term47.TextBeforeBold = Translate("esig_accepttermidentity");
            Term47.TextBold = Translate("ifinconfirminformation_read_detail");
            dataview.Children.Add(Term47);

            var consentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                IsVisible = false
            };
            consentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            consentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            consentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
            consentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            consentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            CheckBoxConsent = new SyrorelCheckBox { Margin = new Thickness(-20, -15, 0, 0), AutomationId = "chkbox_Consent" };
            Grid.SetRow(CheckBoxConsent, 0);
            Grid.SetColumn(CheckBoxConsent, 0);
            CheckBoxConsent.Checked += CheckBoxConsent_Checked;
            consentGrid.Children.Add(CheckBoxConsent);

            LbCheckBox = new Label
            {
                Margin = new Thickness(-10, 0, 0, 0),
                Text = Translate("esig_accepttermidentity"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(LbCheckBox, 0);
            Grid.SetColumn(LbCheckBox, 1);
            LbCheckBox.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            LbCheckBox.SetDynamicResource(Label.TextColorProperty, "BlackColor");
            consentGrid.Children.Add(LbCheckBox);

            LbDetails = new Label
            {
                Margin = new Thickness(-10, 10, 0, 0),
                Text = Translate("ifinconfirminformation_read_detail"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                AutomationId = "lbl_Details"
            };
            Grid.SetRow(LbDetails, 1);
            Grid.SetColumn(LbDetails, 1);
            LbDetails.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyMedium");
            LbDetails.SetDynamicResource(Label.TextColorProperty, "BlackColor");
            var detailsTap = new TapGestureRecognizer();
            detailsTap.Tapped += LbDetails_Tapped;
            LbDetails.GestureRecognizers.Add(detailsTap);
            consentGrid.Children.Add(LbDetails);

            var consentRemarkLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 20),
                Text = Translate("esig_remarkaccepttermidentity"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = ResourceColor("WarmGrayColor")
            };
            Grid.SetRow(consentRemarkLabel, 2);
            Grid.SetColumn(consentRemarkLabel, 0);
            Grid.SetColumnSpan(consentRemarkLabel, 2);
            consentRemarkLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            consentGrid.Children.Add(consentRemarkLabel);

            dataview.Children.Add(consentGrid);

            var remarkLabel = new Label
            {
                Margin = new Thickness(0, 0, 20, 48),
                Text = Translate("esig_remarkaccepttermidentity"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = ResourceColor("WarmGrayColor")
            };
            Grid.SetRow(remarkLabel, 3);
            Grid.SetColumn(remarkLabel, 0);
            remarkLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            dataview.Children.Add(remarkLabel);

            ScrollViewPage.Content = dataview;
            rootGrid.Children.Add(ScrollViewPage);

            // Next button
            var nextButton = new Button { Text = Translate("nextbutton"), AutomationId = "btn_Next" };
            Grid.SetRow(nextButton, 4);
            Grid.SetColumn(nextButton, 0);
            nextButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            nextButton.SetBinding(VisualElement.IsEnabledProperty, "IsNextButtonEnabled");
            nextButton.Clicked += NextButton_OnClicked;
            rootGrid.Children.Add(nextButton);

            rootLayout.Children.Add(rootGrid);

            _page = this;
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("_page", this);
            nameScope.RegisterName("StackStatusBar", StackStatusBar);
            nameScope.RegisterName("ScrollViewPage", ScrollViewPage);
            nameScope.RegisterName("dataview", dataview);
            nameScope.RegisterName("stackBullet", stackBullet);
            nameScope.RegisterName("BankEntry", BankEntry);
            nameScope.RegisterName("ImageBank", ImageBank);
            nameScope.RegisterName("LabelBank", LabelBank);
            nameScope.RegisterName("BankListView", BankListView);
            nameScope.RegisterName("Term47", Term47);
            nameScope.RegisterName("CheckBoxConsent", CheckBoxConsent);
            nameScope.RegisterName("LbCheckBox", LbCheckBox);
            nameScope.RegisterName("LbDetails", LbDetails);

            BackgroundColor = Color.White;
            BindingContext = this;
            Content = rootLayout;
        }
    }
}
