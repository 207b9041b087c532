/*
 * Builds Xamarin.Forms pieces for showing text content. It makes a padded dark panel that holds
 * one cleaned-up label, and two Grid factories: one with a set number of auto-sized rows and
 * columns for numbered or bulleted lines, and one with a single auto column on a yellow background
 * for tables. Label text passes through RemoveHTMLText before it is shown. Every color and style
 * is looked up in the application's resource dictionary and cast, so each key must exist and hold
 * a value of the cast type when these methods run.
 */
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace BrasaRex.Views.RENVILIA.Feature.Component
{
    public class ContentLayoutUtil
    {
        /// <summary>
        /// Returns the outer StackLayout, not the label. The caller's margin goes on that outer
        /// layout, while the label sits inside it with its own 2-unit margin on the same dark
        /// background. Both alignments default to Start.
        /// </summary>
        public StackLayout GetDetailDetailLabel(string text, Thickness margin, TextAlignment horizontalTextAlignmentFlag = TextAlignment.Start, TextAlignment verticalTextAlignmentFlag = TextAlignment.Start)
        {
            var innerMain = new Label
            {
                Text = RemoveHTMLText(text),
                TextColor = (Color)Application.Current.Resources["WhiteSevenColor"],
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                HorizontalTextAlignment = horizontalTextAlignmentFlag,
                VerticalTextAlignment = verticalTextAlignmentFlag,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["RENVILIABackgroundDark"],
                Margin = new Thickness(2, 2, 2, 2)


            };

            var upperStackLayout = new StackLayout
            {
                Padding = new Thickness(5, 0, 4, -1),
                Margin = margin,
                BackgroundColor = (Color)Application.Current.Resources["RENVILIABackgroundDark"],

                Children =
                {
                    innerMain
                }

            };

            return upperStackLayout;
        }

        // FOR NUMBERING OR BULLET
        public Grid GetGridLayoutForStringList(int row, int column)
        {
            var normalPointGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                RowSpacing = 1,
                ColumnSpacing = 3,
                Margin = new Thickness(5, 0, 0, 0),
            };

            // Adds one Auto definition per count: row 3, column 2 gives 2 Auto columns and 3 Auto
            // rows. A zero or negative count adds none.
            for (var i = 0; i < column; i++)
                normalPointGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            for (var i = 0; i < row; i++)
                normalPointGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            return normalPointGrid;
        }

        // FOR ALL OTHER TABLE
        public Grid GetGridLayoutForTableList(int row, int column)
        {
            var normalPointGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowColor"],
                RowSpacing = 1,
                ColumnSpacing = 1,
                Padding = new Thickness(0, 0, 0, 2)
            };

            // Only one Auto column is defined here. The yellow background shows through the 1-unit
            // spacing and the 2-unit bottom padding wherever children don't cover it.
            normalPointGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            return normalPointGrid;
        }

        /// <summary>
        /// A null text throws ArgumentNullException from Regex.Replace. After entities are removed,
        /// backticks become apostrophes and upper-case "&lt;BR&gt;" becomes a newline. Only then
        /// are doubled CRLF pairs collapsed, so "x&lt;BR&gt;\r\n\r\ny" yields "x\n\ny".
        /// </summary>
        public string RemoveHTMLText(string text)
        {
            // The pattern matches each entity from "&" through word characters to its own ";", so
            // "a &amp; b; c" becomes "a  b; c".
            return Regex.Replace(text, "(&){1}(\\w+)(;){1}", "").Replace("`", "'").Replace("<BR>", "\n").Replace("\r\n\r\n", "\n");
        }
    }
}
