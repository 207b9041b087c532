/*
 * Shows a payment HTML page in a modal web view and reports the outcome to a callback supplied by
 * the caller. The constructor wraps the HTML and binds the page to itself. OnAppearing shows a
 * waiting sign and wires navigation handlers: Navigating and Navigated on iOS, and the custom
 * view's OnStartLoad, OnLoadFinished and OnLoadError elsewhere. When a URL contains either
 * response page name, the shared _completed flag is set, the modal is popped after ten seconds and
 * the callback receives true. The back command reports false only while _completed is unset.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MarketPlace
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MKPCreditCardWebviewPage : ContentPage
    {
        private HtmlWebViewSource _htmlString;
        private ICommand _backToPrevious;
        private Action<bool> _callBack;
        /// <summary>
        /// Set once a response URL is seen. It stops later events from popping the modal a second
        /// time, and it stops the back command from reporting false after a success.
        /// </summary>
        private bool _completed = false;
        public HtmlWebViewSource HtmlString
        {
            get
            {
                return _htmlString;
            }
            set
            {
                _htmlString = value;
                // Raises the change so the view bound to HtmlString picks up the new source.
                this.OnPropertyChanged(nameof(HtmlString));
            }
        }
        public ICommand BackToPrevious
        {
            get
            {
                // A new Command is built on every read, and each one just calls BackClick.
                _backToPrevious = new Command(() =>
                {
                    this.BackClick();
                });
                return _backToPrevious;
            }
        }

        public MKPCreditCardWebviewPage(string htmlString, Action<bool> callBack)
        {
            // HtmlString is filled before the binding context is set, so the binding already sees
            // the page's HTML on its first read.
            this.HtmlString = new HtmlWebViewSource
            {
                Html = htmlString
            };
            _callBack = callBack;
            this.InitializeComponent();
            this.BindingContext = this;
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The sign stays up until a page finishes loading, a load fails, or a response URL
                // is reached.
                FullWaitingSign.ShowWaitingSign(this);
                if (Device.RuntimePlatform == "iOS")
                {
                    webView.Navigating += async (sender, navigatingEvent) => 
                    {
                        if(!_completed)
                        {
                            // The match is a plain substring test on the whole URL. So a URL such
                            // as ".../MKPPaymentResponse.aspx?id=5" counts, and so does either
                            // name appearing in a query string.
                            if (navigatingEvent.Url.Contains("MKPPaymentResponse.aspx") || navigatingEvent.Url.Contains("MKPPaymentResponseBack.aspx"))
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                _completed = true;
                                // _completed is set before this ten-second wait. Events that fire
                                // while the response page is still shown are therefore ignored,
                                // and only one handler pops the modal.
                                await Task.Delay(10000);
                                await this.Navigation.PopModalAsync();
                                _callBack?.Invoke(true);
                            }
                        }
                    };

                    webView.Navigated += async (sender, navigatedEvent) => 
                    {
                        if(!_completed)
                        {
                            if (navigatedEvent.Url.Contains("MKPPaymentResponse.aspx") || navigatedEvent.Url.Contains("MKPPaymentResponseBack.aspx"))
                            {
                                _completed = true;
                                await Task.Delay(10000);
                                await this.Navigation.PopModalAsync();
                                _callBack?.Invoke(true);
                                return;
                            }
                        }
                        // Any page other than a response page clears the sign when it finishes. A
                        // response page returns above, and its sign was already cleared in the
                        // Navigating handler.
                        if(!_completed)
                            FullWaitingSign.RemoveWaitingSign(this);
                    };
                }
                else
                {
                    webView.OnStartLoad += async (sender, url) => 
                    {
                        // The URL passed here can be null, so it is checked before the Contains
                        // calls.
                        if(!_completed && url != null)
                        {
                            if (url.Contains("MKPPaymentResponse.aspx") || url.Contains("MKPPaymentResponseBack.aspx"))
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                _completed = true;
                                await Task.Delay(10000);
                                await this.Navigation.PopModalAsync();
                                _callBack?.Invoke(true);
                            }
                        }
                    };

                    webView.OnLoadFinished += async (sender, url) => 
                    {
                        if(!_completed && url != null)
                        {
                            if (url.Contains("MKPPaymentResponse.aspx") || url.Contains("MKPPaymentResponseBack.aspx"))
                            {
                                _completed = true;
                                await Task.Delay(10000);
                                await this.Navigation.PopModalAsync();
                                _callBack?.Invoke(true);
                                return;
                            }
                        }
                        if(!_completed)
                            FullWaitingSign.RemoveWaitingSign(this);
                    };

                    // A load error only clears the sign. _completed and the callback are left
                    // untouched, so the user can still use the back command.
                    webView.OnLoadError += (sender, e) => 
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    };
                }
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                // The error dialog is queued on the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
        }

        private void BackClick()
        {
            try
            {
                // After a success the callback has already received true, so a later back press
                // reports nothing.
                if (_completed)
                    return;
                _callBack?.Invoke(false);
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
        }
    }
}
