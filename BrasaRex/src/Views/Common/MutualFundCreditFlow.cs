/*
 * Two steps: PaymentDetail at 0 as the default, and ReviewOrder at 1.
 */
namespace BrasaRex.Views.Common
{
    public enum MutualFundCreditFlow
    {
        PaymentDetail,
        ReviewOrder
    }
}
