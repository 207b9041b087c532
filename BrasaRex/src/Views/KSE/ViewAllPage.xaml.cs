/*
 * Shows a full-page list of feed items (news, investment or events) as tappable headline frames,
 * and opens a detail page for the item the user taps. The constructor stores the header, the feed
 * type and a content object, and makes the page its own binding context. The first time the page
 * appears, GetData turns that content into FeedModel items. For news and events the content is an
 * already-loaded list. For investments, items are fetched from the server by category id. Each
 * item then becomes a HeadlineFrame in mainStackLayout. Thai or English text and images are chosen
 * from the current language.
 */
using System;
using System.Collections.ObjectModel;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using BrasaRex.DTO;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewAllPage : ContentPage
    {
        /// <summary>
        /// Backing field for Header; the setter raises OnPropertyChanged so bound XAML picks up a
        /// new header.
        /// </summary>
        string _header;
        /// <summary>
        /// Set after the first call to GetData so that returning to this page, for example back
        /// from a detail page, does not load the data and add the frames a second time.
        /// </summary>
        bool IsLoaded;
        /// <summary>
        /// Only set after a successful investment fetch, so a failed request leaves it false.
        /// </summary>
        bool IsInvestmentLoaded;
        /// <summary>
        /// Its runtime type depends on the feed type: a ContentPublishedBusinessList for News and
        /// Event, or a FeedModel whose ContentId is the investment category id. A mismatch makes
        /// the casts in GetData throw InvalidCastException.
        /// </summary>
        object _content;
        public ObservableCollection<FeedModel> Contents { get; set; }
        public string Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
        }
        public FeedType _feedType { get; set; }
        /// <summary>
        /// With no feedType argument the page treats the content as news.
        /// </summary>
        public ViewAllPage(string pageHeader, object content, FeedType feedType = FeedType.News)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            Header = pageHeader;
            _feedType = feedType;
            _content = content;
            Contents = new ObservableCollection<FeedModel>();
            // The XAML binds against this page, which exposes Header and Contents.
            BindingContext = this;
        }

        /// <summary>
        /// Being async void, OnAppearing cannot await it, so IsLoaded is already true while an
        /// investment fetch is still running. The waiting sign stays up until the frames are built.
        /// </summary>
        async void GetData(FeedType feedtype)
        {
            Custom.FullWaitingSign.ShowWaitingSign(this);

            switch (feedtype)
            {
                case FeedType.News:
                    foreach (var content in ((ContentPublishedBusinessList)_content).ContentPublished)
                    {
                        Contents.Add(new FeedModel
                        {
                            ImageSource = GetImagePath(content),
                            ContentId = content.ContentID,
                            Headline = GetHeadLine(content),
                            Date = content.PublishDate,
                            FeedType = FeedType.News
                        });
                    }
                    break;
                case FeedType.Investment:
                    // The passed FeedModel's ContentId is used as the investment category id for
                    // the request.
                    var contentId = ((FeedModel)_content).ContentId;
                    if (!IsInvestmentLoaded)
                    {
                        var investment = await PrinoMex.Current.Connection.ListContentPublishedByInvestmentCategoryID(contentId);
                        // On an error the dialog is shown, no items are added, and the page ends
                        // up with no frames.
                        if (!investment.IsError())
                        {
                            foreach (var content in investment.ContentPublished)
                            {
                                Contents.Add(new FeedModel
                                {
                                    ImageSource = GetImagePath(content),
                                    ContentId = content.ContentID,
                                    Headline = GetHeadLine(content),
                                    Date = content.PublishDate,
                                    FeedType = FeedType.Investment
                                });
                            }
                            IsInvestmentLoaded = true;
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, investment);
                        }
                    }
                    break;
                case FeedType.Event:
                    foreach (var content in ((ContentPublishedBusinessList)_content).ContentPublished)
                    {
                        Contents.Add(new FeedModel
                        {
                            ImageSource = GetImagePath(content),
                            ContentId = content.ContentID,
                            Headline = GetHeadLine(content),
                            Date = content.PublishDate,
                            FeedType = FeedType.Event
                        });
                    }
                    break;
            }

            // Frames are built from the whole Contents collection after the switch. Because
            // GetData runs only once per page, each item gets exactly one frame.
            foreach (var content in Contents)
            {
                var frame = new HeadlineFrame { Feed = content };
                frame.Clicked += HeadlineFrame_Clicked;
                mainStackLayout.Children.Add(frame);
            }

            Custom.FullWaitingSign.RemoveWaitingSign(this);
        }

        private ImageSource GetIconPath(ContentPublishedBusinessEntity content)
        {
            // Only the exact value "th" selects the Thai asset; any other language, including
            // null, falls back to English. GetImagePath and GetHeadLine use the same rule.
            if (PrinoMex.Current.Language == "th") return content.IconThaiPath;
            else return content.IconEnglishPath;
        }

        private ImageSource GetImagePath(ContentPublishedBusinessEntity content)
        {
            if (PrinoMex.Current.Language == "th") return content.ImageThaiPath;
            else return content.ImageEnglishPath;
        }

        private string GetHeadLine(ContentPublishedBusinessEntity content)
        {
            if (PrinoMex.Current.Language == "th") return content.HeadlineThai;
            else return content.HeadlineEnglish;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!IsLoaded)
            {
                GetData(_feedType);
                IsLoaded = true;
            }
        }

        private void HeadlineFrame_Clicked(object sender, EventArgs e)
        {
            // The cast assumes the handler is only attached to HeadlineFrame instances, as GetData
            // does.
            var feed = ((HeadlineFrame)sender).Feed;

            // Each feed type maps to its own localized title for the detail page, and the type is
            // passed on with the item.
            switch (feed.FeedType)
            {
                case FeedType.News:
                    NavigationUtils.PushPageWithoutTabBar(this, new FeedDetailPage(KSEResources.kse_news_feed, FeedType.News, feed));
                    break;
                case FeedType.Investment:
                    NavigationUtils.PushPageWithoutTabBar(this, new FeedDetailPage(KSEResources.kse_investment_update, FeedType.Investment, feed));
                    break;
                case FeedType.Event:
                    NavigationUtils.PushPageWithoutTabBar(this, new FeedDetailPage(KSEResources.kse_dalviro_events, FeedType.Event, feed));
                    break;
            }                       
        }
    }

    /// <summary>
    /// Display data for one feed item. GetData sets the image, id, headline, date and type;
    /// InvestmentInfo is not set on this page.
    /// </summary>
    public class FeedModel
    {
        public ImageSource ImageSource { get; set; }
        public string InvestmentInfo { get; set; }
        public FeedType FeedType { get; set; }
        public string Headline { get; set; }
        public DateTime Date { get; set; }
        public int ContentId { get; set; }
        public FeedModel()
        {
            // Defaults to News, so an item created without an explicit FeedType opens as a news
            // detail.
            FeedType = FeedType.News;
        }
    }
}
