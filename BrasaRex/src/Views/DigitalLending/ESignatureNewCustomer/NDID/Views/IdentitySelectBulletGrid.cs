/*
 * Builds a bulleted list as a Xamarin.Forms grid, one row per string, with a bullet label in a
 * narrow fixed column and the text in a column filling the remaining width. All labels share one
 * body style and a text colour taken from application resources.
 */
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDID.Views
{
    public class IdentitySelectBulletGrid : Grid
    {
        /// <summary>
        /// Read from the application resource dictionary when the grid is constructed; a missing
        /// key would throw there.
        /// </summary>
        private Color textColor = (Color)Application.Current.Resources["BlackColor"];
        public IdentitySelectBulletGrid(System.Collections.Generic.List<string> textDetails)
        {
            // An empty list gives two columns and no rows; a null list throws here.
            int rowConst = textDetails.Count;
            // The bullet column is fixed at 15 units, and the star column gives the text
            // everything left.
            ColumnDefinitions.Add(new ColumnDefinition { Width = 15 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            string txt = "";
            for (int i = 0; i < rowConst; i++)
            {
                // Auto height lets each row grow to fit its taller label, such as a multi-line
                // item.
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                txt = textDetails[i];
                Label iconBullet = new Label
                {
                    Text = BrasaRex.Resources.IFinResources.esig_loanpayment_bullet,
                    BackgroundColor = Color.Transparent,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                    TextColor = textColor,
                    
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0),
                };

                Label lb = new Label
                {
                    Text = txt,

                    BackgroundColor = Color.Transparent,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                    TextColor = textColor,

                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0),
                };
                
                // Both labels take index i, the row just added, with 0 and 1 matching the bullet
                // and text columns.
                IFinHelper.AddChild(this, iconBullet, i, 0, 1, 1);
                IFinHelper.AddChild(this, lb, i, 1, 1, 1);
            }
        }
    }
}
