/*
 * Builds a page entirely in code: a back bar, a title, and a scrolling area with bound summary
 * labels, a fixed-height web view chart, a three-item legend and an input panel holding a picker
 * and two numeric entries. Each change to either entry, and each loss of focus, replaces its text
 * with the result of gu.convert_Final_Commar. Changing the picker reads three stored values and
 * passes them to set_WP_. set_WP_ asks the gu field for a RoboResponsePath and loads the HTML
 * built from it into the web view.
 */
using BrasaRex.Class;
using BrasaRex.Class.Robo;
using BrasaRex.Custom;
using BrasaRex.Views.Custom;
using BrasaRex.Views.PopUp;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoboWealthPath : ContentPage
    {
        /// <summary>
        /// Shared helper used by the entry handlers and by set_WP_ for text formatting, calculation
        /// and HTML building.
        /// </summary>
        public  RoboWealth gu = new RoboWealth();

        private SyrorelBackNavigationBar CloseNavigationBar;
        private HybridWebView WebViewWP;
        private StackLayout st10YDetail;
        private Label lblYear;
        private Label lblYourMoney;
        private SyrorelEntryLineColor EntryYourMoney;
        private Label lblPMMoney;
        private SyrorelEntryLineColor EntryPMMoney;

        public RoboWealthPath()
        {
            // Resolves to the private InitializeComponent below, which builds the whole layout in
            // code and assigns it to Content.
            InitializeComponent();
           
        }

        /// <summary>
        /// The main grid has an auto-height back bar, an auto-height title and a star-sized scroll
        /// area. Inside the scroll, the content grid rows hold the year text, the amount, a
        /// 210-unit web view, the legend and the input panel. The legend row is split into three
        /// equal columns, and every other row spans all three columns.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = GetResourceColor("WhiteBackgroundColor");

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
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            CloseNavigationBar = new SyrorelBackNavigationBar();
            CloseNavigationBar.Text = Translate("StringResources", "button_back");
            mainGrid.Children.Add(CloseNavigationBar, 0, 0);

            var titleLayout = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(20, 10, 0, 20),
                Padding = new Thickness(0)
            };
            var lblTitle = new Label
            {
                Text = Translate("RoboResources", "Robo_WP_Title"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            lblTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            titleLayout.Children.Add(lblTitle);
            mainGrid.Children.Add(titleLayout, 0, 1);

            var scrollView = new ScrollView { Padding = new Thickness(0) };

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(210) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var yearDetailGrid = CreateTwoRowGrid();
            var lblYearDetail = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(20, 0, 20, 3)
            };
            lblYearDetail.SetBinding(Label.TextProperty, "txtYearDetail");
            lblYearDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyRoboBold");
            yearDetailGrid.Children.Add(lblYearDetail, 0, 0);
            var lblYearDetailNote = new Label
            {
                Text = Translate("RoboResources", "Robo_WP_Year_Detail_2"),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(20, 0, 20, 0)
            };
            lblYearDetailNote.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyRoboBold");
            yearDetailGrid.Children.Add(lblYearDetailNote, 0, 1);
            contentGrid.Children.Add(yearDetailGrid, 0, 0);
            Grid.SetColumnSpan(yearDetailGrid, 3);

            var amountGrid = CreateTwoRowGrid();
            var amountLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            var lblAmount = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0)
            };
            lblAmount.SetBinding(Label.TextProperty, "lblAmountDefault");
            lblAmount.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-AvailableAmount");
            amountLayout.Children.Add(lblAmount);
            var lblBaht = new Label
            {
                Text = Translate("RoboResources", "Robo_WP_Baht"),
                VerticalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, 3, 0, 0)
            };
            lblBaht.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyBold");
            amountLayout.Children.Add(lblBaht);
            amountGrid.Children.Add(amountLayout, 0, 0);
            var lblMillionBaht = new Label
            {
                Text = Translate("RoboResources", "Robo_WP_Million_baht"),
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 10, 0)
            };
            lblMillionBaht.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyBold");
            amountGrid.Children.Add(lblMillionBaht, 0, 1);
            contentGrid.Children.Add(amountGrid, 0, 1);
            Grid.SetColumnSpan(amountGrid, 3);

            WebViewWP = new HybridWebView { Margin = new Thickness(0) };
            contentGrid.Children.Add(WebViewWP, 0, 2);
            Grid.SetColumnSpan(WebViewWP, 3);

            contentGrid.Children.Add(CreateLegend("BrasaRex.Images.Common.fillWP1.png", "Robo_WP_Fill1"), 0, 3);
            contentGrid.Children.Add(CreateLegend("BrasaRex.Images.Common.fillWP2.png", "Robo_WP_Fill2"), 1, 3);
            contentGrid.Children.Add(CreateLegend("BrasaRex.Images.Common.fillWP3.png", "Robo_WP_Fill3"), 2, 3);

            st10YDetail = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0),
                BackgroundColor = GetResourceColor("WhiteGrayColor")
            };

            var inputGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            for (int i = 0; i < 7; i++)
            {
                inputGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var lblDetail = new Label
            {
                Text = Translate("RoboResources", "Robo_WP_Detail"),
                Margin = new Thickness(20, 20, 20, 10)
            };
            lblDetail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNumber2");
            inputGrid.Children.Add(lblDetail, 0, 0);

            lblYear = CreateInputLabel("Robo_WP_Input_Year");
            inputGrid.Children.Add(lblYear, 0, 1);

            var yearPicker = new SyrorelBindablePicker { Margin = new Thickness(20, 0, 0, 0) };
            yearPicker.Title = Translate("StringResources", "Form_picker_please_select");
            yearPicker.SetValue(SyrorelBindablePicker.IsAddPleaseSelectProperty, false);
            yearPicker.SelectedIndexChanged += SyrorelBindablePicker_SelectedIndexChanged;
            yearPicker.SetBinding(SyrorelBindablePicker.ItemsSourceProperty, "ContentList");
            yearPicker.SetBinding(SyrorelBindablePicker.SelectedIndexProperty, "Index");
            inputGrid.Children.Add(yearPicker, 0, 2);

            lblYourMoney = CreateInputLabel("Robo_WP_YourMoney");
            inputGrid.Children.Add(lblYourMoney, 0, 3);

            EntryYourMoney = new SyrorelEntryLineColor { Margin = new Thickness(20, 0, 0, 0) };
            EntryYourMoney.EntryKeyborad = Keyboard.Numeric;
            EntryYourMoney.SetValue(SyrorelEntryLineColor.MaxLengthProperty, 8);
            EntryYourMoney.SetValue(SyrorelEntryLineColor.IsVisibleIconProperty, true);
            EntryYourMoney.SetBinding(SyrorelEntryLineColor.TextProperty, "YourMoney");
            EntryYourMoney.TextChanged += EntryYourMoney_TextChanged;
            EntryYourMoney.Unfocused += EntryYourMoney_Unfocused;
            EntryYourMoney.IconImage = ImageResource("BrasaRex.Images.Common.edit_Icon.png");
            inputGrid.Children.Add(EntryYourMoney, 0, 4);

            lblPMMoney = CreateInputLabel("Robo_WP_PMMoney");
            inputGrid.Children.Add(lblPMMoney, 0, 5);

            EntryPMMoney = new SyrorelEntryLineColor { Margin = new Thickness(20, 0, 0, 20) };
            EntryPMMoney.EntryKeyborad = Keyboard.Numeric;
            EntryPMMoney.SetValue(SyrorelEntryLineColor.MaxLengthProperty, 7);
            EntryPMMoney.SetValue(SyrorelEntryLineColor.IsVisibleIconProperty, true);
            EntryPMMoney.SetBinding(SyrorelEntryLineColor.TextProperty, "PMMoney");
            EntryPMMoney.TextChanged += EntryPMMoney_TextChanged;
            EntryPMMoney.Unfocused += EntryPMMoney_Unfocused;
            EntryPMMoney.IconImage = ImageResource("BrasaRex.Images.Common.edit_Icon.png");
            inputGrid.Children.Add(EntryPMMoney, 0, 6);

            st10YDetail.Children.Add(inputGrid);
            contentGrid.Children.Add(st10YDetail, 0, 4);
            Grid.SetColumnSpan(st10YDetail, 3);

            scrollView.Content = contentGrid;
            mainGrid.Children.Add(scrollView, 0, 2);

            Content = mainGrid;
        }

        /// <summary>
        /// Zero-spaced grid with two auto rows and one star column, used for stacked pairs such as
        /// a legend image over its label.
        /// </summary>
        private static Grid CreateTwoRowGrid()
        {
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            return grid;
        }

        /// <summary>
        /// One legend cell: a 10 by 10 embedded image above a translated caption.
        /// </summary>
        private static Grid CreateLegend(string imageSource, string textKey)
        {
            var legend = CreateTwoRowGrid();

            var image = new Image
            {
                HeightRequest = 10,
                WidthRequest = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Source = ImageResource(imageSource)
            };
            legend.Children.Add(image, 0, 0);

            var label = new Label
            {
                Text = Translate("RoboResources", textKey),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0)
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-ActionBlack");
            legend.Children.Add(label, 0, 1);

            return legend;
        }

        private static Label CreateInputLabel(string textKey)
        {
            var label = new Label
            {
                Text = Translate("RoboResources", textKey),
                Margin = new Thickness(20, 10, 0, 0)
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            label.TextColor = GetResourceColor("WarmGrayColor");
            return label;
        }

        /// <summary>
        /// Runs the TranslateExtension markup extension directly with a null service provider, so
        /// code gets the same text lookup as markup, and casts the result to string.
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
        /// Reads an application-level resource; the key must exist and hold a Color, or the lookup
        /// or cast throws.
        /// </summary>
        private static Color GetResourceColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }
       
        
        private async void CloseNavigationBar_ButtonEvent(object sender, EventArgs e)
        {

                // Waits 200 ms before popping this page off the navigation stack.
                await Task.Delay(200);
                await Navigation.PopAsync();

        }
    
        private async void EntryYourMoney_TextChanged(object sender, TextChangedEventArgs e)
        {

            // On every text change, the entry's text is replaced with the output of
            // convert_Final_Commar for the new value.
            string current = e.NewTextValue;
            ((SyrorelEntryLineColor)sender).Text = gu.convert_Final_Commar(current);
        }

        private  void EntryYourMoney_Unfocused(object sender, FocusEventArgs e)
        {
            // Formats again on focus loss, reading the entry's current Text because focus events
            // carry no text.
            string current = ((SyrorelEntryLineColor)sender).Text;
            ((SyrorelEntryLineColor)sender).Text = gu.convert_Final_Commar(current);
        }

        private async void EntryPMMoney_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same formatting as the first entry, applied to the second one, whose length is
            // capped at 7.
            string current = e.NewTextValue;
            ((SyrorelEntryLineColor)sender).Text = gu.convert_Final_Commar(current);
        }

        private void EntryPMMoney_Unfocused(object sender, FocusEventArgs e)
        {
            string current = ((SyrorelEntryLineColor)sender).Text;
            ((SyrorelEntryLineColor)sender).Text = gu.convert_Final_Commar(current);
        }

        private void SyrorelBindablePicker_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            // This local RoboWealth hides the field of the same name; it is used only for the
            // three reads below, while set_WP_ uses the field.
            var gu = new RoboWealth();

            // The inputs come from values stored under Year, Money and PM_money, not from the
            // event arguments.
            string year = gu.get_PrefInv_article("Year");

            string money = gu.get_PrefInv_article("Money");

            string pm_money = gu.get_PrefInv_article("PM_money");
   
            set_WP_(year, money, pm_money);
        }

        public void set_WP_(string year, string money, string pm_money)
        {
            try
            {
                // Computes the result from the three strings, then turns it into an HTML string
                // that becomes the web view's source.
                RoboResponsePath data_WP = gu.getRoboWP(year, money, pm_money);

                WebViewWP.Source = gu.get_HTMLString_For_RoboResponsePath(data_WP);
            }
            catch (Exception ex)
            {
                // A failure in either step hands the exception's stack trace to lblError_WP, and
                // the web view keeps its previous source.
                lblError_WP(ex.StackTrace);
            }
        }
    }
}
