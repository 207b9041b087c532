/*
 * Declares the bindable PaymentFlow property of TAPaymentDetail: a MutualFundCreditFlow that
 * defaults to PaymentDetail and calls PaymentFlowChanged whenever its value changes.
 */
using BrasaRex.Services;
using BrasaRex.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TA
{
    public partial class TAPaymentDetail : ContentPage
    {
        /// <summary>
        /// With two-way binding as the default, a change made on the page is also written back to
        /// the bound source.
        /// </summary>
        public static readonly BindableProperty PaymentFlowProperty = BindableProperty.Create (
            propertyName: nameof(PaymentFlow),
            returnType: typeof(MutualFundCreditFlow),
            declaringType: typeof(TAPaymentDetail),
            defaultValue: MutualFundCreditFlow.PaymentDetail,
            defaultBindingMode: BindingMode.TwoWay,
            validateValue: null,
            propertyChanged: PaymentFlowChanged,
            propertyChanging: null,
            coerceValue: null,
            defaultValueCreator: null);
    }
}
