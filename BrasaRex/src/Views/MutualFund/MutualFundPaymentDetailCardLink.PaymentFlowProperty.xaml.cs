/*
 * Registers a bindable page property for the payment flow, which defaults to the payment-detail
 * flow and runs a handler when its value changes.
 */
using BrasaRex.Views.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund {
    public partial class MutualFundPaymentDetailCardLink : ContentPage {
        /// <summary>
        /// Binds one-way by default with no validation callback, so any flow value is accepted;
        /// PaymentFlowChanged runs as the property-changed callback.
        /// </summary>
        public static readonly BindableProperty PaymentFlowProperty = BindableProperty.Create(
            nameof(PaymentFlow),
            typeof(MutualFundCreditFlow),
            typeof(MutualFundPaymentDetailCardLink),
            MutualFundCreditFlow.PaymentDetail,
            BindingMode.OneWay,
            null,
            PaymentFlowChanged);
    }
}
