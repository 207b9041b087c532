/*
 * Shows the terms and conditions for a debenture subtype and gates the Agree button on the user
 * having read them. On its first appearance the page fetches the terms content record from the
 * server in the background. It builds a URL from the server path plus the language-specific HTML
 * path, then points the web view at that URL on the main thread. The Agree button starts disabled
 * and is enabled once the remark scroll view is scrolled to within 20 units of its bottom.
 * Agreeing pushes the account-opening form, and Close or Disagree pop this page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Contents = BrasaRex.DTO.WebContentEntity;

namespace BrasaRex.Views.Debenture {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class DebentureTermandConPage : ContentPage {

        BrasaRex.DTO.SubTypeTermandConditions _subType;
        /// <summary>
        /// Set on the main thread right after the web view gets its URL, so later appearances, such
        /// as coming back from the form, do not fetch again.
        /// </summary>
        bool _termLoaded;
        bool _isBusy;
        public bool IsBusy {
            get {
                return _isBusy;
            }
            set {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }
        /// <summary>
        /// Server URL and service path are joined with no separator, so the content path added
        /// later supplies any leading slash.
        /// </summary>
        string full_path = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;
        SyrorelConnection connection = PrinoMex.Current.Connection;
        public DebentureTermandConPage(BrasaRex.DTO.SubTypeTermandConditions subtype) {
            _subType = subtype;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to the page itself lets the XAML reach IsBusy, whose setter raises the
            // change notification.
            BindingContext = this;
            AgreeButton.IsEnabled = false;
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.iOS) {
                DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
            }
            if (!_termLoaded)
            {
                // The fetch runs off the UI thread, and OnLoadTerms marshals its control updates
                // back through BeginInvokeOnMainThread.
                Task.Run(async () => { await OnLoadTerms(); });
            }

        }

        private async Task OnLoadTerms () {
            try {
                IsBusy = true;
                // The content item ID sent to the server is the subtype's hash code, as a string.
                string itemID = _subType.GetHashCode().ToString();
                var Term_list = await connection.GetContentTermAndCond(itemID, PrinoMex.Current.Language);
                string TermUrl = "";
                if (Term_list != null && !Term_list.IsError()) {
                    // The Thai path is used only for language "th", and every other language gets
                    // the English path.
                    TermUrl = (PrinoMex.Current.Language == "th" ? Term_list.KMAHTMLPathTH : Term_list.KMAHTMLPathEN);
                    if (!string.IsNullOrEmpty(TermUrl) && !string.IsNullOrWhiteSpace(TermUrl)) {
                        // A leading "~" is dropped and "%20" becomes a space; for example
                        // "~/Terms/My%20Terms.html" becomes "/Terms/My Terms.html".
                        TermUrl = TermUrl.GetValueOrDefault ("").StartsWith ("~") ? TermUrl.Substring (1) : TermUrl;
                        TermUrl = TermUrl.GetValueOrDefault ("").Replace ("%20", " ");
                    }
                    TermUrl = full_path + TermUrl;

                    // A timestamp version parameter is appended, joined with "&" when a query
                    // string already exists and with "?" otherwise, e.g.
                    // "...html?version=25121430" style digits in ddMMyyyyHHmmss form.
                    if (TermUrl.Contains ("?")) {
                        TermUrl = TermUrl + "&version=" + DateTime.Now.ToString ("ddMMyyyyHHmmss", new CultureInfo ("en-AU"));
                    } else {
                        TermUrl = TermUrl + "?version=" + DateTime.Now.ToString ("ddMMyyyyHHmmss", new CultureInfo ("en-AU"));
                    }
                    Device.BeginInvokeOnMainThread (() => {
                        WebView.Uri = TermUrl;
                        _termLoaded = true;
                        Task.Delay (TimeSpan.FromSeconds (3));
                        if(PrinoMex.Current.Language == "th") {
                            TitleHeader.Text = "ข้อสงวนสิทธิ์เกี่ยวกับความรับผิดชอบของธนาคาร";
                        }else {
                            TitleHeader.Text = "ข้อสงวนสิทธิ์เกี่ยวกับความรับผิดชอบของธนาคาร";
                        }
                    });
                    IsBusy = false;
                }
            } catch (Exception) {
            }
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                NavigationUtils.PopPage(this);
            }
            catch (Exception ee)
            {

            }
        }

        private void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                NavigationUtils.PopPage(this);
            }
            catch (Exception ee)
            {

            }
        }

        private async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            // The form is pushed on top, so this page stays on the navigation stack beneath it.
            await NavigationUtils.PushPageWithoutTabBar(this, new NDIDOpenAccountFormPage());
        }

        private void WebView_ScrolledToBottom(object sender, EventArgs e)
        {
            try
            {

            }
            catch (Exception ee)
            {

            }
        }

        protected void Handle_LoadingFinish (object sender, EventArgs e)
        {
            try
            {
                // The full-screen waiting sign is taken down once the web view reports that
                // loading has finished.
                FullWaitingSign.RemoveWaitingSign (this);
            }
            catch (Exception)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign (this);
            }
        }

        private void RemarkConfirm_Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                var scrollview = (ScrollView)sender;
                // With content height 1000 and view height 600, the button enables once ScrollY
                // reaches 380. Nothing disables it again afterwards.
                if ((scrollview.ContentSize.Height - scrollview.Height) - 20 <= e.ScrollY)
                {
                    AgreeButton.IsEnabled = true;
                }
            }
            catch (Exception ee)
            {

            }
        }
    }
}
