/*
 * Shows a barcode and a QR code from base64 image data so the user can confirm identity, then
 * polls the server until that confirmation is reported. On first appearance it loads or fetches
 * the barcode data, checks whether it has expired, and only if neither step failed starts polling
 * the status every 5 seconds. On later appearances it skips the image load and only rechecks
 * expiry before polling again. OnDisappearing stops any running poll through the shared breakloop
 * flag and pollGeneration counter. A successful status replaces the navigation stack with the
 * account form page, and errors either show a dialog, open the unsuccess page or restart polling.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    public partial class JHWConfirmIdentityBarcodePage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// The setter raises PropertyChanged so XAML bound through BindingContext = this picks up
        /// the new text.
        /// </summary>
        public string MinuteDisplay
        {
            get => _minuteDisplay;
            set
            {
                _minuteDisplay = value;
                OnPropertyChanged("MinuteDisplay");
            }
        }

        public string Title
        {
            get => title;
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        public string ExpiredDate
        {
            get => expiredDate;
            set
            {
                expiredDate = value;
                OnPropertyChanged("ExpiredDate");
            }
        }

        /// <summary>
        /// Filled by CheckExpire; an error result marks the barcode as expired.
        /// </summary>
        private ResultEntity CheckExpireResult;
        /// <summary>
        /// Either the entity passed to the constructor or the one fetched in GetQRAndBarCode.
        /// </summary>
        private AlternativeEntity BarcodeResult;
        private DateTime _timeout;
        private DateTime _lastCheckTime;
        private bool _finished;
        private string _minuteDisplay;
        private string url = "";
        /// <summary>
        /// Stays true until the first Loading pass finishes, after which OnAppearing takes the
        /// OnResume path.
        /// </summary>
        private bool isFirstLoad { get; set; } = true;

        string title;
        private bool dataload = false;
        /// <summary>
        /// Set by OnDisappearing and cleared by Loading and OnResume; the polling loop exits when
        /// it is true.
        /// </summary>
        private bool breakloop = false;
        /// <summary>
        /// Incremented on each disappearance; each polling run keeps the value it started with and
        /// stops on a mismatch, so an older loop ends even if a later OnResume has already reset
        /// breakloop to false.
        /// </summary>
        private int pollGeneration;
        /// <summary>
        /// Once set, neither flag is cleared here, so later appearances never restart polling.
        /// </summary>
        private bool barcodeExpire = false;
        private bool barcodeError = false;
        private string expiredDate;
        private bool _timerLoaded;
        /// <summary>
        /// Condition of the polling loop; set true on the first successful status so navigation
        /// happens once.
        /// </summary>
        private bool _completed;
        private Timer timer;
        /// <summary>
        /// Counts M0607 errors so their message is shown only the first time.
        /// </summary>
        private int errorcount;
        private string moduleCode = "ALTTS";
        private string configName = "";
        private string thaiVans = "ThaiVans";
        /// <summary>
        /// Compared with the selected identity provider to show an extra counter-service message.
        /// </summary>
        private string counterService = "7-11";

        // use for set open link in confirm identity
        private bool isShowLink = true;

        public bool IsShowLink
        {
            get => isShowLink;
            set
            {
                isShowLink = value;
                OnPropertyChanged("IsShowLink");
            }
        }

        /// <summary>
        /// A non-empty link is used directly; otherwise the URL comes from config, keyed by
        /// language, e.g. Language "th" looks up VERIFY_POINT_URL_TH and anything else
        /// VERIFY_POINT_URL_EN.
        /// </summary>
        public JHWConfirmIdentityBarcodePage(AlternativeEntity barcodeResult = null, string displayname = null, string link = null)
        {
            if (barcodeResult != null)
            {
                BarcodeResult = new AlternativeEntity();
                BarcodeResult = barcodeResult;
                // Tells GetQRAndBarCode to use the supplied entity instead of calling the service.
                dataload = true;
            }

            if (!link.IsNullOrEmpty())
            {
                url = link;
            }
            else
            {
                if (PrinoMex.Current.Language == "th")
                {
                    configName = "VERIFY_POINT_URL_TH";
                }
                else
                {
                    configName = "VERIFY_POINT_URL_EN";
                }


                // The lookup is not awaited, so url keeps its empty value until ConfigValue is
                // assigned.
                Task.Run(async () => {
                    var config = await PrinoMex.Current.Connection.GetConfigByConfigName(moduleCode, configName);
                    url = config.ConfigValue;

                });
            }
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // First appearance loads images and polls; later ones only recheck expiry and resume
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
            breakloop = true;
            pollGeneration++;
        }

        private async Task Loading()
        {
            // Runs on the main thread because the load sets control sources and BindingContext;
            // isFirstLoad is cleared only after the load completes.
            Device.BeginInvokeOnMainThread(async () =>
            {
                breakloop = false;
                await MainLoadFormAsync();
                isFirstLoad = false;
                BindingContext = this;
            });
        }

        private async Task MainLoadFormAsync()
        {
            //checkExpireDate
            await GetQRAndBarCode(); //first load

            var task1 = Task.Run(async () =>
            {
                await CheckExpire();
            });
            await Task.WhenAll(task1);

            if (!barcodeExpire && !barcodeError)
            {
                // Not awaited; the loop runs on its own until it completes, fails or is stopped.
                CheckRequestAlttsStatus();
            }
        }

        private async Task OnResume()
        {
            // Cleared before polling restarts, otherwise the new loop would exit at once.
            breakloop = false;
            Device.BeginInvokeOnMainThread(async () =>
            {
                var task1 = Task.Run(async () =>
                {
                    await CheckExpire();
                });
                await Task.WhenAll(task1);

                if (!barcodeExpire && !barcodeError)
                {
                    CheckRequestAlttsStatus();
                }
            });
        }

        private async Task CheckExpire()
        {
            //check expireDate
            await Task.Run(async () =>
            {
                CheckExpireResult = await PrinoMex.Current.Connection.CheckExpireQRAndBarcode
                (PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
            });

            // An error sets barcodeExpire, which blocks polling; an unsuccess result opens
            // JHWUnsuccessPage, otherwise a dialog shows the error.
            if (CheckExpireResult.IsError())
            {
                barcodeExpire = true;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (CheckExpireResult.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this,
                           new JHWUnsuccessPage(CheckExpireResult), 1);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, CheckExpireResult);
                    }
                });
            }
        }

        private async Task GetQRAndBarCode()
        {
            //if appear loaded data from website via intent (no need to call service)
            if (!dataload)
            {
                await Task.Run(async () =>
                {
                    BarcodeResult = await PrinoMex.Current.Connection.GetAlttsQRAndBarcode
                    (PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                });
            }

            // Failure sets barcodeError so MainLoadFormAsync will not start polling.
            if (BarcodeResult.IsError())
            {
                barcodeError = true;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (BarcodeResult.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this,
                             new JHWUnsuccessPage(BarcodeResult), 1);
                    }
                    else
                    {
                        await DisplayAlert("", BarcodeResult.ErrorMessage, StringResources.button_ok);
                    }
                });

            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // load Image
                    Title = JHWResources.confirm_trustsource_title;
                    string infoBarcode = BarcodeResult.BarCodeResult;
                    // The decoded bytes are captured, so the stream factory returns a new
                    // MemoryStream over them each time it is invoked.
                    byte[] dataImgBarcode = Convert.FromBase64String(infoBarcode);
                    BarcodeImageDisplay.Source = ImageSource.FromStream(() => { return new MemoryStream(dataImgBarcode); });
                    LabelBarcodeValue.Text = BarcodeResult.BarCodeTextResult;

                    string infoQR = BarcodeResult.QRCodeResult;
                    byte[] dataImgQRcode = Convert.FromBase64String(infoQR);
                    QRCodeImageDisplay.Source = ImageSource.FromStream(() => { return new MemoryStream(dataImgQRcode); });

                    ExpiredDate = string.Format(JHWResources.confirm_trustsource_description, BarcodeResult.ExpireDate);
                    // The reference code label is shown only when the result carries a code.
                    if (BarcodeResult.RefCode != null)
                    {
                        RefCodeLabel.IsVisible = true;
                        RefCodeLabel.Text = string.Format(JHWResources.refcode, BarcodeResult.RefCode);
                    }
                    if (PrinoMex.Current.JHWSelectedIDP == counterService)
                    {
                        await DisplayAlert("", JHWResources.barcode_cs_message, StringResources.button_ok);
                    }
                });
            }
        }

        private async Task CheckRequestAlttsStatus()
        {
            //check expire then sent POST request
            var expiredTime = PrinoMex.Current.JHWExpireDateTime;
            var now = DateTime.Now;
            var expireTimeBefore5Min = now.AddMinutes(5); //for before expire 5 min
            // Captured once per run and compared with pollGeneration to detect a disappearance
            // since this run began.
            var generation = pollGeneration;
            FullWaitingSign.RemoveWaitingSign(this);

            var result = new ResultEntity();

            while (!_completed)
            {
                // Checked before each request so a stopped or superseded run makes no further
                // calls.
                if (breakloop == true || generation != pollGeneration) { break; }

                result = await PrinoMex.Current.Connection.CheckRequestAlttsStatus(
                PrinoMex.Current.JHWTransactionID,
                PrinoMex.Current.JHWGuidTransactionID,
                PrinoMex.Current.JHWRPReferenceNumber);

                // Checked again after the await so a response arriving after the page disappeared
                // is ignored.
                if (generation != pollGeneration) { break; }

                //if condition is that M0607 will call again!
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this,
                                new JHWUnsuccessPage(result), 0);
                        }
                        else if (result.ErrorCode == "M0607")
                        {
                            errorcount++;
                            if (errorcount == 1)
                            {
                                await DisplayAlert("", result.ErrorMessage, StringResources.button_ok);
                            }
                            _completed = false;
                            CheckRequestAlttsStatus();
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(result.ErrorMessage))
                            {
                                await DisplayAlert("", result.ErrorMessage, StringResources.button_ok);
                            }
                            CheckRequestAlttsStatus();
                            _completed = false;
                        }
                    });
                    break;
                }

                // Success is handled once: record the page view, clear the stored expiry time and
                // replace the stack with the account form.
                if (result.Result && !_completed)
                {
                    _completed = true;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        PrinoMex.Current.PostPageViewJadhai("JHResponseICONFIRM", "JHApplyAccount_NewCust");

                        PrinoMex.Current.JHWExpireDateTime = null;
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWOpenAccountFormPage(), 0);
                    });
                    break;
                }
                else
                {
                    // Any other result, such as a still-pending status, waits 5 seconds, so
                    // requests go out about every 5 seconds plus call time.
                    await Task.Delay(5000); // wait 5 sec before check again CheckAccountStatus
                }

            }
        }

        private void btnCancel_Clicked(object sender, EventArgs e)
        {

        }

        private void btnFinish_Clicked(object sender, EventArgs e)
        {

        }

        private void Help_Tapped(object sender, EventArgs e)
        {
            // Pushed onto the stack, so returning fires OnAppearing again and takes the OnResume
            // path.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PushAsync(new JHWConfirmIdentityHelpPage(true));
            });
        }

        private async void Brightness_Tapped(object sender, EventArgs e)
        {
            // Raises the screen to full brightness for 5 seconds, then restores the previous
            // level.
            float Full_Sys_Brightness = 1;//Devices brightness level between 0.0 to 1.0 (full bright) 
            var brightnessService = DependencyService.Get<IBrightnessService>();
            brightnessService.SetBrightness(Full_Sys_Brightness);

            await Task.Delay(5000);
            brightnessService.ResetBrightness();
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so this page can only be left through
        /// its own navigation.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;

        private void ConfirmALTTSLink_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from building the Uri or opening it are swallowed, so a bad or empty
                // url does nothing visible.
                if (url != null)
                {
                    Device.OpenUri(new Uri(url));
                }
            }
            catch
            {

            }
        }
    }
}
