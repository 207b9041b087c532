/*
 * Lets the user pick a biller, either by tapping a category from a list loaded when the page
 * appears or by typing at least two characters of a biller name. The flow mode given to the
 * constructor sets the header, which category request LoadData makes, and how search runs. In
 * auto-pay mode search filters a local list built from the member categories; otherwise it waits
 * briefly and then queries the server. Both search paths drop results once the typed text differs
 * from BillerName_Search. Choosing a biller either pushes AddBillerPage or, for input mode 1,
 * sends a scan message and closes the modal.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.Transfer.BillPaymentTransferPageCallback;

namespace BrasaRex.Views.Favorite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchAddFavBillPage : ContentPage
    {
        /// <summary>
        /// Set once in BeforeInitialForms and never changed. It decides the header, the category
        /// request, the search path and the mode handed to every pushed page.
        /// </summary>
        BillerFlow currentMode;
        /// <summary>
        /// These properties raise change notifications by literal name. Bindings resolve against
        /// this page because AfterInitialForms makes it the BindingContext.
        /// </summary>
        public string Page_Header { get => _pageHeader; set { _pageHeader = value; OnPropertyChanged("Page_Header"); } }
        public bool IsSearchData { get => _isSearchData; set { _isSearchData = value; OnPropertyChanged("IsSearchData"); } }
        public bool IsNotSearchData { get => _isNotSearchData; set { _isNotSearchData = value; OnPropertyChanged("IsNotSearchData"); } }
        public bool IsEnable_Button_Next { get => _isEnable_Button_Next; set { _isEnable_Button_Next = value; OnPropertyChanged("IsEnable_Button_Next"); } }
        public BillerEntity SelectedItemBiller { get => _selectedItemBiller; set { _selectedItemBiller = value; OnPropertyChanged("SelectedItemBiller"); } }
        /// <summary>
        /// Has a plain setter with no notification, so code that replaces or clears this list calls
        /// OnPropertyChanged("Biller_Contents") itself.
        /// </summary>
        public List<BillerEntity> Biller_Contents { get; set; }
        /// <summary>
        /// Same as Biller_Contents: LoadData raises the notification by hand after assigning it.
        /// </summary>
        public List<BillerCategoryEntity> BillerCategory_Contents { get; set; }
        public bool IsNoData { get => _isNoData; set { _isNoData = value; OnPropertyChanged("IsNoData"); } }
        public bool IsHasData { get => _isHasData; set { _isHasData = value; OnPropertyChanged("IsHasData"); } }
        public ColorLineEntry LineColor_BillerName_Search { get => _lineColor_BillerName_Search; set { _lineColor_BillerName_Search = value; OnPropertyChanged("LineColor_BillerName_Search"); } }
        public string BillerName_Search { get => _billerName_Search; set { _billerName_Search = value; OnPropertyChanged("BillerName_Search"); } }
        public bool IsIndicatorRunning { get => _isIndicatorRunning; set { _isIndicatorRunning = value; OnPropertyChanged("IsIndicatorRunning"); } }

        /// <summary>
        /// Starts with the favorite header; BeforeInitialForms overwrites it for the other modes.
        /// </summary>
        string _pageHeader = FavoriteResources.biller_search_page_header_from_add_fav;
        BillerEntity _selectedItemBiller;
        bool _isEnable_Button_Next;
        bool _isSearchData = true;
        bool _isNotSearchData = true;
        bool _isHasData;
        bool _isNoData;
        ColorLineEntry _lineColor_BillerName_Search;
        string _billerName_Search = "";
        bool _isIndicatorRunning = false;
        /// <summary>
        /// Becomes true only after a non-empty category list arrives. From then on LoadData skips
        /// every later OnAppearing call.
        /// </summary>
        bool _isLoadForm = false;
        /// <summary>
        /// Category list from the auto-pay request, kept only when that request did not report an
        /// error. Search reuses it to build allBillers without asking the server again.
        /// </summary>
        BillerCategoryList autoDebitCatList;
        /// <summary>
        /// Stays null until the first auto-pay search builds it. After that every later keyword
        /// filters this same list.
        /// </summary>
        List<BillerEntity> allBillers;

        /// <summary>
        /// The order matters. BeforeInitialForms stores the mode and header before the XAML loads,
        /// and AfterInitialForms runs after InitializeComponent so the bindings and named controls
        /// exist.
        /// </summary>
        public SearchAddFavBillPage(BillerFlow mode = BillerFlow.FromFavorite)
        {
            BeforeInitialForms(mode);
            InitializeComponent();
            AfterInitialForms();
        }

        private void BeforeInitialForms(BillerFlow mode)
        {
            try
            {
                currentMode = mode;
                // FromFavorite and any mode not listed share the add-favorite header.
                switch (currentMode)
                {
                    case BillerFlow.FromTransaction:
                        Page_Header = FavoriteResources.biller_search_page_header_from_transaction;
                        break;
                    case BillerFlow.FromAutoPay:
                        Page_Header = FavoriteResources.biller_search_page_header_from_autopay;
                        break;
                    case BillerFlow.FromFavorite:
                    default:
                        Page_Header = FavoriteResources.biller_search_page_header_from_add_fav;
                        break;
                }
            }
            catch (Exception) { }
        }

        private void AfterInitialForms()
        {
            try
            {
                BindingContext = this;

                NavigationPage.SetHasNavigationBar(this, false);

                IsEnable_Button_Next = false;
                IsIndicatorRunning = true;
                // Starts empty rather than null, so the search result code can clear it.
                Biller_Contents = new List<BillerEntity>();

                MessagingCenter.Subscribe<object, BillerEntity>(this, "add-favorite-biller-success", (page, item) =>
                {
                });

                // Closes the top modal page when a "selected-biller" message arrives. The count
                // check avoids popping when no modal is open.
                MessagingCenter.Subscribe<object, BillerEntity>(this, "selected-biller", (page, item) =>
                {
                    if (Navigation.ModalStack.Count > 0)
                    {
                        Navigation.PopModalAsync();
                    }
                });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Only pops the current modal page and returns that task.
        /// </summary>
        Task<Page> LogOutAndClose()
        {
            return Navigation.PopModalAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            // Sends the same close message as BackButton_OnClicked before default back handling
            // runs.
            MessagingCenter.Send<object>(this, "AddBillerPage-close");
            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            //Load Category
            base.OnAppearing();

            // Runs LoadData off the UI thread so the category request does not block appearing. UI
            // changes inside it go through BeginInvokeOnMainThread.
            Task.Run(LoadData);
        }

        public async Task LoadData()
        {
            try
            {
                if (!_isLoadForm)
                {
                    // Loads only when no categories are held yet. An earlier empty or failed load
                    // leaves the list empty, so the next appearance tries again.
                    if (BillerCategory_Contents == null || BillerCategory_Contents.Count <= 0)
                    {
                        IsIndicatorRunning = true;
                        var billCate = new BillerCategoryList();

                        if (currentMode == BillerFlow.FromAutoPay)
                        {
                            // Auto-pay asks for categories with their members and caches a
                            // non-error result for the search path.
                            billCate = await PrinoMex.Current.Connection.ListBillerCategoryWithMember("3");

                            if (!billCate.IsError())
                            {
                                autoDebitCatList = billCate;
                            }
                        }
                        else
                        {
                            // Favorite mode asks for all categories. Any other non-auto-pay mode
                            // uses the plain category request.
                            if (currentMode == BillerFlow.FromFavorite)
                            {
                                billCate = await PrinoMex.Current.Connection.ListBillerCategoryAll();
                            }
                            else
                            {
                                billCate = await PrinoMex.Current.Connection.ListBillerCategory();
                            }
                        }

                        // Resets the category list to empty before filling it. _isLoadForm is set
                        // only when at least one category came back, so a null or empty response
                        // allows a retry on the next OnAppearing.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BillerCategory_Contents = new List<BillerCategoryEntity>();


                            if (billCate != null && billCate.BillerCategory != null && billCate.BillerCategory.Count > 0)
                            {
                                _isLoadForm = true;
                                IsNoData = false;
                                IsHasData = false;
                                BillerCategory_Contents = billCate.BillerCategory;
                                billCateListView.IsVisible = true;
                            }

                            IsIndicatorRunning = false;
                            OnPropertyChanged("BillerCategory_Contents");
                        });
                    }
                }
            }
            catch (Exception) { }
        }

        #region internal event
        /// <summary>
        /// Sends the close message first, then pops the modal page.
        /// </summary>
        public async void BackButton_OnClicked(object sender, EventArgs e)
        {
            MessagingCenter.Send<object>(this, "AddBillerPage-close");
            await LogOutAndClose();
        }

        //List
        public async void SelectFromList_OnTapped(object sender, EventArgs e)
        {
            try
            {
                // Pushes the category page and keeps this page in the stack.
                await Navigation.PushAsync(new BillerCatePage(currentMode));
            }
            catch (Exception) { }
        }

        //Category 
        public async void SelectFromCate_OnTapped(object sender, EventArgs e)
        {
            // Removing this page after the push means going back from BillerCatePage skips this
            // search page.
            await Navigation.PushAsync(new BillerCatePage(currentMode));
            Navigation.RemovePage(this);
        }

        private void BillerNameSearch_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The entry underline turns yellow while there is non-blank text and gray when it
                // is blank.
                if (!string.IsNullOrWhiteSpace(e.NewTextValue))
                {
                    LineColor_BillerName_Search = ColorLineEntry.Yellow;
                }
                else
                {
                    LineColor_BillerName_Search = ColorLineEntry.Gray;
                }

                // Searches only non-blank text of two or more characters. For example, "a" falls
                // to the else branch, which restores the category list.
                if (!string.IsNullOrWhiteSpace(e.NewTextValue) && e.NewTextValue.Length >= 2)
                {
                    // The search runs in Task.Run. The state flags are set from that task, but the
                    // list view's visibility is changed on the main thread.
                    Task.Run(async () =>
                    {
                        IsNotSearchData = false;
                        SelectedItemBiller = null;
                        IsEnable_Button_Next = false;
                        IsHasData = false;
                        IsNoData = false;

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            billCateListView.IsVisible = false;
                        });

                        IsIndicatorRunning = true;
                        BillerList billerData;

                        if (currentMode == BillerFlow.FromAutoPay)
                        {
                            // The auto-pay path has no delay. It goes on only if the typed text
                            // still equals BillerName_Search, and otherwise returns without
                            // touching the UI.
                            if (e.NewTextValue == BillerName_Search)
                            {
                                // Built once by flattening each category's BillerMember.Biller
                                // into one list. Categories with a null member or a null biller
                                // list are skipped.
                                if (allBillers == null)
                                {
                                    var catList = new BillerCategoryList();
                                    if (autoDebitCatList != null)
                                    {
                                        catList = autoDebitCatList;
                                    }
                                    else
                                    {
                                        catList = await PrinoMex.Current.Connection.ListBillerCategoryWithMember("3");
                                    }

                                    // On error it shows the dialog and stops. allBillers stays
                                    // null, so the next keystroke rebuilds it.
                                    if (catList.IsError())
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await ErrorUtils.ShowErrorDialog(this, catList);
                                        });
                                        IsIndicatorRunning = false;
                                        return;
                                    }

                                    allBillers = new List<BillerEntity>();

                                    if (catList.BillerCategory != null)
                                    {
                                        foreach (var item in catList.BillerCategory)
                                        {
                                            if (item.BillerMember != null && item.BillerMember.Biller != null)
                                            {
                                                foreach (var itemBiller in item.BillerMember.Biller)
                                                {
                                                    this.allBillers.Add(itemBiller);
                                                }
                                            }
                                        }
                                    }
                                }

                                var tmpBillers = new List<BillerEntity>();
                                // Case-insensitive substring match on NameTH or NameEN. For
                                // example, the keyword "ele" matches an English name "Electric".
                                var keyword = e.NewTextValue.ToLowerInvariant();

                                foreach (var item in allBillers)
                                {
                                    if (
                                        (item.NameTH != null && item.NameTH.ToLowerInvariant().Contains(keyword))
                                        || (item.NameEN != null && item.NameEN.ToLowerInvariant().Contains(keyword))
                                        )
                                    {
                                        tmpBillers.Add(item);
                                    }
                                }

                                // Wraps the matches in a BillerList so both paths share the result
                                // code below.
                                billerData = new BillerList
                                {
                                    Biller = tmpBillers,
                                    BillerKey = e.NewTextValue
                                };
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            // Debounce step. Three or more characters wait one second; exactly two
                            // wait three seconds. If "ab" is followed by "abc" within a second,
                            // the "ab" task wakes after three seconds, finds a mismatch and
                            // returns, and only "abc" queries the server.
                            if (e.NewTextValue.Length >= 3)
                            {
                                await Task.Delay(1000);
                            }
                            else
                            {
                                await Task.Delay(3000);
                            }

                            if (e.NewTextValue == BillerName_Search)
                            {
                                billerData = await PrinoMex.Current.Connection.ListBiller(e.NewTextValue);
                            }
                            else
                            {
                                return;
                            }
                        }

                        // Results are applied on the main thread because they drive the bound list
                        // and flags.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (Biller_Contents == null)
                            {
                                Biller_Contents = new List<BillerEntity>();
                            }

                            // The previous results are cleared in place before the staleness check
                            // below.
                            if (Biller_Contents != null && Biller_Contents.Count > 0)
                            {
                                Biller_Contents.Clear();
                            }

                            // Checked again because the text can change while the request or
                            // filtering is running.
                            if (e.NewTextValue != BillerName_Search)
                            {
                                return;
                            }

                            if (billerData != null)
                            {
                                if (billerData.Biller != null && billerData.Biller.Count > 0)
                                {
                                    // Removes billers whose IsNewTopupBiller is true; null counts
                                    // as false.
                                    billerData.Biller = billerData.Biller.Where(a => !a.IsNewTopupBiller.GetValueOrDefault()).ToList();
                                }

                                // Filtering can leave the list empty, which shows the no-data
                                // state. An error dialog appears only when the response itself
                                // reports an error.
                                if (billerData.Biller != null && billerData.Biller.Count > 0)
                                {
                                    IsHasData = true;
                                    IsNoData = false;

                                    Biller_Contents = billerData.Biller;
                                }
                                else
                                {
                                    IsHasData = false;
                                    IsNoData = true;
                                    if (billerData.IsError())
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, billerData);
                                    }
                                }
                            }
                            else
                            {
                                IsHasData = false;
                                IsNoData = true;
                            }

                            IsIndicatorRunning = false;
                            OnPropertyChanged("Biller_Contents");
                        });
                    });
                }
                else
                {
                    // Text that is blank or shorter than two characters brings back the category
                    // list and hides both result states.
                    IsNotSearchData = true;
                    IsHasData = false;
                    IsNoData = false;
                    billCateListView.IsVisible = true;
                    IsIndicatorRunning = false;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Handler for the Next button. It acts only when a biller is held, then clears the list
        /// selection.
        /// </summary>
        private async void SelectBiller_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (_selectedItemBiller != null)
                {
                    await Navigation.PushAsync(new AddBillerPage(_selectedItemBiller, currentMode, PaymentModes.Normal));
                    billerListView.SelectedItem = null;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Each selection enables Next and stores the biller. Clearing SelectedItem after a push
        /// raises this handler again with null, which reaches the else branch and disables Next. It
        /// also lets the same row fire again on a later tap.
        /// </summary>
        private async void Biller_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    IsEnable_Button_Next = true;
                    SelectedItemBiller = e.SelectedItem as BillerEntity;

                    if (SelectedItemBiller != null)
                    {
                        // Billers with input mode 1 send the scan-open message and close this
                        // modal instead of opening the add page.
                        if (_selectedItemBiller.InputMode == 1)
                        {
                            MessagingCenter.Send<object>(this, "BillPaymentScan-open");
                            await LogOutAndClose();
                        }
                        else
                        {
                            // Pushes AddBillerPage only when isCircuitBreaker returns true for
                            // this biller.
                            if (PrinoMex.Current.isCircuitBreaker(_selectedItemBiller.BillerID, this, true, "BILLPAY"))
                            {
                                await Navigation.PushAsync(new AddBillerPage(_selectedItemBiller, currentMode, PaymentModes.Normal));
                                billerListView.SelectedItem = null;
                            }
                        }
                    }
                }
                else
                {
                    IsEnable_Button_Next = false;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Auto-pay passes the category's BillerMember to BillerListPage; other modes pass null.
        /// Resetting the sender's selection raises this handler again with null, which the null
        /// check ignores.
        /// </summary>
        private async void BillerCategory_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    BillerCategoryEntity selectedItem = null;

                    if (e.SelectedItem is BillerCategoryEntity)
                    {
                        selectedItem = e.SelectedItem as BillerCategoryEntity;
                    }

                    if (selectedItem != null)
                    {
                        if (currentMode == BillerFlow.FromAutoPay)
                        {
                            await Navigation.PushAsync(new BillerListPage(selectedItem, currentMode, selectedItem.BillerMember));
                        }
                        else
                        {
                            await Navigation.PushAsync(new BillerListPage(selectedItem, currentMode, null));
                        }
                    }

                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
