/*
 * Builds a dimmed alert overlay as an AbsoluteLayout and inserts it into a page's own root layout
 * instead of pushing a new page. The constructor lays out a white card with a title, a detail text
 * and up to two text buttons, or a close mark when there are no button texts. The static Show and
 * Close methods find the page's root content (an AbsoluteLayout or a Grid) and add or remove the
 * overlay there, running the change on the main thread. Both record the page in the shared static
 * CURRENT_PAGE, which the default button and close-mark handlers later pass to Close.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    public class DglDisplayAlert : AbsoluteLayout
    {
        /// <summary>
        /// Shared by every alert: when true, Show drops a new alert if the page root already holds
        /// any DglDisplayAlert. It defaults to false, so repeated Show calls stack overlays.
        /// </summary>
        public static bool PREVENT_DUPLICATED_POPUP;
        /// <summary>
        /// Property bag carrying the same values as the constructor parameters; HeightRequest
        /// defaults to 256, matching the constructor's default.
        /// </summary>
        public class ModelDisplay
        {
            public string Title { get; set; }
            public string Detail { get; set; }
            public string BtnLeftText { get; set; }
            public string BtnRightText { get; set; }
            public double HeightRequest { get; set; } = 256;
        }
        /// <summary>
        /// Last page passed to Show or Close. The default button and close-mark handlers close
        /// alerts on this page, so they act on whichever page was used most recently, not on the
        /// page this instance was added to.
        /// </summary>
        public static ContentPage CURRENT_PAGE;
        /// <summary>
        /// When a button event has no subscriber, tapping that button closes the alert itself. A
        /// subscriber replaces this default and must close the alert on its own.
        /// </summary>
        public event EventHandler<EventArgs> BtnLeftClicked;
        public event EventHandler<EventArgs> BtnRightClicked;
        /// <summary>
        /// Any button text left null or without a value leaves that button out. If both are left
        /// out, the close mark is shown instead. heightRequest fixes the card's height, not the
        /// overlay's.
        /// </summary>
        public DglDisplayAlert(string title, string detail, string btnLeftText = null, string btnRightText = null, double heightRequest = 256)
        {
            try
            {
                // Translucent black backdrop covering the whole page behind the card. It also sits
                // over the page's controls while the overlay is in place.
                BackgroundColor = Color.FromHex("#80000000");
                var lbTitle = new Label
                {
                    Margin = new Thickness(24, 0, 24, 0),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    Text = title,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                };
                var lbDetail = new Label
                {
                    Margin = new Thickness(24, 0, 24, 0),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    Text = detail,
                    Style = (Style)Application.Current.Resources["Style-Label-SubBodyMedium"],
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                };
                // Only placed in the card when both button texts are absent. Otherwise it is
                // created but never shown.
                var lbIconClose = new Label
                {
                    Margin = new Thickness(20, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    Text = "( X )",
                    Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                    TextColor = (Color)Application.Current.Resources["ReddishGrayColor"],
                };
                var btnCloseEvent = new TapGestureRecognizer();
                btnCloseEvent.Tapped += (sender, e) =>
                {
                    try
                    {                        
                        // The close mark removes this alert from the layout that holds it.
                        if (Parent is Layout<View> holder)
                        {
                            holder.Children.Remove(this);
                        }
                        else
                        {
                            // Reached when the alert's parent is not a Layout<View>. Close then
                            // removes the first DglDisplayAlert found on CURRENT_PAGE, which may
                            // be a different instance from this one.
                            Close(CURRENT_PAGE);
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                };
                lbIconClose.GestureRecognizers.Add(btnCloseEvent);
                var lbBtnLeft = new Label
                {
                    Margin = new Thickness(20, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    MaxLines = 1,
                    Text = btnLeftText,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                    TextColor = (Color)Application.Current.Resources["ReddishGrayColor"],
                };
                var btnLeftClickEvent = new TapGestureRecognizer();
                // Exceptions thrown by BtnLeftClicked subscribers or by the default Close are
                // swallowed here, so a failing handler leaves the alert open without any error
                // being raised.
                btnLeftClickEvent.Tapped += (sender, e) =>
                {
                    try
                    {
                        OnBtnLeftClicked();
                    }
                    catch (Exception ex)
                    {

                    }
                };
                lbBtnLeft.GestureRecognizers.Add(btnLeftClickEvent);
                var lbBtnRight = new Label
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    MaxLines = 1,
                    Text = btnRightText,
                    Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                    TextColor = (Color)Application.Current.Resources["ReddishGrayColor"],
                };
                var btnRightClickEvent = new TapGestureRecognizer();
                btnRightClickEvent.Tapped += (sender, e) =>
                {
                    try
                    {
                        OnBtnRightClicked();
                    }
                    catch (Exception ex)
                    {

                    }
                };
                lbBtnRight.GestureRecognizers.Add(btnRightClickEvent);
                // The rows, top to bottom, are: 24 top padding, title (auto), 22 gap, detail
                // (auto), a star filler, the button row (auto) and 24 bottom padding. With the
                // default height of 256, the filler receives 256 − 70 minus the title, detail and
                // button heights, so the buttons sit near the bottom edge. If the texts are taller
                // than that, the filler shrinks to zero.
                var container = new Grid { RowSpacing = 0, ColumnSpacing = 0, BackgroundColor = Color.White, HeightRequest = heightRequest, };
                container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
                container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });
                container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });

                // The auto, star and auto columns let the left button hug the left edge and the
                // right button hug the right edge, with the close mark centred in the middle
                // column.
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                container.Children.Add(lbTitle, 0, 1);
                Grid.SetColumnSpan(lbTitle, 3);
                container.Children.Add(lbDetail, 0, 3);
                Grid.SetColumnSpan(lbDetail, 3);
                // Chooses between the close mark and the buttons using Helper.IsNoValue on both
                // texts. For example, a left text with a null right text puts only the left button
                // in column 0 of row 5.
                if (Helper.IsNoValue(btnLeftText) && Helper.IsNoValue(btnRightText))
                {
                    container.Children.Add(lbIconClose, 1, 5);
                }
                else
                {
                    if (!Helper.IsNoValue(btnLeftText))
                    {
                        container.Children.Add(lbBtnLeft, 0, 5);
                    }
                    if (!Helper.IsNoValue(btnRightText))
                    {
                        container.Children.Add(lbBtnRight, 2, 5);
                    }
                }
                // The star, auto and star rows centre the card vertically at its own height. The
                // fixed 40-unit side columns leave a 40-unit margin on each side, so the card's
                // width follows the page's width.
                var mainContainer = new Grid { RowSpacing = 0, ColumnSpacing = 0, BackgroundColor = Color.Transparent };
                mainContainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                mainContainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                mainContainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                mainContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                mainContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                mainContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

                mainContainer.Children.Add(container, 1, 1);

                // With SizeProportional, a width and height of 1 make the content fill the whole
                // alert, while x and y of 0 are absolute positions.
                Children.Add(mainContainer, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            }
            catch (Exception ex)
            {
                // Children.Add is the last step, so if a resource lookup or cast throws earlier,
                // the error is only logged and the alert shows the backdrop with no card.
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Public, so code can trigger the same behaviour as a tap. With no subscriber it removes
        /// the first alert on CURRENT_PAGE.
        /// </summary>
        public void OnBtnLeftClicked()
        {
            if (BtnLeftClicked != null)
            {
                BtnLeftClicked.Invoke(this, new EventArgs());
            }
            else
            {
                Close(CURRENT_PAGE);
            }            
        }
        public void OnBtnRightClicked()
        {
            if (BtnRightClicked != null)
            {
                BtnRightClicked.Invoke(this, new EventArgs());
            }
            else
            {
                Close(CURRENT_PAGE);
            }
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
        public static void Show(Page page, string url, bool isBtnCloseTop, bool isBtnRight)
        {
            if (page is NavigationPage)
            {
                var current = page as NavigationPage;
                if (current != null)
                {
                    Show(current.CurrentPage, url, isBtnCloseTop, isBtnRight);
                }
            }
            else
            {
                if (page == null)
                {
                    Show(GetCurrentPage() as ContentPage, url, isBtnCloseTop, isBtnRight);
                }
                else
                {
                    Show(page as ContentPage, url, isBtnCloseTop, isBtnRight);
                }
            }
        }
        /// <summary>
        /// Returns the top of MainPage's navigation stack, or null when the stack is empty. For
        /// example, a count of 3 gives index 2. Modal pages are not consulted.
        /// </summary>
        public static Page GetCurrentPage()
        {
            Page currentPage = null;
            if (Application.Current.MainPage.Navigation.NavigationStack.Count > 0)
            {
                var count = Application.Current.MainPage.Navigation.NavigationStack.Count;
                var current = count - 1;
                currentPage = Application.Current.MainPage.Navigation.NavigationStack[current];
            }
            return currentPage;
        }
        /// <summary>
        /// A NavigationPage is unwrapped to its CurrentPage, recursively if needed. Any other page
        /// is cast to ContentPage; pages of other types become null, and the ContentPage overload
        /// ignores them.
        /// </summary>
        public static void Close(Page page)
        {
            if (page is NavigationPage)
            {
                var current = page as NavigationPage;
                if (current != null)
                {
                    Close(current.CurrentPage);
                }
            }
            else
            {
                Close(page as ContentPage);
            }
        }
        /// <summary>
        /// The page must be a ContentPage whose Content is an AbsoluteLayout or a Grid. For any
        /// other content the call does nothing apart from updating CURRENT_PAGE.
        /// </summary>
        public static void Show(ContentPage page, DglDisplayAlert alert)
        {
            if (page == null || alert == null)
            {
                return;
            }
            // Set before the action runs, so CURRENT_PAGE changes even when the alert is later
            // skipped as a duplicate or cannot be placed.
            CURRENT_PAGE = page;
            Action action = () =>
            {
                try
                {
                    var content = page.Content;
                    if (content is AbsoluteLayout)
                    {
                        var real = content as AbsoluteLayout;
                        // The check only looks at direct children of the root layout, so an alert
                        // nested deeper does not block a new one.
                        if (PREVENT_DUPLICATED_POPUP)
                        {
                            foreach (var item in real.Children)
                            {
                                if (item is DglDisplayAlert)
                                {
                                    return;
                                }
                            }
                        }                        
                        // Adding the alert as the last child puts it above the page's other
                        // children, and the proportional rectangle makes it cover the whole
                        // layout.
                        real.Children.Add(alert, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                    }
                    else if (content is Grid)
                    {
                        var real = content as Grid;
                        if (PREVENT_DUPLICATED_POPUP)
                        {
                            foreach (var item in real.Children)
                            {
                                if (item is DglDisplayAlert)
                                {
                                    return;
                                }
                            }
                        }

                        // Placing the alert at cell 0,0 and spanning every row and column makes it
                        // cover the whole Grid. For example, a 3-row, 2-column Grid gives RowSpan
                        // 3 and ColumnSpan 2. A Grid with no definitions reports counts of 0 and
                        // needs no span.
                        var column = real.ColumnDefinitions == null ? 1 : real.ColumnDefinitions.Count;
                        var row = real.RowDefinitions == null ? 1 : real.RowDefinitions.Count;
                        real.Children.Add(alert, 0, 0);
                        if (column > 1)
                        {
                            Grid.SetColumnSpan(alert, column);
                        }
                        if (row > 1)
                        {
                            Grid.SetRowSpan(alert, row);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            };
            // Runs synchronously on the UI thread. From any other thread the change is queued, so
            // Show returns before the alert is actually in the layout.
            if (MainThread.IsMainThread)
            {
                action();
            }
            else
            {
                Device.BeginInvokeOnMainThread(action);
            }
        }
        /// <summary>
        /// Removes at most one alert per call, the first DglDisplayAlert among the root's direct
        /// children. When several alerts are stacked, each needs its own call. Like Show, this
        /// method also sets CURRENT_PAGE.
        /// </summary>
        public static void Close(ContentPage page)
        {
            if (page == null)
            {
                return;
            }
            CURRENT_PAGE = page;
            Action action = () =>
            {
                try
                {
                    var content = page.Content;
                    if (content is AbsoluteLayout)
                    {
                        var real = content as AbsoluteLayout;
                        foreach (var item in real.Children)
                        {
                            if (item is DglDisplayAlert)
                            {
                                real.Children.Remove(item);
                                // Leaving the loop right after Remove is required, because
                                // continuing to enumerate a collection that has just been changed
                                // would throw. That exception would be silently caught and hide
                                // the problem.
                                break;
                            }
                        }
                    }
                    else if (content is Grid)
                    {
                        var real = content as Grid;
                        foreach (var item in real.Children)
                        {
                            if (item is DglDisplayAlert)
                            {
                                real.Children.Remove(item);
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            };
            if (MainThread.IsMainThread)
            {
                action();
            }
            else
            {
                Device.BeginInvokeOnMainThread(action);
            }
        }
    }
}
