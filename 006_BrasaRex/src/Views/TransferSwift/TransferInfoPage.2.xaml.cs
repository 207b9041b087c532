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

        public TransferInfoPage()
        {
            InitializeComponent();

            CheckBeneficiaryBankChange();
        }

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
            EntryTransferorEmail.SetValue(Layout.PaddingProperty, new Thickness(0, 0, 0, 40));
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

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // IsStopProcess is set before the popup is popped, so pending work can see the cancel.
            // The cast assumes the current navigation page is a MainMenuTransferPage.
            App.Instance.IsStopProcess = true;
            ((MainMenuTransferPage)App.Instance.NavigationPage.CurrentPage).HideLoading();

            PopupNavigation.Instance.PopAsync();
        }

        private void PurposeSearchClicked(object sender, EventArgs e)
        {
            // Seeds the search with the current purpose id and name.
            SearchModel searchModel = new SearchModel
            {
                Id = App.Instance.TransferInfo.SenderPurposeId,
                Name = App.Instance.TransferInfo.PurposeName,
                IsShowNextPage = true,
                CurrentPage = this
            };

            // Pops the top popup without animation before pushing the search popup, so the two
            // don't stack. CurrentPage and IsShowNextPage are passed so the search popup can bring
            // this page back.
            PopupNavigation.Instance.PopAsync(false);
            PopupNavigation.Instance.PushAsync(new PurposeSearchPopup(searchModel));
        }

        private void CountrySearchClicked(object sender, EventArgs e)
        {
            // Seeds the search with the current country id and name so the existing choice can be
            // shown as selected.
            SearchModel searchModel = new SearchModel
            {
                Id = App.Instance.TransferInfo.BeneficiaryBankCountryId,
                Name = App.Instance.TransferInfo.BeneficiaryBankCountry,
                IsShowNextPage = true,
                CurrentPage = this
            };

            PopupNavigation.Instance.PopAsync(false);
            PopupNavigation.Instance.PushAsync(new CountrySearchPopup(searchModel));
        }

        /// <summary>
        /// Validates the fields top to bottom and stops at the first one that fails, so only that
        /// field is highlighted and only one error shows per tap. If all pass, it checks holidays
        /// and then the cut-off time before it opens the confirmation popup.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            Services.AppCenters.SetBehavior(TransferSwiftServices.BenefitNextBehavior, TransferSwiftServices.BenefitNextBehaviorData, DAL.LogType.LogData);

            // The model is checked, not the entry text. The unfocus handlers copy the text into
            // the model, so a whitespace-only name is trimmed to "" and fails here.
            if (string.IsNullOrEmpty(App.Instance.TransferInfo.BeneficiaryName))
            {
                // This light red background is the error highlight. The TextChanged handlers reset
                // it to white.
                BeneficiaryNameEntry.BackgroundColor = Color.FromHex("#FCEDEC");
                FormValidate.ShowError(Constants.ErrorRefEntry, "swift_transfer_info_please_specify_beneficiary_name", this);
                return;
            }
            else if (string.IsNullOrWhiteSpace(App.Instance.TransferInfo.BeneficiaryCountry))
            {
                // Country and purpose have no entry to colour, so the search icon and label turn
                // red instead.
                SearchIcon.Source = "ic_search_red.png";
                SearchLabel.Style = (Style)Application.Current.Resources["Style-17-Label-Red"];
                FormValidate.ShowError(Constants.ErrorRefEntry, "swift_transfer_info_please_select_beneficiary_bank_country", this);
                return;
            }
            else if (string.IsNullOrEmpty(App.Instance.TransferInfo.BeneficiaryCity))
            {
                EntryCity.BackgroundColor = Color.FromHex("#FCEDEC");
                FormValidate.ShowError(Constants.ErrorRefEntry, "swift_transfer_info_please_specify_beneficiary_city", this);
                return;
            }
            else if (string.IsNullOrEmpty(App.Instance.TransferInfo.BeneficiaryAddress))
            {
                EntryBeneficiaryAddress.BackgroundColor = Color.FromHex("#FCEDEC");
                FormValidate.ShowError(Constants.ErrorRefEntry, "swift_transfer_info_You_haven_specify_Beneficiary_address", this);
                return;
            }
            else if (string.IsNullOrEmpty(App.Instance.TransferInfo.SenderPurposeName))
            {
                PurposeSearchIcon.Source = "ic_search_red.png";
                PurposeSearchLabel.Style = (Style)Application.Current.Resources["Style-17-Label-Red"];
                FormValidate.ShowError(Constants.ErrorRefEntry, "swift_transfer_info_please_select_purpose_of_transfer", this);
                return;
            }
            else if (string.IsNullOrEmpty(App.Instance.TransferInfo.SenderName))
            {
                EntryTransferName.BackgroundColor = Color.FromHex("#FCEDEC");
                FormValidate.ShowError(Constants.ErrorRefEntry, "swift_transfer_info_please_specify_your_name", this);
                return;
            }
            else if (string.IsNullOrEmpty(App.Instance.TransferInfo.SenderAddress))
            {
                EntryTransferorAddress.BackgroundColor = Color.FromHex("#FCEDEC");
                FormValidate.ShowError(Constants.ErrorRefEntry, "swift_transfer_info_please_specify_your_address", this);
                return;
            }
            else if (App.Instance.TransferInfo.IsEmailVisible &&
                (string.IsNullOrEmpty(App.Instance.TransferInfo.SenderEmail) || !StringUtils.TextUtils.IsValidateEmail(App.Instance.TransferInfo.SenderEmail)))
            {
                EntryTransferorEmail.BackgroundColor = Color.FromHex("#FCEDEC");
                FormValidate.ShowError(Constants.ErrorRefEntry, "swift_transfer_info_please_specify_your_email", this);
                return;
            }
            else
            {
                // Disabled before the first await so a second tap can't start a parallel holiday
                // and cut-off check. Every path below turns it back on.
                NextButton.IsEnabled = false;

                await ((MainMenuTransferPage)App.Instance.NavigationPage.CurrentPage).ShowLoadingData();
                var controller = new TransferController();

                // The holiday check runs first. The cut-off check is asked for only on a working
                // day.
                var response = await controller.GetVerifyHoliday();

                if (response?.Data != null)
                {
                    if (response.Data.IsHoliday)
                    {
                        var confirmModel = new MyConfirmModel
                        {
                            Title = "swift_is_holiday_title",
                            Subtitle = "swift_is_holiday_body",
                            TitleAccept = "back_home",
                            IsNegativeButton = true
                        };

                        // Re-enabled and the loading view hidden before the popup is awaited,
                        // because this path returns early and skips the shared cleanup at the end.
                        NextButton.IsEnabled = true;
                        ((MainMenuTransferPage)App.Instance.NavigationPage.CurrentPage).HideLoading();

                        await PopupNavigation.Instance.PushAsync(new MyConfirmPopup(confirmModel));
                        return;
                    }

                    var cutOffResponse = await controller.GetValidateCutOff();

                    if (cutOffResponse?.Data != null)
                    {
                        if (cutOffResponse.Data.IsCutOffTime)
                        {
                            MyConfirmModel confirmModel = new MyConfirmModel
                            {
                                Title = "swift_cut_off_time_title",
                                Subtitle = "swift_cut_off_time_sub_title",
                                TitleAccept = "retry",
                                TitleCancel = "back"
                            };

                            // Same early-return cleanup as in the holiday branch.
                            NextButton.IsEnabled = true;
                            await ((MainMenuTransferPage)App.Instance.NavigationPage.CurrentPage).HideLoading();

                            await PopupNavigation.Instance.PushAsync(new MyConfirmPopup(confirmModel));
                            return;
                        }

                        // Once the confirmation popup is pushed, control falls through to the
                        // shared cleanup below.
                        await PopupNavigation.Instance.PushAsync(new TransferInfoConfirmPopup());
                    }
                    else
                    {
                        // A null response or null Data from either check shows the same generic
                        // error, and no popup opens.
                        FormValidate.ShowError(Constants.ErrorRefEntry, "swift_transfer_info_cannot_access_name", this);
                    }
                }
                else
                {
                    FormValidate.ShowError(Constants.ErrorRefEntry, "swift_transfer_info_cannot_access_name", this);
                }

                // Shared cleanup for the success and error paths.
                NextButton.IsEnabled = true;
                ((MainMenuTransferPage)App.Instance.NavigationPage.CurrentPage).HideLoading();
            }
        }

        /// <summary>
        /// Typing clears the red error background set by validation. Only the beneficiary name,
        /// city and address have such handlers.
        /// </summary>
        private void BeneficiaryNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            BeneficiaryNameEntry.BackgroundColor = Color.White;
        }

        private void EntryCity_TextChanged(object sender, TextChangedEventArgs e)
        {
            EntryCity.BackgroundColor = Color.White;
        }

        private void EntryBeneficiaryAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            EntryBeneficiaryAddress.BackgroundColor = Color.White;
        }

        /// <summary>
        /// Trims only when the model already holds a non-empty value. An empty value is left as it
        /// is.
        /// </summary>
        private void EntryPurpose_UnFocused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(App.Instance.TransferInfo.SenderPurposeOther))
            {
                App.Instance.TransferInfo.SenderPurposeOther = EntryPurpose.Text.Trim();
            }
        }

        /// <summary>
        /// Copied as typed, with no trim or emoji removal.
        /// </summary>
        private void EntryTransferorAddress_UnFocused(object sender, FocusEventArgs e)
        {
            App.Instance.TransferInfo.SenderAddress = EntryTransferorAddress.Text;
        }

        /// <summary>
        /// Copied as typed. The format check happens only in NextButton_Clicked.
        /// </summary>
        private void EntryTransferorEmail_UnFocused(object sender, FocusEventArgs e)
        {
            App.Instance.TransferInfo.SenderEmail = EntryTransferorEmail.Text;
        }

        /// <summary>
        /// Stores the trimmed name with emoji removed. A null entry becomes "", so the validation
        /// in NextButton_Clicked rejects it.
        /// </summary>
        private void BeneficiaryNameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            if (BeneficiaryNameEntry.Text != null)
            {
                App.Instance.TransferInfo.BeneficiaryName = StringUtils.TextUtils.RemoveEmoji(BeneficiaryNameEntry.Text.Trim());
            }
            else
            {
                App.Instance.TransferInfo.BeneficiaryName = "";
            }
        }

        /// <summary>
        /// Same rule as the beneficiary name: trimmed, emoji removed, and null becomes "".
        /// </summary>
        private void EntryCity_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryCity.Text != null)
            {
                App.Instance.TransferInfo.BeneficiaryCity = StringUtils.TextUtils.RemoveEmoji(EntryCity.Text.Trim());
            }
            else
            {
                App.Instance.TransferInfo.BeneficiaryCity = "";
            }
        }

        /// <summary>
        /// Trimmed and null becomes "", but emoji are not removed here, unlike the name and city.
        /// </summary>
        private void EntryBeneficiaryAddress_UnFocused(object sender, FocusEventArgs e)
        {
            if (EntryBeneficiaryAddress.Text != null)
            {
                App.Instance.TransferInfo.BeneficiaryAddress = EntryBeneficiaryAddress.Text.Trim();
            }
            else
            {
                App.Instance.TransferInfo.BeneficiaryAddress = "";
            }
        }
    }
}
