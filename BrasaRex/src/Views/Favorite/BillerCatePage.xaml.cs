/*
 * Shows the biller categories a user picks from before moving on to a biller list, in one of three
 * flows. The constructor uses the flow to set the header text and which navigation button shows,
 * builds the bound view, and then loads categories on a background task and fills the bound
 * collection on the main thread. Choosing a category pushes a biller list page that carries the
 * flow. Messages about a biller added as a favorite or selected remove this page from the stack,
 * and those subscriptions are dropped once the page loses its parent.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Favorite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillerCatePage : ContentPage
    {

        /// <summary>
        /// Property values are set before InitializeComponent, and BindingContext is only assigned
        /// afterwards. So the first binding pass already reads the header, button flags and
        /// collection for the chosen flow.
        /// </summary>
        public BillerCatePage(BillerFlow mode = BillerFlow.FromFavorite)
        {
            BeforeInitialForms(mode);
            InitializeComponent();
            AfterInitialForms();
        }

        #region Fields

        /// <summary>
        /// Holds the flow for the whole page. It picks the header and buttons, which service call
        /// loads categories, and which BillerListPage constructor runs on selection.
        /// </summary>
        BillerFlow currentMode;

        bool _isShowBackNavigate = false;
        bool _isNoData = false;
        string _pageHeader = "";
        bool _isShowCloseNavigate = true;
        /// <summary>
        /// Starts true so the busy indicator shows from the first binding until the load callback
        /// clears it.
        /// </summary>
        bool _isIndicatorRunning = true;
        #endregion



        #region Properties

        /// <summary>
        /// Raises no change notification, so the view only sees the instance present when
        /// BindingContext is set. Loading fills that same instance in place.
        /// </summary>
        public ObservableCollection<BillerCategoryEntity> BillerCategory_Contents { get; set; }

        public bool IsShowBackNavigate
        {
            get
            {
                return _isShowBackNavigate;
            }
            set
            {
                _isShowBackNavigate = value;
                // Raises PropertyChanged on the page itself, which the view observes because the
                // page is its own BindingContext.
                base.OnPropertyChanged("IsShowBackNavigate");
            }
        }

        public bool IsShowCloseNavigate
        {
            get
            {
                return _isShowCloseNavigate;
            }
            set
            {
                _isShowCloseNavigate = value;
                base.OnPropertyChanged("IsShowCloseNavigate");
            }
        }
        public bool IsNoData
        {
            get
            {
                return _isNoData;
            }
            set
            {
                _isNoData = value;
                base.OnPropertyChanged("IsNoData");
            }
        }
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                base.OnPropertyChanged("IsIndicatorRunning");
            }
        }

        public String Page_Header
        {
            get
            {
                return this._pageHeader;
            }
            set
            {
                this._pageHeader = value;
                base.OnPropertyChanged("Page_Header");
            }
        }



        #endregion

        #region Initialization
        private void BeforeInitialForms(BillerFlow mode)
        {
            try
            {
                currentMode = mode;
                // FromTransaction and FromAutoPay show the close button and hide back.
                // FromFavorite and any other value show back and hide close.
                switch (mode)
                {
                    case BillerFlow.FromTransaction:
                        Page_Header = FavoriteResources.biller_category_page_header_from_transaction;
                        this.IsShowCloseNavigate = true;
                        this.IsShowBackNavigate = false;
                        break;
                    case BillerFlow.FromAutoPay:
                        Page_Header = FavoriteResources.biller_category_page_header_from_autopay;
                        this.IsShowCloseNavigate = true;
                        this.IsShowBackNavigate = false;
                        break;

                    case BillerFlow.FromFavorite:
                    default:
                        Page_Header = FavoriteResources.biller_category_page_header_from_add_fav;
                        this.IsShowCloseNavigate = false;
                        this.IsShowBackNavigate = true;
                        break;
                }

               

                // Creates the collection before binding, so the list view is attached to an empty
                // collection while loading.
                if (BillerCategory_Contents == null)
                {
                    this.BillerCategory_Contents = new ObservableCollection<BillerCategoryEntity>();
                }

                if (BillerCategory_Contents.Count > 0)
                {
                    BillerCategory_Contents.Clear();
                }

            }
            catch (Exception ex)
            {


            }
        }

        private void AfterInitialForms()
        {
            try
            {

                IsIndicatorRunning = true;
                // Hides the built-in navigation bar for this page.
                NavigationPage.SetHasNavigationBar(this, false);
                // Bindings in the XAML resolve against this page's own properties.
                BindingContext = this;
                // When a later page reports success, this page is taken out of the stack so going
                // back skips the category list. The biller payload is not used.
                MessagingCenter.Subscribe<object, BillerEntity>(this, "add-favorite-biller-success", async (page, item) =>
                {
                    this.Navigation.RemovePage(this);
                });

                MessagingCenter.Subscribe<object, BillerEntity>(this, "selected-biller", async (page, item) =>
                {
                    this.Navigation.RemovePage(this);
                });

                // Runs the network call off the constructor's thread. FromAutoPay asks for
                // categories with member data using the argument "3", and every other flow uses
                // the plain category list.
                Task.Run(async () =>
                {
                    BillerCategoryList contents;
                    if(currentMode == BillerFlow.FromAutoPay)
                    {
                        contents = await PrinoMex.Current.Connection.ListBillerCategoryWithMember("3");
                    }
                    else
                    {
                        contents = await PrinoMex.Current.Connection.ListBillerCategory();
                    }
                    

                    // A null response, a null list or an empty list all show the no-data label
                    // instead of rows.
                    // The list view is bound to these, so they change on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsIndicatorRunning = false;
                        // For example, a response with four categories clears any old rows, adds
                        // four and hides the no-data label. A response with zero categories sets
                        // IsNoData and leaves the collection untouched.
                        if (contents != null && contents.BillerCategory != null && contents.BillerCategory.Count > 0)
                        {
                            this.IsNoData = false;
                            if (BillerCategory_Contents == null)
                            {
                                this.BillerCategory_Contents = new ObservableCollection<BillerCategoryEntity>();
                            }

                            if (BillerCategory_Contents.Count > 0)
                            {
                                BillerCategory_Contents.Clear();
                            }

                            foreach (var content in contents.BillerCategory)
                            {
                                BillerCategory_Contents.Add(content);
                            }
                        }
                        else
                        {
                            this.IsNoData = true;
                        }
                    });
                });
            }
            catch (Exception ex)
            {

            }
        }

        #endregion

        /// <summary>
        /// Returns the task from NavigationUtils.PopPage, which the on-screen back button awaits.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
            return NavigationUtils.PopPage(this);
        }



        /// <summary>
        /// Sends the close message before the default back handling. The base result decides
        /// whether the back press counts as handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            MessagingCenter.Send<object>(this, "AddBillerPage-close");
            return base.OnBackButtonPressed();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Once the page leaves the navigation stack it stops listening for messages.
            if (Parent == null)
            {
                // The type arguments and message names match the Subscribe calls, which
                // MessagingCenter needs to find and remove each subscription.
                MessagingCenter.Unsubscribe<object, BillerEntity>(this, "add-favorite-biller-success");
                MessagingCenter.Unsubscribe<object, BillerEntity>(this, "selected-biller");
            }
        }

        /// <summary>
        /// Async void because it is an event handler. It sends the same close message as the
        /// hardware back key and then pops the page.
        /// </summary>
        public async void BackButton_OnClicked(object sender, EventArgs e)
        {
            MessagingCenter.Send<object>(this, "AddBillerPage-close");
            await LogOutAndClose();
        }

        private async void BillerCategory_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Setting SelectedItem back to null after handling fires this handler again with a
                // null item. This check ends that second call and lets the same row be tapped
                // again.
                if (e.SelectedItem != null)
                {
                    BillerCategoryEntity item = null;
                    if (e.SelectedItem is BillerCategoryEntity)
                    {
                        item = e.SelectedItem as BillerCategoryEntity;
                    }

                    if (item != null)
                    {
                        // Only the AutoPay flow passes the category's BillerMember on to the
                        // biller list page. Other flows pass just the category and the flow.
                        if(currentMode == BillerFlow.FromAutoPay)
                        {
                            await this.Navigation.PushAsync(new BillerListPage(item, currentMode, item.BillerMember));
                        }
                        else
                        {
                            await this.Navigation.PushAsync(new BillerListPage(item, currentMode));
                        }
                        
                    }
                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch (Exception ex)
            {

            }

        }






    }
}
