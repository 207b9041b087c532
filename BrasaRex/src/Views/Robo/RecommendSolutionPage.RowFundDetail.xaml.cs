/*
 * Builds one fund row for the recommendation page as a Grid with one auto-height row and three
 * columns. The constructor reads a RoboFundEntity and places a group icon, the fund code and the
 * fund's percentage. All layout is done once in the constructor, and the row keeps no link to the
 * entity other than the stored field.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using Plugin.Permissions;
using Rg.Plugins.Popup.Extensions;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecommendSolutionPage : ContentPage
    {
        public class RowFundDetail : Grid
        {

            /// <summary>
            /// Holds the entity passed to the constructor; the default instance is replaced there.
            /// </summary>
            RoboFundEntity _roboFund { get; set; } = new RoboFundEntity();


            string imgSource = "BrasaRex.Images.Common.fill1.png";

            public RowFundDetail(ContentPage page,RoboFundEntity roboFund)
            {
                _roboFund = roboFund;
                // The icon is an embedded resource picked by AllocGroupID, e.g. group 2 loads
                // "BrasaRex.Images.Common.fill2.png"; a group with no matching resource shows
                // no image.
                imgSource = string.Format("BrasaRex.Images.Common.fill{0}.png", roboFund.AllocGroupID);
                // Both labels share this application-level style, so the "Style-Label-Navigation"
                // key must exist in Application.Current.Resources.
                var style = (Style)Application.Current.Resources["Style-Label-Navigation"];
                RowSpacing = 0;
                ColumnSpacing = 0;
                Margin = new Thickness(0);
                Padding = new Thickness(0);
                // The auto-width first column fits the 10-unit icon plus its margin, and the two
                // star columns split the remaining width equally.
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                var lImgintroduce = new Image()
                {
                    HeightRequest = 10,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 10,
                    Margin = new Thickness(20, 5, 0, 0),
                    Source = ImageSource.FromResource(imgSource)
                };
                Children.Add(lImgintroduce, 0, 0);

                var lGrouptxt = new Label
                {
                    Margin = new Thickness(10, 10, 15, 5),
                    Style = style,
                    Text = roboFund.FundCode,
                    HorizontalOptions= LayoutOptions.Start
                };



                Children.Add(lGrouptxt, 1, 0);

                // The code label spans both star columns, and the percentage label is placed in
                // column 2. Start versus End alignment keeps the two labels at opposite ends of
                // the row.
                Grid.SetColumnSpan(lGrouptxt, 2);


                var lTimetxt = new Label
                {
                    Margin = new Thickness(20, 10, 15, 0),
                    Style = style,
                    Text = string.Format("{0}%",_roboFund.FundLevelPercentage),
                    HorizontalOptions = LayoutOptions.End
                };

                Children.Add(lTimetxt, 2, 0);
            }


        }
    }
}
