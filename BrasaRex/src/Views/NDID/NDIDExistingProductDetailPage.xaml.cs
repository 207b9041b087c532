/*
 * Shows a product detail page whose body is a web view loaded from content published for the
 * page's product code, and lets the user continue into an existing-account application. On first
 * appearance, a background task fetches the content, switches the activity indicator on the main
 * thread, and picks a language-specific URL, expanding a leading "~" into the server and NDID
 * service path. The next button submits the application at most once while a submission is
 * pending, and the reply's error code chooses between the terms page, an email-verification page,
 * an unsuccessful page or an error dialog. Hardware back is swallowed, so only the page's own back
 * control pops it.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.NDIDExistingCasa;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.Helpers;
using BrasaRex.Views.EmailVerification;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingProductDetailPage : ContentPage
    {
        /// <summary>
        /// Raises a property change notification on each set so a bound indicator can update;
        /// OnAppearing only sets it on the main thread.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            get { return _isActivityIndicatorRunning; }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        private int _productID;

        private bool _isActivityIndicatorRunning;
        /// <summary>
        /// Set only after a successful load, so a failed fetch is tried again on the next
        /// appearance while loaded content is not fetched twice.
        /// </summary>
        private bool _dataLoaded;

        /// <summary>
        /// True means a tap on next is accepted; cleared while a submission runs and restored on
        /// appearing or after an exception.
        /// </summary>
        private bool nextButtonClicked = true;
        //Init page
        public NDIDExistingProductDetailPage(int productID = 432)
        {
            this._productID = productID;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Re-arms next whenever the page comes back into view, for example after returning
            // from a page pushed by an earlier tap.
            nextButtonClicked = true;

            try
            {
                if (!_dataLoaded)
                {
                    // The fetch runs off the UI thread, so every UI change, including the
                    // indicator, is posted back with BeginInvokeOnMainThread.
                    Task.Run(async () =>
                    {
                        Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = true);
                        var result = await PrinoMex.Current.Connection.GetContentPublishedByProductCode(_productID);
                        Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = false);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (result.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                            else
                            {
                                // Language "th" selects ActionURL1; any other language uses
                                // ActionURLEN1.
                                string webViewSrc = PrinoMex.Current.Language == "th" ? result.ActionURL1 : result.ActionURLEN1;

                                if (webViewSrc != null)
                                {
                                    // Example: "~/x.html" becomes ServerUrl + NDIDServicePath +
                                    // "/x.html", with only the tilde dropped.
                                    if (webViewSrc.StartsWith("~", StringComparison.Ordinal))
                                    {
                                        webViewSrc = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + webViewSrc.Substring(1);
                                    }
                                    WebView.Source = webViewSrc;
                                }

                                _dataLoaded = true;
                            }
                        });

                    });

                }
            }
            catch (Exception ex)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press.
            return true;
        }

        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // Runs on every tap, even one the check below then ignores.
                NDIDExistingModel.Instance.ClearInstance();

                // Proceeds only when this page is on top of the stack and no submission is
                // pending, so a repeat tap does nothing.
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is NDIDExistingProductDetailPage && nextButtonClicked)
                {

                    FullWaitingSign.ShowWaitingSign(this);
                    nextButtonClicked = false;
                    var result = await PrinoMex.Current.Connection.SaveApplyExistingCASA();

                    switch (result.ErrorCode.ToUpper())
                    {
                        case "0000":

                            // Posted and not awaited, so the handler carries on past the switch
                            // while this runs later on the main thread.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    if (result.IsError())
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, result);
                                    }
                                    else
                                    {
                                        // Shown again because the removal after the switch can run
                                        // before this callback does.
                                        FullWaitingSign.ShowWaitingSign(this);
                                        // ResultID must parse as an int or Convert throws in this
                                        // posted callback, which the outer catch does not cover, so
                                        // the callback has its own.
                                        PrinoMex.Current.NDIDTransactionID = Convert.ToInt32(result.ResultID);
                                        PrinoMex.Current.NDIDGuidTransactionID = result.ResultValue;
                                        PrinoMex.Current.PostPageView("ApplyPdPaTerm", "ApplyNewAccount");
                                        await Navigation.PushAsync(new Views.NDIDExistingCasa.NDIDExistingOpenAccountTermAndAgreePage_new());
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    nextButtonClicked = true;
                                    await ErrorUtils.ShowErrorDialog(this, ex);
                                }
                            });

                            break;

                        case "M0444":
                            // On this code, nextButtonClicked stays false until the page appears
                            // again.
                            PrinoMex.Current.IsNDIDFlow = true;
                            await ErrorUtils.ShowErrorDialog(this, result);
                            await Navigation.PushAsync(new EmailVerificationEditInfoPage(false, true));
                            break;

                        default:
                            // The unsuccessful page receives the whole result; otherwise the error
                            // is shown on this page.
                            if (result.IsUnsuccessPage == true)
                                await Navigation.PushAsync(new NDIDExistingUnsuccessPage(result));
                            else
                                await ErrorUtils.ShowErrorDialog(this, result);
                            break;

                    }
                    FullWaitingSign.RemoveWaitingSign(this);
                }

            }
            catch (Exception ex)
            {
                // Re-enables next so the user can retry after a thrown error.
                FullWaitingSign.RemoveWaitingSign(this);
                nextButtonClicked = true;
                await ErrorUtils.ShowErrorDialog(this, ex);
            }

        }

        private async void NavigationBack_Clicked(object sender, EventArgs e)
        {
            // The waiting sign covers the page while the pop is awaited.
            FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
