/*
 * GREEN, RED and GRAY with GREEN as default 0; a separate type from the KSE Feature Mode.
 */
namespace BrasaRex.Views.Prime
{
    public enum Mode
    {
        GREEN, RED, GRAY
    }
}
