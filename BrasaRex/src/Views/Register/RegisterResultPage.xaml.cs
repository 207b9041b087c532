/*
 * Shows the outcome of a registration attempt as an image, title, message and one button, with the
 * page bound to its own properties. Both constructors end in the ResultEntity one, which picks
 * success or failure content from result.IsError() and records analytics for that outcome. The
 * success flag set there drives the rest: OnAppearing sends product-specific success events, and
 * Done goes to the main page or the login page. The hardware back button returns to the login
 * page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Register
{

    public partial class RegisterResultPage : ContentPage
    {
        private const string PathImgUnsuccess = "BrasaRex.Images.UserProfile.display_BigFialed.png";
        private const string PathImgRegisterSuccess = "BrasaRex.Images.UserProfile.display_BigOTP_success.png";
        /// <summary>
        /// Fixed at construction, so later changes to the displayed properties cannot flip the
        /// page's behaviour.
        /// </summary>
        private readonly bool isRegisterSuccess;
        private readonly RegisterProduct? registerProduct;

        public ImageSource ImgResult { get; set; }
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }
        public string TxtButton { get; set; }
        /// <summary>
        /// Read only when Done is clicked, so a caller can set it after construction; it matters
        /// only on success.
        /// </summary>
        public bool IsBackToLoginAfterSuccess { get; set; } = false;

        /// <summary>
        /// Copies the register result into a ResultEntity so that success and failure are decided
        /// in one place.
        /// </summary>
        public RegisterResultPage(RegisterResultEntity result, RegisterProduct? registerProduct) : this(ConvertToResultEntity(result), registerProduct)
        {
        }

        public RegisterResultPage(ResultEntity result, RegisterProduct? registerProduct)
        {
            this.registerProduct = registerProduct;

            if (!result.IsError()) // Done
            {
                ImgResult = ImageSource.FromResource(PathImgRegisterSuccess);
                ResultTitle = RegisterResources.Welcome_Register;
                ResultMessage = RegisterResources.Welcome_RegisterDetail;
                isRegisterSuccess = true;

                PrinoMex.Current.PostPageView("RegisterSuccessPage", "RegisterSuccess");

                //Send Event
                PrinoMex.Current.SendAnalyticsEvent("REGISTER_RESULT_SUCCESS", "REGISTER_RESULT_SUCCESS", "REGISTER_RESULT_SUCCESS");
                PrinoMex.Current.SendFbAnalyticsEvent("fb_mobile_complete_registration", "REGISTER_RESULT_SUCCESS", "REGISTER_RESULT_SUCCESS");
            }
            else // Error
            {
                ImgResult = ImageSource.FromResource(PathImgUnsuccess);
                ResultTitle = RegisterResources.Register_unsuccess;
                // On failure the message shown comes straight from the result, not from resources.
                ResultMessage = result.ErrorMessage;
                isRegisterSuccess = false;

                // Failure analytics are sent once, here, not on each appearance.
                RegisterAnalyticHelper.PostEventRegisterFail(registerProduct.ToRegisterType(), result);
            }

            TxtButton = TransferResources.result_button_done;

            // The properties are plain auto-properties with no change notice, so all of them must
            // be set before BindingContext is assigned; later changes would not reach the view.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            // Runs on each appearance, so these product events can repeat, while the general
            // success events above are sent once per page.
            if (isRegisterSuccess)
            {
                SendEventToAnalytics(registerProduct);
                RegisterAnalyticHelper.PostPageWelcome(registerProduct);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            LoginLogoutUtils.BackToLoginPage();
            // Returning true stops the default back navigation, so the user cannot return to the
            // registration steps.
            return true;
        }

        private static ResultEntity ConvertToResultEntity(RegisterResultEntity result)
        {
            return new ResultEntity { Result = result.Result, ErrorCode = result.ErrorCode, ErrorMessage = result.ErrorMessage };
        }

        private async void Done_Clicked(object sender, EventArgs e)
        {
            // The waiting sign covers the awaited navigation and is removed only after it
            // finishes.
            FullWaitingSign.ShowWaitingSign(this);
            if (isRegisterSuccess)
            {
                // On failure this flag is ignored and the login page is always used.
                if (IsBackToLoginAfterSuccess)
                {
                    await LoginLogoutUtils.BackToLoginPage();
                }
                else
                {
                    await this.SafePushAndRemoveNavigationStack(NavigationUtils.CreateMainPage(), 0);
                }
            }
            else
            {
                await LoginLogoutUtils.BackToLoginPage();
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void SendEventToAnalytics(RegisterProduct? registerProduct)
        {
            var extenType = "";

            // CASA with or without a card share one event label; product types without a case here
            // send no event, since the check below skips them.
            switch (registerProduct.ToRegisterType())
            {
                case RegisterType.CASA:
                case RegisterType.CASAWOCard:
                    extenType = "syrorel_registration_Casa";
                    break;
                case RegisterType.BELNERIO:
                    extenType = "syrorel_registration_auto_loan";
                    break;
                case RegisterType.KCCOffline:
                    extenType = "syrorel_registratio_credit_card";
                    break;
            }

            if (!extenType.IsNullOrEmpty())
            {
                var eventType = "syrorel_registration";
                var action = "syrorel_registration_success";
                PrinoMex.Current.SendAnalyticsEvent(eventType, action, extenType);
                PrinoMex.Current.SendFbAnalyticsEvent(eventType, action, extenType);
            }
        }
    }
}
