/*
 * Shows a privacy notice's header and body from a PrivacyNoticeEntity, using a one-button layout
 * when the notice has no link and a two-button layout when it does. Tapping OK runs a chain of
 * steps: get a transaction ID from the service if the shared IFinSaveDraftModel singleton has
 * none, write a log summary entry with that ID, then hand control to the callback's OnOkClicked.
 * If a service call fails, an alert or an unsuccess page is shown on the main thread and the rest
 * of the chain is skipped. Back presses from the hardware key and from the on-screen button both
 * go to the callback.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.PDPA;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.PDPA
{
    public partial class PrivacyNoticePage : ContentPage
    {
        /// <summary>
        /// True when the notice has no more-detail link. It is set only through SetToOneButtonMode
        /// or SetToTwoButtonMode, so change notifications for both button properties are always
        /// raised together.
        /// </summary>
        public bool IsShowOneButton { get; set; }

        /// <summary>
        /// Computed as the inverse of IsShowOneButton with no setter, so OnButtonModeChanged raises
        /// its change notification by hand.
        /// </summary>
        public bool IsShowTwoButton 
        { 
            get { return !IsShowOneButton; } 
        }

        private readonly PrivacyNoticeEntity privacyNotice;
        private readonly IPrivacyNoticePageCallback callback;

        private readonly bool isThaiLanguage = true;

        /// <summary>
        /// Guards against repeated OK taps while the async chain is still running.
        /// </summary>
        private bool nextButtonClicked;

        public PrivacyNoticePage(PrivacyNoticeEntity privacyNotice, IPrivacyNoticePageCallback callback)
        {
            this.privacyNotice = privacyNotice;
            this.callback = callback;

            NavigationPage.SetHasNavigationBar(this, false);

            // Sets the button mode before InitializeComponent and before BindingContext is
            // assigned, so bindings read the final values when they first attach.
            InitializeBindingData();
            InitializeComponent();
            BindingContext = this;

            // Runs after InitializeComponent because it adds views to contentLayout, which that
            // call builds.
            InitializeContentBody();
        }

        protected override bool OnBackButtonPressed()
        {
            callback.OnBackClicked(this);
            // Returning true marks the back press as handled, so the page is not popped by default
            // and the callback decides where to go.
            return true;
        }

        private void InitializeBindingData()
        {
            // A null privacyNotice gives a null link, which also selects one-button mode.
            if (string.IsNullOrWhiteSpace(GetLinkMoreDetail()))
            {
                SetToOneButtonMode();
            }
            else
            {
                SetToTwoButtonMode();
            }
        }

        private void InitializeContentBody()
        {
            PDPAHelper.AddContentWithCustomTag(
                contentLayout,
                GetPrivacyNoticeHeader(),
                PDPAHelper.SpanFontType.Dalviro,
                new Thickness(22, 0, 22, 6),
                automationIdPrefix: "lblPrivacyNoticeHeader"
            );

            PDPAHelper.AddContentWithCustomTag(
                contentLayout,
                GetPrivacyNoticeBody(),
                PDPAHelper.SpanFontType.ThongTerm,
                new Thickness(22, 0, 22, 20),
                automationIdPrefix: "lblPrivacyNoticeBody"
            );
        }

        private string GetPrivacyNoticeBody()
        {
            if (!isThaiLanguage)
            {
                return privacyNotice?.BodySyrorel;
            }

            return privacyNotice?.BodySyrorel;
        }

        private string GetPrivacyNoticeHeader()
        {
            if (!isThaiLanguage)
            {
                return privacyNotice?.HeaderSyrorel;
            }

            return privacyNotice?.HeaderSyrorel;
        }

        private async void OkButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (nextButtonClicked)
                    return;

                FullWaitingSign.ShowWaitingSign(this);
                nextButtonClicked = true;
                // Starts as true so the first check passes. Each later step runs only if the one
                // before it succeeded. For example, if GetTransactionID returns false,
                // InsertLogSummary and OnOkClicked are skipped, but the guard reset and the
                // removal of the waiting sign still run.
                bool isProcessSuccess = true;

                if (isProcessSuccess)
                {
                    // Transaction_ID is nullable and is kept in the shared model, so it is fetched
                    // once and reused on later taps.
                    if (!IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID.HasValue)
                    {
                        isProcessSuccess = await GetTransactionID();
                    }
                }

                if (isProcessSuccess)
                {
                    isProcessSuccess = await InsertLogSummary("EIFIN034");
                }

                if (isProcessSuccess)
                {
                    await callback.OnOkClicked(this);
                }

                nextButtonClicked = false;
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // An exception here skips the reset and the removal above, so both are done
                // here as well.
                Helper.DebugError(this, ex);
                nextButtonClicked = false;
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async Task<bool> GetTransactionID()
        {
            try
            {
                bool isSuccess = false;
                IFinHelper.SetESignSaveAllDataModelGUID();
                var response = await SAL.PrinoMex.Current.Connection.NewESignatureGetTransactionID();
                ResultEntity result = response;
                if (result.IsError())
                {
                    // The error UI is queued to the main thread and not awaited, so this method
                    // returns false before the alert or navigation has finished.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage.Value)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(
                            this,
                            new ESignatureNDIDUnsuccessPage(
                                result,
                                null
                            ),
                            1
                        );
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        }

                    });
                    return isSuccess;
                }
                // Stores the result value, converted to long, in the shared model, where
                // InsertLogSummary reads it as the transaction ID.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = Helper.ObjToLong(result.ResultValue);
                isSuccess = true;
                return isSuccess;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }

        private async Task<bool> InsertLogSummary(string idCode)
        {
            try
            {
                bool isSuccess = false;
                // Sends the stored transaction ID, the given code (EIFIN034 when called from the
                // OK handler) and the flag "Y".
                var response = await SAL.PrinoMex.Current.Connection.NewESignatureInsertLogSummary(
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, // Transaction ID
                        idCode,
                        "Y"
                    );

                ResultEntity result = response;
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(
                            this,
                            new ESignatureNDIDUnsuccessPage(
                                result,
                                null
                            ),
                            1
                        );
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        }

                    });

                    return isSuccess;
                }

                return true;
            }
            catch (Exception)
            {
                // Any exception is turned into false, which stops the OK chain before the callback
                // is called.
                return false;
            }
        }

        private void MoreDetailButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                string link = GetLinkMoreDetail();
                if (!string.IsNullOrWhiteSpace(link))
                {
                    // The link is passed through PDPAHelper.GetValidUri before the launcher opens
                    // it. A blank link does nothing.
                    Launcher.OpenAsync(PDPAHelper.GetValidUri(link));
                }
            }
            catch (Exception)
            {
            }
        }

        private string GetLinkMoreDetail()
        {
            if (!isThaiLanguage)
            {
                return privacyNotice?.Link;
            }

            return privacyNotice?.Link;
        }

        private void SetToOneButtonMode()
        {
            IsShowOneButton = true;
            OnButtonModeChanged();
        }

        private void SetToTwoButtonMode()
        {
            IsShowOneButton = false;
            OnButtonModeChanged();
        }

        private void OnButtonModeChanged()
        {
            // Both properties are notified because IsShowTwoButton depends on IsShowOneButton.
            OnPropertyChanged(nameof(IsShowOneButton));
            OnPropertyChanged(nameof(IsShowTwoButton));
        }
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            // Sets the title and sends a page-view tag each time the page appears, not only when
            // it is first created.
            this.Title = "PrivacyNotice";
            IFinHelper.TagPostPageView(this);
        }

    }
}
