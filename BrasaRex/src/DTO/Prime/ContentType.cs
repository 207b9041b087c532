/// <summary>
/// enum ContentType
/// 1- Redeem
/// 2- Redeem (Reserved Service)
/// 3- Redeem (Reserved by Date)
/// 4- Informative (Text)
/// 5- Informative (PDF)
/// 6- Informative (URL)
/// 7- Advisory
/// 8- Offline Seminar
/// 9- Online Seminar
/// 10- Information
/// </summary>
namespace BrasaRex.DTO.Prime
{
	/// <summary>
	/// The numbers match the list in the summary above, from REDEEM at 1 to INFORMATION at 10.
	/// </summary>
	public enum ContentType
	{
		REDEEM = 1,
		REDEEM_RESERVE,
		REDEEM_RESERVE_DATE,
		INFORMATIVE_TEXT,
		INFORMATIVE_PDF,
		INFORMATIVE_URL,
		ADVISORY,
		OFFLINE_SEMINAR,
		ONLINE_SEMINAR,
		INFORMATION,
	}
}
