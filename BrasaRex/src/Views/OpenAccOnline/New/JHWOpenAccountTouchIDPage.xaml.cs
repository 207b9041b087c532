/*
 * Shows the step after opening an account where the user either enables Touch ID or skips it. Both
 * buttons follow the same route: show the waiting sign, strip dashes from the account number, and
 * load the debit card circuit-breaker status if the shared cached copy is missing or errored. If
 * CheckCircuitBreakerDCard then returns false, the page moves to ApplyDebitCardPage; otherwise it
 * goes to the main page. Either way this page is removed from the stack. Back navigation is
 * blocked, so the buttons are the only ways off the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Services;
using BrasaRex.Views.OpenAccOnline.ApplyDebitCard;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWOpenAccountTouchIDPage : ContentPage
    {
        /// <summary>
        /// Account number as given by the caller; dashes are removed before it is passed to
        /// ApplyDebitCardPage.
        /// </summary>
        private string _accountNo;
        public JHWOpenAccountTouchIDPage(string accountNo)
        {
            _accountNo = accountNo;
            InitializeComponent();
            // The navigation bar is hidden, so there is no on-screen back control.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public async void SkipButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Skipping records that Touch ID is not in use before any navigation happens.
                PrinoMex.Current.IsTouchID = false;

                _accountNo = _accountNo.Replace("-", "");
                // Call API
                if (PrinoMex.Current.DCardCircuitBreakers == null || PrinoMex.Current.DCardCircuitBreakers.IsError())
                {
                    // A cached successful result is reused, so the status is only fetched again
                    // when none is stored or the last fetch failed.
                    PrinoMex.Current.DCardCircuitBreakers = await PrinoMex.Current.Connection.GetDCardCircuitBreaker();
                }
                if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(PrinoMex.Current.DCardCircuitBreakers, JHWDebitcardMenu.Apply_Card, this, true))
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ApplyDebitCardPage(_accountNo, null));
                    // This page is removed after the push, so going back from the next page cannot
                    // land here.
                    this.Navigation.RemovePage(this);
                }
                else
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
                    this.Navigation.RemovePage(this);
                }
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        public async void EnableButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Enable TouchId
                var result = await TouchIDService.EnableTouchID();
                if (result == null || result.IsError())
                {
                    // A null or errored result shows a dialog and leaves the user on this page to
                    // retry or skip.
                    ErrorUtils.ShowErrorDialog(this, result);
                }
                else
                {
                    _accountNo = _accountNo.Replace("-", "");
                    // Call API
                    if (PrinoMex.Current.DCardCircuitBreakers == null || PrinoMex.Current.DCardCircuitBreakers.IsError())
                    {
                        PrinoMex.Current.DCardCircuitBreakers = await PrinoMex.Current.Connection.GetDCardCircuitBreaker();
                    }
                    if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(PrinoMex.Current.DCardCircuitBreakers, JHWDebitcardMenu.Apply_Card, this, true))
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ApplyDebitCardPage(_accountNo, null));
                        this.Navigation.RemovePage(this);
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
                        this.Navigation.RemovePage(this);
                    }
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the user cannot leave without
        /// choosing Skip or Enable.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
