/*
 * Builds and shows a yellow banner that slides in from above a page's content and slides back out
 * when closed. The constructor lays out a close icon, the message and an optional action label in
 * one row. The static ShowTopNotification overloads put the banner into the page's AbsoluteLayout
 * or Grid and animate it down from a negative TranslationY. Close, the close tap, the action tap
 * and AutoHide all go through Closed, which the factory overload sets to animate the banner up and
 * remove it from the page.
 */
namespace BrasaRex.Views.Common
{
    using Newtonsoft.Json.Linq;
    using BrasaRex.Services;
    using BrasaRex.SAL;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    /// <summary>
    /// A one-row grid: a fixed 64-unit close column, a star-sized message column and, only when
    /// action text is given, an auto-sized action column.
    /// </summary>
    public class TopNotificationView : Grid
    {
        public event EventHandler<EventArgs> Closed;
        public event EventHandler<EventArgs> ActionClicked;
        /// <summary>
        /// Set once Closed has been queued, so later Close calls, from a tap or the AutoHide timer,
        /// do nothing.
        /// </summary>
        private bool closed;
        public TopNotificationView(string txtMessage, string txtAction = null)
        {
            HeightRequest = 70;
            MinimumHeightRequest = 70;
            BackgroundColor = (Color)Application.Current.Resources["SunflowerYellowColor"];
            // On these models an extra 30-unit top row is added above the 70-unit content row,
            // making the banner 100 tall; the content then goes in the last row, index
            // RowDefinitions.Count - 1.
            if (DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone X") || DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone 11"))
            {
                HeightRequest = 100;
                MinimumHeightRequest = 100;
                RowDefinitions.Add(new RowDefinition
                {
                    Height = 30
                });
            }
            RowDefinitions.Add(new RowDefinition
            {
                Height = 70
            });
            var lblCloseButton = new AbsoluteLayout()
            {
                WidthRequest = 64,
                HeightRequest = 70,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill
            };
            // The 12x12 icon sits at (26, 29), leaving 26 on each side in the 64-wide box and 29
            // above and below in its 70 height, so it is centered.
            lblCloseButton.Children.Add(new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_close_black.png"),
                Aspect = Aspect.AspectFit
            }, new Rectangle(26, 29, 12, 12));
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += CloseButton_Tapped;
            lblCloseButton.GestureRecognizers.Add(tapGestureRecognizer);

            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(64, GridUnitType.Absolute)
            });
            Children.Add(lblCloseButton, 0, RowDefinitions.Count - 1);

            var lblMessage = new Label
            {
                TextColor = (Color)Application.Current.Resources["BlackTwoColor"],
                Text = txtMessage,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
            };
            lblMessage.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            Children.Add(lblMessage, 1, RowDefinitions.Count - 1);

            if (txtAction != null)
            {
                var lblAction = new Label
                {
                    TextColor = (Color)Application.Current.Resources["BlackTwoColor"],
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Fill,
                    VerticalTextAlignment = TextAlignment.Center,
                    Text = txtAction,
                    Margin = new Thickness(20, 0, 20, 0)
                };
                lblAction.SetDynamicResource(StyleProperty, "Style-Label-Action");
                var tapGestureRecognizer2 = new TapGestureRecognizer();
                tapGestureRecognizer2.Tapped += ActionButton_Clicked;
                lblAction.GestureRecognizers.Add(tapGestureRecognizer2);

                ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = GridLength.Auto
                });
                Children.Add(lblAction, 2, RowDefinitions.Count - 1);
            }
        }

        /// <summary>
        /// Defaults on sender and e let AutoHide call this with no arguments. With no Closed
        /// handler nothing happens and closed stays false, so a later call can still fire.
        /// </summary>
        public void Close(object sender = null, EventArgs e = null)
        {
            if (closed) return;
            if (Closed != null)
            {
                closed = true;
                // The handler runs on the main thread because AutoHide calls Close from a
                // thread-pool task, and the handler changes the page's view tree. Its exceptions
                // are swallowed.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        Closed(sender, e);
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public void CloseButton_Tapped(object sender, EventArgs e)
        {
            Close(sender, e);
        }
        /// <summary>
        /// Raises ActionClicked and then closes; when no ActionClicked handler is attached, a tap
        /// neither raises anything nor closes.
        /// </summary>
        public void ActionButton_Clicked(object sender, EventArgs e)
        {
            if (ActionClicked != null)
            {
                ActionClicked(sender, e);
                Close(sender, e);
            }
        }

        /// <summary>
        /// Moving the view up by its own height hides it above the page until the translation
        /// returns to 0.
        /// </summary>
        public static void ShowTopNotification(ContentPage page, View topNotification)
        {
            topNotification.TranslationY = -topNotification.HeightRequest;
            View pageContent = page.Content;
            if (pageContent is AbsoluteLayout)
                (pageContent as AbsoluteLayout).Children.Add(topNotification, new Rectangle(0, 0, 1, topNotification.HeightRequest), AbsoluteLayoutFlags.WidthProportional);
            else if(pageContent is Grid)
            {
                var grid = pageContent as Grid;
                // The banner spans every column; at least one, even with no column definitions.
                var column = Math.Max(1, grid.ColumnDefinitions.Count);
                // The bottom row bound is the row count minus one, clamped to at least 1: with 3
                // rows it spans rows 0 to 1, and with 0 to 2 rows only row 0.
                var rowcount = grid.RowDefinitions.Count - 1;
                if (rowcount <= 1)
                    rowcount = 1;
                grid.Children.Add(topNotification, 0, column, 0, rowcount);
            }
            // With animation on, the view slides down over 250 ms. Otherwise it jumps straight
            // into place.
            if(DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                topNotification.TranslateTo(0, 0, 250);
            else
                topNotification.TranslationY = 0;
        }

        public static TopNotificationView ShowTopNotification(ContentPage page, string txtMessage, string txtAction = null, EventHandler<EventArgs> actionClicked = null)
        {
            var topNotification = new TopNotificationView(txtMessage, txtAction);
            View topView;
            // For a Grid page the banner is wrapped in an AbsoluteLayout of the same height, so
            // Closed must remove the wrapper (topView) from a Grid but the banner itself from an
            // AbsoluteLayout.
            if (page.Content is Grid)
            {
                var pageContent = new AbsoluteLayout();
                pageContent.Children.Add(topNotification, new Rectangle(0, 0, 1, topNotification.HeightRequest), AbsoluteLayoutFlags.WidthProportional);
                pageContent.HeightRequest = topNotification.HeightRequest;
                topView = pageContent;
            }
            else
            {
                topView = topNotification as View;
            }

            if (actionClicked != null)
            {
                topNotification.ActionClicked = actionClicked;
            }

            // Set here rather than subscribed with +=, replacing any earlier handler. Removal
            // checks page.Content again, since the content may have changed while the banner was
            // shown.
            topNotification.Closed = (object sender, EventArgs e) =>
            {
                if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                {
                    var animation = new Animation(d => topNotification.TranslationY = d, 0, -topNotification.HeightRequest);
                    // Ticks every 16 ms over 250 ms from 0 to minus the height, e.g. -100 on the
                    // taller layout, and removes the view only once the animation finishes.
                    animation.Commit(page, "close", 16, 250, null, (arg1, arg2) =>
                    {
                        var pageContent = page.Content;
                        if (pageContent is AbsoluteLayout)
                            (pageContent as AbsoluteLayout).Children.Remove(topNotification);

                        else if (pageContent is Grid)
                            (pageContent as Grid).Children.Remove(topView); 
                    }, null);
                }
                else
                {
                    var pageContent = page.Content;
                    if (pageContent is AbsoluteLayout)
                        (pageContent as AbsoluteLayout).Children.Remove(topNotification);

                    else if (pageContent is Grid)
                        (pageContent as Grid).Children.Remove(topView);
                }
            };
            ShowTopNotification(page, topView);
            return topNotification;
        }
        /// <summary>
        /// Waits on a background task and then calls Close. A banner already closed by a tap is
        /// skipped through the closed flag.
        /// </summary>
        public void AutoHide(int millisecond = 5000)
        {
            Task.Run(async () =>
            {
                await Task.Delay(millisecond);
                Close();
            });
        }
    }
}
