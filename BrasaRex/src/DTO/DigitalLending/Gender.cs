/*
 * Enum whose default value 0 is None, followed by Male at 1 and Female at 2.
 */
namespace BrasaRex.DTO.DigitalLending
{
	public enum Gender
    {
		None,
		Male,
		Female,
	}
}
