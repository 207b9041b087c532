/*
 * Builds a mutual-fund menu tile as an AbsoluteLayout: a 64-unit picture, a two-line caption
 * looked up from MutualFundResources by menu id, an optional yellow border frame, an optional
 * top-right tap area, a lazily created check mark and a red count badge. The tile only raises
 * Clicked, IconClicked or LongClicked, and subscribers decide what a tap means. The static
 * ExecuteMenuMF turns a menu code into server calls on PrinoMex.Current.Connection and navigation.
 * Each code it handles shows the full-screen waiting sign and runs a version check or an account
 * lookup. It then sends alerts and page pushes back through Device.BeginInvokeOnMainThread. The
 * badge and check icon are created once and reused, so their layout is fixed by the state at the
 * moment they are first built.
 */
using BrasaRex.Resources;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using System.Threading;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using Newtonsoft.Json;
using BrasaRex.ViewModels;
using BrasaRex.Views.MFAO;
using BrasaRex.Views;
using System.Threading.Tasks;
using BrasaRex.Views.MFAO.NewSuit;
using BrasaRex.Views.TranferMoney;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;

namespace BrasaRex.Views.MutualFund
{
    /// <summary>
    /// A tappable tile whose set of children is decided once by the constructor flags; later calls
    /// only toggle visibility or change badge text. Children are drawn in the order added, so the
    /// border frame lies behind the picture and caption, while the check icon and badge, added
    /// later, lie on top of them.
    /// </summary>
    public class CustomMenuMF : AbsoluteLayout
    {
        private const bool DYNAMIC_FONT = false;
        /// <summary>
        /// Border shown around the tile; it stays null unless the constructor got hasFrame, which
        /// is why SetIconChecked, SetIconUnchecked and SetIconDelete test it before toggling it.
        /// </summary>
        private Frame frame;
        /// <summary>
        /// Check-mark image, created on the first SetIcon call by PrepareIcon and afterwards only
        /// shown or hidden, never removed.
        /// </summary>
        private Image icon;
        /// <summary>
        /// Menu id given to the constructor; it selects the picture resource and the caption key,
        /// and Menu exposes it read-only.
        /// </summary>
        private string _menu;
        /// <summary>
        /// Backing value for BadgeText; null or empty means no badge is on screen.
        /// </summary>
        private string _badgeText;
        /// <summary>
        /// Red badge container; it exists only while BadgeText is non-empty and is removed from
        /// Children and set back to null when the text is cleared.
        /// </summary>
        private Frame badgeFrame;
        /// <summary>
        /// Label inside badgeFrame; it is built anew with the frame each time a badge is created
        /// after having been removed.
        /// </summary>
        private Label badgeLabel;
        /// <summary>
        /// The constructor's topMargin, kept because UpdateBadgeDisplay places the badge at
        /// _topMargin - 6; with the default 11 the caption starts at y 75 and the badge at y 5.
        /// </summary>
        private int _topMargin;

        /// <summary>
        /// Raised by OnClick, which the tap recognizer attached to the whole tile calls.
        /// </summary>
        public event EventHandler<EventArgs> Clicked;
        /// <summary>
        /// Raised only through a direct call to OnLongClick; no gesture recognizer in this class
        /// calls it.
        /// </summary>
        public event EventHandler<EventArgs> LongClicked;
        /// <summary>
        /// Raised by OnIconClick from the 32 by 32 tap area, which exists only when hasIconClick
        /// was set.
        /// </summary>
        public event EventHandler<EventArgs> IconClicked;


        /// <summary>
        /// Set only by the constructor; there is no setter.
        /// </summary>
        public string Menu
        {
            get
            {
                return _menu;
            }
        }

        /// <summary>
        /// Every set, even with an unchanged value, raises a property change that the
        /// OnPropertyChanged override turns into UpdateBadgeDisplay, so assigning this is how a
        /// badge is shown, updated or removed.
        /// </summary>
        public string BadgeText
        {
            get
            {
                return _badgeText;
            }
            set
            {
                _badgeText = value;
                OnPropertyChanged(nameof(BadgeText));
            }
        }

        /// <summary>
        /// A plain value held for callers; nothing in this class reads it.
        /// </summary>
        public string ProductCode
        {
            get;
            set;
        }

