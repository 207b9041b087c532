using BrasaRex.SAL;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferSelectBankPage : ContentPage
    {
        public TransferSelectBankPage()
        {
            InitializeComponent();

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Posted to the main-thread queue so the refresh starts after the page has finished
            // appearing; BeginRefresh raises Refreshing, which loads the bank list.
            Device.BeginInvokeOnMainThread(() => BankListView.BeginRefresh());
        }

        #region ui events
        /// <summary>
        /// catch the bank cell-selected event. Notes that we set it to null straightway to untrigger the UI style.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BankListView_ItemSelected(object sender, EventArgs e)
        {
            var item = BankListView.SelectedItem as BrasaRex.DTO.BankEntity;
            // Clearing the selection removes the highlight, and setting it to null fires
            // ItemSelected again, so the null check below ignores that second call.
            BankListView.SelectedItem = null;

            if(item != null)
            {
                MessagingCenter.Send<Object, BrasaRex.DTO.BankEntity>(this, "bank_selected", item);

                // Pops only when more than one modal page is stacked, so the root modal page is
                // never popped.
                if (Navigation.ModalStack.Count > 1)
                {
                    Navigation.PopModalAsync();
                }
            }
        }

        /// <summary>
        /// catch the refresh event of the list view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void BankListView_Refreshing(object sender, EventArgs e)
        {
            BrasaRex.DTO.BankList lstBank = await PrinoMex.Current.Connection.ListBank();
            
            if (lstBank.IsError())
            {
                await Services.ErrorUtils.ShowErrorDialog(this, lstBank);
                // On a load error the page closes after the dialog is dismissed.
                await Navigation.PopModalAsync();
            }
            else
            {
                BankListView.ItemsSource = lstBank.Bank;
            }

            // Runs on both paths so the refresh spinner always stops.
            BankListView.EndRefresh();
        }
        #endregion
    }
}
