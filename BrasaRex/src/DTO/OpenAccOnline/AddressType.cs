/*
 * Address kinds numbered from 0, with IdCard as the default; this type is separate from
 * KYCReview.AddressType.
 */
namespace BrasaRex.DTO.OpenAccOnline
{
	public enum AddressType
	{
		IdCard,
		Contact,
		Office,
    }
}
