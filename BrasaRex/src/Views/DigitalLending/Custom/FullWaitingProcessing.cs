/*
 * Covers a page with a full-size overlay while work is in progress. The overlay is either a
 * half-transparent dark layer with a centered spinner or a caller-supplied view stretched over the
 * page. ShowWaiting posts to the UI thread and adds the overlay to the page's root AbsoluteLayout
 * or Grid, spanning all grid rows and columns. RemoveWaiting posts the removal of the first
 * overlay found. Roots of any other type get nothing, and errors inside the posted work, including
 * a null page, are caught and discarded.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    public class FullWaitingProcessing : AbsoluteLayout
    {
        /// <summary>
        /// A null view selects the built-in look: #80000000 is black at alpha 0x80, about half
        /// opacity, with the 32-unit spinner centered on it. A supplied view replaces this entirely
        /// and gets no background or spinner of its own.
        /// </summary>
        public FullWaitingProcessing(ContentView myContentView)
        {
            if (myContentView == null)
            {
                base.BackgroundColor = Color.FromHex("#80000000");

                this.Children.Add(new ActivityIndicator
                {
                    WidthRequest = 32,
                    HeightRequest = 32,
                    IsRunning = true,
                    Color = (Color)Application.Current.Resources["YellowColor"],
                }, new Rectangle(0.5, 0.5, 32, 32), AbsoluteLayoutFlags.PositionProportional);
            }
            else
            {
                this.Children.Add(myContentView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            }
        }

        /// <summary>
        /// When true, ShowWaiting skips adding a second overlay to a root that already holds one.
        /// When false, each call stacks another, and each RemoveWaiting call then takes off only
        /// one.
        /// </summary>
        private static bool PREVENT_DUPLICATED_WAITING_SIGN;

        public static void ShowWaiting(ContentPage page, ContentView myContentView)
        {
            // Always posted, even when called on the UI thread, so the overlay is added only after
            // this method returns.
            Device.BeginInvokeOnMainThread(() => {
                try
                {
                    var content = page.Content;
                    if (content is AbsoluteLayout)
                    {
                        var parent = content as AbsoluteLayout;

                        if (PREVENT_DUPLICATED_WAITING_SIGN)
                        {
                            foreach (var child in parent.Children)
                            {
                                if (child is FullWaitingProcessing)
                                {
                                    return;
                                }
                            }
                        }

                        parent.Children.Add(new FullWaitingProcessing(myContentView), new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                    }
                    else if (content is Grid)
                    {
                        var parent = content as Grid;

                        if (PREVENT_DUPLICATED_WAITING_SIGN)
                        {
                            foreach (var child in parent.Children)
                            {
                                if (child is FullWaitingProcessing)
                                {
                                    return;
                                }
                            }
                        }

                        // For example, a Grid with 1 column and 4 rows gets the overlay at 0,0
                        // with RowSpan 4; a count of 1 or 0 definitions leaves that span at its
                        // default.
                        var columnSpan = parent.ColumnDefinitions == null ? 1 : parent.ColumnDefinitions.Count;
                        var rowSpan = parent.RowDefinitions == null ? 1 : parent.RowDefinitions.Count;

                        var newItem = new FullWaitingProcessing(myContentView);

                        parent.Children.Add(newItem, 0, 0);
                        if (columnSpan > 1) Grid.SetColumnSpan(newItem, columnSpan);
                        if (rowSpan > 1) Grid.SetRowSpan(newItem, rowSpan);
                    }
                }
                catch (Exception ex) { }
            });
        }

        /// <summary>
        /// Removes the earliest-added overlay, if there is one; the break after Remove ends the
        /// loop before it steps over the changed collection.
        /// </summary>
        public static void RemoveWaiting(ContentPage page)
        {
            Device.BeginInvokeOnMainThread(() => {
                try
                {
                    var content = page.Content;
                    if (content is AbsoluteLayout)
                    {
                        var parent = content as AbsoluteLayout;
                        foreach (var child in parent.Children)
                        {
                            if (child is FullWaitingProcessing)
                            {
                                parent.Children.Remove(child);
                                break;
                            }
                        }
                    }
                    else if (content is Grid)
                    {
                        var parent = content as Grid;
                        foreach (var child in parent.Children)
                        {
                            if (child is FullWaitingProcessing)
                            {
                                parent.Children.Remove(child);
                                break;
                            }
                        }
                    }
                }
                catch(Exception ex) { }
            });
        }
    }
}
