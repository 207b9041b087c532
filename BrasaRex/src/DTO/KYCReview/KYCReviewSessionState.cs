/*
 * Session steps spaced by tens from CheckKYCReview at 10 to UpdateKYCReview at 60, with None as 0.
 */
namespace BrasaRex.DTO.KYCReview
{
	public enum KYCReviewSessionState
	{
		None,
		CheckKYCReview = 10,
		LandingPage = 20,
		ShowPersonalInfo = 30,
		UpdateAddress = 40,
		UpdateOccupation = 50,
		UpdateKYCReview = 60,
	}
}
