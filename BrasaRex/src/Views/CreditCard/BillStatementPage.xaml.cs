/*
 * Shows the credit card bill statement for one account and lets the user pick another period or
 * open a shared summary. The constructor stores the account and turns the busy indicator on, loads
 * the XAML, then binds the page to itself and subscribes to the "selected-period" message from
 * SelectPeriodPage. The first appearance loads period index 0, and each later period choice
 * reloads with the index carried by that message. The share tap fetches a summary through the
 * connection and opens SummaryStatementPage or an error dialog. Every handler swallows its
 * exceptions.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.CreditCard
{
    public partial class BillStatementPage : ContentPage
    {
        private bool _initialForm = true;
        private bool _isIndicatorRunning;
        private bool _isShowNoData;
        /// <summary>
        /// Taken once from PrinoMex.Current when the page is built, and used for the summary share
        /// request.
        /// </summary>
        private readonly SyrorelConnection connection = PrinoMex.Current.Connection;
        private AccountEntity account;
        private StatementList statement;
        /// <summary>
        /// Index into statement.HistoryDate that the share tap reads to choose which statement date
        /// to send.
        /// </summary>
        private int indexHistory;

        public BillStatementPage(AccountEntity _account)
        {
            // The account has to be stored first, because AfterInitialForm reads it to decide
            // whether the share image is visible.
            BeforeInitialForm(_account);
            InitializeComponent();
            AfterInitialForm();
        }

        /// <summary>
        /// Setter raises PropertyChanged so XAML bound through BindingContext = this refreshes the
        /// busy indicator.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        public bool IsShowNoData
        {
            get => _isShowNoData;
            set
            {
                _isShowNoData = value;
                OnPropertyChanged(nameof(IsShowNoData));
            }
        }

        /// <summary>
        /// Lists only the non-null HistoryDate entries, each formatted as the full month name and
        /// four-digit year.
        /// </summary>
        public async void PeriodSelection_Tapped(object sender, EventArgs e)
        {
            try
            {
                var period = new System.Collections.Generic.List<string>();
                for (int i = 0; i < statement.HistoryDate.Length; i++)
                {
                    if (statement.HistoryDate[i].HasValue)
                    {
                        period.Add(string.Format("{0:MMMM yyyy}", statement.HistoryDate[i]));
                    }
                }
                var page = new SelectPeriodPage(period.ToArray());
                // The chosen index comes back through the "selected-period" message rather than as
                // a return value.
                await Navigation.PushModalAsync(page);
            }
            catch (Exception)
            {
            }
        }

        public void SummaryStatementShared_Tapped(object sender, EventArgs e)
        {
            // Runs on a thread-pool thread so the tap handler returns at once.
            Task.Run(async () =>
            {
                try
                {
                    int count = 0;
                    if (statement.HistoryDate != null)
                    {
                        count = statement.HistoryDate.Length;
                    }
                    // Stays "-" when the selected entry has no value, and the request is still
                    // sent with "-".
                    var period = "-";
                    if (count > 0)
                    {
                        // An indexHistory outside HistoryDate throws here, and the catch below
                        // ends the tap with no message.
                        var statementDate = statement.HistoryDate[indexHistory];
                        if (statementDate.HasValue)
                        {
                            // Two-digit day, two-digit month and four-digit year separated by
                            // slashes.
                            period = string.Format("{0:dd/MM/yyyy}", statementDate.Value);
                        }
                        StatementSummaryShareEntity statementShare = null;
                        // This lambda runs on a background thread, so the IsIndicatorRunning
                        // setters are posted to the UI thread.
                        Device.BeginInvokeOnMainThread(() => IsIndicatorRunning = true);
                        statementShare = await connection.GetStatementSummaryShare(account.AccNo, period);
                        Device.BeginInvokeOnMainThread(() => IsIndicatorRunning = false);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (statementShare != null && !statementShare.IsError())
                            {
                                await Navigation.PushModalAsync(new SummaryStatementPage(statementShare));
                            }
                            else
                            {
                                // statementShare may be null here and is passed to ErrorUtils as
                                // is.
                                await ErrorUtils.ShowErrorDialog(this, statementShare);
                            }
                        });
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // SetDataStatement(0) runs only on the first appearance, so coming back from a modal
                // page does not reload the statement.
                if (_initialForm)
                {
                    await SetDataStatement(0);
                    IsIndicatorRunning = false;
                    _initialForm = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only pops the current modal page and returns its task.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopModalAsync();
        }

        private void AfterInitialForm()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
                // Each message reloads the statement for the received index, with the indicator on
                // for the duration of the load.
                MessagingCenter.Subscribe<SelectPeriodPage, int>(this, "selected-period", async (page, indexPeriod) =>
                {
                    IsIndicatorRunning = true;
                    await SetDataStatement(indexPeriod);
                    IsIndicatorRunning = false;
                });
                if (account != null && !account.IsError())
                {
                    // Exact, case-sensitive comparison, so only "Y" shows the share image.
                    if (account.ShareFlagBill == "Y")
                    {
                        ImageStatementShared.IsVisible = true;
                    }
                    else
                    {
                        ImageStatementShared.IsVisible = false;
                    }
                }
                else
                {
                    // A null account or one that reports an error hides the share image.
                    ImageStatementShared.IsVisible = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void BeforeInitialForm(AccountEntity _account)
        {
            try
            {
                // Setting these through the properties raises PropertyChanged before any
                // BindingContext exists, which has no bound views to update yet.
                IsIndicatorRunning = true;
                IsShowNoData = false;
                account = _account;
            }
            catch (Exception)
            {
            }
        }
    }
}
