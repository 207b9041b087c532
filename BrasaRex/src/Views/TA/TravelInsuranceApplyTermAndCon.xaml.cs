/*
 * Shows the travel insurance terms page, gathers the health-information and protection consent
 * flags, and on Agree sends the application either to a PDPA consent page or straight to premium
 * payment. Ticking health information is what enables Agree. Agree fetches the consent setup on a
 * background task and then does all UI work on the main thread. When no consent groups need
 * confirming, it writes the flags into TAInfo and TADetailModel.Current, stores TAInfo in
 * temporary storage, and opens a TransferPage to pay. Failures lead to TAErrorPage or
 * TAAddUnitHolderPage.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Controller.AppInfo;
using BrasaRex.Controller.OpenAccount;
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline;
using BrasaRex.Views.Setting;
using BrasaRex.Views.Transaction;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.OpenAccOnline.KYC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInsuranceApplyTermAndCon : ContentPage
    {

        /// <summary>
        /// Blocks repeat Agree taps: set when a tap is accepted, and cleared only by OnAppearing or
        /// when the background task faults.
        /// </summary>
        bool _isClicked = false;
        /// <summary>
        /// Set by OnScrolled once the terms are scrolled to within 20 units of the bottom, and
        /// never cleared afterwards.
        /// </summary>
        private bool _endScroll;

        /// <summary>
        /// Backs the health-information consent; ChangeColorButton enables Agree only while this is
        /// true.
        /// </summary>
        private bool _healthInformation;
        public bool HealthInformation
        {
            get => _healthInformation;
            set
            {
                _healthInformation = value;
                OnPropertyChanged(nameof(HealthInformation));
            }
        }
        /// <summary>
        /// No checkbox on this page binds to Protection, so it stays false unless
        /// TabSyrorelCheckBox2_Checked runs; it is copied to each insured person and to the
        /// consent callback.
        /// </summary>
        private bool _protection;
        public bool Protection
        {
            get => _protection;
            set
            {
                _protection = value;
                OnPropertyChanged(nameof(Protection));
            }
        }

        /// <summary>
        /// Passed to KeepInfoToTemp as the transaction id when the application details are stored.
        /// </summary>
        int transactionID = 9;
        /// <summary>
        /// MODULE and ACCOUNT_NO_ALVAVIK are the config keys used to look up the receiving account
        /// for the premium payment.
        /// </summary>
        private string MODULE = "BILLPAY";
        private string BILLERID = "BILLER_ID_ALVAVIK";
        private string REF = "REF_FOR_ALVAVIK";
        private string ACCOUNT_NO_ALVAVIK = "ACCOUNT_NO_ALVAVIK";

        TAInfoEntity TAInfo = new TAInfoEntity();
        public TravelInsuranceApplyTermAndCon(TAInfoEntity info)
        {
            // BindingContext is set before InitializeComponent so the XAML bindings resolve
            // against this page's properties; the passed info then replaces the default TAInfo
            // instance.
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            InitializeComponent();
            TAInfo = info;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Returning to this page, for example back from an error or payment page, clears the
            // guard so Agree can run again.
            _isClicked = false;
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void SyrorelCheckBox_Checked(object sender, EventArgs e)
        {
            ChangeColorButton();
        }

        private void TabSyrorelCheckBox_Checked(object sender, EventArgs e)
        {
            // Flips the stored value instead of reading the checkbox, so it stays in step only if
            // each event matches exactly one state change.
            HealthInformation = !HealthInformation;
            ChangeColorButton();
        }
        private void TabSyrorelCheckBox2_Checked(object sender, EventArgs e)
        {
            // Unlike the health toggle, this does not re-evaluate the Agree button.
            Protection = !Protection;
        }

        private void AgreeButton_Clicked(object sender, EventArgs e)
        {
            // Taps made while a previous attempt is still in progress are ignored.
            if (!_isClicked)
            {
                try
                {
                    _isClicked = true;
                    Views.Custom.FullWaitingSign.ShowWaitingSign(this);


                    // The consent lookup runs off the UI thread, and every UI change below is
                    // marshalled back with BeginInvokeOnMainThread.
                    Task.Run(async () =>
                    {

                        JHWConsentResultEntity getConsent = await PrinoMex.Current.Connection.GetPDPAConsentTA();


                        if (getConsent != null)
                        {
                            // Only these two codes go ahead; any other code shows the server's
                            // error message, or the default session-state text when that message
                            // is null.
                            if (getConsent.ErrorCode == "0000" || getConsent.ErrorCode == "C003")
                            {

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // The consent page is used only when consent is required and
                                    // at least one group exists; otherwise the details are saved
                                    // and payment starts directly.
                                    if (getConsent.ConsentResult == true && getConsent.ConsentGroup != null && getConsent.ConsentGroup.Count > 0)
                                    {
                                        FullWaitingSign.RemoveWaitingSign(this);

                                        var cb = new TAPDPAConsentCallback(TAInfo, HealthInformation, Protection);

                                        await BrasaRex.Services.NavigationUtils.PushPageWithoutTabBar(this, new JHWPDPAConsentPage(getConsent, cb, false));
                                    }
                                    else
                                    {
                                        // Runs before KeepInfoToTemp so the stored TAInfo already
                                        // holds the consent flags.
                                        KeepInfoToEntity();
                                        ResultEntity statusTransactionState = await PrinoMex.Current.Connection.KeepInfoToTemp(transactionID, TAInfo, "");
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        if (statusTransactionState.Result)
                                        {

                                            // Shown again because it was removed just above,
                                            // before the result was checked.
                                            Views.Custom.FullWaitingSign.ShowWaitingSign(this);

                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                SystemConfigEntity configAccount = new SystemConfigEntity();
                                                configAccount = await PrinoMex.Current.Connection.GetConfigByConfigName(MODULE, ACCOUNT_NO_ALVAVIK);

                                                BillerEntity toAccount = new BillerEntity();
                                                AccountEntity fromAccount = null;

                                                // Clears any earlier pre-submit result before a new
                                                // payment starts.
                                                TADetailModel.Current.alvavikEntity.Submit.ResultPre = "";
                                                toAccount.BillerName = TAResources.Insurance;
                                                toAccount.BillerNickName = TAResources.Insurance;
                                                toAccount.NameEN = TAResources.Insurance;
                                                toAccount.NameTH = TAResources.Insurance;
                                                toAccount.AccountNo = configAccount.ConfigValue;
                                                // Uses only the first insured person's Total,
                                                // multiplied by the number of travellers; for
                                                // example, a Total of "1250.50" and NumOfTraveler
                                                // "3" give 3751.50. A non-numeric string throws
                                                // here.
                                                toAccount.Amount = decimal.Parse(TADetailModel.Current.alvavikEntity.Insured[0].Total) * int.Parse(TAInfo.NumOfTraveler);

                                                var callback = new TABillPaymentTransferPageCallback(TAInfo);
                                                // No source account is supplied, so the transfer
                                                // page opens in SelectFromAccount state and the user
                                                // picks the paying account.
                                                var trans = new TransferPage(
                                                    TAResources.Insurance,
                                                    TAResources.btnBack,
                                                    fromAccount,
                                                    toAccount,
                                                    "",
                                                    callback,
                                                    TransferPage.TransferPageState.SelectFromAccount,
                                                    TransferPage.TransferPageState.SelectFromAccount,
                                                    null,
                                                    true,
                                                    null,
                                                    false,
                                                    false,
                                                    null,
                                                    false);

                                                trans.ForceAllowChangeFromAccount = true;
                                                // The to-account selection is started in the
                                                // background and not awaited, so the page may be
                                                // pushed before it completes.
                                                Task.Run(() => callback.OnToAccountSelected(trans, toAccount));

                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    FullWaitingSign.RemoveWaitingSign(this);
                                                    await BrasaRex.Services.NavigationUtils.PushPageWithoutTabBar(this, trans);
                                                });
                                            });
                                        }
                                        else if (statusTransactionState.IsUnsuccessPage == true)
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await BrasaRex.Services.NavigationUtils.PushPageWithoutTabBar(this, new TAErrorPage(statusTransactionState.ErrorMessage, false));
                                            });
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await BrasaRex.Services.NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TAResources.Error_TranSessionState));
                                            });
                                        }

                                        // Runs right after the navigation is scheduled, whatever
                                        // the outcome; _isClicked stays set, so taps still do
                                        // nothing until the page reappears.
                                        AgreeButton.IsEnabled = true;
                                    }

                                });

                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    var errorMessage = TAResources.Error_TranSessionState;
                                    errorMessage = getConsent.ErrorMessage ?? errorMessage;
                                    await BrasaRex.Services.NavigationUtils.PushPageWithoutTabBar(this, new TAErrorPage(errorMessage, false));
                                });
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await BrasaRex.Services.NavigationUtils.PushPageWithoutTabBar(this, new TAErrorPage(TAResources.Error_TranSessionState, false));
                            });
                        }
                    }).ContinueWith(t =>
                    {
                        // Exceptions thrown in the background lambda, for example by
                        // GetPDPAConsentTA, end up here; the spinner is removed and Agree is
                        // re-armed.
                        if (t.Exception != null)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                _isClicked = false;
                            });
                        }
                    });

                }
                catch
                {
                    // Catches only exceptions raised while the spinner is shown or the task is
                    // started, not those from the background work.
                    _isClicked = false;
                }
            }


        }

        private async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void SyrorelCheckBox2_Checked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Agree is enabled exactly when HealthInformation is true.
        /// </summary>
        private void ChangeColorButton()
        {
            if (HealthInformation)
            {
                AgreeButton.IsEnabled = true;
            }
            else
            {
                AgreeButton.IsEnabled = false;
            }
        }


        private void KeepInfoToEntity()
        {
            try
            {
                // The state is cleared and then set to "0" to mark a fresh application before the
                // consent flags are written.
                TADetailModel.Current.state = "";
                TADetailModel.Current.state = "0";
  
                // Data protection is always recorded as true on TAInfo, but each insured person
                // receives the Protection checkbox value.
                TAInfo.ConsentDataProtection = true;
                TAInfo.ConsentHealthInformation = HealthInformation;

                // Assumes Insured has at least NumOfTraveler entries; a parse or index failure is
                // swallowed by the catch, leaving later entries unchanged.
                for (var i = 0; i < int.Parse(TAInfo.NumOfTraveler); i++)
                {
                    TADetailModel.Current.alvavikEntity.Insured[i].ConsentHealthInformation = HealthInformation;
                    TADetailModel.Current.alvavikEntity.Insured[i].ConsentDataProtection = Protection;
                }
            }
            catch (Exception)
            {

            }
        }

        public void OnScrolled(object sender, ScrolledEventArgs e)
        {
            var scrollview = sender as ScrollView;


            // With a content height of 1500 and a view height of 600, any ScrollY of 880 or more
            // counts as reaching the end.
            if ((scrollview.ContentSize.Height - scrollview.Height) <= e.ScrollY + 20)
            {
                _endScroll = true;

            }
            ChangeColorButton();
        }
    }
}
