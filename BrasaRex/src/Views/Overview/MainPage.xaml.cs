/*
 * Builds the app's main tabbed screen. A custom tab bar of TabBarItem views in TabBarGrid is
 * paired index-for-index with ContentView pages stacked in ContentLayout, and only the selected
 * content is visible. The constructor decides which tabs exist from PrinoMex.Current flags and
 * circuit-breaker checks. It then subscribes to MessagingCenter messages that switch tabs, refresh
 * labels, set the notification badge and route tapped push notifications to feature flows. Account
 * and insurance detail carousels are laid over the "myacc" tab and removed again by back presses,
 * re-taps or tab changes. OnAppearing runs any menu queued in PrinoMex.Current.GoToMenuAfterLogin
 * and re-notifies the visible content through OnTabBarItemAppearing.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.KSE;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.NDID;
using BrasaRex.Views.NDID.DStatement;
using BrasaRex.Views.NDID.IDP;
using BrasaRex.Views.Notification;
using BrasaRex.Views.Prime.MainPage;
using BrasaRex.Views.TransferSwift;
using BrasaRex.Views.TravelCard.CardActive;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.CancelUser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Parallel to _contents: the tab at index i shows the content at index i. Index 1 is
        /// always the "myacc" tab because the first two tabs are added unconditionally, and several
        /// methods rely on this through _contents[1] and selectedIndex == 1.
        /// </summary>
        private List<TabBarItem> _tabBarItems;
        private List<ContentView> _contents;
        /// <summary>
        /// Overlay shown over the "myacc" content by DisplayAccountDetail. It is null whenever no
        /// account detail is open, and methods test it for null to decide whether to forward
        /// appearing and disappearing calls to it.
        /// </summary>
        private AccountDetailCarouselView _accountDetailCarouselView;
        private InsuranceDetailCarouselView _insuranceDetailCarouselView;
        /// <summary>
        /// Static, so it is shared by every MainPage instance and stays set for the life of the
        /// process. Once the insurance terms page has been pushed from the "myacc" tab, it is not
        /// pushed again, even after this page is recreated.
        /// </summary>
        private static bool isTcApiCalled = false;

        /// <summary>
        /// Becomes true at the end of the first OnAppearing. Until then SetSelectedTab changes
        /// visibility but holds back OnAppearing calls on content, so the constructor's
        /// SetSelectedTab(0) does not notify content before the page is shown.
        /// </summary>
        bool appeared;
        /// <summary>
        /// Flag read and set by the push handlers for notification types "23" and "16" before they
        /// start their flow.
        /// </summary>
        bool isClickingPush = false;

        public MainPage()
        {
            InitializeComponent();

            // The page draws its own tab bar at the bottom, so the NavigationPage bar is hidden.
            NavigationPage.SetHasNavigationBar(this, false);

            // Devices whose hardware model string contains "iPhone X" or "iPhone 11" get a taller
            // tab bar: 52 plus 26 footer padding gives 78 units. The content area gets the same
            // 78-unit bottom margin, so it ends where the tab bar starts. How the Rectangle values
            // are read depends on the layout flags set on TabBarGrid in XAML.
            if (DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone X") || DeviceInfo.Current.DeviceModelHardwareString.Contains("iPhone 11"))
            {
                var paddingFooter = 26;
                AbsoluteLayout.SetLayoutBounds(TabBarGrid, new Rectangle(0, 1, 1, (52 + paddingFooter)));
                ContentLayout.Margin = new Thickness(0, 0, 0, (52 + paddingFooter));
            }

            // Items and contents are built in step so that each tab's content sits at the same
            // index. Initialize throws if the two counts differ.
            var items = new List<TabBarItem>();
            var contents = new List<ContentView>();

            // The first two tabs are added unconditionally, which fixes "overview" at index 0 and
            // "myacc" at index 1.
            items.Add(new TabBarItem
            {
                Tag = "overview",
                Text = OverviewResources.tabbar_overview,
                InactiveImage = "newtab_overview.png",
                ActiveImage = "newtab_overview_active.png"
            });
            contents.Add(new NewOverviewGridContentView());

            items.Add(new TabBarItem
            {
                Tag = "myacc",
                Text = OverviewResources.tabbar_my_accounts,
                InactiveImage = "newtab_myacc.png",
                ActiveImage = "newtab_myacc_active.png"
            });
            contents.Add(new OverviewContentView());

            // The KSE and PB conditions exclude each other, so at most one of "exclusive" or
            // "private" is added, and neither is added when both flags are true. Both use circuit
            // breaker "45": a true result makes the tab host KSE.Feature.MainPage, otherwise
            // DalviroExclusiveContentView. Together with an optional "prime" tab, the bar holds
            // four to six tabs.
            if (PrinoMex.Current.IsKSE && !PrinoMex.Current.IsPB)
            {
                if (PrinoMex.Current.isCircuitBreaker("45", this, false, "MENU"))
                {
                    items.Add(new TabBarItem
                    {
                        Tag = "exclusive",
                        Text = OverviewResources.tabbar_exclusive,
                        InactiveImage = "newtab_exclusive.png",
                        ActiveImage = "newtab_exclusive_active.png"
                    });
                    contents.Add(new KSE.Feature.MainPage());
                }
                else
                {
                    items.Add(new TabBarItem
                    {
                        Tag = "exclusive",
                        Text = OverviewResources.tabbar_exclusive,
                        InactiveImage = "newtab_exclusive.png",
                        ActiveImage = "newtab_exclusive_active.png"
                    });
                    contents.Add(new KSE.Feature.DalviroExclusiveContentView());
                }
            }

            // Same images and content choice as the KSE branch, but the tab is tagged "private"
            // and has its own label.
            if (PrinoMex.Current.IsPB && !PrinoMex.Current.IsKSE)
            {
                if (PrinoMex.Current.isCircuitBreaker("45", this, false, "MENU"))
                {
                    items.Add(new TabBarItem
                    {
                        Tag = "private",
                        Text = OverviewResources.tabbar_private,
                        InactiveImage = "newtab_exclusive.png",
                        ActiveImage = "newtab_exclusive_active.png"
                    });
                    contents.Add(new KSE.Feature.MainPage());
                }
                else
                {
                    items.Add(new TabBarItem
                    {
                        Tag = "private",
                        Text = OverviewResources.tabbar_private,
                        InactiveImage = "newtab_exclusive.png",
                        ActiveImage = "newtab_exclusive_active.png"
                    });
                    contents.Add(new KSE.Feature.DalviroExclusiveContentView());
                }
            }

            // The "prime" tab needs both the CE flag and a true result for circuit breaker "95".
            // It can appear alongside "exclusive" or "private".
            if (PrinoMex.Current.IsCE && PrinoMex.Current.isCircuitBreaker("95", this, false, "MENU"))
            {
                items.Add(new TabBarItem
                {
                    Tag = "prime",
                    Text = OverviewResources.tabbar_prime,
                    InactiveImage = "newtab_exclusive.png",
                    ActiveImage = "newtab_exclusive_active.png"
                });
                contents.Add(new PrimeMainPage());
            }
            // "noti" and "settings" always close the bar, so their indexes shift with the number
            // of optional tabs added above.
            items.Add(new TabBarItem
            {
                Tag = "noti",
                Text = OverviewResources.tabbar_notifications,
                InactiveImage = "newtab_noti.png",
                ActiveImage = "newtab_noti_active.png",
                AutomationId = "img_iconNotiOverView"
            });
            contents.Add(new NotificationContentView());

            items.Add(new TabBarItem
            {
                Tag = "settings",
                Text = OverviewResources.tabbar_more,
                InactiveImage = "newtab_settings.png",
                ActiveImage = "newtab_settings_active.png",
                AutomationId = "img_iconSettingsOverView"
            });
            contents.Add(new SettingContentView());

            // Builds the bar and the content stack from the two lists. It must run before
            // SetSelectedTab, which indexes into the lists it fills.
            Initialize(items, contents);

            // Selects the overview tab. Because appeared is still false, no content OnAppearing
            // fires here; the page's own OnAppearing does that later.
            SetSelectedTab(0);

            // Removes this page from the navigation stack once a CompletedPage sends
            // "cancel-user-done".
            MessagingCenter.Subscribe<CompletedPage>(this, "cancel-user-done", (obj) =>
            {
                Navigation.RemovePage(this);
            });

            // After the PIN change, OTP unlock or PIN unlock messages, the page returns to the
            // first tab.
            MessagingCenter.Subscribe<dynamic>(this, "change-pin-done", (obj) =>
            {
                SetSelectedTab(0);
            });

            MessagingCenter.Subscribe<dynamic>(this, "unlock-otp-done", (obj) =>
            {
                SetSelectedTab(0);
            });

            MessagingCenter.Subscribe<dynamic>(this, "unlock-pin-done", (obj) =>
            {
                SetSelectedTab(0);
            });

            // Maps a NavigationUtils.Tabs value to a tab index. Values 0 and 1 are used directly.
            // For higher values the index stays the same when any of the KSE, PB or CE flags is
            // set or PrinoMex.HasChatPage is true, and otherwise drops by one. For example, a
            // value of 3 with none of these set selects index 2. SetSelectedTab ignores indexes
            // outside the tab list.
            MessagingCenter.Subscribe<dynamic, NavigationUtils.Tabs>(this, "maintab-select", (sender, tab) =>
            {
                var index = (int)tab;

                if (index > 1)
                {
                    if (PrinoMex.Current.IsKSE || PrinoMex.Current.IsPB || PrinoMex.Current.IsCE)
                    {
                        index = (int)tab;
                    }
                    else if (PrinoMex.HasChatPage)
                    {
                        index = (int)tab;
                    }
                    else
                    {
                        index = (int)tab - 1;
                    }
                }

                SetSelectedTab(index);
            });

            // Tab labels are resource strings read at construction, so a language change re-reads
            // them. BeginInvokeOnMainThread runs the update on the UI thread.
            MessagingCenter.Subscribe<dynamic>(this, "setting-change-language", (page) =>
            {
                Device.BeginInvokeOnMainThread(UpdateUILanguage);
            });

            // A count of 0 clears the badge by setting BadgeText to null. Any other count is shown
            // as its text; for example, 5 becomes "5".
            MessagingCenter.Subscribe<dynamic, int>(this, "set-notification-badge", (page, badgeCount) =>
            {
                try
                {
                    var notiTab = GetTabBarItemByTag("noti");

                    if (badgeCount == 0)
                    {
                        notiTab.BadgeText = null;
                    }
                    else
                    {
                        notiTab.BadgeText = Convert.ToString(badgeCount);
                    }
                }
                catch (Exception ex)
                {

                }
            });

            // Handles a tapped push notification only while the connection reports a logged-in
            // user, and queues the work on the main thread. The type checks below are separate if
            // statements, not an else chain, so every matching block runs. Some checks read the
            // push argument and others the shared PushNotificationInfo.Current. Any exception that
            // escapes is passed to Helper.DebugError.
            MessagingCenter.Subscribe<dynamic, PushNotificationInfo>(this, "push-notification-tap", (page, push) =>
            {
                if (PrinoMex.Current.Connection.LoggedIn)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // Types "7" and "37" start the IDP approval flow only when
                            // PushNotificationInfo.Current carries an IDPRefNo. The reference and
                            // the flow name are set before CheckApproveIDPFlow, so they are in
                            // place when it runs.
                            if (push.NotificationType == "7" || push.NotificationType == "37")
                            {
                                if (PushNotificationInfo.Current.IDPRefNo != null)
                                {
                                    PrinoMex.Current.IDPRefNo = PushNotificationInfo.Current.IDPRefNo;
                                    NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.IDP;
                                    IDPUtils.IsFromMenu = false;
                                    IDPUtils.CheckApproveIDPFlow();
                                }
                            }
                            //pdpa statement
                            if (push.NotificationType == "39" && PushNotificationInfo.Current.IDPRefNo != null)
                            {
                                // Type "39" copies IDPRefNo into ReferenceID, switches the NDID
                                // flow to Statement and passes that ReferenceID to
                                // CheckPDPAStatement.
                                PrinoMex.Current.ReferenceID = PushNotificationInfo.Current.IDPRefNo;
                                NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.Statement;
                                IDPUtils.IsFromMenu = false;
                                DStatementUtils.CheckPDPAStatement(PrinoMex.Current.ReferenceID);
                            }
                            // Type "9" with PushGoto 39 runs the travel card activation check in a
                            // further queued main-thread step. Every exit path removes the waiting
                            // sign shown at its start.
                            if ( push.NotificationType == "9" && PushNotificationInfo.Current.PushGoto != null
                                && PushNotificationInfo.Current.PushGoto == 39)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    Page currentPage = NavigationUtils.GetCurrentPage();

                                    // Two gates must pass before accounts are read:
                                    // isCircuitBreaker("39") must return true, and the travel card
                                    // circuit breakers must not block Activate_Card. The two
                                    // checks have opposite senses: isCircuitBreaker returning
                                    // false stops the flow, while CheckCircuitBreaker returning
                                    // true stops it.
                                    FullWaitingSign.ShowWaitingSign(currentPage);

                                    //get tvc cb
                                    if (!PrinoMex.Current.isCircuitBreaker("39", currentPage, true, "MENU"))
                                    {
                                        FullWaitingSign.RemoveWaitingSign(currentPage);
                                        return;
                                    }

                                    // The TVC circuit breakers are kept on PrinoMex.Current and
                                    // fetched again only when they are missing or hold an error.
                                    if (PrinoMex.Current.TVCCircuitBreakers == null || PrinoMex.Current.TVCCircuitBreakers.IsError())
                                    {
                                        PrinoMex.Current.TVCCircuitBreakers = await PrinoMex.Current.Connection.GetTVCCircuitBreaker();
                                    }
                                    //check tvc cb
                                    if (PrinoMex.Current.Connection.CheckCircuitBreaker(PrinoMex.Current.TVCCircuitBreakers,
                                          DTO.TravelCard.TravelCardMenu.Activate_Card, currentPage, true))
                                    {
                                        FullWaitingSign.RemoveWaitingSign(currentPage);
                                        return;
                                    }


                                    //get account list
                                    var ListResponse = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false);

                                    // CardActivePage is pushed only when at least one account has
                                    // card status TRACKING. When no account matches, the list is
                                    // empty or the result is an error, the flow ends.
                                    if (ListResponse != null && ListResponse.Account != null && ListResponse.Account.Count > 0)
                                    {
                                        var cardIsTracking = ListResponse.Account.Where(accounts => accounts.CardStatus == DTO.TravelCard.CardStatus.TRACKING).FirstOrDefault();

                                        if (cardIsTracking != null)
                                            await Navigation.PushAsync(new CardActivePage());

                                        FullWaitingSign.RemoveWaitingSign(currentPage);
                                        return;
                                    }
                                    else if (ListResponse == null || ListResponse.IsError())
                                    {
                                        FullWaitingSign.RemoveWaitingSign(currentPage);
                                        return;
                                    }
                                    else
                                    {
                                        FullWaitingSign.RemoveWaitingSign(currentPage);
                                        return;
                                    }
                                });
                            }
                            // Type "23" with a DVP token copies the token onto PrinoMex.Current,
                            // so it is in place when DVPRedirectPage runs. isClickingPush is
                            // checked and set before the work is queued and reset right after
                            // queueing.
                            if (PushNotificationInfo.Current.NotificationType == "23" && PushNotificationInfo.Current.DVPToken != null)
                            {
                                if (!isClickingPush)
                                {
                                    isClickingPush = true;
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        Page currentPage = NavigationUtils.GetCurrentPage();

                                        FullWaitingSign.ShowWaitingSign(currentPage);

                                        PrinoMex.Current.DVPToken = PushNotificationInfo.Current.DVPToken;
                                        await Views.DVP.DVPUtils.DVPRedirectPage();

                                        FullWaitingSign.RemoveWaitingSign(currentPage);
                                    });
                                }
                                isClickingPush = false;
                            }

                            // Type "22" opens the notifications page.
                            if (push.NotificationType == "22")
                            {
                                NavigationUtils.GotoNotificationsPage();
                            }

                            //goto transaction history 
                            if (push.NotificationType == "16")
                            {
                                // Type "16" loads one SWIFT transfer record inside
                                // TaskUtils.SafeMutipleClickAction. Exceptions raised inside are
                                // caught by the empty catch below.
                                TaskUtils.SafeMutipleClickAction(async () =>
                                {
                                    try
                                    {
                                        if (!isClickingPush)
                                        {
                                            isClickingPush = true;
                                            Page currentPage = NavigationUtils.GetCurrentPage();

                                            string TranCode = push.TranCode;
                                            int SwiftStatus = push.SwiftStatus;
                                            // Without a TranCode, or with a SwiftStatus of 0 or
                                            // below, no request is made and no page opens.
                                            if (!TranCode.IsNullOrEmptyOrWhiteSpace() && SwiftStatus > 0)
                                            {
                                                FullWaitingSign.ShowWaitingSign(currentPage);

                                                // Fetches the transfer by TranCode and SwiftStatus.
                                                // The result decides between the detail page, the
                                                // history list page and an error dialog.
                                                var response = await PrinoMex.Current.Connection.GetTransactionHistorySwiftDetail(TranCode, SwiftStatus);

                                                // On a null or error response, error code "M0612"
                                                // shows the error dialog. Any other failure opens
                                                // the SWIFT history list page instead of the detail
                                                // page.
                                                if (response == null || response.IsError())
                                                {
                                                    if (response?.ErrorCode == "M0612")
                                                        await ErrorUtils.ShowErrorDialog(currentPage, response);
                                                    else
                                                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new SwiftHistoryListPage());
                                                }
                                                else
                                                {
                                                    // TryParse leaves CurrencyRate at 0 when
                                                    // ExchangeRate is null or not a number in the
                                                    // current culture. For example, "35.25" gives 35.25
                                                    // under a culture that uses a dot as the decimal
                                                    // separator, while "" gives 0.
                                                    decimal.TryParse(response.ExchangeRate, out decimal CurrencyRate);

                                                    // Copies the response into the entity that
                                                    // SwiftHistoryDetailPage receives. Nullable amounts
                                                    // and IDs default to 0 through ??, and the charge
                                                    // type is wrapped in a BankChargeTypeSwiftEntity
                                                    // that holds only its ID.
                                                    DTO.TransferSwift.TransferSwiftInfoEntity transferSwiftInfo = new DTO.TransferSwift.TransferSwiftInfoEntity
                                                    {
                                                        SenderAccNo = response.FrAccNo,
                                                        SenderName = response.FrAccName,
                                                        SenderEmail = response.SenderEmail,
                                                        SenderAddress = response.SenderAddress,
                                                        SenderPurpose = response.ObjectiveEN,
                                                        SenderPurposeID = response.TransferObjective ?? 0,
                                                        SenderPurposeOther = response.TransferObjectiveOther,
                                                        BeneficiaryAccNo = response.ToAccNo,
                                                        BeneficiaryName = response.ToAccName,
                                                        BeneficiaryAddress = response.BeneficiaryAddress,
                                                        BeneficiaryCity = response.BeneficiaryCity,
                                                        BeneficiaryCountry = response.BeneficiaryCountryName,
                                                        CountryCode = response.BeneficiaryCountry,
                                                        ToBankName = response.ToBankName,
                                                        ToBankCode = response.ToBankBranchCode,
                                                        IBAN = response.ToIBANCode,
                                                        ToBankAddress = response.ToBankAddress,
                                                        BankCountryCode = response.BankCountry,
                                                        ToBankCountry = response.BankCountryName,
                                                        SpecifyOtherToBankName = response.OtherBank,
                                                        CCY = response.ToCurrencyCode,
                                                        ForeignBankCharges = response.ForeignChargeFee ?? 0,
                                                        Commission = response.TransactionFee ?? 0,
                                                        CommissionInLieuOfExchange = response.CommissionCharge ?? 0,
                                                        BahtnetFee = response.BahtnetFee,
                                                        SpecialAccTransferFee = response.WithdrawFee ?? 0,
                                                        TotalAmountWithoutFeeCCY = response.AmountByCurrency ?? 0,
                                                        TotalAmountWithoutFee = response.Amount ?? 0,
                                                        TotalAmount = response.NetAmount ?? 0,
                                                        TotalTransactionFee = response.TransferFee ?? 0,
                                                        Rate = CurrencyRate,
                                                        TransferRefNo = response.TranCode,
                                                        TransactionDateTime = response.TranDateTime,
                                                        TransferMemo = response.Memo,
                                                        ChannelDisplay = response.Channel.ToString(),
                                                        Status = response.Status,
                                                        BankChargeType = new DTO.TransferSwift.BankChargeTypeSwiftEntity { ID = response.ChargeType }
                                                    };

                                                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new SwiftHistoryDetailPage(transferSwiftInfo));
                                                }
                                                // The waiting sign is removed after both the error
                                                // and success paths, once the awaited page push or
                                                // dialog has returned.
                                                FullWaitingSign.RemoveWaitingSign(currentPage);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                });
                                isClickingPush = false;
                            }

                            //digital lending
                            if (push.NotificationType == "6")
                            {
                                // Type "6" only records which menu OnAppearing should run; it
                                // opens nothing itself. A flow equal to "esign", "esign-iconfirm"
                                // or "esign-app-status" (ignoring case), or containing "esign"
                                // (case-sensitive), selects "41" for "esign-app-status". For the
                                // other esign flows it selects "41" or "48" depending on whether
                                // IFinModel's EsigFlow is ExistingCustomer. Any other flow selects
                                // "8". For example, "ESIGN-IConfirm" matches the case-insensitive
                                // check, and "loan" gives "8".
                                string appFlow = Helper.ObjToStr(PushNotificationInfo.Current?.DglAppFlow);

                                if ("esign".Equals(appFlow, StringComparison.OrdinalIgnoreCase)
                                || "esign-iconfirm".Equals(appFlow, StringComparison.OrdinalIgnoreCase)
                                || "esign-app-status".Equals(appFlow, StringComparison.OrdinalIgnoreCase)
                                || appFlow.Contains("esign")
                                )
                                {
                                    if ("esign-app-status".Equals(appFlow, StringComparison.OrdinalIgnoreCase))
                                    {
                                        PrinoMex.Current.GoToMenuAfterLogin = "41";
                                    }
                                    else
                                    {
                                        PrinoMex.Current.GoToMenuAfterLogin = IFinModel.Instance.EsigFlow == ESignatureFlow.ExistingCustomer ? "41" : "48";
                                    }
                                }
                                else
                                {
                                    PrinoMex.Current.GoToMenuAfterLogin = "8";
                                }
                            }

                            // Types "4" and "5" act on PushGoto: 1 opens the notifications page
                            // and 2 pushes the detail page for NotificationID. A null or 0
                            // PushGoto does nothing. Both actions clear IsNewOverviewGridPage
                            // first.
                            if (PushNotificationInfo.Current.NotificationType == "4" || PushNotificationInfo.Current.NotificationType == "5")
                            {
                                int? Pushgoto = PushNotificationInfo.Current.PushGoto;
                                if (Pushgoto.GetValueOrDefault(0) != 0)
                                {
                                    int? goto_ = PushNotificationInfo.Current.PushGoto;
                                    if (goto_.GetValueOrDefault(0) == 1)
                                    {
                                        PrinoMex.Current.IsNewOverviewGridPage = false;
                                        NavigationUtils.GotoNotificationsPage();
                                    }

                                    int? goto1_ = PushNotificationInfo.Current.PushGoto;
                                    if (goto1_.GetValueOrDefault(0) == 2)
                                    {
                                        PrinoMex.Current.IsNewOverviewGridPage = false;
                                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new BrasaRex.Views.Notification.NotificationDetailPage(PushNotificationInfo.Current.NotificationID, true));
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(this, ex);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Rebuilds the bar from scratch. Existing bar children are cleared and each item gets an
        /// equal star-width column. Item k lands in column k because, after the clear,
        /// Children.Count equals the number of items already added. All items share one
        /// TapGestureRecognizer. Every content starts hidden and fills ContentLayout at
        /// proportional size 1×1 until SetSelectedTab shows one.
        /// </summary>
        private void Initialize(List<TabBarItem> items, List<ContentView> contents)
        {
            _tabBarItems = new List<TabBarItem>();
            _contents = new List<ContentView>();

            // Mismatched counts throw before any view is changed, which keeps tab indexes and
            // content indexes aligned.
            if (items.Count != contents.Count)
            {
                throw new ArgumentException("items and contents size must be equal");
            }

            TabBarGrid.Children.Clear();

            ColumnDefinitionCollection columnDefinitions = new ColumnDefinitionCollection();

            foreach (var item in items)
            {
                columnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                _tabBarItems.Add(item);
            }

            TabBarGrid.ColumnDefinitions = columnDefinitions;

            TapGestureRecognizer itemTapGesture = new TapGestureRecognizer();
            itemTapGesture.Tapped += TabBarItem_Tapped;

            foreach (var item in items)
            {
                TabBarGrid.Children.Add(item, TabBarGrid.Children.Count, 0);
                item.GestureRecognizers.Add(itemTapGesture);
            }

            foreach (var content in contents)
            {
                _contents.Add(content);
                content.IsVisible = false;
                ContentLayout.Children.Add(content, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            }
        }

        /// <summary>
        /// Taps arrive from the shared recognizer with the tapped TabBarItem as the sender. A tap
        /// on the "noti" tab also posts a PushNotification/ClickPushNotificationTab event with the
        /// value "Y".
        /// </summary>
        private void TabBarItem_Tapped(object sender, EventArgs e)
        {
            if (sender is TabBarItem tabBarItem)
            {
                SetSelectedTab(tabBarItem);

                if(tabBarItem.Tag.Equals("noti"))
                {
                    PrinoMex.Current.PostEvent("PushNotification", "ClickPushNotificationTab", "Y");
                }
            }
        }

        /// <summary>
        /// Returns the first tab with IsActive set, or null when no tab is active.
        /// </summary>
        private TabBarItem GetSelectedTab()
        {
            for (int i = 0; i < _tabBarItems.Count; i++)
            {
                var item = _tabBarItems[i];
                if (item.IsActive)
                {
                    return item;
                }
            }
            return null;
        }

        public string GetSelectedTabTag()
        {
            TabBarItem selectedTab = GetSelectedTab();
            if (selectedTab != null)
            {
                return selectedTab.Tag;
            }
            return null;
        }

        /// <summary>
        /// Indexes that are negative or not below the tab count are ignored instead of throwing, so
        /// callers such as the "maintab-select" handler can pass computed indexes without checking
        /// them.
        /// </summary>
        public void SetSelectedTab(int tabIndex)
        {
            if (tabIndex < 0)
            {
                return;
            }

            if (tabIndex >= _tabBarItems.Count)
            {
                return;
            }

            TabBarItem selectedItem = _tabBarItems[tabIndex];
            SetSelectedTab(selectedItem);
        }

        /// <summary>
        /// Unknown tags are ignored.
        /// </summary>
        public void SetSelectedTab(string tag)
        {
            TabBarItem tabBarItem = GetTabBarItemByTag(tag);
            if (tabBarItem != null)
            {
                SetSelectedTab(tabBarItem);
            }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive tag. It returns null when no tab has that tag,
        /// for example "prime" when that tab was not added.
        /// </summary>
        private TabBarItem GetTabBarItemByTag(string tag)
        {
            foreach (TabBarItem item in _tabBarItems)
            {
                if (item.Tag == tag)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Core tab switch, shared by the index, tag and tap entry points. The order matters: the
        /// detail carousel is paused or resumed first, then the IsActive flags are set, then
        /// content visibility. nowAppeared ensures at most one OnAppearing per switch, so once the
        /// carousel has been resumed the newly visible content is not also notified. The method is
        /// async void, so callers do not wait for the terms page push.
        /// </summary>
        private async void SetSelectedTab(TabBarItem selectedItem)
        {
            // IndexOf gives -1 for an item not in this page's list, and then nothing changes.
            int selectedIndex = _tabBarItems.IndexOf(selectedItem);

            if (selectedIndex < 0)
            {
                return;
            }

            bool nowAppeared = false;

            // Leaving "myacc" pauses the account detail carousel but leaves it in ContentLayout;
            // only its visibility is turned off further down.
            if (selectedItem.Tag != "myacc")
            {
                if (_accountDetailCarouselView != null)
                    _accountDetailCarouselView.OnDisappearing();
            }

            if (selectedItem.Tag == "myacc")
            {
                // The first "myacc" selection while CheckTermInsuranceInfo is "Yes" pushes the
                // insurance terms page and returns, so the tab does not change. isTcApiCalled is
                // set before the push, so later selections take the normal path. If the push
                // throws, execution continues into the tab switch below.
                if (!isTcApiCalled && "Yes".Equals(PrinoMex.Current.CheckTermInsuranceInfo))
                {
                    try
                    {
                        isTcApiCalled = true;
                        var tcCallback = new Insurance.InsuranceTermandConCallback();
                        var tcpage = new Insurance.TermandConditionsNotShowAgainPage(DTO.SubTypeTermandConditions.Insurance, tcCallback, true, null, null, Insurance.TermandConditionsNotShowAgainPage.NavigationBarMode.Close);
                        await NavigationUtils.PushPageWithoutTabBar(this, tcpage);
                        return;
                    }
                    catch (Exception e) { }
                }
                else
                {
                    // Selecting "myacc" while it is already active closes any open account or
                    // insurance detail and returns to the list. RemoveAccountDetail nulls the
                    // carousel field, so the resume step just after is skipped in that case.
                    if (selectedItem.IsActive)
                    {
                        RemoveAccountDetail();
                        RemoveInsuranceDetail();
                    }

                    // A carousel that is still open takes the appearing call instead of the
                    // "myacc" content, and only once the page has appeared.
                    if (_accountDetailCarouselView != null)
                    {
                        if (appeared)
                        {
                            _accountDetailCarouselView.OnAppearing();
                        }
                        nowAppeared = true;
                    }
                }
            }

            // Records the tab that was active before the change, or -1 if none. This keeps content
            // that was already visible from being told to appear again when its tab is reselected.
            int prevSelectedIndex = -1;

            for (int i = 0; i < _tabBarItems.Count; i++)
            {
                var item = _tabBarItems[i];
                if (item.IsActive)
                {
                    prevSelectedIndex = i;
                }

                var active = item == selectedItem;
                item.IsActive = active;
            }

            for (int i = 0; i < _contents.Count; i++)
            {
                ContentView content = _contents[i];

                var visible = selectedIndex == i;
                content.IsVisible = visible;

                // Example: moving from index 0 to index 3 after the page has appeared calls
                // OnAppearing on content 3. Reselecting index 3 does not, because
                // prevSelectedIndex equals 3. Before the page first appears, the call is skipped
                // but nowAppeared is still set.
                if (!nowAppeared && visible && prevSelectedIndex != i && content is OnTabBarItemAppearing)
                {
                    if (appeared)
                    {
                        ((OnTabBarItemAppearing)content).OnAppearing();
                    }
                    nowAppeared = true;
                }
            }

            // The detail overlays are visible only while index 1, the "myacc" tab, is selected.
            // They stay in ContentLayout while hidden.
            if (_accountDetailCarouselView != null)
            {
                _accountDetailCarouselView.IsVisible = selectedIndex == 1;
            }

            if (_insuranceDetailCarouselView != null)
            {
                _insuranceDetailCarouselView.IsVisible = selectedIndex == 1;
            }
        }

        /// <summary>
        /// Replaces any open account detail with a new carousel for the given accounts, starting at
        /// selectedAccount. It marks "myacc" active directly rather than through SetSelectedTab, so
        /// content visibility is not changed here. MutualFundOverview.MainWay is cleared first.
        /// </summary>
        public void DisplayAccountDetail(List<DTO.AccountEntity> accounts, DTO.AccountEntity selectedAccount)
        {
            RemoveAccountDetail();

            MutualFundOverview.MainWay = false;

            _accountDetailCarouselView = new AccountDetailCarouselView(accounts, selectedAccount);

            // With animations on, the carousel starts one page width to the right and slides into
            // place over 150 ms; the animation is not awaited. The third Add argument, 0, is
            // AbsoluteLayoutFlags.None, so the bounds are absolute and one unit larger than
            // ContentLayout's current size. On iOS the view also ends shifted by -1, -1 in both
            // paths. Only the non-animated Android path uses proportional full size.
            if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
            {
                _accountDetailCarouselView.TranslationX = this.Width;
                ContentLayout.Children.Add(_accountDetailCarouselView, new Rectangle(0, 0, ContentLayout.Width + 1, ContentLayout.Height + 1), 0);
                if (Device.RuntimePlatform == Device.iOS)
                {
                    _accountDetailCarouselView.TranslateTo(-1, -1, 150, Easing.SinIn);
                }
                else
                {
                    _accountDetailCarouselView.TranslateTo(0, 0, 150, Easing.SinIn);
                }
            }
            else
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    ContentLayout.Children.Add(_accountDetailCarouselView, new Rectangle(0, 0, ContentLayout.Width + 1, ContentLayout.Height + 1), 0);
                    _accountDetailCarouselView.TranslationX = -1;
                    _accountDetailCarouselView.TranslationY = -1;
                }
                else
                {
                    ContentLayout.Children.Add(_accountDetailCarouselView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                }
            }

            // Resumes the new carousel at once, whether or not the page has appeared.
            _accountDetailCarouselView.OnAppearing();

            for (int i = 0; i < _tabBarItems.Count; i++)
            {
                // Every tab except "myacc" is deactivated, so the bar shows "myacc" as selected
                // while the detail is open.
                var item = _tabBarItems[i];
                item.IsActive = item.Tag == "myacc";
            }
        }

        /// <summary>
        /// Same pattern for insurance. Any open insurance detail is removed, then creation, layout
        /// and tab activation are queued on the main thread, so the carousel field can still be
        /// null when this method returns. The carousel receives a new, empty PolicyDetailEntity.
        /// Layout uses proportional full size on every platform, with the same 150 ms slide-in when
        /// animations are on.
        /// </summary>
        public async void DisplayInsuranceDetail(List<DTO.InsuranceEntity> insuranceList, DTO.InsuranceEntity selectedInsurance)
        {
            RemoveInsuranceDetail();

            DTO.PolicyDetailEntity policyDetail = new DTO.PolicyDetailEntity();

            Device.BeginInvokeOnMainThread(() =>
            {
                _insuranceDetailCarouselView = new InsuranceDetailCarouselView(insuranceList, selectedInsurance, policyDetail);

                if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                {
                    _insuranceDetailCarouselView.TranslationX = this.Width;
                    ContentLayout.Children.Add(_insuranceDetailCarouselView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                    _insuranceDetailCarouselView.TranslateTo(0, 0, 150, Easing.SinIn);
                }
                else
                {
                    ContentLayout.Children.Add(_insuranceDetailCarouselView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                }

                _insuranceDetailCarouselView.OnAppearing();

                for (int i = 0; i < _tabBarItems.Count; i++)
                {
                    var item = _tabBarItems[i];
                    item.IsActive = item.Tag == "myacc";
                }
            });
        }

        /// <summary>
        /// Loads mutual fund portfolio data and opens MutualFundNewMyPortfolio. Task.Run only
        /// queues the work, which then runs on the main thread behind a waiting sign. The requests
        /// run in sequence: accounts of type 7, wealth customer data, recommended subscriptions
        /// (only when that data has an Investor), and landing graph data. Last come the unit-holder
        /// graph and fund list for selectedAccount, or for the first returned account when
        /// selectedAccount is null.
        /// </summary>
        public void DisplayMutualFundNewMyPortfolio(DTO.AccountEntity selectedAccount)
        {
            try
            {
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Page currentPage = NavigationUtils.GetCurrentPage();

                        FullWaitingSign.ShowWaitingSign(currentPage);

                        DTO.GraphEntity graph = new DTO.GraphEntity();
                        DTO.GraphEntity graphAllUnit = new DTO.GraphEntity();
                        DTO.RoboCustomerEntity graphRecommend = new DTO.RoboCustomerEntity();
                        DTO.MutualFundCutomerList mfList = new DTO.MutualFundCutomerList();
                        DTO.RoboFundList mfListRecommend = new DTO.RoboFundList();

                        DTO.AccountList response = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(7, true);

                        graphRecommend = await PrinoMex.Current.Connection.GetCustomerDataNewWealth();

                        if (graphRecommend != null && graphRecommend.Investor != null)
                        {
                            mfListRecommend = await PrinoMex.Current.Connection.GetRecommendSubscriptionNewWealth();
                        }

                        graphAllUnit = await PrinoMex.Current.Connection.GetGraphLandingDataMain();

                        // The per-account graph and fund list are requested only when at least one
                        // account came back; otherwise they stay as the empty entities created
                        // above.
                        if (response != null && response.Account != null && response.Account?.Count > 0)
                        {
                            if (selectedAccount != null)
                            {
                                graph = await PrinoMex.Current.Connection.GetGraphByUnitHolder(selectedAccount.AccNo);
                                mfList = await PrinoMex.Current.Connection.ListFundCustomerByAccNo(selectedAccount.AccNo);
                            }
                            else
                            {
                                graph = await PrinoMex.Current.Connection.GetGraphByUnitHolder(response.Account[0].AccNo);
                                mfList = await PrinoMex.Current.Connection.ListFundCustomerByAccNo(response.Account[0].AccNo);
                            }
                        }

                        // The waiting sign is removed before the outcome is chosen. An error
                        // response shows an error dialog on the application's main page, and a
                        // null response or no accounts shows the account alert. Otherwise the
                        // portfolio page opens when the pie graph holds no error, or the graph's
                        // error message is shown.
                        FullWaitingSign.RemoveWaitingSign(currentPage);

                        if (response != null && response.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, response);
                            });
                        }
                        else if (((response != null && response.Account != null && response.Account.Count == 0) || (response == null || response.Account == null)))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await currentPage.DisplayAlert(MutualFundResources.title_alert_account, MutualFundResources.title_alert_account_detail, StringResources.button_ok);
                            });
                        }
                        else if (!graph.PieGraph.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(currentPage, new MutualFundNewMyPortfolio(graphAllUnit, graph, graphRecommend, mfList, mfListRecommend, response, selectedAccount));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await currentPage.DisplayAlert(MutualFundResources.title_alert_account, graph.PieGraph.ErrorMessage, StringResources.button_ok);
                            });
                        }
                    });
                });
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Closes the account detail carousel, brings back the "myacc" list content and calls its
        /// OnAppearing. It does nothing when no carousel is open. With animations on, the field is
        /// nulled at once, so other code treats the detail as closed while the view slides right
        /// over 150 ms; the view is removed from ContentLayout when the slide ends.
        /// </summary>
        public void RemoveAccountDetail()
        {
            if (_accountDetailCarouselView != null)
            {
                _accountDetailCarouselView.OnDisappearing();

                if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                {
                    AccountDetailCarouselView tmp = _accountDetailCarouselView;
                    _accountDetailCarouselView = null;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await tmp.TranslateTo(Width * 1, 0, 150, Easing.SinIn);
                        ContentLayout.Children.Remove(tmp);
                    });
                }
                else
                {
                    ContentLayout.Children.Remove(_accountDetailCarouselView);
                    _accountDetailCarouselView = null;
                }

                ContentView content = _contents[1];
                content.IsVisible = true;

                if (content is OnTabBarItemAppearing)
                {
                    ((OnTabBarItemAppearing)content).OnAppearing();
                }
            }
        }

        /// <summary>
        /// Same close sequence for the insurance carousel, except that the carousel gets no
        /// OnDisappearing call. When the static KSE.InsuranceDetailPage.isksePage flag is true, it
        /// then pushes a KSE insurance detail page built from PortfolioPage.accountRowBack. The
        /// flag is cleared once that push completes.
        /// </summary>
        public async void RemoveInsuranceDetail()
        {
            if (_insuranceDetailCarouselView != null)
            {
                if (DependencyService.Get<Services.IAnimationService>().IsAnimationEnabled())
                {
                    InsuranceDetailCarouselView tmp = _insuranceDetailCarouselView;
                    _insuranceDetailCarouselView = null;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await tmp.TranslateTo(Width * 1, 0, 150, Easing.SinIn);
                        ContentLayout.Children.Remove(tmp);
                    });
                }
                else
                {
                    ContentLayout.Children.Remove(_insuranceDetailCarouselView);
                    _insuranceDetailCarouselView = null;
                }        

                ContentView content = _contents[1];
                content.IsVisible = true;

                if (content is OnTabBarItemAppearing)
                {
                    ((OnTabBarItemAppearing)content).OnAppearing();
                }

                if (BrasaRex.Views.KSE.InsuranceDetailPage.isksePage == true)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new KSE.InsuranceDetailPage(PortfolioPage.accountRowBack.AccountType, PortfolioPage.accountRowBack.InsuranceSubGroup));
                    BrasaRex.Views.KSE.InsuranceDetailPage.isksePage = false;
                }
            }
        }

        /// <summary>
        /// Reassigns each tab's label from the resources by tag; tabs with any other tag keep their
        /// text.
        /// </summary>
        private void UpdateUILanguage()
        {
            foreach (TabBarItem barItem in _tabBarItems)
            {
                switch (barItem.Tag)
                {
                    case "overview":
                        barItem.Text = OverviewResources.tabbar_overview;
                        break;
                    case "myacc":
                        barItem.Text = OverviewResources.tabbar_my_accounts;
                        break;
                    case "exclusive":
                        barItem.Text = OverviewResources.tabbar_exclusive;
                        break;
                    case "private":
                        barItem.Text = OverviewResources.tabbar_private;
                        break;
                    case "prime":
                        barItem.Text = OverviewResources.tabbar_prime;
                        break;
                    case "noti":
                        barItem.Text = OverviewResources.tabbar_notifications;
                        break;
                    case "settings":
                        barItem.Text = OverviewResources.tabbar_more;
                        break;
                }
            }
        }

        /// <summary>
        /// Runs on every appearance. It first derives a pending menu from a type "6" push, by the
        /// same rule as the push handler, when no menu is pending and push info exists. It then
        /// runs and clears that pending menu, and finally re-notifies the active tab's carousel or
        /// content. appeared is set last, so from then on SetSelectedTab also notifies content.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Helper.IsNoValue decides whether a menu is already pending; a pending menu is not
            // overwritten here.
            if (Helper.IsNoValue(PrinoMex.Current.GoToMenuAfterLogin)
                && PushNotificationInfo.Current != null
                )
            {
                if (PushNotificationInfo.Current?.NotificationType == "6")
                {
                    string appFlow = Helper.ObjToStr(PushNotificationInfo.Current?.DglAppFlow);

                    if ("esign".Equals(appFlow, StringComparison.OrdinalIgnoreCase)
                    || "esign-iconfirm".Equals(appFlow, StringComparison.OrdinalIgnoreCase)
                    || "esign-app-status".Equals(appFlow, StringComparison.OrdinalIgnoreCase)
                    || appFlow.Contains("esign")
                    )
                    {
                        if ("esign-app-status".Equals(appFlow, StringComparison.OrdinalIgnoreCase))
                        {
                            PrinoMex.Current.GoToMenuAfterLogin = "41";
                        }
                        else
                        {
                            PrinoMex.Current.GoToMenuAfterLogin = IFinModel.Instance.EsigFlow == ESignatureFlow.ExistingCustomer ? "41" : "48";
                        }
                    }
                    else
                    {
                        PrinoMex.Current.GoToMenuAfterLogin = "8";
                    }
                }
            }

            // "41" and "48" go through ContentUtils.DoSyrorelAction in a queued main-thread step
            // and are cleared only after it completes. Any other value goes to
            // MenuUtils.ExecuteMenu and is cleared at once. Clearing keeps the same menu from
            // running again on the next appearance.
            if (PrinoMex.Current.GoToMenuAfterLogin != null)
            {
                if (PrinoMex.Current.GoToMenuAfterLogin == "41" || PrinoMex.Current.GoToMenuAfterLogin == "48")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            // For "48", PushNotificationInfo.Current is dropped when it carries a
                            // DglAppFlow, so the type "6" check above cannot queue the menu again
                            // on a later appearance.
                            if (PrinoMex.Current.GoToMenuAfterLogin == "48")
                            {
                                if (!Helper.IsNoValue(PushNotificationInfo.Current?.DglAppFlow))
                                {
                                    PushNotificationInfo.Current = null;
                                }
                            }

                            await ContentUtils.DoSyrorelAction(this, PrinoMex.Current.GoToMenuAfterLogin, "");
                            PrinoMex.Current.GoToMenuAfterLogin = null;
                        }
                        catch (Exception e)
                        {
                            Helper.DebugError(this, e);
                        }
                    });
                }
                else
                {
                    MenuUtils.ExecuteMenu(this, PrinoMex.Current.GoToMenuAfterLogin, default);
                    PrinoMex.Current.GoToMenuAfterLogin = null;
                }
            }

            // If the active tab is "myacc" with a carousel open, the carousel is resumed instead
            // of the list content. Otherwise the active tab's content gets OnAppearing if it
            // implements OnTabBarItemAppearing. Unlike SetSelectedTab, there is no previous-index
            // check here.
            bool nowAppeared = false;

            int selectedIndex = -1;
            TabBarItem selectedItem = null;

            // If more than one tab were active, the last one found would win, because the loop
            // keeps overwriting.
            for (int i = 0; i < _tabBarItems.Count; i++)
            {
                TabBarItem tabBarItem = _tabBarItems[i];
                if (tabBarItem.IsActive)
                {
                    selectedIndex = i;
                    selectedItem = tabBarItem;
                }
            }

            if (selectedItem != null && selectedItem.Tag == "myacc" && _accountDetailCarouselView != null)
            {
                _accountDetailCarouselView.OnAppearing();
                nowAppeared = true;
            }

            for (int i = 0; i < _contents.Count; i++)
            {
                ContentView content = _contents[i];

                var visible = selectedIndex == i;
                if (!nowAppeared && visible && content is OnTabBarItemAppearing)
                {
                    ((OnTabBarItemAppearing)content).OnAppearing();
                    nowAppeared = true;
                }
            }

            appeared = true;
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the back press was handled, so the hardware back
        /// button never pops this page. On the "myacc" tab it closes any open account or insurance
        /// detail.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (GetSelectedTab()?.Tag == "myacc")
            {
                RemoveAccountDetail();
                RemoveInsuranceDetail();
            }

            return true;
        }

        /// <summary>
        /// Pauses the account detail carousel when the page leaves while that carousel is showing
        /// on "myacc"; OnAppearing resumes it.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (GetSelectedTab()?.Tag == "myacc" && _accountDetailCarouselView != null)
            {
                _accountDetailCarouselView.OnDisappearing();
            }
        }

        /// <summary>
        /// Implemented by tab contents that need a call when they become visible. SetSelectedTab,
        /// OnAppearing, RemoveAccountDetail and RemoveInsuranceDetail test content against it and
        /// call OnAppearing.
        /// </summary>
        public interface OnTabBarItemAppearing
        {
            void OnAppearing();
        }
    }
}
