/*
 * Lets the current customer edit their email, address, profile photo and cover photo, then submits
 * the changes. Construction fills the bound properties from the passed customer entity and the
 * session in PrinoMex.Current, then subscribes to MessagingCenter messages that carry camera and
 * library results into the CropImage modal and bring cropped images back. Each image choice is
 * tracked in a flag (0 unchanged, 1 new cropped image, 2 restore default). UpdateProfile_Clicked
 * reads these flags to pick the action type sent to the server and to rewrite the local cover
 * file. On success it updates the cached profile, broadcasts "edit-profile-completed", shows a
 * result page and removes itself; the close, back and success paths each drop the subscriptions.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.Collections.Loan;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.EditProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : ContentPage
    {
        private string _dataEmail;
        /// <summary>
        /// The setter raises OnPropertyChanged so bindings refresh, because the constructor sets
        /// BindingContext to this page. UpdateProfile_Clicked validates the value and sends it to
        /// the server.
        /// </summary>
        public string Data_Email
        {
            get => _dataEmail;
            set
            {
                _dataEmail = value;
                OnPropertyChanged(nameof(Data_Email));
            }
        }

        private ColorLineEntry _lineColorEmail;
        /// <summary>
        /// Underline state of the email entry. Email_OnTextChanged sets it to gray or yellow; it
        /// turns red on failed validation or on the two server error codes checked in
        /// UpdateProfile_Clicked.
        /// </summary>
        public ColorLineEntry LineColor_Email
        {
            get => _lineColorEmail;
            set
            {
                _lineColorEmail = value;
                OnPropertyChanged(nameof(LineColor_Email));
            }
        }

        string _dataAddress;
        /// <summary>
        /// Sent to the server unchanged on update and copied into the cached profile afterwards; it
        /// is not validated before submit.
        /// </summary>
        public string Data_Address
        {
            get => _dataAddress;
            set
            {
                _dataAddress = value;
                OnPropertyChanged(nameof(Data_Address));
            }
        }

        /// <summary>
        /// Read from the application resource dictionary while the field initializes, so
        /// "LightGrayColor" must exist in Application.Current.Resources before this page is
        /// constructed.
        /// </summary>
        private Color _lineColorAddress = (Color)Application.Current.Resources["LightGrayColor"];
        public Color LineColor_Address
        {
            get => _lineColorAddress;
            set
            {
                _lineColorAddress = value;
                OnPropertyChanged(nameof(LineColor_Address));
            }
        }

        Rectangle _coverImageLayout = new Rectangle(0, 0, 1, 168.0);

        private double _coverPhotoWidth;
        /// <summary>
        /// Set to DeviceInfo.Current.ScreenWidth in BeforeInitialForm so the cover image can span
        /// the screen width.
        /// </summary>
        public double CoverPhotoWidth
        {
            get => _coverPhotoWidth;
            set
            {
                _coverPhotoWidth = value;
                OnPropertyChanged(nameof(CoverPhotoWidth));
            }
        }

        private ImageSource _coverPhotoImage;
        /// <summary>
        /// Starts as the default cover, is replaced in OnAppearing by the stored user cover, then
        /// by a cropped image or by the restore-default choice.
        /// </summary>
        public ImageSource CoverPhotoImage
        {
            get => _coverPhotoImage;
            set
            {
                _coverPhotoImage = value;
                OnPropertyChanged(nameof(CoverPhotoImage));
            }
        }

        private ImageSource _imageProfile;
        /// <summary>
        /// Set to the default image at construction, to PrinoMex.Current.CustomerImageProfile on
        /// first appearance, and later to a cropped image or the default again.
        /// </summary>
        public ImageSource ImageProfile
        {
            get => _imageProfile;
            set
            {
                _imageProfile = value;
                OnPropertyChanged(nameof(ImageProfile));
            }
        }

        private string _customerName = "";
        /// <summary>
        /// Composed once in BeforeInitialForm from first and last name joined by a space; it is not
        /// recomputed when the language changes.
        /// </summary>
        public string CustomerName
        {
            get => _customerName;
            set
            {
                _customerName = value;
                OnPropertyChanged(nameof(CustomerName));
            }
        }

        /// <summary>
        /// Gray and yellow are the address underline colors applied by Editor_Unfocused and
        /// Editor_Focused; all three colors are looked up during construction.
        /// </summary>
        private Color _lineGray = (Color)Application.Current.Resources["LightGrayColor"];
        private Color _lineRed = (Color)Application.Current.Resources["RedColor"];
        private Color _lineYellow = (Color)Application.Current.Resources["YellowColor"];

        /// <summary>
        /// Embedded resource image shown before the session image loads and restored by the
        /// "restore default photo" action.
        /// </summary>
        private ImageSource _defaultImageProfile = ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_Profile_default_Small.png");
        /// <summary>
        /// Initial default cover; OnAppearing replaces it with CoverImageUtils.GetCoverImage(true),
        /// which the cover restore action then shows.
        /// </summary>
        private ImageSource _defaultImageCover = CoverImageUtils.GetDefaultCoverImage();

        private bool _isEnable_Button_Next;
        /// <summary>
        /// Starts false so nothing can be submitted before a change. Text handlers, crop results
        /// and restore actions set it true; empty text and cancelled cover captures set it false.
        /// The last change wins.
        /// </summary>
        public bool IsEnable_Button_Next
        {
            get => _isEnable_Button_Next;
            set
            {
                _isEnable_Button_Next = value;
                OnPropertyChanged(nameof(IsEnable_Button_Next));
            }
        }

        /// <summary>
        /// Entity passed to the constructor; only its Email and Address are read, to seed the two
        /// fields.
        /// </summary>
        private CustInfoBusEntity currentCustInfo;
        /// <summary>
        /// Most recent cropped profile image. Data holds raw bytes, or is null when the image lives
        /// in the file named by DataFile.
        /// </summary>
        private Attachment attachProfile;
        /// <summary>
        /// Most recent cropped cover image, with the same Data or DataFile choice; it is written to
        /// the local cover file after a successful update.
        /// </summary>
        private Attachment attachCover;
        /// <summary>
        /// 0 = no change, 1 = new cropped image, 2 = restore default. UpdateProfile_Clicked maps
        /// these to ActionType.None, Edit and Delete.
        /// </summary>
        private int _flagImageProfile;
        /// <summary>
        /// Same codes as the profile flag, but used locally: any nonzero value deletes the stored
        /// cover file, and 1 also writes the new one.
        /// </summary>
        private int _flagImageCover;
        /// <summary>
        /// Guards OnAppearing so the session images load only once. Returning from the CropImage
        /// modal raises OnAppearing again and would otherwise overwrite a freshly chosen image.
        /// </summary>
        private bool _initialForm;
        /// <summary>
        /// When it is 1, OnAppearing opens the profile photo action sheet right away; null or any
        /// other value does nothing.
        /// </summary>
        private int? StateKPage;
        /// <summary>
        /// Convenience overload that opens the page without any automatic action.
        /// </summary>
        public EditProfilePage(CustInfoBusEntity custInfo) : this(custInfo, null)
        {
        }
        /// <summary>
        /// Passed to CropImage to say which image is being cropped. SubscribeCorpImageResult
        /// overwrites it from the attachment's FlowImage and treats any value other than 1 as the
        /// cover.
        /// </summary>
        int modeSelectImage = 1;//for select image cover 1 , 2 

        /// <summary>
        /// Order matters: the properties are filled before InitializeComponent and before
        /// BindingContext is assigned, so the bindings read filled values. The subscriptions are
        /// added last.
        /// </summary>
        public EditProfilePage(CustInfoBusEntity custInfo, int? statePage)
        {
            StateKPage = statePage;
            BeforeInitialForm(custInfo);

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;

            this.AfterInitialForm();
        }

        /// <summary>
        /// Registers six subscriptions with this page as subscriber. Each one is removed by the
        /// same name and type arguments in LogOutAndClose, OnBackButtonPressed and the success path
        /// of UpdateProfile_Clicked. A renamed message must change in all of those places and in
        /// the code that sends it.
        /// </summary>
        private void AfterInitialForm()
        {
            try
            {
                // Handles a library pick: with permission it opens the crop modal for the image in
                // modeSelectImage, otherwise it shows an alert.
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_selected", async (sender, attachment) =>
                {
                    if (attachment.IsPermission)
                    {
                        await Navigation.PushModalAsync(new CropImage(attachment, modeSelectImage));
                    }
                    else
                    {
                        await DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                    }
                });

                // Reply to a photo library permission request. When granted, it waits 500 ms and
                // then asks for the file picker with argument 0. Denial only shows an alert.
                MessagingCenter.Subscribe<object, bool>(this, "response_autherize_photo_library", async (sender, attachment) =>
                {
                    if (attachment)
                    {
                        await Task.Delay(500);
                        MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 0);
                    }
                    else
                    {
                        await DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                    }
                });

                // Same handling as a library pick, but for a camera capture, with the camera alert
                // text.
                MessagingCenter.Subscribe<object, Attachment>(this, "profile_photo_captured", async (sender, attachment) =>
                {
                    if (attachment.IsPermission)
                    {
                        await Navigation.PushModalAsync(new CropImage(attachment, modeSelectImage));
                    }
                    else
                    {
                        await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    }
                });

                // Reply to a camera permission request. When granted, it waits 500 ms and then
                // requests a capture with argument 0.
                MessagingCenter.Subscribe<object, bool>(this, "response_autherize_camera", async (sender, attachment) =>
                {
                    if (attachment)
                    {
                        await Task.Delay(500);
                        MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);

                    }
                    else
                    {
                        await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    }
                });

                // A finished crop arrives here for both images; SubscribeCorpImageResult decides
                // which one it belongs to.
                MessagingCenter.Subscribe<object, Attachment>(this, "crop_image_result", (sender, attachment) =>
                {
                    this.SubscribeCorpImageResult(sender, attachment);
                });

                // Leaving the crop page without a result clears the matching flag (1 = profile, 2
                // = cover) so the update does not send that image. Other values are ignored, and
                // the button state is left unchanged.
                MessagingCenter.Subscribe<object, int>(this, "crop_image_back", (sender, data) =>
                {
                    if (data == 1)
                    {
                        _flagImageProfile = 0;
                    }
                    else if (data == 2)
                    {
                        _flagImageCover = 0;
                    }
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fills the bound properties before the XAML exists. Any exception is caught, so a failure
        /// leaves the remaining fields at their defaults.
        /// </summary>
        private void BeforeInitialForm(CustInfoBusEntity custInfo)
        {
            try
            {
                currentCustInfo = custInfo;

                var _deviceInfo = DeviceInfo.Current;
                CoverPhotoWidth = _deviceInfo.ScreenWidth;
                CoverPhotoImage = _defaultImageCover;

                //Display Form Profile
                ImageProfile = _defaultImageProfile;
                var cusFirstName = PrinoMex.Current.CustomerFirstName;
                var cusLastName = PrinoMex.Current.CustomerLastName;
                // The first choice follows the language: "th" picks the Thai names and anything
                // else picks the English ones. If the first name is blank, "en" falls back to Thai
                // and every other language falls to English. Example: with "th" and a blank Thai
                // first name, the English names are used. With "fr" and a blank English first
                // name, the English names stay.
                if (PrinoMex.Current.Language == "th")
                {
                    cusFirstName = PrinoMex.Current.CustomerFirstNameTH;
                    cusLastName = PrinoMex.Current.CustomerLastNameTH;
                }
                else
                {
                    cusFirstName = PrinoMex.Current.CustomerFirstNameEN;
                    cusLastName = PrinoMex.Current.CustomerLastNameEN;
                }
                if (cusFirstName.IsNullOrEmptyOrWhiteSpace())
                {
                    if (PrinoMex.Current.Language == "en")
                    {
                        cusFirstName = PrinoMex.Current.CustomerFirstNameTH;
                        cusLastName = PrinoMex.Current.CustomerLastNameTH;
                    }
                    else
                    {
                        cusFirstName = PrinoMex.Current.CustomerFirstNameEN;
                        cusLastName = PrinoMex.Current.CustomerLastNameEN;
                    }
                }
                // Only the first name is checked for blank. A missing last name gives a trailing
                // space, e.g. "Somchai" + ' ' + null gives "Somchai ".
                CustomerName = cusFirstName + ' ' + cusLastName;

                //Diable Button Next
                IsEnable_Button_Next = false;

                // Email and address come from the passed entity, not from the session profile.
                Data_Email = currentCustInfo.Email;
                Data_Address = currentCustInfo.Address;

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Removes the same six subscriptions as OnBackButtonPressed, then pops this page. The
        /// returned task completes with the popped page.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_selected");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_photo_library");
            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_captured");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_camera");

            MessagingCenter.Unsubscribe<object, Attachment>(this, "crop_image_result");
            MessagingCenter.Unsubscribe<object, int>(this, "crop_image_back");

            return Navigation.PopAsync();
        }

        private void AfterBackForm()
        {
        }

        /// <summary>
        /// Uses the crop page's FlowImage, not the tap that started the flow, to choose the target.
        /// It sets the matching flag to 1, keeps the attachment for the upload and updates the
        /// preview. The stream factories open their stream when the image loads, so attachment.Data
        /// or the DataFile must still be available then.
        /// </summary>
        private void SubscribeCorpImageResult(object sender, Attachment attachment)
        {
            modeSelectImage = attachment.FlowImage;
            if (modeSelectImage == 1)
            {
                _flagImageProfile = 1;
                attachProfile = attachment;
                if (attachment.Data != null)
                {
                    // A new MemoryStream is built over the same byte array each time the factory
                    // runs, so the bytes are not consumed by one load.
                    ImageProfile = ImageSource.FromStream(() =>
                            new MemoryStream(attachment.Data));
                }
                else
                {
                    // The file service opens DataFile lazily when the image loads, not here.
                    ImageProfile = ImageSource.FromStream(() =>
                        DependencyService.Get<IFileService>().OpenFileInput(attachment.DataFile));
                }
            }
            else
            {
                _flagImageCover = 1;
                attachCover = attachment;
                if (attachment.Data != null)
                {
                    CoverPhotoImage = ImageSource.FromStream(() =>
                            new MemoryStream(attachment.Data));
                }
                else
                {
                    CoverPhotoImage = ImageSource.FromStream(() =>
                        DependencyService.Get<IFileService>().OpenFileInput(attachment.DataFile));
                }
            }
            //Display Form Profile
            IsEnable_Button_Next = true;
        }

        /// <summary>
        /// The work is queued with Device.BeginInvokeOnMainThread, so it runs after OnAppearing
        /// returns, and only until _initialForm is set.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!_initialForm)
                {
                    IsEnable_Button_Next = false;
                    // The default cover is replaced before the current cover is set, so a later
                    // cover restore shows this image rather than the one from
                    // CoverImageUtils.GetDefaultCoverImage.
                    _defaultImageCover = CoverImageUtils.GetCoverImage(true);
                    CoverPhotoImage = CoverImageUtils.GetCoverImage(false);
                    ImageProfile = PrinoMex.Current.CustomerImageProfile;

                    if (StateKPage.HasValue && StateKPage.Value == 1)
                    {
                        // The call is async void and not awaited, so _initialForm becomes true
                        // while the action sheet is still open.
                        ActionImageProfile_OnTapped(this, new EventArgs());
                    }
                    _initialForm = true;
                }
            });
        }


        /// <summary>
        /// Hardware back drops the subscriptions, then lets the base class decide the navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            this.AfterBackForm();

            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_selected");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_photo_library");
            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_captured");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_camera");
            MessagingCenter.Unsubscribe<object, Attachment>(this, "crop_image_result");
            MessagingCenter.Unsubscribe<object, int>(this, "crop_image_back");

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// The close button drops the subscriptions and pops the page through LogOutAndClose.
        /// </summary>
        public async void CloseButton_Clicked(object sender, EventArgs e)
        {
            this.AfterBackForm();
            await LogOutAndClose();
        }

        public async void EditProfile_Clicked(object sender, EventArgs e)
        {
            try
            {
                await DisplayAlert("TODO", "Label Tapped event.", StringResources.button_ok);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// An empty email makes the underline gray and disables the button; any text makes it
        /// yellow and enables the button. It shares IsEnable_Button_Next with the address handler.
        /// For example, typing an email and then clearing the address leaves the button disabled.
        /// </summary>
        public void Email_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            bool isInputType = true;
            try
            {
                string newValueChangeText = "";
                newValueChangeText = e.NewTextValue;
                if (isInputType)
                {
                    if (string.IsNullOrEmpty(newValueChangeText))
                    {
                        LineColor_Email = ColorLineEntry.Gray;
                        IsEnable_Button_Next = false;
                    }
                    else
                    {
                        IsEnable_Button_Next = true;
                        LineColor_Email = ColorLineEntry.Yellow;
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shows lblPlaceHolderAddress only while the address is empty, and ties the button state
        /// to whether the address has text.
        /// </summary>
        public void Address_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            bool isAllowType = true;
            try
            {
                string newValueChangeText = "";
                newValueChangeText = e.NewTextValue;

                if (string.IsNullOrEmpty(newValueChangeText))
                {
                    lblPlaceHolderAddress.IsVisible = true;
                }
                else
                {
                    lblPlaceHolderAddress.IsVisible = false;
                }

                if (isAllowType)
                {
                    if (string.IsNullOrEmpty(newValueChangeText))
                    {
                        IsEnable_Button_Next = false;
                    }
                    else
                    {
                        IsEnable_Button_Next = true;
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shows the waiting sign and disables the button, validates the email, then uploads email,
        /// address and the optional profile image. sender must be the Button, because it is cast
        /// here and again in finally to re-enable it. The finally block removes the waiting sign on
        /// every path, including caught exceptions.
        /// </summary>
        public async void UpdateProfile_Clicked(object sender, EventArgs e)
        {
            bool isProcess = true;

            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                var btn = (Button)sender; btn.IsEnabled = false;
                // A blank email stops processing, turns the underline red and shows an alert; the
                // regex check below then does not run.
                if (Data_Email.IsNullOrEmptyOrWhiteSpace())
                {
                    isProcess = false;
                    LineColor_Email = ColorLineEntry.Red;
                    await DisplayAlert(null, UserProfileResources.EditProfile_email_error_null, StringResources.button_ok);
                }
                // The pattern comes from RegularExpresstionResources.Email_Format and is matched
                // anywhere in the string. A mismatch shows the same alert text as a blank email.
                if (isProcess && !(new Regex(RegularExpresstionResources.Email_Format).IsMatch(Data_Email)))
                {
                    isProcess = false;
                    LineColor_Email = ColorLineEntry.Red;
                    await DisplayAlert(null, UserProfileResources.EditProfile_email_error_null, StringResources.button_ok);
                }

                if (isProcess)
                {
                    var fileService = DependencyService.Get<IFileService>();
                    // Flag to action: 0 gives None, 1 gives Edit and 2 gives Delete.
                    var actionType = ActionType.None;
                    if (_flagImageProfile == 1) actionType = ActionType.Edit;
                    if (_flagImageProfile == 2) actionType = ActionType.Delete;
                    byte[] dataRequest = null;
                    // Bytes are sent only when the flag is nonzero and a cropped attachment
                    // exists. Restoring the default without any earlier crop sends Delete with
                    // null data.
                    if (_flagImageProfile != 0 && attachProfile != null)
                    {
                        if (attachProfile.Data != null)
                        {
                            dataRequest = attachProfile.Data;
                        }
                        else
                        {
                            dataRequest = fileService.ReadFile(attachProfile.DataFile);
                        }
                    }

                    ResultEntity content = await PrinoMex.Current.Connection.UpdateProfileAccount(null, Data_Email, Data_Address, actionType, dataRequest);

                    // Errors flagged IsUnsuccessPage (a null flag counts as false) skip this
                    // dialog and fall through to the result page with failure text.
                    if (content.IsError() && !content.IsUnsuccessPage.GetValueOrDefault(false))
                    {
                        // For these two error codes the email underline also turns red before the
                        // error dialog shows.
                        if (content.ErrorCode == "M0025" || content.ErrorCode == "K0025")
                        {
                            LineColor_Email = ColorLineEntry.Red;
                        }
                        await Services.ErrorUtils.ShowErrorDialog(this, content);
                    }
                    else
                    {
                        // Runs in this branch for success and for IsUnsuccessPage errors alike.
                        // Any cover change first deletes the stored file at
                        // CoverImageUtils.UserCoverImage, and only flag 1 writes a replacement.
                        // Flag 2 leaves no file.
                        if (_flagImageCover != 0)
                        {
                            var path = CoverImageUtils.UserCoverImage;
                            var isLogWrite = PrinoMex.Current.IsWriteLog;
                            if (fileService.HasFile(path))
                            {
                                fileService.DeleteFile(path);
                            }
                            if (_flagImageCover == 1 && attachCover != null)
                            {
                                if (attachCover.Data != null)
                                {
                                    fileService.WriteFile(path, attachCover.Data);
                                }
                                else
                                {
                                    // Both streams are disposed by the using blocks, so the target
                                    // file is closed before navigation continues.
                                    using (var source = fileService.OpenFileInput(attachCover.DataFile))
                                    using (var target = fileService.OpenFileOutput(path))
                                    {
                                        source.CopyTo(target);
                                    }
                                }
                            }
                        }

                        // The success text and image are the defaults; the error case below
                        // replaces them.
                        var displayTitle = UserProfileResources.EditProfile_label_reset_success_online_titile;
                        var displayDetail = UserProfileResources.EditProfile_label_reset_success_online_detail;
                        var displayImagePath = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigUser.png");

                        // IsError can only be true here when IsUnsuccessPage was set, because
                        // other errors took the dialog branch.
                        if (content.IsError())
                        {
                            displayTitle = UserProfileResources.EditProfile_label_reset_failed_online_titile;
                            displayDetail = content.ErrorMessage;
                            displayImagePath = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                        }
                        else if (_flagImageProfile != 0)
                        {
                            // On success with any profile image change, including Delete,
                            // ResultValue is stored as the profile's ProfileImageBase.
                            var profileAcc = PrinoMex.Current.CustomerProfile;
                            profileAcc.ProfileImageBase = content.ResultValue;
                            PrinoMex.Current.SetProfileAccount(profileAcc);
                        }

                        // Email and address are written into the cached profile after either
                        // outcome of the check above.
                        var profile = PrinoMex.Current.CustomerProfile;
                        profile.Email = Data_Email;
                        profile.Address = Data_Address;
                        PrinoMex.Current.SetProfileAccount(profile);

                        var resultProcess = new ResultAppFromPage(content, displayTitle, displayDetail, displayImagePath, "", "", new ResultPageCallback(), false)
                        { Saved = true };
                        PrinoMex.Current.LastImageProfileUrl = null;

                        // Receivers get an object[] in this order: [0] the result, [1] the profile
                        // attachment (may be null), [2] the cover flag as an int.
                        var messageValue = new object[] { content, attachProfile, _flagImageCover };
                        MessagingCenter.Send<object, object>(this, "edit-profile-completed", messageValue);

                        // The result page is pushed before this page is removed, so back from the
                        // result page skips the editor.
                        await Navigation.PushAsync(resultProcess);
                        Navigation.RemovePage(this);

                        // The subscriptions are dropped last; a caught exception before this point
                        // leaves them registered.
                        MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_selected");
                        MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_photo_library");
                        MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_captured");
                        MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_camera");
                        MessagingCenter.Unsubscribe<object, Attachment>(this, "crop_image_result");
                        MessagingCenter.Unsubscribe<object, int>(this, "crop_image_back");
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                var btn = (Button)sender; btn.IsEnabled = true;
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Offers take photo, choose from library or restore default. Cancel returns a value that
        /// matches none of the three, so nothing happens. modeSelectImage is set to 1 after the
        /// sheet closes, whatever was chosen.
        /// </summary>
        public async void ActionImageProfile_OnTapped(object sender, EventArgs e)
        {
            try
            {
                string[] actionImageProfile = { StringResources.Action_Image_Choice_take_photo, StringResources.Action_Image_Choice_choose_library, StringResources.Action_Image_Choice_restore_default_photo };
                string actionSelected = await DisplayActionSheet(StringResources.Action_Image_Title_change_profile_photo, StringResources.button_Cancel, null, actionImageProfile);
                this.modeSelectImage = 1;

                if (actionSelected == actionImageProfile[0])
                {
                    // Camera and storage are each checked and requested if needed, and both must
                    // end up Granted. The capture request then goes out with argument 1, and a
                    // reply under "profile_photo_captured" is handled by the subscription in
                    // AfterInitialForm.
                    Plugin.Permissions.Abstractions.PermissionStatus cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                    if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        var permissionsResult = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                        cameraStatus = permissionsResult[Plugin.Permissions.Abstractions.Permission.Camera];
                    }
                    var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                    if (storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        var permissionsResult = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                        storageStatus = permissionsResult[Plugin.Permissions.Abstractions.Permission.Storage];
                    }
                    if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted || storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                        return;
                    }

                    MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 1);
                }
                else if (actionSelected == actionImageProfile[1])
                {
                    // A nullable authorization: false means denied and shows an alert, null means
                    // not yet decided. Android sends the picker request at once.
                    var isAccessAllow = DeviceInfo.Current.IsPhotoLibraryAuthorizationStatus;
                    if (isAccessAllow != null && isAccessAllow == false)
                    {
                        await DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                        return;
                    }

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 1);
                        return;
                    }
                    bool isAuthorized = false;
                    bool isRequestPermission = false;

                    // Only iOS with a major version above 7 asks for authorization while the
                    // status is undecided. On other platforms an undecided status goes straight to
                    // the picker request.
                    if (isAccessAllow == null && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
                    {
                        isAuthorized = await PhotoService.RequestPhotoLibraryAuthorized();
                        isRequestPermission = true;
                    }

                    if (isRequestPermission && isAuthorized == false)
                    {
                        await DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                        return;
                    }

                    MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 1);
                }
                else if (actionSelected == actionImageProfile[2])
                {
                    // Restoring shows the embedded default and sets flag 2 for a Delete upload.
                    // attachProfile is kept, so bytes from an earlier crop would still go with the
                    // Delete.
                    this.ImageProfile = this._defaultImageProfile;
                    _flagImageProfile = 2;
                    IsEnable_Button_Next = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same three choices as the profile photo, but only Android goes through MessagingCenter
        /// (argument 0). Other platforms call IPhotoService directly and open the crop modal here.
        /// A cancelled capture or pick clears the cover flag and disables the button. For example,
        /// editing the address and then cancelling the camera leaves the button disabled.
        /// </summary>
        public async void ActionCoverPhoto_OnTapped(object sender, EventArgs e)
        {
            try
            {
                string[] actionImageProfile = { StringResources.Action_Image_Choice_take_photo, StringResources.Action_Image_Choice_choose_library, StringResources.Action_Image_Choice_restore_default_photo };
                string actionSelected = await DisplayActionSheet(StringResources.Action_Image_Title_change_cover_photo, StringResources.button_Cancel, null, actionImageProfile);
                this.modeSelectImage = 2;

                if (actionSelected == actionImageProfile[0])
                {

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // On Android both camera and storage must be Granted before the capture
                        // message is sent; otherwise the camera alert shows.
                        Plugin.Permissions.Abstractions.PermissionStatus cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                        if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            var permissionsResult = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                            cameraStatus = permissionsResult[Plugin.Permissions.Abstractions.Permission.Camera];
                        }
                        var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                        if (storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            var permissionsResult = await CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                            storageStatus = permissionsResult[Plugin.Permissions.Abstractions.Permission.Storage];
                        }
                        if (cameraStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted && storageStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                        {
                            MessagingCenter.Send<object, int>(this, "profile_photo_cature_image", 0);
                        }
                        else
                        {
                            await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                        }
                        return;
                    }

                    // Same nullable-status handling as the profile library path, applied to the
                    // camera.
                    var isAccessAllow = DeviceInfo.Current.IsCameraAuthorizationStatus;
                    if (isAccessAllow != null && isAccessAllow == false)
                    {
                        await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                        return;
                    }

                    bool isAuthorized = false;
                    bool isRequestPermission = false;

                    if (isAccessAllow == null && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
                    {
                        isAuthorized = await DependencyService.Get<IPhotoService>().RequestCameraAuthorized();
                        isRequestPermission = true;
                    }

                    if (isRequestPermission && isAuthorized == false)
                    {
                        await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                        return;
                    }

                    // TakePhoto is awaited here, and the crop modal opens with modeSelectImage
                    // still 2.
                    var attachment = await DependencyService.Get<IPhotoService>().TakePhoto();

                    if (!attachment.IsCancel)
                    {
                        if (attachment.IsPermission)
                        {
                            await Navigation.PushModalAsync(new CropImage(attachment, modeSelectImage));
                        }
                        else
                        {
                            await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                        }
                    }
                    else
                    {
                        _flagImageCover = 0;
                        IsEnable_Button_Next = false;
                    }


                }
                else if (actionSelected == actionImageProfile[1])
                {

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        // Android checks only the stored library status and does not request it;
                        // denial alerts, otherwise the picker request goes out.
                        var isAccessAllow = DeviceInfo.Current.IsPhotoLibraryAuthorizationStatus;
                        if (isAccessAllow != null && isAccessAllow == false)
                        {
                            await DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                        }
                        else
                        {
                            MessagingCenter.Send<object, int>(this, "profile_photo_select_file", 0);
                        }
                        return;
                    }

                    {
                        // Other platforms follow the profile library logic, then pick the photo
                        // themselves and open the crop modal for the cover.
                        var isAccessAllow = DeviceInfo.Current.IsPhotoLibraryAuthorizationStatus;
                        if (isAccessAllow != null && isAccessAllow == false)
                        {
                            await DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                        }
                        else
                        {
                            bool isAuthorized = false;
                            bool isRequestPermission = false;

                            if (isAccessAllow == null && DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS && DeviceInfo.Current.MajorVersion > 7)
                            {
                                isAuthorized = await PhotoService.RequestPhotoLibraryAuthorized();
                                isRequestPermission = true;
                            }

                            if (isRequestPermission && isAuthorized == false)
                            {
                                await DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                            }
                            else
                            {
                                var content = await DependencyService.Get<IPhotoService>().PickPhoto();
                                if (!content.IsCancel)
                                {
                                    if (content.IsPermission)
                                    {
                                        await Navigation.PushModalAsync(new CropImage(content, modeSelectImage));
                                    }
                                    else
                                    {
                                        await DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);

                                    }
                                }
                                else
                                {
                                    _flagImageCover = 0;
                                    IsEnable_Button_Next = false;
                                }
                            }
                        }
                    }
                }
                else if (actionSelected == actionImageProfile[2])
                {
                    // Shows the cover that OnAppearing loaded as the default and sets flag 2. The
                    // stored cover file is deleted only after a successful update.
                    this.CoverPhotoImage = this._defaultImageCover;
                    _flagImageCover = 2;
                    IsEnable_Button_Next = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void Editor_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Focus turns the address underline yellow; Editor_Unfocused turns it back to
                // gray.
                LineColor_Address = _lineYellow;
            }
            catch (Exception ex)
            {
            }
        }

        private void Editor_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                LineColor_Address = _lineGray;
            }
            catch (Exception ex)
            {
            }
        }
    }
}
