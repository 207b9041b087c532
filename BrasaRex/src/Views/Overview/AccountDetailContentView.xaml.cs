/*
 * Sets up the detail page for one account shown in a carousel. The constructor stores the
 * carousel, the account and an optional main account, and sets a six-month date filter ending now.
 * It then builds the XAML, hides the navigation bar, and repositions the header, background and
 * sticky-header layers for the platform and the account type, setting `stickyHeaderScrollY` to
 * match. `PrepareBackgroundImage` fills the four background image layers from the account and does
 * so only on its first call.
 */
using Newtonsoft.Json;
using BrasaRex.Assets;
using BrasaRex.Assets.Resources;
using BrasaRex.DTO;
using BrasaRex.Custom;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.Utils.Databases;
using BrasaRex.Views.Carousel;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using BrasaRex.Views.MBO.MB2109;
using BrasaRex.Models;

namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountDetailContentView : ContentView
    {
        AccountDetailCarouselView _carouselView;

        public AccountEntity Account { get; set; }
        public AccountEntity MainAccount { get; set; }
        public ResultEntity SuitExpire = new ResultEntity();
        public MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();
        private Decimal? SumMarketValue { get; set; }
        private Decimal? SumRealizePL { get; set; }

        /// <summary>
        /// Stays 93 unless the constructor picks a loan layout (208) or a credit card layout (170);
        /// each of those equals the upward shift of that layout's sticky background.
        /// </summary>
        private double stickyHeaderScrollY = 93;
        bool _initialized;
        bool _onselectedInitial;
        int _pageIndex = 0;
        /// <summary>
        /// Paging starts at page 0 with 20 items per page, and `_hasMorePage` starts true.
        /// </summary>
        int _pageSize = 20;
        bool _hasMorePage = true;
        bool _isSecuritiesLoaded = false;
        bool _isBelnerioLoaded = false;
        int usingRequestStatementButton = 0;
        /// <summary>
        /// Read once from `PrinoMex.Current` when the view is created, because field initializers
        /// run before the constructor body.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        DateFilterModel DateFilter;
        private string apiFactoryStatementRefID;
        /// <summary>
        /// Created on first read and then returned unchanged, so every read on one view instance
        /// gets the same GUID string.
        /// </summary>
        public  string ApiFactoryStatementRefID
        {
            get
            {
                if(string.IsNullOrWhiteSpace(apiFactoryStatementRefID))
                {
                    apiFactoryStatementRefID = Guid.NewGuid().ToString();
                }
                return apiFactoryStatementRefID;
            }
        }

        bool _historyLoaded;
        bool _loadMF;
        bool _statementLoading;
        int _lastYYYYMM;
        bool _isRowClicked;

        Label _noData;

        public AccountDetailContentView(AccountDetailCarouselView carouselView, AccountEntity account, AccountEntity mainAccount = null)
        {
            _carouselView = carouselView;


            Account = account;
            MainAccount = mainAccount;

            // Both bounds come from the same local `now`, so `StartDate` is exactly `Months` (6)
            // months before `EndDate`.
            var now = DateTime.Now;
            var months = 6;
            DateFilter = new DateFilterModel()
            {
                Months = months,
                StartDate = now.AddMonths(-months),
                EndDate = now
            };

            // Must run before the layout code below, because the named XAML elements are assigned
            // here; `Account` must also be set first, since its `AccType` picks the layout branch.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // On Android every layer sits 20 higher than on other platforms (y -20 instead of 0,
            // header at 44 instead of 64), and `HeaderLayout` is 20 shorter (314 instead of 334,
            // 276 instead of 296).
            if (Device.RuntimePlatform == "Android")
            {
                // Tallest layout: a 334-high background and a 271-high header. The sticky header
                // copy is shifted up by 208, the same value as `stickyHeaderScrollY`; for example
                // 64 - 208 = -144 gives the sticky detail header's y.
                if (Account.AccType == AccountType.HomeLoan || Account.AccType == AccountType.PersonalLoan || Account.AccType == AccountType.SmileCashLine2)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 44, 1, 271));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -208, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -144, 1, 117));

                    HeaderLayout.HeightRequest = 314;
                    stickyHeaderScrollY = 208;
                }
                else if (Account.AccType == AccountType.iFinLoan || Account.AccType == AccountType.KPCLoan)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 44, 1, 271));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -208, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -144, 1, 117));

                    HeaderLayout.HeightRequest = 314;
                    stickyHeaderScrollY = 208;
                }
                else if (Account.AccType == AccountType.CreditCard)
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
                    // Other account types on Android move only three layers. `HeaderLayout` and
                    // the sticky background layers keep their XAML values, and
                    // `stickyHeaderScrollY` stays 93.
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, -20, 1, 220));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 44, 1, 156));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, -20, 1, 127));
                }
            }
            else
            {
                // Outside Android there is no branch for other account types, so their layers keep
                // the bounds set in XAML.
                if (Account.AccType == AccountType.HomeLoan || Account.AccType == AccountType.PersonalLoan || Account.AccType == AccountType.SmileCashLine2)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, 0, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 64, 1, 271));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, 0, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -208, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -144, 1, 117));

                    HeaderLayout.HeightRequest = 334;
                    stickyHeaderScrollY = 208;
                }
                else if (Account.AccType == AccountType.iFinLoan || Account.AccType == AccountType.KPCLoan)
                {
                    AbsoluteLayout.SetLayoutBounds(BackgroundView, new Rectangle(0, 0, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(AccountDetailHeader, new Rectangle(0, 64, 1, 271));
                    AbsoluteLayout.SetLayoutBounds(StickyHeader, new Rectangle(0, 0, 1, 127));
                    AbsoluteLayout.SetLayoutBounds(StickyBackgroundView, new Rectangle(0, -208, 1, 334));
                    AbsoluteLayout.SetLayoutBounds(StickyAccountDetailHeader, new Rectangle(0, -144, 1, 117));

                    HeaderLayout.HeightRequest = 334;
                    stickyHeaderScrollY = 208;
                }
                else if(Account.AccType == AccountType.CreditCard)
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
        /// The flag is set before any image is loaded, so repeated calls do nothing. `true` is
        /// passed for the two default layers and `false` for the two plain layers, once for the
        /// main header and once for its sticky copy.
        /// </summary>
        public void PrepareBackgroundImage()
        {
            if (backgroundImagePrepared)
            {
                return;
            }

            backgroundImagePrepared = true;

            BackgroundDefaultImageView.Source = BrasaRex.Services.AccountUtils.GetBackgroundAccountImage(Account, true);
            BackgroundImageView.Source = BrasaRex.Services.AccountUtils.GetBackgroundAccountImage(Account, false);
            StickyBackgroundDefaultImage.Source = BrasaRex.Services.AccountUtils.GetBackgroundAccountImage(Account, true);
            StickyBackgroundImage.Source = BrasaRex.Services.AccountUtils.GetBackgroundAccountImage(Account, false);
        }

        /// <summary>
        /// Starts false, and only `PrepareBackgroundImage` sets it to true.
        /// </summary>
        bool backgroundImagePrepared;
    }
}
