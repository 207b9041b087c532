/// <summary>
/// enum MenuType
/// 72- สิทธิพิเศษเพื่อคุณ
/// 73- สิทธิพิเศษประจำเดือน
/// 74- สิทธิพิเศษทางการเงิน
/// 75- สิทธิประโยชน์ที่น่าสนใจอื่น ๆ
/// 76- ปรึกษา(กรรมการ)
/// 77- กิจกรรม
/// </summary>
namespace BrasaRex.DTO.Prime
{
	/// <summary>
	/// The values 72 to 77 are set explicitly and match the summary list above, so the numbers must
	/// not be left to count up implicitly.
	/// </summary>
	public enum MenuType
	{
		PRIVILEGE_SPECIAL_FOR_YOU = 72,
		PRIVILEGE_MONTHLY = 73,
		PRIVILEGE_FINANCIAL = 74,
		PRIVILEGE_NEWS = 75,
		PRIVILEGE_ADVISORY = 76,
		PRIVILEGE_ACTIVITY = 77
	}
}
