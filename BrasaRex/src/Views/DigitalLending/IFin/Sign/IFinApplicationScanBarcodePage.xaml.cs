/*
 * Shows a full-screen camera scanner for CODE_128, QR and CODE_39 barcodes, with yellow corner
 * brackets and an instruction label drawn over it. The first decoded result removes the page from
 * the navigation stack and is then passed to the callback. The processing flag is never cleared,
 * so later results are ignored for the life of the page. Scanning starts in OnAppearing and stops
 * in OnDisappearing. On Android, a chain of tasks calls AutoFocus every three seconds while the
 * view is scanning, and autoFocusTaskRunning stops StartScanner from launching a second chain.
 */
using BrasaRex.Enums;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;

namespace BrasaRex.Views.DigitalLending.IFin.Sign
{
    public partial class IFinApplicationScanBarcodePage : ContentPage
    {
        IFinApplicationScanBarcodePageCallback _callback;
        private ZXing.Net.Mobile.Forms.ZXingScannerView zxing;
        private bool processing;
        private bool autoFocusTaskRunning;

        public IFinApplicationScanBarcodePage(IFinApplicationScanBarcodePageCallback callback)
        {
            _callback = callback;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            var scanningOption = new MobileBarcodeScanningOptions
            {
                TryHarder = true,
                PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.CODE_128, BarcodeFormat.QR_CODE, BarcodeFormat.CODE_39 },
                CameraResolutionSelector = delegate (List<CameraResolution> availableResolutions)
                {
                    // Picks the resolution with the largest pixel area. For example, 1280x720
                    // (921600) beats 640x480 (307200). Because the comparison is strict, a tie
                    // keeps the earlier entry, and an empty list returns null.
                    int max = 0;
                    CameraResolution result = null;
                    foreach(var cr in availableResolutions)
                    {
                        var multipled = (cr.Width * cr.Height);
                        if(multipled > max)
                        {
                            max = multipled;
                            result = cr;
                        }
                    }
                    return result;
                }
            };
            zxing = new ZXing.Net.Mobile.Forms.ZXingScannerView
            {
                AutomationId = "zxingScannerView",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsScanning = true,
                Options = scanningOption
            };
            zxing.OnScanResult += delegate (Result result)
            {
                // The flag is set synchronously before any background work, so repeated scan
                // events for the same barcode return here.
                if (processing)
                    return;
                processing = true;
                Task.Run(() =>
                {
                    var resultload = result.Text;
                    // Navigation must run on the UI thread. The page is removed before the
                    // callback runs, so any navigation the callback does sees a stack without this
                    // page.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Navigation.RemovePage(this);
                        _callback?.OnBarcodeDetected(resultload);
                    });
                });
            };
            // The scanner and the overlay share grid cell column 0, row 1. The overlay is added
            // later, so it draws on top of the camera.
            MainGrid.Children.Add(zxing, 0, 1);
            var mainLayout = new AbsoluteLayout();
            var bracketLayout = new AbsoluteLayout
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(48, 48, 48, 148)
            };
            // The Y, width and height values are proportional and X is absolute. The bracket frame
            // therefore fills the overlay, vertically centred.
            mainLayout.Children.Add(bracketLayout,
                new Rectangle(0, 0.5, 1, 1),
                AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);
            var label = new Label
            {
                Text = IFinResources.ifin_app_sign_ploan_scan_barcode_instruction,
                BackgroundColor = Color.FromHex("#803A3433"),
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
            // The label spans the full width with an absolute height of 100. A proportional Y of 1
            // anchors it to the bottom edge.
            mainLayout.Children.Add(label,
                new Rectangle(0, 1, 1, 100),
                AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);

            // Add brackets to layout
            var highlight = (Color)App.Current.Resources["SunflowerYellowColor"];
            // The eight bars are 4 units thick and 24 long. The first four are horizontal and the
            // last four vertical, and each pair meets at one corner to form an L. With
            // proportional position (1,1), a bar's bottom-right edge aligns with the bottom-right
            // corner.
            var h = 4; var l = 24;
            bracketLayout.Children.Add(new BoxView { Color = highlight }, new Rectangle(0, 0, l, h), AbsoluteLayoutFlags.PositionProportional);
            bracketLayout.Children.Add(new BoxView { Color = highlight }, new Rectangle(0, 1, l, h), AbsoluteLayoutFlags.PositionProportional);
            bracketLayout.Children.Add(new BoxView { Color = highlight }, new Rectangle(1, 0, l, h), AbsoluteLayoutFlags.PositionProportional);
            bracketLayout.Children.Add(new BoxView { Color = highlight }, new Rectangle(1, 1, l, h), AbsoluteLayoutFlags.PositionProportional);
            bracketLayout.Children.Add(new BoxView { Color = highlight }, new Rectangle(0, 0, h, l), AbsoluteLayoutFlags.PositionProportional);
            bracketLayout.Children.Add(new BoxView { Color = highlight }, new Rectangle(0, 1, h, l), AbsoluteLayoutFlags.PositionProportional);
            bracketLayout.Children.Add(new BoxView { Color = highlight }, new Rectangle(1, 0, h, l), AbsoluteLayoutFlags.PositionProportional);
            bracketLayout.Children.Add(new BoxView { Color = highlight }, new Rectangle(1, 1, h, l), AbsoluteLayoutFlags.PositionProportional);
            MainGrid.Children.Add(mainLayout, 0, 1);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.PostPageView("iFinDocumentSigningScanBarcode", "ApplyIFin");
            StartScanner();
        }

        public void StartScanner()
        {
            try
            {
                // Exceptions from toggling the view are ignored, so the Android autofocus setup
                // below still runs.
                zxing.IsScanning = true;
                zxing.IsAnalyzing = true;
            }
            catch (Exception)
            {
            }

            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                // This guard lets only one autofocus chain run at a time.
                if (!autoFocusTaskRunning)
                {
                    var autoFocusTask = this.CreateAutoFocusTask();
                    autoFocusTask.Start();
                }
            }
        }

        public void StopScanner()
        {
            try
            {
                zxing.IsScanning = false;
                zxing.IsAnalyzing = false;
                // Exceptions from stopping or from the settings restore are ignored, so
                // OnDisappearing always reaches base.OnDisappearing.
                PhotoService.RestoreCameraSettings();
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Returns a cold task that the caller must start. Each run waits 3000 ms and, if still
        /// scanning, focuses and starts its successor. Once scanning is off, it clears the flag,
        /// which ends the chain and lets a later StartScanner begin a new one.
        /// </summary>
        Task CreateAutoFocusTask()
        {
            return new Task(async () =>
            {
                autoFocusTaskRunning = true;
                await Task.Delay(3000);
                if (zxing.IsScanning)
                {
                    try
                    {
                        zxing.AutoFocus();
                    }
                    catch (Exception) { }

                    var autoFocusTask = this.CreateAutoFocusTask();
                    autoFocusTask.Start();
                }
                else
                {
                    autoFocusTaskRunning = false;
                }
            });
        }

        protected override void OnDisappearing()
        {
            StopScanner();
            base.OnDisappearing();
        }

        public void BackButton_Clicked(object sender, EventArgs e)
        {
            // Leaving this way never invokes the callback, so no barcode is reported.
            Navigation.RemovePage(this);
        }
    }
}
