/*
 * Lets the user pick one account and save it as the redeem account before moving on to the
 * delivery-method step. The constructor adds one tappable row per account to
 * layoutAccountSelectRow. Tapping a row deselects every other row, stores that account and turns
 * on NextButtonEnable. Next sends the stored account's ID to the connection, then shows an error
 * or an alert, or pushes IPODeliveryMethodPage with the returned broker list. Back, from the
 * button or the hardware key, pops to TransferPage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Debenture;
using BrasaRex.Views.IPO;
using BrasaRex.Views.Statement.FSS.Custom;
using BrasaRex.Views.Statement.FSS;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.IPO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPORedeemAccountPage : ContentPage
    {
        private static readonly string PageTag = nameof(IPORedeemAccountPage);
        #region PRIVATE FIELDS
        private bool nextButtonEnable;
        private AccountEntity selectedAccount;
        #endregion

        #region PUBLIC PROPERTIES
        public bool NextButtonEnable
        {
            get { return nextButtonEnable; }
            // OnPropertyChanged notifies bindings. Because the page is its own BindingContext,
            // XAML bound to NextButtonEnable updates when this is set.
            set { nextButtonEnable = value; OnPropertyChanged(); }
        }
        #endregion
        public IPORedeemAccountPage(AccountList accountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            foreach (var account in accountList.Account)
            {
                var newAccountRow = new FSSSelectAccountRow(account, RadioStyle.Style1, false, "_ipo", false);
                newAccountRow.OnTapped += SelectAccountRow_OnTapped;
                layoutAccountSelectRow.Children.Add(newAccountRow);
            }
            // The guard skips the margin change when the account list is empty. Otherwise only the
            // last row gets a 20-unit bottom margin.
            if (layoutAccountSelectRow.Children.Count > 0)
            {
                layoutAccountSelectRow.Children[layoutAccountSelectRow.Children.Count - 1].Margin = new Thickness(0, 0, 0, 20);
            }
            this.BindingContext = this;
        }

        protected override bool OnBackButtonPressed()
        {
            DebentureHelper.SafeMutipleClickAction(() =>
            {
                this.Navigation.PopToPage<TransferPage>();
            });
            // Returning true tells Xamarin.Forms the press is handled, so the default pop does not
            // also run.
            return true;
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }

        private void SelectAccountRow_OnTapped(object sender, FSSSelectEventArgs e)
        {
            if (this.layoutAccountSelectRow != null && this.layoutAccountSelectRow.Children != null && this.layoutAccountSelectRow.Children.Count > 0 && e.SelectedAccount != null)
            {
                var account = e.SelectedAccount as AccountEntity;
                if (account != null)
                {
                    foreach (var accountRow in this.layoutAccountSelectRow.Children)
                    {
                        var tmpRow = accountRow as FSSSelectAccountRow;
                        if (tmpRow != null)
                        {
                            // Accounts are compared by reference. Every other row is cleared, and
                            // the tapped row keeps whatever state the row itself set.
                            if (tmpRow.Account != e.SelectedAccount)
                            {
                                tmpRow.Selected = false;
                            }
                        }
                    }
                    this.selectedAccount = account;
                    // Next becomes enabled only after a non-null AccountEntity is stored, so the
                    // Next handler reads an assigned selectedAccount.
                    NextButtonEnable = true;
                }
            }
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                // Task.Run keeps the connection call off the UI thread while the waiting sign is
                // shown.
                var brokerList = await Task.Run(() => PrinoMex.Current.Connection.DebentureSaveRedeemAccount(this.selectedAccount.AccID));
                if (brokerList == null || brokerList.IsError())
                {
                    ErrorUtils.ShowErrorDialog(this, brokerList);
                }
                else if (brokerList.Broker == null || brokerList.Broker.Count <= 0)
                {
                    // The discard means the alert is not awaited, so the waiting sign is removed
                    // while the alert is still open.
                    _ = DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                }
                else
                {
                    await this.Navigation.PushAsync(new IPODeliveryMethodPage(brokerList, this.selectedAccount));
                }
            }
            catch (System.Exception)
            {
            }
            // This runs after the try/catch, so the waiting sign is removed on success, on an
            // error reply and on a thrown exception.
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
