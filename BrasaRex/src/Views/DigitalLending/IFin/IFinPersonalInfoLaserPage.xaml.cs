/*
 * Drives the citizen-card laser code step of the IFin application. Typed text is reformatted with
 * dashes, checked against a pattern when the field loses focus (which is the only place Next is
 * enabled), then stripped of dashes and sent to the DOPA check. CheckDopa runs off the UI thread:
 * it calls the check, fetches a draft ID if none exists, saves the draft at save point 1 and opens
 * the preview page. Failure codes are routed to IFinSuccessPage in Unsuccess mode. The retry count
 * lives in IFinModel.Instance.countErrorDopa, shared across page instances, and is reset only on
 * this page's first appearance.
 */
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Common;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinPersonalInfoLaserPage : ContentPage
    {
        /// <summary>
        /// Next starts disabled; the setter raises PropertyChanged so a XAML binding to
        /// IsNextButtonEnabled sees each change.
        /// </summary>
        private bool _isNextButtonEnabled = false;
        public bool IsNextButtonEnabled
        {
            get => _isNextButtonEnabled;
            set
            {
                _isNextButtonEnabled = value;
                OnPropertyChanged(nameof(IsNextButtonEnabled));
            }
        }

        /// <summary>
        /// Gates BackButton_Clicked on iOS while AlertMessage is showing an alert. On Android it is
        /// set false after a back tap and never set back here, which also stops later Android
        /// alerts in AlertMessage.
        /// </summary>
        private bool _isBackButtonEnabled = true;
        private bool _laserUpdated = false;
        private CancellationTokenSource tokenSource2 = new CancellationTokenSource();
        /// <summary>
        /// String form of DOPA_LASER, compared with the ResultValue of an M0480 error to pick the
        /// wrong-laser branches.
        /// </summary>
        private readonly string dopaDropLeadCode_Laser = Helper.ObjToStr(IFinDropLeadType.DOPA_LASER);
        /// <summary>
        /// Name of the IFinDropLeadType member whose value is 4 (null if none is defined), compared
        /// with ResultValue to pick the abnormal branch.
        /// </summary>
        private readonly string dopaDropLeadCode_Abnormal = Enum.GetName(typeof(IFinDropLeadType), 4);

        /// <summary>
        /// Save point passed to IFinSaveDraftData and IFinHelper.SaveDraftData, and stored in the
        /// local draft row.
        /// </summary>
        private const int lastSavePoint = 1;
        /// <summary>
        /// The counter starts at 1, so a first mismatch (1 &lt; 3) moves it to 2 and a second (2
        /// &lt; 3) to 3, both allowing a retry. A third mismatch (3 &gt;= 3) ends the application,
        /// giving three attempts in total.
        /// </summary>
        public const int maxCheckDopa = 3;

        public IFinPersonalInfoLaserPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Makes the counter reset run only on the first OnAppearing. Returning from the retry
        /// page, which is pushed on top of this one, then keeps the attempt count.
        /// </summary>
        private bool isLoaded = true;
        protected override void OnAppearing()
        {
            PrinoMex.Current.PostPageView("iFinVerifyCitizenCard", "ApplyIFin");

            if (isLoaded)
            {
                IFinModel.Instance.countErrorDopa = 1;
                isLoaded = false;
            }
        }

        private bool laserIdUpdating = false;
        /// <summary>
        /// Deleting text only disables Next. Adding text strips every dash, uppercases the code and
        /// reinserts dashes. For example, ab1234567890 becomes AB1234567890, then AB12345678-90
        /// (length 12 &gt; 10), then AB1-2345678-90 (length &gt; 3). Index 10 is filled before
        /// index 3 so the earlier insert does not shift the later position. Setting Text raises
        /// this handler again; laserIdUpdating makes that nested call skip the reformatting.
        /// </summary>
        private void LaserID_Changed(object sender, TextChangedEventArgs eventArgs)
        {
            try
            {
                // A lifted comparison with a null length is false, so the first text entered (old
                // value null) goes to the formatting branch.
                if (eventArgs.NewTextValue?.Length < eventArgs.OldTextValue?.Length)
                {
                    IsNextButtonEnabled = false;
                }
                else
                {

                    IsNextButtonEnabled = false;
                    if (!laserIdUpdating)
                    {
                        laserIdUpdating = true;
                        var sLaserCode = LaserIDEntry.Text.ToUpper();
                        sLaserCode = sLaserCode.Replace("-", "");
                        if (sLaserCode.Length > 10)
                            sLaserCode = sLaserCode.Insert(10, "-");
                        if (sLaserCode.Length > 3)
                            sLaserCode = sLaserCode.Insert(3, "-");
                        if (sLaserCode != LaserIDEntry.Text)
                            LaserIDEntry.Text = sLaserCode;
                        laserIdUpdating = false;
                    }
                }


            }
            catch (Exception ex)
            {
            }

        }
        /// <summary>
        /// Dashes are removed so the check receives the bare code; the waiting sign is also shown
        /// and removed inside CheckDopa.
        /// </summary>
        private async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            FullWaitingSign.ShowWaitingSign(this);
            PrinoMex.Current.PostEvent("ApplyIFin", "iFinVerifyCitizenCardNext", "Y");
            string laserCode = LaserIDEntry.Text;
            if (laserCode != null)
                laserCode = laserCode.Replace("-", "");
            await CheckDopa(laserCode);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Identity fields come from IFinModel.Instance.CustomerInfo. Service calls run inside
        /// Task.Run, and every dialog or navigation is posted with Device.BeginInvokeOnMainThread.
        /// The local process flag is cleared once a step fails or a navigation is queued, so every
        /// later step is skipped.
        /// </summary>
        private async Task CheckDopa(string laserCode)
        {
            try
            {
                PrinoMex.Current.PostEvent("ApplyIFin", "iFinCheckDopa", "Y");
                FullWaitingSign.ShowWaitingSign(this);
                var process = true;
                var citizenID = IFinModel.Instance.CustomerInfo.CitizenID;
                var firstNameTH = IFinModel.Instance.CustomerInfo.FirstNameTH;
                var lastNameTH = IFinModel.Instance.CustomerInfo.LastNameTH;
                var DOB = IFinModel.Instance.CustomerInfo.DOB;
                var resultCheckDopa = new ResultEntity();
                var resultGetDraftID = new ResultEntity();
                var resultSaveDraft = new ResultEntity();
                await Task.Run(async () =>
                {
                    resultCheckDopa = await PrinoMex.Current.Connection.IFinCheckDopa(citizenID, firstNameTH, lastNameTH, DOB, laserCode);
                    if (process && !resultCheckDopa.IsError())
                    {
                        // A draft ID is requested only when none is stored, so a retry after a
                        // DOPA failure reuses the existing draft.
                        if (string.IsNullOrEmpty(IFinModel.Instance.DraftId))
                        {
                            resultGetDraftID = await PrinoMex.Current.Connection.IFinGetDraftID(
                                citizenID, firstNameTH, lastNameTH,
                                IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Amt,
                                IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Term,
                                IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Installment,
                                IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Interest,
                                "", 0);
                            if (!resultGetDraftID.IsError())
                            {
                                // This repeats the outer condition, so the else branch below it
                                // cannot run.
                                if (!resultGetDraftID.IsError())
                                {
                                    IFinModel.Instance.DraftId = resultGetDraftID.ResultValue;
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, resultGetDraftID));
                                }
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, resultGetDraftID));
                            }

                        }
                    }
                    else
                    {
                        PrinoMex.Current.PostPageView("iFinNotPassCriteria", "ApplyIFin");

                        // M0507 opens the system-error result page and clears the navigation
                        // stack, so the user cannot return to this step.
                        if (process && resultCheckDopa.ErrorCode.ToUpper() == "M0507")
                        {
                            process = false;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                    new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess,
                                        resultCheckDopa.ErrorMessage,
                                        IFinResources.ifinsuccesspage_systemerror_message,
                                        showLeftButton: false,
                                        showRightButton: true,
                                        false,
                                        IFinDropLeadType.DOPA_ERROR)
                                    , 1);
                            });
                        }

                        if (process && resultCheckDopa.ErrorCode.ToUpper() == "M0480" && resultCheckDopa.ResultValue == dopaDropLeadCode_Abnormal)
                        {
                            process = false;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                    new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess,
                                        IFinResources.ifin_laser_success1,
                                        IFinResources.ifinsuccesspage_applyunsuccess_title,
                                        showLeftButton: true,
                                        showRightButton: true,
                                        false,
                                        IFinDropLeadType.DOPA_ABNORMAL)
                                    , 1);
                            });
                        }

                        // A retryable laser mismatch increments the counter before navigating. The
                        // page is pushed without clearing the stack, so the user can come back and
                        // enter the code again.
                        if (process && resultCheckDopa.ErrorCode.ToUpper() == "M0480" && resultCheckDopa.ResultValue == dopaDropLeadCode_Laser && IFinModel.Instance.countErrorDopa < maxCheckDopa)
                        {
                            process = false;
                            IFinModel.Instance.countErrorDopa += 1;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this,
                                new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess,
                                    IFinResources.ifin_laser_success2,
                                    IFinResources.ifinsuccesspage_incorrectinfo_title,
                                    true,
                                    true,
                                    false,
                                    IFinDropLeadType.DOPA_LASER));

                            });
                        }

                        // This is the final mismatch once the limit is reached; the stack is
                        // cleared so no further attempts are possible.
                        if (process && resultCheckDopa.ErrorCode.ToUpper() == "M0480" && resultCheckDopa.ResultValue == dopaDropLeadCode_Laser && IFinModel.Instance.countErrorDopa >= maxCheckDopa)
                        {
                            process = false;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                    new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess,
                                        IFinResources.ifin_laser_success3,
                                        IFinResources.ifinsuccesspage_applyunsuccess_title,
                                        showLeftButton: true,
                                        showRightButton: true,
                                        false,
                                        IFinDropLeadType.DOPA_LASER)
                                    , 1);
                            });
                        }
                        process = false;
                    }


                    // If GetDraftID failed, DraftId is still empty and the flow stops here after
                    // the error dialog was posted.
                    if (process && !string.IsNullOrEmpty(IFinModel.Instance.DraftId))
                    {
                        resultSaveDraft = await PrinoMex.Current.Connection.IFinSaveDraftData(IFinModel.Instance.DraftId, lastSavePoint);
                    }
                    else
                    {
                        process = false;
                    }
                    if (process && !resultSaveDraft.IsError())
                    {
                        // The draft is mirrored locally only after the server save succeeds, and
                        // this happens before the preview page is pushed.
                        IFinHelper.SaveDraftData(lastSavePoint);
                        process = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            await NavigationUtils.PushPageWithoutTabBar(this, new IFinPersonalInfoPreviewPage());
                        });
                    }
                    else
                    {
                        process = false;
                    }
                });
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside Task.Run reach this handler through the await and are
                // shown as an error dialog.
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Returning true swallows the Android hardware back button, so the page is left only
        /// through BackButton_Clicked or a navigation from CheckDopa.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        /// <summary>
        /// On iOS a tap is ignored while an alert has the flag cleared. On Android the first tap
        /// clears the flag and the page is popped.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS && !_isBackButtonEnabled)
            {
                return;
            }

            if (Device.RuntimePlatform == Device.Android)
            {
                _isBackButtonEnabled = false;
            }

            FullWaitingSign.ShowWaitingSign(this);
            NavigationUtils.PopPage(this);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Besides returning the result of IFinHelper.ValidateLaserIDPattern, this colours the
        /// entry's underline gray on a pass and red on a fail.
        /// </summary>
        private bool ValidateLaserIDPattern(string laserID)
        {
            var _checkResult = IFinHelper.ValidateLaserIDPattern(laserID);
            if (_checkResult)
            {
                LaserIDEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
                return true;
            }
            else if (!_checkResult)
            {
                LaserIDEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                return false;
            }
            return false;
        }

        /// <summary>
        /// A non-blank value is validated against the pattern and decides whether Next is enabled.
        /// An empty or whitespace value is flagged through Helper.ValidateNotNull, triggers an
        /// alert and keeps Next disabled.
        /// </summary>
        private void LaserID_Unfocused(object sender, FocusEventArgs e)
        {
            if (!String.IsNullOrEmpty(LaserIDEntry.Text) && !String.IsNullOrWhiteSpace(LaserIDEntry.Text)) {
                IsNextButtonEnabled = ValidateLaserIDPattern(LaserIDEntry.Text);
            } else {
                Helper.ValidateNotNull(LaserIDEntry);
                AlertMessage(IFinResources.ifin_alert_message_fullfill);
                IsNextButtonEnabled = false;
            }
        }
        /// <summary>
        /// The alert task is not awaited, so on iOS the flag is set back to true as soon as
        /// DisplayAlert is started, not when the alert is dismissed.
        /// </summary>
        private void AlertMessage(string messageError)
        {
            try
            {

                if (Device.RuntimePlatform == Device.Android && _isBackButtonEnabled)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                    });
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    _isBackButtonEnabled = false;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                        _isBackButtonEnabled = true;
                    });
                }
            }
            catch (OperationCanceledException ex)
            {

            }
            
        }



        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// The singleton draft model is serialized, encrypted, and paired with a checksum of the
        /// unencrypted JSON before being written to the local database.
        /// </summary>
        private void SaveDraftData()
        {
            var jSaveDraftModel = IFinHelper.IFinSerialize(IFinSaveDraftModel.Instance);
            var encryptSaveDraftModel = IFinHelper.Encrypt(jSaveDraftModel);
            var checkSum = IFinHelper.IFinCalculateChecksum(jSaveDraftModel);

            IFinModel.IFinDraftDatabase iFinDraftDatabase = new IFinModel.IFinDraftDatabase
            {
                DraftID = IFinModel.Instance.DraftId,
                SaveData = encryptSaveDraftModel,
                SaveDraftDate = DateTime.Now,
                LastSavePoint = lastSavePoint,
                Code = checkSum
            };

            IFinDataAccess iFinDataAccess = new IFinDataAccess();
            // Collects the IDs of local rows that already hold this draft ID.
            var result = iFinDataAccess.ConnectDBGetItems()
                            .Where(i => i.DraftID == IFinModel.Instance.DraftId)
                            .Select(i => i.ID).ToList();

            // With no matching row, the item is saved with its ID unset. Otherwise the ID of the
            // last matching row is reused so the save targets that existing row.
            if (result.Count() == 0)
            {
                iFinDataAccess.ConnectDBSaveItem(iFinDraftDatabase);
            }
            else
            {
                iFinDraftDatabase.ID = result.LastOrDefault();
                iFinDataAccess.ConnectDBSaveItem(iFinDraftDatabase);
            }

        }
    }
}
