/*
 * Shows notification messages as a day-grouped list inside a stack layout, and sends a tapped
 * message to the screen or flow that matches its NotificationType. The constructor flattens the
 * incoming messages into header and body entries and assigns them to ItemSource. The bindable
 * property's change callback then hands them to BindData, which sets first and last row flags,
 * binds them to the list view and sizes the layout. Selecting a row logs it, clears the selection
 * and runs RowsData_ItemSelected. After a short delay, that method reports the message as read on
 * a background task and asks an attached NotificationContentView to reload. On a second task it
 * picks a destination per type, posting page work to the main thread; the isClick and _isProcessed
 * flags turn away a tap that arrives while an earlier one is still being handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.WebServices;
using BrasaRex.ViewModels.MakeAPay;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.BillAlert;
using BrasaRex.Views.CardActivation;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DVP;
using BrasaRex.Views.EmailVerification;
using BrasaRex.Views.MakeAPay;
using BrasaRex.Views.NDID;
using BrasaRex.Views.NDID.DStatement;
using BrasaRex.Views.NDID.IDP;
using BrasaRex.Views.OpenAccOnline.ActivateDebitCard;
using BrasaRex.Views.OpenAccOnline.ApplyDebitCard;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.TransferSwift;
using BrasaRex.Views.TravelCard.CardActive;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.NDID.NDIDPDPAHelper;

namespace BrasaRex.Views.Notification
{
    /// <summary>
    /// A StackLayout that holds a single list view of notification entries. The page it receives is
    /// the anchor for pages pushed from a row and the host of the waiting sign.
    /// </summary>
    public class NotificationGroup : StackLayout
    {
        /// <summary>
        /// Page given to each row cell, to the waiting-sign calls and to navigation; set once in
        /// the constructor.
        /// </summary>
        Page currentPage;

        /// <summary>
        /// Declared TwoWay with OnItemSourceChanged as its change callback, so assigning
        /// ItemSource, as the constructor does at its end, is what fills the list view. The default
        /// is null, so the first non-null assignment raises the callback.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty =
                BindableProperty.Create("ItemSource", typeof(NotificationMessageList), typeof(NotificationGroup), null, BindingMode.TwoWay, null, OnItemSourceChanged);

        public NotificationMessageList ItemSource
        {
            get { return (NotificationMessageList)base.GetValue(ItemSourceProperty); }
            set { base.SetValue(ItemSourceProperty, value); }
        }

        /// <summary>
        /// Static callback required by BindableProperty; it casts the bindable back to this control
        /// and forwards the new list. A null new value reaches BindData, which returns without
        /// binding anything.
        /// </summary>
        private static void OnItemSourceChanged(BindableObject bindable, object oldValue, object newValue) => ((NotificationGroup)bindable).BindData((NotificationMessageList)newValue);


        /// <summary>
        /// Optional container passed to every row cell. When it is a NotificationContentView, it is
        /// asked to reload after a row is opened.
        /// </summary>
        private ContentView _contentView;
        /// <summary>
        /// The one list view this layout shows; it is built in the constructor and added to
        /// Children only by BindData.
        /// </summary>
        private ListView RowsData;
        /// <summary>
        /// Gate for the make-a-pay case (type 10), so a second pre-bill request is not started
        /// while one is in progress. The bill alert case also resets it in its catch block.
        /// </summary>
        bool _isProcessed = false;
        /// <summary>
        /// Set when a tap is accepted and cleared when its handling finishes; a tap that finds it
        /// set is dropped after removing the waiting sign.
        /// </summary>
        bool isClick = false;

        /// <summary>
        /// Shortcut with no data. The flattened list stays empty, so BindData returns early and the
        /// list view is never added to the layout.
        /// </summary>
        public NotificationGroup(Page contentPage)
            : this(contentPage, null)
        {
        }

        /// <summary>
        /// Shortcut with no content view, so no reload is requested after a row is opened.
        /// </summary>
        public NotificationGroup(Page contentPage, NotificationMessageList dataList)
        : this(contentPage, dataList, null)
        {
        }

        /// <summary>
        /// Creates the list view, hooks selection and logs the page view. It then regroups dataList
        /// by day and assigns the result to ItemSource, which triggers BindData. The incoming
        /// entities are reused and their ItemType is overwritten, with new header entities inserted
        /// between them.
        /// </summary>
        public NotificationGroup(Page contentPage, NotificationMessageList dataList, ContentView contentView)
        {
            // Zero padding, margin and spacing let the list view fill the layout edge to edge.
            Padding = new Thickness(0);
            Margin = new Thickness(0);
            Spacing = 0;
            currentPage = contentPage;
            _contentView = contentView;


            // Each row is a new NotificationRowViewCell given the same page and content view;
            // HasUnevenRows lets header and body cells differ in height.
            RowsData = new Custom.CustomListView
            {
                HasUnevenRows = true,
                BackgroundColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.Default,
                ItemTemplate = new DataTemplate(() =>
                {
                    return new NotificationRowViewCell(currentPage, _contentView);
                }),
            };

            // Clearing SelectedItem at the end raises ItemSelected again with a null item, which
            // the null check ignores. Clearing it also lets the same row be tapped again later.
            RowsData.ItemSelected += (sender, arg) =>
            {
                if (arg.SelectedItem != null)
                {
                    // RowsData_ItemSelected is async void, so this call returns at its first
                    // await, and the logging and selection reset below run before any navigation.
                    RowsData_ItemSelected(sender, arg);
                    // Log clicked notification
                    string notificationTitle = (arg.SelectedItem as NotificationMessageEntity).GetSubject();
                    // The subject of the tapped entity is sent as the event label.
                    PrinoMex.Current.PostEvent("PushNotification", "ClickPushNotificationItem", notificationTitle);
                    ((Custom.CustomListView)sender).SelectedItem = null;
                }

            };

            // Log viewed notification list page
            PrinoMex.Current.PostPageView("PushNotificationListPage", "PushNotification");

            // Output list that will hold header entries interleaved with the original message
            // entities.
            var list = new NotificationMessageList { MessageList = new List<NotificationMessageEntity>() };
            // MinValue means no header has been emitted yet, so the first dated message always
            // opens a group.
            DateTime LastDate = DateTime.MinValue;
            // Counts rows since the last header: -1 before any header, and reset to 0 whenever a
            // header is emitted.
            int RawsPerDays = -1;

            // Flattens the incoming messages into one list with a header entry for each day. A
            // header is added for the first dated message and whenever a message's date differs from the
            // previous header's date. A message with no CreatedDate stays in the current day's
            // group.
            foreach (var item in dataList?.MessageList ?? new List<NotificationMessageEntity>())
            {
                // Header แบ่งกลุ่มตามวัน
                if (item.CreatedDate.HasValue && (LastDate.Equals(DateTime.MinValue) || LastDate.Date != item.CreatedDate.Value.Date))
                {
                    // Example: messages dated day A, A, A, then B produce Header(A), m1 Body, m2
                    // Bottom, m3 Body, Header(B), m4 Body. The message that opens a group is added
                    // here as Body.
                    LastDate = item.CreatedDate.Value.Date;
                    // Header entries carry only the day and an ItemType; no NotificationID or
                    // NotificationType is set on them.
                    list.MessageList.Add(new NotificationMessageEntity { CreatedDate = LastDate, ItemType = ListItemType.Header });
                    item.ItemType = ListItemType.Body;
                    list.MessageList.Add(item);
                    // The continue skips the counter step below, so the message that opened the
                    // group does not advance RawsPerDays past 0.
                    RawsPerDays = 0;
                    continue;
                }

                // Body
                item.ItemType = ListItemType.Body;
                list.MessageList.Add(item);

                // Only the row right after a group's opening message sees 0 here and is marked
                // Bottom; later rows keep Body. An undated message before any header sees -1,
                // stays Body and moves the counter to 0, so the next row in that run becomes
                // Bottom.
                if (RawsPerDays == 0)
                {
                    item.ItemType = ListItemType.Bottom;
                }


                RawsPerDays++;
            }

            // Assigning here fires OnItemSourceChanged and so BindData, after RowsData and its
            // selection handler already exist.
            ItemSource = list;
        }

        /// <summary>
        /// Gives each entry its position flags, binds the entries to the list view, adds the list
        /// view to this layout and sets a height of 97 per entry.
        /// </summary>
        void BindData(NotificationMessageList dataList)
        {
            BackgroundColor = Color.White;
            // A null list, a null MessageList or an empty list leaves the layout white and empty,
            // with RowsData never added to Children.
            if (dataList == null || (dataList.MessageList == null || dataList.MessageList.Count <= 0))
                return;

            // Only index 0 gets IsFirstRow and only the last index gets IsLastRow; a single-entry
            // list gets both. Headers count as rows here, so the first row is a header whenever
            // the first message was dated.
            for (int i = 0; i < dataList.MessageList.Count; i++)
            {
                bool IsFirstRow = false;
                bool IsLastRow = false;

                if (i == (dataList.MessageList.Count - 1))
                    IsLastRow = true;

                if (i == 0)
                    IsFirstRow = true;

                dataList.MessageList[i].IsFirstRow = IsFirstRow;
                dataList.MessageList[i].IsLastRow = IsLastRow;
            }

            this.RowsData.ItemsSource = dataList.MessageList;
            this.Children.Add(RowsData);
            // The height counts every entry, headers included: a header plus two messages gives 3
            // × 97 = 291.
            this.HeightRequest = 97 * dataList.MessageList.Count;
        }

        /// <summary>
        /// เปิดการแจ้งเตือนขึ้นมาให้อ่าน 
        /// </summary>
        async void RowsData_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Waits 400 ms before checking the gate, then shows the waiting sign; the later
            // removal happens only after both background tasks below have finished.
            await Task.Delay(400);
            FullWaitingSign.ShowWaitingSign(currentPage);
            // A tap that arrives while an earlier one is still being handled only flashes the
            // waiting sign and returns.
            if (isClick)
            {
                FullWaitingSign.RemoveWaitingSign(currentPage);
                return;
            }
            // Always true here because the branch above returned; this is where the tap claims the
            // gate.
            if (!isClick)
            {
                isClick = true;
                // The selected item is captured here because the ItemSelected handler clears
                // SelectedItem as soon as this method yields.
                var notiEntity = (NotificationMessageEntity)e.SelectedItem;

                // First background step: report the message as read, then ask the content view to
                // reload. Any exception is swallowed so that the navigation step still runs.
                await Task.Run(() =>
                {
                    try
                    {
                        if (notiEntity != null)
                        {
                            // The listed types are reported read unconditionally, type 99 never,
                            // and every other type only when it carries a redirect link. A type
                            // such as 21, which is not listed, is therefore marked read only when
                            // it has a link.
                            switch (notiEntity.NotificationType)
                            {
                                case 1:
                                case 2:
                                case 4:
                                case 5:
                                case 8:
                                case 9:
                                case 10:
                                case 11:
                                case 12:
                                case 13:
                                case 15:
                                case 16:
                                case 17:
                                case 19:
                                case 20:
                                case 22:
                                case 24:
                                case 25:
                                case 26:
                                case 28:
                                case 30:
                                case 32:
                                case 38:
                                case 40:
                                    PrinoMex.Current.Connection.UpdateReadNotificationSYROREL(notiEntity.NotificationID);
                                    break;
                                case 99:
                                    break;
                                default:
                                    if (notiEntity.HasLinkRedirect())
                                    {
                                        PrinoMex.Current.Connection.UpdateReadNotificationSYROREL(notiEntity.NotificationID);
                                    }
                                    break;
                            }
                        }

                        // The reload is posted to the main thread because this code runs inside
                        // Task.Run. It is skipped when _contentView is null or of another type.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (_contentView is NotificationContentView)
                            {
                                ((NotificationContentView)_contentView).ReloadData();
                            }
                        });
                    }
                    catch (Exception)
                    {

                    }
                });

                // Second background step, awaited so that the waiting-sign removal at the end
                // follows it. Each case either posts navigation straight to the main thread or
                // awaits a service call first, and posted work may still run after this task
                // completes.
                await Task.Run(async () =>
                {


                    if (notiEntity != null)
                    {
                        // The default section sits before several case labels, but C# matches case
                        // labels regardless of their order. Types 17, 25, 20, 9, 10, 12, 21, 24,
                        // 15, 38, 40, 26 and 16 therefore still reach their own sections.
                        switch (notiEntity.NotificationType)
                        {
                            //Welcome BrasaRex
                            case 1:
                                // The default address is built from the server URL, the service
                                // path and the upper-cased language. With a redirect link, the
                                // link is used instead as a format string whose {0} receives the
                                // trimmed, upper-cased language: a link ending in _{0}.html with
                                // language th gives _TH.html.
                                string welcomeUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + "/resource/WelcomeBrasaRex_" + PrinoMex.Current.Language.ToUpper() + ".html";
                                if (notiEntity.HasLinkRedirect())
                                {
                                    welcomeUrl = notiEntity.LinkURL;
                                    welcomeUrl = String.Format(welcomeUrl, PrinoMex.Current.Language.GetValueOrDefault("EN").Trim().ToUpper());
                                }
                                // The page is built on the background thread; only the push is
                                // posted to the main thread.
                                var welcomePage = new NotificationDetailPage(welcomeUrl);

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                        welcomePage);
                                });

                                break;

                            //แจ้งเตือน (Privilege) กดกระดิ่ง
                            case 2:
                            case 19:
                                // Types 2 and 19 open the privilege page modally with the
                                // notification's ID, rather than through the tab-bar-less push
                                // used by most other cases.
                                var privilegePage = new PrivilegePage(notiEntity.NotificationID);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.Navigation.PushModalAsync(privilegePage);
                                });
                                break;

                            //Announcement
                            case 99:
                                // The whole entity goes to the announcement page, which is pushed
                                // modally.
                                var announcementPage = new AnnouncementDetailPage(notiEntity);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.Navigation.PushModalAsync(announcementPage);
                                });
                                break;

                            case 4:
                            case 5:
                            case 11:
                                // A redirect link takes precedence. Without one, the entity-based
                                // detail page opens only if at least one of the Thai or English
                                // large image paths or page details is non-empty; otherwise this
                                // tap does nothing.
                                if (notiEntity.HasLinkRedirect())
                                {
                                    string url = "";
                                    url = notiEntity.LinkURL;
                                    url = String.Format(url, PrinoMex.Current.Language.GetValueOrDefault("EN").Trim().ToUpper());

                                    var newPage = new NotificationDetailPage(url, false);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                           newPage);
                                    });

                                }
                                else if (!(notiEntity.LargeImagePathTH.IsNullOrEmpty() && notiEntity.LargeImagePathEN.IsNullOrEmpty() && notiEntity.PageDetailTH.IsNullOrEmpty() && notiEntity.PageDetailEN.IsNullOrEmpty()))
                                {
                                    var newPage = new NotificationDetailPage(notiEntity, true);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                            newPage);
                                    });
                                }
                                break;

                            case 22:
                                // Type 22 ignores any redirect link. It opens the entity-based
                                // page only under the same at-least-one-field test used for types
                                // 4, 5 and 11.
                                if (!(notiEntity.LargeImagePathTH.IsNullOrEmpty() && notiEntity.LargeImagePathEN.IsNullOrEmpty() && notiEntity.PageDetailTH.IsNullOrEmpty() && notiEntity.PageDetailEN.IsNullOrEmpty()))
                                {
                                    var newPage = new NotificationDetailPage(notiEntity, true);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                            newPage);
                                    });
                                }
                                break;

                            default:
                                // Unlisted types open a link page when a link exists and otherwise
                                // do nothing beyond the read update.
                                if (notiEntity.HasLinkRedirect())
                                {
                                    string url = "";

                                    url = notiEntity.LinkURL;
                                    url = String.Format(url, PrinoMex.Current.Language.GetValueOrDefault("EN").Trim().ToUpper());

                                    var newPage = new NotificationDetailPage(url, false);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                           newPage);
                                    });
                                }
                                break;

                            //JHWD
                            //Activate กดกระดิ่ง
                            case 17:
                                // The whole sequence runs on the main thread, including the
                                // awaited service calls. The cached DCardCircuitBreakers are
                                // fetched again only when missing or in error, and the result is
                                // stored on PrinoMex.Current for later checks.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (PrinoMex.Current.DCardCircuitBreakers == null ||
                                                        PrinoMex.Current.DCardCircuitBreakers.IsError())
                                    {
                                        PrinoMex.Current.DCardCircuitBreakers =
                                            await PrinoMex.Current.Connection.GetDCardCircuitBreaker();
                                    }

                                    // The activation page is pushed only when
                                    // CheckCircuitBreakerDCard returns false for Activate_Card; a
                                    // true result ends the flow here.
                                    if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(
                                        PrinoMex.Current.DCardCircuitBreakers,
                                        JHWDebitcardMenu.Activate_Card, currentPage, true))
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(
                                            currentPage,
                                            new ActivateDebitCardPage());
                                    }
                                });

                                break;
                            //JHWD
                            //Apply กดกระดิ่ง
                            case 25:
                                // Same circuit-breaker gate as type 17, but checked against
                                // Apply_Card.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (PrinoMex.Current.DCardCircuitBreakers == null ||
                                                        PrinoMex.Current.DCardCircuitBreakers.IsError())
                                    {
                                        PrinoMex.Current.DCardCircuitBreakers =
                                            await PrinoMex.Current.Connection.GetDCardCircuitBreaker();
                                    }

                                    if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(
                                        PrinoMex.Current.DCardCircuitBreakers,
                                        JHWDebitcardMenu.Apply_Card, currentPage, true))
                                    {
                                        // The apply page opens only when the customer has a
                                        // DSaving account, and it receives the number of the first
                                        // such account. Find and FirstOrDefault use the same
                                        // predicate, so they agree on which account that is.
                                        var accountList = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false);
                                        if (accountList.Account.Where(accounts => accounts.AccType == AccountType.DSaving).FirstOrDefault() != null)
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new ApplyDebitCardPage(accountList.Account.Find(account => account.AccType == AccountType.DSaving).AccNo));
                                        }
                                    }
                                });
                                break;

                            //เข้า Global menu
                            case 20:
                                // Uses the MenuID as text, or the literal "35" when MenuID is
                                // null. The stored value is cleared right after ExecuteMenu so it
                                // does not carry over to a later login.
                                PrinoMex.Current.GoToMenuAfterLogin = notiEntity.MenuID != null ? notiEntity.MenuID.ToString() : "35";

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    MenuUtils.ExecuteMenu(this.currentPage, PrinoMex.Current.GoToMenuAfterLogin);
                                    PrinoMex.Current.GoToMenuAfterLogin = null;
                                });
                                break;

                            //Travel card
                            case 9:
                                // Only MenuID 39 is handled; any other MenuID for type 9 does
                                // nothing here.
                                if (notiEntity.MenuID == 39)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // isClick is set again inside the posted work because the
                                        // background task clears it when its switch ends, possibly
                                        // before this runs. Each of the three exit paths below
                                        // clears it.
                                        isClick = true;
                                        // isCircuitBreaker stops the flow when it returns false,
                                        // while CheckCircuitBreaker below stops it when it returns
                                        // true; the two checks use opposite senses.
                                        if (!PrinoMex.Current.isCircuitBreaker("39", currentPage, true, "MENU"))
                                        {
                                            isClick = false;
                                            return;
                                        }


                                        // TVCCircuitBreakers is cached the same way as the debit
                                        // card breakers: fetched again only when null or in error.
                                        if (PrinoMex.Current.TVCCircuitBreakers == null || PrinoMex.Current.TVCCircuitBreakers.IsError())
                                        {
                                            PrinoMex.Current.TVCCircuitBreakers = await PrinoMex.Current.Connection.GetTVCCircuitBreaker();
                                        }
                                        if (PrinoMex.Current.Connection.CheckCircuitBreaker(
                                                      PrinoMex.Current.TVCCircuitBreakers,
                                                      TravelCardMenu.Activate_Card,
                                                      currentPage, true))
                                        {
                                            isClick = false;
                                            return;
                                        }
                                        // The card activation page opens only when the account
                                        // list is non-empty and at least one account has
                                        // CardStatus TRACKING.
                                        AccountList accountList = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false);
                                        if (accountList != null && accountList.Account != null && accountList.Account.Count > 0)
                                        {
                                            if (accountList.Account.Where(accounts => accounts.CardStatus == CardStatus.TRACKING).FirstOrDefault() != null)
                                            {
                                                CardActivePage page = new CardActivePage();
                                                await NavigationUtils.PushPageWithoutTabBar(
                                                    currentPage,
                                                    page);
                                            }
                                        }


                                        isClick = false;
                                    });
                                }
                                break;

                            //Make a pay
                            case 10:
                                try
                                {
                                    // _isProcessed turns away a second pass while one is running.
                                    // It is reset after the branches below and in the catch block.
                                    if (!_isProcessed)
                                    {
                                        _isProcessed = true;
                                        _ = SyrorelIdentity.Current.CustIdMd5;
                                        // Clears earlier make-a-pay state, then stores this
                                        // notification's token and sets IsNotiPaymentMode before
                                        // the pre-bill call is made.
                                        PrinoMex.Current.MAPModeClear();
                                        PrinoMex.Current.MakeAPayTokenId = notiEntity.TokenId;
                                        PrinoMex.Current.IsNotiPaymentMode = true;
                                        // The pre-bill call uses a make-a-pay transfer with a Now
                                        // recurrence, today as both dates, empty strings for the
                                        // two text arguments and the notification's token.
                                        var preBillPayResult = await PrinoMex.Current.Connection.MakeAPayPreBillPayment(TransactionType.TransferMakeAPay, RecurringType.Now, DateTime.Today, DateTime.Today,
                                            string.Empty, string.Empty, notiEntity.TokenId, null);

                                        // On error, code X03 shows a dialog on the application's
                                        // main page. A PaymentStatusMAP of 1, 2 or 3 opens the
                                        // make-a-pay detail page, and any other error opens the
                                        // unsuccessful-transfer page.
                                        if (preBillPayResult.IsError())
                                        {
                                            if (preBillPayResult.ErrorCode == "X03")
                                            {
                                                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, preBillPayResult);
                                            }
                                            else if (preBillPayResult.PaymentStatusMAP == 1 || preBillPayResult.PaymentStatusMAP == 2 || preBillPayResult.PaymentStatusMAP == 3)
                                            {
                                                // The detail page receives the error result itself
                                                // together with an empty AccountEntity.
                                                var makeAPayDetailPage = new MakeAPayDetailPage(preBillPayResult, new AccountEntity(), null, false, false);
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                                        makeAPayDetailPage);
                                                });
                                            }
                                            else
                                            {
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    var unsuccessPage = new TransferUnsuccessPage(preBillPayResult, false);
                                                    await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                                        unsuccessPage);
                                                });
                                            }
                                        }
                                        else
                                        {
                                            // On success, the display fields from the pre-bill
                                            // result are copied into a new TransMakeAPayEntity on
                                            // PrinoMex.Current before navigating to the preview
                                            // page with the result as its parameter.
                                            PrinoMex.Current.TransMakeAPayEntity = new TransMakeAPayEntity();
                                            PrinoMex.Current.TransMakeAPayEntity.ShopImageUrl = preBillPayResult.ShopImageUrl;
                                            PrinoMex.Current.TransMakeAPayEntity.SyrorelLogoPath = preBillPayResult.SyrorelLogoPath;
                                            PrinoMex.Current.TransMakeAPayEntity.CallBackPartnerUrl = preBillPayResult.CallBackPartnerUrl;
                                            PrinoMex.Current.TransMakeAPayEntity.BillerNameEng = preBillPayResult.BillerNameEng;
                                            PrinoMex.Current.TransMakeAPayEntity.BillerNameThai = preBillPayResult.BillerNameThai;
                                            PrinoMex.Current.TransMakeAPayEntity.BtnBillerEng = preBillPayResult.BtnBillerEng;
                                            PrinoMex.Current.TransMakeAPayEntity.BtnBillerThai = preBillPayResult.BtnBillerThai;
                                            var param = new MakeAPayTransferConfirmParam(preBillPayResult);
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await NavigationUtils.NavigateToAsync<MakeAPayPreviewTransferPage, MakeAPayPreviewTransferViewModel>(param, false, false, null);
                                            });
                                        }

                                        // Reset after all branches, even though the posted
                                        // navigations may still be pending at this point.
                                        _isProcessed = false;
                                    }
                                }
                                catch (Exception)
                                {
                                    _isProcessed = false;
                                }
                                break;

                            case 12:

                                // Only a notification with FlagEmail false, a redirect link, and a
                                // reference result with Day at most 1 and Status 1 opens the
                                // verification page. Every other combination shows the
                                // Error_Popup_Noti dialog, and GetRefNo is called whenever
                                // FlagEmail is false, even without a link.
                                if (notiEntity.FlagEmail == false)
                                {
                                    EmailVerEntity result = await PrinoMex.Current.Connection.GetRefNo();
                                    if (notiEntity.HasLinkRedirect() == true)
                                    {
                                        // Example: Day 1 with Status 1 passes, while Day 2 or a
                                        // null result falls to the error dialog.
                                        if (result != null && result.Day <= 1 && result.Status == 1)
                                        {
                                            string url = "";

                                            url = notiEntity.LinkURL;
                                            url = String.Format(url, PrinoMex.Current.Language.GetValueOrDefault("EN").Trim().ToUpper());

                                            var emailPage = new EmailVerificationNotiDetailPage(url, false);

                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                                   emailPage);
                                            });
                                        }
                                        else
                                        {
                                            // The same error response and dialog are built for
                                            // each of the three failure paths in this case.
                                            var response = new BaseEntity();
                                            response.ErrorMessage = EmailVerificationResources.Error_Popup_Noti;
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, response);
                                            });
                                        }
                                    }
                                    else
                                    {
                                        var response = new BaseEntity();
                                        response.ErrorMessage = EmailVerificationResources.Error_Popup_Noti;
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, response);
                                        });
                                    }
                                }
                                else
                                {
                                    var response = new BaseEntity();
                                    response.ErrorMessage = EmailVerificationResources.Error_Popup_Noti;
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, response);
                                    });
                                }
                                break;


                            //EPAYMENT
                            case 21:
                                // ReservedData holds JSON for an EPaymentEntity. Its RefType hash
                                // code as text and its RefKey are stored, and
                                // TransactionUtilAfterLogin is set to EPAY_AUTH before the
                                // e-payment authentication runs with the source tag pushNoti.
                                var ePayObj = JsonConvert.DeserializeObject<EPaymentEntity>(notiEntity.ReservedData);
                                PrinoMex.Current.EPayAuthenType = ePayObj.RefType.GetHashCode().ToString();
                                PrinoMex.Current.EPayQrRefKey = ePayObj.RefKey;
                                PrinoMex.Current.TransactionUtilAfterLogin = "EPAY_AUTH";

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    TransactionUtil.ExecuteEPayAuthen(this.currentPage, "pushNoti");
                                });
                                break;

                            //DVP
                            case 24:
                                // The waiting sign is shown again on the main thread, and the DVP
                                // token is stored on PrinoMex.Current before DVPRedirectPage is
                                // awaited.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    FullWaitingSign.ShowWaitingSign(this.currentPage);
                                    PrinoMex.Current.DVPToken = notiEntity.TokenId;
                                    await DVPUtils.DVPRedirectPage();
                                });
                                break;

                            //IDP
                            case 15:
                                // Stores ReservedData as IDPRefNo, switches the NDID flow to IDP,
                                // sets IsNewOverviewGridPage, flags that the flow did not start
                                // from a menu, then checks approval.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    FullWaitingSign.ShowWaitingSign(this.currentPage);
                                    PrinoMex.Current.IDPRefNo = notiEntity.ReservedData;
                                    NDIDPDPAHelper.NDIDFlow = NDIDFlowName.IDP;
                                    PrinoMex.Current.IsNewOverviewGridPage = true;
                                    IDPUtils.IsFromMenu = false;
                                    IDPUtils.CheckApproveIDPFlow();
                                });
                                break;

                            // Runs the same steps as type 15.
                            case 38:
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    FullWaitingSign.ShowWaitingSign(this.currentPage);
                                    PrinoMex.Current.IDPRefNo = notiEntity.ReservedData;
                                    NDIDPDPAHelper.NDIDFlow = NDIDFlowName.IDP;
                                    PrinoMex.Current.IsNewOverviewGridPage = true;
                                    IDPUtils.IsFromMenu = false;
                                    IDPUtils.CheckApproveIDPFlow();
                                });
                                break;

                            //DStatement กดกระดิ่ง
                            case 40:
                                // Like the IDP types, but stores ReservedData as ReferenceID,
                                // selects the Statement flow and passes ReservedData to
                                // CheckPDPAStatement.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    FullWaitingSign.ShowWaitingSign(this.currentPage);
                                    PrinoMex.Current.ReferenceID = notiEntity.ReservedData;
                                    NDIDPDPAHelper.NDIDFlow = NDIDFlowName.Statement;
                                    PrinoMex.Current.IsNewOverviewGridPage = true;
                                    IDPUtils.IsFromMenu = false;
                                    DStatementUtils.CheckPDPAStatement(notiEntity.ReservedData);
                                });
                                break;

                            //Bill Alert
                            case 26:
                                // This section awaits the pre-bill call on the background thread
                                // and removes the waiting sign in finally, whatever the outcome;
                                // an exception resets _isProcessed.
                                try
                                {
                                    FullWaitingSign.ShowWaitingSign(this.currentPage);
                                    var transaction = await PrinoMex.Current.Connection.PreBillPaymentBillAlert(TransactionType.BillAlertPayment, notiEntity.TokenId,
                                    string.Empty, string.Empty, string.Empty);

                                    if (transaction.IsError())
                                    {
                                        // Code X03 shows a dialog. Otherwise, Success, Cancelled
                                        // or Expire opens the bill alert detail page, and any
                                        // other status opens the unsuccessful-transfer page.
                                        if (transaction.ErrorCode == "X03")
                                        {
                                            await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, transaction);
                                        }
                                        else
                                        {
                                            if (transaction.BillAlertStatus == BillAlertStatus.Success || transaction.BillAlertStatus == BillAlertStatus.Cancelled || transaction.BillAlertStatus == BillAlertStatus.Expire)
                                            {
                                                BillAlertDetailPage detailPage = new BillAlertDetailPage(transaction, new AccountEntity(), null, false, false);
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                                        detailPage);
                                                });
                                            }
                                            else
                                            {
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    var unsuccessPage = new TransferUnsuccessPage(transaction, false);
                                                    await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                                        unsuccessPage);
                                                });

                                            }
                                        }
                                    }
                                    else
                                    {
                                        // fromAccount takes the response's ToAccNo and
                                        // ToAccNameTH, while toAccount takes its FrAccNo,
                                        // FrAccNameTH and FrLedgerBal. They are passed to
                                        // TransferPage in the order toAccount, then fromAccount.
                                        AccountEntity fromAccount = new AccountEntity();
                                        fromAccount.AccNo = transaction.ToAccNo;
                                        fromAccount.AccName = transaction.ToAccNameTH;

                                        AccountEntity toAccount = new AccountEntity();
                                        toAccount.AccNo = transaction.FrAccNo;
                                        toAccount.AccName = transaction.FrAccNameTH;
                                        toAccount.LedgerBal = transaction.FrLedgerBal;

                                        // Defaults: no prefilled amount, the amount stays
                                        // editable, and the page opens in Preview with EnterAmount
                                        // as its minimum state.
                                        string amountStr = null;
                                        bool fixedAmount = false;
                                        TransferPage.TransferPageState pageState = TransferPage.TransferPageState.Preview;
                                        TransferPage.TransferPageState systemState = TransferPage.TransferPageState.EnterAmount;

                                        // Only a positive amount is prefilled, and it becomes
                                        // fixed, with both states set to Preview, only when
                                        // IsFixAmount is true. Example: Amount 0 leaves amountStr
                                        // null; Amount 150 with IsFixAmount false prefills its
                                        // display text but keeps EnterAmount as the minimum state.
                                        if (transaction.Amount.HasValue)
                                        {
                                            if (transaction.Amount.Value > 0)
                                            {
                                                amountStr = transaction.Amount.Value.ToDisplayAmount();
                                                if(transaction.IsFixAmount == true)
                                                {
                                                    fixedAmount = true;
                                                    pageState = TransferPage.TransferPageState.Preview;
                                                    systemState = TransferPage.TransferPageState.Preview;
                                                }

                                            }
                                        }
                                        var callback = new BillAlertTransferPageCallback(transaction);

                                        // The page is titled with the scan-to-pay transfer header
                                        // and gets the back button label, the two accounts, the
                                        // amount text and a callback wrapping the transaction.
                                        var page = new TransferPage(
                                            TransferResources.transfer_scantopay_header,
                                            StringResources.button_back,
                                            toAccount,
                                            fromAccount,
                                            amountStr,
                                            callback,
                                            initialState: pageState,
                                            minimumState: systemState,
                                            tranentity: transaction
                                            );
                                        // Both accounts and the destination are marked fixed, the
                                        // schedule is hidden and the next button enabled before
                                        // the page is pushed; ForceAllowChangeFromAccount is set
                                        // alongside FixedFromAccount.
                                        page.ForceAllowChangeFromAccount = true;
                                        page.FixedFromAccount = true;
                                        page.FixedAmount = fixedAmount;
                                        page.FixedToAccount = true;
                                        page.HideSchedule();
                                        page.NextButtonEnabled = true;
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                                page);
                                        });
                                    }
                                }
                                catch (Exception)
                                {
                                    _isProcessed = false;
                                }
                                finally
                                {
                                    FullWaitingSign.RemoveWaitingSign(this.currentPage);
                                }
                                break;

                            //SWIFT
                            case 16:

                                // ActionDetail1 carries the transaction code and MenuID the
                                // status. A blank code or a missing or non-positive status ends
                                // the tap without navigation.
                                var tranCode = notiEntity.ActionDetail1;
                                var status = notiEntity.MenuID != null ? notiEntity.MenuID.Value : 0;

                                if (tranCode.IsNullOrEmptyOrWhiteSpace() || status <= 0)
                                    break;

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // As in type 9, isClick is set again inside the posted work
                                    // and cleared once that work finishes.
                                    isClick = true;
                                    FullWaitingSign.ShowWaitingSign(this.currentPage);
                                    var response = await PrinoMex.Current.Connection.GetTransactionHistorySwiftDetail(tranCode, status);

                                    // For a null or error response, code M0612 shows a dialog on
                                    // the current page; anything else falls back to the SWIFT
                                    // history list page.
                                    if (response == null || response.IsError())
                                    {
                                        if (response?.ErrorCode == "M0612")
                                        {
                                            await ErrorUtils.ShowErrorDialog(this.currentPage, response);
                                        }
                                        else
                                        {
                                            var swiftPage = new SwiftHistoryListPage();
                                            await NavigationUtils.PushPageWithoutTabBar(this.currentPage, swiftPage);
                                        }
                                    }
                                    else
                                    {

                                        // A rate that does not parse becomes 0. The nullable
                                        // amounts and fees below also fall back to 0, and
                                        // SenderPurposeID uses ?? for the same effect.
                                        decimal.TryParse(response.ExchangeRate, out decimal rate);

                                        // Maps the detail response field by field onto the entity
                                        // the detail page shows. ChannelDisplay is the ToString of
                                        // Channel, and BankChargeType wraps ChargeType as its ID.
                                        TransferSwiftInfoEntity signInfo = new TransferSwiftInfoEntity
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
                                            ForeignBankCharges = response.ForeignChargeFee != null ? response.ForeignChargeFee.Value : 0,
                                            Commission = response.TransactionFee != null ? response.TransactionFee.Value : 0,
                                            CommissionInLieuOfExchange = response.CommissionCharge != null ? response.CommissionCharge.Value : 0,
                                            BahtnetFee = response.BahtnetFee,
                                            SpecialAccTransferFee = response.WithdrawFee != null ? response.WithdrawFee.Value : 0,
                                            TotalAmountWithoutFeeCCY = response.AmountByCurrency != null ? response.AmountByCurrency.Value : 0,
                                            TotalAmountWithoutFee = response.Amount != null ? response.Amount.Value : 0,
                                            TotalAmount = response.NetAmount != null ? response.NetAmount.Value : 0,
                                            TotalTransactionFee = response.TransferFee != null ? response.TransferFee.Value : 0,
                                            Rate = rate,
                                            TransferRefNo = response.TranCode,
                                            TransactionDateTime = response.TranDateTime,
                                            TransferMemo = response.Memo,
                                            ChannelDisplay = response.Channel.ToString(),
                                            Status = response.Status,
                                            BankChargeType = new BankChargeTypeSwiftEntity { ID = response.ChargeType }
                                        };

                                        var page = new SwiftHistoryDetailPage(signInfo);
                                        await NavigationUtils.PushPageWithoutTabBar(this.currentPage, page);
                                    }

                                    // Runs after either outcome, removing the sign shown at the
                                    // start of this posted work and releasing the gate.
                                    FullWaitingSign.RemoveWaitingSign(this.currentPage);
                                    isClick = false;
                                });
                                break;
                        }
                    }

                    // Clears the gate once the switch has returned; work posted to the main thread
                    // by the cases may still be pending.
                    isClick = false;
                });

                // Removes the waiting sign shown at the start once both background tasks have
                // finished.
                FullWaitingSign.RemoveWaitingSign(currentPage);
            }
        }


        /// <summary>
        /// Handles a NotificationEventArgs item with the same isClick gate but without the delay or
        /// the waiting sign. Its two tasks are started without being awaited, so the read update
        /// and the navigation run concurrently.
        /// </summary>
        private void Welcome_Noti_ItemSelected(object sender, NotificationEventArgs e)
        {
            if (isClick)
            {
                return;
            }
            if(!isClick)
            {
                isClick = true;
                var notiEntity = e.Item;

                // Read update wrapped in a try/catch that swallows errors, as in
                // RowsData_ItemSelected; no content-view reload follows it here.
                Task.Run(() =>
                {
                    try
                    {
                        if (notiEntity != null)
                        {
                            switch (notiEntity.NotificationType)
                            {
                                // Here only types 1, 2 and 19 are marked read unconditionally; 99
                                // is never marked, and other types only when they have a redirect
                                // link.
                                case 1:
                                case 2:
                                case 19:
                                    PrinoMex.Current.Connection.UpdateReadNotificationSYROREL(notiEntity.NotificationID);
                                    break;
                                case 99:
                                    break;
                                default:
                                    if (notiEntity.HasLinkRedirect())
                                    {
                                        PrinoMex.Current.Connection.UpdateReadNotificationSYROREL(notiEntity.NotificationID);
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                });

                Task.Run(() =>
                {
                    if (notiEntity != null)
                    {
                        switch (notiEntity.NotificationType)
                        {
                            //Welcome BrasaRex
                            case 1:
                                // Unlike RowsData_ItemSelected, the redirect link is used as it
                                // is, without inserting the language.
                                string url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + "/resource/WelcomeBrasaRex_" + PrinoMex.Current.Language.ToUpper() + ".html";
                                if (notiEntity.HasLinkRedirect())
                                    url = notiEntity.LinkURL;
                                var newPage = new NotificationDetailPage(url);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                        newPage);
                                });
                                break;
                            //แจ้งเตือน (Privilege) กดกระดิ่ง
                            case 2:
                            case 19:
                                // Opens the privilege page modally, as for the same types in
                                // RowsData_ItemSelected.
                                var newPage2 = new PrivilegePage(notiEntity.NotificationID);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.Navigation.PushModalAsync(newPage2);
                                });
                                break;

                            //Announcement
                            case 99:
                                var page = new AnnouncementDetailPage(notiEntity);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await currentPage.Navigation.PushModalAsync(page);
                                });
                                break;


                            // Covers every type other than 1, 2, 19 and 99: a link page when a
                            // link exists, and nothing otherwise.
                            default:
                                if (notiEntity.HasLinkRedirect())
                                {
                                    string url2 = "";

                                    url2 = notiEntity.LinkURL;

                                    var newPage3 = new NotificationDetailPage(url2, false);

                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(currentPage,
                                           newPage3);
                                    });
                                }
                                break;
                        }
                    }
                });
            }
        }
    }
}
