/*
 * Shows a page with three content sections: a news feed, investment categories and event bookings.
 * Each section has a "loaded" flag and a cached response field. Loading runs once per appearance
 * on a background task and fetches each section that is not yet loaded, in a fixed order. It
 * pushes the results into the frames on the main thread. UpdateUILanguage resets the localized
 * headings and rebuilds rows from the cached responses in the current language; it runs at
 * construction and whenever a language-change message arrives. Row and "view all" taps navigate
 * onward, passing either a cached response or the tapped row's feed.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class DalviroExclusivePage : ContentPage
    {
        /// <summary>
        /// The last fetched responses are kept here so that UpdateUILanguage can rebuild rows
        /// without another fetch, and so the "view all" handlers can pass the full list on.
        /// </summary>
        private DTO.ContentPublishedBusinessList NewsResponse;
        private DTO.ContentCategoryList InvestmentResponse;
        private DTO.ContentPublishedBusinessList EventBookingResponse;
        /// <summary>
        /// A section's flag is set only when its response reports no error, so a failed fetch is
        /// tried again on the next appearance.
        /// </summary>
        private bool _isNewsLoaded = false;
        private bool _isInvestmentLoaded = false;
        private bool _isEventLoaded = false;
        /// <summary>
        /// Becomes true once all three section flags are true; after that, Loading does nothing.
        /// </summary>
        private bool _isAllLoad = false;
        private string _header;
        private string _subHeader;
        private string _headerFeedFrame;
        private string _headerInvestmentUpdate;
        private string _headerEventBooking;
        /// <summary>
        /// Incremented after each successful investment category load, in both Loading and
        /// UpdateUILanguage; Loading only hands the category list to the frame while this is still
        /// zero.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// Makes sure OnAppearing sets the cover image only the first time the page appears.
        /// </summary>
        private bool _coverImageInitialized;

        public ObservableCollection<DTO.ContentPublishedBusinessEntity> ContentList { get; set; }

        /// <summary>
        /// Each heading setter raises OnPropertyChanged, so XAML bindings against this page refresh
        /// when UpdateUILanguage assigns new localized text.
        /// </summary>
        public string Header
        {
            set
            {
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
            get
            {
                return _header;
            }
        }
        public string SubHeader
        {
            set
            {
                _subHeader = value;
                OnPropertyChanged(nameof(SubHeader));
            }
            get
            {
                return _subHeader;
            }
        }

        public string HeaderFeedFrame
        {
            set
            {
                _headerFeedFrame = value;
                OnPropertyChanged(nameof(HeaderFeedFrame));
            }
            get
            {
                return _headerFeedFrame;
            }
        }

        public string HeaderInvestmentUpdate
        {
            set
            {
                _headerInvestmentUpdate = value;
                OnPropertyChanged(nameof(HeaderInvestmentUpdate));
            }
            get
            {
                return _headerInvestmentUpdate;
            }
        }

        public string HeaderEventBooking
        {
            set
            {
                _headerEventBooking = value;
                OnPropertyChanged(nameof(HeaderEventBooking));
            }
            get
            {
                return _headerEventBooking;
            }
        }

        public DalviroExclusivePage()
        {
            InitializeComponent();
            // The page is its own binding context, so the XAML binds directly to Header, SubHeader
            // and the other heading properties.
            BindingContext = this;

            NavigationPage.SetHasNavigationBar(this, false);

            // No response has been fetched yet, so this call only sets the headings and sets the
            // event frame count to zero.
            UpdateUILanguage();
            ContentList = new ObservableCollection<DTO.ContentPublishedBusinessEntity>();

            // Only on iOS are the logout button's bounds in the absolute layout replaced with
            // these values.
            if (Device.RuntimePlatform == Device.iOS)
            {
                AbsoluteLayout.SetLayoutBounds(LogoutButton, new Rectangle(1, 20, 62, 62));
            }

            //Page Events
            Xamarin.Forms.MessagingCenter.Subscribe<Object>(this, "setting-change-language", (page) =>
            {
                UpdateUILanguage();
            });
            // The payload is expected to be an object array whose third element is a boxed int.
            // Any other payload type makes the casts throw inside this handler. A nonzero value
            // reapplies the cover image.
            Xamarin.Forms.MessagingCenter.Subscribe<Object, Object>(this, "edit-profile-completed", (sender, data) =>
            {
                object[] arrData = null;
                if (data != null)
                    arrData = (object[])data;
                if(arrData != null)
                {
                    if(arrData.Length > 2)
                    {
                        if((int)arrData[2] != 0)
                        {
                            CoverImageUtils.SetVerticalBackgroundImage(PlaceholderImage, CoverImage);
                        }

                    }
                }
            });

        }

        /// <summary>
        /// Fetches the three sections one after another, each awaited and wrapped in its own try
        /// block. An exception in one section is swallowed, and the following sections still run. A
        /// waiting sign is shown around each network call.
        /// </summary>
        private async Task Loading()
        {
            if (!_isAllLoad)
            {
                try
                {
                    if (!_isNewsLoaded)
                    {
                        Custom.FullWaitingSign.ShowWaitingSign(this);
                        NewsResponse = await SAL.PrinoMex.Current.Connection.ListContentPublishedByHotNewsfeeds();
                        Custom.FullWaitingSign.RemoveWaitingSign(this);
                        // The counter is declared outside the main-thread lambda and captured by
                        // it. The lambda runs later on the UI thread and advances this counter
                        // there.
                        int n = 0;

                        // Frame properties are UI state. Loading runs on a thread-pool thread from
                        // Task.Run, so the update is posted to the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                NewsFeedFrame.Count = NewsResponse.ContentPublished.Count;
                                if (!NewsResponse.IsError())
                                {
                                    foreach (var content in NewsResponse.ContentPublished)
                                    {
                                        // Only the first three items fill Feed1 to Feed3, but n
                                        // keeps counting every item. For example, five items fill
                                        // all three slots and leave n at 5.
                                        if (n == 0)
                                        {

                                            NewsFeedFrame.Feed1 = new FeedModel()
                                            {
                                                ImageSource = GetIconPath(content),
                                                Headline = GetHeadLine(content),
                                                Date = content.PublishDate,
                                                ContentId = content.ContentID
                                            };

                                        }
                                        else if (n == 1)
                                        {

                                            NewsFeedFrame.Feed2 = new FeedModel()
                                            {
                                                ImageSource = GetIconPath(content),
                                                Headline = GetHeadLine(content),
                                                Date = content.PublishDate,
                                                ContentId = content.ContentID
                                            };

                                        }
                                        else if (n == 2)
                                        {

                                            NewsFeedFrame.Feed3 = new FeedModel()
                                            {
                                                ImageSource = GetIconPath(content),
                                                Headline = GetHeadLine(content),
                                                Date = content.PublishDate,
                                                ContentId = content.ContentID
                                            };

                                        }

                                        n = n + 1;
                                    }
                                    _isNewsLoaded = true;
                                }
                                // This overwrites the earlier count with the number of items
                                // iterated. If the response is an error, the loop is skipped and
                                // Count becomes 0.
                                NewsFeedFrame.Count = n;
                            }
                            catch (Exception)
                            {

                            }
                        });
                    }
                }
                catch (Exception ex)
                {

                }

                try
                {
                    if (!_isInvestmentLoaded)
                    {
                        Custom.FullWaitingSign.ShowWaitingSign(this);
                        InvestmentResponse = await SAL.PrinoMex.Current.Connection.ListContentPublishedByInvestmentCategory();
                        Custom.FullWaitingSign.RemoveWaitingSign(this);

                        // If the response has an error, neither the flag nor count changes, so the
                        // next Loading call fetches categories again.
                        if (!InvestmentResponse.IsError())
                        {
                            _isInvestmentLoaded = true;
                            // The category list is pushed to the frame only while count is zero. A
                            // later successful load in Loading only increments count.
                            if (count == 0)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    InvestmentCategoriesFrame.SetCategoryList(InvestmentResponse);

                                });
                            }

                            count += 1;
                        }


                    }

                }
                catch (Exception ex)
                {

                }

                try
                {
                    if (!_isEventLoaded)
                    {
                        Custom.FullWaitingSign.ShowWaitingSign(this);
                        // Event booking follows the same pattern as the news section, but its
                        // counter lives inside the main-thread lambda.
                        EventBookingResponse = await SAL.PrinoMex.Current.Connection.ListContentPublishedByHotEventBooking();
                        Custom.FullWaitingSign.RemoveWaitingSign(this);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            int n = 0;
                            if (!EventBookingResponse.IsError())
                            {


                                // As with news, only three slots exist: items beyond the third
                                // only raise the count shown by the frame.
                                foreach (var content in EventBookingResponse.ContentPublished)
                                {
                                    if (n == 0)
                                    {

                                        EventBookingFrame.Feed1 = new FeedModel()
                                        {
                                            ImageSource = GetIconPath(content),
                                            Headline = GetHeadLine(content),
                                            Date = content.PublishDate,
                                            ContentId = content.ContentID
                                        };

                                    }
                                    else if (n == 1)
                                    {

                                        EventBookingFrame.Feed2 = new FeedModel()
                                        {
                                            ImageSource = GetIconPath(content),
                                            Headline = GetHeadLine(content),
                                            Date = content.PublishDate,
                                            ContentId = content.ContentID
                                        };

                                    }
                                    else if (n == 2)
                                    {

                                        EventBookingFrame.Feed3 = new FeedModel()
                                        {
                                            ImageSource = GetIconPath(content),
                                            Headline = GetHeadLine(content),
                                            Date = content.PublishDate,
                                            ContentId = content.ContentID
                                        };

                                    }
                                    n = n + 1;
                                }
                                _isEventLoaded = true;
                            }
                            // Set whether or not the response is an error; an error leaves n at 0.
                            EventBookingFrame.Count = n;
                        });
                    }
                }
                catch (Exception ex)
                {

                }

                // This reads the flags after the three sections have run; the news and event flags
                // are set inside the posted main-thread lambdas.
                _isAllLoad = _isEventLoaded && _isInvestmentLoaded && _isNewsLoaded;
            }
        }

        /// <summary>
        /// Runs every time the page becomes visible. The cover image is applied only once, but
        /// Loading is started each time, and it skips the sections that are already loaded.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_coverImageInitialized)
            {
                CoverImageUtils.SetVerticalBackgroundImage(PlaceholderImage, CoverImage);
                _coverImageInitialized = true;
            }

            // Loading is started on a thread-pool task and not awaited, so OnAppearing returns
            // immediately.
            Task.Run(async () =>
            {
                await Loading();
            });
        }

        private async void NewsFeed_ViewAllClicked(object sender, EventArgs e)
        {
            // Passes the cached news response, so the "view all" list shows what Loading stored in
            // NewsResponse.
            await Services.NavigationUtils.PushPageWithTabBar(this, new ViewAllPage(BrasaRex.Resources.KSEResources.kse_news_feed, NewsResponse, FeedType.News));
        }

        private async void EventBooking_ViewAllClicked(object sender, EventArgs e)
        {
            // Same as the news "view all" action, using the cached event response and the event
            // feed type.
            await Services.NavigationUtils.PushPageWithTabBar(this, new ViewAllPage(BrasaRex.Resources.KSEResources.kse_dalviro_events, EventBookingResponse, FeedType.Event));

        }

        private async void NewFeeds_RowSelected(object sender, EventArgs e)
        {
            var headlineRow = (HeadlineRow)sender;
            // Opens the overview main page without the tab bar.
            await Services.NavigationUtils.PushPageWithoutTabBar(this, new Views.Overview.MainPage());
        }

        private async void Investment_RowSelected(object sender, EventArgs e)
        {
            var headlineRow = (HeadlineRow)sender;
            // The tapped row's feed model is passed to the "view all" page with the investment
            // feed type.
            FeedModel feedModel = headlineRow.Feed;
            await Services.NavigationUtils.PushPageWithTabBar(this, new ViewAllPage(BrasaRex.Resources.KSEResources.kse_investment_update, feedModel, FeedType.Investment));
        }

        private async void EventBooking_RowSelected(object sender, EventArgs e)
        {
            var headlineRow = (HeadlineRow)sender;
            // Opens the detail page for the tapped event row, without the tab bar.
            await Services.NavigationUtils.PushPageWithoutTabBar(this, new FeedDetailPage(BrasaRex.Resources.KSEResources.kse_dalviro_exclusive, FeedType.Event, headlineRow.Feed));

        }

        /// <summary>
        /// Returns the Thai icon only when the current language is exactly "th". Any other value,
        /// including null, selects the English icon.
        /// </summary>
        ImageSource GetIconPath(DTO.ContentPublishedBusinessEntity content)
        {
            if (SAL.PrinoMex.Current.Language == "th")
                return content.IconThaiPath;
            else
                return content.IconEnglishPath;
        }

        /// <summary>
        /// Uses the same language rule as GetIconPath, but for the full image paths.
        /// </summary>
        ImageSource GetImagePath(DTO.ContentPublishedBusinessEntity content)
        {
            if (SAL.PrinoMex.Current.Language == "th")
                return content.ImageThaiPath;
            else
                return content.ImageEnglishPath;
        }

        /// <summary>
        /// Uses the same "th" rule to choose the Thai or English name as the row headline.
        /// </summary>
        string GetHeadLine(DTO.ContentPublishedBusinessEntity content)
        {
            if (SAL.PrinoMex.Current.Language == "th")
                return content.NameThai;
            else
                return content.NameEnglish;
        }

        /// <summary>
        /// The connection is logged out first, then the app returns to the login page.
        /// </summary>
        async void Logount_Tapped(object sender, EventArgs e)
        {
            var connection = SAL.PrinoMex.Current.Connection;
            await connection.LogOut();
            await Services.LoginLogoutUtils.BackToLoginPage();
        }

        /// <summary>
        /// Reassigns every heading from the localized resources. It then repeats the row-building
        /// logic from Loading with the cached responses, so existing rows switch language without
        /// another fetch. Each section has its own try block.
        /// </summary>
        private void UpdateUILanguage()
        {

            Header = BrasaRex.Resources.KSEResources.kse_dalviro_exclusive;
            SubHeader = BrasaRex.Resources.KSEResources.kse_what_do_you_want_to_do;
            HeaderFeedFrame = BrasaRex.Resources.KSEResources.kse_news_feed;
            HeaderInvestmentUpdate = BrasaRex.Resources.KSEResources.kse_investment_update;
            HeaderEventBooking = BrasaRex.Resources.KSEResources.kse_event_booking;

            try
            {
                int n = 0;
                // Before the first news fetch completes there is nothing to rebuild, and the news
                // frame is left untouched.
                if (NewsResponse != null)
                {
                    NewsFeedFrame.Count = NewsResponse.ContentPublished.Count;
                    if (!NewsResponse.IsError())
                    {
                        foreach (var content in NewsResponse.ContentPublished)
                        {
                            if (n == 0)
                            {

                                NewsFeedFrame.Feed1 = new FeedModel()
                                {
                                    ImageSource = GetIconPath(content),
                                    Headline = GetHeadLine(content),
                                    Date = content.PublishDate,
                                    ContentId = content.ContentID
                                };

                            }
                            else if (n == 1)
                            {

                                NewsFeedFrame.Feed2 = new FeedModel()
                                {
                                    ImageSource = GetIconPath(content),
                                    Headline = GetHeadLine(content),
                                    Date = content.PublishDate,
                                    ContentId = content.ContentID
                                };

                            }
                            else if (n == 2)
                            {

                                NewsFeedFrame.Feed3 = new FeedModel()
                                {
                                    ImageSource = GetIconPath(content),
                                    Headline = GetHeadLine(content),
                                    Date = content.PublishDate,
                                    ContentId = content.ContentID
                                };

                            }
                            n = n + 1;
                        }
                        // Marking news as loaded here also lets Loading skip the news fetch if
                        // this runs first with a valid cached response.
                        _isNewsLoaded = true;
                    }
                    NewsFeedFrame.Count = n;
                }

            }
            catch (Exception e)
            {

            }

            try
            {
                // Unlike in Loading, the category list is set directly here without checking
                // count, so a language change refreshes the category names.
                if (InvestmentResponse != null)
                {
                    if (!InvestmentResponse.IsError())
                    {
                        _isInvestmentLoaded = true;
                        InvestmentCategoriesFrame.SetCategoryList(InvestmentResponse);
                        count += 1;
                    }



                }

            }
            catch (Exception ex)
            {

            }

            try
            {
                int n = 0;
                // A null event response skips the loop but still reaches the count assignment
                // below, which sets the event frame count to zero.
                if (EventBookingResponse != null)
                {
                    if (!EventBookingResponse.IsError())
                    {

                        foreach (var content in EventBookingResponse.ContentPublished)
                        {

                            if (n == 0)
                            {

                                EventBookingFrame.Feed1 = new FeedModel()
                                {
                                    ImageSource = GetIconPath(content),
                                    Headline = GetHeadLine(content),
                                    Date = content.PublishDate,
                                    ContentId = content.ContentID
                                };

                            }
                            else if (n == 1)
                            {

                                EventBookingFrame.Feed2 = new FeedModel()
                                {
                                    ImageSource = GetIconPath(content),
                                    Headline = GetHeadLine(content),
                                    Date = content.PublishDate,
                                    ContentId = content.ContentID
                                };

                            }
                            else if (n == 2)
                            {

                                EventBookingFrame.Feed3 = new FeedModel()
                                {
                                    ImageSource = GetIconPath(content),
                                    Headline = GetHeadLine(content),
                                    Date = content.PublishDate,
                                    ContentId = content.ContentID
                                };

                            }
                            n = n + 1;
                        }
                        _isEventLoaded = true;
                    }
                }

                // The frame is null-checked before its count is set, so this call does not throw
                // if the frame is not available.
                if (EventBookingFrame != null)
                {
                    EventBookingFrame.Count = n;
                }

            }
            catch (Exception ex)
            {

            }

        }

    }
}
