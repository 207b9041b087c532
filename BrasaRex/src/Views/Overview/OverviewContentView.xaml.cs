/*
 * Code-behind for the overview tab: it builds a scrolling list of account group cards, an optional
 * KSE portfolio frame, an insurance card and a PromptPay (AnyID) registration frame, all inside
 * one StackLayout. The constructor creates that layout and subscribes to messages that trigger a
 * reload. OnAppearing wraps the layout in a scroll view the first time and starts RefreshAccounts
 * on a background thread. RefreshAccounts fetches data and queues main-thread steps that remove
 * the old cards, keeping their collapsed state in groupCollapses, and add new ones. The
 * registration frame's events drive the terms page and the register, confirm and OTP calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;

using BrasaRex.Views.RegisterPromptPay;
using BrasaRex.Views.KSE;

namespace BrasaRex.Views.Overview
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverviewContentView : ContentView, MainPage.OnTabBarItemAppearing
    {
        /// <summary>
        /// Set once OnAppearing has built the header, spinners and scroll view; until then
        /// language-change messages are ignored, because the widgets they would update do not exist
        /// yet.
        /// </summary>
        private bool _initialized;
        private const bool swipableAccountDetail = true;
        private StackLayout mainStackLayout;
        private ActivityIndicator activityIndicator;
        private ActivityIndicator activityInsuranceIndicator;

        /// <summary>
        /// Becomes true once the AnyID popup check returns without error. After that, refreshes
        /// skip RequestAnyId and do not add another registration frame.
        /// </summary>
        private bool _isRegisterPromptpayLoaded = false;
        /// <summary>
        /// Set by the registration frame's handlers so that the next OnAppearing, when the user
        /// returns from the terms page, skips the automatic refresh. OnAppearing clears it after
        /// checking.
        /// </summary>
        private bool _isBackFromPopupPromptPay = false;
        /// <summary>
        /// The terms row that raised WebNavigating, kept so TermPage_Disappearing can update it
        /// when the terms page closes.
        /// </summary>
        private TermAgreementRow termrow;
        ResultEntity AnyIdPopupresult;
        AnyIdPopupResult AllAnyIdPopupResult;
        /// <summary>
        /// Terms version read from the terms page when it closes, then passed to PreRegistAnyID on
        /// confirm.
        /// </summary>
        private string _registerAnyIdtcVersion;
        /// <summary>
        /// Its token is passed to every RefreshAccounts call. OnAppearing replaces it each time, so
        /// later refreshes use the new token.
        /// </summary>
        CancellationTokenSource cancelSource;
        /// <summary>
        /// Account list from the last successful refresh, with Account reordered to match the card
        /// order. AccountSelected hands it to the detail page.
        /// </summary>
        private AccountList _accountList;
        /// <summary>
        /// Insurance list from the last refresh, reordered to card order. It is used for detail
        /// navigation and to show cards early on the next refresh.
        /// </summary>
        private InsuranceListEntity _insuranceList;
        private Label welcomeLabel;
        /// <summary>
        /// Pairs the AnyID popup check with the AnyID account list, which is only fetched when the
        /// popup should be shown.
        /// </summary>
        class AnyIdPopupResult
        {
            public ResultEntity PopupResult;
            public AccountList AccountList;
        }
        /// <summary>
        /// Collapsed state per group key. It outlives the cards themselves, so rebuilt cards reopen
        /// the way the user left them.
        /// </summary>
        private Dictionary<string, bool> groupCollapses = new Dictionary<string, bool>();

        public OverviewContentView()
        {
            cancelSource = new CancellationTokenSource();

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Invalidation drops all account and insurance cards immediately and reloads on a
            // worker thread with the current token.
            MessagingCenter.Subscribe<object>(this, "overview_invalidate", (obj) =>
            {
                RemoveAllAccountGroupCards();
                RemoveAllInsuranceGroupCards();
                Task.Run(async () => await RefreshAccounts(cancelSource.Token).ConfigureAwait(false));
            });

            MessagingCenter.Subscribe<object>(this, "setting-change-language", (page) =>
            {
                if (_initialized)
                {
                    Device.BeginInvokeOnMainThread(UpdateUILanguage);
                }
            });

            MessagingCenter.Subscribe<object, object>(this, "edit-profile-completed", (page, data) =>
            {
                object[] d = null;
                if (data != null)
                {
                    d = (object[])data;
                }

                // The header background is reapplied only when the payload is an object array with
                // at least three elements and its third element is a nonzero int.
                if (d != null && d.Length > 2 && (int)d[2] != 0)
                {
                    CoverImageUtils.SetVerticalBackgroundImage(headerBackgroundImage, serverBackgroundImage);
                }
            });

            MessagingCenter.Subscribe<BrasaRex.Views.RegisterPromptPay.ResultPage>(this, "result-register-promptpay", (sender) =>
            {
                // A finished PromptPay registration reloads the overview, so newly registered
                // accounts can appear. It is skipped while a refresh is already running.
                if (!loading)
                {
                    Task.Run(async () => await RefreshAccounts(cancelSource.Token).ConfigureAwait(false));
                }
            });
            // Must run before OnAppearing, which puts mainStackLayout into the scroll view and
            // adds children to it.
            InitialFormControls();
        }

        public void OnAppearing()
        {
            // A fresh token source on every appearance means refreshes started from now on carry a
            // new token.
            cancelSource = new CancellationTokenSource();

            // The layout is built only on the first appearance; later appearances just refresh
            // data.
            if (!_initialized)
            {
                CoverImageUtils.SetVerticalBackgroundImage(headerBackgroundImage, serverBackgroundImage);

                var scrollView = new ScrollView();
                scrollView.Content = mainStackLayout;

                // The scroll view fills the whole absolute layout, because width and height are
                // proportional with value 1.
                MainLayout.Children.Add(scrollView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

                string welcomeText = OverviewResources.overview_my_account;

                // Replaces the plain label made in InitialFormControls; this instance is the one
                // UpdateUILanguage retranslates.
                welcomeLabel = new CustomLabel
                {
                    Text = welcomeText,
                    TextColor = Color.White,
                    Margin = new Thickness(20, 42, 0, 40),
                    IsEllipsize = true
                };

                welcomeLabel.SetDynamicResource(StyleProperty, "Style-Label-Main");
                mainStackLayout.Children.Add(welcomeLabel);

                activityIndicator = new ActivityIndicator()
                {
                    Color = (Color)Application.Current.Resources["YellowColor"],
                    IsRunning = true,
                    WidthRequest = 32,
                    HeightRequest = 32
                };
                mainStackLayout.Children.Add(activityIndicator);

                // Created here but not added to the layout. RefreshAccounts appends it after the
                // account cards, so it sits below them while insurance loads.
                activityInsuranceIndicator = new ActivityIndicator()
                {
                    Color = (Color)Application.Current.Resources["YellowColor"],
                    IsRunning = true,
                    WidthRequest = 32,
                    HeightRequest = 32
                };

                _initialized = true;
            }

            // Refreshes on each appearance, except when returning from the registration flow or
            // while a refresh is in progress.
            if ((!_isBackFromPopupPromptPay) && (!loading))
            {
                Task.Run(async () => await RefreshAccounts(cancelSource.Token).ConfigureAwait(false));
            }
            _isBackFromPopupPromptPay = false;

        }

        /// <summary>
        /// Asks the server whether the AnyID registration popup should show. An error result is
        /// returned alone; if Result is true, the AnyID account list is fetched as well; otherwise
        /// AccountList stays null.
        /// </summary>
        async Task<AnyIdPopupResult> RequestAnyId()
        {

            var popupResult = await PrinoMex.Current.Connection.CheckDisplayPopupAnyID().ConfigureAwait(false);

            if (popupResult.IsError())
            { return new AnyIdPopupResult { PopupResult = popupResult }; }

            if (popupResult.Result)
            {
                var anyIdAccountList = await PrinoMex.Current.Connection.ListAccountAnyID().ConfigureAwait(false);
                return new AnyIdPopupResult { PopupResult = popupResult, AccountList = anyIdAccountList };
            }
            else
            {
                return new AnyIdPopupResult { PopupResult = popupResult };
            }
        }

        private bool loading = false;
        private bool refreshLanguage = false;
        /// <summary>
        /// Loads accounts, insurance and, until it has succeeded once, the AnyID popup data, then
        /// rebuilds the cards. UI changes are queued with BeginInvokeOnMainThread in the order they
        /// appear here: account cards, then spinner and cached insurance, then fresh insurance,
        /// then the final hide that clears loading. Cancellation is checked before and after the
        /// network calls.
        /// </summary>
        private async Task RefreshAccounts(CancellationToken token)
        {
            // The loading flag makes overlapping calls return at once. It is reset when the last
            // queued UI step runs, or early on cancellation.
            if (loading)
            {
                return;
            }

            loading = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (activityIndicator != null)
                {
                    try
                    {
                        activityIndicator.IsVisible = true;
                        activityIndicator.IsRunning = true;
                    }
                    catch (Exception)
                    {
                    }

                }
            });
            if (token.IsCancellationRequested)
            {
                loading = false;
                return;
            }

            AccountList accountList = null;
            // Starts as an empty entity, so a null insurance result on the KSE path leaves an
            // empty list rather than null.
            InsuranceListEntity insuranceList = new InsuranceListEntity();
            // Clear data in Memory
            PrinoMex.Current.Connection.ClearPortfolioDetailKSE();

            AccountList anyIdAccountList = null;

            // On KSE, accounts and insurance (plus AnyID on the first load) are fetched
            // concurrently, because the portfolio frame needs both lists.
            if (PrinoMex.Current.IsKSE)
            {
                var accountTask = PrinoMex.Current.Connection.ListAccountByCustIDNew(false);
                var insuranceTask = PrinoMex.Current.Connection.GetInsuranceList();
                if (!_isRegisterPromptpayLoaded)
                {
                    var anyIdTask = RequestAnyId();
                    await Task.WhenAll(accountTask, anyIdTask, insuranceTask);

                    accountList = accountTask.Result;
                    AllAnyIdPopupResult = anyIdTask.Result;
                    if (insuranceTask.Result != null)
                    {
                        insuranceList = insuranceTask.Result;
                    }
                }
                else
                {
                    await Task.WhenAll(accountTask, insuranceTask);
                    accountList = accountTask.Result;
                    if (insuranceTask.Result != null)
                    {
                        insuranceList = insuranceTask.Result;
                    }
                }
            }
            else
            {
                // Off KSE, only accounts and, on the first load, AnyID are fetched now; insurance
                // is fetched after the account cards are queued.
                var accountTask = PrinoMex.Current.Connection.ListAccountByCustIDNew(false);

                if (!_isRegisterPromptpayLoaded)
                {
                    var anyIdTask = RequestAnyId();
                    await Task.WhenAll(accountTask, anyIdTask);
                    accountList = accountTask.Result;
                    AllAnyIdPopupResult = anyIdTask.Result;
                }
                else
                {
                    await Task.WhenAll(accountTask);
                    accountList = accountTask.Result;
                }
            }


            if (token.IsCancellationRequested)
            {
                loading = false;
                return;
            }

            // On an account error, an error dialog is shown and no account cards are built. The
            // spinner steps below still run and finally clear loading.
            if (accountList.IsError())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (token.IsCancellationRequested)
                    {
                        loading = false;
                        return;
                    }
                    await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), accountList);
                });
            }
            else
            {
                // Read under the same flag that caused AllAnyIdPopupResult to be filled above.
                if (!_isRegisterPromptpayLoaded)
                {
                    AnyIdPopupresult = AllAnyIdPopupResult.PopupResult;
                    anyIdAccountList = AllAnyIdPopupResult.AccountList;

                    if (!AnyIdPopupresult.IsError() && AnyIdPopupresult.Result)
                    {
                        try
                        {
                            // The registration frame is added only when the AnyID list has at
                            // least one account. It is given the first of them.
                            if (!anyIdAccountList.IsError() && anyIdAccountList != null
                                && anyIdAccountList.Account != null && anyIdAccountList.Account.Count > 0)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    var regisFrame = new RegisterPopUpFrame(anyIdAccountList.Account.First(), AnyIdPopupresult, NavigationUtils.GetPage(this));
                                    regisFrame.OnConfirmClicked += Frame_OnConfirmClicked;
                                    regisFrame.WebNavigating += Frame_WebNavigating;
                                    regisFrame.AccountSelected += Frame_AccountSelected;
                                    if (mainStackLayout != null)
                                    {
                                        mainStackLayout.Children.Add(regisFrame);
                                    }
                                });
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }

                    // Only an error result leaves the flag false, so the popup check is retried on
                    // the next refresh.
                    if (AnyIdPopupresult.IsError() == false)
                    {
                        _isRegisterPromptpayLoaded = true;
                    }

                }


                if (PrinoMex.Current.IsKSE && accountList != null && !accountList.IsError())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The previous portfolio frame is removed first, so each refresh leaves
                        // exactly one.
                        RemoveKsePortfolio();
                        var frameMyPortfolio = new MyPortfolioFrame(accountList, insuranceList);
                        if (mainStackLayout != null)
                        {
                            mainStackLayout.Children.Add(frameMyPortfolio);
                        }
                    });
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Removing the cards here also records each card's collapsed state before
                    // CreateCards rebuilds them.
                    RemoveAllAccountGroupCards();
                    RemoveAllInsuranceGroupCards();

                    List<AccountEntity> arrangedAccounts = new List<AccountEntity>();
                    var groupAccountCards = CreateCards(accountList.Account);
                    //foreach item (group account cards) add the mainStack, and gets the all of account from each cards
                    foreach (AccountGroupCard card in groupAccountCards)
                    {
                        if (mainStackLayout != null)
                        {
                            mainStackLayout.Children.Add(card);
                        }

                        foreach (AccountEntity account in card.Accounts)
                        {
                            arrangedAccounts.Add(account);
                        }
                    }

                    // Replaces the server order with the on-screen card order; accounts dropped by
                    // CreateCards are omitted. Because _accountList is set to this same object
                    // later, detail navigation follows what the user sees.
                    accountList.Account = arrangedAccounts;
                });
            }
            // Hides the account spinner, puts the insurance spinner at the bottom of the layout
            // and starts it, and stores the account list.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (activityIndicator != null)
                {
                    try
                    {
                        activityIndicator.IsVisible = false;
                        activityIndicator.IsRunning = false;
                    }
                    catch (Exception)
                    {
                    }
                }

                if (activityInsuranceIndicator != null)
                {
                    try
                    {
                        mainStackLayout.Children.Add(activityInsuranceIndicator);
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    activityInsuranceIndicator = new ActivityIndicator()
                    {
                        Color = (Color)Application.Current.Resources["YellowColor"],
                        IsRunning = true,
                        WidthRequest = 32,
                        HeightRequest = 32
                    };
                    try
                    {
                        mainStackLayout.Children.Add(activityInsuranceIndicator);
                    }
                    catch (Exception)
                    {
                    }
                }

                if (activityInsuranceIndicator != null)
                {
                    if (!mainStackLayout.Children.Contains(activityInsuranceIndicator))
                    {
                        mainStackLayout.Children.Add(activityInsuranceIndicator);
                    }
                    try
                    {
                        activityInsuranceIndicator.IsVisible = true;
                        activityInsuranceIndicator.IsRunning = true;
                    }
                    catch (Exception)
                    {
                    }
                }
                // Shows cards built from the insurance list kept by the previous refresh while the
                // new list is fetched. The insurance step below removes them before adding fresh
                // cards.
                if (_insuranceList != null && _insuranceList.count > 0)
                {
                    var insuranceCards = CreateCardsInsurance(_insuranceList.InsuranceList);
                    if (mainStackLayout != null)
                    {
                        mainStackLayout.Children.Add(insuranceCards);
                    }
                }
                // When the grid view reports new card faces with at least one entry, their saving
                // to SQLite runs on a worker thread.
                if (NewOverviewGridContentView.hasNewCardFace && (NewOverviewGridContentView.cardFaceListForDB != null) && (NewOverviewGridContentView.cardFaceListForDB.CardFaceListResult?.Count > 0))
                {
                    Task.Run(NewOverviewGridContentView.LoadCardFaceToSQLite);
                }
                _accountList = accountList;
            });


            // The non-KSE insurance fetch happens only after the account UI work has been queued,
            // so the account cards do not wait for it.
            if (!PrinoMex.Current.IsKSE)
            {
                InsuranceListEntity _insuranceList = await PrinoMex.Current.Connection.GetInsuranceList();
                insuranceList = _insuranceList;
            }

            // A null insurance list is only possible here on the non-KSE path. The spinner is
            // removed and loading cleared, and the steps below still run and skip card creation.
            if (insuranceList == null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (activityInsuranceIndicator != null)
                    {
                        try
                        {
                            activityInsuranceIndicator.IsVisible = false;
                            activityInsuranceIndicator.IsRunning = false;
                            mainStackLayout.Children.Remove(activityInsuranceIndicator);
                        }
                        catch (Exception)
                        {
                        }

                        mainStackLayout.Children.Remove(activityInsuranceIndicator);
                    }

                    loading = false;
                });

            }

            // Rebuilds the insurance card. The list is rewritten in card order and stored, for the
            // same reason as the account reorder above.
            Device.BeginInvokeOnMainThread(() =>
            {
                RemoveAllInsuranceGroupCards();

                if (insuranceList != null && insuranceList.count > 0)
                {
                    List<InsuranceEntity> arrangedInsurance = new List<InsuranceEntity>();

                    var insuranceCards = CreateCardsInsurance(insuranceList.InsuranceList);
                    if (mainStackLayout != null)
                    {
                        mainStackLayout.Children.Add(insuranceCards);
                    }
                    //foreach item of the insurance card, gets the insurance in the card's order
                    foreach (InsuranceEntity insurance in insuranceCards.InsuranceList)
                    {
                        arrangedInsurance.Add(insurance);
                    }

                    insuranceList.InsuranceList = arrangedInsurance;
                    _insuranceList = insuranceList;
                }

            });

            // Queued last, so loading clears only after every earlier main-thread step has run.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (activityInsuranceIndicator != null)
                {
                    try
                    {
                        activityInsuranceIndicator.IsVisible = false;
                        activityInsuranceIndicator.IsRunning = false;
                        mainStackLayout.Children.Remove(activityInsuranceIndicator);
                    }
                    catch (Exception)
                    {
                    }

                    mainStackLayout.Children.Remove(activityInsuranceIndicator);
                }
                loading = false;
            });
        }

        /// <summary>
        /// Selecting an account in the registration frame counts as popup interaction, so the next
        /// appearance does not refresh.
        /// </summary>
        private void Frame_AccountSelected(object sender, EventArgs e)
        {
            _isBackFromPopupPromptPay = true;
        }

        /// <summary>
        /// Opens the PromptPay terms page for the row that raised the event. On Android it is
        /// pushed every time. On other platforms the first event only marks the row loaded, and
        /// later events push the page.
        /// </summary>
        private async void Frame_WebNavigating(object sender, EventArgs e)
        {
            termrow = (TermAgreementRow)sender;

            var termcallback = new RegisterPromptPayTermCallBack(AnyIdPopupresult);
            var termPage = new BrasaRex.Views.TermandConditions.TermandConditionsPage(SubTypeTermandConditions.RegisterPromptpay, termcallback);
            // The terms version is collected when this page disappears and used by
            // Frame_OnConfirmClicked.
            termPage.Disappearing += TermPage_Disappearing;
            if (Device.RuntimePlatform == "Android")
            {
                await NavigationUtils.PushPageWithoutTabBar(this, termPage);
            }
            else
            {
                if (termrow._isLoaded)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, termPage);
                }

                termrow._isLoaded = true;
            }
            // Returning from the terms page should not trigger the refresh in OnAppearing.
            _isBackFromPopupPromptPay = true;

        }

        /// <summary>
        /// Records the accepted terms version and updates the originating row: Android calls
        /// RefreshView, and other platforms leave _isLoaded true after briefly setting it false.
        /// </summary>
        private void TermPage_Disappearing(object sender, EventArgs e)
        {
            var tcPage = (BrasaRex.Views.TermandConditions.TermandConditionsPage)sender;
            _registerAnyIdtcVersion = tcPage.TCVersion;

            if (termrow != null)
            {
                if (Device.RuntimePlatform == "Android")
                {
                    termrow.RefreshView();
                }
                else
                {
                    termrow._isLoaded = false;
                    termrow._isLoaded = true;
                }

            }
        }

        /// <summary>
        /// Registers the frame's main account for PromptPay. PreRegistAnyID is called first, then
        /// ConfirmRegisterAnyID. If mobile was chosen, the OTP page receives the confirm ResultID;
        /// otherwise RegisterAnyID is called immediately and its result is shown on the result
        /// page. Failures show an error dialog.
        /// </summary>
        private async void Frame_OnConfirmClicked(object sender, EventArgs e)
        {
            var frame = (RegisterPopUpFrame)sender;

            string citizenId = null;
            string AlertText = null;
            // A value is sent only when its option is both visible and checked, with dashes
            // stripped, for example "12-34" becomes "1234"; otherwise null is passed.
            if (frame.IsCitizenVisible && frame.IsCitizenChecked)
            {
                citizenId = frame.CitizenId.Replace("-", "");
            }

            if (frame.IsMobileVisible && frame.IsMobileChecked)
            {
                AlertText = frame.MobileNo.Replace("-", "");
            }
            bool checkOne;
            // checkOne is false only when both citizen ID and mobile are checked; one or none
            // checked gives true.
            if (frame.IsCitizenChecked && frame.IsMobileChecked)
            {
                checkOne = false;
            }
            else
            {
                checkOne = true;
            }

            FullWaitingSign.ShowWaitingSign(NavigationUtils.GetPage(this));
            var result = await PrinoMex.Current.Connection.PreRegistAnyID(frame.MainAccount.AccNo, citizenId, AlertText, _registerAnyIdtcVersion);
            // Exceptions from the confirm and navigation steps are swallowed, so the waiting sign
            // is still removed below.
            try
            {
                if (!result.IsError())
                {
                    var resultconfirm = await PrinoMex.Current.Connection.ConfirmRegisterAnyID();

                    if (!resultconfirm.IsError())
                    {
                        if (frame.IsMobileChecked)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new RegistrationOTPPage(resultconfirm.ResultID, checkOne, frame.IsMobileChecked, frame.IsCitizenChecked));
                        }
                        else
                        {
                            var resultPage = new BrasaRex.Views.RegisterPromptPay.ResultPage(await PrinoMex.Current.Connection.RegisterAnyID(null), checkOne, frame.IsMobileChecked, frame.IsCitizenChecked);
                            await NavigationUtils.PushPageWithoutTabBar(this, resultPage);
                        }

                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), resultconfirm);
                    }
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(NavigationUtils.GetPage(this), result);
                }
            }
            catch (Exception)
            {
            }

            FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetPage(this));
        }

        /// <summary>
        /// Groups accounts by AccountUtils group code, skipping those whose code is null. Cards are
        /// then emitted in the order of GetAvailableAccountGroupCodes, so a group missing from that
        /// list gets no card.
        /// </summary>
        private List<AccountGroupCard> CreateCards(List<AccountEntity> accounts)
        {
            var cards = new List<AccountGroupCard>();
            var accTypes = new Dictionary<string, List<AccountEntity>>();
            foreach (var a in accounts)
            {
                var group = AccountUtils.GetAccountGroupCode(a);
                if (group != null)
                {
                    List<AccountEntity> account_types;
                    if (accTypes.ContainsKey(group))
                    {
                        account_types = accTypes[group];
                    }
                    else
                    {
                        account_types = new List<AccountEntity>();
                        accTypes[group] = account_types;
                    }

                    account_types.Add(a);
                }
            }

            foreach (var group in AccountUtils.GetAvailableAccountGroupCodes())
            {
                if (accTypes.ContainsKey(group))
                {
                    var accountTypes = accTypes[group];
                    // By default a group collapses when it has more than three accounts; a saved
                    // state wins. Example: five accounts and no saved entry gives collapsed; if
                    // the user had expanded it, the saved false keeps it open.
                    var collapsed = accountTypes.Count > 3;
                    if (groupCollapses.ContainsKey(group))
                    {
                        collapsed = groupCollapses[group];
                    }
                    var card = new AccountGroupCard(group, accountTypes, collapsed);
                    card.AccountSelected += AccountSelected;
                    cards.Add(card);
                }
            }

            return cards;
        }

        /// <summary>
        /// Always returns one card holding every insurance entry, with its selection handler
        /// attached.
        /// </summary>
        private InsuranceGroupCard CreateCardsInsurance(List<InsuranceEntity> insurances)
        {

            var insurTypes = new Dictionary<string, List<InsuranceEntity>>();
            foreach (var a in insurances)
            {
                string group = "Insurance";
                if (group != null)
                {
                    List<InsuranceEntity> insurance_types;
                    if (insurTypes.ContainsKey(group))
                    {
                        insurance_types = insurTypes[group];
                    }
                    else
                    {
                        insurance_types = new List<InsuranceEntity>();
                        insurTypes[group] = insurance_types;
                    }

                    insurance_types.Add(a);
                }
            }

            // Same rule as the account cards, with the saved state read under the key "Insurance".
            bool collapsed = insurances.Count > 3;
            if (groupCollapses.ContainsKey("Insurance"))
            {
                collapsed = groupCollapses["Insurance"];
            }

            var card = new InsuranceGroupCard(insurances, collapsed);
            card.InsuranceSelected += InsuranceSelected;

            return card;
        }

        /// <summary>
        /// Mutual-fund accounts open the portfolio view. Other accounts open the detail page with
        /// the whole arranged list and the chosen account. Nothing happens before the first refresh
        /// has stored _accountList, or when the hosting page is not a MainPage.
        /// </summary>
        public async void AccountSelected(object sender, EventArgs e)
        {
            AccountEntity account = (e as AccountEventArgs).Account;

            if (_accountList != null)
            {
                var thepage = NavigationUtils.GetPage(this) as MainPage;
                if (thepage != null )
                {
                    if (account.AccType == AccountType.MutualFund)
                    {
                        thepage.DisplayMutualFundNewMyPortfolio(account);
                        return;
                    }
                    thepage.DisplayAccountDetail(_accountList.Account, account);
                }
            }
        }

        /// <summary>
        /// Opens insurance detail with the arranged list. Nothing happens until a refresh has
        /// stored _insuranceList.
        /// </summary>
        public void InsuranceSelected(object sender, EventArgs e)
        {
            InsuranceEntity insurance = (e as InsuranceEventArgs).Insurance;

            if (_insuranceList != null)
            {
                var page = NavigationUtils.GetPage(this) as MainPage;
                if (page != null)
                {
                    page.DisplayInsuranceDetail(_insuranceList.InsuranceList, insurance);
                }
            }
        }

        public async void LogoutButton_Clicked(object sender, EventArgs e)
        {
            // Logout is sent on a worker thread without being awaited, so returning to the login
            // page does not wait for the server.
            Task.Run(() => { PrinoMex.Current.Connection.LogOut(); });
            await LoginLogoutUtils.BackToLoginPage();
        }

        /// <summary>
        /// Creates the stack layout with no spacing, so margins alone set the gaps between cards.
        /// </summary>
        private void InitialFormControls()
        {
            welcomeLabel = new Label
            {
                TextColor = Color.White,
                Margin = new Thickness(20, 0, 0, 0)
            };

            mainStackLayout = new StackLayout()
            {
                Spacing = 0
            };
        }

        /// <summary>
        /// Runs on the main thread after a language change. It retranslates the header and drops
        /// the cards, whose text comes from resources, then reloads so they are rebuilt in the new
        /// language.
        /// </summary>
        private void UpdateUILanguage()
        {
            try
            {
                refreshLanguage = true;
                if (welcomeLabel != null)
                {
                    welcomeLabel.Text = OverviewResources.overview_my_account;
                }
                RemoveAllAccountGroupCards();
                RemoveAllInsuranceGroupCards();
                Task.Run(async () => await RefreshAccounts(cancelSource.Token).ConfigureAwait(false));

            }
            catch (Exception)
            {
            }
        }

        // remember the collapsed state for group account cards
        private void RemoveAllAccountGroupCards()
        {
            //this will remove all group account cards
            if (mainStackLayout != null && (mainStackLayout.Children.Count > 0))
            {
                // Cards are collected first and removed in a second loop, because Children cannot
                // be changed while it is being enumerated.
                List<View> removedCards = new List<View>();
                foreach (View item in mainStackLayout.Children)
                {
                    if (item is AccountGroupCard)
                    {
                        AccountGroupCard card = (item as AccountGroupCard);
                        // Saved before removal so CreateCards can restore the group's collapsed
                        // state.
                        groupCollapses[card.Group] = card.IsCollapsed;
                        removedCards.Add(item);
                    }
                }

                foreach (View card in removedCards)
                {
                    mainStackLayout.Children.Remove(card);
                }
            }
        }

        private void RemoveAllInsuranceGroupCards()
        {
            //this will remove all insurance group cards
            if (mainStackLayout != null && (mainStackLayout.Children.Count > 0))
            {
                List<View> removedCards = new List<View>();
                foreach (View item in mainStackLayout.Children)
                {
                    if (item is InsuranceGroupCard)
                    {
                        InsuranceGroupCard card = (item as InsuranceGroupCard);
                        // Stored under the card's Group key; CreateCardsInsurance reads the saved
                        // state under "Insurance".
                        groupCollapses[card.Group] = card.IsCollapsed;
                        removedCards.Add(item);
                    }
                }

                foreach (View card in removedCards)
                {
                    mainStackLayout.Children.Remove(card);
                }
            }
        }

        /// <summary>
        /// Removes every portfolio frame, using the same two-pass removal as the card methods.
        /// </summary>
        private void RemoveKsePortfolio()
        {
            if (mainStackLayout != null && (mainStackLayout.Children.Count > 0))
            {
                List<View> removedCards = new List<View>();
                foreach (View item in mainStackLayout.Children)
                {
                    if (item is MyPortfolioFrame)
                    {
                        removedCards.Add(item);
                    }
                }

                foreach (View card in removedCards)
                {
                    mainStackLayout.Children.Remove(card);
                }
            }
        }
    }
}
