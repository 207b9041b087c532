/*
 * Fetches the user's notification messages and shows them under a fixed title row, or shows a
 * placeholder label when there are none or the fetch fails. OnAppearing and ReloadData both lead
 * to the same fetch, and the _loading flag drops overlapping calls. On success the unread count is
 * cached and broadcast for the tab badge. ShowList then swaps the previous group view for a new
 * NotificationGroup, which is handed this view.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using static BrasaRex.Views.Overview.MainPage;

namespace BrasaRex.Views.Notification
{
    /// <summary>
    /// The notifications tab of MainPage: a title bar over a NotificationGroup with the user's
    /// messages. The list is loaded each time the tab appears and again through ReloadData after a
    /// row is read or deleted.
    /// (Written for this build: the original class had no source in the project.)
    /// </summary>
    public class NotificationContentView : ContentView, OnTabBarItemAppearing
    {
        private readonly Grid _layout;
        private readonly Label _emptyLabel;
        private View _groupView;
        private bool _loading;

        public NotificationContentView()
        {
            BackgroundColor = Color.White;

            // Row 0 is a fixed 56-unit title bar and row 1 takes the rest; the empty label and the
            // group view both sit in row 1, and only one is visible at a time.
            _layout = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(56) },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var title = new Label
            {
                Text = OverviewResources.tabbar_notifications,
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "lbl_NotificationTitle"
            };
            _layout.Children.Add(title, 0, 0);

            _emptyLabel = new Label
            {
                Text = "-",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
                AutomationId = "lbl_NotificationEmpty"
            };
            _layout.Children.Add(_emptyLabel, 0, 1);

            Content = _layout;
        }

        public void OnAppearing()
        {
            ReloadData();
        }

        /// <summary>
        /// Loads the message list again and replaces the rows. A call made while a load is running
        /// is ignored.
        /// </summary>
        public async void ReloadData()
        {
            if (_loading)
            {
                return;
            }
            // The flag is cleared in the finally block, so a failed or throwing load does not
            // block later reloads.
            _loading = true;
            try
            {
                var result = await PrinoMex.Current.Connection.ListNotificationSYROREL(null);
                var page = NavigationUtils.GetPage(this);

                // A null result and an error result both end with the placeholder; the error
                // dialog appears only when there is a result to show and the page can be found.
                if (result == null || result.IsError())
                {
                    if (result != null && page != null)
                    {
                        page.ShowErrorDialog(result);
                    }
                    ShowList(null, page);
                    return;
                }

                // The cached count and badge are updated only after a successful fetch, so a
                // failed load leaves the previous badge value in place.
                PrinoMex.Current.CacheUnreadNotiMessage = result.TotalUnreadMessage;
                MessagingCenter.Send<object, int>(this, "set-notification-badge", result.TotalUnreadMessage);
                ShowList(result, page);
            }
            catch (Exception)
            {
                // Any exception also falls back to the placeholder, but without an error dialog.
                ShowList(null, NavigationUtils.GetPage(this));
            }
            finally
            {
                _loading = false;
            }
        }

        private void ShowList(NotificationMessageList list, Page page)
        {
            // The old group is removed first so row 1 never holds two group views after repeated
            // reloads.
            if (_groupView != null)
            {
                _layout.Children.Remove(_groupView);
                _groupView = null;
            }

            // A null list, a null MessageList and an empty MessageList are all treated as having
            // no items.
            var hasItems = list?.MessageList != null && list.MessageList.Count > 0;
            _emptyLabel.IsVisible = !hasItems;
            if (!hasItems)
            {
                return;
            }

            _groupView = new NotificationGroup(page, list, this);
            _layout.Children.Add(_groupView, 0, 1);
        }
    }
}
