namespace BrasaRex.DTO
{
	/// <summary>
	/// Values are sent as numeric codes, so keep explicit numbers stable. Implicit members count up
	/// from the previous one: RegisterAppform is 2, PromoteTemp 3, RedeemCash 27,
	/// ApplyLoanConditions 33, ConsentCrossSell 44.
	/// </summary>
	public enum SubTypeTermandConditions
	{
		Register = 1,
		RegisterAppform,
		PromoteTemp,
		AutoDebit = 5,
		NCB = 7,
		SmsBanking = 16,
		RegisterPromptpay = 23,
		GetCash = 26,
		RedeemCash,
		InterestRatesAndFeesDetails = 32,
		ApplyLoanConditions,
		NCBConsent,
		CreditInformationDisclosureConsent,
		CreditRiskModels,
		ApplyEWallet,
		RTPRegister,
		Robo,
		ConsentEsignature,
		ConsentOpenSYROREL,
		ConsentOpenTerm,
		ConsentCrossSell,
		MFAO = 45,
		ConsentIDCardTermAndCon = 47,
		ConsentLoginByPin,
		NDIDFirstLoingPIN = 48,
		ConsentPasssportTermAndCon,
		FacebookPay,
		ConsentSavingsEsavingsExisting,
		MFFlip = 53,
		ConsentPrivacy,
		MKP = 56,
		MakeAPay,
		TravelCard,
		ConsentMKP,
		BScanC,
		Insurance = 62,
		Debenture = 66,
		DirectPay = 64,
		CoopTermAndCon = 74,
		ConsentDSavingApplyDebitCard = 75,
		DVP = 79,
		EPayTermAndCon = 76,
		DebenturePDPA = 80,
    }
}
