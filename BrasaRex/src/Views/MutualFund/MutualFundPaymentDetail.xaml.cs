/*
 * Hosts a page with two panels: PaymentFlowChanged slides between payment detail and review order
 * by the new PaymentFlow value. The email field is filled from customer info fetched on
 * construction. The view model's appearing logic runs on the first appearance only. Month input is
 * kept to a two-digit value from 01 to 12.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundPaymentDetail : ContentPage
    {
        /// <summary>
        /// Set on the first OnAppearing and never cleared, so later appearances skip the view model
        /// call.
        /// </summary>
        private bool isloading;

        public Common.MutualFundCreditFlow PaymentFlow
        {
            get { return (Common.MutualFundCreditFlow)GetValue(PaymentFlowProperty); }
            set { SetValue(PaymentFlowProperty, value); }
        }

        private static void PaymentFlowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Any other flow value leaves both panels where they are.
            switch ((Common.MutualFundCreditFlow)newValue)
            {
                case Common.MutualFundCreditFlow.PaymentDetail:
                    PaymentDetailFlow(bindable);
                    break;

                case Common.MutualFundCreditFlow.ReviewOrder:
                    ReviewOrderFlow(bindable);
                    break;
            }
        }

        private static void PaymentDetailFlow(BindableObject bindable)
        {
            var _this = bindable as MutualFundPaymentDetail;
            _this.paymentDetail.TranslateTo(0, 0, 250);
            // Parks the review panel one page width to the right, off screen.
            _this.reviewOrder.TranslateTo(_this.Width, 0, 250);
        }

        private static void ReviewOrderFlow(BindableObject bindable)
        {
            var _this = bindable as MutualFundPaymentDetail;
            // Payment panel moves only 55 units left while the review panel slides over it.
            _this.paymentDetail.TranslateTo(-55, 0, 250);
            _this.reviewOrder.TranslateTo(0, 0, 250);
        }

        public MutualFundPaymentDetail()
        {
            InitializeComponent();
            monthTF.EntryKeyborad = Keyboard.Numeric;
            yearTF.EntryKeyborad = Keyboard.Numeric;

            NavigationPage.SetHasNavigationBar(this, false);
            // Width is only known after layout, so the review panel is placed off screen here
            // rather than in the constructor.
            LayoutChanged += (sender, e) =>
            {
                reviewOrder.TranslationX = this.Width;
            };

            DataBinding();
        }

        public async void DataBinding()
        {
            var dataCus = await PrinoMex.Current.Connection.GetCustomerInfo();
            // A null or empty email shows as empty text.
            txt_emailPaymentDetail.Text = dataCus.Email.IsNullOrEmpty() ? "" : dataCus.Email.Trim();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!isloading)
            {
                isloading = true;
                if (this.BindingContext is MutualFundPaymentDetailViewModel viewModel)
                {
                    viewModel.OnAppearingVM();
                }
            }
        }

        private void Month_TextChanged(object sender, TextChangedEventArgs e)
        {
            var isValid = !string.IsNullOrEmpty(e.NewTextValue);
            if (isValid && int.TryParse(e.NewTextValue, out var month))
            {
                switch (e.NewTextValue.Length)
                {
                    case 1:
                        // "3" becomes "03"; "0" and "1" stay, since they may begin "09" or "12".
                        monthTF.Text = month > 1 ? $"0{month}" : e.NewTextValue;
                        break;

                    case 2:
                        // "13" or "00" reverts to the previous text.
                        monthTF.Text = month > 12 || month == 0 ? e.OldTextValue : e.NewTextValue;
                        break;
                }
            }
        }
    }
}
