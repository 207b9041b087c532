/*
 * Registers a bindable PaymentFlow value on the mutual fund payment page, so bindings can set
 * which credit flow it follows.
 */
using BrasaRex.Views.Common;
using Xamarin.Forms;

namespace BrasaRex.Views.MutualFund
{
	public partial class MutualFundPaymentDetail : ContentPage
	{
		/// <summary>
		/// Starts as PaymentDetail, and PaymentFlowChanged runs only when a new value differs from
		/// the current one, so a page left at the default never triggers it.
		/// </summary>
		public static readonly BindableProperty PaymentFlowProperty =
		  BindableProperty.Create(
			propertyName: "PaymentFlow",
			returnType: typeof(MutualFundCreditFlow),
			defaultValue: MutualFundCreditFlow.PaymentDetail,
			declaringType: typeof(MutualFundPaymentDetail),
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: PaymentFlowChanged);
	}
}
