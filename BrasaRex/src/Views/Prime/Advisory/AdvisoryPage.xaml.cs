/*
 * Shows an advisory's condition text as styled HTML in a WebView, lets the user pick a topic (with
 * free text for one particular choice) and submit it through AdvisoryViewModel, then replaces the
 * navigation stack with a success or failure screen. OnAppearing re-renders the HTML and restores
 * the picker-driven layout, subscribes to App messages for WebView height and link loading, and
 * hooks WebView navigation once. Tapped links reach openUrlLink, which opens only URLs found in
 * the condition text, after a confirmation prompt. The _isCilck flag is shared by the submit and
 * link flows, so while one is running, taps on either are ignored.
 */
using BrasaRex.Services;
using BrasaRex.ViewModels.Advisory;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Prime.Component;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.Advisory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvisoryPage : ContentPage
    {
        /// <summary>
        /// Guards the Navigating subscription, because OnAppearing runs on every return to the page
        /// and would otherwise attach the handler again each time.
        /// </summary>
        private bool IsSet_Navigating;
        /// <summary>
        /// Busy flag for submit and link opening; every path that sets it clears it again when done
        /// or when an exception is caught.
        /// </summary>
        private bool _isCilck = false;
        private readonly AdvisoryViewModel _vm;
        /// <summary>
        /// Text of the picked item, sent with the request; null when the picker has no selection.
        /// </summary>
        private string _selectTopic;
        /// <summary>
        /// Starts at 0, so the first OnAppearing takes the last branch of SetLayoutInitial (button
        /// shown, no entry); -1 means nothing is selected.
        /// </summary>
        private int _selectIndex = 0;
        /// <summary>
        /// True only when the pick was the second-to-last item, the choice that needs free text.
        /// </summary>
        private bool _selectLast = false;

        public AdvisoryPage(DTO.Prime.AdvisoryDetail advisoryDetail)
        {
            _vm = new AdvisoryViewModel(advisoryDetail);
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = _vm;
        }

        /// <summary>
        /// Runs on every appearance, including the return from WebDetailPage, so the HTML and the
        /// control visibility are rebuilt from the saved selection state.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetDetail();
            SetLayoutInitial();

            // Sizes the WebView to a content height delivered through App.
            MessagingCenter.Subscribe<App, double>(this, "setWebViewHeight", (sender, height) =>
            {
                conditionWebView.HeightRequest = height;
            });

            // Links can also arrive from App as strings and go through the same allow-list check
            // as WebView navigation.
            MessagingCenter.Subscribe<App, string>(this, "shouldLoadUrl", (sender, arg) =>
            {
                openUrlLink(arg);
            });

            if (!IsSet_Navigating)
            {
                conditionWebView.Navigating += webviewNavigating;
                IsSet_Navigating = true;
            }
        }

        /// <summary>
        /// The subscriptions are dropped here and added again in OnAppearing, so a hidden page
        /// stops reacting to these messages.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<App, double>(this, "setWebViewHeight");
            MessagingCenter.Unsubscribe<App, string>(this, "shouldLoadUrl");
        }

        /// <summary>
        /// Rebuilds the same visibility rules as Picker_SelectedIndexChanged from saved fields, but
        /// the free-text branch also requires an index above 0. With the free-text item selected,
        /// the button is enabled only if the entry already holds non-blank text.
        /// </summary>
        private void SetLayoutInitial()
        {
            if (_selectIndex == -1)
            {
                TopicsEntry.IsVisible = false;
                SubmitButton.IsVisible = false;
            }
            else if (_selectIndex > 0 && _selectLast == true)
            {
                TopicsEntry.IsVisible = true;
                SubmitButton.IsVisible = true;
                SubmitButton.IsEnabled = false;
                if (!string.IsNullOrWhiteSpace(TopicsEntry.Text))
                {
                    SubmitButton.IsEnabled = true;
                }
                else
                {
                    SubmitButton.IsEnabled = false;
                }
            }
            else
            {
                TopicsEntry.IsVisible = false;
                SubmitButton.IsVisible = true;
                SubmitButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Inserts Condition unescaped into a centred k element, so any markup it contains renders.
        /// BaseUrl comes from the platform's IBaseUrl so that the relative font path resolves. Any
        /// exception leaves the previous Source in place.
        /// </summary>
        private void SetDetail()
        {
            try
            {
                string htmlCss = "<html>" +
                "<head>" +
                "<meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" >" +
                "<style type=\"text/css\">" +
                "@font-face {font-family: DalviroCondensed;" +
                "src: url('Fonts/DalviroCondensed.ttf')}" +
                "* {font-family: DalviroCondensed;}" +
                "k {" +
                "font-family: DalviroCondensed;" +
                "font-size: 13;" +
                "color:rgb(83, 86, 90);" +
                "margin: 0px 0px 0px 0px;}" +
                ".center {" +
                "text-align: center;" +
                "}" +
                "</style>" +
                "</head>" +
                "<body>" +
                "<div class=\"center\">" +
                "<k>" + _vm.Condition + "</k>" +
                "</div>" +
                "</body>" +
                "</html>";

                // Assigning a new Source reloads the page, which is why openUrlLink calls this
                // method to show the condition again.
                conditionWebView.Source = new HtmlWebViewSource()
                {
                    BaseUrl = DependencyService.Get<IBaseUrl>().Get(),
                    Html = htmlCss
                };
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ItemsSource is a plain enumerable, so its items are counted by iterating. Example: with
        /// 4 items, i is 4 and index 2 (i - 2) selects free-text mode.
        /// </summary>
        private void Picker_SelectedIndexChanged(object sender, Custom.SelectedIndexChangedEventArgs e)
        {
            var obj = sender as Custom.DropleadsPicker;
            // Reset first so that only the free-text branch turns it back on.
            _selectLast = false;
            _selectIndex = obj.SelectedIndex;
            _selectTopic = obj.SelectedItem?.ToString();
            int i = 0;
            foreach (var item in obj.ItemsSource)
            {
                i++;
            }

            if (obj.SelectedIndex == -1)
            {
                TopicsEntry.IsVisible = false;
                SubmitButton.IsVisible = false;
            }
            else if (obj.SelectedIndex == i - 2)
            {
                _selectLast = true;
                TopicsEntry.IsVisible = true;
                SubmitButton.IsVisible = true;
                // Stays disabled until TopicsEntry_TextChanged sees non-blank text.
                SubmitButton.IsEnabled = false;
            }
            else
            {
                TopicsEntry.IsVisible = false;
                SubmitButton.IsVisible = true;
                SubmitButton.IsEnabled = true;
            }
            SetDetail();
        }

        /// <summary>
        /// Whitespace-only text counts as empty and keeps the button disabled.
        /// </summary>
        private void TopicsEntry_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(TopicsEntry.Text))
            {
                SubmitButton.IsEnabled = true;
            }
            else
            {
                SubmitButton.IsEnabled = false;
            }
        }

        private async void SubmitButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Ignores taps while a submission or a link prompt is in progress.
                if (!_isCilck)
                {
                    _isCilck = true;
                    FullWaitingSign.ShowWaitingSign(this);
                    // The entry text is sent even when the entry is hidden.
                    var responseSubmit = await _vm.AddAdvisoryRequest(_selectTopic, TopicsEntry.Text);

                    // Success needs both an empty ErrorMessage and Data true; anything else shows
                    // the red result screen.
                    if(string.IsNullOrEmpty(responseSubmit.ErrorMessage) && responseSubmit.Data)
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(
                            Mode.GREEN,
                            BrasaRex.Resources.PrimeResources.advisory_submit_success,
                            BrasaRex.Resources.PrimeResources.advisory_submit_remark,
                            null,
                            BrasaRex.Resources.PrimeResources.done,
                            null), 2);
                    else
                        await NavigationUtils.PushAndRemoveNavigationStack(this, 
                            new PrimeFinalScreen(Mode.RED, 
                            BrasaRex.Resources.PrimeResources.advisory_submit_unsuccessful, 
                            BrasaRex.Resources.PrimeResources.unsuccessful_result,
                            null,
                            BrasaRex.Resources.PrimeResources.done,
                            null), 2);

                    _isCilck = false;
                }
            }
            catch (Exception)
            {
                // Clears the flag after a failed request so the user can submit again.
                _isCilck = false;
            }
            finally
            {
                // Runs on every path, so the waiting sign is removed even after an exception.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Forwards each URL the WebView starts to load to the allow-list check.
        /// </summary>
        private void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                string urlRequest = e.Url;
                openUrlLink(urlRequest);
            }
            catch (Exception)
            {
                _isCilck = false;
            }
        }

        private async void openUrlLink(string urlRequest)
        {
            try
            {
                string url = urlRequest;
                var index = url.LastIndexOf('/');
                if (index == url.Length - 1)
                {
                    url = url.Substring(0, index);
                }

                string urlValidate = PrimeUtils.GetUrlLinkList(_vm.Condition).Find(item => item == url);
                if (string.IsNullOrEmpty(url) && string.IsNullOrEmpty(urlValidate))
                {
                    return;
                }
                else
                {
                    if (url == urlValidate)
                    {
                        if (!_isCilck)
                        {
                            _isCilck = true;
                            // Reloads the condition HTML before asking the user.
                            SetDetail();
                            // Opens the link only if the user confirms; the flag is cleared
                            // whether or not they do.
                            if (await DisplayAlert(BrasaRex.Resources.PrimeResources.webview_navigating_alert, url.ToString(), BrasaRex.Resources.PrimeResources.confirm_popup, BrasaRex.Resources.PrimeResources.cancel_popup))
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new WebDetailPage(url.ToString()));
                            }
                            _isCilck = false;
                        }
                    }
                    else
                    {
                        _isCilck = false;
                        return;
                    }
                }
            }
            catch (Exception)
            {
                _isCilck = false;
            }
        }
    }
}
