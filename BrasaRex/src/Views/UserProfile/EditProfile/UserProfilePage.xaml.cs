/*
 * Shows the signed-in customer's profile: name labels, profile and cover images, email and
 * address, all bound to the page itself. Construction first sets the cover bounds and the waiting
 * flag, then builds the XAML, then fills the names and images from PrinoMex.Current. On each
 * appearance MainLoadForms runs, but it only loads data while _isInitialFom is false. It fills
 * sample values in "sim" mode and otherwise fetches the account from the connection, then clears
 * the waiting flag. An "edit-profile-completed" message resets _isInitialFom and reloads, and the
 * edit handlers push EditProfilePage with the loaded custInfo.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.EditProfile {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentPage {
        /// <summary>
        /// BeforeInitialForm replaces this with a height of 188 on iOS or 168 elsewhere.
        /// </summary>
        Rectangle _coverImageLayout = new Rectangle(0, 0, 1, 168);
        public Rectangle CoverImageLayout {
            get { return _coverImageLayout; }
            set {
                _coverImageLayout = value;
                // The name passed must match the property name exactly, since the page is its own
                // BindingContext and bindings look the property up by this string.
                OnPropertyChanged("CoverImageLayout");
            }
        }
        ImageSource _imageProfile;
        public ImageSource ImageProfile {
            get { return _imageProfile; }
            set {
                _imageProfile = value;
                OnPropertyChanged("ImageProfile");
            }
        }

        ImageSource _imageCoverProfile;
        public ImageSource ImageCoverProfile {
            get { return _imageCoverProfile; }
            set {
                _imageCoverProfile = value;
                OnPropertyChanged("ImageCoverProfile");
            }
        }

        String _dataEmail;
        public String Data_Email {
            get { return _dataEmail; }
            set {
                _dataEmail = value;
                OnPropertyChanged("Data_Email");
            }
        }

        String _dataAddress;
        public String Data_Address {
            get { return _dataAddress; }
            set {
                _dataAddress = value;
                OnPropertyChanged("Data_Address");
            }
        }

        /// <summary>
        /// True from BeforeInitialForm until MainLoadForms finishes, and set true again when an
        /// edit completes.
        /// </summary>
        bool _isFullWaitingSignRunning;
        public bool IsFullWaitingSignRunning {
            get {
                return _isFullWaitingSignRunning;
            }
            set {
                _isFullWaitingSignRunning = value;
                OnPropertyChanged("IsFullWaitingSignRunning");
            }
        }

        /// <summary>
        /// Filled by MainLoadForms and handed to EditProfilePage; it stays null until the first
        /// load assigns it.
        /// </summary>
        CustInfoBusEntity custInfo;
        public UserProfilePage() {
            try {
                // Backing values are set before the XAML exists; bindings read them once
                // BindingContext is assigned below.
                BeforeInitialForm();
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
                AfterInitialForm();
            } catch (Exception Err) {
                // Any setup exception is shown in a dialog rather than leaving the constructor.
                ErrorUtils.ShowErrorDialog(this, Err);
            }

        }

        private void AfterInitialForm() {
            try {
                DeviceInfo deviceInfo = DeviceInfo.Current;

                string first_name_mobile = PrinoMex.Current.CustomerFirstName;
                string last_name_mobile = PrinoMex.Current.CustomerLastName;

                // The "th" language picks the Thai names; any other language picks the English
                // ones, so the two assignments above are always overwritten.
                if (PrinoMex.Current.Language == "th") {
                    first_name_mobile = PrinoMex.Current.CustomerFirstNameTH;
                    last_name_mobile = PrinoMex.Current.CustomerLastNameTH;
                } else {
                    first_name_mobile = PrinoMex.Current.CustomerFirstNameEN;
                    last_name_mobile = PrinoMex.Current.CustomerLastNameEN;
                }

                // If the chosen first name is blank, the other language is used. For example, with
                // "en" and an empty English first name, the Thai names are used. With a language
                // other than "th" or "en", the else branch picks the English names again, so no
                // fallback happens.
                if (first_name_mobile.IsNullOrEmptyOrWhiteSpace()) {
                    if (PrinoMex.Current.Language == "en") {
                        first_name_mobile = PrinoMex.Current.CustomerFirstNameTH;
                        last_name_mobile = PrinoMex.Current.CustomerLastNameTH;
                    } else {
                        first_name_mobile = PrinoMex.Current.CustomerFirstNameEN;
                        last_name_mobile = PrinoMex.Current.CustomerLastNameEN;
                    }
                }// end if
                FirstName.Text = first_name_mobile;
                LastName.Text = last_name_mobile;
                // This tests CustomerFirstName, not the chosen name; when it is blank, the
                // last-name label is hidden and the first name wraps instead.
                if (PrinoMex.Current.CustomerFirstName.IsNullOrEmptyOrWhiteSpace()) {
                    LastName.IsVisible = false;
                    FirstName.LineBreakMode = LineBreakMode.WordWrap;
                }

                // The negative top margin pulls the last name up under the first name; on a
                // 320-wide screen both fonts also drop to 16.
                LastName.Margin = new Thickness(0, -12, 0, 0);
                if (deviceInfo.ScreenWidth == 320) {
                    FirstName.FontSize = 16;
                    LastName.FontSize = 16;
                    LastName.Margin = new Thickness(0, -12, 0, 0);
                }

                ImageCoverProfile = CoverImageUtils.GetCoverImage(false);
                ImageProfile = PrinoMex.Current.CustomerImageProfile;

                // Clearing _isInitialFom is required here, otherwise MainLoadForms returns without
                // reloading after an edit.
                MessagingCenter.Subscribe<object, object>(this, "edit-profile-completed", (page, data) => {
                    IsFullWaitingSignRunning = true;
                    _isInitialFom = false;
                    MainLoadForms();
                });

            } catch (Exception Err) {
                // ignored
            }
        }

        private void BeforeInitialForm() {
            try {
                DeviceInfo deviceInfo = DeviceInfo.Current;

                Rectangle coverLayoutArea = new Rectangle(0, 0, 1, 168);
                if (Device.RuntimePlatform == Device.iOS) {
                    coverLayoutArea = new Rectangle(0, 0, 1, 188);
                } else {
                    coverLayoutArea = new Rectangle(0, 0, 1, 168);
                }
                CoverImageLayout = coverLayoutArea;

                IsFullWaitingSignRunning = true;
            } catch (Exception Err) {
                // ignored
            }
        }

        /// <summary>
        /// Returns the pop task so the back handler can await the navigation.
        /// </summary>
        Task<Page> LogOutAndClose() {
            return this.Navigation.PopAsync();
        }

        /// <summary>
        /// Being async void, any exception thrown after the first await does not reach the try
        /// block in OnAppearing.
        /// </summary>
        async void MainLoadForms() {
            if (!_isInitialFom) {
                // In "sim" mode, sample email, address and default images are used with no network
                // call.
                if (PrinoMex.Current.Mode == "sim") {
                    Data_Email = "demo.user@mail.example";
                    Data_Address = "99 Sample Road, Sample District, Sample City 00000";

                    custInfo = new CustInfoBusEntity();
                    custInfo.Email = "demo.user@mail.example";
                    custInfo.Address = "99 Sample Road, Sample District, Sample City 00000";
                    ImageProfile = ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_Profile_default_Small.png");
                    ImageCoverProfile = CoverImageUtils.GetDefaultCoverImage();
                } else {
                    // Data
                    custInfo = await PrinoMex.Current.Connection.GetProfileAccount();
                    Data_Email = custInfo.Email;
                    Data_Address = custInfo.Address;

                    ImageCoverProfile = CoverImageUtils.GetCoverImage(false);

                    // Profile Image
                    ImageProfile = ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_Profile_default_Small.png");
                    ImageProfile = PrinoMex.Current.CustomerImageProfile;
                    // A ProfileImage that is not a valid absolute URI makes the Uri constructor
                    // throw; the exception is swallowed, so the cached image remains.
                    try {
                        if (!custInfo.ProfileImage.IsNullOrEmptyOrWhiteSpace()) {
                            if (custInfo.ProfileImageBase.IsNullOrEmptyOrWhiteSpace()) {
                                ImageProfile = new UriImageSource {
                                    Uri = new Uri(custInfo.ProfileImage),
                                    CachingEnabled = true
                                };
                            }
                        }
                    } catch (Exception Err) {
                        // ignored
                    }

                    // The error dialog comes after the fields are applied, and the waiting flag is
                    // cleared after the dialog is awaited.
                    if (custInfo.IsError()) {
                        await ErrorUtils.ShowErrorDialog(this, custInfo);
                    }
                }
                // Hide Waiting Full Screen

                IsFullWaitingSignRunning = false;
                // Set only at the end, so later appearances skip reloading until the edit message
                // clears it.
                _isInitialFom = true;

            }// end if

        }

        /// <summary>
        /// Runs on every appearance, including the return from EditProfilePage, but loads only
        /// while _isInitialFom is false.
        /// </summary>
        protected override void OnAppearing() {
            try {
                MainLoadForms();
            } catch (Exception ex) {
            }
            base.OnAppearing();
        }

        public async void BackButton_Clicked(object sender, EventArgs e) {
            await LogOutAndClose();
        }
        public async void EditProfile_Clicked(object sender, EventArgs e) {
            try {
                // The flag stops a double tap from pushing two edit pages; it resets once the push
                // completes or throws.
                if (!isClickEdit) {
                    isClickEdit = true;
                    Task editPage = this.Navigation.PushAsync(new EditProfilePage(custInfo));
                    await editPage;
                    isClickEdit = false;
                }
            } catch (Exception ex) {
                isClickEdit = false;
            }
        }

        private async void EditProfile2_Clicked(object sender, EventArgs e) {
            try {
                if (!isClickEdit) {
                    isClickEdit = true;
                    // Same as EditProfile_Clicked, but also passes 1 to EditProfilePage.
                    Task editPage = this.Navigation.PushAsync(new EditProfilePage(custInfo, 1));
                    await editPage;
                    isClickEdit = false;
                }// end if
            } catch (Exception ex) {
                isClickEdit = false;
            }// end try catch
        }// end method

        private bool isClickEdit;
        bool _isInitialFom = false;
    }

}
