/*
 * Shows the result screen at the end of an unlock flow and reports back when the user taps Done.
 * The constructor first picks an icon, title and message from the flow kind, the app-form flag and
 * whether the customer entity reports an error. It then builds the XAML and binds the page to
 * itself, so the markup reads these properties. Done_Clicked sends a MessagingCenter message named
 * after the flow and closes the top modal page. A flag stops repeated taps from doing this more
 * than once.
 */
using BrasaRex.Controllers;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.UserProfile.ChangePIN;
using BrasaRex.Views.UserProfile.ResetPassword;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.UnlockOTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedPage : ContentPage
    {
        /// <summary>
        /// Set only in BeforeInitialForms and stays null when the flow is neither UnlockOTP nor
        /// UnlockPIN; these properties raise no change notification, so values must be in place
        /// before BindingContext is assigned.
        /// </summary>
        public ImageSource Image_Icon_Process { get; set; }
        // Icon = 40x40
        public ImageSource Image_Icon_Save { get => ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_capture.png"); }

        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }

        public string Data_Username { get; set; }
        public string Data_ReferenceNo { get; set; }
        public bool IsFlowAppform { get; set; } = false;

        private CustInfoEntity CurrentUser;
        private ModuleFlow _currentFlow;

        private ImageSource Icon_Success { get => ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigPhone.png"); }
        private ImageSource Icon_Failed { get => ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigPhone.png"); }

        /// <summary>
        /// Chooses the display texts in three steps: flow kind, then app-form or online, then the
        /// entity's error state. For example, UnlockPIN with isAppform false and no error gives the
        /// online success title and detail. Any other ModuleFlow value leaves the icon, title and
        /// message unset.
        /// </summary>
        private void BeforeInitialForms(Views.Common.ModuleFlow module, CustInfoEntity custInfo, bool isAppform)
        {
            CurrentUser = custInfo;

            // custInfo is dereferenced right away, so a null entity makes the constructor throw.
            Data_Username = custInfo.CustId;
            Data_ReferenceNo = custInfo.RefNo;

            IsFlowAppform = isAppform;

            _currentFlow = module;

            #region Setup Lang For UnlockOTP

            if (module == ModuleFlow.UnlockOTP)
            {
                if (isAppform)
                {
                    if (!custInfo.IsError())
                    {
                        Image_Icon_Process = Icon_Success;
                        ResultTitle = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_success_app_titile;
                        ResultMessage = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_success_app_detail;
                    }
                    else
                    {
                        Image_Icon_Process = Icon_Failed;
                        ResultTitle = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_failed_app_titile;
                        // On failure the message is the entity's own ErrorMessage rather than a
                        // resource string.
                        ResultMessage = custInfo.ErrorMessage;
                    }
                }
                else
                {
                    if (!custInfo.IsError())
                    {
                        Image_Icon_Process = Icon_Success;
                        ResultTitle = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_success_online_titile;
                        ResultMessage = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_success_online_detail;
                    }
                    else
                    {
                        Image_Icon_Process = Icon_Failed;
                        ResultTitle = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_failed_online_titile;
                        ResultMessage = custInfo.ErrorMessage;
                    }
                }
            }

            #endregion

            #region Setup Lang For UnlockPIN

            if (module == ModuleFlow.UnlockPIN)
            {
                if (isAppform)
                {
                    if (!custInfo.IsError())
                    {
                        Image_Icon_Process = Icon_Success;
                        ResultTitle = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_success_app_titile;
                        ResultMessage = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_success_app_detail;
                    }
                    else
                    {
                        Image_Icon_Process = Icon_Failed;
                        ResultTitle = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_failed_app_titile;
                        ResultMessage = custInfo.ErrorMessage;
                    }
                }
                else
                {
                    if (!custInfo.IsError())
                    {
                        Image_Icon_Process = Icon_Success;
                        ResultTitle = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_success_online_titile;
                        ResultMessage = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_success_online_detail;
                    }
                    else
                    {
                        Image_Icon_Process = Icon_Failed;
                        ResultTitle = BrasaRex.Resources.UserProfileResources.UnlockOTP_label_reset_failed_online_titile;
                        ResultMessage = custInfo.ErrorMessage;
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// True while no Done tap is being processed; it is reset only after the modal pop
        /// completes.
        /// </summary>
        private bool isNotSubmitClick = true;

        public async void Done_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A second tap while PopModalAsync is still pending is ignored. If sending or
                // popping throws, the catch shows an alert and the flag stays false, so later taps
                // do nothing.
                if (isNotSubmitClick == true)
                {
                    isNotSubmitClick = false;

                    #region UnlockOTP

                    if (_currentFlow == ModuleFlow.UnlockOTP)
	                {
                        // Subscribers receive this page as the sender and must subscribe with
                        // CompletedPage as the sender type and this exact message name.
                        MessagingCenter.Send(this, "unlock-otp-done");
                    }

                    #endregion

                    #region UnlockPIN

                    if (_currentFlow == ModuleFlow.UnlockPIN)
                    {
                        MessagingCenter.Send(this, "unlock-pin-done");
                    }

                    #endregion

                    // Pops the top modal page, which is expected to be this page or the modal
                    // stack holding it.
                    await Navigation.PopModalAsync();
                    isNotSubmitClick = true;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("TODO", "Done_Clicked : Error.", "OK");
            }
        }

        public async void CaptureImage_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Only shows an alert; no image is captured here.
                await DisplayAlert("TODO", "Capture", "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", "Done_Clicked : Error.", "OK");
            }
        }

        public CompletedPage(Views.Common.ModuleFlow module, CustInfoEntity custInfo, bool isAppform)
        {
            // Must run before InitializeComponent and the BindingContext assignment so the
            // bindings read the chosen icon and texts on their first evaluation.
            this.BeforeInitialForms(module, custInfo, isAppform);

            InitializeComponent();
            BindingContext = this;

            // Hides the bar only when the page is hosted inside a NavigationPage; otherwise it has
            // no visible effect.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
