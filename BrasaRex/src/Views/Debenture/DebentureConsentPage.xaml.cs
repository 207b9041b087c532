/*
 * Shows a terms-and-conditions document fetched from the server in one of two web views, and
 * passes the user's agree, disagree or close choice to a DebentureConsentCallBack. The constructor
 * picks the view: WebView2 with a remark checkbox when isUseRemaskConfirm is true, otherwise
 * WebView1. It shows the waiting sign and hands the page and the chosen view to
 * callback.OnLoadPage. On first appearance OnLoadTerms builds the document URL on a background
 * task, sets it on the visible view on the main thread, and then OnAfterLoadTerms runs. Whether
 * Agree is enabled depends on the checkbox and, when IsCheckScroll is set, on reaching the bottom
 * of the document.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System.Globalization;
using BrasaRex.Services;
using BrasaRex.Views.Newsfeed;
using BrasaRex.Views.OpenAccount.Online;
using static BrasaRex.Views.Debenture.DebentureConsentPage;
using BrasaRex.Views.Profile;
using BrasaRex.Views.Support.Repairform;
using System.Collections.Generic;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureConsentPage : ContentPage
    {
        public SubTypeTermandConditions _subType;
        protected DebentureConsentCallBack _debentureConsentCallBack;
        /// <summary>
        /// Back shows BackNavigationBar with a caption in NavigationBartxt; any other value shows
        /// CloseNavigationBar.
        /// </summary>
        public enum NavigationBarMode
        {
            Back = 1,
            Close = 2
        }

        public Object[] Data { get; set; }
        private string _navigationbartxt;
        /// <summary>
        /// These setters raise property-change notifications because the constructor makes the page
        /// its own BindingContext, so bound elements refresh when a value is assigned.
        /// </summary>
        public string NavigationBartxt
        {
            get { return _navigationbartxt; }
            set
            {
                _navigationbartxt = value;
                OnPropertyChanged("NavigationBartxt");
            }
        }
        private string _tltletxt;
        public string Titletxt
        {
            get { return _tltletxt; }
            set
            {
                _tltletxt = value;
                OnPropertyChanged("Titletxt");
            }
        }

        private string _tcversion;
        /// <summary>
        /// Set from terms.Version only on the branches of OnLoadTerms that rewrite the returned
        /// path; otherwise it keeps its previous value.
        /// </summary>
        public string TCVersion
        {
            get { return _tcversion; }
            set
            {
                _tcversion = value;
                OnPropertyChanged("TCVersion");
            }
        }

        /// <summary>
        /// Starts true when there is no remark checkbox, so Agree needs no tick; in remark mode it
        /// starts false and flips on each tap.
        /// </summary>
        public bool IsCheckBox { get; set; }
        public bool IsCheckBoxNDID { get; set; }
        public bool IsDigitalLendingTermCallBack { get; set; }
        public bool IsCheckScroll { get; set; }
        /// <summary>
        /// Set on the main thread only after a URI is assigned, so the sim path and the error paths
        /// leave it false.
        /// </summary>
        private bool _termLoaded;
        /// <summary>
        /// Only set when IsCheckScroll is true; OnCheckBoxClicked reads it to keep Agree disabled
        /// until the user has scrolled.
        /// </summary>
        private bool _scrolledToBottom;
        private bool _isNDID;
        public bool IsNDID
        {
            get { return _isNDID; }
            set
            {
                _isNDID = value;
                OnPropertyChanged("IsNDID");
            }
        }

        /// <summary>
        /// Delegates to the full constructor with the remark checkbox, the scroll check and NDID
        /// mode all turned off.
        /// </summary>
        public DebentureConsentPage(SubTypeTermandConditions subtype, DebentureConsentCallBack callback, string remasktxt = null, string tltletxt = null, string navigationBartxt = null, NavigationBarMode navimode = NavigationBarMode.Close)
        : this(subtype, callback, false, remasktxt, tltletxt, navigationBartxt, navimode, false, false)
        {
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the base URL is read once when
        /// the page is created and later connection changes are not picked up.
        /// </summary>
        string full_path = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;
        SyrorelConnection connection = PrinoMex.Current.Connection;
        public DebentureConsentPage(SubTypeTermandConditions subtype, DebentureConsentCallBack callback, bool isUseRemaskConfirm, string remasktxt = null, string tltletxt = null, string navigationBartxt = null, NavigationBarMode navimode = NavigationBarMode.Close, bool isCheckScroll = false, bool isNDID = false)
        {
            _subType = subtype;
            Titletxt = tltletxt;
            IsCheckScroll = isCheckScroll;
            IsNDID = isNDID;
            _debentureConsentCallBack = callback;
            // Must run before any named element such as BackNavigationBar or WebView1 is used
            // below.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            if (NavigationBarMode.Back == navimode)
            {
                BackNavigationBar.IsVisible = true;
                NavigationBartxt = navigationBartxt.GetValueOrDefault(StringResources.button_back);
            }
            else
            {
                CloseNavigationBar.IsVisible = true;
            }
            if (string.IsNullOrEmpty(Titletxt))
            {
                lblTitle.IsVisible = false;
            }
            BindingContext = this;
            // The sign is removed by Handle_LoadingFinish when the web view finishes loading, or
            // earlier by the sim and error paths of OnLoadTerms.
            FullWaitingSign.ShowWaitingSign(this);
            if (isUseRemaskConfirm)
            {
                callback.OnLoadPage(this,WebView2);
            }
            else
            {
                callback.OnLoadPage(this, WebView1);
            }
            // In remark mode Agree starts disabled through UpdateAgreeButton(false); otherwise it
            // starts enabled.
            IsCheckBox = !isUseRemaskConfirm;
            BtnCheckBox.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            CheckboxTerm.IsVisible = isUseRemaskConfirm;
            RemarkConfirm.IsVisible = isUseRemaskConfirm;
            WebView1.IsVisible = !isUseRemaskConfirm;
            LbCheckBox.Text = CreditCardResources.GetCash_label_tc_remark_title;
            if (isUseRemaskConfirm)
            {
                UpdateAgreeButton(IsCheckBox);
                if (!remasktxt.IsNullOrEmpty())
                {
                    LbCheckBox.Text = remasktxt;
                }
            }
            else
            {
                AgreeButton.IsEnabled = true;
            }

            // Applied last, so the scroll requirement overrides both earlier settings until
            // WebView_ScrolledToBottom enables Agree.
            if (IsCheckScroll)
            {
                AgreeButton.IsEnabled = false;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_termLoaded)
            {
                // The load runs off the UI thread, so OnLoadTerms sends every UI change through
                // BeginInvokeOnMainThread. OnLoadTerms catches its own exceptions, so
                // OnAfterLoadTerms is called after every outcome, including sim mode and errors.
                Task.Run(async () =>
                    {
                        await OnLoadTerms();
                        _debentureConsentCallBack.OnAfterLoadTerms(this, _subType);
                    });
            }
        }

        /// <summary>
        /// Ends the waiting sign that the constructor showed, once the web view reports that
        /// loading is finished.
        /// </summary>
        protected void Handle_LoadingFinish(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {

            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        async Task OnLoadTerms()
        {
            try
            {
                // In sim mode nothing is fetched and no URI is set. Agree is enabled and the
                // waiting sign removed, and because _termLoaded stays false this repeats on every
                // appearance.
                if (PrinoMex.Current.Mode == "sim")
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AgreeButton.IsEnabled = true;
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                    return;
                }
                // The content service is keyed by the string form of _subType.GetHashCode().
                int subtype_id = _subType.GetHashCode();

                var subtype = subtype_id.ToString();
                WebContentEntity terms = await connection.GetContentTermAndCond(subtype, PrinoMex.Current.Language);
                string termUrl = "";


                if (terms != null && !terms.IsError())
                {
                    // Language "th" selects the Thai path; any other language selects the English
                    // one.
                    termUrl = PrinoMex.Current.Language == "th" ? terms.KMAHTMLPathTH : terms.KMAHTMLPathEN;

                    // Non-NDID: a leading "~" is dropped and "%20" becomes a space, then full_path
                    // is prefixed. For example, "~/tc/a%20b.html" becomes full_path + "/tc/a
                    // b.html". The prefix is added even when the path is empty, which leaves
                    // full_path alone.
                    if (!IsNDID)
                    {

                        if (!string.IsNullOrEmpty(termUrl) && !string.IsNullOrWhiteSpace(termUrl))
                        {
                            termUrl = termUrl.GetValueOrDefault("").StartsWith("~") ? termUrl.Substring(1) : termUrl;
                            termUrl = termUrl.GetValueOrDefault("").Replace("%20", " ");
                            TCVersion = terms.Version;
                        }
                        termUrl = full_path + termUrl;
                    }
                    else
                    {
                        // NDID: the path is rebased onto ServerUrl plus NDIDServicePath only when
                        // it starts with "~". Any other path is used as returned, and TCVersion is
                        // left unchanged.
                        if (termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                        {
                            termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + termUrl.Substring(1);
                            TCVersion = terms.Version;
                        }
                    }


                    // Appends a 14-digit day-month-year-hour-minute-second stamp as a version
                    // parameter, so each load requests a different URL. The "&" or "?" separator
                    // depends on whether a query string already exists, so "x.html?a=1" gains
                    // "&version=…" and "x.html" gains "?version=…".
                    if (termUrl.Contains("?"))
                    {
                        termUrl = termUrl + "&" + "version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                    }
                    else
                    {
                        termUrl = termUrl + "?" + "version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
                    }

                    // WebView1 is visible only outside remark mode, so this targets the same view
                    // that was given to OnLoadPage.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (WebView1.IsVisible)
                        {
                            WebView1.Uri = termUrl;
                        }
                        else
                        {
                            WebView2.Uri = termUrl;
                        }
                        _termLoaded = true;
                    });
                }
                else
                {
                    // Reached when terms is null or reports an error; a null terms shows an alert
                    // with a null message. The page is then popped.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(null, terms?.ErrorMessage, StringResources.button_ok);
                        await ExtentionStaticClass.PopPage(this);
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception e)
            {
                // Any exception during fetch or URL building shows an error dialog and leaves the
                // page.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, e);
                    await ExtentionStaticClass.PopPage(this);
                });
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// With a callback, the callback decides what agreeing does; without one, the page is
        /// simply removed from the navigation stack. Exceptions are swallowed.
        /// </summary>
        public void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
#pragma warning disable 4014
                Task.Delay(500);
#pragma warning restore 4014
                if (_debentureConsentCallBack != null)
                {
                    _debentureConsentCallBack.AgreeButtonClick(this);
                }
                else
                {
                    Navigation.RemovePage(this);
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Uses the callback when one is set; otherwise it pops the page.
        /// </summary>
        public void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (_debentureConsentCallBack != null)
                {
                    _debentureConsentCallBack.DisagreeButtonClick(this);
                }
                else
                {
                    NavigationUtils.PopPage(this);
                }
            }
            catch (Exception ex)
            {

            }
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (_debentureConsentCallBack != null)
                {
                    _debentureConsentCallBack.CloseButtonClick(this);
                }
                else
                {
                    NavigationUtils.PopPage(this);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Only has an effect when IsCheckScroll is set. It enables Agree directly, without looking
        /// at IsCheckBox.
        /// </summary>
        void WebView_ScrolledToBottom(object sender, EventArgs e)
        {
            try
            {
                if (IsCheckScroll)
                {
                    _scrolledToBottom = true;
                    AgreeButton.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Example: with IsCheckScroll true and no scroll yet, ticking gives true &amp;&amp; (false
        /// || false), so Agree stays disabled. After a scroll, the same tick enables it.
        /// </summary>
        void OnCheckBoxClicked(object sender, EventArgs e)
        {
            try
            {
                IsCheckBox = !IsCheckBox;
                BtnCheckBox.Source = IsCheckBox ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
                UpdateAgreeButton(IsCheckBox && (!IsCheckScroll || _scrolledToBottom));
            }
            catch (Exception ex)
            {
            }
        }

        void UpdateAgreeButton(bool isActive)
        {
            AgreeButton.IsEnabled = isActive;
        }

        /// <summary>
        /// Forwards the result of a script run in WebView2 to the callback, casting the sender to
        /// HybridWebView.
        /// </summary>
        private void WebView2_EvaluateCallback(object sender, EvaluateCallbackEventArgs e)
        {
            _debentureConsentCallBack.EvaluateCallback(this, (HybridWebView)sender, e.ResultValue);
        }

        void OnCheckBoxNDIDClicked(object sender, EventArgs e)
        {

        }
    }
}
