/*
 * Code-behind for a page that switches between a payment-detail panel and a review-order panel by
 * sliding them sideways whenever the bindable PaymentFlow value changes. The constructor sets
 * numeric keyboards, hides the navigation bar and parks reviewOrder off-screen to the right.
 * Text-changed handlers clamp a two-digit month entry and strip disallowed characters from the
 * lastName and email entries.
 */
using Newtonsoft.Json;
using BrasaRex.Custom;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TAPaymentDetail : ContentPage
    {
        #region Binding Properties
        /// <summary>
        /// Every change of PaymentFlow runs PaymentFlowChanged, which starts the matching slide
        /// animation.
        /// </summary>
        public static readonly BindableProperty PaymentFlowProperty =
           BindableProperty.Create(nameof(PaymentFlow), typeof(MutualFundCreditFlow), typeof(TAPaymentDetail), default(MutualFundCreditFlow), propertyChanged: PaymentFlowChanged);

        public MutualFundCreditFlow PaymentFlow
        {
            get => (MutualFundCreditFlow)GetValue(PaymentFlowProperty);
            set => SetValue(PaymentFlowProperty, value);
        }

        private static void PaymentFlowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only PaymentDetail and ReviewOrder have cases; any other value changes nothing on
            // screen.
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

        private static void PaymentDetailFlow(BindableObject bindable)
        {
            if (!(bindable is TAPaymentDetail paymentDetail)) return;
            // Slides paymentDetail back to x = 0 and pushes reviewOrder one page width to the
            // right over 250 ms.
            paymentDetail.paymentDetail.TranslateTo(0, 0, 250);
            paymentDetail.reviewOrder.TranslateTo(paymentDetail.Width, 0, 250);
        }

        private static void ReviewOrderFlow(BindableObject bindable)
        {
            if (!(bindable is TAPaymentDetail paymentDetail)) return;
            // paymentDetail moves only 55 units left, so it stays partly visible while reviewOrder
            // slides in to x = 0 over it.
            paymentDetail.paymentDetail.TranslateTo(-55, 0, 250);
            paymentDetail.reviewOrder.TranslateTo(0, 0, 250);
        }
        #endregion

        #region Constructor
        public TAPaymentDetail()
        {
            InitializeComponent();
            monthTF.EntryKeyborad = Keyboard.Numeric;
            yearTF.EntryKeyborad = Keyboard.Numeric;
            NavigationPage.SetHasNavigationBar(this, false);
            // Runs on every layout change and resets reviewOrder to one page width right of the
            // screen.
            LayoutChanged += (sender, e) => reviewOrder.TranslationX = this.Width;
            lastName.TextChanged += FirstName_TextChanged;
            email.TextChanged += LastName_TextChanged;
        }
        #endregion

        #region Events
        /// <summary>
        /// A single digit above 1 gets a leading zero, e.g. "7" becomes "07"; "0" and "1" are kept
        /// to allow a second digit. A two-digit value of 00 or above 12, e.g. "13", reverts to the
        /// previous text.
        /// </summary>
        private void Month_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                int month = int.Parse(e.NewTextValue);
                switch (e.NewTextValue.Length)
                {
                    case 1:
                        monthTF.Text = (month > 1) ? string.Format("0{0}", month) : e.NewTextValue;
                        break;
                    case 2:
                        monthTF.Text = (month > 12 || month == 0) ? e.OldTextValue : e.NewTextValue;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the email text from ASCII letters, spaces and char codes 3585 through 3660
        /// except 3647, dropping everything else. The result is written back only when its length
        /// differs. Any exception is swallowed and leaves the text as it was.
        /// </summary>
        private void LastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder word = new StringBuilder();
                foreach (var item in e.NewTextValue)
                {
                    if (item >= 'a' && item <= 'z' || item == ' ' || item >= 'A' && item <= 'Z' || item >= 3585 && item <= 3660)
                    {
                        if (item != 3647)
                        {
                            word.Append(item);
                        }
                    }
                }
                var text = word.ToString();
                if (email.Text.Length != text.Length)
                {
                    email.Text = text;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Applies the same character filter to the lastName entry, despite the handler's name.
        /// </summary>
        private void FirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                StringBuilder word = new StringBuilder();
                foreach (var item in e.NewTextValue)
                {
                    if (item >= 'a' && item <= 'z' || item == ' ' || item >= 'A' && item <= 'Z' || item >= 3585 && item <= 3660)
                    {
                        if (item != 3647)
                        {
                            word.Append(item);
                        }
                    }
                }
                var text = word.ToString();
                if (lastName.Text.Length != text.Length)
                {
                    lastName.Text = text;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

    }
}
