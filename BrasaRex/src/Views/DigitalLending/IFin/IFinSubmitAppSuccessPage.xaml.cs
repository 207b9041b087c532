/*
 * Shows the result screen at the end of an iFin loan application, with the layout chosen by the
 * flow name given to the constructor. On the first OnAppearing, Loading runs on a background task
 * and queues SetLayoutInitial on the main thread. That method fills the bound text properties,
 * picks a Mode and nextPage, and posts page views and events to PrinoMex. It then maps the Mode to
 * an icon. Each setter raises OnPropertyChanged so the XAML bindings refresh, and the main button
 * leaves through the overview page or pushes nextPage.
 */
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinSubmitAppSuccessPage : ContentPage
    {
        public bool IsTwoButton
        {
            get { return isTwoButton = false; }
            // Setting this property also toggles the single-button grid directly, so GridOneButton
            // is shown whenever the value set is false.
            set
            {
                isTwoButton = value;
                GridOneButton.IsVisible = !isTwoButton;
                OnPropertyChanged("IsTwoButton");
            }
        }
        private bool _useMode;

        private bool _isVisibleBackButton;

        public string TextRightButton
        {
            get { return textRightButton; }
            set { textRightButton = value; OnPropertyChanged("TextRightButton"); }
        }
        public string TextLeftButton
        {
            get { return textLeftButton; }
            set { textLeftButton = value; OnPropertyChanged("TextLeftButton"); }
        }

        public string TextButton
        {
            get { return textButton; }
            set { textButton = value; OnPropertyChanged("TextButton"); }
        }

        private Enum _caseDropLeadType;

        /// <summary>
        /// Set only by SetLayoutInitial; until then it holds the enum default, Mode.Success, the
        /// first member.
        /// </summary>
        private Mode resultMode;
        /// <summary>
        /// Fixed by the constructor and read once by SetLayoutInitial to choose texts, mode and
        /// tracking.
        /// </summary>
        private IFinFlowName flowName;
        private ImageSource _imageIcon;

        public ImageSource ImageIcon
        {
            get
            {
                return _imageIcon;
            }

            set
            {
                _imageIcon = value;
                OnPropertyChanged("ImageIcon");
            }
        }
        
        public string ResultTitle
        {
            get
            {
                return resultTitle;
            }

            set
            {
                resultTitle = value;
                OnPropertyChanged("ResultTitle");
            }
        }
        public string ResultMessage1
        {
            get
            {
                return resultMessage1;
            }

            set
            {
                resultMessage1 = value;
                OnPropertyChanged("ResultMessage1");
            }
        }
        public string ResultMessage2
        {
            get
            {
                return resultMessage2;
            }

            set
            {
                resultMessage2 = value;
                OnPropertyChanged("ResultMessage2");
            }
        }
        public string ResultMessage3
        {
            get
            {
                return resultMessage3;
            }

            set
            {
                resultMessage3 = value;
                OnPropertyChanged("ResultMessage3");
            }
        }
        public string ResultMessage4
        {
            get
            {
                return resultMessage4;
            }

            set
            {
                resultMessage4 = value;
                OnPropertyChanged("ResultMessage4");
            }
        }
        private string resultTitle;
        private string resultMessage1;
        private string resultMessage2;
        private string resultMessage3;
        private string resultMessage4;
        private string textButton;
        private string textLeftButton;
        private string textRightButton;

        /// <summary>
        /// A null nextPage makes Button_Clicked return to the overview page instead of pushing a
        /// page.
        /// </summary>
        private Page nextPage, backPage;

        public enum IFinFlowName
        {
            IFinOTPSuccess,
            IFinOTPUnsuccess,
            IFinOTPLock,
            IFinDisageeNCB,
            IFinDropleadSuccess
        }
        public enum Mode
        {
            Success,
            RedError,
            Unsuccess,
            Waiting,
            ReSubmitSuccess
        }
        private bool isTwoButton;
        /// <summary>
        /// Cleared only after the layout has been applied, so later OnAppearing calls, such as
        /// returning from a pushed page, do not rebuild the layout or post the analytics again.
        /// </summary>
        private bool _isFirstLoad = true;

        /// <summary>
        /// The icons are created once per page instance from embedded resources and reused by the
        /// resultMode switch in SetLayoutInitial.
        /// </summary>
        ImageSource iconSuccess = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
        ImageSource iconRedError = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
        ImageSource iconUnsuccess = ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png");
        ImageSource iconWaiting = ImageSource.FromResource("BrasaRex.Images.DigitalLending.waiting.png");

        public IFinSubmitAppSuccessPage(IFinFlowName ifinFlowName)
        {
            try
            {
                // Any exception here, including one from InitializeComponent, is logged and
                // swallowed, so the page is still constructed and its flow name may stay unset.
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);
                flowName = ifinFlowName;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (_isFirstLoad)
                {
                    // The task is started and not awaited, so OnAppearing returns at once while
                    // the waiting sign and layout are handled separately.
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async Task Loading()
        {
            try
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                // SetLayoutInitial sets bound properties and touches named views, so it is queued
                // on the UI thread instead of running on the background task.
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetLayoutInitial();
                    _isFirstLoad = false;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void SetLayoutInitial()
        {
            // Each case sets resultMode, which the second switch below turns into the icon. Cases
            // that assign no text leave those properties as they were, which is null on a fresh
            // page.
            switch (flowName)
            {
                case IFinFlowName.IFinOTPSuccess:
                    ResultTitle = IFinResources.ifinsuccesspage_submitapp_title;
                    ResultMessage1 = IFinResources.ifinsuccesspage_submitapp_message1;
                    ResultMessage2 = IFinResources.ifinsuccesspage_submitapp_message2;
                    ResultMessage3 = IFinResources.ifinsuccesspage_submitapp_message3;
                    ResultMessage4 = IFinResources.ifinsuccesspage_submitapp_message4;

                    // IsTwoButton = false makes GridOneButton visible through the property setter.
                    IsTwoButton = false;
                    TextButton = IFinResources.homebutton;
                    nextPage = null;
                    resultMode = Mode.Success;

                    PrinoMex.Current.PostPageView("iFinSuccess", "ApplyIFin");
                    // The loan-success analytics are sent only in this case.
                    SendEventToAnalytics();
                    break;
                case IFinFlowName.IFinOTPUnsuccess:
                    // Only the mode and tracking are set here, so the red error icon appears with
                    // whatever text the properties already hold.
                    resultMode = Mode.RedError;

                    PrinoMex.Current.PostPageView("iFinSuccessError", "ApplyIFin");
                    PrinoMex.Current.PostEvent("ApplyIFin", "iFinSuccessError", "IFinOTPUnsuccess");
                    break;
                case IFinFlowName.IFinOTPLock:
                    ResultTitle = IFinResources.ifinncbconfirm_otp_lock_title;
                    ResultMessage1 = IFinResources.ifinncbconfirm_otplock_message1;
                    // The label is hidden directly because this flow has no second message. Its
                    // texts shift so that otplock message2 and message3 fill slots 3 and 4.
                    LabelResultMessage2.IsVisible = false;
                    ResultMessage3 = IFinResources.ifinncbconfirm_otplock_message2;
                    ResultMessage4 = IFinResources.ifinncbconfirm_otplock_message3;
                    IsTwoButton = false;
                    TextButton = IFinResources.homebutton;
                    nextPage = null;
                    resultMode = Mode.RedError;

                    PrinoMex.Current.PostPageView("iFinSuccessError", "ApplyIFin");
                    PrinoMex.Current.PostEvent("ApplyIFin", "iFinSuccessError", "IFinOTPLock");
                    break;
                case IFinFlowName.IFinDisageeNCB:
                    // Only the title and first message are filled, and the other message
                    // properties stay unchanged.
                    ResultTitle = IFinResources.ifinsuccesspage_ncb_droplead_applysuccess_title;
                    ResultMessage1 = IFinResources.ifinsuccesspage_droplead_text;
                    IsTwoButton = false;
                    TextButton = IFinResources.homebutton;
                    nextPage = null;
                    resultMode = Mode.Success;
                    PrinoMex.Current.PostPageView("iFinSuccess", "ApplyIFin");
                    break;
                case IFinFlowName.IFinDropleadSuccess:
                    resultMode = Mode.Success;
                    PrinoMex.Current.PostPageView("iFinSuccess", "ApplyIFin");
                    break;
                default:
                    break;
            }

            // Setting color and image
            switch (resultMode)
            {
                default:
                    break;
                case Mode.Success:
                    ImageIcon = iconSuccess;
                    break;
                case Mode.RedError:
                    ImageIcon = iconRedError;
                    break;
                case Mode.Unsuccess:
                    ImageIcon = iconUnsuccess;
                    break;
                case Mode.Waiting:
                    ImageIcon = iconWaiting;
                    break;
                case Mode.ReSubmitSuccess:
                    ImageIcon = iconSuccess;
                    break;
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The waiting sign covers the page while navigation runs and is removed after either
            // branch completes.
            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

            if (nextPage == null)
            {
                // After the overview page is opened, this page is taken off the navigation stack
                // so that back navigation does not return to the result screen.
                NavigationUtils.GoToOverviewPage();
                Navigation.RemovePage(this);
            }
            else
            {
                await NavigationUtils.PushPageWithoutTabBar(this, nextPage);
            }

            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            // The pop happens only while _isVisibleBackButton is true.
            if (_isVisibleBackButton)
            {
                await NavigationUtils.PopPage(this);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so the page is left only through
            // its own buttons.
            return true;
        }



        private void LeftButton_Clicked(object sender, EventArgs e)
        {

        }

        private void RightButton_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The same success action is reported to two analytics channels with the same product
        /// name: once under the apply-loan category and once under the SubmitApplication event.
        /// </summary>
        private void SendEventToAnalytics()
        {
            string productname = "Dalviro iFIN";
            string ec = "syrorel_apply_loan";
            string ea = "syrorel_apply_loan_success";
			
			BrasaRex.SAL.PrinoMex.Current.SendAnalyticsEvent(ec, ea, productname);
			BrasaRex.SAL.PrinoMex.Current.SendFbAnalyticsEvent("SubmitApplication",ea, productname);
        }
    }
}
