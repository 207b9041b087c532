/*
 * A subset of TransactionType whose names keep the same numbers: 1 to 11, 17, 20 and 21. None has
 * no counterpart here.
 */
namespace BrasaRex.DTO
{
	public enum TransactionTypeDisplay
	{
		TransferOwner = 1,
		TransferFenlarex3rd,
		TransferORFT3rd,
		BillPayment,
		TransferCardless,
		MobileTopup,
		RedeemCash,
		RedeemGift,
		BuyFund,
		SellFund,
		SwitchFund,
		CancelCardless = 17,
		ZENVAROGetCashRevolving = 20,
		ZENVAROGetCashInstallment,
    }
}
