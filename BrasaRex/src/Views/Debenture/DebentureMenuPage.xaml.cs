/*
 * A Xamarin.Forms menu page whose tap handlers lead into bond reservation, IPO reservation,
 * reservation history, the subscription form and the suitability assessment. Each handler first
 * plays a short fade on the tapped view. It then uses the shared isTappingMenu flag and disables
 * its own label so repeat taps are ignored while its async work runs, and restores both afterward.
 * The two reservation handlers run a circuit-breaker check and then a DOPA count check on a
 * background task, choosing the next page from the result. The subscription-form handler loads an
 * address list into the shared RegisterDetailModel before navigating.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureMenuPage : ContentPage
	{
		#region Members
		private static readonly string PageTag = "DebentureMenuPage";
		/// <summary>
		/// Shared by all five menu handlers, so while any one is awaiting work, taps on every other
		/// menu are also ignored; each handler sets it before its first await and clears it at the
		/// end.
		/// </summary>
		private bool isTappingMenu;
		#endregion

		#region Constructors
		public DebentureMenuPage()
		{
			InitializeComponent();
			// The bar is hidden, so the page's own back button (btnBack) is the way out.
			NavigationPage.SetHasNavigationBar(this, false);
		}
		#endregion

		#region Control Events

		private void btnBack_Clicked(Object sender, EventArgs e)
		{
            ExtentionStaticClass.PopPage(this);
        }
		#endregion

		#region Tap Menus
        private async void lblReserveDebentureBond_Tapped(Object sender, EventArgs e)
        {
            AnimateButtonTap(sender);

            // The flag blocks taps on other menus, and the IsEnabled check blocks a second tap on
            // this same label.
            if (!isTappingMenu && lblReserveDebentureBond.IsEnabled)
            {
                isTappingMenu = true;
                lblReserveDebentureBond.IsEnabled = false;

                try
                {
                    //Capacity Check
                    //DOPA
                    if (PrinoMex.Current.isCircuitBreaker("DOPA", this, true, "MENU"))
                    {
                        // Reached only when the circuit-breaker check returns true; otherwise
                        // nothing is shown and the handler goes straight to re-enabling the label.
                        FullWaitingSign.ShowWaitingSign(this);

                        ResultEntity resultCheck = new ResultEntity();
                        // Task.Run moves the server call off the UI thread, and the await returns
                        // to the handler with the result so the page can navigate.
                        resultCheck = await Task.Run(async () => await PrinoMex.Current.Connection.CheckCountDOPA());

                        // The overlay is removed before branching so it does not stay over the
                        // next page or dialog.
                        FullWaitingSign.RemoveWaitingSign(this);
                        try
                        {
                            // Branch order matters: the unsuccess page is checked first, then null
                            // or error, then a failed Result. For example, Result false with
                            // ErrorCode "0000" passes all three checks and opens the asset list.
                            if (resultCheck != null && resultCheck.IsUnsuccessPage == true)
                            {
                                await Navigation.PushAsync(new DebentureDOPAUnsuccessPage(resultCheck));
                            }
                            else if (resultCheck == null || resultCheck.IsError())
                            {
                                // A null result also lands here, because the first branch needs a
                                // non-null result.
                                ErrorUtils.ShowErrorDialog(this, resultCheck);
                            }
                            else if (!resultCheck.Result && resultCheck.ErrorCode != "0000")
                            {
                                // A generic alert covers a failed Result that is not flagged as an
                                // error and carries a code other than "0000".
                                DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                            }
                            else
                            {
                                await Navigation.PushAsync(new DebentureAssetListPage());
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                catch (Exception exp)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, exp);
                }

                // Runs after both a normal finish and a caught exception, so the menu is usable
                // again either way.
                lblReserveDebentureBond.IsEnabled = true;
                isTappingMenu = false;
            }
        }
        /// <summary>
        /// Follows the same steps as the debenture reservation handler; only the success page
        /// differs.
        /// </summary>
        private async void lblReserveIPOBond_Tapped(Object sender, EventArgs e)
        {
            AnimateButtonTap(sender);

            if (!isTappingMenu && lblReserveIPOBond.IsEnabled)
            {
                isTappingMenu = true;
                lblReserveIPOBond.IsEnabled = false;
                try
                {
                    //Capacity Check
                    //DOPA
                    if (PrinoMex.Current.isCircuitBreaker("DOPA", this, true, "MENU"))
                    {
                        FullWaitingSign.ShowWaitingSign(this);

                        ResultEntity resultCheck = new ResultEntity();
                        resultCheck = await Task.Run(async () => await PrinoMex.Current.Connection.CheckCountDOPA());

                        FullWaitingSign.RemoveWaitingSign(this);
                        try
                        {
                            if (resultCheck != null && resultCheck.IsUnsuccessPage == true)
                            {
                                await Navigation.PushAsync(new DebentureDOPAUnsuccessPage(resultCheck));
                            }
                            else if (resultCheck == null || resultCheck.IsError())
                            {
                                ErrorUtils.ShowErrorDialog(this, resultCheck);
                            }
                            else if (!resultCheck.Result && resultCheck.ErrorCode != "0000")
                            {
                                DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                            }
                            else
                            {
                                // On success the IPO asset list opens instead of the debenture
                                // asset list.
                                await Navigation.PushAsync(new Views.IPO.IPOAssetListPage());
                            }
                        }
                        catch(Exception ex)
                        {
                        }
                    }
                }
                catch (Exception exp)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, exp);
                }

                lblReserveIPOBond.IsEnabled = true;
                isTappingMenu = false;
            }
        }
        private async void lblReserveHistory_Tapped(Object sender, EventArgs e)
        {
            AnimateButtonTap(sender);

            if (!isTappingMenu && lblReserveHistory.IsEnabled)
            {
                isTappingMenu = true;
                lblReserveHistory.IsEnabled = false;

                try
                {
                    // History needs no prior server check, so the page is pushed directly.
                    await Navigation.PushAsync(new DebentureHistoryChoicePage());
                }
                catch (Exception exp)
                {
                }

                lblReserveHistory.IsEnabled = true;
                isTappingMenu = false;
            }
        }
        private async void lblReserveInitialInfo_Tapped(Object sender, EventArgs e)
        {
            AnimateButtonTap(sender);

            if (!isTappingMenu && lblReserveInitialInfo.IsEnabled)
            {
                isTappingMenu = true;
                lblReserveInitialInfo.IsEnabled = false;

                try
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // The address list is stored on the shared RegisterDetailModel before the form
                    // page is pushed, so it is in place when that page is created.
                    RegisterDetailModel registerModel = RegisterDetailModel.Current;
                    DGLProvinceList resultAddress = await PrinoMex.Current.Connection.ListAddressValue();
                    registerModel.ResponseDataAddressList = resultAddress;
                    await Navigation.PushAsync(new DebentureEditSubscriptionFormPage());
                    // The waiting sign is removed only after the push finishes, keeping the
                    // overlay up during both the load and the navigation.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception exp)
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, exp);
                }

                lblReserveInitialInfo.IsEnabled = true;
                isTappingMenu = false;
            }
        }
        private async void lblSuitAssessment_Tapped(Object sender, EventArgs e)
        {
            AnimateButtonTap(sender);

            if (!isTappingMenu && lblSuitAssessment.IsEnabled)
            {
                isTappingMenu = true;
                lblSuitAssessment.IsEnabled = false;

                try
                {
                    RiskProfileEntity resultRiskProfile = new RiskProfileEntity();
                    resultRiskProfile = await PrinoMex.Current.Connection.GetCustSuitEnquiry();
                    // A returnFlag that is blank after trimming, with no error, opens the
                    // assessment. For example, a flag of " " trims to "" and qualifies, while any
                    // non-blank flag or an error result opens the unsuccess page.
                    if (resultRiskProfile.returnFlag.GetValueOrDefault("").Trim() == "" && !resultRiskProfile.IsError())
                    {
                        await Navigation.PushAsync(new DebentureRiskAssessmentView(resultRiskProfile));
                    }
                    else
                    {
                        await Navigation.PushAsync(new DebentureUnsuccessPage(resultRiskProfile));
                    }

                }
                catch (Exception exp)
                {
                }

                lblSuitAssessment.IsEnabled = true;
                isTappingMenu = false;
            }
        }

        /// <summary>
        /// Takes the event sender as it arrives; a sender that is not a View is ignored and no
        /// animation plays.
        /// </summary>
        private void AnimateButtonTap(Object obj)
        {
            View viewInput = obj as View;
            if (viewInput != null)
            {
                AnimateButtonTap(viewInput);
            }
        }
        /// <summary>
        /// Because this is async void, handlers do not wait for the animation and their guard
        /// checks run at once.
        /// </summary>
        private async void AnimateButtonTap(View view)
        {
            if (view == null)
            {
                return;
            }

            // The view drops to 0.6 opacity and then fades back to fully opaque over 200
            // milliseconds, giving visible tap feedback.
            view.Opacity = 0.6;

            await view.FadeTo(1.0, 200);
        }
        #endregion
    }
}
