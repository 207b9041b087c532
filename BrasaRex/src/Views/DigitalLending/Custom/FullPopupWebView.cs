/*
 * Shows a full-page overlay on top of an existing page, holding either a web page loaded from a
 * URL or an HTML string, plus a close control. Static Show and Close take a page and unwrap a
 * NavigationPage to its current page. On the UI thread they then add or remove the overlay in the
 * page's root AbsoluteLayout or Grid, and leave other root types alone. The constructor arranges
 * the scrollable web content and the close control in a Grid, with a loading spinner that the web
 * view's finish or error event removes. CURRENT_PAGE records the last page passed to Show or
 * Close, and the close controls act on that page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    public class FullPopupWebView : AbsoluteLayout
    {
        /// <summary>
        /// When true, Show does nothing if the target root already holds a FullPopupWebView; when
        /// false, each Show call stacks another overlay. It is static, so the setting applies to
        /// every page.
        /// </summary>
        public static bool PREVENT_DUPLICATED_POPUP;
        /// <summary>
        /// Shared by all instances. A close control removes the first overlay found on this page,
        /// which is the page from the most recent Show or Close call and not necessarily the page
        /// that holds the control.
        /// </summary>
        public static ContentPage CURRENT_PAGE;

        /// <summary>
        /// When isOpenURL is true, url is an address resolved through Helper.GetFullSourceUrl and a
        /// spinner shows until loading ends; when false, url is raw HTML markup and no spinner is
        /// shown. isBtnCloseTop puts a close bar above the content, on the right when isBtnRight is
        /// set; otherwise a close button goes below the content and isBtnRight is ignored. An
        /// exception during construction is logged and leaves the overlay partly built.
        /// </summary>
        public FullPopupWebView(string url, bool isBtnCloseTop, bool isBtnRight, bool isOpenURL = true)
        {
            try
            {
                base.BackgroundColor = Color.White;

                this.Indicator = new ActivityIndicator
                {
                    WidthRequest = 32,
                    HeightRequest = 32,
                    IsRunning = true,
                    Color = (Color)Application.Current.Resources["YellowColor"],
                };

                ScrollView sv = new ScrollView();
                if (isOpenURL)
                {
                    var uri = Helper.GetFullSourceUrl(url);

                    var hybridWV = new BrasaRex.Views.Custom.HybridWebView
                    {
                        Margin = new Thickness(0, 0, 0, 0),
                        BackgroundColor = Color.Transparent,
                        ScrollEnabled = true,
                        Uri = uri,
                        DynamicHeight = true,
                    };
                    // Either event takes the spinner away, so a failed load does not leave it
                    // running over the content.
                    hybridWV.LoadingFinish += WebView_LoadingFinish;
                    hybridWV.LoadingError += WebView_LoadingError;

                    sv.Content = hybridWV;
                }
                else
                {
                    // Here the url argument is the HTML itself, rendered by a plain WebView with
                    // no load events attached.
                    WebView webViewHtmlString = new WebView
                    {
                        Source = new HtmlWebViewSource
                        {
                            Html = url
                        },
                    };
                    sv.Content = webViewHtmlString;
                }

                var g = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                };

                if (isBtnCloseTop)
                {
                    var btnClose = new CloseNavigationBar();
                    btnClose.Clicked += ButtonClose_Clicked;

                    // Close bar at top right: the auto-width column 1 holds the bar, the star
                    // column 0 fills the rest, and the content sits in row 1 spanning both
                    // columns.
                    if (isBtnRight)
                    {
                        g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                        g.Children.Add(btnClose, 1, 0);

                        g.Children.Add(sv, 0, 1);
                        Grid.SetColumnSpan(sv, 2);
                    }
                    else
                    {
                        // Mirror of the right-hand layout: the bar goes in the auto column 0, and
                        // the star column 1 stays empty in row 0.
                        g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                        g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                        g.Children.Add(btnClose, 0, 0);

                        g.Children.Add(sv, 0, 1);
                        Grid.SetColumnSpan(sv, 2);
                    }
                }
                else
                {
                    var btn1 = new Button { Text = BrasaRex.Resources.DigitalLendingResources.ResourceManager.GetString("btn_fullpopupwebview_close"), Style = (Style)Application.Current.Resources["Style-Button-Primary"] };
                    btn1.Clicked += ButtonClose_Clicked;

                    // The content takes the star row and the text button sits in the auto row
                    // beneath it, so the button keeps its natural height and the content fills the
                    // rest.
                    g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    g.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                    g.Children.Add(sv, 0, 0);

                    g.Children.Add(btn1, 0, 1);
                }

                this.Children.Add(g, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                // Added after the grid so it draws over it; PositionProportional centers it at
                // 0.5,0.5, while 32,32 stays an absolute size.
                if(isOpenURL)
                    this.Children.Add(this.Indicator, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);

            }
            catch(Exception ex) { Helper.DebugError(this, ex); }
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);
            }
            catch (Exception ex) { Helper.DebugError(this, ex); }
        }

        /// <summary>
        /// Assigned in the constructor, put on screen only for URL content, and removed by either
        /// load event.
        /// </summary>
        ActivityIndicator Indicator;

        protected async void WebView_LoadingFinish(object sender, EventArgs e)
        {
            try
            {
                if(this.Indicator != null)
                    this.Children.Remove(this.Indicator);

                await Task.Delay(1000);
            }
            catch (Exception ex) { Helper.DebugError(this, ex); }
        }

        protected async void WebView_LoadingError(object sender, EventArgs e)
        {
            try
            {
                if (this.Indicator != null)
                    this.Children.Remove(this.Indicator);

                await Task.Delay(1000);
            }
            catch (Exception ex) { Helper.DebugError(this, ex); }
        }

        protected void ButtonClose_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Acts on CURRENT_PAGE rather than on the page that holds this overlay.
                Close(CURRENT_PAGE);
            }
            catch (Exception ex) { Helper.DebugError(this, ex); }
        }

        /// <summary>
        /// Unwraps nested NavigationPages recursively: CurrentPage is typed Page, so the call comes
        /// back here until it reaches a non-navigation page, and the cast then selects the
        /// ContentPage overload. A page of any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public static void Show(Page page, string url, bool isBtnCloseTop, bool isBtnRight, bool isOpenURL = true)
        {
            if (page is NavigationPage) {
                var navigationPage = page as NavigationPage;
                if (navigationPage!=null)
                {
                    Show(navigationPage.CurrentPage, url, isBtnCloseTop, isBtnRight, isOpenURL);
                }
            }
            else
            {
                Show((ContentPage)page, url, isBtnCloseTop, isBtnRight, isOpenURL);
            }
        }

        /// <summary>
        /// Unwraps the same way as Show and ends in Close(ContentPage); a null CurrentPage reaches
        /// that overload's null check and returns.
        /// </summary>
        public static void Close(Page page)
        {
            if (page is NavigationPage)
            {
                var navigationPage = page as NavigationPage;
                if (navigationPage != null)
                {
                    Close(navigationPage.CurrentPage);
                }
            }
            else
            {
                Close((ContentPage)page);
            }
        }

        /// <summary>
        /// A null page returns before CURRENT_PAGE is touched. On the UI thread the insert runs at
        /// once; elsewhere it is posted there, and Show returns before the overlay exists.
        /// Exceptions inside the action are caught and discarded.
        /// </summary>
        public static void Show(ContentPage page, string url, bool isBtnCloseTop, bool isBtnRight, bool isOpenURL = true)
        {
            if (page == null) return;

            CURRENT_PAGE = page;

            Action myAction = () => { 
                try
                {
                    var content = page.Content;
                    if (content is AbsoluteLayout)
                    {
                        var parent = content as AbsoluteLayout;

                        if (PREVENT_DUPLICATED_POPUP)
                        {
                            foreach (var child in parent.Children)
                            {
                                if (child is FullPopupWebView)
                                {
                                    return;
                                }
                            }
                        }

                        // Added last, so it draws above the page's existing children and fills the
                        // layout proportionally.
                        parent.Children.Add(new FullPopupWebView(url, isBtnCloseTop, isBtnRight, isOpenURL), new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                    }
                    else if (content is Grid)
                    {
                        var parent = content as Grid;

                        if (PREVENT_DUPLICATED_POPUP)
                        {
                            foreach (var child in parent.Children)
                            {
                                if (child is FullPopupWebView)
                                {
                                    return;
                                }
                            }
                        }

                        // Spans every defined row and column from 0,0 to cover the whole grid. For
                        // example, 2 columns and 3 rows give ColumnSpan 2 and RowSpan 3, while a
                        // grid with no definitions keeps the default span of 1.
                        var columnSpan = parent.ColumnDefinitions == null ? 1 : parent.ColumnDefinitions.Count;
                        var rowSpan = parent.RowDefinitions == null ? 1 : parent.RowDefinitions.Count;

                        var newItem = new FullPopupWebView(url, isBtnCloseTop, isBtnRight, isOpenURL);

                        parent.Children.Add(newItem, 0, 0);
                        if (columnSpan > 1) Grid.SetColumnSpan(newItem, columnSpan);
                        if (rowSpan > 1) Grid.SetRowSpan(newItem, rowSpan);
                    }
                }
                catch (Exception ex) { }
            };

            if (Xamarin.Essentials.MainThread.IsMainThread)
                myAction();
            else
                Device.BeginInvokeOnMainThread(myAction);
        }

        /// <summary>
        /// Removes only the first FullPopupWebView found in the root, so with stacked overlays each
        /// call takes off the earliest-added one. It also records the page in CURRENT_PAGE.
        /// </summary>
        public static void Close(ContentPage page)
        {
            if (page == null) return;

            CURRENT_PAGE = page;

            Action myAction = () => {
                try
                {
                    var content = page.Content;
                    if (content is AbsoluteLayout)
                    {
                        var parent = content as AbsoluteLayout;
                        foreach (var child in parent.Children)
                        {
                            if (child is FullPopupWebView)
                            {
                                parent.Children.Remove(child);
                                // Stops iterating right after Remove, so the loop never advances
                                // over the changed collection.
                                break;
                            }
                        }
                    }
                    else if (content is Grid)
                    {
                        var parent = content as Grid;
                        foreach (var child in parent.Children)
                        {
                            if (child is FullPopupWebView)
                            {
                                parent.Children.Remove(child);
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex) { }
            };

            if (Xamarin.Essentials.MainThread.IsMainThread)
                myAction();
            else
                Device.BeginInvokeOnMainThread(myAction);
        }
    }
}
