using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public partial class Car4CashDropLead : ContentPage
    {
        private Button ConfirmButton;
        private SyrorelEntryLineColor EmailInfo;
        private SyrorelEntryLineColor FirstNameInfo;
        private SyrorelEntryLineColor LastNameInfo;
        private SyrorelEntryLineColor MobileInfo;
        private SyrorelBindablePicker PickerAddressDistrict;
        private SyrorelBindablePicker PickerAddressProvince;
        private SyrorelBindablePicker PickerAddressSubDistrict;
        private SyrorelBindablePicker PickerAddressZipCode;
        private ScrollView ScrollViewPage;
        private SyrorelEntryLineColor TelAddedInfo;
        private const string DropdownIconResource = "BrasaRex.Images.Common.utility_dropdown.png";

        private void InitializeComponent()
        {
            ScrollViewPage = new ScrollView { Margin = new Thickness(20, 20, 0, 0) };
            FirstNameInfo = new SyrorelEntryLineColor();
            LastNameInfo = new SyrorelEntryLineColor();
            MobileInfo = new SyrorelEntryLineColor();
            TelAddedInfo = new SyrorelEntryLineColor();
            EmailInfo = new SyrorelEntryLineColor();
            PickerAddressProvince = new SyrorelBindablePicker();
            PickerAddressDistrict = new SyrorelBindablePicker();
            PickerAddressSubDistrict = new SyrorelBindablePicker();
            PickerAddressZipCode = new SyrorelBindablePicker();
            ConfirmButton = new Button();

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterElementName(nameScope, "ScrollViewPage", ScrollViewPage);
            RegisterElementName(nameScope, "FirstNameInfo", FirstNameInfo);
            RegisterElementName(nameScope, "LastNameInfo", LastNameInfo);
            RegisterElementName(nameScope, "MobileInfo", MobileInfo);
            RegisterElementName(nameScope, "TelAddedInfo", TelAddedInfo);
            RegisterElementName(nameScope, "EmailInfo", EmailInfo);
            RegisterElementName(nameScope, "PickerAddressProvince", PickerAddressProvince);
            RegisterElementName(nameScope, "PickerAddressDistrict", PickerAddressDistrict);
            RegisterElementName(nameScope, "PickerAddressSubDistrict", PickerAddressSubDistrict);
            RegisterElementName(nameScope, "PickerAddressZipCode", PickerAddressZipCode);
            RegisterElementName(nameScope, "ConfirmButton", ConfirmButton);

            BackgroundColor = Color.White;

            var rootGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backNavigationBar = new SyrorelBackNavigationBar();
            Grid.SetRow(backNavigationBar, 0);
            Grid.SetColumn(backNavigationBar, 0);
            backNavigationBar.Text = TranslateText("backbutton");
            rootGrid.Children.Add(backNavigationBar);

            var headTitleLabel = new Label();
            Grid.SetRow(headTitleLabel, 1);
            Grid.SetColumn(headTitleLabel, 0);
            headTitleLabel.Text = TranslateText("car4cashdroplead_headtitle");
            headTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            headTitleLabel.VerticalOptions = LayoutOptions.Center;
            headTitleLabel.Margin = new Thickness(20, -5, 0, 0);
            headTitleLabel.AutomationId = "lbl_nonbaycontact_c4c";
            rootGrid.Children.Add(headTitleLabel);

            Grid.SetRow(ScrollViewPage, 2);
            Grid.SetColumn(ScrollViewPage, 0);
            var fieldsLayout = new StackLayout();

            // First name
            ConfigureEntry(FirstNameInfo, true);
            FirstNameInfo.TextChanged += FirstNameInfo_TextChanged;
            FirstNameInfo.Unfocused += FirstNameInfo_Unfocused;
            FirstNameInfo.AutomationId = "lbl_nonbaycontactname_value_c4c";
            fieldsLayout.Children.Add(CreateFieldGrid("car4cashdroplead_name_text", "lbl_nonbaycontactname_c4c", FirstNameInfo));

            // Surname
            ConfigureEntry(LastNameInfo, true);
            LastNameInfo.TextChanged += LastNameInfo_TextChanged;
            LastNameInfo.Unfocused += LastNameInfo_Unfocused;
            fieldsLayout.Children.Add(CreateFieldGrid("car4cashdroplead_surname_text", "lbl_nonbaycontactsurname_value_c4c", LastNameInfo));

            // Mobile number (read only)
            MobileInfo.SetValue(SyrorelEntryLineColor.IsVisibleLineProperty, false);
            ConfigureEntry(MobileInfo, false);
            MobileInfo.AutomationId = "lbl_nonbaycontactphone_value_c4c";
            fieldsLayout.Children.Add(CreateFieldGrid("car4cashdroplead_mobile_text", "lbl_nonbaycontactphone_c4c", MobileInfo));

            // Additional phone number
            ConfigureEntry(TelAddedInfo, true);
            TelAddedInfo.TextChanged += TelAddedInfo_TextChanged;
            TelAddedInfo.SetValue(SyrorelEntryLineColor.MaxLengthProperty, 10);
            TelAddedInfo.Unfocused += TelAddedInfo_Unfocused;
            TelAddedInfo.EntryKeyborad = Keyboard.Numeric;
            TelAddedInfo.AutomationId = "lbl_nonbaycontactphone2_value_c4c";
            fieldsLayout.Children.Add(CreateFieldGrid("car4cashdroplead_teladded_text", "lbl_nonbaycontactphone2_c4c", TelAddedInfo));

            // Email
            ConfigureEntry(EmailInfo, true);
            EmailInfo.TextChanged += EmailInfo_TextChanged;
            EmailInfo.Unfocused += EmailInfo_Unfocused;
            EmailInfo.AutomationId = "lbl_nonbaycontactemail_value_c4c";
            fieldsLayout.Children.Add(CreateFieldGrid("car4cashdroplead_email_text", "lbl_nonbaycontactemail_c4c", EmailInfo));

            // Province
            PickerAddressProvince.PickerUnfocused += PickerAddressProvince_PickerUnfocused;
            ConfigurePicker(PickerAddressProvince);
            PickerAddressProvince.AutomationId = "ddl_nonbaycontactprovince_value_c4c";
            fieldsLayout.Children.Add(CreateFieldGrid("car4cashdroplead_province_text", "lbl_nonbaycontactprovince_c4c", PickerAddressProvince));

            // District
            PickerAddressDistrict.PickerUnfocused += PickerAddressDistrict_PickerUnfocused;
            ConfigurePicker(PickerAddressDistrict);
            PickerAddressDistrict.AutomationId = "ddl_nonbaycontactdistricrt_value_c4c";
            fieldsLayout.Children.Add(CreateFieldGrid("car4cashdroplead_district_text", "lbl_nonbaycontactdistrict_c4c", PickerAddressDistrict));

            // Sub-district
            PickerAddressSubDistrict.PickerUnfocused += PickerAddressSubDistrict_PickerUnfocused;
            ConfigurePicker(PickerAddressSubDistrict);
            PickerAddressSubDistrict.AutomationId = "ddl_nonbaycontactsubdistrict_value_c4c";
            fieldsLayout.Children.Add(CreateFieldGrid("car4cashdroplead_subdistrict_text", "lbl_nonbaycontactsubdistrict_c4c", PickerAddressSubDistrict));

            // Postal code
            PickerAddressZipCode.PickerUnfocused += PickerAddressZipCode_PickerUnfocused;
            ConfigurePicker(PickerAddressZipCode);
            PickerAddressZipCode.Margin = new Thickness(0, 0, 0, 10);
            PickerAddressZipCode.AutomationId = "lbl_nonbaycontactpostcode_value_c4c";
            fieldsLayout.Children.Add(CreateFieldGrid("car4cashdroplead_postalcode_text", "lbl_nonbaycontactpostcode_c4c", PickerAddressZipCode));

            ScrollViewPage.Content = fieldsLayout;
            rootGrid.Children.Add(ScrollViewPage);

            var buttonGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            Grid.SetRow(buttonGrid, 4);
            Grid.SetColumn(buttonGrid, 0);
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            ConfirmButton.Text = TranslateText("car4cashdroplead_confirm_button");
            ConfirmButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            ConfirmButton.Clicked += ConfirmButton_Clicked;
            ConfirmButton.AutomationId = "btn_nonbaycontactclickconfirm_c4c";
            buttonGrid.Children.Add(ConfirmButton);
            rootGrid.Children.Add(buttonGrid);

            Content = rootGrid;
        }

        private static void RegisterElementName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        private static string TranslateText(string key)
        {
            var extension = new TranslateExtension { ClassName = "Car4CashResources", Text = key };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static Grid CreateFieldGrid(string labelKey, string labelAutomationId, View input)
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var label = new Label();
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 0);
            label.Text = TranslateText(labelKey);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            label.HorizontalOptions = LayoutOptions.StartAndExpand;
            label.VerticalOptions = LayoutOptions.Center;
            label.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            label.AutomationId = labelAutomationId;
            grid.Children.Add(label);

            Grid.SetRow(input, 1);
            Grid.SetColumn(input, 0);
            grid.Children.Add(input);
            return grid;
        }

        private static void ConfigureEntry(SyrorelEntryLineColor entry, bool isEnabled)
        {
            entry.Margin = new Thickness(0, -5, 0, 0);
            entry.SetValue(SyrorelEntryLineColor.IsVisibleIconProperty, true);
            entry.SetValue(SyrorelEntryLineColor.IsEnableEntryProperty, isEnabled);
        }

        private static void ConfigurePicker(SyrorelBindablePicker picker)
        {
            picker.SetValue(SyrorelBindablePicker.TitleProperty, "");
            picker.SetValue(SyrorelBindablePicker.IsAddPleaseSelectProperty, true);
            var iconExtension = new ImageResourceExtension { Source = DropdownIconResource };
            picker.IconImage = (ImageSource)((IMarkupExtension)iconExtension).ProvideValue(null);
        }
    }
}
