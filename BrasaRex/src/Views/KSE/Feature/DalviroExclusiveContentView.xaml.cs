/*
 * Builds a tab view with three sections (news feed, investment categories and event booking),
 * fetched from PrinoMex.Current.Connection, cached in fields and drawn into NewsFeedFrame,
 * InvestmentCategoriesFrame and EventBookingFrame. OnAppearing drives loading: it sets the cover
 * image once, then runs Loading on a thread-pool task that fetches each section in turn and sends
 * UI writes to the main thread. Per-section flags make later appearances skip sections that
 * already loaded. UpdateUILanguage runs at construction and on language-change messages, and
 * redraws headers and rows from the cached responses without fetching again.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using static BrasaRex.Views.Overview.MainPage;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using System.Net.Http;
using Newtonsoft.Json;

namespace BrasaRex.Views.KSE.Feature
{
    public partial class DalviroExclusiveContentView : ContentView, OnTabBarItemAppearing
    {
        public ObservableCollection<ContentPublishedBusinessEntity> ContentList { get; set; }
        /// <summary>
        /// Cached responses, kept after loading so UpdateUILanguage can redraw rows in a new
        /// language and the view-all handlers can pass the data on; each stays null until its fetch
        /// returns.
        /// </summary>
        ContentPublishedBusinessList NewsResponse;
        ContentCategoryList InvestmentResponse;
        ContentPublishedBusinessList EventBookingResponse;

        /// <summary>
        /// Each flag becomes true only after its section's response came back without error, so
        /// Loading refetches only the sections that failed or never ran.
        /// </summary>
        private bool _isNewsLoaded = false;
        private bool _isInvestmentLoaded = false;
        private bool _isEventLoaded = false;
        /// <summary>
        /// Set at the end of Loading when all three flags are true; once true, every later Loading
        /// call returns at once.
        /// </summary>
        private bool _isAllLoad = false;

        private string _header;
        /// <summary>
        /// Header strings raise PropertyChanged because the view is its own BindingContext, so XAML
        /// bindings refresh when UpdateUILanguage reassigns them.
        /// </summary>
        public string Header
        {
            get => _header;
            set
            {
                _header = value;
                OnPropertyChanged("Header");
            }
        }

        private string _subHeader;
        public string SubHeader
        {
            get => _subHeader;
            set
            {
                _subHeader = value;
                OnPropertyChanged("SubHeader");
            }
        }

        private string _headerFeedFrame;
        public string HeaderFeedFrame
        {
            get => _headerFeedFrame;
            set
            {
                _headerFeedFrame = value;
                OnPropertyChanged("HeaderFeedFrame");
            }
        }

        private string _headerInvestmentUpdate;
        public string HeaderInvestmentUpdate
        {
            get => _headerInvestmentUpdate;
            set
            {
                _headerInvestmentUpdate = value;
                OnPropertyChanged("HeaderInvestmentUpdate");
            }
        }

        private string _headerEventBooking;
        public string HeaderEventBooking
        {
            get => _headerEventBooking;
            set
            {
                _headerEventBooking = value;
                OnPropertyChanged("HeaderEventBooking");
            }
        }

        /// <summary>
        /// Shared by Loading's investment block and UpdateUILanguage; each successful investment
        /// load adds one, and Loading only dispatches SetCategoryList while it is still zero.
        /// </summary>
        int count = 0;
        /// <summary>
        /// Makes the cover image load only on the first OnAppearing; later reloads come from the
        /// edit-profile message.
        /// </summary>
        private bool _coverImageInitialized = false;

        public DalviroExclusiveContentView()
        {
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
            // Runs before any response is cached, so at this point it only sets the header
            // strings; the row-drawing blocks are skipped on their null checks.
            UpdateUILanguage();
            ContentList = new ObservableCollection<ContentPublishedBusinessEntity>();
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the logout button gets fixed bounds of x 1, y 20 and size 62 by 62.
                AbsoluteLayout.SetLayoutBounds(LogoutButton, new Rectangle(1, 20, 62, 62));
            }
            // Language changes are pushed through MessagingCenter; redrawing from the cached
            // responses swaps headlines and icons without a network call.
            MessagingCenter.Subscribe<Object>(this, "setting-change-language", (page) =>
            {
                UpdateUILanguage();
            });

            MessagingCenter.Subscribe<Object, Object>(this, "edit-profile-completed", (page, data) =>
            {
                // The message data is read as an object array whose third item is unboxed as an
                // int; the cover image reloads only when that item is nonzero and the array holds
                // more than two items.
                object[] senderArray = null;
                if (data != null)
                {
                    senderArray = (object[])data;
                }

                if (senderArray != null && senderArray.Length > 2)
                {
                    if ((int)senderArray[2] != 0)
                    {
                        //load new cover image
                        CoverImageUtils.SetVerticalBackgroundImage(PlaceholderImage, CoverImage);
                    }
                }
            });
        }

        /// <summary>
        /// Fetches the three sections one after another, each awaited and wrapped in its own try so
        /// a failure in one still lets the next run. It runs off the UI thread, so frame updates go
        /// through Device.BeginInvokeOnMainThread.
        /// </summary>
        private async Task Loading()
        {
            if (_isAllLoad == false)
            {
                try
                {
                    // Get First Data (3 Hot News)
                    if (_isNewsLoaded == false)
                    {
                        // The waiting sign brackets each fetch separately, so it is shown and
                        // removed three times in one full load.
                        FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                        NewsResponse = await PrinoMex.Current.Connection.ListContentPublishedByHotNewsfeeds();
                        FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                        // This local count shadows the field and is captured by the main-thread
                        // callback below, where it counts every returned item.
                        int count = 0;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                // Count is first set to the full list size, then reset after the
                                // loop; if the response is an error the loop is skipped and Count
                                // ends at 0.
                                NewsFeedFrame.Count = NewsResponse.ContentPublished.Count;
                                if (NewsResponse.IsError() == false)
                                {
                                    foreach (var feed in NewsResponse.ContentPublished)
                                    {
                                        if (count == 0)
                                        {
                                            // Only the first three items fill Feed1 to Feed3, but
                                            // count keeps rising for the rest; with 5 items the
                                            // three slots are filled and Count ends at 5, with 2
                                            // items Feed3 keeps its previous value and Count is 2.
                                            NewsFeedFrame.Feed1 = new FeedModel { ImageSource = GetIconPath(feed), Headline = GetHeadLine(feed), Date = feed.PublishDate, ContentId = feed.ContentID };
                                        }
                                        else if (count == 1)
                                        {
                                            NewsFeedFrame.Feed2 = new FeedModel { ImageSource = GetIconPath(feed), Headline = GetHeadLine(feed), Date = feed.PublishDate, ContentId = feed.ContentID };
                                        }
                                        else if (count == 2)
                                        {
                                            NewsFeedFrame.Feed3 = new FeedModel { ImageSource = GetIconPath(feed), Headline = GetHeadLine(feed), Date = feed.PublishDate, ContentId = feed.ContentID };
                                        }
                                        count++;
                                    }
                                    // Set inside the main-thread callback, which may not have run
                                    // by the time _isAllLoad is computed below, so _isAllLoad can
                                    // stay false until a later Loading call.
                                    _isNewsLoaded = true;
                                }
                                NewsFeedFrame.Count = count;
                            }
                            catch (Exception e)
                            {

                            }
                        });
                    }
                }
                catch (Exception e)
                {

                }

                try
                {
                    // Get InvestmentCategory
                    if (_isInvestmentLoaded == false)
                    {
                        FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                        InvestmentResponse = await PrinoMex.Current.Connection.ListContentPublishedByInvestmentCategory();
                        FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                        if (InvestmentResponse.IsError() == false)
                        {
                            _isInvestmentLoaded = true;
                            // This count is the field, not the news block's local; SetCategoryList
                            // is dispatched only while the field is still zero.
                            if (count == 0)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    InvestmentCategoriesFrame.SetCategoryList(InvestmentResponse);
                                });
                            }
                            count++;
                        }
                    }
                }
                catch (Exception e)
                {

                }

                try
                {
                    // Get Event Booking
                    if (_isEventLoaded == false)
                    {
                        FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
                        EventBookingResponse = await PrinoMex.Current.Connection.ListContentPublishedByHotEventBooking();
                        FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // A fresh local counter inside the callback; as with news, it counts
                            // all returned items, and only the first three fill Feed1 to Feed3.
                            int count = 0;
                            if (EventBookingResponse.IsError() == false)
                            {
                                foreach (var booking in EventBookingResponse.ContentPublished)
                                {
                                    if (count == 0)
                                    {
                                        EventBookingFrame.Feed1 = new FeedModel { ImageSource = GetIconPath(booking), Headline = GetHeadLine(booking), Date = booking.PublishDate, ContentId = booking.ContentID };
                                    }
                                    else if (count == 1)
                                    {
                                        EventBookingFrame.Feed2 = new FeedModel { ImageSource = GetIconPath(booking), Headline = GetHeadLine(booking), Date = booking.PublishDate, ContentId = booking.ContentID };
                                    }
                                    else if (count == 2)
                                    {
                                        EventBookingFrame.Feed3 = new FeedModel { ImageSource = GetIconPath(booking), Headline = GetHeadLine(booking), Date = booking.PublishDate, ContentId = booking.ContentID };
                                    }
                                    count++;
                                }
                                _isEventLoaded = true;
                            }
                            // Assigned even when the response is an error, in which case Count
                            // becomes 0.
                            EventBookingFrame.Count = count;
                        });
                    }
                }
                catch (Exception e)
                {
                    
                }
                // Reads the three flags as they stand now; the news and event flags are written by
                // queued main-thread callbacks.
                _isAllLoad = (_isEventLoaded && _isInvestmentLoaded && _isNewsLoaded);
            }
        }

        /// <summary>
        /// Entry point for loading when the tab appears; it returns at once because Loading runs on
        /// a discarded thread-pool task.
        /// </summary>
        public void OnAppearing()
        {
            if (_coverImageInitialized == false)
            {
                CoverImageUtils.SetVerticalBackgroundImage(PlaceholderImage, CoverImage);
                _coverImageInitialized = true;
            }
            _ = Task.Run(async ()=>
            {
                await Loading();
            });
        }

        private async void NewsFeed_ViewAllClicked(object sender, EventArgs e)
        {
            // Passes whatever NewsResponse holds at tap time, so the list page sees the same
            // cached data as the tab.
            await NavigationUtils.PushPageWithTabBar(this, new ViewAllPage(KSEResources.kse_news_feed, NewsResponse, FeedType.News));
        }
        
        private async void EventBooking_ViewAllClicked(object sender, EventArgs e)
        {
            await NavigationUtils.PushPageWithTabBar(this, new ViewAllPage(KSEResources.kse_dalviro_events, EventBookingResponse, FeedType.Event));
        }

        private async void NewFeeds_RowSelected(object sender, EventArgs e)
        {
            var row = (HeadlineRow)sender;
            // Both news and event rows open a detail page without the tab bar, built from the
            // row's Feed and tagged with the matching FeedType.
            await NavigationUtils.PushPageWithoutTabBar(this, new FeedDetailPage(KSEResources.kse_dalviro_exclusive, FeedType.News, row.Feed));
        }

        private async void Investment_RowSelected(object sender, EventArgs e)
        {
            var row = (HeadlineRow)sender;
            // Unlike the news and event rows, an investment row opens a list page with the tab
            // bar, seeded with that row's Feed.
            await NavigationUtils.PushPageWithTabBar(this, new ViewAllPage(KSEResources.kse_investment_update, row.Feed, FeedType.Investment));
        }

        private async void EventBooking_RowSelected(object sender, EventArgs e)
        {
            var row = (HeadlineRow)sender;
            await NavigationUtils.PushPageWithoutTabBar(this, new FeedDetailPage(KSEResources.kse_dalviro_exclusive, FeedType.Event, row.Feed));
        }

        /// <summary>
        /// Language "th" selects the Thai field; any other language value, including null, falls
        /// back to English. GetImagePath and GetHeadLine follow the same rule.
        /// </summary>
        private ImageSource GetIconPath(ContentPublishedBusinessEntity content)
        {
            if (PrinoMex.Current.Language == "th")
            {
                return content.IconThaiPath;
            }
            else
            {
                return content.IconEnglishPath;
            }
        }

        private ImageSource GetImagePath(ContentPublishedBusinessEntity content)
        {
            if (PrinoMex.Current.Language == "th")
            {
                return content.ImageThaiPath;
            }
            else
            {
                return content.ImageEnglishPath;
            }
        }

        private string GetHeadLine(ContentPublishedBusinessEntity content)
        {
            if (PrinoMex.Current.Language == "th")
            {
                return content.NameThai;
            }
            else
            {
                return content.NameEnglish;
            }
        }

        private async void Logount_Tapped(object sender, EventArgs e)
        {
            // Logout is awaited before navigation, so the server session is closed before the
            // login page is shown.
            await PrinoMex.Current.Connection.LogOut();
            await LoginLogoutUtils.BackToLoginPage();
        }

        /// <summary>
        /// Reassigns the header strings from the resources, then redraws each section from its
        /// cached response in the current language. It also sets the loaded flags and the field
        /// count when a cached response is error-free.
        /// </summary>
        private void UpdateUILanguage()
        {
            Header = KSEResources.kse_dalviro_exclusive;
            SubHeader = KSEResources.kse_what_do_you_want_to_do;
            HeaderFeedFrame = KSEResources.kse_news_feed;
            HeaderInvestmentUpdate = KSEResources.kse_investment_update;
            HeaderEventBooking = KSEResources.kse_event_booking;
            try
            {
                int i = 0;
                if (NewsResponse != null)
                {
                    // Same fill as in Loading: the first three items go to Feed1 to Feed3 and
                    // Count ends at the total item count, or 0 when the response is an error.
                    NewsFeedFrame.Count = NewsResponse.ContentPublished.Count;
                    if (NewsResponse.IsError() == false)
                    {
                        foreach (var feed in NewsResponse.ContentPublished)
                        {
                            if (i == 0)
                            {
                                NewsFeedFrame.Feed1 = new FeedModel { ImageSource = GetIconPath(feed), Headline = GetHeadLine(feed), Date = feed.PublishDate, ContentId = feed.ContentID };
                            }
                            else if (i == 1)
                            {
                                NewsFeedFrame.Feed2 = new FeedModel { ImageSource = GetIconPath(feed), Headline = GetHeadLine(feed), Date = feed.PublishDate, ContentId = feed.ContentID };
                            }
                            else if (i == 2)
                            {
                                NewsFeedFrame.Feed3 = new FeedModel { ImageSource = GetIconPath(feed), Headline = GetHeadLine(feed), Date = feed.PublishDate, ContentId = feed.ContentID };
                            }
                            i++;
                        }
                        _isNewsLoaded = true;
                    }
                    NewsFeedFrame.Count = i;
                }
            }
            catch (Exception e)
            {

            };
            try
            {
                if (InvestmentResponse != null && InvestmentResponse.IsError() == false)
                {
                    _isInvestmentLoaded = true;
                    // Called directly rather than through BeginInvokeOnMainThread, unlike the same
                    // call in Loading.
                    InvestmentCategoriesFrame.SetCategoryList(InvestmentResponse);
                    count++;
                } 
            }
            catch (Exception e)
            {

            };
            try
            {
                int i = 0;
                if (EventBookingResponse != null && EventBookingResponse.IsError() == false)
                {
                    foreach (var booking in EventBookingResponse.ContentPublished)
                    {
                        if (i == 0)
                        {
                            EventBookingFrame.Feed1 = new FeedModel { ImageSource = GetIconPath(booking), Headline = GetHeadLine(booking), Date = booking.PublishDate, ContentId = booking.ContentID };
                        }
                        else if (i == 1)
                        {
                            EventBookingFrame.Feed2 = new FeedModel { ImageSource = GetIconPath(booking), Headline = GetHeadLine(booking), Date = booking.PublishDate, ContentId = booking.ContentID };
                        }
                        else if (i == 2)
                        {
                            EventBookingFrame.Feed3 = new FeedModel { ImageSource = GetIconPath(booking), Headline = GetHeadLine(booking), Date = booking.PublishDate, ContentId = booking.ContentID };
                        }
                        i++;
                    }
                    _isEventLoaded = true;
                }
                // Count is updated even when no cached response exists, setting it to 0; the null
                // check only guards against the frame itself.
                if (EventBookingFrame != null)
                {
                    EventBookingFrame.Count = i;
                }
            }
            catch (Exception e)
            {

            };
        }
    }
}
