/*
 * Builds the page's lending-info rows by hand from the current user's code and a list of info
 * items, then tears them down when the page is hidden. On each appearance OnAppearing calls
 * IsNullable on the view model and starts Loadpage. Loadpage either uses two fixed items or
 * fetches them from ServiceGetDigitalInfo. It then decides through redColumn whether to put one
 * row in flNumber or split the first two items between flNumber and flNumberLend. OnDisappearing
 * empties both containers so the next appearance starts from nothing. CreateDocumentItemCell
 * separately builds a bound list cell with a title, an icon and a separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.ViewModels.DigitalLending;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfRequestDocumentPage : ContentPage
    {
        /// <summary>
        /// Created once with the page and used as its BindingContext, so the same instance is kept
        /// across repeated appearances.
        /// </summary>
        RequestDocumentViewModel requestDocumentViewModel = new RequestDocumentViewModel();
        /// <summary>
        /// Replaced as a whole on each Loadpage call rather than appended to, so only the latest
        /// fetch or fixed list is ever rendered.
        /// </summary>
        List<DigitalLendingInfoItem> DigitalLendingInfoItems = new List<DigitalLendingInfoItem>();
        public DigitalLendingOfRequestDocumentPage()
        {
            InitializeComponent();
            BindingContext = requestDocumentViewModel;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so IsNullable is called again each time the page is shown,
            // before the rows are rebuilt.
            this.requestDocumentViewModel.IsNullable();
            // Loadpage is async void, so OnAppearing returns before any service call finishes and
            // the rows are added once the await completes.
            Loadpage();
        }

        private async void Loadpage()
        {
            string[] val = new string[3];
            val[0] = "228";
            val[1] = "233";
            val[2] = "245";
            // The label visibility and the two-row span of Crv set here are not undone later. For
            // cvalue "245" with a single item returned, redColumn ends false but txbHightClass
            // stays visible.
            if (val.Contains(CurrentUser.User.cvalue))
            {
                txbHightClass.IsVisible = true;
                Grid.SetRowSpan(Crv, 2);
                redColumn = true;
                Fillcolumn = 4;
            }
            // "124" is not one of the three codes in val, so it skips the block above and always
            // gets exactly two fixed items, which keeps index 1 valid when redColumn is true.
            if (CurrentUser.User.cvalue == "124")
            {
                DigitalLendingInfoItems = new List<DigitalLendingInfoItem>() {
                    new DigitalLendingInfoItem{
                        Quantity = "1 bản", Information = "Cô", ImageActionButton ="ic_arrow_right_blue.png"
                    },
                    new DigitalLendingInfoItem{
                        Quantity = "1 bản", Information = "Thầy", ImageActionButton ="ic_arrow_right_blue.png"
                    }
                };
                redColumn = true;
                Fillcolumn = 3;
            }
            else
            {
                // Every other user takes its items from the service, and redColumn stays true only
                // for the three codes above when at least two items came back, so other users get
                // a row in flNumber only.
                DigitalLendingInfoItems = await ServiceGetDigitalInfo.GetDigitalInfoItems();
                redColumn = val.Contains(CurrentUser.User.cvalue) && DigitalLendingInfoItems.Count > 1;
                Fillcolumn = 4;
            }


            // An empty list, which the fixed branch cannot produce, falls through to the
            // placeholder row at the bottom.
            if (DigitalLendingInfoItems.Count > 0)
            {
                // redColumn true implies at least two items, from either the fixed list or the
                // Count > 1 check. Items past the second are not shown: three items for "228"
                // render only items 0 and 1.
                if (redColumn)
                {
                    // Each row is a grid with a 61-unit content row, a 1-unit separator row and 5
                    // units of top padding.
                    Grid firstColumn = new Grid
                    {
                        RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(61, GridUnitType.Absolute)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)}
                },
                        Padding = new Thickness(0, 5, 0, 0)
                    };


                    Label label = new Label
                    {
                        Style = Helper.Default.MainBody,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Margin = new Thickness(2, 0, 0.5, 0),
                        Text = DigitalLendingInfoItems[0].Information,
                        Padding = new Thickness(0, 3, 2.5, 3),
                        TextColor = Convert.ToInt32(CurrentUser.User.cvalue) == 206 ? Default.BlueColorTexLabel : Default.BlackColorTexLabel,
                        VerticalOptions = LayoutOptions.Center,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        Background = Color.Transparent
                    };

                    Image img = new Image
                    {
                        Margin = new Thickness(-2, 0, 0, 0),
                        VerticalOptions = LayoutOptions.Center,
                        Source = DigitalLendingInfoItems[0].ImageActionButton,
                        HeightRequest = 15,
                        WidthRequest = 18,
                        Background = Color.Transparent

                    };

                    // Label goes in column 0 and the arrow image in column 1 of the content row.
                    firstColumn.Children.Add(label, 0, 0);
                    firstColumn.Children.Add(img, 1, 0);

                    // The separator spans columns 0 up to 2 and rows 1 up to 2, so it sits under
                    // both the label and the icon.
                    firstColumn.Children.Add(new BoxView { BackgroundColor = Default.GrayColorTextInitial, HeightRequest = 1 }, 0, 2, 1, 2);
                    // The first item goes to flNumber. The second item's row is built the same way
                    // and goes to flNumberLend.
                    flNumber.Children.Add(firstColumn);



                    Grid firstColumn2 = new Grid
                    {
                        RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(61, GridUnitType.Absolute)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)}
                },
                        Padding = new Thickness(0, 5, 0, 0)
                    };


                    Label label2 = new Label
                    {
                        Style = Helper.Default.MainBody,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Margin = new Thickness(2, 0, 0.5, 0),
                        Text = DigitalLendingInfoItems[1].Information,
                        Padding = new Thickness(0, 3, 2.5, 3),
                        TextColor = Convert.ToInt32(CurrentUser.User.cvalue) == 206 ? Default.BlueColorTexLabel : Default.BlackColorTexLabel,
                        VerticalOptions = LayoutOptions.Center,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        Background = Color.Transparent
                    };

                    Image img2 = new Image
                    {
                        Margin = new Thickness(-2, 0, 0, 0),
                        VerticalOptions = LayoutOptions.Center,
                        Source = DigitalLendingInfoItems[1].ImageActionButton,
                        HeightRequest = 15,
                        WidthRequest = 18,
                        Background = Color.Transparent
                    };

                    firstColumn2.Children.Add(label2, 0, 0);
                    firstColumn2.Children.Add(img2, 1, 0);

                    firstColumn2.Children.Add(new BoxView { BackgroundColor = Default.GrayColorTextInitial, HeightRequest = 1 }, 0, 2, 1, 2);
                    flNumberLend.Children.Add(firstColumn2);
                }
                else
                {
                    // With redColumn false, only item 0 is shown and only in flNumber, so
                    // flNumberLend stays empty.
                    Grid firstColumn = new Grid
                    {
                        RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(61, GridUnitType.Absolute)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)}
                },
                        Padding = new Thickness(0, 5, 0, 0)
                    };


                    Label label = new Label
                    {
                        Style = Helper.Default.MainBody,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Margin = new Thickness(2, 0, 0.5, 0),
                        Text = DigitalLendingInfoItems[0].Information,
                        Padding = new Thickness(0, 3, 2.5, 3),
                        TextColor = Convert.ToInt32(CurrentUser.User.cvalue) == 206 ? Default.BlueColorTexLabel : Default.BlackColorTexLabel,
                        VerticalOptions = LayoutOptions.Center,
                        LineBreakMode = LineBreakMode.TailTruncation,
                        Background = Color.Transparent
                    };

                    Image img = new Image
                    {
                        Margin = new Thickness(-2, 0, 0, 0),
                        VerticalOptions = LayoutOptions.Center,
                        Source = DigitalLendingInfoItems[0].ImageActionButton,
                        HeightRequest = 15,
                        WidthRequest = 18,
                        Background = Color.Transparent
                    };

                    firstColumn.Children.Add(label, 0, 0);
                    firstColumn.Children.Add(img, 1, 0);

                    firstColumn.Children.Add(new BoxView { BackgroundColor = Default.GrayColorTextInitial, HeightRequest = 1 }, 0, 2, 1, 2);
                    flNumber.Children.Add(firstColumn);
                }
            }
            else
            {
                // No items: a row sized from rowDefinition's height with just a separator, so
                // flNumber still shows a ruled line of the usual height.
                Grid line1 = new Grid
                {
                    RowDefinitions =
                {
                    new RowDefinition {Height = rowDefinition.Height},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Absolute)}
                }
                };

                line1.Children.Add(new BoxView { BackgroundColor = Default.GrayColorTextInitial, HeightRequest = 1 }, 0, 2, 1, 2);

                flNumber.Children.Add(line1);
            }
        }

        /// <summary>
        /// The cell's text and icon come from bindings to Title and ImageShowInitial on whatever
        /// item the cell is bound to, so one layout serves every item.
        /// </summary>
        private ViewCell CreateDocumentItemCell()
        {
            Grid itemGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                Margin = new Thickness(0, 0, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = GridLength.Auto}
                },
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(61, GridUnitType.Absolute)},
                    new RowDefinition {Height = GridLength.Auto}
                }
            };

            Label title = new Label
            {
                Margin = new Thickness(0, 5, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#3A3433"),
                BackgroundColor = Color.Transparent
            };
            title.SetBinding(Label.TextProperty, "Title");
            // A dynamic resource is used, so the label follows later changes to the
            // "Style-Label-MainBody" resource instead of copying it once.
            title.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");

            Image imgicon = new Image
            {
                HeightRequest = 15,
                WidthRequest = 18,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 20, 0),
                BackgroundColor = Color.Transparent
            };
            imgicon.SetBinding(Image.SourceProperty, "ImageShowInitial");

            BoxView separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = (Color)Application.Current.Resources["PinkishGrayColor"],
                Margin = new Thickness(0, 0, 0, 0)
            };

            itemGrid.Children.Add(title, 0, 0);
            itemGrid.Children.Add(imgicon, 1, 0);
            // Row 1 is auto-height, so it shrinks to the 1-unit separator spanning both columns
            // beneath the title and icon.
            itemGrid.Children.Add(separator, 0, 2, 1, 2);

            StackLayout itemLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children = { itemGrid }
            };

            return new ViewCell { View = itemLayout };
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Both containers are cleared because Loadpage adds rows on every appearance. Without
            // this, returning to the page would stack duplicate rows.
            flNumber.Children.Clear();
            flNumberLend.Children.Clear();
        }
    }
}
