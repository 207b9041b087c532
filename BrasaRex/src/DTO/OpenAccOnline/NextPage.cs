/*
 * Navigation targets numbered 1 to 11 from ToNextPage. 0 has no member, so an unset value matches
 * no target.
 */
namespace BrasaRex.DTO.OpenAccOnline
{
	public enum NextPage
    {
		ToNextPage = 1,
	    ToMyAccount,
        ToOverview,
        ToAccountDetail,
        ToMainPage,
        ToCloseAccount,
        ToCardDetail,
		ActivateDebitCard,
		ActivateDebitCardResetPin,
		GotoCancelCard,
		GotoCloseAccount,
    }
}
