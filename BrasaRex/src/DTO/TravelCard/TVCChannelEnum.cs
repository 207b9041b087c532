namespace BrasaRex.DTO.TravelCard
{
	public enum TVCChannelEnum
	{
        /// <summary>
        /// None is 0. The channels run from SYROREL at 1 to ONL at 4.
        /// </summary>
        None = 0,
        SYROREL = 1,
        ATM = 2,
        POS = 3,
	    ONL = 4
    }
}
