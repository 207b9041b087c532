/*
 * Side choice with Left at 0 and Right at 1; IAlert.CustomDisplayAlert defaults its
 * destructionPosition to Right.
 */
namespace BrasaRex.Services
{
	public enum DestructionPosition
    {
		Left,
		Right,
	}
}
