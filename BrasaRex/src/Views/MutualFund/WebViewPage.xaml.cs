/*
 * Page that shows a fund disclaimer or a set of risk-consent checkboxes, and continues a buy, sell
 * or switch flow only after the user agrees. Every full constructor funnels into IntializeView,
 * which picks one of two layouts from the view mode. In Disclaimer-style modes it loads a web page
 * and shows one disclaimer checkbox. In HigherRiskAgreement mode it hides the web view and shows
 * only the consent boxes the transaction and rule data call for. Checkbox taps drive
 * UpdateAgreeButton, and Agree runs an optional callback before AcceptProcess pushes the next
 * page. A close message from any of seven flow pages removes this page from the stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.MutualFund
{
public partial class WebViewPage : ContentPage
{

/// <summary>
/// Optional hooks supplied by the caller; when present they receive the page's controls at load and
/// replace the default Agree and Disagree handling.
/// </summary>
WebViewPageCallback callBack;


/// <summary>
/// Message name used both to broadcast and to listen for the end of the mutual-fund flow.
/// </summary>
const string MSG_Close = "CLOSE_MF_FLOW";
       public string txtNavigationBar { get; set; }

        public string txtHeader { get; set; }

        public string txtCheckBox { get; set; }

        public string FundCode { get; set; }

        public Color BgCheckBox { get; set; }

    public bool IsCheckBox { get; set; }

    public string HigherRiskText { get; set; }

    public string ComplexText { get; set; }

    public string DisclaimerText { get; set; }

    public string FxText { get; set; }


 /// <summary>
 /// Starts as an empty entity; only the SMA constructor replaces it, and AcceptProcess forwards it
 /// to MutualFundTransfer only when _isSMA is set.
 /// </summary>
 public BrasaRex.DTO.RoboFundEntity _fundInfo { get; set; } = new BrasaRex.DTO.RoboFundEntity();

 /// <summary>
 /// Field initializer, so it is evaluated during every constructor, before the constructor body
 /// runs.
 /// </summary>
 string full_path = BrasaRex.SAL.PrinoMex.Current.Connection.ServerUrl + BrasaRex.SAL.PrinoMex.Current.Connection.ServicePath;
		public WebViewPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}
        public TransactionType trantype { get; set; }
        public MFWebViewMode mf_Viewmode { get; set; }

       private MutualFundInfoEntity funEntity { get; set; }

        private object SourceData { get; set; }

		public int flag { get; set; }

		public bool isRSPTransaction { get; set; }
		public bool isEditRSPMutualFund { get; set; }

        public bool _isSMA { get; set; }

        /// <summary>
        /// Passes ten arguments, which resolves to the constructor taking rulefund; that
        /// constructor substitutes an empty rule entity for the null.
        /// </summary>
        public WebViewPage
            (MutualFundInfoEntity funEntity
            , string NavigationBarName
            , string headerPage
            ,
             string urlResourec, TransactionType type
            , int flagNextPage
            , MFWebViewMode mfViewmode
            , object fund)
            : this(funEntity, NavigationBarName, headerPage, urlResourec, type, flagNextPage, mfViewmode, fund, null, null)
        {

        }

        /// <summary>
        /// These nine arguments match the nine-parameter overload exactly, so C# picks it over the
        /// one with optional parameters, and _rulefund stays null on this path.
        /// </summary>
        public WebViewPage(string headerPage
            , TransactionType type, int flagNextPage, object fund, WebViewPageCallback _callback) : this(null, null, headerPage, null, type, flagNextPage, MFWebViewMode.Disclaimer, fund, _callback)
        {

        }

        public BrasaRex.DTO.TransactionFundEntity _tranfund { get; set; }
        public BrasaRex.DTO.MutualFundRuleEntity _rulefund { get; set; }

        public WebViewPage(MutualFundInfoEntity funEntity
            , string NavigationBarName
            , string headerPage
            , string urlResourec, TransactionType type
            , int flagNextPage
            , MFWebViewMode mfViewmode = MFWebViewMode.Disclaimer
            , object fund = null, WebViewPageCallback _callBack = null , BrasaRex.DTO.MutualFundRuleEntity rulefund = null)

        {
            // A null rulefund is replaced so the consent checks later read an entity rather than
            // null.
            if(rulefund != null){
                 _rulefund = rulefund;
            }else{
                 _rulefund = new MutualFundRuleEntity();
            }
            IntializeView(funEntity, NavigationBarName, headerPage, type, flagNextPage, mfViewmode, fund, _callBack);
        }

        public WebViewPage(MutualFundInfoEntity funEntity
            , string NavigationBarName
            , string headerPage
            , string urlResourec, TransactionType type
            , int flagNextPage
            , MFWebViewMode mfViewmode
            , object fund, WebViewPageCallback _callBack)

        {
            IntializeView(funEntity, NavigationBarName, headerPage, type, flagNextPage, mfViewmode, fund, _callBack);
        }

        /// <summary>
        /// Does not set _rulefund, so the HigherRiskAgreement branch skips the FX and consent rows
        /// for pages built here.
        /// </summary>
        public WebViewPage(bool isSMA,RoboFundEntity _fundcode,MutualFundInfoEntity funEntity, string NavigationBarName
            , string headerPage
            , string urlResourec, TransactionType type
            , int flagNextPage
            , MFWebViewMode mfViewmode = MFWebViewMode.Disclaimer
            , object fund = null, WebViewPageCallback _callBack = null)
        {
          _fundInfo = _fundcode;
          _isSMA = isSMA;
          IntializeView(funEntity, NavigationBarName, headerPage, type, flagNextPage, mfViewmode, fund, _callBack);
        }

 /// <summary>
 /// Shared setup for the full constructors. It builds the controls, picks the layout for the view
 /// mode, fills the bound texts and finally hands the controls to the callback.
 /// </summary>
 private void IntializeView(MutualFundInfoEntity funEntity, string NavigationBarName
            , string headerPage
            , TransactionType type
            , int flagNextPage
            , MFWebViewMode mfViewmode
            , object fund
            , WebViewPageCallback _callBack)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.funEntity = funEntity;

 
            mf_Viewmode = mfViewmode;

            callBack = _callBack;

            SourceData = fund;

            // Any other fund type, or null, leaves an empty TransactionFundEntity, so later reads
            // of _tranfund never meet null.
            if (fund != null && fund is TransactionFundEntity)
            {
                _tranfund = fund as TransactionFundEntity;
            }
            else
            {
                _tranfund = new TransactionFundEntity();
            }

            var visible = true;

            string url = full_path + BrasaRex.Resources.MutualFundResources.WebView_Disclaimer;
          
            // Row 0 of GridDeteil holds the web view. It takes all free space here, and the
            // HigherRiskAgreement branch collapses it to 0.
            GridDeteil.RowDefinitions[0].Height = GridLength.Star;

           // CheckboxTerm rows 0 to 3 hold the higher-risk, FX, consent and disclaimer boxes. This
           // branch collapses all four rows and then reopens only those whose condition holds.
           if (mfViewmode == MFWebViewMode.HigherRiskAgreement)
            {    
                CheckboxTerm.RowDefinitions[0].Height = 0;
                CheckboxTerm.RowDefinitions[1].Height = 0;
                CheckboxTerm.RowDefinitions[2].Height = 0;
                CheckboxTerm.RowDefinitions[3].Height = 0;
                higherRiskCheckBox.IsVisible = false;
                complexCheckBox.IsVisible = false;
                fxCheckBox.IsVisible = false;
                disclaimerCheckBox.IsVisible = false;
                GridDeteil.RowDefinitions[0].Height = 0;

                if (_tranfund != null)
                {
                    // RiskHigher is a nullable bool, and a missing value counts as false.
                    if (_tranfund.RiskHigher != null && _tranfund.RiskHigher.GetValueOrDefault(false))
                    {
                        CheckboxTerm.RowDefinitions[0].Height = GridLength.Auto;
                        higherRiskCheckBox.IsVisible = true;
                        HigherRiskText = BrasaRex.Resources.MutualFundResources.HigherRiskAgreement_CheckedText;
                    }
                }

                if (_rulefund != null)
                {
                    if (_rulefund.FxRisk == "Y")
                    {
                        CheckboxTerm.RowDefinitions[1].Height = GridLength.Auto;
                        fxCheckBox.IsVisible = true;
                        // FxText takes the rule's complex message in English when the app language
                        // is "en", and in Thai for any other language.
                        FxText = PrinoMex.Current.Language == "en" ? _rulefund.ComplexMessageEN : _rulefund.ComplexMessageTH;
                    }

                    // The consent row appears only when both the English and the Thai texts are
                    // present.
                    if (!_rulefund.ConsentMessageEN.IsNullOrEmpty() && !_rulefund.ConsentMessageTH.IsNullOrEmpty())
                    {
                        CheckboxTerm.RowDefinitions[2].Height = GridLength.Auto;
                        complexCheckBox.IsVisible = true;
                        ComplexText = PrinoMex.Current.Language == "en" ? _rulefund.ConsentMessageEN : _rulefund.ConsentMessageTH;
                    }
                }

               
                BgCheckBox = Color.Default;
                WebView.IsVisible = false;

            }
            else
            {
                // Rows 0 to 2 are collapsed but row 3 is left alone, so in these modes only the
                // disclaimer checkbox stays in view beside the web page.
                CheckboxTerm.RowDefinitions[0].Height = 0;
                CheckboxTerm.RowDefinitions[1].Height = 0;
                CheckboxTerm.RowDefinitions[2].Height = 0;
                higherRiskCheckBox.IsVisible = false;
                complexCheckBox.IsVisible = false;
                fxCheckBox.IsVisible = false;
                WebView.Source = new UrlWebViewSource
                {
                    Url = url

                };
                DisclaimerText  = MutualFundResources.Disclaimer_CheckedText;
                BgCheckBox = (Color)Application.Current.Resources["SunflowerYellowTwoColor"];
            }

            // Agree starts disabled in every mode. Only checkbox taps, through UpdateAgreeButton,
            // can enable it.
            AgreeButton.IsEnabled = false;
            CustomNavigationBar.Text = NavigationBarName;
            txtHeader = headerPage;
            trantype = type;
            flag = flagNextPage;
            // The bound properties raise no change notification, so texts such as txtHeader,
            // HigherRiskText and DisclaimerText must be set before this line for the bindings to
            // pick them up.
            BindingContext = this;

            if (NavigationBarName.IsNullOrEmpty())
            {
                visible = false;
            }

            
            // When there is no navigation bar title, the custom bar is hidden and the close bar is
            // shown instead, and the reverse when there is one.
            CustomNavigationBar.IsVisible = visible;
            CloseNavigationBar.IsVisible = !visible;

            

            if (callBack != null)
            {
                // Runs last so the callback sees the finished layout and can still change the
                // checkboxes, web view, header, bars or Agree button.
                callBack?.OnLoadForm(this, SourceData, CheckboxTerm, WebView, null, lblHeader, CustomNavigationBar, CloseNavigationBar, AgreeButton);
            }

        }


        /// <summary>
        /// Only SyrorelCheckBox senders update the button. Any exception raised while updating is
        /// caught and dropped.
        /// </summary>
        void OnCheckBoxClicked(object sender, EventArgs e)
        {
            try
            {
                if (sender is SyrorelCheckBox checkBox)
                {
                    UpdateAgreeButton(checkBox);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// In HigherRiskAgreement mode Agree is enabled only when every visible box is checked. For
        /// example, with the higher-risk and FX boxes visible and one checked, 1 != 2 and Agree
        /// stays disabled. Hidden boxes are not counted.
        /// </summary>
        void UpdateAgreeButton(SyrorelCheckBox checkBox)
        {
            if (mf_Viewmode == MFWebViewMode.HigherRiskAgreement)
            {
                var allBoxes = new List<SyrorelCheckBox>();
                if (higherRiskCheckBox.IsVisible) allBoxes.Add(higherRiskCheckBox);
                if (complexCheckBox.IsVisible) allBoxes.Add(complexCheckBox);
                if (fxCheckBox.IsVisible) allBoxes.Add(fxCheckBox);
                var list = allBoxes.Where(x => x.IsChecked);
                AgreeButton.IsEnabled = list.Count() == allBoxes.Count();
            }
            else
            {
                AgreeButton.IsEnabled = disclaimerCheckBox.IsChecked;
            }
        }

        /// <summary>
        /// With an OnAgreeClick callback, the callback runs on a thread-pool task behind a waiting
        /// sign. AcceptProcess starts only after that task finishes. Without one, AcceptProcess
        /// runs directly.
        /// </summary>
        public async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            if (callBack != null && callBack.OnAgreeClick != null)
            {
                FullWaitingSign.ShowWaitingSign(this);
                Task act1 = Task.Run(() =>
                {
                    callBack.OnAgreeClick?.Invoke(this, SourceData);
                });
                await Task.WhenAll(act1);
                FullWaitingSign.RemoveWaitingSign(this);
                await AcceptProcess();
            }
            else
            {
                await AcceptProcess();
            }

        }

       
        /// <summary>
        /// Only buy, sell and switch transactions navigate onward. For any other type it just shows
        /// and then removes the waiting sign.
        /// </summary>
        private  async Task AcceptProcess()
		{
            FullWaitingSign.ShowWaitingSign(this);
            if (trantype == TransactionType.SellFund || trantype == TransactionType.BuyFund || trantype == TransactionType.SwitchFund)
			{
				switch (mf_Viewmode)
				{
					case MFWebViewMode.Disclaimer:
						var nav = Application.Current.MainPage.Navigation;
                        if (_isSMA)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundTransfer(funEntity, _fundInfo));
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundTransfer(funEntity));
                        }
                        // After the push, the entry second from the top of the main page's stack
                        // is the page under the new transfer page, and it is removed so Back skips
                        // it.
                        nav.RemovePage(nav.NavigationStack[nav.NavigationStack.Count - 2]);
						break;

					case MFWebViewMode.HigherRiskAgreement:
					case MFWebViewMode.HigherRiskAndComplexAgreement:
					case MFWebViewMode.ComplexAgreement:
						// true.ToString() gives "True", and ToUpper turns it into the string
						// "TRUE", which is passed on to the confirm page.
						var isAccecptRiskAssesment = true.ToString().ToUpper();

						await Navigation.PushAsync(new MutualFundConfirm(funEntity, _tranfund, isAccecptRiskAssesment, isRSPTransaction,isEditRSPMutualFund));
						break;

					case MFWebViewMode.RiskAssesmentProfile:
						
						await NavigationUtils.PushAndRemoveNavigationStack(this, new MutualFundRiskAssesment( funEntity), 1);
						break;
				}
			}

             FullWaitingSign.RemoveWaitingSign(this);
            
		}

        /// <summary>
        /// Subscribing on every appearance is safe because SubscribeMessagingCenterClose first
        /// removes the earlier subscriptions.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();       
            SubscribeMessagingCenterClose();
        }

        /// <summary>
        /// A supplied OnDisagreeClick replaces the default behavior entirely, so the page is then
        /// removed only if the callback does so itself.
        /// </summary>
        public void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            if(callBack != null && callBack.OnDisagreeClick != null)
            {
                callBack.OnDisagreeClick?.Invoke(this);
            }   
            else
            {
            Navigation.RemovePage(this);
            }
            
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            Navigation.RemovePage(this);
        }

         #region MessagingCenter
        /// <summary>
        /// Sends the close message twice, once typed as WebViewPage and once as object, because
        /// subscribers are matched by the sender type they registered. The page then removes
        /// itself.
        /// </summary>
        void SendMessagingCenterClose()
        {
            MessagingCenter.Send<WebViewPage>(this, MSG_Close);

            MessagingCenter.Send<object>(this, MSG_Close);

            Navigation.RemovePage(this);
        }

        /// <summary>
        /// Must list the same sender types as SubscribeMessagingCenterClose, or a handler would
        /// survive and fire again.
        /// </summary>
        void UnsubscribeMessagingCenterClose()
        {
            MessagingCenter.Unsubscribe<WebViewPage>(this, MSG_Close);
            MessagingCenter.Unsubscribe<TransferPage>(this, MSG_Close);
            MessagingCenter.Unsubscribe<MutualFundTransfer>(this, MSG_Close);
            MessagingCenter.Unsubscribe<MutualFundResult>(this, MSG_Close);
            MessagingCenter.Unsubscribe<MutualFundConfirm>(this, MSG_Close);
            MessagingCenter.Unsubscribe<MutualFundRiskAssesment>(this, MSG_Close);
            MessagingCenter.Unsubscribe<MutualFundRedemptionBy>(this, MSG_Close);
        }

        /// <summary>
        /// Unsubscribes before removing the page, so a removed page no longer reacts to later close
        /// messages.
        /// </summary>
        void OnCloseMessage()
        {
            UnsubscribeMessagingCenterClose();
            Navigation.RemovePage(this);
        }

        /// <summary>
        /// Any of these seven sender types broadcasting CLOSE_MF_FLOW removes this page. Clearing
        /// the old subscriptions first keeps repeated OnAppearing calls from stacking duplicate
        /// handlers.
        /// </summary>
        void SubscribeMessagingCenterClose()
        {
            UnsubscribeMessagingCenterClose();

            MessagingCenter.Subscribe<WebViewPage>(this, MSG_Close, (s) =>
            {
                OnCloseMessage();
            });

            MessagingCenter.Subscribe<TransferPage>(this, MSG_Close, (s) =>
            {
                OnCloseMessage();
            });

            MessagingCenter.Subscribe<MutualFundTransfer>(this, MSG_Close, (s) =>
            {
                OnCloseMessage();
            });

            MessagingCenter.Subscribe<MutualFundResult>(this, MSG_Close, (s) =>
            {
                OnCloseMessage();
            });

            MessagingCenter.Subscribe<MutualFundConfirm>(this, MSG_Close, (s) =>
            {
                OnCloseMessage();
            });

            MessagingCenter.Subscribe<MutualFundRiskAssesment>(this, MSG_Close, (s) =>
            {
                OnCloseMessage();
            });

            MessagingCenter.Subscribe<MutualFundRedemptionBy>(this, MSG_Close, (s) =>
            {
                OnCloseMessage();
            });

            
        }
        #endregion
	}
}
