/*
 * Shows a transaction history as rows built in code inside MainContainer. When the page appears it
 * fetches a first page of 15 records, and each time the scroll view reaches its bottom it fetches
 * 20 more. Every record goes both into Contents and into a Grid placed at row CountRow, so a
 * tapped row's index finds its record in Contents. CountRow, PageCount and MaxRow are shared by
 * the first load and later loads. TickLoad and TickLoadMore keep a new request from starting while
 * one is still awaited.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan.LoanHistory
{
    public partial class LoanScrollPage : ContentPage
    {
        public ObservableCollection<TransactionHistoryEntity> Contents { get; set; }
        /// <summary>
        /// The connection is read from PrinoMex.Current once, when the page is constructed.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        private bool _isIndicatorRunning = false;
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            // Raises change notification so bindings to this page pick up the loading state.
            set { _isIndicatorRunning = value; OnPropertyChanged("IsIndicatorRunning"); }
        }
        private bool isLoaded { get; set; }

        private int PageCount = 0;
        /// <summary>
        /// Number of rows added so far; it is both the next Grid row and the next index into
        /// Contents.
        /// </summary>
        private int CountRow = 0;
        private int FirstLoadPageSize = 15;
        private int MoreLoadPageSize = 20;
        /// <summary>
        /// Total record count reported by the first response; later loads stop once CountRow
        /// reaches it.
        /// </summary>
        private long MaxRow = 0;

        private bool TickLoad = true;
        private bool TickLoadMore = true;

        public LoanScrollPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            Contents = new ObservableCollection<TransactionHistoryEntity>();

            // The page is its own binding source, so the XAML can bind to Contents and
            // IsIndicatorRunning.
            this.BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including the return from the detail page; LoadContents
            // skips the fetch when rows already exist.
            LoadContents();
        }

        private async void LoadMoreContents(object sender, ScrolledEventArgs e)
        {
            var scrollItem = sender as ScrollView;

            // True once the offset reaches the maximum scroll, e.g. content 1000 high in a
            // 600-high view is at the bottom from ScrollY 400.
            if (scrollItem.ContentSize.Height - scrollItem.Height <= e.ScrollY)
            {
                if (TickLoadMore)
                {
                    // Scroll events keep firing at the bottom while the request is awaited;
                    // clearing the flag stops duplicate fetches until it is set again below.
                    TickLoadMore = false;

                    if (CountRow < MaxRow)
                    {
                        // Skips the first page plus every later page already added, e.g. PageCount
                        // 1 gives 15 and PageCount 2 gives 15 + 20 = 35.
                        int skipCount = FirstLoadPageSize + (MoreLoadPageSize * (PageCount - 1));

                        IsIndicatorRunning = true;

                        TransactionHisList response = await connection.ListTransactionHistory(3, skipCount, MoreLoadPageSize);

                        IsIndicatorRunning = false;

                        AddDataToGrid(response);
                    }

                    TickLoadMore = true;
                }
            }
        }

        private async void LoadContents()
        {
            double screenWidth = DeviceInfo.Current.ScreenWidth;

            // A non-empty container means data was already loaded, so appearing again does not
            // reload or duplicate rows.
            if (MainContainer.Children.Count == 0 && TickLoad)
            {
                TickLoad = false;

                IsIndicatorRunning = true;

                TransactionHisList response = await connection.ListTransactionHistory(3, 0, FirstLoadPageSize);
                // MaxRow is taken before the error check in AddDataToGrid, so it is set even when
                // the response is an error.
                MaxRow = response.TotalRecord;

                IsIndicatorRunning = false;

                AddDataToGrid(response);

                TickLoad = true;
            }
        }

        public void OnScrolled(object sender, ScrolledEventArgs e)
        {
            LoadMoreContents(sender, e);
        }

        private async void AddDataToGrid(TransactionHisList response)
        {
            if (!response.IsError())
            {
                // Round-trips TransactionLog through JSON to get a List of
                // TransactionHistoryEntity.
                foreach (var transaction in Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<TransactionHistoryEntity>>(Newtonsoft.Json.JsonConvert.SerializeObject(response.TransactionLog)))
                {
                    var mainGrid = GridGenerate(transaction);

                    Contents.Add(transaction);
                    // The Grid row equals the Contents index just used, which the tap handler
                    // relies on.
                    MainContainer.Children.Add(mainGrid, 0, CountRow);
                                    
                    var gesture = new TapGestureRecognizer
                    {
                        CommandParameter = transaction
                    };
                    gesture.Tapped += async delegate (object sender, EventArgs e)
                    {
                        // Reads the tapped Grid's row and uses it as the index of its record in
                        // Contents.
                        var tappedIndex = Grid.GetRow((View)sender);

                        ((Grid)sender).BackgroundColor = (Color)(Application.Current.Resources["WhiteColor"]);

                        await Navigation.PushAsync(new TransactionsDetailPage(Contents.ElementAt(tappedIndex)));

                        ((Grid)sender).BackgroundColor = Color.White;
                    };
                    // Children[CountRow] is the Grid just added, since each record appends one
                    // child in row order.
                    MainContainer.Children[CountRow].GestureRecognizers.Add(gesture);

                    CountRow++;
                }
                // Only successful responses advance PageCount; after an error the next scroll asks
                // for the same skip again.
                PageCount++;
            }
            else
            {
                // On error nothing is added, and CountRow and PageCount are left as they were.
                await DisplayAlert(null, NewLoanResources.loan_no_transaction, NewLoanResources.loan_ok);
            }
        }

        /// <summary>
        /// Builds one row: four auto-height rows, a star column for the account and date text, two
        /// auto columns for the amount and currency, and a separator below.
        /// </summary>
        private Grid GridGenerate(TransactionHistoryEntity transaction)
        {
            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            var lbl_To_AccID = new Label
            {
                Text = transaction.ToAccNoStringFormat,
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                Margin = new Thickness(20, 16, 0, 0)
            };
            var lbl_Amount = new Label
            {
                Text = transaction.Amount.GetValueOrDefault(0.00M).ToString("#,##0.00"),
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                Margin = new Thickness(0, 16, 0, 0),
            };
            var lbl_THB = new Label
            {
                Text = NewLoanResources.loan_thb,
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                Margin = new Thickness(4, 18, 20, 0),
            };

            var lbl_Date = new Label
            {
                Text = transaction.TransDateTimeString,
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                Margin = new Thickness(20, 0, 0, 0)
            };
            var lbl_From_AccID = new Label
            {
                Text = transaction.FrAccNoStringFormat,
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                Margin = new Thickness(20, 0, 0, 16),
            };

            var boxView = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = (Color)Application.Current.Resources["WhiteColor"],
                Margin = new Thickness(20, 0, 0, 0)
            };

            mainGrid.Children.Add(lbl_To_AccID, 0, 0);
            mainGrid.Children.Add(lbl_Amount, 1, 0);
            mainGrid.Children.Add(lbl_THB, 2, 0);

            mainGrid.Children.Add(lbl_Date, 0, 1);

            mainGrid.Children.Add(lbl_From_AccID, 0, 2);

            mainGrid.Children.Add(boxView, 0, 3);
            // The separator spans all three columns under the row.
            Grid.SetColumnSpan(boxView, 3);

            return mainGrid;
        }
    }
}
