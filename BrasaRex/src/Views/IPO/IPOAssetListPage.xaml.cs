/*
 * Loads the IPO asset list from the server connection, shows it in a bindable collection and
 * filters it by set code as the user types. OnAppearing starts BindData on a background task.
 * BindData fetches the list into the assetList field, reports errors or unexpected content, then
 * runs it through SearchAsset and refills AssetGroup on the main thread. OnTextChanged filters the
 * cached assetList again instead of fetching it. Selecting a row fetches that asset's detail and
 * opens a detail page, and back navigation pops to the debenture menu page. The page is its own
 * binding context, so each property setter raises a change notification for the XAML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Debenture;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.IPO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPOAssetListPage : ContentPage
    {
        private string colorline;
        private string searchText;
        /// <summary>
        /// The last list fetched by BindData, which SearchAsset and OnTextChanged filter. It stays
        /// null until the first fetch has assigned it.
        /// </summary>
        AssetInfoList assetList;
        Thickness searchBoxLineMargin;

        public string SearchText
        {
            set
            {
                this.searchText = value;
                OnPropertyChanged(nameof(SearchText));
            }
            get
            {
                return this.searchText;
            }
        }

        public string Colorline
        {
            set
            {
                this.colorline = value;
                OnPropertyChanged(nameof(Colorline));
            }
            get
            {
                return this.colorline;
            }
        }

        public Thickness SearchBoxMargin
        {
            set
            {
                this.searchBoxLineMargin = value;
                OnPropertyChanged(nameof(SearchBoxMargin));
            }
            get
            {
                return this.searchBoxLineMargin;
            }
        }

        /// <summary>
        /// The collection the list view shows. It is cleared and refilled in place rather than
        /// replaced.
        /// </summary>
        public ObservableCollection<AssetInfoEntity> AssetGroup { get; set; } = new ObservableCollection<AssetInfoEntity>();

        /// <summary>
        /// Underline colours for the search box: the first when it is unfocused, the second when it
        /// is focused.
        /// </summary>
        public const string WhiteLineColor = "#E0E0E0";
        public const string YellowColor = "#F9CD00";
        private static readonly string PageTag = "IPOAssetListPage";

        public IPOAssetListPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            Colorline = WhiteLineColor;
            SetSearchBoxMargin();
            // Set after Colorline and SearchBoxMargin, so the bindings read those initial values
            // when they attach.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs every time the page appears, so coming back from the detail page fetches the
            // list again. The fetch runs off the UI thread so that appearing is not blocked.
            Task.Run(async () =>
            {
                await BindData();
            });
        }
        private void SetSearchBoxMargin()
        {
            // The search box underline is pushed 10 below the box on iOS and pulled 4 up on other
            // platforms.
            if (Device.RuntimePlatform == Device.iOS)
            {
                SearchBoxMargin = new Thickness(0, 0, 0, 10);
            }
            else
            {
                SearchBoxMargin = new Thickness(0, 0, 0, -4);
            }
        }
        private async Task BindData()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                bool isSuccess = false;
                AssetInfoEntity asset = new AssetInfoEntity();
                asset.AssetType = AssetType.IPO;
                // The request entity carries only the asset type, which asks the connection for
                // IPO assets.
                assetList = await Task.Run(async () => await PrinoMex.Current.Connection.DebentureListAsset(asset));
                if (assetList == null || assetList.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(this, assetList);
                    });
                }
                else if (assetList.Asset != null && assetList.Asset.Count > 0 && assetList.Asset[0].AssetType == AssetType.IPO)
                {
                    // A response counts as a success only when it is not an error, is not empty
                    // and its first item is an IPO asset.
                    isSuccess = true;
                }
                else
                {
                    // A response that is not an error but is empty, or whose first item is not
                    // IPO, gets a generic alert.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                    });
                }
                // This test comes down to assetList having a non-empty Asset list. A list whose
                // first item is not IPO is still shown after the alert, and an empty list leaves
                // AssetGroup as it was.
                if (isSuccess || (!isSuccess && assetList != null && assetList.Asset != null && assetList.Asset.Count > 0))
                {
                    var filteredAssetList = SearchAsset();
                    // BindData runs on a background task, so the changes to the bound collection
                    // are sent to the main thread.
                    await DebentureHelper.AwaitableBeginInvokeOnMainThread(() =>
                    {
                        this.AssetGroup.Clear();
                        foreach (var item in filteredAssetList.Asset)
                        {
                            this.AssetGroup.Add(item);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
            finally
            {
                // Runs whether or not an exception was thrown, so the waiting sign is always
                // removed.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        AssetInfoList SearchAsset()
        {
            try
            {
                // Filtering needs at least two characters after trimming. For example, " a " trims
                // to "a" and the full list comes back, while "ab" keeps the assets whose SetCode
                // contains "ab" in any case.
                string txtSearch = SearchText.GetValueOrDefault("").Trim();
                if (!string.IsNullOrEmpty(txtSearch) && txtSearch.Length >= 2)
                {
                    AssetInfoList filterAssetList = new AssetInfoList
                    {
                        Asset = assetList.Asset.Where(x => x.SetCode.ToLower().IndexOf(txtSearch.ToLower(), StringComparison.OrdinalIgnoreCase) != -1).ToList()
                    };
                    return filterAssetList;
                }
            }
            catch (Exception)
            {
            }
            // Returns the unfiltered cached list when the search is too short or when filtering
            // throws, for example on a null SetCode.
            return assetList;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Skips filtering until a fetch has produced a non-empty list. As a UI event
                // handler it can change AssetGroup directly.
                if (assetList != null && assetList.Asset != null && assetList.Asset.Count > 0)
                {
                    var filteredAssetList = SearchAsset();
                    this.AssetGroup.Clear();
                    foreach (var item in filteredAssetList.Asset)
                    {
                        this.AssetGroup.Add(item);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private async void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                if (e.SelectedItem != null)
                {
                    ListView listView = sender as ListView;
                    if (listView != null)
                    {
                        ((ListView)sender).SelectedItem = null;
                        var assetInfo = (AssetInfoEntity)e.SelectedItem;
                        AssetInfoEntity assetInfoDetail = await PrinoMex.Current.Connection.DebentureGetAssetInfo(assetInfo);
                        if (assetInfoDetail == null || assetInfoDetail.IsError())
                        {
                            ErrorUtils.ShowErrorDialog(this, assetInfoDetail);
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The detail page gets the fetched detail entity, not the list
                                // row.
                                await Navigation.PushAsync(new IPOAssetDetailPage(assetInfoDetail));
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            // The on-screen back button and the hardware back button follow the same path.
            OnBackButtonPressed();
        }

        protected override bool OnBackButtonPressed()
        {
            DebentureHelper.SafeMutipleClickAction(() =>
            {
                NavigationUtils.PopToPage<DebentureMenuPage>(Navigation);
            });
            // Returning true marks the back press as handled, so the default pop does not also run
            // on top of PopToPage.
            return true;
        }
        
        private void OnUnFocused(object sender, FocusEventArgs e)
        {
            Colorline = WhiteLineColor;
        }

        /// <summary>
        /// The search box underline turns yellow while the box is focused and goes back to the
        /// white-line colour on unfocus.
        /// </summary>
        private void OnFocused(object sender, FocusEventArgs e)
        {
            Colorline = YellowColor;
        }

        private void OnCancel_Click(object sender, EventArgs e)
        {
            SearchText = "";
        }
    }
}
