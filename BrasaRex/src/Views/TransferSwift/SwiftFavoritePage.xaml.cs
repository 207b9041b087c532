/*
 * Shows the user's saved SWIFT transfer favorites and lets them edit, delete or reuse one. One
 * view model is created with the page and bound as BindingContext, and each handler reads the
 * favorite entity bound to the tapped menu item or list row. Editing or picking a favorite pushes
 * another page and then empties the list. OnAppearing reloads the list on every appearance after
 * the first, so it is rebuilt when the user comes back. Deleting asks for confirmation, calls the
 * view model, and removes the row locally only after a non-error result.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.TransferSwift;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransferSwift
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwiftFavoritePage : ContentPage
    {
        readonly SwiftFavoritePageViewModel vm;
        /// <summary>
        /// Cleared on the first OnAppearing, so the first appearance skips LoadData and only later
        /// appearances reload.
        /// </summary>
        bool isInitial = true;
        public SwiftFavoritePage()
        {
            vm = new SwiftFavoritePageViewModel();
            BindingContext = vm;
            // BindingContext is assigned before InitializeComponent, so the XAML bindings resolve
            // against vm from the start.
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        async void Edit_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (sender != null && sender is MenuItem)
                {
                    if ((((MenuItem)sender).CommandParameter as FavoriteTransferSwiftEntity) is FavoriteTransferSwiftEntity fav)
                    {
                        // This local vm hides the page field only inside this block, so the
                        // statements after the block still use the page's list view model.
                        SwiftFavoriteEditPageViewModel vm = new SwiftFavoriteEditPageViewModel(fav);
                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new SwiftFavoriteEditPage(vm));
                    }
                    // The list is emptied once the edit page is pushed, and OnAppearing refills it
                    // when this page shows again.
                    vm.Content_FavoriteList.Clear();
                     vm.IsFavoriteHaveData = false;
                }
            }
            catch (Exception) { }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        protected async override void OnAppearing()
        {
            if (!isInitial)
            {
                // Both flags are reset before LoadData, so neither the list state nor the empty
                // state is shown from old data.
                vm.IsFavoriteHaveData = false;
                vm.IsFavoriteNoData = false;
               vm.LoadData();
            }
            else
            {
                isInitial = false;
            }
        }

        protected async void Delete_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                if (sender != null && sender is MenuItem)
                {
                    // Starts as true, so the delete goes ahead if no dialog result replaces it.
                    bool confirm = true;
                    if ((((MenuItem)sender).CommandParameter as FavoriteTransferSwiftEntity) is FavoriteTransferSwiftEntity favInfo)
                    {
                        // The row is looked up by AccID before the server call so that exact
                        // instance can be removed afterwards. First throws when no row matches,
                        // and the catch then ends the handler.
                        var data_fav = vm.Content_FavoriteList.First(c => c.AccID == favInfo.AccID);
                        string temp;
                        if (favInfo != null)
                        {
                            // The message names the favorite by its nickname when one is set, and
                            // by the beneficiary name otherwise.
                            temp = string.Format(TransferSwiftResources.swift_fav_delete_detail, favInfo.AccNickName.IsNullOrEmpty() ? favInfo.ToName : favInfo.AccNickName);

                            confirm = await CustomActionAlert.DisplayAlert(TransferSwiftResources.swift_fav_delete_title, temp, TransferSwiftResources.swift_confirm, TransferSwiftResources.swift_cancel, true, DestructionPosition.Left, true, true);
                        }

                        if (confirm)
                        {

                            ResultEntity result = await vm.DeleteFavorite(favInfo.AccID.ToString());
                            if (result.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                            else
                            {
                                // Only the local row is removed here. When the last row goes, the
                                // flags switch to the empty state without a reload.
                                vm.Content_FavoriteList.Remove(data_fav);
                                if (vm.Content_FavoriteList.Count == 0)
                                {
                                    vm.IsFavoriteHaveData = false;
                                    vm.IsFavoriteNoData = true;
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception) { }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Navigation.RemovePage(this);
            }
            catch (Exception) { }
        }
        public async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem is FavoriteTransferSwiftEntity item)
                {
                    // When this check returns false, the selection is reset so the same row can
                    // raise ItemSelected again, and no transfer starts.
                    if (!PrinoMex.Current.isCircuitBreaker("51", this, true, "MENU"))
                    {
                        var lv = sender as ListView;
                        lv.SelectedItem = null;
                        return;
                    }
                    // Copies the favorite into a new transfer draft. A missing TransferObjective
                    // becomes purpose 0.
                    TransferSwiftInfoEntity info = new TransferSwiftInfoEntity
                    {
                        CCY = item.Currency,
                        SenderPurposeID = item.TransferObjective ?? 0,
                        SenderPurposeOther = item.TransferObjectiveOther,
                        BeneficiaryName = item.ToName,
                        BeneficiaryAccNo = item.ToAcc,
                        BankCountryCode = item.CountryCode,
                        ToBankCountry = item.Country,
                        ToBankName = item.ToBank,
                        ToBankAddress = item.BankAddress,
                        ToBankCode = item.InterBankCode,
                        IBAN = item.IbanCode,
                        Prefix = item.Prefix,
                        PurposeOrderID = item.PurposeOrderID
                    };

                    FullWaitingSign.ShowWaitingSign(this);

                    // The lookup lists are fetched first because the amount page takes them as
                    // constructor arguments. On failure the error in vm.Error is shown and this
                    // page is popped.
                    var result = await vm.GetMasterData();

                    if (!result)
                    {
                        //Show error dialog 
                        await ErrorUtils.ShowErrorDialog(this, vm.Error);
                        await this.PopPage();
                    }
                    else
                    {
                        await this.PushPageWithoutTabBar(new TransferSwiftSpecifyAmountPage(vm.Countries, vm.Currencies, vm.VostroBanks, vm.BankChargeTypes, info));
                        // Emptied as after editing, and reloaded by OnAppearing on return.
                        vm.Content_FavoriteList.Clear();
                        vm.IsFavoriteHaveData = false;
                    }
                }


            }
            catch (Exception) { }
            finally
            {
                // The finally block runs on every path, including the early return, which happens
                // before the sign is shown.
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }
    }
}
