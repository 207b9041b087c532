/*
 * Lays out the address edit page in code: a close bar, a bound title, a scrolling column of five
 * text entries and four pickers, and a finish button in a fixed 54-unit bottom row. Label and
 * button texts come from MFAOResources keys, entries bind their Text to paths on the
 * BindingContext, and every control's change event goes to a handler of the class wired during the
 * build.
 */
using System;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureEditAddressPage : ContentPage
    {        
        /// <summary>
        /// Every Translate lookup in this builder reads its key from this resource class.
        /// </summary>
        private const string ResourceClassName = "MFAOResources";
        /// <summary>
        /// Embedded resource path for the dropdown icon given to all four pickers.
        /// </summary>
        private const string DropdownIconSource = "BrasaRex.Images.Common.utility_dropdown.png";

        /// <summary>
        /// The finish button starts disabled and is enabled only by code outside this builder.
        /// </summary>
        private SyrorelCloseNavigationBar CustomNavigationBar;
        private SyrorelEntryLineColor EntryAddressNo;
        private SyrorelEntryLineColor EntryAddressMoo;
        private StackLayout STBuilding;
        private SyrorelEntryLineColor EntryAddressBuilding;
        private SyrorelEntryLineColor EntryAddressAlley;
        private SyrorelEntryLineColor EntryAddressRoad;
        private SyrorelBindablePicker PickerAddressProvince;
        private SyrorelBindablePicker PickerAddressAmphur;
        private SyrorelBindablePicker PickerAddressDistrict;
        private SyrorelBindablePicker PickerAddressZipCode;
        private Button btnFinish;

        public DebentureEditAddressPage()
        {
            // This class builds the whole layout in code through its own InitializeComponent
            // rather than from XAML, so every control field is assigned there.
            InitializeComponent();
        }

        /// <summary>
        /// Children.Add(view, 0, n) takes the column first and then the row, so (0, 2) places the
        /// scroll view in the star-sized third row between the auto-sized title and the 54-unit
        /// button row.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["WhiteBackgroundColor"];

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition());

            CustomNavigationBar = new SyrorelCloseNavigationBar();
            CustomNavigationBar.Clicked += CloseButton_Clicked;
            CustomNavigationBar.SetValue(SyrorelCloseNavigationBar.ImageAutomationIdProperty, "btnBack_debenture");
            rootGrid.Children.Add(CustomNavigationBar, 0, 0);

            var titleLabel = new Label
            {
                Margin = new Thickness(20, 0, 20, 0)
            };
            titleLabel.SetBinding(Label.TextProperty, "TxtAddressTitle");
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            titleLabel.VerticalTextAlignment = TextAlignment.Start;
            titleLabel.AutomationId = "lblTitle_debenture";
            rootGrid.Children.Add(titleLabel, 0, 1);

            var formLayout = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(20, 0, 0, 0)
            };

            formLayout.Children.Add(CreateFieldLabel("txtAddressNo", "lblHouse_no_debenture", new Thickness(0, 30, 0, -10)));
            EntryAddressNo = CreateEntry("TxtAddressNo", EntryAddressNo_TextChanged);
            formLayout.Children.Add(EntryAddressNo);

            formLayout.Children.Add(CreateFieldLabel("txtAddressMoo_new", "lblGroup_no_debenture", new Thickness(0, 10, 0, -5)));
            EntryAddressMoo = CreateEntry("TxtAddressMoo", EntryAddressMoo_TextChanged);
            EntryAddressMoo.EntryKeyborad = Keyboard.Numeric;
            formLayout.Children.Add(EntryAddressMoo);

            STBuilding = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, -5)
            };
            STBuilding.Children.Add(CreateFieldLabel("txtAddressBuilding_new", "lblBuilding_debenture", null));
            EntryAddressBuilding = CreateEntry("TxtAddressBuilding", EntryAddressBuilding_TextChanged);
            STBuilding.Children.Add(EntryAddressBuilding);
            formLayout.Children.Add(STBuilding);

            formLayout.Children.Add(CreateFieldLabel("txtAddressAlley", "lblSoi_debenture", new Thickness(0, 10, 0, -5)));
            EntryAddressAlley = CreateEntry("TxtAddressAlley", EntryAddressAlley_TextChanged);
            formLayout.Children.Add(EntryAddressAlley);

            formLayout.Children.Add(CreateFieldLabel("txtAddressRoad", "lblRoad_debenture", new Thickness(0, 10, 0, -5)));
            EntryAddressRoad = CreateEntry("TxtAddressRoad", EntryAddressRoad_TextChanged);
            formLayout.Children.Add(EntryAddressRoad);

            PickerAddressProvince = new SyrorelBindablePicker();
            PickerAddressProvince.SetValue(SyrorelBindablePicker.TitleProperty, "");
            formLayout.Children.Add(CreatePickerGrid("txtAddressProvince", "lblProvince_debenture", PickerAddressProvince));
            PickerAddressProvince.SelectedIndexChanged += PickerAddressProvince_SelectedIndexChanged;

            PickerAddressAmphur = new SyrorelBindablePicker();
            formLayout.Children.Add(CreatePickerGrid("txtAddressAmphur_new", "lblDistrict_debenture", PickerAddressAmphur));
            PickerAddressAmphur.SelectedIndexChanged += PickerAddressAmphur_SelectedIndexChanged;

            PickerAddressDistrict = new SyrorelBindablePicker();
            formLayout.Children.Add(CreatePickerGrid("txtAddressDistrict_new", "lblSub_district_debenture", PickerAddressDistrict));
            PickerAddressDistrict.SelectedIndexChanged += PickerAddressDistrict_SelectedIndexChanged;

            PickerAddressZipCode = new SyrorelBindablePicker();
            formLayout.Children.Add(CreatePickerGrid("txtAddressZipCode_new", "lblPostcode_debenture", PickerAddressZipCode));
            PickerAddressZipCode.SelectedIndexChanged += PickerAddressZipCode_SelectedIndexChanged;

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = formLayout
            };
            rootGrid.Children.Add(scrollView, 0, 2);

            btnFinish = new Button
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = Translate("btnFinish")
            };
            btnFinish.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            btnFinish.Clicked += btnFinish_Clicked;
            btnFinish.IsEnabled = false;
            btnFinish.AutomationId = "btnDone_debenture";
            rootGrid.Children.Add(btnFinish, 0, 3);

            Content = rootGrid;
        }

        /// <summary>
        /// Callers pass negative bottom margins such as -10 or -5, which pull the following entry
        /// up toward its label.
        /// </summary>
        private static Label CreateFieldLabel(string textKey, string automationId, Thickness? margin)
        {
            var label = new Label();
            // A null margin leaves the label's default, so the building label takes its spacing
            // from the STBuilding stack that wraps it.
            if (margin.HasValue)
            {
                label.Margin = margin.Value;
            }
            label.Text = Translate(textKey);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            label.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            label.AutomationId = automationId;
            return label;
        }

        /// <summary>
        /// Entries bind Text by path only, so the binding uses the property's default mode; the
        /// icon is hidden and editing is turned on.
        /// </summary>
        private static SyrorelEntryLineColor CreateEntry(string bindingPath, EventHandler<TextChangedEventArgs> textChanged)
        {
            var entry = new SyrorelEntryLineColor();
            entry.SetBinding(SyrorelEntryLineColor.TextProperty, bindingPath);
            entry.SetValue(SyrorelEntryLineColor.IsVisibleIconProperty, false);
            entry.SetValue(SyrorelEntryLineColor.IsEnableEntryProperty, true);
            // Each entry's TextChanged handler is wired here once, so every field reports edits
            // through the handler passed in.
            entry.TextChanged += textChanged;
            return entry;
        }

        /// <summary>
        /// Stacks a translated label over the picker in a two-row grid; the label's -5 bottom
        /// margin tightens the gap as it does for the text fields.
        /// </summary>
        private static Grid CreatePickerGrid(string textKey, string automationId, SyrorelBindablePicker picker)
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var label = new Label
            {
                Text = Translate(textKey)
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            label.HorizontalOptions = LayoutOptions.StartAndExpand;
            label.VerticalOptions = LayoutOptions.Center;
            label.Margin = new Thickness(0, 10, 0, -5);
            label.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            label.AutomationId = automationId;
            grid.Children.Add(label, 0, 0);

            // Each picker shows only its own items, with no extra "please select" entry, so the
            // first index maps straight to the first item.
            picker.SetValue(SyrorelBindablePicker.IsAddPleaseSelectProperty, false);
            picker.IconImage = DropdownIcon();
            grid.Children.Add(picker, 0, 1);
            return grid;
        }

        private static string Translate(string key)
        {
            var extension = new TranslateExtension
            {
                ClassName = ResourceClassName,
                Text = key
            };
            // The markup extension is run by hand with a null service provider, so the translation
            // must not depend on XAML context; the cast assumes it returns a string.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Builds a new ImageSource on each call, so every picker gets its own instance.
        /// </summary>
        private static ImageSource DropdownIcon()
        {
            var extension = new ImageResourceExtension
            {
                Source = DropdownIconSource
            };
            // Same pattern as Translate: the extension is evaluated outside XAML with no service
            // provider, and its result is cast to ImageSource.
            return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
