/*
 * Shows a six-step progress bar with step 4 current and blocks the hardware back button. Next
 * saves the lending draft at this page's save point and, if that succeeds, opens AcceptTermPage.
 * Back returns to ConfirmNCBPage, either by popping to the existing one or by calling
 * PushAndRemoveNavigationStack with a new one.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NCB;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND
{
    public partial class NDIDWalkthroughPage : ContentPage
    {
        bool isEnableButton;

        /// <summary>
        /// The setter raises a change notification, so bindings to IsEnableButton refresh whenever
        /// it is assigned.
        /// </summary>
        public bool IsEnableButton
        {
            get => isEnableButton;
            set
            {
                isEnableButton = value;
                OnPropertyChanged(nameof(IsEnableButton));
            }
        }
        
        /// <summary>
        /// Sent to IFinSaveDraft as the save point recorded for this page.
        /// </summary>
        private int lastSavePoint = 12;

        /// <summary>
        /// Blocks repeat taps on Next while a save is running; it is cleared both after the save
        /// and in the catch block.
        /// </summary>
        bool nextButtonClicked;
        bool isLoaded;

        public NDIDWalkthroughPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this,false);
            // With 6 steps and 4 active, steps 1–4 are marked active, step 4 is the current one,
            // and steps 5–6 are inactive.
            Add_StepBarControl(6, 4, StepBarControl.StyleType.ActiveChecked);
        }
        
        private void Add_StepBarControl(int totalStep, int iActive,StepBarControl.StyleType styleX)
        {
            var listStep = new System.Collections.Generic.List<StepBarControl.DataModel>();
            // Every step uses this same label as its title.
            var lbl =  BrasaRex.Resources.IFinResources.ifinconfirminformation_regis_confirm_button;
            // Because i starts at 1, the "{0:#}" format gives "1" through "6" and never an empty
            // string.
            for (var i = 1; i <= totalStep; i++)
            {
                listStep.Add(new StepBarControl.DataModel
                {
                    IsActive       = i <= iActive,
                    IsCurrentStep  = i == iActive,
                    DisplayNumber  = string.Format("{0:#}", i),
                    DisplayTitle   = lbl
                });
            }
            // The BoxView adds a 10-unit gap below the step bar.
            StackStatusBar.Children.Add(new StepBarControl(listStep,styleX));
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The title is set before tagging so the page view is reported as "KYCIntro".
            this.Title = "KYCIntro";
            IFinHelper.TagPostPageView(this);
        }
        
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so only the on-screen buttons can
            // leave this page.
            return true;
        }

        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (nextButtonClicked)
                {
                    return;
                }

                nextButtonClicked = true;
                FullWaitingSign.ShowWaitingSign(this);
                // The save runs off the UI thread and is awaited, so the flag reset and
                // spinner removal below happen only after the save finishes.
                await Task.Run(async () =>
                {
                    var isSuccess = true;
                    if (isSuccess)
                    {
                        isSuccess = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                    }
                    if (isSuccess)
                    {
                        // Navigation is sent back to the UI thread because this code runs on the
                        // thread pool. BeginInvokeOnMainThread does not wait, so the removal at
                        // 107 can run before the push finishes; the removal inside this lambda
                        // runs after the push.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            this.Title = "NDIDTandCs";
                            
                            IFinHelper.TagPostPageView(this);
                            
                            await NavigationUtils.PushPageWithoutTabBar(this, new AcceptTermPage("47", true, true, true));
                
                            FullWaitingSign.RemoveWaitingSign(this);
                        });
                    }
                });
                nextButtonClicked = false;
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
                var n = GetType().Name;
                // Any exception clears the guard and the spinner so Next can be tapped again;
                // nothing is shown to the user.
                nextButtonClicked = false;
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            var isProcess = true;
            if (isProcess && Navigation.NavigationStack.Count > 1)
            {
                // If the page below this one is ConfirmNCBPage, it pops back to it; otherwise it
                // calls PushAndRemoveNavigationStack with a new ConfirmNCBPage.
                if (isProcess && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ConfirmNCBPage)
                {
                    isProcess = false;
                    await NavigationUtils.PopPage(this);
                }
                else
                {
                    isProcess = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this,
                        new ConfirmNCBPage());
                }
            }

            // This branch runs only when the navigation stack holds just this page.
            if (isProcess)
            {
                isProcess = false;
                await NavigationUtils.PushAndRemoveNavigationStack(this,
                    new ConfirmNCBPage());
            }
            
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
