/*
 * Shows a two-tab page with a privilege list and a redemption history list, and turns taps on
 * either list into detail navigation. Each tap handler asks the view model for the tapped item's
 * details. On success it pushes the matching detail page without the tab bar. On an error message
 * or an empty Thai name it pushes an error final screen instead. The `_isCilck` flag is shared by
 * all three handlers, so only one of them runs while another is awaiting. `SetLayoutInitial` wires
 * the tab control every time the page appears.
 */
using BrasaRex.Services;
using BrasaRex.Services.Prime;
using BrasaRex.Utils;
using BrasaRex.ViewModels.Prime;
using BrasaRex.ViewModels.Prime.RedemptionFlow;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Prime.Component;
using BrasaRex.Resources;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Prime;
using BrasaRex.DTO.Prime;
using BrasaRex.Views.Prime.InformativeFlow;
using BrasaRex.Views.Prime.Component.NewsComponent;

namespace BrasaRex.Views.Prime.RedemptionFlow
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrimePrivilegeListPage : ContentPage
    {
        /// <summary>
        /// Built from the constructor arguments and used as the binding context; every detail fetch
        /// in the tap handlers goes through it.
        /// </summary>
        private readonly PrivilegeViewModel _vm;

        /// <summary>
        /// Kept only to pass on to the redemption, reserve and history detail pages.
        /// </summary>
        private readonly PrimeMenuItem _menuItem;
        /// <summary>
        /// Set while a handler is busy, so taps that arrive during an await are ignored; cleared on
        /// normal completion and in the catch blocks.
        /// </summary>
        bool _isCilck;

        public PrimePrivilegeListPage(PrimeMenuItem menuItem,ListPivilege listPivilege,ListPivilegeHistory listPivilegeHistory)
        {
            // The binding context is assigned before InitializeComponent, so the XAML elements
            // pick up the view model as they are created.
            _vm = new PrivilegeViewModel(menuItem, listPivilege, listPivilegeHistory);
            _menuItem = menuItem;
            // The system navigation bar is hidden; BackButton_Clicked takes the user back to the
            // main page instead.
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = _vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The tabs are reassigned on every appearance, including when returning from a detail
            // page.
            SetLayoutInitial();
        }

        async private void MenuOnTappedCommand(object sender, ItemTappedEventArgs e)
        {
           try{
                // The waiting sign is shown before the flag check, so an ignored tap still shows
                // it briefly; the finally block removes it again.
                FullWaitingSign.ShowWaitingSign(this);
                if (_isCilck == false)
                {
                    _isCilck = true;

                    // An item of any other type skips the dispatch and only resets the flag.
                    if (e.Item is PrivilegeItem data)
                    {
                        // Only the REDEEM, REDEEM_RESERVE and INFORMATIVE_TEXT content types lead
                        // anywhere; any other type does nothing.
                        if (data.ContentType == ContentType.REDEEM)
                        {
                            PrivilegeDetail result = await _vm.GetPrivilegeDetail(data.PrivilegeId);
                            // A non-empty ErrorMessage or an empty PrivilegeNameTH both count as
                            // failure, so a result without a Thai name never reaches the detail
                            // page.
                            if (!string.IsNullOrEmpty(result.ErrorMessage) || string.IsNullOrEmpty(result.PrivilegeDetailData.PrivilegeNameTH))
                            {
                                // The error screen is pushed through PushAndRemoveNavigationStack
                                // and receives this page as its last argument.
                                await NavigationUtils.PushAndRemoveNavigationStack(
                                this,
                                new PrimeFinalScreen(Mode.RED,
                                    PrimeResources.handle_error_title_prime,
                                    PrimeResources.handle_error_message_prime,
                                    null,
                                    PrimeResources.done, this),
                                1);
                            }
                            else
                            {
                                // The detail page receives the menu item together with the whole
                                // fetched detail.
                                await NavigationUtils.PushPageWithoutTabBar(this, new RedemptionDetailpage(_menuItem, result));
                            }
                        }
                        else if (data.ContentType == ContentType.REDEEM_RESERVE)
                        {
                            PrivilegeDetail result = await _vm.GetPrivilegeReserveDetail(data.PrivilegeId);
                            if (!string.IsNullOrEmpty(result.ErrorMessage) || string.IsNullOrEmpty(result.PrivilegeDetailData.PrivilegeNameTH))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(
                                this,
                                new PrimeFinalScreen(Mode.RED,
                                    PrimeResources.handle_error_title_prime,
                                    PrimeResources.handle_error_message_prime,
                                    null,
                                    PrimeResources.done, this),
                                1);
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new RedemptionReserveDetailpage(_menuItem, result));
                            }                        
                        }
                        else if (data.ContentType == ContentType.INFORMATIVE_TEXT)
                        {
                            // Informative items use their own fetch and result type; the text page
                            // receives only the result, without the menu item.
                            InformativeDetail result = await _vm.GetInformativeData (data.PrivilegeId);
                            if(!string.IsNullOrEmpty(result.ErrorMessage) || string.IsNullOrEmpty(result.InformativeData.PrivilegeNameTH))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(
                                this,
                                new PrimeFinalScreen(Mode.RED,
                                    PrimeResources.handle_error_title_prime,
                                    PrimeResources.handle_error_message_prime,
                                    null,
                                    PrimeResources.done, this),
                                1);
                            }else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new NewsDetailTextPage(result));
                            }
                        }
                    }
                    // This line is reached only without an exception; on an exception the catch
                    // block resets the flag instead.
                    _isCilck = false;
                }
           }catch(Exception){
               _isCilck = false;
           }
            finally
            {
                // Runs on every path, so the waiting sign never stays on screen after a handler
                // finishes.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        async private void HistoryOnTappedCommand(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Here the flag is checked before the sign is shown, so an ignored tap does not
                // show it, though the finally block still calls remove.
                if(_isCilck == false)
                {
                    _isCilck = true;
                    FullWaitingSign.ShowWaitingSign(this);
                    if (e.Item is RedemptionHistoryItem data)
                    {
                        // VIEW_CODE entries load the confirmed redemption by history Id; REDEEM
                        // entries load reserve details by PrivilegeId; other statuses do nothing.
                        if (data.CodeStatus == HistoryStatus.VIEW_CODE)
                        {
                            ConfirmRedemptionResponse result = await _vm.GetHistoryRedemptionbyid(data.Id);
                            if (!string.IsNullOrEmpty(result.ErrorMessage) || string.IsNullOrEmpty(result.ConfirmDetail.PrivilegeNameTH))
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(
                                this,
                                new PrimeFinalScreen(Mode.RED,
                                    PrimeResources.handle_error_title_prime,
                                    PrimeResources.handle_error_message_prime,
                                    null,
                                    PrimeResources.done, this),
                                1);
                            }
                            else
                            {
                                // Only the ConfirmDetail part of the response is passed on, not
                                // the full response.
                                await NavigationUtils.PushPageWithoutTabBar(this, new RedeemHistoryPage(_menuItem, result.ConfirmDetail));
                            }
                            
                            
                        }
                        else if (data.CodeStatus == HistoryStatus.REDEEM)
                        {
                            // For REDEEM status only the REDEEM_RESERVE content type is handled;
                            // other content types fall through without navigating.
                            if (data.ContentType == ContentType.REDEEM_RESERVE) 
                            {
                                PrivilegeDetail result = await _vm.GetPrivilegeReserveDetail(data.PrivilegeId);
                                if (!string.IsNullOrEmpty(result.ErrorMessage) || string.IsNullOrEmpty(result.PrivilegeDetailData.PrivilegeNameTH))
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(
                                    this,
                                    new PrimeFinalScreen(Mode.RED,
                                        PrimeResources.handle_error_title_prime,
                                        PrimeResources.handle_error_message_prime,
                                        null,
                                        PrimeResources.done, this),
                                    1);
                                }
                                else
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new RedemptionReserveDetailpage(_menuItem, result));
                                }
                            }
                        }
                    }
                    _isCilck = false;
                }
            }
            catch (Exception)
            {
                _isCilck = false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    
        /// <summary>
        /// Obeys the same flag, so the back button is ignored while a tap handler is awaiting; the
        /// flag is set and cleared around one synchronous call.
        /// </summary>
        public void BackButton_Clicked(object sender, EventArgs e)
        {
            if (_isCilck == false)
            {
                _isCilck = true;
                NavigationUtils.GoToMainPage();
                _isCilck = false;
            }
        }
        /// <summary>
        /// Tab 1 holds the privilege list and tab 2 the history list, each labelled with its
        /// localized resource string.
        /// </summary>
        void SetLayoutInitial()
        {
            this.PageTab.Tab2Layout = this.PrivilegeHistory;
            this.PageTab.Tab2Label = PrimeResources.privilege_history_tab;
            this.PageTab.Tab1Layout = this.PrivilegeStack;
            this.PageTab.Tab1Label = PrimeResources.privilege_tab;
          
        }
    }
}
