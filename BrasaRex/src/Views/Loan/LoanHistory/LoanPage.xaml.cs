/*
 * Shows a loan transaction history list on a page that binds to itself, fetching the entries from
 * the server the first time the page appears. The page stays visible and marks the load with the
 * IsIndicatorRunning flag while the request runs. On success the returned log is copied into
 * Contents, and the bound list view shows the new rows. On failure an alert is shown instead.
 * Tapping a row opens a detail page for that entry.
 */
using System;
using System.Collections.ObjectModel;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Base;

namespace BrasaRex.Views.Loan.LoanHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoanPage : ContentPage
    {
        /// <summary>
        /// Backing store for IsIndicatorRunning; write through the property so bindings are
        /// notified.
        /// </summary>
        private bool _isIndicatorRunning;

        /// <summary>
        /// Plain auto-property with no change notification, so bindings only see the instance that
        /// exists when BindingContext is set; fill this collection rather than replacing it.
        /// </summary>
        public ObservableCollection<TransactionHistoryEntity> Contents { get; set; }

        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        /// <summary>
        /// Read once by the field initializer, before the constructor body runs, so later changes
        /// to the shared connection are not picked up by this page.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        public LoanPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Created before BindingContext is assigned because the property raises no change
            // event; assigning it afterwards would leave bindings on null.
            Contents = new ObservableCollection<TransactionHistoryEntity>();
            BindingContext = this;
        }

        /// <summary>
        /// Appends six fixed sample entries to Contents without clearing it. They walk through the
        /// RecurringType values, rotate the three loan transaction types, and alternate TranStatus
        /// 3 (ErrDesc "Insufficient Funds") with 4 (ErrDesc "Success").
        /// </summary>
        private void Mockdata()
        {
            // Only the first entry uses this amount; the other five share the smaller value below.
            decimal data = 9000220912;
            decimal amout = 22912;

            Contents.Add(new TransactionHistoryEntity()
            {
                TranDateTime = DateTime.Now,
                FrAccNo = "1499042436",
                ToAccNo = "7771186439",
                Amount = data,
                TransDateTimeString = DateTime.Now.ToString("dd MMM yyyy hh:mm:ss"),
                ToAccNickName = "Personal Loan",
                FrAccNickName = "Checking Account",
                TranCode = "A927519284",
                RecurringType = RecurringType.Now,
                Memo = "This is a simple note",
                Channel = "1",
                ReceiptNo = "AB98743900",
                ErrDesc = "Insufficient Funds",
                TransactionType = DTO.TransactionType.LoanWithDraw,
                TranStatus = 3
            });

            Contents.Add(new TransactionHistoryEntity()
            {
                TranDateTime = DateTime.Now,
                FrAccNo = "1499042436",
                ToAccNo = "7771186439",
                Amount = amout,
                TransDateTimeString = DateTime.Now.ToString("dd MMM yyyy hh:mm:ss"),
                ToAccNickName = "Checking Account",
                FrAccNickName = "Personal Loan",
                TranCode = "A927519284",
                RecurringType = RecurringType.Daily,
                Memo = "This is a simple note",
                Channel = "1",
                ReceiptNo = "AB98743900",
                ErrDesc = "Success",
                TransactionType = DTO.TransactionType.LoanOwner,
                TranStatus = 4
            });

            Contents.Add(new TransactionHistoryEntity()
            {
                TranDateTime = DateTime.Now,
                FrAccNo = "1499042436",
                ToAccNo = "7771186439",
                Amount = amout,
                TransDateTimeString = DateTime.Now.ToString("dd MMM yyyy hh:mm:ss"),
                ToAccNickName = "Checking Account",
                FrAccNickName = "Personal Loan",
                TranCode = "A927519284",
                RecurringType = RecurringType.Weekly,
                Memo = "This is a simple note",
                Channel = "1",
                ReceiptNo = "AB98743900",
                ErrDesc = "Insufficient Funds",
                TransactionType = DTO.TransactionType.LoanOther,
                TranStatus = 3
            });

            Contents.Add(new TransactionHistoryEntity()
            {
                TranDateTime = DateTime.Now,
                FrAccNo = "1499042436",
                ToAccNo = "7771186439",
                Amount = amout,
                TransDateTimeString = DateTime.Now.ToString("dd MMM yyyy hh:mm:ss"),
                ToAccNickName = "Checking Account",
                FrAccNickName = "Personal Loan",
                TranCode = "A927519284",
                RecurringType = RecurringType.Monthly,
                Memo = "This is a simple note",
                Channel = "2",
                ReceiptNo = "AB98743900",
                ErrDesc = "Success",
                TransactionType = DTO.TransactionType.LoanWithDraw,
                TranStatus = 4
            });
            Contents.Add(new TransactionHistoryEntity()
            {
                TranDateTime = DateTime.Now,
                FrAccNo = "1499042436",
                ToAccNo = "7771186439",
                Amount = amout,
                TransDateTimeString = DateTime.Now.ToString("dd MMM yyyy hh:mm:ss"),
                ToAccNickName = "Checking Account",
                FrAccNickName = "Personal Loan",
                TranCode = "A927519284",
                RecurringType = RecurringType.OneTimeSchedule,
                Memo = "This is a simple note",
                Channel = "2",
                ReceiptNo = "AB98743900",
                ErrDesc = "Insufficient Funds",
                TransactionType = DTO.TransactionType.LoanOwner,
                TranStatus = 3
            });

            Contents.Add(new TransactionHistoryEntity()
            {
                TranDateTime = DateTime.Now,
                FrAccNo = "1499042436",
                ToAccNo = "7771186439",
                Amount = amout,
                TransDateTimeString = DateTime.Now.ToString("dd MMM yyyy hh:mm:ss"),
                ToAccNickName = "Checking Account",
                FrAccNickName = "Personal Loan",
                TranCode = "A927519284",
                RecurringType = RecurringType.Bimonthly,
                Memo = "This is a simple note",
                Channel = "2",
                ReceiptNo = "AB98743900",
                ErrDesc = "Success",
                TransactionType = DTO.TransactionType.LoanOther,
                TranStatus = 4
            });
        }

        /// <summary>
        /// Runs every time the page is shown, including after returning from the detail page; the
        /// empty check keeps already loaded rows from being fetched again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Contents.Count == 0)
            {
                LoadContents();
            }
        }

        private async void LoadContents()
        {
            var mainWidth = DeviceInfo.Current.ScreenWidth;

            // Repeats the empty guard so a call from anywhere only loads into an empty list.
            if (Contents.Count == 0)
            {
                IsIndicatorRunning = true;

                // Passes the fixed arguments 3, 0 and 15 to the service; the indicator is cleared
                // right after the await, before the result is checked.
                var result = await connection.ListTransactionHistory(3, 0, 15);

                IsIndicatorRunning = false;

                if (!result.IsError())
                {
                    // Serialising TransactionLog to JSON and reading it back converts its elements
                    // into TransactionHistoryEntity by matching property names. Each item is added
                    // singly, so the collection raises one change per row.
                    foreach (var item in Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<TransactionHistoryEntity>>(Newtonsoft.Json.JsonConvert.SerializeObject(result.TransactionLog)))
                    {
                        Contents.Add(item);
                    }
                }
                else
                {
                    // Passed a null title, so the alert shows only the message and the single OK
                    // button.
                    await DisplayAlert(null, BrasaRex.Resources.NewLoanResources.loan_no_transaction, BrasaRex.Resources.NewLoanResources.loan_ok);
                }
            }
        }

        private async void OnSelection(object sender, ItemTappedEventArgs e)
        {
            // A tap with no item opens no page, but the selection below is still cleared.
            if (e.Item != null)
            {
                await Navigation.PushAsync(new TransactionsDetailPage((TransactionHistoryEntity)e.Item));
            }

            // Clears the highlight after every tap so the row does not stay selected when the user
            // returns from the detail page.
            listView.SelectedItem = null;
        }
    }
}
