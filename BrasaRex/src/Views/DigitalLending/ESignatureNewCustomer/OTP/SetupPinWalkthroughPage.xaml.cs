/*
 * A full-screen step page, with no navigation bar and the hardware back press swallowed, shows a
 * six-step progress bar with step four current. It reports a page view each time it appears. Its
 * next button pushes SYRORELConsentTermPage without a tab bar, showing a waiting overlay during
 * the push.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.OTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupPinWalkthroughPage : ContentPage
    {
        /// <summary>
        /// Re-entry guard: a tap that arrives while an earlier push is still awaited returns at the
        /// check below instead of pushing a second page.
        /// </summary>
        bool nextButtonClicked = false;
        public SetupPinWalkthroughPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Six steps with the fourth current, so steps one to four are drawn as active.
            Add_StepBarControl(6, 4, StepBarControl.StyleType.ActiveChecked);
        }

        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            var stepData = new List<StepBarControl.DataModel>();
            // With totalStep 6 and iActive 4, steps 1–3 are active but not current, step 4 is
            // active and current, and steps 5–6 are inactive; every step gets the same title
            // resource.
            for (int i = 1; i <= totalStep; i++)
            {
                var tmp = new StepBarControl.DataModel
                {
                    IsActive = (i <= iActive),
                    IsCurrentStep = (i == iActive),
                    DisplayNumber = String.Format("{0:#}", i),
                    DisplayTitle = IFinResources.ifinconfirminformation_regis_confirm_button
                };
                stepData.Add(tmp);
            }
            StackStatusBar.Children.Add(new StepBarControl(stepData, styleX));
            // Additional space
            this.StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set here rather than in the constructor, so it is applied again on each appearance.
            this.Title = "SYRORELRegistrationInstruction";
            IFin.IFinHelper.TagPostPageView(this);
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so the user cannot leave this step that
        /// way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            //do nothing
            return true;
        }

        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (nextButtonClicked) return;
                nextButtonClicked = true;
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new SYRORELConsentTermPage());
                // The flag is cleared after the push completes, so the button works again
                // when the user returns to this page.
                nextButtonClicked = false;
            }
            catch (Exception ex)
            {
                string strContentPage = GetType().Name;
                // Reset on failure so the next button can be tapped again.
                nextButtonClicked = false;
            }
            finally
            {
                // Runs whether the push succeeds or throws, so the overlay shown above does not
                // stay on screen.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

		private void BackButton_Clicked(object sender, EventArgs e)
		{

        }
    }
}
