/*
 * Builds the ID-card scan and info page in code. The root grid holds a back bar, a status bar,
 * scrolling content and a Next button. The ID-number grid, the laser-ID grid, the expiry stack and
 * the Next button all bind IsVisible to IsShowLaserIDInfo. The personal-info block binds IsVisible
 * to IsCustomerInfo, and Next binds IsEnabled to IsNextButtonEnabled. Tapping the card image or
 * the icon on the ID entry both run ScanIDCard_Tapped.
 */
using BrasaRex.Models.DigitalLending.Datas.Request.Customer;
using BrasaRex.Utils;
using BrasaRex.Utils.DigitalLending;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class IDCardScanAndInfoPage : ContentPage
    {
        private IDCardScanAndInfoPage _page;
        /// <summary>
        /// Wired to Pressed rather than Clicked, so VerifyButton_OnClicked runs as soon as the
        /// press starts.
        /// </summary>
        private Button BtnNext;
        private DglEntryLineColor EntryFirstNameEN;
        private DglEntryLineColor EntryFirstNameTH;
        private DglEntryLineColor EntryLastNameEN;
        private DglEntryLineColor EntryLastNameTH;
        /// <summary>
        /// Created with IsEnableEntry false, numeric keyboard, at most 17 characters, and its icon
        /// hidden.
        /// </summary>
        private DglEntryLineColor IDCardEntry;
        private Image ImageIDCard;
        /// <summary>
        /// Capped at 14 characters. It reports text, focus, unfocus and icon clicks to their own
        /// handlers.
        /// </summary>
        private DglEntryLineColor LaserEntry;
        private DglBindablePicker PickerTitleName;
        /// <summary>
        /// StackDOB and StackIDCardExpireDate are left empty here and kept as fields so other code
        /// can fill them.
        /// </summary>
        private StackLayout StackDOB;
        private StackLayout StackIDCardExpireDate;
        private StackLayout StackStatusBar;
        /// <summary>
        /// Looks up keys in the "IFinResources" class.
        /// </summary>
        private static string Translate(string key)
        {
            var extension = new TranslateExtension
            {
                ClassName = "IFinResources",
                Text = key,
            };
            // Calls the markup extension outside XAML with no service provider, so the lookup must
            // not depend on one.
            return (string)extension.ProvideValue(null);
        }

        private static Color GetResourceColor(string key)
        {
            // Throws if the key is missing or the resource is not a Color.
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Bindings below resolve against this page, since it is its own BindingContext.
        /// </summary>
        private void InitializeComponent()
        {
            _page = this;
            BindingContext = this;

            this.BackgroundColor = Color.White;
            this.SetBinding(Element.AutomationIdProperty, "PageIDCardScanAndInfoPage");

            Grid Grid1 = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
            };

            Grid1.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") }); // row 1 Navigator
            Grid1.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") }); // row 2 StatusBar
            Grid1.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") }); // row 3 content Page
            Grid1.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") }); // row 4 next button

            Grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });  // col 1
            Grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") }); // col 2

            SyrorelBackNavigationBar backNavigationBar = new SyrorelBackNavigationBar();
            backNavigationBar.SetBinding(Element.AutomationIdProperty, "BtnNavigationBack");
            Grid.SetRow(backNavigationBar, 0);
            Grid.SetColumn(backNavigationBar, 0);
            Grid.SetColumnSpan(backNavigationBar, 2);
            backNavigationBar.Clicked += BackButton_Clicked;

            Grid1.Children.Add(backNavigationBar);

            StackStatusBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
            };
            StackStatusBar.SetBinding(Element.AutomationIdProperty, "StkStatusBar");
            Grid.SetRow(StackStatusBar, 1);
            Grid.SetColumn(StackStatusBar, 0);
            Grid.SetColumnSpan(StackStatusBar, 2);
            Grid1.Children.Add(StackStatusBar);

            ScrollView ScrollPage = new ScrollView
            {
                Margin = new Thickness(0, 10, 0, 30),
                Padding = new Thickness(0),
            };
            ScrollPage.Scrolled += OnScrolled;
            ScrollPage.SetBinding(Element.AutomationIdProperty, "ScrollPage");
            Grid.SetRow(ScrollPage, 2);
            Grid.SetColumn(ScrollPage, 0);
            Grid.SetColumnSpan(ScrollPage, 2);

            StackLayout StackContent = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0),
                Spacing = 10,
            };

            Label LblTitlePage = new Label
            {
                Margin = new Thickness(20, 0, 20, 0),
            };
            LblTitlePage.Text = Translate("esig_idcardinfo");
            LblTitlePage.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            LblTitlePage.SetBinding(Element.AutomationIdProperty, "LblTitlePage");
            StackContent.Children.Add(LblTitlePage);

            Label LblSubTitlePage = new Label()
            {
                Margin = new Thickness(20, 0, 20, 0),
            };
            LblSubTitlePage.SetBinding(Label.TextProperty, "SubTitle");
            LblSubTitlePage.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            LblSubTitlePage.SetBinding(Element.AutomationIdProperty, "LblSubTitlePage");
            StackContent.Children.Add(LblSubTitlePage);

            ImageIDCard = new Image
            {
                Margin = new Thickness(20, 10, 20, 20),
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.scan_idcard.png", typeof(IDCardScanAndInfoPage).Assembly),
            };
            ImageIDCard.SetBinding(Element.AutomationIdProperty, "ImgCitizenCard");

            TapGestureRecognizer gesture = new TapGestureRecognizer();
            gesture.Tapped += ScanIDCard_Tapped;
            gesture.SetBinding(Element.AutomationIdProperty, "BtnImgCitizenCard");
            ImageIDCard.GestureRecognizers.Add(gesture);
            StackContent.Children.Add(ImageIDCard);

            Grid IDCardGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(20, 10, 0, 0),
            };
            IDCardGrid.SetBinding(Grid.IsVisibleProperty, "IsShowLaserIDInfo");
            IDCardGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            IDCardGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            Label LblCitizenCard = new Label
            {
                Text = Translate("esig_idcardnumber"),
            };
            LblCitizenCard.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-RSP");
            LblCitizenCard.TextColor = GetResourceColor("WarmGrayColor");
            LblCitizenCard.SetBinding(Element.AutomationIdProperty, "LblCitizenCard");
            LblCitizenCard.HorizontalOptions = LayoutOptions.StartAndExpand;
            LblCitizenCard.VerticalOptions = LayoutOptions.Center;

            IDCardEntry = new DglEntryLineColor
            {
                Margin = new Thickness(0, -10, 0, 0),
                MaxLength = 17,
                IsVisibleLine = true,
                IsEnableEntry = false,
                EntryKeyboard = Keyboard.Numeric,
                IsVisibleIcon = false,
                IconImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.cameraIcon.png", typeof(IDCardScanAndInfoPage).Assembly),
                IconImageWidthRequest = 24,
                IconImageHeightRequest = 24,
            };
            IDCardEntry.IconImageClicked += ScanIDCard_Tapped;
            IDCardEntry.SetBinding(Element.AutomationIdProperty, "EtyCitizenId");
            IDCardGrid.Children.Add(LblCitizenCard, 0, 0);
            IDCardGrid.Children.Add(IDCardEntry, 0, 1);
            StackContent.Children.Add(IDCardGrid);
            //**************************
            StackIDCardExpireDate = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(20, 20, 0, 10),
            };
            StackIDCardExpireDate.SetBinding(Element.AutomationIdProperty, "StkExpDate");
            StackIDCardExpireDate.SetBinding(Grid.IsVisibleProperty, "IsShowLaserIDInfo");
            StackContent.Children.Add(StackIDCardExpireDate);

            var laserIdInfoGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(20, 10, 0, 0),
            };
            laserIdInfoGrid.SetBinding(Grid.IsVisibleProperty, "IsShowLaserIDInfo");
            laserIdInfoGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            laserIdInfoGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            Label LblLaserId = new Label
            {
                Text = Translate("esig_laser12digit"),
            };
            LblLaserId.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-RSP");
            LblLaserId.TextColor = GetResourceColor("WarmGrayColor");
            LblLaserId.SetBinding(Element.AutomationIdProperty, "LblLaserId");
            LblLaserId.HorizontalOptions = LayoutOptions.StartAndExpand;
            LblLaserId.VerticalOptions = LayoutOptions.Center;

            LaserEntry = new DglEntryLineColor
            {
                Margin = new Thickness(0, -10, 0, 0),
                MaxLength = 14,
                IsVisibleIcon = true,
                IconImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.laserid.png", typeof(IDCardScanAndInfoPage).Assembly),
                IconImageWidthRequest = 60,
                IconImageHeightRequest = 40,
            };
            LaserEntry.TextChanged += LaserEntry_TextChanged;
            LaserEntry.EntryFocused += LaserEntry_Focused;
            LaserEntry.Unfocused += LaserEntry_Unfocused;
            LaserEntry.IconImageClicked += LaserEntry_IconImageClicked;
            LaserEntry.SetBinding(Element.AutomationIdProperty, "EtyLaserId");

            laserIdInfoGrid.Children.Add(LblLaserId, 0, 0);
            laserIdInfoGrid.Children.Add(LaserEntry, 0, 1);
            StackContent.Children.Add(laserIdInfoGrid);
            //**************************

            StackLayout stackPersonalInfo = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 0),
            };
            stackPersonalInfo.SetBinding(Grid.IsVisibleProperty, "IsCustomerInfo");

            BoxView BoxViewSeparateLine = new BoxView();
            BoxViewSeparateLine.SetBinding(Element.AutomationIdProperty, "BoxViewSeparateLine");
            BoxViewSeparateLine.HeightRequest = 12;
            BoxViewSeparateLine.BackgroundColor = GetResourceColor("LineSeparatorColor");
            BoxViewSeparateLine.HorizontalOptions = LayoutOptions.FillAndExpand;
            BoxViewSeparateLine.Margin = new Thickness(0, 20, 0, 20);

            stackPersonalInfo.Children.Add(BoxViewSeparateLine);
            //TitleName
            #region TitleName
            Grid TitleNameGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(20, 10, 0, 0),
            };
            TitleNameGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            TitleNameGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            Label LblTitleName = new Label
            {
                Text = Translate("esig_titlename"),
            };
            LblTitleName.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-RSP");
            LblTitleName.TextColor = GetResourceColor("WarmGrayColor");
            LblTitleName.SetBinding(Element.AutomationIdProperty, "LblTitleName");
            LblTitleName.HorizontalOptions = LayoutOptions.StartAndExpand;
            LblTitleName.VerticalOptions = LayoutOptions.Center;

            PickerTitleName = new DglBindablePicker()
            {
                IconImage = ImageSource.FromResource("BrasaRex.Images.DigitalLending.utilityDropDown.png", typeof(IDCardScanAndInfoPage).Assembly),
                Title = Translate("esig_field_validation_msg_please_specify"),
                Placeholder = Translate("esig_field_validation_msg_please_specify"),
                Margin = new Thickness(0, -10, 0, 0),
            };
            PickerTitleName.SetBinding(Element.AutomationIdProperty, "PkrTitleName");
            PickerTitleName.SelectedIndexChanged += PickerTitleName_SelectedIndexChanged;
            PickerTitleName.PickerUnfocused += PickerTitleName_PickerUnfocused;
            TitleNameGrid.Children.Add(LblTitleName, 0, 0);
            TitleNameGrid.Children.Add(PickerTitleName, 0, 1);
            stackPersonalInfo.Children.Add(TitleNameGrid);

            #endregion
            //FirstNameTH
            #region FirstNameTH
            Grid FirstNameTHGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(20, 10, 0, 0),
            };
            FirstNameTHGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            FirstNameTHGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            Label LblFirstNameTH = new Label
            {
                Text = Translate("esig_firstnameth"),
            };
            LblFirstNameTH.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-RSP");
            LblFirstNameTH.TextColor = GetResourceColor("WarmGrayColor");
            LblFirstNameTH.SetBinding(Element.AutomationIdProperty, "LblFirstNameTH");
            LblFirstNameTH.HorizontalOptions = LayoutOptions.StartAndExpand;
            LblFirstNameTH.VerticalOptions = LayoutOptions.Center;

            EntryFirstNameTH = new DglEntryLineColor
            {
                Margin = new Thickness(0, -10, 0, 0),
                IsVisibleLine = true,
                MaxLength = 30,
            };
            EntryFirstNameTH.SetBinding(BrasaRex.Views.DigitalLending.Custom.DglEntryLineColor.TextProperty, "FirstNameTH");
            EntryFirstNameTH.TextChanged += EntryFirstNameTH_TextChanged;
            EntryFirstNameTH.Unfocused += EntryFirstNameTH_Unfocused;
            EntryFirstNameTH.SetBinding(Element.AutomationIdProperty, "EtyFirstNameTH");
            FirstNameTHGrid.Children.Add(LblFirstNameTH, 0, 0);
            FirstNameTHGrid.Children.Add(EntryFirstNameTH, 0, 1);
            stackPersonalInfo.Children.Add(FirstNameTHGrid);
            #endregion
            //LastNameTH
            #region LastNameTH
            Grid LastNameTHGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(20, 10, 0, 0),
            };
            LastNameTHGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            LastNameTHGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            Label LblLastNameTH = new Label
            {
                Text = Translate("esig_lastnameth"),
            };
            LblLastNameTH.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-RSP");
            LblLastNameTH.TextColor = GetResourceColor("WarmGrayColor");
            LblLastNameTH.SetBinding(Element.AutomationIdProperty, "LblLastNameTH");
            LblLastNameTH.HorizontalOptions = LayoutOptions.StartAndExpand;
            LblLastNameTH.VerticalOptions = LayoutOptions.Center;

            EntryLastNameTH = new DglEntryLineColor
            {
                Margin = new Thickness(0, -10, 0, 0),
                IsVisibleLine = true,
                MaxLength = 30,
            };
            EntryLastNameTH.SetBinding(BrasaRex.Views.DigitalLending.Custom.DglEntryLineColor.TextProperty, "LastNameTH");
            EntryLastNameTH.TextChanged += EntryLastNameTH_TextChanged;
            EntryLastNameTH.Unfocused += EntryLastNameTH_Unfocused;
            EntryLastNameTH.SetBinding(Element.AutomationIdProperty, "EtyLastNameTH");
            LastNameTHGrid.Children.Add(LblLastNameTH, 0, 0);
            LastNameTHGrid.Children.Add(EntryLastNameTH, 0, 1);
            stackPersonalInfo.Children.Add(LastNameTHGrid);
            #endregion
            //FirstNameEN
            #region FirstNameEN
            Grid FirstNameENGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(20, 10, 0, 0),
            };
            FirstNameENGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            FirstNameENGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            Label LblFirstNameEN = new Label
            {
                Text = Translate("esig_firstnameen"),
            };
            LblFirstNameEN.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-RSP");
            LblFirstNameEN.TextColor = GetResourceColor("WarmGrayColor");
            LblFirstNameEN.SetBinding(Element.AutomationIdProperty, "LblFirstNameEN");
            LblFirstNameEN.HorizontalOptions = LayoutOptions.StartAndExpand;
            LblFirstNameEN.VerticalOptions = LayoutOptions.Center;

            EntryFirstNameEN = new DglEntryLineColor
            {
                Margin = new Thickness(0, -10, 0, 0),
                IsVisibleLine = true,
                MaxLength = 30,
            };
            EntryFirstNameEN.SetBinding(BrasaRex.Views.DigitalLending.Custom.DglEntryLineColor.TextProperty, "FirstNameEN");
            EntryFirstNameEN.TextChanged += EntryFirstNameEN_TextChanged;
            EntryFirstNameEN.Unfocused += EntryFirstNameEN_Unfocused;
            EntryFirstNameEN.SetBinding(Element.AutomationIdProperty, "EtyFirstNameEN");
            FirstNameENGrid.Children.Add(LblFirstNameEN, 0, 0);
            FirstNameENGrid.Children.Add(EntryFirstNameEN, 0, 1);
            stackPersonalInfo.Children.Add(FirstNameENGrid);
            #endregion
            //LastNameEN
            #region LastNameEN
            Grid LastNameENGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(20, 10, 0, 0),
            };
            LastNameENGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            LastNameENGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            Label LblLastNameEN = new Label
            {
                Text = Translate("esig_lastnameen"),
            };
            LblLastNameEN.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-RSP");
            LblLastNameEN.TextColor = GetResourceColor("WarmGrayColor");
            LblLastNameEN.SetBinding(Element.AutomationIdProperty, "LblLastNameEN");
            LblLastNameEN.HorizontalOptions = LayoutOptions.StartAndExpand;
            LblLastNameEN.VerticalOptions = LayoutOptions.Center;

            EntryLastNameEN = new DglEntryLineColor
            {
                Margin = new Thickness(0, -10, 0, 0),
                IsVisibleLine = true,
                MaxLength = 30,
            };
            EntryLastNameEN.SetBinding(BrasaRex.Views.DigitalLending.Custom.DglEntryLineColor.TextProperty, "LastNameEN");
            EntryLastNameEN.TextChanged += EntryLastNameEN_TextChanged;
            EntryLastNameEN.Unfocused += EntryLastNameEN_Unfocused;
            EntryLastNameEN.SetBinding(Element.AutomationIdProperty, "EtyLastNameEN");
            LastNameENGrid.Children.Add(LblLastNameEN, 0, 0);
            LastNameENGrid.Children.Add(EntryLastNameEN, 0, 1);
            stackPersonalInfo.Children.Add(LastNameENGrid);
            #endregion
            //DOB
            #region DOB
            StackDOB = new StackLayout()
            {
                Spacing = 0,
                Margin = new Thickness(20, 10, 0, 0),
            };
            StackDOB.SetBinding(Element.AutomationIdProperty, "StkDOB");
            stackPersonalInfo.Children.Add(StackDOB);

            #endregion
            StackContent.Children.Add(stackPersonalInfo);

            BoxView AreaEndBox = new BoxView()
            {
                HeightRequest = 30,
            };
            StackContent.Children.Add(AreaEndBox);

            ScrollPage.Content = StackContent;

            Grid1.Children.Add(ScrollPage);

            BtnNext = new Button();
            Grid.SetRow(BtnNext, 3);
            Grid.SetColumn(BtnNext, 0);
            Grid.SetColumnSpan(BtnNext, 2);
            BtnNext.Text = Translate("esig_confirminfobutton");
            BtnNext.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            BtnNext.SetBinding(Button.IsEnabledProperty, "IsNextButtonEnabled");
            BtnNext.SetBinding(Button.IsVisibleProperty, "IsShowLaserIDInfo");
            BtnNext.Pressed += VerifyButton_OnClicked;
            BtnNext.SetBinding(Element.AutomationIdProperty, "BtnVerifyIDCard");

            Grid1.Children.Add(BtnNext);
            this.Content = Grid1;
        }
    }
}
