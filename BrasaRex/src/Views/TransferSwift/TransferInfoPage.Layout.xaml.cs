/*
 * Builds the transfer information form in code: a back bar and a scrolling grid with beneficiary
 * fields (name with prefix picker, bank country, city, address) and transferor fields (purpose,
 * name, address, email), plus a Next button pinned to the page bottom by an AbsoluteLayout. Most
 * text comes from bindings to the page's binding context. Entries and tap areas are wired to the
 * page's event handlers. Controls those handlers may change later, such as the hidden country and
 * purpose labels, are kept in fields.
 */
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MenuTransfer;
using BrasaRex.Views.TransferSwift.Search;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransferSwift
{
    public partial class TransferInfoPage : DisableDarkModePage
    {
        private SyrorelBackNavigationBar CloseNavigationBar;
        private SyrorelBindablePicker PickerPrefix;
        private SwiftEntryLoading BeneficiaryNameEntry;
        private Image SearchIcon;
        private Label SearchLabel;
        private Image CountryIcon;
        /// <summary>
        /// CountryLabel shares cell (2,2) with SearchLabel and starts hidden, so the search prompt
        /// shows until it is revealed.
        /// </summary>
        private Label CountryLabel;
        private BoxView CountryLine;
        private SwiftTextField EntryCity;
        private SwiftTextEditor EntryBeneficiaryAddress;
        private Image PurposeSearchIcon;
        private Label PurposeSearchLabel;
        private CustomLabel PurposeLabel;
        private BoxView PurposeLine;
        private SwiftTextField EntryPurpose;
        private SwiftTextField EntryTransferName;
        private SwiftTextEditor EntryTransferorAddress;
        private SwiftTextField EntryTransferorEmail;
        private Button NextButton;

        /// <summary>
        /// Resolves the markup extension in code. ProvideValue gets a null service provider, so the
        /// extension must not need one.
        /// </summary>
        private static string Translate(string className, string text)
        {
            var extension = new TranslateExtension { ClassName = className, Text = text };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static ImageSource ImageResource(string source)
        {
            var extension = new ImageResourceExtension { Source = source };
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// All 18 rows are Auto-sized with zero spacing, so rows 9, 16 and 17, which get no child,
        /// take no height.
        /// </summary>
        private void InitializeComponent()
        {
            CloseNavigationBar = new SyrorelBackNavigationBar
            {
                Text = Translate("TravelCardResources", "card_active_back"),
                Margin = new Thickness(5, 5, 16, 0)
            };
            Grid.SetRow(CloseNavigationBar, 0);
            Grid.SetColumn(CloseNavigationBar, 0);
            CloseNavigationBar.Clicked += CloseButton_Clicked;

            var contentGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Margin = new Thickness(0)
            };
            for (int i = 0; i < 18; i++)
            {
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Beneficiary section
            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(21, 0, 16, 0)
            };
            titleLabel.SetBinding(Label.TextProperty, "LblTitle");
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            contentGrid.Children.Add(titleLabel, 0, 0);

            var beneficiaryInfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(21, 30, 16, 0)
            };
            beneficiaryInfoLabel.SetBinding(Label.TextProperty, "LblBeneficiaryInfo");
            beneficiaryInfoLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Bold-13-Label-Topic");
            contentGrid.Children.Add(beneficiaryInfoLabel, 0, 1);

            var beneficiaryNameLabel = new Label
            {
                FontSize = 11,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(21, 24, 16, 0)
            };
            beneficiaryNameLabel.SetBinding(Label.TextProperty, "LblBeneficiaryName");
            beneficiaryNameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Medium-11-Label-Gray");
            contentGrid.Children.Add(beneficiaryNameLabel, 0, 2);

            var beneficiaryNameGrid = new Grid
            {
                Margin = new Thickness(21, 0, 0, 0),
                Padding = new Thickness(0)
            };
            beneficiaryNameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            beneficiaryNameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
            beneficiaryNameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            PickerPrefix = new SyrorelBindablePicker();
            PickerPrefix.SetValue(SyrorelBindablePicker.IsAddPleaseSelectProperty, false);
            PickerPrefix.SetBinding(SyrorelBindablePicker.ModeLineColorProperty, "ProvinceLineColor");
            PickerPrefix.IconImage = ImageResource("BrasaRex.Images.Common.utility_dropdown.png");
            PickerPrefix.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
            beneficiaryNameGrid.Children.Add(PickerPrefix, 0, 0);

            BeneficiaryNameEntry = new SwiftEntryLoading
            {
                Margin = new Thickness(15, 0, 0, 0),
                VerticalOptions = LayoutOptions.End
            };
            BeneficiaryNameEntry.SetValue(SwiftEntryLoading.FilterDataProperty, 4);
            BeneficiaryNameEntry.PlaceHolder = Translate("TransferSwiftResources", "swift_transfer_info_beneficiary_name");
            BeneficiaryNameEntry.EntryKeyborad = Keyboard.Default;
            BeneficiaryNameEntry.SetBinding(SwiftEntryLoading.TextProperty, "TransferInfo.BeneficiaryName");
            BeneficiaryNameEntry.TextChanged += BeneficiaryNameEntry_TextChanged;
            BeneficiaryNameEntry.IconImage = ImageResource("BrasaRex.Images.Common.utility_tick.png");
            BeneficiaryNameEntry.SetValue(SwiftEntryLoading.IsVisibleIconProperty, false);
            BeneficiaryNameEntry.SetBinding(VisualElement.IsVisibleProperty, "IsPassbookNoEntryVisible");
            BeneficiaryNameEntry.UnFocused += BeneficiaryNameEntry_Unfocused;
            beneficiaryNameGrid.Children.Add(BeneficiaryNameEntry, 1, 0);

            contentGrid.Children.Add(beneficiaryNameGrid, 0, 3);

            // Beneficiary bank country
            var countryGrid = new Grid
            {
                Margin = new Thickness(21, 24, 0, 0),
                ColumnSpacing = 0,
                RowSpacing = 0,
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            countryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            countryGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11) });
            countryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            countryGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11) });
            countryGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            countryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            countryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            countryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var countryTap = new TapGestureRecognizer();
            countryTap.Tapped += CountrySearchClicked;
            countryGrid.GestureRecognizers.Add(countryTap);

            var countryTitleLabel = new Label
            {
                Text = Translate("TransferSwiftResources", "swift_transfer_info_beneficiary_bank_country")
            };
            countryTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            countryTitleLabel.TextColor = Color.FromHex("#B2B2B2");
            countryGrid.Children.Add(countryTitleLabel, 0, 3, 0, 1);

            SearchIcon = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 24,
                WidthRequest = 24,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = ImageResource("BrasaRex.Images.TransferSwift.swift_search.png")
            };
            countryGrid.Children.Add(SearchIcon, 0, 2);

            SearchLabel = new Label
            {
                Margin = new Thickness(8, 0, 0, 0),
                Text = Translate("TransferSwiftResources", "swift_country_search")
            };
            SearchLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-17-Label-Gray");
            SearchLabel.VerticalOptions = LayoutOptions.Center;
            SearchLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            countryGrid.Children.Add(SearchLabel, 2, 2);

            CountryIcon = new Image
            {
                Margin = new Thickness(24, 0, 0, 0),
                IsVisible = false,
                Aspect = Aspect.AspectFit,
                HeightRequest = 24,
                WidthRequest = 24,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            countryGrid.Children.Add(CountryIcon, 1, 2);

            CountryLabel = new Label
            {
                Margin = new Thickness(8, 0, 0, 0),
                IsVisible = false
            };
            CountryLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-17-Label-Black");
            CountryLabel.VerticalOptions = LayoutOptions.Center;
            CountryLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            countryGrid.Children.Add(CountryLabel, 2, 2);

            CountryLine = new BoxView
            {
                BackgroundColor = Color.FromHex("#DDD5D5"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            countryGrid.Children.Add(CountryLine, 0, 3, 4, 5);

            contentGrid.Children.Add(countryGrid, 0, 4);

            // Beneficiary city and address
            EntryCity = new SwiftTextField
            {
                Margin = new Thickness(21, 30, 0, 0)
            };
            EntryCity.SetValue(SwiftTextField.KeyboardProperty, Keyboard.Text);
            EntryCity.SetValue(SwiftTextField.FilterDataProperty, 4);
            EntryCity.SetValue(SwiftTextField.PlaceHolderFontFamilyProperty, "DalviroCondensed");
            EntryCity.SetValue(SwiftTextField.FontFamilyProperty, "DalviroCondensedMedium");
            EntryCity.SetValue(SwiftTextField.FontSizeProperty, 17d);
            EntryCity.SetValue(SwiftTextField.MaxLengthProperty, 140);
            EntryCity.SetBinding(SwiftTextField.TextProperty, "TransferInfo.BeneficiaryCity");
            EntryCity.TextChanged += EntryCity_TextChanged;
            EntryCity.SetBinding(SwiftTextField.PlaceHolderProperty, "LblBeneficiaryCity");
            EntryCity.UnFocused += EntryCity_UnFocused;
            contentGrid.Children.Add(EntryCity, 0, 5);

            EntryBeneficiaryAddress = new SwiftTextEditor
            {
                Margin = new Thickness(21, 24, 0, 0)
            };
            EntryBeneficiaryAddress.SetValue(SwiftTextEditor.KeyboardProperty, Keyboard.Text);
            EntryBeneficiaryAddress.SetValue(SwiftTextEditor.FilterDataProperty, 4);
            EntryBeneficiaryAddress.SetValue(SwiftTextEditor.PlaceHolderFontFamilyProperty, "DalviroCondensed");
            EntryBeneficiaryAddress.SetValue(SwiftTextEditor.FontFamilyProperty, "DalviroCondensedMedium");
            EntryBeneficiaryAddress.SetValue(SwiftTextEditor.FontSizeProperty, 17d);
            EntryBeneficiaryAddress.SetValue(SwiftTextEditor.MaxLengthProperty, 140);
            EntryBeneficiaryAddress.SetBinding(SwiftTextEditor.TextProperty, "TransferInfo.BeneficiaryAddress");
            EntryBeneficiaryAddress.TextChanged += EntryBeneficiaryAddress_TextChanged;
            EntryBeneficiaryAddress.SetBinding(SwiftTextEditor.PlaceHolderProperty, "LblBeneficiaryAddress");
            EntryBeneficiaryAddress.UnFocused += EntryBeneficiaryAddress_UnFocused;
            contentGrid.Children.Add(EntryBeneficiaryAddress, 0, 6);

            var separator = new BoxView
            {
                HeightRequest = 8,
                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
                Margin = new Thickness(0, 24, 0, 0)
            };
            contentGrid.Children.Add(separator, 0, 7);

            // Transferor section
            var transferInfoLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(21, 24, 0, 0)
            };
            transferInfoLabel.SetBinding(Label.TextProperty, "LblTransferInfo");
            transferInfoLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Bold-13-Label-Topic");
            contentGrid.Children.Add(transferInfoLabel, 0, 8);

            var purposeGrid = new Grid
            {
                Margin = new Thickness(21, 24, 0, 0),
                ColumnSpacing = 0,
                RowSpacing = 0,
                HeightRequest = 70,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            purposeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            purposeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(48) });
            purposeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            purposeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            purposeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            purposeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var purposeTap = new TapGestureRecognizer();
            purposeTap.Tapped += PurposeSearchClicked;
            purposeGrid.GestureRecognizers.Add(purposeTap);

            var purposeTitleLabel = new Label
            {
                Text = Translate("TransferSwiftResources", "swift_transfer_result_purpose")
            };
            purposeTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            purposeTitleLabel.TextColor = Color.FromHex("#B2B2B2");
            purposeGrid.Children.Add(purposeTitleLabel, 0, 3, 0, 1);

            PurposeSearchIcon = new Image
            {
                Margin = new Thickness(0, -1, 0, 0),
                Aspect = Aspect.AspectFit,
                HeightRequest = 24,
                WidthRequest = 24,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Source = ImageResource("BrasaRex.Images.TransferSwift.swift_search.png")
            };
            purposeGrid.Children.Add(PurposeSearchIcon, 0, 1);

            PurposeSearchLabel = new Label
            {
                Margin = new Thickness(8, -1, 0, 0),
                Text = Translate("TransferSwiftResources", "swift_transfer_info_please_select_purpose")
            };
            PurposeSearchLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-17-Label-Gray");
            PurposeSearchLabel.VerticalOptions = LayoutOptions.Center;
            PurposeSearchLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            purposeGrid.Children.Add(PurposeSearchLabel, 2, 1);

            PurposeLabel = new CustomLabel
            {
                Margin = new Thickness(8, -1, 0, 0),
                IsVisible = false,
                IsEllipsize = true
            };
            PurposeLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-17-Label-Black");
            PurposeLabel.VerticalOptions = LayoutOptions.Center;
            PurposeLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            purposeGrid.Children.Add(PurposeLabel, 2, 1);

            PurposeLine = new BoxView
            {
                BackgroundColor = Color.FromHex("#DDD5D5"),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            purposeGrid.Children.Add(PurposeLine, 0, 3, 2, 3);

            contentGrid.Children.Add(purposeGrid, 0, 10);

            EntryPurpose = new SwiftTextField
            {
                Margin = new Thickness(21, 24, 0, 0)
            };
            EntryPurpose.SetValue(SwiftTextField.KeyboardProperty, Keyboard.Text);
            EntryPurpose.SetValue(SwiftTextField.FilterDataProperty, 4);
            EntryPurpose.SetValue(SwiftTextField.PlaceHolderFontFamilyProperty, "DalviroCondensed");
            EntryPurpose.SetValue(SwiftTextField.FontFamilyProperty, "DalviroCondensedMedium");
            EntryPurpose.SetValue(SwiftTextField.FontSizeProperty, 17d);
            EntryPurpose.SetValue(SwiftTextField.MaxLengthProperty, 140);
            EntryPurpose.SetBinding(SwiftTextField.TextProperty, "TransferInfo.SenderPurposeOther");
            EntryPurpose.SetBinding(SwiftTextField.PlaceHolderProperty, "LblSpecifyPurpose");
            EntryPurpose.IsVisible = false;
            EntryPurpose.UnFocused += EntryPurpose_UnFocused;
            contentGrid.Children.Add(EntryPurpose, 0, 11);

            EntryTransferName = new SwiftTextField
            {
                Margin = new Thickness(21, 24, 0, 0)
            };
            EntryTransferName.SetValue(SwiftTextField.KeyboardProperty, Keyboard.Text);
            EntryTransferName.SetValue(SwiftTextField.PlaceHolderFontFamilyProperty, "DalviroCondensed");
            EntryTransferName.SetValue(SwiftTextField.FontFamilyProperty, "DalviroCondensedMedium");
            EntryTransferName.SetValue(SwiftTextField.FontSizeProperty, 17d);
            EntryTransferName.SetValue(SwiftTextField.MaxLengthProperty, 140);
            EntryTransferName.IsEnabled = false;
            EntryTransferName.SetBinding(SwiftTextField.TextProperty, "TransferInfo.SenderName");
            EntryTransferName.SetBinding(SwiftTextField.PlaceHolderProperty, "LblTransferName");
            contentGrid.Children.Add(EntryTransferName, 0, 12);

            var conditionNameLabel = new Label();
            conditionNameLabel.SetBinding(Label.TextProperty, "LblConName");
            conditionNameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-11-Label-Gray");
            conditionNameLabel.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            conditionNameLabel.FontSize = 11;
            conditionNameLabel.HorizontalOptions = LayoutOptions.Start;
            conditionNameLabel.Margin = new Thickness(21, 10, 0, 0);
            contentGrid.Children.Add(conditionNameLabel, 0, 13);

            EntryTransferorAddress = new SwiftTextEditor
            {
                Margin = new Thickness(21, 24, 0, 0)
            };
            EntryTransferorAddress.SetValue(SwiftTextEditor.KeyboardProperty, Keyboard.Text);
            EntryTransferorAddress.SetValue(SwiftTextEditor.FilterDataProperty, 4);
            EntryTransferorAddress.SetValue(SwiftTextEditor.PlaceHolderFontFamilyProperty, "DalviroCondensed");
            EntryTransferorAddress.SetValue(SwiftTextEditor.FontFamilyProperty, "DalviroCondensed");
            EntryTransferorAddress.SetValue(SwiftTextEditor.FontSizeProperty, 17d);
            EntryTransferorAddress.SetBinding(SwiftTextEditor.PlaceHolderProperty, "LblTransferAddress");
            EntryTransferorAddress.SetBinding(SwiftTextEditor.MaxLengthProperty, "MaxTransferorAddressLength");
            EntryTransferorAddress.SetBinding(SwiftTextEditor.TextProperty, "TransferInfo.SenderAddress");
            EntryTransferorAddress.UnFocused += EntryTransferorAddress_UnFocused;
            contentGrid.Children.Add(EntryTransferorAddress, 0, 14);

            EntryTransferorEmail = new SwiftTextField
            {
                Margin = new Thickness(21, 24, 0, 68)
            };
            EntryTransferorEmail.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0, 0, 0, 40));
            EntryTransferorEmail.SetValue(SwiftTextField.KeyboardProperty, Keyboard.Text);
            EntryTransferorEmail.SetValue(SwiftTextField.PlaceHolderFontFamilyProperty, "DalviroCondensed");
            EntryTransferorEmail.SetValue(SwiftTextField.FontFamilyProperty, "DalviroCondensedMedium");
            EntryTransferorEmail.SetValue(SwiftTextField.FontSizeProperty, 17d);
            EntryTransferorEmail.SetBinding(SwiftTextField.PlaceHolderProperty, "LblTransferEmail");
            EntryTransferorEmail.SetValue(SwiftTextField.MaxLengthProperty, 140);
            EntryTransferorEmail.SetBinding(SwiftTextField.TextProperty, "TransferInfo.SenderEmail");
            EntryTransferorEmail.UnFocused += EntryTransferorEmail_UnFocused;
            contentGrid.Children.Add(EntryTransferorEmail, 0, 15);

            var scrollView = new ScrollView
            {
                Content = contentGrid
            };

            var mainStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(mainStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainStack, AbsoluteLayoutFlags.All);
            mainStack.Children.Add(CloseNavigationBar);
            mainStack.Children.Add(scrollView);

            NextButton = new Button();
            AbsoluteLayout.SetLayoutBounds(NextButton, new Rectangle(0, 1, 1, 55));
            AbsoluteLayout.SetLayoutFlags(NextButton, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            NextButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            NextButton.Text = Translate("TransferSwiftResources", "swift_transfer_next");
            NextButton.Clicked += NextButton_Clicked;
            NextButton.IsEnabled = true;

            var rootLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            rootLayout.Children.Add(mainStack);
            rootLayout.Children.Add(NextButton);

            Content = rootLayout;
        }
    }
}
