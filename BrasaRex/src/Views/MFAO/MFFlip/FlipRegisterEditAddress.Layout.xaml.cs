/*
 * Builds the address-editing page in code: a four-row grid holding the close bar, a bound title, a
 * scrolling stack of labelled entries and pickers, and a fixed 94-unit row for the finish button.
 * Entries bind to view-model properties and forward TextChanged to handlers in the other part of
 * the class. Translate and ImageResource supply texts and icons.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    public partial class FlipRegisterEditAddress : ContentPage
    {
        /// <summary>
        /// These controls are kept as fields so the other part of the class can use them, for
        /// example to show the floor label and entry, which start hidden.
        /// </summary>
        private SyrorelCloseNavigationBar CustomNavigationBar;
        private SyrorelEntryLineColor EntryAddressNo;
        private SyrorelEntryLineColor EntryAddressMoo;
        private StackLayout STBuilding;
        private SyrorelEntryLineColor EntryAddressBuilding;
        private Label lblFloor;
        private SyrorelEntryLineColor EntryAddressFloor;
        private SyrorelEntryLineColor EntryAddressAlley;
        private SyrorelEntryLineColor EntryAddressRoad;
        private SyrorelBindablePicker PickerAddressProvince;
        private SyrorelBindablePicker PickerAddressAmphur;
        private SyrorelBindablePicker PickerAddressDistrict;
        private SyrorelBindablePicker PickerAddressZipCode;
        private static string Translate(string key)
        {
            // Uses the markup extension in code so text comes from MFAOResources the same way XAML
            // lookups do.
            IMarkupExtension translate = new TranslateExtension
            {
                ClassName = "MFAOResources",
                Text = key
            };

            // Passing null as the service provider means ProvideValue must not depend on it.
            return (string)translate.ProvideValue(null);
        }

        /// <summary>
        /// Resolves an embedded image the way Translate resolves text; all four pickers use it for
        /// their dropdown icon.
        /// </summary>
        private static ImageSource ImageResource(string source)
        {
            IMarkupExtension imageResource = new ImageResourceExtension
            {
                Source = source
            };

            return (ImageSource)imageResource.ProvideValue(null);
        }

        /// <summary>
        /// Builds the page in code in place of generated XAML; the handlers and the fields assigned
        /// here must exist in the other part of this partial class.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["WhiteBackgroundColor"];

            #region Item Grid

            Grid itemGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(94) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
            };

            #endregion

            #region Add CloseButton To itemGrid

            CustomNavigationBar = new SyrorelCloseNavigationBar
            {
                StyleId = "CustomNavigationBar"
            };

            CustomNavigationBar.Clicked += CloseButton_Clicked;

            itemGrid.Children.Add(CustomNavigationBar, 0, 0);

            #endregion

            #region Add AddressTitle To itemGrid

            Label lblAddressTitle = new Label
            {
                Margin = new Thickness(20, 0, 20, 0),
                VerticalTextAlignment = TextAlignment.Start
            };

            lblAddressTitle.SetBinding(Label.TextProperty, "TxtAddressTitle");
            lblAddressTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");

            itemGrid.Children.Add(lblAddressTitle, 0, 1);

            #endregion

            #region Scroll Address

            #region SubScroll Address

            StackLayout infoConfirmAddressLayout = new StackLayout()
            {
                Spacing = 0,
                Margin = new Thickness(20, 0, 0, 0)
            };

            // add layout to scrollView

            ScrollView addressScrollView = new ScrollView()
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Content = infoConfirmAddressLayout
            };

            #region Add LabelAddressNo To infoConfirmAddressLayout

            Label lblAddressNo = new Label
            {
                Margin = new Thickness(0, 30, 0, -10)
            };

            lblAddressNo.Text = Translate("txtAddressNo");
            lblAddressNo.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblAddressNo.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];

            infoConfirmAddressLayout.Children.Add(lblAddressNo);

            #endregion

            #region Add EntryAddressNo To infoConfirmAddressLayout

            EntryAddressNo = new SyrorelEntryLineColor
            {
                IsVisibleIcon = false,
                IsEnableEntry = true,
            };

            EntryAddressNo.SetBinding(SyrorelEntryLineColor.TextProperty, new Binding("TxtAddressNo"));
            EntryAddressNo.TextChanged += EntryAddressNo_TextChanged;

            infoConfirmAddressLayout.Children.Add(EntryAddressNo);

            #endregion

            #region Add LabelAddressMoo To infoConfirmAddressLayout

            Label lblAddressMoo = new Label
            {
                Margin = new Thickness(0, 10, 0, -5)
            };

            lblAddressMoo.Text = Translate("txtAddressMoo");
            lblAddressMoo.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblAddressMoo.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];

            infoConfirmAddressLayout.Children.Add(lblAddressMoo);

            #endregion

            #region Add EntryAddressMoo To infoConfirmAddressLayout

            EntryAddressMoo = new SyrorelEntryLineColor
            {
                IsVisibleIcon = false,
                IsEnableEntry = true,
                EntryKeyborad = Keyboard.Numeric,
            };

            EntryAddressMoo.SetBinding(SyrorelEntryLineColor.TextProperty, new Binding("TxtAddressMoo"));
            EntryAddressMoo.TextChanged += EntryAddressMoo_TextChanged;

            infoConfirmAddressLayout.Children.Add(EntryAddressMoo);

            #endregion

            #region Add StackBuilding To infoConfirmAddressLayout

            STBuilding = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, -5)
            };

            #region Add LabelAddressBuilding To STBuilding

            Label lblAddressBuilding = new Label
            {
            };

            lblAddressBuilding.Text = Translate("txtAddressBuilding");
            lblAddressBuilding.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblAddressBuilding.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];

            STBuilding.Children.Add(lblAddressBuilding);

            #endregion

            #region Add EntryAddressBuilding To STBuilding

            EntryAddressBuilding = new SyrorelEntryLineColor
            {
                IsVisibleIcon = false,
                IsEnableEntry = true,
            };

            EntryAddressBuilding.SetBinding(SyrorelEntryLineColor.TextProperty, new Binding("TxtAddressBuilding"));

            EntryAddressBuilding.TextChanged += EntryAddressBuilding_TextChanged;

            STBuilding.Children.Add(EntryAddressBuilding);

            #endregion

            infoConfirmAddressLayout.Children.Add(STBuilding);

            #endregion

            #region Add LabelAddressFloor To infoConfirmAddressLayout

            lblFloor = new Label
            {
                Margin = new Thickness(0, 10, 0, -5)
            };

            lblFloor.Text = Translate("txtAddressFloor");
            lblFloor.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblFloor.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            lblFloor.IsVisible = false;

            infoConfirmAddressLayout.Children.Add(lblFloor);

            #endregion

            #region Add EntryAddressFloor To infoConfirmAddressLayout

            EntryAddressFloor = new SyrorelEntryLineColor
            {
                IsVisibleIcon = false,
                IsVisible = false,
                IsEnableEntry = true
            };

            EntryAddressFloor.SetBinding(SyrorelEntryLineColor.TextProperty, new Binding("TxtAddressFloor"));
           
            EntryAddressFloor.TextChanged += EntryAddressFloor_TextChanged;

            infoConfirmAddressLayout.Children.Add(EntryAddressFloor);

            #endregion

            #region Add LabelAddressAlley To infoConfirmAddressLayout

            Label lblAddressAlley = new Label
            {
                Margin = new Thickness(0, 10, 0, -5)
            };

            lblAddressAlley.Text = Translate("txtAddressAlley");
            lblAddressAlley.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblAddressAlley.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];

            infoConfirmAddressLayout.Children.Add(lblAddressAlley);

            #endregion

            #region Add EntryAddressAlley To infoConfirmAddressLayout

            EntryAddressAlley = new SyrorelEntryLineColor
            {
                IsVisibleIcon = false,
                IsEnableEntry = true
            };


            EntryAddressAlley.SetBinding(SyrorelEntryLineColor.TextProperty, new Binding("TxtAddressAlley"));

            EntryAddressAlley.TextChanged += EntryAddressAlley_TextChanged;

            infoConfirmAddressLayout.Children.Add(EntryAddressAlley);

            #endregion

            #region Add LabelAddressRoad To infoConfirmAddressLayout

            Label lblAddressRoad = new Label
            {
                Margin = new Thickness(0, 10, 0, -5)
            };

            lblAddressRoad.Text = Translate("txtAddressRoad");
            lblAddressRoad.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblAddressRoad.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];

            infoConfirmAddressLayout.Children.Add(lblAddressRoad);

            #endregion

            #region Add EntryAddressRoad To infoConfirmAddressLayout

            EntryAddressRoad = new SyrorelEntryLineColor
            {
                IsVisibleIcon = false,
                IsEnableEntry = true
            };

            EntryAddressRoad.SetBinding(SyrorelEntryLineColor.TextProperty, new Binding("TxtAddressRoad"));
            EntryAddressRoad.TextChanged += EntryAddressRoad_TextChanged;

            infoConfirmAddressLayout.Children.Add(EntryAddressRoad);

            #endregion

            #region Add Grid Province

            Grid GridAddressProvince = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
            };

            Label lblAddressProvince = new Label
            {
                Margin = new Thickness(0, 10, 0, -5)
            };

            lblAddressProvince.Text = Translate("txtAddressProvince");
            lblAddressProvince.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblAddressProvince.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            lblAddressProvince.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblAddressProvince.VerticalOptions = LayoutOptions.Center;

            GridAddressProvince.Children.Add(lblAddressProvince, 0, 0);

            PickerAddressProvince = new SyrorelBindablePicker()
            {
                Title = "",
                IsAddPleaseSelect = false,
                IconImage = ImageResource("BrasaRex.Images.Common.utility_dropdown.png"),
            };

            GridAddressProvince.Children.Add(PickerAddressProvince, 0, 1);

            infoConfirmAddressLayout.Children.Add(GridAddressProvince);

            #endregion

            #region Add Grid Amphur

            Grid GridAddressAmphur = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
            };

            Label lblAddressAmphur = new Label
            {
                Margin = new Thickness(0, 10, 0, -5)
            };

            lblAddressAmphur.Text = Translate("txtAddressAmphur");
            lblAddressAmphur.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblAddressAmphur.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            lblAddressAmphur.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblAddressAmphur.VerticalOptions = LayoutOptions.Center;

            GridAddressAmphur.Children.Add(lblAddressAmphur, 0, 0);

            PickerAddressAmphur = new SyrorelBindablePicker()
            {
                IsAddPleaseSelect = false,
                IconImage = ImageResource("BrasaRex.Images.Common.utility_dropdown.png"),
            };

            GridAddressAmphur.Children.Add(PickerAddressAmphur, 0, 1);

            infoConfirmAddressLayout.Children.Add(GridAddressAmphur);

            #endregion

            #region Add Grid District

            Grid GridAddressDistrict = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
            };

            Label lblAddressDistrict = new Label
            {
                Margin = new Thickness(0, 10, 0, -5)
            };

            lblAddressDistrict.Text = Translate("txtAddressDistrict");
            lblAddressDistrict.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblAddressDistrict.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            lblAddressDistrict.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblAddressDistrict.VerticalOptions = LayoutOptions.Center;

            GridAddressDistrict.Children.Add(lblAddressDistrict, 0, 0);

            PickerAddressDistrict = new SyrorelBindablePicker()
            {
                IsAddPleaseSelect = false,
                IconImage = ImageResource("BrasaRex.Images.Common.utility_dropdown.png"),
            };

            GridAddressDistrict.Children.Add(PickerAddressDistrict, 0, 1);

            infoConfirmAddressLayout.Children.Add(GridAddressDistrict);

            #endregion

            #region Add Grid ZipCode

            Grid GridAddressZipCode = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
            };

            Label lblAddressZipCode = new Label
            {
                Margin = new Thickness(0, 10, 0, -5)
            };

            lblAddressZipCode.Text = Translate("txtAddressZipCode");
            lblAddressZipCode.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            lblAddressZipCode.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            lblAddressZipCode.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblAddressZipCode.VerticalOptions = LayoutOptions.Center;

            GridAddressZipCode.Children.Add(lblAddressZipCode, 0, 0);

            PickerAddressZipCode = new SyrorelBindablePicker()
            {
                IsAddPleaseSelect = false,
                IconImage = ImageResource("BrasaRex.Images.Common.utility_dropdown.png"),
            };
            GridAddressZipCode.Children.Add(PickerAddressZipCode, 0, 1);

            infoConfirmAddressLayout.Children.Add(GridAddressZipCode);

            #endregion

            #endregion

            itemGrid.Children.Add(addressScrollView, 0, 2);

            #endregion

            #region Add ConfirmButton To Main Layout

            Button btnFinish = new Button()
            {
                Text = Translate("btnFinish"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = 20
            };

            btnFinish.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");

            btnFinish.Clicked += btnFinish_Clicked;

            itemGrid.Children.Add(btnFinish, 0, 3);

            #endregion

            Content = itemGrid;
        }
    }
}
