/*
 * Hosts a full-screen ZXing camera scanner that reports the first barcode it reads to a
 * caller-supplied callback and then removes itself from the navigation stack. The constructor
 * builds the scanner options and view and draws a corner-marked frame and instruction label over
 * the camera area. OnAppearing starts scanning and OnDisappearing stops it. On Android,
 * StartScanner also launches a self-rescheduling task that triggers autofocus every three seconds
 * until scanning stops.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using BrasaRex.Services;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfScanBarcodePage : ContentPage
    {
        /// <summary>
        /// Receives the decoded text; a null callback is tolerated because it is invoked with the
        /// null-conditional operator.
        /// </summary>
        private IDigitalLendingOfScanBarcodePageCallback _callback;
        private ZXingScannerView zxing;
        /// <summary>
        /// Set on the first scan result and never cleared, so every later result on this page
        /// instance is ignored.
        /// </summary>
        private bool processing = false;
        /// <summary>
        /// Keeps repeated OnAppearing calls from starting a second autofocus loop; the loop clears
        /// it when it ends.
        /// </summary>
        private bool autoFocusTaskRunning = false;

        public DigitalLendingOfScanBarcodePage(IDigitalLendingOfScanBarcodePageCallback callback)
        {
            this._callback = callback;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            var options = new MobileBarcodeScanningOptions
            {
                TryHarder = true,
                PossibleFormats = new List<BarcodeFormat>
                {
                    BarcodeFormat.CODE_128,
                    BarcodeFormat.QR_CODE,
                    BarcodeFormat.CODE_39,
                },
                CameraResolutionSelector = (arg) =>
                {
                    // Picks the resolution with the largest pixel area. For example, 1280x720
                    // (921600) loses to 1920x1080 (2073600). On a tie the first one listed is
                    // kept, and an empty list returns null.
                    int maxResolutions = 0;
                    CameraResolution cameraResolution = null;

                    foreach (var resolution in arg)
                    {
                        int x = resolution.Width * resolution.Height;
                        if (x > maxResolutions)
                        {
                            maxResolutions = x;
                            cameraResolution = resolution;
                        }
                    }

                    return cameraResolution;
                }
            };

            zxing = new ZXingScannerView()
            {
                AutomationId = "zxingScannerView",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsScanning = true,
                Options = options,
            };
            zxing.OnScanResult += (result) => {
                if (processing)
                    return;
                processing = true;

                // Navigation and the callback are marshalled to the main thread because both touch
                // the UI. The page is removed before the callback runs.
                System.Threading.Tasks.Task.Run(() =>
                {
                    var text = result.Text;

                    Device.BeginInvokeOnMainThread(() => {
                        Navigation.RemovePage(this);
                        _callback?.OnBarcodeDetected(text);
                    });
                });
            };

            ///////// Them zxing scan view
            MainGrid.Children.Add(zxing, 0, 1);

            /// Vẽ khung viền scan
            var absolute = new AbsoluteLayout();

            // The bottom margin is larger than the others so the frame clears the 100-unit
            // instruction label pinned below it.
            var frameContainer = new AbsoluteLayout
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(48, 48, 48, 148)
            };

            // A proportional Y of 0.5 centres the container vertically, and proportional size 1x1
            // makes it fill the overlay.
            absolute.Children.Add(frameContainer, new Rectangle(0, 0.5, 1, 1), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.SizeProportional);

            var instructionLabel = new Label
            {
                Text = DigitalLendingResources.sign_ploan_scan_barcode_instruction,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.FromHex("#803A3433"),
                TextColor = Color.White
            };
            instructionLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");

            // Full proportional width, proportional Y of 1 to sit at the bottom, and a fixed
            // height of 100.
            absolute.Children.Add(instructionLabel, new Rectangle(0, 1, 1, 100), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);

            Color borderColor = (Color)Application.Current.Resources["SunflowerYellowColor"];
            // Each corner mark is an L of two bars that are 4 units thick and 24 long.
            double lengthWidth = 4;
            double cornerLength = 24;

            // These are the horizontal bars. With proportional positions 0 and 1, each bar is
            // aligned to the container's left or right and top or bottom edge, so it stays inside
            // the frame.
            frameContainer.Children.Add(new BoxView { Color = borderColor }, new Rectangle(0, 0, cornerLength, lengthWidth), AbsoluteLayoutFlags.PositionProportional);
            frameContainer.Children.Add(new BoxView { Color = borderColor }, new Rectangle(0, 1, cornerLength, lengthWidth), AbsoluteLayoutFlags.PositionProportional);
            frameContainer.Children.Add(new BoxView { Color = borderColor }, new Rectangle(1, 0, cornerLength, lengthWidth), AbsoluteLayoutFlags.PositionProportional);
            frameContainer.Children.Add(new BoxView { Color = borderColor }, new Rectangle(1, 1, cornerLength, lengthWidth), AbsoluteLayoutFlags.PositionProportional);

            // These are the vertical bars, which pair with the horizontal ones above to close each
            // of the four L-shaped corners.
            frameContainer.Children.Add(new BoxView { Color = borderColor }, new Rectangle(0, 0, lengthWidth, cornerLength), AbsoluteLayoutFlags.PositionProportional);
            frameContainer.Children.Add(new BoxView { Color = borderColor }, new Rectangle(0, 1, lengthWidth, cornerLength), AbsoluteLayoutFlags.PositionProportional);
            frameContainer.Children.Add(new BoxView { Color = borderColor }, new Rectangle(1, 0, lengthWidth, cornerLength), AbsoluteLayoutFlags.PositionProportional);
            frameContainer.Children.Add(new BoxView { Color = borderColor }, new Rectangle(1, 1, lengthWidth, cornerLength), AbsoluteLayoutFlags.PositionProportional);

            MainGrid.Children.Add(absolute, 0, 1);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            StartScanner();
        }

        public void StartScanner()
        {
            try
            {
                // Any exception from starting the view is swallowed, so the page still shows
                // without scanning.
                zxing.IsScanning = true;
                zxing.IsAnalyzing = true;
            }
            catch (Exception)
            {
            }

            // Only Android gets the periodic autofocus loop.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (autoFocusTaskRunning == false)
                {
                    var autoFocusTask = CreateAutoFocusTask();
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

                // This runs after scanning is turned off and sits in the same try block, so a
                // failure here is also swallowed.
                PhotoService.RestoreCameraSettings();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns an unstarted task, so the caller must call Start. Each run waits 3 seconds; if
        /// scanning is still on, it autofocuses and schedules the next run. Otherwise it clears the
        /// running flag so a later StartScanner can begin a new loop.
        /// </summary>
        private System.Threading.Tasks.Task CreateAutoFocusTask()
        {
            return new System.Threading.Tasks.Task(async () => {
                autoFocusTaskRunning = true;

                await System.Threading.Tasks.Task.Delay(3000);
                if (zxing.IsScanning)
                {
                    try {
                        zxing.AutoFocus();
                    } catch (Exception) {
                    }

                    var autoFocusTask = CreateAutoFocusTask();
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
            // Stopping here also ends the autofocus loop, which notices at its next 3-second
            // check.
            StopScanner();
            base.OnDisappearing();
        }

        public void BackButton_Clicked(object sender, EventArgs e)
        {
            // Leaves the page without calling the callback, so the caller gets no result.
            Navigation.RemovePage(this);
        }
    }
}
