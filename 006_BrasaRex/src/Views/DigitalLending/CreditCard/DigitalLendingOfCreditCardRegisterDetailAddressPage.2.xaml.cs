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
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCreditCardRegisterDetailAddressPage : ContentPage
    {
        string Number, Group, Village, Alley, Street;
        Province provincePickerItem;
        District districtPickerItem;
        Subdistrict subdistrictPickerItem;
        Postcode postcodePickerItem;

        OCAddressInfo OfAddressInfo;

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

        public DigitalLendingOfCreditCardRegisterDetailAddressPage(OCAddressInfo ofAddressInfo)
        {
            InitializeComponent();

            OfAddressInfo = ofAddressInfo;

            SetAddress(ofAddressInfo);
            // This only subscribes to province selection. District, sub-district and postcode
            // lists load one level at a time, after the level above is picked.
            SetGetProvinceList();
        }

        #region Layout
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
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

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

        void SetAddress(OCAddressInfo ofAddressInfo)
        {
            EntryAddressNumber.Text = ofAddressInfo.houseNo;
            EntryAddressGroup.Text = ofAddressInfo.moo;
            EntryAddressVillage.Text = ofAddressInfo.village;
            EntryAddressAlley.Text = ofAddressInfo.alley;
            EntryAddressRoad.Text = ofAddressInfo.street;

            // The IDs are cast to int because the picker key is an int. This shows the saved
            // selection before any list data is loaded.
            PickerAddressProvince.SelectedFromBackend = new KeyValuePair<int, string>((int)ofAddressInfo.provinceID, ofAddressInfo.provinceName);
            PickerAddressDistrict.SelectedFromBackend = new KeyValuePair<int, string>((int)ofAddressInfo.districtID, ofAddressInfo.districtName);
            PickerAddressCanton.SelectedFromBackend = new KeyValuePair<int, string>((int)ofAddressInfo.subDistrictID, ofAddressInfo.subDistrictName);
            // The postcode has no separate name, so its number serves as both key and display
            // text. For example, 10200 is shown as "10200".
            PickerAddressPostcode.SelectedFromBackend = new KeyValuePair<int, string>(ofAddressInfo.postcodeID, ofAddressInfo.postcodeID.ToString());
        }

        private async void DoneButton_Clicked(object sender, EventArgs e)
        {
            // Going on needs just one picker with a selection, not all four. Text entries are not
            // checked.
            if(PickerAddressDistrict.SelectedIndex > -1 || PickerAddressCanton.SelectedIndex > -1 || PickerAddressPostcode.SelectedIndex > -1 || PickerAddressProvince.SelectedIndex > -1 )
            {
                // The loading popup goes up before the postcode lookup and the page push, and
                // comes down only after the submit page is pushed. That keeps the form covered for
                // the whole step.
                await PopupNavigation.Instance.PushAsync(new PopupLoadingView());
                await SetPostcodeID();

                // The submit page gets the same OCAddressInfo instance, which now holds the
                // postcode set just before.
                await App.Current.MainPage.Navigation.PushAsync(new DigitalLendingOfCreditCardRegisterDetailSubmitPage(OfAddressInfo));

                // This removes the topmost popup, which is expected to be the loading view pushed
                // above. Any other popup opened in between would be removed in its place.
                await PopupNavigation.Instance.RemovePageAsync(PopupNavigation.Instance.PopupStack.ToList().LastOrDefault());
            }
        }

        /// <summary>
        /// This runs synchronously and hands back a completed task, so awaiting it adds no delay.
        /// </summary>
        Task SetPostcodeID()
        {
            try
            {
                // With no sub-district chosen, postcodeID keeps whatever value it already had.
                if (subdistrictPickerItem != null)
                {
                    List<Postcode> tempList = Postcode.GetList();
                    // If several postcodes share a sub-district, the first one in list order wins.
                    Postcode postcode = tempList.FirstOrDefault(p => p.subDistrictID == subdistrictPickerItem.subDistrictID);

                    OfAddressInfo.postcodeID = postcode.postcodeID;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return Task.FromResult(false);
        }

        #region UIComponent
        void EntryAddressNumber_Changed(object sender, TextChangedEventArgs e)
        {
            // The handler is detached while Text is rewritten, so the change it makes does not
            // call the handler again. It is attached once more at the end.
            EntryAddressNumber.TextChanged -= EntryAddressNumber_Changed;

            // Only digits and '/' are kept. For example, "12/3a" becomes "12/3".
            EntryAddressNumber.Text = Regex.Replace(EntryAddressNumber.Text, "[^0-9/]", "");

            // This length cap matches the MaxLength of 10 given in CreateEntry. The group,
            // village, alley and road handlers mirror their own limits of 4, 30, 30 and 30.
            if (EntryAddressNumber.Text.Length > 10)
                EntryAddressNumber.Text = EntryAddressNumber.Text.Substring(0, 10);

            Number = EntryAddressNumber.Text;

            EntryAddressNumber.TextChanged += EntryAddressNumber_Changed;
        }

        void EntryAddressGroup_Changed(object sender, TextChangedEventArgs e)
        {
            EntryAddressGroup.TextChanged -= EntryAddressGroup_Changed;

            // Only digits are kept. For example, "4a" becomes "4".
            EntryAddressGroup.Text = Regex.Replace(EntryAddressGroup.Text, "[^0-9]+", "");

            if (EntryAddressGroup.Text.Length > 4)
                EntryAddressGroup.Text = EntryAddressGroup.Text.Substring(0, 4);

            Group = EntryAddressGroup.Text;

            EntryAddressGroup.TextChanged += EntryAddressGroup_Changed;
        }

        void EntryAddressVillage_Changed(object sender, TextChangedEventArgs e)
        {
            EntryAddressVillage.TextChanged -= EntryAddressVillage_Changed;

            // Only characters in the range ก to ๙ survive. Latin letters, digits and spaces are
            // dropped.
            EntryAddressVillage.Text = Regex.Replace(EntryAddressVillage.Text, "[^ก-๙]+", "");

            if (EntryAddressVillage.Text.Length > 30)
                EntryAddressVillage.Text = EntryAddressVillage.Text.Substring(0, 30);

            Village = EntryAddressVillage.Text;

            EntryAddressVillage.TextChanged += EntryAddressVillage_Changed;
        }

        void EntryAddressAlley_Changed(object sender, TextChangedEventArgs e)
        {
            EntryAddressAlley.TextChanged -= EntryAddressAlley_Changed;

            // Latin letters, digits, spaces and the ก to ๙ range are kept. Everything else, such
            // as punctuation, is removed.
            EntryAddressAlley.Text = Regex.Replace(EntryAddressAlley.Text, "[^a-zA-Z ก-๙0-9]+", "");

            if (EntryAddressAlley.Text.Length > 30)
                EntryAddressAlley.Text = EntryAddressAlley.Text.Substring(0, 30);

            Alley = EntryAddressAlley.Text;

            EntryAddressAlley.TextChanged += EntryAddressAlley_Changed;
        }

        void EntryAddressRoad_Changed(object sender, TextChangedEventArgs e)
        {
            EntryAddressRoad.TextChanged -= EntryAddressRoad_Changed;

            EntryAddressRoad.Text = Regex.Replace(EntryAddressRoad.Text, "[^a-zA-Z ก-๙0-9]+", "");

            if (EntryAddressRoad.Text.Length > 30)
                EntryAddressRoad.Text = EntryAddressRoad.Text.Substring(0, 30);

            Street = EntryAddressRoad.Text;

            EntryAddressRoad.TextChanged += EntryAddressRoad_Changed;
        }
        #endregion

        #region get/set service

        void SetGetProvinceList()
        {
            try
            {
                // Picking a province clears district, sub-district and the postcode choice below
                // it. A lower-level selection can then never belong to a different province.
                PickerAddressProvince.SendViewHasBeenSelectedArg += (s) =>
                {
                    provincePickerItem = (Province)s;

                    SetValue(PickerAddressDistrict, null);
                    SetValue(PickerAddressCanton, null);
                    SetValue(PickerAddressPostcode, null);

                    // A null province leaves the lower pickers cleared and loads no district list.
                    if (provincePickerItem != null)
                        SetGetDistrictList(provincePickerItem.provinceID);
                };
            }

            catch (Exception ex)
            {
                throw;
            }
        }
        void SetGetDistrictList(int provinceId)
        {
            try
            {
                // Picking a district clears only the levels beneath it.
                PickerAddressDistrict.SendViewHasBeenSelectedArg += (s) =>
                {
                    districtPickerItem = (District)s;

                    SetValue(PickerAddressCanton, null);
                    SetValue(PickerAddressPostcode, null);

                    if (districtPickerItem != null)
                    {
                        SetGetSubdistrictList(districtPickerItem.districtID);
                        // The postcode picker is preset from the district's own postcodeID.
                        // Choosing a sub-district later clears it again.
                        PickerAddressPostcode.SelectedFromBackend = new KeyValuePair<int, string>(districtPickerItem.postcodeID, districtPickerItem.postcodeID.ToString());
                    }
                };

                // The district list is filtered by the province ID passed in.
                PickerAddressDistrict.PickerRefreshData(District.GetList(provinceId));
            }

            catch (Exception ex)
            {
                throw;
            }
        }
        void SetGetSubdistrictList(int districtID)
        {
            try
            {
                // Picking a sub-district clears only the postcode choice. SetPostcodeID later
                // depends on subdistrictPickerItem being set here.
                PickerAddressCanton.SendViewHasBeenSelectedArg += (s) =>
                {
                    subdistrictPickerItem = (Subdistrict)s;

                    SetValue(PickerAddressPostcode, null);

                    if (subdistrictPickerItem != null)
                        SetGetPostcodeList(subdistrictPickerItem.postcode);
                };

                // The sub-district list is filtered by the district ID passed in.
                PickerAddressCanton.PickerRefreshData(Subdistrict.GetList(districtID));
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        void SetGetPostcodeList(int subDistrictId)
        {
        }

        /// <summary>
        /// This maps a picker to the field that tracks its selection. Any value of the wrong type,
        /// including null, clears that field. A sender that is none of the three pickers changes
        /// nothing.
        /// </summary>
        void SetValue(object sender, object value)
        {
            if (sender == PickerAddressProvince)
            {
                if (value is Province picker)
                    provincePickerItem = picker;
                else provincePickerItem = null;
            }

            else if (sender == PickerAddressDistrict)
            {
                if (value is District picker)
                    districtPickerItem = picker;
                else districtPickerItem = null;
            }

            else if (sender == PickerAddressCanton)
            {
                if (value is Subdistrict picker)
                    subdistrictPickerItem = picker;
                else subdistrictPickerItem = null;
            }
        }

        #endregion

        protected override void OnDisappearing()
        {
            // The fields are read again straight from the entries, so the stored address matches
            // what is on screen whether or not the change handlers ran.
            Number = EntryAddressNumber.Text;
            Group = EntryAddressGroup.Text;
            Village = EntryAddressVillage.Text;
            Alley = EntryAddressAlley.Text;
            Street = EntryAddressRoad.Text;

            // The current picker selections are saved along with the text. Levels cleared by a
            // higher-level change are saved as null.
            ServiceOCAddress.Get.SetAddress(
                number: Number,
                group: Group,
                village: Village,
                alley: Alley,
                street: Street,
                province: provincePickerItem,
                district: districtPickerItem,
                subdistrict: subdistrictPickerItem,
                postcode: postcodePickerItem
            );

            base.OnDisappearing();
        }

        async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
