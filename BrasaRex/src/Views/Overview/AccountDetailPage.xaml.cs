/*
 * Sets up a page that shows one account, sizing its header for the platform and account type
 * before anything loads. The constructor stores the account and an optional main account and sets
 * a date filter covering the last six months. After InitializeComponent it hides the navigation
 * bar and positions the normal and sticky header views. It also picks stickyHeaderScrollY, the
 * scroll offset tied to those positions. PrepareBackgroundImage is a separate, one-time step that
 * fills the four header images from the account.
 */
using System;
using System.Net.Http;

using Rg.Plugins.Popup.Services;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Views.Popups;
using BrasaRex.Views.Filters;
using BrasaRex.Views.Lists;
using BrasaRex.Views.Rows;
using BrasaRex.Views.Others;
using BrasaRex.DAL;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Styles.Custom;

using AT = BrasaRex.DTO.AccountType;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Overview
{
    public partial class AccountDetailPage : ContentPage
    {
        private AccountEntity _account;
        private bool _initialized = false;
        private bool _onselectedInitial = false;
        private int _pageIndex = 0;
        private bool _isSecuritiesLoaded = false;
        private bool _isBelnerioLoaded = false;
        private int usingRequestStatementButton = 0;

        private DateFilterModel DateFilter;
        private Label _noData;
        private bool _historyLoaded = false;
        private bool _loadMF = false;
        private bool _statementLoading = false;
        private int _lastYYYYMM;

        private bool _isRowClicked;
        private bool backgroundImagePrepared;
        private bool updating;

        /// <summary>
        /// Raising OnPropertyChanged here lets XAML bindings on Account refresh when the account is
        /// replaced after construction.
        /// </summary>
        public AccountEntity Account
        {
            get => _account; set
            {
                _account = value;
                OnPropertyChanged();
            }
        }
        public AccountEntity MainAccount { get; set; }
        private decimal? SumMarketValue { get; set; }
        private decimal? SumRealizePL { get; set; }

        /// <summary>
        /// Default threshold of 93 is kept only for account types that no branch below handles. The
        /// loan and credit card branches replace it with the negative top offset of
        /// StickyBackgroundView, 208 or 170.
        /// </summary>
        private double stickyHeaderScrollY = 93;
        /// <summary>
        /// Together with _hasMorePage, this starts paging at 20 items per request, with more pages
        /// assumed until a load shows otherwise.
        /// </summary>
        private int _pageSize = 20;
        private bool _hasMorePage = true;
        /// <summary>
        /// Read once when the page is created, so the page keeps the connection that was current at
        /// that moment.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        public AccountDetailPage(AccountEntity account, AccountEntity mainAccount = null)
        {
            Account = account;
            MainAccount = mainAccount;

            var now = DateTime.Now;
            // Start is six calendar months before the current local time and end is that same
            // moment, matching Months = 6.
            DateFilter = new DateFilterModel
            {
                Months = 6,
                StartDate = now.AddMonths(-6),
                EndDate = now
            };

            // Must run before the layout code below, because BackgroundView, HeaderLayout and the
            // other named views are only usable after the XAML is loaded.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Android positions are 20 higher than the other platform: y offsets of -20 and 44
            // instead of 0 and 64, and HeaderLayout is 20 shorter, for example 314 instead of 334.
            if (Device.RuntimePlatform == Device.Android)
            {
                // Account must not be null here, since AccType is read without a check. Home loan,
                // personal loan and SmileCashLine2 share the tallest header: a 334-high background
                // with a 271-high detail header.
                if (Account.AccType == AT.HomeLoan || Account.AccType == AT.PersonalLoan || Account.AccType == AT.SmileCashLine2)
                {
                    // Each Rectangle is x, y, width, height for the view inside its
                    // AbsoluteLayout.
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 44, 1, 271));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                    // The sticky copies sit above the top edge by the scroll threshold. On the
                    // other platform the detail header is at 64, and 64 - 208 gives the -144 used
                    // for StickyAccountDetailHeader.
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -208, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -144, 1, 117));

                    HeaderLayout.HeightRequest = 314;
                    stickyHeaderScrollY = 208;
                }
                else if (Account.AccType == AT.iFinLoan || Account.AccType == AT.KPCLoan)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 44, 1, 271));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -208, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -144, 1, 117));

                    HeaderLayout.HeightRequest = 314;
                    stickyHeaderScrollY = 208;
                }
                else if (Account.AccType == AT.CreditCard)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 44, 1, 233));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -170, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -106, 1, 79));

                    HeaderLayout.HeightRequest = 276;
                    stickyHeaderScrollY = 170;
                }
                else
                {
                    // Other Android account types only resize the background, header and sticky
                    // header. The sticky background views, HeaderLayout height and threshold keep
                    // their XAML or field defaults.
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 220));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 44, 1, 156));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                }
            }

            else
            {
                // Off Android there is no fallback branch, so other account types keep every XAML
                // bound and the default threshold of 93.
                if (Account.AccType == AT.HomeLoan || Account.AccType == AT.PersonalLoan || Account.AccType == AT.SmileCashLine2)
                {

                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, 0, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 64, 1, 271));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, 0, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -208, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -144, 1, 117));

                    HeaderLayout.HeightRequest = 334;
                    stickyHeaderScrollY = 208;
                }
                else if (Account.AccType == AT.iFinLoan || Account.AccType == AT.KPCLoan)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, 0, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 64, 1, 271));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, 0, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -208, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -144, 1, 117));

                    HeaderLayout.HeightRequest = 334;
                    stickyHeaderScrollY = 208;
                }
                else if (Account.AccType == AT.CreditCard)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, 0, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 64, 1, 233));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, 0, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -170, 1, 296));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -106, 1, 79));

                    HeaderLayout.HeightRequest = 296;
                    stickyHeaderScrollY = 170;
                }
            }
        }

        /// <summary>
        /// Call this only once Account is set. Both the scrolling header and the sticky header get
        /// a default image (true) and an account image (false).
        /// </summary>
        public void PrepareBackgroundImage()
        {
            if (backgroundImagePrepared)
                return;

            // Setting the flag before loading means repeated calls return at once, even while the
            // images are still being assigned.
            backgroundImagePrepared = true;

            BackgroundDefaultImageView.Source = AccountUtils.GetBackgroundAccountImage(Account, true);
            BackgroundImageView.Source = AccountUtils.GetBackgroundAccountImage(Account, false);
            StickyBackgroundDefaultImage.Source = AccountUtils.GetBackgroundAccountImage(Account, true);
            StickyBackgroundImage.Source = AccountUtils.GetBackgroundAccountImage(Account, false);
        }
    }
}
