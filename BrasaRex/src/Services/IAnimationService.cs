/*
 * Single query contract that reports as a bool whether animation is enabled.
 */
namespace BrasaRex.Services
{
	public interface IAnimationService
	{
		bool IsAnimationEnabled();
	}
}
