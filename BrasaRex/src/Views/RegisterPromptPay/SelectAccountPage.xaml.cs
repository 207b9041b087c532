/*
 * Lists the user's accounts as tappable rows and passes the chosen one on. Each time the page
 * appears, it loads the accounts through the shared connection unless an earlier load succeeded,
 * showing a waiting sign during the call. What a tap does depends on whether the constructor got a
 * check result: with one, the registration page for that account is pushed; without one, the page
 * pops itself and raises AccountSelected.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.RegisterPromptPay
{
    public partial class SelectAccountPage : ContentPage
    {
        public event EventHandler AccountSelected;
        public ObservableCollection<AccountEntity> AnyIDAccountList { get; set; }
        private bool _isRunFullWaitingSign;
        public bool IsRunFullWaitingSign
        {
            get => _isRunFullWaitingSign;
            set
            {
                _isRunFullWaitingSign = value;
                OnPropertyChanged("IsRunFullWaitingSign");
            }
        }
        /// <summary>
        /// Set only after a successful load, so a null or error result leaves it false and the next
        /// appearance fetches again.
        /// </summary>
        private bool _isLoaded;
        private bool _isButtonEnable;
        public bool IsButtonEnable
        {
            get => _isButtonEnable;
            set
            {
                _isButtonEnable = value;
                OnPropertyChanged("IsButtonEnable");
            }
        }
        private ResultEntity _checkAnyIdResult;
        private string _tcVersion;
        public SelectAccountPage(ResultEntity checkAnyIdResult, string tcVersion)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            _checkAnyIdResult = checkAnyIdResult;
            _tcVersion = tcVersion;
            // The page is its own binding context, so the XAML reads the waiting-sign and button
            // flags through their change notifications.
            BindingContext = this;
        }
        private async Task Loading()
        {
            if (!_isLoaded)
            {
                IsRunFullWaitingSign = true;
                AccountList acctList = await PrinoMex.Current.Connection.ListAccountAnyID();
                // Cleared before the result is checked, so the sign is off both when rows are
                // built and when the error dialog shows.
                IsRunFullWaitingSign = false;
                if (acctList != null && !acctList.IsError())
                {
                    foreach (var item in acctList.Account)
                    {
                        AccountSelectionRow row = new AccountSelectionRow()
                        {
                            Account = item
                        };
                        TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                        // Every row shares this handler, which reads the account back from the row
                        // passed as sender.
                        tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
                        row.GestureRecognizers.Add(tapGestureRecognizer);
                        mainStackLayout.Children.Add(row);
                    }
                    _isLoaded = true;
                }
                else
                {
                    await ErrorUtils.ShowErrorDialog(this, acctList);
                }
            }
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await Loading();
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (_checkAnyIdResult != null)
            {
                var acct = ((AccountSelectionRow)sender).Account;
                await NavigationUtils.PushPageWithoutTabBar(this, new RegisterWithPage(_checkAnyIdResult, acct, _tcVersion));
            }
            else
            {
                // Listeners run only after the page has left the navigation stack.
                await Navigation.PopAsync();
                AccountSelected?.Invoke(sender, e);
            }
        }
    }
}
