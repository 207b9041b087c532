/*
 * Lets the user search mutual funds by fund code and browse them grouped by asset company. Each
 * time the page appears, BindData fetches the full fund list off the UI thread into mfList.
 * SearchFund then filters that list by SearchText, and MutualFundUtils groups the result into the
 * bound group collection on the main thread. Text changes repeat the filter and grouping against
 * the same mfList, so search takes effect only after a load has stored it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resx;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundSearchFund : ContentPage
    {
        public const string WhiteLineColor = "#E0E0E0";
        public const string YellowColor = "#F9CD00";
        /// <summary>
        /// Connection and language are read once from PrinoMex.Current when the page is created, so
        /// later changes there are not seen by this instance.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        private string lang = PrinoMex.Current.Language;
        public System.Collections.ObjectModel.ObservableCollection<MutualFundInfoEntity> mutualfundList { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<MutualFundInfoEntity> temp { get; set; }        
        public System.Collections.ObjectModel.ObservableCollection<MutualFundGroupName> group { get; set; }
        private string MFAccountNo { get; set; }
        public MutualFundInfoList mfList { get; set; }
        public ListOfValueList lovCompanyNames { get; set; }
        public List<MutualFundGroupEntity> groupList { get; set; }

        public string SearchText { get; set; }
        /// <summary>
        /// Underline colour for the search box; the focus handlers swap it and raise
        /// PropertyChanged by hand because the property does not notify on its own.
        /// </summary>
        public string Colorline { get; set; } = WhiteLineColor;

        public MutualFundSearchFund(string mfaccno, string fromPage = null)
        {
            mutualfundList = new System.Collections.ObjectModel.ObservableCollection<MutualFundInfoEntity>();
            temp = new System.Collections.ObjectModel.ObservableCollection<MutualFundInfoEntity>();
            group = new System.Collections.ObjectModel.ObservableCollection<MutualFundGroupName>();
            groupList = new List<MutualFundGroupEntity>();
            MFAccountNo = mfaccno;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            // Stores fromPage, which may be null, in a static on PrinoMex.
            PrinoMex.RouteToMutualFund = fromPage;
        }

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

        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        public void OnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                OnPropertyChanged("mutualfundList");
                // Empties the search text and notifies the binding; any exception here is
                // swallowed.
                SearchText = "";
                OnPropertyChanged("SearchText");
            }
            catch (Exception)
            {

            }
        }

        private async void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var view = (ListView)sender;
                // Resetting SelectedItem below raises this handler again with a null item, which
                // this check ignores; the reset also lets the same row be picked again.
                if (e.SelectedItem != null)
                {
                    var index = (MutualFundInfoEntity)e.SelectedItem;
                    var mfaccno = MFAccountNo;
                    view.SelectedItem = null;
                    
                    // The picked row's fund code and the account number saved by the constructor
                    // are passed to the detail page.
                    await Navigation.PushAsync(new MutualFundDetail(index.FundCode, mfaccno));

                }
            }
            catch (Exception)
            {

            }
        }



        protected async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // mfList stays null until BindData finishes, so typing before the load completes
                // only raises the change notification without regrouping.
                if (mfList != null)
                {
                    if (mfList != null && mfList.FundInfo.Count > 0)
                    {
                        MutualFundInfoList fundInfoList = SearchFund();
                        group.Clear();
                        var list = await MutualFundUtils.GetFundInfoGroupByAssetCompanyWithHeader(fundInfoList.FundInfo);
                        foreach (var item in list) group.Add(item);
                    }
                }
                OnPropertyChanged("mutualfundList");
            }
            catch (Exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // BindData runs on a pool thread so the fetch does not block OnAppearing, and it runs
            // again on every appearance, reloading the list.
            Task.Run(async () => await BindData());
        }

        private async Task BindData()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // The result is kept in mfList so later text changes can filter it without another
                // request.
                mfList = await connection.ListFundInfoByFundName(null, false);

                if (!mfList.IsError() && mfList.FundInfo != null && mfList.FundInfo.Count > 0)
                {
                    // Filtering runs on the background thread, while clearing and refilling group
                    // is posted to the main thread because that collection is bound to the UI.
                    var searchPutIn = SearchFund();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        group.Clear();
                        // The MutualFundUtils cache is cleared on each load before regrouping,
                        // whereas text changes regroup without clearing it.
                        MutualFundUtils.ClearCache();
                        foreach (var item in await MutualFundUtils.GetFundInfoGroupByAssetCompanyWithHeader(searchPutIn.FundInfo)) group.Add(item);
                    });
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
            }
            finally
            {
                // The waiting sign is removed whether or not loading succeeded.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Returns a new list of funds whose FundCode contains the trimmed search text, ignoring
        /// case, when that text has at least two characters; for example "ab" keeps "XABY", while
        /// "a" or blank text returns mfList itself, unfiltered, as does any exception.
        /// </summary>
        private MutualFundInfoList SearchFund()
        {
            var fundInfoList = new MutualFundInfoList();
            fundInfoList.FundInfo = new List<MutualFundInfoEntity>();

            try
            {
                var txtSearch = SearchText.GetValueOrDefault("").Trim();

                if (!string.IsNullOrEmpty(txtSearch))
                {
                    if (txtSearch.Length >= 2)
                    {
                        fundInfoList.FundInfo = mfList.FundInfo.Where(x => x.FundCode.ToLower().IndexOf(txtSearch.ToLower(), StringComparison.OrdinalIgnoreCase) != -1).ToList();

                        return fundInfoList;
                    }
                }

            }
            catch (Exception)
            {

            }

            return mfList;

        }
    }
}
