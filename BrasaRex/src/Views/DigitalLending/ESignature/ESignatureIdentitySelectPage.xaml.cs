/*
 * Runs the e-signature step where the user picks an identity provider: it draws a six-step
 * progress bar with step four current, shows two bullet texts, and enables the next button only
 * once a provider is selected. Provider choices are loaded into BankListView either from data
 * cached on the IFinSaveDraftModel singleton or from PrinoMex.Current.Connection, and a selection
 * saved in ESigIDPSelection is restored when it still applies. TryToSubmitRequestToIDP sends the
 * verification request and, for retryable codes, polls a status endpoint until a deadline, storing
 * reference numbers on both IFinModel and IFinSaveDraftModel. The network-bound methods show the
 * full waiting sign on entry and remove it in finally blocks, and they marshal alerts and list
 * binding onto the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.Views.DigitalLending.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Common;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDID.Views;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureIdentitySelectPage : ContentPage
    {
        const int delayTime = 2000;
        const int delayTimeError = 3000;
        /// <summary>
        /// Pause in milliseconds before each poll in the retry loop of TryToSubmitRequestToIDP, so
        /// polls run roughly five seconds apart.
        /// </summary>
        const int delayCheckRequest = 5000;
        const int lastSavePoint = 15;
        bool isLoaded = false;
        const string ImageInitial = "BrasaRex.Images.DigitalLending.utility_dropdown_right.png";
        const string ImageDone = "BrasaRex.Images.DigitalLending.utilityTick.png";

        /// <summary>
        /// Raises change notification under its own name so any binding on this property refreshes
        /// when the value is set.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get
            {
                return isIndicatorRunning;
            }
            set
            {
                isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        /// <summary>
        /// Written by CheckEnableButton; the change notification lets a binding on this name follow
        /// the current selection.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get
            {
                return isNextButtonEnabled;
            }
            set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged("IsNextButtonEnabled");
            }
        }

        bool isIndicatorRunning = false;
        bool isNextButtonEnabled = false;
        private ImageSource pathlink;
        private ImageSource correct;
        /// <summary>
        /// Guards ExpandBankList and CollapseBankList so each one only starts from the opposite
        /// state. It flips only in the animation's finished callback, so a call made while an
        /// animation is still running still passes the guard.
        /// </summary>
        bool IsBankListExpanded = false;
        /// <summary>
        /// Holds the last provider list that ListIDP loaded without error and with at least one
        /// non-null list.
        /// </summary>
        private NDIDv5IdentityProvideList providerList;
        /// <summary>
        /// A plain auto-property that raises no notification, so every place that assigns it calls
        /// OnPropertyChanged("SelectedBank") itself. CheckEnableButton reads it to decide whether
        /// the next button is enabled.
        /// </summary>
        public BankEntity SelectedBank { get; set; }
        public ImageSource Pathlink
        {
            get { return pathlink; }
            set
            {
                pathlink = value;
                this.OnPropertyChanged("pathlink");
            }
        }
        public ImageSource Correct
        {
            get { return correct; }
            set
            {
                correct = value;
                this.OnPropertyChanged("correct");
            }
        }
        /// <summary>
        /// On iOS the font is named by its family alone. Other platforms get the bundled file path
        /// followed by '#' and the family, which is the form Xamarin.Forms uses to find a custom
        /// font file.
        /// </summary>
        public string SubtitleFontFamilyNormal
        {
            get
            {
                if (Device.RuntimePlatform == "iOS")
                    return "DalviroCondensed";
                return "Fonts/DalviroCondensed.ttf#DalviroCondensed";
            }
        }
        public string SubtitleFontFamilyBold
        {
            get
            {
                if (Device.RuntimePlatform == "iOS")
                    return "DalviroCondensedBold";
                return "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
            }
        }
        private List<string> DueDateList { get; set; } = new List<string>();
        private List<string> DueDateIDList { get; set; } = new List<string>();
       
        /// <summary>
        /// GetValueOrDefault makes an unset agent flag read as false.
        /// </summary>
        public bool IsNdidAgent => (IFinSaveDraftModel.Instance).IsSelectNDIDV5byAgent.GetValueOrDefault();
        private IdentityProvideEntity getSelectIDP;
        private bool saveToPhotoAlbum1;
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

        public ESignatureIdentitySelectPage()

        {
            // Both images come from embedded resources in the assembly and are assigned before
            // InitializeComponent builds the XAML.
            Correct = ImageSource.FromResource(PathCorrect);
            Pathlink = ImageSource.FromResource(PathPathLink);
            InitializeComponent();
            
            NavigationPage.SetHasNavigationBar(this, false);

            // Six steps with step four as the current one, drawn in the ActiveChecked style.
            Add_StepBarControl(6, 4, StepBarControl.StyleType.ActiveChecked);

            // Each checkbox message from ESignatureTermCheckedBox re-evaluates the next button.
            // The subscription is keyed to this page instance.
            MessagingCenter.Subscribe<ESignatureTermCheckedBox>(this, "esignature-checkbox-action", (sender) =>
            {
                CheckEnableButton();
            });

            MessagingCenter.Subscribe<ESignatureTermCheckedBox>(this, "esignature-openterm-action", (sender) =>
            {
            });
            
            ShowBulletWithText();
        }

        /// <summary>
        /// Builds one StepBarControl.DataModel for each step from 1 to totalStep. Steps up to
        /// iActive are active, and only step iActive is marked current. For example, totalStep 6
        /// and iActive 4 give steps 1 to 4 active, step 4 current, and steps 5 and 6 inactive.
        /// Every step gets the same title resource, and the "#" format prints the plain number.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            List<StepBarControl.DataModel> listDataModel;
            listDataModel = new List<StepBarControl.DataModel>();

            string x = IFinResources.ifinconfirminformation_regis_confirm_button;
            for (int i = 1; i <= totalStep; i++)
            {
                listDataModel.Add(new StepBarControl.DataModel()
                {
                    IsActive = (i <= iActive),
                    IsCurrentStep = ((i == iActive)),
                    DisplayNumber = $"{i:#}",
                    DisplayTitle = x
                });
            }

            this.StackStatusBar.Children.Add(new StepBarControl(listDataModel, styleX));
            // A 10-unit spacer placed under the step bar.
            this.StackStatusBar.Children.Add(new BoxView() { HeightRequest = 10 });
        }
        void ShowBulletWithText()
        {

            // IdentitySelectBulletGrid receives the two resource texts in this order and is
            // appended to stackBullet.
            var stackLayoutBullet = new IdentitySelectBulletGrid(new List<string>
            {
                IFinResources.esig_confirmapplyloan_text1,
                IFinResources.esig_confirmapplyloan_text4,
            });

            stackBullet.Children.Add(stackLayoutBullet);
        }

        /// <summary>
        /// Binds the bank list held on the draft model to BankListView. When no list is cached yet,
        /// it fetches one first and shows an alert if the fetch reports an error. In both paths, a
        /// saved ESigIDPSelection with a non-null BankName becomes SelectedBank and the entry text
        /// is cleared; otherwise the bank image and label are hidden.
        /// </summary>
        private async Task GetBankList()
        {
            try
            {
                var check = true;
                if (check)
                {
                    if (IFinSaveDraftModel.Instance.MyBankList.Bank == null)
                    {
                        // Runs only while MyBankList.Bank is null. A successful result is stored
                        // on the draft model inside the main-thread block, so later calls take the
                        // cached branch below.
                        BankList result = await PrinoMex.Current.Connection.IFinBankList();
                        if (result.IsError())
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                IFinSaveDraftModel.Instance.MyBankList = result;
                                BankListView.ItemsSource = IFinSaveDraftModel.Instance.MyBankList.Bank;
                                if (IFinSaveDraftModel.Instance.ESigIDPSelection.BankName == null)
                                {
                                    ImageBank.IsVisible = false;
                                    LabelBank.IsVisible = false;
                                }
                                else
                                {
                                    SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                                    this.OnPropertyChanged("SelectedBank");
                                    BankEntry.Text = "";
                                }
                            });
                        }
                        // Cleared after the fetch attempt whether it failed or not, so the
                        // cached-list branch does not also run in the same call.
                        check = false;
                    }
                }

                if (check)
                {
                    if (IFinSaveDraftModel.Instance.MyBankList.Bank != null)
                    {
                        // A cached but empty list binds nothing and leaves the image and label as
                        // they are.
                        if (IFinSaveDraftModel.Instance.MyBankList.Bank.Count > 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                        {
                            BankListView.ItemsSource = IFinSaveDraftModel.Instance.MyBankList.Bank;
                            if (IFinSaveDraftModel.Instance.ESigIDPSelection.BankName == null)
                            {
                                ImageBank.IsVisible = false;
                                LabelBank.IsVisible = false;
                            }
                            else
                            {
                                SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                                this.OnPropertyChanged("SelectedBank");
                                BankEntry.Text = "";
                            }
                        });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var pageName = this.GetType().Name;
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// The next button is enabled exactly when SelectedBank is non-null; no other condition is
        /// checked here.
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
        /// Makes the list visible at height 0 and animates HeightRequest from 0 to 175. It uses a
        /// 16 ms frame rate over 250 ms, and the repeat callback returns false so the animation
        /// runs once. Commit returns at once, so the catch only sees exceptions raised while
        /// setting up the animation, such as a non-numeric OS version code.
        /// </summary>
        private async void ExpandBankList()
        {
            try
            {
                if (IsBankListExpanded)
                    return;
                // True only on Android when the OS version code converts to a number below 21. For
                // example, "19" gives true and "28" gives false.
                var cantScroll = Device.RuntimePlatform == "Android" && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;
                BankListView.HeightRequest = 0;
                BankListView.IsVisible = true;
                var anim = new Animation((d) =>
                {
                    BankListView.HeightRequest = d;
                }, 0, 175, null, null);
                anim.Commit(this, "expand", 16, 250, null, (arg1, arg2) =>
                {
                    // A HeightRequest of -1 removes the fixed height so the list sizes itself once
                    // the animation ends.
                    if (cantScroll)
                        BankListView.HeightRequest = -1;
                    IsBankListExpanded = true;
                }, () => false);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Animates HeightRequest from 175 down to 0 over 250 ms and hides the list when done. It
        /// starts from 175 even if the expand step left the height at -1.
        /// </summary>
        private async void CollapseBankList()
        {
            try
            {
                if (!IsBankListExpanded)
                    return;
                var cantScroll = Device.RuntimePlatform == "Android" && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;
                var anim = new Animation((d) =>
                {
                    BankListView.HeightRequest = d;
                }, 175, 0, null, null);
                anim.Commit(this, "collapse", 16, 250, null, (arg1, arg2) =>
                {
                    BankListView.IsVisible = false;
                    IsBankListExpanded = false;
                }, () => false);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        /// <summary>
        /// Sends the identity verification request for the current draft and returns true only when
        /// reference numbers were stored; every false return has already shown an alert or opened
        /// the unsuccess page, including when an exception is caught.
        /// </summary>
        private async Task<bool> TryToSubmitRequestToIDP()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // Deadline for the polling loop below. The config value goes through
                // Helper.ObjToInt with 5 as its second argument, so a value of 5 makes the
                // deadline the current time plus 5 minutes.
                var DelayTimeoutNDID = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN");
                var now = DateTime.Now;
                var expireTime = now.AddMinutes((double)Helper.ObjToInt(DelayTimeoutNDID, 5));

                // Request
                var result = await PrinoMex.Current.Connection.IFinESignatureSubmitRequestToIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                                                                                                   IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                                                                                                   IFinModel.Instance.DraftId,
                                                                                                   IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No,
                                                                                                   IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email,
                                                                                                   "ndid"
                                                                                                   );

                // A missing flag becomes false so the later IsUnsuccessPage.Value reads cannot
                // fail on null.
                if (!result.IsUnsuccessPage.HasValue)
                    result.IsUnsuccessPage = false;

                // Each branch below clears this flag before it returns, so at most one of the
                // success and error blocks acts on the result.
                var isProcess = true;

                // Success
                if (isProcess)
                {
                    if (!result.IsError())
                    {
                        isProcess = false;
                        // Null reference numbers are stored as empty strings, and both singletons
                        // get the same pair.
                        IFinModel.Instance.IFinESignatureFenlarexReferenceNumber = result.RefNo ?? string.Empty;
                        IFinModel.Instance.IFinESignatureRPReferenceNumber = result.RPReferenceNo ?? string.Empty;
                        IFinSaveDraftModel.Instance.IFinESignatureFenlarexReferenceNumber = IFinModel.Instance.IFinESignatureFenlarexReferenceNumber;
                        IFinSaveDraftModel.Instance.IFinESignatureRPReferenceNumber = IFinModel.Instance.IFinESignatureRPReferenceNumber;
                        return true;
                    }
                }

                // Check error
                if (isProcess)
                {
                    if (result.IsError())
                    {
                        // Codes X09 and X05 lead to polling instead of an immediate failure. Any
                        // other error code takes the else branch, which closes the request and
                        // reports it.
                        if(result.ErrorCode == "X09" || result.ErrorCode == "X05")
                        {
                            // time out then checking
                            isProcess = false;
                            // Each pass checks the deadline, waits delayCheckRequest, and then
                            // queries the status endpoint. With a 5-minute deadline, that allows
                            // at most about 60 passes (300 s / 5 s), fewer when the calls
                            // themselves take time.
                            while (true)
                            {
                                // On timeout the result is rewritten to X09 with the network
                                // message plus " (X09)", and the alert is shown before the method
                                // returns false.
                                if (DateTime.Now > expireTime)
                                {
                                    // time out
                                    result.ErrorCode = "X09";
                                    result.ErrorMessage = StringResources.error_message_network + " (X09)";
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        IFinHelper.ShowErrorStringDisplayAlert(this,(result.ErrorMessage));
                                    });
                                    return false;
                                }

                                await Task.Delay(delayCheckRequest);

                            // interval
                            var resultInterval = await PrinoMex.Current.Connection.IFinESigSubmitRequestToIDPInterval();

                                // An error from the status endpoint ends the loop: it opens the
                                // unsuccess page when the response asks for it, and otherwise
                                // shows an alert.
                                if (resultInterval.IsError())
                                {
                                    if (!resultInterval.IsUnsuccessPage.HasValue)
                                        resultInterval.IsUnsuccessPage = false;

                                    if (resultInterval.IsUnsuccessPage.Value)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            Navigation.PushAsync(new ESignatureNDIDUnsuccessPage(resultInterval));
                                        });
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            IFinHelper.ShowErrorDisplayAlert(this, resultInterval);
                                        });
                                    }
                                    return false;
                                }

                                // A status of "-1" resubmits the same request. Success or another
                                // X09/X05 continues polling with the new result kept. Any other
                                // error ends the method with the unsuccess page or an alert.
                                if (resultInterval.ResultValue == "-1")
                                {
                                    result = await PrinoMex.Current.Connection.IFinESignatureSubmitRequestToIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                                                                                           IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                                                                                           IFinModel.Instance.DraftId,
                                                                                           IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No,
                                                                                           IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email,
                                                                                           "ndid");

                                    if (result.IsError())
                                    {
                                        if (result.ErrorCode != "X09" && result.ErrorCode != "X05")
                                        {
                                            // error
                                            if (!result.IsUnsuccessPage.HasValue)
                                                result.IsUnsuccessPage = false;
                                            
                                            if (result.IsUnsuccessPage.Value)
                                            {
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    Navigation.PushAsync(new ESignatureNDIDUnsuccessPage(result));
                                                });
                                            }
                                            else
                                            {
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    IFinHelper.ShowErrorDisplayAlert(this, result);
                                                });
                                            }
                                            return false;
                                        }
                                    }
                                    continue;
                                }

                                // Status values 1 to 9 keep polling, and "10" leaves the loop. Any
                                // other value also falls through to the next pass, so only "10",
                                // an error, or the deadline ends the loop.
                                if (Helper.ObjToInt(resultInterval.ResultValue) < 10 && Helper.ObjToInt(resultInterval.ResultValue) >= 1)
                                {
                                    // do nothing  
                                }
                                else if (resultInterval.ResultValue == "10")
                                {
                                    break;
                                }

                            }
                            
                            // Reference numbers come from the most recent submit response. That is
                            // the first error response itself when no "-1" resubmit happened; null
                            // fields become empty strings.
                            IFinModel.Instance.IFinESignatureFenlarexReferenceNumber = result.RefNo ?? string.Empty;
                            IFinModel.Instance.IFinESignatureRPReferenceNumber = result.RPReferenceNo ?? string.Empty;
                            IFinSaveDraftModel.Instance.IFinESignatureFenlarexReferenceNumber = result.RefNo ?? string.Empty;
                            IFinSaveDraftModel.Instance.IFinESignatureRPReferenceNumber = result.RPReferenceNo ?? string.Empty;
                            return true;
                        }
                        else
                        {
                            // For codes other than X09 and X05, the pending request is closed
                            // through CloseRequestNDIDAsync before the user is told. The .Value
                            // read is safe because of the normalisation made after the first
                            // request.
                            isProcess = false;
                            await IFinHelper.CloseRequestNDIDAsync(this);
                            if (result.IsUnsuccessPage.Value)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    Navigation.PushAsync(new ESignatureNDIDUnsuccessPage(result));
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    IFinHelper.ShowErrorDisplayAlert(this, result);
                                });
                            }
                            return false;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                // Error
                var pageName = this.GetType().Name;
                Helper.DebugError(this, ex);
                // The dialog is queued on the main thread, so the method returns false without
                // waiting for it to close.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
                return false;
            }
            finally
            {
                // Runs on every return path, including the loop exits and caught exceptions, so
                // the waiting sign shown at the start is always removed.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }


        /// <summary>
        /// Loads the identity provider list, either the copy cached in
        /// IFinSaveDraftModel.Instance.ListIDP or a fresh one from the connection, and binds it to
        /// BankListView. It returns false on an error response, when all three provider lists are
        /// null, or on an exception. A freshly fetched list is kept in providerList only and is not
        /// written back to ListIDP here.
        /// </summary>
        private async Task<bool> ListIDP()
        {
            NDIDv5IdentityProvideList resultListDP;

            try
            {
                FullWaitingSign.ShowWaitingSign(this);          
                resultListDP = new NDIDv5IdentityProvideList();

                if (IFinSaveDraftModel.Instance.ListIDP == null)
                {
                    decimal? IAL = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL;

                    // IAL 2.3 / 2.2 ต้องเช็กก่อนว่ามีการส่ง selfie จาก mobile แล้วหรือยัง
                    if (IAL != null && IAL >= 2.3m)
                    {
                        // A failed check and a thrown exception are treated the same, as no photo
                        // found. Either one lowers the level sent with the request to 2.2. For
                        // example, an IAL of 2.5 with no photo is sent as 2.2, while an IAL of 2.1
                        // or null skips the check and is sent unchanged.
                        var isHasSelfiePhotoInECM = false;

                        try
                        {
                            var pResult = await PrinoMex.Current.Connection.IFinESigCheckSelfiePhotoInECM(IFinModel.Instance.DraftId);
                            isHasSelfiePhotoInECM = !pResult.IsError();
                        }
                        catch (Exception ex)
                        {
                            // do nothing                            
                        }

                        if (!isHasSelfiePhotoInECM)
                            IAL = 2.2m;
                    }

                    resultListDP = await PrinoMex.Current.Connection.IFinESignatureListIdp(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                                                                                              IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                                                                                              IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No,
                                                                                              IFinModel.Instance.DraftId,
                                                                                              IAL,
                                                                                              IFinSaveDraftModel.Instance.ESignSaveAllDataModel.AAL,
                                                                                              "ndid");
                }
                else
                {
                    resultListDP = IFinSaveDraftModel.Instance.ListIDP;
                }

                if (resultListDP.IsError())
                {
                    // Records a page view tagged "resultListDP" before the error is shown.
                    PrinoMex.Current.PostPageView("IFinESignatureSelectedIDP", "resultListDP");

                    if (!resultListDP.IsUnsuccessPage.HasValue)
                        resultListDP.IsUnsuccessPage = false;

                    if (resultListDP.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The unsuccess page is pushed through PushAndRemoveNavigationStack
                            // with 1 as its last argument instead of a plain PushAsync.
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

                // With the identifier, general and agent lists all null there is nothing to
                // show; no alert is raised in this case.
                if ((resultListDP.Idps == null && resultListDP.IdpsByIden == null && resultListDP.IdpsByAgent == null))
                    return false;

                // Stored before the list is bound, so providerList already holds this result when
                // the method returns true.
                providerList = resultListDP;

                // This block is only queued, so true can be returned before the list is built or
                // bound.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var filteredProviderList = new List<BankEntity>();

                    // In agent mode only IdpsByAgent is shown. Otherwise IdpsByIden entries come
                    // first, followed by Idps entries, with no removal of duplicates.
                    if (IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent == true)
                    {
                        if (resultListDP.IdpsByAgent != null)
                        {
                            foreach (var item in resultListDP.IdpsByAgent)
                            {
                                filteredProviderList.Add(new BankEntity
                                {
                                    BankABBR = item.IdpID,
                                    BankCode = item.CompanyCode,
                                    BankNameTH = item.MarketingNameTH,
                                    BankNameEN = PrinoMex.Current.Mode == "sim" ? item.MarketingNameTH : item.MarketingNameEN,
                                    BankIName = item.IdpName
                                });
                            }
                        }
                    }
                    else
                    {
                        if (resultListDP.IdpsByIden != null)
                        {
                            foreach (var item in resultListDP.IdpsByIden)
                            {
                                filteredProviderList.Add(new BankEntity
                                {
                                    BankABBR = item.IdpID,
                                    BankCode = item.CompanyCode,
                                    BankNameTH = item.MarketingNameTH,
                                    BankNameEN = PrinoMex.Current.Mode == "sim" ? item.MarketingNameTH : item.MarketingNameEN,
                                    BankIName = item.IdpName
                                });
                            }
                        }

                        if (resultListDP.Idps != null)
                        {
                            foreach (var item in resultListDP.Idps)
                            {
                                filteredProviderList.Add(new BankEntity
                                {
                                    BankABBR = item.IdpID,
                                    BankCode = item.CompanyCode,
                                    BankNameTH = item.MarketingNameTH,
                                    BankNameEN = PrinoMex.Current.Mode == "sim" ? item.MarketingNameTH : item.MarketingNameEN,
                                    BankIName = item.IdpName
                                });
                            }
                        }
                    }
                    BankListView.ItemsSource = filteredProviderList;
                    var checkBank = false;

                    // True when any entry in the new list has the same BankName as the saved
                    // selection.
                    if ((filteredProviderList.Where(x => x.BankName == (IFinSaveDraftModel.Instance.ESigIDPSelection.BankName)).Count() > 0))
                    {

                        checkBank = true;
                    }

                    // The earlier choice is restored only when it has a name and still appears in
                    // the new list; otherwise the bank image and label are hidden. The restored
                    // SelectedBank is the saved entity itself, not the matching list item.
                    if ((IFinSaveDraftModel.Instance.ESigIDPSelection.BankName == null) || (checkBank == false))
                    {
                        ImageBank.IsVisible = false;
                        LabelBank.IsVisible = false;
                    }
                    else
                    {
                        SelectedBank = IFinSaveDraftModel.Instance.ESigIDPSelection;
                        this.OnPropertyChanged("SelectedBank");
                        BankEntry.Text = "";
                    }
                });

                return true;
            }
            catch (Exception ex)
            {
                // Any exception yields false after an error dialog is shown to the user.
                Helper.DebugError(this, ex);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
                return false;
            }
            finally
            {
                // Removes the waiting sign on every exit, including the early false returns.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
