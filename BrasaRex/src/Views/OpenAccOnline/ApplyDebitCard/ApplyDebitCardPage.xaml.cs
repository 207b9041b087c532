/*
 * Introduces the debit card application with carousel images and a web-hosted detail page, then
 * lets the user decline or continue. Continuing validates the customer: a replacement check when
 * an old card number was given, an availability check otherwise. The result routes to the fact
 * sheet, a balance-shortfall page, an app-store update prompt or an error page. The page reads and
 * rewrites the shared JHWFlow and isFormNewAccFlow flags on PrinoMex.Current, and the constructor
 * normalizes the flow before posting the page view.
 */
using System;
using System.Collections.ObjectModel;
using BrasaRex.DTO.MyInformation;
using BrasaRex.ViewModels.OpenAccOnline;
using BrasaRex.Views.NotificationInbox.NotificationDetails;
using BrasaRex.Views.Transfer;
using BrasaRex.Services;
using BrasaRex.Views.OpenAccOnline.New;
using BrasaRex.Views.Login;
using BrasaRex.SAL;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;


namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyDebitCardPage : ContentPage
    {
        /// <summary>
        /// A non-null value selects the replacement validation path in NextButton_OnClicked and
        /// suppresses the page-view tracking in the constructor.
        /// </summary>
        int? _oldCardNumber;
        public ObservableCollection<ImageSource> ImageSources { get; set; }
        public string AccountNo { get; set; }
        private string _webViewSource;
        public string WebViewSource
        {
            get => _webViewSource;
            set
            {
                _webViewSource = value;
                OnPropertyChanged(nameof(WebViewSource));
            }
        }

        /// <summary>
        /// The constructor sets exactly one of these two flags to true, based on the runtime
        /// platform.
        /// </summary>
        public bool deviceAndroid { get; set; }
        public bool deviceIOS { get; set; }
        private bool _isIndicatorRunning;

        public ApplyDebitCardPage(string accountNo, int? oldCardNumber=null)
        {
            // This must run before Track, because Track posts only for ExistingCustomer or
            // NewCustomer, and ChangeFlowName collapses the flow into one of those two.
            ChangeFlowName();
            if (oldCardNumber == null)
            {
                Track();
            }
            AccountNo = accountNo;
            _oldCardNumber = oldCardNumber;
            ImageSources = new ObservableCollection<ImageSource>
            {
                ImageSource.FromResource(JHWResources.card_apply_carousel_1),
                ImageSource.FromResource(JHWResources.card_apply_carousel_2),
                ImageSource.FromResource(JHWResources.card_apply_carousel_3)
            };

            if (Device.RuntimePlatform == Device.iOS)
            {
                deviceIOS = true;
            }
            else
            {
                deviceAndroid = true;
            }

            // These are set before InitializeComponent, and each setter raises PropertyChanged.
            WebViewSource = JHWResources.card_apply_detail_page_url; 
            IsIndicatorRunning = true;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
        /// <summary>
        /// JHApplyAccount_NewCust and NewCustomer both become NewCustomer. Any other flow value,
        /// including one never set, becomes ExistingCustomer.
        /// </summary>
        public void ChangeFlowName()
        {
            if (PrinoMex.Current.JHWFlow == (int)JHWFlowEnum.JHApplyAccount_NewCust || PrinoMex.Current.JHWFlow == (int)JHWFlowEnum.NewCustomer)
            {
                PrinoMex.Current.JHWFlow = (int)JHWFlowEnum.NewCustomer;
            }
            else
            {
                PrinoMex.Current.JHWFlow = (int)JHWFlowEnum.ExistingCustomer;
            }
        }

        /// <summary>
        /// Posts a page view under a different label for existing and new customers. Any other flow
        /// value posts nothing.
        /// </summary>
        private void Track()
        {
            if (PrinoMex.Current.JHWFlow == (int)JHWFlowEnum.ExistingCustomer)
            {
                PrinoMex.Current.PostPageViewJadhai("JHDebitInfo", "JHApplyDebit_ExistCust");
            }
            else if(PrinoMex.Current.JHWFlow == (int)JHWFlowEnum.NewCustomer)
            {
                PrinoMex.Current.PostPageViewJadhai("JHDebitInfo", "JHApplyDebit_NewCust");
            }          
        }

        /// <summary>
        /// Stops only the indicator for the current platform. The IsIndicatorRunning property keeps
        /// its value.
        /// </summary>
        public void OnLoadFinished(object sender, EventArgs args)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                Indicator_IOS.IsRunning = false;
            }
            else
            {
                Indicator_Android.IsRunning = false;
            }
        }

        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        /// <summary>
        /// Declining logs the click, clears the new-account flag, resets the language and replaces
        /// the navigation stack with the main page.
        /// </summary>
        async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            PrinoMex.Current.EvdemexEvent("jadhai.card_not now", "Click button", "", "click not now button in Jad Hai card page detail", DateTime.Now);
            if (PrinoMex.Current.isFormNewAccFlow)
            {
                PrinoMex.Current.isFormNewAccFlow = false;
            }
            JHWUtils.ResetLanguage();
            await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
        }

        async void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // The page is captured once so the waiting sign is shown on and removed from the same
            // page, even after pushes.
            Page currPage = NavigationUtils.GetCurrentPage();

            FullWaitingSign.ShowWaitingSign(currPage);
            try
            {
                JHWValidateCustomerInfoEntity valiResult;
                if (_oldCardNumber != null)
                {
                    valiResult = await PrinoMex.Current.Connection.ReplacementValidateCustomerInfo(_oldCardNumber);
                }
                else
                {
                    valiResult = await PrinoMex.Current.Connection.CheckAvaibleAccount();
                }
                // A null result falls into the failure branch, the same as a result that reports
                // an error.
                if (valiResult != null && !valiResult.IsError())
                {
                    // The comparison is case-insensitive, so "Have" and "HAVE" also lead to the
                    // fact sheet. Any other value leads to the balance page, which gets the
                    // account number and the card fee as text.
                    if (valiResult.CheckAvilable.ToLower() == "have")
                    {
                        await NavigationUtils.PushPageWithoutTabBar(currPage, new ApplyDebitCardFactSheet(valiResult));
                    }
                    else
                    {
                        //Change flow, don't have account
                        if (PrinoMex.Current.isFormNewAccFlow)
                        {
                            PrinoMex.Current.isFormNewAccFlow = false;
                        }
                        await NavigationUtils.PushPageWithoutTabBar(currPage, new BalanceNotEnoughPage(AccountNo, valiResult.CardFee.ToString()));
                        
                    }
                }
                else
                {
                    // Every failure path leaves the new-account flow.
                    if (PrinoMex.Current.isFormNewAccFlow)
                    {
                        PrinoMex.Current.isFormNewAccFlow = false;
                    }
                    if (valiResult != null && valiResult.ErrorCode == "M0612")   // outdated 
                    {
                        // The alert returns true for OK and false for Cancel.
                        bool isReplaceCard = await NavigationUtils.GetCurrentPage().DisplayAlert(null, valiResult.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel);
                        if (isReplaceCard)
                        {
                            // OK opens the store and then navigates to the overview or login page.
                            // Cancel leaves the user on this page.
                            NavigationUtils.GoToSyrorelAppStore();
                            NavigationUtils.GoToOverviewPageOrLoginPage();
                        }
                    }
                    else
                    {
                        // A null result has no server message, so the generic unexpected-error
                        // text with the "(X12)" suffix is shown.
                        string message = valiResult != null ? valiResult.ErrorMessage : StringResources.error_message_unexpected + " (X12)";
                        var imageSrc = JHWResources.card_apply_alert_failed_image;
                        var buttonText = JHWResources.card_apply_retry;
                        // The error page replaces the navigation stack, and its action leads to
                        // the overview.
                        await NavigationUtils.PushAndRemoveNavigationStack(currPage, new ApplyDebitCardErrorPage(new JHWErrorPageViewModel(message,null, JHWResources.transaction_failed, buttonText, imageSrc, NextPage.ToOverview)), 1);
                    }

                }
                
            }
            catch (Exception e)
            {

                // Exceptions from validation or navigation are shown as a dialog on the captured
                // page, so the method carries on to remove the waiting sign.
                await ErrorUtils.ShowErrorDialog(currPage, e);
            }
            // This runs after a normal finish and after a handled exception, so the waiting sign
            // is removed unless the error dialog itself throws.
            FullWaitingSign.RemoveWaitingSign(currPage);
        }
    }
}
