/*
 * Shows a news item's name and detail text as a styled HTML page inside a web view, and turns taps
 * on links in that text into a confirmation prompt before opening them in a separate page. The
 * constructor wraps the detail in a view model that serves both as the binding context and as the
 * source of the values spliced into the HTML. OnAppearing rebuilds the HTML each time the page
 * shows and hooks the navigation handler once. The handler compares each requested URL with the
 * links found in the detail text and prompts only on an exact match.
 */
using BrasaRex.Custom;
using BrasaRex.DTO.Prime;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Prime.InformativeFlow;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.InformativeFlow
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsDetailTextPage : ContentPage
    {
        /// <summary>
        /// Set after the first subscription so that showing the page again does not attach a second
        /// Navigating handler, which would run the prompt logic twice per tap.
        /// </summary>
        bool IsSet_Navigating = false;
        /// <summary>
        /// True while a confirmation prompt is in progress, so further navigation events during
        /// that time do not open another prompt.
        /// </summary>
        private bool _isCilck = false;
        private readonly NewsDetailPageViewModel _vm;
        public NewsDetailTextPage(InformativeDetail informativeDetail)
        {
            _vm = new NewsDetailPageViewModel(informativeDetail);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetDetail();
            if (!IsSet_Navigating)
            {
                detailWebView.Navigating += webviewNavigating;
                IsSet_Navigating = true;
            }
        }

        private void SetDetail()
        {
            try
            {
                // The font URLs are relative and resolve against the BaseUrl set below; the kb
                // element carries the privilege name and k carries the detail text.
                string webViewSting = @"<html>" +
                            @"<head>" +
                                @"<meta name=""viewport"" content=""width=device-width,initial-scale=1,maximum-scale=1"" >" +
                                @"<style type=""text/css"">" +
                                @"@font-face {" +
                                    @"font-family: DalviroCondensed;" +
                                    @"src: url('Fonts/DalviroCondensed.ttf')" +
                                @"}" +
                                @"@font-face {" +
                                   @"font-family: DalviroCondensedBold;" +
                                   @"src: url('Fonts/DalviroCondensedBold.ttf')" +
                                @"}" +
                                @"* {font-family: DalviroCondensed;}" +
                                @"kb {font-family: DalviroCondensedBold;font-size: 17;color:rgb(83, 86, 90);margin: 0px 0px 0px 0px;}" +
                                @"k {font-family: DalviroCondensed;font-size: 13;color:rgb(83, 86, 90);margin: -20px 0px 0px 0px;}" +
                                @"</style>" +
                            @"</head>" +
                            @"<body>" +
                                @"<div style = ""margin: 28px 10px 0px 25px; word-wrap: break-word;"">" +
                                @"<kb>" + _vm.PrivilegeName + "</kb>" +
                                @"</div>" +
                                @"<div style = ""margin: 16px 10px 0px 25px;"">" +
                                @"<k>" + _vm.Detail + "</k>" +
                                @"</div>" +
                            @"</body>" +
                            @"</html>";

                // BaseUrl comes from the platform's IBaseUrl service, giving the relative font
                // paths in the HTML a location to load from.
                detailWebView.Source = new HtmlWebViewSource
                {
                    BaseUrl = DependencyService.Get<BrasaRex.Services.IBaseUrl>().Get(),
                    Html = webViewSting
                };
            }
            catch (Exception e)
            {

            }
        }

        private async void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                string url = e.Url.TrimEnd();
                var findLastOf = url.LastIndexOf('/');
                url = findLastOf == url.Length - 1 ? url.Substring(0, findLastOf) : url;

                // Find returns null when no extracted link equals the URL, which the checks below
                // treat like an empty value.
                var urlList = PrimeUtils.GetUrlLinkList(_vm.Detail);

                var urlClick = urlList.Find(item => item == url);

                if (string.IsNullOrEmpty(url) && string.IsNullOrEmpty(urlClick))
                {
                    return;
                }

                // Any URL that is not exactly one of the detail's links gets no prompt; e.Cancel
                // is not set, so the web view proceeds with it.
                if ((!string.IsNullOrEmpty(url) || !string.IsNullOrEmpty(urlClick)) && url != urlClick)
                {
                    _isCilck = false;
                    return;
                }

                if (_isCilck == false)
                {
                    _isCilck = true;
                    // Reloading the detail HTML puts the news text back in the web view instead of
                    // the tapped link's page.
                    SetDetail();
                    // The tapped URL is the alert message; a true result means the user chose
                    // confirm.
                    if (await DisplayAlert(PrimeResources.webview_navigating_alert, url, PrimeResources.confirm_popup, PrimeResources.cancel_popup))
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new Component.WebDetailPage($"{url}"));
                    }
                    _isCilck = false;
                }
            }
            catch (Exception)
            {
                // Cleared here as well, so a failure does not leave later taps unable to prompt.
                _isCilck = false;
            }
        }

    }
}
