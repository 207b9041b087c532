/*
 * Builds in code the row layout for the fund list on a mutual fund transaction page. The
 * constructor loads the XAML-defined page and then gives listFund a DataTemplate that calls
 * LoadDataTemplate each time it needs a row. Each row is a fresh Grid inside a ViewCell. It shows
 * a logo, fund code, fund name, fund account number, schedule, account number and unit, each bound
 * by property name to the row's binding context, with a divider at the bottom. Chained calls such
 * as Row, Column, Bind and ApplyStyle place and set up each view.
 */
using BrasaRex.Custom;
using BrasaRex.FirebaseAnalytis;
using BrasaRex.Helpers;
using BrasaRex.Model;
using BrasaRex.ServiceConnector;
using BrasaRex.ViewModels.MutualFund;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class MutualFundTransactionPage : ContentPage {
        public MutualFundTransactionPage () {
            InitializeComponent();
            // The template is set after InitializeComponent, which creates listFund. A
            // DataTemplate built from a factory calls LoadDataTemplate for each cell it creates,
            // so cells never share one view tree.
            listFund.ItemTemplate = new DataTemplate(LoadDataTemplate);
        }
        /// <summary>
        /// Lays out five auto-height text rows and a 1-unit divider row. The columns are a 72-wide
        /// logo column, a star column for the text and an auto column for the unit.
        /// </summary>
        object LoadDataTemplate()
        {
            // HeightRequest of 148 asks for a fixed row height. The auto rows size to their
            // labels, and row 5 is exactly 1 unit high for the divider.
            var a = new Grid
            {
                VerticalOptions = LayoutOptions.Fill,
                HeightRequest = 148,
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(0,GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(0,GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(0,GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(0,GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(0,GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(1)},
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(72)},
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Auto}
                },
                Children =
                {
                    new Grid
                    {
                        Children =
                        {
                            new Image
                            {
                                // Margins of 16 on each side of the 40-wide image add up to the
                                // 72-unit first column. Its grid spans rows 0 to 3, so the logo
                                // sits beside the first four text rows.
                                StyleId = "imgFundGroupRSPLogo",
                                HeightRequest = 40,
                                WidthRequest = 40,
                                VerticalOptions = LayoutOptions.Start,
                                Aspect = Aspect.AspectFill,
                                Margin = new Thickness(16, 5, 16, 0)
                            }.Apply(image =>
                            {
                                // The image source is bound to UriImage on the row's binding
                                // context.
                                image.SetBinding(Image.SourceProperty, new Binding("UriImage"));
                            })
                        }
                    }.Row(0).Column(0).RowSpan(4),
                    new Label
                    {
                        
                    }.ApplyStyle("Style-Label-Wealth-AssetCompanyHeader")
                    .Bind(Label.TextProperty,"FundCode")
                    .Bind(IsVisibleProperty,"fund_code")
                    .Set(Label.MaxLinesProperty, 2)
                    .Set(Label.LineBreakModeProperty,LineBreakMode.TailTruncation)
                    .Row(0).Column(1),
                    new Grid
                    {
                        Children =
                        {
                            new Label
                            {
                                // The fund name grid spans columns 1 and 2, so the name can run
                                // under the unit column. Its visibility binds to a separate
                                // property, fund_name, as the fund code label does with fund_code.
                                Margin = new Thickness(0,0,20,0)
                            }.ApplyStyle("Style-Label-Wealth-SubBody-14")
                            .Bind(Label.TextProperty,"FundName")
                            .Bind(IsVisibleProperty,"fund_name")
                            .Set(Label.MaxLinesProperty, 2)
                            .Set(Label.LineBreakModeProperty,LineBreakMode.TailTruncation),
                        }
                    }.Row(1).Column(1).ColumnSpan(2),
                    new Grid
                    {
                        Children =
                        {
                            new Label
                            {
                                // The fund account number row sets no line limit, unlike the fund
                                // code and fund name labels.
                                Margin = new Thickness(0,0,20,0)
                            }.ApplyStyle("Style-Label-Wealth-SubBody-14")
                            .Bind(Label.TextProperty,"MFAccountNo"),
                        }
                    }.Row(2).Column(1).ColumnSpan(2),
                    new Grid
                    {
                        Children =
                        {
                            new Label
                            {
                                Margin = new Thickness(0,0,20,0)
                            }.ApplyStyle("Style-Label-Wealth-SubBody-14")
                            .Bind(Label.TextProperty,"ScheduleDisplay"),
                        }
                    }.Row(3).Column(1).ColumnSpan(2),
                    new Grid
                    {
                        Children =
                        {
                            new Label
                            {
                                // The extra bottom margin of 10 leaves space between the last text
                                // row and the divider.
                                Margin = new Thickness(0,0,20,10)
                           }.ApplyStyle("Style-Label-Wealth-SubBody-14")
                           .Bind(Label.TextProperty,"AccountNo")
                        }
                    }.Row(4).Column(1).ColumnSpan(2),
                    new Grid
                    {
                        Margin = new Thickness(0,0,20,0),
                        Children =
                        {
                            new Label
                            {
                                // Right-aligns the unit in the auto column, across from the fund
                                // code in row 0. Its grid's right margin of 20 matches the text
                                // rows.
                                HorizontalOptions = LayoutOptions.End
                            }.ApplyStyle("Style-Label-Wealth-AssetCompanyHeader")
                            .Bind(Label.TextProperty,"Unit"),
                        }
                    }.Row(0).Column(2),
                    new BoxView().Row(5).ColumnSpan(3).Style((Style)Application.Current.Resources["LineListView"])
                               .Height(1).Margin(new Thickness(20,0,0,0)),

                }
            };
            // The divider above looks up the LineListView style through the application resource
            // indexer each time a cell is built. The indexer throws if that key is missing.
            ViewCell vCell = new ViewCell();
            vCell.View = a;
            return vCell;
        }
    }
    }
