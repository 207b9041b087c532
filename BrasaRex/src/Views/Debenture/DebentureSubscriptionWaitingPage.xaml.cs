/*
 * Runs a two-step debenture subscription on a background task the first time the page appears. It
 * first reserves the order using the four constructor values, and only if that succeeds does it
 * request a pre-bill payment, whose result is pushed to a confirmation page. Each step handles
 * failure the same way: a null result or an ordinary error is passed to ErrorUtils.ShowErrorDialog
 * and this page is then popped. An error flagged IsUnsuccessPage instead hands off to
 * DebentureHelper.GoToUnsuccessPage and skips the pop. Because both steps run off the UI thread,
 * all UI work is marshalled back to the main thread.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.SAL.Contact;
using ZXing.Net.Mobile.Forms;
using BrasaRex.Services;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureSubscriptionWaitingPage : ContentPage
    {
        private readonly string shareOrder;
        private readonly string brokerNo;
        private readonly string brokerAccNo;
        private readonly string accName;

        /// <summary>
        /// Keeps the flow from starting again when the page reappears, such as after coming back
        /// from the pushed confirmation page.
        /// </summary>
        private bool isFirstLoad = true;

        public DebentureSubscriptionWaitingPage(string shareOrder, string brokerNo, string brokerAccNo,
            string accName)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.shareOrder = shareOrder;
            this.brokerNo = brokerNo;
            this.brokerAccNo = brokerAccNo;
            this.accName = accName;
        }

        protected override void OnAppearing()
        {
            if (isFirstLoad)
            {
                isFirstLoad = false;
                // Task.Run keeps the network calls off the UI thread, which is why every UI call
                // below goes through Device.BeginInvokeOnMainThread.
                Task.Run(Process);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button, so the user cannot leave while a
            // request is still running.
            return true;
        }

        private async Task Process()
        {
            var isSuccess = false;
            var isGoToUnsuccessPage = false;
            var reserveResult = await PrinoMex.Current.Connection.DebentureReserve(shareOrder, brokerNo, brokerAccNo,
                accName);
            // A null result is still handed to ShowErrorDialog, and both flags stay false, so the
            // page is popped at the end.
            if (reserveResult == null)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, reserveResult);
                });
            }
            else if (reserveResult.IsError())
            {
                if (reserveResult.IsUnsuccessPage == true)
                {
                    DebentureHelper.GoToUnsuccessPage(this, BrasaRex.Resources.DebentureResources.unsuccessful_subscription,
                        reserveResult.ErrorMessage);
                    isGoToUnsuccessPage = true;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(this, reserveResult);
                    });
                }
            }
            else
            {
                isSuccess = true;
                // Awaited so the pre-bill step starts only after a successful reservation;
                // isSuccess stops this method from also popping, leaving that step's own outcome
                // handling in charge.
                await PreBillPayment();
            }

            // Reached after a null result or an ordinary error; the pop is queued on the main
            // thread after the error dialog call.
            if (!isSuccess && !isGoToUnsuccessPage)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.PopPage();
                });
            }
        }

        private async Task PreBillPayment()
        {
            var isSuccess = false;
            var isGoToUnsuccessPage = false;

            var preBillResult = await PrinoMex.Current.Connection.DebenturePreBillPayment();
            if (preBillResult == null)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, preBillResult);
                });
            }
            else if (preBillResult.IsError())
            {
                if (preBillResult.IsUnsuccessPage == true)
                {
                    DebentureHelper.GoToUnsuccessPage(this, BrasaRex.Resources.DebentureResources.unsuccessful_subscription,
                        preBillResult.ErrorMessage);
                    isGoToUnsuccessPage = true;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(this, preBillResult);
                    });
                }
            }
            else
            {
                isSuccess = true;
                // On success the flow moves forward to confirmation instead of popping, passing
                // the whole pre-bill result along.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PushAsync(new DebentureSubscriptionConfirmPage(preBillResult)); 
                });
            }

            if (!isSuccess && !isGoToUnsuccessPage)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.PopPage();
                });
            }
        }
    }
}
