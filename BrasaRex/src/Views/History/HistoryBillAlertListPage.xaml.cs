/*
 * Shows a paged, lazily loaded list of bill alert transaction history and opens a detail page for
 * a tapped entry. OnAppearing loads the first page on a worker thread, and History_OnItemAppearing
 * requests the next page once the last row scrolls into view. LoadData fetches a page from the
 * connection, then moves to the main thread to merge the rows into a new bound collection, work
 * out the total page count, or show an error. IsIndicatorRunning is shared state: it drives the
 * busy indicator and stops a second page load from starting while one is in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryBillAlertListPage : ContentPage
    {
        #region Fields
        BrasaRex.Views.Common.HistoryFlow currentMode;
        SyrorelConnection connection = PrinoMex.Current.Connection;
        bool _isIndicatorRunning;
        /// <summary>
        /// Page index sent to the server; it advances on scroll and steps back when a request
        /// fails.
        /// </summary>
        int currentPageIndex = 0;
        int currentPageSize = 15;
        /// <summary>
        /// Total page count, computed from the first successful response; zero means not yet known.
        /// </summary>
        int totalPageIndex = 0;
        string _pageHeader = "";
        bool _isHistoryHasData = true;
        bool _isHistoryNoData = false;
        AccountEntity Account;
        #endregion
        #region Differ property
        public ObservableCollection<TransactionBillAlertHisEntity> History_Contents { get; set; }
        public Color ColorSeparatorLine { get; set; }
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        public bool IsHistoryNoData
        {
            get
            {
                return _isHistoryNoData;
            }
            set
            {
                _isHistoryNoData = value;
                OnPropertyChanged("IsHistoryNoData");
            }
        }
        public bool IsHistoryHasData
        {
            get
            {
                return _isHistoryHasData;
            }
            set
            {
                _isHistoryHasData = value;
                OnPropertyChanged("IsHistoryHasData");
            }
        }
        public string Page_Header
        {
            get
            {
                return _pageHeader;
            }
            set
            {
                _pageHeader = value;
                OnPropertyChanged("Page_Header");
            }
        }
        #endregion
        #region Screen
        public HistoryBillAlertListPage()
        {
            BeforeInitialForms();
            InitializeComponent();
            AfterInitialForms();
        }
        private void AfterInitialForms()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            // The indicator starts true, so scrolling cannot trigger paging before the first
            // load's finally block clears it.
            IsIndicatorRunning = true;
            IsHistoryNoData = false;
            IsHistoryHasData = true;
        }
        private void BeforeInitialForms()
        {
            // The same header string is passed on to the detail page when an entry is selected.
            Page_Header = TransferResources.history_page_header_bill_alert;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Task.Run(async () =>
            {
                try
                {
                    // Loads only when the list is empty, so coming back from the detail page keeps
                    // the rows already loaded and does not add them again.
                    if (History_Contents == null || History_Contents.Count <= 0)
                    {
                        await LoadData(currentPageIndex, currentPageSize);
                    }
                }
                catch (Exception) { }
            });
        }
        #endregion
        #region Event handler
        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            // Clears the shared IsMaskV2 flag before leaving; LogOutAndClose only pops this page
            // off the navigation stack.
            PrinoMex.Current.IsMaskV2 = false;
            await LogOutAndClose();
        }

        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        private async void History_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
               await NextStateFlow_SelectHistory(sender, e);
            }
        }

        private async Task NextStateFlow_SelectHistory(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // After navigating, the selection is cleared so the same row can be tapped again;
                // the resulting null selection event is ignored by the check in
                // History_OnItemSelected.
                if (e.SelectedItem != null)
                {
                    TransactionBillAlertHisEntity history = null;
                    if (e.SelectedItem is TransactionBillAlertHisEntity)
                    {
                        history = e.SelectedItem as TransactionBillAlertHisEntity;
                    }
                    if (history != null)
                    {
                        await Navigation.PushAsync(new HistoryBillAlertDetailPage(currentMode, history, Page_Header));
                    }

                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch (Exception)
            {

            }
        }
        private void History_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null && History_Contents != null && History_Contents.Count > 0)
            {
                // Paging fires only when the last row appears, more pages remain, and no load is
                // running; setting the indicator before the index increments stops repeated
                // appearing events from requesting the same page twice.
                if (e.Item == History_Contents[History_Contents.Count - 1] &&
                    totalPageIndex > currentPageIndex && !IsIndicatorRunning)
                {
                    IsIndicatorRunning = true;
                    currentPageIndex = currentPageIndex + 1;
                    Task.Run(async () => {
                        await LoadData(currentPageIndex, currentPageSize);
                    });
                }
            }
        }
        #endregion
        #region Task
        /// <summary>
        /// Runs on a worker thread and blocks it until the main-thread merge finishes, so it must
        /// not be called from the UI thread.
        /// </summary>
        private async Task LoadData(int pageIndex, int pageSize)
        {
            try
            {
                TransactionBillAlertHisList historyList = new TransactionBillAlertHisList();
                try
                {
                    var width = DeviceInfo.Current.ScreenWidth;
                    if (History_Contents == null)
                    {
                        History_Contents = new ObservableCollection<TransactionBillAlertHisEntity>();
                    }

                    var accno = Account != null ? Account.AccNo : null;
                    historyList = await PrinoMex.Current.Connection.ListTransactionBillAlert(pageIndex, pageSize);

                    var IsWriteLog = PrinoMex.Current.IsWriteLog;

                    // The existing rows are copied first, and the loaded page is appended to that
                    // copy, so the list grows page by page.
                    var __tempHistory = new List<TransactionBillAlertHisEntity>();
                    if (History_Contents != null && History_Contents.Count > 0)
                    {
                        __tempHistory.AddRange(History_Contents.ToList());
                    }
                    // The main-thread block reports the computed page count through this source,
                    // which lets the worker thread wait for that block to finish.
                    var __valueTemp = new TaskCompletionSource<int>();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        var lastTotalRecord = pageSize;
                        var _tempTotalPageIndex = totalPageIndex;
                        if (!historyList.IsError())
                        {
                            if (historyList != null &&
                                historyList.TransactionLog != null &&
                                historyList.TransactionLog.Count > 0)
                            {
                                // The page count is computed only once. For example, 37 records
                                // with a page size of 15 gives 37 / 15 = 2 plus 1 for the
                                // remainder of 7, so 3 pages.
                                if (_tempTotalPageIndex == 0)
                                {
                                    var mod = (historyList.TotalRecord % lastTotalRecord);
                                    _tempTotalPageIndex = (int)(historyList.TotalRecord / lastTotalRecord) + (mod == 0 ? 0 : 1);
                                }
                                __tempHistory.AddRange(historyList.TransactionLog);
                                // The property raises no change notification itself, so a new
                                // collection is assigned and the notification is raised by hand to
                                // rebind the list.
                                History_Contents = new ObservableCollection<TransactionBillAlertHisEntity>(__tempHistory);
                                OnPropertyChanged("History_Contents");
                            }
                            else
                            {
                                // An empty page after earlier pages keeps the rows already shown;
                                // only a first load that returns nothing switches the page to its
                                // no-data state.
                                if (__tempHistory?.Count > 0)
                                {
                                    if (historyList.TransactionLog != null)
                                    {
                                        __tempHistory.AddRange(historyList.TransactionLog);
                                    }
                                    History_Contents = new ObservableCollection<TransactionBillAlertHisEntity>(__tempHistory);
                                    OnPropertyChanged("History_Contents");
                                }
                                else
                                {
                                    if (currentPageIndex < 0)
                                    {
                                        currentPageIndex = 0;
                                    }
                                    if (History_Contents == null || History_Contents.Count <= 0)
                                    {
                                        IsHistoryHasData = false;
                                        IsHistoryNoData = true;
                                    }
                                    if (historyList.IsError())
                                    {
                                        await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, historyList);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // On a failed request the index steps back, never below zero, so the
                            // same page is requested again the next time the last row appears.
                            currentPageIndex = currentPageIndex - 1;
                            if (currentPageIndex < 0)
                            {
                                currentPageIndex = 0;
                            }
                            await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, historyList);
                        }
                        // The result is set only after any error dialog closes, so the worker
                        // thread stays blocked until the user dismisses it.
                        __valueTemp.SetResult(_tempTotalPageIndex);
                    });
                    // Blocks this worker thread until the main-thread block has run; the count is
                    // then stored for the paging check in History_OnItemAppearing.
                    totalPageIndex = __valueTemp.Task.Result;
                }
                catch (Exception) { }
            }
            finally
            {
                // The indicator is cleared on the main thread even when the load throws, which
                // allows paging again.
                Device.BeginInvokeOnMainThread(()=> {
                    IsIndicatorRunning = false;
                });
                if (currentPageSize < 0)
                {
                    currentPageIndex = 0;
                }
            }
        }
        #endregion
    }
}
