/*
 * Builds one confirmation entry: a 30x30 icon in the left column beside a stack of labels in the
 * right column. The constructor does all the work. It creates a header label, a data label, an
 * optional sub-data label and one label per detail string, then places them in successive rows.
 * When isSwiftFee is set, the first detail gets the medium style in black and the last detail can
 * take a caller-supplied color.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.TransferSwift
{
    public class SYRORELConfirmView : Grid
    {
        private Image imgIcon;

        /// <summary>
        /// Styles and colors are read from Application.Current.Resources when the object is
        /// created, so the application's resource dictionary must already hold these keys; a
        /// missing key throws.
        /// </summary>
        private Style LblData = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
        private Style LblDetail = (Style)Application.Current.Resources["Style-Label-SubBody"];
        private Style LblHeaderData = (Style)Application.Current.Resources["Style-Label-SubBody"];
        private Style LblDetailMedium = (Style)Application.Current.Resources["Style-Label-SubBodyMedium"];

        Color blackColor = (Color)Application.Current.Resources["BlackColor"];
        Color grayColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"];

        /// <summary>
        /// Only the vertical outer margin comes from the caller; the horizontal margin is fixed at
        /// 20. A null detail is treated as no details.
        /// </summary>
        public SYRORELConfirmView(ImageSource imgPath, string txtHeaderData, string txtData, string txtSubData , string[] detail , double marginTop=15 ,double marginBotton=0 , bool isSwiftFee = false , Color? detailTextColor = null)
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            Margin = new Thickness(20, marginTop, 20, marginBotton);
            Padding = new Thickness(0, 0, 0, 0);
            // These two fixed Auto rows hold the header and data labels; the loop below adds one
            // more Auto row per detail.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var lenDetail = 0;
            if (detail != null)
            {
                lenDetail = detail.Length;
            }
            var listLbl = new List<Label>();
            imgIcon = new Image
            {
                Margin = new Thickness(0, 0, 20, 0),
                WidthRequest = 30,
                HeightRequest = 30,
                Source = imgPath,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };
            //**************** Header LB ***************  
            Label lblHeaderData = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblHeaderData,
                Text = txtHeaderData.GetValueOrDefault("").Trim(),
                TextColor = grayColor,

            };
            Label lblData = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblData,
                Text = txtData.GetValueOrDefault("").Trim().GetValueOrDefault(" "),
                TextColor = blackColor,

            };

            Label lblSubData = new Label
            {
                Margin = new Thickness(0, 0, 0, 5),
                HorizontalOptions = LayoutOptions.Start,
                Style = LblDetail,
                Text = txtSubData.GetValueOrDefault("").Trim().GetValueOrDefault(" "),
                TextColor = grayColor
            };
            bool isDetailColor = false;

            if (detail != null)
                if (detail.Length > 0)
                {
                    for (int i = 0; i < lenDetail; i++)
                    {
                        RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        if (isSwiftFee)
                        {
                            // Only the last detail is marked, and only when a color was passed.
                            // The flag keeps its final loop value and is reused below to choose
                            // that row's margin. With a single detail, i is 0, so the black
                            // first-row color wins over the custom color.
                            isDetailColor = i == lenDetail -1 && detailTextColor.HasValue;
                            listLbl.Add(new Label
                                {
                                    Margin = new Thickness(0, 0, 0, 0),
                                    HorizontalOptions = LayoutOptions.Start,
                                    Style = i == 0? LblDetailMedium : LblDetail,
                                    TextColor = i == 0? blackColor : isDetailColor ? detailTextColor.Value :grayColor,
                                    Text = detail[i].GetValueOrDefault("").Trim(),
                                }
                            );
                        } else
                        {
                            listLbl.Add(new Label
                                {
                                    Margin = new Thickness(0, 0, 0, 0),
                                    HorizontalOptions = LayoutOptions.Start,
                                    Style = LblDetail,
                                    TextColor = grayColor,
                                    Text = detail[i].GetValueOrDefault("").Trim(),
                                }
                            );
                        }

                    }
                }

            this.Children.Add(imgIcon, 0, 0);
            // Spanning three rows centers the icon against the first three labels rather than the
            // whole stack.
            Grid.SetRowSpan(imgIcon, 3);
            this.Children.Add(lblHeaderData, 1, 0);
            this.Children.Add(lblData, 1, 1);

            // lastCos is the next free row in the right column; rows 0 and 1 always hold the
            // header and data labels.
            int lastCos = 2;

            // When there is no sub-data, the details move up one row to start at row 2.
            if (!txtSubData.IsNullOrEmptyOrWhiteSpace())
            {
                this.Children.Add(lblSubData, 1, lastCos);
                lastCos++;
            }

            // This is the row of the last detail. Example: with sub-data and three details,
            // lastCos is 3, so totalDetailCos is 3 + 3 - 1 = 5.
            var totalDetailCos = lastCos + listLbl.Count - 1;
            foreach (var itemLabel in listLbl)
            {
                if (itemLabel != null)
                {
                    // lastCos is 2 only for the first detail when there is no sub-data, so that
                    // label gets a small gap below the data label. This branch wins even when that
                    // label is also the colored last one.
                    if (lastCos == 2)
                    {
                        itemLabel.Margin = new Thickness(0, 3, 0, 0);
                    }
                    else if (isDetailColor && lastCos == totalDetailCos)
                    {
                        itemLabel.Margin = new Thickness(0, 5, 0, 0);
                    }

                    this.Children.Add(itemLabel, 1, lastCos);
                    lastCos++;
                }
            }
        }
    }
}
