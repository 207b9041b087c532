/*
 * Shows the billers of one bill-payment category as a bindable list and sends a tapped biller on
 * to the next step. The constructor sets the category, the header text and whether the close or
 * back button shows, then binds the page to itself and subscribes to two messages. Each time the
 * page appears, LoadData runs on a worker thread. It uses the list given to the constructor or
 * fetches one from the connection, then posts the result back to the main thread. Disappearing
 * cancels that load's token, and leaving the navigation stack removes the subscriptions.
 */
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Transfer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Favorite
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillerListPage : ContentPage
    {
        
        // DTO List
        BillerList _billerList = null;

        #region Data
        // Common Data
        CancellationTokenSource cancelSource;        
        /// <summary>
        /// English category name, used as the query key for ListBillerByCategory; the header text
        /// is kept separately in Page_Header.
        /// </summary>
        String currentBillerCategory;
        /// <summary>
        /// Passed on to AddBillerPage, and in AutoPay mode it also switches the mask version before
        /// fetching.
        /// </summary>
        BillerFlow currentMode = BillerFlow.FromFavorite;
        #endregion

        #region View Model (properties)
        /// <summary>
        /// Has no change notification of its own, so any code that replaces the instance must raise
        /// OnPropertyChanged("Biller_Contents") itself, as LoadData does.
        /// </summary>
        public ObservableCollection<BillerEntity> Biller_Contents { get; set; }

        // Condition Show/Hide
        bool _isShowBackNavigate;
        public bool IsShowBackNavigate
        {
            get { return _isShowBackNavigate; }
            set { _isShowBackNavigate = value; OnPropertyChanged("IsShowBackNavigate"); }
        }

        /// <summary>
        /// This default and the one on the back flag are overwritten by BeforeInitialForms for
        /// every mode.
        /// </summary>
        bool _isShowCloseNavigate = true;
        public bool IsShowCloseNavigate
        {
            get { return _isShowCloseNavigate; }
            set { _isShowCloseNavigate = value; OnPropertyChanged("IsShowCloseNavigate"); }
        }

        private bool _isNoData;
        public bool IsNoData
        {
            get { return _isNoData; }
            set { _isNoData = value; OnPropertyChanged("IsNoData"); }
        }
        /// <summary>
        /// Starts true so the busy indicator is showing until LoadData's finally block or a list
        /// tap turns it off.
        /// </summary>
        private bool _isIndicatorRunning = true;
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set { _isIndicatorRunning = value; OnPropertyChanged("IsIndicatorRunning"); }
        }

        private string _pageHeader = "";
        public string Page_Header
        {
            get { return _pageHeader; }
            set { _pageHeader = value; OnPropertyChanged("Page_Header"); }
        }
        #endregion

        /// <summary>
        /// A non-null billerList skips the network fetch. LoadData then shows that list each time
        /// the page appears.
        /// </summary>
        public BillerListPage(BillerCategoryEntity billerCategory, BillerFlow mode = BillerFlow.FromFavorite, BillerList billerList = null)
        {
            // Stored before any loading starts, because LoadData checks it to decide whether to
            // call the service.
            _billerList = billerList;
            // Runs before InitializeComponent so header and button flags already hold their values
            // when AfterInitialForms sets the BindingContext.
            BeforeInitialForms(billerCategory, mode);
            InitializeComponent();
            AfterInitialForms();            
        }

        private void BeforeInitialForms(BillerCategoryEntity billerCategory, BillerFlow mode = BillerFlow.FromFavorite)
        {
            // If billerCategory is null, the first GetBillerCateName call throws. The catch
            // swallows it, so mode, button flags and the collection are left at their defaults.
            try
            {
                // Property---------------------------------------------------------------
                #region Property
                currentBillerCategory = billerCategory.GetBillerCateName("en"); // Change Transaction.GetCategory() to 'en' since WS recieves category as English value. 
                currentMode = mode;

                // Any language other than "th" falls back to the English category name for the
                // header.
                if (PrinoMex.Current.Language == "th") { Page_Header = billerCategory.GetBillerCateName("th"); }
                else { Page_Header = billerCategory.GetBillerCateName("en"); }
                
                #endregion
                
                // Condition Show/Hide----------------------------------------------------
                #region Condition Show/Hide

                switch (mode)
                {
                    // Transaction and AutoPay flows show a close button instead of back.
                    case BillerFlow.FromTransaction:
                    case BillerFlow.FromAutoPay:
                        this.IsShowCloseNavigate = true;
                        this.IsShowBackNavigate = false;
                        break;

                    // FromFavorite and any unlisted mode show the back button and hide close.
                    case BillerFlow.FromFavorite:
                    default:
                        this.IsShowCloseNavigate = false;
                        this.IsShowBackNavigate = true;
                        break;
                }               

                #endregion
                
                // Create Collection list-------------------------------------------------
                #region Create Collection list
                // สร้าง List สำหรับรับผลลัพท์ประเภทธุรกรรม
                if (this.Biller_Contents == null)
                {
                    // Gives the XAML list a non-null source before the first load finishes.
                    this.Biller_Contents = new ObservableCollection<BillerEntity>();
                }
                if (this.Biller_Contents.Count > 0)
                {
                    this.Biller_Contents.Clear();
                }
                #endregion

            }
            catch (Exception ex)
            {

            }
        }

        private void AfterInitialForms()
        {
            IsIndicatorRunning = true;
            try
            {
                // The page draws its own header, so the platform navigation bar is hidden.
                NavigationPage.SetHasNavigationBar(this, false);

                // The page is its own view model, so the bindable properties above are what the
                // XAML binds to.
                this.BindingContext = this;                

                #region - Message Center -
                //Request Biller from Manage Favourites
                MessagingCenter.Subscribe<Object, BillerEntity>(this, "add-favorite-biller-success", (page, item) =>
                {                    
                });

                // หลังจากกด Save ใน Add_Favourite_Biller_Page ให้ลบ BillerList(หน้านี้) ทิ้ง
                MessagingCenter.Subscribe<Object, BillerEntity>(this, "selected-biller", (page, item) =>
                {
                    // Another page reports that a biller was chosen and saved, so this list page
                    // is removed from the stack under it.
                    Navigation.RemovePage(this);
                });
                #endregion

            }
            catch (Exception ex)
            {
            }            
        }

        #region - Method -

        /// <summary>
        /// Method Log Out and close ตัว
        /// </summary>
        /// <returns></returns>
        Task<Page> LogOutAndClose()
        {            
            // Closing the page is delegated to NavigationUtils.PopPage, which is awaited by both
            // the back button and the POS branch.
            return Services.NavigationUtils.PopPage(this);
        }
        #endregion
        #region - Override Event -
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Parent becomes null when the page is taken off the stack, so this is where the
        /// subscriptions from AfterInitialForms are released.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Once the page leaves the navigation stack it stops listening for messages.
            if (Parent == null)
            {
                MessagingCenter.Unsubscribe<Object, BillerEntity>(this, "add-favorite-biller-success");
                MessagingCenter.Unsubscribe<Object, BillerEntity>(this, "selected-biller");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new token source for each appearance, so cancelling an earlier visit's load does
            // not affect this one.
            cancelSource = new CancellationTokenSource();
            // The load runs off the UI thread. If the token is already cancelled before the task
            // starts, Task.Run does not run it at all.
            Task.Run(async () =>
            {
                await LoadData(cancelSource.Token);
            }, cancelSource.Token);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cancels only the token from the latest OnAppearing. Pending main-thread work checks
            // it and skips the dialog or list update.
            cancelSource.Cancel();
        }
        #endregion

        #region - Event -

     
        /// <summary>
        /// Every UI change is posted with Device.BeginInvokeOnMainThread because this method runs
        /// on a worker thread. Cancellation and other errors are caught and dropped, and the
        /// finally block still clears the indicator.
        /// </summary>
        private async Task LoadData(CancellationToken cancelThead)
        {
            try
            {
                #region GenQ Data
                try
                {
                    BillerList billCate;
                    if (_billerList != null)
                        billCate = _billerList;
                    else
                    {
                        #region Assign IsMaskV2 flag to true for setting mask version to MaskV2.
                        // Set before the fetch so the service call uses the MaskV2 mask version in
                        // AutoPay mode. The flag is set on the shared PrinoMex.Current object, not
                        // just for this page.
                        if (currentMode == BillerFlow.FromAutoPay)
                        {
                            PrinoMex.Current.IsMaskV2 = true;
                        }
                        #endregion
                        //Biller List
                        cancelThead.ThrowIfCancellationRequested();
                        // Passes the English category name with two null arguments; the result
                        // object carries its own error state rather than throwing.
                        billCate = await PrinoMex.Current.Connection.ListBillerByCategory(currentBillerCategory, null, null);
                    }
                    // Queued ahead of the indicator update in the finally block, so the list or
                    // the error is applied before the spinner is cleared.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        #region Create Collection list and info
                        try
                        {
                            // Check Error------ 
                            // Error!
                            if (billCate.IsError()) 
                            {
                                IsNoData = true;
                                // Checked again on the main thread because the page may have
                                // disappeared between fetch and dispatch; a cancelled load shows
                                // no dialog.
                                cancelThead.ThrowIfCancellationRequested();
                                await ErrorUtils.ShowErrorDialog(this,billCate);
                            }
                            else // Success
                            {
                                cancelThead.ThrowIfCancellationRequested();
                                if (billCate != null && billCate.Biller != null && billCate.Biller.Count > 0)
                                {
                                    IsNoData = false;
                                    if (this.Biller_Contents == null)
                                    {
                                        this.Biller_Contents = new ObservableCollection<BillerEntity>();
                                    }
                                    if (this.Biller_Contents.Count > 0)
                                    {
                                        this.Biller_Contents.Clear();
                                    }
                                    cancelThead.ThrowIfCancellationRequested();

                                    // A new collection replaces the old one instead of adding
                                    // items one by one. For example, 30 billers give one change
                                    // notification instead of 30 Add events.
                                    this.Biller_Contents = new ObservableCollection<BillerEntity>(billCate.Biller);
                                    // Needed because Biller_Contents does not notify; without it
                                    // the ListView keeps showing the old instance.
                                    OnPropertyChanged("Biller_Contents");
                                }
                                else
                                {
                                    IsNoData = true;
                                }                                         
                            }
                        }
                        catch (OperationCanceledException ex)
                        {

                        }
                        catch (Exception ex)
                        {

                        }
                        #endregion
                    });
                    // Only stops this worker. The main-thread block is already queued and does its
                    // own cancellation checks.
                    cancelThead.ThrowIfCancellationRequested();
                }
                catch (OperationCanceledException ex)
                {

                }
                catch (Exception ex)
                {
                }
                #endregion
            }
            finally
            {
                // Runs whether the load succeeded, failed or was cancelled, so the spinner never
                // stays on after a load ends.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = false;
                });
                
            }
        }           
       

        public async void BackButton_OnClicked(System.Object sender, EventArgs e)
        {
            await LogOutAndClose();
        }           
       
       
        /// <summary>
        /// Clearing SelectedItem at the end fires this handler again with a null item. The null
        /// check at the top makes that second call do nothing.
        /// </summary>
        async void Biller_OnItemSelected(Object sender, SelectedItemChangedEventArgs e)
        {
            try
            {               
                #region - Validate item -
                // Validate select item-------               
                if (e.SelectedItem != null)
                #endregion
                {                    
                    #region - Set value -
                    // Set value--------
                    BillerEntity item = null;
                    
                    // Any selected object that is not a BillerEntity leaves item null, so only the
                    // selection reset runs.
                    if (e.SelectedItem is BillerEntity)
                    {
                        item = e.SelectedItem as BillerEntity;
                    }
                    #endregion

                    // Validale selected--
                    if (item != null)
                    {                        
                        #region - Condition Biller POS -      
                        // InputMode 1 marks a biller paid by scanning. The page broadcasts
                        // "BillPaymentScan-open" and closes instead of opening the entry form.
                        if (item.InputMode == 1)
                        {
                            #region - Is biller POS -
                            //Message center
                            MessagingCenter.Send<System.Object>(this, "BillPaymentScan-open");

                            //Remove page
                            await LogOutAndClose();
                            #endregion
                        }
                        #endregion
                        else 
                        {                            
                            // AddBillerPage is pushed only when isCircuitBreaker returns true for
                            // this BillerID under "BILLPAY". Otherwise nothing is opened from
                            // here.
                            if(PrinoMex.Current.isCircuitBreaker((item.BillerID),
                                this, true, "BILLPAY"))
                            {
                                #region - Is Normal Payment -                         
                                // Carries the current flow mode forward and always uses the Normal
                                // payment mode from this list.
                                await this.Navigation.PushAsync(new AddBillerPage(item, currentMode, Transfer.BillPaymentTransferPageCallback.PaymentModes.Normal));
                                #endregion
                            }                            
                        }
                        
                    }

                    // Clean Up Biller Select
                    ((ListView)sender).SelectedItem = null;
                   

                }               
            }
            catch (Exception  ex)
            {

            }
            finally
            {
                // Also clears the indicator after a tap, even if navigation threw and the
                // exception was swallowed.
                IsIndicatorRunning = false;
            }
        }
        #endregion


       
    }
}
