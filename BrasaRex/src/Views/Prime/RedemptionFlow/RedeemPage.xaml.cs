/*
 * Shows a redemption result: the view model built from the confirmation detail supplies QR code
 * and barcode bytes, which are rendered as images along with the coupon code each time the page
 * appears. Tapping Done reloads the privilege list and history for the stored menu item and
 * navigates on through NavigationUtils, to an error final screen if either load reports an error,
 * otherwise to the privilege list. The copy button puts the coupon code on the clipboard.
 */
using System;
using BrasaRex.ViewModels;
using Xamarin.Forms;
using BrasaRex.ViewModels.Prime.RedemptionFlow;
using BrasaRex.ViewModels.Prime.MainPage;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.DTO.Prime;

namespace BrasaRex.Views.Prime.RedemptionFlow
{

    public partial class RedeemPage : ContentPage
    {
        private readonly RedeemPageViewModel _vm;
        /// <summary>
        /// Used only by the Done handler to fetch privileges and history.
        /// </summary>
        private readonly MainPageViewModel _mainPageViewModel = new MainPageViewModel();
        private readonly PrimeMenuItem _menuItem;
        /// <summary>
        /// Set while the Done reload runs so repeated taps are ignored; cleared on completion or on
        /// an exception.
        /// </summary>
        private bool _isCilck;

        public RedeemPage(PrimeMenuItem menuItem, DTO.Prime.ConfirmDetail confirmDetail)
        {
            _vm = new RedeemPageViewModel(confirmDetail);
            _menuItem = menuItem;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the images and coupon text are reassigned whenever the
            // page returns to view.
            SetLayoutInitial();
        }

        /// <summary>
        /// Each stream factory creates a fresh MemoryStream over the byte array, so the image can
        /// be loaded again without reading an exhausted stream.
        /// </summary>
        private void SetLayoutInitial()
        {
            // generate qr-code img
            this.QRCodeImg.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(_vm.QRCodeByte));

            // generate barcode img
            this.BarcodeImg.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(_vm.BarCodeByte));

            // set coupon code
            this.CouponLbl.Text = _vm.ConfirmDetail.CouponCode;
        }

        public async void DoneButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (_isCilck == false)
                {
                    _isCilck = true;
                    FullWaitingSign.ShowWaitingSign(this);
                    ListPivilege resultPrivilege = await _mainPageViewModel.GetPrivilege(_menuItem.MenuId);
                    ListPivilegeHistory historyResult = await _mainPageViewModel.GetHistory(_menuItem.MenuType);
                    // An error message from either call sends the user to the error screen, which
                    // still receives a privilege list page built from the same results.
                    if (!string.IsNullOrEmpty(resultPrivilege.ErrorMessage) || !string.IsNullOrEmpty(historyResult.ErrorMessage))
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.RED, BrasaRex.Resources.PrimeResources.handle_error_title_prime, BrasaRex.Resources.PrimeResources.handle_error_message_prime, null, BrasaRex.Resources.PrimeResources.done, new PrimePrivilegeListPage(_menuItem, resultPrivilege, historyResult)), 2);
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimePrivilegeListPage(_menuItem, resultPrivilege, historyResult), 2);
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

        public void CopyButton_Clicked(Object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Xamarin.Essentials.Clipboard.SetTextAsync(this.CouponLbl.Text);
                //获取剪切板上保存的文字
                await Xamarin.Essentials.Clipboard.GetTextAsync();
            });

        }


    }
}
