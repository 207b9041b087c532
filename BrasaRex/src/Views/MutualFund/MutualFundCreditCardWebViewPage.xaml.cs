/*
 * Hosts a card payment page in a modally shown web view and watches its navigation to detect the
 * payment response page. When the binding context is set, Process attaches platform-specific
 * handlers: the standard Navigating and Navigated events on iOS, and the web view's OnStartLoad,
 * OnLoadFinished and OnLoadError events elsewhere. Load starts show a full-page waiting sign, and
 * finishes or errors remove it. The first URL containing "CBSPaymentResponse.aspx" sets the shared
 * completed flag, waits, pops the modal page and passes true to the view model's ProcessComplete.
 */
using BrasaRex.Common;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundCreditCardWebViewPage : ContentPage
    {
        public EventHandler ProcessComplete;
        /// <summary>
        /// Once this is set by any handler, later events neither pop the page again nor remove the
        /// waiting sign.
        /// </summary>
        private bool completed = false;

        public MutualFundCreditCardWebViewPage()
        {
            InitializeComponent();
            // Each binding context change runs Process again and attaches another set of web view
            // handlers. vm is null when the context is not a MutualFundCreditCardWebViewModel; the
            // page then still pops, but no view model is told.
            this.BindingContextChanged += (sender, e) =>
            {
                var vm = BindingContext as ViewModels.MutualFundCreditCardWebViewModel;
                Process(vm);
            };
        }

        private void Process(ViewModels.MutualFundCreditCardWebViewModel vm)
        {
            // All handlers from one Process call share this flag, so a chain of three redirects
            // shows the sign once until a finish clears it.
            bool isShowWaitingSign = false;
            if(Device.RuntimePlatform == "iOS")
            {
                this.webView.Navigating += async (sender, navigatingEvent) => {
                    if (!isShowWaitingSign)
                    {
                        isShowWaitingSign = true;
                        FullWaitingSign.ShowWaitingSign(this);
                    }
                    if (!this.completed && navigatingEvent.Url.Contains("CBSPaymentResponse.aspx"))
                    {
                        this.completed = true;

                        // The response page stays visible for 10000 ms before the modal page is
                        // popped.
                        await Task.Delay(10000);
                        await Navigation.PopModalAsync();
                        if (vm != null)
                            await vm.ProcessComplete(true);
                    }
                };

                this.webView.Navigated += async (sender, navigatedEvent) => {
                    if (!this.completed && navigatedEvent.Url.Contains("CBSPaymentResponse.aspx"))
                    {
                        this.completed = true;

                        await Task.Delay(10000);
                        await Navigation.PopModalAsync();
                        if (vm != null)
                            await vm.ProcessComplete(true);
                    }
                    else if(!this.completed)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        isShowWaitingSign = false;
                    }
                };
            }
            else
            {
                this.webView.OnStartLoad += async (sender, url) =>
                {
                    if (!isShowWaitingSign)
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        isShowWaitingSign = true;
                    }
                    // Unlike the iOS branch, this branch checks url for null before matching it.
                    if (!this.completed && url != null && url.Contains("CBSPaymentResponse.aspx"))
                    {
                        this.completed = true;

                        await Task.Delay(10000);
                        await Navigation.PopModalAsync();
                        if (vm != null)
                            await vm.ProcessComplete(true);
                    }
                };
                this.webView.OnLoadFinished += async (sender, url) =>
                {
                    if (!this.completed && url != null && url.Contains("CBSPaymentResponse.aspx"))
                    {
                        this.completed = true;

                        await Task.Delay(10000);
                        await Navigation.PopModalAsync();
                        if (vm != null)
                            await vm.ProcessComplete(true);
                    }
                    else if (!this.completed)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        isShowWaitingSign = false;
                    }
                };
                // Errors clear the sign even after completion, unlike the finish handlers.
                this.webView.OnLoadError += (sender, e) =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    isShowWaitingSign = false;
                };
            }
        }

        void Handle_SizeChanged(object sender, System.EventArgs e)
        {
            // Keeps the web view as tall as the page on every resize.
            this.webView.HeightRequest = this.Height;
        }
    }
}
