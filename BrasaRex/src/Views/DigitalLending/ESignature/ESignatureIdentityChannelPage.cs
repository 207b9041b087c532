/*
 * Lets the user pick an identity-verification channel for the e-signature flow: NDID or IConfirm.
 * On first appearance it clears both choices and queries the NDID identity-provider list in the
 * background; if any agent-based provider exists, it sets IsNDIDV5Enable, which shows the
 * app/service-point toggle. The Next button turns on only after the user has scrolled near the
 * bottom and tapped one channel frame. For NDID, Next saves the draft at save point 14, records
 * the toggle choice and opens the provider selection page. For IConfirm, it asks for confirmation
 * first, then saves at save point 100 and opens the IConfirm page. All choices are written into
 * the shared IFinSaveDraftModel.Instance, where later pages read them.
 */
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature.IConfirm;
using BrasaRex.Views.DigitalLending.ESignature.TermAndCondition;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureIdentityChannelPage : ContentPage
    {
        /// <summary>
        /// Set once the scroll view reaches its bottom and never reset, so the end of the content
        /// only has to be reached once per page instance.
        /// </summary>
        private bool isEndScrolled;
        private bool isEnableButton;
        /// <summary>
        /// Blocks repeat taps on Next while a save or navigation is still running; it is cleared
        /// either after the push finishes or when no navigation happens.
        /// </summary>
        private bool nextButtonClicked;
        /// <summary>
        /// Guards the one-time setup in OnAppearing and keeps CheckEnableButton idle until that
        /// setup has run.
        /// </summary>
        private bool isLoaded;
        private bool showStackDalviroIConfirm;
        private bool showStackNDID;
        private bool ndidByServicePoint;
        private bool isNDIDV5Enable;
        /// <summary>
        /// Set from the background provider query, so it reads false until that query returns true.
        /// </summary>
        public bool IsNDIDV5Enable
        {
            get { return isNDIDV5Enable; }
            set
            {
                isNDIDV5Enable = value;
                OnPropertyChanged(nameof(IsNDIDV5Enable));
            }
        }
        public bool NdidByServicePoint
        {
            get { return ndidByServicePoint; }
            set
            {
                ndidByServicePoint = value;
                OnPropertyChanged(nameof(NdidByServicePoint));
            }
        }

        public bool NdidByApp
        {
            get { return ndidByApp; }
            set
            {
                ndidByApp = value;
                OnPropertyChanged(nameof(NdidByApp));
            }
        }

        public bool ShowStackNDID
        {
            get { return showStackNDID; }
            set
            {
                showStackNDID = value;
                OnPropertyChanged(nameof(ShowStackNDID));
            }
        }

        public bool ShowStackDalviroIConfirm
        {
            get { return showStackDalviroIConfirm; }
            set
            {
                showStackDalviroIConfirm = value;
                OnPropertyChanged(nameof(ShowStackDalviroIConfirm));
            }
        }

        public bool IsEnableButton
        {
            get { return isEnableButton; }
            set
            {
                isEnableButton = value;
                OnPropertyChanged(nameof(IsEnableButton));
            }
        }
        /// <summary>
        /// Save point sent with the NDID draft save. The IConfirm accept handler overwrites it with
        /// 100.
        /// </summary>
        private int lastSavePoint = 14;
        /// <summary>
        /// Starts as true so the toggle begins on the app option, matching BtnLeft_Tapped, which
        /// places the slider at x = 0.
        /// </summary>
        private bool ndidByApp = true;
        public ESignatureIdentityChannelPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Builds six steps with the fourth as the current step.
            Add_StepBarControl(6, 4, Custom.StepBarControl.StyleType.ActiveChecked);
        }
        private void Add_StepBarControl(int totalStep, int iActive, Custom.StepBarControl.StyleType styleX)
        {
            var ddObj = new System.Collections.Generic.List<Custom.StepBarControl.DataModel>();

            var title = BrasaRex.Resources.IFinResources.ifinconfirminformation_regis_confirm_button;
            // With totalStep 6 and iActive 4, steps 1–4 are active, only step 4 is current, and
            // steps 5–6 are inactive. Each step gets the same title, and the "#" format turns 1
            // into "1".
            for (int i = 1; i <= totalStep; i++)
            {
                ddObj.Add(new Custom.StepBarControl.DataModel
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = i == iActive,
                    DisplayNumber = $"{i:#}",
                    DisplayTitle = title,
                });
            }


            StackStatusBar.Children.Add(new Custom.StepBarControl(ddObj, styleX));
            // Adds a 10-unit spacer below the step bar.
            StackStatusBar.Children.Add(new BoxView() { HeightRequest = 10 });
        }
        /// <summary>
        /// Does nothing before the first OnAppearing. After that, it enables the button when the
        /// bottom has been reached and one of the two channel stacks is shown.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                if (!isLoaded)
                {
                    return;
                }
                isEnableButton = false;
                bool process = true;
                if (process)
                {
                    // The tap handlers always set exactly one stack to true, so after any tap this
                    // check depends only on isEndScrolled.
                    process = isEndScrolled && (ShowStackDalviroIConfirm || ShowStackNDID);
                }
                if (process)
                {
                    IsEnableButton = process;
                }
            }
            catch (Exception)
            {
                var error = GetType().Name;
            }
        }
        /// <summary>
        /// Opens a confirmation dialog for IConfirm. The right (accept) button saves and navigates,
        /// and the left (cancel) button only closes the dialog.
        /// </summary>
        void ShowDisplayAlert()
        {
            string message = BrasaRex.Resources.IFinResources.esig_confirm_identification_iconfirm;


            Custom.DglDisplayAlert CustomAlert = new DglDisplayAlert(string.Empty, message, BrasaRex.Resources.IFinResources.ifin_canceltext, BrasaRex.Resources.IFinResources.ifinconfirminformation_disclosure_accept, 200);
            DglDisplayAlert.Show(this, CustomAlert);
            CustomAlert.BtnRightClicked += DglDisplayAlert_BtnRightClicked;
            CustomAlert.BtnLeftClicked += DglDisplayAlert_BtnLeftClicked;
        }
        
        /// <summary>
        /// Returns true only if the provider query succeeds and lists at least one agent provider.
        /// An error result or an exception returns false, and an error result also clears ListIDP
        /// so no stale list is left behind.
        /// </summary>
        async Task<bool> IsNDIDV5HaveAgent()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                decimal? Ial = BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL;

                // Sends the draft's transaction, GUID, ID number, draft id and IAL/AAL values, and
                // asks only for the "ndid" channel.
                NDIDv5IdentityProvideList providerList = await PrinoMex.Current.Connection.IFinESignatureListIdp(
                    DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                    DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                    DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No,
                    DigitalLending.IFin.IFinModel.Instance.DraftId,
                    Ial,
                    DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.AAL,
                    channel: "ndid");


                // Removes the waiting sign as soon as the call returns. The finally block removes
                // it again, which covers the exception path.
                FullWaitingSign.RemoveWaitingSign(this);

                if (providerList.IsError())
                {
                    DigitalLending.IFin.IFinSaveDraftModel.Instance.ListIDP = null;
                    return false;
                }

                // Stored in the shared draft model for use on later pages.
                DigitalLending.IFin.IFinSaveDraftModel.Instance.ListIDP = providerList;

                if (providerList.IdpsByAgent != null && providerList.IdpsByAgent.Count >= 1)
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);

            }
        }
        protected override void OnAppearing()
        {
            Title = "KYCChannels";
            // Tags a page view on every appearance, not just the first.
            DigitalLending.IFin.IFinHelper.TagPostPageView(this);
            if (!isLoaded)
            {
                isLoaded = true;

                // Neither channel is selected at first, so the button stays off until a frame is
                // tapped.
                ShowStackNDID = false;
                ShowStackDalviroIConfirm = false;

                FrameDalviroIConfirm.BorderColor = Color.White;
                FrameDalviroIConfirm.HasShadow = true;

                FrameNDID.BorderColor = Color.White;
                FrameNDID.HasShadow = true;

                // Not awaited: the page stays usable while the query runs, and IsNDIDV5Enable
                // changes whenever the result arrives.
                Task.Run(async () => IsNDIDV5Enable = await IsNDIDV5HaveAgent());
            }

            // Runs on every appearance, so the button state is checked again when returning to
            // this page.
            CheckEnableButton();
        }
        /// <summary>
        /// Returning true consumes the hardware back button. The only way back is
        /// BackButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void DglDisplayAlert_BtnLeftClicked(object sender, EventArgs e)
        {
            try
            {
                DglDisplayAlert.Close(this);
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
            }
        }
        private async void DglDisplayAlert_BtnRightClicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                bool Process = true;

                // Records the IConfirm choice before saving so that the save includes it.
                IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.iconfirm;

                if (Process)
                {
                    // The assignment inside the argument permanently sets lastSavePoint to 100.
                    // Any later NDID save from this page instance therefore also uses 100.
                    Process = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint = 100, IFinSaveDraftModel.Instance);
                }
                if (Process)
                {
                    // Pushed on the main thread because this handler can continue on another
                    // thread after the await.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureIConfirmPage());
                    });
                }
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
                // The dialog closes whether or not the save succeeded.
                DglDisplayAlert.Close(this);
            }
        }
        private void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (nextButtonClicked)
                {
                    return;
                }


                nextButtonClicked = true;
                // The save and the branch checks run on a thread-pool thread. Only the NDID push
                // is marshalled back to the main thread.
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    bool Process = true;
                    bool navigating = false;
                    // The NDID branch runs only when NDID is shown and IConfirm is not. The same
                    // check is repeated below so that a failed save skips navigation.
                    if (Process && ShowStackNDID && !ShowStackDalviroIConfirm)
                    {
                        IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.ndid;
                        Process = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                    }
                    if (Process && ShowStackNDID && !ShowStackDalviroIConfirm )
                    {
                        // When agent providers exist, IsSelectNDIDV5byAgent records the toggle:
                        // true for service point, false for app. BtnLeft and BtnRight always set
                        // the two flags to opposite values, so exactly one branch applies. Without
                        // agents it is null.
                        if(IsNDIDV5Enable)
                        {
                            if (!NdidByApp && NdidByServicePoint)
                            {
                                IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent = true;
                            }

                            if (NdidByApp && !NdidByServicePoint)
                            {
                                IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent = false;

                            }
                        }
                        else
                        {
                            IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent = null;
                        }

                        navigating = true;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureIdentitySelectPage());
                            nextButtonClicked = false;
                        });
                    }
                    // The IConfirm path saves nothing here; the accept button of the dialog does
                    // the save.
                    if (Process && !ShowStackNDID && ShowStackDalviroIConfirm)
                    {
                        ShowDisplayAlert();


                    }


                    FullWaitingSign.RemoveWaitingSign(this);
                    // Clears the guard when the save failed or the IConfirm dialog path was taken,
                    // so Next can be tapped again.
                    if (!navigating)
                    {
                        nextButtonClicked = false;
                    }
                });
            }
            catch (Exception)
            {
                nextButtonClicked = false;
                var error = GetType().Name;
            }
        }
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            bool isProcess = true;
            if (isProcess)
            {
                // If the page underneath is CustomerAcceptTermPage, it simply pops back. Otherwise
                // it pushes a new CustomerAcceptTermPage using the arguments shown and rebuilds
                // the stack.
                if (Navigation.NavigationStack[ Navigation.NavigationStack.Count - 2 ] is CustomerAcceptTermPage)
                {
                    isProcess = false;
                    await NavigationUtils.PopPage(this);
                }
            }
            if (isProcess)
            {
                isProcess = false;
                await NavigationUtils.PushAndRemoveNavigationStack(this, new CustomerAcceptTermPage("47"),0);
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void FrameNDID_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ShowStackNDID = true;
                ShowStackDalviroIConfirm = false;

                FrameDalviroIConfirm.BorderColor = Color.White;
                FrameDalviroIConfirm.HasShadow = true;

                FrameNDID.BorderColor = (Color)Application.Current.Resources["YellowColor"];
                FrameNDID.HasShadow = false;
                CheckEnableButton();

            });
        }

        private void FrameDalviroIConfirm_Tapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ShowStackNDID = false;
                ShowStackDalviroIConfirm = true;

                FrameDalviroIConfirm.BorderColor = (Color)Application.Current.Resources["YellowColor"];
                FrameDalviroIConfirm.HasShadow = false;

                FrameNDID.BorderColor = Color.White;
                FrameNDID.HasShadow = true;
                CheckEnableButton();
            });


        }
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            var scrollView = sender as ScrollView;
            // The remaining distance is ContentSize.Height − Height − ScrollY. For example, 1500 −
            // 800 − 685 = 15, which is below 21, so the bottom counts as reached.
            if (scrollView.ContentSize.Height - scrollView.Height - e.ScrollY < 21)
            {
                isEndScrolled = true;
            }
            CheckEnableButton();
        }

        private void BtnLeft_Tapped(object sender, EventArgs e)
        {
            NdidByApp = true;
            NdidByServicePoint = false;
            // Slides the highlight back to x = 0 over 150 ms.
            FrameButton.TranslateTo(0, 0, 150);
        }

        private void BtnRight_Tapped(object sender, EventArgs e)
        {
            NdidByApp = false;
            NdidByServicePoint = true;
            // Slides the highlight to half of FrameYellow's width. For example, a width of 300
            // moves it to x = 150.
            FrameButton.TranslateTo(FrameYellow.Width / 2, 0, 150);
        }
        /// <summary>
        /// Opens the review page for the fixed address with an empty title. The waiting sign is
        /// removed after the push and again in finally, which covers a failed push.
        /// </summary>
        private async void FindNdidServicePointTapped(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar
                    (this, new ESignatureNewCustomer.TermAndCondition.ReviewTermPage()
                    { TitlePage = "", Uri = "https://www.bank.example/bank/th/PersonalBanking/DepositProducts/digital-services/i-confirm-service.html" });
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Same behavior as FindNdidServicePointTapped, with the same page and address.
        /// </summary>
        private async void FindServicePointTapped(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar
                    (this, new ESignatureNewCustomer.TermAndCondition.ReviewTermPage()
                    { TitlePage = "", Uri = "https://www.bank.example/bank/th/PersonalBanking/DepositProducts/digital-services/i-confirm-service.html" });
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception error)
            {
                Helper.DebugError(this, error);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
