/*
 * Shows the result after biometric login is turned on. The page receives a LoginTouchResultParam
 * whose BiometryType picks either Face ID or fingerprint images and texts. Next pushes the page
 * described by the param's NextPageParam. The param's PageAppearing event lets whoever created it
 * learn when the page appears.
 */
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Login;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Login;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.Login
{
    public class LoginTouchResultParam
    {
        public event EventHandler PageAppearing;
        public string BiometryType { get; set; }
        /// <summary>
        /// Defaults to a push that clears the navigation stack, unless the creator supplies its own
        /// value.
        /// </summary>
        public NavigationParam NextPageParam { get; set; } = new NavigationParam { IsPushAndRemoveNavigationStack = true };

        public void OnPageAppearing(object sender)
        {
            if (PageAppearing != null)
            {
                PageAppearing(sender, EventArgs.Empty);
            }
        }
    }

    public class LoginTouchResultViewModel : ViewModelBase
    {
        #region Properties

        private string resultTitle;
        private string resultDetail;
        private ImageSource imageFlow;
        private LoginTouchResultParam param;

        public LoginTouchResultParam Param
        {
            get => param;
            set => SetProperty(ref param, value);
        }

        public string ResultTitle
        {
            get => resultTitle;
            set => SetProperty(ref resultTitle, value);
        }

        public string ResultDetail
        {
            get => resultDetail;
            set => SetProperty(ref resultDetail, value);
        }

        public ImageSource ImageFlow
        {
            get => imageFlow;
            set => SetProperty(ref imageFlow, value);
        }
        #endregion

        public override Task InitializeAsync(object navigationData)
        {
            // Any other navigation data leaves Param and the display properties unset.
            if (navigationData is LoginTouchResultParam touchParam)
            {
                Param = touchParam;

                // Only the exact string "Face ID" selects the Face ID resources. Any other value,
                // including null, gets the touch ID and Android texts.
                if (Param.BiometryType == "Face ID")
                {
                    ImageFlow = ImageSource.FromResource("BrasaRex.Images.Login.faceid_enabled.png");
                    ResultTitle = LoginResources.touch_result_title_faceid;
                    ResultDetail = LoginResources.touch_result_detail_faceid;
                }
                else
                {
                    ImageFlow = ImageSource.FromResource("BrasaRex.Images.Login.touchid_enabled.png");
                    ResultTitle = LoginResources.touch_result_title_android;
                    ResultDetail = LoginResources.touch_result_detail_android;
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
                // Exceptions from navigation are swallowed, and the waiting sign and busy flag are
                // reset afterwards either way.
                await NavigationUtils.PushPage(Page, Param.NextPageParam);
            }
            catch (Exception ex)
            {
            }

            FullWaitingSign.RemoveWaitingSign(this.Page);

            IsBusy = false;
        }

        public override void AppearingExecute()
        {
            // Does nothing until InitializeAsync has received a LoginTouchResultParam.
            Param?.OnPageAppearing(this);
        }
    }
}
