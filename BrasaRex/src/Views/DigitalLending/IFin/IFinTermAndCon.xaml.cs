/*
 * Shows one chosen legal document in a web view, on a page with no navigation bar. The constructor
 * stores which document was picked. On first appearance, Loading runs on a background task and
 * picks a title and a configured content address for that choice. It expands a leading "~" into a
 * server path and passes the address to the web view on the main thread. The hardware back button
 * is swallowed, so the page is left through btnBack_Clicked.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.ViewModels;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinTermAndCon : ContentPage
    {
        private bool _isIndicatorRunning;
        private string termAndConTitle;
        /// <summary>
        /// Raises a property change so the bound title updates once Loading sets it.
        /// </summary>
        public string TermAndConTitle
        {
            get { return termAndConTitle; }
            set { termAndConTitle = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Loading's switch gives a title and address to the first four values.
        /// Car4CashConfirmInformation_termCon has no case, so the title stays unset and url keeps
        /// its earlier value.
        /// </summary>
        public enum TermAndCon
        {
            IFinAcceptTermConPage_checkbox1,
            IFinAcceptTermConPage_checkbox2,
            IFinAcceptTermConPage_checkbox3,
            IFinAcceptTermConPage_checkbox4,
            Car4CashConfirmInformation_termCon,
        }

        private TermAndCon _termandcon { get; set; }

        /// <summary>
        /// Cleared after the first load, so later appearances of the page do not reload the
        /// document.
        /// </summary>
        private bool _isFirstLoad = true;
        private string url = string.Empty;

        /// <summary>
        /// Set to true when Loading starts and back to false after the address is handed to the web
        /// view.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }

            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        private int retry = 0;
        private int retry1 = 0;
        private int retry2 = 0;
        private int retry3 = 0;
        private bool finished = false;
        private bool finished1 = false;
        private bool finished2 = false;
        private bool finished3 = false;
        private bool saved = false;
        private bool saved1 = false;
        private bool saved2 = false;
        private bool saved3 = false;
        private bool failed = false;
        private const int MAX_RETRY = 0;
        public IFinTermAndCon(TermAndCon selectTerm)
        {
          try
          {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                _termandcon = selectTerm;
                // Makes the page its own binding source, so XAML bindings resolve to
                // TermAndConTitle and IsIndicatorRunning.
                BindingContext = this;
          }
          catch (Exception ex)
          {
            Helper.DebugError(this, ex);
          }
        }

        protected override void OnAppearing()
        {
          try
          {
                base.OnAppearing();
                if (_isFirstLoad == true)
                {
                    // Runs Loading on a background task, so OnAppearing returns without waiting
                    // for it.
                    Task.Run(Loading);
                }
          }
          catch (Exception ex)
          {
            Helper.DebugError(this, ex);
          }
        }

    protected override bool OnBackButtonPressed()
    {
      // Returning true cancels the hardware back navigation.
      return true;
    }

    public async Task Loading()
    {
      try
      {

        Device.BeginInvokeOnMainThread(() => { IsIndicatorRunning = true; });
        FullWaitingSign.ShowWaitingSign(this);



        // The title and url are set on the main thread because the title change updates bound UI.
        Device.BeginInvokeOnMainThread(async () =>
        {
          switch (_termandcon)
          {
              case TermAndCon.IFinAcceptTermConPage_checkbox1:
                  TermAndConTitle = IFinResources.ifinconfirminformation_termandcon1_title;
                  url = Helper.GetFullSourceUrl(IFinSaveDraftModel.Instance.SystemConfig.ContentConsent);
                  break;
              case TermAndCon.IFinAcceptTermConPage_checkbox2:
                  TermAndConTitle = IFinResources.ifinconfirminformation_termandcon2_title;
                  url = Helper.GetFullSourceUrl(IFinSaveDraftModel.Instance.SystemConfig.ContentCreditRisk);
                  break;
              case TermAndCon.IFinAcceptTermConPage_checkbox3:
                  TermAndConTitle = IFinResources.ifinconfirminformation_termandcon3_title;
                  url = Helper.GetFullSourceUrl(IFinSaveDraftModel.Instance.SystemConfig.ContentInterest);
                  break;
              case TermAndCon.IFinAcceptTermConPage_checkbox4:
                  TermAndConTitle = IFinResources.ifinconfirminformation_termandcon4_title;
                  url = Helper.GetFullSourceUrl(IFinSaveDraftModel.Instance.SystemConfig.ContentTermsCondition);
                  break;
          }

          url = Helper.ObjToStr(url);
          // Example: "~/docs/a.html" becomes ServerUrl + DGLLoanServicePath + "/docs/a.html",
          // since Substring(1) drops only the tilde.
          if (!Helper.IsNoValue(url) && url.StartsWith("~", StringComparison.OrdinalIgnoreCase))
          {
              url = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.DGLLoanServicePath + url.Substring(1);
          }

          await OnLoadTerms1(url);
          _isFirstLoad = false;
          IsIndicatorRunning = false;
        });

      }
      catch (Exception ex)
      {
        Helper.DebugError(this, ex);
        await ErrorUtils.ShowErrorDialog(this, ex);
      }
      finally
      {
        // Runs when Loading returns, which is after the main-thread work is queued, not after the
        // document has loaded.
        FullWaitingSign.RemoveWaitingSign(this);
      }
    }


    private async Task OnLoadTerms1(string url)
    {
      // Only queues the Uri assignment on the main thread. It does not wait for the page to finish
      // loading.
      Device.BeginInvokeOnMainThread(() => { WebView1.Uri = url; });
    }

    private async void btnBack_Clicked(object sender, EventArgs e)
        {
            // Leaves the page through NavigationUtils, because the hardware back button is
            // disabled.
            await NavigationUtils.PopPage(this);
        }
    }

}
