/*
 * Hosts the card-payment web view and watches its navigation until a URL containing
 * "TAPaymentResponse.aspx" appears, then waits ten seconds, closes this modal page and reports
 * success to the view model. Handlers are attached once the binding context is set. iOS uses the
 * standard Navigating and Navigated events, and other platforms use the webView control's
 * OnStartLoad, OnLoadFinished and OnLoadError events. A full-screen waiting sign is shown when a
 * load starts and removed when a non-response page finishes or, off iOS, fails. The shared
 * completed flag lets only the first matching event pop the page.
 */
using BrasaRex.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TACreditCardWebViewPage : ContentPage
	{
        public EventHandler ProcessComplete;
        /// <summary>
        /// Set synchronously by whichever handler first sees the response URL, before any await, so
        /// a start event and a finish event of the same navigation cannot both pop the modal page.
        /// </summary>
        bool completed = false;
        public TACreditCardWebViewPage()
        {
            InitializeComponent();
            // Handlers need the view model, so wiring waits for the binding context instead of
            // running in the constructor; vm is null when the context is not a
            // TACreditCardWebViewModel.
            BindingContextChanged += (sender, e) =>
            {
                TACreditCardWebViewModel vm = BindingContext as TACreditCardWebViewModel;
                Process(vm);
            };

        }
        void Process(TACreditCardWebViewModel vm)
        {
            // Local flag captured by every handler below, so several start events in a row show
            // the waiting sign only once until a finish or error hides it again.
            var isShowWaitingSign = false;
            if (Device.RuntimePlatform == Device.iOS)
            {
                webView.Navigating += async (sender, navigatingEvent) =>
                {
                    if(!isShowWaitingSign)
                    {
                        isShowWaitingSign = true;
                        Custom.FullWaitingSign.ShowWaitingSign(this);
                    }                    
                    // Checking on Navigating as well as Navigated catches the response page as
                    // soon as it starts loading.
                    if (!completed && navigatingEvent.Url.Contains("TAPaymentResponse.aspx"))
                    {
                        completed = true;
                        // The response page stays on screen for ten seconds before the modal is
                        // popped, and the view model is notified only after the pop.
                        await Task.Delay(10000);
                        await Navigation.PopModalAsync();
                        await vm?.ProcessComplete(true);
                    }
                };
                webView.Navigated += async (sender, navigatedEvent) =>
                {
                    if (!completed && navigatedEvent.Url.Contains("TAPaymentResponse.aspx"))
                    {
                        completed = true;
                        await Task.Delay(10000);
                        await Navigation.PopModalAsync();
                        await vm?.ProcessComplete(true);
                    }
                    else if (!completed)
                    {
                        // Any other page that finishes loading hides the sign; once completed is
                        // set, the sign is left up until the page closes.
                        Custom.FullWaitingSign.RemoveWaitingSign(this);
                        isShowWaitingSign = false;
                    }
                };
            }
            else
            {
                webView.OnStartLoad += async (sender, url) =>
                {
                    if(!isShowWaitingSign)
                    {
                        Custom.FullWaitingSign.ShowWaitingSign(this);
                        isShowWaitingSign = true;
                        
                    }                    
                    // The URL arrives here as a plain string, so it is null-checked before
                    // Contains is called.
                    if (!completed && url!=null && url.Contains("TAPaymentResponse.aspx"))
                    {
                        completed = true;
                        await Task.Delay(10000);
                        await Navigation.PopModalAsync();
                        await vm?.ProcessComplete(true);
                    }
                };
                webView.OnLoadFinished += async (sender, url) =>
                {
                    if (!completed && url != null && url.Contains("TAPaymentResponse.aspx"))
                    {
                        completed = true;
                        await Task.Delay(10000);
                        await Navigation.PopModalAsync();
                        await vm?.ProcessComplete(true);
                    }
                    else if (!completed)
                    {
                        Custom.FullWaitingSign.RemoveWaitingSign(this);
                        isShowWaitingSign = false;
                    }
                };
                // Errors only hide the sign and leave completed false, so a later load can still
                // reach the response page.
                webView.OnLoadError += (sender, e)=> {
                    Custom.FullWaitingSign.RemoveWaitingSign(this);
                    isShowWaitingSign = false;
                };
            }
        }        
    }
}
