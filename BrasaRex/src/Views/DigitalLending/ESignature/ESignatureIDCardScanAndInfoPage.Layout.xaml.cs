/*
 * Builds the ID card scan and customer info page in code rather than XAML. The layout is a
 * four-row grid: a back bar, a status bar, a scrolling form, and a confirm button. Static helpers
 * create each caption-and-input field, translated text, embedded images and app colours. Section
 * visibility and the button's enabled state are bound by name to page properties. The status bar,
 * expiry date and date of birth stacks are created empty.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using BrasaRex.Models;
using BrasaRex.Views.Popup;
using BrasaRex.Services;
using BrasaRex.Languages;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ProposeCard;
using BrasaRex.ViewModels.DigitalLending;
using BrasaRex.ViewModels.DigitalLending.ESignature;
using BrasaRex.Utilities;
using BrasaRex.Configs;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.DigitalLending.Popup;
using Xamarin.Essentials;
using Plugin.Permissions.Abstractions;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureIDCardScanAndInfoPage : ContentPage
    {
        /// <summary>
        /// Set to this page, which is also the binding context.
        /// </summary>
        private ESignatureIDCardScanAndInfoPage _page;
        private StackLayout StackStatusBar;
        private Image ImageIDCard;
        /// <summary>
        /// Typing is disabled and input is capped at 17 characters. Its icon click goes to the same
        /// handler as tapping the card image.
        /// </summary>
        private DglEntryLineColor IDCardEntry;
        /// <summary>
        /// Shown only while IsAUCustomer is true.
        /// </summary>
        private StackLayout StackIDCardExpireDate;
        /// <summary>
        /// Capped at 14 characters. Its focus, unfocus, text and icon events each have their own
        /// handlers.
        /// </summary>
        private DglEntryLineColor LaserEntry;
        private DglBindablePicker PickerTitleName;
        private DglEntryLineColor EntryFirstNameTH;
        private DglEntryLineColor EntryLastNameTH;
        private DglEntryLineColor EntryFirstNameEN;
        private DglEntryLineColor EntryLastNameEN;
        /// <summary>
        /// Sits inside the customer info section, so it is hidden whenever IsCustomerInfo is false.
        /// </summary>
        private StackLayout StackDOB;
        /// <summary>
        /// Visible with the customer info section. Pressing it, rather than completing a click,
        /// calls VerifyButton_OnClicked.
        /// </summary>
        private Button BtnNext;

        /// <summary>
        /// Builds the page in code. The page is its own binding context, so paths such as
        /// "IsCustomerInfo" and "SubTitle" resolve against this page's properties.
        /// </summary>
        private void InitializeComponent()
        {
            _page = this;
            BindingContext = _page;
            BackgroundColor = Color.White;

            var rootGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Margin = new Thickness(0d),
                Padding = new Thickness(0d)
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backNavigationBar = new SyrorelBackNavigationBar { AutomationId = "btn_Back" };
            Grid.SetRow(backNavigationBar, 0);
            Grid.SetColumn(backNavigationBar, 0);
            Grid.SetColumnSpan(backNavigationBar, 2);
            backNavigationBar.Clicked += BackButton_Clicked;
            rootGrid.Children.Add(backNavigationBar);

            StackStatusBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d,
                AutomationId = "statusBar"
            };
            Grid.SetRow(StackStatusBar, 1);
            Grid.SetColumn(StackStatusBar, 0);
            Grid.SetColumnSpan(StackStatusBar, 2);
            rootGrid.Children.Add(StackStatusBar);

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0d, 10d, 0d, 30d),
                Padding = new Thickness(0d),
                AutomationId = "scrollView"
            };
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);
            Grid.SetColumnSpan(scrollView, 2);
            scrollView.Scrolled += OnScrolled;

            var contentStack = new StackLayout
            {
                Margin = new Thickness(0d, 0d, 0d, 0d),
                Padding = new Thickness(0d),
                Spacing = 10d
            };

            var titleLabel = new Label
            {
                Margin = new Thickness(20d, 0d, 20d, 0d),
                Text = Translate("esig_idcardinfo"),
                AutomationId = "lbl_Title"
            };
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            contentStack.Children.Add(titleLabel);

            var subTitleLabel = new Label
            {
                Margin = new Thickness(20d, 0d, 20d, 0d),
                AutomationId = "lbl_SubTitle"
            };
            subTitleLabel.SetBinding(Label.TextProperty, "SubTitle");
            subTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            contentStack.Children.Add(subTitleLabel);

            ImageIDCard = new Image
            {
                Margin = new Thickness(20d, 10d, 20d, 20d),
                Source = ImageResource("BrasaRex.Images.DigitalLending.ESignature.scan_idcard.png"),
                AutomationId = "img_citizen"
            };
            var scanTapGesture = new TapGestureRecognizer { AutomationId = "btn_TakePhoto" };
            scanTapGesture.Tapped += ScanIDCard_Tapped;
            ImageIDCard.GestureRecognizers.Add(scanTapGesture);
            contentStack.Children.Add(ImageIDCard);

            var idCardGrid = CreateFieldGrid();
            idCardGrid.Children.Add(CreateFieldLabel("esig_idcardnumber", "lbl_Citizen"));
            IDCardEntry = new DglEntryLineColor { Margin = new Thickness(0d, -10d, 0d, 0d) };
            Grid.SetRow(IDCardEntry, 1);
            Grid.SetColumn(IDCardEntry, 0);
            IDCardEntry.SetValue(DglEntryLineColor.MaxLengthProperty, 17);
            IDCardEntry.SetValue(DglEntryLineColor.IsVisibleLineProperty, true);
            IDCardEntry.SetValue(DglEntryLineColor.IsEnableEntryProperty, false);
            IDCardEntry.SetValue(DglEntryLineColor.EntryKeyboardProperty, Keyboard.Numeric);
            IDCardEntry.SetValue(DglEntryLineColor.IsVisibleIconProperty, false);
            IDCardEntry.IconImage = ImageResource("BrasaRex.Images.DigitalLending.cameraIcon.png");
            IDCardEntry.SetValue(DglEntryLineColor.IconImageWidthRequestProperty, 24d);
            IDCardEntry.SetValue(DglEntryLineColor.IconImageHeightRequestProperty, 24d);
            IDCardEntry.IconImageClicked += ScanIDCard_Tapped;
            idCardGrid.Children.Add(IDCardEntry);
            contentStack.Children.Add(idCardGrid);

            StackIDCardExpireDate = new StackLayout
            {
                Spacing = 0d,
                Margin = new Thickness(20d, 20d, 0d, 10d)
            };
            StackIDCardExpireDate.SetBinding(VisualElement.IsVisibleProperty, "IsAUCustomer");
            contentStack.Children.Add(StackIDCardExpireDate);

            var laserGrid = CreateFieldGrid();
            laserGrid.SetBinding(VisualElement.IsVisibleProperty, "IsShowLaserIDInfo");
            laserGrid.Children.Add(CreateFieldLabel("esig_laser12digit", "lbl_Laser"));
            LaserEntry = new DglEntryLineColor { Margin = new Thickness(0d, -10d, 0d, 0d) };
            Grid.SetRow(LaserEntry, 1);
            Grid.SetColumn(LaserEntry, 0);
            LaserEntry.TextChanged += LaserEntry_TextChanged;
            LaserEntry.EntryFocused += LaserEntry_Focused;
            LaserEntry.Unfocused += LaserEntry_Unfocused;
            LaserEntry.SetValue(DglEntryLineColor.MaxLengthProperty, 14);
            LaserEntry.SetValue(DglEntryLineColor.IsVisibleIconProperty, true);
            LaserEntry.IconImage = ImageResource("BrasaRex.Images.DigitalLending.laserid.png");
            LaserEntry.SetValue(DglEntryLineColor.IconImageWidthRequestProperty, 60d);
            LaserEntry.SetValue(DglEntryLineColor.IconImageHeightRequestProperty, 40d);
            LaserEntry.IconImageClicked += LaserEntry_IconImageClicked;
            LaserEntry.AutomationId = "entry_Laser";
            laserGrid.Children.Add(LaserEntry);
            contentStack.Children.Add(laserGrid);

            var customerInfoStack = new StackLayout
            {
                Spacing = 0d,
                Margin = new Thickness(0d, 0d, 0d, 0d)
            };
            customerInfoStack.SetBinding(VisualElement.IsVisibleProperty, "IsCustomerInfo");

            var separator = new BoxView
            {
                HeightRequest = 12d,
                BackgroundColor = StaticColor("LineSeparatorColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0d, 20d, 0d, 20d)
            };
            customerInfoStack.Children.Add(separator);

            var titleNameGrid = CreateFieldGrid();
            titleNameGrid.Children.Add(CreateFieldLabel("esig_titlename", "lbl_TitleNameTH"));
            PickerTitleName = new DglBindablePicker
            {
                IconImage = ImageResource("BrasaRex.Images.DigitalLending.utilityDropDown.png")
            };
            Grid.SetRow(PickerTitleName, 1);
            Grid.SetColumn(PickerTitleName, 0);
            PickerTitleName.SelectedIndexChanged += PickerTitleName_SelectedIndexChanged;
            PickerTitleName.PickerUnfocused += PickerTitleName_PickerUnfocused;
            PickerTitleName.SetValue(DglBindablePicker.TitleProperty, "");
            PickerTitleName.Placeholder = Translate("esig_field_validation_msg_please_specify");
            PickerTitleName.Margin = new Thickness(0d, -10d, 0d, 0d);
            PickerTitleName.AutomationId = "pkr_TitleNameTH";
            titleNameGrid.Children.Add(PickerTitleName);
            customerInfoStack.Children.Add(titleNameGrid);

            var firstNameTHGrid = CreateFieldGrid();
            firstNameTHGrid.Children.Add(CreateFieldLabel("esig_firstnameth", "lbl_FirstNameTH"));
            EntryFirstNameTH = CreateNameEntry("FirstNameTH", "entry_FirstNameTH");
            EntryFirstNameTH.TextChanged += EntryFirstNameTH_TextChanged;
            EntryFirstNameTH.Unfocused += EntryFirstNameTH_Unfocused;
            firstNameTHGrid.Children.Add(EntryFirstNameTH);
            customerInfoStack.Children.Add(firstNameTHGrid);

            var lastNameTHGrid = CreateFieldGrid();
            lastNameTHGrid.Children.Add(CreateFieldLabel("esig_lastnameth", "lbl_LastNameTH"));
            EntryLastNameTH = CreateNameEntry("LastNameTH", "entry_LastNameTH");
            EntryLastNameTH.TextChanged += EntryLastNameTH_TextChanged;
            EntryLastNameTH.Unfocused += EntryLastNameTH_Unfocused;
            lastNameTHGrid.Children.Add(EntryLastNameTH);
            customerInfoStack.Children.Add(lastNameTHGrid);

            var firstNameENGrid = CreateFieldGrid();
            firstNameENGrid.Children.Add(CreateFieldLabel("esig_firstnameen", "lbl_FirstNameEN"));
            EntryFirstNameEN = CreateNameEntry("FirstNameEN", "entry_FirstNameEN");
            EntryFirstNameEN.TextChanged += EntryFirstNameEN_TextChanged;
            EntryFirstNameEN.Unfocused += EntryFirstNameEN_Unfocused;
            firstNameENGrid.Children.Add(EntryFirstNameEN);
            customerInfoStack.Children.Add(firstNameENGrid);

            var lastNameENGrid = CreateFieldGrid();
            lastNameENGrid.Children.Add(CreateFieldLabel("esig_lastnameen", "lbl_LastNameEN"));
            EntryLastNameEN = CreateNameEntry("LastNameEN", "entry_LastNameEN");
            EntryLastNameEN.TextChanged += EntryLastNameEN_TextChanged;
            EntryLastNameEN.Unfocused += EntryLastNameEN_Unfocused;
            lastNameENGrid.Children.Add(EntryLastNameEN);
            customerInfoStack.Children.Add(lastNameENGrid);

            StackDOB = new StackLayout
            {
                Spacing = 0d,
                Margin = new Thickness(20d, 10d, 0d, 0d)
            };
            customerInfoStack.Children.Add(StackDOB);

            contentStack.Children.Add(customerInfoStack);
            contentStack.Children.Add(new BoxView { HeightRequest = 30d });

            scrollView.Content = contentStack;
            rootGrid.Children.Add(scrollView);

            BtnNext = new Button
            {
                Text = Translate("esig_confirminfobutton"),
                AutomationId = "btn_Next"
            };
            Grid.SetRow(BtnNext, 3);
            Grid.SetColumn(BtnNext, 0);
            Grid.SetColumnSpan(BtnNext, 2);
            BtnNext.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            BtnNext.SetBinding(VisualElement.IsVisibleProperty, "IsCustomerInfo");
            BtnNext.SetBinding(VisualElement.IsEnabledProperty, "IsNextButtonEnabled");
            BtnNext.Pressed += VerifyButton_OnClicked;
            rootGrid.Children.Add(BtnNext);

            Content = rootGrid;
        }

        /// <summary>
        /// Every field uses two auto-height rows: the caption goes in row 0 and the input in row 1.
        /// The left margin of 20 lines fields up with the title labels.
        /// </summary>
        private static Grid CreateFieldGrid()
        {
            // There is no right margin, so inputs run to the screen edge.
            var grid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Margin = new Thickness(20d, 10d, 0d, 0d)
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            return grid;
        }

        private static Label CreateFieldLabel(string textKey, string automationId)
        {
            var label = new Label
            {
                Text = Translate(textKey),
                TextColor = StaticColor("WarmGrayColor"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = automationId
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 0);
            // The TextColor set above is a local value, so it overrides any text colour this style
            // sets.
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-small-RSP");
            return label;
        }

        /// <summary>
        /// The -10 top margin pulls the entry up under its caption. The text is bound two-way by
        /// path to the page, and input is capped at 30 characters.
        /// </summary>
        private static DglEntryLineColor CreateNameEntry(string bindingPath, string automationId)
        {
            // Callers attach their own TextChanged and Unfocused handlers after creation.
            var entry = new DglEntryLineColor
            {
                Margin = new Thickness(0d, -10d, 0d, 0d),
                AutomationId = automationId
            };
            Grid.SetRow(entry, 1);
            Grid.SetColumn(entry, 0);
            // The path resolves against the page, because the page is its own binding context.
            entry.SetBinding(DglEntryLineColor.TextProperty, bindingPath);
            entry.SetValue(DglEntryLineColor.IsVisibleLineProperty, true);
            entry.SetValue(DglEntryLineColor.MaxLengthProperty, 30);
            return entry;
        }

        /// <summary>
        /// The markup extension is called directly, outside XAML, so no service provider is passed
        /// to it.
        /// </summary>
        private static string Translate(string key)
        {
            var extension = new TranslateExtension { ClassName = "IFinResources", Text = key };
            return (string)extension.ProvideValue(null);
        }

        private static ImageSource ImageResource(string source)
        {
            var extension = new ImageResourceExtension { Source = source };
            return (ImageSource)extension.ProvideValue(null);
        }

        /// <summary>
        /// The cast fails if the resource under this key is not a Color. A missing key throws from
        /// the dictionary lookup.
        /// </summary>
        private static Color StaticColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }
    }
}
