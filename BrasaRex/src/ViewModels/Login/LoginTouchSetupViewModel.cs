/*
 * Offers to turn on biometric login. InitializeAsync stores the LoginTouchSetupParam and asks the
 * platform ITouchIDService for the biometry type, which picks the image and texts and is kept for
 * later. Next enables biometrics and, on success, replaces this page with a LoginTouchResultPage
 * that uses the same next-page navigation. Previous disables biometrics and goes to that same next
 * page. The result page's appearing is forwarded to this param's ResultPageAppearing, so one
 * subscriber hears both pages.
 */
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Login;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.DTO;
using BrasaRex.Views.Login;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.Login
{
    public class LoginTouchSetupParam
    {
        public event EventHandler PageAppearing;
        /// <summary>
        /// Raised by forwarding from the result page's PageAppearing, which NextExecute wires up.
        /// </summary>
        public event EventHandler ResultPageAppearing;

        public NavigationParam NextTouchIdPageParam { get; set; } = new NavigationParam { IsPushAndRemoveNavigationStack = true };

        public void OnPageAppearing(object sender)
        {
            if(PageAppearing != null)
            {
                PageAppearing(sender, EventArgs.Empty);
            }
        }

        public void OnResultPageAppearing(object sender)
        {
            if(ResultPageAppearing != null)
            {
                ResultPageAppearing(sender, EventArgs.Empty);
            }
        }
    }

    public class LoginTouchSetupViewModel : ViewModelBase
    {
        #region Properties

        private string messageTitle;
        private string nessageDetail;
        private ImageSource imageFlow;
        private LoginTouchSetupParam param;
        /// <summary>
        /// Kept from InitializeAsync so the result page shows the same biometry type without asking
        /// the service again.
        /// </summary>
        private string biometryType;
        public LoginTouchSetupParam Param
        {
            get => param;
            set => SetProperty(ref param, value);
        }

        public string MessageTitle
        {
            get => messageTitle;
            set => SetProperty(ref messageTitle, value);
        }

        public string MessageDetail
        {
            get => nessageDetail;
            set => SetProperty(ref nessageDetail, value);
        }

        public ImageSource ImageFlow
        {
            get => imageFlow;
            set => SetProperty(ref imageFlow, value);
        }

        #endregion

        public override Task InitializeAsync(object navigationData)
        {
            if(navigationData is LoginTouchSetupParam touchIDParam)
            {
                Param = touchIDParam;

                biometryType = DependencyService.Get<ITouchIDService>().GetBiometryType();

                // Only the exact string "Face ID" selects the Face ID resources; every other value
                // gets the touch ID and Android texts.
                if (biometryType == "Face ID")
                {
                    ImageFlow = ImageSource.FromResource("BrasaRex.Images.Login.faceid_disabled.png");
                    MessageTitle = LoginResources.touch_setup_title_faceid;
                    MessageDetail = LoginResources.touch_setup_detail_faceid;
                }
                else
                {
                    ImageFlow = ImageSource.FromResource("BrasaRex.Images.Login.touchid_disabled.png");
                    MessageTitle = LoginResources.touch_setup_title_android;
                    MessageDetail = LoginResources.touch_setup_detail_android;
                }
            }
            return Task.FromResult(true);
        }
    
        public override async void NextExecute()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            FullWaitingSign.ShowWaitingSign(this.Page);
            try
            {
                var result = await BrasaRex.Services.TouchIDService.EnableTouchID();
                // A null result is handled as an error, and the null is passed to the error dialog
                // as it is.
                if (result == null || result.IsError())
                {
                    BrasaRex.Services.ErrorUtils.ShowErrorDialog(Page, result);
                }
                else
                {
                    // The result page is given this page's NextTouchIdPageParam, so enabling
                    // biometrics leads to the same destination as declining.
                    var resultParam = new LoginTouchResultParam
                    {
                        BiometryType = biometryType,
                        NextPageParam = Param.NextTouchIdPageParam,
                    };
                    // Forwards the result page's appearing to ResultPageAppearing, so subscribers
                    // to the setup param also hear about the result page.
                    resultParam.PageAppearing += (sender, e) =>
                    {
                        Param?.OnResultPageAppearing(sender);
                    };
                    var nextPage = NavigationUtils.InitializePage<LoginTouchResultPage, LoginTouchResultViewModel>(
                        resultParam
                        );
                    await NavigationUtils.PushAndRemoveNavigationStack(Page, nextPage, 1);
                }
            }
            catch (Exception ex)
            {
            }


            // Reached after success, an error dialog or a swallowed exception.
            FullWaitingSign.RemoveWaitingSign(this.Page);

            IsBusy = false;
        }

        public override async void PreviousExecute()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            FullWaitingSign.ShowWaitingSign(this.Page);
            try
            {
                var result = await TouchIDService.DisableTouchIDWithServiceResult();
                // Moves on only when a result came back and its error code is not "X03"; otherwise
                // the user stays on this page.
                if (result != null && result.ErrorCode != "X03")
                    await NavigationUtils.PushPage(Page, Param?.NextTouchIdPageParam);
            }
            catch (Exception ex)
            {
            }

            FullWaitingSign.RemoveWaitingSign(this.Page);

            IsBusy = false;
        }

        public override void AppearingExecute()
        {
            Param?.OnPageAppearing(this);
        }
    }
}
