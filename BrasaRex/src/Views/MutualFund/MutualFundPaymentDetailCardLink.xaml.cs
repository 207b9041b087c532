/*
 * Runs a payment page that swaps between a payment detail panel and a review order panel by
 * animating their horizontal offsets, driven by the PaymentFlow value. The constructor keeps the
 * review panel parked off-screen to the right on each layout. It then starts an asynchronous
 * customer info request and fills some labels with "N/A". The month entry is constrained to valid
 * two-digit months.
 */
using BrasaRex.SAL;
using BrasaRex.ViewModels;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundPaymentDetailCardLink : ContentPage
    {
        public MutualFundCreditFlow PaymentFlow
        {
            get { return (MutualFundCreditFlow)GetValue(PaymentFlowProperty); }
            set { SetValue(PaymentFlowProperty, value); }
        }

        static void PaymentFlowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Flow values other than these two leave both panels where they are.
            switch ((MutualFundCreditFlow)newValue)
            {
                case MutualFundCreditFlow.PaymentDetail:
                    PaymentDetailFlow(bindable);
                    break;
                case MutualFundCreditFlow.ReviewOrder:
                    ReviewOrderFlow(bindable);
                    break;
            }
        }

        static void PaymentDetailFlow(BindableObject bindable)
        {
            var ctrl = bindable as MutualFundPaymentDetailCardLink;
            ctrl.paymentDetail.TranslateTo(0, 0, 250);
            // Moving the review panel right by the page width puts it just off-screen. Both moves
            // take 250 ms.
            ctrl.reviewOrder.TranslateTo(ctrl.Width, 0, 250);
        }
        static void ReviewOrderFlow(BindableObject bindable)
        {
            var ctrl = bindable as MutualFundPaymentDetailCardLink;
            // The detail panel shifts only 55 units left, so part of it stays visible behind the
            // review panel.
            ctrl.paymentDetail.TranslateTo(-(55), 0, 250);
            ctrl.reviewOrder.TranslateTo(0, 0, 250);
        }

        bool isloading;
        public MutualFundPaymentDetailCardLink()
        {
            InitializeComponent();

            monthTF.EntryKeyborad = Keyboard.Numeric;
            yearTF.EntryKeyborad = Keyboard.Numeric;

            NavigationPage.SetHasNavigationBar(this, false);
            LayoutChanged += (sender, e) =>
            {
                reviewOrder.TranslationX = Width;
            };

            DataBinding();
        }

        /// <summary>
        /// The method is async void, so the constructor does not wait for it. The labels get "N/A"
        /// only after the request completes, whatever it returned.
        /// </summary>
        public async void DataBinding()
        {
            await PrinoMex.Current.Connection.GetCustomerInfo();

            lastName.Text = "N/A";
            email.Text = "N/A";
            txt_emailPaymentDetail.Text = "N/A";
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The isloading flag makes OnAppearingVM run at most once per page instance, even when
            // the page reappears.
            if (!isloading)
            {
                isloading = true;

                if (BindingContext is MutualFundPaymentDetailViewModel)
                {
                    ((MutualFundPaymentDetailViewModel)BindingContext).OnAppearingVM();
                }
            }
        }

        void Month_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                // NumberStyles.None rejects signs, spaces and separators, so any non-digit input
                // reverts to the previous text.
                if (!int.TryParse(e.NewTextValue, NumberStyles.None, CultureInfo.InvariantCulture, out var month))
                {
                    monthTF.Text = e.OldTextValue;
                    return;
                }

                switch (e.NewTextValue.Length)
                {
                    case 1:
                        // For example, "5" becomes "05". "0" and "1" stay as typed because they
                        // may begin 01–12.
                        monthTF.Text = month > 1 ? $"0{month}" : e.NewTextValue;
                        break;
                    case 2:
                        // Values such as "13" or "00" are refused by restoring the old text.
                        monthTF.Text = month > 12 || month == 0 ? e.OldTextValue : e.NewTextValue;
                        break;
                }

            }

        }
    }
}
