/*
 * Shows the account-opening product list, decides which product tiles are enabled and sends each
 * tap to the right next page. Each time the page appears it awaits one product-status call and
 * uses that single flag to enable both the JHW tile and the compare tile, while the MeeTaeDai tile
 * is set open every time; deferred deep-link data is cleared afterwards. A product tap either runs
 * a numbered menu entry or, in register mode, checks a stored request's state on a background
 * task. It then moves to the main thread to show an unsuccessful page, an error dialog, an
 * existing-application page or a content page. The back button also branches on register mode.
 */
using BrasaRex.Services;
using BrasaRex.Views.Login;
using BrasaRex.Views.NDID;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.Views.Custom;
using Newtonsoft.Json.Linq;
using BrasaRex.Resources.Localization;
using BrasaRex.Views.Content;
using BrasaRex.Views.OpenAccOnline.New;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenAccProductListPage : ContentPage
    {
        /// <summary>
        /// Set only by the constructor; when true, the back button and both product taps take their
        /// register-mode branch.
        /// </summary>
        private bool _isFormRegister;

        private bool ismeeTaeDaiOpen;
        private bool isDSVBreak;

        /// <summary>
        /// Holds the last CheckJHW result; unlike the Is... properties it raises no change
        /// notification.
        /// </summary>
        public bool ShowJHW { get; set; }

        /// <summary>
        /// Raises PropertyChanged on every set, so bound views refresh; OnAppearing sets it to true
        /// on each appearance.
        /// </summary>
        public bool IsMeeTaeDaiOpen
        {
            get { return ismeeTaeDaiOpen; }
            set
            {
                ismeeTaeDaiOpen = value;
                OnPropertyChanged("IsMeeTaeDaiOpen");
            }
        }
        private bool isCompareOpen;
        public bool IsCompareOpen
        {
            get { return isCompareOpen; }
            set
            {
                isCompareOpen = value;
                OnPropertyChanged("IsCompareOpen");
            }
        }

        private bool isjudHaiWowOpen;
        public bool IsJudHaiWowOpen
        {
            get { return isjudHaiWowOpen; }
            set
            {
                isjudHaiWowOpen = value;
                OnPropertyChanged("IsJudHaiWowOpen");
            }
        }

        /// <summary>
        /// The flag defaults to false, which gives plain back navigation and menu-driven tile taps.
        /// </summary>
        public OpenAccProductListPage(bool isFormRegister = false)
        {
            this._isFormRegister = isFormRegister;

            InitializeComponent();
        }

        /// <summary>
        /// Wraps the status call in a waiting sign and returns true only for a non-null response
        /// whose Result is true, so a null response counts as closed.
        /// </summary>
        protected async Task<bool> CheckJHW()
        {
            FullWaitingSign.ShowWaitingSign(this);
            var result =  await PrinoMex.Current.Connection.GetProductStatus();
            FullWaitingSign.RemoveWaitingSign(this);

            if (result != null && result.Result)
                return true;
            else
                return false;
        }

        protected async override void OnAppearing()
        {
            // The tile flags are assigned only after the awaited check finishes, so until then
            // they keep their earlier values.
            ShowJHW = await CheckJHW();
            IsJudHaiWowOpen = ShowJHW;
            IsCompareOpen = ShowJHW;
            IsMeeTaeDaiOpen = true;
            DeferredDeeplink.ClearDeepLinkData();
        }

        private void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            // Both conditions must hold to jump to the overview or login page; in every other case
            // this page is simply popped.
            if (Application.Current.MainPage is NavigationPage && _isFormRegister)
                NavigationUtils.GoToOverviewPageOrLoginPage();
            else
                NavigationUtils.PopPage(this);
        }

        private void MeeTaeDaiOpen_Tapped(object sender, EventArgs eventArgs)
        {
            if (!_isFormRegister)
                MenuUtils.ExecuteMenu(this, "36", new CancellationTokenSource().Token);
            else
            {
                // The request-state call runs on a thread-pool task and is not awaited, so the tap
                // handler returns at once.
                _ = Task.Run(async () =>
                {
                    var transactionId = PrinoMex.Current.NDIDTransactionID;
                    var guidTransactionId = PrinoMex.Current.NDIDGuidTransactionID;
                    var result = await PrinoMex.Current.Connection.CheckRequestState(transactionId, guidTransactionId);

                    FullWaitingSign.RemoveWaitingSign(this);
                    // Navigation and dialogs are marshalled back to the main thread because the
                    // result arrives on the background task.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsError())
                        {
                            // An error marked IsUnsuccessPage opens the dedicated unsuccessful
                            // page through PushAndRemoveNavigationStack with argument 1; any other
                            // error only shows a dialog and stays here.
                            if (result.IsUnsuccessPage == true)
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 1);
                            else
                                await ErrorUtils.ShowErrorDialog(this, result);
                        }
                        else if (result.Result == true)
                        {
                            await Navigation.PushAsync(new NDIDExistingApplicationPage());
                        }
                        else
                        {
                            // A non-error result whose Result is not true opens content item 430.
                            await Navigation.PushAsync(new ContentDetailPage(430));
                        }
                    });
                });
            }
        }
        /// <summary>
        /// Follows the same flow as MeeTaeDaiOpen_Tapped but uses the JHW transaction ids, menu
        /// entry "53", the JHW result pages and content item 436.
        /// </summary>
        private void JudHaiWowOpen_Tapped(object sender, EventArgs eventArgs)
        {
            if (!_isFormRegister)
                MenuUtils.ExecuteMenu(this, "53", new CancellationTokenSource().Token);
            else
            {
                _ = Task.Run(async () =>
                {
                    var transactionId = PrinoMex.Current.JHWTransactionID;
                    var guidTransactionId = PrinoMex.Current.JHWGuidTransactionID;
                    var result = await PrinoMex.Current.Connection.CheckRequestStateJHW(transactionId, guidTransactionId);

                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsError())
                        {
                            if (result.IsUnsuccessPage == true)
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 1);
                            else
                                await ErrorUtils.ShowErrorDialog(this, result);
                        }
                        else if (result.Result == true)
                        {
                            await Navigation.PushAsync(new JHWExistingApplicationPage());
                        }
                        else
                        {
                            await Navigation.PushAsync(new ContentDetailPage(436));
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Opens the comparison page the same way in both modes; it does not read the register
        /// flag.
        /// </summary>
        private async void CompareProduct_Tabbed(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CompareProductPage());
        }
    }
}
