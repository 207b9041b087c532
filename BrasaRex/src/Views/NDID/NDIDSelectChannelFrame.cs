/*
 * Builds a grid of identity provider choices, three per row, each shown as a 50-unit logo above a
 * bold name label in the app's language. The layout is queued to the main thread, so it fills in
 * after the constructor returns. Tapping a logo publishes a MessagingCenter message named "ALTTS"
 * or "IDP", depending on the altts flag. The message carries the tap's event arguments, whose
 * parameter is the tapped provider. The static helper validates a position and places a view in
 * the grid.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using BrasaRex.DTO.Login;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Essentials;
using BrasaRex.SAL.Services.Pages;
using Rg.Plugins.Popup.Contracts;
using System.Security.Cryptography;


using BrasaRex.Services.Helpers;
using BrasaRex.Views.Popup;
using BrasaRex.SecureStore;
using BrasaRex.DTO.NDID;

namespace BrasaRex.Views.NDID
{
    public class NDIDSelectChannelFrame : Grid
    {
        public NDIDSelectChannelFrame(IdentityProvideList providerList, bool altts)
        {
            // Because this body is queued, the grid has no rows, columns or children when the
            // constructor returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                var page = NavigationUtils.GetCurrentPage();



                // Each provider row takes two grid rows, one for logos and one for names. Seven
                // providers give 7/3+1 = 3 pairs. Six providers also give 3 pairs, and the last
                // pair has Auto height and no children.
                int rowCount = (providerList.Idps.Count() / 3) + 1;
                for (int i = 1; i <= rowCount; i++)
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                for (int col = 1; col <= 3; col++)
                {
                    ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

                int id = 0;
                int row = 0;
                int col2 = 0;
                foreach (var provider in providerList.Idps)
                {
                    // This is the logo's grid row. For example, provider index 4 gives (4/3)*2 =
                    // 2, and its name goes on row 3.
                    row = (id / 3) * 2;

                    string idpName;
                    // Any language other than "th" uses the English marketing name.
                    if (PrinoMex.Current.Language == "th")
                    {
                        idpName = provider.MarketingNameTH;
                    }
                    else
                    {
                        idpName = provider.MarketingNameEN;
                    }

                    Image logoImage = new Image();
                    Label lblName;

                    // Both branches build the same image. They differ only in which handler the
                    // tap raises, and so which message name subscribers receive.
                    if (altts)
                    {
                        logoImage = new Image
                        {
                            HorizontalOptions = LayoutOptions.Center,
                            HeightRequest = 50,
                            WidthRequest = 50,
                            Source = ImageSource.FromResource("BrasaRex.Images.NDID.NDIDChannel_" + provider.CompanyCode + ".png")
                        };

                        TapGestureRecognizer altTapper = new TapGestureRecognizer();
                        altTapper.Tapped += ALTTS_Clicked;
                        // In Xamarin.Forms the tapped event arguments carry this CommandParameter,
                        // so the forwarded args identify the provider.
                        altTapper.CommandParameter = provider;
                        logoImage.GestureRecognizers.Add(altTapper);
                    }
                    else
                    {
                        logoImage = new Image
                        {
                            HorizontalOptions = LayoutOptions.Center,
                            HeightRequest = 50,
                            WidthRequest = 50,
                            Source = ImageSource.FromResource("BrasaRex.Images.NDID.NDIDChannel_" + provider.CompanyCode + ".png")
                        };

                        TapGestureRecognizer idpTapper = new TapGestureRecognizer();
                        idpTapper.Tapped += IDP_Clicked;
                        idpTapper.CommandParameter = provider;
                        logoImage.GestureRecognizers.Add(idpTapper);
                    }
                     
                    lblName = new Label
                    {
                        Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-MainBodyBold"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Text = idpName
                    };

                    // The column cycles through 0, 1 and 2 across the three star-width columns.
                    // For example, index 4 lands in column 1.
                    col2 = id % 3;
                    NDIDSelectChannelFrameHelper.AddChild(this, logoImage, row, col2);
                    NDIDSelectChannelFrameHelper.AddChild(this, lblName, row + 1, col2);
    
                    id++;
                }
            });
        }

        /// <summary>
        /// Sends with this frame as the sender. A subscriber must use the same object/EventArgs
        /// type pair and the "ALTTS" name to receive it.
        /// </summary>
        void ALTTS_Clicked(object sender, EventArgs eventArgs)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MessagingCenter.Send<object, EventArgs>(this, "ALTTS", eventArgs);
            });
        }

        /// <summary>
        /// Works the same way as ALTTS_Clicked, but under the "IDP" message name for the non-altts
        /// layout.
        /// </summary>
        void IDP_Clicked (object sender, EventArgs eventArgs)
        {
            Device.BeginInvokeOnMainThread (() =>
            {
                MessagingCenter.Send<object, EventArgs>(this, "IDP", eventArgs);
            });
        }


    }

    public static class NDIDSelectChannelFrameHelper
    {
        /// <summary>
        /// All arguments are checked before the view is touched, so a bad argument throws and
        /// leaves the grid unchanged. Row, column and span are attached to the view before it is
        /// added, so it appears in its cell rather than at row 0, column 0.
        /// </summary>
        public static void AddChild(this Xamarin.Forms.Grid grid, View view, int row, int column, int rowspan = 1, int columnspan = 1)
        {
            if (row < 0)
                throw new ArgumentOutOfRangeException("row");
            if (column < 0)
                throw new ArgumentOutOfRangeException("column");
            if (rowspan <= 0)
                throw new ArgumentOutOfRangeException("rowspan");
            if (columnspan <= 0)
                throw new ArgumentOutOfRangeException("columnspan");
            if (view == null)
                throw new ArgumentNullException("view");

            Grid.SetRow(view, row);
            Grid.SetRowSpan(view, rowspan);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnspan);
            grid.Children.Add(view);
        }


    }

}
