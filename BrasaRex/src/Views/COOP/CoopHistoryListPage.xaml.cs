/*
 * Shows a pageable list of coop transaction history. The constructor fills the list from a first
 * page passed in by the caller. Scrolling to the last row then fetches further pages of 15 from
 * the connection and appends them. The activity indicator's running state doubles as the busy flag
 * between the scroll handler and the fetch. Tapping a row opens its detail page and then clears
 * the selection.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.COOP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoopHistoryListPage : ContentPage
    {
        private int pageSize = 15;
        private string accno = "";
        private string refString;
        public string RefString
        {
            get => refString;
            set { refString = value; OnPropertyChanged(); }
        }
        private int pageIndex;
        /// <summary>
        /// Bound list the view displays; pages are only ever appended to it, never replaced or
        /// cleared after construction.
        /// </summary>
        private ObservableCollection<TransactionHisEntity> historyListData;

        public ObservableCollection<TransactionHisEntity> HistoryListData
        {
            get => historyListData;
            set { historyListData = value; OnPropertyChanged(); }
        }

        private int count;
        private int transactionType;
        public CoopHistoryListPage(TransactionType tranType, string title, TransactionHisList transactionHisList)
        {
            InitializeComponent();
            BindingContext = this;
            TitlePage.Text = title;
            transactionType = (int)tranType;
            // Page counter for later fetches, advanced only after a fetch that returns records.
            count = 1;
            HistoryListData = new ObservableCollection<TransactionHisEntity>();

            // On an error the alert is shown and the list stays empty. The empty label is not
            // shown in that case.
            if (transactionHisList.IsError())
            {
                CustomActionAlert.DisplayAlert("", transactionHisList.ErrorMessage, "OK");
                return;
            }
            if (transactionHisList.TransactionLog.Count > 0)
            {
                foreach (var i in transactionHisList.TransactionLog)
                {
                    HistoryListData.Add(i);

                }
            }
            else
            {
                EmtryLabel.IsVisible = true;
            }
        }
        private async void CallServiceTransactionHistory(int trantype)
        {
            // Set before the first await, so a further ItemAppearing during the request sees the
            // flag and does not start a second fetch.
            CoopActivityIndicator.IsRunning = true;
            try
            {
                int pageIndex = count;
                int pageSize = 15;
                string accno = "";
                // Uses the stored transactionType, not the trantype argument. The locals above
                // shadow the fields of the same names.
                var res = await PrinoMex.Current.Connection.GetCoopHistoryList(transactionType, pageIndex, pageSize, accno);
                if (res.IsError())
                {
                    await CustomActionAlert.DisplayAlert("", res.ErrorMessage, "OK");
                    CoopActivityIndicator.IsRunning = false;
                    return;

                }

                // A result with no records leaves count unchanged. Reaching the last row again
                // asks for the same page. For example, after two successful fetches count is 3,
                // and it stays 3 until page 3 returns data.
                if (res.TotalRecord > 0)
                {

                    foreach (var i in res.TransactionLog)
                    {
                        HistoryListData.Add(i);
                    }
                    count += 1;
                }

            }
            catch (System.Exception ex)
            {
                await CustomActionAlert.DisplayAlert("", ex.Message, "OK");
            }

            CoopActivityIndicator.IsRunning = false;
        }
        void ListView_ItemAppearing(System.Object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            // Fires each time the last row appears; no new fetch starts while one is still in
            // progress.
            if (!CoopActivityIndicator.IsRunning && e.Item == HistoryListData[HistoryListData.Count - 1])
            {
                //NEED MORE RECORD
                CallServiceTransactionHistory(transactionType);
            }

        }
        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (System.Convert.ToString(historyListView.SelectedItem) != "-1")
            {
                var item = e.SelectedItem as TransactionHisEntity;
                await Application.Current.MainPage.Navigation.PushAsync(new CoopHistoryDetailPage(item, transactionType));
                // Resetting the selection raises ItemSelected again. The "-1" check above makes
                // that second call do nothing.
                historyListView.SelectedItem = -1;
            }
        }
    }
}
