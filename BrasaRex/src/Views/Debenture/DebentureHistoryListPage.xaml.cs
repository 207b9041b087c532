/*
 * Shows the debenture transaction history for one asset type. The history is loaded once from the
 * service and then filtered locally by a code prefix as the user types. The constructor seeds
 * bound values before and after InitializeComponent and makes the page its own binding context.
 * OnAppearing runs LoadData on a worker thread while the displayed list is empty; LoadData keeps
 * the full result in HistoryList, and SearchLoadData rebuilds Hisory_Contents from it without
 * calling the service again. Selecting a row pushes a detail page for that entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Extentions;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Debenture;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureHistoryListPage : ContentPage
    {
        /// <summary>
        /// Full, unfiltered result of the last LoadData, with automation ids already set;
        /// SearchLoadData filters from this, so a search finds nothing until a load has filled it.
        /// </summary>
        public DebentureHistoryList HistoryList = new DebentureHistoryList();
        private bool _isIndicatorRunning;
        private bool _isHistoryNoData;
        private ImageSource _searchImageSource;
        /// <summary>
        /// Hex colours for Colorline: light grey while the search entry is unfocused, yellow while
        /// it has focus.
        /// </summary>
        public const string WhiteLineColor = "#E0E0E0";
        public const string YellowColor = "#F9CD00";

        private string _pageHeader = "";
        private bool _isHistoryHasData = true;

        /// <summary>
        /// Header, icon and line colour are assigned before InitializeComponent, and BindingContext
        /// is set only afterwards, so the bindings read those values when the context is attached.
        /// </summary>
        public DebentureHistoryListPage(AssetType assetType)
        {
            AssetType = assetType;
            BeforeInitialForms();
            InitializeComponent();
            AfterInitialForms();
        }

        /// <summary>
        /// Bound list shown on the page; it is always replaced as a whole rather than edited, so
        /// each replacement is followed by an explicit change notification.
        /// </summary>
        public ObservableCollection<DebentureHistoryEntity> Hisory_Contents { get; set; }

        public Color ColorSeparatorLine { get; set; }

        /// <summary>
        /// Properties with backing fields raise their own change notifications; the auto-properties
        /// such as SearchText and Colorline need OnPropertyChanged called by whoever sets them.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        public bool IsHistoryNoData
        {
            get => _isHistoryNoData;
            set {
                _isHistoryNoData = value;
                OnPropertyChanged("IsHistoryNoData");
            }
        }
        /// <summary>
        /// IsHistoryHasData and IsHistoryNoData are set together, as opposites, at every assignment
        /// in this class.
        /// </summary>
        public bool IsHistoryHasData
        {
            get => _isHistoryHasData;
            set
            {
                _isHistoryHasData = value;
                OnPropertyChanged("IsHistoryHasData");
            }
        }
        public string Page_Header
        {
            get => _pageHeader;
            set
            {
                _pageHeader = value;
                OnPropertyChanged("Page_Header");
            }
        }
        public ImageSource SearchData_ImageSource
        {
            get => _searchImageSource;
            set {
                _searchImageSource = value;
                OnPropertyChanged("SearchData_ImageSource");
            }
        }
        public string SearchText { get; set; }

        public string Colorline { get; set; }
        public AssetType AssetType { get; set; }
        /// <summary>
        /// Any exception here is swallowed, leaving the header, icon and line colour at their
        /// defaults.
        /// </summary>
        private void BeforeInitialForms()
        {
            try
            {
                Page_Header = (DebentureHistoryResources.Debenture_History);
                SearchData_ImageSource = ImageSource.FromResource("BrasaRex.Images.Common.utility_search.png");
                Colorline = WhiteLineColor;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Hides the navigation bar, since the page pops itself from its own back button, and
        /// starts the loading indicator, which only the finally blocks of LoadData and
        /// SearchLoadData turn off.
        /// </summary>
        private void AfterInitialForms()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
                IsIndicatorRunning = true;
                IsHistoryNoData = false;
                IsHistoryHasData = true;
                
            }
            catch (Exception ex)
            {
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Fetches the history, stamps automation ids on each entry, stores the full list in
        /// HistoryList and publishes it to the bound list on the main thread.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                List<DebentureHistoryEntity> __tempHistory = new List<DebentureHistoryEntity>();

                if (Hisory_Contents == null) { Hisory_Contents = new ObservableCollection<DebentureHistoryEntity>(); }

                // Runs off the UI thread when called from OnAppearing, so every UI change below is
                // posted back to the main thread.
                DebentureHistoryList result = await PrinoMex.Current.Connection.ListDebentureHistory(AssetType);
                DebentureHistoryList historyList = new DebentureHistoryList();
                // Each entry gets 1-based automation ids for its five labels; for example, index 0
                // gets "lbl_assetCodeTransHistList1_Debenture". The entry objects themselves are
                // moved into the new list.
                for (int i = 0; i < result.Applications.Count; i++)
                {
                    int iconvert = i + 1;
                    var automationlbl_assetCodeTransHistList = "lbl_assetCodeTransHistList" + iconvert + "_Debenture";
                    var automationlbl_assetNameTransHistList = "lbl_assetNameTransHistList" + iconvert + "_Debenture";
                    var automationlbl_amountTransHistList = "lbl_amountTransHistList" + iconvert + "_Debenture";
                    var automationlbl_unitTransHistList = "lbl_unitTransHistList" + iconvert + "_Debenture";
                    var automationlbl_transdateTransHistList = "lbl_transdateTransHistList" + iconvert + "_Debenture";

                    result.Applications[i].AutomationIdSetAssetCode = automationlbl_assetCodeTransHistList;
                    result.Applications[i].AutomationIdSetAssetName = automationlbl_assetNameTransHistList;
                    result.Applications[i].AutomationIdSetAmountTransHist = automationlbl_amountTransHistList;
                    result.Applications[i].AutomationIdSetUnitTransHist = automationlbl_unitTransHistList;
                    result.Applications[i].AutomationIdSetTransdateTransHist = automationlbl_transdateTransHistList;
                    historyList.Applications.Add(result.Applications[i]);
                }
                // Assigned before the error check, so HistoryList is replaced even when the
                // service reports an error.
                HistoryList = historyList;
                Device.BeginInvokeOnMainThread(async () =>
                {


                    if (!result.IsError())
                    {
                        // A non-empty result replaces the bound list.
                        if (historyList != null && historyList.Applications != null && historyList.Applications.Count > 0)
                        {
                            __tempHistory.AddRange(historyList.Applications);
                            Hisory_Contents = new ObservableCollection<DebentureHistoryEntity>(__tempHistory);
                            OnPropertyChanged("Hisory_Contents");
                        }
                        else if (__tempHistory != null && __tempHistory.Count != 0)
                        {
                            __tempHistory.AddRange(historyList.Applications);
                            Hisory_Contents = new ObservableCollection<DebentureHistoryEntity>(__tempHistory);
                            OnPropertyChanged("Hisory_Contents");
                        }
                        else
                        {
                            // On an empty result, the no-data state is shown only if nothing is
                            // already displayed.
                            if (Hisory_Contents == null || Hisory_Contents.Count <= 0)
                            {
                                IsHistoryHasData = false;
                                IsHistoryNoData = true;
                            }
                            if (historyList.IsError()) await ErrorUtils.ShowErrorDialog(this, historyList);
                        }

                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }
                });
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown inside the id loop, switches to the no-data
                // state and shows the exception in a dialog.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsHistoryHasData = false;
                    IsHistoryNoData = true;
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
            finally
            {
                // Turns the indicator off after success, a reported error or an exception alike.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = false;
                });
            }
        }

     

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The load runs on a thread-pool task so OnAppearing returns at once. Because of the
            // emptiness check, the service is called again on each appearance while the list is
            // empty, and not at all once the list holds items.
            Task.Run(async () => {

                try
                {


                    if (Hisory_Contents == null || Hisory_Contents.Count <= 0)
                    {
                        await LoadData();
                    }

                }
                catch (Exception ex)
                {

                }
            });
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            ExtentionStaticClass.PopPage(this);
        }

        private async void Hisory_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem in NextStateFlow_SelectHistory raises this event again with a
            // null item, which this check ignores.
            if (e.SelectedItem != null)
            {
                await NextStateFlow_SelectHistory(sender, e);

            }
        }

        private async Task NextStateFlow_SelectHistory(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    DebentureHistoryEntity selectHistory = null;
                    if (e.SelectedItem is DebentureHistoryEntity)
                    {
                        selectHistory = e.SelectedItem as DebentureHistoryEntity;
                    }

                    // Only a DebentureHistoryEntity opens the detail page; the selection is
                    // cleared afterwards in either case, so the same row can be tapped again.
                    if (selectHistory != null) await Navigation.PushAsync(new DebentureTransactionDetail(selectHistory));

                    ((ListView)sender).SelectedItem = null;

                }
            }
            catch (Exception ex)
            {
            }

        }

        /// <summary>
        /// Rebuilds the bound list from HistoryList without calling the service; an empty text
        /// restores every entry.
        /// </summary>
        private async Task SearchLoadData(string text)
        {
            try
            {
                List<DebentureHistoryEntity> __tempHistory = new List<DebentureHistoryEntity>();
                DebentureHistoryList historyList = new DebentureHistoryList();
                var tcs = new TaskCompletionSource<int>();
                IsHistoryHasData = true;
                IsHistoryNoData = false;
                if (Hisory_Contents == null) { Hisory_Contents = new ObservableCollection<DebentureHistoryEntity>(); }



                if (ExtentionStaticClass.IsNullOrEmpty(text))
                {
                    for (int i = 0; i < HistoryList.Applications.Count; i++)
                    {
                        historyList.Applications.Add(HistoryList.Applications[i]);
                    }
                }
                else
                {
                    int count = 0;
                    // Matching is a case-insensitive prefix test on SetCodeDisplay.
                    string NameValueUpper = text.ToUpper();

                    for (int i = 0; i < HistoryList.Applications.Count; i++)
                    {
                        StringBuilder sb = new StringBuilder();
                        string itemname = HistoryList.Applications[i].SetCodeDisplay.ToUpper();

                        // Example: query "ab" against code "ABC12" builds "A", then "AB", which
                        // has equal length and equal text, so the entry is added. The next
                        // character makes "ABC", which is longer, and nothing more is appended. So
                        // each entry is compared once and added at most once, and a code shorter
                        // than the query never matches.
                        for (int s = 0; s < itemname.Length; s++)
                        {
                            char c = itemname[s];

                            if (sb.ToString().Length <= NameValueUpper.Length)
                                sb.Append(c);


                            if (NameValueUpper.Length == sb.ToString().Length)
                            {
                                if (NameValueUpper == sb.ToString())
                                {
                                    historyList.Applications.Add(HistoryList.Applications[i]);

                                    count++;
                                }
                            }
                        }
                    }


                }


                if (historyList != null)
                {


                    // Hits replace the bound list.
                    if (historyList.Applications != null && historyList.Applications.Count > 0)
                    {
                        __tempHistory.AddRange(historyList.Applications);
                        Hisory_Contents = new ObservableCollection<DebentureHistoryEntity>(__tempHistory);
                        OnPropertyChanged("Hisory_Contents");
                    }
                    else if (__tempHistory != null && __tempHistory.Count != 0)
                    {
                        __tempHistory.AddRange(historyList.Applications);
                        Hisory_Contents = new ObservableCollection<DebentureHistoryEntity>(__tempHistory);
                        OnPropertyChanged("Hisory_Contents");
                    }
                    else
                    {
                        // With no hits, only the flags switch to no-data; Hisory_Contents keeps
                        // its previous entries.
                        IsHistoryHasData = false;
                        IsHistoryNoData = true;

                        OnPropertyChanged("Hisory_Contents");
                    }

                }
            }
            catch (Exception ex)
            {
                
            }
            finally
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = false;
                });
            }
        }

        /// <summary>
        /// The focus handlers move the search line between light grey and yellow; Colorline is an
        /// auto-property, so the change is raised by hand.
        /// </summary>
        private void OnUnFocused(object sender, FocusEventArgs e)
        {
            Colorline = WhiteLineColor;
            OnPropertyChanged("Colorline");
        }

        private void OnFocused(object sender, FocusEventArgs e)
        {
            Colorline = YellowColor;
            OnPropertyChanged("Colorline");
        }

        /// <summary>
        /// Clears the search text and restores the full list through SearchLoadData with an empty
        /// string; if that throws, only the text is cleared.
        /// </summary>
        private async void OnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                SearchText = "";
                OnPropertyChanged("SearchText");

                await SearchLoadData(SearchText);

                OnPropertyChanged("Hisory_Contents");
            }
            catch (Exception ex)
            {
                SearchText = "";
                OnPropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// With at least 3 characters and a loaded list, the list is filtered by that prefix. At
        /// exactly 2 characters, the full list is restored and the data state reset; for example,
        /// deleting back from "abc" to "ab" shows all entries again. Any other case, such as 1
        /// character, falls through both checks and changes nothing.
        /// </summary>
        protected async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                if (HistoryList != null && HistoryList.Applications.Count > 0 && !ExtentionStaticClass.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 3)
                {
                    var newNameFund = e.NewTextValue;
                    await SearchLoadData(newNameFund);

                }
                else if (!ExtentionStaticClass.IsNullOrEmpty(e.NewTextValue))
                {
                    if (e.NewTextValue.Length == 2)
                    {
                        await SearchLoadData("")
                        ;
                        IsHistoryHasData = true;
                        IsHistoryNoData = false;
                    }


                }





            }
            catch (Exception ex)
            {
            }
        }
    }
}
