/*
 * Builds a tappable Xamarin.Forms grid tile, with a picture in a star-sized top row and a centered
 * label of up to two lines in an auto-sized bottom row, all sized from a given button width. The
 * biller constructor shows the biller's image in a bordered circle and its Thai or English name,
 * and its tap opens a top-up web page or hands the biller to the callback. The text constructor
 * shows an embedded image resource and fixed text, and its tap opens a subgroup page for the given
 * billers list. Both constructors compute the image size with the same formula.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;

namespace BrasaRex.Views.MarketPlace
{
    public class ReccommendVerticalButton : Grid
    {
        /// <summary>
        /// Side of the picture area, which is 65% of the button width after the frame padding on
        /// both sides is removed.
        /// </summary>
        double _imageWidth;
        private double _frameThickness = 5;
        Frame innerFrame;
        Image image;
        /// <summary>
        /// Set only by the biller constructor and read by BillerTap_Tapped.
        /// </summary>
        BillerEntity biller;
        /// <summary>
        /// Set only by the text constructor when a list is passed; while it stays null, subgroup
        /// taps do nothing.
        /// </summary>
        System.Collections.Generic.List<BillerEntity> billers;
        string buttonText;
        IAccountSelectionViewCallback _callback;
        public ReccommendVerticalButton(BillerEntity biller, double buttonWidth, IAccountSelectionViewCallback callback)
        {
            try
            {
                _callback = callback;
                this.biller = biller;
                // For example, a buttonWidth of 100 gives (100 - 5 * 2) * 0.65 = 58.5.
                _imageWidth = (buttonWidth - _frameThickness * 2) * 0.65;
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(buttonWidth, GridUnitType.Absolute) });

                Frame frame = new Frame { Padding = _frameThickness, Margin = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, HasShadow = false };
                // A null or empty path uses the embedded default picture. Any other value must
                // parse as an absolute URI, or the Uri constructor throws and construction fails.
                var image = biller.ImgPath == null || string.IsNullOrEmpty(biller.ImgPath) ? ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill_no_circle.png") : ImageSource.FromUri(new Uri(biller.ImgPath));
                // The frame is 2 wider than the image to allow for its padding of 1, and its
                // corner radius is half its side, which makes it a circle. With 58.5 this gives a
                // 60.5 frame, a 30.25 radius and a 46.8 circle image.
                innerFrame = new Frame { Padding = 1, Margin = 0, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, WidthRequest = _imageWidth + 2, HeightRequest = _imageWidth + 2, CornerRadius = ((float)(_imageWidth + 2)) / 2, BorderColor = Color.FromHex("#EEEEEE"), HasShadow = false, 
                    Content = new CircleImage { Source = image, WidthRequest = _imageWidth * 0.8, HeightRequest = _imageWidth * 0.8 } 
                };

                frame.Content = innerFrame;
                Children.Add(frame, 0, 0);

                Label label = new Label
                {
                    Text = PrinoMex.Current.Language.Equals("th") ? biller.NameTH : biller.NameEN,
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)Application.Current.Resources["Style-Label-Small"],
                    TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Children.Add(label, 0, 1);

                var tap = new TapGestureRecognizer();
                // The recognizer is attached to this grid, so the handler receives the tile itself
                // as the sender.
                tap.Tapped += BillerTap_Tapped;
                GestureRecognizers.Add(tap);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public ReccommendVerticalButton(string buttonText, string buttonImage, double buttonWidth, IAccountSelectionViewCallback callback, System.Collections.Generic.List<BillerEntity> billers = null)
        {
            try
            {
                this.buttonText = buttonText;
                _callback = callback;
                // When null is passed, the field keeps its default of null, so the tile still
                // renders but its taps do nothing.
                if (billers != null)
                {
                    this.billers = billers;
                }
                _imageWidth = (buttonWidth - _frameThickness * 2) * 0.65;
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(buttonWidth, GridUnitType.Absolute) });

                Frame frame = new Frame { Padding = _frameThickness, Margin = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, HasShadow = false };

                // Unlike the biller tile, the picture is shown uncropped at the full _imageWidth,
                // with no circular frame.
                frame.Content = new Image { Source = ImageSource.FromResource(buttonImage), WidthRequest = _imageWidth, HeightRequest = _imageWidth };
                Children.Add(frame, 0, 0);

                Label label = new Label
                {
                    Text = buttonText,
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)Application.Current.Resources["Style-Label-Small"],
                    TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Children.Add(label, 0, 1);

                var tap = new TapGestureRecognizer();
                tap.Tapped += SubgroupTapped;
                GestureRecognizers.Add(tap);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        void BillerTap_Tapped(object sender, EventArgs e)
        {
            try
            {
                ReccommendVerticalButton control = sender as ReccommendVerticalButton;
                // The biller is read from the tapped tile, which is the one built by the biller
                // constructor.
                BillerEntity biller = control.biller;
                // A null IsNewTopupBiller is treated the same as false and goes to the callback.
                if (biller.IsNewTopupBiller.HasValue && biller.IsNewTopupBiller.Value)
                {
                    // Navigation is posted to the main thread and not awaited, so the handler
                    // returns before the page is pushed.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new TopUpWebviewPage(biller));
                    });
                }
                    
                else
                {
                    _callback.OnAccountSelected(biller);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        void SubgroupTapped(object sender, EventArgs e)
        {
            try
            {
                ReccommendVerticalButton control = sender as ReccommendVerticalButton;
                // Nothing happens when the tile was built without a billers list.
                if (control.billers != null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The subgroup page receives the tile's text as its title argument, along
                        // with the list and the same callback, so a selection there can reach the
                        // same receiver.
                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new TopUpSubGroupPage(control.buttonText, billers, _callback));
                    });
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
