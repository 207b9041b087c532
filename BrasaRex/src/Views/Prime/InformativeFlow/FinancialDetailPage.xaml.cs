/*
 * Shows a privilege's name with its detail text and its condition text in two web views under two
 * tabs, and turns taps on links found in that text into a confirmation prompt that can open the
 * link on a separate page. The constructor builds the view model that supplies the name, detail
 * and condition. Each time the page appears, SetDetail rebuilds the HTML for both web views and
 * SetLayoutInitial places the two stacks in the tab control. The navigation handler is attached to
 * both web views only once; it compares each requested address with the links pulled from the
 * detail and condition text, and uses the click flag to keep prompts from overlapping.
 */
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Resources;
using BrasaRex.DTO.Prime;
using System;
using BrasaRex.ViewModels.Prime.RedemptionFlow;
using BrasaRex.Views.Prime.Component;
using System.Collections.Generic;

namespace BrasaRex.Views.Prime.InformativeFlow
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinancialDetailPage : ContentPage
    {
        /// <summary>
        /// Set after the first OnAppearing so the Navigating handlers are attached only once;
        /// OnAppearing runs on every return to the page, and without this guard each visit would
        /// add another subscription and raise one prompt per subscription.
        /// </summary>
        bool IsSet_Navigating;
        /// <summary>
        /// Supplies the privilege name, detail and condition that SetDetail puts into the HTML and
        /// that the navigation handler scans for links.
        /// </summary>
        FinancialDetailPageViewModels _vm;
        /// <summary>
        /// True while a link prompt or its page push is in progress; webviewNavigating skips
        /// matching links while it is set, and clears it when it finishes, when a non-matching
        /// address arrives, or on an exception.
        /// </summary>
        bool _isCilck;

        public FinancialDetailPage(MenuType menuType, InformativeDetailEntity informativeInfo)
        {
            _vm = new FinancialDetailPageViewModels(informativeInfo);

            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = _vm;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both web view sources are rebuilt on every appearance, so returning from the link
            // page reloads the generated HTML in both views.
            SetDetail();
            SetLayoutInitial();
            if (!IsSet_Navigating)
            {
                // The same handler serves both web views; it ignores the sender and checks the
                // address against the links from both texts.
                detailWebView.Navigating += webviewNavigating;
                conditionWebView.Navigating += webviewNavigating;
                IsSet_Navigating = true;
            }
        }

        private void SetLayoutInitial()
        {
            // Condition content goes in the second tab and detail in the first, with labels taken
            // from the resource strings.
            PageTab.Tab2Layout = ConditionStack;
            PageTab.Tab2Label = PrimeResources.privilege_condition_tab;
            PageTab.Tab1Layout = DetailStack;
            PageTab.Tab1Label = PrimeResources.privilege_detail_tab;
        }

        private void SetDetail()
        {
            try
            {
                // The name and detail are joined into the markup as they are, so any tags inside
                // them render as HTML; the custom kb and k elements get the title and body styling
                // from the style block, bold at 17 and regular at 13.
                string formattedString = "<html>" +
                                            "<head>" +
                                                "<meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" >" +
                                                "<style type=\"text/css\">" +
                                                    "@font-face {" +
                                                        "font-family: DalviroCondensed;" +
                                                        "src: url('Fonts/DalviroCondensed.ttf')" +
                                                    "}" +
                                                    "@font-face {" +
                                                        "font-family: DalviroCondensedBold;" +
                                                        "src: url('Fonts/DalviroCondensedBold.ttf')" +
                                                    "}" +
                                                    "* {" +
                                                        "font-family: DalviroCondensed;" +
                                                    "}" +
                                                    "kb {" +
                                                        "font-family: DalviroCondensedBold;" +
                                                        "font-size: 17;" +
                                                        "color:rgb(83, 86, 90);" +
                                                        "margin: 0px 0px 0px 0px;" +
                                                    "}" +
                                                    "k {" +
                                                        "font-family: DalviroCondensed;" +
                                                        "font-size: 13;" +
                                                        "color:rgb(83, 86, 90);" +
                                                        "margin: 0px 0px 0px 0px;" +
                                                    "}" +
                                                "</style>" +
                                            "</head>" +
                                            "<body>" +
                                                "<div style = \"margin: 28px 10px 0px 20px; word-wrap: break-word;\">" +
                                                    "<kb>" + _vm.PrivilegeName + "</kb>" +
                                                "</div>" +
                                                "<div style = \"margin: 5px 10px 0px 20px;\">" +
                                                    "<k>" + _vm.Detail + "</k>" +
                                                 "</div>" +
                                            "</body>" +
                                        "</html>";


                // The font files are referenced by relative paths like
                // 'Fonts/DalviroCondensed.ttf', and they only resolve against the platform base
                // URL supplied here.
                detailWebView.Source =
                new HtmlWebViewSource
                {
                    BaseUrl = DependencyService.Get<IBaseUrl>().Get(),
                    Html = (String)formattedString,
                };

                // Same document as the detail one, except that the body text is the condition and
                // the title div has no break-word wrapping.
                string formattedConditionString = "<html>" +
                                        "<head>" +
                                            "<meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" >" +
                                            "<style type=\"text/css\">" +
                                                "@font-face {" +
                                                    "font-family: DalviroCondensed;" +
                                                    "src: url('Fonts/DalviroCondensed.ttf')" +
                                                "}" +
                                                "@font-face {" +
                                                    "font-family: DalviroCondensedBold;" +
                                                    "src: url('Fonts/DalviroCondensedBold.ttf')" +
                                                "}" +
                                                "* {" +
                                                    "font-family: DalviroCondensed;" +
                                                "}" +
                                                "kb {" +
                                                    "font-family: DalviroCondensedBold;" +
                                                    "font-size: 17;" +
                                                    "color:rgb(83, 86, 90);" +
                                                    "margin: 0px 0px 0px 0px;" +
                                                "}" +
                                                "k {" +
                                                    "font-family: DalviroCondensed;" +
                                                    "font-size: 13;" +
                                                    "color:rgb(83, 86, 90);" +
                                                    "margin: 0px 0px 0px 0px;" +
                                                "}" +
                                            "</style>" +
                                        "</head>" +
                                        "<body>" +
                                            "<div style = \"margin: 28px 10px 0px 20px;\">" +
                                                "<kb>" + _vm.PrivilegeName + "</kb>" +
                                            "</div>" +
                                            "<div style = \"margin: 5px 10px 0px 20px;\">" +
                                                "<k>" + _vm.Condition + "</k>" +
                                             "</div>" +
                                        "</body>" +
                                    "</html>";

                // Any exception while building either source is swallowed below, so a failure
                // after the first assignment leaves the detail view updated and the condition view
                // unchanged.
                conditionWebView.Source =
                new HtmlWebViewSource
                {
                    BaseUrl = DependencyService.Get<IBaseUrl>().Get(),
                    Html = (String)formattedConditionString,
                };

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Runs for every navigation in either web view; only an address that matches a link taken
        /// from the detail or condition text leads to a prompt.
        /// </summary>
        async void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                string url = e.Url;

                // The raw address is normalised by PrimeUtils.GetUrlLink before it is compared
                // with the links that PrimeUtils.GetUrlLinkList pulls from the texts.
                url = PrimeUtils.GetUrlLink(url);

                List<String> urlStringDetail = PrimeUtils.GetUrlLinkList(_vm.Detail);
                List<String> urlStringCondition = PrimeUtils.GetUrlLinkList(_vm.Condition);

                string urlLink = string.Empty;
                if (urlStringDetail.Count > 0)
                {
                    // List.Find returns null when nothing matches, so urlLink can become null
                    // here, and the condition list is then searched as well.
                    urlLink = urlStringDetail.Find(item => item == url);
                }
                if (urlStringCondition.Count > 0 && String.IsNullOrEmpty(urlLink))
                {
                    urlLink = urlStringCondition.Find(item => item == url);
                }

                // Worked case: if the detail text contains link A and the user taps it, url is A
                // and Find returns A, so the two are equal and the prompt runs; for an address B
                // in neither list, urlLink is null or empty, url differs from it, and only the
                // flag is reset.
                if (!String.IsNullOrEmpty(url) || !String.IsNullOrEmpty(urlLink))
                {
                    if (url != urlLink)
                    {
                        _isCilck = false;
                    }
                    else
                    {
                        // Blocks a second prompt while one is being awaited, since the handler is
                        // async void and further Navigating events can arrive during the awaits.
                        if (!_isCilck)
                        {
                            _isCilck = true;
                            // Reassigns both web view sources so the views reload the generated
                            // HTML.
                            SetDetail();
                            if (await DisplayAlert(PrimeResources.webview_navigating_alert,
                                              url, PrimeResources.confirm_popup, PrimeResources.cancel_popup))
                            {
                                // Only a confirmed prompt opens the link, on a page pushed without
                                // the tab bar.
                                await NavigationUtils.PushPageWithoutTabBar(this, new WebDetailPage(url.ToString()));
                            }
                            // Cleared once the prompt and any push have completed, so the next
                            // tapped link can prompt again.
                            _isCilck = false;
                        }

                    }
                }

            }


            catch (Exception)
            {
                // An exception escaping an async void method would be raised on the
                // synchronization context; here it is caught and the flag cleared so that later
                // links are not blocked.
                _isCilck = false;
            }
        }
    }
}
