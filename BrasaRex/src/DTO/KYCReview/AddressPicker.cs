/*
 * Address picker levels, counting from Province at 1 to ZipCode at 4.
 */
namespace BrasaRex.DTO.KYCReview
{
	public enum AddressPicker
	{
		Province = 1,
		District,
		SubDistrict,
		ZipCode,
	}
}
