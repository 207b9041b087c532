/*
 * Shows a terms-and-conditions document from the server in one of two web views and passes the
 * user's agree, disagree and close choices to a TermandConditionsPageCallBack. The constructor
 * sets up layout from the subtype, callback type and navigation mode, gives the chosen web view to
 * the callback, and decides whether Agree waits for a ticked checkbox or a scroll to the bottom.
 * On first appearance OnLoadTerms fetches the document entry, builds its URL and, on the main
 * thread, stores the callback's OnLoadingTerms task before setting the web view's Uri. When
 * loading finishes, Handle_LoadingFinish awaits that task and then either notifies
 * OnAfterLoadTerms or may pop the page, while fetch failures show an error dialog and close the
 * page.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Views.Apply.SMS;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TermandConditions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermandConditionsPage : ContentPage
    {
        /// <summary>
        /// Built once, when the page is created, from the connection's server URL and service path;
        /// every non-NDID document path is appended to it.
        /// </summary>
        private string full_path = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        public SubTypeTermandConditions _subType;

        /// <summary>
        /// Receives every page event; when it is null, the button handlers remove or pop the page
        /// themselves.
        /// </summary>
        protected TermandConditionsPageCallBack _termandConditionsPageCallBack;
        private string _navigationbartxt;
        private string _tltletxt;

        private string _tcversion;



        public object[] Data { get; set; }
        public string NavigationBartxt { get => _navigationbartxt; set { _navigationbartxt = value; OnPropertyChanged(nameof(NavigationBartxt)); } }
        public string Titletxt { get => _tltletxt; set { _tltletxt = value; OnPropertyChanged(nameof(Titletxt)); } }
        public string TCVersion { get => _tcversion; set { _tcversion = value; OnPropertyChanged(nameof(TCVersion)); } }

        public bool IsCheckBox { get; set; }
        public bool IsCheckBoxNDID { get; set; }
        public bool IsDigitalLendingTermCallBack { get; set; }
        public bool IsCheckScroll { get; set; }

        /// <summary>
        /// Set only after a URL has been handed to a web view, so OnAppearing fetches again until a
        /// load has started, and Handle_LoadingBegin tells the first load from later ones.
        /// </summary>
        private bool _termLoaded = false;
        /// <summary>
        /// Plain variant: chains with isUseRemaskConfirm false, so WebView1 is used with no
        /// checkbox and Agree enabled unless scroll checking is on.
        /// </summary>
        public TermandConditionsPage(SubTypeTermandConditions subtype, TermandConditionsPageCallBack callback, string tltletxt = null, string navigationBartxt = null, NavigationBarMode navimode = NavigationBarMode.Close) : this(subtype, callback, false, tltletxt, navigationBartxt, navimode)
        {

        }

        private bool _isNDID = false;
        public bool IsNDID
        {
            get { return _isNDID; }
            set
            {
                _isNDID = value;
                OnPropertyChanged(nameof(IsNDID));
            }
        }

        /// <summary>
        /// isUseRemaskConfirm picks WebView2 plus a checkbox that must be ticked before Agree
        /// works; isCheckScroll keeps Agree disabled until the web view reports reaching its
        /// bottom.
        /// </summary>
        public TermandConditionsPage(SubTypeTermandConditions subtype, TermandConditionsPageCallBack callback, bool isUseRemaskConfirm, string tltletxt = null, string navigationBartxt = null, NavigationBarMode navimode = NavigationBarMode.Close, bool isCheckScroll = false, bool isNDID = false)
        {
            _subType = subtype;
            Titletxt = tltletxt;
            IsCheckScroll = isCheckScroll;
            IsNDID = isNDID;
            _termandConditionsPageCallBack = callback;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            if (_subType == SubTypeTermandConditions.MFAO || _subType == SubTypeTermandConditions.MFFlip)
            {
                DisagreeButton.Margin = new Thickness(20,20,10,20);
                AgreeButton.Margin = new Thickness(10, 20, 20, 20);
                BackNavigationBar.AutomationId = "btn_back_mutualfund";
            }

            // A digital-lending callback gets its own button texts; ConsentIDCardTermAndCon below
            // can overwrite them again.
            if (callback is DigitalLendingTermCallBack)
            {
                IsDigitalLendingTermCallBack = true;
                DisagreeButton.Text = DigitalLendingResources.disagree;
                AgreeButton.Text = DigitalLendingResources.agree;
            }

            // Back mode shows the back bar labelled with navigationBartxt, with button_back as the
            // default given to GetValueOrDefault; any other mode shows the close bar.
            if (navimode == NavigationBarMode.Back)
            {
                BackNavigationBar.IsVisible = true;
                NavigationBartxt = (navigationBartxt).GetValueOrDefault(StringResources.button_back);
            }
            else { CloseNavigationBar.IsVisible = true; }
            if (string.IsNullOrEmpty(Titletxt)) { lblTitle.IsVisible = false; }
            BindingContext = this;


            // Stays up until loading finishes or an error path removes it.
            FullWaitingSign.ShowWaitingSign(this);

            // The callback receives the page and the web view that will show the terms before the
            // visibility and checkbox state below are set.
            if (isUseRemaskConfirm)
            {
                callback.OnLoadPage(this, WebView2);
            }
            else
            {
                callback.OnLoadPage(this, WebView1);
            }

            // In confirm mode IsCheckBox starts false, so the box shows unticked and
            // UpdateAgreeButton disables Agree; without confirm mode it is true and Agree is
            // enabled.
            IsCheckBox = !isUseRemaskConfirm;
            BtnCheckBox.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            CheckboxTerm.IsVisible = isUseRemaskConfirm;
            RemarkConfirm.IsVisible = isUseRemaskConfirm;
            WebView1.IsVisible = !isUseRemaskConfirm;

            LbCheckBox.Text = CreditCardResources.GetCash_label_tc_remark_title;
            if (isUseRemaskConfirm)
            {
                UpdateAgreeButton(IsCheckBox);

                if (subtype == SubTypeTermandConditions.GetCash || subtype == SubTypeTermandConditions.RedeemCash)
                {
                    LbCheckBox.Text = CreditCardResources.GetCash_label_tc_remark_title;
                }
                if(subtype == SubTypeTermandConditions.ConsentPrivacy)
                {
                    LbCheckBox.Text = NDIDResources.existingopenaccountterm_note_consentprivacy;
                }
                // A fixed text is used for this subtype, replaced by a second fixed English text
                // whenever the app language is not "th", compared without regard to case.
                if (subtype == SubTypeTermandConditions.ConsentMKP)
                {
                    string title = "ข้าพเจ้าตกลงยินยอมให้ธนาคารตัวอย่าง จำกัด (มหาชน) (“ธนาคาร”) กระทำการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคลของข้าพเจ้าได้ ภายใต้วัตถุประสงค์ของการเก็บรวบรวม ใช้ หรือเปิดเผยข้อมูลส่วนบุคคล เพื่อนำข้อมูลส่วนบุคคลไปใช้หรือเปิดเผย ซึ่งธนาคารได้แจ้งให้ข้าพเจ้าทราบโดยละเอียดแล้ว ตลอดจนได้รับทราบถึงสิทธิต่างๆ ของข้าพเจ้าที่พึงมีกับข้อมูลส่วนบุคคลของข้าพเจ้าที่อยู่ในความรับผิดชอบของธนาคารทุกประการ";
                    if (!PrinoMex.Current.Language.Equals("th", StringComparison.OrdinalIgnoreCase))
                    {
                        title = "I agree and consent that Example Bank Public Company Limited (“Bank”) shall have the right to collect, use and disclose my personal data according to the purposes of the collection, use and disclosure of my personal data, which I have already been notified by the Bank in detail.  In addition, I acknowledge that I am aware of my right that  I will be entitled to with respect to my personal data maintained with the Bank in all respects.";
                    }

                    LbCheckBox.Text = title;
                }

                if (subtype == SubTypeTermandConditions.ConsentIDCardTermAndCon)
                {
                    LbCheckBox.Text = NDIDResources.ndidservicesterm_note_consentidcardtermandcon;
                    DisagreeButton.Text = NDIDResources.terms_button_disagree;
                    AgreeButton.Text = NDIDResources.terms_button_agree;
                }
            }
            else
            {
                AgreeButton.IsEnabled = true;
            }

            // Applied last, so scroll checking overrides the enabled state set above in either
            // mode.
            if(IsCheckScroll)
            {
                AgreeButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Loading runs on a worker thread through Task.Run, so OnLoadTerms sends all UI changes
        /// back to the main thread.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_termLoaded)
            {
                Task.Run(async () =>
                {
                    await OnLoadTerms();
                    if (_subType == SubTypeTermandConditions.MKP)
                    {
                        PrinoMex.Current.PostPageView("MarketPlaceTermAndCon", "MarketPlaceMainStore");
                    }

                });
            }
        }

        /// <summary>
        /// Only for TravelCard and only on loads after the first: scrolls the remark area back to
        /// the top on the main thread.
        /// </summary>
        protected void Handle_LoadingBegin(object sender, EventArgs e)
        {
            if (_subType == SubTypeTermandConditions.TravelCard && _termLoaded)
            {
                try
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        _ = RemarkConfirm.ScrollToAsync(0, 0, false);
                    });
                }
                catch (Exception) { }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
        }

        /// <summary>
        /// Raised by the web view; runs on the main thread, so onLoadingTermsTask, which
        /// OnLoadTerms sets on the main thread before setting the Uri, is available here.
        /// </summary>
        protected void Handle_LoadingFinish(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // No task counts as success, so OnAfterLoadTerms is still called.
                    bool onLoadingTermsTaskSuccess = true;
                    if (onLoadingTermsTask != null)
                    {
                        // The callback's task yields (Success, exitpage); a failure pops the page
                        // only when exitpage is true, and either way skips OnAfterLoadTerms.
                        var (Success, exitpage) = await onLoadingTermsTask;
                        onLoadingTermsTaskSuccess = Success;
                        if (!onLoadingTermsTaskSuccess)
                        {
                            if (exitpage) { await this.PopPage(); }
                        }
                    }
                    
                    if (onLoadingTermsTaskSuccess) _termandConditionsPageCallBack.OnAfterLoadTerms(this, _subType);
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception) { }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }

            });
        }


        /// <summary>
        /// Set by OnLoadTerms from the callback's OnLoadingTerms for the URL it is about to load.
        /// </summary>
        Task<(bool, bool)> onLoadingTermsTask;

        private async Task OnLoadTerms()
        {
            try
            {
                WebContentEntity terms;

                // In "sim" mode no document is fetched and no Uri is set: Agree is enabled, the
                // waiting sign removed, and _termLoaded stays false.
                if (PrinoMex.Current.Mode == "sim")
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AgreeButton.IsEnabled = true;
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                    return;
                }

                if (_subType == SubTypeTermandConditions.SmsBanking)
                {
                    // SmsBanking needs its callback to be an SmsBankingTermCallback, or this cast
                    // throws and the catch below shows the error dialog and closes the page.
                    var sender = (SmsBankingTermCallback)_termandConditionsPageCallBack;
                    terms = await connection.SmsBankingGetContentTermAndCond(sender.FlagType);
                }
                else
                {
                    // Any other subtype is requested by the enum's integer value as text, together
                    // with the current language.
                    var ID = ((int)_subType).ToString();
                    terms = await connection.GetContentTermAndCond(ID, PrinoMex.Current.Language);
                }

                string termUrl = "";
                if (terms != null && !terms.IsError())
                {
                    // Only a language of exactly "th" picks the Thai path; any other value picks
                    // the English one.
                    termUrl = PrinoMex.Current.Language == "th" ? terms.KMAHTMLPathTH : terms.KMAHTMLPathEN;
                    if (!IsNDID)
                    {
                        if (!string.IsNullOrEmpty(termUrl) && !string.IsNullOrWhiteSpace(termUrl))
                        {
                            // A non-blank path loses a leading "~" and has "%20" turned into
                            // spaces, so "~/t/a%20b.html" becomes "/t/a b.html" before full_path
                            // is put in front; full_path is added even when the path is blank.
                            termUrl = (termUrl).GetValueOrDefault("").StartsWith("~") ? termUrl.Substring(1) : termUrl;
                            termUrl = (termUrl).GetValueOrDefault("").Replace("%20", " ");
                            TCVersion = terms.Version;
                        }
                        termUrl = full_path + termUrl;
                    }
                    else if (termUrl.StartsWith("~", StringComparison.OrdinalIgnoreCase))
                    {
                        // For NDID, only a "~"-prefixed path is rebuilt against the NDID service
                        // path; any other value is used as it came. A missing path throws on
                        // StartsWith, and the catch below shows the error dialog and closes the page.
                        termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + termUrl.Substring(1);
                        TCVersion = terms.Version;
                    }

                    // A timestamp is added as a version query parameter, with "&" when the URL
                    // already has a query and "?" otherwise; the format gives 14 digits in day,
                    // month, year, hour, minute, second order, so each load asks for a distinct
                    // URL.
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
                        // The task is stored before the Uri is set, so a LoadingFinish raised by
                        // this load can await it.
                        onLoadingTermsTask = _termandConditionsPageCallBack.OnLoadingTerms(this, termUrl);
                        // WebView1 is visible only in the plain variant, so this follows the view
                        // chosen in the constructor.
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
                    // A null entry or one that reports an error shows the error dialog with that
                    // entry and then closes the page.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(this, terms);
                        await this.PopPage();
                    });
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, (WebContentEntity)null);
                    await this.PopPage();
                });
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// The waiting sign is shown and removed around the callback's AgreeButtonClick; with no
        /// callback the page is removed from the navigation stack.
        /// </summary>
        public void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                Task.Delay(500);
                if (_termandConditionsPageCallBack != null)
                {
                    _termandConditionsPageCallBack.AgreeButtonClick(this);
                }
                else
                {
                    Navigation.RemovePage(this);
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// With no callback the page is popped through NavigationUtils instead.
        /// </summary>
        public void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (_termandConditionsPageCallBack != null)
                {
                    _termandConditionsPageCallBack.DisagreeButtonClick(this);
                }
                else
                {
                    NavigationUtils.PopPage(this);
                }
            }
            catch (Exception) { }
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (_termandConditionsPageCallBack != null)
                {
                    _termandConditionsPageCallBack.CloseButtonClick(this);
                }
                else
                {
                    NavigationUtils.PopPage(this);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Enables Agree only when scroll checking is on; in confirm mode this happens whatever the
        /// checkbox state.
        /// </summary>
        private void WebView_ScrolledToBottom(object sender, EventArgs e)
        {
            try
            {
                if (IsCheckScroll)
                {
                    AgreeButton.IsEnabled = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Toggles the ticked and unticked images and sets Agree to match the new state.
        /// </summary>
        private void OnCheckBoxClicked(object sender, EventArgs e)
        {
            try
            {
                IsCheckBox = !IsCheckBox;
                BtnCheckBox.Source = IsCheckBox ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
                UpdateAgreeButton(IsCheckBox);
            }
            catch (Exception) { }
        }

        private void UpdateAgreeButton(bool isActive)
        {
            AgreeButton.IsEnabled = isActive;
        }
        /// <summary>
        /// Passes the script result from WebView2 to the callback, with the sender cast to
        /// HybridWebView.
        /// </summary>
        private void WebView2_EvaluateCallback(object sender, EvaluateCallbackEventArgs e)
        {
            _termandConditionsPageCallBack.EvaluateCallback(this, (HybridWebView)sender, e.ResultValue);
        }

        private void OnCheckBoxNDIDClicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Chooses which navigation bar the constructor shows; Close is the default.
        /// </summary>
        public enum NavigationBarMode
        {
            Back = 1,
            Close = 2,
        }

    }
}
