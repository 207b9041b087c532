/*
 * Shows a notification's detail as a web view with up to two optional action buttons below it, and
 * sends analytics events and campaign-banner log calls. There are three ways in. The object
 * constructor renders at once through LoadPage. The ID constructor stores the ID, and OnAppearing
 * fetches the entity in the background and then calls LoadPage and PushLayoutChanged on the main
 * thread. The URL constructor only points the web view at the URL. The push-banner flags on
 * SAL.PrinoMex.Current and PushNotificationInfo.Current are shared with the rest of the app, and
 * this page clears them after logging and on disappearing.
 */
namespace BrasaRex.Views.Notification
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using BrasaRex.Services;
    using BrasaRex.DTO;
    using BrasaRex.Resources;
    using Rg.Plugins.Popup.Services;
    using BrasaRex.Views.Custom;
    using BrasaRex.SAL;
    using System.Threading.Tasks;
    using System.Threading;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationDetailPage : ContentPage
    {
        /// <summary>
        /// Holds the entity shown on the page. The object constructor sets it at once; for the ID
        /// path it stays null until OnAppearing's fetch finishes. Both action click handlers read
        /// it without a null check, so the buttons must not be usable before it is set.
        /// </summary>
        private NotificationMessageEntity notiData = null;

        /// <summary>
        /// Passed to ContentUtils.GotoPage when an in-app action button is tapped.
        /// </summary>
        CancellationTokenSource cancelSource;

        /// <summary>
        /// Set only by the ID constructor. A positive value makes OnAppearing fetch the
        /// notification. OnDisappearing resets it to null, so the fetch runs only on the first
        /// appearance after construction.
        /// </summary>
        private int? NotificationID { get; set; } = null;
        /// <summary>
        /// Kept so the deferred LoadPage call in OnAppearing can pick the same back-button colour
        /// the constructor used.
        /// </summary>
        private bool BackWhiteButton { get; set; } = false;

        /// <summary>
        /// Delegates to the URL constructor with the white back button.
        /// </summary>
        public NotificationDetailPage(string url) : this(url, true)
        { }
        /// <summary>
        /// Field initialisers run before any constructor body, so SAL.PrinoMex.Current.Connection
        /// must already be set when the page is created. Notifications with no link of their own
        /// get their detail URL built from this base.
        /// </summary>
        private readonly string urlNotiDetailPage = SAL.PrinoMex.Current.Connection.ServerUrl + SAL.PrinoMex.Current.Connection.ServicePath + "/resource/NotificationDetailPage.aspx";
        Style ButtonPrimary = (Style)Xamarin.Forms.Application.Current.Resources["Style-Button-Primary"];
        Style ButtonSecondary = (Style)Xamarin.Forms.Application.Current.Resources["Style-Button-Secondary"];
        /// <summary>
        /// The content is not known yet. It only records the ID and the back-button colour;
        /// OnAppearing loads and renders the notification.
        /// </summary>
        public NotificationDetailPage(int notiID, bool _backWhite)
        {
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);

            BackWhiteButton = _backWhite;

            // Runs after InitializeComponent because it sets visibility on the XAML-defined back
            // buttons.
            LoadNotiData(notiID, _backWhite);
            cancelSource = new CancellationTokenSource();

            WebContent.Margin = new Thickness(0);
            // Keeps the web view's height equal to the page height whenever the page is resized.
            SizeChanged += (sender, e) =>
            {
                WebContent.HeightRequest = Height;
            };
        }

        public NotificationDetailPage(NotificationMessageEntity objNoti, bool _backWhite)
        {
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);

            BackWhiteButton = _backWhite;

            // Renders immediately, so notiData is set before any action button can be tapped.
            LoadPage(objNoti, _backWhite);
            cancelSource = new CancellationTokenSource();
            
            //GA
            var _notiType = PushNotificationInfo.Current?.NotificationType;
            // These are read here, before Task.Run, so the background logging uses the banner
            // values present when the page was built.
            var _notiProductCode = SAL.PrinoMex.Current.PushBannerProductCode;
            var _notiLeadRefNo = SAL.PrinoMex.Current.PushBannerLeadRefNo;

            var gacmsg = objNoti.GetSubject();
            SAL.PrinoMex.Current.PostEvent("PushNotification", "PushNotificationDetailShow", gacmsg);
            SAL.PrinoMex.Current.PostPageView("PushNotificationDetail", "PushNotification");
            // Runs campaign-banner logging off the UI thread. Type "4" push info does nothing. A
            // type 5 notification matching the push-banner flow's ID is logged with the flow's
            // product code and lead ref no, and the flow flag is cleared. Any other type 5 is
            // logged with empty codes. Failures are swallowed, so logging never affects the page.
            Task.Run(async () =>
            {
                //Async Check Campaign Banner
                //Noti Type 4 Open Campaign Banner
                if (_notiType != null && !ExtentionStaticClass.IsNullOrEmpty(_notiType) && PushNotificationInfo.Current.NotificationType == "4")
                {

                }
                else if (SAL.PrinoMex.Current.IsFlowPushBannerDetail &&
                    (objNoti.NotificationType ?? 0) == 5 &&
                    SAL.PrinoMex.Current.IsFlowPushBannerNotiID == objNoti.NotificationID)
                {
                    try
                    {
                        await SAL.PrinoMex.Current.Connection.Goto_AddLogCampaignBanner(
                                    _notiProductCode,
                                    _notiLeadRefNo,
                                    objNoti.NotificationID.ToString(),
                                    "2");
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception) { }

                    PushNotificationInfo.Current = null;
                    SAL.PrinoMex.Current.IsFlowPushBannerDetail = false;
                }
                else if ((objNoti.NotificationType ?? 0) == 5)
                {
                    try
                    {
                        await SAL.PrinoMex.Current.Connection.Goto_AddLogCampaignBanner("", "", objNoti.NotificationID.ToString(), "2");
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception) { }
                }

            // Clears the push info on every branch, including the type "4" one, so the same push
            // is not handled again.
            PushNotificationInfo.Current = null;
            });
            // Re-applies the web view and button-bar split each time the layout changes.
            this.LayoutChanged += (sender, e) =>
            {
                PushLayoutChanged();
            };
        }

        /// <summary>
        /// Shows an arbitrary URL with no action buttons and no notification data.
        /// </summary>
        public NotificationDetailPage(string url, bool _backWhite)
        {
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);

            BackWhiteButton = _backWhite;

            WebContent.Uri = url;
            if (_backWhite)
            {
                BackWhite.IsVisible = true;
            }
            else
            {
                BackBlack.IsVisible = true;
            }
            WebContent.Margin = new Thickness(0);
        }

        /// <summary>
        /// Only stores the ID and picks the back button; the actual loading is deferred to
        /// OnAppearing.
        /// </summary>
        public void LoadNotiData(int notiID, bool _backWhite)
        {
            NotificationID = notiID;
            if (_backWhite)
            {
                BackWhite.IsVisible = true;
            }
            else
            {
                BackBlack.IsVisible = true;
            }
        }

        /// <summary>
        /// Picks the URL for the web view and configures the action buttons. Types 4, 5 and 22 with
        /// a blank LinkURL get the built detail page plus buttons. Every other case, including a
        /// non-blank LinkURL, just loads LinkURL. A null entity loads an empty Uri.
        /// </summary>
        public void LoadPage(NotificationMessageEntity objNoti, bool _backWhite)
        {
            if (_backWhite)
            {
                BackWhite.IsVisible = true;
            }
            else
            {
                BackBlack.IsVisible = true;
            }

            notiData = objNoti;
            string linkContent = "";
            if (objNoti != null)
            {
                if (objNoti.NotificationType == 4 ||
                    objNoti.NotificationType == 5 ||
                    objNoti.NotificationType == 22)
                {
                    // GetValueOrDefault guards a null LinkURL so that Trim cannot throw;
                    // whitespace-only links count as blank.
                    if (ExtentionStaticClass.IsNullOrEmpty(ExtentionStaticClass.GetValueOrDefault(objNoti.LinkURL, "").Trim()))
                    {
                        // Example: ID 42, customer ID X and language "th" give the base URL with
                        // "?pid=42&xid=X&xlg=TH". A null language falls back to "EN".
                        linkContent = urlNotiDetailPage + "?pid=" + objNoti.NotificationID.ToString() +
                                  "&xid=" + SAL.PrinoMex.Current.Connection.CustomerIDBZB +
                                  "&xlg=" + ExtentionStaticClass.GetValueOrDefault(SAL.PrinoMex.Current.Language, "EN").ToUpper();

                        // Null action types count as 0, so a notification with neither action set
                        // hides both buttons and leaves the web view unpadded.
                        if ((objNoti.ActionType1 ?? 0) == 0 && 
                            (objNoti.ActionType2 ?? 0) == 0)
                        {
                            ViewAction1.IsVisible = false;
                            ViewAction2.IsVisible = false;


                            WebContent.Margin = new Thickness(0);
                        }
                        else
                        {
                            // Action type 2 always shows the generic "more detail" button. Action
                            // type 1 shows only when ActionDetail1 has a page target, using the
                            // notification's own text and icon. Anything else hides the button.
                            if (objNoti.ActionType1 == 2)
                            {
                                ViewAction1.IsVisible = true;

                                // An Auto-width column lets the visible button size to its
                                // content.
                                actionLayout.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Auto);

                                actionLabel1.Text = StringResources.NotificationDetail_MoreDetail;
                                actionImage1.Source = ImageSource.FromResource("BrasaRex.Images.Notification.btn_more_detail.png");
                            }
                            else if (objNoti.ActionType1 == 1 && !string.IsNullOrEmpty(objNoti.ActionDetail1))
                            {
                                ViewAction1.IsVisible = true;
                                actionLayout.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Auto);

                                // Only an exact lowercase "th" selects the Thai text; any other
                                // value, or null, selects the English text.
                                actionLabel1.Text = ContentUtils.GetActionButtonDisplayText((SAL.PrinoMex.Current.Language ?? "EN") == "th" ? objNoti.TxtTH1 : objNoti.TxtEN1);
                                actionImage1.Source = ContentUtils.GetActionButtonDisplayImage(objNoti.IconName1);
                            }
                            else
                            {
                                ViewAction1.IsVisible = false;
                            }

                            if (objNoti.ActionType2 == 2)
                            {
                                ViewAction2.IsVisible = true;

                                actionLayout.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Auto);
                                actionLabel2.Text = StringResources.NotificationDetail_MoreDetail;
                                actionImage2.Source = ImageSource.FromResource("BrasaRex.Images.Notification.btn_more_detail.png");

                                // The 80-unit spacing is added only when both buttons are visible,
                                // so a single button gets no gap.
                                if (ViewAction1.IsVisible)
                                {
                                    actionLayout.ColumnSpacing = 80;
                                }
                            }
                            else if (objNoti.ActionType2 == 1 && !string.IsNullOrEmpty(objNoti.ActionDetail2))
                            {
                                ViewAction2.IsVisible = true;

                                actionLayout.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Auto);
                                actionLabel2.Text = ContentUtils.GetActionButtonDisplayText((SAL.PrinoMex.Current.Language ?? "EN") == "th" ? objNoti.TxtTH2 : objNoti.TxtEN2);
                                actionImage2.Source = ContentUtils.GetActionButtonDisplayImage(objNoti.IconName2);

                                if (ViewAction1.IsVisible)
                                {
                                    actionLayout.ColumnSpacing = 80;
                                }
                            }
                            else
                            {
                                ViewAction2.IsVisible = false;
                            }

                            //SetLayout
                            if (!ViewAction1.IsVisible && !ViewAction2.IsVisible)
                            {
                                WebContent.Margin = new Thickness(0);

                                AbsoluteLayout.SetLayoutBounds(actionLayout, new Rectangle(0, 1, 1, 0));
                            }
                        }

                    }
                    else
                    {
                        linkContent = objNoti.LinkURL;
                    }


                }
                else
                {
                    linkContent = objNoti.LinkURL;
                }
            }
            else
            {
                linkContent = "";
            }

            // Always assigned last, so every branch ends with the web view pointed at the chosen
            // link.
            WebContent.Uri = linkContent;

        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the default pop does not also run on
        /// top of the manual navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PrinoMex.Current.IsNewOverviewGridPage)
            {
                NavigationUtils.GoToOverviewPage();
            }
            else
            {
                Navigation.PopAsync();
            }

            return true;
        }

        /// <summary>
        /// The on-screen back button follows the same rule as the hardware back: go to the overview
        /// page when that mode is on, otherwise pop.
        /// </summary>
        public void BackButtonTapped(object sender, EventArgs e)
        {
            if (PrinoMex.Current.IsNewOverviewGridPage)
            {
                // Both actions are queued to the main thread in order, so the waiting sign is
                // shown before navigation starts and removed after GoToOverviewPage returns.
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(() => FullWaitingSign.ShowWaitingSign(this));
                    Device.BeginInvokeOnMainThread(() => 
                    {
                        NavigationUtils.GoToOverviewPage();
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                });
            }
            else
            {
                Navigation.PopAsync();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only the ID constructor sets NotificationID, so the entity and URL paths skip the
            // whole fetch.
            if (this.NotificationID != null)
            {
                if (this.NotificationID.Value > 0)
                {
                    Task.Run(async () =>
                    {
                        try
                        {
                            Device.BeginInvokeOnMainThread(() => FullWaitingSign.ShowWaitingSign(this));
                            // The fetch runs on the background task; LoadPage and
                            // PushLayoutChanged touch views, so they are marshalled to the main
                            // thread.
                            this.notiData = await SAL.PrinoMex.Current.Connection.GetNotificationSYROREL(this.NotificationID.Value);
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                LoadPage(this.notiData, this.BackWhiteButton);
                                PushLayoutChanged();

                            });
                            Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));



                            //GA
                            var _notiType = PushNotificationInfo.Current?.NotificationType;
                            var _notiProductCode = SAL.PrinoMex.Current.PushBannerProductCode;
                            var _notiLeadRefNo = SAL.PrinoMex.Current.PushBannerLeadRefNo;

                            //Async Check Campaign Banner
                            //Noti Type 4 Open Campaign Banner
                            if (PushNotificationInfo.Current != null && PushNotificationInfo.Current.NotificationType == "4")
                            {

                            }
                            else if (SAL.PrinoMex.Current.IsFlowPushBannerDetail && 
                                (PushNotificationInfo.Current.NotificationType == "5")  && 
                                PushNotificationInfo.Current.NotificationID == this.notiData.NotificationID )
                            {
                                try
                                {
                                    await SAL.PrinoMex.Current.Connection.Goto_AddLogCampaignBanner(
                                                PushNotificationInfo.Current.ProductCode,
                                                PushNotificationInfo.Current.LeadRefNo,
                                                this.notiData.NotificationID.ToString(),
                                                "2");

                                    PushNotificationInfo.Current = null;
                                    SAL.PrinoMex.Current.IsFlowPushBannerDetail = false;
                                }
                                catch (OperationCanceledException) { }
                                catch (Exception) { }
                            }
                            else if ((notiData.NotificationType ?? 0) == 5)
                            {
                                try
                                {
                                    await SAL.PrinoMex.Current.Connection.Goto_AddLogCampaignBanner("", "", notiData.NotificationID.ToString(), "2");
                                }
                                catch (OperationCanceledException) { }
                                catch (Exception) { }
                            }

                            // Cleared after every branch so the push is not processed again.
                            PushNotificationInfo.Current = null;
                        }
                        catch
                        {
                            Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Resets the shared push-banner flow state and the ID, so returning to this page does not
        /// re-fetch or re-log.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            try
            {
                SAL.PrinoMex.Current.IsFlowPushBannerDetail = false;
                SAL.PrinoMex.Current.IsFlowPushBannerNotiID = 0;
                this.NotificationID = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Splits the page when a button is visible. The web view gets the full height minus 100
        /// and the button bar gets the bottom 100. Example: height 800 gives the web view
        /// (0,0,1,700) and the bar (0,700,1,100), with widths proportional. A zero height before
        /// the first layout is skipped.
        /// </summary>
        protected void PushLayoutChanged()
        {
            if (this.Height > 0)
            {
                if (ViewAction1.IsVisible || ViewAction2.IsVisible)
                {
                    AbsoluteLayout.SetLayoutBounds(WebContent, new Rectangle(0, 0, 1, Height - 100));
                    AbsoluteLayout.SetLayoutFlags(WebContent, AbsoluteLayoutFlags.WidthProportional);

                    AbsoluteLayout.SetLayoutBounds(actionLayout, new Rectangle(0, Height - 100, 1, 100));
                    AbsoluteLayout.SetLayoutFlags(actionLayout, AbsoluteLayoutFlags.WidthProportional);
                }
            }
        }

        /// <summary>
        /// Action type 2 opens ActionDetail1 externally and records callback action "1". Action
        /// type 1 navigates in-app and records "2". Other types record nothing.
        /// </summary>
        private async void ButtonAction1_Clicked(object sender, EventArgs e)
        {
            // The type and ID are copied into locals so the background callback uses the values
            // from the moment of the click.
            int __actionType = 0; int __notiType = 0; int __notiID = 0;
            __notiType = notiData.NotificationType ?? 0;
            __notiID = notiData.NotificationID;

            var gacmsg = notiData.SubjectEN;
            SAL.PrinoMex.Current.PostEvent("PushNotification", "ClickPushNotificationDetailAction1", gacmsg);

            if (notiData.ActionType1 == 2)
            {
                try
                {
                    // Opening the URL is wrapped in a catch, so a failure there is ignored and the
                    // callback is still sent.
                    Xamarin.Forms.Device.OpenUri(GetValidUrlLanding(notiData.ActionDetail1));
                }
                catch
                { }

                __actionType = 1;
            }
            else if (notiData.ActionType1 == 1)
            {
                // Awaited so the callback is only queued after navigation completes.
                await ContentUtils.GotoPage(this, notiData.ActionDetail1, cancelSource);

                __actionType = 2;
            }

            //Send CallBack
            if (__actionType > 0)
            {
                // The callback is sent only for type 5 notifications. The final "1" marks the
                // first button, and the product code and lead ref no are read when the task runs.
                Task.Run(async () =>
                {
                    try
                    {
                        if (__notiType == 5)
                        {
                            await SAL.PrinoMex.Current.Connection.CallBack_AddLogCampaignBanner(
                                SAL.PrinoMex.Current.PushBannerProductCode,
                                SAL.PrinoMex.Current.PushBannerLeadRefNo,
                                __notiID.ToString(),
                                __actionType.ToString(),
                                "1");
                        }
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception) { }
                });
            }
        }

        /// <summary>
        /// Mirrors ButtonAction1_Clicked for the second button's fields. The callback's final
        /// argument is "2".
        /// </summary>
        private async void ButtonAction2_Clicked(object sender, EventArgs e)
        {
            int __actionType = 0; int __notiType = 0; int __notiID = 0;
            __notiType = notiData.NotificationType ?? 0;
            __notiID = notiData.NotificationID;

            var gacmsg = notiData.SubjectEN;
            SAL.PrinoMex.Current.PostEvent("PushNotification", "ClickPushNotificationDetailAction2", gacmsg);

            if (notiData.ActionType2 == 2)
            {
                try
                {
                    Xamarin.Forms.Device.OpenUri(GetValidUrlLanding(notiData.ActionDetail2));
                }
                catch { }

                __actionType = 1;
            }
            else if (notiData.ActionType2 == 1)
            {
                await ContentUtils.GotoPage(this, notiData.ActionDetail2, cancelSource);

                __actionType = 2;
            }

            //Send CallBack
            if (__actionType > 0)
            {
                Task.Run(async () =>
                {
                    try
                    {
                        if (__notiType == 5)
                        {
                            await SAL.PrinoMex.Current.Connection.CallBack_AddLogCampaignBanner(
                                SAL.PrinoMex.Current.PushBannerProductCode,
                                SAL.PrinoMex.Current.PushBannerLeadRefNo,
                                __notiID.ToString(),
                                __actionType.ToString(),
                                "2");
                        }
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception) { }
                });
            }
        }

        private Uri GetValidUrlLanding(string urlLanding)
        {
            // Null becomes an empty string before Trim, so a null detail falls through every
            // attempt to the fallback.
            urlLanding = ExtentionStaticClass.GetValueOrDefault(urlLanding, "").Trim();
            Uri uri;
            if (!Uri.TryCreate(urlLanding, UriKind.Absolute, out uri))
            {
                if (!Uri.TryCreate(Uri.EscapeUriString(urlLanding), UriKind.Absolute, out uri))
                {
                    if (!Uri.TryCreate("http://" + Uri.EscapeUriString(urlLanding), UriKind.Absolute, out uri))
                    {
                        if (!Uri.TryCreate("http://" + Uri.EscapeUriString(System.Text.RegularExpressions.Regex.Replace(urlLanding, @"\s+", "")), UriKind.Absolute, out uri))
                        {
                            uri = new Uri("http://invalid.urlanding");
                        }
                    }
                }
            }
            return uri;
        }
    }
}