        /// <summary>
        /// menu is spliced into two names: for "31" the picture is the embedded resource
        /// BrasaRex.Images.MutualFund.Menu.menu_mf31.png and the caption key is grid_menu_mf31. The
        /// caption's y is 64 + topMargin. hasFrame adds a border covering the tile, and
        /// hasIconClick adds a separate tap target in the top-right corner.
        /// </summary>
        public CustomMenuMF(string menu, int topMargin = 11, bool hasFrame = false, bool hasIconClick = false)
        {
            _menu = menu;
            _topMargin = topMargin;

            BackgroundColor = Color.White;

            // AddAutomation gives image and label ids only for ids "1" to "11"; for any other id
            // both values are null and the children get a null AutomationId.
            var zipAutomation = AddAutomation(menu);
            string imgAutomationId = zipAutomation.Item1;
            string lblAutomationId = zipAutomation.Item2;

            // The fixed 64-unit height requested here is what the caption offset of 64 + topMargin
            // below is built on.
            Image img = new Image
            {
                Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.Menu.menu_mf" + menu + ".png"),
                HeightRequest = 64,
                WidthRequest = 64,
                Margin = 0,
                AutomationId = imgAutomationId
            };

            // The caption is capped at two 18-unit lines and truncated at the end; only menu "39"
            // gets FillAndExpand, every other id gets Center.
            Label lbl = new Custom.CustomLabel
            {
                Text = MutualFundResources.ResourceManager.GetString("grid_menu_mf" + menu),
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BlackColor"],
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = menu != "39" ? LayoutOptions.Center : LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 0, 5, 0),
                LineHeight = 18,
                MaxLines = 2,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-Menu"],
                AutomationId = lblAutomationId
            };

