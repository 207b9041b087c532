/*
 * Travel card menu entries numbered 1 to 11; Buy_Fx, Sell_Fx and VBV take 9 to 11 after the eight
 * shared with JHWDebitcardMenu.
 */
namespace BrasaRex.DTO.TravelCard
{
	public enum TravelCardMenu
	{
        History = 1,
        FX_Alert,
        Manage_PIN,
        Change_Balance,
        On_Off,
        Card_Cancel,
        Apply_Card,
        Activate_Card,
        Buy_Fx,
        Sell_Fx,
        VBV
    }
}
