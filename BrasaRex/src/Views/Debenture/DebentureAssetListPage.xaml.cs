/*
 * Loads the debenture asset list from the shared connection, shows it in a bindable collection,
 * filters it by set code as the user types, and opens a detail page for a tapped asset. The full
 * server result is kept in assetList, while AssetGroup holds only the subset on screen, so
 * filtering always starts again from the last full load. Loading runs on a background task, and
 * every change to the bound collection or to dialogs is sent to the main thread. The page is its
 * own binding context, so its properties raise change notifications for the XAML.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureAssetListPage : ContentPage
    {
        private static readonly string PageTag = "DebentureAssetListPage";
        public const string WhiteLineColor = "#E0E0E0";
        public const string YellowColor = "#F9CD00";
        private string colorline;
        private string searchText;

        public string SearchText
        {
            get { return searchText; }
            set { searchText = value; OnPropertyChanged("SearchText"); }
        }

        public string Colorline
        {
            get { return colorline; }
            set { colorline = value; OnPropertyChanged("Colorline"); }
        }

        /// <summary>
        /// Displayed subset of assetList; it is cleared and refilled rather than replaced, so the
        /// bound list keeps the same collection instance.
        /// </summary>
        public ObservableCollection<AssetInfoEntity> AssetGroup { get; set; } = new ObservableCollection<AssetInfoEntity>();

        /// <summary>
        /// Last full result from DebentureListAsset; null until the first load finishes.
        /// </summary>
        private AssetInfoList assetList;

        private Thickness searchBoxLineMargin;

        public Thickness SearchBoxMargin
        {
            get { return searchBoxLineMargin; }
            set { searchBoxLineMargin = value; OnPropertyChanged("SearchBoxMargin"); }
        }

        public DebentureAssetListPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The search underline starts in the unfocused colour.
            Colorline = WhiteLineColor;
            SetSearchBoxMargin();
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs the load off the UI thread, so OnAppearing returns before the data arrives, and
            // a load starts each time the page reappears.
            Task.Run(async () =>
            {
                await BindData();
            });
        }

        private void SetSearchBoxMargin()
        {
            // The bottom margin under the search box is 10 on iOS and -4 on other platforms.
            if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
            {
                SearchBoxMargin = new Thickness(0, 0, 0, 10);
            }
            else
            {
                SearchBoxMargin = new Thickness(0, 0, 0, -4);
            }
        }

        /// <summary>
        /// Requests all assets of type Debenture and treats the result as valid only if its first
        /// item is a debenture. An error result or null shows an error dialog, and any other
        /// outcome shows the generic unexpected-error alert. The waiting sign is removed on both
        /// the normal and the exception path.
        /// </summary>
        private async Task BindData()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                var isSuccess = false;

                AssetInfoEntity asset = new AssetInfoEntity();
                asset.AssetType = AssetType.Debenture;
                assetList = await Task.Run(() => PrinoMex.Current.Connection.DebentureListAsset(asset));

                if (assetList == null || ((BaseEntity)assetList).IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(this, assetList);
                    });
                }
                else if (assetList.Asset != null && assetList.Asset.Count > 0 && assetList.Asset[0].AssetType == AssetType.Debenture)
                {
                    isSuccess = true;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert("", StringResources.error_message_unexpected, StringResources.error_button_ok);
                    });
                }


                // Any non-empty list is shown, with the current search text applied, so a reload
                // keeps the user's filter.
                if (isSuccess || (!isSuccess && assetList != null && assetList.Asset != null && assetList.Asset.Count > 0))
                {
                    AssetInfoList filteredAssetList = SearchAsset();
                    // Awaited so the collection is filled before the waiting sign is removed.
                    await DebentureHelper.AwaitableBeginInvokeOnMainThread(() =>
                    {
                        AssetGroup.Clear();
                        foreach (AssetInfoEntity h in filteredAssetList.Asset)
                        {
                            AssetGroup.Add(h);
                        }
                    });
                }

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Filters only when the trimmed text has at least 2 characters, keeping assets whose
        /// SetCode contains it in any letter case. For example, "ab" matches "XABY". Shorter text,
        /// or an exception such as a null SetCode, returns the full assetList.
        /// </summary>
        private AssetInfoList SearchAsset()
        {
            try
            {
                var txtSearch = SearchText.GetValueOrDefault("").Trim();
                if (!String.IsNullOrEmpty(txtSearch) && txtSearch.Length >= 2)
                {
                    return new AssetInfoList
                    {
                        Asset = assetList.Asset.Where(x => x.SetCode.ToLower().IndexOf(txtSearch.ToLower(), StringComparison.OrdinalIgnoreCase) != -1).ToList()
                    };
                }
            }
            catch (Exception ex)
            {
            }
            return this.assetList;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Does nothing until a load has produced a non-empty list. As an event handler it
                // already runs on the UI thread, so the collection is updated directly.
                if (assetList != null && assetList.Asset != null && assetList.Asset.Count > 0)
                {
                    AssetInfoList filteredAssetList = SearchAsset();
                    AssetGroup.Clear();
                    foreach (AssetInfoEntity h in filteredAssetList.Asset)
                    {
                        AssetGroup.Add(h);
                    }
                }
            }
            catch (Exception ex)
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
                    ListView list = sender as ListView;
                    if (list != null)
                    {
                        // Clearing the selection lets the same row be tapped again. It raises this
                        // event once more with a null item, which the check above ignores.
                        list.SelectedItem = null;
                        var selAsset = (AssetInfoEntity)e.SelectedItem;
                        // Fetches the full details for the tapped asset and opens the detail page
                        // only on a non-error result.
                        var repoAsset = await PrinoMex.Current.Connection.DebentureGetAssetInfo(selAsset);
                        if (repoAsset == null || ((BaseEntity)repoAsset).IsError())
                        {
                            ErrorUtils.ShowErrorDialog(this, repoAsset);
                        }
                        else
                        {
                            await Navigation.PushAsync(new DebentureAssetDetailPage(repoAsset));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {

            OnBackButtonPressed();
        }

        /// <summary>
        /// Returning true consumes the hardware back press. Navigation instead pops to
        /// DebentureMenuPage, wrapped so repeated taps are guarded.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            DebentureHelper.SafeMutipleClickAction(() =>
            {
                NavigationUtils.PopToPage<DebentureMenuPage>(Navigation);
            });
            return true;
        }

        /// <summary>
        /// Focus changes swap the underline between white and yellow through the bound Colorline.
        /// </summary>
        private void OnUnFocused(object sender, FocusEventArgs e)
        {
            Colorline = WhiteLineColor;
        }

        private void OnFocused(object sender, FocusEventArgs e)
        {
            Colorline = YellowColor;
        }

        private void OnCancel_Click(object sender, EventArgs e)
        {
            // Clearing the property notifies bound controls; a cleared entry then refilters to the
            // full list.
            SearchText = "";
        }

    }
}
