/*
 * Shows a product detail page for an account-opening flow, loads the product's detail URL into a
 * WebView, and lets the user apply or go back. The constructor records a page view and sets the
 * flow state on PrinoMex.Current, which is shared with later pages. OnAppearing fetches the
 * product off the UI thread and applies the result on the main thread. NextButton_OnClicked saves
 * the apply request and, depending on the returned error code, stores the transaction values and
 * moves on, shows an error, or swaps in NDIDUnsuccessPage.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDProductDetailPage : ContentPage
    {
        /// <summary>
        /// Fixed in the constructor; a null argument becomes 430. It is used both for the fetch and
        /// for the apply request.
        /// </summary>
        private int _productID;
        private bool _isActivityIndicatorRunning;
        /// <summary>
        /// Set only after a successful fetch, so a failed load is retried the next time the page
        /// appears.
        /// </summary>
        private bool _dataLoaded = false;

        /// <summary>
        /// Raises PropertyChanged so that a bound ActivityIndicator follows the value.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            get => _isActivityIndicatorRunning;
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        public NDIDProductDetailPage(int? productID = null)
        {
            // The checks run in order on the original argument. A null argument matches neither
            // 432 nor 430, so only the null branch below applies to it.
            if (productID == 432)
            {
                PrinoMex.Current.PostPageView("NewAccountProductDetail", "ApplyNewAccount");
            }
            if (productID == 430)
            {
                // Passing 430 does not change FlagFlowNew; the current flag picks which page view
                // and flow name are recorded.
                if (PrinoMex.Current.FlagFlowNew)
                {
                    PrinoMex.Current.PostPageView("NewAccountUserProductDetail", "ApplyNewUser");
                    PrinoMex.Current.CurrentFlowName = PrinoMex.CFName.NewUser;
                }
                else
                {
                    PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidProductDetail", "ApplyNewAccountWithNdid");
                    PrinoMex.Current.FlagFlowNew = false;
                    PrinoMex.Current.CurrentFlowName = PrinoMex.CFName.ApplyMoreAcc;
                }
            }

            // With no argument the page falls back to product 430, records the new-user page view,
            // and sets FlagFlowNew to true for later pages.
            if (productID == null)
            {
                productID = 430;
                PrinoMex.Current.PostPageView("NewAccountUserProductDetail", "ApplyNewUser");
                PrinoMex.Current.FlagFlowNew = true;
                PrinoMex.Current.CurrentFlowName = PrinoMex.CFName.NewUser;
            }
            _productID = productID.Value;

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_dataLoaded)
            {
                // The fetch runs off the UI thread. The indicator flag, which the ActivityIndicator
                // is bound to, is set on the main thread.
                Task.Run(async () =>
                {
                    // The three dispatches are queued in order, so the indicator turns off before
                    // the result is handled.
                    Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = true);
                    var result = await PrinoMex.Current.Connection.GetProduct(_productID);
                    Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = false);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsError())
                        {
                            // If the result asks for the unsuccess page, NDIDUnsuccessPage
                            // replaces this page on the stack. Otherwise a dialog is shown, and
                            // the page stays unloaded.
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this,
                                                            new NDIDUnsuccessPage(result), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }
                        else
                        {
                            // Any language other than "th" uses the English URL.
                            var url = PrinoMex.Current.Language == "th" ? result.ProductDetailUrlTH : result.ProductDetailUrlEN;
                            if (url != null)
                            {
                                // A leading "~" marks a server-relative path. For example, "~/p/1"
                                // becomes ServerUrl + NDIDServicePath + "/p/1".
                                if (url.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                                {
                                    url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + url.Substring(1);
                                }
                                WebView.Source = url;
                            }

                            // This is set even when the URL is null, so a missing URL is not
                            // fetched again.
                            _dataLoaded = true;
                        }
                    });
                });
            }
        }

        private void NextButton_OnClicked(object sender, EventArgs e)
        {
            // The request is sent only when this page is at the top of the stack, so a tap that
            // arrives after another page has been pushed does nothing.
            var view = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1];
            if (view is NDIDProductDetailPage)
            {
                FullWaitingSign.ShowWaitingSign(this);

                Task.Run(async () =>
                {
                    var result =
                        await PrinoMex.Current.Connection.SaveRequestApply(
                            PrinoMex.Current.NDIDTransactionID, _productID);

                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Codes are upper-cased before matching, so "m0444" takes the same branch
                        // as "M0444".
                        var errorCode = result.ErrorCode.ToUpper();
                        switch (errorCode)
                        {
                            case "0000": //In case the system has called service successfully.
                            {
                                // Move to the next step.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // The terms page is pushed only when IsError is false, even
                                    // though the code was "0000"; otherwise the error dialog is
                                    // shown.
                                    if (result.IsError())
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, result);
                                    }
                                    else
                                    {
                                        // These values are stored for the following pages: the
                                        // NewCustomer flow, the transaction ID parsed from
                                        // ResultID, the GUID string, product 430 and an expire
                                        // count of zero.
                                        NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.NewCustomer;
                                        PrinoMex.Current.NDIDTransactionID =
                                            Convert.ToInt32(result.ResultID);
                                        PrinoMex.Current.NDIDGuidTransactionID =
                                            result.ResultValue;
                                        PrinoMex.Current.NDIDProductID = 430;
                                        PrinoMex.Current.NDIDExpireCount = 0;

                                        await Navigation.PushAsync(new NDIDOpenAccountTermPage());
                                    }
                                });

                                break;
                            }
                            case "M0444":
                            {
                                // The same transaction values as in the success case are stored,
                                // and IsNDIDFlow is set. The email edit page is pushed only after
                                // the awaited dialog returns.
                                PrinoMex.Current.NDIDTransactionID =
                                    Convert.ToInt32(result.ResultID);
                                PrinoMex.Current.NDIDGuidTransactionID =
                                    result.ResultValue;
                                PrinoMex.Current.NDIDProductID = 430;
                                PrinoMex.Current.NDIDExpireCount = 0;
                                PrinoMex.Current.IsNDIDFlow = true;
                                await ErrorUtils.ShowErrorDialog(this, result);
                                await Navigation.PushAsync(new EmailVerification.EmailVerificationEditInfoPage(false, true));

                                break;
                            }
                            default:
                            {
                                // Any other code is handled as in OnAppearing: either the
                                // unsuccess page replaces this one or an error dialog is shown.
                                if (result.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this,
                                                new NDIDUnsuccessPage(result), 1);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }

                                break;
                            }
                        }
                    });
                });
            }
        }


        /// <summary>
        /// Returning true marks the hardware back press as handled, so this page can only be left
        /// through NavigationBack_Clicked or the next step.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private async void NavigationBack_Clicked(object sender, System.EventArgs e)
        {
            // Deep-link data and the language are reset before the pop. The waiting sign is
            // removed only after PopAsync completes.
            FullWaitingSign.ShowWaitingSign(this);
            DeferredDeeplink.ClearDeepLinkData();
            NDIDUtils.ResetLanguage(this);
            await Navigation.PopAsync();

            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
