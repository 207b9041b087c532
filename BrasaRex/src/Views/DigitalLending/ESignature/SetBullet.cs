/*
 * Builds a two-column bulleted list in a Xamarin.Forms Grid, where each row holds a bullet glyph
 * label and a text label taken from the app's localized resources. The SetBullet constructor adds
 * one auto-height row per requested item, then picks a text set by the count: five items or three
 * items, each with its own fixed resource strings. Labels are placed through the
 * SetBulletHelper.AddChild extension, which checks the row, column and view before setting the
 * Grid attached properties and adding the view. Colors and the label style come from
 * Application.Current.Resources, so those resources must be loaded before a SetBullet is created.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public class SetBullet : Grid
    {
        /// <summary>
        /// Read once per instance from the application resource dictionary, so the key must exist
        /// when the control is constructed; every label in the list shares this color.
        /// </summary>
        Color textColor = (Color)Application.Current.Resources["BlackColor"];
        /// <summary>
        /// bullet is the number of list items; with a value such as 2, two auto rows are added but
        /// no labels, since labels are only created when bullet is 3 or 5.
        /// </summary>
        public SetBullet(int bullet)
        {
            // One row per item, each sized to fit its tallest label.
            for (int a = 1; a <= bullet; a++)
            {
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            // Auto-sized column, so it takes the width of the bullet glyph.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Auto) });
            // Absolute width of 2 device-independent units.
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            
            // Shared across loop iterations; in each branch the switch overwrites it for the
            // current item, because every value of a from 1 to the count has a matching case.
            string UserMessage = "";

            for (int a = 1; a <= bullet; a++)
            {
                // For a count of 5, a walks 1 to 5 and selects the five details3 strings in order,
                // e.g. a = 2 picks esig_loanpayment_details3_2.
                if(bullet == 5)
                {
                    switch (a)
                    {
                        case 1:
                            UserMessage = BrasaRex.Resources.IFinResources.esig_loanpayment_details3_1;
                            break;
                        case 2:
                            UserMessage = BrasaRex.Resources.IFinResources.esig_loanpayment_details3_2;
                            break;
                        case 3:
                            UserMessage = BrasaRex.Resources.IFinResources.esig_loanpayment_details3_3;
                            break;
                        case 4:
                            UserMessage = BrasaRex.Resources.IFinResources.esig_loanpayment_details3_4;
                            break;
                        case 5:
                            UserMessage = BrasaRex.Resources.IFinResources.esig_loanpayment_details3_5;
                            break;
                    }
                    // The negative left margin pulls the bullet glyph 5 units left of its cell.
                    Label BulletLabel = new Label
                    {
                        Text = BrasaRex.Resources.IFinResources.esig_loanpayment_bullet,
                        BackgroundColor = Color.Transparent,
                        Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                        TextColor = textColor,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        Margin = new Thickness(-5, 0, 0, 0),
                    };

                    Label Label1 = new Label
                    {
                        Text = UserMessage,
                        BackgroundColor = Color.Transparent,
                        Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                        TextColor = textColor,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Start,
                    };
                    // Both labels of one item share row a, with the bullet placed before the text.
                    this.AddChild(BulletLabel, a, 1);
                    this.AddChild(Label1, a, 2);
                }

                // For a count of 3, a = 1 to 3 maps to details5_2 through details5_4, so each
                // resource name's suffix is one more than a.
                if (bullet == 3)
                {
                    switch (a)
                    {
                        case 1:
                            UserMessage = BrasaRex.Resources.IFinResources.esig_loanpayment_details5_2;
                            break;
                        case 2:
                            UserMessage = BrasaRex.Resources.IFinResources.esig_loanpayment_details5_3;
                            break;
                        case 3:
                            UserMessage = BrasaRex.Resources.IFinResources.esig_loanpayment_details5_4;
                            break;
                    }
                    Label BulletLabel = new Label
                    {
                        Text = BrasaRex.Resources.IFinResources.esig_loanpayment_bullet,
                        BackgroundColor = Color.Transparent,
                        Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                        TextColor = textColor,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        Margin = new Thickness(-5, 0, 0, 0),
                    };

                    Label Label1 = new Label
                    {
                        Text = UserMessage,
                        BackgroundColor = Color.Transparent,
                        Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                        TextColor = textColor,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Start,
                    };
                    // Same placement as in the five-item branch.
                    this.AddChild(BulletLabel, a, 1);
                    this.AddChild(Label1, a, 2);
                }
            }

        }
    }

    public static class SetBulletHelper
    {
        /// <summary>
        /// Used as this.AddChild inside SetBullet; all three checks run before any state changes,
        /// so a rejected call leaves the grid untouched.
        /// </summary>
        public static void AddChild(this Grid grid, View view, int row, int column)
        {
            if (row < 0)
            {
                throw new ArgumentOutOfRangeException("row");
            }
            if (column < 0)
            {
                throw new ArgumentOutOfRangeException("column");
            }
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            // Row and column are attached properties on the view that the Grid reads during
            // layout; setting them before the add means the first layout already sees them.
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            grid.Children.Add(view);
        }
    }

}
