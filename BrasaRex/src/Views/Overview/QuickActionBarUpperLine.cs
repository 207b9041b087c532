/*
 * Lays out quick action buttons in equal-width columns between a thin line above and a thin line
 * below, both spanning every column. Rows are 1, 51 and 1 high, and the buttons sit in the middle
 * row. A single button is centered, and several buttons each center within their own column.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.Overview
{
    public class QuickActionBarUpperLine : Grid
    {
        public QuickActionBarUpperLine(List<QuickActionButton> quickActionButtons)
        {
            RowSpacing = 0;
            ColumnSpacing = 0;

            // Row 0 holds the top line, row 1 holds the buttons and row 2 holds the bottom line,
            // so the indexes used in the Children.Add calls below depend on this order.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = new GridLength(1)
                },
                new RowDefinition
                {
                    Height = new GridLength(51)
                },
                new RowDefinition
                {
                    Height = new GridLength(1)
                }
            };


            BackgroundColor = Color.White;
            HeightRequest = 52;

            ColumnDefinitions = new ColumnDefinitionCollection();
            // There is one star column per button, so each takes an equal share; four buttons each
            // get a quarter of the width.
            for (int i = 0; i < quickActionButtons.Count; i++)
            {
                ColumnDefinitions.Add(
                    new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    }
                );
            }

            var topLine = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"]
            };
            Children.Add(topLine, 0, 0);
            // Spanning all button columns makes the top line run the full width of the bar.
            SetColumnSpan(topLine, quickActionButtons.Count);

            for (int i = 0; i < quickActionButtons.Count; i++)
            {
                var button = quickActionButtons[i];

                // A lone button uses plain Center, and several buttons use CenterAndExpand inside
                // their columns.
                if (quickActionButtons.Count == 1)
                {
                    button.HorizontalOptions = LayoutOptions.Center;
                }
                else
                {
                    button.HorizontalOptions = LayoutOptions.CenterAndExpand;
                }

                // Buttons go in the middle row (index 1), between the two lines.
                Children.Add(button, i, 1);
            }

            var bottomLine = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"]
            };
            Children.Add(bottomLine, 0, 2);
            // The bottom line spans the same columns as the top line, so both lines frame the
            // buttons evenly.
            SetColumnSpan(bottomLine, quickActionButtons.Count);
        }
    }
}
