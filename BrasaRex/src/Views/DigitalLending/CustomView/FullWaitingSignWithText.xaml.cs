/*
 * Builds a full-screen busy overlay in code: a half-transparent dark AbsoluteLayout holding a
 * centred spinner and a localized processing message. The static helpers add this overlay to a
 * page's root layout or remove it, first unwrapping a NavigationPage to its current page. Only
 * pages whose Content is an AbsoluteLayout or a Grid are changed. Both helpers apply the change on
 * the main thread, running it at once when already there and queueing it otherwise. After
 * creation, the bindable IsBusy and IsShowBackground properties let a binding hide the overlay or
 * clear its dimmed background.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Resources;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.CustomView
{
    public class FullWaitingSignWithText : AbsoluteLayout
    {
        /// <summary>
        /// Both properties are nullable with a null default, so OnPropertyChanged can tell "not
        /// set" apart from false; their default binding mode is two-way.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(propertyName: nameof(IsBusy), returnType: typeof(bool?), declaringType: typeof(FullWaitingSignWithText), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty IsShowBackgroundProperty = BindableProperty.Create(propertyName: nameof(IsShowBackground), returnType: typeof(bool?), declaringType: typeof(FullWaitingSignWithText), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public bool? IsBusy
        {
            get
            {
                return (bool?)GetValue(IsBusyProperty);
            }
            set
            {
                SetValue(IsBusyProperty, value);
            }
        }

        public bool? IsShowBackground
        {
            get
            {
                return (bool?)GetValue(IsShowBackgroundProperty);
            }
            set
            {
                SetValue(IsShowBackgroundProperty, value);
            }
        }

        public FullWaitingSignWithText()
        {
            // Half-transparent black in ARGB hex dims the page underneath. It is the same value
            // that IsShowBackground = true restores.
            this.BackgroundColor = Color.FromHex("#80000000");

            ActivityIndicator activityIndicator = new ActivityIndicator()
            {
                IsRunning = true,
                WidthRequest = 32,
                HeightRequest = 32,
                Color = (Color)Application.Current.Resources["YellowColor"],
            };

            // With PositionProportional, x .5 centres the fixed 32x32 spinner horizontally, and y
            // .45 places it just above the label at y .5.
            Children.Add(activityIndicator, new Rectangle(x: .5, y: .45, width: 32, height: 32), AbsoluteLayoutFlags.PositionProportional);

            var message = IFinResources.esig_systemonprocessing;
            // The style key must exist in the application resources, or the indexer throws when
            // the overlay is constructed.
            var messageLabel = new Label
            {
                Style = (Style) Application.Current.Resources[@"Style-Label-MainBody"],
                FontSize = 17,
                TextColor = Color.WhiteSmoke,
                Text = message,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            Children.Add(messageLabel, new Rectangle(x: .5, y: .5, width: 300, height: 30), AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// A null value is ignored, so the current visibility or background stays as it is.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsBusyProperty.PropertyName)
            {
                if (IsBusy.HasValue)
                {
                    // Setting IsBusy to false hides the overlay but leaves it in the layout; only
                    // RemoveWaitingSign takes it out.
                    this.IsVisible = IsBusy.Value;
                }
            }
            else if (propertyName == IsShowBackgroundProperty.PropertyName)
            {
                if (IsShowBackground.HasValue)
                {
                    this.BackgroundColor = IsShowBackground.Value ? Color.FromHex("#80000000") : Color.Transparent;
                }
            }
        }

        /// <summary>
        /// This static flag is shared by every page. When it is true, ShowWaitingSign returns
        /// without adding an overlay if the layout already holds one.
        /// </summary>
        private static bool PREVENT_DUPLICATED_WAITING_SIGN = false;

        /// <summary>
        /// Calls on a nested NavigationPage recurse until a non-navigation page is reached. Any
        /// other page must be a ContentPage, because the cast throws for other page types outside
        /// the try block.
        /// </summary>
        public static void ShowWaitingSign(Page page)
        {
            if (page is NavigationPage)
            {
                var navPager = page as NavigationPage;
                if (navPager != null)
                {
                    ShowWaitingSign(navPager.CurrentPage);
                }

            }
            else
            {
                ShowWaitingSign((ContentPage)page);
            }
        }

        public static void RemoveWaitingSign(Page page)
        {
            if (page is NavigationPage)
            {
                var navPager = page as NavigationPage;
                if (navPager != null)
                {
                    RemoveWaitingSign(navPager.CurrentPage);
                }
            }
            else
            {
                RemoveWaitingSign((ContentPage)page);
            }
        }

        /// <summary>
        /// A null page returns with no effect.
        /// </summary>
        public static void ShowWaitingSign(ContentPage page)
        {
            if (page == null)
            {
                return;
            }

            // The layout change is wrapped in an action so it can be run directly or queued to the
            // main thread.
            Action action = new Action(() =>
            {
                try
                {
                    var content = page.Content;
                    if (content is AbsoluteLayout)
                    {
                        var layout = content as AbsoluteLayout;
                        if (PREVENT_DUPLICATED_WAITING_SIGN)
                        {
                            foreach (var childView in layout.Children)
                            {
                                if (childView is FullWaitingSignWithText)
                                {
                                    return;
                                }
                            }
                        }

                        // Position 0,0 with proportional size 1x1 covers the whole layout. The
                        // overlay is added last, so it draws above the existing children.
                        layout.Children.Add(new FullWaitingSignWithText(), new Rectangle(x: 0, y: 0, width: 1, height: 1), AbsoluteLayoutFlags.SizeProportional);
                    }
                    else if (content is Grid)
                    {
                        var layout = content as Grid;
                        if (PREVENT_DUPLICATED_WAITING_SIGN)
                        {
                            foreach (var childView in layout.Children)
                            {
                                if (childView is FullWaitingSignWithText)
                                {
                                    return;
                                }
                            }
                        }

                        // The overlay goes in cell 0,0 and spans every row and column. For
                        // example, 3 columns and 2 rows give ColumnSpan 3 and RowSpan 2. With no
                        // definitions the count is 0, so the spans stay 1 and the overlay covers
                        // the single implicit cell.
                        var columnCount = layout.ColumnDefinitions == null ? 1 : layout.ColumnDefinitions.Count;
                        var rowCount = layout.RowDefinitions == null ? 1 : layout.RowDefinitions.Count;
                        var busyView = new FullWaitingSignWithText();
                        layout.Children.Add(busyView, 0, 0);
                        if (columnCount > 1)
                        {
                            Grid.SetColumnSpan(busyView, columnCount);
                        }

                        if (rowCount > 1)
                        {
                            Grid.SetRowSpan(busyView, rowCount);
                        }
                    }
                }
                catch (Exception)
                {
                }
            });

            // On the main thread the overlay exists as soon as the call returns. From other
            // threads it appears later, when the queued action runs.
            if (Xamarin.Essentials.MainThread.IsMainThread)
            {
                action.Invoke();
            }
            else
            {
                Device.BeginInvokeOnMainThread(action);
            }
        }

        /// <summary>
        /// Undoes ShowWaitingSign using the same null check and main-thread dispatch.
        /// </summary>
        public static void RemoveWaitingSign(ContentPage page)
        {
            if (page == null)
            {
                return;
            }

            Action action = new Action(() =>
            {
                try
                {
                    var content = page.Content;
                    if (content is AbsoluteLayout)
                    {
                        var layout = content as AbsoluteLayout;
                        // Only the first overlay found is removed, so each call removes one
                        // overlay when several were added. The break also stops the foreach before
                        // the changed collection is enumerated again.
                        foreach (var childView in layout.Children)
                        {
                            if (childView is FullWaitingSignWithText)
                            {
                                layout.Children.Remove(childView);
                                break;
                            }
                        }
                    }
                    else if (content is Grid)
                    {
                        var layout = content as Grid;
                        foreach (var childView in layout.Children)
                        {
                            if (childView is FullWaitingSignWithText)
                            {
                                layout.Children.Remove(childView);
                                break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            });

            if (Xamarin.Essentials.MainThread.IsMainThread)
            {
                action.Invoke();
            }
            else
            {
                Device.BeginInvokeOnMainThread(action);
            }
        }
    }
}
