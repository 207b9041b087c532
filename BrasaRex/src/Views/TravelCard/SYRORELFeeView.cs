/*
 * Builds a fee entry as a Grid with an icon in an auto-width left column that spans every text
 * row. The right column stacks left-aligned labels: a grey header in row 0, a black main value in
 * row 1, and one row per detail from row 2. The label styles are read from
 * Application.Current.Resources by field initializers, before the constructor body runs. The icon
 * is kept in a field so LoadImageFromUrl can later load a remote image into that same control.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public class SYRORELFeeView : Grid
    {
        private Image imgIcon, imgIconDefault;

        /// <summary>
        /// These styles are assigned directly rather than as dynamic resources, so replacing these
        /// resource entries later does not reach a view already built.
        /// </summary>
        private Style LblData = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
        private Style LblDetail = (Style)Application.Current.Resources["Style-Label-SubBody"];
        private Style LblHeaderData = (Style)Application.Current.Resources["Style-Label-SubBody"];
        public SYRORELFeeView(ImageSource imgPath, string txtHeaderData, string txtData, string[] detail, double marginTop = 15, double marginBotton = 0, bool circleIcon = false, Color?[] detailTextColor = null)
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            Margin = new Thickness(20, marginTop, 20, marginBotton);
            Padding = new Thickness(0, 0, 0, 0);

            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            int detailLen = 0;
            if (detail != null)
            {
                detailLen = detail.Length;
            }
            // The icon spans the header, the value and all detail rows; three details give a span
            // of 5.
            int rowSpan = detailLen + 2;

            List<Label> lblDetail = new List<Label>();

            if (circleIcon)
            {
                imgIcon = new CircleImage()
                {
                    Margin = new Thickness(0, 10, 20, 0),
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = imgPath,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Aspect = Aspect.AspectFill

                };
            }
            else
            {
                imgIcon = new Image
                {
                    Margin = new Thickness(0, 10, 20, 0),
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Source = imgPath,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Aspect = Aspect.AspectFill
                };
            }

            Label lblHeaderData = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblHeaderData,
                Text = (txtHeaderData ?? "").Trim(),
                TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
            };

            Label lblData = new Label()
            {
                Margin = new Thickness(0, 0, 0, -3),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblData,
                Text = (txtData ?? "").Trim().GetValueOrDefault(" "),
                TextColor = (Color)Application.Current.Resources["BlackColor"]
            };

            if (detail != null && detail.Length > 0)
            {
                // With no colours given, every detail falls back to element 0 of this one-item
                // array, BrownishGrayTwoColor.
                if (detailTextColor == null)
                {
                    detailTextColor = new Color?[]
                    {
                        (Color)Application.Current.Resources["BrownishGrayTwoColor"]
                    };
                }
                for (int i = 0; i < detailLen; i++)
                {
                    // Picks the colour slot. With more than two details, the integer division (i +
                    // 1) / detailLen is 0 for all but the last item and 1 for the last, so four
                    // details give 0, 0, 0, 1. With one or two details the slot is simply i.
                    int index = 0;
                    if (detailLen > 2)
                    {
                        index = (i + 1) / detailLen;
                    }
                    else
                    {
                        index = i;
                    }
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    // A slot past the end of the array, or one holding null, falls back to element
                    // 0, which then needs a value.
                    lblDetail.Add(new Label
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.Start,
                        Style = LblDetail,
                        TextColor = (index < detailTextColor.Length && detailTextColor[index].HasValue) ? detailTextColor[index].Value : detailTextColor[0].Value,
                        Text = (detail[i] ?? "").Trim()
                    });
                }
            }

            Children.Add(imgIcon, 0, 0);
            SetRowSpan(imgIcon, rowSpan);

            Children.Add(lblHeaderData, 1, 0);
            Children.Add(lblData, 1, 1);
            // c is the grid row for the next detail, starting below the header (row 0) and the
            // value (row 1).
            int c = 2;

            foreach (Label item in lblDetail)
            {
                if (item != null)
                {
                    // Only the second detail, on row 3, gets extra top spacing: 10 when there are
                    // more than two details, otherwise 2.
                    if (c == 3 && detailLen > 2)
                    {
                        item.Margin = new Thickness(0, 10, 0, 0);
                    }
                    else if (c == 3)
                    {
                        item.Margin = new Thickness(0, 2, 0, 0);
                    }
                    Children.Add(item, 1, c);
                    c++;
                }
            }

        }

        /// <summary>
        /// Ignores a null or empty url; otherwise it passes the url and the icon created in the
        /// constructor to ImageUtils.LoadImageFromUrl.
        /// </summary>
        public void LoadImageFromUrl(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                ImageUtils.LoadImageFromUrl(imgIcon, url);

            }
        }
    }
}
