/*
 * Drives the identity-provider selection step of an e-signature flow for new customers. It shows
 * step 4 of a 6-step bar and a bulleted text block, loads a provider list into BankListView, and
 * submits and polls a verification request. Provider data comes either from a bank list cached in
 * the shared IFinSaveDraftModel singleton or from the connection's list-IDP call. Any earlier
 * choice stored in ESigIDPSelection is restored if the list still offers it.
 * TryToSubmitRequestToIDP sends the request, then, for two retry codes, polls every five seconds
 * until a done value, a terminal error or a configured timeout; it writes the returned reference
 * numbers into both IFinModel and IFinSaveDraftModel. The Next button follows SelectedBank and is
 * rechecked whenever a terms checkbox sends its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDID.Models;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDID.Views;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.Template;
using BrasaRex.Views.UserControls;
using Newtonsoft.Json;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IdentitySelectPage : ContentPage
    {
        #region Define Local properties.
        /// <summary>
        /// Milliseconds waited before each status poll in TryToSubmitRequestToIDP's retry loop;
        /// with a five-minute limit this allows at most about 60 polls.
        /// </summary>
        private const int delayCheckRequest = 5000;
        private const int lastSavePoint = 15;

        #endregion

        #region Define Binding/Command properties

        /// <summary>
        /// Chosen provider. The setter raises no change notification, so code that assigns it calls
        /// OnPropertyChanged("SelectedBank") itself. CheckEnableButton enables Next only while it
        /// is non-null.
        /// </summary>
        public BankEntity SelectedBank { get; set; }

        #endregion
        /// <summary>
        /// Reads the shared draft model's agent flag, which ListIDP also uses to offer only agent
        /// providers; only an explicit true gives true.
        /// </summary>
        public bool IsNdidAgent => IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent == true;

        #region Fontstyle
        /// <summary>
        /// iOS resolves a bundled font by family name, while other platforms get the font file path
        /// followed by '#' and the family name.
        /// </summary>
        public string SubtitleFontFamilyNormal
        {
            get
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    return "DalviroCondensed";
                }
                return "Fonts/DalviroCondensed.ttf#DalviroCondensed";
            }
        }

        /// <summary>
        /// Bold variant of the subtitle font, chosen per platform in the same way as
        /// SubtitleFontFamilyNormal.
        /// </summary>
        public string SubtitleFontFamilyBold
        {
            get
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    return "DalviroCondensedBold";
                }
                return "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
            }
        }
        #endregion
        #region Indicator properties

        private bool isIndicatorRunning;

        /// <summary>
        /// The setter raises PropertyChanged under the property's own name so any binding on the
        /// indicator refreshes.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return isIndicatorRunning; }
            set { isIndicatorRunning = value; OnPropertyChanged("IsIndicatorRunning"); }
        }

        #endregion IsActive properties

        #region Button properties
        private bool isNextButtonEnabled;

        /// <summary>
        /// Bound state of the Next button; CheckEnableButton is the only method shown that sets it.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get { return isNextButtonEnabled; }
            set { isNextButtonEnabled = value; OnPropertyChanged("IsNextButtonEnabled"); }
        }
        #endregion

        #region Local variables.
        // flag เพื่อบอกว่าได้ทำการ load หน้านี้ขึ้นมาเห็นแล้วหรือยัง
        private bool isLoaded;
        /// <summary>
        /// Becomes true only when the expand animation finishes and false only when the collapse
        /// animation finishes; ExpandBankList and CollapseBankList return early based on it.
        /// </summary>
        private bool IsBankListExpanded;
        /// <summary>
        /// Last identity-provider response that ListIDP accepted, kept after the list view has been
        /// filled.
        /// </summary>
        private NDIDv5IdentityProvideList providerList;
        private IdentityProvideEntity getSelectIDP;
        /// <summary>
        /// Builds one step model per step number from 1 to totalStep, marking steps up to iActive
        /// as active and iActive itself as current. For example, (6, 4) gives steps 1–4 active with
        /// 4 current and 5–6 inactive. Every step shares the same title. The bar and a 10-unit
        /// spacer are appended to StackStatusBar, so each call adds another bar.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            List<StepBarControl.DataModel> lstDataModel = new List<StepBarControl.DataModel>();
            string title = IFinResources.ifinconfirminformation_regis_confirm_button;
            for (int i = 1; i <= totalStep; i++)
            {
                lstDataModel.Add(new StepBarControl.DataModel()
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = i == iActive,
                    DisplayNumber = $"{i:#}",
                    DisplayTitle = title
                });
            }
            StackStatusBar.Children.Add(new StepBarControl(lstDataModel, styleX));
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }

        // กำหนดรูปให้แสดงภาพเมื่อยังไม่ได้เลือก และ เมื่อเลือกแล้ว
        private const string ImageInitial = "BrasaRex.Images.DigitalLending.utility_dropdown_right.png";
        private const string ImageDone = "BrasaRex.Images.DigitalLending.utilityTick.png";
        private ImageSource pathlink;
        private ImageSource correct;
        /// <summary>
        /// Drop-down arrow image, loaded from an embedded resource in the constructor.
        /// </summary>
        public ImageSource Pathlink
        {
            get { return pathlink; }
            set { pathlink = value; OnPropertyChanged("pathlink"); }
        }
        /// <summary>
        /// Tick image, loaded from an embedded resource in the constructor.
        /// </summary>
        public ImageSource Correct
        {
            get { return correct; }
            set { correct = value; OnPropertyChanged("correct"); }
        }

        // flag เพื่อบอกว่า ชื่อของ BANK เหล่านี้เป็นอะไร เพื่อให้เขียนโค้ดได้ง่ายๆ
        private const string PathPathLink = "BrasaRex.Images.DigitalLending.utility_dropdown_right.png";
        private const string PathCorrect = "BrasaRex.Images.DigitalLending.utilityTick.png";
        private const string KTBBankName = "Krung Thai Bank";
        private const string TTBBankName = "TMBThanachart Bank PCL";
        private const string CIMBTBankName = "CIMB Thai Bank";
        private const string SCBBankName = "Siam Commercial Bank";
        private const string BBLBankName = "Bangkok Bank";
        private const string KBANKBankName = "Kasikorn Bank";
        private const string KKPBBankName = "Kiatnakin Phatra Bank";
        private const string GHBBankName = "Government Housing Bank";
        private const string GSBBankName = "Government Savings Bank";

        private List<string> DueDateList { get; set; } = new List<string>();
        private List<string> DueDateIDList { get; set; } = new List<string>();
        #endregion Local variables.

        #region Constructors.
        public IdentitySelectPage()
        {
            #region Initialize properties.
            // Both images are loaded before InitializeComponent runs, so they already hold values
            // when the XAML is built.
            Correct = ImageSource.FromResource(PathCorrect);
            Pathlink = ImageSource.FromResource(PathPathLink);
            #endregion Initialize properties.

            #region Initialize UIs.
            InitializeComponent();
            #endregion Initialize UIs.

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            // Six steps, with step 4 current.
            Add_StepBarControl(6, 4, StepBarControl.StyleType.ActiveChecked);

            // Every message a terms checkbox sends under this key rechecks whether Next can be
            // enabled; the subscription is keyed to this page as subscriber.
            MessagingCenter.Subscribe<TermCheckedBox>(this, "esignature-checkbox-action", (sender) =>
            {
                CheckEnableButton();
            });

            // Subscribes to the open-terms message with a handler that does nothing.
            MessagingCenter.Subscribe<TermCheckedBox>(this, "esignature-openterm-action", (sender) =>
            {
            });

            ShowBulletWithText();
        }
        #endregion

        #region Private functions.
        /// <summary>
        /// Adds to stackBullet a bullet grid holding three fixed resource texts, in the order
        /// given.
        /// </summary>
        private void ShowBulletWithText()
        {
            var testView = new IdentitySelectBulletGrid(new List<string>
                {
                    IFinResources.esig_confirmapplyloan_text1,
                    IFinResources.esig_confirmapplyloan_text2,
                    IFinResources.esig_confirmapplyloan_text3,
                });
            stackBullet.Children.Add(testView);
        }

        /// <summary>
        /// Fills BankListView from the bank list cached in the shared draft model, fetching it
        /// first when the cached Bank collection is null. A fetch error shows an alert and leaves
        /// the list empty. When the cached collection exists but is empty, neither branch runs and
        /// the view is left unchanged. Exceptions thrown before the main-thread work are swallowed.
        /// </summary>
        private async Task GetBankList()
        {
            try
            {
                if ((IFinSaveDraftModel.Instance.MyBankList.Bank == null))
                {
                    // The result is stored in the draft model on the main thread below, so later
                    // calls take the cached branch instead of fetching again.
                    BankList result = await PrinoMex.Current.Connection.NewESignatureBankList();
                    if (result.IsError())
                    {
                        await IFinHelper.ShowErrorDisplayAlert(this, result);
                        return;
                    }
                    // The control changes are queued to the main thread, so they happen there
                    // whichever thread the await resumed on.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // Placeholder prompt, cleared below when an earlier selection is
                            // restored.
                            BankEntry.Text = "เลือกผู้ให้บริการ";
                            IFinSaveDraftModel.Instance.MyBankList = result;
                            BankListView.ItemsSource = IFinSaveDraftModel.Instance.MyBankList.Bank;
                            // A saved selection counts only when it has a BankName; it is then
                            // restored as SelectedBank and the placeholder is cleared. Otherwise
                            // the bank image and label are hidden so only the placeholder shows.
                            if (IFinSaveDraftModel.Instance.ESigIDPSelection?.BankName != null)
                            {
                                SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                                OnPropertyChanged("SelectedBank");
                                BankEntry.Text = "";
                            }
                            else
                            {
                                ImageBank.IsVisible = false;
                                LabelBank.IsVisible = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(this, ex);

                        }
                    });
                    return;
                }
                // Cached path: the same binding and restoration as above, without a network call.
                if ((IFinSaveDraftModel.Instance.MyBankList.Bank != null && IFinSaveDraftModel.Instance.MyBankList.Bank.Count > 0))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            BankEntry.Text = "เลือกผู้ให้บริการ";
                            BankListView.ItemsSource = IFinSaveDraftModel.Instance.MyBankList.Bank;
                            if (IFinSaveDraftModel.Instance.ESigIDPSelection?.BankName != null)
                            {
                                SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                                OnPropertyChanged("SelectedBank");
                                BankEntry.Text = "";
                            }
                            else
                            {
                                ImageBank.IsVisible = false;
                                LabelBank.IsVisible = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(this, ex);

                        }
                    });
                    return;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Next is enabled exactly when a provider is selected; this runs from the checkbox message
        /// handler.
        /// </summary>
        private void CheckEnableButton()
        {
            if (SelectedBank == null)
            {
                IsNextButtonEnabled = false;
                return;
            }
            IsNextButtonEnabled = true;
        }
        /// <summary>
        /// Slides BankListView open by animating HeightRequest from 0 to 175 over 250 ms at 16 ms
        /// steps, about 15 frames. Returns at once when the list is already expanded; the flag is
        /// set only in the finish callback.
        /// </summary>
        private async void ExpandBankList()
        {
            try
            {
                if (IsBankListExpanded == true)
                {
                    return;
                }

                // Android below API level 21 is treated as unable to scroll inside a fixed height.
                bool cantScroll = (Device.RuntimePlatform == "Android") && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;

                // The height is set to 0 before the list is made visible, so it does not appear at
                // full size before the first frame.
                BankListView.HeightRequest = 0;
                BankListView.IsVisible = true;

                var animation = new Animation(d =>
                {
                    BankListView.HeightRequest = d;
                }, 0, 175);

                animation.Commit(this, "expand", 16, 250, null, (arg1, arg2) =>
                {
                    if (cantScroll)
                    {
                        // -1 removes the explicit height request, letting the list take its
                        // natural height on those older Android versions.
                        BankListView.HeightRequest = -1;
                    }

                    IsBankListExpanded = true;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Reverse of ExpandBankList: animates the height from 175 to 0, then hides the list and
        /// clears the flag in the finish callback. Unlike expansion, it never resets the height to
        /// -1.
        /// </summary>
        private async void CollapseBankList()
        {
            try
            {
                if (IsBankListExpanded == false)
                {
                    return;
                }

                bool cantScroll = (Device.RuntimePlatform == "Android") && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;

                var animation = new Animation(d =>
                {
                    BankListView.HeightRequest = d;
                }, 175, 0);

                animation.Commit(this, "collapse", 16, 250, null, (arg1, arg2) =>
                {
                    BankListView.IsVisible = false;
                    IsBankListExpanded = false;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Submits the NDID request built from the draft model's e-signature data and returns true
        /// once reference numbers are stored. For error codes X09 or X05 it polls the interval
        /// endpoint until a done value, a terminal error or expiry. Each failure shows either the
        /// unsuccess page or an alert on the main thread and returns false. The waiting sign is
        /// removed in finally on every path.
        /// </summary>
        private async Task<bool> TryToSubmitRequestToIDP()
        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                // The expiry comes from the DELAY_TIMEOUT_MIN system setting in minutes, with 5
                // passed to Helper.ObjToInt as the fallback. For example, a value of 5 read at
                // 10:00 gives an expiry of 10:05.
                string timeSet = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN", false);
                DateTime expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(timeSet, 5));

                RPRequestEntity result = await PrinoMex.Current.Connection.NewESignatureSubmitRequestToIDP(
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                    IFinModel.Instance.DraftId,
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No,
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date,
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email,
                    "ndid"
                );
                // Normalised to false here so the later IsUnsuccessPage.Value reads never meet a
                // null value.
                if (result.IsUnsuccessPage == null)
                {
                    result.IsUnsuccessPage = false;
                }
                // isProcess lets exactly one of the outcome blocks below handle the result.
                bool isProcess = true;
                // เรียก API
                // 1. ถ้าหาก API กลับมาไม่ error ให้เก็บเลขอ้างอิงแล้วจบ
                if (isProcess && !result.IsError())
                {
                    isProcess = false;

                    // Null reference numbers become empty strings. Both are copied into the draft
                    // model so later steps read the same values.
                    IFinModel.Instance.IFinESignatureFenlarexReferenceNumber = result.RefNo ?? string.Empty;
                    IFinModel.Instance.IFinESignatureRPReferenceNumber = result.RPReferenceNo ?? string.Empty;
                    IFinSaveDraftModel.Instance.IFinESignatureFenlarexReferenceNumber = IFinModel.Instance.IFinESignatureFenlarexReferenceNumber;
                    IFinSaveDraftModel.Instance.IFinESignatureRPReferenceNumber = IFinModel.Instance.IFinESignatureRPReferenceNumber;
                    return true;
                }

                // 2. ถ้าหาก API กลับมา error และ error code = X09 หรือ X05 ให้ loop ตรวจสถานะไปจนกว่าจะเสร็จหรือหมดเวลา
                if (isProcess && result.IsError())
                {
                    // Only these two codes start polling; any other error falls through to the
                    // terminal block below.
                    if (result.ErrorCode == "X09" || result.ErrorCode == "X05")
                    {
                        isProcess = false;
                        // Each pass checks expiry, waits delayCheckRequest, then polls.
                        // ResultValue -1 resubmits, 1 to 9 keeps waiting, 10 ends the loop as
                        // success and an M0507 error ends it as failure; any other value also
                        // loops again.
                        while (true)
                        {
                            // หา ExpireTime ถ้าเกินแบบนั้น ให้บอก รอไม่นาน ให้ยกเลิก Loop แล้วปล่อยเอาเอง
                            if (DateTime.Now > expireTime)
                            {
                                // On timeout the result is rewritten as X09 with the network error
                                // text before the dialog is shown.
                                result.ErrorCode = "X09";
                                result.ErrorMessage = $"{StringResources.error_message_network} (X09)";
                                // The dialog is queued on the main thread and not awaited, so
                                // false is returned before it appears.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                });
                                return false; // timeout ออกจาก while loop
                            }
                            // ให้ await delay 5 วิ ก่อนจะเรียก api ต่อไป
                            await Task.Delay(delayCheckRequest);
                            // Polls the request status with no arguments. Its outcome is copied
                            // onto result so the checks below and any unsuccess page use the
                            // latest error state.
                            ResultEntity cResult = await PrinoMex.Current.Connection.NewESignatureSubmitRequestToIDPInterval();
                            result.ErrorCode = cResult.ErrorCode;
                            result.IsUnsuccessPage = cResult.IsUnsuccessPage ?? false;
                            result.ErrorMessage = cResult.ErrorMessage;
                            // เพิ่ม เงื่อนไขเมื่อได้ M0507 ให้แสดงหน้า unsuccess หรือแจ้งเตือน
                            if (result.IsError() && result.ErrorCode.ToUpper() == "M0507")
                            {
                                // The flag chooses between pushing the unsuccess page and showing
                                // a plain alert.
                                if (result.IsUnsuccessPage.Value)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await IFinHelper.ShowErrorDisplayAlert(this, result);
                                    });
                                }
                                return false;
                            }
                            else if (cResult.ResultValue == "-1")
                            {
                                // Resubmits with the same arguments. result is replaced, and the
                                // next poll's error state overwrites it again.
                                result = await PrinoMex.Current.Connection.NewESignatureSubmitRequestToIDP(
                                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                                    IFinModel.Instance.DraftId,
                                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No,
                                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date,
                                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email,
                                    "ndid"
                                );
                                if (result.IsError())
                                {
                                    // A resubmission error other than X09 or X05 ends the flow;
                                    // X09, X05 or a successful resubmission keeps the loop
                                    // polling.
                                    if (result.ErrorCode != "X09" && result.ErrorCode != "X05")
                                    {
                                        // ตอบ break ออกจาก รับ error อย่างอื่น 
                                        result.IsUnsuccessPage = result.IsUnsuccessPage ?? false;
                                        // Re-normalised just above because the new response's flag
                                        // may be null.
                                        if (result.IsUnsuccessPage.Value)
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                                            });
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await IFinHelper.ShowErrorDisplayAlert(this, result);
                                            });
                                        }
                                        return false;
                                    }
                                }
                            }
                            else if (Helper.ObjToInt(cResult.ResultValue) >= 1 && Helper.ObjToInt(cResult.ResultValue) <= 9) // Loop ต่อ
                            {
                                // Values 1 to 9, as parsed by Helper.ObjToInt, keep polling.
                                continue;
                            }
                            else if (cResult.ResultValue == "10") // break!
                            {
                                // 10 is the only value that leaves the loop without returning
                                // false.
                                break;
                            }
                        }

                        // Reference numbers come from the latest submission response, which is the
                        // first one unless a -1 poll caused a resubmit.
                        IFinModel.Instance.IFinESignatureFenlarexReferenceNumber = result.RefNo ?? string.Empty;
                        IFinModel.Instance.IFinESignatureRPReferenceNumber = result.RPReferenceNo ?? string.Empty;

                        IFinSaveDraftModel.Instance.IFinESignatureFenlarexReferenceNumber = IFinModel.Instance.IFinESignatureFenlarexReferenceNumber;
                        IFinSaveDraftModel.Instance.IFinESignatureRPReferenceNumber = IFinModel.Instance.IFinESignatureRPReferenceNumber;
                        return true;
                    }
                }
                // Terminal errors from the first submission close the pending NDID request before
                // the outcome is shown.
                if (isProcess && result.IsError())
                {
                    // กรณีแอพมองว่าเป็น Error ที่ Terminate computation
                    isProcess = false;
                    await IFinHelper.CloseRequestNDIDAsync(this);
                    // Never null here because of the normalisation after the first call.
                    if (result.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        });
                    }
                    return false;
                }
                return false;
            }
            catch (Exception)
            {
                // Any exception, including one raised inside the loop, yields false without a
                // dialog.
                return false;
            }
            finally
            {
                // Runs even on the early returns, so the waiting sign does not outlive the call.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Loads identity providers, either from the draft model's cached ListIDP when present or
        /// from the list call with the ID number and draft id, and fills BankListView with them.
        /// Returns false on an error response (after showing the unsuccess page or an alert), when
        /// all three provider collections are null, or on any exception.
        /// </summary>
        private async Task<bool> ListIDP()
        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                NDIDv5IdentityProvideList resultListDP = new NDIDv5IdentityProvideList();
                if (IFinSaveDraftModel.Instance.ListIDP == null)
                {
                    // The fetched response is kept only in providerList below; it is not written
                    // back to the draft model's ListIDP.
                    resultListDP = await PrinoMex.Current.Connection.NewESignatureListIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No, IFinModel.Instance.DraftId, "ndid");
                }
                else
                {
                    resultListDP = IFinSaveDraftModel.Instance.ListIDP;
                }
                // จัดการผลลัพธ์ที่ได้ แล้ว สร้าง list เหล่านี้ขึ้นมาแทน

                if (resultListDP.IsError())
                {
                    // Records a page-view event whose second argument is the literal
                    // "resultListDP".
                    PrinoMex.Current.PostPageView("IFinESignatureSelectedIDP", nameof(resultListDP));
                    if (resultListDP.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultListDP), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, resultListDP);
                        });

                    }
                    return false;
                }

                // The early exit runs only when Idps, IdpsByIden and IdpsByAgent are all null.
                if (resultListDP.Idps == null && resultListDP.IdpsByIden == null && resultListDP.IdpsByAgent == null)
                {
                    return false;
                }

                // Stored only after the error and empty checks have passed.
                providerList = resultListDP;

                Device.BeginInvokeOnMainThread(() =>
                {
                    BankEntry.Text = "เลือกผู้ให้บริการ";
                    List<BankEntity> bankList = new List<BankEntity>();
                    // Agent mode offers only IdpsByAgent. Otherwise IdpsByIden entries come first,
                    // followed by Idps, with no duplicate removal.
                    if (IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent == true)
                    {
                        if (resultListDP.IdpsByAgent != null)
                        {
                            foreach (IdentityProvideEntity responseIDP in resultListDP.IdpsByAgent)
                            {
                                // In "sim" mode the English name field reuses the Thai marketing
                                // name; the other fields map the IdP id, company code, Thai name
                                // and IdP name.
                                bankList.Add(new BankEntity
                                {
                                    BankABBR = responseIDP.IdpID,
                                    BankCode = responseIDP.CompanyCode,
                                    BankNameTH = responseIDP.MarketingNameTH,
                                    BankNameEN = PrinoMex.Current.Mode == "sim" ? responseIDP.MarketingNameTH : responseIDP.MarketingNameEN,
                                    BankIName = responseIDP.IdpName
                                });
                            }
                        }
                    }
                    else
                    {
                        if (resultListDP.IdpsByIden != null)
                        {
                            foreach (IdentityProvideEntity responseIDP in resultListDP.IdpsByIden)
                            {
                                bankList.Add(new BankEntity
                                {
                                    BankABBR = responseIDP.IdpID,
                                    BankCode = responseIDP.CompanyCode,
                                    BankNameTH = responseIDP.MarketingNameTH,
                                    BankNameEN = responseIDP.MarketingNameEN,
                                    BankIName = responseIDP.IdpName
                                });
                            }
                        }
                        if (resultListDP.Idps != null)
                        {
                            foreach (IdentityProvideEntity responseIDP in resultListDP.Idps)
                            {
                                bankList.Add(new BankEntity
                                {
                                    BankABBR = responseIDP.IdpID,
                                    BankCode = responseIDP.CompanyCode,
                                    BankNameTH = responseIDP.MarketingNameTH,
                                    BankNameEN = responseIDP.MarketingNameEN,
                                    BankIName = responseIDP.IdpName
                                });
                            }
                        }
                    }
                    // Replaces any earlier ItemsSource, including one set by GetBankList.
                    BankListView.ItemsSource = bankList;
                    bool checkCount = false;
                    // An earlier selection is restored only if some new entry has the same
                    // BankName. For example, a saved provider missing from the agent list leaves
                    // SelectedBank unchanged and hides the bank image and label.
                    checkCount = bankList.Where(x => x.BankName == IFinSaveDraftModel.Instance.ESigIDPSelection?.BankName).Count() > 0;
                    if (IFinSaveDraftModel.Instance.ESigIDPSelection?.BankName != null && checkCount)
                    {
                        SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                        OnPropertyChanged("SelectedBank");
                        BankEntry.Text = "";
                    }
                    else
                    {
                        ImageBank.IsVisible = false;
                        LabelBank.IsVisible = false;
                    }
                });
                // True means the data was accepted. It is returned once the list update is queued,
                // before that update has run.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // The waiting sign may be removed before the queued list update has run.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        #endregion

        #region AddToPhotoAlbum
        private bool saveToPhotoAlbum1 = false;
        #endregion

    }
}
