/*
 * Shows today's mutual fund orders. Each time the page appears it starts BindData on a background
 * task. BindData fetches the orders through the shared connection, then on the main thread fills
 * each order's display fields according to its transaction type, swaps in a new collection and
 * switches between the list and the empty state. The isload flag is set before the fetch and
 * cleared only when an exception is caught, so after one successful load later appearances skip
 * the fetch. Tapping or selecting a row only clears the selection.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TodayInput : ContentPage
    {
        /// <summary>
        /// This collection is replaced as a whole, not changed in place, so bindings learn of the
        /// new list only through the OnPropertyChanged call that follows each assignment.
        /// </summary>
        public ObservableCollection<TranMutualFundEntity> tranMutualFundList { get; set; }
        /// <summary>
        /// isShowNull and IsShowlist are always set to opposite values, and neither raises change
        /// notification itself, so every assignment is followed by an OnPropertyChanged call using
        /// the property's name.
        /// </summary>
        public bool isShowNull { get; set; }
        public bool IsShowlist { get; set; }
        public string Current { get; set; }
        /// <summary>
        /// The connection and the language are read from PrinoMex.Current once, when the page is
        /// constructed, so this page never sees a later change to either.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        public bool isload;
        string Language = PrinoMex.Current.Language;
        public TodayInput()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            tranMutualFundList = new ObservableCollection<TranMutualFundEntity>();
            // The page is its own binding source, so the XAML binds straight to the public
            // properties above.
            BindingContext = this;
        }

        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {

            base.OnAppearing();
            // OnAppearing returns without waiting for the load, and BindData sends its UI updates
            // back to the main thread.
            Task.Run(async () =>
            {
                await BindData();
            });

        }

        protected void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {

                if (e.Item == null)
                    return;

                ((ListView)sender).SelectedItem = null; // de-select the row

            }
            catch (Exception)
            {

            }
        }

        private void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {

                // Setting SelectedItem to null raises this event again with a null item, and this
                // check ends that second call.
                if (e.SelectedItem == null)
                    return;

                ((ListView)sender).SelectedItem = null; // de-select the row

            }
            catch (Exception)
            {

            }

        }
        void OnCell_Tapped(object sender, TappedEventArgs e)
        {

        }

        private async Task BindData()
        {
            try
            {

                Custom.FullWaitingSign.ShowWaitingSign(this);
                // isload is set before the await, so a call that overlaps this one skips the
                // fetch.
                if (!isload)
                {
                    isload = true;
                    TranMutualFundList list = new TranMutualFundList();
                    list = await connection.ListFundTodayOrderByCustID();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (list != null && list.Order != null && list.Order.Count > 0)
                        {
                            isShowNull = false;
                            OnPropertyChanged("isShowNull");
                            IsShowlist = true;
                            OnPropertyChanged("IsShowlist");
                            foreach (var item in list.Order)
                            {
                                if (item != null)
                                {
                                    // TranType holds text, so it is compared with the enum
                                    // member's GetHashCode turned into a string.
                                    if (item.TranType == TransactionType.BuyFund.GetHashCode().ToString())
                                    {
                                        item.ToFund = $"{MutualFundResources.Today_Sub_To} {item.FundCode.Trim()}";
                                        item.isShowName = true;
                                        // The name in the chosen language is passed to
                                        // GetValueOrDefault, with the other language's name as the
                                        // default value.
                                        item.FundName = Language.ToUpper() == "EN" ? $"{item.FundNameEN.GetValueOrDefault(item.FundNameTH.GetValueOrDefault("")).Trim()}" : $"{item.FundNameTH.GetValueOrDefault(item.FundNameEN.GetValueOrDefault("")).Trim()}";
                                        // A buy with no Amount still shows 0 in the amount format.
                                        item.AmountString = item.Amount != null ? item.Amount.Value.ToString(MutualFundExtension.fomatAmount) : 0.ToString(MutualFundExtension.fomatAmount);
                                        item.Currency = "THB";
                                        // The source is the mutual fund account number, masked by
                                        // AccountUtils using TransactionType.None.
                                        item.FromFund = $"{MutualFundResources.Today_Sub_From} {AccountUtils.GetTypeMaskAccountNoHyphen(item.MFAccountNo.Trim(), TransactionType.None)}";
                                    }
                                    else if (item.TranType == TransactionType.SellFund.GetHashCode().ToString())
                                    {
                                        item.ToFund = $"{MutualFundResources.Today_Redeem_To} {item.DescFundCode.Trim()}";
                                        item.isShowName = false;
                                        item.Currency = item.Amount != null ? "THB" : MutualFundResources.Unit;
                                        // When Amount is null the quantity is shown as units. For
                                        // example, with Amount null and UnitAmount 150.5, Currency
                                        // becomes the Unit label and 150.5 is formatted with
                                        // fomatUnit; a null UnitAmount gives 0.
                                        item.AmountString = item.Amount != null ? item.Amount.Value.ToString(MutualFundExtension.fomatAmount) : item.UnitAmount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatUnit);
                                        item.FromFund = $"{MutualFundResources.Today_Redeem_From} {item.FundCode}";
                                    }
                                    else if (item.TranType == TransactionType.SwitchFund.GetHashCode().ToString())
                                    {
                                        item.ToFund = $"{MutualFundResources.Today_Switch_To} {item.DescFundCode.Trim()}";
                                        item.isShowName = true;
                                        // Switch orders show the destination fund's name, not the
                                        // source fund's name.
                                        item.FundName = Language.ToUpper() == "EN" ? $"{item.DesFundNameEN.GetValueOrDefault(item.DesFundNameTH.GetValueOrDefault("")).Trim()}" : $"{item.DesFundNameTH.GetValueOrDefault(item.DesFundNameEN.GetValueOrDefault("")).Trim()}";
                                        item.Currency = item.Amount != null ? "THB" : MutualFundResources.Unit;
                                        item.AmountString = item.Amount != null ? item.Amount.Value.ToString(MutualFundExtension.fomatAmount) : item.UnitAmount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatUnit);
                                        item.FromFund = $"{MutualFundResources.Today_Switch_From} {item.FundCode}";
                                    }
                                }
                            }
                            // The collection is built from every entry in Order, including null
                            // entries and types that matched no branch and so were not formatted.
                            tranMutualFundList = new ObservableCollection<TranMutualFundEntity>(list.Order);
                            OnPropertyChanged("tranMutualFundList");
                        }
                        else
                        {
                            // A null list, a null Order, or an empty Order all show the empty
                            // state.
                            isShowNull = true;
                            OnPropertyChanged("isShowNull");
                            IsShowlist = false;
                            OnPropertyChanged("IsShowlist");
                        }

                    });


                }
                // This line is also reached when isload was already true, so the waiting sign is
                // removed even though nothing was fetched.
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // Clearing isload lets the next OnAppearing try the fetch again.
                isload = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Custom.FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
        }
    }
}
