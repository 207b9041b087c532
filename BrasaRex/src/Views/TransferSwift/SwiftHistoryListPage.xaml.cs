/*
 * Displays the view model's history entries in a list and reacts to what the user does with it.
 * When the page appears it loads the first data only if the list is still empty. Tapping an entry
 * loads that entry's detail and opens a detail page. Each item that scrolls into view is passed to
 * the view model's CheckForLoadingData. Whenever a view model call returns false, its Error is
 * shown in a dialog.
 */
using BrasaRex.DTO.TransferSwift;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.TransferSwift;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransferSwift
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwiftHistoryListPage : DisableDarkModePage
    {
        SwiftHistoryListPageViewModel vm;
        SyrorelConnection connection = PrinoMex.Current.Connection;

        public SwiftHistoryListPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            // The view model becomes the BindingContext before InitializeComponent, so the XAML
            // bindings attach to it from the start.
            vm = new SwiftHistoryListPageViewModel();
            BindingContext = vm;

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Loading runs on a background task so OnAppearing returns at once; any exception
            // inside it is dropped.
            _ = Task.Run(async () =>
            {
                try
                {
                    // Data loads only while the list is empty, so coming back from the detail page
                    // keeps the entries already loaded.
                    if (vm.HistoryContents == null || vm.HistoryContents.Count == 0)
                    {
                        if (!await vm.LoadData())
                        {
                            await ErrorUtils.ShowErrorDialog(this, vm.Error);
                        }
                    }
                }
                catch (Exception) { }
            });
        }

        #region === Event ===

        async public void BackButton_Clicked(Object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async private void History_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem != null)
                {
                    InterTransferHistoryEntity item = null;
                    if (e.SelectedItem is InterTransferHistoryEntity)
                        item = e.SelectedItem as InterTransferHistoryEntity;
                    if (item != null)
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        if(await vm.LoadDetail(item))
                        {
                            // Once LoadDetail returns true, vm.Info holds the detail handed to the
                            // new page.
                            await this.PushPageWithoutTabBar(new SwiftHistoryDetailPage(vm.Info));
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, vm.Error);
                        }
                    }
                    ((ListView)sender).SelectedItem = null;
                }
            }
            catch(Exception)
            {
                return;
            }
            finally
            {
                // Runs on every exit, including the early return in the catch, so the waiting sign
                // is always cleared.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        async private void History_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item != null)
            {
                if (!await vm.CheckForLoadingData(e.Item))
                {
                    await ErrorUtils.ShowErrorDialog(this, vm.Error);
                }
            }
        }
        #endregion
    }
}
