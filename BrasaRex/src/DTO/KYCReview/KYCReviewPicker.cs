/*
 * Four picker kinds numbered 1 to 4, starting at Occupation.
 */
namespace BrasaRex.DTO.KYCReview
{
	public enum KYCReviewPicker
	{
		Occupation = 1,
		Income,
		SourceOfDeposit,
		OpenObjective,
	}
}
