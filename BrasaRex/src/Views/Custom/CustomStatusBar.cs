/*
 * Draws a numbered step indicator as a two-row grid with one equal-width column per step. Row 0
 * stacks a grey full-length line, a darker line covering the completed part, a circle image and a
 * number per step, and row 1 holds the caption texts. Completed and current steps get the active
 * circle. When taps are enabled, those steps also get a transparent box that raises
 * GoToFirstPageOfStatus with the tapped step number.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class CustomStatusBar : Grid
    {
        /// <summary>
        /// Width of the darker line; set once in the constructor from the step count and current
        /// step.
        /// </summary>
        private int lineActiveWidth;
        /// <summary>
        /// Fixed width requested for the grey line across all steps; the darker line's width is a
        /// share of it.
        /// </summary>
        private int lineUnactiveWidth = 345;
        /// <summary>
        /// Read from the application resources when the bar is created, so these keys must exist by
        /// then.
        /// </summary>
        private Color unActiveColor = (Color)Xamarin.Forms.Application.Current.Resources["PinkishGrayTwoColor"];
        private Color activeColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
        private Color textColor = global::Xamarin.Forms.Color.WhiteSmoke;

        /// <summary>
        /// Raised only by taps on completed or current steps, and only when taps were enabled in
        /// the constructor.
        /// </summary>
        public event EventHandler<StatusBarEventArgs> GoToFirstPageOfStatus;

        /// <summary>
        /// currentStatus is 1-based and must be at least 1, because it is also the darker line's
        /// column span. noOfStatus must be at least 2, or the width formula divides by zero.
        /// </summary>
        public CustomStatusBar(int noOfStatus, string[] statusText, int currentStatus, bool isEnabledButtonBar = false)
        {
            RowSpacing = 10;
            ColumnSpacing = 0;
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            for (int i = 0; i < noOfStatus; i++)
            {
                this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            // Integer arithmetic, so the division truncates before the multiply: 4 steps with
            // current 3 gives 345/3*2 = 230, and 3 steps with current 2 gives 172*1 = 172. Current
            // 1 gives 0, so no dark line is visible.
            lineActiveWidth = lineUnactiveWidth / (noOfStatus - 1) * (currentStatus - 1);

            BoxView lineUnactive = new BoxView
            {
                HeightRequest = 1,
                WidthRequest = lineUnactiveWidth,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = this.unActiveColor,
                Margin = new Thickness(40, 0, 40, 0)
            };

            BoxView lineActive = new BoxView
            {
                HeightRequest = 1,
                WidthRequest = lineActiveWidth,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = this.activeColor,
                Margin = new Thickness(40, 0, 40, 0)
            };

            this.AddChild(lineUnactive, 0, 0, 1, noOfStatus);
            // The darker line spans only the first currentStatus columns. Its 40-unit side margins
            // match the grey line's.
            this.AddChild(lineActive, 0, 0, 1, currentStatus);

            // Add Image
            for (int i = 0; i < noOfStatus; i++)
            {
                var imgUnactive = new Image()
                {
                    HeightRequest = 28,
                    WidthRequest = 28,
                    Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.Car4Cash.StatusUnactive.png"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var imgActive = new Image()
                {
                    HeightRequest = 28,
                    WidthRequest = 28,
                    Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.Car4Cash.StatusActive.png"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var label = new Label
                {
                    Text = (i + 1).ToString(),
                    BackgroundColor = global::Xamarin.Forms.Color.Transparent,
                    Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-MainBodyMedium"],
                    TextColor = this.textColor,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var box = new StatusOfBoxViewTap
                {
                    HeightRequest = 28,
                    WidthRequest = 28,
                    BackgroundColor = global::Xamarin.Forms.Color.Transparent,
                    StatusNumber = i + 1
                };
                if (isEnabledButtonBar)
                {
                    TapGestureRecognizer tap = new TapGestureRecognizer();
                    tap.Tapped += Tap_Tapped;
                    box.GestureRecognizers.Add(tap);
                }

                // Children in a cell stack in the order added. The active circle covers the
                // inactive one, the number sits above both, and the tap box goes on top so it
                // receives taps.
                this.AddChild(imgUnactive, 0, i, 1, 1);

                // i is 0-based and currentStatus is 1-based, so steps 1 through currentStatus show
                // as active.
                if (i < currentStatus)
                {
                    this.AddChild(imgActive, 0, i, 1, 1);
                }

                this.AddChild(label, 0, i, 1, 1);

                if (isEnabledButtonBar && i < currentStatus)
                {
                    this.AddChild(box, 0, i, 1, 1);
                }
            }

            // Captions go in row 1, one per column, in array order.
            for (int i = 0; i < statusText.Count(); i++)
            {
                var label = new Label
                {
                    Text = statusText[i],
                    BackgroundColor = global::Xamarin.Forms.Color.Transparent,
                    Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBodyMedium"],
                    TextColor = this.activeColor,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };

                this.AddChild(label, 1, i, 1, 1);
            }
        }

        /// <summary>
        /// Raises the 1-based StatusNumber stored on the tapped box. Senders of any other type are
        /// ignored.
        /// </summary>
        private void Tap_Tapped(object sender, EventArgs e)
        {
            var sitedNumber = sender as StatusOfBoxViewTap;
            if (sitedNumber != null)
            {
                this.GoToFirstPageOfStatus?.Invoke(this, new StatusBarEventArgs(sitedNumber.StatusNumber));
            }
        }

        /// <summary>
        /// Transparent tap target that carries the step number it stands for.
        /// </summary>
        private class StatusOfBoxViewTap : BoxView
        {
            public int StatusNumber { get; set; }
        }
    }
}
