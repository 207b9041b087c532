/*
 * Shows the loan service menu and routes the user into a new application, a saved draft or
 * application tracking. Each time the page appears it checks that the lending service is
 * available. Loading then reads the draft ID and its save point from local SQLite, restores the
 * saved draft when its checksum matches, and fetches the application list from the server.
 * CreateChoice turns the list's flag into menu rows, and OnSelection acts on the tapped row's
 * FlagCase. IFinModel.Instance, IFinSaveDraftModel.Instance and RegisterStatusDetailModel.Current
 * hold the shared state, so DraftId must be set before ReadDataFromSQLite runs and LatestSavePoint
 * before GetPageGotoDraft.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Models.DigitalLending.IFin;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.DTO.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.Migrations;
using BrasaRex.DTO.API.DigitalLending;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinPage : ContentPage
    {
        /// <summary>
        /// Rows bound to listView. CreateChoice clears and refills this same list instance, then
        /// rebinds it.
        /// </summary>
        private List<DataModel> DataList { get; set; } = new List<DataModel>();
        /// <summary>
        /// Hides the navigation bar, which leaves BackButton_Clicked to pop the page. Errors while
        /// building the XAML are only logged, so the page can still be shown partly built.
        /// </summary>
        public IFinPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Loads local draft state and the server list, then builds the menu. The order is
        /// required: DraftId is read first because ReadDataFromSQLite filters rows by it and the
        /// server call takes it as its argument.
        /// </summary>
        async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Draft ID of the locally saved application, read before anything that depends on
                // it.
                IFinModel.Instance.DraftId = IFinHelper.GetDraftIDFromSQLite();
                // Save point of the matching draft, or 0 when there is no draft, no matching row,
                // a checksum mismatch or any error. GetPageGotoDraft later maps this value to a
                // page.
                IFinModel.Instance.LatestSavePoint = ReadDataFromSQLite();
                ListIFinApplication listIFinApplication = await PrinoMex.Current.Connection.IFinListApplication(IFinModel.Instance.DraftId);
                // A null reply is replaced by an empty list, so CreateChoice gets a non-null list
                // with no rows and shows no choices.
                RegisterStatusDetailModel.Current.IFinApplicationList = listIFinApplication ?? new ListIFinApplication();
                // The title and list are made visible only after the rows have been built from the
                // fetched data.
                Device.BeginInvokeOnMainThread(() => 
                {
                    try
                    {
                        LbTitle.IsVisible = true;
                        listView.IsVisible = true;
                        CreateChoice();
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    // Runs whether or not CreateChoice threw, so the wait sign is removed on both
                    // paths.
                    BindingContext = this;
                    FullWaitingSign.RemoveWaitingSign(this);
                });                
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Runs each time the page appears, so coming back from a pushed page reloads the draft and
        /// the application list. When the availability check reports an error, an alert is shown
        /// and nothing is loaded.
        /// </summary>
        protected async override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                IFinHelper.TagPostPageView("iFinMenuOption");
                ResultEntity r = await PrinoMex.Current.Connection.DGLLoan_ServiceAvailable();
                if (r.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await IFinHelper.ShowServiceAvailableDisplayAlert(this, r, false);
                    return;
                }
                await Loading();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Drops any pending push-notification app flow before this page is popped.
        /// </summary>
        async void BackButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (!Helper.IsNoValue(PushNotificationInfo.Current?.DglAppFlow))
                    PushNotificationInfo.Current = null;
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Handles a menu tap. Every tap repeats the service availability check and the app
        /// readiness and version checks before the row's FlagCase picks a branch. The app is
        /// blocked only when it is marked blocked and its version is also invalid.
        /// </summary>
        async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var model = e.SelectedItem as DataModel;
                // Null also arrives when this method sets listView.SelectedItem to null, which
                // raises this handler again. The early return stops that second call.
                if (model == null)
                    return;
                FullWaitingSign.ShowWaitingSign(this);
                ResultEntity r = await PrinoMex.Current.Connection.DGLLoan_ServiceAvailable();
                if (r.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await IFinHelper.ShowServiceAvailableDisplayAlert(this, r, false);
                    return;
                }
                //Pre-Checks GetAppIFINVersion And BlockIFINAppFrom App
                if (!await AlertAndNotifySYRORELUser.IFinCheckAppReady(this)) return;
                //Pre-Checks App Version
                AlertAndNotifySYRORELUser.IFINUptoModel modelNotify = await AlertAndNotifySYRORELUser.GetIFINUptoModel();
                if (modelNotify.IsBlockApp && !modelNotify.IsValidAppVersion)
                {
                    // Uses the server's block message when one is given, otherwise the built-in
                    // text.
                    string message = !Helper.IsNoValue(modelNotify.BlockAppMessage) ? modelNotify.BlockAppMessage : "ขออภัย ตัวอย่างโมบายแอพพลิเคชั่น ไม่รองรับการทำรายการนี้ กรุณาอัพเดท ตัวอย่างโมบายแอพพลิเคชั่น ให้เป็นเวอร์ชั่นล่าสุด";
                    AlertAndNotifySYRORELUser.ShowMessagePopup(this, message);
                    return;
                }
                else if (model.FlagCase == IFinApplicationFlag.New)
                {
                    // New application: a downtime error sends the user to the failure page.
                    // Otherwise stored drafts are cleared and the product detail page opens.
                    IFinHelper.TagPostEvent("ClickApplyForPersonalLoan", "Y");
                    ResultEntity checkDowntime = await PrinoMex.Current.Connection.DGLLoan_CheckServiceDowntime();
                    if (checkDowntime.IsError())
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        // The downtime failure page is shown through PushAndRemoveNavigationStack
                        // with 1 as its count argument.
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(checkDowntime), 1);
                        return;
                    }
                    // Stored drafts are cleared before a fresh application starts.
                    IFinHelper.DeleteAllDraft();
                    // When a recommend message exists, the popup receives the product page instead
                    // of it being pushed here. The method then returns early, and its finally
                    // removes the wait sign.
                    if (modelNotify.IsShowRecommend && !Helper.IsNoValue(modelNotify.ShowRecommendMessage))
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        AlertAndNotifySYRORELUser.ShowMessagePopup(this, modelNotify.ShowRecommendMessage, new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD));
                        return;
                    }
                    await Navigation.PushAsync(new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD));
                }
                else if (model.FlagCase == IFinApplicationFlag.Draft)
                {
                    // Draft: after the downtime check, an alert lets the user start a new
                    // application with the left button or continue the draft with the right one.
                    IFinHelper.TagPostEvent("ClickContinueOnDraftIFin", "Y");
                    ResultEntity checkDowntime = await PrinoMex.Current.Connection.DGLLoan_CheckServiceDowntime();
                    if (checkDowntime.IsError())
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(checkDowntime), 1);
                        return;
                    }
                    // The handlers below run later, when a button is tapped. This method carries
                    // on past Show and reaches its finally, which removes the wait sign while the
                    // alert is still open.
                    DglDisplayAlert alert = new DglDisplayAlert(IFinResources.displayalert_title_havedraft, IFinResources.displayalert_message_havedraft, IFinResources.displayalert_newapp_havedraft, IFinResources.displayalert_continue_havedraft, 256);
                    // Start over: clears drafts and opens the product detail page the same way the
                    // New branch does.
                    alert.BtnLeftClicked += async (s, args) =>
                    {
                        try
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            IFinHelper.DeleteAllDraft();
                            if (modelNotify.IsShowRecommend && !Helper.IsNoValue(modelNotify.ShowRecommendMessage))
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                AlertAndNotifySYRORELUser.ShowMessagePopup(this, modelNotify.ShowRecommendMessage, new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD));
                                return;
                            }
                            await Navigation.PushAsync(new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD));
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(this, ex);
                        }
                        finally
                        {
                            // Runs on every path through the handler, including the early return,
                            // so the alert is always closed.
                            FullWaitingSign.RemoveWaitingSign(this);
                            DglDisplayAlert.Close(this);
                        }
                    }; 
                    // Continue: opens the page for the save point that Loading stored in
                    // IFinModel.Instance.LatestSavePoint.
                    alert.BtnRightClicked += async (s, args) =>
                    {
                        try
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            // Save point 0, or any value without its own case, gives the product
                            // detail page. That page is pushed directly, and every other page
                            // first goes through the PIN re-confirm step.
                            var page = GetPageGotoDraft();
                            if (!Helper.IsNoValue(PushNotificationInfo.Current?.DglAppFlow))
                                PushNotificationInfo.Current = null;
                            // For a draft step page, MenuUtils.GetReConfirmPINPage must return a
                            // ContentPage before anything is pushed. Any other result pushes
                            // nothing. That path also uses ShowRecommendMessageDraft instead of
                            // ShowRecommendMessage.
                            if (page is IFinProductDetailPage)
                            {
                                if (modelNotify.IsShowRecommend && !Helper.IsNoValue(modelNotify.ShowRecommendMessage))
                                {
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    AlertAndNotifySYRORELUser.ShowMessagePopup(this, modelNotify.ShowRecommendMessage, page);
                                    return;
                                }
                                await Navigation.PushAsync(page);
                            }
                            else if (await MenuUtils.GetReConfirmPINPage(this, page) is ContentPage draftPage)
                            {
                                if (modelNotify.IsShowRecommend && !Helper.IsNoValue(modelNotify.ShowRecommendMessageDraft))
                                {
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    AlertAndNotifySYRORELUser.ShowMessagePopup(this, modelNotify.ShowRecommendMessageDraft, draftPage);
                                    return;
                                }
                                await Navigation.PushAsync(draftPage);
                            }
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(this, ex);
                        }
                        finally
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            DglDisplayAlert.Close(this);
                        }
                    };
                    // Shows the alert and returns at once. The chosen action happens in the
                    // handlers above.
                    DglDisplayAlert.Show(this, alert);
                }
                else if (model.FlagCase == IFinApplicationFlag.SubmitApp)
                {
                    // Submitted applications: opens the list page that tracks application status.
                    IFinHelper.TagPostEvent("ClickTrackIFinApplication", "Y");
                    await Navigation.PushAsync(new IFinApplicationListPage());
                }
                // Clearing the selection lets the same row be tapped again. It also raises
                // OnSelection with a null item, which returns early.
                listView.SelectedItem = null;
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // Removes the wait sign on every path, including the early returns above.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Builds the menu rows from the server's flag. Flag 1 gives New, 2 gives Draft, 3 gives
        /// New plus status, 4 gives Draft plus status and 5 gives status only. Any other flag, or a
        /// missing or empty application list, leaves no rows. For example, flag 4 with two Draft
        /// entries and one SubmitAppOnProcess entry shows the draft text followed by (2) and the
        /// status text followed by (1).
        /// </summary>
        void CreateChoice()
        {
            DataList?.Clear();
            if (RegisterStatusDetailModel.Current.IFinApplicationList != null)
            {
                //รายการกรุณาเลือกบริการ
                if (RegisterStatusDetailModel.Current.IFinApplicationList.ListApplication?.Count > 0)
                {
                    List<IFinApplicationEntity> ListNoFlagCase = new List<IFinApplicationEntity>();
                    List<IFinApplicationEntity> ListDraft = new List<IFinApplicationEntity>();
                    List<IFinApplicationEntity> ListSubmitApp = new List<IFinApplicationEntity>();
                    List<IFinApplicationEntity> ListSubmitAppSuccess = new List<IFinApplicationEntity>();
                    // Entries are sorted by a case-insensitive match on flagCase, so "draft" also
                    // counts as Draft. A null flagCase matches none of the strings and falls into
                    // ListNoFlagCase. Only ListDraft and ListSubmitApp feed the shown counts.
                    foreach (IFinApplicationEntity item in RegisterStatusDetailModel.Current.IFinApplicationList.ListApplication)
                    {
                        if ("Draft".Equals(item.flagCase, StringComparison.OrdinalIgnoreCase))
                            ListDraft.Add(item);
                        else if ("SubmitAppOnProcess".Equals(item.flagCase, StringComparison.OrdinalIgnoreCase))
                            ListSubmitApp.Add(item);
                        else if ("SubmitApp".Equals(item.flagCase, StringComparison.OrdinalIgnoreCase))
                            ListSubmitAppSuccess.Add(item);
                        else
                            ListNoFlagCase.Add(item);
                    }
                    if (RegisterStatusDetailModel.Current.IFinApplicationList.flag == 1)//Flag 1 : กรุณาเลือกบริการ (X) + กดเดินหน้าสมัครสินเชื่อ (V) + กดเดินหน้าติดตามสถานะสินเชื่อ (X) 
                    {
                        DataList?.Add(new DataModel { Title = IFinResources.ifinpage_register_text, Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_product_loan.png"), FlagCase = IFinApplicationFlag.New });
                    }
                    else if (RegisterStatusDetailModel.Current.IFinApplicationList.flag == 2)//Flag 2 : กรุณาเลือกบริการ (X) + กดเดินหน้าเปิดบัญชีกรอกข้อมูลการสมัครเดิม (V) + กดเดินหน้าติดตามสถานะสินเชื่อ (X)
                    {
                        DataList?.Add(new DataModel { Title = SetChoiceText(IFinResources.ifinpage_registerdraft_text, ListDraft.Count), Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_register_draft.png"), FlagCase = IFinApplicationFlag.Draft });
                    }
                    else if (RegisterStatusDetailModel.Current.IFinApplicationList.flag == 3)//Flag 3 : กรุณาเลือกบริการ (X) + กดเดินหน้าสมัครสินเชื่อ (V) + กดเดินหน้าติดตามสถานะสินเชื่อ (V) 
                    {
                        DataList?.Add(new DataModel { Title = IFinResources.ifinpage_register_text, Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_product_loan.png"), FlagCase = IFinApplicationFlag.New });
                        DataList?.Add(new DataModel { Title = SetChoiceText(IFinResources.ifinpage_registerstatus_text, ListSubmitApp.Count), Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_register_status.png"), FlagCase = IFinApplicationFlag.SubmitApp });
                    }
                    else if (RegisterStatusDetailModel.Current.IFinApplicationList.flag == 4)//Flag 4 : กรุณาเลือกบริการ (X) + กดเดินหน้าเปิดบัญชีกรอกข้อมูลการสมัครเดิม (V) + กดเดินหน้าติดตามสถานะสินเชื่อ (V)
                    {
                        DataList?.Add(new DataModel { Title = SetChoiceText(IFinResources.ifinpage_registerdraft_text, ListDraft.Count), Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_register_draft.png"), FlagCase = IFinApplicationFlag.Draft }); 
                        DataList?.Add(new DataModel { Title = SetChoiceText(IFinResources.ifinpage_registerstatus_text, ListSubmitApp.Count), Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_register_status.png"), FlagCase = IFinApplicationFlag.SubmitApp });
                    }
                    else if (RegisterStatusDetailModel.Current.IFinApplicationList.flag == 5)//Flag 5 : กรุณาเลือกบริการ (V) + กดเดินหน้าเปิดบัญชีกรอกข้อมูลการสมัครเดิม (X/Disable) + กดเดินหน้าติดตามสถานะสินเชื่อ (V) 
                    {
                        DataList?.Add(new DataModel { Title = SetChoiceText(IFinResources.ifinpage_registerstatus_text, ListSubmitApp.Count), Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_register_status.png"), FlagCase = IFinApplicationFlag.SubmitApp });
                    }
                }
            }
            // Setting ItemsSource to null first makes the ListView re-read the same List instance.
            // A plain List raises no change notifications of its own.
            listView.ItemsSource = null;
            listView.ItemsSource = DataList;
        }

        /// <summary>
        /// Appends the count in parentheses using the current culture's N0 format. For example, 3
        /// gives "text (3)" and 1234 gives "text (1,234)" under en-US. A count of 0 or less returns
        /// the text unchanged, so an empty category shows no "(0)".
        /// </summary>
        private String SetChoiceText(String txt, int total)
        {
            if (total <= 0) return txt;
            return txt + " (" + total.ToString("N0") + ")";
        }

        /// <summary>
        /// Maps IFinModel.Instance.LatestSavePoint to a new instance of the page where the saved
        /// draft resumes. Several save points share a page: 1 and 2, 16 to 26 plus 102 and 103, 30
        /// and 31, and 97 to 101. Any unlisted value, including 0, gives the product detail page.
        /// It is static and reads only shared singletons, so it can be called without a page
        /// instance.
        /// </summary>
        public static ContentPage GetPageGotoDraft()
        {
            ContentPage page = null;
            switch (IFinModel.Instance.LatestSavePoint)
            {
                case 1:
                    page = new ESignatureIDCardScanAndInfoPage();
                    break;
                case 2:
                    page = new ESignatureIDCardScanAndInfoPage();
                    break;
                case 3:
                    page = new ESignaturePersonalInfoPage();
                    break;
                case 4:
                    page = new ESignatureAddressInfoPage();
                    break;
                case 5:
                    page = new ESignatureWorkInfoPage();
                    break;
                case 6:
                    page = new ESignatureAccountMoreInfoPage();
                    break;
                case 7:
                    page = new ESignatureAccountInfoPage();
                    break;
                case 8:
                    page = new ESignatureFatcaQAPage();
                    break;
                case 9:
                    page = new ESignatureApplicationReviewPage();
                    break;
                case 10:
                    page = new ESignatureConfirmNCBPage();
                    break;
                case 11:
                    page = new ESignatureNDIDWalkthroughPage();
                    break;
                case 12:
                    page = new DigitalLending.ESignature.TermAndCondition.CustomerAcceptTermPage("47", true, true, true);
                    break;
                // IAL is converted with Helper.ObjToDouble and compared with 2.3. At 2.3 or above,
                // the identification channel is set to selfidp and the confirm page opens
                // directly. For example, an IAL of "2.3" goes to the confirm page and "2.1" goes
                // to the identity channel page. This case reads ESignSaveAllDataModel, so the
                // draft must already have been restored.
                case 13:
                    if (Helper.ObjToDouble(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL) >= 2.3)
                    {
                        IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.selfidp;
                        page = new ESignatureConfirmApplyLoanPage();
                    }
                    else
                    {
                        page = new ESignatureIdentityChannelPage();
                    }
                    break;
                case 14:
                    page = new ESignatureIdentitySelectPage();
                    break;
                case 15:
                    page = new ESignatureCountDownPage();
                    break;
                case 16:
                    page = new ESignatureConfirmApplyLoanPage();
                    break;
                case 17:
                    page = new ESignatureConfirmApplyLoanPage();
                    break;
                case 18:
                    page = new ESignatureConfirmApplyLoanPage();
                    break;
                case 19:
                    page = new ESignatureConfirmApplyLoanPage();
                    break;
                case 20:
                    page = new ESignatureConfirmApplyLoanPage();
                    break;
                case 21:
                    page = new ESignatureConfirmApplyLoanPage();
                    break;
                case 22:
                    page = new ESignatureConfirmApplyLoanPage();
                    break;
                case 23:
                    page = new ESignatureConfirmApplyLoanPage();
                    break;
                case 24:
                    page = new ESignatureConfirmApplyLoanPage();
                    break;
                case 25:
                    page = new ESignatureConfirmApplyLoanPage();
                    break;
                case 26:
                    page = new ESignatureConfirmApplyLoanPage();
                    break;
                case 30:
                    page = new DigitalLending.ESignature.TakePhoto.ESignatureTakePhotoDocList(true, true);
                    break;
                case 31:
                    page = new DigitalLending.ESignature.TakePhoto.ESignatureTakePhotoDocList(true, true);
                    break;
                case 97:
                    page = new DigitalLending.ESignature.IConfirm.ESignatureIConfirmPage();
                    break;
                case 98:
                    page = new DigitalLending.ESignature.IConfirm.ESignatureIConfirmPage();
                    break;
                case 99:
                    page = new DigitalLending.ESignature.IConfirm.ESignatureIConfirmPage();
                    break;
                case 100:
                    page = new DigitalLending.ESignature.IConfirm.ESignatureIConfirmPage();
                    break;
                case 101:
                    page = new DigitalLending.ESignature.IConfirm.ESignatureIConfirmPage();
                    break;
                case 102:
                    page = new DigitalLending.ESignature.ESignatureConfirmApplyLoanPage();
                    break;
                case 103:
                    page = new DigitalLending.ESignature.ESignatureConfirmApplyLoanPage();
                    break;
                case 200:
                    page = new DigitalLending.ESignatureNewCustomer.OTP.ESigNewCusOpenAccountSuccessPage(null);
                    break;
                default:
                    page = new IFinProductDetailPage(IFinDropLeadType.NOT_DROPLEAD);
                    break;
            }
            return page;
        }

        /// <summary>
        /// Returns the save point of the current draft and restores its data into the shared draft
        /// models. It reads every SQLite row and takes the row for IFinModel.Instance.DraftId with
        /// the highest LastSavePoint. It returns 0 when there are no rows, on a checksum mismatch,
        /// or on any exception.
        /// </summary>
        public static int ReadDataFromSQLite()
        {
            try
            {
                IFinDataAccess iFinDataAccess;
                iFinDataAccess = new IFinDataAccess();
                var thislist2 = iFinDataAccess.ConnectDBGetItems();
                if (thislist2.Count() == 0)
                {
                    return 0;
                }
                else
                {
                    // Rows are sorted by save point before filtering, so FirstOrDefault takes the
                    // furthest step of the current draft. For example, rows (A,5), (A,9) and
                    // (B,12) with DraftId A give (A,9). When no row matches, iFinData is null, the
                    // next line throws, and the catch returns 0.
                    IFinModel.IFinDraftDatabase iFinData = thislist2.OrderByDescending(a => a.LastSavePoint).Where(a => a.DraftID == IFinModel.Instance.DraftId).ToList().FirstOrDefault();
                    string SaveDataString = IFinHelper.Decrypt(iFinData.SaveData);
                    // The checksum is computed over the decrypted text and compared with the
                    // stored Code. On a mismatch the draft data is not restored, and save point 0
                    // is returned.
                    string CheckCode = IFinHelper.IFinCalculateChecksum(SaveDataString);
                    int GotoLastSavepoint = 0;
                    {
                        // A tampered or corrupt draft reports save point 0, so the user starts at
                        // the product detail page instead of a step with an unrestored model.
                        GotoLastSavepoint = CheckCode == iFinData.Code ? iFinData.LastSavePoint : 0;

                        // Restoring copies each part onto the existing IFinSaveDraftModel.Instance
                        // instead of replacing the singleton, so members that are not listed here
                        // keep their current values.
                        if (CheckCode == iFinData.Code)
                        {
                            IFinSaveDraftModel SaveData = JsonConvert.DeserializeObject<IFinSaveDraftModel>(SaveDataString);
                            IFinSaveDraftModel.Instance.saveAllPageDataModel = SaveData.saveAllPageDataModel;
                            IFinSaveDraftModel.Instance.IFinDetailsModel = SaveData.IFinDetailsModel;
                            // Reads from Instance.IFinDetailsModel, so it must come after the
                            // assignment above it.
                            IFinDraftModel.Current.TakePhotoDocList = IFinSaveDraftModel.Instance.IFinDetailsModel.TakePhotoDocList;
                            IFinSaveDraftModel.Instance.IFInLOV = SaveData.IFInLOV;
                            IFinSaveDraftModel.Instance.SystemConfig = SaveData.SystemConfig;
                            IFinSaveDraftModel.Instance.BankReceive = SaveData.BankReceive;
                            GotoLastSavepoint = iFinData.LastSavePoint;
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel = SaveData.ESignSaveAllDataModel;
                            IFinSaveDraftModel.Instance.IDcardHeadImageData = SaveData.IDcardHeadImageData;
                            IFinSaveDraftModel.Instance.IDcardImageData = SaveData.IDcardImageData;
                            IFinSaveDraftModel.Instance.MyAccountList = SaveData.MyAccountList;
                            IFinSaveDraftModel.Instance.MyBankList = SaveData.MyBankList;
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = SaveData.ESignSaveAllDataModel.Transaction_ID;
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID = SaveData.ESignSaveAllDataModel.GUID;
                            IFinSaveDraftModel.Instance.IFinESignatureOfficeAddressFull = SaveData.IFinESignatureOfficeAddressFull;
                            IFinSaveDraftModel.Instance.IFinESignatureCurrentAddressFull = SaveData.IFinESignatureCurrentAddressFull;
                            IFinSaveDraftModel.Instance.IFinESignatureCustomerMetrix = SaveData.IFinESignatureCustomerMetrix;
                            IFinSaveDraftModel.Instance.ESigLovSEJob = SaveData.ESigLovSEJob;
                            IFinSaveDraftModel.Instance.ESigLovSAJob = SaveData.ESigLovSAJob;
                            IFinSaveDraftModel.Instance.JobDesByCus = SaveData.JobDesByCus;
                            IFinSaveDraftModel.Instance.LoanMinIncomeSa = SaveData.LoanMinIncomeSa;
                            IFinSaveDraftModel.Instance.LoanMinIncomeSe = SaveData.LoanMinIncomeSe;
                            IFinSaveDraftModel.Instance.ESigIDPSelection = SaveData.ESigIDPSelection;
                            IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent = SaveData.IsSelectNDIDV5byAgent;
                            IFinSaveDraftModel.Instance.ListIDP = SaveData.ListIDP;
                            IFinSaveDraftModel.Instance.ESigSaveTerm = SaveData.ESigSaveTerm;
                            IFinSaveDraftModel.Instance.IConfirmData = SaveData.IConfirmData;
                            IFinSaveDraftModel.Instance.ResultOpenAccount = SaveData.ResultOpenAccount;
                            IFinSaveDraftModel.Instance.IdentificationCH = SaveData.IdentificationCH;
                            IFinSaveDraftModel.Instance.ImageFileNameNCB = SaveData.ImageFileNameNCB;
                            // Null reference numbers become empty strings.
                            IFinModel.Instance.IFinESignatureFenlarexReferenceNumber = SaveData.IFinESignatureFenlarexReferenceNumber ?? string.Empty;
                            IFinModel.Instance.IFinESignatureRPReferenceNumber = SaveData.IFinESignatureRPReferenceNumber ?? string.Empty;
                        }
                    }
                    return GotoLastSavepoint;
                }
            }
            catch (Exception)
            {
                // Decryption, parse or lookup failures all report save point 0. Any parts already
                // copied onto the singletons before the failure stay there.
                return 0;
            }
        }

        /// <summary>
        /// One menu row: the title and icon are shown in the list, and FlagCase picks the branch in
        /// OnSelection.
        /// </summary>
        public class DataModel
        {
            public String Title { get; set; }
            public ImageSource Image { get; set; }
            public IFinApplicationFlag FlagCase { get; set; }
        }
    }
}
