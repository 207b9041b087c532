/*
 * Builds a three-column grid of identity-provider choices, each shown as a tappable image with its
 * marketing name underneath, and broadcasts a message when an image is tapped. The constructor
 * queues all layout onto the main thread, sizes the rows from the provider count, then places each
 * provider with the AddChild extension, which checks the indexes and sets the grid position before
 * adding the view. The altts flag picks which of two handlers every tap goes to, and so which
 * MessagingCenter message is sent.
 */
using System;
using System.Linq;
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.New
{
    public class JHWSelectChannelFrame : Grid
    {
        public JHWSelectChannelFrame(IdentityProvideList providerList, bool altts)
        {
            // Layout is queued rather than run inline, so the grid is still empty when the
            // constructor returns and fills in on a later main-thread pass.
            Device.BeginInvokeOnMainThread(() =>
            {
                var mainPage = NavigationUtils.GetCurrentPage();

                int totalRow;
                {
                    var count = providerList.Idps.Count();

                    // Each line of up to three providers needs one image row and one label row,
                    // e.g. 7 providers give totalRow 3 and six auto-height rows.
                    totalRow = (count / 3) + 1;

                    for (int i = 1; i <= totalRow; i++)
                    {
                        RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    }
                }

                // Three equal star columns split the width evenly among the providers on each
                // line.
                for (int i = 1; i <= 3; i++)
                {
                    ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

                int I = 0;
                int row, column;
                foreach (var item in providerList.Idps)
                {
                    row = (I / 3) * 2;

                    string text;
                    // Only the exact code "th" selects the Thai name; any other language falls
                    // back to English.
                    if (PrinoMex.Current.Language == "th")
                    {
                        text = item.MarketingNameTH;
                    }
                    else
                    {
                        text = item.MarketingNameEN;
                    }

                    View img;
                    View textLabel;

                    // Both branches build the same image from the provider's company code; only
                    // the tap handler differs.
                    if (altts)
                    {
                        img = new Image
                        {
                            HorizontalOptions = LayoutOptions.Center,
                            HeightRequest = 50,
                            WidthRequest = 50,

                            Source = ImageSource.FromResource($"BrasaRex.Images.OpenAccOnline.NDIDChannel_{item.CompanyCode}.png")
                        };

                        var TapGestureRecognizer = new TapGestureRecognizer();
                        TapGestureRecognizer.Tapped += ALTTS_Clicked;
                        // The provider travels with the tap as the TappedEventArgs Parameter,
                        // which the handlers pass on to message receivers.
                        TapGestureRecognizer.CommandParameter = item;
                        img.GestureRecognizers.Add(TapGestureRecognizer);
                    }
                    else
                    {
                        img = new Image
                        {
                            HorizontalOptions = LayoutOptions.Center,
                            HeightRequest = 50,
                            WidthRequest = 50,

                            Source = ImageSource.FromResource($"BrasaRex.Images.OpenAccOnline.NDIDChannel_{item.CompanyCode}.png")
                        };

                        var TapGestureRecognizer = new TapGestureRecognizer();
                        TapGestureRecognizer.Tapped += IDP_Clicked;
                        TapGestureRecognizer.CommandParameter = item;
                        img.GestureRecognizers.Add(TapGestureRecognizer);
                    }

                    textLabel = new Label
                    {
                        Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                        HorizontalTextAlignment = TextAlignment.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Text = text
                    };

                    column = I % 3;

                    this.AddChild(img, row, column);
                    this.AddChild(textLabel, row + 1, column);

                    I++;
                }
            });
        }

        /// <summary>
        /// Sends the "ALTTS-JHW" message with this frame as sender and the tap args as payload, so
        /// subscribers must register with the object, EventArgs type pair.
        /// </summary>
        void ALTTS_Clicked(object sender, EventArgs eventArgs)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MessagingCenter.Send<object, EventArgs>(this, "ALTTS-JHW", eventArgs);
            });
        }

        /// <summary>
        /// Same as the ALTTS handler but sends "IDP-JHW", used when the frame was built with altts
        /// false.
        /// </summary>
        void IDP_Clicked(object sender, EventArgs eventArgs)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MessagingCenter.Send<object, EventArgs>(this, "IDP-JHW", eventArgs);
            });
        }
    }

    public static class JHWSelectChannelFrameHelper
    {
        /// <summary>
        /// All arguments are checked before anything changes, so an invalid call throws without
        /// touching the grid or the view.
        /// </summary>
        public static void AddChild(this Grid grid, View view, int row, int column, int rowspan = 1, int columnspan = 1)
        {
            if (row < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(row));
            }

            if (column < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(column));
            }

            if (rowspan <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(rowspan));
            }

            if (columnspan <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(columnspan));
            }

            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }

            // Grid position is set through attached properties on the view itself, before it joins
            // the grid's children.
            Grid.SetRow(view, row);
            Grid.SetRowSpan(view, rowspan);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnspan);

            grid.Children.Add(view);
        }
    }
}
