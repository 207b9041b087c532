/*
 * Shows and removes a dimming overlay with a centred spinner on a ContentPage whose Content is an
 * AbsoluteLayout or a Grid. Each static Show/Remove pair takes any Page and unwraps a
 * NavigationPage to its CurrentPage. It then builds an action that adds the overlay to, or takes
 * it out of, the page's root layout, and runs that action at once on the main thread or queues it
 * there. Each Show adds a new overlay and each Remove takes out only the first one found, so three
 * Show calls need three Remove calls to clear the page. On an instance, IsBusy drives visibility
 * and IsShowBackground drives the dim colour.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Represents a full-screen waiting overlay with an activity indicator
    /// </summary>
    public class FullWaitingSign : AbsoluteLayout
    {
        /// <summary>
        /// Nullable with a null default, so a new overlay keeps its default visibility until IsBusy
        /// gets a value. Setting it back to null leaves the last visibility in place.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool?), typeof(FullWaitingSign), null, propertyChanged: null);
        public bool? IsBusy
        {
            get => (bool?)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        /// <summary>
        /// Null by default, so the dim colour set in the constructor stays until IsShowBackground
        /// is given a value.
        /// </summary>
        public static readonly BindableProperty IsShowBackgroundProperty = BindableProperty.Create(nameof(IsShowBackground), typeof(bool?), typeof(FullWaitingSign), null, propertyChanged: null);
        public bool? IsShowBackground
        {
            get => (bool?)GetValue(IsShowBackgroundProperty);
            set => SetValue(IsShowBackgroundProperty, value);
        }

        public FullWaitingSign()
        {
            // Half-transparent black, the same colour that IsShowBackground = true restores.
            BackgroundColor = Color.FromHex("#80000000");

            var indicator = new ActivityIndicator
            {
                IsRunning = true,
                WidthRequest = 32,
                HeightRequest = 32,
                Color = (Color)Application.Current.Resources["YellowColor"]
            };

            // PositionProportional centres the spinner at 0.5,0.5 while its 32 x 32 size stays
            // absolute.
            Children.Add(indicator, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// The bindable properties register no change callbacks, so the reactions live here;
        /// SetValue reaches this override with the property's name.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsBusyProperty.PropertyName && IsBusy.HasValue)
                IsVisible = IsBusy.Value;
            else if (propertyName == IsShowBackgroundProperty.PropertyName && IsShowBackground.HasValue)
                BackgroundColor = IsShowBackground.Value ? Color.FromHex("#80000000") : Color.Transparent;
        }

        /// <summary>
        /// Kept false, so the duplicate checks below are skipped and every Show call adds another
        /// overlay.
        /// </summary>
        private static readonly bool PREVENT_DUPLICATED_WAITING_SIGN = false;

        /// <summary>
        /// Shows the waiting sign on the given page
        /// </summary>
        public static void ShowWaitingSign(Page page)
        {
            // Navigation pages are unwrapped to their current page; any other non-ContentPage
            // is ignored.
            if (page is NavigationPage)
            {
                var navPage = page as NavigationPage;
                if (navPage != null)
                    ShowWaitingSign(navPage.CurrentPage);
            }
            else
            {
                // A page that is neither a NavigationPage nor a ContentPage becomes null
                // here and is ignored.
                ShowWaitingSign(page as ContentPage);
            }
        }

        /// <summary>
        /// Removes the waiting sign from the given page
        /// </summary>
        public static void RemoveWaitingSign(Page page)
        {
            if (page is NavigationPage)
            {
                var navPage = page as NavigationPage;
                if (navPage != null)
                    RemoveWaitingSign(navPage.CurrentPage);
            }
            else
            {
                RemoveWaitingSign(page as ContentPage);
            }
        }

        /// <summary>
        /// Shows the waiting sign on the given ContentPage
        /// </summary>
        public static void ShowWaitingSign(ContentPage page)
        {
            // A null page, including a non-ContentPage passed through the Page overload, does
            // nothing.
            if (page == null)
                return;

            // Touches the view tree, so the action must run on the main thread; see the dispatch
            // at the end of the method.
            Action action = new Action(() =>
            {
                try
                {
                    // Only AbsoluteLayout and Grid roots get an overlay; any other Content is left
                    // alone.
                    var view = page.Content;

                    if (view is AbsoluteLayout absoluteLayout)
                    {
                        if (PREVENT_DUPLICATED_WAITING_SIGN)
                        {
                            foreach (var child in absoluteLayout.Children)
                            {
                                if (child is FullWaitingSign)
                                    return;
                            }
                        }

                        // At the origin, and SizeProportional makes 1,1 mean the layout's full
                        // width and height. Added last, so it sits above the existing children.
                        absoluteLayout.Children.Add(new FullWaitingSign(), new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                    }
                    else if (view is Grid grid)
                    {
                        if (PREVENT_DUPLICATED_WAITING_SIGN)
                        {
                            foreach (var child in grid.Children)
                            {
                                if (child is FullWaitingSign)
                                    return;
                            }
                        }

                        // Defensive defaults of 1 leave the span unset. The same happens when
                        // Count is 0 or 1, so the overlay covers only cell 0,0.
                        int columnCount = grid.ColumnDefinitions == null ? 1 : grid.ColumnDefinitions.Count;
                        int rowCount = grid.RowDefinitions == null ? 1 : grid.RowDefinitions.Count;

                        var span = new FullWaitingSign();
                        grid.Children.Add(span, 0, 0);

                        // For example, 3 columns and 2 rows give a column span of 3 and a row span
                        // of 2, so the overlay covers every cell.
                        if (columnCount > 1)
                            Grid.SetColumnSpan(span, columnCount);

                        if (rowCount > 1)
                            Grid.SetRowSpan(span, rowCount);
                    }
                }
                catch (Exception) { }
            });

            // Off the main thread the work is queued, so the method returns before the overlay is
            // actually added.
            if (MainThread.IsMainThread)
                action();
            else
                Device.BeginInvokeOnMainThread(action);
        }

        /// <summary>
        /// Removes the waiting sign from the given ContentPage
        /// </summary>
        public static void RemoveWaitingSign(ContentPage page)
        {
            if (page == null)
                return;

            Action action = new Action(() =>
            {
                try
                {
                    var view = page.Content;

                    if (view is AbsoluteLayout absoluteLayout)
                    {
                        // Removes the first overlay found and stops. Continuing the foreach after
                        // changing Children would make the enumerator throw.
                        foreach (var child in absoluteLayout.Children)
                        {
                            if (child is FullWaitingSign)
                            {
                                absoluteLayout.Children.Remove(child);
                                break;
                            }
                        }
                    }
                    else if (view is Grid grid)
                    {
                        // As above, only one overlay per call. Others stay until further Remove
                        // calls.
                        foreach (var child in grid.Children)
                        {
                            if (child is FullWaitingSign)
                            {
                                grid.Children.Remove(child);
                                break;
                            }
                        }
                    }
                }
                catch (Exception) { }
            });

            if (MainThread.IsMainThread)
                action();
            else
                Device.BeginInvokeOnMainThread(action);
        }
    }
}
