/*
 * Shows a terms document in a web view and, once the user agrees, asks the server for the investor
 * type that matches the answers passed in. Loading starts each time the page appears and runs on a
 * background task, so every UI update is marshalled back to the main thread. On a successful
 * result the page pushes the investor type page and removes itself. The hardware back button is
 * swallowed throughout.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Alert;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Robo
{
    public partial class RoboDisclaimerPage : ContentPage
    {
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        public string MSG_Close = "RoboTERM";
        private string _tltletxt;
        public string Titletxt
        {
            get
            {
                return _tltletxt;
            }

            set
            {
                _tltletxt = value;
                // BindingContext is this page, so raising the change notification is what
                // refreshes the bound title.
                OnPropertyChanged("Titletxt");
            }
        }

        private string _tcversion;
        public string TCVersion
        {
            get
            {
                return _tcversion;
            }

            set
            {
                _tcversion = value;
                OnPropertyChanged("TCVersion");
            }
        }

        private RequestSMASolutionData Ans = new RequestSMASolutionData();
        /// <summary>
        /// Base address that every relative terms path is appended to; it is read once, when the
        /// page is constructed.
        /// </summary>
        private string full_path = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;

        public RoboDisclaimerPage(RequestSMASolutionData ans)
        {
            Ans = ans;
            // Set before InitializeComponent; bindings read the value once BindingContext is
            // assigned below.
            Titletxt = RoboResources.Robo_Disclaimer;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Not awaited, so the page view below is posted without waiting for the terms to load.
            Task.Run(async () =>
            {
                await OnLoadTerms();
            });

            PrinoMex.Current.PostPageView("SmartAdvisorWarningInformation", "SmartAdvisor");
        }

        private async Task OnLoadTerms()
        {

            try
            {
                // An enum's hash code is its underlying integer, so this sends that number as
                // text.
                var codetype = SubTypeTermandConditions.Robo.GetHashCode().ToString();

                var terms = await connection.GetContentTermAndCond(codetype, PrinoMex.Current.Language);

                string termUrl = "";
                if (terms != null && !terms.IsError())
                {
                    // Only "th" selects the Thai path; any other language uses the English one.
                    termUrl = PrinoMex.Current.Language == "th" ? terms.KMAHTMLPathTH : terms.KMAHTMLPathEN;
                    if (termUrl != null && !string.IsNullOrEmpty(termUrl) && !string.IsNullOrWhiteSpace(termUrl))
                    {
                        // For example, "~/docs/a%20b.html" becomes "/docs/a b.html".
                        termUrl = termUrl.GetValueOrDefault("").StartsWith("~") ? termUrl.Substring(1) : termUrl;
                        termUrl = termUrl.GetValueOrDefault("").Replace("%20", " ");
                        TCVersion = terms.Version;
                    }

                    // A null or empty path still gets here and leaves just the base address.
                    termUrl = full_path + termUrl;

                    // Appends a day-month-year-hour-minute-second stamp, with "&" if a query
                    // already exists and "?" otherwise, so each load requests a distinct URL.
                    if (termUrl.Contains("?"))
                    {
                        termUrl = termUrl + "&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                    }
                    else
                    {
                        termUrl = termUrl + "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        WebView1.Uri = termUrl;
                    });
                    return;
                }
                else
                {
                    // Also reached when the response is null, in which case the alert has no
                    // message; the page is then popped.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                        await Navigation.PopAsync();
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                }

            }
            catch (Exception)
            {
            }
        }

        public void AgreeButtonClick(Object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorWarningAccept", "Y");

                // Runs off the main thread, so the navigation that follows is marshalled back to
                // it.
                Task.Run(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    var roboInvestor = new RoboInvestorTypeEntity();

                    var roboInvestorRequest = PrinoMex.Current.Connection.GetSMAInvestorType(Ans);
                    roboInvestor = await roboInvestorRequest;

                    // Logged once the request completes, whatever its result.
                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.INVESTOR_TYPE);

                    FullWaitingSign.RemoveWaitingSign(this);

                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        if (roboInvestor != null && !roboInvestor.IsError())
                        {
                            // The disclaimer is removed after the push, so going back from the
                            // investor type page skips it.
                            await this.PushPageWithoutTabBar(new RoboInvestorTypePage(Ans.ans, roboInvestor));
                            Navigation.RemovePage(this);
                        }
                        else
                        {                           
                            await this.ShowErrorDialog(roboInvestor);
                        }

                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                });
            }
            catch (Exception)
            {

            }
        }

        protected void Handle_LoadingFinish(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returning true consumes the back press, so the page can only be left through its own
        /// actions.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            return true;
        }
    }
}
