/*
 * Shows a past redemption's QR code, barcode and coupon code, and lets the user copy the coupon.
 * The constructor builds the view model from the confirmation detail, and each appearance builds
 * the image sources from the view model's byte arrays and fills the coupon label.
 */
using System;
using BrasaRex.DTO.Prime;
using BrasaRex.ViewModels.Prime.RedemptionFlow;
using BrasaRex.Views.Prime.PointRedemption;
using BrasaRex.Views.Prime.RedemptionFlow;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.RedemptionFlow
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedeemHistoryPage : ContentPage
    {

        private readonly RedeemHistoryPageViewModel _vm;
        public RedeemHistoryPage(PrimeMenuItem menuItem, ConfirmDetail historyRedeem)
        {
            _vm = new RedeemHistoryPageViewModel(historyRedeem);

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetLayoutInitial();
        }

        private void SetLayoutInitial()
        {
            // FromStream takes a factory, so the byte array is read only when the image asks for a
            // stream, and each load gets a fresh MemoryStream.
            QRCodeImg.Source = ImageSource.FromStream(() =>
             {
                 return new System.IO.MemoryStream(_vm.QRCodeByte);
             });

            BarcodeImg.Source = ImageSource.FromStream(() =>
             {
                 return new System.IO.MemoryStream(_vm.BarCodeByte);
             });

            CouponLbl.Text = _vm.ConfirmDetail.CouponCode;
        }

        /// <summary>
        /// Copies the label's text, which SetLayoutInitial fills with the coupon code, using the
        /// clipboard on the main thread.
        /// </summary>
        public void CopyButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Clipboard.SetTextAsync(CouponLbl.Text);
                    await Clipboard.GetTextAsync();
                });
            }
            catch (Exception)
            {
            }
        }

    }
}
