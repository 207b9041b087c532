/*
 * Builds a bulleted list as a two-column grid, adding one auto-height row per string with a bullet
 * label in a fixed 15-unit left column and the string in a star-sized right column. Colour and
 * label style come from application resources, which must already be loaded when the control is
 * constructed.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public class SetBulletWithText : Grid
    {
        /// <summary>
        /// Read once per instance, before the constructor body runs, and shared by every bullet and
        /// text label.
        /// </summary>
        Color textColor = (Color)Application.Current.Resources["BlackColor"];

        public SetBulletWithText(List<string> textDetails)
        {
            # region CATER FOR EACH BULLET

            // An empty list yields a grid with both columns but no rows.
            int textDetailsCount = textDetails.Count;

            // one column for the bullet, one for its text
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            string txt = "";

            for (int i = 0; i < textDetailsCount; i++)
            {
                // Auto height lets each row grow to fit wrapped text, keeping row i for item i.
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
               

                txt = textDetails[i];

                Label lbl_bullet = new Label
                {
                    Text = BrasaRex.Resources.IFinResources.esig_loanpayment_bullet,
                    BackgroundColor = Color.Transparent,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                    TextColor = textColor,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0),
                };

                // StartAndExpand lets the text take the star column's remaining width.
                Label lbl_text = new Label
                {
                    Text = txt,
                    BackgroundColor = Color.Transparent,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                    TextColor = textColor,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0),
                    
                };

                IFinHelper.AddChild(this, lbl_bullet, i, 0, 1, 1);
                IFinHelper.AddChild(this, lbl_text, i, 1, 1, 1);
            }

            # endregion

            
        }
    }
}
