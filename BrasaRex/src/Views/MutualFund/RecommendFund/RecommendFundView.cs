/*
 * Builds a fixed-size 130 by 200 card for one content item: a white bordered frame holding a
 * one-column grid with an icon, a headline and a subtitle. The constructor picks Thai or English
 * text and icon from the entity based on the current language, shortens long subtitles and adds
 * the frame as this layout's only child. The headline and subtitle labels are added only when a
 * headline exists.
 */
using Xamarin.Forms;

using BrasaRex.DTO;
using BrasaRex.SAL;

namespace BrasaRex.Views.MutualFund.RecommendFund
{
    public class RecommendFundView : StackLayout
    {
        /// <summary>
        /// Wraps the whole card and is the single child this layout gets.
        /// </summary>
        private Frame mainFrame;
        private Frame badgeFrame;
        private Label badgeLabel;
        private Image pinImage;
        /// <summary>
        /// Holds the entity passed to the constructor, so callers can read back which item the card
        /// shows.
        /// </summary>
        public ContentEntity Content { get; set; }
        public int Position { get; set; }

        public RecommendFundView(ContentEntity content, bool smallSize = false)
        {

            Content = content;

            // Shadow is turned off only on iOS; the light grey border outlines the card on every
            // platform.
            mainFrame = new Frame
            {
                Padding = 0,
                CornerRadius = 4,
                IsClippedToBounds = true,
                BackgroundColor = Color.White,
                WidthRequest = 130,
                HeightRequest = 200,
                HasShadow = Device.RuntimePlatform != Device.iOS,
                BorderColor = Color.FromRgb(238, 238, 238)
            };

            // Any language value other than "th" falls back to the English icon, and the same
            // choice is made for the headline and subtitle below.
            var icon = (PrinoMex.Current.Language == "th") ? content.IconThaiPath : content.IconEnglishPath;

            // Rows hold the image, headline and subtitle in that order, and the grid repeats the
            // frame's 130 by 200 size.
            var grid = new Grid
            {
                RowDefinitions = {
                    new RowDefinition {Height = GridLength.Auto },
                    new RowDefinition {Height = GridLength.Auto },
                    new RowDefinition {Height = GridLength.Auto }
                },
                ColumnDefinitions = {
                    new ColumnDefinition{Width = new GridLength(1,GridUnitType.Star)}
                },
                ColumnSpacing = 0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                HeightRequest = 200,
                WidthRequest = 130,

            };

            // AspectFill crops the icon so it covers the whole 130 by 130 square.
            var imgIcon = new Image
            {
                Aspect = Aspect.AspectFill,
                Source = icon,
                WidthRequest = 130,
                HeightRequest = 130
            };
            grid.Children.Add(imgIcon, 0, 0);


            var headLineTxt = (PrinoMex.Current.Language == "th") ? content.HeadlineThai : content.HeadlineEnglish;
            var subTitleTxt = (PrinoMex.Current.Language == "th") ? content.SubTitleTh : content.SubTitleEn;
            // A subtitle over 35 characters is cut to 31 plus "...", so a 40-character subtitle
            // becomes 34 characters, a 35-character one stays whole, and null passes through
            // unchanged.
            subTitleTxt = (subTitleTxt != null && subTitleTxt.Length > 35) ? subTitleTxt.Substring(0, 31) + "..." : subTitleTxt;

            // A null or empty headline skips both labels, so the subtitle is not shown either and
            // only the image row gets content.
            if (!string.IsNullOrEmpty(headLineTxt))
            {
                var headLineLab = new Label
                {
                    Text = headLineTxt,
                    Style = (Style)Application.Current.Resources["Style-Label-SubNavigationBold"],
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    BackgroundColor = Color.White,
                    Margin = new Thickness(8, 0)
                };
                grid.Children.Add(headLineLab, 0, 1);

                var subHederLab = new Label
                {
                    Text = subTitleTxt,
                    Style = (Style)Application.Current.Resources["Style-subtitle-recfund-12"],
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    BackgroundColor = Color.White,
                    Margin = new Thickness(8, 0)
                };
                grid.Children.Add(subHederLab, 0, 2);
            }
            
            

            // The grid goes into the frame only after all rows are filled, and the frame is then
            // added to this layout.
            mainFrame.Content = grid;
            Children.Add(mainFrame);

        }
    }
}
