/*
 * Builds an address-entry popup in code: a close bar, a title, a scrolling stack of captioned
 * entries and pickers, and a done button whose IsEnabled binds to the page. Static helpers
 * translate the JHWResources keys and create each control with a shared style, bottom margin and
 * per-field length limit. InitializeComponent assigns every control field, so it must run before
 * any of them is read.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    public partial class JHWExistingAddressFormPopupPage : ContentPage
    {
        /// <summary>
        /// The page is its own binding context, so the done button's IsEnabled binding resolves
        /// IsNextButtonEnabled on this class.
        /// </summary>
        private JHWExistingAddressFormPopupPage _page;
        /// <summary>
        /// Null until InitializeComponent assigns it, as are the other control fields.
        /// </summary>
        private Label TitlePage;
        /// <summary>
        /// The address-name caption and entry start hidden, so they appear only once IsVisible is
        /// set to true.
        /// </summary>
        private Label lblAddressName;
        private SyrorelEntryLineColor AddressNameEntry;
        private SyrorelEntryLineColor AddressNoEntry;
        private SyrorelEntryLineColor MooEntry;
        private SyrorelEntryLineColor VillageEntry;
        private SyrorelEntryLineColor SoiEntry;
        private SyrorelEntryLineColor RoadEntry;
        private SyrorelBindablePicker ProvincePicker;
        private SyrorelBindablePicker DistrictPicker;
        private SyrorelBindablePicker SubdistrictPicker;
        private SyrorelBindablePicker ZipcodePicker;
        private Button NextButton;

        /// <summary>
        /// Builds the whole layout in code: grid rows are close bar, title, scrolling fields (takes
        /// the remaining height), then the done button pinned at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            _page = this;
            if (StyleId == null)
                StyleId = "_page";
            BindingContext = _page;

            var layout = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var navigationBar = new SyrorelCloseNavigationBar();
            Grid.SetRow(navigationBar, 0);
            navigationBar.Clicked += BackButton_Clicked;
            layout.Children.Add(navigationBar);

            TitlePage = new Label { StyleId = "TitlePage", Margin = new Thickness(20, 0, 20, 0) };
            Grid.SetRow(TitlePage, 1);
            Grid.SetColumn(TitlePage, 0);
            TitlePage.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            layout.Children.Add(TitlePage);

            var scrollView = new ScrollView { Margin = new Thickness(0), Padding = new Thickness(0) };
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);

            var fields = new StackLayout
            {
                Margin = new Thickness(20, 20, 0, 0),
                Padding = new Thickness(0),
                Spacing = 0
            };

            lblAddressName = CreateFieldLabel("addressformpopup_addressname");
            lblAddressName.StyleId = "lblAddressName";
            lblAddressName.IsVisible = false;
            fields.Children.Add(lblAddressName);

            AddressNameEntry = CreateEntry("AddressNameEntry", 40, Keyboard.Text);
            AddressNameEntry.IsVisible = false;
            fields.Children.Add(AddressNameEntry);

            fields.Children.Add(CreateFieldLabel("addressformpopup_addressno"));
            AddressNoEntry = CreateEntry("AddressNoEntry", 15, Keyboard.Text);
            AddressNoEntry.TextChanged += AddressNoEntry_TextChanged;
            fields.Children.Add(AddressNoEntry);

            fields.Children.Add(CreateFieldLabel("addressformpopup_moo"));
            MooEntry = CreateEntry("MooEntry", 2, Keyboard.Numeric);
            MooEntry.SetValue(SyrorelEntryLineColor.FilterDataProperty, 1);
            fields.Children.Add(MooEntry);

            fields.Children.Add(CreateFieldLabel("addressformpopup_village"));
            VillageEntry = CreateEntry("VillageEntry", 40, Keyboard.Text);
            fields.Children.Add(VillageEntry);

            fields.Children.Add(CreateFieldLabel("addressformpopup_soi"));
            SoiEntry = CreateEntry("SoiEntry", 25, Keyboard.Text);
            fields.Children.Add(SoiEntry);

            fields.Children.Add(CreateFieldLabel("addressformpopup_road"));
            RoadEntry = CreateEntry("RoadEntry", 25, Keyboard.Text);
            fields.Children.Add(RoadEntry);

            fields.Children.Add(CreateFieldLabel("addressformpopup_province"));
            ProvincePicker = CreatePicker("ProvincePicker");
            fields.Children.Add(ProvincePicker);

            fields.Children.Add(CreateFieldLabel("addressformpopup_district"));
            DistrictPicker = CreatePicker("DistrictPicker");
            fields.Children.Add(DistrictPicker);

            fields.Children.Add(CreateFieldLabel("addressformpopup_subdistrict"));
            SubdistrictPicker = CreatePicker("SubdistrictPicker");
            fields.Children.Add(SubdistrictPicker);

            fields.Children.Add(CreateFieldLabel("addressformpopup_zipcode"));
            ZipcodePicker = CreatePicker("ZipcodePicker");
            fields.Children.Add(ZipcodePicker);

            scrollView.Content = fields;
            layout.Children.Add(scrollView);

            NextButton = new Button { StyleId = "NextButton" };
            Grid.SetRow(NextButton, 3);
            Grid.SetColumn(NextButton, 0);
            NextButton.Text = Translate("addressformpopup_buttondone");
            NextButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            NextButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNextButtonEnabled"));
            NextButton.Clicked += SubmitButton_Clicked;
            layout.Children.Add(NextButton);

            Content = layout;
        }

        private static string Translate(string textKey)
        {
            // Translate resolves keys from JHWResources without a XAML service provider, so
            // ProvideValue is called with null.
            var extension = new TranslateExtension { ClassName = "JHWResources", Text = textKey };
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Every field caption shares the SubBody style and the WarmGrayColor text colour.
        /// </summary>
        private static Label CreateFieldLabel(string textKey)
        {
            var label = new Label();
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            // Throws if WarmGrayColor is missing from the application resources, since the indexer
            // is cast directly to Color.
            label.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            label.Text = Translate(textKey);
            return label;
        }

        /// <summary>
        /// maxLength caps input per field, for example 2 for Moo, 15 for the house number and 40
        /// for the village.
        /// </summary>
        private static SyrorelEntryLineColor CreateEntry(string name, int maxLength, Keyboard keyboard)
        {
            // The bottom margin of 10 separates each control from the next caption, since the
            // stack uses zero spacing.
            var entry = new SyrorelEntryLineColor { StyleId = name, Margin = new Thickness(0, 0, 0, 10) };
            entry.SetValue(SyrorelEntryLineColor.MaxLengthProperty, maxLength);
            // Sets the on-screen keyboard type, for example Numeric for Moo.
            entry.EntryKeyborad = keyboard;
            return entry;
        }

        private static SyrorelBindablePicker CreatePicker(string name)
        {
            var picker = new SyrorelBindablePicker { StyleId = name, Margin = new Thickness(0, 0, 0, 10) };
            picker.SetValue(SyrorelBindablePicker.TitleProperty, "");
            // Pickers start with a "please select" entry instead of a title.
            picker.SetValue(SyrorelBindablePicker.IsAddPleaseSelectProperty, true);
            return picker;
        }
    }
}
