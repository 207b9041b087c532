/*
 * Shows digital-lending product groups as two-column tile grids, with one section for loans and
 * one for credit cards, and routes a tapped tile to its menu action. Each time the page appears,
 * Loading runs on a pool thread. It reloads local drafts, fetches system config when none is
 * cached, and loads user applications and product groups into the shared Current models. It then
 * purges expired drafts and posts SetData followed by UpdateMenu to the main thread, which rebuild
 * the lists and grids. Taps go through MenuButton_Tapped, which matches the tile against
 * AllDataList and hands off to MenuUtils.ExecuteMenu. A device-gated test section built by
 * AddMenu_Test and handled by MenuButton_Tapped_Test opens single screens after presetting shared
 * models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.CustomView;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignature.SAThankYou;
using BrasaRex.Views.DigitalLending.ESignature.TakePhoto;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.DialogMessage;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.Migrations;
using BrasaRex.Views.DigitalLending.Test;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingHomePage : ContentPage
    {
        #region Data Model
        
        /// <summary>
        /// Pairs one product group entry with what a tile needs. SetData builds these from server
        /// data and AddMenu_Test builds them from literals. The tile constructor reads Data.menuID,
        /// DisplayName and ImageURL, and the tap handler later matches taps on Data.menuID.
        /// </summary>
        private class DataModel
        {
            /// <summary>
            /// Resolved on every read, so a language switch is reflected the next time the tiles
            /// are rebuilt; yields null when Data is null.
            /// </summary>
            public string DisplayName => Helper.IsEngLanguage ? Data?.displayNameEN : Data?.displayNameTH;
            /// <summary>
            /// SetData copies this from companyImage, and the test entries set it to an empty
            /// string. It is handed unchanged to the tile constructor, so any resolving or caching
            /// of the image happens there.
            /// </summary>
            public string ImageURL { get; set; }
            /// <summary>
            /// AddMenuToGrid and the AllDataList lookup in MenuButton_Tapped both dereference this
            /// without a null check, so an entry with null Data throws in either place.
            /// </summary>
            public DGLProductGroupEntity Data { get; set; }
            /// <summary>
            /// Defaults to Loan; SetData always overwrites this from the product group's applyType.
            /// </summary>
            public DigitalLendingType ApplyType { get; set; } = DigitalLendingType.Loan;
        }
        #endregion

        /// <summary>
        /// Holds every product group from the last load so a tapped tile can be matched back to its
        /// entry by menuID.
        /// </summary>
        private List<DataModel> AllDataList { get; set; } = new List<DataModel>();
        /// <summary>
        /// Holds the entries whose applyType is "1", in server order. Its count decides whether
        /// LoanLayout is shown, and it is the source for LoanGrid.
        /// </summary>
        private List<DataModel> LoanDataList { get; set; } = new List<DataModel>();
        /// <summary>
        /// Holds every entry that is not a loan, including any whose applyType is null, empty or an
        /// unknown code. Its count decides CreditCardLayout visibility, and it is the source for
        /// CreditCardGrid.
        /// </summary>
        private List<DataModel> CreditCardDataList { get; set; } = new List<DataModel>();

        /// <summary>
        /// These 200 values apply only until the constructor replaces them with screen-based sizes.
        /// </summary>
        private double DEFAULT_WIDTH_REQUEST = 200;
        /// <summary>
        /// Both sizes are read only when a tile is built and passed into its constructor, so
        /// changing them affects only tiles created afterwards.
        /// </summary>
        private double DEFAULT_HEIGHT_REQUEST = 200;
        /// <summary>
        /// The screen width is read once, here, so every tile this page builds, on any later
        /// appearance, uses the size worked out at construction.
        /// </summary>
        public DigitalLendingHomePage()
        {
            // If InitializeComponent throws, the sizes keep their 200 defaults and the binding
            // context is never set in the constructor. The error is only logged, so the page
            // object is still returned to the caller.
            try
            {
                // Creates the named markup elements that UpdateMenu and AddMenu_Test use:
                // LoanLayout, LoanGrid, CreditCardLayout, CreditCardGrid, TestLayout and TestGrid.
                // It must run before any of them is touched.
                InitializeComponent();
                // With the bar hidden, leaving the page goes through BackButton_Clicked instead of
                // the system navigation bar.
                NavigationPage.SetHasNavigationBar(this, false);
                // Two tiles share a row, so each tile takes half the screen width less 20 for
                // margins and spacing; for example, a ScreenWidth of 400 gives 180.
                DEFAULT_WIDTH_REQUEST = (DeviceInfo.Current.ScreenWidth / 2) - 20;
                // Tiles are 50 taller than they are wide to leave room for the caption under the
                // image; for example, a width of 180 gives a height of 230.
                DEFAULT_HEIGHT_REQUEST = DEFAULT_WIDTH_REQUEST + 50;
                // Binds the page to itself so markup bindings can reach its members. Loading
                // assigns it again after each rebuild.
                this.BindingContext = this;  
            }catch(Exception ex)
            {
                // Construction errors are logged and swallowed, so the page can still be pushed,
                // though its sizes may then be the defaults.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs off the UI thread (see OnAppearing); every UI change is sent back to the main
        /// thread at the end. Each stage has its own try, so a failed stage does not stop the later
        /// ones.
        /// </summary>
        private async Task Loading()
        {
            // The outer try catches only what escapes the inner stages. These are the waiting sign
            // call and the post to the main thread, since each stage below has its own catch.
            try
            {
                // Shown before any network call. It is removed either at the end of the
                // main-thread block or in the outer catch, so neither path leaves it up.
                FullWaitingSign.ShowWaitingSign(this);
                // Stage one loads data in a fixed order: drafts, config, applications, product
                // groups. An exception at any await skips everything after it in this stage.
                try
                {
                    // The local draft list is reloaded on every appearance; a null result becomes
                    // an empty model so the clean-up below can read DataList.
                    RegisterDetailModel.Current.ResponseDraftDataList = RegisterDraftHelper.GetDraftList();
                    RegisterDetailModel.Current.ResponseDraftDataList = RegisterDetailModel.Current.ResponseDraftDataList ?? new RegisterDraftHelper.DraftDataModel();
                    // System config is fetched only when nothing is cached yet, so later
                    // appearances reuse the first non-empty list.
                    if (RegisterDetailModel.Current.MySystemConfigList == null
                        || RegisterDetailModel.Current.MySystemConfigList.Configs == null
                        || RegisterDetailModel.Current.MySystemConfigList.Configs.Count <= 0)
                    {
                        // The response replaces the cache as returned. If it is null, or has no
                        // Configs, the next appearance fetches again, and the draft clean-up below
                        // fails into its catch on this pass.
                        RegisterDetailModel.Current.MySystemConfigList = await PrinoMex.Current.Connection.DigitalLending_ListSystemConfig();
                    }

                    // The null argument is passed straight through. The sorted result is stored in
                    // RegisterStatusDetailModel.Current.ApplicationList, and nothing on this page
                    // reads it afterwards.
                    var Application = await PrinoMex.Current.Connection.ListUserApplication(null);
                    // Newest first: most recently updated, then most recently created, then latest
                    // apply date. A null response or a null Application list gives an empty list.
                    RegisterStatusDetailModel.Current.ApplicationList = Application != null && Application.Application != null ? Application.Application.OrderByDescending(o => o.UpdatedDate).ThenByDescending(o => o.CreatedDate).ThenByDescending(o => o.ApplyDate).ToList() : new List<DGLApplicationEntity>();
                    RegisterStatusDetailModel.Current.ApplicationList = RegisterStatusDetailModel.Current.ApplicationList ?? new List<DGLApplicationEntity>();


                    // ProductGroupModel.Current and its ProductGroup list are never left null
                    // after these lines, so SetData can enumerate them without checks. If an
                    // earlier await throws, these lines are skipped and the previous value stays.
                    ProductGroupModel.Current = await PrinoMex.Current.Connection.DigitalLending_ListProductGroup();
                    ProductGroupModel.Current = ProductGroupModel.Current ?? new DGLProductGroupList();
                    ProductGroupModel.Current.ProductGroup = ProductGroupModel.Current.ProductGroup ?? new List<DGLProductGroupEntity>();

                }
                catch (Exception ex)
                {
                    // Because stage one shares one catch, a failed config fetch also skips the
                    // application and product group calls. Those keep the values from the previous
                    // load, and SetData then rebuilds tiles from the old product groups.
                    Helper.DebugError(this, ex);
                }

                /*
                 ลบ Draft จากฐานข้อมูลเก่า ค้างนานกว่า DRAFT_DISPLAY_PERIOD_LOAN ของ SystemConfig >> ถ้าไม่มีค่า default 60 วัน
                 */
                try
                {
                    // The retention period comes from DRAFT_DISPLAY_PERIOD_LOAN, matched by name
                    // without regard to case. It falls back to 60 days when the entry is missing
                    // or its value converts to zero or less.
                    var DEFAULT_DAY = 60;
                    // Starts at 0 so that a missing config entry falls through to the default
                    // check below without a separate branch.
                    var dayValue = 0;
                    // If the config list or its Configs is null here (for example after a failed
                    // fetch above), this throws into the catch below and no drafts are removed on
                    // this pass.
                    var DRAFT_DISPLAY_PERIOD_LOAN = RegisterDetailModel.Current.MySystemConfigList.Configs.FirstOrDefault(o => "DRAFT_DISPLAY_PERIOD_LOAN".Equals(o.ConfigName, StringComparison.OrdinalIgnoreCase));
                    // A missing entry leaves dayValue at 0. For example, with no
                    // DRAFT_DISPLAY_PERIOD_LOAN row, the cut-off becomes now minus 60 days.
                    if (DRAFT_DISPLAY_PERIOD_LOAN != null)
                    {
                        // For example, a ConfigValue of "30" gives a 30-day window, so a draft
                        // saved 31 days ago is removed and one saved 29 days ago is kept.
                        dayValue = Helper.ObjToInt(DRAFT_DISPLAY_PERIOD_LOAN.ConfigValue);
                    }
                    if (dayValue <= 0)
                    {
                        dayValue = DEFAULT_DAY;
                    }
                    // For example, a period of 60 days removes drafts saved more than 60 days
                    // before now, in local time.
                    var minDateTime = DateTime.Now.AddDays(-dayValue);

                    // A draft is removed when it is older than the cut-off or when its DraftId is
                    // empty, whatever its age. A draft with no SaveDateTime is kept unless its id
                    // is empty.
                    var removeDataList = RegisterDetailModel.Current.ResponseDraftDataList.DataList.Where(o => ((o.SaveDateTime != null && o.SaveDateTime < minDateTime) || (o.DraftId.GetValueOrDefault("").Equals(""))) ).ToList();
                    // ToList never returns null, so only the count decides. When nothing is stale,
                    // the loop and the second storage read are both skipped.
                    if (removeDataList != null && removeDataList.Count > 0)
                    {
                        // This loop walks the separate list made by ToList, so DeleteDraftList can
                        // change ResponseDraftDataList while it runs without disturbing the
                        // enumeration.
                        foreach (var draft in removeDataList)
                        {
                            // Each draft has its own try, so one failure does not stop the rest; a
                            // draft that fails stays stored and is tried again on the next
                            // appearance.
                            try
                            {
                                // A draft without a server id exists only locally, so only the
                                // local copy is dropped. Otherwise the server delete runs first,
                                // and the local copy is removed only if that call does not throw.
                                if (Helper.IsNoValue(draft.DraftId))
                                {
                                    // IsNoValue is the test here, while the filter above used
                                    // GetValueOrDefault("").Equals(""). A draft picked only for
                                    // its age still reaches the server branch when its id has a
                                    // value.
                                    RegisterDraftHelper.DeleteDraftList(RegisterDetailModel.Current.ResponseDraftDataList, draft);
                                }
                                else
                                {
                                    await PrinoMex.Current.Connection.DigitalLending_DeleteDraft(draft.DraftId);
                                    // Runs only after the server call has returned without
                                    // throwing. If that call fails, the catch below skips this
                                    // line and the local copy stays for the next pass.
                                    RegisterDraftHelper.DeleteDraftList(RegisterDetailModel.Current.ResponseDraftDataList, draft);
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                        // The list is re-read from storage after deleting, instead of trusting the
                        // in-memory copy, so it matches what was actually removed.
                        RegisterDetailModel.Current.ResponseDraftDataList = RegisterDraftHelper.GetDraftList();
                        RegisterDetailModel.Current.ResponseDraftDataList = RegisterDetailModel.Current.ResponseDraftDataList ?? new RegisterDraftHelper.DraftDataModel();
                    }

                }
                catch (Exception ex)
                {
                    // A failure anywhere in the purge leaves the draft list as it was. Tile
                    // building below still runs, because it does not depend on drafts.
                    Helper.DebugError(this, ex);
                }

                // The tile grids and layouts are UI elements, so they must be rebuilt on the main
                // thread. The waiting sign is removed after the rebuild even if the rebuild
                // throws.
                Device.BeginInvokeOnMainThread(() => {
                    // The rebuild is wrapped separately so that a failure in it still lets the
                    // binding reset and the waiting sign removal run.
                    try
                    {
                        // SetData must run before UpdateMenu, which reads the three lists SetData
                        // fills. If SetData throws partway, for example on a null product group
                        // list, UpdateMenu is skipped and the grids keep the tiles from the
                        // previous load.
                        SetData();
                        UpdateMenu();
                    }catch(Exception ex)
                    {
                        Helper.DebugError(this, ex);
                    }
                    // Runs whether or not the rebuild threw, so the binding context is set on
                    // every completed load.
                    this.BindingContext = this;
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception ex)
            {
                // Clears the waiting sign shown at the start, so the page is not left blocked when
                // an unexpected error escapes the inner handlers.
                FullWaitingSign.RemoveWaitingSign(this);
                // Only errors that escaped the inner stages reach the user as a dialog. Errors
                // inside the stages are logged silently and the page shows whatever data it has.
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Reloads every time the page appears, so returning from an application flow refreshes
        /// drafts, applications and products.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // The base call runs first, before the page-view post and the background load
                // start.
                base.OnAppearing();
                // Posted on every appearance, including each return from a page pushed from here.
                // That matches how often Loading reruns.
                PrinoMex.Current.PostPageView("GroupMenuOption", "ApplyLoanCreditCardMenu");
                // Not awaited: Loading runs on a pool thread so OnAppearing returns at once, and
                // its own handlers deal with any errors.
                Task.Run(Loading);
            }
            catch (Exception e)
            {
                // Only errors raised while starting the work land here. Errors inside Loading are
                // handled by its own catches because the task is not awaited.
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// An async void event handler. Its whole body is wrapped in a try, so nothing it throws is
        /// raised to the caller.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A pending push notification carrying a DglAppFlow is cleared on leaving, so it
                // is not acted on again later.
                if(!Helper.IsNoValue(PushNotificationInfo.Current?.DglAppFlow))
                {
                    // The whole notification object is dropped, not only its DglAppFlow field. A
                    // notification without a flow value is left in place.
                    PushNotificationInfo.Current = null;
                }
                // Navigation happens after the notification check, so the cleared state is in
                // place before the page leaves the stack.
                await NavigationUtils.PopPage(this);
            }catch(Exception ex)
            {
                // A failed pop is only logged, so the user stays on this page with no message.
                Helper.DebugError(this, ex);
            }
        }

        #region Function

        /// <summary>
        /// Rebuilds all three lists from scratch. Clearing them first stops repeated loads from
        /// duplicating tiles.
        /// </summary>
        private void SetData()
        {
            // All three lists are cleared together, so AllDataList never holds entries that are
            // missing from both typed lists.
            AllDataList.Clear();
            LoanDataList.Clear();
            CreditCardDataList.Clear();

            // This loop reads ProductGroupModel.Current and its ProductGroup without null checks.
            // If they are null, for example when stage one failed before they were ever set, it
            // throws into the catch around SetData and no tiles are rebuilt.
            foreach (var item in ProductGroupModel.Current.ProductGroup)
            {
                // Worked cases for the type test: applyType "1" becomes Loan, while "2", "" or
                // null all become CreditCard, because any value other than "1" falls to
                // CreditCard.
                var dataModel = new DataModel { 
                    Data = item, 
                    ApplyType = "1".Equals(item.applyType, StringComparison.OrdinalIgnoreCase) ? DigitalLendingType.Loan : DigitalLendingType.CreditCard,
                    ImageURL = item.companyImage,
                };
                // Every entry lands in AllDataList and in exactly one typed list. Each list keeps
                // the server's order, so the tile order within a section follows the server
                // response.
                AllDataList.Add(dataModel);
                if (dataModel.ApplyType == DigitalLendingType.Loan)
                {
                    LoanDataList.Add(dataModel);
                }
                else
                {
                    CreditCardDataList.Add(dataModel);
                }
            }
        }

        /// <summary>
        /// A section is shown only when it has at least one product. Its grid is emptied before
        /// refilling because this runs on every appearance.
        /// </summary>
        private void UpdateMenu()
        {
            // Visibility is set from the new counts before the grid is refilled. A section that
            // becomes empty is hidden on this appearance.
            LoanLayout.IsVisible = LoanDataList.Count > 0;
            // Clearing first means row and column indexes restart at 0. Without it, new tiles
            // would be placed over the old ones in the same cells.
            LoanGrid.Children.Clear();
            AddMenuToGrid(LoanGrid, LoanDataList);
            CreditCardLayout.IsVisible = CreditCardDataList.Count > 0;
            CreditCardGrid.Children.Clear();
            // The credit card grid is rebuilt the same way. The sections are independent, so
            // either one can be hidden while the other shows.
            AddMenuToGrid(CreditCardGrid, CreditCardDataList);
        }
        /// <summary>
        /// Tiles fill two per row from left to right. Even indexes go to column 0 and odd ones to
        /// column 2, so the star-sized column 1 stays as the gap. For example, index 3 lands in row
        /// 1, column 2.
        /// </summary>
        private void AddMenuToGrid(Grid grid, List<DataModel> models)
        {
            // An empty list adds nothing. Five models fill rows 0 to 2, and the last row holds
            // only a column-0 tile.
            for (int i = 0; i < models.Count; i++)
            {
                // Row and column come from the index alone. For example, index 4 gives col 0 and
                // row 2.
                var col = i % 2;
                var row = i / 2;
                var model = models[i];
                // The tile receives its id, the display name resolved for the current language,
                // the image URL and the size fixed in the constructor. The name is null when the
                // entry has no name for that language.
                var productMenu = new BrasaRex.Views.DigitalLending.Custom.DglProductGroupMenu(model.Data.menuID, model.DisplayName, model.ImageURL, DEFAULT_WIDTH_REQUEST, DEFAULT_HEIGHT_REQUEST);
                // Every tile shares one handler, which tells tiles apart by MenuId.
                productMenu.Clicked += MenuButton_Tapped;
                grid.Children.Add(productMenu, col == 0 ? col : 2, row);
            }
        }
        #endregion

        #region Event Menu Clicked
        /// <summary>
        /// Runs on a tile's Clicked event. The sender check and the lookup run at once, and the
        /// menu work is posted to the main thread, so this method returns before that work starts.
        /// </summary>
        public void MenuButton_Tapped(object sender, EventArgs e)
        {
            // Declared outside the try and captured by the posted lambda. It is assigned once
            // before the post, so the lambda sees the tapped tile's id.
            int menuId;
            try
            {
                // A sender that is not a DglProductGroupMenu is ignored without logging.
                if (sender is DglProductGroupMenu)
                {
                    var menu = sender as DglProductGroupMenu;
                    menuId = menu.MenuId;
                    // Uses the first entry with a matching menuID; a tap whose id is not in the
                    // loaded data does nothing.
                    var findItem = AllDataList.FirstOrDefault(o => o.Data.menuID == menuId);
                    if (findItem != null)
                    {
                        // Posted to the main thread because the handler shows dialogs and
                        // navigates. The finally always clears the waiting sign, including after
                        // the early returns below.
                        Device.BeginInvokeOnMainThread(async () => {
                            try
                            {
                                // Shown before the menu-41 checks, so it covers the network calls
                                // below. The finally removes it on every exit.
                                FullWaitingSign.ShowWaitingSign(this);
                                // Menu 41 passes extra checks before the generic menu runs: app
                                // readiness, then the block rule, then any existing application.
                                if (menuId == 41)
                                {
                                    // A false result ends the tap here. Any message for that case
                                    // comes from IFinCheckAppReady, not from this method.
                                    if (await AlertAndNotifySYRORELUser.IFinCheckAppReady(this) == false) return;
                                    // Both fields used below are read from this model without a
                                    // null check. A null model throws into the catch, which logs
                                    // the error and skips the menu.
                                    var model = await AlertAndNotifySYRORELUser.GetIFINUptoModel();
                                    // Blocked only when both hold: the app is flagged as blocked
                                    // and its version is not valid. The server's message is used
                                    // when it has a value; otherwise the built-in text is shown.
                                    if (model.IsBlockApp && model.IsValidAppVersion == false)
                                    {
                                        var IS_BLOCK_APP_MESSAGE = "ขออภัย แอปพลิเคชันตัวอย่าง ไม่รองรับการทำรายการนี้ กรุณาอัพเดท แอปพลิเคชันตัวอย่าง ให้เป็นเวอร์ชั่นล่าสุด";
                                        var Message = !Helper.IsNoValue(model.BlockAppMessage) ? model.BlockAppMessage : IS_BLOCK_APP_MESSAGE;
                                        // The popup call is not awaited, so the finally clears the
                                        // waiting sign right after the popup is requested.
                                        AlertAndNotifySYRORELUser.ShowMessagePopup(this, Message);
                                        return;
                                    }

                                    // The draft id read from local storage is kept on
                                    // IFinModel.Instance and then passed to IFinListApplication
                                    // for the lookup.
                                    IFinModel.Instance.DraftId = IFinHelper.GetDraftIDFromSQLite(); // หา DraftID จากข้อมูลใน SQLite
                                    var listApp = await PrinoMex.Current.Connection.IFinListApplication(IFinModel.Instance.DraftId);
                                    // Keeps IFinApplicationList non-null, so the flag check below
                                    // always has an object to read.
                                    RegisterStatusDetailModel.Current.IFinApplicationList = listApp != null ? listApp : new ListIFinApplication();
                                    // flag 2 sends the user to IFinPage instead of the generic
                                    // menu handler.
                                    if (RegisterStatusDetailModel.Current.IFinApplicationList.flag == 2)
                                    {
                                        // ส่งไป infinPage
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(this, new IFinPage());
                                        // Returning here skips ExecuteMenu. Menu 41 reaches the
                                        // generic handler only when the flag is not 2, and every
                                        // other menu id goes straight to it.
                                        return;
                                    }
                                }
                                // Menus are keyed by their id as a string. The token comes from a
                                // new source that is never cancelled.
                                MenuUtils.ExecuteMenu(this, $"{menuId}", new CancellationTokenSource().Token);

                            }
                            catch (Exception ex)
                            {
                                // Any failure in the checks or the dispatch is only logged. No
                                // error dialog is shown for a tap.
                                Helper.DebugError(this, ex);
                            }
                            finally
                            {
                                // Runs on every exit from the lambda, including the three early
                                // returns, so the sign shown at the start of the lambda is always
                                // removed.
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                        });
                    }
                }

            }
            catch (Exception ex)
            {
                // Catches errors from the synchronous part only. Errors inside the posted lambda
                // are handled by its own catch.
                Helper.DebugError(this, ex);
            }
          
        }
        #endregion
        #region Event Menu Clicked Test
        /// <summary>
        /// Builds the test menu only on the device flagged by IsFixTestMyDeviceGUID; on any other
        /// device the section stays hidden.
        /// </summary>
        private void AddMenu_Test()
        {
            // On any other device, TestLayout and TestGrid are left exactly as the markup created
            // them.
            if (!Helper.IsFixTestMyDeviceGUID)
            {
                return;
            }
                
            try
            {
                // Made visible only after the device check passes, so other devices keep whatever
                // visibility the markup gives the section.
                TestLayout.IsVisible = true;
                // Cleared before refilling, so building the test menu again replaces its tiles
                // instead of stacking them.
                TestGrid.Children.Clear();
                // Each menuID is the key that MenuButton_Tapped_Test switches on, and list order
                // sets tile order. For example, id 26 sits between 22 and 23. Both language names
                // are equal, so DisplayName gives the same text either way. Id 41 here opens
                // CheckCASAPage through the test handler and never runs the menu-41 checks in
                // MenuButton_Tapped.
                var listdata = new List<DataModel>
                {
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 1, displayNameTH = "Test Custom Control", displayNameEN = "Test Custom Control"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 2, displayNameTH = "FullWaitingView", displayNameEN = "FullWaitingView"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 3, displayNameTH = "FullWaitingCardView", displayNameEN = "FullWaitingCardView"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 4, displayNameTH = "FullWaitingFaceView", displayNameEN = "FullWaitingFaceView"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 5, displayNameTH = "FullWaitingProcessingView", displayNameEN = "FullWaitingProcessingView"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 6, displayNameTH = "ShowWaitingSign", displayNameEN = "ShowWaitingSign"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 7, displayNameTH = "(1) Display Alert", displayNameEN = "(1) Display Alert"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 8, displayNameTH = "(2) Display Alert", displayNameEN = "(2) Display Alert"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 9, displayNameTH = "(3) Display Alert", displayNameEN = "(3) Display Alert"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 10, displayNameTH = "ESignatureTakePhotoDocList", displayNameEN = "ESignatureTakePhotoDocList"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 11, displayNameTH = "ESignatureOfSAThankYou", displayNameEN = "ESignatureOfSAThankYou"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 12, displayNameTH = "ESignatureOfSAESigNotPass", displayNameEN = "ESignatureOfSAESigNotPass"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 13, displayNameTH = "ESignatureOfSANCBRejected", displayNameEN = "ESignatureOfSANCBRejected"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 22, displayNameTH = "ESignatureOfConfirmAmountSuccess", displayNameEN = "ESignatureOfConfirmAmountSuccess"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 26, displayNameTH = "error_ESignatureOfConfirmAmountSuccess", displayNameEN = "error_ESignatureOfConfirmAmountSuccess"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 23, displayNameTH = "1_ESignatureOfConfirmAmountReview", displayNameEN = "1_ESignatureOfConfirmAmountReview"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 24, displayNameTH = "2_ESignatureOfConfirmAmountReview", displayNameEN = "2_ESignatureOfConfirmAmountReview"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 25, displayNameTH = "3_ESignatureOfConfirmAmountReview", displayNameEN = "3_ESignatureOfConfirmAmountReview"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 14, displayNameTH = "step1_new", displayNameEN = "step1_new"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 15, displayNameTH = "step2_undecision", displayNameEN = "step2_undecision"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 16, displayNameTH = "step2_undecision_requiredoc", displayNameEN = "(step2_undecision_requiredoc"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 17, displayNameTH = "step2_pending", displayNameEN = "step2_pending"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 18, displayNameTH = "step2_canceled", displayNameEN = "step2_canceled"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 19, displayNameTH = "step2_approved_confirm_amount", displayNameEN = "step2_approved_confirm_amount"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 20, displayNameTH = "step3_funded", displayNameEN = "step3_funded"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 21, displayNameTH = "step3_rejected", displayNameEN = "step3_rejected"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 27, displayNameTH = "NCB Term", displayNameEN = "NCB Term"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 28, displayNameTH = "Capture NCB", displayNameEN = "Capture NCB"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 30, displayNameTH = "1_validation_field", displayNameEN = "1_validation_field"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 31, displayNameTH = "2_validation_field", displayNameEN = "2_validation_field"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 32, displayNameTH = "3_validation_field", displayNameEN = "3_validation_field"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 33, displayNameTH = "4_Individual_validation_field", displayNameEN = "4_Individual_validation_field"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 34, displayNameTH = "4_Juristic_validation_field", displayNameEN = "4_Juristic_validation_field"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 35, displayNameTH = "5_validation_field", displayNameEN = "5_validation_field"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 36, displayNameTH = "6_validation_field", displayNameEN = "6_validation_field"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 40, displayNameTH = "Dialog_SYRORELDetectedPage", displayNameEN = "Dialog_SYRORELDetectedPage"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 41, displayNameTH = "Dialog_CheckCASAPage", displayNameEN = "Dialog_CheckCASAPage"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 42, displayNameTH = "Error : M0602", displayNameEN = "Error : M0602"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 43, displayNameTH = "Error : M0620", displayNameEN = "Error : M0620"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 44, displayNameTH = "Error : M0597", displayNameEN = "Error : M0597"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 45, displayNameTH = "Error : M0598", displayNameEN = "Error : M0598"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 46, displayNameTH = "Dialog_StaffContactEndPage", displayNameEN = "Dialog_StaffContactEndPage"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 47, displayNameTH = "Error : M0562", displayNameEN = "Error : M0562"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 48, displayNameTH = "Error : OTPLock", displayNameEN = "Error : OTPLock"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 60, displayNameTH = "T&C_ESignatureTermPage", displayNameEN = "T&C_ESignatureTermPage"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 61, displayNameTH = "T&C_TermPage", displayNameEN = "T&C_TermPage"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 100, displayNameTH = "ApplicationReviewPage", displayNameEN = "ApplicationReviewPage"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 101, displayNameTH = "ESignatureIdentityChannelPage", displayNameEN = "ESignatureIdentityChannelPage"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                    
                    new DataModel { Data = new DGLProductGroupEntity { menuID = 102, displayNameTH = "ESignatureCountDownPage", displayNameEN = "ESignatureCountDownPage"}, ApplyType = DigitalLendingType.Loan, ImageURL="" },
                };

                // Same two-column placement as AddMenuToGrid, wired to the test handler instead.
                for (int i = 0; i < listdata.Count; i++)
                {
                    // The 49 entries fill rows 0 to 24. The last row holds only one tile, in
                    // column 0.
                    var col = i % 2;
                    var row = i / 2;
                    var model = listdata[i];
                    // Uses the same tile sizes as the product grids, so test tiles line up with
                    // the product tiles.
                    var productMenu = new BrasaRex.Views.DigitalLending.Custom.DglProductGroupMenu(model.Data.menuID, model.DisplayName, model.ImageURL, DEFAULT_WIDTH_REQUEST, DEFAULT_HEIGHT_REQUEST);
                    // Wired to the test handler, so these taps never search AllDataList or call
                    // MenuUtils.
                    productMenu.Clicked += MenuButton_Tapped_Test;
                    TestGrid.Children.Add(productMenu, col == 0 ? col : 2, row);
                }
            }
            catch (Exception ex)
            {
                // Errors while building the test grid are only logged, and the product sections
                // are unaffected.
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Most cases post their work to the main thread. Cases 7, 8 and 9 build and show an alert
        /// directly, and an id with no case does nothing, because the switch has no default.
        /// </summary>
        public void MenuButton_Tapped_Test(object sender, EventArgs e)
        {
            // The device check is repeated here, so the test actions cannot run on other devices
            // even if this handler is attached.
            if (!Helper.IsFixTestMyDeviceGUID)
            {
                // Returns before any sender inspection, so on other devices a tap does nothing at
                // all.
                return;
            }
                
            try
            {
                if (sender is DglProductGroupMenu)
                {
                    var menu = sender as DglProductGroupMenu;
                    var menuID = menu.MenuId;
                    // Cases are grouped by the screen they open, not by number. Ids 22 to 26 come
                    // before 14 to 21, matching the tile order in AddMenu_Test.
                    switch (menuID)
                    {
                        case 1:
                            Device.BeginInvokeOnMainThread(async () => {
                                // Most cases follow this pattern: show the sign, await the push,
                                // then remove the sign once the push has completed.
                                FullWaitingSign.ShowWaitingSign(this);
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new TestCustomControlPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });                            
                            break;
                        case 2:
                            Device.BeginInvokeOnMainThread(async () => {
                                // FullWaitingProcessing takes the view to show as its overlay,
                                // unlike FullWaitingSign, which shows its own sign.
                                FullWaitingProcessing.ShowWaiting(this, new FullWaitingView());
                                // Keeps the overlay up for a fixed 5 seconds (10 for the card
                                // view) so it can be checked by eye.
                                await Task.Delay(5000);
                                FullWaitingProcessing.RemoveWaiting(this);
                            });
                            break;
                        case 3:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingProcessing.ShowWaiting(this, new FullWaitingCardView());
                                await Task.Delay(10000);
                                FullWaitingProcessing.RemoveWaiting(this);
                            });
                            break;
                        case 4:
                            Device.BeginInvokeOnMainThread(async () => {
                                // Shows the waiting face, then the completed face, for 5 seconds
                                // each.
                                FullWaitingProcessing.ShowWaiting(this, new FullWaitingFaceView("waiting_face.gif"));
                                await Task.Delay(5000);
                                FullWaitingProcessing.RemoveWaiting(this);
                                // The completed face takes a GIF name, a title from IFinResources
                                // and an empty third argument.
                                FullWaitingProcessing.ShowWaiting(this, new FullWaitingFaceView("complete_face.gif", IFinResources.esig_iconfirm_complete_title, ""));
                                await Task.Delay(5000);
                                FullWaitingProcessing.RemoveWaiting(this);
                            });
                            break;
                        case 5:
                            Device.BeginInvokeOnMainThread(async () => {
                                // Shows the processing view for 5 seconds, then removes it.
                                FullWaitingProcessing.ShowWaiting(this, new FullWaitingProcessingView());
                                await Task.Delay(5000);
                                FullWaitingProcessing.RemoveWaiting(this);
                            });
                            break;
                        case 6:
                            Device.BeginInvokeOnMainThread(async () => {
                                // Shows FullWaitingSign alone for 5 seconds, with no navigation.
                                FullWaitingSign.ShowWaitingSign(this);
                                await Task.Delay(5000);
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 7:
                            // Both buttons only close the alert; their try blocks are left empty
                            // so closing always happens.
                            var page1 = new DglDisplayAlert("ข้อมูลที่อยู่ตามบัตรประชาชน",
                                "หากท่านต้องการแก้ไขข้อมูลที่อยู่ตามบัตรประชาชน กรุณาติดต่อสาขาของธนาคารตัวอย่าง",
                                "( X )", "ตกลง");
                            // A new alert is built on every tap, and the handlers are attached to
                            // that instance only, so repeated taps do not pile up handlers.
                            page1.BtnLeftClicked += ((sender1, e1) =>
                            {
                                try
                                {
                                    
                                }
                                finally
                                {
                                    DglDisplayAlert.Close(this);
                                }
                            });
                            page1.BtnRightClicked += ((sender1, e1) =>
                            {
                                try
                                {
                                    
                                }
                                finally
                                {
                                    DglDisplayAlert.Close(this);
                                }
                            });
                            // Shown after both handlers are attached, so either button can close
                            // it from the first tap.
                            DglDisplayAlert.Show(this, page1);
                            break;
                        case 8:
                            // Case 8 passes an empty left text and a right text, while case 7
                            // passes texts for both buttons.
                            var page2 = new DglDisplayAlert("ระยะเวลาผ่อนกับอายุของท่านไม่สัมพันธ์กัน",
                                "ขออภัย กรุณาเลือกระยะเวลาผ่อนชำระหรือปรับเปลี่ยนข้อมูลสินเชื่อใหม่อีกครั้ง",
                                "", "แก้ไขข้อมูล");
                            page2.BtnLeftClicked += ((sender1, e1) =>
                            {
                                try
                                {
                                    
                                }
                                finally
                                {
                                    DglDisplayAlert.Close(this);
                                }
                            });
                            page2.BtnRightClicked += ((sender1, e1) =>
                            {
                                try
                                {
                                    
                                }
                                finally
                                {
                                    DglDisplayAlert.Close(this);
                                }
                            });
                            DglDisplayAlert.Show(this, page2);
                            break;
                        case 9:
                            // The two-argument form shows the alert without custom button texts.
                            var page3 = new DglDisplayAlert("ระยะเวลาผ่อนกับอายุของท่านไม่สัมพันธ์กัน",
                                "ขออภัย กรุณาเลือกระยะเวลาผ่อนชำระหรือปรับเปลี่ยนข้อมูลสินเชื่อใหม่อีกครั้ง");
                            // With no handlers attached, closing this alert is left to
                            // DglDisplayAlert itself.
                            DglDisplayAlert.Show(this, page3);
                            break;
                        case 10:
                            // This case prepares three shared models before opening the photo
                            // document list. The application, the ID card image and the request
                            // documents are all read from shared state, not passed in.
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Loads application 1 only when none is current, then uses its
                                // first entry; this throws if the list is empty.
                                if (RegisterStatusDetailModel.Current.ApplicationCurrent == null)
                                {
                                    // The argument 1 is passed as is. A null response or an empty
                                    // Application list throws here and ends the lambda before the
                                    // push.
                                    var saveApplication = await PrinoMex.Current.Connection.IFinListUserApplication(1);
                                    RegisterStatusDetailModel.Current.ApplicationCurrent = saveApplication.Application.First();
                                }
                                // Fills the ID card image from an embedded resource only when none
                                // is set, so real captured data is not overwritten.
                                if (IFinSaveDraftModel.Instance.IDcardImageData == null)
                                {
                                    // Loads an image embedded in the assembly by resource name.
                                    // The cast relies on FromResource returning a
                                    // StreamImageSource.
                                    var streamSource = (StreamImageSource)ImageSource.FromResource("BrasaRex.Images.DigitalLending.utilityTick.png");
                                    // The Result call waits for the stream to open. The bytes are
                                    // copied into a MemoryStream so they can be stored as an array
                                    // after both streams are disposed.
                                    using (var stream = streamSource.Stream(CancellationToken.None).Result)
                                    using (var stream_tmp = new System.IO.MemoryStream())
                                    {
                                        stream.CopyTo(stream_tmp);
                                        IFinSaveDraftModel.Instance.IDcardImageData = stream_tmp.ToArray();
                                    }
                                }
                                // The photo list and its document list are created only when
                                // missing, so documents added on earlier taps are kept.
                                BrasaRex.Views.DigitalLending.IFin.IFinDraftModel.Current.TakePhotoDocList = BrasaRex.Views.DigitalLending.IFin.IFinDraftModel.Current.TakePhotoDocList ?? new Car4CashDetailModelTakePhotoDocList();
                                BrasaRex.Views.DigitalLending.IFin.IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList = BrasaRex.Views.DigitalLending.IFin.IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList ?? new List<RequestDocumentModel>();
                                // Adds one request document each time this is tapped, so repeated
                                // taps add more entries.
                                BrasaRex.Views.DigitalLending.IFin.IFinDraftModel.Current.TakePhotoDocList.RequestDocumentList.Add(
                                    new RequestDocumentModel
                                    {
                                        RequireDocument =
                                            new DGLRequireDocumentEntity {DocCode = "PLNECDG001D0002"},
                                        Images = new List<RequestDocumentModelOfImages> {new RequestDocumentModelOfImages { Sequence = 1, Filename = "xxx.jpg", ImageUrl = "xxx.jpg", IsFromCamera = false } }
                                    });
                                // The page is constructed with the two boolean arguments shown and
                                // reads the shared models prepared above.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureTakePhotoDocList(true, true));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 11:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Cases 11, 12 and 13 each pass "1" and true to their page. What
                                // those arguments mean is decided by the pages.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureOfSAThankYou("1", true));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 12:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureOfSAESigNotPass("1",true));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 13:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureOfSANCBRejected("1",true));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 22:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Opens the success page with only the "1" argument and no result
                                // entity.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureOfConfirmAmountSuccess("1"));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 26:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Same page as case 22, but given a ResultEntity with an error
                                // code and message, so the page opens with an error result.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureOfConfirmAmountSuccess("1", new ResultEntity { ErrorCode="TEST-0001", ErrorMessage="Test ErrorMessage : ESignatureOfConfirmAmountSuccess" }));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 23:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                // The argument selects which sample application to load (1, 2 or 3
                                // across these cases); each case needs at least one application
                                // and one disbursement request.
                                var app = await PrinoMex.Current.Connection.IFinListUserApplication(1);
                                RegisterStatusDetailModel.Current.ApplicationCurrent = app.Application.First();
                                var req = app.RequestDisburse.First();

                                // ApplicationCurrent is replaced by the loaded application before
                                // the push, and the same object is passed to the review page along
                                // with the first disbursement request.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureOfConfirmAmountReview(RegisterStatusDetailModel.Current.ApplicationCurrent, req));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 24:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Same steps as case 23, with argument 2.
                                var app = await PrinoMex.Current.Connection.IFinListUserApplication(2);
                                RegisterStatusDetailModel.Current.ApplicationCurrent = app.Application.First();
                                var req = app.RequestDisburse.First();

                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureOfConfirmAmountReview(RegisterStatusDetailModel.Current.ApplicationCurrent, req));

                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 25:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Same steps as case 23, with argument 3.
                                var app = await PrinoMex.Current.Connection.IFinListUserApplication(3);
                                RegisterStatusDetailModel.Current.ApplicationCurrent = app.Application.First();
                                var req = app.RequestDisburse.First();
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureOfConfirmAmountReview(RegisterStatusDetailModel.Current.ApplicationCurrent, req));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 14:
                            Device.BeginInvokeOnMainThread(async () => {
                                // Cases 14 to 21 push the status page with codes "1" to "8" in
                                // order and show no waiting sign. Only case 14 also passes true.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureApplicationStatus("1", true));
                            });
                            break;
                        case 15:
                            Device.BeginInvokeOnMainThread(async () => {
                                // Passes only the status code, without the extra flag that case 14
                                // adds.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureApplicationStatus("2"));
                            });
                            break;
                        case 16:
                            Device.BeginInvokeOnMainThread(async () => {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureApplicationStatus("3"));
                            });
                            break;
                        case 17:
                            Device.BeginInvokeOnMainThread(async () => {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureApplicationStatus("4"));
                            });
                            break;
                        case 18:
                            Device.BeginInvokeOnMainThread(async () => {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureApplicationStatus("5"));
                            });
                            break;
                        case 19:
                            Device.BeginInvokeOnMainThread(async () => {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureApplicationStatus("6"));
                            });
                            break;
                        case 20:
                            Device.BeginInvokeOnMainThread(async () => {
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureApplicationStatus("7"));
                            });
                            break;
                        case 21:
                            Device.BeginInvokeOnMainThread(async () => {
                                // The last status case passes "8".
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureApplicationStatus("8"));
                            });
                            break;
                        case 27:
                            Device.BeginInvokeOnMainThread(async () => {
                                // The waiting sign is shown before the shared model is replaced
                                // and removed after the push.
                                FullWaitingSign.ShowWaitingSign(this);
                                // Each e-signature test replaces the whole shared model with fixed
                                // sample data, so whatever was there before is lost. The cases
                                // differ only in the fields set after this block.
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel = new 
                                    ESignature.ESignAllPageDataModel() 
                                {
                                    Th_Title_Name = "นาย",
                                    Th_First_Name = "ทดสอบ",
                                    Th_Last_Name = "จริงจัง",
                                    Id_No = "1411234517455",
                                    Birth_Date = DateTime.Now.AddYears(-30),
                                    Phone = "0812345678",
                                    Phone_Other = "021234567",
                                    Email = "test@mail.example",
                                    Ncb_Consent_Date = DateTime.Now,
                                };
                                // Only case 27 sets the consent date and Ncb_Consent_Model before
                                // opening the NCB confirm page.
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model = "NCB-REF-2143476185356";
                                // Cases 27 to 36 all set Transaction_ID and GUID the same way
                                // right after replacing the model.
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = 1;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID = "TRAN-REF-2143476185356";
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignature.ESignatureConfirmNCBPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 28:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel = new
                                    ESignature.ESignAllPageDataModel()
                                {
                                    Th_Title_Name = "นาย",
                                    Th_First_Name = "ทดสอบ",
                                    Th_Last_Name = "จริงจัง",
                                    Id_No = "1411234517455",
                                    Birth_Date = DateTime.Now.AddYears(-30),
                                    Phone = "0812345678",
                                    Phone_Other = "021234567",
                                    Email = "test@mail.example",
                                };
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = 1;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID = "TRAN-REF-2143476185356";
                                // Case 28 sets the same personal fields as case 27, but no consent
                                // fields, before opening the apply-loan confirm page.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignature.ESignatureConfirmApplyLoanPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 30:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel = new
                                    ESignature.ESignAllPageDataModel()
                                {
                                    Th_Title_Name = "นาย",
                                    Th_First_Name = "ทดสอบ",
                                    Th_Last_Name = "จริงจัง",
                                    Id_No = "1411234517455",
                                    Birth_Date = DateTime.Now.AddYears(-30),
                                    Phone = "0812345678",
                                    Phone_Other = "021234567",
                                    Email = "test@mail.example",
                                };
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = 1;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID = "TRAN-REF-2143476185356";
                                // Customer_Status, Customer_Type and the loan amounts set in these
                                // cases decide which variant of the target page is shown.
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status = "AU";
                                // The ID card scan page opens with Customer_Status "AU", while
                                // cases 31 to 36 use "PAYROLL".
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignature.ESignatureIDCardScanAndInfoPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 31:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel = new
                                    ESignature.ESignAllPageDataModel()
                                {
                                    Th_Title_Name = "นาย",
                                    Th_First_Name = "ทดสอบ",
                                    Th_Last_Name = "จริงจัง",
                                    Id_No = "1411234517455",
                                    Birth_Date = DateTime.Now.AddYears(-30),
                                    Phone = "0812345678",
                                    Phone_Other = "021234567",
                                    Email = "test@mail.example",
                                };
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = 1;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID = "TRAN-REF-2143476185356";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status = "PAYROLL";
                                // The personal info page opens with the base fields plus
                                // Customer_Status only.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignature.ESignaturePersonalInfoPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 32:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel = new
                                    ESignature.ESignAllPageDataModel()
                                {
                                    Th_Title_Name = "นาย",
                                    Th_First_Name = "ทดสอบ",
                                    Th_Last_Name = "จริงจัง",
                                    Id_No = "1411234517455",
                                    Birth_Date = DateTime.Now.AddYears(-30),
                                    Phone = "0812345678",
                                    Phone_Other = "021234567",
                                    Email = "test@mail.example",
                                };
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = 1;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID = "TRAN-REF-2143476185356";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status = "PAYROLL";
                                // Same model as case 31, opening the address info page instead.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignature.ESignatureAddressInfoPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 33:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel = new
                                    ESignature.ESignAllPageDataModel()
                                {
                                    Th_Title_Name = "นาย",
                                    Th_First_Name = "ทดสอบ",
                                    Th_Last_Name = "จริงจัง",
                                    Id_No = "1411234517455",
                                    Birth_Date = DateTime.Now.AddYears(-30),
                                    Phone = "0812345678",
                                    Phone_Other = "021234567",
                                    Email = "test@mail.example",
                                };
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = 1;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID = "TRAN-REF-2143476185356";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status = "PAYROLL";
                                // Cases 33 and 34 open the same work info page with the same
                                // office name. They differ only in Customer_Type, Individual here
                                // and Juristic in case 34.
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type = "Individual";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name = "ตัวอย่าง (ประเทศไทย) จำกัด";
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignature.ESignatureWorkInfoPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 34:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel = new
                                    ESignature.ESignAllPageDataModel()
                                {
                                    Th_Title_Name = "นาย",
                                    Th_First_Name = "ทดสอบ",
                                    Th_Last_Name = "จริงจัง",
                                    Id_No = "1411234517455",
                                    Birth_Date = DateTime.Now.AddYears(-30),
                                    Phone = "0812345678",
                                    Phone_Other = "021234567",
                                    Email = "test@mail.example",
                                };
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = 1;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID = "TRAN-REF-2143476185356";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status = "PAYROLL";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type = "Juristic";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name = "ตัวอย่าง (ประเทศไทย) จำกัด";
                                // Same page as case 33, with Customer_Type set to Juristic.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignature.ESignatureWorkInfoPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 35:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel = new
                                    ESignature.ESignAllPageDataModel()
                                {
                                    Th_Title_Name = "นาย",
                                    Th_First_Name = "ทดสอบ",
                                    Th_Last_Name = "จริงจัง",
                                    Id_No = "1411234517455",
                                    Birth_Date = DateTime.Now.AddYears(-30),
                                    Phone = "0812345678",
                                    Phone_Other = "021234567",
                                    Email = "test@mail.example",
                                };
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = 1;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID = "TRAN-REF-2143476185356";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status = "PAYROLL";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type = "Juristic";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name = "ตัวอย่าง (ประเทศไทย) จำกัด";
                                // Cases 35 and 36 both set TotalApprovedLoan to 5 on top of the
                                // Juristic payroll fields.
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.TotalApprovedLoan = 5;
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignature.ESignatureAccountMoreInfoPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 36:
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.ShowWaitingSign(this);
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel = new
                                    ESignature.ESignAllPageDataModel()
                                {
                                    Th_Title_Name = "นาย",
                                    Th_First_Name = "ทดสอบ",
                                    Th_Last_Name = "จริงจัง",
                                    Id_No = "1411234517455",
                                    Birth_Date = DateTime.Now.AddYears(-30),
                                    Phone = "0812345678",
                                    Phone_Other = "021234567",
                                    Email = "test@mail.example",
                                };
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = 1;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID = "TRAN-REF-2143476185356";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status = "PAYROLL";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type = "Juristic";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name = "ตัวอย่าง (ประเทศไทย) จำกัด";
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.TotalApprovedLoan = 5;
                                // Only case 36 fills the requested amount, term, interest and
                                // installment, and then opens the account info page.
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt = 9888888;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term = 1;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest = 10;
                                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment = 20;
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignature.ESignatureAccountInfoPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 40:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Opens the detected page with no setup of shared models.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new SYRORELDetectedPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 41:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // In the test menu, id 41 opens CheckCASAPage directly.
                                // MenuButton_Tapped gives the same id its own checks.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new CheckCASAPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 42:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Each of these cases opens the NDID unsuccessful page with just
                                // the error code set, to show how that code is displayed.
                                ResultEntity result = new ResultEntity();
                                result.ErrorCode = "M0602";
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureNDIDUnsuccessPage(result));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 43:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                ResultEntity result = new ResultEntity();
                                // Same page as case 42, with error code M0620.
                                result.ErrorCode = "M0620";
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureNDIDUnsuccessPage(result));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 44:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                ResultEntity result = new ResultEntity();
                                // Same page as case 42, with error code M0597.
                                result.ErrorCode = "M0597";
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureNDIDUnsuccessPage(result));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 45:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                ResultEntity result = new ResultEntity();
                                // Same page as case 42, with error code M0598.
                                result.ErrorCode = "M0598";
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureNDIDUnsuccessPage(result));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 46:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Case 46 is the one case in the 42 to 48 range that does not open
                                // the unsuccessful page. It opens StaffContactEndPage with no
                                // arguments.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new StaffContactEndPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 47:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                ResultEntity result = new ResultEntity();
                                // Same page as case 42, with error code M0562.
                                result.ErrorCode = "M0562";
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureNDIDUnsuccessPage(result));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 48:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                ResultEntity result = new ResultEntity();
                                // OTPLock is passed the same way as the M codes, in ErrorCode
                                // only.
                                result.ErrorCode = "OTPLock";
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureNDIDUnsuccessPage(result));
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 60:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Cases 60 and onward push pages that take no constructor
                                // arguments and need no preset models.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureTermPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 61:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Opens TermPage, the second terms page in the test list.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new TermPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 100:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Opens the application review page with no arguments.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ApplicationReviewPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 101:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // Opens the identity channel page with no arguments.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureIdentityChannelPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                        case 102:
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.ShowWaitingSign(this);
                                // The last case, for id 102, opens the countdown page.
                                await NavigationUtilsExtension.PushPageWithoutTabBar(this, new ESignatureCountDownPage());
                                FullWaitingSign.RemoveWaitingSign(this);
                            });
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches only errors thrown while choosing and posting a case, or while building
                // the alerts in cases 7 to 9. Errors inside the posted lambdas do not reach this
                // catch.
                Helper.DebugError(this, ex);
            }
        }
        #endregion
    }
}
