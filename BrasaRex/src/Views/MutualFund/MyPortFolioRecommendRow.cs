/*
 * Builds one row of a table that compares a portfolio against a model, as a Xamarin.Forms layout.
 * The constructor creates a single grid and fills its top row according to stateGroup: either fund
 * figures or asset-class percentages. Both branches end with a coloured buy/sell badge from
 * SetBuySellColor. All figures go through the settingFormat pattern, directly or through
 * SetValuePercentPieGraph, so they share one two-decimal layout. The row is built once in the
 * constructor, and nothing here changes it afterwards.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.MutualFund
{
    public class MyPortFolioRecommendRow : StackLayout
    {
        /// <summary>
        /// The pattern has three sections: positive, negative and zero. The negative section
        /// carries no minus sign, so -1234.5 is shown as "1,234.50". Any sign has to be added by
        /// the caller, as SetBuySellColor does.
        /// </summary>
        string settingFormat = "{0:#,##0.00;#,##0.00;0.00}";
        string settingFormat2 = "{0:#,##0.0;#,##0.0;0.0}";
        //BuySell ติดลบ -
        //BuySell ไม่ติดลบ +
        public MyPortFolioRecommendRow(MyPortRecommendEntity entity, string stateGroup)
        {
            // Only row 0 gets children, and its fixed 50-unit height holds the icon, the labels
            // and the badge. The 2:1:1:1 star columns give the name column two fifths of the
            // grid's width and each figure column one fifth; a 300-unit grid, for example, splits
            // into 120, 60, 60 and 60.
            Grid grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnSpacing = 0;
            grid.RowSpacing = 0;
            grid.BackgroundColor = Color.FromHex("#fafafa");
            grid.Margin = new Thickness(22, 0, 20, 0);
            // set groupModel Fund
            if (stateGroup == "groupFund")
            {
                // This branch is taken only when stateGroup equals "groupFund" exactly, by an
                // ordinal, case-sensitive comparison. Any other value, null included, takes the
                // asset-class layout below.
                var stackLayoutTextImagePort = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                };
                // The top margin of 15 matches the margin on every label and on the badge, so the
                // contents of all four cells sit at the same height within the 50-unit row.
                var imgModelPort = new Image
                {
                    Source = entity.AssetClassImage,
                    WidthRequest = 10,
                    HeightRequest = 10,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 15, 0, 0)
                };

                stackLayoutTextImagePort.Children.Add(imgModelPort);

                var labelModelPort = new CustomLabel()
                {
                    Text = entity.FundCode,
                    IsEllipsize = true,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    FontFamily = "DalviroCondensedBold",
                    Margin = new Thickness(0, 15, 0, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                stackLayoutTextImagePort.Children.Add(labelModelPort);

                // The icon and the fund code share cell (0,0) through a horizontal stack, which
                // keeps the icon immediately to the left of the text.
                grid.Children.Add(stackLayoutTextImagePort, 0, 0);


                // Fund values are shown as plain numbers with no percent sign. Because of
                // settingFormat, a negative value appears without its minus sign.
                var labelMyporting = new CustomLabel()
                {
                    Text = string.Format(settingFormat, entity.MyportValue),
                    IsEllipsize = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    FontFamily = "DalviroCondensed",
                    Margin = new Thickness(0, 15, 0, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                grid.Children.Add(labelMyporting, 1, 0);

                var labelModel = new CustomLabel()
                {
                    Text = string.Format(settingFormat, entity.ModelValue),
                    IsEllipsize = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    FontFamily = "DalviroCondensed",
                    Margin = new Thickness(0, 15, 0, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                grid.Children.Add(labelModel, 2, 0);

                var valueBuySell = entity.BuySellValue;

                // The badge is built the same way in both branches; only the first three columns
                // differ between them.
                var setBtnBuySell = SetBuySellColor(valueBuySell);

                grid.Children.Add(setBtnBuySell, 3, 0);

                Children.Add(grid);
            }
            else
            {
                // groupModel Property
                var stackLayoutTextImagePortProperty = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                };
                // This is the same visual layout as the fund branch, but the first column shows
                // the asset class name instead of the fund code.
                var imgModelPortProperty = new Image
                {
                    Source = entity.AssetClassImage,
                    WidthRequest = 10,
                    HeightRequest = 10,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 15, 0, 0)
                };

                stackLayoutTextImagePortProperty.Children.Add(imgModelPortProperty);

                var labelModelPortProperty = new CustomLabel()
                {
                    Text = entity.AssetClassName,
                    IsEllipsize = true,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    FontFamily = "DalviroCondensedBold",
                    Margin = new Thickness(0, 15, 0, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                stackLayoutTextImagePortProperty.Children.Add(labelModelPortProperty);

                grid.Children.Add(stackLayoutTextImagePortProperty, 0, 0);

                // Asset-class values are percentages. Type 2 appends "%", so 45.678 becomes
                // "45.68%".
                var labelMyporting = new CustomLabel()
                {
                    Text = SetValuePercentPieGraph(entity.MyPortAssetClassValue, 2),
                    IsEllipsize = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    FontFamily = "DalviroCondensed",
                    Margin = new Thickness(0, 15, 0, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                grid.Children.Add(labelMyporting, 1, 0);

                var labelModel = new CustomLabel()
                {
                    Text = SetValuePercentPieGraph(entity.ModelAssetClassValue, 2),
                    IsEllipsize = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14,
                    FontFamily = "DalviroCondensed",
                    Margin = new Thickness(0, 15, 0, 0),
                    VerticalOptions = LayoutOptions.Center
                };

                grid.Children.Add(labelModel, 2, 0);

                var valueBuySell = entity.BuySellValue;

                var setBtnBuySell = SetBuySellColor(valueBuySell);

                grid.Children.Add(setBtnBuySell, 3, 0);

                // The grid is the only child this StackLayout receives in either branch.
                Children.Add(grid);
            }
        }

        /// <summary>
        /// Turns a buy/sell amount into a small fixed-size button whose colour and leading sign
        /// reflect the direction of the amount. The number text itself comes from
        /// SetValuePercentPieGraph.
        /// </summary>
        private Button SetBuySellColor(decimal valBuySell)
        {
            // This default is what gets returned if anything in the try block throws, for example
            // a missing resource key or a resource that is not a Color. The exception is discarded
            // and the caller receives a button with no text or styling.
            Button btns = new Button();
            try
            {
                string valBt = "";
                // Zero counts as non-negative, so 0 produces the green " +0.00%".
                if (valBuySell < 0)
                {
                    // Worked example: -3.456 is formatted without its sign and rounded to "3.46",
                    // giving the text " -3.46%". The leading space is part of the button text.
                    valBt = " -" + SetValuePercentPieGraph(valBuySell, 2);
                    // The colours are read from Application.Current.Resources, so an application
                    // must be running and the "WhiteBackgroundColor" and "RedColor" (or
                    // "GreenbtnColor") keys must exist. Otherwise the catch below applies.
                    var btn = new Button
                    {
                        Text = valBt,
                        TextColor = (Color)Xamarin.Forms.Application.Current.Resources["WhiteBackgroundColor"],
                        BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["RedColor"],
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 10,
                        FontFamily = "DalviroCondensedBold",
                        WidthRequest = 60,
                        HeightRequest = 25,
                        CornerRadius = 2,
                        Margin = new Thickness(0, 15, 0, 0)
                    };

                    btns = btn;
                }
                else
                {
                    valBt = " +" + SetValuePercentPieGraph(valBuySell, 2);
                    var btn = new Button
                    {
                        Text = valBt,
                        TextColor = (Color)Xamarin.Forms.Application.Current.Resources["WhiteBackgroundColor"],
                        BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["GreenbtnColor"],
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 10,
                        FontFamily = "DalviroCondensedBold",
                        WidthRequest = 60,
                        HeightRequest = 25,
                        CornerRadius = 2,
                        Margin = new Thickness(0, 15, 0, 0)
                    };
                    btns = btn;
                }

            }
            catch (Exception)
            {
            }

            return btns;
        }

        /// <summary>
        /// Formats a value with settingFormat; type 1 returns the bare number and any other type
        /// adds "%". Every caller in this class passes 2.
        /// </summary>
        private string SetValuePercentPieGraph(decimal pieGraph, int type)
        {
            //1 คือ ค่าของ blueGrapth จริง
            //2 ต้องมีเครื่องหมาย %
            string percentPieGraphString = "";
            if (type == 1)
            {
                percentPieGraphString = string.Format(settingFormat, pieGraph);
            }
            else
            {
                // A negative input still comes out unsigned here, so callers that need a sign must
                // prepend it themselves.
                percentPieGraphString = string.Format(settingFormat, pieGraph) + "%";
            }
            return percentPieGraphString;
        }

    }
}
