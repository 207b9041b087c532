/*
 * Shows three warnings that must each be accepted before an agree button is enabled, then opens a
 * transfer flow for the given asset. The checkbox flags, the derived button flag and the page
 * itself are bound through BindingContext set to the page. Agreeing calls
 * DebentureSaveAssetConsent off the UI thread and uses the first returned account to open
 * TransferPage with a DebentureTransferCallback. Back and disagree both pop to
 * DebentureAssetListPage.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DebentureFactsheetWarningPage : ContentPage
    {
        private static readonly string PageTag = "DebentureFactsheetWarningPage";

        private bool isAcceptWarning1;
        /// <summary>
        /// Each setter raises OnPropertyChanged with a string that must match the property name
        /// exactly, or bound controls stop refreshing.
        /// </summary>
        public bool IsAcceptWarning1
        {
            get
            {
                return isAcceptWarning1;
            }
            set
            {
                isAcceptWarning1 = value;
                OnPropertyChanged("IsAcceptWarning1");
            }
        }

        private bool isAcceptWarning2;
        public bool IsAcceptWarning2 
        {
            get
            {
                return isAcceptWarning2;
            }
            set
            {
                isAcceptWarning2 = value;
                OnPropertyChanged("IsAcceptWarning2");
            }
        }

        private bool isAcceptWarning3;
        public bool IsAcceptWarning3
        {
            get
            {
                return isAcceptWarning3;
            }
            set
            {
                isAcceptWarning3 = value;
                OnPropertyChanged("IsAcceptWarning3");
            }
        }

        private bool isEnableAgreeButton;
        /// <summary>
        /// Derived from the three warning flags by UpdateIsEnableAgreeButton rather than set
        /// directly by the user.
        /// </summary>
        public bool IsEnableAgreeButton
        {
            get
            {
                return isEnableAgreeButton;
            }
            set
            {
                isEnableAgreeButton = value;
                OnPropertyChanged("IsEnableAgreeButton");
            }
        }
        private readonly AssetInfoEntity assetInfo;

        public DebentureFactsheetWarningPage(AssetInfoEntity assetInfo)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            this.assetInfo = assetInfo;

            // Binding to the page itself lets the XAML read and write the properties declared
            // here.
            BindingContext = this;
        }

        /// <summary>
        /// Runs on every appearance, including a return from TransferPage, so all warnings must be
        /// accepted again and the button starts disabled.
        /// </summary>
        protected override void OnAppearing()
        {
            IsAcceptWarning1 = false;
            IsAcceptWarning2 = false;
            IsAcceptWarning3 = false;
            IsEnableAgreeButton = false;
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            ExtentionStaticClass.PopPage(this);
        }

        private async void btnAgree_Clicked(object sender, EventArgs e)
        {
            // Shown before the try block and removed after the catch, so it is also removed when
            // the call throws.
            FullWaitingSign.ShowWaitingSign(this);

            try
            {
                // Task.Run moves the consent call off the UI thread; the handler resumes after the
                // await.
                AccountList accounts = await Task.Run(() =>
                {
                    return PrinoMex.Current.Connection.DebentureSaveAssetConsent();
                });
                // A null result or one reporting an error goes to ErrorUtils.ShowErrorDialog,
                // which may receive null.
                if (accounts != null && !accounts.IsError())
                {
                    if (accounts.Account != null && accounts.Account.Count > 0)
                    {
                        // With several accounts returned, only the first is used as the starting
                        // account; the user can still change it because
                        // ForceAllowChangeFromAccount is set below.
                        var account = accounts.Account.First();
                        var callback = new DebentureTransferCallback(accounts, assetInfo, account.AccID);

                        var transferPage = new TransferPage(
                            null,
                            StringResources.button_back,
                            account,
                            null,
                            null,
                            callback,
                            TransferPage.TransferPageState.EnterAmount,
                            TransferPage.TransferPageState.SelectFromAccount,
                            null,
                            true);

                        // These settings are applied after construction and before PushAsync, so
                        // they are in place when the page is first shown.
                        transferPage.IsDentureFlow = true;
                        transferPage.ForceAllowChangeFromAccount = true;
                        transferPage.HideSchedule();

                        await Navigation.PushAsync(transferPage);
                    }
                    else
                    {
                        DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                    }
                }
                else
                {
                    ErrorUtils.ShowErrorDialog(this, accounts);
                }
            }
            catch (Exception)
            {
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void btnDisagree_Clicked(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }

        protected override bool OnBackButtonPressed()
        {
            // Both the hardware back button and the disagree button come here; returning true
            // stops the default single-page pop.
            DebentureHelper.SafeMutipleClickAction(() =>
            {
                NavigationUtils.PopToPage<DebentureAssetListPage>(Navigation);
            });

            return true;
        }


        private void UpdateIsEnableAgreeButton(object sender, EventArgs e)
        {
            // Enabled only when all three flags are true, e.g. true, true, false gives false.
            IsEnableAgreeButton = IsAcceptWarning1 && IsAcceptWarning2 && IsAcceptWarning3;
        }
    }
}
