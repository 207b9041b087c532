/*
 * Shows the customer's mutual fund accounts so one can be picked for buying the fund passed to the
 * constructor. On first appearance, the accounts are loaded on a background task, and the results
 * become tappable rows on the main thread. Tapping a row goes through AccountSelected, which opens
 * the mutual fund detail page in buy mode for that account number. A waiting sign covers the page
 * while loading and while navigating.
 */
using System;

using Xamarin.Forms;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using BrasaRex.Views.Overview;
using BrasaRex.SAL;
using BrasaRex.Views.MutualFund;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoboSelectAccountPage : ContentPage
    {
        /// <summary>
        /// Set once loading has started, so coming back to this page does not rebuild or duplicate
        /// the account rows.
        /// </summary>
        private bool _initialized = false;
        private bool _isInvestingSup = false;
        private ModuleCode _moduleCode;
        private RoboFundEntity _fund { get; set; } = new RoboFundEntity();
        private decimal _fixAmount = 0.00M;
        bool _isTransfer = true;
        public RoboSelectAccountPage(RoboFundEntity fund, bool isInvestingSup = false,decimal fixAmount = 0.00M,bool isTransfer = true, ModuleCode moduleCode = ModuleCode.None)
        {
            _fund = fund;
            _isInvestingSup = isInvestingSup;
            _fixAmount = fixAmount;
            _moduleCode = moduleCode;
            _isTransfer = isTransfer;
            InitializeComponent();
            // The system navigation bar is hidden, and CloseNavigationBar_Clicked pops the page in
            // its place.
            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = this;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!_initialized)
            {
                // Loading runs off the UI thread, and every view change inside BindData is posted
                // back with BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    await BindData().ConfigureAwait(false);
                });

                // Set as soon as loading is scheduled, not when it finishes, so a quick
                // reappearance does not start a second load.
                _initialized = true;
            }
        }
        private async Task BindData()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                AccountList acc = new AccountList()
                {
                };
                var loadbuildingTask = PrinoMex.Current.Connection.ListAccountByCustIDNew();
                await Task.WhenAll(loadbuildingTask);

                acc = loadbuildingTask.Result;
                // An error reported by the service shows a dialog and stops here, and the finally
                // block still removes the waiting sign.
                if (acc != null && acc.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, acc));
                    return;
                }
                // A missing list is thrown so that the catch below reports it like any other
                // failure.
                if (acc?.Account == null)
                    throw new InvalidOperationException("No account list returned.");


                Device.BeginInvokeOnMainThread(() =>
                {
                    // Only mutual fund accounts are offered. If there are none, the list stays
                    // empty and no message is shown.
                    foreach (var item in acc.Account.FindAll(x => x.AccType == AccountType.MutualFund))
                    {
                        // Each tap handler keeps the account of its own row.
                        AccountEntity account = item;
                        var row = new AccountRow(account, showBottomLine: true, marginLeftImg: 20);
                        var tap = new TapGestureRecognizer();

                        tap.Tapped += (object sender, EventArgs e) =>
                        {
                            AccountSelected(this, new AccountEventArgs(account));
                        };

                        row.GestureRecognizers.Add(tap);
                        stAccount.Children.Add(row);
                    }
                }
                );
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }
        public async void AccountSelected(object sender, EventArgs e)
        {

            AccountEntity account = (e as AccountEventArgs).Account;
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                // The waiting sign stays up until the push completes, and the finally block
                // removes it even if the push fails.
                await Services.NavigationUtils.PushPageWithoutTabBar(this, new MutualFundDetail(_fund, account.AccNo, MFFlowType.Buy));
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }


        }
        void CloseNavigationBar_Clicked(System.Object sender, System.EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }
    }
}
