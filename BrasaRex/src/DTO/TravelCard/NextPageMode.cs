/*
 * Navigation modes numbered 1 to 10 from ToNextPage; the first five share names and values with
 * OpenAccOnline.NextPage.
 */
namespace BrasaRex.DTO.TravelCard
{
	public enum NextPageMode
	{
        ToNextPage = 1,
        ToMyAccount,
        ToOverview,
        ToAccountDetail,
        ToMainPage,
        ReloadPage,
        CardManagementPageReload,
        CardActive,
        SetPin,
        ResetPin,
    }
}
