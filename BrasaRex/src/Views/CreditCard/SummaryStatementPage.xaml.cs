/*
 * Shows a shared credit-limit statement summary: the total over-limit amount, plus one row for
 * each account that shares the limit. The summary is either handed to the page through the share
 * constructor or loaded on the first OnAppearing. In "sim" mode it is built from fixed sample
 * values; otherwise it is fetched from the connection using the account number and cycle cut kept
 * by the other constructor. Loading runs on a background task, and every UI change (loading
 * indicator, labels, rows, error dialogs) is posted back to the main thread. Closing the page pops
 * it from the modal stack.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;

namespace BrasaRex.Views.CreditCard
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SummaryStatementPage : ContentPage
	{
        /// <summary>
        /// Set on the first OnAppearing run so that later appearances, such as after a dialog
        /// closes, neither reload the summary nor add the account rows a second time.
        /// </summary>
        bool initailForm = false;
        bool _isIndicatorRunning = false;
        /// <summary>
        /// Raises PropertyChanged so that bindings follow the loading state, because the page uses
        /// itself as its BindingContext.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        /// <summary>
        /// Read from PrinoMex.Current when the page object is created, before either constructor
        /// body runs.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        StatementSummaryShareEntity statement;
        AccountEntity account;
        String cycleCut;

        #region LogOutAndClose
        /// <summary>
        /// Pops this page off the modal navigation stack; the close button is the only caller.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopModalAsync();
        }
        #endregion

        #region Constuctor
        /// <summary>
        /// Keeps the account and cycle cut so that OnAppearing can fetch the summary later.
        /// </summary>
        public SummaryStatementPage(AccountEntity _account, String _cycleCut)
        {
            BeforeInitialForm(_account, _cycleCut);
            InitializeComponent();
            AfterInitialForm();
        }
        /// <summary>
        /// The summary is already known, so account and cycle cut stay null; OnAppearing skips the
        /// fetch because statement is not null.
        /// </summary>
        public SummaryStatementPage(StatementSummaryShareEntity _share)
        {
            BeforeInitialForm(null, null);
            statement = _share;
            InitializeComponent();
            AfterInitialForm();
        }
        /// <summary>
        /// Runs after InitializeComponent, hides the navigation bar and binds the page to itself.
        /// </summary>
        private void AfterInitialForm()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this,false);
                BindingContext = this;
            }
            catch (Exception ex)
            {
            }
        }

        private void BeforeInitialForm(AccountEntity _account, String _cycleCut)
        {
            try
            {
                account = _account;
                cycleCut = _cycleCut;
            }
            catch (Exception ex)
            {
            }
        }


        protected override void OnAppearing()
        {
             base.OnAppearing();
            // Runs on a thread-pool task, so each UI update inside is posted through
            // Device.BeginInvokeOnMainThread.
            Task.Run(async () => {
                    if (initailForm) { return; }
                    initailForm = true;
                    if (statement == null)
                    {
                        // In "sim" mode a fixed three-account summary is built instead of calling
                        // the service.
                        if (PrinoMex.Current.Mode == "sim")
                        {
                            statement = new StatementSummaryShareEntity();
                            statement.SharedCreditLimit = 13000000.00M;
                            statement.TotalCurrentBalance = 1667.57M;
                            statement.TotalOverLimitAmount = 0.00M;
                            statement.ErrorCode = "0000";
                            statement.ErrorMessage = "Success";
                            statement.AccountList = new List<StatementAccountSummaryEntity>();
                            statement.AccountList.Add(new StatementAccountSummaryEntity { AccountNo = "0003569890000011719", CycleCut = "10", CurrentBalance = 1294.10M, SharedCreditLimit = 13000000.00M });
                            statement.AccountList.Add(new StatementAccountSummaryEntity { AccountNo = "0004552969501065197", CycleCut = "10", CurrentBalance = 0.00M, SharedCreditLimit = 13000000.00M });
                            statement.AccountList.Add(new StatementAccountSummaryEntity { AccountNo = "0005423809900041791", CycleCut = "10", CurrentBalance = 373.47M , SharedCreditLimit = 13000000.00M });
                        }
                        else
                        {
                            // The indicator is switched on before the call and off in finally, so
                            // it clears whether the call succeeds or throws.
                            Device.BeginInvokeOnMainThread(() => IsIndicatorRunning = true);
                            try
                            {
                                statement = await connection.GetStatementSummaryShare(account.AccNo, cycleCut);
                            }
                            catch (Exception ex)
                            {
                                // After an exception, statement is still null, so the block below
                                // adds nothing once this dialog has been shown.
                                Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
                            }
                            finally
                            {
                                Device.BeginInvokeOnMainThread(() => IsIndicatorRunning = false);
                            }
                        }
                    }
                    // Shows the error carried in the returned summary, or fills the labels and
                    // rows. A null statement leaves the page as it is laid out in XAML.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (statement != null && statement.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, statement);
                        }
                        if (statement != null && !statement.IsError())
                        {
                            // A null amount shows the not-available text and hides the currency
                            // label. Any other value is formatted and shown alongside the currency
                            // label.
                            if (statement.TotalOverLimitAmount != null)
                            {
                                LabelTotalOverlimitAccount.Text = statement.TotalOverLimitAmount.ToDisplayAmount();
                                LabelCurrencyTotalOverlimitAccount.IsVisible = true;
                            }
                            else
                            {
                                LabelTotalOverlimitAccount.Text = BrasaRex.Resources.StringResources.Not_available;
                                LabelCurrencyTotalOverlimitAccount.IsVisible = false;
                            }
                            // Appends one SharingStatementRow for each account, in list order. A
                            // null or empty list adds no rows.
                            if (statement.AccountList != null && statement.AccountList.Count > 0)
                            {
                                foreach (var child in statement.AccountList)
                                {
                                    MainStatement.Children.Add(new SharingStatementRow(child));
                                }
                            }
                        }
                            });
            });
        }
        #endregion

        /// <summary>
        /// Declared async void because it is an event handler; it awaits the modal pop.
        /// </summary>
        public async void CloseButton_Clicked(System.Object sender, EventArgs e)
        {
            await LogOutAndClose();
        }
    }
}
