/*
 * Shows a full-screen camera barcode scanner for bill payment, framed by a translucent mask with
 * corner brackets and an instruction label that hides after five seconds. The parameterless
 * constructor decodes a pipe-prefixed, four-line bill code, asks the server for the matching
 * biller, publishes it through MessagingCenter as "selected-biller" and pops the page. The
 * callback constructor only passes the raw scanned text to a ScannerCallback. Both share the
 * processing flag, which drops scan results while one is being handled, and the scanning flag,
 * which keeps an Android autofocus timer alive. OnAppearing starts the scanner and OnDisappearing
 * stops it, so each visit to the page resumes and releases the camera.
 */
using Newtonsoft.Json;
using BrasaRex.DAL;
using BrasaRex.DTO;
using BrasaRex.DTO.BillPayment;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MoneyHistory;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.UniversalQR;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;

namespace BrasaRex.Views.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillPaymentScanPage : ContentPage
    {
        /// <summary>
        /// Built by each constructor before any handler is attached; StartScanner and StopScanner
        /// only toggle its scanning and analysing flags.
        /// </summary>
        ZXing.Net.Mobile.Forms.ZXingScannerView zxing;
        /// <summary>
        /// Set only by the callback constructor; when it is null, that constructor's scan handler
        /// pops the page instead.
        /// </summary>
        protected ScannerCallback _scannercallback;
        

        /// <summary>
        /// True between StartScanner and StopScanner; the Android autofocus timer checks it on
        /// every tick and ends itself once it is false.
        /// </summary>
        bool scanning;
        /// <summary>
        /// Re-entry guard for OnScanResult: set on the first result and cleared only after that
        /// result is fully handled, including any dialog being dismissed, so results decoded
        /// meanwhile are dropped.
        /// </summary>
        bool processing;
        /// <summary>
        /// When true, the scanner is stopped while a result is handled and restarted after each
        /// error dialog closes; when false, the camera keeps running and processing alone filters
        /// results.
        /// </summary>
        bool stopScannerWhileShowDialog;

        public BillPaymentScanPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Limits decoding to QR and Data Matrix codes and lets the decoder spend more effort
            // per frame.
            var options = new MobileBarcodeScanningOptions
            {
                TryHarder = true,
                PossibleFormats = new List<BarcodeFormat>()
                 {
                     BarcodeFormat.QR_CODE,
                     BarcodeFormat.DATA_MATRIX
                 },
                CameraResolutionSelector = (availableResolutions) =>
                {
                    int maxTotalPixels = 0;
                    CameraResolution maxRes = null;
                    double screenRatio = 0.2;
                    var screenSizeRatio = SAL.DeviceInfo.Current.ScreenHeight / SAL.DeviceInfo.Current.ScreenWidth;
                    {
                        // Picks the resolution with the most pixels; on a tie the first one listed
                        // is kept, and an empty list returns null.
                        foreach (var res in availableResolutions)
                        {
                            int pixels = res.Width * res.Height;
                            if (pixels > maxTotalPixels)
                            {
                                maxTotalPixels = pixels;
                                maxRes = res;
                            }
                        }
                    }
                    return maxRes;
                }
            };

            zxing = new ZXing.Net.Mobile.Forms.ZXingScannerView
            {
                AutomationId = "zxingScannerView",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsScanning = true,
                Options = options
            };

            zxing.OnScanResult += (result) =>
            {
                if (processing)
                    return;

                processing = true;

                // Parsing and the server lookup run on a thread-pool task so the scanner callback
                // returns at once; dialogs, scanner control and navigation are marshalled back
                // with BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    if (stopScannerWhileShowDialog)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            StopScanner();
                        });
                    }

                    string jsonData = result.Text;

                    // A bill code must begin with a pipe; empty text or any other first character
                    // shows the invalid-barcode alert, and processing is reset only after the
                    // alert is closed.
                    if (jsonData.Length < 1 || jsonData[0] != '|')
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert(null, TransferResources.scanbill_invalid_barcode, StringResources.button_ok);

                            if (stopScannerWhileShowDialog)
                            {
                                StartScanner();
                            }
                            processing = false;
                        });
                        return;
                    }

                    jsonData = jsonData.Substring(1);

                    // "\n\r" is listed first so that pair counts as one break. A "\r\n" pair
                    // matches "\r" and then "\n", leaving an empty field between them, so such
                    // text fails the four-field check. Example: "0123456789012\nR1\nR2\n150000"
                    // after the pipe is stripped gives four fields.
                    var datas = jsonData.Split(new string[] { "\n\r", "\r", "\n" }, StringSplitOptions.None);
                    if (datas.Length != 4)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert(null, TransferResources.scanbill_invalid_barcode, StringResources.button_ok);

                            if (stopScannerWhileShowDialog)
                            {
                                StartScanner();
                            }
                            processing = false;
                        });
                        return;
                    }

                    // Field order is fixed: bill id, first reference, second reference, amount.
                    string billId = datas[0];
                    string ref1 = datas[1];
                    string ref2 = datas[2];
                    // The last field is in hundredths: "150000" becomes 1500. A non-numeric field
                    // is rejected as an invalid barcode below.
                    decimal amountValue;
                    bool amountValid = decimal.TryParse(datas[3], out amountValue);
                    // Convert.ToString formats with the current culture, so the decimal separator
                    // in the amount sent to the server follows the device settings; a failed parse
                    // leaves amountValue at 0.
                    string amount = Convert.ToString(amountValue / 100);

                    // The bill id must be 2 to 15 characters long so that both the tax id and the
                    // two-character suffix below can be cut from it.
                    if (!amountValid || billId.Length < 2 || billId.Length > 15)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert(null, TransferResources.scanbill_invalid_barcode, StringResources.button_ok);

                            if (stopScannerWhileShowDialog)
                            {
                                StartScanner();
                            }
                            processing = false;
                        });
                        return;
                    }
                                        
                    // The last two characters are the suffix and the rest is the tax id:
                    // "012345678901234" gives tax id "0123456789012" and suffix "34"; a
                    // two-character id gives an empty tax id.
                    string taxId = billId.Substring(0, billId.Length - 2);
                    string suffix = billId.Substring(billId.Length - 2);

                    // The waiting sign covers the page during the lookup and is removed before
                    // either outcome is handled.
                    Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                    // Sends the split bill id, both references and the scaled amount; the returned
                    // biller is checked with IsError before use.
                    var biller = await SAL.PrinoMex.Current.Connection.GetBillerByBarCode(taxId, suffix, ref1, ref2, amount);

                    Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    if (biller.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The shared error dialog shows the server failure; scanning is
                            // resumed and processing cleared only after it is closed.
                            await Services.ErrorUtils.ShowErrorDialog(this, biller);

                            if (stopScannerWhileShowDialog)
                            {
                                StartScanner();
                            }
                            processing = false;
                        });

                    }
                    else
                    {
                        // Moves the customer references and amount returned by the server into
                        // Ref1, Ref2 and Amount, overwriting what the entity held there, then
                        // attaches the tax id and suffix taken from the scan.
                        biller.Ref1 = biller.CustRef1;
                        biller.Ref2 = biller.CustRef2;
                        biller.Amount = biller.CustAmount;

                        biller.TaxId = taxId;
                        biller.Suffix = suffix;

                        {
                            // The filled biller is published, with this page as sender, before the
                            // page is popped.
                            MessagingCenter.Send<object, BillerEntity>(this,
                                "selected-biller", biller);

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    // processing is cleared before popping; any exception from
                                    // PopAsync is swallowed, so a failed pop leaves the page open
                                    // and ready for another scan.
                                    processing = false;
                                    await Navigation.PopAsync();
                                }
                                catch (Exception e)
                                {

                                }
                            });
                        }
                    }
                });
            };

            // Grid.Children.Add takes the column and then the row, so the scanner fills column 0,
            // row 1, and the layers added later stack above it in the same cell.
            MainGrid.Children.Add(zxing, 0, 1);

            // Added after the scanner, so it sits above the camera view in the same cell while
            // drawing nothing.
            MainGrid.Children.Add(new BoxView { Color = Color.Transparent }, 0, 1);

            var baseLayout = new AbsoluteLayout();

            // A mostly transparent black mask inset 15 units on every side, so the camera image
            // stays visible through it.
            var maskLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.FromHex("#19000000"),
                Margin = new Thickness(15),
            };

            // A proportional size of 1 by 1 fills the base layout, and a Y of 0.5 centres it
            // vertically.
            baseLayout.Children.Add(maskLayout, new Rectangle(0, 0.5, 1, 1), AbsoluteLayoutFlags.SizeProportional | AbsoluteLayoutFlags.PositionProportional);

            // Rotated 90 degrees, so the instruction reads sideways across the frame.
            var instructionLabel = new Label
            {
                Text = TransferResources.scanbill_instruction,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                Rotation = 90
            };

            instructionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            maskLayout.Children.Add(instructionLabel, new Rectangle(0, 0.5, 1, 1), AbsoluteLayoutFlags.SizeProportional | AbsoluteLayoutFlags.PositionProportional);

            var c = (Color)Application.Current.Resources["SunflowerYellowColor"];
            double p = 10;

            // Each corner gets a 60-by-10 horizontal bar here and a 10-by-60 vertical bar below;
            // only the position is proportional, so an X and Y of 0 or 1 pin each bar to a corner
            // of the mask while its size stays in absolute units.
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(0, 0, 60, p), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(0, 1, 60, p), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(1, 0, 60, p), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(1, 1, 60, p), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(0, 0, p, 60), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(0, 1, p, 60), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(1, 0, p, 60), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(1, 1, p, 60), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

            MainGrid.Children.Add(baseLayout, 0, 1);

            // Hides the instruction five seconds after construction, not after appearance; the
            // label is changed on the main thread because the delay runs on a thread-pool task.
            new Task(async () =>
            {
                await Task.Delay(5000);
                Device.BeginInvokeOnMainThread(() =>
                {
                    instructionLabel.IsVisible = false;
                });
            }).Start();
        }

        /// <summary>
        /// Builds the same scanner page as a generic reader: any decoded text goes to the supplied
        /// callback instead of being parsed as a bill.
        /// </summary>
        public BillPaymentScanPage(ScannerCallback scancallback)
        {
            _scannercallback = scancallback;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // PossibleFormats is not set here, so the library's default formats apply.
            var options = new MobileBarcodeScanningOptions
            {
                TryHarder = true,
                CameraResolutionSelector = (availableResolutions) =>
                {
                    int maxTotalPixels = 0;
                    CameraResolution maxRes = null;
                    {
                        foreach (var res in availableResolutions)
                        {
                            int pixels = res.Width * res.Height;
                            if (pixels > maxTotalPixels)
                            {
                                maxTotalPixels = pixels;
                                maxRes = res;
                            }
                        }
                    }
                    return maxRes;
                }
            };

            zxing = new ZXing.Net.Mobile.Forms.ZXingScannerView
            {
                AutomationId = "zxingScannerView",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsScanning = true,
                Options = options
            };

            zxing.OnScanResult += (result) =>
            {
                if (processing)
                    return;

                processing = true;

                // Here the whole handling runs on the main thread, and the finally block clears
                // processing even when the callback or PopAsync throws.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (stopScannerWhileShowDialog)
                        {
                            StopScanner();
                        }

                        string jsonData = result.Text;
                        // The callback receives a new UniversalQRScanPage built with no account
                        // and both flags false, together with the raw text; without a callback the
                        // scan is discarded and the page is popped.
                        if (_scannercallback != null)
                            _scannercallback.OnScanResult(new UniversalQRScanPage((AccountEntity)null, false, false), jsonData);
                        else
                            await Navigation.PopAsync();
                    }
                    finally
                    {
                        processing = false;
                    }
                });
            };

            MainGrid.Children.Add(zxing, 0, 1);

            var baseLayout = new AbsoluteLayout();

            var maskLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.FromHex("#19000000"),
                Margin = new Thickness(15, 0),
            };

            // Unlike the first constructor's mask, this frame is a 245-unit-high band spanning the
            // width and centred vertically, inset 15 units on the left and right only.
            baseLayout.Children.Add(maskLayout, new Rectangle(0, 0.5, 1, 245), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);

            var instructionLabel = new Label
            {
                Text = TransferResources.scanbill_instruction,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };

            instructionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            // The unrotated label takes a 100-unit-high band centred in the frame.
            maskLayout.Children.Add(instructionLabel, new Rectangle(0, 0.5, 1, 100), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);

            var c = Color.FromHex("#8BF714");
            double p = 10;

            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(0, 0, 60, p), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(0, 1, 60, p), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(1, 0, 60, p), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(1, 1, 60, p), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(0, 0, p, 60), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(0, 1, p, 60), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(1, 0, p, 60), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
            maskLayout.Children.Add(new BoxView { Color = c }, new Rectangle(1, 1, p, 60), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);


            MainGrid.Children.Add(baseLayout, 0, 1);

            new Task(async () =>
            {
                await Task.Delay(5000);
                Device.BeginInvokeOnMainThread(() =>
                {
                    instructionLabel.IsVisible = false;
                });
            }).Start();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, so returning to this page restarts the camera that
            // OnDisappearing stopped.
            StartScanner();
        }

        public void StartScanner()
        {
            scanning = true;

            // Errors from the scanner view are swallowed so the page still appears; scanning is
            // already true, so the Android timer below starts either way.
            try
            {
                zxing.IsScanning = true;
                zxing.IsAnalyzing = true;
            }
            catch (Exception e)
            {
            }

            // On Android, autofocus is triggered every three seconds. The timer repeats while it
            // returns true; each StartScanner call starts another timer, and each one ends on its
            // next tick after scanning becomes false.
            if (Device.RuntimePlatform == Device.Android)
                Device.StartTimer(new TimeSpan(0, 0, 0, 3, 0), () =>
                {
                    if (scanning)
                    {
                        try
                        {
                            zxing.AutoFocus();
                        }
                        catch (Exception e)
                        {
                            // A failed autofocus keeps the timer going so the next tick tries
                            // again.
                            return true;
                        }

                        return true;
                    }

                    return false;

                });
        }

        public void StopScanner()
        {
            // Cleared first so the Android autofocus timer stops even if the calls below throw.
            scanning = false;

            try
            {
                zxing.IsScanning = false;
                zxing.IsAnalyzing = false;
                // If setting either flag throws, the catch returns before the camera settings are
                // restored.
                PhotoService.RestoreCameraSettings();
            }
            catch (Exception e)
            {
                return;
            }
        }

        protected override void OnDisappearing()
        {
            // Stops the camera before the base handler runs, pairing with the StartScanner call in
            // OnAppearing.
            StopScanner();
            base.OnDisappearing();
        }

        public void BackButton_Clicked(object sender, EventArgs e)
        {
            // Sends "AddBillerPage-close" to its listeners first; the PopAsync task is not
            // awaited, so the handler returns before the animation ends.
            MessagingCenter.Send<object>(this, "AddBillerPage-close");
            Navigation.PopAsync(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // The hardware back button sends the same message as BackButton_Clicked and then lets
            // the base class handle navigation.
            MessagingCenter.Send<object>(this, "AddBillerPage-close");
            return base.OnBackButtonPressed();
        }
    }
}
