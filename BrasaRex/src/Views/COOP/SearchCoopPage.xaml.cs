/*
 * Lets the user pick a coop biller, either from a full list loaded when the page appears or from
 * server search results once at least two characters are typed, and opens AddRefCoopPage for the
 * chosen entry. The page is its own binding context, and every notifying property raises a change
 * when set. LoadData fills the category list in the background and keeps retrying on each
 * appearance until a non-empty result arrives. Typing hides that list and waits one second before
 * searching. The request is sent only if the text still matches BillerName_Search. The IsHasData
 * and IsNoData flags and the visibility of billCateListView move between the browse and search
 * states.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Favorite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.COOP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchCoopPage : ContentPage
    {
        /// <summary>
        /// Default header; BeforeInitialForms replaces it only for the FindCoop mode.
        /// </summary>
        private string _pageHeader = FavoriteResources.biller_search_page_header_from_add_fav;
        private List<BillerEntity> _biller_Contents;
        private bool _isSearchData = true;
        private bool _isNotSearchData = true;
        private bool _isEnable_Button_Next;
        private BillerEntity _selectedItemBiller;
        private bool _isHasData;
        private bool _isNoData;
        /// <summary>
        /// Set only after the full list returns at least one biller, so an empty or failed load is
        /// retried on the next OnAppearing.
        /// </summary>
        private Boolean _isLoadForm;
        /// <summary>
        /// Forwarded unchanged to BillerCatePage and AddRefCoopPage so they know which flow started
        /// this page.
        /// </summary>
        private BillerFlow currentMode;
        private string _billerName_Search = "";
        private ColorLineEntry _lineColor_BillerName_Search;
        private bool _isIndicatorRunning;
        /// <summary>
        /// Holds the last response from the unfiltered ListCoopBiller call.
        /// </summary>
        public BillerList billCate;

        /// <summary>
        /// The mode is stored before the XAML is built, and AfterInitialForms runs afterwards so
        /// the named list views exist before anything touches them.
        /// </summary>
        public SearchCoopPage(BillerFlow mode = BillerFlow.FromFavorite)
        {
            BeforeInitialForms(mode);
            InitializeComponent();
            AfterInitialForms();
        }

        public List<BillerEntity> Biller_Contents
        {
            get => _biller_Contents;
            set => _biller_Contents = value;
        }

        /// <summary>
        /// A plain auto-property with no change notification, so LoadData raises the change for it
        /// by name.
        /// </summary>
        public List<BillerEntity> BillerCategory_Contents { get; set; }

        public string Page_Header
        {
            get => _pageHeader;
            set
            {
                _pageHeader = value;
                OnPropertyChanged();
            }
        }

        public bool IsSearchData
        {
            get => _isSearchData;
            set
            {
                _isSearchData = value;
                OnPropertyChanged();
            }
        }

        public bool IsNotSearchData
        {
            get => _isNotSearchData;
            set
            {
                _isNotSearchData = value;
                OnPropertyChanged();
            }
        }

        public bool IsEnable_Button_Next
        {
            get => _isEnable_Button_Next;
            set
            {
                _isEnable_Button_Next = value;
                OnPropertyChanged();
            }
        }

        public BillerEntity SelectedItemBiller
        {
            get => _selectedItemBiller;
            set
            {
                _selectedItemBiller = value;
                OnPropertyChanged();
            }
        }

        public bool IsNoData
        {
            get => _isNoData;
            set
            {
                _isNoData = value;
                OnPropertyChanged();
            }
        }

        public bool IsHasData
        {
            get => _isHasData;
            set
            {
                _isHasData = value;
                OnPropertyChanged();
            }
        }

        public ColorLineEntry LineColor_BillerName_Search
        {
            get => _lineColor_BillerName_Search;
            set
            {
                _lineColor_BillerName_Search = value;
                OnPropertyChanged();
            }
        }


        public string BillerName_Search
        {
            get => _billerName_Search;
            set
            {
                _billerName_Search = value;
                OnPropertyChanged();
            }
        }

        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every mode other than FindCoop keeps the default header.
        /// </summary>
        private void BeforeInitialForms(BillerFlow mode)
        {
            try
            {
                currentMode = mode;
                if (currentMode == BillerFlow.FindCoop)
                {
                    Page_Header = COOPResources.FindCoop_Title;
                }
            }
            catch (Exception e)
            {
                // ignored
            }
        }

        /// <summary>
        /// Starts with Next disabled and the indicator running until LoadData finishes. The
        /// "selected-biller" handler closes the top modal page whenever any sender publishes that
        /// message, but only if a modal page is open; the pop is not awaited.
        /// </summary>
        private void AfterInitialForms()
        {
            try
            {
                BindingContext = this;
                NavigationPage.SetHasNavigationBar(this, false);
                IsEnable_Button_Next = false;
                IsIndicatorRunning = true;
                Biller_Contents = new List<BillerEntity>();
                MessagingCenter.Subscribe<object, BillerEntity>(this, "selected-biller", (page, item) =>
                {
                    if (Navigation.ModalStack.Count > 0)
                    {
                        Navigation.PopModalAsync();
                    }
                });
            }
            catch (Exception e)
            {
                // ignored
            }
        }


        /// <summary>
        /// Only pops the top modal page and hands back its task.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopModalAsync();
        }

        /// <summary>
        /// Notifies listeners that the page is closing before the default back handling runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            MessagingCenter.Send<object>(this, "AddBillerPage-close");
            return base.OnBackButtonPressed();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // LoadData runs on a thread-pool thread, so its UI changes are posted through
            // BeginInvokeOnMainThread.
            Task.Run(async () => await LoadData());
        }

        public async Task LoadData()
        {
            try
            {
                if (!_isLoadForm)
                {
                    // The network call is skipped while a non-empty list is already held.
                    if (BillerCategory_Contents == null || BillerCategory_Contents.Count <= 0)
                    {
                        IsIndicatorRunning = true;
                        billCate = await PrinoMex.Current.Connection.ListCoopBiller();
                        // The list is first reset to empty, so a null or empty response leaves an
                        // empty list with _isLoadForm still false.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            BillerCategory_Contents = new List<BillerEntity>();
                            if (billCate != null && billCate.Biller != null && billCate.Biller.Count > 0)
                            {
                                _isLoadForm = true;
                                IsNoData = false;
                                // Both result flags are cleared because they describe search
                                // results, not the browse list.
                                IsHasData = false;
                                BillerCategory_Contents = billCate.Biller;
                                billCateListView.IsVisible = true;
                            }

                            IsIndicatorRunning = false;
                            // Needed because BillerCategory_Contents does not notify on its own.
                            OnPropertyChanged("BillerCategory_Contents");
                        });
                    }
                }
            }
            catch (Exception e)
            {
                // ignored
            }
        }

        /// <summary>
        /// Sends the same close message as the hardware back button, then pops the modal page.
        /// </summary>
        public async void BackButton_OnClicked(object sender, EventArgs e)
        {
            MessagingCenter.Send<object>(this, "AddBillerPage-close");
            await LogOutAndClose();
        }


        public async void SelectFromList_OnTapped(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PushAsync(new BillerCatePage(currentMode));
            }
            catch (Exception e1)
            {
                // ignored
            }
        }

        
        /// <summary>
        /// Unlike SelectFromList_OnTapped, this removes itself after pushing, so going back from
        /// the category page skips this page.
        /// </summary>
        public async void SelectFromCate_OnTapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new BillerCatePage(currentMode));
            Navigation.RemovePage(this);
        }

        private void BillerNameSearch_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The underline is yellow while the text has non-whitespace content and gray
                // otherwise.
                if (!e.NewTextValue.IsNullOrEmptyOrWhiteSpace())
                {
                    LineColor_BillerName_Search = ColorLineEntry.Yellow;
                }
                else
                {
                    LineColor_BillerName_Search = ColorLineEntry.Gray;
                }

                // Example: "a" takes the else branch and restores the browse list, while "ab"
                // starts a search.
                if (!e.NewTextValue.IsNullOrEmptyOrWhiteSpace() && e.NewTextValue.Length >= 2)
                {
                    // Runs in the background: it clears the old selection and result flags,
                    // disables Next and hides the browse list before waiting.
                    _ = Task.Run(async () =>
                    {
                        IsNotSearchData = true;
                        SelectedItemBiller = null;
                        IsEnable_Button_Next = false;
                        IsHasData = false;
                        IsNoData = false;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            billCateListView.IsVisible = false;
                        });

                        IsIndicatorRunning = true;

                        // Debounce: if "ab" and then "abc" are typed within a second and
                        // BillerName_Search now holds "abc", the "ab" task stops here and only the
                        // "abc" task calls the server.
                        await Task.Delay(1000);

                        if (e.NewTextValue == BillerName_Search)
                        {
                            // The same service call used for the full list, given the typed text
                            // as a filter.
                            var billerData = await PrinoMex.Current.Connection.ListCoopBiller(e.NewTextValue);

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    if (Biller_Contents == null)
                                    {
                                        Biller_Contents = new List<BillerEntity>();
                                    }

                                    if (Biller_Contents != null && Biller_Contents.Count > 0)
                                    {
                                        Biller_Contents.Clear();
                                    }

                                    // Checked again because the text may have changed while the
                                    // request was in flight; a stale response is then discarded.
                                    if (e.NewTextValue == BillerName_Search)
                                    {
                                        if (billerData != null)
                                        {
                                            if (billerData.Biller != null && billerData.Biller.Count > 0)
                                            {
                                                IsHasData = true;
                                                IsNoData = false;
                                                // Replaces the list reference; the view learns of it
                                                // through the explicit notification below.
                                                Biller_Contents = billerData.Biller;
                                            }
                                            else
                                            {
                                                IsHasData = false;
                                                IsNoData = true;

                                                // An error dialog appears only when the response
                                                // reports an error; an empty successful result just
                                                // shows the no-data state.
                                                if (billerData.IsError())
                                                {
                                                    await ErrorUtils.ShowErrorDialog(this, billerData);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A null response shows no data, without a dialog.
                                            IsHasData = false;
                                            IsNoData = true;
                                        }

                                        IsIndicatorRunning = false;
                                        OnPropertyChanged("Biller_Contents");
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // ignored
                                }
                            });
                        }
                    });
                }
                else
                {
                    // Fewer than two usable characters: the search state is cleared and the browse
                    // list shown again, directly on the event's thread.
                    IsNotSearchData = true;
                    IsHasData = false;
                    IsNoData = false;
                    billCateListView.IsVisible = true;
                    IsIndicatorRunning = false;
                }
            }
            catch (Exception exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Does nothing unless a biller is selected; it signals "FadeBack", pops a modal page if
        /// one is open, then clears the list selection.
        /// </summary>
        private async void SelectBiller_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (SelectedItemBiller != null)
                {
                    MessagingCenter.Send<object>(this, "FadeBack");
                    if (this.Navigation.ModalStack.Count > 0)
                    {
                        await this.Navigation.PopModalAsync();
                    }

                    billerListView.SelectedItem = null;
                }
            }
            catch (Exception e1)
            {
                // ignored
            }
        }

        /// <summary>
        /// Setting SelectedItem to null after the push raises this handler again with null, which
        /// takes the else branch and disables Next; this also lets the same item be tapped again.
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
                        await Navigation.PushAsync(new AddRefCoopPage(SelectedItemBiller, currentMode, LoanPaymentTransferCoopPageCallback.PaymentModes.Normal));
                        billerListView.SelectedItem = null;
                    }
                }
                else
                {
                    IsEnable_Button_Next = false;
                }
            }
            catch (Exception exception)
            {
                // ignored
            }
        }


        /// <summary>
        /// Keeps the last entry tapped in the browse list.
        /// </summary>
        public BillerEntity itemCoop;

        /// <summary>
        /// Same flow as Biller_OnItemSelected for the browse list; items that are not BillerEntity
        /// are ignored, and the sender is cast to ListView to clear its selection.
        /// </summary>
        private async void BillerCategory_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    if (e.SelectedItem is BillerEntity)
                    {
                        itemCoop = e.SelectedItem as BillerEntity;
                        await Navigation.PushAsync(new AddRefCoopPage(itemCoop, currentMode, LoanPaymentTransferCoopPageCallback.PaymentModes.Normal));
                        ((ListView) sender).SelectedItem = null;
                    }
                }
            }
            catch (Exception exception)
            {
                // ignored
            }
        }
    }
}
