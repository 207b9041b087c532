/*
 * Builds a credit-card address form in code as a four-row grid holding a close bar, a scrollable
 * stack of labelled fields, an activity indicator and a Done button. Five text entries with fixed
 * maximum lengths come before four pickers for province, district, subdistrict and post code. Each
 * field pairs a label from CreateFieldLabel with an input from CreateEntry or CreatePicker, and
 * CreateFieldGrid stacks the two. The indicator shares row 1 with the scroll view, so it draws
 * over the form, and its running state binds to IsIndicatorRunning on the binding context. Row 2
 * is star-sized but empty, which pushes the button to the bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using BrasaRex.Resources;
using System.Text.RegularExpressions;
using BrasaRex.Views.DigitalLending.CreditCard;
using BrasaRex.Views.Custom;
using BrasaRex.RestAPIService;
using BrasaRex.Views.Generic;
using BrasaRex.Views.Util;
using BrasaRex.UtilityService;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailAddressPage : ContentPage
    {
        /// <summary>
        /// Every field is null until InitializeComponent assigns it.
        /// </summary>
        SyrorelCloseNavigationBar CloseNavigationBar;
        Label TitleLabel;
        Label AddressNoLabel;
        SyrorelEntryLineColor EntryAddressNumber;
        Label GroupLabel;
        SyrorelEntryLineColor EntryAddressGroup;
        Label VillageLabel;
        SyrorelEntryLineColor EntryAddressVillage;
        Label AlleyLabel;
        SyrorelEntryLineColor EntryAddressAlley;
        Label RoadLabel;
        SyrorelEntryLineColor EntryAddressRoad;
        Label ProvinceLabel;
        SyrorelBindablePicker PickerAddressProvince;
        Label DistrictLabel;
        SyrorelBindablePicker PickerAddressDistrict;
        Label SubdistrictLabel;
        SyrorelBindablePicker PickerAddressCanton;
        Label PostCodeLabel;
        SyrorelBindablePicker PickerAddressPostcode;
        Button DoneButton;

        #region Layout
        /// <summary>
        /// Text rows and picker rows are spaced differently. A text row's grid has a top margin of
        /// -5 and its label one of 19, so the label lands 14 units lower than with no margins;
        /// picker rows use 0 for both. The entries cap input at 10, 4, 30, 30 and 30 characters.
        /// </summary>
        void InitializeComponent()
        {
            BackgroundColor = Color.White;

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            CloseNavigationBar = new SyrorelCloseNavigationBar { Margin = new Thickness(0, 0, 0, 0) };
            Grid.SetRow(CloseNavigationBar, 0);
            CloseNavigationBar.Clicked += CloseButton_Clicked;
            mainGrid.Children.Add(CloseNavigationBar);

            var formLayout = new StackLayout();

            TitleLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(14, 0, 0, 0),
                Text = Translate("registerdetail_addresspage_main_title")
            };
            TitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Main");
            formLayout.Children.Add(TitleLabel);

            AddressNoLabel = CreateFieldLabel("registerdetail_addresspage_number", 19);
            EntryAddressNumber = CreateEntry(10);
            formLayout.Children.Add(CreateFieldGrid(AddressNoLabel, EntryAddressNumber, new Thickness(0, -5, 0, 0)));

            GroupLabel = CreateFieldLabel("registerdetail_addresspage_group", 19);
            EntryAddressGroup = CreateEntry(4);
            formLayout.Children.Add(CreateFieldGrid(GroupLabel, EntryAddressGroup, new Thickness(0, -5, 0, 0)));

            VillageLabel = CreateFieldLabel("registerdetail_addresspage_village", 19);
            EntryAddressVillage = CreateEntry(30);
            formLayout.Children.Add(CreateFieldGrid(VillageLabel, EntryAddressVillage, new Thickness(0, -5, 0, 0)));

            AlleyLabel = CreateFieldLabel("registerdetail_addresspage_alley", 19);
            EntryAddressAlley = CreateEntry(30);
            formLayout.Children.Add(CreateFieldGrid(AlleyLabel, EntryAddressAlley, new Thickness(0, -5, 0, 0)));

            RoadLabel = CreateFieldLabel("registerdetail_addresspage_road", 19);
            EntryAddressRoad = CreateEntry(30);
            formLayout.Children.Add(CreateFieldGrid(RoadLabel, EntryAddressRoad, new Thickness(0, -5, 0, 0)));

            ProvinceLabel = CreateFieldLabel("registerdetail_addresspage_province", 0);
            PickerAddressProvince = CreatePicker();
            formLayout.Children.Add(CreateFieldGrid(ProvinceLabel, PickerAddressProvince, new Thickness(0)));

            DistrictLabel = CreateFieldLabel("registerdetail_addresspage_district", 0);
            PickerAddressDistrict = CreatePicker();
            formLayout.Children.Add(CreateFieldGrid(DistrictLabel, PickerAddressDistrict, new Thickness(0)));

            SubdistrictLabel = CreateFieldLabel("registerdetail_addresspage_subdistrict", 0);
            PickerAddressCanton = CreatePicker();
            formLayout.Children.Add(CreateFieldGrid(SubdistrictLabel, PickerAddressCanton, new Thickness(0)));

            PostCodeLabel = CreateFieldLabel("registerdetail_addresspage_postcode", 0);
            PickerAddressPostcode = CreatePicker();
            formLayout.Children.Add(CreateFieldGrid(PostCodeLabel, PickerAddressPostcode, new Thickness(0)));

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0, 14, 0, 0),
                Content = formLayout
            };
            Grid.SetRow(scrollView, 1);
            mainGrid.Children.Add(scrollView);

            var indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = (Color)Application.Current.Resources["YellowColor"]
            };
            Grid.SetRow(indicator, 1);
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsIndicatorRunning");
            mainGrid.Children.Add(indicator);

            var buttonGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            Grid.SetRow(buttonGrid, 3);
            Grid.SetColumn(buttonGrid, 0);
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            DoneButton = new Button { Text = Translate("done") };
            DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            DoneButton.Clicked += DoneButton_Clicked;
            buttonGrid.Children.Add(DoneButton);
            mainGrid.Children.Add(buttonGrid);

            Content = mainGrid;
        }

        static string Translate(string key)
        {
            var extension = new TranslateExtension
            {
                ClassName = "DigitalLendingCreditCardResources",
                Text = key
            };
            // No service provider is passed, so the key is resolved from the class name and text
            // alone.
            return (string)extension.ProvideValue(null);
        }

        /// <summary>
        /// TextColor is a fixed mid-gray, 0.6 in each channel, so it does not follow resource
        /// colors. The label sits 20 in, one unit right of the fields' 19 offset.
        /// </summary>
        static Label CreateFieldLabel(string textKey, double topMargin)
        {
            var label = new Label
            {
                Text = Translate(textKey),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, topMargin, 0, 0),
                TextColor = new Color(0.6, 0.6, 0.6, 1)
            };
            // Values set locally above, such as TextColor and Margin, take precedence over
            // whatever the style sets.
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            return label;
        }

        static SyrorelEntryLineColor CreateEntry(int maxLength)
        {
            // The entry keeps the same left offset and negative top margin as the pickers, so all
            // fields line up under their labels.
            var entry = new SyrorelEntryLineColor { Margin = new Thickness(19, -5, 0, 0) };
            entry.SetValue(SyrorelEntryLineColor.MaxLengthProperty, maxLength);
            return entry;
        }

        static SyrorelBindablePicker CreatePicker()
        {
            var picker = new SyrorelBindablePicker { Margin = new Thickness(19, -5, 0, 0) };
            // The empty title and the disabled "please select" entry keep the picker blank until a
            // value is set.
            picker.SetValue(SyrorelBindablePicker.TitleProperty, "");
            picker.SetValue(SyrorelBindablePicker.IsAddPleaseSelectProperty, false);
            return picker;
        }

        /// <summary>
        /// The label goes on row 0 and the field on row 1 of a single star-width column, so both
        /// take the full width.
        /// </summary>
        static Grid CreateFieldGrid(View label, View field, Thickness margin)
        {
            // The caller supplies the margin: -5 on top for text fields and 0 for pickers.
            var grid = new Grid { Margin = margin };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 0);
            grid.Children.Add(label);

            Grid.SetRow(field, 1);
            Grid.SetColumn(field, 0);
            grid.Children.Add(field);

            return grid;
        }
        #endregion
    }
}
