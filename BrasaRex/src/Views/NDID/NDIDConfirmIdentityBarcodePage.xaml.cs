/*
 * Shows a barcode and QR code for an identity-verification transaction, then polls the server
 * until that transaction is confirmed. On first appearance, Loading runs MainLoadFormAsync on the
 * main thread. It gets the barcode data (from the constructor or the server), then checks whether
 * the codes have expired, and starts the status polling loop only if neither step set its error
 * flag. Later appearances skip the fetch and only re-check expiry before polling again.
 * Transaction IDs come from shared PrinoMex.Current state, and a confirmed poll writes flow values
 * back there before replacing the stack with the account form page.
 */
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.DTO;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.NDID;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDConfirmIdentityBarcodePage : ContentPage
    {

        /// <summary>
        /// Holds the latest expiry-check response; it is read after CheckExpire's awaited task and
        /// again inside the main-thread error callback.
        /// </summary>
        ResultEntity CheckExpireResult;
        /// <summary>
        /// Barcode payload, either passed to the constructor or fetched in GetQRAndBarCode; its
        /// BarCodeResult and QRCodeResult members carry base64 image data.
        /// </summary>
        AlternativeEntity BarcodeResult;

        DateTime _timeout;
        DateTime _lastCheckTime;
        bool _finished;
        string _minuteDisplay;

        string title;
        /// <summary>
        /// True until the first Loading pass finishes; OnAppearing uses it to choose between the
        /// full load and OnResume.
        /// </summary>
        bool isFirstLoad { set; get; } = true;
        /// <summary>
        /// Set when the constructor received barcode data, so GetQRAndBarCode uses that data
        /// instead of calling the server.
        /// </summary>
        bool dataload;
        /// <summary>
        /// Read at the top of each polling pass; OnDisappearing sets it, while Loading and OnResume
        /// clear it before polling restarts.
        /// </summary>
        bool breakloop;
        /// <summary>
        /// Set by CheckExpire on an error response; if it is true, MainLoadFormAsync and OnResume
        /// do not start polling.
        /// </summary>
        bool barcodeExpire;
        /// <summary>
        /// Set by GetQRAndBarCode on an error response, with the same effect on polling as
        /// barcodeExpire.
        /// </summary>
        bool barcodeError;
        /// <summary>
        /// Opened by ConfirmALTTSLink_Tapped; it holds the constructor's link argument or a config
        /// value loaded in the background.
        /// </summary>
        string url = "";
        string expiredDate;
        // Xử lý ALTTS url trả qua
        string moduleCode = "ALTTS";
        string configName = "";
        string thaiVans = "ThaiVans";
        string counterService = "7-11";

        bool _timerLoaded = false;
        /// <summary>
        /// Set when a poll reports success; it ends the while loop in CheckRequestAlttsStatus.
        /// </summary>
        bool _completed;
        BrasaRex.Services.Timer timer;
        /// <summary>
        /// Counts M0607 responses so that only the first one shows an alert.
        /// </summary>
        int errorcount;
        private bool isShowLink = true;
        /// <summary>
        /// Each setter raises PropertyChanged so bound XAML updates; the page becomes its own
        /// BindingContext only after the first load.
        /// </summary>
        public string MinuteDisplay
        {
            get
            {
                return _minuteDisplay;
            }
            set
            {
                _minuteDisplay = value;
                OnPropertyChanged("MinuteDisplay");
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        public string ExpiredDate
        {
            get
            {
                return expiredDate;
            }
            set
            {
                expiredDate = value;
                OnPropertyChanged("ExpiredDate");
            }
        }

        public bool IsShowLink
        {
            get
            {
                return isShowLink;
            }
            set
            {
                isShowLink = value;
                OnPropertyChanged("IsShowLink");
            }
        }

        /// <summary>
        /// A non-empty link is used as the URL directly. Otherwise the config lookup runs on a
        /// background task that is not awaited, so url keeps its initial empty value until that
        /// lookup completes.
        /// </summary>
        public NDIDConfirmIdentityBarcodePage(AlternativeEntity barcodeResult = null, string displayname = null, string link = null)
        {
            if (barcodeResult != null)
            {
                BarcodeResult = new AlternativeEntity();
                BarcodeResult = barcodeResult;
                dataload = true;
            }

            if (!link.IsNullOrEmpty())
            {
                url = link;
            }
            else
            {
                // Only "th" selects the Thai config key; every other language uses the EN key.
                if (PrinoMex.Current.Language == "th")
                {
                    configName = "VERIFY_POINT_URL_TH";
                }
                else
                {
                    configName = "VERIFY_POINT_URL_EN";
                }
                Task.Run(async () =>
                {
                    url = (await PrinoMex.Current.Connection.GetConfigByConfigName(moduleCode, configName)).ConfigValue;
                });
            }

            InitializeComponent();
            // Hides the navigation bar; with OnBackButtonPressed returning true, the page offers
            // no built-in way back.
            NavigationPage.SetHasNavigationBar(this, false);
        }
        /// <summary>
        /// Posts a page-view event chosen by CurrentFlowName (1 or 2) and CurrentFlowNameALTTS (3
        /// or 4); any other combination posts nothing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (PrinoMex.Current.CurrentFlowName == 1)
            {
                if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                {
                    PrinoMex.Current.PostPageView("ApplyNewAccountWithIConfirmCode", "ApplyNewAccountWithNdid");
                }
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                {
                    PrinoMex.Current.PostPageView("ApplyNewAccountWith711Code", "ApplyNewAccountWith711");
                }
            }
            else if (PrinoMex.Current.CurrentFlowName == 2)
            {
                if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                {
                    PrinoMex.Current.PostPageView("ApplyNewUserWithIConfirmCode", "ApplyNewUserWithIConfirm");
                }
                else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                {
                    PrinoMex.Current.PostPageView("ApplyNewUserWith711Code", "ApplyNewUserWith711");
                }
            }

            // The first visit does the full load; later visits only re-check expiry and resume
            // polling.
            if (isFirstLoad)
            {
                Task.Run(Loading);
            }
            else
            {
                Task.Run(OnResume);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The polling loop sees this flag at the start of its next pass, so a status request
            // already in flight still completes.
            breakloop = true;
        }

        async Task Loading()
        {
            // The whole load runs on the main thread; isFirstLoad and BindingContext change only
            // after MainLoadFormAsync returns.
            Device.BeginInvokeOnMainThread(async () =>
            {
                breakloop = false;
                await MainLoadFormAsync();
                isFirstLoad = false;
                this.BindingContext = this;
            });
        }
        /// <summary>
        /// Order matters: barcode first, then expiry, then polling. The polling call is not
        /// awaited, so this method returns while the loop keeps running.
        /// </summary>
        async Task MainLoadFormAsync()
        {
            Task t1 = GetQRAndBarCode();
            await Task.WhenAll(t1);

            Task t2 = Task.Run(async () => { await CheckExpire(); });

            await Task.WhenAll(t2);

            if (!barcodeExpire && !barcodeError)
            {
                CheckRequestAlttsStatus();
            }

        }
        /// <summary>
        /// Clears breakloop before re-checking expiry so that a restarted loop can run; the barcode
        /// images from the first load are not fetched again.
        /// </summary>
        async Task OnResume()
        {
            breakloop = false;

            Device.BeginInvokeOnMainThread(async () =>
            {
                Task t2 = Task.Run(async () => { await CheckExpire(); });

                await Task.WhenAll(t2);

                if (!barcodeExpire && !barcodeError)
                {
                    CheckRequestAlttsStatus();
                }
            });
        }

        /// <summary>
        /// Calls the server on a background task. On an error it sets barcodeExpire and, on the
        /// main thread, either replaces the stack with the unsuccess page or shows an error dialog.
        /// </summary>
        async Task CheckExpire()
        {
            await Task.Run(async () =>
            {
                CheckExpireResult = await PrinoMex.Current.Connection.CheckExpireQRAndBarcode(
                PrinoMex.Current.NDIDTransactionID,
                PrinoMex.Current.NDIDGuidTransactionID);
            });

            if (CheckExpireResult.IsError())
            {
                barcodeExpire = true;

                Device.BeginInvokeOnMainThread(
                            async () =>
                            {
                                if (CheckExpireResult.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(CheckExpireResult), 1);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, CheckExpireResult);
                                }
                            });

            }

        }

        /// <summary>
        /// Fetches the codes only when the constructor supplied none. An error shows the unsuccess
        /// page or an alert; success fills the labels and images on the main thread.
        /// </summary>
        async Task GetQRAndBarCode()
        {
            if (!dataload)
            {
                await Task.Run(async () =>
                {
                    BarcodeResult = await PrinoMex.Current.Connection.GetAlttsQRAndBarcode(
                                    PrinoMex.Current.NDIDTransactionID,
                                    PrinoMex.Current.NDIDGuidTransactionID);
                });
            }

            if (BarcodeResult.IsError())
            {
                barcodeError = true;
                Device.BeginInvokeOnMainThread(
                        async () =>
                        {
                            if (BarcodeResult.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(BarcodeResult), 1);
                            }
                            else
                            {
                                await DisplayAlert("", BarcodeResult.ErrorMessage, StringResources.button_ok);
                            }
                        });
            }
            else
            {
                Device.BeginInvokeOnMainThread(
                            async () =>
                            {
                                Title = NDIDResources.confirm_trustsource_title;
                                var dataTextImgBarcode = BarcodeResult.BarCodeResult;
                                byte[] dataImgBarcode = Convert.FromBase64String(dataTextImgBarcode);
                                // The factory lambda creates a new MemoryStream over the decoded
                                // bytes each time the image source asks for a stream.
                                BarcodeImageDisplay.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(dataImgBarcode));

                                LabelBarcodeValue.Text = BarcodeResult.BarCodeTextResult;

                                var dataTextImgQRcode = BarcodeResult.QRCodeResult;
                                byte[] dataImgQRcode = Convert.FromBase64String(dataTextImgQRcode);
                                QRCodeImageDisplay.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(dataImgQRcode));

                                ExpiredDate = string.Format(NDIDResources.confirm_trustsource_description, BarcodeResult.ExpireDate);
                                // The reference-code label is shown only when RefCode is non-null;
                                // otherwise its visibility stays as the XAML sets it.
                                if (BarcodeResult.RefCode != null)
                                {
                                    RefCodeLabel.IsVisible = true;
                                    RefCodeLabel.Text = string.Format(NDIDResources.refcode_iconfirm, BarcodeResult.RefCode);
                                }
                                // An extra alert is shown only when the selected IDP equals
                                // counterService.
                                if (PrinoMex.Current.NDIDSelectedIDP == counterService)
                                {
                                    await DisplayAlert("",
                                    NDIDResources.barcode_cs_message, StringResources.button_ok);
                                }
                            });
            }
        }

        /// <summary>
        /// Polls the transaction status every five seconds until it succeeds, an error hands
        /// control to a new call of this method, or breakloop is set.
        /// </summary>
        async Task CheckRequestAlttsStatus()
        {
            DateTime? expireDateTime = PrinoMex.Current.NDIDExpireDateTime;
            var currentTime = DateTime.Now;
            var tempTime = currentTime.AddMinutes(5);

            // Removes the waiting overlay before the first poll, so the codes stay visible during
            // polling.
            FullWaitingSign.RemoveWaitingSign(this);
            var result = new ResultEntity();
            while (!_completed)
            {
                if (breakloop)
                {
                    break;
                }

                var resultCheckingProcess = await PrinoMex.Current.Connection.CheckRequestAlttsStatus(
                                        PrinoMex.Current.NDIDTransactionID,
                                        PrinoMex.Current.NDIDGuidTransactionID,
                                        PrinoMex.Current.NDIDRPReferenceNumber);
                result = resultCheckingProcess;

                // Any error breaks this loop. For errors that do not lead to the unsuccess page,
                // the main-thread callback starts a new call of this method, so polling continues
                // in a fresh loop.
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(
                            async () =>
                            {
                                if (result.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 0);
                                }
                                else if (result.ErrorCode == "M0607")
                                {
                                    // retry request
                                    errorcount++;
                                    // errorcount is never reset here. The first M0607 shows an
                                    // alert and restarts polling; a second M0607 restarts polling
                                    // silently.
                                    if (errorcount == 1)
                                    {
                                        await DisplayAlert("", result.ErrorMessage, StringResources.button_ok);
                                    }
                                    _completed = false;
                                    CheckRequestAlttsStatus();
                                }
                                else
                                {
                                    // Other errors show an alert only when they carry a message,
                                    // and polling restarts either way.
                                    if (!string.IsNullOrEmpty(result.ErrorMessage))
                                    {
                                        await DisplayAlert("", result.ErrorMessage, StringResources.button_ok);
                                    }
                                    CheckRequestAlttsStatus();
                                    _completed = false;
                                }
                            });

                    break; // break near loop
                }
                else if (result.Result && !_completed)
                {
                    // Setting _completed before dispatching prevents another pass. On the main
                    // thread, ResultValue maps to CurrentFlowNameALTTS 3 or 4, and unmatched
                    // values leave it unchanged before the event is posted.
                    _completed = true;
                    Device.BeginInvokeOnMainThread(
                            async () =>
                            {
                                PrinoMex.Current.NDIDExpireDateTime = null;
                                if (result.ResultValue == "Thaivan [EDC]")
                                {
                                    PrinoMex.Current.CurrentFlowNameALTTS = 3;
                                }
                                else if (result.ResultValue == counterService || result.ResultValue == "Counter Service System")
                                {
                                    PrinoMex.Current.CurrentFlowNameALTTS = 4;
                                }

                                if (PrinoMex.Current.CurrentFlowName == 1)
                                {
                                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                                    {
                                        PrinoMex.Current.PostEvent("ApplyNewAccountWithIConfirm", "ApplyNewAccountBackFromIConfirm", "Y");
                                    }
                                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                                    {
                                        PrinoMex.Current.PostEvent("ApplyNewAccountWith711", "ApplyNewAccountBackFrom711", "Y");
                                    }
                                }
                                else if (PrinoMex.Current.CurrentFlowName == 2)
                                {
                                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                                    {
                                        PrinoMex.Current.PostEvent("ApplyNewUserWithIConfirm", "ApplyNewUserBackFromIConfirm", "Y");
                                    }
                                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                                    {
                                        PrinoMex.Current.PostEvent("ApplyNewUserWith711", "ApplyNewUserBackFrom711", "Y");
                                    }
                                }

                                // Passes 0 as the stack-removal argument here, while the expiry
                                // and barcode error paths pass 1.
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDOpenAccountFormPage(), 0);
                            });
                    break; // break near loop
                }
                // A pending result waits five seconds, then the loop checks _completed and
                // breakloop again before the next request.
                await Task.Delay(5000);
            }
        }


        void btnCancel_Clicked(object sender, EventArgs e)
        {

        }

        void btnFinish_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Pushes the help page, passing true, from the main thread.
        /// </summary>
        void Help_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(
                async () =>
                {
                    await Navigation.PushAsync(new NDIDConfirmIdentityHelpPage(true));
                });
        }

        /// <summary>
        /// Sets screen brightness to 1 through the platform service, waits five seconds, then
        /// restores the previous brightness.
        /// </summary>
        async void Brightness_Tapped(object sender, EventArgs e)
        {
            float value = (float)1;
            IBrightnessService brightnessService = DependencyService.Get<IBrightnessService>();
            brightnessService.SetBrightness(value);
            await Task.Delay(5000);
            brightnessService.ResetBrightness();
        }

        protected override bool OnBackButtonPressed()
        {

            // Returning true consumes the hardware back press, so the page stays open.
            return true;
        }
        /// <summary>
        /// An empty url, as before the config lookup finishes, makes the Uri constructor throw. The
        /// empty catch ignores that exception, so the tap does nothing.
        /// </summary>
        private void ConfirmALTTSLink_Tapped(object sender, EventArgs e)
        {

            try
            {
                if (url != null)
                {
                    Device.OpenUri(new Uri(url));
                }
            }
            catch { }

        }
    }
}
