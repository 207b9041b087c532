/*
 * Brightness contract: SetBrightness takes a float factor, and ResetBrightness takes no arguments.
 */
namespace BrasaRex.Services
{
    public interface IBrightnessService
    {
        void SetBrightness(float factor);
        void ResetBrightness();
    }
}