            if (hasFrame)
            {
                // Added before the picture and caption, so it lies beneath them; it starts visible
                // until SetIconUnchecked hides it.
                frame = new Frame
                {
                    BorderColor = (Color)Xamarin.Forms.Application.Current.Resources["SunflowerYellowColor"],
                    CornerRadius = 11,
                    Margin = 0,
                    HasShadow = false,
                    Padding = 0
                };
                // Bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All make every value proportional,
                // so the border spans the whole tile at any size.
                Children.Add(frame, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            }

            // Only the width is proportional (1 means full tile width); x and y are absolute at 0
            // and the auto height is settled by the 64-unit HeightRequest.
            Children.Add(img, new Rectangle(0, 0, 1, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.WidthProportional);
            // The y is absolute, 64 for the picture plus topMargin, so with the default 11 the
            // caption starts 75 units from the top.
            Children.Add(lbl, new Rectangle(0, 64 + topMargin, 1, AbsoluteLayout.AutoSize), AbsoluteLayoutFlags.WidthProportional);

            // The recognizer sits on the tile itself and forwards each tap to OnClick, which
            // raises Clicked.
            TapGestureRecognizer cardTapGestureRecognizer = new TapGestureRecognizer();
            cardTapGestureRecognizer.Tapped += (sender, e) =>
            {
                OnClick();
            };
            this.GestureRecognizers.Add(cardTapGestureRecognizer);

            if (hasIconClick)
            {
                // An empty layout used only as a hit area: rectangle (1, 0, 32, 32) with
                // XProportional aligns its right edge with the tile's right edge at the top, 32
                // units square.
                AbsoluteLayout iconLayout = new AbsoluteLayout();
                TapGestureRecognizer iconTapGestureRecognizer = new TapGestureRecognizer();
                iconTapGestureRecognizer.Tapped += (sender, e) =>
                {
                    OnIconClick();
                };
                iconLayout.GestureRecognizers.Add(iconTapGestureRecognizer);

                Children.Add(iconLayout, new Rectangle(1, 0, 32, 32), AbsoluteLayoutFlags.XProportional);
            }

            // BadgeText is still null at this point, so this call adds nothing.
            UpdateBadgeDisplay();
        }

        /// <summary>
        /// Builds the check image once, in the same top-right corner as the icon tap area but 30
        /// units square with a 6-unit margin; later calls find icon set and do nothing, so all
        /// three SetIcon methods can call it every time.
        /// </summary>
        private void PrepareIcon()
        {
            if (icon == null)
            {
                icon = new Image
                {
                    Margin = new Thickness(6),
                    Aspect = Aspect.AspectFill,
                    Source = ImageSource.FromResource("BrasaRex.Images.Menu.menu_checked.png"),
                };
                Children.Add(icon, new Rectangle(1, 0, 30, 30), AbsoluteLayoutFlags.XProportional);
            }
        }

        /// <summary>
        /// Marks the tile as selected: the check image and, when hasFrame was given, the border
        /// become visible.
        /// </summary>
        public void SetIconChecked()
        {
            PrepareIcon();
            icon.IsVisible = true;
            if (frame != null)
            {
                frame.IsVisible = true;
            }
        }

        /// <summary>
        /// Hides both again; the image stays in Children, so a later SetIconChecked only flips
        /// visibility.
        /// </summary>
        public void SetIconUnchecked()
        {
            PrepareIcon();
            icon.IsVisible = false;
            if (frame != null)
            {
                frame.IsVisible = false;
            }
        }

        /// <summary>
        /// Runs the same steps as SetIconChecked and shows the same menu_checked image; the two
        /// differ only in name.
        /// </summary>
        public void SetIconDelete()
        {
            PrepareIcon();
            icon.IsVisible = true;
            if (frame != null)
            {
                frame.IsVisible = true;
            }
        }

        /// <summary>
        /// Raises LongClicked with this tile as sender when a handler is attached; with none
        /// attached nothing happens.
        /// </summary>
        public void OnLongClick()
        {
            if (LongClicked != null)
            {
                LongClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// The sender is this tile, so a shared handler can read Menu or ProductCode from it to
        /// know which tile was tapped.
        /// </summary>
        public void OnClick()
        {
            if (Clicked != null)
            {
                Clicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Same null-checked raise as OnClick, for IconClicked.
        /// </summary>
        public void OnIconClick()
        {
            if (IconClicked != null)
            {
                IconClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Assigning BadgeText calls this with its name, which refreshes the badge; every other
        /// property name only reaches the base class.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(BadgeText))
            {
                UpdateBadgeDisplay();
            }
        }

        /// <summary>
        /// Three outcomes: empty text removes any badge and clears badgeFrame; text with no badge
        /// yet builds one; text with an existing badge only replaces the label text. Size and
        /// padding are chosen at creation from the text length, so going from "5" to "12" keeps the
        /// 18-unit width picked for one character until the text is cleared and set again.
        /// </summary>
        private void UpdateBadgeDisplay()
        {
            if (string.IsNullOrEmpty(BadgeText))
            {
                if (badgeFrame != null)
                {
                    Children.Remove(badgeFrame);
                    badgeFrame = null;
                }
                return;
            }

            if (badgeFrame == null)
            {
                // BorderRadius 9 is half of the 18-unit height, which makes a one-character badge
                // round; TranslationX 25 shifts it 25 units right of the centered position set
                // further below.
                badgeFrame = new Custom.CustomFrame
                {
                    BackgroundColor = Color.FromRgb(235, 30, 35),
                    BorderRadius = 9,
                    TranslationX = 25,
                    HasShadow = false,
                    Padding = 0
                };

                // On Android the label is pulled up by a top margin of -2; other platforms use 0.
                int marginBelow = 0;
                if (Device.RuntimePlatform == Device.Android)
                {
                    marginBelow = -2;
                }

                // Text longer than one character gets 5 units of side margin so the badge widens
                // around it; a single character gets none and fits the fixed 18-unit width.
                badgeLabel = new Label
                {
                    FontFamily = "DalviroCondensedBold",
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = BadgeText.Length > 1 ? new Thickness(5, marginBelow, 5, 0) : new Thickness(0, marginBelow, 0, 0)
                };
                badgeFrame.Content = badgeLabel;

                // x .5 with XProportional centers the badge across the tile, and y is absolute at
                // _topMargin - 6. Width -1 equals AbsoluteLayout.AutoSize, so longer text sizes
                // the badge to its content, while one character gets a fixed 18 by 18 box.
                Children.Add(badgeFrame, new Rectangle(.5, _topMargin - 6, BadgeText.Length > 1 ? -1 : 18, 18), AbsoluteLayoutFlags.XProportional);
            }
            // Runs for both a new and an existing badge; this is the only line that carries later
            // text changes to the screen.
            badgeLabel.Text = BadgeText;
        }

        /// <summary>
        /// Being async void, the caller cannot await it or observe its exceptions. It returns at
        /// the first await or once a branch hands work to Task.Run, and the outcome appears later
        /// as an alert or a pushed page. currentPage is where navigation starts and whose waiting
        /// sign is shown and removed. cancelThead affects only some alert paths, and unlisted codes
        /// fall to default and do nothing.
        /// </summary>
        public static async void ExecuteMenuMF(Page currentPage, string menu, CancellationToken cancelThead)
        {
            switch (menu)
            {
                case "31":  //"ระบบการลงทุน"
                    {
                        // Every branch below removes the sign again, either directly or on the
                        // main thread after the next page has been pushed.
                        Custom.FullWaitingSign.ShowWaitingSign(currentPage);

                        // When PrinoMex.IsEnableAO is false the menu does nothing visible: the
                        // sign is removed and no request is sent.
                        if (!PrinoMex.IsEnableAO)
                        {
                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            return;
                        }

                        ResultEntity response = new ResultEntity();
                        // The version check for CheckVersionMFNW.OA gates the account-opening
                        // check; any error result goes to the else branch at the end of this case.
                        response = await PrinoMex.Current.Connection.CheckVersionMFNewWeal(CheckVersionMFNW.OA);

                        if (!response.IsError())
                        {
                            // The account-opening check runs on a thread-pool task that is not
                            // awaited, so ExecuteMenuMF has already returned when it finishes;
                            // every UI step inside is queued through
                            // Device.BeginInvokeOnMainThread.
                            _ = Task.Run(async () =>
                            {
                                try
                                {
                                CustInfoBusEntity CustInfo = null;
                                AccountList AccountList = null;

                                // Any exception from here on, including a null checkList or JSON
                                // that does not fit CustInfoBusEntity or AccountList, lands in the
                                // catch at the end of the task, which shows the session-state
                                // error.
                                ResultList checkList = await PrinoMex.Current.Connection.CheckAccountOpening();

                                if (checkList.ErrorCode == "0000") // Success
                                {
                                    // An empty result list or an error flag counts as failure even
                                    // with code 0000, and shows checkList.ErrorMessage.
                                    if (checkList.Result.Count != 0 && !checkList.IsError())
                                    {
                                        // One entry with Result false is enough to open
                                        // MFAOConditionOpenAccount, which receives the whole list;
                                        // the sign is removed only after that page has been
                                        // pushed.
                                        if (checkList.Result.Exists(x => x.Result == false))
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await NavigationUtils.PushPageWithoutTabBar(currentPage, new MFAOConditionOpenAccount(checkList));
                                                Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                            });

                                        }
                                        else if (checkList.Result.Exists(x => x.Result == true))
                                        {
                                            // Entries are picked by ResultID: the ResultValue of
                                            // "5" is deserialized as CustInfoBusEntity and that of
                                            // "3" as AccountList; when an id is missing, Find
                                            // returns null and the matching variable stays null.
                                            var setCustInfo = checkList.Result.Find(it => it.ResultID == "5");

                                            if (setCustInfo != null)
                                            {
                                                var info = setCustInfo.ResultValue;
                                                CustInfo = JsonConvert.DeserializeObject<CustInfoBusEntity>(info);
                                            }

                                            var setAccList = checkList.Result.Find(it => it.ResultID == "3");

                                            if (setAccList != null)
                                            {
                                                var info = setAccList.ResultValue;
                                                AccountList = JsonConvert.DeserializeObject<AccountList>(info);
                                            }

                                            // Both parts must be present to open the terms page
                                            // with an MFAOTermCallBack built from them, after
                                            // which a page view is posted; if either is missing,
                                            // the session-state error is shown instead.
                                            if (CustInfo != null && AccountList != null)
                                            {
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    var MFAOTermCallBack = new Views.MFAO.MFAOTermCallBack(CustInfo, AccountList);

                                                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new TermandConditionsPage(SubTypeTermandConditions.MFAO, MFAOTermCallBack, false, MFAOResources.txtTerm));
                                                    Custom.FullWaitingSign.RemoveWaitingSign(currentPage);

                                                    PrinoMex.Current.PostPageView("ApplyMfTermAndCondition", "ApplyMf");
                                                });
                                            }
                                            else
                                            {
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                                    await currentPage.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                                });
                                            }
                                        }
                                        else
                                        {
                                            // Reached when no entry has Result false and none has
                                            // Result true.
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                                await currentPage.DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);
                                            });
                                        }
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                            await currentPage.DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);
                                        });
                                    }
                                }
                                else
                                {
                                    // For code M0671 the OK/Cancel prompt is shown on the page
                                    // NavigationUtils.GetCurrentPage() returns rather than on
                                    // currentPage; OK calls GoToSyrorelAppStore and then
                                    // GoToOverviewPageOrLoginPage, and Cancel leaves the user
                                    // where they are.
                                    if (checkList.ErrorCode == "M0671")
                                    {

                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                            var isConfirm = await NavigationUtils.GetCurrentPage().DisplayAlert(null, checkList.ErrorMessage,
                                                      StringResources.button_ok, StringResources.button_Cancel);

                                            if (isConfirm)
                                            {
                                                NavigationUtils.GoToSyrorelAppStore();
                                                NavigationUtils.GoToOverviewPageOrLoginPage();
                                            }
                                        });
                                    }
                                    else if (checkList.IsUnsuccessPage.GetValueOrDefault())
                                    {
                                        // When IsUnsuccessPage is true, a full MFAOErrorPage with
                                        // the error message takes the place of an alert;
                                        // GetValueOrDefault makes a missing value count as false.
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new MFAO.MFAOErrorPage(checkList.ErrorMessage, null, null, false, false, null));
                                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                        });
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                            await currentPage.DisplayAlert(RegisterResources.ErrorAlertMessage, checkList.ErrorMessage, RegisterResources.OK);
                                        });
                                    }
                                }
                                }
                                catch (Exception)
                                {
                                    // Every failure inside the task gets the same session-state
                                    // message, whatever the exception was.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                        await currentPage.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                    });
                                }
                            });
                        }
                        else
                        {
                            // The same M0671 OK/Cancel prompt as above, but awaited here directly
                            // instead of being queued through BeginInvokeOnMainThread.
                            if (response.ErrorCode.GetValueOrDefault("").Trim().Equals("M0671"))
                            {
                                Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                var isConfirm = await NavigationUtils.GetCurrentPage().DisplayAlert("", response.ErrorMessage,
                                          StringResources.button_ok, StringResources.button_Cancel);

                                if (isConfirm)
                                {
                                    NavigationUtils.GoToSyrorelAppStore();

                                    NavigationUtils.GoToOverviewPageOrLoginPage();
                                }
                            }
                            else
                            {
                                Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                // If cancellation was requested, this returns before the alert is
                                // queued, so no message is shown. The waiting sign has already
                                // been removed on the line above.
                                if (cancelThead.IsCancellationRequested)
                                {
                                    return;
                                }
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.DisplayAlert(null, response.ErrorMessage, StringResources.button_ok);
                                });
                            }
                        }
                    }

                    break;
                // Loads everything the portfolio page needs in one background task, in sequence:
                // mutual-fund accounts, customer data, recommended funds only when that data has
                // an Investor, the landing graph, then the graph and fund list of the first
                // account.
                case "78":  //"รายงานพอร์ต"
                    // The try surrounds only the Task.Run call; an exception thrown inside the
                    // lambda stays in the discarded task and does not reach this catch.
                    try
                    {
                        _ = Task.Run(async () =>
                        {
                            Custom.FullWaitingSign.ShowWaitingSign(currentPage);
                            // graph and mfList start as empty entities and are replaced only when
                            // an account exists; the branch that reads them is reached only in
                            // that case.
                            GraphEntity graph = new GraphEntity();
                            GraphEntity graphAllUnit = new GraphEntity();
                            RoboCustomerEntity graphRecommend = new RoboCustomerEntity();

                            MutualFundCutomerList mfList = new MutualFundCutomerList();
                            RoboFundList mfListRecommend = new RoboFundList();

                            AccountList response = await PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.Mutual_Fund, true);

                            graphRecommend = await PrinoMex.Current.Connection.GetCustomerDataNewWealth();
                            if (graphRecommend != null)
                            {
                                if (graphRecommend.Investor != null)
                                {
                                    mfListRecommend = await PrinoMex.Current.Connection.GetRecommendSubscriptionNewWealth();
                                }
                            }

                            graphAllUnit = await PrinoMex.Current.Connection.GetGraphLandingDataMain();

                            // Only Account[0] is used for the graph and fund list, even when
                            // several mutual-fund accounts come back.
                            if (response != null && response.Account != null && response.Account.Count > 0)
                            {
                                graph = await PrinoMex.Current.Connection.GetGraphByUnitHolder(response.Account[0].AccNo);

                                mfList = await PrinoMex.Current.Connection.ListFundCustomerByAccNo(response.Account[0].AccNo);
                            }

                            // The sign is removed on this background thread before the outcome is
                            // decided; the alert or push below is queued afterwards.
                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            if (response.IsError())
                            {
                                // An error result is reported on Application.Current.MainPage, not
                                // on currentPage.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(Xamarin.Forms.Application.Current.MainPage, response);
                                });
                            }
                            else if ((response != null && response.Account != null && response.Account.Count == 0) || (response == null || (response != null && response.Account == null)))
                            {
                                // The condition reduces to: response is null, Account is null, or
                                // Account is empty; any of these shows the no-account alert.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.DisplayAlert(MutualFundResources.title_alert_account, MutualFundResources.title_alert_account_detail, StringResources.button_ok);
                                });
                            }
                            else
                            {
                                // With accounts present the pie-graph part decides: no error
                                // pushes MutualFundNewMyPortfolio with a fresh empty
                                // AccountEntity, while an error shows the pie graph's own message.
                                if (!graph.PieGraph.IsError())
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        AccountEntity acc = new AccountEntity();
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new MutualFundNewMyPortfolio(graphAllUnit, graph, graphRecommend, mfList, mfListRecommend, response,acc));
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await currentPage.DisplayAlert(MutualFundResources.title_alert_account, graph.PieGraph.ErrorMessage, StringResources.button_ok);
                                    });
                                }
                            }
                        });
                    }
                    catch (Exception e)
                    {

                    }
                    break;
                case "79":  //"รู้จักผู้ลงทุน"
                    // The task is started with cancelThead, so if the token is already cancelled
                    // before it starts the body does not run. The version check and all four data
                    // requests are sent before the version result is looked at.
                    Task.Run(async () =>
                    {
                        try
                        {
                            Custom.FullWaitingSign.ShowWaitingSign(currentPage);
                            ResultEntity response = new ResultEntity();
                            response = await PrinoMex.Current.Connection.CheckVersionMFNewWeal(CheckVersionMFNW.RECOMMEND);

                            AccountList resAcc = await PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.Mutual_Fund, true);
                            // The three calls differ only in their first argument, 1, 2 and 3;
                            // their results fill the banner, recommended-fund and tax-fund
                            // parameters of MutualFundRecommendPage in that order.
                            ContentList resBanner = await PrinoMex.Current.Connection.ListContentPublished(1, 10);
                            ContentList resRecommendFund = await PrinoMex.Current.Connection.ListContentPublished(2, 10);
                            ContentList resRecommendTaxFund = await PrinoMex.Current.Connection.ListContentPublished(3, 10);
                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            if (!response.IsError())
                            {

                                MutualFundPortfolioViewModel viewModel = new MutualFundPortfolioViewModel();
                                MutualFundOverview mutualFundOverview = new MutualFundOverview()
                                {
                                    BindingContext = viewModel
                                };

                                // Cancellation here throws OperationCanceledException, which the
                                // silent catch below absorbs, so nothing is pushed.
                                cancelThead.ThrowIfCancellationRequested();
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // If any of the four results is null, nothing is pushed and no
                                    // message appears; the sign is already gone by then.
                                    if (resAcc != null && resBanner != null && resRecommendFund != null && resRecommendTaxFund != null)
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new MutualFundRecommendPage(resAcc, resBanner, resRecommendFund, resRecommendTaxFund));
                                    }
                                });
                            }
                            else
                            {
                                // For M0671 the prompt is queued and the task returns; the finally
                                // block still removes the sign.
                                if ((response.ErrorCode.GetValueOrDefault("").Trim().Equals("M0671")))
                                {

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                        var isConfirm = await NavigationUtils.GetCurrentPage().DisplayAlert("", response.ErrorMessage,
                                                  StringResources.button_ok, StringResources.button_Cancel);

                                        if (isConfirm)
                                        {
                                            NavigationUtils.GoToSyrorelAppStore();
                                            NavigationUtils.GoToOverviewPageOrLoginPage();
                                        }
                                    });
                                    return;
                                }
                                
                                // Cancellation skips the error alert through the same silent
                                // catch.
                                cancelThead.ThrowIfCancellationRequested();
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.DisplayAlert(null, response.ErrorMessage, StringResources.button_ok);
                                });
                            }
                        }
                        catch (OperationCanceledException e)
                        {
                            
                        }
                        catch (Exception e)
                        {

                        }
                        finally
                        {
                            // Runs however the body ends, including the return above and
                            // cancellation; on the normal path the sign was already removed once
                            // before the version result was checked.
                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                        }
                    }, cancelThead);
                    break;
                case "33":  //"รับคำปรึกษาการลงทุน"
                    try
                    {
                        // Unlike cases 78 and 79, the version check is awaited directly in
                        // ExecuteMenuMF, so its exceptions reach this case's own catch.
                        Custom.FullWaitingSign.ShowWaitingSign(currentPage);

                        ResultEntity response = await PrinoMex.Current.Connection.CheckVersionMFNewWeal(CheckVersionMFNW.SMA);

                        if (!response.IsError())
                        {
                            // The robo data is fetched on a task that is not awaited.
                            // GetContentWelcome uses roboNoti.caseId before roboNoti's error state
                            // is tested; both results are checked afterwards on the main thread,
                            // and roboNoti's error is reported first when both failed.
                            Task.Run(async () =>
                            {
                                RoboNotiEntity roboNoti = await PrinoMex.Current.Connection.CheckNotiRobo();

                                RoboContentWelcomeList robocontent = await PrinoMex.Current.Connection.GetContentWelcome(roboNoti.caseId);

                                Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (roboNoti.IsError() || robocontent.IsError())
                                    {
                                        if (roboNoti.IsError())
                                        {
                                            await ErrorUtils.ShowErrorDialog(currentPage, roboNoti);
                                        }
                                        else
                                        {
                                            await ErrorUtils.ShowErrorDialog(currentPage, robocontent);
                                        }

                                    }
                                    else
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new Robo.RoboWalkthroughPage(robocontent));
                                    }
                                });
                            });
                            // This break leaves the switch, so the handling after this if runs
                            // only for a failed version check.
                            break;
                        }
                        // Same M0671 OK/Cancel prompt as in case 31, awaited directly.
                        if (response.ErrorCode.GetValueOrDefault("").Trim().Equals("M0671"))
                        {
                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            var isConfirm = await NavigationUtils.GetCurrentPage().DisplayAlert("", response.ErrorMessage,
                                      StringResources.button_ok, StringResources.button_Cancel);

                            if (isConfirm)
                            {
                                NavigationUtils.GoToSyrorelAppStore();
                                NavigationUtils.GoToOverviewPageOrLoginPage();
                            }
                        }
                        else
                        {
                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            // If cancellation was requested, the OperationCanceledException thrown
                            // here goes to the catch below, which removes the sign and shows an
                            // error dialog for that exception instead of ending silently as in
                            // case 79.
                            cancelThead.ThrowIfCancellationRequested();
                            Device.BeginInvokeOnMainThread(async () => {

                                await currentPage.DisplayAlert(null, response.ErrorMessage, StringResources.button_ok);
                            });
                        }             
                    }
                    catch (Exception e)
                    {
                        // Handles exceptions from the awaited version check and from the
                        // cancellation above; failures inside the Task.Run lambda are not seen
                        // here.
                        Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                        await ErrorUtils.ShowErrorDialog(currentPage, e);
                }
                break;
                // Cases 80, 81, 82 and 96 share one flow: fetch mutual-fund accounts on a
                // background task, report an error on Application.Current.MainPage, show the
                // no-account alert when the list is null or empty, otherwise open a page for
                // Account[0]. Only the target page differs.
                case "80":  //"ขายหน่วยลงทุน"
                    try
                    {
                        Task.Run(async () =>
                        {
                            Custom.FullWaitingSign.ShowWaitingSign(currentPage);
                            AccountList response = await PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.Mutual_Fund, true);
                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            if (response.IsError())
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(Xamarin.Forms.Application.Current.MainPage, response);
                                });
                            }
                            else if ((response != null && response.Account != null && response.Account.Count == 0) || (response == null || (response != null && response.Account == null)))
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.DisplayAlert(MutualFundResources.title_alert_account, MutualFundResources.title_alert_account_detail, StringResources.button_ok);
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // Only the first account is passed to the transaction page.
                                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new MutualFundTransactionPage(response.Account[0]));
                                });
                            }
                        });
                    }
                    catch (Exception e)
                    {

                    }
                    break;
                // Same flow as case 80, opening MutualFundHistoryList for the first account.
                case "81":  //"ประวัติรายการซื้อขาย"
                    try
                    {
                        Task.Run(async () =>
                        {
                            Custom.FullWaitingSign.ShowWaitingSign(currentPage);
                            AccountList response = await PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.Mutual_Fund, true);
                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            if (response.IsError())
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(Xamarin.Forms.Application.Current.MainPage, response);
                                });
                            }
                            else if ((response != null && response.Account != null && response.Account.Count == 0) || (response == null || (response != null && response.Account == null)))
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.DisplayAlert(MutualFundResources.title_alert_account, MutualFundResources.title_alert_account_detail, StringResources.button_ok);
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new TransactionHistory.MutualFundHistoryList(response.Account[0]));
                                });
                            }
                        });
                    }
                    catch (Exception e)
                    {

                    }
                    break;
                // Same flow as case 80, opening MutualFundSSFRMFLTFPage for the first account.
                case "82":  //"ตรวจสอบสิทธิประโยชน์"
                    try
                    {
                        Task.Run(async () =>
                        {
                            Custom.FullWaitingSign.ShowWaitingSign(currentPage);
                            AccountList response = await PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.Mutual_Fund, true);
                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            if (response.IsError())
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(Xamarin.Forms.Application.Current.MainPage, response);
                                });
                            }
                            else if ((response != null && response.Account != null && response.Account.Count == 0) || (response == null || (response != null && response.Account == null)))
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.DisplayAlert(MutualFundResources.title_alert_account, MutualFundResources.title_alert_account_detail, StringResources.button_ok);
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new MutualFundSSFRMFLTFPage(response.Account[0]));
                                });
                            }
                        });
                    }
                    catch (Exception e)
                    {

                    }
                    break;
                // Awaits the SUIT version check directly; when it passes, a background task first
                // checks whether the assessment has expired, then loads the risk profile to choose
                // one of three pages.
                case "83":  //"รายงานความเหมาะสม"
                    try
                    {
                        Custom.FullWaitingSign.ShowWaitingSign(currentPage);
                        ResultEntity response = await PrinoMex.Current.Connection.CheckVersionMFNewWeal(CheckVersionMFNW.SUIT);

                        if (!response.IsError())
                        {
                            _ = Task.Run(async () =>
                            {
                                MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();
                                var SuitExpire = new ResultEntity();
                                SuitExpire = await PrinoMex.Current.Connection.CheckNewSuitExpire(true);

                                if (SuitExpire != null)
                                {
                                    // Code M0144 ends this task after queuing an OK/Cancel prompt:
                                    // OK opens NewSuitRiskAssessment in Popup mode with Name and
                                    // Lastname taken from ResultID and ResultValue, while Cancel
                                    // goes to the overview page. Any other code falls through to
                                    // the risk-profile lookup.
                                    if (SuitExpire.ErrorCode == "M0144")
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                            var isConfirm = await currentPage.DisplayAlert(MutualFundResources.SuitExpire_Header, MutualFundResources.SuitExpire_msg,
                                            RegisterResources.OK, RegisterResources.CANCEL);
                                            if (isConfirm)
                                            {
                                                MFAOInfo.Name = SuitExpire.ResultID;
                                                MFAOInfo.Lastname = SuitExpire.ResultValue;
                                                MFAOInfo.WayChoose = NewSuitWayChooseType.Popup;
                                                await NavigationUtils.PushPageWithoutTabBar(currentPage, new NewSuitRiskAssessment(MFAOInfo));
                                            }
                                            else
                                            {
                                                NavigationUtils.GoToOverviewPage();
                                            }
                                        });
                                        return;
                                    }
                                }
                                else
                                {
                                    // A null result queues the session-state alert, yet the task
                                    // goes on to the risk-profile lookup below, so a page can
                                    // still open after that alert.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await currentPage.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                    });
                                }
                                // The risk profile is loaded and its page opened unless the
                                // renewal prompt was shown.
                                RiskProfileEntity RiskInfo = new RiskProfileEntity();
                                RiskInfo = await PrinoMex.Current.Connection.GetInfoNewSuit();
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // A null profile shows the session-state alert; an error
                                    // result stops with its error dialog unless its code is 20000,
                                    // which is not reported and falls through to the 20000 branch.
                                    if (RiskInfo == null)
                                    {
                                        await currentPage.DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                        return;
                                    }
                                    if (RiskInfo.IsError())
                                    {
                                        if (RiskInfo.ErrorCode != "20000")
                                        {
                                            await ErrorUtils.ShowErrorDialog(currentPage, RiskInfo);
                                            return;
                                        }
                                    }

                                    // Checked in order: code 20000 opens NewSuitRiskAssessment in
                                    // NewSuit mode; riskExpireDate equal to "0" after trimming
                                    // opens NewSuitExpire; anything else opens
                                    // NewSuitRiskAssessmentFirst with RiskInfo itself marked
                                    // NewSuit. The first two pass only the first and last name.
                                    if (RiskInfo.ErrorCode == "20000")
                                    {
                                        MFAOInfo.Name = RiskInfo.firstName;
                                        MFAOInfo.Lastname = RiskInfo.lastName;
                                        MFAOInfo.WayChoose = NewSuitWayChooseType.NewSuit;
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new NewSuitRiskAssessment(MFAOInfo));
                                    }
                                    else if (RiskInfo.riskExpireDate.GetValueOrDefault("").Trim() == "0")
                                    {
                                        MFAOInfo.Name = RiskInfo.firstName;
                                        MFAOInfo.Lastname = RiskInfo.lastName;
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new NewSuitExpire(MFAOInfo));
                                    }
                                    else
                                    {
                                        RiskInfo.WayChoose = NewSuitWayChooseType.NewSuit;
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage, new NewSuitRiskAssessmentFirst(RiskInfo));
                                    }
                                });
                                // Runs on the background task right after the main-thread block is
                                // queued, so the sign is removed without waiting for the page
                                // choice or the push.
                                Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            });
                        }
                        else
                        {
                            // Same M0671 prompt as in case 79, queued on the main thread.
                            if (response.ErrorCode.GetValueOrDefault("").Trim().Equals("M0671"))
                            {

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                    var isConfirm = await NavigationUtils.GetCurrentPage().DisplayAlert("", response.ErrorMessage,
                                              StringResources.button_ok, StringResources.button_Cancel);

                                    if (isConfirm)
                                    {
                                        NavigationUtils.GoToSyrorelAppStore();
                                        NavigationUtils.GoToOverviewPageOrLoginPage();
                                    }
                                });
                            }
                            else
                            {
                                Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                                // Cancellation throws into the catch below, which removes the sign
                                // and shows nothing.
                                cancelThead.ThrowIfCancellationRequested();
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.DisplayAlert(null, response.ErrorMessage, StringResources.button_ok);
                                });
                            }
                        }  

                        }
                        
                    catch (Exception e)
                    {
                        // Every exception from this case's awaited code ends here with the sign
                        // removed and no message shown.
                        Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                    }

                    break;
                // Same flow as case 80, opening DividendPage for the first account.
                case "96": //"ปันผล"
                    try
                    {
                        Task.Run(async () =>
                        {
                            Custom.FullWaitingSign.ShowWaitingSign(currentPage);
                            AccountList response = await PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.Mutual_Fund, true);
                            Custom.FullWaitingSign.RemoveWaitingSign(currentPage);
                            if (response.IsError())
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(Xamarin.Forms.Application.Current.MainPage, response);
                                });
                            }
                            else if ((response != null && response.Account != null && response.Account.Count == 0) || (response == null || (response != null && response.Account == null)))
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.DisplayAlert(MutualFundResources.title_alert_account, MutualFundResources.title_alert_account_detail, StringResources.button_ok);
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new Dividend.DividendPage(response.Account[0]));
                                });
                            }
                        });
                    }
                    catch (Exception e)
                    {

                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps menu ids "1" to "11" to fixed AutomationId pairs, image id first and label id
        /// second; any other id returns a pair of nulls. The constructor calls it with its own menu
        /// id.
        /// </summary>
        public Tuple<string, string> AddAutomation(string menuID)
        {
            string imgAutomationId = null;
            string lblAutomationId = null;
            switch (menuID)
            {
                case "1":
                    imgAutomationId = "img_openaccount_mutualfund";
                    lblAutomationId = "lbl_openaccount_mutualfund";
                    break;
                case "2":
                    imgAutomationId = "img_myportfolio_mutualfund";
                    lblAutomationId = "lbl_myportfolio_mutualfund";
                    break;
                case "3":
                    imgAutomationId = "img_recommendfund_mutualfund";
                    lblAutomationId = "lbl_recommendfund_mutualfund";
                    break;
                case "4":
                    imgAutomationId = "img_smartadvisor_mutualfund";
                    lblAutomationId = "lbl_smartadvisor_mutualfund";
                    break;
                case "5":
                    imgAutomationId = "img_transaction_mutualfund";
                    lblAutomationId = "lbl_transaction_mutualfund";
                    break;
                case "6":
                    imgAutomationId = "img_transhist_mutualfund";
                    lblAutomationId = "lbl_transhist_mutualfund";
                    break;
                case "7":
                    imgAutomationId = "img_SSFRMFLTF_mutualfund";
                    lblAutomationId = "lbl_SSFRMFLTF_mutualfund";
                    break;
                case "8":
                    imgAutomationId = "img_suitability_mutualfund";
                    lblAutomationId = "lbl_suitability_mutualfund";
                    break;
                case "9":
                    imgAutomationId = "img_dividend_mutualfund";
                    lblAutomationId = "lbl_dividend_mutualfund";
                    break;
                case "10":
                    imgAutomationId = "img_comfirmnote_mutualfund";
                    lblAutomationId = "lbl_comfirmnote_mutualfund";
                    break;
                case "11":
                    imgAutomationId = "img_statement_mutualfund";
                    lblAutomationId = "lbl_statement_mutualfund";
                    break;
            }
            return Tuple.Create(imgAutomationId, lblAutomationId);
        }
    }
}
