/*
 * Debit card menu entries numbered 1 to 9 from History; the first eight match TravelCardMenu by
 * name and value.
 */
namespace BrasaRex.DTO.OpenAccOnline
{
	public enum JHWDebitcardMenu
	{
		History = 1,
        FX_Alert,
        Manage_PIN,
        Change_Balance,
        On_Off,
        Card_Cancel,
        Apply_Card,
        Activate_Card,
        Card_Replace
    }
}
