/*
 * Runs a debenture subscription in two steps while this page waits, then moves the user on. On its
 * first appearance it starts a reserve call with the constructor's order and broker account
 * details on a background task. A successful reserve leads to a pre-bill payment call. A
 * successful pre-bill pushes the confirm page with its result. Each failure either opens the
 * unsuccessful page, or shows an error dialog and pops this page. UI calls on the failure and
 * success paths are queued to the main thread.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Views.Debenture;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.IPO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPOSubscriptionWaitingPage : ContentPage
    {
        readonly string shareOrder;
        readonly string brokerNo;
        readonly string brokerAccNo;
        readonly string accName;
        /// <summary>
        /// Makes sure the calls start only once, even if the page appears again.
        /// </summary>
        bool isFirstLoad = true;

        public IPOSubscriptionWaitingPage(string shareOrder,
            string brokerNo,
            string brokerAccNo,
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
                _ = System.Threading.Tasks.Task.Run(Process);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the user cannot leave while the
            // requests are running.
            return true;
        }

        async System.Threading.Tasks.Task Process()
        {
            bool isSuccess = false;
            bool isGoToUnsuccessPage = false;

            var reserveResult = await SAL.PrinoMex.Current.Connection.DebentureReserve(shareOrder, brokerNo, brokerAccNo, accName);

            if (reserveResult == null)
                Device.BeginInvokeOnMainThread(async () => await Services.ErrorUtils.ShowErrorDialog(this, reserveResult));
            else if (reserveResult.IsError())
            {
                // Comparing to true lets this work whether or not IsUnsuccessPage is nullable.
                // When set, the unsuccessful page replaces the dialog and pop.
                if (reserveResult.IsUnsuccessPage == true)
                {
                    DebentureHelper.GoToUnsuccessPage(this, BrasaRex.Resources.IPOResources.unsuccessful_subscription, reserveResult.ErrorMessage);
                    isGoToUnsuccessPage = true;
                }
                else
                    Device.BeginInvokeOnMainThread(async () => await Services.ErrorUtils.ShowErrorDialog(this, reserveResult));
            }
            else
            {
                isSuccess = true;
                // The pre-bill step handles its own navigation, so isSuccess only stops the pop
                // below.
                await PreBillPayment();
            }
            // Covers the null result and error-dialog cases. The pop is queued after the dialog.
            if (!isSuccess && !isGoToUnsuccessPage)
                Device.BeginInvokeOnMainThread(async () => await this.PopPage());
        }

        async System.Threading.Tasks.Task PreBillPayment()
        {
            bool isSuccess = false;
            bool isGoToUnsuccessPage = false;
            var preBillResult = await SAL.PrinoMex.Current.Connection.DebenturePreBillPayment();
            if (preBillResult == null)
                Device.BeginInvokeOnMainThread(async () => await Services.ErrorUtils.ShowErrorDialog(this, preBillResult));
            else if (preBillResult.IsError())
            {
                if (preBillResult.IsUnsuccessPage == true)
                {
                    DebentureHelper.GoToUnsuccessPage(this, BrasaRex.Resources.IPOResources.unsuccessful_subscription, preBillResult.ErrorMessage);
                    isGoToUnsuccessPage = true;
                }
                else
                    Device.BeginInvokeOnMainThread(async () => await Services.ErrorUtils.ShowErrorDialog(this, preBillResult));
            }
            else
            {
                isSuccess = true;
                Device.BeginInvokeOnMainThread(async () => await Navigation.PushAsync(new IPOSubscriptionConfirmPage(preBillResult)));
            }
            // Same rule as in Process: pop only when the call failed and the unsuccessful page was
            // not opened.
            if (!isSuccess && !isGoToUnsuccessPage)
                Device.BeginInvokeOnMainThread(async () => await this.PopPage());
        }
    }
}
