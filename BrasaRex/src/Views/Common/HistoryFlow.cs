/*
 * History flow kinds numbered from Transfer at 0 to PAInsurance at 17, so an unset value reads as
 * Transfer.
 */
namespace BrasaRex.Views.Common
{
    public enum HistoryFlow
    {
        Transfer,
        Billpay,
        Loan,
        Promotpay,
        MobileATM,
        TopupEWallet,
        ScanToPay,
        eDonation,
        BuyFund,
        SellFund,
        SwitchFund,
        Marketplace,
        TravelInsurance,
        Covid,
        TransferSwift,
        AIS,
        BillAlert,
        PAInsurance
    }
}
