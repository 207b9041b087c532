/*
 * Shows the walkthrough page of the e-signature lending flow, with a six-step progress bar in
 * which step 4 is current. Next saves the loan draft at this page's save point, and only if that
 * succeeds pushes the terms page. A flag and a waiting overlay keep a second tap from starting
 * another save. Back returns to the NCB confirmation page, and the hardware back button is
 * ignored.
 */
using System;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending.Custom;
using System.Collections.Generic;
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignature.TermAndCondition;
using Device = Xamarin.Forms.Device;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureNDIDWalkthroughPage : ContentPage
    {
        bool isEnableButton;

        /// <summary>
        /// Save point passed with the draft id when the draft is saved.
        /// </summary>
        private int lastSavePoint = 12;
        /// <summary>
        /// Set on entry and cleared in finally, so taps made while a save is running return at
        /// once.
        /// </summary>
        bool nextButtonClicked = false;
        bool isLoaded;

        public ESignatureNDIDWalkthroughPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            Add_StepBarControl(6, 4, StepBarControl.StyleType.ActiveChecked);
        }

        /// <summary>
        /// Raises change notification so XAML bindings on this property refresh.
        /// </summary>
        public bool IsEnableButton
        {
            set
            {
                isEnableButton = value;
                OnPropertyChanged("IsEnableButton");
            }
            get
            {
                return isEnableButton;
            }
        }

        /// <summary>
        /// Builds one step model per step with the same title. For totalStep 6 and iActive 4, steps
        /// 1 to 4 are active, step 4 is current, and steps 5 and 6 are inactive.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            var stepView = new List<StepBarControl.DataModel>();
            var name = IFinResources.ifinconfirminformation_regis_confirm_button;
            for (int i = 1; i <= totalStep; i++)
            {
                stepView.Add(new StepBarControl.DataModel()
                {
                    IsActive = (i <= iActive) ? true : false,
                    IsCurrentStep = (i == iActive) ? true : false,
                    DisplayNumber = string.Format("{0:#}", (i)),
                    DisplayTitle = name
                });
            }
            StackStatusBar.Children.Add(new StepBarControl(stepView, styleX));

            // Adds a 10-unit spacer below the step bar.
            StackStatusBar.Children.Add
            (
                new BoxView() { HeightRequest = 10 }
            );
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the user can leave only through the
        /// page's buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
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

                // Save Draft
                var isContinue = true;
                if (isContinue)
                {
                    isContinue = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                }

                if (isContinue)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Title is set before tagging because the tag reads it from the page.
                        Title = "NDIDTandCs";
                        IFinHelper.TagPostPageView(this);

                        await NavigationUtils.PushPageWithoutTabBar(this, new CustomerAcceptTermPage("47", true, true, true));
                    });
                }
            }
            catch (Exception ex)
            {
                var message = GetType().Name;
            }
            finally
            {
                // Runs after a success, a failed save or an exception, so the page never stays
                // locked behind the overlay.
                nextButtonClicked = false;
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            var isBackingProcess = true;

            // Back lui 1 page neu page trước đó là Confirm NCB
            if (isBackingProcess)
            {
                // Index of the page directly below this one in the stack.
                var pageBeforeCount = Navigation.NavigationStack.Count - 2;
                if (Navigation.NavigationStack[pageBeforeCount] is ESignatureConfirmNCBPage)
                {
                    isBackingProcess = false;
                    await NavigationUtils.PopPage(this);
                }
            }

            // Reached when that page is not the NCB confirmation page, so a new one is pushed and
            // the stack is cleared.
            if (isBackingProcess)
            {
                isBackingProcess = false;
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureConfirmNCBPage());
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }

        protected override void OnAppearing()
        {
            // Set before tagging so this page view is recorded under this title.
            Title = "KYCIntro";
            IFinHelper.TagPostPageView(this); // Tag GA Here - Please do not remove
        }
    }
}
