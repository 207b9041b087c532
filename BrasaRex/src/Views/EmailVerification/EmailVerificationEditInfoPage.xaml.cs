using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
#if __IOS__
using UIKit;
using CoreImage;
using CoreGraphics;
using Foundation;
#endif
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Views;
using BrasaRex.Views.Common;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Resources;
using System.IO;

namespace BrasaRex.Views.EmailVerification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailVerificationEditInfoPage : ContentPage
    {

        private Rectangle _coverImageLayout = new Rectangle(0, 0, 1, 232);
        private Rectangle _profileImageLayout = new Rectangle(0, 0, 1, 279.5);
        private ImageSource _imageProfile;
        private ImageSource _imageCoverProfile;
        private ImageSource _coverPhotoImage;
        int modeSelectImage = 1;
        Attachment attachProfile;
        Attachment attachCover;
        private ImageSource _defaultImageCover = CoverImageUtils.GetDefaultCoverImage();
        private ImageSource _defaultImageProfile = ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_Profile_default_Small.png");
        bool _initialForm = false;
        int? StateKPage = default(int?);
        private string _verEmail;
        private string _dataName;
        private string _dataEmail;
        private string _dataAddress;
        private string _firstName;
        private string _lasttName;
        private string _colorText;
        private bool _isFullWaitingSignRunning = false;
        private CustInfoBusEntity custInfo;
        bool isChoose = false, isSetupbtn = false, checkPage = false;
        private bool _isInitialFom = false;
        private int _flagImageProfile = 0;
        private int _flagImageCover = 0;
        private bool _isEnable_Button_Next = false;

        public EmailVerificationEditInfoPage(bool setup, bool page)
        {
            try
            {
                BeforeInitialForm();
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
                isSetupbtn = setup;
                CheckPage = page;
                AfterInitialForm();
            }
            catch (Exception ex)
            {
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private bool IsChoose
        {
            get { return isChoose; }
            set
            {
                this.isChoose = value;
            }
        }
        private bool CheckPage
        {
            get { return checkPage; }
            set
            {
                this.checkPage = value;
            }
        }

        public bool IsEnable_Button_Next
        {
            get { return _isEnable_Button_Next; }
            set
            {
                _isEnable_Button_Next = value;
                OnPropertyChanged("IsEnable_Button_Next");
            }
        }
        public string ColorText
        {
            get { return _colorText; }
            set
            {
                _colorText = value;
                OnPropertyChanged("ColorText");
            }
        }
        public Rectangle CoverImageLayout
        {
            get { return _coverImageLayout; }
            set
            {
                _coverImageLayout = value;
                OnPropertyChanged("CoverImageLayout");
            }
        }

        public Rectangle ProfileImageLayout
        {
            get { return _profileImageLayout; }
            set
            {
                _profileImageLayout = value;
                OnPropertyChanged("ProfileImageLayout");
            }
        }

        public ImageSource ImageProfile
        {
            get { return _imageProfile; }
            set
            {
                _imageProfile = value;
                OnPropertyChanged("ImageProfile");
            }
        }

        public ImageSource CoverPhotoImage
        {
            get { return _coverPhotoImage; }
            set
            {
                _coverPhotoImage = value;
                OnPropertyChanged("CoverPhotoImage");
            }
        }

        public string Ver_Email
        {
            get { return _verEmail; }
            set
            {
                _verEmail = value;
                OnPropertyChanged("Ver_Email");
            }
        }

        public string Full_Name
        {
            get { return _dataName; }
            set
            {
                _dataName = value;
                OnPropertyChanged("Full_Name");
            }
        }
        public string Data_Email
        {
            get { return _dataEmail; }
            set
            {
                _dataEmail = value;
                OnPropertyChanged("Data_Email");
            }
        }

        public string Data_Address
        {
            get { return _dataAddress; }
            set
            {
                _dataAddress = value;
                OnPropertyChanged("Data_Address");
            }
        }

        public bool IsFullWaitingSignRunning
        {
            get { return _isFullWaitingSignRunning; }
            set
            {
                _isFullWaitingSignRunning = value;
                OnPropertyChanged("IsFullWaitingSignRunning");
            }
        }

        void AfterInitialForm()
        {
            try
            {
                DataFullName.txtBoxData.AutomationId = "lbl_nameEditInfo_VerEmail";
                DataFullName.lblData.AutomationId = "lbl_nameEditInfo_VerEmail";
                DataEmail.txtBoxData.AutomationId = "lbl_emailEditInfo_VerEmail";
                DataEmail.lblData.AutomationId = "lbl_emailEditInfo_VerEmail";
                AddressFlow1.IsVisible = true;
                AddressFlow2.IsVisible = false;
                CoverPhotoImage = CoverImageUtils.GetCoverImage(false);
                ImageProfile = PrinoMex.Current.CustomerImageProfile;
                if (isSetupbtn == true)
                {
                    Save.IsVisible = false;
                    Save.IsEnabled = false;

                    Done.IsVisible = true;
                    Done.IsEnabled = true;

                    BackSave.IsVisible = false;
                    BackDone.IsVisible = true;
                }
                else
                {
                    Save.IsVisible = true;
                    Save.IsEnabled = false;

                    Done.IsVisible = false;
                    Done.IsEnabled = false;

                    BackSave.IsVisible = true;
                    BackDone.IsVisible = false;
                }




                MessagingCenter.Subscribe<object, object>(this, "edit-profile-completed", (page, data) =>
                {
                    _isInitialFom = false;
                    MainLoadForms();
                });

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

                MessagingCenter.Subscribe<object, bool>(this, "response_autherize_photo_library", async (sender, attachment) =>
                {
                    if (attachment)
                    {
                        await Task.Delay(500);
                        MessagingCenter.Send((object)this, "profile_photo_select_file", 0);
                    }
                    else
                    {
                        await DisplayAlert("Select Image", "Photo Library not allow", StringResources.button_ok);
                    }
                });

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

                MessagingCenter.Subscribe<object, bool>(this, "response_autherize_camera", async (sender, attachment) =>
                {
                    if (attachment)
                    {
                        await Task.Delay(500);
                        MessagingCenter.Send((object)this, "profile_photo_cature_image", 0);
                    }
                    else
                    {
                        await DisplayAlert("Capture Image", "Camera not allow", StringResources.button_ok);
                    }
                });

                MessagingCenter.Subscribe<object, Attachment>(this, "crop_image_result", (sender, attachment) =>
                {
                    SubscribeCorpImageResult(sender, attachment);
                });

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

        private void SubscribeCorpImageResult(object sender, Attachment attachment)
        {
            modeSelectImage = attachment.FlowImage;
            if (modeSelectImage == 1)
            {
                _flagImageProfile = 1;
                attachProfile = (Attachment)attachment;
                if (attachment.Data != null)
                {

                    ImageProfile = ImageSource.FromStream(() => { return new MemoryStream(attachment.Data); });
                }
                else
                {
                    ImageProfile = ImageSource.FromStream(() => { return DependencyService.Get<IFileService>().OpenFileInput(attachment.DataFile); });
                }
            }
            else
            {
                _flagImageCover = 1;
                attachCover = (Attachment)attachment;
                if (attachment.Data != null)
                {
                    CoverPhotoImage = ImageSource.FromStream(() => { return new MemoryStream(attachment.Data); });
                }
                else
                {
                    CoverPhotoImage = ImageSource.FromStream(() => { return DependencyService.Get<IFileService>().OpenFileInput(attachment.DataFile); });
                }

            }
            IsEnable_Button_Next = true;
            isChoose = true;
            if (IsEnable_Button_Next && isChoose)
            {
                Save.IsVisible = true;
                Save.IsEnabled = true;
                Done.IsVisible = false;
                Done.IsEnabled = false;
            }
        }



        void BeforeInitialForm()
        {
            try
            {
                _ = DeviceInfo.Current;
                Rectangle coverImageLayout = new Rectangle(0, 0, 1, 232);
                Rectangle profileImageLayout = new Rectangle(0, 0, 1, 279.5);

                IsFullWaitingSignRunning = true;

                CoverImageLayout = coverImageLayout;
                ProfileImageLayout = profileImageLayout;
            }
            catch (Exception ex)
            {

            }


        }
        public async void CloseButton_Clicked(object sender, EventArgs e)
        {
            if (CheckPage == true)
            {
                await Navigation.PopAsync();
            }
            else
            {
                NavigationUtils.GoToSettingPage();
            }

        }
        
        /// <summary>
        /// Method-ClickEvent สำหรับยืนยันการแก้ไขข้อมูลผ่าน Online
        /// </summary>
        public async void UpdateProfile_Clicked(object sender, EventArgs e)
        {
            bool isProcess = true;
            try
            {
                ((Button)sender).IsEnabled = false;

                if (Data_Email.IsNullOrEmptyOrWhiteSpace())
                {
                    isProcess = false;
                    await this.DisplayAlert(null, UserProfileResources.EditProfile_email_error_null, StringResources.button_ok);
                }
                else
                {
                    Regex EmailRegex = new Regex(RegularExpresstionResources.Email_Format);
                    bool isEmail = EmailRegex.IsMatch(Data_Email);
                    if (isEmail == false)
                    {
                        isProcess = false;
                        await this.DisplayAlert(null, UserProfileResources.EditProfile_email_error_null, StringResources.button_ok);
                    }
                }

                if (isProcess)
                {
                    IsFullWaitingSignRunning = true;

                    IFileService fileService = DependencyService.Get<IFileService>();

                    // edit profile image
                    ActionType actionImage = ActionType.None;
                    if (_flagImageProfile == 1)
                    {
                        actionImage = ActionType.Edit;
                    }
                    if (_flagImageProfile == 2)
                    {
                        actionImage = ActionType.Delete;
                    }
                    byte[] Eimage = null;
                    if (_flagImageProfile != 0)
                    {
                        if (attachProfile != null)
                        {
                            if (attachProfile.Data != null)
                            {
                                Eimage = attachProfile.Data;
                            }
                            else
                            {
                                Eimage = fileService.ReadFile(attachProfile.DataFile);
                            }
                        }


                    }
                    ResultEntity resultEditPro = await PrinoMex.Current.Connection.UpdateProfileAccountEmailVer(null, Data_Email, Data_Address, actionImage, Eimage);
                    if (resultEditPro.IsError() && (resultEditPro.IsUnsuccessPage != true))
                    {
                        await ErrorUtils.ShowErrorDialog(this, resultEditPro);
                    }
                    else
                    {
                        if (_flagImageCover != 0)
                        {
                            string coverImageFile = CoverImageUtils.UserCoverImage;
                            bool keepLog = PrinoMex.Current.IsWriteLog;

                            if (fileService.HasFile(coverImageFile))
                            {
                                fileService.DeleteFile(coverImageFile);
                            }
                            if (_flagImageCover == 1)
                            {
                                if (attachCover != null)
                                {
                                    if (attachCover.Data != null)
                                    {
                                        fileService.WriteFile(coverImageFile, attachCover.Data);
                                    }
                                    else
                                    {
                                        using (Stream inStream = fileService.OpenFileInput(attachCover.DataFile))
                                        {
                                            using (Stream outStream = fileService.OpenFileOutput(coverImageFile))
                                            {
                                                inStream.CopyTo(outStream);
                                            }
                                        }
                                    }
                                }

                            }

                        }

                        // one update profile
                        string textTitle = UserProfileResources.EditProfile_label_reset_success_online_titile;
                        string textNotify = UserProfileResources.EditProfile_label_reset_success_online_detail;
                        ImageSource img = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigUser.png");
                        if (resultEditPro.IsError())
                        {
                            textTitle = UserProfileResources.EditProfile_label_reset_failed_online_titile;
                            textNotify = resultEditPro.ErrorMessage;
                            img = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                        }
                        else
                        {
                            if (_flagImageProfile != 0)
                            {
                                CustInfoBusEntity newAccountPro = PrinoMex.Current.CustomerProfile;
                                newAccountPro.ProfileImageBase = resultEditPro.ResultValue;
                                PrinoMex.Current.SetProfileAccount(newAccountPro);
                            }

                        }
                        CustInfoBusEntity oldAccount = PrinoMex.Current.CustomerProfile;
                        oldAccount.Email = Data_Email;
                        oldAccount.Address = Data_Address;
                        PrinoMex.Current.SetProfileAccount(oldAccount);

                        var passingPage = new EmailVerificationSuccessPage(resultEditPro, textTitle, textNotify, false);
                        PrinoMex.Current.LastImageProfileUrl = null;
                        object[] package = { resultEditPro, attachProfile, _flagImageCover };
                        MessagingCenter.Send((object)this, "edit-profile-completed", (object)package);

                        await Navigation.PushAsync(passingPage);


                        Navigation.RemovePage(this);


                        MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_selected");
                        MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_photo_library");
                        MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_captured");
                        MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_camera");
                        MessagingCenter.Unsubscribe<object, Attachment>(this, "crop_image_result");
                        MessagingCenter.Unsubscribe<object, int>(this, "crop_image_back");


                    }


                    IsFullWaitingSignRunning = false;
                }

            }
            catch (Exception ex)
            {
                IsFullWaitingSignRunning = false;
            }
            finally
            {
                ((Button)sender).IsEnabled = true;
            }
        }

        Task<Page> LogOutAndClose()
        {
            return Navigation.PopAsync();
        }

        private async void MainLoadForms()
        {
            if (!_isInitialFom)
            {
                if (PrinoMex.Current.Mode == "sim")
                {
                    Data_Email = "customer@mail.example";
                    Data_Address = "99 Sample Road, Sample District, Bangkok 10000";
                    custInfo = new CustInfoBusEntity();
                    custInfo.Email = "customer@mail.example";
                    custInfo.Address = "99 Sample Road, Sample District, Bangkok 10000";
                    ImageProfile = ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_Profile_default_Small.png");
                    CoverPhotoImage = CoverImageUtils.GetDefaultCoverImage();
                }
                else
                {
                    custInfo = await PrinoMex.Current.Connection.GetProfile();

                    Ver_Email = UserProfileResources.Ver_No_Email;
                    VerEmail.IsVisible = false;
                    NotVerEmail.IsVisible = true;

                    if (custInfo != null)
                    {
                        if (PrinoMex.Current.Language == "th")
                        {
                            _firstName = custInfo.FirstNameTH;
                            _lasttName = custInfo.LastNameTH;
                        }
                        else
                        {
                            _firstName = custInfo.FirstNameEN;
                            _lasttName = custInfo.LastNameEN;
                        }
                        if (custInfo.VerEmail == true)
                        {
                            Ver_Email = UserProfileResources.Ver_Email;
                            VerEmail.IsVisible = true;
                            NotVerEmail.IsVisible = false;

                            IsEnable_Button_Next = true;

                        }
                    }



                    if (_firstName.IsNullOrEmptyOrWhiteSpace() == true)
                    {
                        if (PrinoMex.Current.Language == "th")
                        {
                            _firstName = PrinoMex.Current.CustomerFirstNameTH;
                            _lasttName = PrinoMex.Current.CustomerLastNameTH;
                        }
                        else
                        {
                            _firstName = PrinoMex.Current.CustomerFirstNameEN;
                            _lasttName = PrinoMex.Current.CustomerLastNameEN;
                        }
                    }

                    Full_Name = _firstName + " " + _lasttName;
                    DataFullName.SetLabelStyle("Style-Label-MainBody");
                    DataFullName.txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                    DataFullName.lblData.TextColor = (Color)Application.Current.Resources["MaroonColor"];

                    Data_Email = custInfo?.Email;
                    DataEmail.SetLabelStyle("Style-Label-MainBody");
                    DataEmail.txtBoxData.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                    DataEmail.lblData.TextColor = (Color)Application.Current.Resources["MaroonColor"];

                    Data_Address = custInfo?.Address;
                    AddressFlow1.IsVisible = false;
                    AddressFlow2.IsVisible = true;

                    CoverPhotoImage = CoverImageUtils.GetCoverImage(false);
                    ImageProfile = ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_Profile_default_Small.png");
                    ImageProfile = PrinoMex.Current.CustomerImageProfile; try
                    {
                        if ((custInfo.ProfileImage.IsNullOrEmptyOrWhiteSpace() == false) && (custInfo.ProfileImageBase.IsNullOrEmptyOrWhiteSpace() == true))
                        {
                            ImageProfile = new UriImageSource { Uri = new Uri(custInfo.ProfileImage), CachingEnabled = true };
                        }

                    }
                    catch (Exception ex)
                    {

                    }
                    if (custInfo != null && custInfo.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, custInfo);
                    }

                }
                IsFullWaitingSignRunning = false;
                _isInitialFom = true;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_initialForm)
            {
                IsEnable_Button_Next = false;
                _defaultImageCover = CoverImageUtils.GetCoverImage(true);
                CoverPhotoImage = CoverImageUtils.GetCoverImage(false);
                ImageProfile = PrinoMex.Current.CustomerImageProfile;
                if (StateKPage.HasValue && StateKPage.Value == 1)
                {
                    ActionImageProfile_OnTapped(this, new EventArgs());
                }
                _initialForm = true;
            }

            MainLoadForms();
        }

        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_selected");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_photo_library");
            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_captured");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_camera");
            MessagingCenter.Unsubscribe<object, Attachment>(this, "crop_image_result");
            MessagingCenter.Unsubscribe<object, int>(this, "crop_image_back");
            if (CheckPage == true)
            {
                await LogOutAndClose();
            }
            else
            {
                NavigationUtils.GoToSettingPage();
            }
        }
        protected override bool OnBackButtonPressed()
        {
            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_selected");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_photo_library");
            MessagingCenter.Unsubscribe<object, Attachment>(this, "profile_photo_captured");
            MessagingCenter.Unsubscribe<object, bool>(this, "response_autherize_camera");
            MessagingCenter.Unsubscribe<object, Attachment>(this, "crop_image_result");
            MessagingCenter.Unsubscribe<object, int>(this, "crop_image_back");
            NavigationUtils.GoToSettingPage();
            return true;
        }
    }
}
