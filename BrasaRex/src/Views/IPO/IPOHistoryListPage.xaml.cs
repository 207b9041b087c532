/*
 * Loads the IPO history for one asset type and shows it in a list bound to the page itself.
 * OnAppearing starts LoadData on a background task only while nothing is displayed. LoadData keeps
 * the full result in HistoryList and publishes a copy into Hisory_Contents on the main thread.
 * Typing in the search box filters HistoryList by code prefix through SearchLoadData, and
 * cancelling or shortening the text restores the full list. The paired has-data/no-data flags and
 * the indicator flag decide which view is visible, and selecting a row opens its detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using Xamarin.Forms;
using BrasaRex.Services;
using System.Collections.ObjectModel;

namespace BrasaRex.Views.IPO
{
    public partial class IPOHistoryListPage : ContentPage
    {
        private bool _isIndicatorRunning = false;
        private string _pageHeader = "";
        /// <summary>
        /// Every place in this class that sets one of these two flags also sets the other to the
        /// opposite value, so exactly one of the empty-state view and the list view is shown.
        /// </summary>
        private bool _isHistoryNoData = false;
        private bool _isHistoryHasData = true;
        private ImageSource _searchImageSource;

        public const string WhiteLineColor = "#E0E0E0"; 
        public const string YellowColor = "#F9CD00";

        /// <summary>
        /// Each update replaces this collection with a new one and then raises OnPropertyChanged by
        /// hand, because the auto-property does not notify on its own. OnAppearing also uses its
        /// emptiness to decide whether to load.
        /// </summary>
        public ObservableCollection<DebentureHistoryEntity> Hisory_Contents { get; set; }

        /// <summary>
        /// Holds the full, unfiltered result of the last load. SearchLoadData always filters from
        /// here rather than from the displayed list, so both narrowing and widening a search work
        /// against the complete set.
        /// </summary>
        public DebentureHistoryList HistoryList = new DebentureHistoryList();
        public Color ColorSeparatorLine { get; set; }

        /// <summary>
        /// เป็นค่าที่ทำเพื่อ Check ว่าค่า Indicator กำลัง Run ต่อหรือยัง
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
        /// เป็นค่าที่ทำเพื่อ Check ว่าไม่มีรายการในการทำรายการ
        /// </summary>
        public bool IsHistoryNoData
        {
            get { return _isHistoryNoData; }
            set
            {
                _isHistoryNoData = value;
                OnPropertyChanged("IsHistoryNoData");
            }
        }

        /// <summary>
        /// เป็นค่าที่ทำเพื่อ Check ว่ามีรายการในการทำรายการ
        /// </summary>
        public bool IsHistoryHasData
        {
            get { return _isHistoryHasData; }
            set
            {
                _isHistoryHasData = value;
                OnPropertyChanged("IsHistoryHasData");
            }
        }

        /// <summary>
        /// เป็น Header ในแต่ละหน้า
        /// </summary>
        public string Page_Header
        {
            get { return _pageHeader; }
            set
            {
                _pageHeader = value;
                OnPropertyChanged("Page_Header");
            }
        }

        /// <summary>
        /// ค่า ImageSource รูปภาพ Serach
        /// </summary>
        public ImageSource SearchData_ImageSource
        {
            get { return _searchImageSource; }
            set
            {
                _searchImageSource = value;
                OnPropertyChanged("SearchData_ImageSource");
            }
        }

        /// <summary>
        /// ตัวแปร Property สำหรับ Check ข้อความ ตอนค้นหารายการ
        /// </summary>
        public string SearchText { set; get; }

        /// <summary>
        /// Hex colour of the search underline, switched between the two constants by the focus
        /// handlers. Being an auto-property, each handler announces the change itself.
        /// </summary>
        public string Colorline { get; set; }

        public AssetType AssetType { get; set; }

        /// <summary>
        /// BeforeInitialForms fills the header, search icon and line colour before the XAML is
        /// built. AfterInitialForms then sets BindingContext to this page, so the bindings read
        /// those properties.
        /// </summary>
        public IPOHistoryListPage (AssetType assetType)
        {
            AssetType = assetType;
            BeforeInitialForms();
            InitializeComponent();
            AfterInitialForms();
        }

        /// <summary>
        /// ใช้สำหรับจัดการ Code ก่อนการเรียก InitialForms
        /// </summary>
        private void BeforeInitialForms()
        {
            // Any exception here is swallowed, so a failed resource lookup leaves the property at
            // its previous value.
            try
            {
                Page_Header = IPOResources.IPO_History;
                SearchData_ImageSource = ImageSource.FromResource("BrasaRex.Images.Common.utility_search.png");
                Colorline = WhiteLineColor;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ใช้สำหรับจัดการ Code หลังการเรียก InitialForms
        /// </summary>
        private void AfterInitialForms()
        {
            try
            {
                //Remove Navigation Bar
                NavigationPage.SetHasNavigationBar(this,false);

                // Set BindingContext
                this.BindingContext = this;

                // The indicator starts on with the list view selected before any data arrives;
                // LoadData's finally block is what turns it off.
                IsIndicatorRunning = true;
                IsHistoryNoData = false;
                IsHistoryHasData = true;
            }
            catch (Exception)
            {
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Called from the Task.Run in OnAppearing, so it runs off the UI thread, and every change
        /// that affects bound views is posted with BeginInvokeOnMainThread. It awaits the service
        /// call, stamps automation IDs onto each entry while copying it into a new list, stores
        /// that list in HistoryList, and then updates the display.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                List<DebentureHistoryEntity> __tempHistory = new List<DebentureHistoryEntity>();

                if (Hisory_Contents == null)
                {
                    Hisory_Contents = new ObservableCollection<DebentureHistoryEntity>();
                }

                DebentureHistoryList historyList = await PrinoMex.Current.Connection.ListDebentureHistory(AssetType);
                DebentureHistoryList deben = new DebentureHistoryList();

                //Generate the AutomationID and add in specific element
                for (int i = 0; i < historyList.Applications.Count; i++)
                {
                    // IDs are one-based. For example, index 2 yields
                    // "lbl_assetCodeTransHistList3_IPO" for the third row's code label.
                    var num = i + 1;
                    string AssetCode = "lbl_assetCodeTransHistList" + num.ToString() + "_IPO";
                    string AssetName = "lbl_assetNameTransHistList" + num.ToString() + "_IPO";
                    string Amount = "lbl_amountTransHistList" + num.ToString() + "_IPO";
                    string Unit = "lbl_unitTransHistList" + num.ToString() + "_IPO";
                    string Date = "lbl_transdateTransHistList" + num.ToString() + "_IPO";

                    historyList.Applications[i].AutomationIdSetAssetCode = AssetCode;
                    historyList.Applications[i].AutomationIdSetAssetName = AssetName;
                    historyList.Applications[i].AutomationIdSetAmountTransHist = Amount;
                    historyList.Applications[i].AutomationIdSetUnitTransHist = Unit;
                    historyList.Applications[i].AutomationIdSetTransdateTransHist = Date;
                    deben.Applications.Add(historyList.Applications[i]);
                }

                // HistoryList is assigned before the UI post runs, so a search typed right after a
                // load already sees the new entries.
                HistoryList = deben;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // When the service reports an error, only the error dialog is shown and the
                    // displayed list stays as it was.
                    if (!historyList.IsError())
                    {

                        if (deben != null && deben.Applications != null && deben.Applications.Count > 0)
                        {
                            __tempHistory.AddRange(deben.Applications);
                            Hisory_Contents = new ObservableCollection<DebentureHistoryEntity>(__tempHistory);

                            OnPropertyChanged("Hisory_Contents");
                        }
                        else if (__tempHistory != null && __tempHistory.Count != 0)
                        {
                            __tempHistory.AddRange(deben.Applications);
                            Hisory_Contents = new ObservableCollection<DebentureHistoryEntity>(__tempHistory);

                            OnPropertyChanged("Hisory_Contents");
                        }
                        else
                        {
                            // An empty result switches to the no-data view only when nothing is
                            // already on screen, so a previously shown list is not hidden.
                            if (Hisory_Contents == null || Hisory_Contents.Count <= 0)
                            {
                                IsHistoryHasData = false;
                                IsHistoryNoData = true;
                            }

                            if (deben.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(this, deben);
                            }
                        }
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, historyList);
                    }

                });
            }
            catch (Exception ex)
            {
                // Any exception, including one from the service call, switches to the no-data view
                // and shows a dialog built from the exception.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsHistoryHasData = false;
                    IsHistoryNoData = true;
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
            finally
            {
                // The indicator reset is posted after the success or error post, so it runs on the
                // main thread after the list update in either case.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = false;
                });
            }
        }
        
        /// <summary>
        /// The load only runs while the displayed collection is empty, so coming back from the
        /// detail page keeps the current list and filter without fetching again. Exceptions from
        /// the task are discarded.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Task.Run(async () =>
            {
                try
                {
                    if(Hisory_Contents == null || Hisory_Contents.Count <= 0)
                    {
                        await LoadData();
                    }                    
                }
                catch (Exception)
                {
                }
            });
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            this.PopPage();
        }

        /// <summary>
        /// The null check matters because clearing SelectedItem in NextStateFlow_SelectHistory
        /// raises this event again with a null item.
        /// </summary>
        private async void Hisory_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                await NextStateFlow_SelectHistory(sender, e);
            }
        }

        /// <summary>
        /// Pushes the detail page only for DebentureHistoryEntity items. Any other non-null
        /// selection is just cleared, and clearing the selection lets the same row be tapped again.
        /// </summary>
        private async Task NextStateFlow_SelectHistory(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    DebentureHistoryEntity dataItem = null;
                    if (e.SelectedItem is DebentureHistoryEntity)
                    {
                        dataItem = e.SelectedItem as DebentureHistoryEntity;
                    }

                    if (dataItem != null)
                    {
                        await Navigation.PushAsync(new IPOTransactionDetail(dataItem));
                    }

                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Filters HistoryList into a new list and publishes it. Empty text copies every entry;
        /// other text keeps the entries whose SetCodeDisplay starts with the text, ignoring case.
        /// It runs on the calling event handler's thread.
        /// </summary>
        private async Task SearchLoadData(string text)
        {
            try
            {
                List<DebentureHistoryEntity> __tempHistory = new List<DebentureHistoryEntity>();
                DebentureHistoryList historyList = new DebentureHistoryList();
                TaskCompletionSource<int> taskSource = new TaskCompletionSource<int>();

                int ApplicationsCount = 0;

                // Starts from the list view; the final branch flips to the no-data view when
                // nothing matched.
                IsHistoryHasData = true;
                IsHistoryNoData = false;

                if (Hisory_Contents == null)
                {
                    Hisory_Contents = new ObservableCollection<DebentureHistoryEntity>();
                }

                if (ExtentionStaticClass.IsNullOrEmpty(text))
                {
                    for (int i = 0; i < HistoryList.Applications.Count; i++)
                    {
                        historyList.Applications.Add(HistoryList.Applications[i]);
                    }
                }
                else
                {
                    // The prefix test grows a buffer one character at a time and compares it with
                    // the upper-cased input once both have the same length. For "abc" against the
                    // code "ABCD1", the buffer becomes "A", "AB", "ABC" and matches, so the entry
                    // is added. A code of "AB" never reaches length 3 and is skipped.
                    StringBuilder sb = new StringBuilder();
                    string setInputText = text.ToUpper();
                    string setData = "";
                    for (int i = 0; i < HistoryList.Applications.Count; i++)
                    {
                        sb = new StringBuilder();
                        setData = HistoryList.Applications[i].SetCodeDisplay.ToUpper();
                        for (int j = 0; j < setData.Length; j++)
                        {
                            char c = setData[j];
                            // Once the buffer passes the input length without a match, the lengths
                            // can no longer be equal, so the rest of the code's characters cannot
                            // produce a match.
                            if (sb.ToString().Length <= setInputText.Length)
                            {
                                sb.Append(c);
                            }

                            if (setInputText.Length == sb.ToString().Length && setInputText == sb.ToString())
                            {
                                historyList.Applications.Add(HistoryList.Applications[i]);
                                ApplicationsCount++;
                                break;
                            }
                        }
                    }
                }

                // With no matches, Hisory_Contents keeps its old items, but the flags switch the
                // screen to the no-data view.
                if (historyList != null)
                {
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
                        IsHistoryHasData = false;
                        IsHistoryNoData = true;

                        OnPropertyChanged("Hisory_Contents");
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Clears the indicator on the main thread even though this method never sets it,
                // so a search also ends any loading state.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = false;
                });
            }
        }
        
        /// <summary>
        /// The underline is light grey while the search box is unfocused.
        /// </summary>
        void OnUnFocused(object sender, FocusEventArgs e)
        {
            Colorline = WhiteLineColor;
            OnPropertyChanged("Colorline");
        }

        /// <summary>
        /// The underline turns yellow while the search box has focus.
        /// </summary>
        void OnFocused(object sender, FocusEventArgs e)
        {
            Colorline = YellowColor;
            OnPropertyChanged("Colorline");
        }

        /// <summary>
        /// Clearing SearchText and announcing it empties the bound search box; the empty search
        /// then republishes the full HistoryList.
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
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Three or more characters filter the list, but only once HistoryList has entries. Exactly
        /// two characters restore the full list and force the list view. Zero or one character
        /// leave the display unchanged. For example, typing "AB" then "ABC" filters the list, and
        /// deleting back to "AB" shows every entry again.
        /// </summary>
        protected async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (HistoryList!=null && HistoryList.Applications.Count > 0 && !ExtentionStaticClass.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length >= 3)
                {
                    string text = e.NewTextValue;

                    await SearchLoadData(text);
                }
                else
                {
                    if (!ExtentionStaticClass.IsNullOrEmpty(e.NewTextValue) && e.NewTextValue.Length == 2)
                    {
                        await SearchLoadData("");
                        IsHistoryHasData = true;
                        IsHistoryNoData = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
