/*
 * A Xamarin.Forms page that lets the user pan and pinch-zoom an image under a fixed frame, then
 * works out which rectangle of the original image's pixels lies under that frame. The constructor
 * stores the attachment and mode flag, builds the XAML, loads the image from bytes or a file, and
 * sizes the frame. OnAppearing waits for layout, centres the image under the frame and saves that
 * translation as the reference point. The crop handler measures the pan and zoom against that
 * reference, passes the rectangle and an output size to PhotoService.CropPhoto, publishes the
 * result through MessagingCenter and pops the page.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DeviceInfo = BrasaRex.SAL.DeviceInfo;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using BrasaRex.DTO;
using System.IO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class CropImage : ContentPage
    {
        /// <summary>
        /// Attachment being cropped; after a successful crop it is replaced by the attachment
        /// returned from CropPhoto.
        /// </summary>
        private Attachment _currentImage;
        /// <summary>
        /// Mode flag: 1 and 3 use the square frame, 2 uses the second frame and output size, and 3
        /// also changes the result message key.
        /// </summary>
        private int _currentFlag;
        /// <summary>
        /// Pan offsets between the gesture total and the image translation, captured on the first
        /// Running event; 0 means not yet captured.
        /// </summary>
        private double yAxis = 0;
        private double xAxis = 0;
        /// <summary>
        /// Image translation right after centring in OnAppearing; crop offsets are measured from
        /// here.
        /// </summary>
        private double yAxisStore = 0;
        private double xAxisStore = 0;
        /// <summary>
        /// Accumulated zoom, seeded from ImageCrop.Scale in OnAppearing and changed by each pinch.
        /// </summary>
        private double imageScale;
        private double ScreenWidth;
        private double ScreenHeight;
        /// <summary>
        /// Image scale at the start of the current pinch.
        /// </summary>
        private double startScale;
        private bool _flagMode1 = true;
        private bool _isEnableButtonNext = true;
        private DeviceInfo devicePage;
        private bool _flagMode2;
        /// <summary>
        /// Frame origin recorded in OnAppearing.
        /// </summary>
        double yAxisCrop = 0;
        double xAxisCrop = 0;
        /// <summary>
        /// Output size passed with the crop: 665 by 665 for flags 1 and 3, screen width by 332 for
        /// flag 2.
        /// </summary>
        double outputWidth = 0;
        double outputHeight = 0;

        /// <summary>
        /// BeforeInitialForm sets the flags before the XAML is built, and AfterInitialForm must run
        /// after InitializeComponent because it uses the named elements.
        /// </summary>
        public CropImage(Attachment image, int flag)
        {
            BeforeInitialForm(image, flag);
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            AfterInitialForm();
        }

        /// <summary>
        /// Raises PropertyChanged so bindings against this page, its own BindingContext, refresh.
        /// </summary>
        public bool FlagMode1
        {
            get { return _flagMode1; }
            set
            {
                _flagMode1 = value;
                OnPropertyChanged("FlagMode1");
            }
        }

        public bool FlagMode2
        {
            get => _flagMode2;
            set
            {
                _flagMode2 = value;
                OnPropertyChanged("FlagMode2");
            }
        }

        /// <summary>
        /// Plain wrapper over ScreenWidth with no change notification.
        /// </summary>
        public double DeviceScreenWidth
        {
            get { return ScreenWidth; }
            set { ScreenWidth = value; }
        }

        /// <summary>
        /// Set to false while a crop is running and back to true when it finishes or fails.
        /// </summary>
        public bool IsEnable_Button_Next
        {
            get { return _isEnableButtonNext; }
            set
            {
                _isEnableButtonNext = value;
                OnPropertyChanged("IsEnable_Button_Next");
            }
        }

        /// <summary>
        /// Loads the image source, sizes the frames, picks the output size and registers the
        /// message-based result path.
        /// </summary>
        private void AfterInitialForm()
        {
            try
            {
                // In-memory bytes are used when present; otherwise the factory opens DataFile
                // through IFileService each time the source is read.
                if (_currentImage.Data != null)
                {
                    ImageCrop.Source = ImageSource.FromStream(() =>
                    {
                        return new MemoryStream(_currentImage.Data);
                    });
                }
                else
                {
                    ImageCrop.Source = ImageSource.FromStream(() =>
                                    DependencyService.Get<IFileService>().
                                        OpenFileInput(_currentImage.DataFile));
                }

                // set crop image 1
                coverImageCrop.WidthRequest = devicePage.ScreenWidth;
                // Square frame: both sides equal the screen width.
                coverImageCrop.HeightRequest = devicePage.ScreenWidth;

                // set crop image 2
                if (_currentFlag == 2)
                {
                    // Flag 2 re-weights grid rows 1, 4 and 5 to 3 stars each.
                    gridCropImage.RowDefinitions[1].Height = new GridLength(3, GridUnitType.Star);
                    gridCropImage.RowDefinitions[4].Height = new GridLength(3, GridUnitType.Star);
                    gridCropImage.RowDefinitions[5].Height = new GridLength(3, GridUnitType.Star);


                    outputWidth = DeviceInfo.Current.ScreenWidth;
                    outputHeight = 332;
                }
                else
                {
                    outputWidth = 665;
                    outputHeight = 665;
                }
                // Alternative result path: a crop reply delivered by message is forwarded under
                // the same keys as a direct crop, then this one-shot subscription is removed.
                // Closing with 1 does not send crop_image_back.
                MessagingCenter.Subscribe<object, Attachment>(this, "crop_image_response", async (obj, image) =>
                {
                    // Button and waiting sign are restored before the result is published.
                    IsEnable_Button_Next = true;
                    FullWaitingSign.RemoveWaitingSign(this);
                    image.FlowImage = _currentFlag;
                    if (_currentFlag == 3)
                    {
                        MessagingCenter.Send<object, Attachment>(this, "crop_image_result_fav", image);
                    }
                    else
                    {
                        MessagingCenter.Send<object, Attachment>(this, "crop_image_result", image);
                    }
                    MessagingCenter.Unsubscribe<object, Attachment>(this, "crop_image_response");
                    await LogOutAndClose(1);

                });

            }
            catch (Exception ex)
            {
                // Errors are only logged, and the page stays with whatever setup had completed.
                Debug.WriteLine("CropImage AfterInitialForm Error");
            }
        }

        /// <summary>
        /// Copies screen size, image and flag into fields.
        /// </summary>
        private void BeforeInitialForm(Attachment image, int flag)
        {
            try
            {
                devicePage = DeviceInfo.Current;
                ScreenWidth = devicePage.ScreenWidth;
                ScreenHeight = devicePage.ScreenHeight;
                _currentImage = image;
                _currentFlag = flag;
                // Any flag other than 1, 2 or 3 leaves the defaults: FlagMode1 true and FlagMode2
                // false.
                if (flag == 1 || flag == 3)
                {
                    FlagMode1 = true;
                    FlagMode2 = false;
                }
                else if (flag == 2)
                {
                    FlagMode1 = false;
                    FlagMode2 = true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("CropImage BeforeInitialForm Error");
            }
        }

        /// <summary>
        /// Exit 0 (cancel or failure) first sends crop_image_back with the flag, and any other
        /// value skips it; both paths pop the page.
        /// </summary>
        private Task<Page> LogOutAndClose(int exit = 0)
        {
            if (exit == 0)
            {
                MessagingCenter.Send<object, int>(this, "crop_image_back", _currentFlag);
            }
            return NavigationUtils.PopPage(this);
        }
        /// <summary>
        /// Layout sizes are only reliable after rendering, so centring runs on the main thread
        /// after a 3-second delay behind the waiting sign.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                ImageCrop.TranslationX = 0;
                await Task.Delay(3000);

                double current_call_width = ImageCrop.Width;
                double current_call_height = ImageCrop.Height;
                await Task.Delay(100);

                imageScale = ImageCrop.Scale;
                // Displayed size is the layout size times the scale, rounded to two decimals, e.g.
                // width 360 at scale 1 gives 360.00.
                var img_width = double.Parse((current_call_width * imageScale).ToString("0.00"));
                var img_height = double.Parse((current_call_height * imageScale).ToString("0.00"));
                if (_currentFlag == 2)
                {
                    var _coverimgheight = coverImageCrop2.Height;
                    var _coverimgwith = coverImageCrop2.Width;
                    var _coverimgy = coverImageCrop2.Y;
                    var _coverimgx = coverImageCrop2.X;

                    if (coverImageCrop2.Height > 0 && ImageCrop.Height > 0)
                    {
                        // Centre the image on the frame: frame top plus half the frame height
                        // minus half the image height, e.g. 100 + 332/2 - 640/2 = -54.
                        ImageCrop.TranslationY = _coverimgy
                                + _coverimgheight / 2 - img_height / 2;
                    }

                    if (coverImageCrop2.Width > 0 && ImageCrop.Width > 0)
                    {
                        ImageCrop.TranslationX = _coverimgx
                       + _coverimgwith / 2 - img_width / 2;
                    }

                    try
                    {
                        xAxisCrop = coverImageCrop2.X;
                        yAxisCrop = coverImageCrop2.Y;
                    }
                    catch
                    {
                    }
                }
                else
                {
                    var _coverimgheight = coverImageCrop.Height;
                    var _coverimgwith = coverImageCrop.Width;
                    // The square frame's origin is read from its parent view.
                    var _coverimgy = coverImageCrop.ParentView.Y;
                    var _coverimgx = coverImageCrop.ParentView.X;

                    var new_y = _coverimgy
                                + _coverimgheight / 2 - img_height / 2;
                    var new_x = _coverimgx
                   + _coverimgwith / 2 - img_width / 2;

                    try
                    {
                        if (coverImageCrop.Height > 0 && ImageCrop.Height > 0)
                        {
                            ImageCrop.TranslationY = new_y;
                        }
                    }
                    catch(Exception)
                    {
                        // Fallback: centre within contentLayout instead of the frame.
                        if (contentLayout.Height > 0 && ImageCrop.Height > 0)
                        {
                            ImageCrop.TranslationY = contentLayout.Height / 2 - img_height / 2;
                        }
                    }
                    try
                    {
                        if (coverImageCrop.Width > 0 && ImageCrop.Width > 0)
                        {
                            ImageCrop.TranslationX = new_x;
                        }
                    }
                    catch (Exception)
                    {
                        if (contentLayout.Width > 0 && ImageCrop.Width > 0)
                        {
                            ImageCrop.TranslationX = contentLayout.Width / 2 - img_width / 2;
                        }
                    }

                    try
                    {
                        xAxisCrop = coverImageCrop.ParentView.X;
                        yAxisCrop = coverImageCrop.ParentView.Y;
                    }
                    catch
                    {
                    }
                }

                // Saved as the zero-pan reference that CropImage_OnClicked subtracts from.
                xAxisStore = ImageCrop.TranslationX;
                yAxisStore = ImageCrop.TranslationY;
                FullWaitingSign.RemoveWaitingSign(this);

                return;
            });

        }

        // back click
        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            // Cancels: sends crop_image_back and closes.
            await LogOutAndClose(0);
        }

        // crop image click
        public async void CropImage_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // Blocks repeat taps until the crop completes or fails.
                IsEnable_Button_Next = false;
                var setImage = (Button)sender;
                // Original pixels per layout unit of the unscaled image, e.g. 1080 / 360 = 3.
                var pW = _currentImage.OriginalWidth / ImageCrop.Width;
                var boundsW = coverImageCrop.Width;
                var currentScale = ImageCrop.Scale;
                var boundsH = coverImageCrop.Height;

                // On-screen image size including zoom.
                var imgOriginalW = ImageCrop.Width * ImageCrop.Scale;

                var imgOriginalH = ImageCrop.Height * ImageCrop.Scale;

                var displayVW = ImageCrop.ParentView.Width;
                var displayVH = ImageCrop.ParentView.Height;

                // Converts on-screen frame units to original pixels, e.g. pW 3 at scale 2 gives
                // 1.5.
                var resizeRatio = pW / ImageCrop.Scale;

                double coverWidth;
                double coverHeight;
                // Flag 2 measures coverImageCrop2; the other flags measure coverImageCrop1.
                if (_currentFlag == 2)
                {
                    coverWidth = coverImageCrop2.Width;
                    coverHeight = coverImageCrop2.Height;
                }
                else
                {
                    coverWidth = coverImageCrop1.Width;
                    coverHeight = coverImageCrop1.Height;
                }


                // Scaling is about the image centre, so half the excess of the displayed image
                // over the frame, unscaled, is where the frame edge falls inside the unmoved
                // image.
                var differNoCroppedW = (imgOriginalW - coverWidth) / 2 / ImageCrop.Scale;

                var differNoCroppedH = (imgOriginalH - coverHeight) / 2 / ImageCrop.Scale;


                // Pan since centring, unscaled, plus that margin gives the frame origin in layout
                // units. Example: image 360 wide, scale 2, frame 360: margin (720-360)/2/2 = 90; a
                // pan of 40 left gives 40/2 + 90 = 110, so x = 330 px and width = 360 × 1.5 = 540
                // px.
                var x = ((xAxisStore - ImageCrop.TranslationX) / ImageCrop.Scale + differNoCroppedW);
                var y = ((yAxisStore - ImageCrop.TranslationY) / ImageCrop.Scale + differNoCroppedH);

                // The vertical position also uses pW, the width-based ratio.
                var rectangle = new Rectangle(x * pW, y * pW,
                    coverWidth * resizeRatio, coverHeight * resizeRatio);

                var field_debug = PrinoMex.Current.IsWriteLog;
                _currentImage.CropImagePosition = rectangle;

                _currentImage.CropOutputWidth = outputWidth;
                _currentImage.CropOutputHeight = outputHeight;

                // The preview is removed from the layout before the crop runs.
                ImageCrop.Source = null;
                contentLayout.Children.Remove(ImageCrop);
                _currentImage.FlowImage = _currentFlag;
                field_debug = PrinoMex.Current.IsWriteLog;
                // The returned attachment replaces the current one, so FlowImage is set on it
                // again below.
                _currentImage = await PhotoService.CropPhoto(_currentImage);
                field_debug = PrinoMex.Current.IsWriteLog;

                IsEnable_Button_Next = true;
                FullWaitingSign.RemoveWaitingSign(this);
                _currentImage.FlowImage = _currentFlag;

                // Flag 3 publishes under the favourite key, and all other flags under
                // crop_image_result.
                if (_currentFlag == 3)
                {
                    field_debug = PrinoMex.Current.IsWriteLog;
                    MessagingCenter.Send<object, Attachment>(this, "crop_image_result_fav", _currentImage);
                }
                else
                {
                    field_debug = PrinoMex.Current.IsWriteLog;
                    MessagingCenter.Send<object, Attachment>(this, "crop_image_result", _currentImage);
                }
                // Exit 1 closes without sending crop_image_back.
                await LogOutAndClose(1);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                IsEnable_Button_Next = true;
                string error = ex.Message;
                // Decode failures are shown as a localized message, and other errors as their raw
                // text; the page then closes with exit 0.
                if (error != null && error.Contains("failed to decode"))
                {
                    error = UserProfileResources.CropImage_failed_to_decode;


                }
                await DisplayAlert(null, error, StringResources.button_ok);
                await LogOutAndClose(0);
            }
        }

        // drag image
        private void DragImage_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                switch (e.StatusType)
                {
                    case GestureStatus.Running:
                        // The first Running event records the finger-to-image offset, so the image
                        // keeps its place instead of jumping to the raw gesture total. Example:
                        // translation -54 and TotalX 5 give xAxis 59; TotalX 25 then moves the
                        // image to -34.
                        if (xAxis == 0)
                        {
                            xAxis = e.TotalX - ImageCrop.TranslationX;
                        }
                        if (yAxis == 0)
                        {
                            yAxis = e.TotalY - ImageCrop.TranslationY;
                        }

                        ImageCrop.TranslationX = e.TotalX - xAxis;
                        ImageCrop.TranslationY = e.TotalY - yAxis;
                        break;
                    case GestureStatus.Completed:
                        // Clears the offsets so the next pan recaptures them.
                        xAxis = 0;
                        yAxis = 0;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                Debug.WriteLine("CropImage DragImage_OnPanUpdated Error");
            }
        }

        // zoom image
        private void ZoomImage_OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            try
            {
                if (e.Status == GestureStatus.Started)
                {
                    // Store the current scale factor applied to the wrapped user interface element.
                    startScale = ImageCrop.Scale;

                }
                // Each Running event's e.Scale adds its change times the starting scale, e.g.
                // startScale 1 and e.Scale 1.05 add 0.05.
                if (e.Status == GestureStatus.Running)
                {
                    // Update scale
                    imageScale = imageScale + (e.Scale - 1) * startScale;
                    // Clamped to at least 1, so the image never shrinks below its laid-out size.
                    imageScale = Math.Max(1, imageScale);
                    ImageCrop.Scale = imageScale;
                }
            }
            catch (Exception)
            {
                Debug.WriteLine("CropImage ZoomImage_OnPinchUpdated Error");
            }
        }
    }
}
