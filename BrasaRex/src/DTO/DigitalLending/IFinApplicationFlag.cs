/*
 * Application flags numbered 1 to 5 from New, so 0 has no named member.
 */
namespace BrasaRex.DTO.DigitalLending
{
	public enum IFinApplicationFlag
	{
		New = 1,
		Draft,
		NewAndSubmitApp,
		DraftAndSubmitApp,
		SubmitApp,
	}
}
