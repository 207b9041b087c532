/*
 * Lays out quick action buttons in equal-width columns, with a thin line beneath them that spans
 * every column. The button row is 51 high and the line row is 1, which together match the height
 * request of 52. A single button is centered, and several buttons each center within their own
 * column.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using System;

namespace BrasaRex.Views.Overview
{
    public class QuickActionBar : Grid
    {
        public QuickActionBar(List<QuickActionButton> quickActionButtons)
        {
            RowSpacing = 0;
            ColumnSpacing = 0;

            RowDefinitions = new RowDefinitionCollection
            {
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
            // There is one star column per button, so each column gets an equal share of the
            // width; three buttons each get a third.
            for (int i = 0; i < quickActionButtons.Count; i++)
            {
                ColumnDefinitions.Add(
                    new ColumnDefinition 
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    }
                );
            }

            for (int i = 0; i < quickActionButtons.Count; i++)
            {
                var button = quickActionButtons[i];

                // A lone button uses plain Center, and several buttons use CenterAndExpand inside
                // their columns.
                if (quickActionButtons.Count == 1)
                {
                    button.HorizontalOptions = LayoutOptions.Center;
                } else
                {
                    button.HorizontalOptions = LayoutOptions.CenterAndExpand;
                }

                Children.Add(button, i, 0);
            }

            var bottomLine = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"]
            };
            Children.Add(bottomLine, 0, 1);
            // Spanning every column lets the line run under the whole bar, not just under the
            // first button.
            SetColumnSpan(bottomLine, quickActionButtons.Count);
        }
    }
}
