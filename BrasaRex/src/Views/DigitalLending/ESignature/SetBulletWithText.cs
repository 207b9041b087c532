/*
 * Builds a two-column grid that renders a bulleted list, giving each input string its own
 * auto-height row with a bullet label in a fixed 15-unit left column and the text in the
 * star-width right column. Colors and label style are read from application resources while the
 * grid is being built.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public class SetBulletWithText : Grid
    {
        /// <summary>
        /// Read by each new instance before the constructor body runs, so a missing "BlackColor"
        /// resource fails construction.
        /// </summary>
        Color textColor = (Color)Application.Current.Resources["BlackColor"];

        public SetBulletWithText(List<string> textDetails)
        {
            // An empty list leaves just the two columns with no rows or labels.
            int textCount = textDetails.Count;

            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            string tmptxt = "";
            for (int i = 0; i < textCount; i++)
            {
                // Each row is added before its labels are placed at row index i.
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                tmptxt = textDetails[i];

                var label1 = new Label
                {
                    Text = IFinResources.esig_loanpayment_bullet,
                    BackgroundColor = Color.Transparent,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                    TextColor = textColor,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0)
                };

                // Both labels start at the top of the row, so the bullet stays beside the first
                // line of taller text.
                var label2 = new Label
                {
                    Text = tmptxt,
                    BackgroundColor = Color.Transparent,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                    TextColor = textColor,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0)
                };

                IFinHelper.AddChild(this, label1, i, 0, 1, 1);
                IFinHelper.AddChild(this, label2, i, 1, 1, 1);
            }
        }
    }
}
