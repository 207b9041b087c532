/*
 * Mailing address choice with None as the 0 default, then Office at 1 and Current at 2.
 */
namespace BrasaRex.DTO.DigitalLending
{
	public enum MailingAddressZENVARO
	{
        None,
		Office,
		Current,
    }
}
