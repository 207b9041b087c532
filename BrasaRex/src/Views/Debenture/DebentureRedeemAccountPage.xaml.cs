/*
 * Shows each account from the given list as a selectable row, keeps the one the user taps, and on
 * Next saves that account as the redeem account through the connection. If the save succeeds, it
 * opens the delivery method page with the response. Tapping a row clears the other rows, stores
 * the account and enables Next through a bound property. The Next handler uses the account stored
 * by the tap handler.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Views.Statement.FSS.Custom;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureRedeemAccountPage : ContentPage
    {
        private static readonly string PageTag = "DebentureRedeemAccountPage";
        private bool nextButtonEnable;
        /// <summary>
        /// Raises a change notification so the XAML binding can enable the Next button once an
        /// account is chosen.
        /// </summary>
        public bool NextButtonEnable { get => nextButtonEnable; set { nextButtonEnable = value; OnPropertyChanged("NextButtonEnable");}}
        public DebentureRedeemAccountPage(AccountList accountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            foreach (var item in accountList.Account)
            {
                var row = new FSSSelectAccountRow(item, RadioStyle.Style1, false, "_debenture", false);
                row.OnTapped += SelectAccountRow_OnTapped;
                layoutAccountSelectRow.Children.Add(row);
            }
            // The count check avoids indexing into an empty layout when the list has no accounts;
            // otherwise only the last row gets a 20-unit bottom margin.
            if (layoutAccountSelectRow.Children.Count > 0)
            {
                layoutAccountSelectRow.Children[layoutAccountSelectRow.Children.Count - 1].Margin = new Thickness(0, 0, 0, 20);
            }
            // Binding to itself lets the XAML resolve NextButtonEnable on this page.
            this.BindingContext = this;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, and the handler navigates back to
            // TransferPage instead.
            DebentureHelper.SafeMutipleClickAction(() => { NavigationUtils.PopToPage<Transfer.TransferPage>(this.Navigation); });
            return true;
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            // Reuses the hardware back logic so both back paths behave the same.
            OnBackButtonPressed();
        }

        private AccountEntity selectedAccount;
        void SelectAccountRow_OnTapped(object sender, FSSSelectEventArgs e)
        {
            if (this.layoutAccountSelectRow != null && this.layoutAccountSelectRow.Children != null && this.layoutAccountSelectRow.Children.Count > 0 && e.SelectedAccount != null)
            {
                var tempAccount = e.SelectedAccount as AccountEntity;
                if (tempAccount != null)
                {
                    // Rows are compared by their Account reference, so every row except the tapped
                    // one is unselected, leaving at most one selected.
                    foreach (var item in this.layoutAccountSelectRow.Children)
                    {
                        var row = item as FSSSelectAccountRow;
                        if (row !=  null && row.Account != e.SelectedAccount)
                        {
                            row.Selected = false;
                        }
                    }
                    selectedAccount = tempAccount;
                    NextButtonEnable = true;
                }
            }
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            try
            {
                // Runs the save call on a thread-pool thread so the waiting sign stays responsive.
                var response = await Task.Run(() => PrinoMex.Current.Connection.DebentureSaveRedeemAccount(selectedAccount.AccID));
                if (response == null || response.IsError())
                {
                    ErrorUtils.ShowErrorDialog(this, response);
                    FullWaitingSign.RemoveWaitingSign(this);
                    return;
                }
                // A successful response with no Broker entries shows a generic error, and the user
                // stays on this page.
                if (response.Broker == null || response.Broker.Count <= 0)
                {
                    _ = this.DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                    FullWaitingSign.RemoveWaitingSign(this);
                    return;
                }
                await this.Navigation.PushAsync(new DebentureDeliveryMethodPage(response));
            }
            catch (Exception) { }

            // Reached after navigation or after an exception the catch block swallows; the early
            // returns remove the sign themselves.
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
